/*
 * Stands for a native C++ struct in managed code, and its copy method passes both pointers
 * unchanged to Module1.acy.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [Microsoft.VisualC.DebugInfoInPDB]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    internal struct NativeCopyBuffer
    {
        [SpecialName]
        public static unsafe void CopyFrom(NativeCopyBuffer* p, NativeCopyBuffer* s)
        {
            Module1.acy(p, s);
        }
    }
}
