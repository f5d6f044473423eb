/*
 * Wraps a sequence so that enumerating it yields the same items while recording the first and last
 * item seen. The recorded values are reliable only after a full pass, and each new enumeration
 * overwrites them.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.API
{
    public class FirstAndLastInEnumeration<T> : IEnumerable<T>
    {
        public FirstAndLastInEnumeration([CanBeNull] IEnumerable<T> source)
        {
            Source = source;
        }

        public IEnumerable<T> Source { get; private set; }

        [CanBeNull]
        public T First { get; private set; }

        [CanBeNull]
        public T Last { get; private set; }

        public bool Ready { get; private set; }

        public IEnumerator<T> GetEnumerator()
        {
            if (Source == null)
            {
                First = default(T);
                Last = default(T);
            }
            else
            {
                using (var enumerator = Source.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        // First is set before the first yield, so it can be read during
                        // enumeration. Last follows the latest item and matches the final one only
                        // once the loop ends.
                        First = enumerator.Current;
                        do
                        {
                            Last = enumerator.Current;
                            yield return enumerator.Current;
                        } while (enumerator.MoveNext());
                    }
                    else
                    {
                        First = default(T);
                        Last = default(T);
                        yield break;
                    }
                }
                // Ready turns true only after a complete pass over a non-empty source. A null or
                // empty source, or a caller that stops early, leaves it as it was, and nothing
                // here resets it to false.
                Ready = true;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
