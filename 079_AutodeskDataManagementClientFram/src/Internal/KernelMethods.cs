/*
 * Declares P/Invoke signatures for three kernel32 functions: expanding short path names, querying
 * DOS device targets, and reading per-handle file information. SuppressUnmanagedCodeSecurity skips
 * the per-call security stack walk.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Calls into the Windows kernel used by the file-system helpers.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class KernelMethods
    {
        /// <summary>
        /// The classic Windows path length limit, usable as a buffer size for the calls below.
        /// </summary>
        public const int MAX_PATH = 260;

        /// <summary>
        /// Sequential layout keeps the fields in native order, so the marshaller fills the struct
        /// directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BY_HANDLE_FILE_INFORMATION
        {
            public uint FileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
            public uint VolumeSerialNumber;
            /// <summary>
            /// The size comes in two 32-bit halves: (High &lt;&lt; 32) | Low. For example, High 1
            /// and Low 0 give 4294967296 bytes.
            /// </summary>
            public uint FileSizeHigh;
            public uint FileSizeLow;
            public uint NumberOfLinks;
            /// <summary>
            /// Together with VolumeSerialNumber, the two index halves identify a file on its
            /// volume.
            /// </summary>
            public uint FileIndexHigh;
            public uint FileIndexLow;
        }

        /// <summary>
        /// CharSet.Unicode binds the wide-character function. SetLastError lets callers read the
        /// failure code with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetLongPathName(string lpszShortPath, StringBuilder lpszLongPath, int cchBuffer);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint QueryDosDevice(string lpDeviceName, StringBuilder lpTargetPath, int ucchMax);

        /// <summary>
        /// The native BOOL is a 4-byte integer, so it is marshalled as UnmanagedType.Bool.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetFileInformationByHandle(SafeFileHandle hFile, out BY_HANDLE_FILE_INFORMATION lpFileInformation);
    }
}
