/*
 * Wraps a native render-setting object so managed code can read and change its quality preset,
 * lighting mode, render-level and render-time conditions, render condition and numeric precision.
 * Each accessor runs NativeHandleImpl.RuntimeChecks, reads the raw pointer from the shared handle
 * state, calls a NativeFunctions entry point and converts the result back. InternalCreator builds
 * wrappers from raw pointers. InternalCleanup deletes, detaches from or releases the native side
 * according to the ownership recorded when the wrapper was made.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Holds no managed state of its own; every value lives in the native object reached through
    /// the handle kept by NativeHandle.
    /// </summary>
    public class LcOpRenderSetting : NativeHandle
    {

        /// <summary>
        /// Handles the native side according to the recorded ownership; queue chooses between
        /// destroying the native object and only detaching from it. Whichever branch runs, the
        /// stored handle ends as zero.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // A queued cleanup of a wrapper marked eEXTERNAL is treated as an internal error, so
            // eEXTERNAL wrappers must never reach this path with queue set.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOpRenderSetting should be supressed for eEXTERNAL");
            }
            global::LcOpRenderSetting* handle = (global::LcOpRenderSetting *)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            // A wrapper whose handle is already zero skips all native work and only resets the
            // handle below, so a second cleanup makes no native call.
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Owned or reference-counted objects are deleted when queued; otherwise the native
                // object's ownership is set to eEXTERNAL, so this wrapper no longer counts as its
                // owner.
                if ((NativeHandleOwnership.eWRAPPER == ownership) || (NativeHandleOwnership.eREF_COUNTED == ownership))
                {
                    if (queue)
                    {
                        global::LcOpRenderSetting* unnamed = (global::LcOpRenderSetting*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        GC.KeepAlive(this);
                        NativeFunctions.LcOpRenderSetting_delete(unnamed);
                    }
                    else
                    {
                        global::LcOpRenderSetting* thisPtr = (global::LcOpRenderSetting*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        GC.KeepAlive(this);
                        if (thisPtr != null)
                            NativeFunctions.LcOpRenderSetting_SetOwnership(thisPtr, NativeHandleOwnership.eEXTERNAL);
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if(weakRef != null)
                        {   
                            // The stored weak reference is cleared before Release so the wrapper
                            // never keeps a pointer to a handle that has just been released.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            NativeFunctions.LcUWeakReferenceHandle_Release( weakRef );                            
                        }
		            }
		            else
		            {
                        // If we ever had an associated weakreference handle, we need to clear it.
			            NativeHandleImpl.CleanupAnyWeakRef(this);
		           }
                }
            }
            // Zeroing the handle makes later GetNativePtr calls return null instead of a pointer
            // to an object that may be deleted. Ownership values not matched above, such as
            // eEXTERNAL, reach here with no native call.
            NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            GC.KeepAlive(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpRenderSetting(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Builds a wrapper from an already filled NativeHandleInit; unlike InternalCreator it does
        /// no null check on the pointer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
			LcOpRenderSetting result=new LcOpRenderSetting(ref reserved);
			NativeHandleImpl.GetOwnership(result);
			return result;
        }

        /// <summary>
        /// Always false, regardless of ownership or parent.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }





        /// <summary>
        /// Wraps a raw native pointer and records the given ownership, with the parent as the
        /// wrapper's source. A null pointer yields null, not an empty wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpRenderSetting InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpRenderSetting result;
            global::LcOpRenderSetting* handle = (global::LcOpRenderSetting*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit init ;
            init.NativePtr = handle;
            init.Ownership = ownership;
            init.Source = parent;
			result=new LcOpRenderSetting(ref init);
			NativeHandleImpl.GetOwnership(result);
			return result;
        }

        /// <summary>
        /// Returns the raw pointer without RuntimeChecks, so callers get null once cleanup has
        /// zeroed the handle.
        /// </summary>
        internal unsafe global::LcOpRenderSetting * GetNativePtr()
        {
            global::LcOpRenderSetting * result = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The wrapper enum is cast straight to the native enum, so only the numeric value crosses.
        /// Both enums must keep the same numbering, and this cast does not reject a value outside
        /// the defined members.
        /// </summary>
        public unsafe void SetQualityPreset( LcOpRenderSettingRenderQuality  quality_preset)
        {
            // Setters in this class pass false as the second RuntimeChecks argument, and getters
            // pass true.
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // Keeps this wrapper reachable until here, so it is not collected while the raw
            // pointer read just above is still needed.
            GC.KeepAlive(this);
            NativeFunctions.LcOpRenderSetting_SetQualityPreset(me, (global::LcOpRenderSetting.RenderQuality) quality_preset);
            GC.KeepAlive(quality_preset);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Converts the native enum back by a plain cast, so a native value with no matching
        /// managed member comes back as an unnamed enum value rather than an error.
        /// </summary>
        public unsafe LcOpRenderSettingRenderQuality GetQualityPreset()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            global::LcOpRenderSetting.RenderQuality result = (global::LcOpRenderSetting.RenderQuality) NativeFunctions.LcOpRenderSetting_GetQualityPreset(me);
            GC.KeepAlive(this);
            return (LcOpRenderSettingRenderQuality)result;
        }

        public unsafe void SetLightingMode( LcOpRenderSettingLightingMode  lighting_mode)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpRenderSetting_SetLightingMode(me, (global::LcOpRenderSetting.LightingMode) lighting_mode);
            GC.KeepAlive(lighting_mode);
            GC.KeepAlive(this);
        }

        public unsafe LcOpRenderSettingLightingMode GetLightingMode()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            global::LcOpRenderSetting.LightingMode result = (global::LcOpRenderSetting.LightingMode) NativeFunctions.LcOpRenderSetting_GetLightingMode(me);
            GC.KeepAlive(this);
            return (LcOpRenderSettingLightingMode)result;
        }

        /// <summary>
        /// The int is forwarded as is; no range is checked on the managed side.
        /// </summary>
        public unsafe void SetRenderlevelCondition( int  renderlevel_condition)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpRenderSetting_SetRenderlevelCondition(me, renderlevel_condition);
            GC.KeepAlive(renderlevel_condition);
            GC.KeepAlive(this);
        }

        public unsafe int GetRenderlevelCondition()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            int result = (int) NativeFunctions.LcOpRenderSetting_GetRenderlevelCondition(me);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// As with the render-level condition, the int goes to native code without validation here.
        /// </summary>
        public unsafe void SetRenderTimeCondition( int  rendertime_condition)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpRenderSetting_SetRenderTimeCondition(me, rendertime_condition);
            GC.KeepAlive(rendertime_condition);
            GC.KeepAlive(this);
        }

        public unsafe int GetRenderTimeCondition()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            int result = (int) NativeFunctions.LcOpRenderSetting_GetRenderTimeCondition(me);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetRenderCondition( LcOpRenderSettingRenderCondition  render_condition)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpRenderSetting_SetRenderCondition(me, (global::LcOpRenderSetting.RenderCondition) render_condition);
            GC.KeepAlive(render_condition);
            GC.KeepAlive(this);
        }

        public unsafe LcOpRenderSettingRenderCondition GetRenderCondition()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            global::LcOpRenderSetting.RenderCondition result = (global::LcOpRenderSetting.RenderCondition) NativeFunctions.LcOpRenderSetting_GetRenderCondition(me);
            GC.KeepAlive(this);
            return (LcOpRenderSettingRenderCondition)result;
        }

        /// <summary>
        /// Same cast pattern as SetQualityPreset, here between the precision enums.
        /// </summary>
        public unsafe void SetPrecision( LcOpRenderSettingNumericPrecision  numeric_precision)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpRenderSetting_SetPrecision(me, (global::LcOpRenderSetting.NumericPrecision) numeric_precision);
            GC.KeepAlive(numeric_precision);
            GC.KeepAlive(this);
        }

        public unsafe LcOpRenderSettingNumericPrecision GetPrecision()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpRenderSetting * me = (global::LcOpRenderSetting *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            global::LcOpRenderSetting.NumericPrecision result = (global::LcOpRenderSetting.NumericPrecision) NativeFunctions.LcOpRenderSetting_GetPrecision(me);
            GC.KeepAlive(this);
            return (LcOpRenderSettingNumericPrecision)result;
        }

         
    }
}
