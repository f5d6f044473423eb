/*
 * Wraps the native LcOpCutView as a SavedItem subclass that exposes a Delay value. InternalFactory
 * builds the wrapper and hands it to GetOwnership, and GetNativePtr reinterprets the stored
 * handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpointAnimationCut : SavedItem
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        protected SavedViewpointAnimationCut(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new SavedViewpointAnimationCut(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        /// <summary>
        /// Read-only state is derived from ownership, as in SavedViewpointAnimation, rather than
        /// being a constant false.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return InternalIsReadOnlyByOwnership();
            }
        }

        internal unsafe LcOpCutView* GetNativePtr()
        {
            LcOpCutView* result = default(LcOpCutView*);
            result = ((LcOpCutView*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Pass-through to GetDelay and SetDelay. The property adds no checks or range limits of
        /// its own.
        /// </summary>
        public double Delay
        {
            get
            {
                return GetDelay();
            }
            set
            {
                SetDelay(value);
            }
        }

    }

}
