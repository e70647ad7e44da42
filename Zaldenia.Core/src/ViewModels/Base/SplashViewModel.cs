using System.Reflection;
using System.Threading.Tasks;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Localization;
using Zaldenia.Core.ViewModels.Contracts;

namespace Zaldenia.Core.ViewModels.Base
{
    /// <summary>
    /// The launch screen's view model: loads the modules with the app's assembly, the
    /// translations and the data, then navigates on. Its parameter is the language code. It is
    /// never reused, so each launch runs the whole load.
    /// </summary>
    public abstract class SplashViewModel<TTranslation> : ViewModel, ISplashViewModel where TTranslation : class, ITranslation
    {
        protected SplashViewModel()
        {
            IsCacheable = false;
        }

        /// <summary>
        /// The name the embedded translations resource ends with.
        /// </summary>
        protected string TranslationFileName => "Translations.json";

        protected override void SetParameter(object parameter)
        {
            if (parameter is string languageCode)
            {
                TranslationController<TTranslation>.Instance.LanguageCode = languageCode;
            }
        }

        protected override async Task Load()
        {
            await LoadModules(GetType().Assembly);
            await DoLoadTranslations();
            await DoLoadData();
            DoNavigate();
        }

        protected abstract Task LoadModules(Assembly assembly);

        protected abstract Task DoLoadTranslations();

        protected abstract Task DoLoadData();

        protected abstract void DoNavigate();
    }
}
