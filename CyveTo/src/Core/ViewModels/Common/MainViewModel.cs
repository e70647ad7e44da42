/*
 * Drives the main feed: it loads a carousel and a first page of captures, advances the carousel on
 * a timer, and filters the capture list through section items. Load fetches the carousel items and
 * starts the five-second timer only when there are any. LoadCaptures then builds an
 * infinite-scroll collection that is handed LoadMore and ItemsLoaded. LoadMore pulls later pages
 * with the same FilterOptions, and ItemsLoaded fetches capture and owner thumbnails and raises an
 * event for each one. The filter section items write into the shared FilterOptions only when the
 * confirm row runs ApplyFilter, which reloads the captures and flips ShowFilter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Services;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.ViewModels.Captures;
using Zaldenia.Core.Enums;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.SAL.Responses;
using CyveTo.Core.ViewModels.Users;
using Plugin.Settings;
using Command = CyveTo.Core.Commands.Command;
using MoreLinq;

namespace CyveTo.Core.ViewModels.Common
{
    /// <summary>
    /// Feed of Capture items built on InfiniteScrollViewModel; the constructor sets IsCacheable to
    /// false.
    /// </summary>
    public class MainViewModel : InfiniteScrollViewModel<Capture>
    {
        #region events
        /// <summary>
        /// Raised from a task continuation after the capture's ThumbnailLoaded has been set, so
        /// handlers may run off the UI thread.
        /// </summary>
        public event EventHandler<Capture> CaptureThumbnailFetched;
        /// <summary>
        /// Carries the Capture, not the User, so a handler can find the row whose owner thumbnail
        /// changed.
        /// </summary>
        public event EventHandler<Capture> UserThumbnailFetched;
        #endregion

        #region bindings
        /// <summary>
        /// Supplies the command object exposed as C_CreateCapture.
        /// </summary>
        public SelectFileHelper SelectFileHelper { get; }

        private bool _showFilter;
        public bool ShowFilter
        {
            get => _showFilter;
            set
            {
                _showFilter = value;
                NotifyPropertyChanged(nameof(ShowFilter));
            }
        }

        public FilterOptions FilterOptions { get; }

        /// <summary>
        /// False both when CarouselItems is null and when it is empty; the CarouselItems setter
        /// raises a change for this property too.
        /// </summary>
        public bool HasCarouselItems => (CarouselItems?.Any() ?? false);

        public List<CarouselItem> CarouselItems
        {
            get => _carouselItems;
            set
            {
                _carouselItems = value;
                NotifyPropertyChanged(nameof(CarouselItems));
                NotifyPropertyChanged(nameof(HasCarouselItems));
            }
        }

        /// <summary>
        /// The setter does no bounds check; DoCarouselPrev and DoCarouselNext keep the index
        /// between 0 and Count - 1.
        /// </summary>
        public int CarouselActiveIndex
        {
            get => _carouselActiveIndex;
            set
            {
                _carouselActiveIndex = value;
                NotifyPropertyChanged(nameof(CarouselActiveIndex));
            }
        }
        #endregion

        private List<CarouselItem> _carouselItems;
        private int _carouselActiveIndex;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, and with its default
        /// AutoReset it fires every interval until it is stopped.
        /// </summary>
        private readonly System.Timers.Timer _carouselTimer;

        public MainViewModel()
            : base()
        {
            IsCacheable = false;

            SelectFileHelper = new SelectFileHelper(this, null, null);

            // The first load already applies FilterWithImage, and the image switch starts in the
            // on position.
            FilterOptions = new FilterOptions()
            {
                FilterWithImage = true,
            };

            // The interval is 5000 ms; the timer is not started here but in Load, once carousel
            // items exist.
            _carouselTimer = new System.Timers.Timer(5000);
            _carouselTimer.Elapsed += OnCarouselTimerElapsed;
        }

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                await base.Load();

                // If the parser returns null or an empty list, HasCarouselItems is false, so the
                // index is not set and the timer stays stopped.
                CarouselItems = await CarouselApiParser.Instance.Get();
                if (HasCarouselItems)
                {
                    // IndexOf returns the first match, so for any non-empty list this evaluates to
                    // 0.
                    CarouselActiveIndex = CarouselItems.IndexOf(CarouselItems.First());
                }

                // The timer runs only when there are carousel items to move through.
                if (HasCarouselItems)
                    _carouselTimer.Start();

                // Captures load after the carousel, so an exception from the carousel fetch skips
                // them; the finally block still clears IsLoading.
                await LoadCaptures();
            }
            finally
            {
                // done loading
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }
        
        private async Task LoadCaptures()
        {
            // Always asks for page 1 with 30 items, using whatever FilterOptions hold at the time
            // of the call.
            var captures = await CaptureApiParser.Instance.Get(FilterOptions, 1, 30);
            // On a null response Items keeps its previous collection, so a failed refresh or
            // filter leaves the old list on screen.
            if (captures != null)
            {
                Items = new InfiniteScrollCollection<Capture>(captures, LoadMore, ItemsLoaded);
            }
        }

        /// <summary>
        /// Starts one background task per capture for its thumbnail and one for its owner's
        /// thumbnail. It returns once they are scheduled, and the results arrive later through the
        /// two events.
        /// </summary>
        public async Task ItemsLoaded(IEnumerable<Capture> captures)
        {
            var captureTasks = captures.Select(i => Task.Run(() =>
            {
               Controllers.CaptureController.Instance.FetchThumbnail(i).ContinueWith(t =>
               {
                   // A faulted or cancelled fetch leaves ThumbnailLoaded unchanged and raises no
                   // event.
                   if (t.IsCompletedSuccessfully)
                   {
                       i.ThumbnailLoaded = t.Result;
                       CaptureThumbnailFetched?.Invoke(this, i);
                   }

                   return t;
               });
            })).ToArray();

            var userTasks = captures.Select(i => Task.Run(() =>
            {
                Controllers.UserController.Instance.FetchThumbnail(i.Owner).ContinueWith(t =>
                {
                    if (t.IsCompletedSuccessfully)
                    {
                        i.Owner.ThumbnailLoaded = t.Result;
                        UserThumbnailFetched?.Invoke(this, i);
                    }

                    return t;
                });
            })).ToArray();
        }

        /// <summary>
        /// Uses the current FilterOptions, so pages fetched after ApplyFilter follow the new
        /// filter.
        /// </summary>
        public Task<ListResponse<Capture>> LoadMore(int page, int perPage)
        {
            return CaptureApiParser.Instance.Get(FilterOptions, page, perPage);
        }


        #region commands
        public ZaldeniaCommand C_CreateCapture { get; private set; }
        public ZaldeniaCommand C_ToggleFilter { get; private set; }
        public ZaldeniaCommand C_Update { get; private set; }
        public ZaldeniaCommand C_UserTapped { get; private set; }
        protected ZaldeniaCommand C_Filter { get; private set; }
        public ZaldeniaCommand C_CarouselPrev { get; private set; }
        public ZaldeniaCommand C_CarouselNext { get; private set; }
        public ZaldeniaCommand C_CarouselItemTapped { get; private set; }
        public ZaldeniaCommand C_GoHome { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            // Items is only set once LoadCaptures gets a non-null response, so this command relies
            // on that having happened.
            C_LoadMore = new Command(p => Items.LoadMore());
            C_CreateCapture = SelectFileHelper.C_FileChoices;
            C_ItemTapped = new Command(DoItemTapped);
            C_UserTapped = new Command(DoUserTapped);

            // Text copies the label string now; a later change to T_Filter does not update the
            // command.
            C_ToggleFilter = new Command(DoToggleFilter) { Text = T_Filter };
            C_Update = new Command(DoUpdate);
            C_Filter = new Command(ApplyFilter) { Text = T_ApplyFilter };

            C_CarouselPrev = new Command(DoCarouselPrev);
            C_CarouselNext = new Command(DoCarouselNext);
            C_CarouselItemTapped = new Command(DoCarouselItemTapped);

            // Navigates to a new MainViewModel rather than back through the stack.
            C_GoHome = new NavigateCommand(this, typeof(MainViewModel));
        }

        /// <summary>
        /// Accepts a Capture or a capture id string; any other argument, null included, throws.
        /// </summary>
        private void DoItemTapped(object obj)
        {
            if (obj is Capture capture)
            {
                Navigate<Captures.DetailViewModel>(capture.Id);
            }
            else if (obj is string capId)
            {
                Navigate<Captures.DetailViewModel>(capId);
            }
            else
            {
                throw new InvalidOperationException("This isn't a capture");
            }
        }

        /// <summary>
        /// Every branch passes the user id paired with true; a Capture is resolved through its
        /// Owner.
        /// </summary>
        private void DoUserTapped(object obj)
        {
            if (obj is Capture capture)
            {
                Navigate<Users.DetailViewModel>(new Tuple<string, bool>(capture.Owner.Id, true));
            }
            else if (obj is User user)
            {
                Navigate<Users.DetailViewModel>(new Tuple<string, bool>(user.Id, true));
            }
            else if (obj is string userId)
            {
                Navigate<Users.DetailViewModel>(new Tuple<string, bool>(userId, true));
            }
            else
            {
                throw new InvalidOperationException("This isn't a user");
            } 
        }

        /// <summary>
        /// Reloads page 1 with the current filter; the finally block clears IsLoading even if the
        /// load throws.
        /// </summary>
        private async void DoUpdate(object obj)
        {
            try
            {
                IsLoading = true;
                await LoadCaptures();
            }
            finally
            {
                // done loading
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        private void DoToggleFilter(object obj)
        {
            ShowFilter = !ShowFilter;
        }

        async void ApplyFilter(object obj)
        {
            try
            {
                IsLoading = true;
                // Each row in the first section pushes its current Value into FilterOptions
                // through OnSave, so the reload below sees the new filter.
                Sections.First().Items.ForEach(i => i.OnSave?.Invoke(i.Value));
                await LoadCaptures();
                // Runs after the reload, flipping ShowFilter once the new results are in.
                C_ToggleFilter?.Execute();
            }
            finally
            {
                // done loading
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// At index 0 the index wraps to the last item, so with three items 0 becomes 2. If
        /// CarouselItems is null or empty, reaching that branch throws.
        /// </summary>
        private void DoCarouselPrev(object obj)
        {
            if (CarouselActiveIndex - 1 > -1)
            {
                CarouselActiveIndex = CarouselActiveIndex - 1;

                // Stopping and restarting resets the countdown, so the next automatic step comes a
                // full interval after this manual one.
                _carouselTimer.Stop();
                _carouselTimer.Start();
            }
            else
            {
                CarouselActiveIndex = CarouselItems.IndexOf(CarouselItems.Last());
            }
        }

        /// <summary>
        /// With three items, index 2 fails 3 &lt; 3 and wraps to 0. The timer also calls this, so
        /// it cycles endlessly; a null CarouselItems throws on Count.
        /// </summary>
        private void DoCarouselNext(object obj)
        {
            if ((CarouselActiveIndex + 1) < CarouselItems.Count)
            {
                CarouselActiveIndex = CarouselActiveIndex + 1;

                _carouselTimer.Stop();
                _carouselTimer.Start();
            }
            else
            {
                CarouselActiveIndex = CarouselItems.IndexOf(CarouselItems.First());
            }
        }

        /// <summary>
        /// Taps on anything that is not a CarouselItem, and on items without a link, are ignored.
        /// </summary>
        private void DoCarouselItemTapped(object obj)
        {
            if(obj is CarouselItem item)
            {
                if (item.HasLink)
                {
                    InteractionController.OpenUrl(this, item.Link, true);
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread, so the CarouselActiveIndex change notification is raised from
        /// that thread.
        /// </summary>
        private void OnCarouselTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            C_CarouselNext.Execute();
        }
        #endregion

        #region sections
        // ReSharper disable InconsistentNaming
        private FilterSpeciesSectionItem _sFilterSpecie;
        /// <summary>
        /// Assigned while CreateSectionItems is enumerated; the callbacks read them, so they are
        /// only valid after the sequence has been enumerated past each item.
        /// </summary>
        private SectionItem _sCustomSpecies;
        private SectionItem _sSelectPeriod;
        private SectionItem _sSelectedSpecie;
        private SectionItem _sStartDate;
        private SectionItem _sEndDate;
        // ReSharper restore InconsistentNaming

        protected override IEnumerable<SectionItem> CreateSectionItems()
        {
            // Species filter switch: turning it on clears the custom-species switch and shows the
            // selected-species link, and every change refreshes the link text from SelectedSpecie.
            yield return _sFilterSpecie = new FilterSpeciesSectionItem(this)
            {
                Title = T_FilterSpecie,
                DefaultValue = FilterOptions.FilterSpecie,
                SelectedSpecie = FilterOptions.SelectedSpecie,
                OnValueChanged = v =>
                {
                    // A value that is not a bool skips the switch logic but still refreshes the
                    // link text.
                    if (v is bool on)
                    {
                        if (on)
                        {
                            _sCustomSpecies.Value = false;
                        }
                        _sSelectedSpecie.IsVisible = on;
                    }

                    _sSelectedSpecie.Value = _sFilterSpecie.SelectedSpecie?.Name;
                },
                OnSave = v =>
                {
                    // Unboxing assumes Value holds a bool; null would throw here.
                    FilterOptions.FilterSpecie = (bool)v;
                    FilterOptions.SelectedSpecie= _sFilterSpecie.SelectedSpecie;
                },
            };

            // Tapping opens FilterSpecieViewModel with the species switch item as its parameter,
            // so the choice lands on _sFilterSpecie.SelectedSpecie.
            yield return _sSelectedSpecie = new SectionItem()
            {
                IsVisible = FilterOptions.FilterSpecie,
                Type = SectionItemType.Link,
                DefaultValue = FilterOptions.SelectedSpecie?.Name,
                Placeholder = T_FilterSpeciePlaceholder,
                OnTapped = new Command(p =>
                {
                    BaseNavigationController.Instance.Navigate<FilterSpecieViewModel>(this, _sFilterSpecie);
                }),
            };

            // Custom species and species filter are mutually exclusive: turning either on sets the
            // other's Value to false, while turning one off changes nothing.
            yield return _sCustomSpecies = new SectionItem()
            {
                Title = T_FilterOnCustomSpecies,
                Type = SectionItemType.Switch,
                DefaultValue = FilterOptions.FilterCustomSpecies,
                OnValueChanged = v =>
                {
                    if (v is bool on && on)
                    {
                        _sFilterSpecie.Value = false;
                    }
                },
                OnSave = v =>
                {
                    FilterOptions.FilterCustomSpecies = (bool)v;
                }
            };
            yield return new SectionItem()
            {
                Title = T_FilterOnPeriod,
                Type = SectionItemType.Switch,
                DefaultValue = FilterOptions.FilterPeriod,
                OnValueChanged = v =>
                {
                    // Shows or hides the start and end date pair; a non-bool value leaves
                    // visibility unchanged.
                    if (v is bool on)
                    {
                        _sSelectPeriod.IsVisible = on;
                    }
                },
                OnSave = v =>
                {
                    FilterOptions.FilterPeriod = (bool)v;
                }
            };
            // The two date pickers share one row; their display text is day/month/four-digit year
            // with the invariant culture, so it does not follow the device locale.
            yield return _sSelectPeriod = new SplitSectionItem()
            {
                IsVisible = FilterOptions.FilterPeriod,
                SectionItems = new SectionItem[]
                {
                    _sStartDate = new DatePickerSectionItem()
                    {
                        Placeholder = T_StartDate,
                        DefaultValue = FilterOptions.StartDate,
                        DisplayValue = FilterOptions.StartDate?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                        OnSave = v => FilterOptions.StartDate = (DateTime?)v,
                        OnValueChanged = p =>
                        {
                            if (p is DateTime dt)
                            {
                                // Only a real DateTime updates the text, so a cleared value keeps
                                // the previous display string.
                                _sStartDate.DisplayValue = dt.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                _sSelectPeriod.Value = _sSelectPeriod.Value;
                            }
                        },
                    },
                    _sEndDate = new DatePickerSectionItem()
                    {
                        Placeholder = T_EndDate,
                        DefaultValue = FilterOptions.EndDate,
                        DisplayValue = FilterOptions.EndDate?.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                        OnSave = v => FilterOptions.EndDate = (DateTime?)v,
                        OnValueChanged = p =>
                        {
                            if (p is DateTime dt)
                            {
                                _sEndDate.DisplayValue = dt.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                _sSelectPeriod.Value = _sSelectPeriod.Value;
                            }
                        },
                    },
                },
            };

            // Has no OnValueChanged, so toggling it has no effect until ApplyFilter saves it.
            yield return new SectionItem()
            {
                Title = T_FilterOnImage,
                Type = SectionItemType.Switch,
                DefaultValue = FilterOptions.FilterWithImage,
                OnSave = v => FilterOptions.FilterWithImage = (bool)v,
            };

            // The confirm row runs C_Filter, so CreateCommands must have set C_Filter before this
            // sequence is enumerated.
            yield return new SectionItem()
            {
                Type = SectionItemType.Confirm,
                OnTapped = C_Filter,
            };
        }

        /// <summary>
        /// These labels are read when commands and section items are built, so later changes do not
        /// reach objects already created.
        /// </summary>
        public string T_Filter { get; private set; }
        public string T_FilterSpecie { get; private set; }
        public string T_FilterSpeciePlaceholder { get; private set; }
        public string T_FilterOnCustomSpecies { get; private set; }
        public string T_FilterOnPeriod { get; private set; }
        public string T_FilterOnImage { get; private set; }
        public string T_StartDate { get; private set; }
        public string T_EndDate { get; private set; }
        public string T_ApplyFilter { get; private set; }
        #endregion
    }
}
