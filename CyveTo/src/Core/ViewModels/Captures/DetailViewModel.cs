/*
 * Shows one capture, chosen by an id passed as the navigation parameter, together with its rating,
 * reactions, owner follow state, images and location. SetParameter stores the id, then Load runs
 * Reload. Reload fetches the capture, or navigates back if none is returned, and fills Rating and
 * Reactions. It then waits for the follow state of the owner before building the commands that
 * depend on the owner. Finally it starts background fetches of the capture image and user
 * thumbnails, which report back through the three events. CreateCommands builds the commands for
 * reacting, rating through a dialog and navigating to profiles, the image and the main view.
 */
using Zaldenia.Core.Commands;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Contracts;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels.Users;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CyveTo.Core.ViewModels.Captures
{
    /// <summary>
    /// Passes itself to its FollowHelper in the constructor and mirrors that helper's follow text
    /// into FollowHelperText.
    /// </summary>
    public class DetailViewModel : ViewModels.DetailViewModel<BL.Capture>, IUsesFollowHelper
    {
        /// <summary>
        /// Set only by SetParameter; Reload, DoAddReaction and DoAddRating all re-fetch the capture
        /// by this id.
        /// </summary>
        private string CaptureId { get; set; }

        /// <summary>
        /// Changed only by the tuple form of the parameter; a plain string id leaves the current
        /// value, false by default.
        /// </summary>
        public bool ShouldHideBackButton { get; set; }

        /// <summary>
        /// These events are raised from continuations started inside Task.Run, so handlers cannot
        /// count on running on the thread that called Reload.
        /// </summary>
        public event EventHandler<BL.Capture> CaptureImageFetched;
        public event EventHandler<BL.Capture> UserThumbnailFetched;
        public event EventHandler<BL.Reaction> ReactionUserThumbnailFetched;

        private string _followHelperText;

        public string FollowHelperText
        {
            get { return _followHelperText; }
            set { _followHelperText = value; NotifyPropertyChanged(nameof(FollowHelperText)); }
        }


        private double _rating;

        public double Rating
        {
            get { return _rating; }
            set { _rating = value; NotifyPropertyChanged(nameof(Rating)); }
        }

        public string Reaction { get; set; }

        public FollowHelper FollowHelper { get; set; }

        private List<Reaction> _reactions;

        public List<Reaction> Reactions
        {
            get { return _reactions; }
            // HasReactions is derived from this list, so the setter notifies it too; changing the
            // list in place raises neither notification.
            set { _reactions = value; NotifyPropertyChanged(nameof(Reactions)); NotifyPropertyChanged(nameof(HasReactions)); }
        }


        private bool _captureImageIsLoading;

        public bool CaptureImageIsLoading
        {
            get { return _captureImageIsLoading; }
            set { _captureImageIsLoading = value; NotifyPropertyChanged(nameof(CaptureImageIsLoading)); }
        }

        /// <summary>
        /// False for a null list as well as an empty one.
        /// </summary>
        public bool HasReactions => Reactions?.Any() == true;

        public DetailViewModel()
        {
            FollowHelper = new FollowHelper(this);

            // Removing the handler before adding it keeps a single subscription; on a freshly
            // built helper the removal does nothing.
            FollowHelper.FollowTextChanged -= OnFollowHelperTextChanged;
            FollowHelper.FollowTextChanged += OnFollowHelperTextChanged;
        }

        void OnFollowHelperTextChanged(object sender, string e)
        {
            FollowHelperText = e;
        }

        protected override void SetParameter(object Parameter)
        {
            // Tuple form: Item1 is the capture id and Item2 the back-button flag, e.g. ("abc",
            // true) sets CaptureId "abc" and ShouldHideBackButton true.
            if (Parameter is Tuple<string, bool> idAndHideBackButton)
            {
                CaptureId = idAndHideBackButton.Item1;

                ShouldHideBackButton = idAndHideBackButton.Item2;
                return;
            }

            if (Parameter is string id)
            {
                CaptureId = id;
                return;
            }

            // Any other parameter type, null included, is rejected.
            throw new NotSupportedException();
        }
            
        protected override async Task Load()
        {
            await base.Load();
            await Reload();
        }

        public async override Task Reload()
        {
            try
            {
                // The finally block clears IsLoading even when the fetch throws.
                IsLoading = true;
                await base.Reload();

                CurrentItem = await global::CyveTo.Core.SAL.CaptureApiParser.Instance.Get(CaptureId);
                    
                // IsLoading is cleared before leaving, so the finally block finds it false and
                // skips its own reset.
                if(CurrentItem == null)
                {
                    IsLoading = false;
                    GoBack();
                    return;
                }
                    
                Rating = CurrentItem.DisplayRating;
                // ToList gives a list that DoAddReaction can insert into later; it stays null when
                // the capture has no reactions.
                Reactions = CurrentItem.Reactions?.ToList();

                // Awaited, so the commands below are built only after the owner's follow state has
                // loaded.
                await FollowHelper.Load(CurrentItem.Owner);

                CreateCommandsAfterLoad();
                // These loaders are not awaited, so Reload finishes and IsLoading clears while the
                // images are still being fetched.
                LoadCaptureImage();
                LoadUserImage();
                LoadReactionUserThumbnails();
            }
            finally
            {
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        private async void LoadCaptureImage()
        {
            // Stays true until the continuation runs, which clears it whether the fetch succeeded,
            // faulted or was cancelled.
            CaptureImageIsLoading = true;

            Task.Run(() =>
            {
                CaptureController.Instance.FetchImage(CurrentItem)
                    .ContinueWith((t) =>
                    {
                        // The result is stored and the event raised only on success; a failed
                        // fetch leaves the thumbnail unchanged.
                        if (t.IsCompletedSuccessfully)
                        {
                            CurrentItem.ThumbnailLoaded = t.Result;

                            CaptureImageFetched?.Invoke(this, CurrentItem);
                        }
                        CaptureImageIsLoading = false;

                        return t;
                    });
            });
        }

        private async void LoadUserImage()
        {
            Task.Run(() =>
           {
               UserController.Instance.FetchThumbnail(CurrentItem.Owner)
                    .ContinueWith((t) =>
                    {
                        if (t.IsCompletedSuccessfully)
                        {
                            // The thumbnail is stored on the owner object, and the event hands
                            // listeners the whole capture.
                            CurrentItem.Owner.ThumbnailLoaded = t.Result;

                            UserThumbnailFetched?.Invoke(this, CurrentItem);
                        }

                        return t;
                    });
           });
        }

        private async void LoadReactionUserThumbnails()
        {
            // Covers both a null and an empty reaction list.
            if (!HasReactions)
                return;

            // Select is lazy; ToArray forces it so one fetch starts per reaction, and each event
            // passes that reaction.
            Reactions.Select(i => Task.Run(() =>
            {
                UserController.Instance.FetchThumbnail(i.Commenter)
                    .ContinueWith((t) =>
                    {
                        if (t.IsCompletedSuccessfully)
                        {
                            i.Commenter.ThumbnailLoaded = t.Result;

                            ReactionUserThumbnailFetched?.Invoke(this, i);
                        }

                        return t;
                    });
            })).ToArray();
        }

        public ZaldeniaCommand C_ToggleFollow { get; set; }
        public ZaldeniaCommand C_Edit { get; private set; }
        public ZaldeniaCommand C_ReactionChanged { get; private set; }
        public ZaldeniaCommand C_AddReaction { get; private set; }
        public ZaldeniaCommand C_UserTapped { get; private set; }
        public ZaldeniaCommand C_OpenLocation { get; private set; }
        public ZaldeniaCommand C_AddRating { get; private set; }
        protected ZaldeniaCommand C_DoAddRating { get; private set; }
        public ZaldeniaCommand C_GoBackToMain { get; private set; }
        public ZaldeniaCommand C_CommenterTapped { get; private set; }
        public ZaldeniaCommand C_ImageTapped { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            // Receives the typed reaction text as its parameter; UpdateReaction ignores anything
            // that is not a string.
            C_ReactionChanged = new Command(UpdateReaction);

            // CanAddReaction enables adding only while Reaction holds non-whitespace text.
            C_AddReaction = new Command(DoAddReaction, CanAddReaction);

            C_UserTapped = new Command((p) =>
            {
                // Opens the owner's profile by passing the owner id paired with true.
                Navigate<global::CyveTo.Core.ViewModels.Users.DetailViewModel>(new Tuple<string, bool>(CurrentItem.Owner.Id, true));
            });

            // This is the confirm button of the rating dialog; DoAddRating acts only when its
            // parameter is a double.
            C_DoAddRating = new Command(DoAddRating) { Text = T_Rate };

            C_AddRating = new Command(
                    (p) =>
                    {
                        // The dialog offers a cancel command and C_DoAddRating.
                        RaiseDialog(T_AddRating, string.Empty, CustomDialogType.RatingDialog, null,
                            new ZaldeniaCommand[]
                            {
                                new DialogCancelCommand { Text = T_Cancel },
                                C_DoAddRating
                            });
                    })
            { Text = T_AddRating };

            C_CommenterTapped = new Command(DoCommenterTapped);
            C_GoBackToMain = new Command(DoGoBackToMain);
            C_ImageTapped = new Command(DoImageTapped);
        }

        private void DoImageTapped(object obj)
        {
            // Nothing happens when the capture has no image path.
            if (CurrentItem.ImagePath != null) Navigate<ImageViewModel>(CurrentItem.ImagePath);
        }

        private void DoCommenterTapped(object obj)
        {
            // A Reaction parameter is checked first, then a User; any other parameter, or a blank
            // id, does nothing.
            if (obj is Reaction reaction &&
                !string.IsNullOrWhiteSpace(reaction.Commenter?.Id))
            {
                Navigate<global::CyveTo.Core.ViewModels.Users.DetailViewModel>(new Tuple<string, bool>(reaction.Commenter.Id, true));
                return;
            }

            if (obj is User user &&
                !string.IsNullOrWhiteSpace(user.Id))
            {
                Navigate<global::CyveTo.Core.ViewModels.Users.DetailViewModel>(new Tuple<string, bool>(user.Id, true));
                return;
            }
        }

        private void DoGoBackToMain(object obj)
        {
            GoBack<global::CyveTo.Core.ViewModels.Common.MainViewModel>();
        }

        private void CreateCommandsAfterLoad()
        {
            // Without a loaded capture no command is built, and any command from an earlier load
            // stays as it was.
            if (!HasCurrentItem)
                return;

            // The owner gets an edit command and everyone else gets the helper's follow toggle;
            // C_Edit stays null for other users.
            if (Account.User?.Id == CurrentItem.Owner.Id)
            {
                C_Edit = new Command((q) =>
                {
                    Navigate<EditViewModel>(CurrentItem);
                }) { Text = T_Edit };
            }
            else
            {
                C_ToggleFollow = FollowHelper.C_ToggleFollow;
            }

            // The location command exists only for the owner or a shared location, and only if a
            // location is set. Example: for the owner with ShareLocation false, the text becomes
            // the DisplayLocation followed by the T_Hidden text in brackets.
            if (Account.User?.Id == CurrentItem.Owner.Id ||
                CurrentItem.ShareLocation)
            {
                if (CurrentItem.Location != null)
                {
                    var text = CurrentItem.DisplayLocation;

                    if (Account.User?.Id == CurrentItem.Owner.Id &&
                        !CurrentItem.ShareLocation)
                    {
                        text += $" ({T_Hidden})";
                    }

                    C_OpenLocation = new Command((q) =>
                    {
                        Navigate<LocationDetailViewModel>(CurrentItem.Location);
                    })
                    {
                        Text = text
                    };

                    // Returning here skips the reset below.
                    return;
                }
            }

            // Cleared in every other case, so a reload does not keep a location command from an
            // earlier capture.
            C_OpenLocation = null;
        }

        private void UpdateReaction(object obj)
        {
            if (!(obj is string reaction))
                return;

            Reaction = reaction;

            C_AddReaction.CanExecute(reaction);
        }

        private bool CanAddReaction(object arg)
        {
            return !string.IsNullOrWhiteSpace(Reaction);
        }

        private async void DoAddReaction(object obj)
        {
            // The text is copied before Task.Run, so later edits to Reaction do not change what is
            // posted.
            var text = Reaction;
            Task.Run(async () =>
            {
                var reaction = await CaptureController.Instance.AddReaction(CurrentItem, text);

                // After posting, the whole reaction list is replaced from a fresh fetch. If the
                // fetch returns no capture, the posted reaction is put at the top instead, and
                // nothing changes if that is null as well.
                if (await CaptureApiParser.Instance.Get(CaptureId) is Capture capture)
                {
                    Reactions = capture.Reactions?.ToList();
                }
                else
                {
                    if (reaction == null)
                        return;

                    Reactions ??= new List<Reaction>();
                    Reactions.Insert(0, reaction);
                    // Insert changes the list in place without calling the setter, so the change
                    // is announced here.
                    NotifyPropertyChanged(nameof(Reactions));
                }

                // Fetches thumbnails again for every reaction in the refreshed list.
                LoadReactionUserThumbnails();
            });
        }

        private void DoAddRating(object obj)
        {
            double score;

            // Only a boxed double is accepted; a boxed int such as 4 fails the pattern and nothing
            // is sent.
            if (obj is double d)
            {
                score = d;
            }
            else
            {
                return;
            }

            Task.Run(async () =>
            {
                // Rating changes only when both the add call and the re-fetch return objects. It
                // then takes the capture's DisplayRating rather than the score that was sent.
                if (await CaptureController.Instance.AddRating(CurrentItem, score) is Rating rating &&
                    await CaptureApiParser.Instance.Get(CaptureId) is Capture capture)
                {
                    Rating = capture.DisplayRating;
                }
            });
        }

        public string T_Edit { get; private set; }

        public string T_AddReaction { get; private set; }

        public string T_AddRating { get; private set; }

        public string T_Rate { get; private set; }

        public string T_Hidden { get; private set; }

        /// <summary>
        /// Each remaining text property carries a Translate attribute naming its key, unlike the T_
        /// properties above.
        /// </summary>
        [Zaldenia.Core.Attributes.Translate("Common_Capture_Length")]
        public string T_Length { get; private set; }

        [Zaldenia.Core.Attributes.Translate("Common_Capture_Weight")]
        public string T_Weight { get; private set; }

        [Zaldenia.Core.Attributes.Translate("Common_Capture_Depth")]
        public string T_Depth { get; private set; }

        [Zaldenia.Core.Attributes.Translate("Common_Capture_Bait")]
        public string T_Bait { get; private set; }

        [Zaldenia.Core.Attributes.Translate("Common_Capture_Location")]
        public string T_Location { get; private set; }

        [Zaldenia.Core.Attributes.Translate("Common_Via_Gps")]
        public string T_Via_Gps { get; private set; }

        [Zaldenia.Core.Attributes.Translate("Common_Capture_Note")]
        public string T_Note { get; private set; }
    }
}
