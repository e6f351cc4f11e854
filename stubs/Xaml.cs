// Stand-in for the Windows XAML host: Start creates the app, launches it once and returns when it
// exits. There is no window, and no markup to load.
using System;
using System.Threading;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml.Navigation;

namespace Windows.ApplicationModel.Activation
{
    public sealed class LaunchActivatedEventArgs
    {
    }
}

namespace Windows.UI.Xaml
{
    public class Application
    {
        private static Application _current;
        private readonly ManualResetEventSlim _exited = new ManualResetEventSlim();

        public Application()
        {
            _current = this;
        }

        public static void Start(Action<object> callback)
        {
            // The callback gets null here, where Windows passes an
            // ApplicationInitializationCallbackParams.
            callback(null);
            _current.OnLaunched(new LaunchActivatedEventArgs());
            _current._exited.Wait();
        }

        public void Exit()
        {
            _exited.Set();
        }

        protected void InitializeComponent()
        {
        }

        protected virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }
    }
}

namespace Windows.UI.Xaml.Controls
{
    public class Page
    {
        public NavigationCacheMode NavigationCacheMode { get; set; }

        protected void InitializeComponent()
        {
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}

namespace Windows.UI.Xaml.Navigation
{
    public enum NavigationCacheMode
    {
        Required
    }

    public sealed class NavigationEventArgs
    {
    }
}
