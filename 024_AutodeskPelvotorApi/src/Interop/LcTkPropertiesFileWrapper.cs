/*
 * Wraps a native properties-file object and lets callers walk its contents as property groups. The
 * static members forward straight to native entry points with no managed state or checks. The
 * instance members validate the wrapper with RuntimeChecks, fetch the native pointer and read
 * through it. PropertyGroupNum gives a count, and GetPropertyGroup(index) returns a child
 * LcTkPropertyGroup wrapper whose parent is this file.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcTkPropertiesFile : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkPropertiesFile(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTkPropertiesFile file = new LcTkPropertiesFile(ref reserved);
            NativeHandleImpl.GetOwnership(file);
            return file;
        }

        public override bool IsReadOnly => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkPropertiesFile InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTkPropertiesFile* native = (global::LcTkPropertiesFile*)handleIn.ToPointer();
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (LcTkPropertiesFile)InternalFactory(ref init);
        }

        internal unsafe global::LcTkPropertiesFile* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkPropertiesFile*)handle;
        }

        /// <summary>
        /// Static forwards such as this one take no instance and do no managed validation; any
        /// state they consult lives on the native side.
        /// </summary>
        public static bool IsValid()
        {
            return global::NativeMethods.PropertiesFileIsValid();
        }

        public static void TerminateState()
        {
            global::NativeMethods.PropertiesFileTerminateState();
        }

        public static void Initialise()
        {
            global::NativeMethods.PropertiesFileInitialise();
        }

        public static void Terminate()
        {
            global::NativeMethods.PropertiesFileTerminate();
        }

        public static bool IsInitialised()
        {
            return global::NativeMethods.PropertiesFileIsInitialised();
        }

        /// <summary>
        /// Resolved on every read through GetFileName; nothing is cached in the wrapper.
        /// </summary>
        public string FileName => GetFileName();

        private int GetPropertyGroupNum()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                int count = global::NativeMethods.PropertiesFileGetPropertyGroupNum(GetNativePtr());
                // Keeps the wrapper alive until the native call has finished reading through the
                // pointer obtained from GetNativePtr.
                GC.KeepAlive(this);
                return count;
            }
        }

        public int PropertyGroupNum => GetPropertyGroupNum();

        public LcTkPropertyGroup GetPropertyGroup(int index)
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, false);
                // The index goes to native code without a managed range check. A null native
                // result yields a null return rather than an exception. Each call builds a new
                // wrapper, so two calls with the same index give distinct objects.
                return LcTkPropertyGroup.InternalCreator(new IntPtr(global::NativeMethods.PropertiesFileGetPropertyGroup(GetNativePtr(), index)), NativeHandleOwnership.eEXTERNAL, this);
            }
        }
    }
}
