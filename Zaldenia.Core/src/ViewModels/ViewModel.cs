using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;

namespace Zaldenia.Core.ViewModels
{
    /// <summary>
    /// Base of every view model. ViewModelFactory spawns it: the T_ texts and Title are filled in,
    /// then SetParameter, then CreateCommands, then Load starts as LoadTask. The screen awaits
    /// LoadTask, then calls PostLoad, and Reload each time it is shown again.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged, ITranslatable
    {
        private bool _isLoading;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The screen's title; at spawn the text of the key TranslationKey gives for "Title".
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// Every set is announced, to the screen and to LoadingStatusController, even an unchanged
        /// value.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged();
                LoadingStatusController.RaiseIsLoadingChanged(this, value);
            }
        }

        /// <summary>
        /// When true, ViewModelFactory hands this instance out again for the same type and
        /// parameter.
        /// </summary>
        public bool IsCacheable { get; protected set; } = true;

        public ViewmodelState State { get; private set; }

        public Task LoadTask { get; private set; }

        /// <summary>
        /// How this view model was last spawned; Undefined when not by a navigation.
        /// </summary>
        internal NavigationSourceType SourceType { get; private set; }

        protected abstract Task Load();

        public virtual Task PostLoad()
        {
            return Task.CompletedTask;
        }

        public virtual Task Reload()
        {
            return Task.CompletedTask;
        }

        protected virtual void CreateCommands()
        {
        }

        protected virtual void SetParameter(object parameter)
        {
        }

        internal void Spawn(object parameter, NavigationSourceType sourceType)
        {
            SourceType = sourceType;
            this.InternalSetTranslations();
            Title = Zaldenia.Core.Common.Extensions.TranslationKey(GetType(), nameof(Title)).BaseTranslate();
            SetParameter(parameter);
            CreateCommands();
            LoadTask = RunLoad(Load);
        }

        /// <summary>
        /// A cached instance handed out again takes the parameter and reloads, unless its load is
        /// still running.
        /// </summary>
        internal void Respawn(object parameter, NavigationSourceType sourceType)
        {
            SourceType = sourceType;
            SetParameter(parameter);

            if (LoadTask.IsCompleted)
            {
                LoadTask = RunLoad(Reload);
            }
        }

        private async Task RunLoad(Func<Task> load)
        {
            State = ViewmodelState.Loading;
            await load();
            State = ViewmodelState.Loaded;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void Navigate<TViewModel>(object parameter = null, NavigationSourceType sourceType = NavigationSourceType.Default) where TViewModel : ViewModel
        {
            BaseNavigationController.Instance.Navigate<TViewModel>(this, parameter, sourceType);
        }

        /// <summary>
        /// viewType is the view model Type to navigate to.
        /// </summary>
        protected void Navigate(object viewType, object parameter)
        {
            Navigate(viewType, parameter, NavigationSourceType.Default);
        }

        protected void Navigate(object viewType, object parameter, NavigationSourceType sourceType)
        {
            BaseNavigationController.Instance.Navigate(this, (Type)viewType, parameter, sourceType);
        }

        /// <summary>
        /// Closes this view model's screen.
        /// </summary>
        protected void GoBack()
        {
            BaseNavigationController.Instance.GoBack(this);
        }

        /// <summary>
        /// Closes every screen above the one of TViewModel.
        /// </summary>
        protected void GoBack<TViewModel>() where TViewModel : ViewModel
        {
            BaseNavigationController.Instance.GoBack<TViewModel>(this);
        }

        protected void RaiseDialog(string title, string body, params ZaldeniaCommand[] commands)
        {
            DialogController.RaiseDialog(title, body, commands);
        }

        protected void RaiseDialog(string title, string body, object customDialogType, object customDialogObject, params ZaldeniaCommand[] commands)
        {
            DialogController.RaiseDialog(title, body, customDialogType, customDialogObject, commands);
        }
    }
}
