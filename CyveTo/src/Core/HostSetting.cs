namespace CyveTo.Core
{
    /// <summary>
    /// The CYVETO_HOST setting, read each time a URL is built: set (e.g. "http://127.0.0.1:5080"), its scheme
    /// and host replace those of the URL and the path stays; unset, the URL is kept.
    /// </summary>
    public static class HostSetting
    {
        public static string Apply(string url)
        {
            var host = System.Environment.GetEnvironmentVariable("CYVETO_HOST");
            return string.IsNullOrWhiteSpace(host) ? url : host.TrimEnd('/') + new System.Uri(url).PathAndQuery;
        }
    }
}
