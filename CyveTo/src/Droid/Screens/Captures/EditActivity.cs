/*
 * Shows the form for editing a capture. Form rows come from the view model's sections and sit in a
 * list that fills the screen above a save button. Delete sits in the top bar, and picked images go
 * to the view model's file helper. On back, unsaved changes go through C_GoBack instead of closing
 * at once.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.ViewModels.Captures;
using CyveTo.Droid.Base;
using CyveTo.Droid.Screens.Dialog;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.Sections;

namespace CyveTo.Droid.Screens.Captures
{
    /// <summary>
    /// These configuration changes are handled by the activity itself, so rotation or keyboard
    /// changes do not recreate it and lose the form.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    [ViewType(typeof(EditViewModel))]
    public class EditActivity : AppActivity<EditViewModel>
    {
        #region Controls

        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<SectionItem, EditCaptureViewHolder> _adapter;
        private AppButton _save;

        #endregion

        #region UI Creations

        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            base.CreateUI(savedInstanceState);

            _list = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match);
            View.AddView(_list);
            // Weight 1 lets the list take all height not used by the divider and save button.
            _list.SetWeight(1f);

            _save = ViewBuilder.CreateView<AppButton>(this, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Default);
            _save.SetMargins(16.DpToPx(), 20.DpToPx());

            // The divider is added before the button, so it separates the list from the save
            // button.
            View.AddView(new AppDivider(this, Colors.Blue10));
            View.AddView(_save);
        }

        #endregion

        /// <summary>
        /// Binds the form rows and the save button, puts delete in the top bar and passes picked
        /// photos to the form.
        /// </summary>
        protected override void DataLoaded()
        {
            base.DataLoaded();

            // Each row's view holder is given this activity as well as its view, so rows can use
            // the screen.
            _adapter = new GenericRecyclerViewAdapter<SectionItem, EditCaptureViewHolder>(ViewModel.Sections.GetAllItems(), x => new EditCaptureViewHolder(x, this));
            _list.SetAdapter(_adapter);
            _save.SetCommand(ViewModel.C_Save);
            TopBar.SetDelete(DoDelete);

            // Detaching before attaching keeps one image handler even if DataLoaded runs more than
            // once.
            ImageSelected -= OnImageSelected;
            ImageSelected += OnImageSelected;
        }

        private void OnImageSelected(object sender, Zaldenia.Core.Controllers.MediaInteractionPickedEventArgs e)
        {
            // With no file helper, the picked image is ignored.
            ViewModel.SelectFileHelper?.OnFileSelected(e);
        }

        public override void OnBackPressed()
        {
            // With unsaved changes and no change dialog showing, back hands control to C_GoBack. A
            // null command leaves the press unhandled. Once the dialog is showing or nothing
            // changed, back closes normally.
            if (!ViewModel.IsChangeDialogShowing && ViewModel.HasChanges)
            {
                ViewModel.C_GoBack?.Execute();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        private void DoDelete()
        {
            ViewModel.C_Delete?.Execute();
        }
    }
}
