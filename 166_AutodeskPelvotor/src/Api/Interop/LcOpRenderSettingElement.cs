/*
 * Wraps a native element that carries a render-setting object and gives static access to its
 * constructor, class descriptor and class name. GetSettings and EditSettings hand out
 * LcOpRenderSetting wrappers that point into the element's native settings without owning them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpRenderSettingElement : LcOpElement
    {


        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpRenderSettingElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
			LcOpRenderSettingElement result=new LcOpRenderSettingElement(ref reserved);
			NativeHandleImpl.GetOwnership(result);
			return result;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }




        internal unsafe global::LcOpRenderSettingElement * GetNativePtr()
        {
            global::LcOpRenderSettingElement * result = (global::LcOpRenderSettingElement *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Returns the new element typed as the base LcOpElement, marked eEXTERNAL and with no
        /// parent.
        /// </summary>
        public static unsafe LcOpElement Create()
        {
            return LcOpElement.InternalCreator((IntPtr)NativeFunctions.LcOpRenderSettingElement_Constructor_LcOpElement(),
                    NativeHandleOwnership.eEXTERNAL, null);
        }

        public static unsafe LcOpElementClass GetClass()
        {
            return LcOpElementClass.InternalCreator((IntPtr)NativeFunctions.LcOpRenderSettingElement_GetClass_LcOpElementClass(),
                    NativeHandleOwnership.eEXTERNAL, null);
        }

        /// <summary>
        /// Reads the first 64-bit value stored at the native class pointer and passes it to
        /// MarshalFromAscii as the address of the name text.
        /// </summary>
        public static unsafe string GetClassName()
        {
            return NativeHandleImpl.MarshalFromAscii( (*(long*)NativeFunctions.LcOpRenderSettingElement_GetClass_LcOpElementClass()) );
        }

        /// <summary>
        /// Read access: RuntimeChecks gets true, as the getters in LcOpRenderSetting do. The
        /// settings wrapper is eEXTERNAL and names this element as its source, so its cleanup never
        /// deletes the native settings; a null native result gives null.
        /// </summary>
        public unsafe LcOpRenderSetting GetSettings()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSettingElement * me = (global::LcOpRenderSettingElement *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return LcOpRenderSetting.InternalCreator((IntPtr)NativeFunctions.LcOpRenderSettingElement_GetSettings_LcOpRenderSetting(me),
                NativeHandleOwnership.eEXTERNAL, this);
        }

        /// <summary>
        /// Same as GetSettings, but it passes false to RuntimeChecks, matching the setters, and
        /// calls the native EditSettings entry point.
        /// </summary>
        public unsafe LcOpRenderSetting EditSettings()
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSettingElement * me = (global::LcOpRenderSettingElement *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return LcOpRenderSetting.InternalCreator((IntPtr)NativeFunctions.LcOpRenderSettingElement_EditSettings_LcOpRenderSetting(me),
                NativeHandleOwnership.eEXTERNAL, this);
        }
    }
}
