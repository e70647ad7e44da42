/*
 * Menu entry holding a title, a target view type, an action, a parameter and a navigation source;
 * lists show it by its title.
 */
using System;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Controllers;

namespace CyveTo.Core.BL.Helpers
{
	[Ignore]
	public class MenuItem : IListItem
	{
		public string Title { get; set; }
		public bool Featured { get; set; }
		public object ViewType { get; set; }
		public Action Action { get; set; }
		public object Parameter { get; set; }
		public NavigationSourceType NavigationType { get; set; }
		public string ListDisplayTitle => Title;
		/// <summary>
		/// Always null, so menu entries carry no list key.
		/// </summary>
		public string ListValue => null;
	}
}
