/*
 * Creates view models by their parameterless constructors and keeps the cacheable ones under their
 * type and parameter. A later Spawn with an equal pair respawns the kept instance instead of
 * creating another. The lock guards only the lookup and the store. Creating and spawning run
 * outside it.
 */
using System;
using System.Collections.Generic;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Core.ViewModels
{
    /// <summary>
    /// Creates view models, and hands out a cacheable one again when its type is spawned with an
    /// equal parameter.
    /// </summary>
    public class ViewModelFactory
    {
        private readonly Dictionary<Tuple<Type, object>, ViewModel> _cache = new Dictionary<Tuple<Type, object>, ViewModel>();

        public static ViewModelFactory Instance { get; } = new ViewModelFactory();

        public T Spawn<T>(object parameter, NavigationSourceType sourceType) where T : ViewModel, new()
        {
            return (T)Spawn(typeof(T), parameter, sourceType);
        }

        public ViewModel Spawn(Type viewModelType, object parameter, NavigationSourceType sourceType)
        {
            // Tuple compares its items with Equals, so the parameters "7" and "7" share one entry,
            // while two separate objects without their own Equals never match; a null parameter is
            // a valid key.
            var key = Tuple.Create(viewModelType, parameter);
            ViewModel viewModel;

            lock (_cache)
            {
                _cache.TryGetValue(key, out viewModel);
            }

            if (viewModel != null)
            {
                viewModel.Respawn(parameter, sourceType);
                return viewModel;
            }

            viewModel = (ViewModel)Activator.CreateInstance(viewModelType);
            viewModel.Spawn(parameter, sourceType);

            // This is read after Spawn, so the constructor, SetParameter or the part of Load
            // before its first await decides it; SplashViewModel clears it in its constructor and
            // is created anew each time.
            if (viewModel.IsCacheable)
            {
                lock (_cache)
                {
                    _cache[key] = viewModel;
                }
            }

            return viewModel;
        }

        public void ClearCache()
        {
            lock (_cache)
            {
                _cache.Clear();
            }
        }
    }
}
