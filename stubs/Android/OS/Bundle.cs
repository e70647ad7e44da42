// Stand-in for Android.OS.Bundle (Mono.Android): a map of keyed values.
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            foreach (var pair in b.values)
            {
                values[pair.Key] = pair.Value;
            }
        }

        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;

        internal void Put(string key, object value) => values[key] = value;

        public void PutString(string key, string value) => Put(key, value);

        public string GetString(string key) => Get(key) as string;

        public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;

        public string[] GetStringArray(string key) => Get(key) as string[];

        public bool GetBoolean(string key, bool defaultValue) => Get(key) is bool b ? b : defaultValue;

        public void PutBundle(string key, Bundle value) => Put(key, value);

        public Bundle GetBundle(string key) => Get(key) as Bundle;

        /// <summary>
        /// Android prints Bundle[{key=value, ...}]; this stub prints each entry as [key, value] and
        /// spells out object arrays.
        /// </summary>
        public override string ToString() => "Bundle[" + string.Join(", ", values.Select(v => "[" + v.Key + ", " + (v.Value is object[] a ? "[" + string.Join(", ", a) + "]" : v.Value) + "]")) + "]";
    }

    /// <summary>Marks what an intent or bundle can carry.</summary>
    public interface IParcelable
    {
    }
}
