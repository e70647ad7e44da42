using System;
using Android.Content;
using Android.Widget;
using Zaldenia.Core.Commands;

namespace Zaldenia.Android.CoreElements.Elements
{
    /// <summary>
    /// Button layout that runs a command when tapped. Subclasses build the inner views and hand
    /// them over through ImageView and TextView.
    /// </summary>
    public class CoreButton : LinearLayout
    {
        private ZaldeniaCommand _command;
        private object _parameter;

        public ImageView ImageView { get; set; }
        public TextView TextView { get; set; }

        public string Text
        {
            get => TextView?.Text;
            set
            {
                if (TextView != null)
                {
                    TextView.Text = value;
                }
            }
        }

        /// <summary>
        /// Raised with the new value on every change of Enabled.
        /// </summary>
        public event EventHandler<bool> OnEnabledChanged;

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                OnEnabledChanged?.Invoke(this, value);
            }
        }

        public CoreButton(Context context) : base(context)
        {
            Click += OnClick;
        }

        /// <summary>
        /// Shows the command's text (when it has one) and keeps Enabled in line with CanExecute.
        /// </summary>
        public void SetCommand(ZaldeniaCommand command, object parameter = null)
        {
            if (_command != null)
            {
                _command.CanExecuteChanged -= OnCanExecuteChanged;
            }

            _command = command;
            _parameter = parameter;

            if (_command == null)
            {
                return;
            }

            if (_command.Text != null)
            {
                Text = _command.Text;
            }

            _command.CanExecuteChanged += OnCanExecuteChanged;
            Enabled = _command.CanExecute(_parameter);
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            Enabled = _command?.CanExecute(_parameter) ?? true;
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (Enabled)
            {
                _command?.Execute(_parameter);
            }
        }
    }
}
