using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods {
    /// <summary>
    /// Extension methods for collections.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)] 
    public static class CollectionExtensionMethods {
        /// <summary>
        /// If you have an IEnumerable source but need a IList, and don't want the performance hit of enumerating the
        /// source multiple times, this extension method enumerates the source the first time such that subsequent
        /// callers get a cached IList.
        /// </summary>
        /// <typeparam name="T">Type of elements in the enumerable.</typeparam>
        /// <param name="source">The IEnumerable to memoize.</param>
        /// <returns>A memoized IEnumerable.</returns>
        public static IEnumerable<T> Memoize<T>(this IEnumerable<T> source) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            return new MemoizeEnumerable<T>(source);
        }

        /// <summary>
        /// Performs the specified action on each element of the IEnumerable.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (action == null) {
                throw new ArgumentNullException("action");
            }
            foreach (var i in source) {
                action(i);
            }
        }

        /// <summary>
        /// Returns all the elements of the given sequence that are not null.
        /// </summary>
        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class {
            // The null check is deferred, so a null source throws on enumeration rather than on
            // the call.
            return source.Where(i => i != null);
        }

        /// <summary>
        /// Returns an IEnumerable that has only the item.
        /// </summary>
        public static IEnumerable<T> ToSingleItemEnumerable<T>(this T item) {
            yield return item;
        }

        /// <summary>
        /// Determines whether a sequence contains no equal elements.
        /// </summary>
        public static bool IsDistinct<T>(this IEnumerable<T> list) {
            // HashSet.Add returns false on the first duplicate, so All stops there. An empty
            // sequence counts as distinct.
            var hashSet = new HashSet<T>();
            return list.All(hashSet.Add);
        }

        /// <summary>
        /// Multimap add: creates the collection for the key on first use, then adds value to it.
        /// </summary>
        public static void Add<TKey, TValue, TCollectionType>(this IDictionary<TKey, TCollectionType> dictionary, TKey key, TValue value)
            where TCollectionType : ICollection<TValue>, new() {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }

            TCollectionType collection;
            if (!dictionary.TryGetValue(key, out collection)) {
                collection = new TCollectionType();
                dictionary[key] = collection;
            }

            collection.Add(value);
        }

        /// <summary>
        /// Returns false when the key or the item is missing. It drops the key once its collection
        /// becomes empty, so no key is kept with an empty collection.
        /// </summary>
        public static bool RemoveValue<TKey, TValue, TCollectionType>(this IDictionary<TKey, TCollectionType> dictionary, TKey key, TValue item)
            where TCollectionType : ICollection<TValue>, new() {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }

            TCollectionType collection;
            if (!dictionary.TryGetValue(key, out collection)) {
                return false;
            }

            if (!collection.Remove(item)) {
                return false;
            }

            if (collection.Count == 0) {
                dictionary.Remove(key);
            }

            return true;
        }

        public static void RemoveValues<TKey, TValue, TCollectionType>(this IDictionary<TKey, TCollectionType> dictionary, TKey key, IEnumerable<TValue> items)
            where TCollectionType : ICollection<TValue>, new() {
            // Every item is removed under the one given key.
            var doRemove = new Func<TValue, TKey>(v => { return key; });
            RemoveValues<TKey, TValue, TCollectionType>(dictionary, items, doRemove);
        }

        public static void RemoveValues<TKey, TValue, TCollectionType>(this IDictionary<TKey, TCollectionType> dictionary, IEnumerable<TValue> items, Func<TValue, TKey> keySelector)
            where TCollectionType : ICollection<TValue>, new() {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (items == null) {
                throw new ArgumentNullException("items");
            }

            // keySelector is not null-checked, so a null selector throws NullReferenceException on
            // the first item.
            foreach (var item in items) {
                var key = keySelector(item);
                dictionary.RemoveValue(key, item);
            }
        }

        public static void AddRangeCollection<TKey, TValue, TCollectionType>(this IDictionary<TKey, TCollectionType> dictionary, TKey key, IEnumerable<TValue> items)
            where TCollectionType : ICollection<TValue>, new() {
            var doRemove = new Func<TValue, TKey>(v => { return key; });
            AddRangeCollection<TKey, TValue, TCollectionType>(dictionary, items, doRemove);
        }

        public static void AddRangeCollection<TKey, TValue, TCollectionType>(this IDictionary<TKey, TCollectionType> dictionary, IEnumerable<TValue> items, Func<TValue, TKey> keySelector)
            where TCollectionType : ICollection<TValue>, new() {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (items == null) {
                throw new ArgumentNullException("items");
            }
            if (keySelector == null) {
                throw new ArgumentNullException("keySelector");
            }

            foreach (var item in items) {
                var key = keySelector(item);
                dictionary.Add(key, item);
            }
        }

        public static void Remove<TKey, TValue, TCollectionType>(
                this IDictionary<TKey, TCollectionType> dictionary,
                TKey key,
                TValue value,
                bool removeKeyIfEmpty = true)
                where TCollectionType : ICollection<TValue>, new() {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }

            TCollectionType valueForKey;
            if (dictionary.TryGetValue(key, out valueForKey)) {
                if (valueForKey.Contains(value)) {
                    valueForKey.Remove(value);
                }

                //  remove from dictionary if there are no more keys
                if (removeKeyIfEmpty && !valueForKey.Any()) {
                    dictionary.Remove(key);
                }
            }
        }

        public static ILookup<TKey, TElement> ToLookup<TKey, TElement, TEnumerableTypeForDictionary>(this IDictionary<TKey, TEnumerableTypeForDictionary> dictionary)
            where TEnumerableTypeForDictionary : IEnumerable<TElement> {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }

            return new LookupForDictionary<TKey, TElement, TEnumerableTypeForDictionary>(dictionary);
        }

        public static void ModifyValues<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<KeyValuePair<TKey, TValue>, TValue> newValueSelector) {

            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (newValueSelector == null) {
                throw new ArgumentNullException("newValueSelector");
            }

            // Takes a snapshot first, because assigning through the indexer while enumerating the
            // dictionary would invalidate the enumerator.
            foreach (var kvp in dictionary.ToList()) {
                var newValue = newValueSelector(kvp);
                dictionary[kvp.Key] = newValue;
            }
        }

        /// <summary>
        /// Creates a Dictionary out of the given sequence of key value pairs.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs) {
            if (keyValuePairs == null) {
                throw new ArgumentNullException("keyValuePairs");
            }

            return keyValuePairs.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        /// <summary>
        /// Creates a dictionary wrapper that prevents modification to the dictionary, including its contents.
        /// </summary>
        public static IDictionaryReadonly<TKey, TValue> ToDictionaryReadonly<TKey, TValue>(this IDictionary<TKey, TValue> dictionary) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }

            return new DictionaryReadonly<TKey, TValue>(dictionary);
        }

        /// <summary>
        /// Adds the specified key value to the dictionary.
        /// Creates a new value for the specified key if one doesn't already exist
        /// using the type parameter TValue's default constructor.
        /// </summary>
        public static void Add<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
            where TValue : ICollection<TValue>, new() {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (key == null) {
                throw new ArgumentNullException("key");
            }
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            TValue valueForKey;
            if (!dictionary.TryGetValue(key, out valueForKey)) {
                valueForKey = new TValue();
                dictionary[key] = valueForKey;
            }
            valueForKey.Add(value);
        }

        /// <summary>
        /// Adds the specified values to the dictionary.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TValue> values, Func<TValue, TKey> keySelector) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (values == null) {
                throw new ArgumentNullException("values");
            }
            if (keySelector == null) {
                throw new ArgumentNullException("keySelector");
            }

            foreach (var value in values) {
                var key = keySelector(value);
                // This resolves to IDictionary.Add, so a duplicate key throws ArgumentException.
                dictionary.Add(key, value);
            }
        }

        /// <summary>
        /// Adds the specified keys and uses the sepcified function to set the value for each key.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys, Func<TKey, TValue> valueSelector) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }

            if (keys == null) {
                throw new ArgumentNullException("keys");
            }
            if (valueSelector == null) {
                throw new ArgumentNullException("valueSelector");
            }

            foreach (var key in keys) {
                var value = valueSelector(key);
                // Duplicate keys throw, as in the other AddRange.
                dictionary.Add(key, value);
            }
        }

        /// <summary>
        /// Sets each of the specified key to be the specified value in the dictionary.
        /// </summary>
        public static void SetRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys, TValue value) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (keys == null) {
                throw new ArgumentNullException("keys");
            }
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            foreach (var key in keys) {
                // The indexer overwrites existing entries, so every key ends up sharing the same
                // value reference.
                dictionary[key] = value;
            }
        }

        /// <summary>
        /// Removes each of the specified keys from the dictionary.
        /// </summary>
        public static void RemoveKeys<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (keys == null) {
                throw new ArgumentNullException("keys");
            }

            foreach (var key in keys) {
                // Keys that are absent are skipped silently.
                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Merges the two dictionaries into a new dictionary.  This is a union operation; all
        /// elements in either dictionary are included in the resulting dictionary.
        /// </summary>
        public static IDictionary<TKey, TValue> MergeWith<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IDictionary<TKey, TValue> otherDictionary) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (otherDictionary == null) {
                throw new ArgumentNullException("otherDictionary");
            }

            // A key present in both dictionaries makes ToDictionary throw ArgumentException, so
            // the inputs must have disjoint keys. The result uses the default comparer, not the
            // comparers of the sources.
            var result = dictionary.Concat(otherDictionary)
                                   .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            return result;
        }

        /// <summary>
        /// Gets the keys in the dictionary whose value is the specified value.
        /// </summary>
        public static IEnumerable<TKey> GetKeysWhereValueIs<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (value == null) {
                throw new ArgumentNullException("value");
            }

            // Lazy evaluation, and a stored null value throws NullReferenceException when
            // enumerated.
            return dictionary.Where(kvp => kvp.Value.Equals(value)).Select(kvp => kvp.Key);
        }

        /// <summary>
        /// If the given key is found, the dictionary kvp is removed and re-added. Some dictionary implementations, like ObservableDictionary, use the dictionary kvp value to key for event publishing.
        /// </summary>
        /// <returns>True if the key was found and updated; false if the key is not found.</returns>
        public static bool UpdateMatchingKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) {
            if (dictionary == null) {
                throw new ArgumentNullException("dictionary");
            }
            if (key == null) {
                throw new ArgumentNullException("key");
            }

            TValue value;
            if (!dictionary.TryGetValue(key, out value)) {
                return false;
            }

            // Remove and Add are not atomic, so other readers can see the key briefly missing.
            dictionary.Remove(key);
            dictionary.Add(key, value);
            return true;
        }

        /// <summary>
        /// Gets the keys in the lookup.
        /// </summary>
        public static IEnumerable<TKey> Keys<TKey, TElement>(this ILookup<TKey, TElement> lookup) {
            if (lookup == null) {
                throw new ArgumentNullException("lookup");
            }

            return lookup.Select(group => group.Key);
        }

        /// <summary>
        /// Queues the elements of the specified sequence to the end of the queue.
        /// </summary>
        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> items) {
            if (queue == null) {
                throw new ArgumentNullException("queue");
            }
            if (items == null) {
                throw new ArgumentNullException("items");
            }

            foreach (var item in items) {
                queue.Enqueue(item);
            }
        }

        /// <summary>
        /// Pushes the elements of the specified sequence onto the stack.
        /// </summary>
        public static void PushRange<T>(this Stack<T> stack, IEnumerable<T> items) {
            if (stack == null) {
                throw new ArgumentNullException("stack");
            }
            if (items == null) {
                throw new ArgumentNullException("items");
            }

            foreach (var item in items) {
                stack.Push(item);
            }
        }

        /// <summary>
        /// Creates a HashSet out of the given sequence.
        /// </summary>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            // Duplicates collapse, using the default comparer.
            return new HashSet<T>(source);
        }

        /// <summary>
        /// Clears the hashset and adds the items from the collection.
        /// </summary>
        public static void ResetTo<T>(this HashSet<T> hashSet, IEnumerable<T> collection) {
            if (hashSet == null) {
                throw new ArgumentNullException("hashSet");
            }
            // UnionWith throws on a null collection only after the set has already been cleared.
            hashSet.Clear();
            hashSet.UnionWith(collection);
        }

        /// <summary>
        /// Does the exact same thing as the IEnumerable.Except() extension,
        /// but returns concrete HashSet.
        /// </summary>
        public static HashSet<T> CopyExceptWith<T>(this HashSet<T> hashSet, IEnumerable<T> other) {
            if (hashSet == null) {
                throw new ArgumentNullException("hashSet");
            }

            // The copy keeps the source set's comparer.
            var result = new HashSet<T>(hashSet);
            result.ExceptWith(other);
            return result;
        }

        /// <summary>
        /// Does the exact same thing as the IEnumerable.Union() extension,
        /// but returns concrete HashSet.
        /// </summary>
        public static HashSet<T> CopyUnionWith<T>(this HashSet<T> hashSet, IEnumerable<T> other) {
            if (hashSet == null) {
                throw new ArgumentNullException("hashSet");
            }

            var result = new HashSet<T>(hashSet);
            result.UnionWith(other);
            return result;
        }

        /// <summary>
        /// Does the exact same thing as the IEnumerable.Intersect() extension,
        /// but returns concrete HashSet.
        /// </summary>
        public static HashSet<T> CopyIntersectWith<T>(this HashSet<T> hashSet, IEnumerable<T> other) {
            if (hashSet == null) {
                throw new ArgumentNullException("hashSet");
            }

            var result = new HashSet<T>(hashSet);
            result.IntersectWith(other);
            return result;
        }

        /// <summary>
        /// Does the exact same thing as the IEnumerable.SymmetricExceptWith() extension,
        /// but returns concrete HashSet.
        /// </summary>
        public static HashSet<T> CopySymmetricExceptWith<T>(this HashSet<T> hashSet, IEnumerable<T> other) {
            if (hashSet == null) {
                throw new ArgumentNullException("hashSet");
            }

            var result = new HashSet<T>(hashSet);
            result.SymmetricExceptWith(other);
            return result;
        }

        /// <summary>
        /// Removes the item from the hashset and added the item to the hashset to get the newest version of the instance.
        /// </summary>
        public static bool UpdateMatchingItem<T>(this HashSet<T> hashSet, T item) {
            if (hashSet == null) {
                throw new ArgumentNullException("hashSet");
            }

            // Re-adds the passed instance in place of the stored one it equals. Returns false only
            // when no equal item was present.
            if (!hashSet.Remove(item)) {
                return false;
            }

            return hashSet.Add(item);
        }

        /// <summary>
        /// Returns an int equal to the value associated with key in the NameValueCollection.
        /// If no value is is found for the given key, or the value is not an integer, the given default value is returned.
        /// </summary>
        public static int Get(this NameValueCollection coll, string key, int defaultValue) {
            if (coll == null) {
                throw new ArgumentNullException("coll");
            }

            var result = defaultValue;

            var str = coll.Get(key);
            if (!string.IsNullOrEmpty(str)) {
                int parsedValue;
                // Negative numbers are rejected and fall back to the default.
                if (int.TryParse(str, out parsedValue) && parsedValue >= 0) {
                    result = parsedValue;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an bool equal to the value associated with key in the NameValueCollection.
        /// If no value is is found for the given key, or the value is not a boolean, the given default value is returned.
        /// </summary>
        public static bool Get(this NameValueCollection coll, string key, bool defaultValue) {
            if (coll == null) {
                throw new ArgumentNullException("coll");
            }

            var str = coll.Get(key);
            bool result;
            // bool.TryParse accepts only "True" or "False" (any case). Anything else returns the
            // default.
            if (!string.IsNullOrEmpty(str) && bool.TryParse(str, out result)) {
                return result;
            }
            return defaultValue;
        }
    }
}
