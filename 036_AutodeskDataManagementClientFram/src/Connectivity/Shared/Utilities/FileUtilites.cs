using System;
using System.Collections.Generic;

namespace Connectivity.Shared.Utilities
{
    internal static class FileUtilites
    {
        /// <summary>
        /// Returns a unique name based on the existing file names.
        /// </summary>
        /// <param name="fileName">Source file name with which to start.</param>
        /// <param name="existingFileNames">Collection of existing file names against which to validate.</param>
        /// <param name="nameCreator">A function that returns an alternate file name given a file name and index.</param>
        /// <returns>Unique name.</returns>
        public static string GetUniqueName(string fileName, List<string> existingFileNames, Func<string, int, string> nameCreator)
        {
            string newFileName = fileName;
            string extension = string.Empty;
            string name;
            // Only the last dot separates the extension, so "a.b.txt" splits into "a.b" and
            // ".txt". A name without a dot gets no extension.
            int iDot = fileName.LastIndexOf(".");

            if (iDot != -1)
            {
                extension = fileName.Substring(iDot);
                name = fileName.Substring(0, iDot);
            }
            else
            {
                name = fileName;
            }

            if (existingFileNames != null)
            {
                int index = 0;

                // The lookup uses List.Contains with ordinal string equality, so names differing
                // only in case count as distinct. Indexes start at 1 and rise until nameCreator
                // yields a name not in the list. For example, "doc.txt" with "doc.txt" taken and
                // (n,i)=>n+"("+i+")" gives "doc(1).txt".
                while (existingFileNames.Contains(newFileName))
                {
                    index++;
                    newFileName = nameCreator(name, index) + extension;
                }
            }

            return newFileName;
        }
    }
}
