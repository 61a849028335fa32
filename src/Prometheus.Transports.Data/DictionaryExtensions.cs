/*
 * Copies a generic dictionary into a NameValueCollection, converting each key and value to text
 * with ToString, in the dictionary's enumeration order.
 */
using System.Collections.Specialized;

namespace System.Collections.Generic
{
    public static class DictionaryExtensions
    {
        public static NameValueCollection ToNameValueCollection<TKey, TValue>(
    this Dictionary<TKey, TValue> dict)
        {
            var nameValueCollection = new NameValueCollection();

            foreach (var kvp in dict)
            {
                // A null value is stored as null; keys need no null check because Dictionary
                // forbids null keys.
                nameValueCollection.Add(kvp.Key.ToString(), kvp.Value?.ToString());
            }

            return nameValueCollection;
        }
    }
}
