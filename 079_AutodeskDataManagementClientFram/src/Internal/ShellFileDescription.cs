/*
 * Finds the shell's type description for a file extension and caches it in a static dictionary.
 * GetFileDescription queries SHGetFileInfo with a wildcard name and reuses the stored answer on
 * later calls. One lock covers both the dictionary and the native call, so concurrent callers run
 * one at a time.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Class that provides methods for getting file association information
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [Browsable( false)]
    public static class ShellFileDescription
    {
        #region Shell32.dll Interop

        /// <summary>
        /// SHGFI_USEFILEATTRIBUTES makes the shell judge the name by the given attributes alone, so
        /// no real file has to exist.
        /// </summary>
        private const int SHGFI_TYPENAME = 0x400;
        private const int SHGFI_USEFILEATTRIBUTES = 0x00000010;
        private const int FILE_ATTRIBUTE_NORMAL = 128;

        /// <summary>
        /// Sequential layout with ByValTStr fields marshals the strings as fixed inline buffers of
        /// 260 and 80 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        extern static IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("User32.dll")]
        extern static int DestroyIcon(IntPtr hIcon);

        #endregion

        static private object m_lock = new object();
        static private Dictionary<string, string> m_fileTypeDescription = new Dictionary<string, string>();

        /// <summary>
        /// Gets the File Type description. For example, "Doc" would be the return value for a .doc file
        /// </summary>
        /// <param name="extension">The "."</param>
        public static string GetFileDescription(string extension)
        {
            lock (m_lock)
            {
                SHFILEINFO shellFileInfo = new SHFILEINFO();
                int cbFileInfo = Marshal.SizeOf(shellFileInfo);

                // Example: ".dwg" becomes "*.dwg", which serves as both the cache key and the
                // queried path. Keys compare case-sensitively, so ".DWG" gets its own entry.
                string key = "*" + extension;
                string description;
                if (!m_fileTypeDescription.TryGetValue(key, out description))
                {
                    SHGetFileInfo(key, FILE_ATTRIBUTE_NORMAL, 
                                        ref shellFileInfo, (uint)cbFileInfo, SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);

                    // Releases any icon handle the call placed in the structure.
                    DestroyIcon(shellFileInfo.hIcon);

                    // The type name is stored even when empty, so each key reaches the shell at
                    // most once.
                    m_fileTypeDescription[key] = shellFileInfo.szTypeName;
                    description = shellFileInfo.szTypeName;
                }
                return description;
            }
        }
    }

}
