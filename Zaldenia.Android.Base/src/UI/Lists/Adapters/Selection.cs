namespace Zaldenia.Android.Base.UI.Lists.Adapters
{
    /// <summary>
    /// The selected position a list adapter reports when no item is selected.
    /// </summary>
    public static class Selection
    {
        public const int None = -1;
    }
}
