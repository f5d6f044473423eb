/*
 * Managed handle for a native current-task notify object, with no callable members of its own. An
 * instance built through InternalFactory can be handed to LcTlCurrentTask.SetNotify, which reads
 * its raw pointer through NativeHandleImpl.GetHandle.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.ComponentModel;

    public class LcTlCurrentTaskNotify : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTlCurrentTaskNotify(ref NativeHandleInit init) : base(ref init)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTlCurrentTaskNotify handle = new LcTlCurrentTaskNotify(ref reserved);
            NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        public override bool IsReadOnly =>
            false;

        /// <summary>
        /// Typed pointer accessor in the same form as the other wrappers. The KeepAlive covers only
        /// the handle lookup.
        /// </summary>
        internal unsafe global::LcTlCurrentTaskNotify* GetNativePtr()
        {
            void* pointer = (void*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcTlCurrentTaskNotify*) pointer;
        }
    }
}
