using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.Localization;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Loads the app's translations into the texts BaseTranslate and [Translate] read.
    /// </summary>
    public class TranslationController<TTranslation> where TTranslation : class, ITranslation
    {
        public static TranslationController<TTranslation> Instance { get; } = new TranslationController<TTranslation>();

        /// <summary>
        /// The language whose texts are used; when no translation is in it, all of them are.
        /// </summary>
        internal string LanguageCode { get; set; }

        /// <summary>
        /// Uses the given translations as they are, without fetching newer ones; for a key that
        /// occurs twice the first one counts.
        /// </summary>
        public Task LoadLocalTranslationsOnly(IEnumerable<TTranslation> items)
        {
            var all = items.ToList();
            var inLanguage = all.Where(i => string.Equals(i.Language, LanguageCode, StringComparison.OrdinalIgnoreCase)).ToList();

            Translations.Load((inLanguage.Count > 0 ? inLanguage : all)
                .GroupBy(i => i.Key)
                .ToDictionary(i => i.Key, i => i.First().Value));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Forgets the loaded texts, so keys are shown until translations are loaded again.
        /// </summary>
        public void Reset()
        {
            Translations.Load(new Dictionary<string, string>());
        }
    }
}
