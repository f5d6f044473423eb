using System;
using System.IO;
using System.Text;

namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// System calls shared by the program.
    /// </summary>
    public static class NativeMethodsUtils
    {
        public const int MAX_PATH = 260;

        /// <summary>
        /// Creates an empty file "prefix" + hex number + ".tmp" in the directory and puts its path in
        /// tempFileName; with a non-zero unique number the name is built but no file is created.
        /// Returns the number used, 0 on failure.
        /// </summary>
        public static uint GetTempFileName(string pathName, string prefixString, uint unique, StringBuilder tempFileName)
        {
            string prefix = (prefixString ?? string.Empty).Length > 3 ? prefixString.Substring(0, 3) : prefixString ?? string.Empty;
            tempFileName.Length = 0;
            if (unique != 0)
            {
                tempFileName.Append(Path.Combine(pathName, string.Format("{0}{1:X}.tmp", prefix, unique & 0xFFFF)));
                return unique;
            }

            Random random = new Random();
            for (int attempt = 0; attempt < 0xFFFF; attempt++)
            {
                uint number = (uint)random.Next(1, 0x10000);
                string path = Path.Combine(pathName, string.Format("{0}{1:X}.tmp", prefix, number));
                try
                {
                    using (new FileStream(path, FileMode.CreateNew, FileAccess.Write))
                    {
                    }
                }
                catch (IOException)
                {
                    if (!Directory.Exists(pathName))
                    {
                        return 0;
                    }
                    continue;
                }
                tempFileName.Append(path);
                return number;
            }
            return 0;
        }
    }
}
