using System.Collections.ObjectModel;

namespace Zaldenia.Core.FormBuilder
{
    /// <summary>
    /// A group of form items.
    /// </summary>
    public class Section<TItem> where TItem : SectionItem
    {
        public ObservableCollection<TItem> Items { get; set; }

        /// <summary>
        /// True when every item validates. With validateAll each item's validation runs, so every
        /// validator sees the form; without it the first failure ends the check.
        /// </summary>
        public bool Validate(bool validateAll)
        {
            var valid = true;

            foreach (var item in Items)
            {
                valid = item.Validate() && valid;

                if (!valid && !validateAll)
                {
                    break;
                }
            }

            return valid;
        }
    }
}
