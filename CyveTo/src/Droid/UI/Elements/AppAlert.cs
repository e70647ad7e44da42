/*
 * Builds and fills the app's alert dialog on top of CoreAlertDialog. ConfigureView lays out a
 * white rounded card inside a padded, vertically centred full-size container. The card holds a
 * title and message header, an empty custom area, and a row of two equal-width buttons.
 * ConfigureCustom or ConfigureList then fills the custom area, either with a rating, time or date
 * view or with one button per command. Each of the three methods ends with SetButtons, which hands
 * the left and right buttons back to the base class.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.Attributes;
using Zaldenia.Android.Base.UI.Dialog;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Android.UI;
using System.Linq;
using CyveTo.Core;
using CyveTo.Droid.UI.Views.Dialogs;
using Zaldenia.Android.Base.Utils;

namespace CyveTo.Droid.UI.Elements
{
    /// <summary>
    /// Handles the standard alert, custom and list variants through the three overrides below.
    /// </summary>
    [Default]
    public class AppAlert : CoreAlertDialog
    {
        /// <summary>
        /// Kept from the constructor because ConfigureCustom and ConfigureList get no context
        /// argument but still create views.
        /// </summary>
        private Context _context;
        private TextView _title;
        private TextView _text;
        /// <summary>
        /// Empty after ConfigureView; only ConfigureCustom and ConfigureList add children to it, so
        /// a plain alert shows just the header and buttons.
        /// </summary>
        private LinearLayout _custom;
        private AppButton _left;
        private AppButton _right;

        /// <summary>
        /// The dark theme values are passed to the base constructor, so every instance shares the
        /// same backdrop settings.
        /// </summary>
        public AppAlert(Context context) : base(context, new DialogTheme()
        {
            BackgroundColor = Color.Black,
            Alpha = 60
        })
        {
            _context = context;
        }

        public override void ConfigureView(Context context, ViewGroup view, int dialogWidth, int dialogHeight)
        {
            // The outer container fills the parent and centres the card vertically, with 16dp
            // padding keeping the card off the screen edges.
            var container = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Match);
            container.Orientation = Orientation.Vertical;
            container.SetGravity(GravityFlags.CenterVertical);
            container.SetPadding(16.DpToPx());

            // The card matches the width but wraps its height, so it grows with the header, the
            // custom content and the buttons.
            var dialog = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            dialog.Orientation = Orientation.Vertical;

            var dialogBg = new GradientDrawable();
            dialogBg.SetColor((int) Color.White);
            dialogBg.SetCornerRadius(16.DpToPx());
            dialog.Background = dialogBg;

            dialog.SetPadding(8.DpToPx());

            //Title / Text
            var header = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            header.Orientation = Orientation.Vertical;
            // Only top (8dp) and bottom (16dp) padding is set, which separates the text from the
            // custom area and the buttons below it.
            header.SetPadding(0,
                8.DpToPx(),
                0,
                16.DpToPx());

            _title = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.Gravity = GravityFlags.Center;
            _title.SetSize(16f);
            _title.SetFont(Fonts.SemiBold);
            _title.SetTextColor(Colors.Blue);

            _text = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            _text.Gravity = GravityFlags.Center;
            _text.SetSize(14f);
            _text.SetFont(Fonts.Regular);
            _text.SetTextColor(Colors.Blue);

            header.AddView(_title);
            header.AddView(_text);
            //Title / Text -> done

            //Custom content
            _custom = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            _custom.Orientation = Orientation.Vertical;

            //Buttons
            var buttons = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            buttons.Orientation = Orientation.Horizontal;

            // Width 0 together with the equal weights of 50 set below splits the row into two
            // halves whatever the text lengths are.
            _left = ViewBuilder.CreateView<AppButton>(context, 0, ViewBuilder.Wrap, AppButton.ButtonType.Cancel);
            _right = ViewBuilder.CreateView<AppButton>(context, 0, ViewBuilder.Wrap, AppButton.ButtonType.Confirm);

            // Each button is added before its weight is set, since the weight applies to layout
            // params that the row has just assigned.
            buttons.AddView(_left);
            _left.SetWeight(50);

            buttons.AddView(_right);
            _right.SetWeight(50);
            //Buttons -> done

            TitleView = _title;
            MessageView = _text;

            SetButtons();

            // The order of these calls sets the vertical order on screen: header, then custom
            // content, then buttons.
            dialog.AddView(header);
            dialog.AddView(_custom);
            dialog.AddView(buttons);

            container.AddView(dialog);

            //Apply container to view
            view.AddView(container);
        }

        public override void ConfigureCustom(Zaldenia.Core.Controllers.DialogRequestEventArgs args)
        {
            // Only the rating, time picker and date picker types add content; any other value
            // leaves the custom area empty, and the buttons are still set.
            var type = args.CustomDialogType;

            switch (type)
            {
                case CustomDialogType.RatingDialog:
                    // The confirming command is the first one whose exact type is not
                    // DialogCancelCommand, so a subclass of it counts as confirming, and the
                    // result is null when every command is a cancel. Together with _right, it goes
                    // to the custom view.
                    _custom.AddView(new RatingDialog(_context, _right, 
                        args.ButtonCommands.FirstOrDefault(i => i.GetType() != typeof(Zaldenia.Core.Commands.DialogCancelCommand))));
                    break;
                case CustomDialogType.TimePickerDialog:
                    // Turned off for the time and date pickers only; the rating dialog keeps the
                    // default.
                    FireClickEvents = false;
                    _custom.AddView(new TimeDialog(_context, args.CustomDialogObject, _right,
                        args.ButtonCommands.FirstOrDefault(i => i.GetType() != typeof(Zaldenia.Core.Commands.DialogCancelCommand))));
                    break;
                case CustomDialogType.DatePickerDialog:
                    FireClickEvents = false;
                    _custom.AddView(new DateDialog(_context, args.CustomDialogObject, _right,
                        args.ButtonCommands.FirstOrDefault(i => i.GetType() != typeof(Zaldenia.Core.Commands.DialogCancelCommand))));
                    break;
            }

            SetButtons();
        }

        public override void ConfigureList(Zaldenia.Core.Controllers.DialogRequestEventArgs args)
        {
            var list = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
            list.Orientation = Orientation.Vertical;

            // Each command gets its own full-width button stacked vertically. For three commands,
            // the first two get an 8dp bottom margin and the last gets none.
            foreach (var command in args.ButtonCommands)
            {
                var bottom = 8.DpToPx();
                // The comparison is by reference to the last element, so if that same command
                // instance also appears earlier, it loses its margin there too.
                if (command == args.ButtonCommands[args.ButtonCommands.Length - 1])
                {
                    bottom = 0;
                }

                // The button style comes from the exact command type: DialogCancelCommand gets the
                // Cancel style and everything else gets Confirm.
                var btn = new AppButton(_context, command.GetType() == typeof(Zaldenia.Core.Commands.DialogCancelCommand) ? 
                    AppButton.ButtonType.Cancel : AppButton.ButtonType.Confirm);

                (btn.LayoutParameters as LinearLayout.LayoutParams)?.SetMargins(
                0, 0, 0, bottom
                );
                // The wrapper runs the original command and then closes the dialog, so picking any
                // list entry always dismisses it.
                btn.SetCommand(new Zaldenia.Core.Commands.ZaldeniaCommand(p => { command?.Execute(); Dismiss(); }));

                btn.Text = command.Text;

                list.AddView(btn);
            }

            _custom.AddView(list);

            SetButtons();
        }

        /// <summary>
        /// Registers _right as the positive and _left as the negative button; each callback copies
        /// the Text of the object it receives onto that button.
        /// </summary>
        private void SetButtons()
        {
            SetCustomPositiveButton(_right, obj =>
            {
                _right.Text = obj.Text;
            });

            SetCustomNegativeButton(_left, obj =>
            {
                _left.Text = obj.Text;
            });
        }
    }
}
