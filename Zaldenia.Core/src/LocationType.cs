namespace Zaldenia.Core
{
    /// <summary>
    /// How a location permission will be used; carried with the permission request.
    /// </summary>
    public enum LocationType
    {
        None,
        SingleUpdate
    }
}
