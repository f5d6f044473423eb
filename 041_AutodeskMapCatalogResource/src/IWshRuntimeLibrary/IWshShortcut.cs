/*
 * Declares the part of the Windows Script Host shortcut COM interface used here: read its full
 * name, get or set its target path, and save it, bound by dispatch IDs and vtable position.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeIdentifier]
    [DefaultMember("FullName")]
    [ComImport]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [DispId(0)][return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Reserves nine vtable slots so TargetPath sits at its native position; removing it shifts
        /// every later member.
        /// </summary>
        [SpecialName]
        void _VtblGap1_9();
        [DispId(1005)]
        string TargetPath { [DispId(1005)][return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005)]
        [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        set; }
        [SpecialName]
        void _VtblGap2_5();
        [DispId(2001)]
        void Save();
    }
}
