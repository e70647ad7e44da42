// Stand-in for Java.Util.Locale (Mono.Android): the device locale, taken from the .NET current culture.
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        readonly CultureInfo culture;

        Locale(CultureInfo culture)
        {
            this.culture = culture;
        }

        public static Locale Default => new Locale(CultureInfo.CurrentCulture);

        /// <summary>Two-letter language code, as Java gives it.</summary>
        public string Language => culture.TwoLetterISOLanguageName;

        public override string ToString() => culture.Name.Replace('-', '_');
    }
}
