/*
 * Reads a locale setting into a new zero-filled byte buffer by calling GetLocaleInfoA twice, first
 * to learn the size and then to fill it. It also declares a native struct whose copy operation
 * passes both pointers to Module1.ud.
 */
#pragma warning disable 1591

namespace std
{
    [System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.MiscellaneousBits(64), Microsoft.VisualC.DebugInfoInPDB]
    internal struct BufferCopier
    {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(BufferCopier* s, BufferCopier* t)
        {
            Autodesk.MisaLor.Studio.Locale.Module1.ud(s, t);
        }
    }
}

namespace Autodesk.MisaLor.Studio.Locale
{
    public class Util
    {
        private unsafe sbyte* GetLocaleString(int lcid, int lcType)
        {
            int total;
            sbyte* buf = null;

            // A null buffer with length zero asks only for the size needed; a result of zero or
            // less skips allocation, so null is returned.
            total = Autodesk.MisaLor.Studio.Locale.Module1.GetLocaleInfoA((uint)lcid, (uint)lcType, null, 0);
            if (total > 0)
            {
                // The returned buffer comes from malloc and belongs to the caller to free.
                buf = (sbyte*)Autodesk.MisaLor.Studio.Locale.Module1.malloc((uint)total);
                Autodesk.MisaLor.Studio.Locale.Module1.memset((void*)buf, 0, (uint)total);
                Autodesk.MisaLor.Studio.Locale.Module1.GetLocaleInfoA((uint)lcid, (uint)lcType, buf, total);
            }
            return buf;
        }
    }
}
