/*
 * Builds the login screen as a full-screen, vertically centred, padded column that holds a single
 * recycler list. Once the view model has loaded, the list is filled with its section items.
 * DataLoaded relies on the _list field that CreateUI creates, so CreateUI has to have run first.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Zaldenia.Android.Base;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.ViewModels.Auth;
using CyveTo.Droid.UI.Elements;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.Lists.Adapters;
using Android.OS;
using Android.Views;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Lists.UI;
using CyveTo.Droid.UI.ViewHolder.Sections;
using ConfigChanges = Android.Content.PM.ConfigChanges;

namespace CyveTo.Droid.Screens.Common
{
	[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
	[ViewType(typeof(LoginViewModel))]
	public class LoginActivity : BaseActivity<LoginViewModel>
	{
		private LinearLayout _view;
		private AppRecyclerView _list;
		private GenericRecyclerViewAdapter<CyveTo.Core.BL.Sections.SectionItem, LoginViewHolder> _adapter;

		protected override void CreateUI(Bundle savedInstanceState = null)
		{
			// With AdjustPan, the window pans rather than resizes when the soft keyboard opens, so
			// the centred list keeps its layout.
			Window.SetSoftInputMode(SoftInput.AdjustPan);

			_view = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Match);
			_view.Orientation = Orientation.Vertical;
			_view.SetGravity(GravityFlags.CenterVertical);
			_view.SetPadding(ViewExtensions.DpToPx(40), 0);
			_view.Background = Drawables.FadeDrawable;

			_list = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match, ViewBuilder.Wrap);
			_view.AddView(_list);

			// Called before SetContentView, while the fade background view is being set up as the
			// content.
			SetTranslucentStatusBar();

			SetContentView(_view);
		}

		protected override void DataLoaded()
		{
			// The adapter receives whatever Sections.GetAllItems returns and builds one
			// LoginViewHolder for each row.
			_adapter = new GenericRecyclerViewAdapter<CyveTo.Core.BL.Sections.SectionItem, LoginViewHolder>(ViewModel.Sections.GetAllItems(), x => new LoginViewHolder(x));
			_list.SetAdapter(_adapter);
		}
    }
}
