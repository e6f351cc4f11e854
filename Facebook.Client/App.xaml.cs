using System;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights;

// The Blank Application template is documented at http://go.microsoft.com/fwlink/?LinkId=391641

namespace Facebook.Client
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public sealed partial class App : Application
    {
        /// <summary>
        /// Initializes the singleton Application object.  This is the first line of authored code
        /// executed, and as such is the logical equivalent of main() or WinMain().
        /// </summary>
        public App()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Invoked when the application is launched normally by the end user.  Other entry points
        /// will be used such as when the application is launched to open a specific file.
        /// </summary>
        /// <param name="e">Details about the launch request and process.</param>
        protected override async void OnLaunched(LaunchActivatedEventArgs e)
        {
            // Started without awaiting so the browser launch is not held up by telemetry setup.
            var telemetryTask = InitializeTelemetryAsync();
            await LaunchFacebookWebsiteAsync();
            // Waits at most four seconds for the event to be sent; if telemetry hangs or is slow,
            // the app exits anyway.
            await Task.WhenAny(telemetryTask, Task.Delay(4000));

            // The app has no work of its own after opening the browser, so it closes itself.
            Exit();
        }

        private async Task LaunchFacebookWebsiteAsync()
        {
            await Windows.System.Launcher.LaunchUriAsync(new Uri("http://m.facebook.com"));
        }

        private async Task InitializeTelemetryAsync()
        {
            await WindowsAppInitializer.InitializeAsync("INSTRUMENTATION_KEY_PLACEHOLDER", WindowsCollectors.Metadata | WindowsCollectors.Session | WindowsCollectors.UnhandledException);

            // The active channel type depends on configuration; only these two types expose a
            // buffer capacity here.
            var persistenceChannel = TelemetryConfiguration.Active.TelemetryChannel as PersistenceChannel;
            if (persistenceChannel != null)
            {
                // A capacity of 1 makes each item send as soon as it is tracked rather than
                // waiting for the buffer to fill before the app exits.
                persistenceChannel.MaxTelemetryBufferCapacity = 1;
            }
            else
            {
                InMemoryChannel inMemoryChannel = TelemetryConfiguration.Active.TelemetryChannel as InMemoryChannel;
                if (inMemoryChannel != null)
                    inMemoryChannel.MaxTelemetryBufferCapacity = 1;
            }

            var client = new TelemetryClient();
            client.TrackEvent("App Launched - Facebook URI Launcher");

            // Flushed twice, with a short pause between, so items queued by the initializer are
            // also pushed before returning.
            client.Flush();

            // Before this method completes, wait for events to be sent.
            await Task.Delay(500);
            client.Flush();
        }
    }
}
