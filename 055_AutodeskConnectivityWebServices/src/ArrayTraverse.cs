namespace Autodesk.Connectivity.WebServices
{
    using System;

    /// <summary>
    /// ArrayTraverse walks all dimensions of the array in column index order
    /// </summary>
    class ArrayTraverse
    {
        readonly int[] maxLengths;

        /// <summary>
        /// Provides the set of index values into the target array currently traversed
        /// </summary>
        public int[] Position { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ArrayTraverse class.
        /// </summary>
        /// <param name="array"></param>
        public ArrayTraverse(Array array)
        {
            maxLengths = new int[array.Rank];

            for (int i = 0; i < array.Rank; ++i)
            {
                // Holds the last valid index per dimension, so a zero-length dimension gives -1
                // and is never advanced.
                maxLengths[i] = array.GetLength(i) - 1;
            }

            Position = new int[array.Rank];
        }

        /// <summary>
        /// Steps to the next element in the array (per column index order)
        /// </summary>
        /// <returns></returns>
        public bool Step()
        {
            for (int i = 0; i < Position.Length; ++i)
            {
                // Dimension 0 varies fastest. The first dimension not yet at its end is advanced
                // and all lower ones reset. For a 2x3 array, Position goes [0,0], [1,0], [0,1],
                // [1,1] and on, and Step returns false after [1,2].
                if (Position[i] < maxLengths[i])
                {
                    Position[i]++;
                    for (int j = 0; j < i; j++)
                    {
                        Position[j] = 0;
                    }
                    return true;
                }
            }

            return false;
        }
    }
}
