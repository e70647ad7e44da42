/*
 * Tests of the view model life cycle. Spawning fills translated properties first and then calls
 * SetParameter, CreateCommands and Load in that order; OrderViewModel records each step in Steps.
 * Navigate and GoBack raise static navigation events and register or remove the view model by
 * navigation ID. Because translations are app-wide, these tests run in a collection of their own;
 * the last test checks how a form section validates its items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xunit;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.FormBuilder;
using Zaldenia.Core.Localization;
using Zaldenia.Core.ViewModels;

namespace Tests.Core
{
    /// <summary>
    /// The view model tests swap the app-wide translations, so they run alone.
    /// </summary>
    [CollectionDefinition("Translations", DisableParallelization = true)]
    public class TranslationsCollection
    {
    }

    [Collection("Translations")]
    public class ViewModelTests
    {
        /// <summary>
        /// Row type that TranslationController loads translations from.
        /// </summary>
        public class Text : ITranslation
        {
            public string Key { get; set; }
            public string Value { get; set; }
            public string Language { get; set; }
        }

        public abstract class BaseScreenViewModel : ViewModel
        {
            /// <summary>
            /// Filled from the Test_Close translation during spawning.
            /// </summary>
            [Translate("Test_Close")]
            public string T_Close { get; private set; }

            public void Open<T>(object parameter, NavigationSourceType type) where T : ViewModel => Navigate<T>(parameter, type);
            public void Close() => GoBack();
        }

        public class OrderViewModel : BaseScreenViewModel
        {
            public List<string> Steps { get; } = new List<string>();
            /// <summary>
            /// Has no attribute and no translation; the first test expects "Order_Missing", built
            /// from the class and property names.
            /// </summary>
            public string T_Missing { get; private set; }

            /// <summary>
            /// Records T_Close as well, which shows translations are set before SetParameter runs.
            /// </summary>
            protected override void SetParameter(object parameter) => Steps.Add($"SetParameter {T_Close} {parameter}");
            protected override void CreateCommands() => Steps.Add("CreateCommands");

            protected override Task Load()
            {
                Steps.Add("Load");
                return Task.CompletedTask;
            }
        }

        public class TargetViewModel : OrderViewModel
        {
        }

        [Fact]
        public async Task SpawnTranslatesThenSetsParameterCreatesCommandsAndLoads()
        {
            // Loads only the given local translation, so Test_Close resolves to "Close".
            await TranslationController<Text>.Instance.LoadLocalTranslationsOnly(new[] { new Text { Key = "Test_Close", Value = "Close" } });

            var viewModel = ViewModelFactory.Instance.Spawn<OrderViewModel>("p", NavigationSourceType.Default);
            // Waits for Load, so all three steps are recorded before the check.
            await viewModel.LoadTask;

            Assert.Equal(new[] { "SetParameter Close p", "CreateCommands", "Load" }, viewModel.Steps);
            Assert.Equal("Order_Missing", viewModel.T_Missing);
            Assert.Equal(ViewmodelState.Loaded, viewModel.State);
        }

        [Fact]
        public async Task NavigateRaisesTheSpawnedViewModelAndGoBackClosesIt()
        {
            var navigations = new List<NavigationEventArgs>();
            var backs = new List<BackRequestEventArgs>();
            EventHandler<NavigationEventArgs> onNavigation = (s, e) => navigations.Add(e);
            EventHandler<BackRequestEventArgs> onBack = (s, e) => backs.Add(e);
            BaseNavigationController.OnNavigationRequest += onNavigation;
            BaseNavigationController.OnBackRequest += onBack;

            try
            {
                var source = ViewModelFactory.Instance.Spawn<OrderViewModel>(null, NavigationSourceType.Default);
                source.Open<TargetViewModel>("id", NavigationSourceType.Default);

                // A single navigation event, carrying the spawned target view model.
                var request = Assert.Single(navigations).NavigationParameters;
                var target = Assert.IsType<TargetViewModel>(request.BaseViewModel);
                await target.LoadTask;
                Assert.Equal(typeof(TargetViewModel), request.ViewType);
                // The navigation parameter "id" reached the target's SetParameter.
                Assert.EndsWith(" id", target.Steps[0]);
                // The registry holds the target under the navigation ID until it goes back.
                Assert.Same(target, NavigationViewModels.Find(request.ID));

                target.Close();
                Assert.Equal(BackRequestType.Close, Assert.Single(backs).Type);
                // Closing raises a Close back request and removes the view model from the
                // registry.
                Assert.Null(NavigationViewModels.Find(request.ID));

                // A menu spawned outside navigation shows its Root navigations inside the screen.
                ViewModelFactory.Instance.Spawn<OrderViewModel>(null, NavigationSourceType.Undefined).Open<TargetViewModel>(null, NavigationSourceType.Root);
                // A view model spawned with an Undefined source turns its Root navigations into
                // View navigations.
                Assert.Equal(NavigationSourceType.View, navigations[1].NavigationParameters.SourceType);
            }
            finally
            {
                BaseNavigationController.OnNavigationRequest -= onNavigation;
                BaseNavigationController.OnBackRequest -= onBack;
            }
        }

        [Fact]
        public void SectionRunsEveryValidatorUnlessToldToStop()
        {
            var calls = 0;
            // Three items: the first validator fails, the second passes, and the third has no
            // validator at all.
            var section = new Section<SectionItem>
            {
                Items = new ObservableCollection<SectionItem>
                {
                    new SectionItem { ValidateFunction = () => ++calls < 0 },
                    new SectionItem { ValidateFunction = () => ++calls > 0 },
                    new SectionItem()
                }
            };

            // With true, both validators run (calls 0 to 2) and the section is invalid because the
            // first failed.
            Assert.False(section.Validate(true));
            Assert.Equal(2, calls);
            // With false, validation stops at the first failure, so only one more call is made.
            Assert.False(section.Validate(false));
            Assert.Equal(3, calls);
            // An item without a validator counts as valid.
            Assert.True(section.Items[2].Validate());
        }
    }
}
