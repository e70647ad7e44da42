using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels;
using CyveTo.Core.Commands;
using System;

namespace CyveTo.Core.ViewModels.Captures
{
    /// <summary>
    /// location view model
    /// </summary>
    /// <seealso cref="DetailViewModel{CaptureHelper}" />
    /// <seealso cref="ILocationViewModel" />
    public class LocationViewModel : DetailViewModel<CaptureHelper>, ILocationViewModel
    {
        private Location _location;
        private Location _userLocation;
        private bool _shareLocation;

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public Location Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(DisplayLocation));
            }
        }

        /// <summary>
        /// Gets or sets the user location.
        /// </summary>
        /// <value>
        /// The user location.
        /// </value>
        public Location UserLocation
        {
            get
            {
                return _userLocation;
            }
            set
            {
                _userLocation = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(DisplayLocation));
            }
        }

        /// <summary>
        /// Gets or sets the share location.
        /// </summary>
        /// <value>
        /// The share location.
        /// </value>
        public bool ShareLocation
        {
            get
            {
                return _shareLocation;
            }
            set
            {
                _shareLocation = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the should hide back button.
        /// </summary>
        /// <value>
        /// The should hide back button.
        /// </value>
        public bool ShouldHideBackButton
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the display location.
        /// </summary>
        /// <value>
        /// The display location.
        /// </value>
        public Location DisplayLocation
        {
            get
            {
                // An explicitly picked or stored location wins; the device position only fills in
                // while nothing has been picked, so the map can still centre somewhere before the
                // user chooses.
                return Location ?? UserLocation;
            }
        }

        public LocationViewModel()
        {
            // Not cached, so each visit starts from the capture passed in rather than from a
            // previous screen's state.
            IsCacheable = false;
        }

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="Parameter">The parameter.</param>
        protected override void SetParameter(object Parameter)
        {
            switch (Parameter)
            {
                // The tuple form also carries whether the back button is hidden; a bare
                // CaptureHelper leaves ShouldHideBackButton at its default of false. Any other
                // parameter type is rejected.
                case Tuple<CaptureHelper, bool> p:
                    CurrentItem = p.Item1;
                    ShouldHideBackButton = p.Item2;
                    break;
                case CaptureHelper c:
                    CurrentItem = c;
                    break;
                default:
                    throw new NotSupportedException("Parameter is not a CaptureHelper");
            }

            // Seeds the picked location from the capture, so editing an existing catch starts on
            // its saved spot and the GPS fix will not overwrite it.
            Location = CurrentItem.Location;
            // Re-evaluates the pick command so its enabled state follows whether a location is now
            // set.
            C_PickLocation?.CanExecute(Location);
            ShareLocation = CurrentItem.ShareLocation;
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        protected override async Task Load()
        {
            // Only new catches take the profile's automatic-share setting; existing catches keep
            // the value copied from CurrentItem in SetParameter. A missing user or settings leaves
            // that value unchanged.
            if (CurrentItem.IsCreate)
            {
                var user = await ProfileApiParser.Instance.Get(Account.User.Id);
                if (user?.Settings != null)
                {
                    ShareLocation = user.Settings.ShareLocationAutomatically;
                }
            }
        }

        /// <summary>
        /// Posts the load.
        /// </summary>
        public override async Task PostLoad()
        {
            await base.PostLoad();

            // fetches user location
            C_RequestPermission.Execute(null);
        }

        /// <summary>
        /// Gets the c request permission.
        /// </summary>
        /// <value>
        /// The c request permission.
        /// </value>
        public ZaldeniaCommand C_RequestPermission { get; private set; }

        /// <summary>
        /// Gets the c set marker location.
        /// </summary>
        /// <value>
        /// The c set marker location.
        /// </value>
        public ZaldeniaCommand C_SetMarkerLocation { get; private set; }

        /// <summary>
        /// Gets the c cancel.
        /// </summary>
        /// <value>
        /// The c cancel.
        /// </value>
        public ZaldeniaCommand C_Cancel { get; private set; }

        /// <summary>
        /// Gets the c pick location.
        /// </summary>
        /// <value>
        /// The c pick location.
        /// </value>
        public ZaldeniaCommand C_PickLocation { get; private set; }

        /// <summary>
        /// Gets the c toggle share location.
        /// </summary>
        /// <value>
        /// The c toggle share location.
        /// </value>
        public ZaldeniaCommand C_ToggleShareLocation { get; private set; }

        /// <summary>
        /// Creates the commands.
        /// </summary>
        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_RequestPermission = new RequestPermissionCommand<AppViewModel>(PermissionType.Location, this, OnPermissionGranted, LocationType.SingleUpdate);
            C_SetMarkerLocation = new Command(SetMarkerLocation);
            C_Cancel = new Command(p =>
            {
                GoBack();
            })
            {
                Text = T_Cancel
            };

            // Disabled until Location is non-null, so a catch can never be confirmed without
            // coordinates.
            C_PickLocation = new Command(DoPickLocation, CanPickLocation)
            {
                Text = T_ChooseLocation
            };
            C_ToggleShareLocation = new Command(DoToggleShareLocation);
        }

        private void SetMarkerLocation(object obj)
        {
            if (obj is Location l)
            {
                Location = l;
                // Tapping the map replaces any earlier pick, including one filled in from the
                // device position.
                C_PickLocation?.CanExecute(l);
            }
        }

        /// <summary>
        /// Determines whether this instance [can pick location] the specified argument.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can pick location] the specified argument; otherwise, <c>false</c>.
        /// </returns>
        private bool CanPickLocation(object arg)
        {
            return Location != null;
        }

        /// <summary>
        /// Does the toggle share location.
        /// </summary>
        private void DoToggleShareLocation(object obj)
        {
            ShareLocation = !ShareLocation;
        }

        /// <summary>
        /// Does the pick location.
        /// </summary>
        private void DoPickLocation(object obj)
        {
            // Values are written back to the shared CaptureHelper only on confirm; cancelling
            // leaves the capture unchanged.
            CurrentItem.Location = Location;
            CurrentItem.ShareLocation = ShareLocation;

            // A new catch continues to species selection; an edit returns to the screen it came
            // from.
            if (CurrentItem.IsCreate)
            {
                Navigate<SelectSpecieViewModel>(CurrentItem);
            }
            else
            {
                GoBack();
            }
        }

        /// <summary>
        /// Raises the permission granted event.
        /// </summary>
        private void OnPermissionGranted(PermissionType typesGranted, object sender, RequestPermissionEventArgs args)
        {
            if (typesGranted.HasFlag(PermissionType.Location))
            {
                // Another screen may still own the GPS; it is stopped first so this view model
                // becomes the only receiver of updates.
                if (GpsController.Instance.Started)
                {
                    GpsController.Instance.Stop(GpsController.Instance.CurrentViewModel);
                }

                GpsController.Instance.Start(this, GpsType.Location);
            }
        }

        /// <summary>
        /// Updates the location.
        /// </summary>
        /// <param name="location">The location.</param>
        public async Task UpdateLocation(Location location)
        {
            UserLocation = location;
            // Only the first fix fills in an empty pick; later fixes move UserLocation but never a
            // location the user or the capture already set.
            if (Location == null)
            {
                Location = location;
                // check if this allows us to enable the pick button
                C_PickLocation?.CanExecute(location);
                NotifyPropertyChanged(nameof(DisplayLocation));
            }
        }

        /// <summary>
        /// Gets the t cancel.
        /// </summary>
        /// <value>
        /// The t cancel.
        /// </value>
        [TranslateAttribute("Common_Cancel")] public string T_Cancel { get; private set; }

        /// <summary>
        /// Gets the t choose location.
        /// </summary>
        /// <value>
        /// The t choose location.
        /// </value>
        [TranslateAttribute("Common_ChooseLocation")] public string T_ChooseLocation { get; private set; }

        /// <summary>
        /// Gets the t share location.
        /// </summary>
        /// <value>
        /// The t share location.
        /// </value>
        [TranslateAttribute("Common_ShareLocation")] public string T_ShareLocation { get; private set; }
    }
}
