/*
 * Wraps a native tone-mapping object so managed code can read and set highlights, midtones,
 * shadows, white point, saturation and exposure as doubles, and switch exposure on or off. Every
 * accessor follows one sequence: RuntimeChecks, read the raw pointer from the shared handle state,
 * keep the wrapper alive, then call the NativeFunctions entry point. Wrappers come from
 * InternalCreator or InternalFactory. InternalCleanup deletes, detaches or releases the native
 * side depending on the ownership recorded in the handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// All tone values live natively; this class stores nothing besides the inherited handle.
    /// </summary>
    public class LcOpToneMapping : NativeHandle
    {

        /// <summary>
        /// When queue is true, the native object is deleted or its weak reference released; when it
        /// is false, the wrapper only detaches. The handle is zeroed at the end in every path that
        /// does not throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // Throws rather than run a queued cleanup for a wrapper whose native object is
            // eEXTERNAL, which this class must not delete.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOpToneMapping should be supressed for eEXTERNAL");
            }
            global::LcOpToneMapping* handle = (global::LcOpToneMapping *)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            // Null handle: there is nothing native to do, and only the final reset runs.
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // eWRAPPER and eREF_COUNTED are the only ownerships for which
                // LcOpToneMapping_delete can be called.
                if ((NativeHandleOwnership.eWRAPPER == ownership) || (NativeHandleOwnership.eREF_COUNTED == ownership))
                {
                    if (queue)
                    {
                        // The pointer is read again from the handle rather than reusing the one
                        // checked above, then passed to LcOpToneMapping_delete.
                        global::LcOpToneMapping* unnamed = (global::LcOpToneMapping*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        GC.KeepAlive(this);
                        NativeFunctions.LcOpToneMapping_delete(unnamed);
                    }
                    else
                    {
                        // Without queue, the pointer is re-read and, when non-null, its native
                        // ownership is switched to eEXTERNAL so the wrapper no longer counts as
                        // its owner.
                        global::LcOpToneMapping* thisPtr = (global::LcOpToneMapping*)((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        GC.KeepAlive(this);
                        if (thisPtr != null)
                            NativeFunctions.LcOpToneMapping_SetOwnership(thisPtr, NativeHandleOwnership.eEXTERNAL);
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    // Weak references are released only on a queued cleanup; otherwise
                    // CleanupAnyWeakRef handles any stored weak reference.
                    if (queue)
                    {
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if(weakRef != null)
                        {   
                            // Storing 0 first means a repeated cleanup finds no weak reference and
                            // does not release it twice.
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
            // After this, GetNativePtr returns null. Any ownership not handled above, eEXTERNAL
            // included, ends here without touching native memory.
            NativeHandleImpl.SetHandle(this, IntPtr.Zero);
            GC.KeepAlive(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpToneMapping(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// Takes a prepared NativeHandleInit directly and skips the null-pointer check of
        /// InternalCreator.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
			LcOpToneMapping result=new LcOpToneMapping(ref reserved);
			NativeHandleImpl.GetOwnership(result);
			return result;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }





        /// <summary>
        /// Null input returns null. Otherwise the pointer, the ownership and the parent, stored as
        /// Source, go into a NativeHandleInit and through the protected constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpToneMapping InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpToneMapping result;
            global::LcOpToneMapping* handle = (global::LcOpToneMapping*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit init ;
            init.NativePtr = handle;
            init.Ownership = ownership;
            init.Source = parent;
			result=new LcOpToneMapping(ref init);
			NativeHandleImpl.GetOwnership(result);
			return result;
        }

        /// <summary>
        /// No RuntimeChecks here, unlike the public accessors; the result is null after cleanup.
        /// </summary>
        internal unsafe global::LcOpToneMapping * GetNativePtr()
        {
            global::LcOpToneMapping * result = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The double is forwarded unchanged; no clamping or NaN check happens in this wrapper.
        /// </summary>
        public unsafe void SetHighlights( double  highlights)
        {
            // Setters pass false and getters pass true; ActivateExposure and SetExposure follow
            // the setter pattern.
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // GC.KeepAlive keeps the wrapper reachable past the point where only the raw pointer
            // refers to its native object.
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_SetHighlights(me, highlights);
            GC.KeepAlive(highlights);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Read side of SetHighlights; RuntimeChecks runs with true before the pointer is taken.
        /// </summary>
        public unsafe double GetHighlights()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            double result = (double) NativeFunctions.LcOpToneMapping_GetHighlights(me);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetMidtones( double  midtones)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_SetMidtones(me, midtones);
            GC.KeepAlive(midtones);
            GC.KeepAlive(this);
        }

        public unsafe double GetMidtones()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            double result = (double) NativeFunctions.LcOpToneMapping_GetMidtones(me);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Shadows, like highlights and midtones, accepts any double at this level.
        /// </summary>
        public unsafe void SetShadows( double  shadows)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_SetShadows(me, shadows);
            GC.KeepAlive(shadows);
            GC.KeepAlive(this);
        }

        public unsafe double GetShadows()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            double result = (double) NativeFunctions.LcOpToneMapping_GetShadows(me);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// White point uses the same unchecked forwarding as the other tone values.
        /// </summary>
        public unsafe void SetWhitePoint( double  whitepoint)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_SetWhitePoint(me, whitepoint);
            GC.KeepAlive(whitepoint);
            GC.KeepAlive(this);
        }

        public unsafe double GetWhitePoint()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            double result = (double) NativeFunctions.LcOpToneMapping_GetWhitePoint(me);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Saturation is forwarded without a range check.
        /// </summary>
        public unsafe void SetSaturation( double  saturation)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_SetSaturation(me, saturation);
            GC.KeepAlive(saturation);
            GC.KeepAlive(this);
        }

        public unsafe double GetSaturation()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            double result = (double) NativeFunctions.LcOpToneMapping_GetSaturation(me);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Nothing in this wrapper ties SetExposure or GetExposure to this flag; both calls go
        /// through whether or not exposure is active.
        /// </summary>
        public unsafe void ActivateExposure([MarshalAs(UnmanagedType.U1)] bool  on)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_ActivateExposure(me, on);
            GC.KeepAlive(on);
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsExposureActivate()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            bool result = (bool) NativeFunctions.LcOpToneMapping_IsExposureActivate(me);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe void SetExposure( double  exposure)
        {
            NativeHandleImpl.RuntimeChecks( this, false );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            NativeFunctions.LcOpToneMapping_SetExposure(me, exposure);
            GC.KeepAlive(exposure);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the stored exposure even when exposure is not activated, since no flag check
        /// happens here.
        /// </summary>
        public unsafe double GetExposure()
        {
            NativeHandleImpl.RuntimeChecks( this, true );
            global::LcOpToneMapping * me = (global::LcOpToneMapping *) ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            GC.KeepAlive(this);
            double result = (double) NativeFunctions.LcOpToneMapping_GetExposure(me);
            GC.KeepAlive(this);
            return result;
        }

    }
}
