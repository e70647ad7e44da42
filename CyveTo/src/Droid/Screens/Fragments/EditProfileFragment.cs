/*
 * Shows the profile sections as a list above a divider and a full-width save button. CustomizeView
 * lays out the views. DataLoaded later binds the list to the view model's section items through a
 * generic adapter and wires the button to the save command, so it needs the fields CustomizeView
 * created.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Zaldenia.Android.Base.UI.Lists.Adapters;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using CyveTo.Core.BL.Sections;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Droid.Base;
using CyveTo.Droid.Screens.Common;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.Sections;

namespace CyveTo.Droid.Screens.Fragments
{
    [ViewType(typeof(EditProfileViewModel))]
    public class EditProfileFragment : AppFragment<EditProfileViewModel>
    {
        private AppRecyclerView _list;
        private GenericRecyclerViewAdapter<SectionItem, EditProfileViewHolder> _adapter;
        private AppButton _save;

        public override void CustomizeView()
        {
            // The height of 0 lets the weight set below decide the list's height, so it fills
            // whatever the divider and button leave.
            _list = ViewBuilder.CreateView<AppRecyclerView>(Context, ViewBuilder.Match, 0);
            View.AddView(_list);
            _list.SetWeight(1);

            View.AddView(new AppDivider(Context, Colors.Blue10));

            _save = ViewBuilder.CreateView<AppButton>(Context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Default);
            _save.SetMargins(16.DpToPx());
            View.AddView(_save);
        }

        protected override void DataLoaded()
        {
            base.DataLoaded();

            // Each view holder gets the host activity cast to MainActivity, and the cast yields
            // null if the fragment sits in any other activity.
            _adapter = new GenericRecyclerViewAdapter<SectionItem, EditProfileViewHolder>(ViewModel.Sections.GetAllItems(), x => new EditProfileViewHolder(x, Activity as MainActivity));
            _list.SetAdapter(_adapter);

            _save.SetCommand(ViewModel.C_Save);
        }

    }
}
