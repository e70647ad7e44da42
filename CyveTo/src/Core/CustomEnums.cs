/*
 * Enumerations the UI switches on to pick which custom section item or dialog to build, which icon
 * to show, which water a species lives in, and who may see shared content.
 */
using Zaldenia.Core.Attributes;

namespace CyveTo.Core
{
    public enum CustomSectionItemType
    {
        LoginInput,
        RegisterInput,
        CheckBox,
        GreenButton,
        SpecieSelector,
        SplitSectionDateTimeItem,
        SplitSectionInputItem,
        DatePickerDialog,
        TimePickerDialog,
        Image,
        Share,
        SelectValue,
    }

    public enum CustomDialogType
    {
        DatePickerDialog,
        TimePickerDialog,
        RatingDialog
    }

    public enum IconType
    {
        User,
        Password,
        Send
    }

    public enum WaterType
    {
        Fresh,
        Salt,
        /// <summary>
        /// The species list activity's switches handle only Fresh and Salt, so this value leaves
        /// its list and no-data view as they were.
        /// </summary>
        SaltAndFresh
    }

    public enum ShareWith
    {
        /// <summary>
        /// Each Display attribute attaches a label key to its sharing option.
        /// </summary>
        [Display("Common_Nobody")]
        Nobody,
        [Display("Common_Everyone")]
        Everyone,
        [Display("Common_Friends")]
        Friends
    }
}
