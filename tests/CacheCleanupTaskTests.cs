/*
 * Tests run the cleanup task through the example host's Main on a fresh temporary folder, then
 * check which entries remain. One run expects every cleanup to succeed; the other forces two
 * failures and expects them logged to error.txt while the remaining cleanups still finish.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Facebook.BackgroundTasks.Example;
using Xunit;

// The task works on the current folder, which these tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Facebook.BackgroundTasks.Tests
{
    public class CacheCleanupTaskTests
    {
        // Makes a new folder that stands for the phone the current folder, with old-app items,
        // items that must stay, two tiles and two calendars.
        private static void MakePhone()
        {
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            // Shared and the GUID-named entry become folders, so matching folders must go with
            // their contents. Log.txt.bak matches by prefix, while log.txt differs in case and
            // stays.
            foreach (string path in new[] { "LocalState/DataCache", "LocalState/Log.txt.bak", "LocalState/Shared/a.txt", "LocalState/B13976BB-A95E-4186-8227-90BCE6159284/b.txt", "LocalState/keep.txt", "LocalState/log.txt", "Tiles/1", "Tiles/2", "Calendars/Home/c.txt", "Calendars/Work/c.txt" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "");
            }
        }

        private static string[] Names(string folder)
        {
            // Sorted so that the comparison does not depend on the order in which entries are
            // enumerated.
            return Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).Order().ToArray();
        }

        [Fact]
        public async Task RunClearsTheOldAppsDataAndKeepsTheRest()
        {
            MakePhone();
            // A nested folder checks that the contact store is deleted with its contents.
            Directory.CreateDirectory("Contacts/Friends");

            await Program.Main();

            Assert.Equal(new[] { "keep.txt", "log.txt" }, Names("LocalState"));
            Assert.Empty(Names("Tiles"));
            Assert.Empty(Names("Calendars"));
            Assert.False(Directory.Exists("Contacts"));
        }

        [Fact]
        public async Task RunLogsAFailedCleanupAndStillClearsTheRest()
        {
            MakePhone();
            // A file named Contacts makes creating the store's folder throw, so the contacts
            // cleanup fails before any delete.
            File.WriteAllText("Contacts", "");

            // An old-app file that is in use can't be deleted.
            using (File.OpenRead("LocalState/DataCache"))
            {
                await Program.Main();
            }

            Assert.Equal(new[] { "DataCache", "error.txt", "keep.txt", "log.txt" }, Names("LocalState"));
            string log = File.ReadAllText("LocalState/error.txt");
            Assert.Contains("System.IO.IOException", log);
            Assert.Contains("ContactStore.CreateOrOpenAsync", log);
            Assert.Contains("LocalState/DataCache", log);
            Assert.Empty(Names("Tiles"));
            Assert.Empty(Names("Calendars"));
        }
    }
}
