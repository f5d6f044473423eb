/*
 * Combines one to five values into a single int hash by feeding them, in argument order, into a
 * fresh HashCodeGenerator, which starts at 17 and multiplies by 23 before adding each value's
 * hash. Each overload builds its own generator and keeps no state between calls.
 */
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class HashCodeUtil
    {
        public static int GenerateHashCode<T1>(T1 a1)
        {
            // A new generator per call keeps each result independent of earlier calls.
            HashCodeGenerator hash = new HashCodeGenerator();

            hash.AddToHash(a1);

            return hash.HashCode;
        }

        /// <summary>
        /// Argument order changes the result: (1, 2) gives (17*23+1)*23+2 = 9018, while (2, 1)
        /// gives (17*23+2)*23+1 = 9040. A null argument adds 0.
        /// </summary>
        public static int GenerateHashCode<T1, T2>(T1 a1, T2 a2)
        {
            HashCodeGenerator hash = new HashCodeGenerator();

            hash.AddToHash(a1);
            hash.AddToHash(a2);

            return hash.HashCode;
        }

        public static int GenerateHashCode<T1, T2, T3>(T1 a1, T2 a2, T3 a3)
        {
            HashCodeGenerator hash = new HashCodeGenerator();

            hash.AddToHash(a1);
            hash.AddToHash(a2);
            hash.AddToHash(a3);

            return hash.HashCode;
        }

        public static int GenerateHashCode<T1, T2, T3, T4>(T1 a1, T2 a2, T3 a3, T4 a4)
        {
            HashCodeGenerator hash = new HashCodeGenerator();

            hash.AddToHash(a1);
            hash.AddToHash(a2);
            hash.AddToHash(a3);
            hash.AddToHash(a4);

            return hash.HashCode;
        }

        public static int GenerateHashCode<T1, T2, T3, T4, T5>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5)
        {
            HashCodeGenerator hash = new HashCodeGenerator();

            hash.AddToHash(a1);
            hash.AddToHash(a2);
            hash.AddToHash(a3);
            hash.AddToHash(a4);
            hash.AddToHash(a5);

            return hash.HashCode;
        }
    }
}
