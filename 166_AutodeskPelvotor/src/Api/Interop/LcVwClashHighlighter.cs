/*
 * Wraps a native clash-highlighter pointer in a managed NativeHandle so managed code can hold it
 * and release it. InternalCreator and InternalFactory build wrappers from a native pointer, an
 * ownership kind and a parent handle. InternalCleanup releases the native side according to that
 * ownership kind and then zeroes the stored handle. GetNativePtr hands the raw pointer back to
 * other interop code and yields null once cleanup has run.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

#pragma warning disable 1591
#pragma warning disable 1573


//-----------------------------------------------------------------------------
namespace Autodesk.Pelvotor.Api.Interop
{
//-----------------------------------------------------------------------------
// Managed class LcVwClashHighlighter

/// <summary><para>
/// An object that highlights clashes
/// </para></summary>
public class LcVwClashHighlighter : NativeHandle
{

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected override unsafe void InternalCleanup([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
	{
		// A queued cleanup on an externally owned handle is treated as an internal error and
		// throws before any native call or handle reset.
		if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
		    throw new global::System.InvalidOperationException(@"Internal error: !Api::Interop::LcVwClashHighlighter should be supressed for eEXTERNAL");

		{
		    void* this__h = (void*)NativeHandleImpl.GetHandle(this);
		    // Keeps the wrapper reachable until its handle has been read, so a collection cannot
		    // run mid-read.
		    GC.KeepAlive(this);
		    if (this__h != null)
		    {
		        NativeHandleOwnership this__own = NativeHandleImpl.GetOwnership(this);
		        // Wrapper and ref-counted handles go to the two release branches below; of the
		        // other kinds, only a weak reference triggers any native work.
		        if (!((NativeHandleOwnership.eWRAPPER == this__own) || (NativeHandleOwnership.eREF_COUNTED == this__own)))
		        {
		            if (NativeHandleOwnership.eWEAK_REFERENCE == this__own)
		            {
		                if (queue)
		                {
		                    LcUWeakReferenceHandle* this__wr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
		                    if (this__wr != null)
		                    {
		                        // Clears the stored weak reference before passing it on, so a
		                        // later cleanup finds null and skips this step.
		                        NativeHandleImpl.SetWeakRef(this, 0L);
		                        NativeFunctions.ssz(this__wr);
		                    }
		                }
		                else
		                {
		                    NativeHandleImpl.CleanupAnyWeakRef(this);
		                }
		            }
		        }
		        else if (queue)
		        {
		            // The handle is read again here; it is the same value checked as non-null
		            // above.
		            void* thisPtr = (void*)NativeHandleImpl.GetHandle(this);
		            GC.KeepAlive(this);
		            NativeFunctions.wbh((global::LcVwClashHighlighter*)thisPtr);
		        }
		        else
		        {
		            global::LcVwClashHighlighter* thisPtr = (global::LcVwClashHighlighter*)(void*)NativeHandleImpl.GetHandle(this);
		            GC.KeepAlive(this);
		            if (thisPtr != null)
		            {
		                NativeFunctions.wbi(thisPtr, 1u);
		            }
		        }
		    }
		}
		// Reached on every path that does not throw, so a repeated cleanup sees a null handle and
		// makes no native calls.
		NativeHandleImpl.SetHandle(this, (IntPtr)0);
		GC.KeepAlive(this);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage(@"Microsoft.Design", @"CA1045:DoNotPassTypesByReference")]
	protected LcVwClashHighlighter(ref NativeHandleInit init): base(ref init)
	{
		
	}

	/*******************************************************************/
	// impl methods

	[EditorBrowsable(EditorBrowsableState.Never)]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage(@"Microsoft.Design", @"CA1045:DoNotPassTypesByReference")]
	public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	{
	    	var nativeHandle = new LcVwClashHighlighter(ref reserved);
	    	NativeHandleImpl.GetOwnership(nativeHandle);
	    	return nativeHandle;
	}

	public override bool IsReadOnly
	{
		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		get
		{
			// Always writable, whatever the ownership kind.
			return false;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public static unsafe LcVwClashHighlighter InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
	{
		global::LcVwClashHighlighter* handlePtr = (global::LcVwClashHighlighter*)handleIn.ToPointer();
		// A null native pointer yields null instead of a wrapper around nothing.
		if (handlePtr == null) return null;
		NativeHandleInit init;
		init.NativePtr = (void*)handlePtr;
		init.Ownership = ownership;
		init.Source = parent;
		var nativeHandle = new LcVwClashHighlighter(ref init);
		NativeHandleImpl.GetOwnership(nativeHandle);
		return nativeHandle;
	}

	/*******************************************************************/
	internal unsafe global::LcVwClashHighlighter* GetNativePtr()
	{
	    void* this__h = (void*)NativeHandleImpl.GetHandle(this);
	    GC.KeepAlive(this);
	    // Returns null after InternalCleanup, since cleanup resets the handle to zero.
	    return (global::LcVwClashHighlighter*)this__h;
	}
}
#pragma warning restore 1591

//-----------------------------------------------------------------------------
} // Autodesk.Pelvotor.Api.Interop
//-----------------------------------------------------------------------------
