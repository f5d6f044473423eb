/*
 * Writes a readable text dump of an object graph using reflection. ExportToTextFile opens a UTF-8
 * file and passes an empty ancestor stack to ExportToStream. ExportToStream writes one line per
 * object from its value-type and string properties, then recurses into reference-type properties
 * and into the sorted elements of collection properties. Each object, and each collection, is
 * pushed before its children and popped after them, so the filter and output callbacks see the
 * chain of containers. An object property whose value is already on that stack is skipped, which
 * stops cycles through object properties. DefaultOutput builds each line when no output callback
 * is given.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Extensions
{
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Common object extensions
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Exports any object to txt files.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="output">The output.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="collectionComparer">The collection comparer.</param>
        public static void ExportToTextFile([NotNull] this object item, [NotNull] string fileName, [CanBeNull] Func<object, Stack<object>, IList<PropertyInfo>, string> output, [CanBeNull] Func<object, Stack<object>, bool> filter, [CanBeNull] Func<object, object, int> collectionComparer)
        {
            // Passing false for append means an existing file is overwritten rather than extended.
            using (var stream = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                // The root object starts with an empty ancestor stack.
                ExportToStream(item, new Stack<object>(), stream, output, filter, collectionComparer);
            }
        }

        /// <summary>
        /// Exports any object to stream
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="parentItems">The parent items.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="output">
        /// Function, which will resolve output string for object and its valueTypeProperties.
        ///  result = output(object, IEnumerable&lt;Item&gt;) 
        /// </param>
        /// <param name="filter">
        /// Function, which will decide, whether property wills be written to output.
        /// true = should be exported, false = should not be exported
        /// </param>
        /// <param name="collectionComparer">The collection comparer.</param>
        public static void ExportToStream([NotNull] this object item, Stack<object> parentItems, TextWriter stream, [CanBeNull] Func<object, Stack<object>, IList<PropertyInfo>, string> output, [CanBeNull] Func<object, Stack<object>, bool> filter,[CanBeNull] Func<object, object, int> collectionComparer)
        {
            if (filter == null)
            {
                // The default filter only rejects null, so every PropertyInfo passed at the
                // property checks below is accepted.
                filter = (i, p) => (i != null);
            }

            if (output == null)
            {
                output = DefaultOutput;
            }

            if (collectionComparer == null)
            {
                // This comparer orders collection elements. It tries IComparable first, then a
                // public method named CompareTo found by reflection. When x is null, y is compared
                // against null and the result is negated. For example, x = null and y = 5 gives
                // 5.CompareTo(null) = 1, negated to -1, so nulls sort first. Two nulls compare as
                // 0.
                collectionComparer = new Func<object, object, int>((x, y) =>
                    {
                        if (x != null)
                        {
                            var comparable = x as IComparable;
                            if (comparable != null) { return comparable.CompareTo(y); }
                            var method = x.GetType().GetMethod("CompareTo");
                            if (method != null) { return (int)method.Invoke(x, new[] { y }); }
                        }
                        else if (y != null)
                        {
                            var comparable = y as IComparable;
                            if (comparable != null) { return comparable.CompareTo(x) * -1; }
                            var method = y.GetType().GetMethod("CompareTo");
                            if (method != null) { return (int)method.Invoke(y, new[] { x }) * -1; }
                        }

                        return 0;
                    });
            }

            // The filter runs before the null check, so a custom filter also sees null items.
            if (!filter(item, parentItems))
            {
                return;
            }

            if (item == null)
            {
                return;
            }

            var valueTypeProperties = new List<PropertyInfo>();
            var objectProperties = new List<PropertyInfo>();
            var enumerableProperties = new List<PropertyInfo>();


            foreach (var property in item.GetType().GetProperties())
            {
                if (!property.CanRead)
                {
                    continue;
                }

                // Strings count as simple values here even though they are IEnumerable, because
                // this test runs before the IEnumerable test.
                if (typeof(ValueType).IsAssignableFrom(property.PropertyType) || typeof(string).IsAssignableFrom(property.PropertyType))
                {
                    valueTypeProperties.Add(property);
                }
                else if (typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
                {
                    enumerableProperties.Add(property);    
                }
                else
                {
                    objectProperties.Add(property);    
                }
            }

            // The value-type properties are sorted ordinally, so the columns of a line keep a
            // stable order and uppercase names come before lowercase ones ("Zeta" before "alpha").
            valueTypeProperties.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));

            // The output callback sees the ancestors without the item itself, because the item is
            // pushed only after its own line is written.
            var line = output(item, parentItems, valueTypeProperties);
            stream.WriteLine(line);

            // Nested objects and collections are visited in case-insensitive name order. Only the
            // value-type columns use ordinal order.
            objectProperties.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase));
            enumerableProperties.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase));

            // Pushing here makes the item the nearest parent for every nested export. The Pop at
            // the end of the method restores the stack for the caller.
            parentItems.Push(item);

            foreach (var property in objectProperties)
            {
                if (!filter(property, parentItems))
                {
                    continue;
                }

                // A property named Item is skipped, because that is the default name of an
                // indexer.
                if (string.Equals(property.Name, "Item"))
                {
                    continue;
                }

                object value = null;
                try
                {
                    value = property.GetValue(item, null);
                }
                catch (System.Exception e)
                {
                    // Reflection wraps getter exceptions in TargetInvocationException, so the
                    // chain is unwrapped to report the real message.
                    while (e is TargetInvocationException)
                    {
                        e = e.InnerException;
                    }

                    // A plain string is passed as the item, so DefaultOutput returns it unchanged
                    // as the error line.
                    stream.WriteLine(output(property.Name + "-> " + e.Message, parentItems, new PropertyInfo[0]));
                    continue;
                }

                // The == operator on object compares references, so only the same instance already
                // on the ancestor stack counts as a cycle.
                if (value != null && parentItems.FirstOrDefault(x => x == value) != null)
                {
                    continue;
                }

                ExportToStream(value, parentItems, stream, output, filter, collectionComparer);
            }

            foreach (var property in enumerableProperties)
            {
                if (!filter(property, parentItems))
                {
                    continue;
                }

                // Indexers cannot be read without an index, so they are skipped.
                if (property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                var collection = (IEnumerable) property.GetValue(item, null);

                if (collection == null)
                {
                    continue;
                }

                // The elements are copied into a list so they can be sorted without changing the
                // source collection.
                var sortedCollection = new List<object>();
                foreach (var subItem in collection)
                {
                    sortedCollection.Add(subItem);
                }

                sortedCollection.Sort((x, y) => collectionComparer(x, y));

                // This writes the collection's property name as a header line, since a string item
                // makes DefaultOutput return the string itself.
                stream.WriteLine(output(property.Name, parentItems, new PropertyInfo[0]));
                // The collection is pushed so that its elements see it as their immediate parent.
                // It is popped again after they have been exported.
                parentItems.Push(collection);

                foreach (var subItem in sortedCollection)
                {
                    ExportToStream(subItem, parentItems, stream, output, filter, collectionComparer);
                }

                parentItems.Pop();
            }

            parentItems.Pop();
        }

        /// <summary>
        /// Defaults the output.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="parentItems">The parent items.</param>
        /// <param name="valueTypeProperties">The value type properties.</param>
        /// <returns></returns>
        public static string DefaultOutput(this object item, Stack<object> parentItems, IList<PropertyInfo> valueTypeProperties)
        {
            if (item == null)
            {
                return null;
            }

            // Value types and strings are written directly with ToString, not through their
            // properties.
            if (typeof(ValueType).IsAssignableFrom(item.GetType()) ||
                typeof (string).IsAssignableFrom(item.GetType()))
            {
                return item.ToString();
            }

            var lineItems = new List<string>();
            foreach (var property in valueTypeProperties)
            {
                if (string.Equals(property.Name, "Item"))
                {
                    continue;
                }

                try
                {
                    var value = property.GetValue(item, null);

                    if (value == null)
                    {
                        // Adding null keeps the column position, because string.Join writes a null
                        // entry as empty text. For example, A=1, B=null and C="x" give "1||x".
                        lineItems.Add(null);
                    }
                    else
                    {
                        lineItems.Add(value.ToString());
                    }
                }
                catch (System.Exception e)
                {
                    while (e is TargetInvocationException)
                    {
                        e = e.InnerException;
                    }

                    // A getter that throws leaves a "Name-> message" column in the line instead of
                    // stopping the whole export.
                    lineItems.Add(property.Name + "-> " + e.Message);
                }
            }

            var line = string.Join("|", lineItems.ToArray());
            return line;
        }
    }
}
