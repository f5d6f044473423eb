using System.IO;

namespace Autodesk.iLogic.Common.Utility
{
    public static class FileStreamUtility
    {
        /// <summary>
        /// The whole file's bytes, read with others allowed to read and write it meanwhile.
        /// </summary>
        public static byte[] ReadFileBytes(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
