// Stands in for the native layer that the C++/CLI module std (part 125) calls: the C runtime's
// malloc/memset, the Win32 locale query GetLocaleInfoA, and the std copy helpers of its empty
// copier structs, and those of the coordinate-system module's (part 002) empty copy structs.
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.MisaLor.Studio.Locale
{
    public static unsafe class Module1
    {
        private const uint LOCALE_SLIST = 0x0C;
        private const uint LOCALE_SDECIMAL = 0x0E;
        private const uint LOCALE_STHOUSAND = 0x0F;
        private const uint LOCALE_SENGLANGUAGE = 0x1001;
        private const uint LOCALE_SENGCOUNTRY = 0x1002;
        private const uint LOCALE_SNAME = 0x5C;

        public static void* malloc(uint size)
        {
            return (void*)Marshal.AllocHGlobal((int)size);
        }

        public static void* memset(void* dest, int value, uint count)
        {
            byte* p = (byte*)dest;
            for (uint i = 0; i < count; i++)
                p[i] = (byte)value;
            return dest;
        }

        /// <summary>
        /// The size needed (with the closing null) when size is 0, else the bytes written; 0 when
        /// the culture or the item is unknown or the buffer is too small.
        /// </summary>
        public static int GetLocaleInfoA(uint lcid, uint lcType, sbyte* buffer, int size)
        {
            string value;
            try
            {
                CultureInfo culture = new CultureInfo((int)lcid);
                switch (lcType)
                {
                    case LOCALE_SLIST: value = culture.TextInfo.ListSeparator; break;
                    case LOCALE_SDECIMAL: value = culture.NumberFormat.NumberDecimalSeparator; break;
                    case LOCALE_STHOUSAND: value = culture.NumberFormat.NumberGroupSeparator; break;
                    case LOCALE_SENGLANGUAGE: value = culture.IsNeutralCulture ? culture.EnglishName : culture.Parent.EnglishName; break;
                    case LOCALE_SENGCOUNTRY: value = culture.IsNeutralCulture ? string.Empty : new RegionInfo(culture.Name).EnglishName; break;
                    case LOCALE_SNAME: value = culture.Name; break;
                    default: return 0;
                }
            }
            catch (System.ArgumentException)
            {
                return 0;
            }
            byte[] bytes = Encoding.Default.GetBytes(value);
            int needed = bytes.Length + 1;
            if (size == 0)
                return needed;
            if (buffer == null || size < needed)
                return 0;
            for (int i = 0; i < bytes.Length; i++)
                buffer[i] = (sbyte)bytes[i];
            buffer[bytes.Length] = 0;
            return needed;
        }

        /// <summary>
        /// Copies one std::BufferCopier into another; the struct holds no fields, so nothing moves.
        /// </summary>
        public static void ud<T>(T* s, T* t) where T : unmanaged
        {
        }

        /// <summary>
        /// Copies one std::BlockCopier into another; the struct holds no fields, so nothing moves.
        /// </summary>
        public static void vl<T>(T* s, T* t) where T : unmanaged
        {
        }

        /// <summary>
        /// Copies one std::NativeCopyBuffer (part 002) into another; the struct holds no fields, so nothing moves.
        /// </summary>
        public static void acy<T>(T* p, T* s) where T : unmanaged
        {
        }

        /// <summary>
        /// Copies one std::NativeCopyState (part 002) into another; the struct holds no fields, so nothing moves.
        /// </summary>
        public static void abt<T>(T* p, T* s) where T : unmanaged
        {
        }
    }
}
