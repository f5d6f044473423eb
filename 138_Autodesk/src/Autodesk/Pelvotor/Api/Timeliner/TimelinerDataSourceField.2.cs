/*
 * Wraps a native LcTlField as a NativeHandle that always reports read-only and exposes the field's
 * Id, DisplayName and IsUndefined state. InternalCreator turns a raw pointer into a wrapper or
 * returns null for a null pointer, and TimelinerDataSource and TimelinerDataSourceFieldCollection
 * both use it to hand out fields. Equals treats two live wrappers as equal when they share a
 * native pointer and otherwise returns the result of Module1.xg. ToString and GetHashCode test for
 * disposal before they read any field data.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public partial class TimelinerDataSourceField : Autodesk.Pelvotor.Api.NativeHandle
    {
        public override string ToString()
        {
            // For a field whose Id is "F1" and DisplayName is "Start", the last line returns
            // "F1:Start". Disposal and the undefined state are tested first, so those cases never
            // build that string.
            if (IsDisposed)
            {
                return "Disposed";
            }
            if (IsUndefined)
            {
                return "Undefined";
            }
            return (Id + ":" + DisplayName);
        }

        public override int GetHashCode()
        {
            // A disposed wrapper hashes to 0 without touching native state.
            if (IsDisposed || null != Undefined)
            {
                return 0;
            }
            return Id.GetHashCode();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        protected TimelinerDataSourceField(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Determine if the native object is read only.
        /// </summary>
        /// <value>Returns true if the object is read only, and false if not.</value>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return true;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe TimelinerDataSourceField InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null handle gives null instead of a wrapper, so any caller that passes a native
            // return value straight through can receive null.
            global::LcTlField* ptr1 = (global::LcTlField*)handleIn.ToPointer();
            if (ptr1 == null)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit((void*)ptr1, ownership, parent);
            return TimelinerDataSourceField.InternalFactory(ref init);
        }

        /// <summary>
        /// Determine if the native object is the same as another.
        /// </summary>
        /// <param name="obj">The object to compare with.</param>
        /// <returns>Returns true if they both point at the same native item.</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // The checks go cheapest first: type and null, then disposal of either side, then
            // reference identity, then pointer identity. Only when none of these decides is the
            // result taken from Module1.xg.
            TimelinerDataSourceField t1 = obj as TimelinerDataSourceField;
            if (obj == null || t1 == null)
            {
                return false;
            }
            if (IsDisposed)
            {
                return false;
            }
            if (t1.IsDisposed)
            {
                return false;
            }
            if (object.ReferenceEquals(this, t1))
            {
                return true;
            }
            global::LcTlField* ptr1 = ((global::LcTlField*)NativeHandleImpl.GetHandle(t1).ToPointer());
            if (GetNativePtr() == ptr1)
            {
                return true;
            }
            return global::Module1.xg(GetNativePtr(), ptr1);
        }

        internal unsafe global::LcTlField* GetNativePtr()
        {
            // Reinterprets the stored handle as the native field type with no checks; the getters
            // run RuntimeChecks before using it.
            return (global::LcTlField*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        private unsafe string GetId()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The native text is copied into a managed string. Id feeds both ToString and
            // GetHashCode.
            return new string(global::Module1.abb(this.GetNativePtr()));
        }

        public string Id
        {
            get
            {
                return GetId();
            }
        }


        private unsafe string GetName()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return new string(global::Module1.abc(this.GetNativePtr()));
        }

        public string DisplayName
        {
            get
            {
                return GetName();
            }
        }

        [return:MarshalAs(UnmanagedType.U1)]
        private unsafe bool GetIsUndefined()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            return global::Module1.abd(this.GetNativePtr());
        }

        public bool IsUndefined
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetIsUndefined();
            }
        }

        private static unsafe TimelinerDataSourceField GetUndefined()
        {
            // Each read creates a new wrapper over the pointer from Module1.aki, External-owned
            // and with no parent, or returns null if that pointer is null. Separate reads give
            // distinct objects, which Equals still matches when they share a pointer.
            return TimelinerDataSourceField.InternalCreator(((IntPtr)global::Module1.aki()), NativeHandleOwnership.External, null);
        }

        public static TimelinerDataSourceField Undefined
        {
            get
            {
                return GetUndefined();
            }
        }

    }
}
