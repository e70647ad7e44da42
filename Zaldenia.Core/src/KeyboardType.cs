/*
 * The keyboard a form row asks for, through SectionItem.KeyboardType.
 */
namespace Zaldenia.Core
{
    public enum KeyboardType
    {
        Default,
        Email,
        Password,
        Telephone,
        Decimal
    }
}
