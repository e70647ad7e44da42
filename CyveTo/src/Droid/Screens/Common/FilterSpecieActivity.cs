/*
 * Registers a portrait-only Android activity bound to FilterSpecieViewModel that adds no code of
 * its own, so all its behaviour comes from the generic SpecieListActivity base.
 */
using Android.App;
using Android.Content.PM;
using Zaldenia.Core.Attributes;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Base;
using ConfigChanges = Android.Content.PM.ConfigChanges;

namespace CyveTo.Droid.Screens.Common
{
	[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    [ViewType(typeof(FilterSpecieViewModel))]
    public class FilterSpecieActivity : SpecieListActivity<FilterSpecieViewModel>
    {
    }
}
