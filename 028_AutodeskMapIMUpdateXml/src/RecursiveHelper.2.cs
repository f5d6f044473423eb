using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.Map.IM.Tools.Extensions;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// It is a helper class for recursion methods. <para/>
    /// It avoids to write some deep recursion stuff too often. 
    /// </summary>
    /// <remarks>
    /// Current recursion methods <para/>
    /// - Resolving in the class extentions to mark all resources (members of the type <see cref="ResourceElement"/>) to
    /// mark this as resolved for changes. 
    /// </remarks>
    public static class RecursiveHelper
    {
        /// <summary>
        /// A callback delegate that is invoked for each found element.
        /// </summary>
        /// <param name="resourceElement">The delegate to be called.</param>
        /// <param name="parameters">Some parameters for the callback method. </param>
        public delegate void EnumerateDelegate<T>(T resourceElement, params object[] parameters);

        /// <summary>
        /// The calls the delegate on any found element of type T in the given item.
        /// </summary>
        /// <param name="item">The item where the callback get invoked.</param>
        /// <param name="callback">The callback that get invoked.</param>
        /// <param name="parameters">Some custom parameters for the callback delegate.</param>
        public static void EnumerateOverItem<T>([NotNull] object item, [NotNull] EnumerateDelegate<T> callback, [CanBeNull] params object[] parameters)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // The whole object graph is walked before any callback runs, so a callback that
            // changes the graph does not disturb the enumeration.
            var resList = new List<T>(EnumerateItemsOfType<T>(item));

            // Every callback gets the same parameters array, so changes one callback makes to it
            // are visible to the later ones.
            resList.ForEach(resourceElement => callback(resourceElement, parameters));
        }

        /// <summary>
        /// Enumerates through the given item and all it children to find all items of the given type.
        /// </summary>
        /// <param name="item">The item to enumerate through.</param>
        /// <typeparam name="T">The type of the items to search.</typeparam>
        /// <returns>An enumerable collection of all items of given type which are in the item.</returns>
        // ReSharper disable once CSharpWarnings::CS1591
        [NotNull]
        public static IEnumerable<T> EnumerateItemsOfType<T>([CanBeNull]object item)
        {
            if (item == null)
            {
                yield break;
            }

            // A matching item is still searched below, so elements of type T nested inside another
            // T are also yielded.
            if (item is T)
            {
                yield return (T)item;
            }

            var type = item.GetType();

            // Value types and strings are leaves; without this stop a string would be enumerated
            // as its characters.
            if (type.IsValueType || item is string)
            {
                yield break;
            }

            // Collections are walked by their elements only, so public properties of a collection
            // class itself are never visited.
            if (item is IEnumerable)
            {
                foreach (var subitem in (IEnumerable)item)
                {
                    foreach (var t in EnumerateItemsOfType<T>(subitem))
                    {
                        yield return t;
                    }
                }
            }
            else
            {
                // The walk has no visited set, so an object graph with a cycle through readable
                // properties recurses without end.
                var propertyInfos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                foreach (var propertyInfo in propertyInfos)
                {
                    // Properties marked DiffIgnore are skipped, which also keeps derived values
                    // such as Pair.RepresentationText out of the walk.
                    if (!propertyInfo.CanRead || propertyInfo.IsDefinedCached(typeof(DiffIgnoreAttribute), false))
                    {
                        continue;
                    }

                    // Reading every public property runs its getter, and an indexer property would
                    // throw here because it is called without an index.
                    var actualValue = propertyInfo.GetValue(item, null);

                    var cellNode = item as CellNode;
                    // The Value of a CellNode is followed only when it is a ResourceElement, so
                    // other cell contents are never searched.
                    if (cellNode != null && propertyInfo.Name == "Value" && !(actualValue is ResourceElement))
                    {
                        continue;
                    }

                    if (actualValue != null)
                    {
                        foreach (var t in EnumerateItemsOfType<T>(actualValue))
                        {
                            yield return t;
                        }
                    }
                }
            }
        }
    }
}
