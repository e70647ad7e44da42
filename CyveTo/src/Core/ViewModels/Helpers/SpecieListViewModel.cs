/*
 * Base for screens that list species split into fresh-water and salt-water collections. Load takes
 * all cached species sorted by name and may append a custom entry for free text chosen earlier. It
 * then starts thumbnail fetches without waiting for them and reapplies the current search through
 * Reload. A search filters only the list of the selected water type. When AddSearchTerm is set,
 * the typed text is also added as a custom species.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Zaldenia.Core.Localization;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.Controllers;
using CyveTo.Core.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace CyveTo.Core.ViewModels.Helpers
{
    public abstract class SpecieListViewModel : ListViewModel<Specie>
    {
        /// <summary>
        /// A deferred LINQ query, so each enumeration sorts the source again; every search starts
        /// from it, so earlier filters never narrow it.
        /// </summary>
        IEnumerable<Specie> _cachedSpecies;

        ObservableCollection<Specie> _freshSpecies;
        public ObservableCollection<Specie> FreshSpecies
        {
            get { return _freshSpecies; }
            set { _freshSpecies = value; NotifyPropertyChanged(); }
        }

        ObservableCollection<Specie> _saltSpecies;
        public ObservableCollection<Specie> SaltSpecies
        {
            get { return _saltSpecies; }
            set { _saltSpecies = value; NotifyPropertyChanged(); }
        }

        string _SearchTerm;
        public string SearchTerm
        {
            get { return _SearchTerm; }
            set { _SearchTerm = value; NotifyPropertyChanged(); }
        }

        public Specie SelectedSpecie { get; set; }

        public WaterType SelectedWaterType { get; private set; }

        /// <summary>
        /// When true, a non-blank search adds the search text as a custom species and a blank
        /// search removes that entry.
        /// </summary>
        protected bool AddSearchTerm { get; set; }

        /// <summary>
        /// Raised from a thread-pool continuation after a thumbnail is stored, so handlers may need
        /// to move to the UI thread.
        /// </summary>
        public event EventHandler<Specie> SpecieImageFetched;

        [Translate("Common_Search")]
        public string T_Search { get; private set; }
        [Translate("Common_FreshWater")]
        public string T_FreshWater { get; private set; }
        [Translate("Common_SaltWater")]
        public string T_SaltWater { get; private set; }

        public SpecieListViewModel() : base()
        {
            IsCacheable = false;
        }

        protected async override Task Load()
        {
            await base.Load();

            _cachedSpecies = Cache.GetItems<Specie>().OrderBy(q => q.Name);

            if (SelectedSpecie != null)
            {
                // A preselected species with no id, or with the alternate id, is treated as free
                // text; when it has a name, it gets the alternate id and a copy found in both
                // waters is appended so it shows in both lists.
                if (SelectedSpecie.Id == null || SelectedSpecie.Id == "AlternateSpeciesValue")
                {
                    //If name is empty, we're removing it from our search
                    if (!string.IsNullOrEmpty(SelectedSpecie.Name))
                    {
                        SelectedSpecie.Id = "AlternateSpeciesValue";

                        var alternateSpecie = new Specie
                        {
                            Id = "AlternateSpeciesValue",
                            Name = SelectedSpecie.Name,
                            FoundIn = WaterType.SaltAndFresh,
                            IsCustom = true
                        };

                        // The alternate entry comes after the name-sorted species rather than in
                        // name order.
                        _cachedSpecies = _cachedSpecies.Concat(new Specie[] { alternateSpecie });
                    }
                }
            }

            FreshSpecies = _cachedSpecies.Where(q => (q.FoundIn == WaterType.Fresh) || q.FoundIn == WaterType.SaltAndFresh).ToObservableCollection();
            SaltSpecies = _cachedSpecies.Where(q => q.FoundIn == WaterType.Salt || q.FoundIn == WaterType.SaltAndFresh).ToObservableCollection();

            // ToArray starts one task per species at once; the tasks are not awaited, so Reload
            // runs while images are still loading, and a failed or cancelled fetch leaves
            // ThumbnailLoaded unchanged and raises no event.
            var imageTasks = _cachedSpecies.Select(i => Task.Run(() =>
            {
                SpecieController.Instance.FetchImage(i).ContinueWith(t =>
                {
                    if (t.IsCompletedSuccessfully)
                    {
                        i.ThumbnailLoaded = t.Result;

                        SpecieImageFetched?.Invoke(this, i);
                    }

                    return t;
                });
            })).ToArray();

            // Reload reapplies the last SearchTerm, so the lists are filtered as soon as loading
            // ends.
            await Reload();
        }

        public async override Task Reload()
        {
            await base.Reload();

            DoSearch(SearchTerm);
        }

        public ZaldeniaCommand C_ToggleWaterType { get; private set; }
        public ZaldeniaCommand C_Search { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_ToggleWaterType = new Commands.Command(DoToggleWaterType);
            C_Search = new Commands.Command(DoSearch) { Text = T_Search };
        }

        void DoToggleWaterType(object obj)
        {
            // Toggling reruns the current search so the filter moves to the newly selected list.
            if (obj is WaterType waterType)
            {
                SelectedWaterType = waterType;

                DoSearch(SearchTerm);
            }
            else
            {
                throw new InvalidOperationException("This isn't a " + nameof(WaterType));
            }
        }

        void DoSearch(object obj)
        {
            // A non-string argument becomes null, which is handled like an empty search.
            SearchTerm = obj as string;

            // Both lists are rebuilt from the full cache on each call, so a previous filter or
            // added entry never carries over.
            var freshSpecies = _cachedSpecies.Where(q => q.FoundIn == WaterType.Fresh || q.FoundIn == WaterType.SaltAndFresh).ToList();
            var saltSpecies = _cachedSpecies.Where(q => q.FoundIn == WaterType.Salt || q.FoundIn == WaterType.SaltAndFresh).ToList();

            if (!string.IsNullOrWhiteSpace(SearchTerm))
            {
                // Only the list for the selected water type is filtered and the other keeps every
                // species; any other value leaves both unfiltered. For example, with Salt selected
                // and the term "cod", the fresh list stays complete.
                switch (SelectedWaterType)
                {
                    case WaterType.Fresh:
                        freshSpecies = freshSpecies.Where(q => q.Matches(SearchTerm)).ToList();
                        break;
                    case WaterType.Salt:
                        saltSpecies = saltSpecies.Where(q => q.Matches(SearchTerm)).ToList();
                        break;
                }

                // The custom entry is added to both lists whatever water type is selected.
                if (AddSearchTerm)
                {
                    AddSearchTermToSpecieList(freshSpecies, WaterType.Fresh);
                    AddSearchTermToSpecieList(saltSpecies, WaterType.Salt);
                }
            }
            else if (AddSearchTerm)
            {
                RemoveSearchTermFromSpecieList(freshSpecies);
                RemoveSearchTermFromSpecieList(saltSpecies);
            }

            FreshSpecies = freshSpecies.ToObservableCollection();
            SaltSpecies = saltSpecies.ToObservableCollection();
        }

        void AddSearchTermToSpecieList(List<Specie> species, WaterType waterType)
        {
            // The custom entry is found by its blank id, so the alternate entry from Load never
            // matches. Added entries are not put back into the cache, so this finds one only when
            // the cache itself holds a species with a blank id. Otherwise a new entry is appended
            // at the end.
            var alternateSpecie = species.FirstOrDefault(q => string.IsNullOrWhiteSpace(q.Id));

            if (alternateSpecie != null)
            {
                alternateSpecie.Name = SearchTerm;
            }
            else
            {
                // The new entry's Id is left unset, which is what the blank-id lookup matches.
                species.Add(new Specie()
                {
                    Name = SearchTerm,
                    FoundIn = waterType,
                    IsCustom = true
                });
            }
        }

        void RemoveSearchTermFromSpecieList(List<Specie> species)
        {
            // Only the first blank-id entry is removed.
            var alternateSpecie = species.FirstOrDefault(q => string.IsNullOrWhiteSpace(q.Id));

            if (alternateSpecie != null)
            {
                species.Remove(alternateSpecie);
            }
        }
    }
}
