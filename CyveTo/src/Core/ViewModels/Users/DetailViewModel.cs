/*
 * Profile screen for one user and that user's captures. SetParameter takes the user id, and Load
 * fetches the profile, the follow state and the first page of captures into an
 * InfiniteScrollCollection that pages through LoadMore and hands loaded items to ItemsLoaded.
 * ItemsLoaded and LoadUserImage start background image fetches and raise an event for each image
 * that arrives. The commands set after loading depend on whether the profile belongs to the
 * signed-in user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.ViewModels.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.BL.Contracts;
using CyveTo.Core.BL;
using CyveTo.Core.SAL;
using CyveTo.Core.SAL.Responses;
using Zaldenia.Core.Attributes;
using CyveTo.Core.Controllers;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.ViewModels.Users
{
    public class DetailViewModel : InfiniteScrollViewModel<Capture>, IDetailViewModel<User>, IUsesFollowHelper
    {
        private string UserId { get; set; }

        public bool HasCurrentItem => CurrentItem != null;

        public User CurrentItem { get; set; }

        public bool IsCurrentUser { get; private set; }

        public bool ShouldShowBackButton { get; private set; }

        public FollowHelper FollowHelper { get; set; }

        private string _followHelperText;
        public string FollowHelperText
        {
            get { return _followHelperText; }
            set { _followHelperText = value; this.NotifyPropertyChanged( "FollowHelperText" ); }
        }

        public SelectFileHelper SelectFileHelper { get; }

        public event EventHandler<Capture> CaptureThumbnailFetched;
        public event EventHandler<User> UserImageFetched;

        public DetailViewModel()
        {
            IsCacheable = false;
            this.FollowHelper = new FollowHelper( this );
            // Removing the handler before adding it keeps it subscribed exactly once.
            this.FollowHelper.FollowTextChanged -= OnFollowHelperTextChanged;
            this.FollowHelper.FollowTextChanged += OnFollowHelperTextChanged;
            this.SelectFileHelper = new SelectFileHelper( this );
        }

        private void OnFollowHelperTextChanged( object sender, string e )
        {
            this.FollowHelperText = e;
        }

        protected override void SetParameter(object Parameter)
        {
            // A plain string sets only the id and leaves ShouldShowBackButton false. A
            // Tuple<string, bool> also sets that flag, and anything else, null included, throws
            // NotSupportedException.
            if(Parameter is string)
            {
                UserId = Parameter as string;
            }
            else if( Parameter is Tuple<string, bool>)
            {
                var param = Parameter as Tuple<string, bool>;
                UserId = param.Item1;
                ShouldShowBackButton = param.Item2;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        protected override async Task Load()
        {
            await base.Load();
            await LoadCaptures();
        }

        public override async Task Reload()
        {
            await base.Reload();

            // Captures are refetched on Reload only for the user's own profile, and only when the
            // account marks them as updated. LoadCaptures then clears and saves that flag.
            if( IsCurrentUser && Account.UpdatedCaptures )
            {
                await LoadCaptures();
            }
        }

        public override async Task PostLoad()
        {
            await base.PostLoad();

            // Not awaited: PostLoad completes before the image arrives, and its arrival is
            // signalled through UserImageFetched.
            LoadUserImage();
        }

        private async Task LoadCaptures()
        {
            try
            {
                IsLoading = true;

                // Runs the base Load again, so Sections are rebuilt here, including when Reload
                // calls this method.
                await base.Load();

                CurrentItem = await ProfileApiParser.Instance.Get(UserId);

                // CurrentItem is used without a null check. If the profile call returns null, this
                // throws, and the finally block still clears IsLoading.
                IsCurrentUser = CurrentItem.Id == Account.User?.Id;
                // Other users' profiles get an empty title; the user's own profile keeps the
                // current one.
                Title = IsCurrentUser ? Title : string.Empty;

                await FollowHelper.Load( CurrentItem );

                ListResponse<Capture> captures;
                if ( ( captures = await ProfileApiParser.Instance.GetCaptures( UserId, 1, 32 ) ) != null )
                {
                    // Uses the singular text only when Total is 1: a total of 1 uses T_Capture,
                    // while 0 or 5 use T_Captures.
                    D_TotalCatches = captures.Total == 1 ? string.Format( T_Capture, captures.Total ) : string.Format( T_Captures, captures.Total );
                    // The collection starts from this first page of 32. It is given LoadMore to
                    // fetch later pages and ItemsLoaded as its callback for loaded items.
                    Items = new InfiniteScrollCollection< Capture >( captures, LoadMore, ItemsLoaded );
                    CreateCommandsAfterLoad( );
                }
                else
                {
                    // A null response shows a count of 0 and leaves Items and the follow and
                    // create commands as they were.
                    D_TotalCatches = string.Format( T_Captures, 0 );
                }

                if( IsCurrentUser )
                {
                    Account.UpdatedCaptures = false;
                    Account.Save( );
                }
            }
            finally
            {
                if ( IsLoading )
                {
                    IsLoading = false;
                }
            }
        }

        private async void LoadUserImage( )
        {
            var task = Task.Run( () =>
            {
                // The continuation runs on the thread pool, so UserImageFetched handlers are
                // called off the UI thread. A failed or cancelled fetch sets nothing and raises no
                // event.
                UserController.Instance.FetchImage( CurrentItem ).ContinueWith( t =>
                {
                    if( t.IsCompletedSuccessfully )
                    {
                        CurrentItem.ThumbnailLoaded = t.Result;
                        UserImageFetched?.Invoke( this, CurrentItem );
                    }

                    return t;

                } );
            } );
        }

        private Task< ListResponse< Capture > > LoadMore( int page, int pageSize )
        {
            return ProfileApiParser.Instance.GetCaptures( UserId, page, pageSize );
        }

        public async Task ItemsLoaded( IEnumerable< Capture > captures )
        {
            // Begin loading the images
            Task[] tasks = captures.Select( i => Task.Run( () =>
            {
                // Each capture's thumbnail fetch starts on the thread pool, and the method returns
                // without awaiting them. CaptureThumbnailFetched fires once for each capture whose
                // fetch succeeds, off the UI thread.
                CaptureController.Instance.FetchProfileThumbnail( i ).ContinueWith( t =>
                    {
                        if( t.IsCompletedSuccessfully )
                        {
                            i.ThumbnailLoaded = t.Result;
                            CaptureThumbnailFetched?.Invoke( this, i );
                        }

                        return t;
                    }
                );
            } ) ).ToArray();
        }

        #region Commands

        public ZaldeniaCommand C_CreateCapture { get; private set; }

        public ZaldeniaCommand C_ToggleFollow { get; set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_ItemTapped = new Commands.Command( DoItemTapped );
            // Items is read when the command runs, so the captures must be loaded first.
            C_LoadMore = new Commands.Command( ( p ) => Items.LoadMore() );
        }

        private void CreateCommandsAfterLoad()
        {
            if ( !HasCurrentItem ) return;

            // The user's own profile gets the create-capture command and any other profile gets
            // the follow toggle; the other command stays unset.
            if ( Account.User?.Id == CurrentItem.Id )
            {
                C_CreateCapture = SelectFileHelper.C_FileChoices;
            }
            else C_ToggleFollow = FollowHelper.C_ToggleFollow;
        }

        #region DoCommands

        private void DoItemTapped( object obj )
        {
            // Accepts a Capture or a capture id string; anything else throws before navigating to
            // the capture detail.
            var id = (obj as Capture)?.Id ?? (obj as string) ?? throw new InvalidOperationException("This isn't a capture");
            Navigate< Captures.DetailViewModel >( id );
        }

        #endregion

        #endregion

        #region Translations

        private string _totalCatches;

        public string D_TotalCatches
        {
            get { return _totalCatches; }
            private set { _totalCatches = value; NotifyPropertyChanged( "D_TotalCatches" ); }
        }

        public string T_Capture { get; private set; }

        public string T_Captures { get; private set; }

        public string T_NoCaptures { get; private set; }

        #endregion
    }
}
