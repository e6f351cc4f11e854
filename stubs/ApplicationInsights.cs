// Stand-ins for the Windows app packages of Application Insights, which no registry serves; they
// hand on to the real Microsoft.ApplicationInsights package. The Windows collectors (device
// metadata, session, crashes) belong to the Windows host and are not rebuilt.
using System;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights.Extensibility;

namespace Microsoft.ApplicationInsights
{
    [Flags]
    public enum WindowsCollectors
    {
        Metadata = 1,
        Session = 2,
        UnhandledException = 4
    }

    public static class WindowsAppInitializer
    {
        public static Task InitializeAsync(string instrumentationKey, WindowsCollectors collectors)
        {
            return Task.Run(() => TelemetryConfiguration.Active.InstrumentationKey = instrumentationKey);
        }
    }
}

namespace Microsoft.ApplicationInsights.Channel
{
    public sealed class PersistenceChannel : InMemoryChannel
    {
    }
}
