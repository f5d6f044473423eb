/*
 * Declares a native struct whose copy operation passes its two pointers, in the same order, to
 * Module1.vl.
 */
#pragma warning disable 1591

namespace std
{
    [System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.MiscellaneousBits(64), Microsoft.VisualC.DebugInfoInPDB]
    internal struct BlockCopier
    {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(BlockCopier* s, BlockCopier* t)
        {
            Autodesk.MisaLor.Studio.Locale.Module1.vl(s, t);
        }
    }
}
