using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The members of DataProperty that read its native property (LcOaProperty): its value, and a
    /// text parsed as a value of the same kind.
    /// </summary>
    public partial class DataProperty
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static DataProperty InternalFactory(ref NativeHandleInit reserved)
        {
            DataProperty ptr = new DataProperty(ref reserved);
            NativeHandleImpl.GetOwnership(ptr);
            return ptr;
        }

        private unsafe VariantData GetValue()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcUData* value = NativeMethods.GetPropertyValue(GetNativePtr());
            GC.KeepAlive(this);
            return VariantData.InternalCreator((IntPtr)value, NativeHandleOwnership.eEXTERNAL, this);
        }

        /// <summary>
        /// The text read as a value of this property's kind, or a None value when it does not convert.
        /// </summary>
        public unsafe VariantData TryParseCompatibleValue(string formattedValue)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcUData* value = NativeMethods.ParsePropertyValue(GetNativePtr(), formattedValue);
            GC.KeepAlive(this);
            return VariantData.InternalCreator((IntPtr)value, NativeHandleOwnership.eWRAPPER, null);
        }
    }
}
