/*
 * Builds a registration form: a padded list of section rows filled from the view model, with a
 * divider and a register button fixed below it. CreateUI creates the views. DataLoaded then binds
 * the list to every item of ViewModel.Sections and wires the button to C_Register, so the button
 * has no command until data has loaded.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.ViewModels.Auth;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.Sections;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.Base.Elements;

namespace CyveTo.Droid.Screens.Common
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    [ViewType(typeof(RegisterViewModel))]
    public class RegisterActivity : AppActivity<RegisterViewModel>
    {
        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<SectionItem, RegisterViewHolder> _adapter;

        private AppButton _register;

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            base.CreateUI(savedInstanceState);

            //controls
            _list = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match, 0);
            _list.SetPadding(16.DpToPx(), 0);
            View.AddView(_list);
            // Zero height with weight 1 lets the list take whatever height the divider and button
            // leave, which keeps the button at the bottom.
            _list.SetWeight(1);

            _register = ViewBuilder.CreateView<AppButton>(this, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Default);
            _register.SetMargins(16.DpToPx());
            // The divider is added before the button, so it separates the list from the button.
            View.AddView(new AppDivider(this, Colors.Blue10));
            View.AddView(_register);
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            //adapter
            _adapter = new GenericRecyclerViewAdapter<SectionItem, RegisterViewHolder>(ViewModel.Sections.GetAllItems(), x => { return new RegisterViewHolder(x); });
            _list.SetAdapter(_adapter);

            // The button runs C_Register when pressed.
            _register.SetCommand(ViewModel.C_Register);
        }
    }
}
