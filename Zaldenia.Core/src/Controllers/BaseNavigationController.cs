using System;
using System.Collections.Generic;
using System.Linq;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Spawns the view model of each navigation, asks the platform to show it through
    /// OnNavigationRequest and to close screens through OnBackRequest, and keeps the stack of
    /// navigations whose screens are open.
    /// </summary>
    public class BaseNavigationController
    {
        private readonly List<NavigationEventArgs> _stack = new List<NavigationEventArgs>();

        [ThreadStatic]
        private static Queue<Action> _pending;

        public static BaseNavigationController Instance { get; } = new BaseNavigationController();

        public static event EventHandler<NavigationEventArgs> OnNavigationRequest;

        public static event EventHandler<BackRequestEventArgs> OnBackRequest;

        public NavigationEventArgs LastNavigationResult { get; private set; }

        public void Navigate<TViewModel>(ViewModel sender, object parameter, NavigationSourceType sourceType = NavigationSourceType.Default) where TViewModel : ViewModel
        {
            Navigate(sender, typeof(TViewModel), parameter, sourceType);
        }

        /// <summary>
        /// A navigation asked for while another is handed out (a view model moving on within its
        /// own load) follows once that one's screen is shown.
        /// </summary>
        public void Navigate(ViewModel sender, Type viewModelType, object parameter, NavigationSourceType sourceType)
        {
            if (_pending != null)
            {
                _pending.Enqueue(() => Navigate(sender, viewModelType, parameter, sourceType));
                return;
            }

            var pending = _pending = new Queue<Action>();
            try
            {
                Show(sender, viewModelType, parameter, sourceType);
            }
            finally
            {
                _pending = null;
            }

            while (pending.Count > 0)
            {
                pending.Dequeue()();
            }
        }

        /// <summary>
        /// Root and Security start a new stack. A view model spawned outside navigation, such as a
        /// menu beside the screen, has no screen of its own: its Root navigations are shown inside
        /// the current screen, as View.
        /// </summary>
        private void Show(ViewModel sender, Type viewModelType, object parameter, NavigationSourceType sourceType)
        {
            if (sourceType == NavigationSourceType.Root || sourceType == NavigationSourceType.Security)
            {
                ClearStack(false);
            }

            if (sourceType == NavigationSourceType.Root && sender?.SourceType == NavigationSourceType.Undefined)
            {
                sourceType = NavigationSourceType.View;
            }

            var args = new NavigationEventArgs(new NavigationParameters
            {
                ID = Guid.NewGuid(),
                SourceType = sourceType,
                ViewType = viewModelType,
                BaseViewModel = ViewModelFactory.Instance.Spawn(viewModelType, parameter, sourceType)
            });

            lock (_stack)
            {
                _stack.Add(args);
                LastNavigationResult = args;
            }

            OnNavigationRequest?.Invoke(sender, args);
        }

        /// <summary>
        /// Closes the sender's screen, taking its navigation and any above it off the stack.
        /// </summary>
        public void GoBack(ViewModel sender)
        {
            RemoveAbove(i => i.NavigationParameters.BaseViewModel == sender, true);
            OnBackRequest?.Invoke(sender, new BackRequestEventArgs { Type = BackRequestType.Close });
        }

        /// <summary>
        /// Closes every screen above the last one of TViewModel.
        /// </summary>
        public void GoBack<TViewModel>(ViewModel sender) where TViewModel : ViewModel
        {
            RemoveAbove(i => i.NavigationParameters.ViewType as Type == typeof(TViewModel), false);
            OnBackRequest?.Invoke(sender, new BackRequestEventArgs { Type = BackRequestType.CloseViewType, ViewType = typeof(TViewModel) });
        }

        /// <summary>
        /// Forgets the navigations on the stack; keepCurrent keeps the last one.
        /// </summary>
        public void ClearStack(bool keepCurrent)
        {
            lock (_stack)
            {
                _stack.RemoveRange(0, keepCurrent ? Math.Max(_stack.Count - 1, 0) : _stack.Count);
            }
        }

        internal ViewModel Find(Guid id)
        {
            lock (_stack)
            {
                return _stack.LastOrDefault(i => i.NavigationParameters.ID == id)?.NavigationParameters.BaseViewModel;
            }
        }

        private void RemoveAbove(Func<NavigationEventArgs, bool> match, bool inclusive)
        {
            lock (_stack)
            {
                var index = _stack.FindLastIndex(i => match(i));

                if (index >= 0)
                {
                    var from = inclusive ? index : index + 1;
                    _stack.RemoveRange(from, _stack.Count - from);
                }
            }
        }
    }
}
