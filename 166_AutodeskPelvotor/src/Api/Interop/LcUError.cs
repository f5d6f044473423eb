/*
 * Wraps a native error object and exposes the native error-reporting calls as static members.
 * Instances follow the same handle life cycle as the other wrappers: they are built from a
 * NativeHandleInit, their pointer is read through NativeHandleImpl with GC.KeepAlive after each
 * read, and InternalCleanup releases them by ownership kind before zeroing the handle. The static
 * members hold no managed state. Initialisation, the message-box switches and the two wide-string
 * calls each forward straight to native code, and strings are pinned only for the length of the
 * call.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public unsafe class LcUError : LcUSysError
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUError should be supressed for eEXTERNAL");
            }

            global::LcUError* natPtr = (global::LcUError*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null != natPtr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        global::LcUError* thisPtr = (global::LcUError*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUError_freeWithDtor(thisPtr);
                    }
                    else
                    {
                        global::LcUError* thisPtr = (global::LcUError*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUError_freeNoDtor(thisPtr);
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // Setting the stored weak handle to zero before destroying it means a
                        // repeated cleanup finds nothing to destroy.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (null != weakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, 0);
                            StaticsBlock.Api_Interop_LcUError_ssz_weakHandle_Api_Interop_LcUError_dtor_dtor(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            
            IntPtr nullHandle = (IntPtr) 0;
            NativeHandleImpl.SetHandle(this, nullHandle);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUError(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUError wrapper = new LcUError(ref reserved);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LcUError InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUError* natPtrIn = (global::LcUError*) handleIn.ToPointer();
            if (null == natPtrIn)
            {
                return null;
            }
            
            NativeHandleInit init;
            init.NativePtr = natPtrIn;
            init.Ownership = ownership;
            init.Source = parent;
            LcUError wrapper = new LcUError(ref init);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        internal global::LcUError* GetNativePtr()
        {
            global::LcUError* retval = (global::LcUError*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return retval;
        }

        /// <summary>
        /// Initialise, Terminate and IsInitialised take no instance and no handle, so they can be
        /// called before any LcUError wrapper exists.
        /// </summary>
        public static void Initialise()
        {
            StaticsBlock.Api_Interop_LcUError_initialise();
        }

        public static void Terminate()
        {
            StaticsBlock.Api_Interop_LcUError_terminate();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return StaticsBlock.Api_Interop_LcUError_isInitialised();
        }

        public static void DisableMessageBox()
        {
            StaticsBlock.Api_Interop_LcUError_disableMessageBox();
        }

        public static void RequireEnvironmentErrorMessageBoxes([MarshalAs(UnmanagedType.U1)] bool required)
        {
            // The flag is forwarded unchanged to native code; nothing is recorded on the managed
            // side.
            StaticsBlock.Api_Interop_LcUError_requireEnvironmentErrorMessageBoxes(required);
            GC.KeepAlive(required);
        }

        /// <summary>Writes a line to the host's error log.</summary>
        public static void LogWideString(string message)
        {
            // Pinning stops the garbage collector from moving the string while native code reads
            // it. The pointer is valid only inside the block, and a null message gives a null
            // pointer.
            fixed (char* text = message)
            {
                global::LcUError.LogWideString(text);
            }
        }

        /// <summary>Posts a message of the given severity to the host's error reporting.</summary>
        public static void PostWideString(LcUSysErrorSeverity severity, string message)
        {
            fixed (char* text = message)
            {
                // The severity enum is passed as its underlying integer value, so its numbering
                // has to line up with what the native call accepts.
                global::LcUError.PostWideString((int)severity, text);
            }
        }
    }
}
