/*
 * Hands out one shared comparer whose Compare forwards to Comparer<T>.Default; the private
 * constructor leaves Instance as the only way to get one.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic.Comparers
{
    /// <summary>
    /// Orders <see cref="IComparable{T}"/> values by their own CompareTo; null sorts first.
    /// </summary>
    public sealed class ComparableComparer<T> : IComparer<T>
    {
        private static ComparableComparer<T> instance;

        public static ComparableComparer<T> Instance
        {
            get
            {
                // Racing threads may each build a comparer, but CompareExchange stores only the
                // first, so all callers share one object.
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new ComparableComparer<T>(), null);
                return instance;
            }
        }

        private ComparableComparer()
        {
        }

        public int Compare(T x, T y) => Comparer<T>.Default.Compare(x, y);
    }
}
