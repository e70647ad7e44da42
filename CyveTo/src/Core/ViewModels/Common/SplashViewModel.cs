/*
 * Startup screen. Modules are loaded from the assembly, translations come from an embedded JSON
 * file, and data loading logs in, fetches species when the login succeeds and waits for file
 * storage setup. Navigation then checks connectivity, opens the main or login view by login state,
 * and deletes expired cached images.
 */
using System;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.Common;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common.Analytics;
using Zaldenia.Core.DL;
using Zaldenia.Core.Resources;
using Zaldenia.Core.SAL;
using Zaldenia.Core.SAL.BL;
using System.Threading.Tasks;
using Zaldenia.Core.ViewModels.Base;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using Plugin.Connectivity;
using System.Reflection;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.ViewModels.Auth;
using Plugin.Settings;
using Newtonsoft.Json;
using CyveTo.Core.BL;

using Translation = CyveTo.Core.BL.Translation;


namespace CyveTo.Core.ViewModels.Common
{
	[DatabaseConfigurationAttribute(Constants.DatabaseName, false)]
    public class SplashViewModel : SplashViewModel<Translation>
    {
	    protected override async Task LoadModules(Assembly assembly)
	    {
		    try
		    {
			    // Failures are only written to debug output, so startup continues even if a module
			    // fails to load.
			    await Modules.Load(assembly, new[] {typeof(ZaldeniaCore), typeof(Zaldenia.Core.DL.Database)});
		    }
		    catch (Exception ex)
		    {
			    Debug.WriteLine(ex.Message);
		    }
	    }

	    protected override async Task DoLoadTranslations()
	    {
		    // The translation file is an embedded resource of this assembly, deserialized as a
		    // list response and loaded as local translations only.
		    var dataJson = ModulesUtils.GetEmbeddedResource(TranslationFileName, GetType().Assembly.FullName);
		    var data = JsonConvert.DeserializeObject<ListResponse<Translation>>(dataJson);

		    await Zaldenia.Core.Controllers.TranslationController<Translation>.Instance.LoadLocalTranslationsOnly(data.List);
	    }

	    private void ResetTranslations()
	    {
		    // A missing value reads as 0 from the Settings.dat store.
		    var translationFileVersion = CrossSettings.Current.GetValueOrDefault("Version", 0, "Settings.dat");

		    // When the stored version is below TranslationVersion, the translation table and cache are
		    // cleared once and the version is set to it so this does not repeat.
		    if (translationFileVersion < Constants.TranslationVersion)
		    {
			    Zaldenia.Core.DL.Database.ClearTable<Translation>();
			    Zaldenia.Core.Controllers.TranslationController<Translation>.Instance.Reset();
			    CrossSettings.Current.AddOrUpdateValue("Version", Constants.TranslationVersion, "Settings.dat");
		    }
	    }

		protected override async Task DoLoadData()
	    {
		    // File storage setup starts without awaiting so it runs alongside login and the
		    // species fetch; it is awaited last, so loading ends only when both are done.
		    var fileControllerTask = FileController.Instance.Init();
		    var accountLogin = await AccountController.Instance.Login();

		    if (accountLogin)
		    {
			    // Species are fetched only after a successful login.
			    await SpecieController.Instance.Fetch();
		    }

			await fileControllerTask;
	    }

	    protected override void DoNavigate()
	    {
		    // When offline, a retry dialog calls DoNavigate again, and the return skips the image
		    // cleanup until navigation actually happens.
		    if (!CrossConnectivity.Current.IsConnected)
		    {
			    RaiseDialog(
				    "Common_NoInternet_Title".BaseTranslate(),
				    "Common_NoInternet_Body".BaseTranslate(),
				    new Command(q => DoNavigate())
				    {
					    Text = "Common_Retry".BaseTranslate()
				    });
			    return;
		    } 
		    else if (AccountController.Instance.CurrentAccount.IsLoggedIn)
		    {
			    Navigate<MainViewModel>();
		    }
		    else
		    {
			    Navigate<LoginViewModel>();
		    }

		    // Expired images are removed only after the navigation call has been made.
		    SpecieController.Instance.DeleteExpiredImages();
		    UserController.Instance.DeleteExpiredImages();
		    CaptureController.Instance.DeleteExpiredImages();
	    }
    }
}
