namespace Zaldenia.Android.Base
{
    /// <summary>
    /// Intent extras, bundle keys and request codes shared by the base screens.
    /// </summary>
    public static class Constants
    {
        public const string NAVIGATIONGUID = "Zaldenia.NavigationGuid";
        public const string SAVEDNAVIGATIONGUID = "Zaldenia.SavedNavigationGuid";
        public const string NAVIGATIONCLOSESTACK = "Zaldenia.NavigationCloseStack";
        public const string NAVIGATIONCLOSESTACK_VIEWTYPE = "Zaldenia.NavigationCloseStackViewType";
        public const int NAVIGATION = 9001;
        public const int IMAGEPICKER = 9002;
    }
}
