using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Zaldenia.Android.Base.UI.Dialog.Theme;
using Zaldenia.Android.UI;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Android.Base.UI.Dialog
{
    /// <summary>
    /// Alert with a title, a message and up to two buttons: the negative one runs the request's
    /// cancel command, the positive one its other command. A tap runs the command and closes the
    /// dialog. Requests with a custom type, or more than two commands, are handed to
    /// ConfigureCustom or ConfigureList.
    /// </summary>
    public class CoreAlertDialog : BaseAlertDialog
    {
        private DialogRequestEventArgs _args;
        private bool _isList;

        private View _positive;
        private View _negative;
        private Action<ZaldeniaCommand> _bindPositive;
        private Action<ZaldeniaCommand> _bindNegative;

        public TextView TitleView { get; set; }
        public TextView MessageView { get; set; }

        /// <summary>
        /// When false the two buttons only close the dialog; the custom view then runs the
        /// command itself with its own value.
        /// </summary>
        public bool FireClickEvents { get; set; } = true;

        public CoreAlertDialog(Context context) : this(context, new DialogTheme())
        {
        }

        public CoreAlertDialog(Context context, DialogTheme theme) : base(context, theme)
        {
            ConfigureView(context, Root, DialogWidth, DialogHeight);
        }

        /// <summary>
        /// Builds the content into the root view: a centred card with title, message and two
        /// buttons.
        /// </summary>
        public virtual void ConfigureView(Context context, ViewGroup root, int dialogWidth, int dialogHeight)
        {
            var card = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            card.Orientation = Orientation.Vertical;
            card.SetBackgroundColor(global::Android.Graphics.Color.White);
            card.SetPadding(16.DpToPx());

            TitleView = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            MessageView = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);

            var buttons = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
            buttons.Orientation = Orientation.Horizontal;
            var negative = ViewBuilder.CreateView<Button>(context, 0, ViewBuilder.Wrap);
            var positive = ViewBuilder.CreateView<Button>(context, 0, ViewBuilder.Wrap);
            buttons.AddView(negative);
            negative.SetWeight(1);
            buttons.AddView(positive);
            positive.SetWeight(1);

            card.AddView(TitleView);
            card.AddView(MessageView);
            card.AddView(buttons);
            root.AddView(card);
            card.SetMargins(16.DpToPx());

            SetCustomPositiveButton(positive, c => positive.Text = c.Text);
            SetCustomNegativeButton(negative, c => negative.Text = c.Text);
        }

        /// <summary>
        /// Fills the dialog for a request whose CustomDialogType is set.
        /// </summary>
        public virtual void ConfigureCustom(DialogRequestEventArgs args)
        {
        }

        /// <summary>
        /// Fills the dialog for a request with more than two commands; the two buttons are hidden.
        /// </summary>
        public virtual void ConfigureList(DialogRequestEventArgs args)
        {
        }

        /// <summary>
        /// Makes the view the button for the request's command that is not a cancel command.
        /// </summary>
        public void SetCustomPositiveButton(View button, Action<ZaldeniaCommand> bind)
        {
            if (_positive != null)
            {
                _positive.Click -= OnPositiveClick;
            }

            _positive = button;
            _bindPositive = bind;
            _positive.Click += OnPositiveClick;
            BindButtons();
        }

        /// <summary>
        /// Makes the view the button for the request's cancel command.
        /// </summary>
        public void SetCustomNegativeButton(View button, Action<ZaldeniaCommand> bind)
        {
            if (_negative != null)
            {
                _negative.Click -= OnNegativeClick;
            }

            _negative = button;
            _bindNegative = bind;
            _negative.Click += OnNegativeClick;
            BindButtons();
        }

        public void SetData(DialogRequestEventArgs args)
        {
            _args = args;

            SetText(TitleView, args.Title);
            SetText(MessageView, args.Body);

            if (args.CustomDialogType != null)
            {
                ConfigureCustom(args);
            }
            else if ((args.ButtonCommands?.Length ?? 0) > 2)
            {
                _isList = true;
                ConfigureList(args);
            }

            BindButtons();
        }

        private ZaldeniaCommand PositiveCommand => _args?.ButtonCommands?.FirstOrDefault(c => !(c is DialogCancelCommand));

        private ZaldeniaCommand NegativeCommand => _args?.ButtonCommands?.FirstOrDefault(c => c is DialogCancelCommand);

        private void BindButtons()
        {
            if (_args == null)
            {
                return;
            }

            BindButton(_positive, _bindPositive, PositiveCommand);
            BindButton(_negative, _bindNegative, NegativeCommand);
        }

        private void BindButton(View button, Action<ZaldeniaCommand> bind, ZaldeniaCommand command)
        {
            if (button == null)
            {
                return;
            }

            var show = command != null && !_isList;
            button.Visibility = show ? ViewStates.Visible : ViewStates.Gone;

            if (show)
            {
                bind?.Invoke(command);
            }
        }

        private void OnPositiveClick(object sender, EventArgs e)
        {
            OnButtonClick(PositiveCommand);
        }

        private void OnNegativeClick(object sender, EventArgs e)
        {
            OnButtonClick(NegativeCommand);
        }

        private void OnButtonClick(ZaldeniaCommand command)
        {
            if (FireClickEvents)
            {
                command?.Execute();
            }

            Dismiss();
        }

        private static void SetText(TextView view, string text)
        {
            if (view != null)
            {
                view.Text = text;
                view.Visibility = string.IsNullOrEmpty(text) ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}
