/*
 * Wraps a native element that holds a tone-mapping object and adds static access to its
 * constructor, class descriptor and class name. GetSettings and EditSettings both return
 * LcOpToneMapping wrappers that are marked eEXTERNAL and keep this element as their source. They
 * differ only in the RuntimeChecks flag and the native entry point they call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpToneMappingElement : LcOpElement
    {


        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOpToneMappingElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
			LcOpToneMappingElement result=new LcOpToneMappingElement(ref reserved);
			NativeHandleImpl.GetOwnership(result);
			return result;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }




        /// <summary>
        /// Returns the raw element pointer without running RuntimeChecks.
        /// </summary>
        internal unsafe global::LcOpToneMappingElement * GetNativePtr()
        {
            global::LcOpToneMappingElement * result = (global::LcOpToneMappingElement *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// The new native element comes back wrapped as the base LcOpElement with eEXTERNAL
        /// ownership and no parent, so its static type is LcOpElement rather than this class.
        /// </summary>
        public static unsafe LcOpElement Create()
        {
            return LcOpElement.InternalCreator((IntPtr)NativeFunctions.LcOpToneMappingElement_Constructor_LcOpElement(),
                    NativeHandleOwnership.eEXTERNAL, null);
        }

        public static unsafe LcOpElementClass GetClass()
        {
            return LcOpElementClass.InternalCreator((IntPtr)NativeFunctions.LcOpToneMappingElement_GetClass_LcOpElementClass(),
                    NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// Treats the native class pointer as pointing to a 64-bit address of ASCII text and
        /// converts that text to a string.
        /// </summary>
        public static unsafe string GetClassName()
        {
            return NativeHandleImpl.MarshalFromAscii( (*(long*)NativeFunctions.LcOpToneMappingElement_GetClass_LcOpElementClass()) );
        }

        public unsafe LcOpToneMapping GetSettings()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMappingElement * me = (global::LcOpToneMappingElement *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return LcOpToneMapping.InternalCreator((IntPtr)NativeFunctions.LcOpToneMappingElement_GetSettings_LcOpToneMapping(me),
                NativeHandleOwnership.eEXTERNAL, this);
        }

        /// <summary>
        /// Passes the setter-style false flag to RuntimeChecks. Because the result is eEXTERNAL,
        /// cleanup of the returned wrapper never deletes the element's tone-mapping object.
        /// </summary>
        public unsafe LcOpToneMapping EditSettings()
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMappingElement * me = (global::LcOpToneMappingElement *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return LcOpToneMapping.InternalCreator((IntPtr)NativeFunctions.LcOpToneMappingElement_EditSettings_LcOpToneMapping(me),
                NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
