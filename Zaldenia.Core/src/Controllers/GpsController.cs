using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.ViewModels.Contracts;
using Location = Zaldenia.Core.BL.Location;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Follows the device's position for one view model at a time, which must be an
    /// ILocationViewModel: it asks Geolocation every second, the first time a second after it
    /// starts, as a phone's first fix takes a while, and passes each new fix on.
    /// </summary>
    public class GpsController
    {
        private static readonly TimeSpan Interval = TimeSpan.FromSeconds(1);
        private CancellationTokenSource _cancel;

        public static GpsController Instance { get; } = new GpsController();

        public bool Started { get; private set; }

        public ViewModel CurrentViewModel { get; private set; }

        /// <summary>
        /// Starts following for the view model; one that was followed before is not any more.
        /// </summary>
        public void Start(ViewModel viewModel, GpsType type)
        {
            _cancel?.Cancel();
            _cancel = new CancellationTokenSource();
            CurrentViewModel = viewModel;
            Started = true;
            var context = SynchronizationContext.Current;
            var token = _cancel.Token;
            Task.Run(() => Follow((ILocationViewModel)viewModel, context, token));
        }

        /// <summary>
        /// Stops following when the view model is the one followed.
        /// </summary>
        public void Stop(ViewModel viewModel)
        {
            if (viewModel != CurrentViewModel)
            {
                return;
            }

            _cancel?.Cancel();
            CurrentViewModel = null;
            Started = false;
        }

        /// <summary>
        /// Asks off the caller's thread; only a new fix is handed to the caller's context.
        /// </summary>
        private static async Task Follow(ILocationViewModel viewModel, SynchronizationContext context, CancellationToken token)
        {
            Xamarin.Essentials.Location last = null;

            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(Interval, token);
                }
                catch (TaskCanceledException)
                {
                }

                var fix = await Geolocation.GetLocationAsync();

                if (fix != null && !token.IsCancellationRequested && (last == null || fix.Latitude != last.Latitude || fix.Longitude != last.Longitude))
                {
                    last = fix;
                    var location = new Location(fix.Latitude, fix.Longitude, 0, 0, 0);
                    if (context == null)
                    {
                        await viewModel.UpdateLocation(location);
                    }
                    else
                    {
                        context.Post(_ => viewModel.UpdateLocation(location), null);
                    }
                }
            }
        }
    }
}
