/*
 * Picks, for one form item, the child of a row whose view type fits the item's type, shows it,
 * hides the row's other recognised children and wires the item to it. A static weak table
 * remembers which binding owns each child view, so binding a reused row first unbinds the earlier
 * item and its handlers stop writing into that item. Edit fields sync both ways with the item's
 * Value, check rows toggle it, buttons get the item's command and HTML views load Value as markup.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Core;
using Zaldenia.Core.FormBuilder;

namespace Zaldenia.Android.CoreElements.SectionItems
{
    /// <summary>
    /// Binds one form item to the child of a row that shows its type: an input, a button, an HTML
    /// view or a check row. That child is shown and the row's other such children are hidden.
    /// A later binding of the same child replaces this one.
    /// </summary>
    public class CoreSectionItem
    {
        private enum Kind
        {
            None,
            Edit,
            Button,
            Html,
            Check
        }

        /// <summary>
        /// Keyed by the bound child view; entries do not keep the view alive, so dropped rows leave
        /// the table without an explicit removal.
        /// </summary>
        private static readonly ConditionalWeakTable<View, CoreSectionItem> Bindings = new ConditionalWeakTable<View, CoreSectionItem>();

        private readonly SectionItem _item;
        private readonly View _view;

        public CoreSectionItem(ViewGroup row, SectionItem item)
        {
            _item = item;
            var kind = KindOf(item.Type);

            for (var i = 0; i < row.ChildCount; i++)
            {
                var child = row.GetChildAt(i);
                var childKind = KindOf(child);

                if (childKind == Kind.None)
                {
                    continue;
                }

                // Only the first child of the wanted kind is used, and later children of that kind
                // are hidden as well. When the item's kind is None no child matches, so every
                // recognised child is hidden.
                var match = _view == null && childKind == kind;
                child.Visibility = match ? ViewStates.Visible : ViewStates.Gone;

                if (match)
                {
                    _view = child;
                }
            }

            // No fitting child was found, so nothing is bound or registered.
            if (_view == null)
            {
                return;
            }

            // The earlier owner must be unbound before Bind runs; otherwise the shared view would
            // raise events into both items.
            if (Bindings.TryGetValue(_view, out var previous))
            {
                previous.Unbind();
            }

            Bindings.AddOrUpdate(_view, this);
            Bind();
        }

        private void Bind()
        {
            switch (_view)
            {
                case CoreEditText edit:
                    edit.Hint = _item.Placeholder;
                    edit.Text = _item.Value?.ToString();
                    edit.EditView.InputType = InputTypeOf(_item);
                    edit.OnTextChanged += OnTextChanged;
                    _item.PropertyChanged += OnItemChanged;
                    break;

                case CoreButton button:
                    button.SetCommand(_item.OnTapped);
                    break;

                case WebView web:
                    web.LoadHtml(_item.Value?.ToString());
                    break;

                case CoreCheckBox check:
                    check.Text = _item.Title;
                    check.Click += OnCheckClick;
                    break;
            }
        }

        /// <summary>
        /// Detaches only what Bind attached through events, which is the edit and check handlers.
        /// </summary>
        private void Unbind()
        {
            switch (_view)
            {
                case CoreEditText edit:
                    edit.OnTextChanged -= OnTextChanged;
                    _item.PropertyChanged -= OnItemChanged;
                    break;

                case CoreCheckBox check:
                    check.Click -= OnCheckClick;
                    break;
            }
        }

        /// <summary>
        /// Writing only when the text differs keeps this and OnItemChanged from feeding each other:
        /// setting the edit text raises TextChanged again, which then finds equal text and stops.
        /// </summary>
        private void OnTextChanged(object sender, string text)
        {
            if (text != _item.Value?.ToString())
            {
                _item.Value = text;
            }
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            var edit = (CoreEditText)_view;
            var text = _item.Value?.ToString();

            if (e.PropertyName == nameof(SectionItem.Value) && edit.Text != text)
            {
                edit.Text = text;
            }
        }

        private void OnCheckClick(object sender, EventArgs e)
        {
            // Anything but the boolean true counts as unchecked, so null or a string becomes true
            // and true becomes false.
            _item.Value = !(_item.Value is bool isChecked && isChecked);
        }

        private static Kind KindOf(View view)
        {
            switch (view)
            {
                case CoreEditText _:
                    return Kind.Edit;
                case CoreButton _:
                    return Kind.Button;
                case WebView _:
                    return Kind.Html;
                case CoreCheckBox _:
                    return Kind.Check;
                default:
                    return Kind.None;
            }
        }

        /// <summary>
        /// Item types not listed here map to None, which leaves the row with no visible child.
        /// </summary>
        private static Kind KindOf(SectionItemType type)
        {
            if (type == SectionItemType.Html)
            {
                return Kind.Html;
            }

            if (new[] { SectionItemType.Button, SectionItemType.Confirm }.Contains(type))
            {
                return Kind.Button;
            }

            if (new[] { SectionItemType.CheckBox, SectionItemType.Switch, SectionItemType.Toggle }.Contains(type))
            {
                return Kind.Check;
            }

            return new[]
            {
                SectionItemType.Text, SectionItemType.TextInput, SectionItemType.Input, SectionItemType.Email,
                SectionItemType.EmailAddress, SectionItemType.PasswordInput, SectionItemType.DecimalField,
                SectionItemType.Metric, SectionItemType.Custom2, SectionItemType.Custom3
            }.Contains(type) ? Kind.Edit : Kind.None;
        }

        private static InputTypes InputTypeOf(SectionItem item)
        {
            var type = item.Type;
            var keyboard = item.KeyboardType;

            // Checks run in order and the first match wins: an Email item with a Password keyboard
            // gets a password field, and a DecimalField item with an Email keyboard gets an email
            // field. Anything unmatched is sentence-capitalised text unless the keyboard is
            // Telephone.
            if (type == SectionItemType.PasswordInput || type == SectionItemType.Custom3 || keyboard == KeyboardType.Password)
            {
                return InputTypes.ClassText | InputTypes.TextVariationPassword;
            }

            if (type == SectionItemType.Email || keyboard == KeyboardType.Email)
            {
                return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            }

            if (type == SectionItemType.DecimalField || keyboard == KeyboardType.Decimal)
            {
                return InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            }

            return keyboard == KeyboardType.Telephone ? InputTypes.ClassPhone : InputTypes.ClassText | InputTypes.TextFlagCapSentences;
        }
    }
}
