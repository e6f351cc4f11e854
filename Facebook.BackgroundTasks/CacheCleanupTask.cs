/*
 * Removes data the app left behind: the package's secondary tiles, its contact store, its own
 * appointment calendars, and local-folder items whose names begin with one of a fixed set of
 * prefixes. Run starts the tile, contact and calendar cleanups together, then clears the local
 * folder. The first three each catch their own failures and pass them to LogException, so one
 * failure does not stop the others. Failure text gathers in the shared _log and is written to a
 * new text file in the local folder once the steps are done. The deferral taken at the start is
 * completed on every path through Run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Windows.ApplicationModel.Appointments;
using Windows.ApplicationModel.Background;
using Windows.Phone.PersonalInformation;
using Windows.Storage;
using Windows.UI.StartScreen;

namespace Facebook.BackgroundTasks
{
    sealed class CacheCleanupTask : IBackgroundTask
    {
        /// <summary>
        /// Shared by the three parallel cleanups. A List is not synchronized, so concurrent
        /// failures add to it under a lock on the list.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// Run is async void, so it returns to its caller at the first await. The deferral keeps
        /// the background task alive until Complete is called in the finally block.
        /// </summary>
        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            BackgroundTaskDeferral deferral = taskInstance.GetDeferral();

            try
            {
                // None of these three tasks faults on its own errors, because each catches and
                // logs them. WhenAll therefore waits for all three, and one failure does not cut
                // the others short.
                await Task.WhenAll(ClearSecondaryTilesAsync(), ClearContactsAsync(), ClearCalendarAsync());
                // Runs after the parallel cleanups finish. A failed delete is logged like their
                // failures, but a failing enumeration skips the log dump and goes straight to the
                // finally block.
                await ClearStorageFilesAsync();

                if (_log.Count > 0)
                {
                    // Dump the log to a "error.txt" file.
                    StorageFile errorTextFile = await ApplicationData.Current.LocalFolder.CreateFileAsync("error.txt", CreationCollisionOption.GenerateUniqueName);
                    // Entries are joined one per line. GenerateUniqueName keeps an earlier
                    // error.txt and creates a file under a new name instead of overwriting it.
                    await FileIO.WriteTextAsync(errorTextFile, string.Join(Environment.NewLine, _log.ToArray()));
                }
            }
            finally
            {
                deferral.Complete();
            }
        }

        private async Task ClearStorageFilesAsync()
        {
            // GetItemsAsync lists only the top level of the local folder, so each item is matched
            // by its own name and not by a path.
            foreach (IStorageItem item in await ApplicationData.Current.LocalFolder.GetItemsAsync())
            {
                if (Is81File(item.Name))
                {
                    // PermanentDelete bypasses the recycle bin. Folders whose names match are
                    // removed together with their contents. A failed delete is logged, and the
                    // remaining items are still deleted.
                    try
                    {
                        await item.DeleteAsync(StorageDeleteOption.PermanentDelete);
                    }
                    catch (Exception exception)
                    {
                        LogException(exception);
                    }
                }
            }
        }

        private async Task ClearSecondaryTilesAsync()
        {
            try
            {
                // The catch sits outside the loop, so one failed delete ends the loop and leaves
                // any remaining tiles in place. That failure is logged once.
                foreach (SecondaryTile tile in await SecondaryTile.FindAllForPackageAsync())
                {
                    await tile.RequestDeleteAsync();
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        private async Task ClearContactsAsync()
        {
            try
            {
                ContactStore contactStore = await ContactStore.CreateOrOpenAsync();
                if (contactStore != null)
                {
                    await contactStore.DeleteAsync();
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        private async Task ClearCalendarAsync()
        {
            try
            {
                // AppCalendarsReadWrite limits the store to calendars this app owns. IncludeHidden
                // adds hidden ones too. As with tiles, a failed delete stops the loop.
                AppointmentStore appointmentStore = await AppointmentManager.RequestStoreAsync(AppointmentStoreAccessType.AppCalendarsReadWrite);
                if (appointmentStore != null)
                {
                    foreach (AppointmentCalendar calendar in await appointmentStore.FindAppointmentCalendarsAsync(FindAppointmentCalendarsOptions.IncludeHidden))
                    {
                        await calendar.DeleteAsync();
                    }
                }
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        /// <summary>
        /// Matches by prefix with the default StartsWith, which is culture-sensitive and
        /// case-sensitive. For example, "Log.txt.old" and "PostsDraft" match, but "log.txt" does
        /// not. The error files that Run writes match no prefix, so a later run leaves them in
        /// place.
        /// </summary>
        private bool Is81File(string itemName)
        {
            return
                itemName.StartsWith("DataCache") ||
                itemName.StartsWith("LockScreen") ||
                itemName.StartsWith("ImagesToUpload") ||
                itemName.StartsWith("Posts") ||
                itemName.StartsWith("PushLogs") ||
                itemName.StartsWith("Shared") ||
                itemName.StartsWith("__ApplicationSettings") ||
                itemName.StartsWith("FailedBackgroundUploads") ||
                itemName.StartsWith("Log.txt") ||
                itemName.StartsWith("ServerSettings") ||
                itemName.StartsWith("AgentLog.txt") ||
                itemName.StartsWith("B13976BB-A95E-4186-8227-90BCE6159284") ||
                itemName.StartsWith("294EE5CB-02E6-4446-B583-CBE94DEC8EA7") ||
                itemName.StartsWith("04B8FB32-0BE2-4BD0-82CA-4404BE4DCB93") ||
                itemName.StartsWith("5F67098F-3D09-42F7-A882-08A11F9447C1") ||
                itemName.StartsWith("64F1ED9C-B5B4-4E07-B794-E73B7AA69003") ||
                itemName.StartsWith("F6CEA196-5BB3-4053-9172-93C631A73F2F") ||
                itemName.StartsWith("4FD80956-0190-4E4F-B4AE-213295A62523") ||
                itemName.StartsWith("61287D52-5014-49E0-8178-BAFB2FF11D28");
        }

        private void LogException(Exception exception)
        {
            // There is nothing we can do except continue with the remaining
            // cleanup, so merely log the failure.
            if (Debugger.IsAttached)
            {
                // Pauses only when a debugger is attached. Otherwise the failure is just recorded
                // and cleanup continues.
                Debugger.Break();
            }
            lock (_log)
            {
                _log.Add(exception.ToString());
            }
        }
    }
}
