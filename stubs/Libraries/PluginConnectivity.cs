// Stand-in for Xam.Plugin.Connectivity: the stand-in phone's network state.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>
        /// Unlike the plugin's interface, offers no ConnectivityChanged event.
        /// </summary>
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new PhoneConnectivity();

        private class PhoneConnectivity : IConnectivity
        {
            public bool IsConnected => Stubs.Phone.IsConnected;
        }
    }
}
