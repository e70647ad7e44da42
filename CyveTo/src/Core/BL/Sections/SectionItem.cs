/*
 * Extends the form builder's section item with an icon, a custom display type, a save action and
 * change tracking. It also defines specialised items: a species filter choice, a split item that
 * saves and validates its children together, and date and time items that open a picker dialog and
 * store the chosen value.
 */
using System;
using System.Linq;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using CyveTo.Core.ViewModels;
using MoreLinq;

namespace CyveTo.Core.BL.Sections
{
    public class SectionItem : Zaldenia.Core.FormBuilder.SectionItem
    {
        public CustomSectionItemType CustomType { get; set; }

        public IconType Icon { get; set; }
        public Action<object> OnSave { get; set; }
        /// <summary>
        /// Compares the values, so equal values in different boxes count as unchanged.
        /// </summary>
        public bool HasChanges => !Equals(DefaultValue, Value);
        public string DisplayValue { get; set; }

        public bool IsEdit { get; set; }
    }

    public class FilterSpeciesSectionItem : SectionItem
	{
		public Specie SelectedSpecie { get; set; }
		public bool HasSpecie => SelectedSpecie != null;
		public string DisplaySpecie
		{
			get
			{
				return HasSpecie ? SelectedSpecie.Name : null;
			}
		}

		public FilterSpeciesSectionItem(AppViewModel viewModel)
		{
			this.Type = SectionItemType.MultipleChoice;
		}
	}

    public class SplitSectionItem : SectionItem
    {
        public SectionItem[] SectionItems { get; set; }

        public SplitSectionItem()
        {
            Type = SectionItemType.Custom;
            CustomType = CustomSectionItemType.SplitSectionDateTimeItem;
            // Saving ignores the value it is given and calls each child's OnSave with that child's
            // own Value.
            OnSave = (v) => { SectionItems.ForEach(p => p.OnSave?.Invoke(p.Value)); };
            // Valid only when every child validates; All stops at the first failing child, so the
            // children after it are not validated.
            ValidateFunction = () => { return SectionItems.All(p => p.Validate()); };
        }
    }

    public class DatePickerSectionItem : SectionItem
	{
		public DatePickerSectionItem()
		{
			Type = SectionItemType.Custom;
			CustomType = CustomSectionItemType.DatePickerDialog;
			// Tapping opens a date picker dialog; Select stores the picked object in Value as a
			// nullable DateTime, and Cancel leaves Value unchanged.
			OnTapped = new CyveTo.Core.Commands.Command(p =>
			{
				DialogController.RaiseDialog(Zaldenia.Core.Common.Extensions.BaseTranslate("Common_Select_Date"), string.Empty, CustomDialogType.DatePickerDialog, this, new Zaldenia.Core.Commands.DialogCancelCommand { Text = Zaldenia.Core.Common.Extensions.BaseTranslate("Common_Cancel") }, new CyveTo.Core.Commands.Command((q) => { Value = (DateTime?)q; }) { Text = Zaldenia.Core.Common.Extensions.BaseTranslate("Common_Select") });
			});
		}
	}

    public class TimePickerSectionItem : SectionItem
    {
        public TimePickerSectionItem()
        {
	        Type = SectionItemType.Custom;
	        CustomType = CustomSectionItemType.TimePickerDialog;
	        // Works like the date item but opens the time picker; the chosen time is likewise
	        // stored in Value as a nullable DateTime.
	        OnTapped = new CyveTo.Core.Commands.Command(p =>
	        {
		        DialogController.RaiseDialog(Zaldenia.Core.Common.Extensions.BaseTranslate("Common_Select_Time"), string.Empty, CustomDialogType.TimePickerDialog, this, new Zaldenia.Core.Commands.DialogCancelCommand { Text = Zaldenia.Core.Common.Extensions.BaseTranslate("Common_Cancel") }, new CyveTo.Core.Commands.Command((q) => { Value = (DateTime?)q; }) { Text = Zaldenia.Core.Common.Extensions.BaseTranslate("Common_Select") });
	        });
        }

	}
}
