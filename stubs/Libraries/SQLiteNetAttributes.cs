// Stand-in for SQLite.Net-PCL's attributes on sqlite-net's own. sqlite-net matches only its own PrimaryKeyAttribute, so Zaldenia's Database also takes a property named Id as the key.
namespace SQLite.Net.Attributes
{
    public class PrimaryKeyAttribute : global::SQLite.PrimaryKeyAttribute
    {
    }
}
