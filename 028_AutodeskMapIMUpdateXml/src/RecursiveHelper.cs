/*
 * Yields every object of type T reachable from a root object, as a lazy depth-first walk over
 * collections and public properties. EnumerateOverItem checks its arguments, builds that walk with
 * EnumerateItemsOfType and passes each match, in walk order, to the callback along with the
 * caller's parameters. The walk uses reflection. Properties marked DiffIgnore are skipped, and a
 * CellNode's Value is followed only when it holds a ResourceElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Tools.Extensions;

using JetBrains.Annotations;

using System.Reflection;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Update.Xml
{
    public static partial class RecursiveHelper
    {
        /// <summary>
        /// A callback delegate that is invoked for each found element.
        /// </summary>
        /// <param name="resourceElement">The delegate to be called.</param>
        /// <param name="parameters">Some parameters for the callback method. </param>
        public delegate void EnumerateDelegate<T>(T resourceElement, params object[] parameters);

        /// <summary>
        /// Runs the callback once per match, handing every call the same parameters array, which
        /// may be null.
        /// </summary>
        public static void EnumerateOverItem<T>([NotNull] object item,[NotNull]  EnumerateDelegate<T> callback, [CanBeNull]  params object[] parameters)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            // The null checks above throw at call time because this method is not an iterator; the
            // walk itself runs only while ForEach consumes it.
            var elements = EnumerateItemsOfType<T>(item);

            elements.ForEach(e => callback(e, parameters));
        }


        [NotNull]
        public static IEnumerable<T> EnumerateItemsOfType<T>([CanBeNull] object item)
        {
            if (item != null)
            {
                // A match is yielded and then still searched, so a T nested inside another T is
                // also reported, outer one first.
                if (item is T)
                {
                    yield return (T)item;
                }


                var type = item.GetType();
                // Strings are excluded because they are IEnumerable of char; value types are never
                // descended into.
                if (!type.IsValueType && !(item is string))
                {
                    if (item is IEnumerable)
                    {
                        // For a collection only its elements are walked, never the collection's
                        // own properties.
                        foreach (var enumerabeItem in (IEnumerable)item)
                        {
                            foreach (var oneItem in EnumerateItemsOfType<T>(enumerabeItem))
                            {
                                yield return oneItem;
                            }
                        }
                    }
                    else
                    {
                        foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                        {
                            // Indexers and properties marked DiffIgnore, such as a RelationNode's
                            // Parent, are skipped, which keeps the walk from climbing back up the tree.
                            if (prop.CanRead && prop.GetIndexParameters().Length == 0 && !prop.IsDefinedCached(typeof(DiffIgnoreAttribute), false))
                            {
                                var value = prop.GetValue(item, null);

                                // Any other CellNode Value is skipped without being searched.
                                if (item is CellNode && prop.Name == "Value")
                                {
                                    if (!(value is ResourceElement))
                                    {
                                        continue;
                                    }
                                }

                                // Null property values end that branch.
                                if (value != null)
                                {
                                    foreach (var propertyValue in EnumerateItemsOfType<T>(value))
                                    {
                                        yield return propertyValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
