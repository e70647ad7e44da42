/*
 * Gives CoreButton a 50dp-high centred row made of an optional 16dp icon and a text label, styled
 * by a ButtonType. SetButtonType sets the background and the text and icon colour for each type,
 * and only AddCatch shows an icon. When the enabled state changes, a disabled button gets a muted
 * colour scheme for its type, and re-enabling re-runs SetButtonType to restore the normal look.
 * Init creates the inner views before calling SetButtonType because that method writes to _icon
 * and _text.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.UI;
using Zaldenia.Core.Extensions;

namespace CyveTo.Droid.UI.Elements
{
    public class AppButton : CoreButton
    {
        private Context _context;
        private ImageView _icon;
        private TextView _text;
        /// <summary>
        /// The current style. Both the constructor and SetButtonType store it, so the enabled
        /// handler knows which look to restore.
        /// </summary>
        private ButtonType _type;

        public enum ButtonType
        {
            Default,
            AddCatch,
            Confirm,
            Cancel,
            ForgotPassword,
            Location
        }

        public AppButton(Context context, ButtonType type = ButtonType.Default) : base(context)
        {
            _type = type;
            Init(context);
        }

        private void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

            var inner = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, 50.DpToPx());
            inner.Orientation = Orientation.Horizontal;
            inner.SetGravity(GravityFlags.Center);

            _icon = ViewBuilder.CreateView<ImageView>(_context, 16.DpToPx(), 16.DpToPx());
            _icon.Visibility = ViewStates.Gone;
            _icon.SetMarginRight(8.DpToPx());

            _text = ViewBuilder.CreateView<TextView>(_context, ViewBuilder.Wrap, ViewBuilder.Wrap);
            _text.SetSize(18f);
            _text.SetFont(Fonts.Medium);
            _text.SetTextColor(Colors.Blue);
            
            // Hands the icon and label to the base class.
            ImageView = _icon;
            TextView = _text;

            SetButtonType(_type);

            inner.AddView(_icon);
            inner.AddView(_text);

            AddView(inner);

            //In/Activate fix
            OnEnabledChanged -= DoEnabledChanged;
            OnEnabledChanged += DoEnabledChanged;
        }

        private void DoEnabledChanged(object sender, bool e)
        {
            // When disabled, colours start from Blue. Only Default and Location also swap their
            // background; the other types keep their enabled background but with blue text and
            // icon.
            if (!e)
            {
                Color color = Colors.Blue;

                switch (_type)
                {
                    case ButtonType.ForgotPassword:
                        break;
                    case ButtonType.Default:
                        color = Colors.Green;
                        // A transparent fill with a green second colour, so a disabled Default
                        // button looks different from its solid green enabled state.
                        this.Background = Drawables.ButtonBackground(Color.Transparent, Colors.Green);
                        break;
                    case ButtonType.Confirm:
                        break;
                    case ButtonType.Cancel:
                        break;
                    case ButtonType.AddCatch:
                        break;
                    case ButtonType.Location:
                        color = Colors.Blue10;
                        this.Background = Drawables.ButtonBackground(Colors.White50, Colors.Blue10);
                        break;
                }

                _icon.SetColorFilter(color);
                _text.SetTextColor(color);

                return;
            }

            // Re-enabling rebuilds the full style, which undoes the background and colour changes
            // made while disabled.
            SetButtonType(_type);
        }

        public void SetButtonType(ButtonType type)
        {
            _type = type;

            // The icon is hidden on every call, so switching away from AddCatch removes the plus
            // icon.
            _icon.Visibility = ViewStates.Gone;

            Color color = Colors.Blue;

            switch (_type)
            {
                case ButtonType.Confirm:
                    color = Color.White;
                    this.Background = Drawables.ButtonBackground(Colors.Green);
                    break;
                case ButtonType.Cancel:
                    color = Colors.Green;
                    this.Background = Drawables.ButtonBackground(Color.White);
                    break;
                case ButtonType.Default:
                    color = Color.White;
                    this.Background = Drawables.ButtonBackground(Colors.Green);
                    break;
                case ButtonType.AddCatch:
                    color = Color.White;
                    _icon.SetImageDrawable(Drawables.IconPlus);
                    _icon.Visibility = ViewStates.Visible;

                    this.Background = Drawables.ButtonBackground(Colors.Green);
                    break;
                case ButtonType.ForgotPassword:
                    color = Colors.Green;
                    // ForgotPassword turns the button into right-aligned, smaller regular text on
                    // a transparent background. These text changes are not undone if the type is
                    // later switched to something else.
                    _text.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                    _text.Gravity = GravityFlags.Right;
                    _text.SetSize(14f);
                    _text.SetFont(Fonts.Regular);

                    this.SetBackgroundColor(Color.Transparent);
                    break;
                case ButtonType.Location:
                    color = Color.White;
                    this.Background = Drawables.ButtonBackground(Colors.Green);
                    break;
            }

            // The icon is tinted even while hidden, so it already has the right colour if a later
            // type shows it.
            _icon.SetColorFilter(color);
            _text.SetTextColor(color);
        }
    }
}
