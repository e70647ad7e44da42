using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Zaldenia.Core.Commands;

namespace Zaldenia.Core.FormBuilder
{
    /// <summary>
    /// One row of a form: its kind, texts, value and the checks and actions on it.
    /// </summary>
    public class SectionItem : INotifyPropertyChanged
    {
        private object _value;
        private object _defaultValue;
        private bool _isVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public SectionItemType Type { get; set; }
        public string Title { get; set; }
        public string Placeholder { get; set; }
        public KeyboardType KeyboardType { get; set; }
        public bool IsRequired { get; set; }
        public ZaldeniaCommand OnTapped { get; set; }

        /// <summary>
        /// Called with the new value on every set of Value.
        /// </summary>
        public Action<object> OnValueChanged { get; set; }

        public Func<bool> ValidateFunction { get; set; }

        /// <summary>
        /// Every set is passed to OnValueChanged and then announced, even the same value, so setting
        /// Value to itself refreshes the row and the row shows what OnValueChanged wrote.
        /// </summary>
        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                OnValueChanged?.Invoke(value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The value the row starts with; setting it sets Value to the same object, quietly.
        /// </summary>
        public object DefaultValue
        {
            get => _defaultValue;
            set
            {
                _defaultValue = value;
                _value = value;
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// ValidateFunction's answer; true when there is none.
        /// </summary>
        public bool Validate()
        {
            return ValidateFunction?.Invoke() ?? true;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
