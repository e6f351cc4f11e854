// Stand-in for the Windows Runtime's appointment store: the app's calendars are the folders in
// Calendars/ under the current folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.ApplicationModel.Appointments
{
    public enum AppointmentStoreAccessType
    {
        AppCalendarsReadWrite
    }

    public enum FindAppointmentCalendarsOptions
    {
        IncludeHidden
    }

    public static class AppointmentManager
    {
        public static Task<AppointmentStore> RequestStoreAsync(AppointmentStoreAccessType options)
        {
            return Task.FromResult(new AppointmentStore());
        }
    }

    public sealed class AppointmentStore
    {
        /// <summary>
        /// The options argument is ignored in this stub and every folder counts, whereas on Windows
        /// it decides whether hidden calendars are returned.
        /// </summary>
        public Task<IReadOnlyList<AppointmentCalendar>> FindAppointmentCalendarsAsync(FindAppointmentCalendarsOptions options)
        {
            string[] paths = Directory.Exists("Calendars") ? Directory.GetDirectories("Calendars") : new string[0];
            return Task.FromResult<IReadOnlyList<AppointmentCalendar>>(paths.Select(path => new AppointmentCalendar(Path.GetFullPath(path))).ToList());
        }
    }

    public sealed class AppointmentCalendar
    {
        private readonly string _path;

        internal AppointmentCalendar(string path)
        {
            _path = path;
        }

        public Task DeleteAsync()
        {
            Directory.Delete(_path, true);
            return Task.CompletedTask;
        }
    }
}
