/*
 * Wraps an EditText handed in by a subclass, so the layout can read and set its text and hint and
 * report every edit as the full current text through OnTextChanged. Until EditView is set, Text
 * and Hint read null and writes to them are dropped.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Widget;

namespace Zaldenia.Android.CoreElements.Elements
{
    /// <summary>
    /// Input layout around an EditText that subclasses hand over through EditView.
    /// </summary>
    public class CoreEditText : LinearLayout
    {
        private EditText _editView;

        public EditText EditView
        {
            get => _editView;
            // Moves the TextChanged subscription from the old EditText to the new one, so only the
            // current view reports edits and a replaced view stops raising events through this
            // layout.
            set
            {
                if (_editView != null)
                {
                    _editView.TextChanged -= OnEditTextChanged;
                }

                _editView = value;

                if (_editView != null)
                {
                    _editView.TextChanged += OnEditTextChanged;
                }
            }
        }

        /// <summary>
        /// Carries the whole new text.
        /// </summary>
        public event EventHandler<string> OnTextChanged;

        public string Text
        {
            get => EditView?.Text;
            set
            {
                if (EditView != null)
                {
                    EditView.Text = value;
                }
            }
        }

        public string Hint
        {
            get => EditView?.Hint;
            set
            {
                if (EditView != null)
                {
                    EditView.Hint = value;
                }
            }
        }

        public CoreEditText(Context context) : base(context)
        {
        }

        private void OnEditTextChanged(object sender, TextChangedEventArgs e)
        {
            // Sends EditView's whole text rather than the changed span in e; this matches the
            // sender because the handler is only attached to the current EditView.
            OnTextChanged?.Invoke(this, EditView.Text);
        }
    }
}
