/*
 * Form section specialised to hold this app's SectionItem type, adding no members of its own.
 */
namespace CyveTo.Core.BL.Sections
{
	using Zaldenia.Core.BL;
	using Zaldenia.Core.FormBuilder;

	public class Section : Zaldenia.Core.FormBuilder.Section<SectionItem>
	{

	}
}
