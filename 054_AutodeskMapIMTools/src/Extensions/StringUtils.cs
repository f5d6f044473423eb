using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// This class is intended to contain all conversions of string.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Join a sequence of strings with a separator.
        /// </summary>
        /// <param name="source">IEnumerable source that holds the strings to join</param>
        /// <param name="separator">String separator</param>
        /// <returns>Returns the join string.</returns>
        public static string Join([NotNull] this IEnumerable<string> source, [NotNull] string separator)
        {
            // int.MaxValue as the count means the join is never cut short.
            return Join(source, separator, 0, int.MaxValue);
        }

        /// <summary>
        /// Join a sequence of strings (beginning at the parameter @startIndex and with a count of item) with a separator.
        /// E.g. Join(new[] {"123","456","789"}, "+", 0, 2) => "123+456"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the strings to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="startIndex">start index</param>
        /// <param name="count">count of strings to get</param>
        /// <returns>Returns the join string.</returns>
        public static string Join([NotNull] this IEnumerable<string> source, [NotNull] string separator, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (separator == null)
            {
                throw new ArgumentNullException("separator");
            }
            try
            {
                StringBuilder builder = new StringBuilder();
                int outputItemCounter = 0;
                int index = 0;
                foreach (string item in source)
                {
                    // The index is advanced for every item, including skipped ones, so startIndex
                    // counts source positions. For example, with startIndex 1 over {"a","b","c"}
                    // the result is "b,c".
                    if (index++ >= startIndex)
                    {
                        outputItemCounter++;
                        builder.Append(item).Append(separator);
                    }
                    // This is tested after each item, including skipped ones. A count of 0 or less
                    // therefore stops after the first item and produces an empty result.
                    if (count <= outputItemCounter)
                        break;

                }
                string txt = builder.ToString();
                if (txt.Length > 0)
                {
                    // Removes the trailing separator. For example, "123+456+" becomes "123+456"
                    // with "+" as the separator.
                    return txt.Substring(0, txt.Length - separator.Length);
                }
                return string.Empty;
            }
            catch
            {
                // Any exception during enumeration, including one thrown by the source, is turned
                // into an empty result.
                return string.Empty;
            }
        }

        /// <summary>
        /// Join the ToString-values of a sequence of objects with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+") => "123+456+789"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString([NotNull] this IEnumerable source, [CanBeNull] string separator)
        {
            // A null item converts to null and is skipped, so it adds no empty entry between
            // separators.
            return JoinToString(source, separator, 0, int.MaxValue, x => x?.ToString());
        }

        /// <summary>
        /// Join the ToString-values of a sequence of objects with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+") => "123+456+789"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="maxStringSize">max output string size, if the output string becomes larger than the splitting starts a next one. this value must be larger than 0 </param>
        /// <returns>Returns the join strings. A null separator is treated as an empty string.</returns>
        public static IEnumerable<string> JoinToString([NotNull] this IEnumerable source, [CanBeNull] string separator, int maxStringSize)
        {
            return JoinToString<object>(source, separator, maxStringSize, x => x?.ToString());
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", x => (x + 1).ToString()) => "124+457+790"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="maxStringSize">max output string size, if the output string becomes larger than the splitting starts a next one. this value must be larger than 0</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join strings. A null separator is treated as an empty string.</returns>
        public static IEnumerable<string> JoinToString([NotNull] this IEnumerable source, [CanBeNull] string separator, int maxStringSize, [NotNull] Func<object, string> function)
        {
            return JoinToString<object>(source, separator, 0, int.MaxValue, maxStringSize, function);
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", x => (x + 1).ToString()) => "124+457+790"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString([NotNull] this IEnumerable source, [CanBeNull] string separator, [NotNull] Func<object, string> function)
        {
            return JoinToString(source, separator, 0, int.MaxValue, function);
        }

        /// <summary>
        /// Join the ToString-values of a sequence of objects with a separator beginning at the parameter @startIndex and with a count of item.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", 0, 1) => "123"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="startIndex">start index</param>
        /// <param name="count">count of items to get</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString([NotNull] this IEnumerable source, [CanBeNull] string separator, int startIndex, int count)
        {
            return JoinToString(source, separator, startIndex, count, x => x?.ToString());
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator beginning at the parameter @startIndex and with a count of item.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", 0, 1, x => (x + 1).ToString()) => "124"
        /// </summary>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="startIndex">start index</param>
        /// <param name="count">count of items to get</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString([NotNull] this IEnumerable source, [CanBeNull] string separator, int startIndex, int count, [NotNull] Func<object, string> function)
        {
            return JoinToString<object>(source, separator, startIndex, count, function);
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", x => (x + 1).ToString()) => "124+457+790"
        /// </summary>
        /// <typeparam name="T">Type of the object inside the source</typeparam>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString<T>([NotNull] this IEnumerable source, [CanBeNull] string separator, [NotNull] Func<T, string> function) where T : class
        {
            return JoinToString(source, separator, 0, int.MaxValue, function);
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", x => (x + 1).ToString()) => "124+457+790"
        /// </summary>
        /// <typeparam name="T">Type of the object inside the source</typeparam>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="maxStringSize">max output string size, if the output string becomes larger than the splitting starts a next one. this value must be larger than 0</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join strings. A null separator is treated as an empty string.</returns>
        public static IEnumerable<string> JoinToString<T>([NotNull] this IEnumerable source, [CanBeNull] string separator, int maxStringSize, [NotNull] Func<T, string> function) where T : class
        {
            return JoinToString(source, separator, 0, int.MaxValue, maxStringSize, function);
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", x => (x + 1).ToString()) => "124+457+790"
        /// </summary>
        /// <typeparam name="T">Type of the object inside the source</typeparam>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString<T>([NotNull] this IEnumerable<T> source, [CanBeNull] string separator, [NotNull] Func<T, string> function) where T : class
        {
            return JoinToString((IEnumerable)source, separator, 0, int.MaxValue, function);
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator beginning at the parameter @startIndex and with a count of item.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", 0, 1, x => (x + 1).ToString()) => "124"
        /// </summary>
        /// <typeparam name="T">Type of the object inside the source</typeparam>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="startIndex">start index</param>
        /// <param name="count">Count of object to get</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join string. A null separator is treated as an empty string.</returns>
        public static string JoinToString<T>([NotNull] this IEnumerable source, [CanBeNull] string separator, int startIndex, int count, [NotNull] Func<T, string> function) where T : class
        {
            // Without a maxStringSize at most one string is produced. An empty or all-null source
            // yields nothing, so the result falls back to the empty string.
            if (JoinToString(source, separator, startIndex, count, null, function).TryGetFirst(out var joinString))
            {
                return joinString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Join the the return value of the nondefault conversation of each item of soruce with a separator beginning at the parameter @startIndex and with a count of item.
        /// E.g. JoinToString(new Object[]{123,456,789}, "+", 0, 1, x => (x + 1).ToString()) => "124"
        /// </summary>
        /// <typeparam name="T">Type of the object inside the source</typeparam>
        /// <param name="source">IEnumerable source that holds the object to join</param>
        /// <param name="separator">String separator</param>
        /// <param name="startIndex">start index</param>
        /// <param name="count">Count of object to get</param>
        /// <param name="maxStringSize">max output string size, if the output string becomes larger than the splitting starts a next one</param>
        /// <param name="function">convert method of each object of the source</param>
        /// <returns>Returns the join strings. A null separator is treated as an empty string.</returns>
        public static IEnumerable<string> JoinToString<T>([NotNull] this IEnumerable source, [CanBeNull] string separator, int startIndex, int count, int? maxStringSize, [NotNull] Func<T, string> function) where T : class
        {
            // Because this is an iterator, these checks run only when the result is first
            // enumerated, not when the method is called.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (function == null) throw new ArgumentNullException(nameof(function));
            if (maxStringSize != null && maxStringSize <= 0)
            {
                throw new ArgumentException($"{nameof(maxStringSize)} has an invalid value", nameof(maxStringSize));
            }

            var stringBuilder = new StringBuilder(maxStringSize ?? 16);

            if (separator == null)
            {
                separator = string.Empty;
            }

            // Skip and Take here must be extensions on the non-generic IEnumerable that are
            // defined elsewhere in the product.
            source = source.Skip(startIndex).Take(count);
            foreach (var item in source)
            {
                // Null source items are skipped before the conversion, so the function never
                // receives a null item. An item that is not a T is passed as null after the "as"
                // cast.
                if (item == null)
                {
                    continue;
                }

                T typedItem = item as T;
                string conversion;
                try
                {
                    conversion = function(typedItem);
                }
                catch (System.Exception)
                {
                    throw;
                }

                // A null conversion is dropped along with its separator, so it adds no empty
                // segment.
                if (conversion == null)
                {
                    continue;
                }

                if (maxStringSize != null)
                {
                    // The check does not count the separator that will follow. A chunk can briefly
                    // hold maxStringSize plus the separator length, and the yielded chunk with the
                    // trailing separator removed stays within maxStringSize.
                    if (stringBuilder.Length + conversion.Length > maxStringSize)
                    {
                        // One item that is longer than the limit cannot be split. It is rejected
                        // wherever it occurs in the sequence.
                        if (stringBuilder.Length == 0 || conversion.Length > maxStringSize)
                        {
                            throw new ArgumentException($"Specified maxStringSize ({maxStringSize.Value}) is smaller than the string of the first valid item ({conversion.Length}) in the enumerable", nameof(maxStringSize));
                        }

                        // The chunk is emitted without its trailing separator. For example, with a
                        // limit of 7 and "+", the items "123","456","789" give "123+456" and
                        // "789".
                        yield return stringBuilder.ToString(0, stringBuilder.Length - separator.Length);
                        stringBuilder = new StringBuilder(maxStringSize.Value);
                    }
                }

                stringBuilder.Append(conversion).Append(separator);
            }

            // An empty source, or one whose items are all skipped, yields no strings at all rather
            // than one empty string.
            if (stringBuilder.Length > 0)
            {
                yield return stringBuilder.ToString(0, stringBuilder.Length - separator.Length);
            }
        }
    }
}
