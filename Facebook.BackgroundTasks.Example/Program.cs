// Does the part that Windows plays on the phone: it activates the background task by its entry
// point name, runs it on the current folder and returns once the task completes its deferral.
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.Background;

namespace Facebook.BackgroundTasks.Example
{
    public sealed class Program : IBackgroundTaskInstance
    {
        private readonly BackgroundTaskDeferral _deferral = new BackgroundTaskDeferral();

        public BackgroundTaskDeferral GetDeferral()
        {
            return _deferral;
        }

        public static Task Main()
        {
            var host = new Program();
            var task = (IBackgroundTask)Activator.CreateInstance(Type.GetType("Facebook.BackgroundTasks.CacheCleanupTask, Facebook.BackgroundTasks", true));
            task.Run(host);
            return host._deferral.Completed;
        }
    }
}
