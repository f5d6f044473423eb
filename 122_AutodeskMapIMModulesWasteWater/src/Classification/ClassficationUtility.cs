/*
 * Holds a fixed table that turns a manhole area number into a letter, built once by a static
 * initializer. Keys run from 2 to 11, mapped in order to A through J.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.WasteWater.Classification
{
    class ClassficationUtility
    {
        private static readonly Dictionary<long, string> dictManholeAreaNumber2Letter = InitDictManholeAreaNumber2Letter();

        private static Dictionary<long, string> InitDictManholeAreaNumber2Letter()
        {
            Dictionary<long, string> result = new Dictionary<long, string>();
            result.Add(2, "A");
            result.Add(3, "B");
            result.Add(4, "C");
            result.Add(5, "D");
            result.Add(6, "E");
            result.Add(7, "F");
            result.Add(8, "G");
            result.Add(9, "H");
            result.Add(10, "I");
            result.Add(11, "J");
            return result;
        }

        /// <summary>
        /// Returns the shared dictionary itself, so a change made by one caller is seen by all
        /// later callers. Numbers outside 2 to 11 have no key.
        /// </summary>
        public static Dictionary<long, string> DictManholeAreaNumber2Letter
        {
            get
            {
                return dictManholeAreaNumber2Letter;
            }

        }
    }
}
