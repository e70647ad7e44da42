/*
 * Shows a single fish location, exposing it both as the FishLocation item and as its converted
 * Location.
 */
using Zaldenia.Core;
using Zaldenia.Core.BL;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Sections;
using Zaldenia.Core.Attributes;

namespace CyveTo.Core.ViewModels.Captures
{
    public class LocationDetailViewModel : DetailViewModel<FishLocation>
    {
		Location _location;
		public Location Location
		{
			get => _location;
			set
			{
                _location = value;
                NotifyPropertyChanged(nameof(Location));
			}
		}

		protected override void SetParameter(object Parameter)
		{
			// Any other parameter is ignored, and the base SetParameter is not called.
			if (Parameter is FishLocation fishLocation)
			{
				CurrentItem = fishLocation;
				Location = CurrentItem.ToLocation();
			}
		}

    }
}
