// Stand-in for Microsoft App Center: nothing is sent; tracked errors go to the trace log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            // Only the service names are logged: the secret is ignored and, unlike App Center,
            // nothing starts.
            Trace.WriteLine("[AppCenter] Start " + string.Join(", ", services.Select(i => i.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static Task SetEnabledAsync(bool enabled) => Task.CompletedTask;
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Trace.WriteLine("[AppCenter] TrackError " + exception
                + (properties == null ? "" : " " + string.Join(", ", properties.Select(i => i.Key + "=" + i.Value))));
        }
    }
}
