/*
 * Stands for a native C++ struct in managed code, and its copy method passes both pointers
 * unchanged to Module1.abt.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [NativeCppClass, MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct NativeCopyState
    {
        [SpecialName]
        public static unsafe void CopyFrom(NativeCopyState* p, NativeCopyState* s)
        {
            Module1.abt(p, s);
        }
    }
}
