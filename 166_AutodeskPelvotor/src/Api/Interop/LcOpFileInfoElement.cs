using static global::NativeMethods;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// ElementClass for the <see cref="DocumentInfo" /> type.
    /// </summary>
#pragma warning disable 1591
    public partial class LcOpFileInfoElement : LcOpSavedItemsElement
    {
#pragma warning restore 1591
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Matching returned item here, because the compiler wasn't letting base constructors build")]
        protected LcOpFileInfoElement(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Matching returned item here, because the compiler wasn't letting base constructors build")]
#pragma warning disable 1591
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var result = new LcOpFileInfoElement(ref reserved);
            NativeHandleImpl.GetOwnership(result);
            return result;
        }
#pragma warning restore 1591

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                // The element always reports itself as writable. Only the Edit path below requests
                // a writable check.
                return false;
            }
        }

        internal unsafe global::LcOpFileInfoElement* GetNativePtr()
        {
            void* returnValue = (void*)GetHandle();
            GC.KeepAlive(this);
            return (global::LcOpFileInfoElement*)returnValue;
        }

        /// <summary>
        /// Creates a new empty LcOpElement of this class.
        /// </summary>
        /// <returns>A newly created element.</returns>
        /// <exclude/>
        public static new unsafe LcOpElement Create()
        {
            // The new native element is wrapped as eEXTERNAL with no parent, so this wrapper never
            // frees it. Whoever stores the element takes responsibility for it.
            return LcOpElement.InternalCreator(
                (IntPtr)LcOpFileInfoElement_create(),
                NativeHandleOwnership.eEXTERNAL,
                null);
        }

        /// <summary>
        /// Returns the LcOpElementClass for all LcOpFileInfoElements.
        /// </summary>
        /// <returns>The ElementClass..</returns>
        public static new unsafe LcOpElementClass GetClass()
        {
            return LcOpElementClass.InternalCreator(
                (IntPtr)LcOpFileInfoElement_getClass(),
                NativeHandleOwnership.eEXTERNAL,
                null);
        }

        /// <summary>
        /// Gets a value for editing the DocumentInfo stored in the
        /// LcOpFileInfoElement.
        /// </summary>
        /// <returns>An editing structure.</returns>
        public unsafe DocumentInfo Edit()
        {
            // Passes false, unlike Get, because Edit hands back an info that can be changed. Get
            // only reads.
            RuntimeChecks(false);
            global::LcOpFileInfoElement* pNative = (global::LcOpFileInfoElement*)GetHandle();
            GC.KeepAlive(this);
            // The returned DocumentInfo borrows native memory from this element and names the
            // element as its parent. It should not be used after the element has gone.
            return DocumentInfo.InternalCreator(
                (IntPtr)LcOpFileInfoElement_edit(pNative),
                NativeHandleOwnership.eEXTERNAL,
                this);
        }

        /// <summary>
        /// Gets a value to for more efficient, but read-only use.
        /// </summary>
        /// <returns>The DocumentInfo.</returns>
        public unsafe DocumentInfo Get()
        {
            RuntimeChecks(true);
            global::LcOpFileInfoElement* pNative = (global::LcOpFileInfoElement*)GetHandle();
            GC.KeepAlive(this);
            return DocumentInfo.InternalCreator(
                (IntPtr)LcOpFileInfoElement_get(pNative),
                NativeHandleOwnership.eEXTERNAL,
                this);
        }

        /// <exclude/>
        public static new unsafe string GetElementClassName()
        {
            // Reads the first pointer-sized field of the native class object and treats it as an
            // ASCII name string.
            return NativeHandleImpl.MarshalFromAscii(
                *(long*)LcOpFileInfoElement_getClass());
        }

        // Restrictions on what types we can add
        public static bool CanAddType(int type)
        {
            var ret = LcOpFileInfoElement_Can_Add_Type(type);
            // A KeepAlive on an int has no effect, since the value is copied into the call.
            GC.KeepAlive(type);
            return ret;
        }


        /// <summary>
        /// Gets a DocumentInfo pre-populated as a proxy object.
        /// </summary>
        /// <remarks>
        /// This should be set properly before being added to the
        /// LcOpFileInfoElement.
        /// </remarks>
        /// <returns>A DocumentInfo pre-populated as a proxy object.</returns>
        public static unsafe DocumentInfo GetProxyInfo()
        {
            // The proxy is a native object with no parent, wrapped as eEXTERNAL. Set its fields
            // properly before adding it to an element.
            return DocumentInfo.InternalCreator(
                (IntPtr)LcOpFileInfoElement_getProxyInfo(),
                NativeHandleOwnership.eEXTERNAL,
                null);
        }
    }
}
