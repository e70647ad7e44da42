/*
 * Binds one row of the login screen in a vertical, horizontally centred LinearLayout that holds a
 * logo, a text field, a button and an HTML web view, all hidden when built. ConfigureItem shows
 * the logo on the first row only and sets the icon or button style that the item's type calls for.
 * It also wires the web view's touch to the item's command and, for non-custom rows, hands the row
 * view and item to a new CoreSectionItem. This holder keeps no PropertyChanged subscription, so a
 * row only changes when it is bound again.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Zaldenia.Android.CoreElements.SectionItems;
using Zaldenia.Android.Lists.ViewHolders;
using Zaldenia.Android.UI;
using Zaldenia.Core;
using CyveTo.Core;
using CyveTo.Core.BL.Sections;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.UI.ViewHolder.Sections
{
    public class LoginViewHolder: GenericRecyclerViewHolder<SectionItem>
    {
        private LinearLayout _view;
        private Context _context;

        private ImageView _logo;
        private AppEditText _edit;
        private AppButton _button;
        private WebView _html;

        private SectionItem _item;
        private CoreSectionItem _sectionItem;

        public LoginViewHolder (View itemView) : base (itemView)
        {
            _view = itemView as LinearLayout;
            _context = _view.Context;

            _view.LayoutParameters = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            _view.Orientation = Orientation.Vertical;
            _view.SetMarginBottom (8.DpToPx ());
            _view.SetGravity (GravityFlags.CenterHorizontal);

            // The logo is fixed at 236 by 230 dp with 60 dp of vertical margin. The other children
            // fill the width and wrap their height.
            _logo = ViewBuilder.CreateView<ImageView> (_context, 236.DpToPx (), 230.DpToPx ());
            _logo.SetImageDrawable (Drawables.LogoLogin);
            _logo.SetMargins (0, 60.DpToPx ());
            _logo.Visibility = ViewStates.Gone;
            
            _edit = ViewBuilder.CreateView<AppEditText> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Transparent);
            _edit.Visibility = ViewStates.Gone;
            
            _button = ViewBuilder.CreateView<AppButton> (_context, ViewBuilder.Match, ViewBuilder.Wrap, AppButton.ButtonType.Default);
            _button.Visibility = ViewStates.Gone;

            _html = ViewBuilder.CreateView<WebView> (_context, ViewBuilder.Match, ViewBuilder.Wrap);
            _html.Visibility = ViewStates.Gone;
            
            _view.AddView (_logo);
            _view.AddView (_edit);
            _view.AddView (_button);
            _view.AddView (_html);
        }

        public override void ConfigureItem (SectionItem data, int position, int count, int selected, Context context, Android.Support.V7.Widget.RecyclerView.Adapter adapter)
        {
            _item = data;
            // The logo appears above the first row only.
            if (position == 0)
            {
                _logo.Visibility = ViewStates.Visible;
            }
            else
            {
                _logo.Visibility = ViewStates.Gone;
            }
            switch (_item.Type)
            {
                // Plain button rows only get the forgot-password style here; this method leaves
                // their visibility alone.
                case SectionItemType.Button:
                    _button.SetButtonType (AppButton.ButtonType.ForgotPassword);
                    break;
                
                case SectionItemType.Custom:
                    switch (_item.CustomType)
                    {
                        case CustomSectionItemType.GreenButton :
                            // Green-button rows run the item's OnTapped with a null parameter.
                            // This is the only branch that makes the button itself visible.
                            _button.SetCommand (_item.OnTapped, null);
                            _button.Visibility = ViewStates.Visible;
                            break;
                    }
                    break;
                
                case SectionItemType.Custom2:
                    // Custom2 and Custom3 rows differ only in the icon drawn on the text field in
                    // green: the user icon here, the password icon below.
                    _edit.SetIcon (Drawables.LoginUser, Colors.Green);
                    break;
                
                case SectionItemType.Custom3:
                    _edit.SetIcon (Drawables.LoginPassword, Colors.Green);
                    break;

                case SectionItemType.Html:
                    // Removing the handler first keeps a single touch handler across repeated
                    // bindings.
                    _html.Touch -= OnHtmlTouch;
                    _html.Touch += OnHtmlTouch;
                    break;
            }
            
            // Custom rows are fully handled above, and GreenButton is the only custom case this
            // holder acts on.
            if (_item.Type != SectionItemType.Custom)
            {
                _sectionItem = new CoreSectionItem (_view, _item);
            }
        }

        /// <summary>
        /// This fires on every touch event (down, move and up); the command runs once a tap, on
        /// the up event.
        /// </summary>
        private void OnHtmlTouch (object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Up)
                _item.OnTapped?.Execute ();
        }
    }
}
