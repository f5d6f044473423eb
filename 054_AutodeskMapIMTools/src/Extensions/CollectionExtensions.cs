using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Collection extension methods
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Puts the specified item to collection if collection does not contain this item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="item">The item.</param>
        /// <returns>
        /// <c>true</c> when item was placed in collection, otherwise <c>false</c>
        /// </returns>
        public static bool Put<T>(this ICollection<T> collection, T item)
        {
            // Contains decides membership, so with a hash set the set's comparer applies, and with
            // a list it is a linear scan using default equality.
            if (collection.Contains(item))
            {
                return(false);
            }

            // Add runs only after the check, so a set never sees the same item twice from this
            // call; the returned flag tells the caller whether anything changed.
            collection.Add(item);
            return (true);
        }

        /// <summary>
        /// Puts the specified item to collection if collection does not contain this item.
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// <c>true</c> when item was placed in collection, otherwise <c>false</c>
        /// </returns>
        public static bool Put<TKey, TValue>(this IDictionary<TKey, TValue> collection, TKey key, TValue value)
        {
            // An existing key keeps its old value; the new value is dropped rather than
            // overwritten, and Add cannot throw for a duplicate key here.
            if (collection.ContainsKey(key))
            {
                return(false);
            }

            collection.Add(key, value);
            return (true);
        }

        /// <summary>
        /// Story whether the specified collection is empty or its value is null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The collection.</param>
        /// <returns>
        /// <c>true</c> if the specified collection is null or empty; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullOrEmpty<T>([CanBeNull] this IEnumerable<T> source)
        {
            if (source == null)
            {
                return(true);
            }

            // Any starts enumeration, so a one-shot sequence loses its first element; the
            // TryGetFirst overload with the enumerable out parameter keeps it.
            return(!source.Any());
        }

        /// <summary>
        /// Story whether the specified collection is empty or its value is null.
        /// </summary>
        /// <param name="source">The collection.</param>
        /// <returns>
        /// <c>true</c> if the specified collection is null or empty; otherwise, <c>false</c>.
        /// </returns>
        [Obsolete("Do not use this method. Use rather TryGetFirst(enumerable, out first, out enumerable", false)]
        public static bool IsNullOrEmpty([CanBeNull] this IEnumerable source)
        {
            if (source == null)
            {
                return (true);
            }

            // This calls the non-generic Any below, which opens an enumerator and then disposes
            // it.
            return (!source.Any());
        }

        /// <summary>
        /// Determines whether the specified collection contains any element.
        /// </summary>
        /// <param name="source">The collection.</param>
        /// <returns>
        /// <c>true</c> when the specified collection is not empty, otherwise <c>false</c>.
        /// </returns>
        public static bool Any([NotNull] this IEnumerable source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Only one MoveNext is needed to tell empty from non-empty, so even an endless
            // sequence returns at once.
            var enumerator = source.GetEnumerator();
            var result = enumerator.MoveNext();

            // The non-generic IEnumerator is not IDisposable, so disposal happens only when the
            // runtime type supports it.
            if (enumerator is IDisposable disposable)
            {
                disposable.Dispose();
            }

            return (result);
        }

        /// <summary>
        /// Converts enumerable items to hash set, the items has to be base type of the key. Key can be null.
        /// </summary>
        /// <typeparam name="TKey">The type to of key of returned hash key</typeparam>
        /// <typeparam name="TSource">The type of source enumeration</typeparam>
        /// <param name="items">The items.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>Hash set with unique keys from <see cref="IEnumerable{T}"/></returns>
        [NotNull]
        public static HashSet<TKey> ConvertToHashSet<TKey, TSource>([NotNull] this IEnumerable<TSource> items, [CanBeNull] IEqualityComparer<TKey> comparer = null)
            where TSource : TKey
        {
            // The identity selector works because the constraint TSource : TKey makes every item
            // already a key.
            return items.ConvertToHashSet<TKey, TSource>(item => item, comparer);
        }

        /// <summary>
        /// Converts enumerable items to hash set. Key can be null.
        /// </summary>
        /// <typeparam name="TKey">The type to of key of returned hash key</typeparam>
        /// <typeparam name="TSource">The type of source enumeration</typeparam>
        /// <param name="items">The items.</param>
        /// <param name="keySelector"></param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>Hash set with unique keys from <see cref="IEnumerable{T}"/></returns>
        [NotNull]
        public static HashSet<TKey> ConvertToHashSet<TKey, TSource>([NotNull] this IEnumerable<TSource> items, [NotNull] Func<TSource, TKey> keySelector, [CanBeNull] IEqualityComparer<TKey> comparer = null)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (keySelector == null)
            {
                throw new ArgumentNullException(nameof(keySelector));
            }

            // Without a comparer the set uses the default equality of TKey.
            var result = comparer != null ? new HashSet<TKey>(comparer) : new HashSet<TKey>();
            foreach (var i in items)
            {
                var key = keySelector(i);

                // Null keys are dropped, so the result never contains null even when the selector
                // returns it.
                if (key == null)
                {
                    continue;
                }

                result.Put(key);
            }

            return (result);
        }

        /// <summary>
        /// Loops <see cref="IList{T}"/> executing passed action for all items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">The list.</param>
        /// <param name="action">The action.</param>
        public static void ForEach<T>([NotNull] this IList<T> list, [NotNull] Action<T> action)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            // Count is read on every pass, so items the action appends are visited too, and
            // removals can skip items.
            for (var i = 0; i < list.Count; i++)
            {
                action(list[i]);
            }
        }

        /// <summary>
        /// Does foreach on enumerable with executing passed action for all items.
        /// </summary>
        /// <typeparam name="TSource">Source type</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="action">The action.</param>
        public static void ForEach<TSource>([NotNull] this IEnumerable<TSource> source, [CanBeNull] Action<TSource> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            using var enumerator = source.GetEnumerator();
            // With a null action the sequence is still walked to its end, so any side effects in
            // the source still run.
            if (action != null)
            {
                while (enumerator.MoveNext())
                {
                    action(enumerator.Current);
                }
            }
            else
            {
                while (enumerator.MoveNext());
            }
        }

        /// <summary>
        /// Does foreach on enumerable with executing passed action for all items.
        /// Construct used thanks to yield, performs execution of action on itemes progressively when needed to load next item
        /// in main enumerator.
        /// </summary>
        /// <typeparam name="TSource">Source type</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="action">The action.</param>
        public static IEnumerable<TSource> ForEachChained<TSource>([NotNull] this IEnumerable<TSource> source, [NotNull] Action<TSource> action)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            // The argument checks are in an iterator, so nothing throws until the first MoveNext,
            // not at the call.
            foreach (var item in source)
            {
                // The action runs just before each item is handed out, so it fires only for items
                // the consumer actually pulls.
                action(item);
                yield return item;
            }
        }

        /// <summary>
        /// Tries to the get first value matching with predicate.
        /// </summary>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <param name="sources">The sources.</param>
        /// <param name="item">The get item.</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns>
        /// <c>True</c> if the item was find, otherwise <c>false</c>.
        /// </returns>
        public static bool TryGetFirst<TSource>([CanBeNull] this IEnumerable<TSource> sources, out TSource item, Func<TSource, bool> predicate = null)
        {
            if (sources == null)
            {
                item = default;
                return (false);
            }

            if (predicate == null)
            {
                // For lists the first element is read by index, with no enumerator; other
                // sequences get one MoveNext.
                if (sources is IList<TSource> list)
                {
                    if (list.Count > 0)
                    {
                        item = list[0];
                        return (true);
                    }

                    item = default;
                    return (false);
                }

                // Returning inside the loop stops after the first element, so endless sequences
                // are fine.
                foreach (var tSource in sources)
                {
                    item = tSource;
                    return (true);
                }

                item = default;
                return (false);
            }
            // The search stops at the first match; if nothing matches the whole sequence has been
            // walked.
            foreach (var tSource in sources)
            {
                if (predicate(tSource))
                {
                    item = tSource;
                    return (true);
                }
            }

            item = default;
            return (false);
        }

        /// <summary>
        /// Returns the first element of a sequence, or a default value if the sequence contains no elements.
        /// The null will not be return, it will just use possibility to repeat 
        /// </summary>
        /// <typeparam name="TSource">The type of the elements of source.</typeparam>
        /// <param name="sources">The to return the first element of</param>
        /// <param name="first">The first element of the specified sequence, or a default value if the sequence contains no elements.</param>
        /// <param name="enumerable">Access to the iterator, this is required because current first enumerator item is "eaten" when item is queried</param>
        /// <returns></returns>
        public static bool TryGetFirst<TSource>([CanBeNull] this IEnumerable<TSource> sources, out TSource first, [NotNull] out IEnumerable<TSource> enumerable)
        {
            if (sources == null)
            {
                enumerable = Enumerable.Empty<TSource>();
                first = default;
                return false;
            }

            // The wrapper's first GetEnumerator call, from TryGetFirst, keeps its source
            // enumerator open, so the returned enumerable starts again at that same first item
            // rather than the second.
            enumerable = new RepeatCurrentEnumerable<TSource>(sources);
            return enumerable.TryGetFirst(out first);
        }

        /// <summary>
        /// Yields all linked nodes forward
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public static IEnumerable<LinkedListNode<T>> GetLinkedNodesForward<T>([CanBeNull] this LinkedListNode<T> node)
        {
            var currentNode = node;
            while (currentNode != null)
            {
                yield return currentNode;
                currentNode = currentNode.Next;
            }
        }

        /// <summary>
        /// Yields all linked nodes backwards.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public static IEnumerable<LinkedListNode<T>> GetLinkedNodeBackwards<T>([CanBeNull] this LinkedListNode<T> node)
        {
            var currentNode = node;
            while (currentNode != null)
            {
                yield return currentNode;
                currentNode = currentNode.Previous;
            }
        }

        /// <summary>
        /// Gets item which is minimum in collection defined by comparer function.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sources">The sources.</param>
        /// <param name="min">The minimum item in collection.</param>
        /// <param name="comparer">The comparer</param>
        /// <param name="firstMatch">if set to <c>true</c> the this method will return fast - first match.</param>
        /// <returns>True when minimum was find, otherwise <c>False</c>.</returns>
        public static bool MinBy<T>([CanBeNull] this IEnumerable<T> sources, out T min, Func<T, T, int> comparer, bool firstMatch = true)
        {
            if (sources == null)
            {
                min = default;
                return false;
            }

            using (var iterator = sources.GetEnumerator())
            {
                if (!iterator.MoveNext())
                {
                    min = default;
                    return false;
                }

                // The first element is the starting candidate, so a one-item sequence returns it
                // without calling the comparer.
                min = iterator.Current;
                while (iterator.MoveNext())
                {
                    var current = comparer(min, iterator.Current);

                    // comparer(min, x) > 0 means x is smaller. On a tie, firstMatch true keeps the
                    // earlier item and false takes the later one: for [2, 1a, 1b], true gives 1a
                    // and false gives 1b.
                    if ((current > 0) || (current == 0 && !firstMatch))
                    {
                        min = iterator.Current;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gets item which is maximum in collection defined by comparer function.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sources">The sources.</param>
        /// <param name="max">The maximum item in collection.</param>
        /// <param name="comparer">The comparer</param>
        /// <param name="firstMatch">if set to <c>true</c> the this method will return fast - first match.</param>
        /// <returns>True when maximum was find, otherwise <c>False</c>.</returns>
        public static bool MaxBy<T>([CanBeNull] this IEnumerable<T> sources, out T max, Func<T, T, int> comparer, bool firstMatch = true)
        {
            if (sources == null)
            {
                max = default;
                return false;
            }

            using (var iterator = sources.GetEnumerator())
            {
                if (!iterator.MoveNext())
                {
                    max = default;
                    return false;
                }

                max = iterator.Current;
                while (iterator.MoveNext())
                {
                    var current = comparer(max, iterator.Current);

                    // comparer(max, x) < 0 means x is larger. Ties follow the same firstMatch rule
                    // as MinBy.
                    if ((current < 0) || (current == 0 && !firstMatch))
                    {
                        max = iterator.Current;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Tries to get the value from dictionary of <see cref="object" />, 
        /// conversion to type is implicit.
        /// </summary>
        /// <typeparam name="T">Target type</typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value holder.</param>
        /// <returns><c>true</c> if value find, otherwise <c>false</c>.</returns>
        public static bool TryGetValue<T, TKey>([CanBeNull] this IDictionary<TKey, object> dictionary, TKey key, out T value)
        {
            if (dictionary == null)
            {
                value = default;
                return false;
            }

            // A stored null fails the is T check, so null values read as not found even when T is
            // nullable.
            if (!dictionary.TryGetValue(key, out var item) || !(item is T))
            {
                value = default;
                return false;
            }

            value = (T)item;
            return true;
        }

        /// <summary>
        /// Bypasses a specified number of elements in a sequence and then returns the remaining elements.
        /// </summary>
        /// <param name="source">A sequence to return elements from.</param>
        /// <param name="count">The number of elements to skip before returning the remaining elements.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="count" /> is less than 0.</exception>
        /// <returns>An <see cref="IEnumerable" /> that contains the elements that occur after the specified index in the input sequence.</returns>
        [NotNull]
        public static IEnumerable Skip([NotNull] this IEnumerable source, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "Invalid count size");
            }

            // With count 0 every element passes through unchanged.
            if (count == 0)
            {
                foreach (var s in source)
                {
                    yield return s;
                }
            }
            else if (source is IList)
            {
                var list = (IList)source;
                // A list is read by index, so elements are not enumerated; a count past the end
                // yields nothing.
                for (var i = count; i < list.Count; i++)
                {
                    yield return list[i];
                }
            }
            else
            {
                var enumerator = source.GetEnumerator();
                try
                {
                    // A source shorter than count ends the sequence quietly, with no error.
                    for (var i = 0; i < count; i++)
                    {
                        if (!enumerator.MoveNext())
                        {
                            yield break;
                        }
                    }

                    while (enumerator.MoveNext())
                    {
                        yield return enumerator.Current;
                    }
                }
                finally
                {
                    // The finally also runs when the consumer stops enumerating early, so the
                    // source enumerator is still disposed.
                    if (enumerator is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a specified number of contiguous elements from the start of a sequence.
        /// </summary>
        /// <param name="source">The Squence to return elements from.</param>
        /// <param name="count">The number of elements to return.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="count" /> is less than 0.</exception>
        /// <returns>An <see cref="IEnumerable" /> that contains the specified number of elements from the start of the input sequence.</returns>
        [NotNull]
        public static IEnumerable Take([NotNull] this IEnumerable source, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count), "Invalid count size");
            }

            if (source is IList)
            {
                var list = (IList)source;

                // Both bounds cap the loop, so a count larger than the list returns the whole
                // list.
                for (var i = 0; i < count && i < list.Count; i++)
                {
                    yield return list[i];
                }
            }
            else
            {
                var enumerator = source.GetEnumerator();
                try
                {
                    // The loop stops after count items without pulling one more from the source.
                    for (var i = 0; i < count; i++)
                    {
                        if (!enumerator.MoveNext())
                        {
                            yield break;
                        }

                        yield return enumerator.Current;
                    }
                }
                finally
                {
                    if (enumerator is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Splits collection into multiple collections with no more than passed size (<paramref name="size"/>).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The source.</param>
        /// <param name="size">Maximum size of resulting collection.</param>
        /// <exception cref="ArgumentOutOfRangeException">size - The size has to be bigger  or equals 0</exception>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<IEnumerable<T>> Split<T>([CanBeNull] this IEnumerable<T> source, int size)
        {
            // Zero is rejected too, despite the message; the size must be at least 1.
            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(size), size, "The size has to be bigger or equals 0");
            }

            if (source == null)
            {
                return (Enumerable.Empty<IEnumerable<T>>());
            }

            // The index counts items within the current chunk, so a split happens once the chunk
            // already holds size items; for size 3, [a..g] gives [a,b,c],[d,e,f],[g].
            bool SplitRule(T current, T previous, int index) => index > size - 1;
            return source.Split(SplitRule);
        }

        /// <summary>
        /// Splits collection into multiple collections.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The source.</param>
        /// <param name="condition">Function which when evaluates to <c>true</c> the split is triggered.</param>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<IEnumerable<T>> Split<T>([CanBeNull] this IEnumerable<T> source, [NotNull] Func<T, int, bool> condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            if (source == null)
            {
                return (Enumerable.Empty<IEnumerable<T>>());
            }

            bool SplitRule(T current, T previous, int index) => condition(current, index);
            return source.Split(SplitRule);
        }

        /// <summary>
        /// Splits collection into multiple collections.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The source.</param>
        /// <param name="condition">Function which when evaluates to <c>true</c> the split is triggered.</param>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<IEnumerable<T>> Split<T>([CanBeNull] this IEnumerable<T> source, [CanBeNull] Func<T, bool> condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            if (source == null)
            {
                return (Enumerable.Empty<IEnumerable<T>>());
            }

            bool SplitRule(T current, T previous, int index) => condition(current);
            return source.Split(SplitRule);
        }

        /// <summary>
        /// Splits collection into multiple collections
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The source.</param>
        /// <param name="condition">Function which when evaluates to <c>true</c> the split is triggered.</param>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<IEnumerable<T>> Split<T>([CanBeNull] this IEnumerable<T> source, [CanBeNull] Func<T, T, bool> condition)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            if (source == null)
            {
                return (Enumerable.Empty<IEnumerable<T>>());
            }

            bool SplitRule(T current, T previous, int index) => condition(current, previous);
            return source.Split(SplitRule);
        }

        /// <summary>
        /// Splits the specified collection based on evaluation
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The source.</param>
        /// <param name="condition">Function which when evaluates to <c>true</c> the split is triggered.</param>
        /// <returns></returns>
        [NotNull]
        public static IEnumerable<IEnumerable<T>> Split<T>([CanBeNull] this IEnumerable<T> source, [CanBeNull] Func<T, T, int, bool> condition)
        {
            if (source == null)
            {
                return (Enumerable.Empty<IEnumerable<T>>());
            }

            // A null condition is not checked here and is handed on to SplitEnumerable unchanged.
            return (new SplitEnumerable<T>(source, condition));
        }
    }
}
