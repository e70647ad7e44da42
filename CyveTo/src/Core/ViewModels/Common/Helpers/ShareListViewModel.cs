/*
 * Lists the ShareWith enum values as choices for a section item received as parameter; tapping one
 * writes it into that item's Value and navigates back, so the calling form sees the new choice.
 */
using Zaldenia.Core.BL;
using Zaldenia.Core.Common;
using Zaldenia.Core.FormBuilder;
using Zaldenia.Core.Resources;
using Zaldenia.Core.ViewModels.Base;
using CyveTo.Core.BL;
using CyveTo.Core.Commands;
using System;
using System.Threading.Tasks;
using Zaldenia.Core.ViewModels;

namespace CyveTo.Core.ViewModels.Common.Helpers
{
	public class ShareListViewModel : ListViewModel<BaseListItem>
	{
		private SectionItem _sectionItem { get; set; }
		public string SelectedItem { get; private set; }

		protected override void SetParameter(object Parameter)
		{
			if (Parameter is SectionItem setting)
			{
				_sectionItem = setting;
				// Null when the item's current value is not a BaseListItem.
				SelectedItem = (_sectionItem.Value as BaseListItem)?.ListValue;
			}
		}

		protected override async Task Load()
		{
			await base.Load();
			// Items are replaced after the base load, so the list always shows every ShareWith
			// value.
			Items = Zaldenia.Core.Common.Utils.ConvertEnumToListItems(typeof(ShareWith)).ToObservableCollection();
		}

		protected override void CreateCommands()
		{
			base.CreateCommands();
			C_ItemTapped = new Command(DoItemTapped);
		}

		private void DoItemTapped(object obj)
		{
			if (obj is BaseListItem item)
			{
				_sectionItem.Value = item;
				GoBack();
			}
		}
	}
}
