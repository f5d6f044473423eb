/*
 * Managed handle for a native GUI settings element, derived from LcOpElement, with no members
 * beyond construction and pointer access. InternalFactory builds an instance and passes it to
 * NativeHandleImpl.GetOwnership. IsReadOnly reports false, and GetNativePtr returns the stored
 * handle typed as the native class.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.ComponentModel;

    public class LcTlGUISettingsElement : LcOpElement
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
        protected LcTlGUISettingsElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTlGUISettingsElement handle = new LcTlGUISettingsElement(ref reserved);
            NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        public override bool IsReadOnly =>
            false;

        internal unsafe global::LcTlGUISettingsElement* GetNativePtr()
        {
            void* pointer = (void*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcTlGUISettingsElement*) pointer;
        }
    }
}
