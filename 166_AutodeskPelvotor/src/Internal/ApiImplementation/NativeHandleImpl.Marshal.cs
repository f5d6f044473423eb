using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    public partial class NativeHandleImpl
    {
        /// <summary>
        /// The checks made before a wrapper is read: it must still hold its native object.
        /// </summary>
        public static void RuntimeChecks(Autodesk.Pelvotor.Api.NativeHandle obj)
        {
            obj.RuntimeChecks(true);
        }

        /// <summary>
        /// The form the geometry wrappers call: with runCheckDisposed the wrapper must still hold its
        /// native object.
        /// </summary>
        public static void RuntimeChecks(Autodesk.Pelvotor.Api.NativeHandle obj, bool runCheckDisposed, bool qconst = true)
        {
            if (runCheckDisposed)
            {
                obj.RuntimeChecks(qconst);
            }
        }

        /// <summary>
        /// The GUID a native GUID record holds; a null record gives the empty GUID.
        /// </summary>
        public static unsafe Guid MarshalGuid(global::LcUGuid* guid)
        {
            return null == guid ? Guid.Empty : *(Guid*)guid;
        }

        /// <summary>
        /// Reads the zero-terminated ASCII string at the given native address; zero gives null.
        /// </summary>
        public static string MarshalFromAscii(long address)
        {
            return Marshal.PtrToStringAnsi(new IntPtr(address));
        }

        public static unsafe string MarshalFromAscii(sbyte* str)
        {
            return MarshalFromAscii((long)str);
        }

        public static string MarshalFromAscii(IntPtr address)
        {
            return MarshalFromAscii((long)address);
        }

        /// <summary>
        /// Reads the zero-terminated UTF-8 string at the given native address; zero gives null.
        /// </summary>
        public static unsafe string MarshalFromUtf8(long address)
        {
            return MarshalFromUtf8((byte*)address);
        }

        public static unsafe string MarshalFromUtf8(sbyte* str)
        {
            return MarshalFromUtf8((byte*)str);
        }

        public static unsafe string MarshalFromUtf8(byte* str)
        {
            if (str == null)
            {
                return null;
            }
            int length = 0;
            while (str[length] != 0)
            {
                length++;
            }
            return System.Text.Encoding.UTF8.GetString(str, length);
        }

        /// <summary>Sets the weak reference record from an address; zero clears it.</summary>
        public static unsafe void SetWeakRef(Autodesk.Pelvotor.Api.NativeHandle obj, IntPtr val)
        {
            SetWeakRef(obj, val.ToPointer());
        }

        public static unsafe void SetWeakRef(Autodesk.Pelvotor.Api.NativeHandle obj, long val)
        {
            SetWeakRef(obj, (void*)val);
        }
    }
}
