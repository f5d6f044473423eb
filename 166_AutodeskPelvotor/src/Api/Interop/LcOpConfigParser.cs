/*
 * Wraps a native LcOpConfigParser in a managed handle and decides how that native object is
 * released when the wrapper is disposed or finalized. InternalFactory and InternalCreator both
 * build the wrapper from a NativeHandleInit that carries the native pointer, ownership kind and
 * parent. InternalCleanup later reads the handle and ownership back, deletes, queues or leaves the
 * native object according to that ownership, and then zeroes the handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// No public user level API functions are available for this class.
	/// </summary>
	public class LcOpConfigParser : NativeHandle
	{
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// The queue flag marks the finalizer path. An eEXTERNAL wrapper reaching it means its
			// finalization was not suppressed, and that is treated as an internal error.
			if (queue)
			{
                if (NativeHandleOwnership.eEXTERNAL == (NativeHandleImpl.GetOwnership(this)))
				{
					throw new InvalidOperationException("Internal error: !Api::Interop::LcOpConfigParser should be supressed for eEXTERNAL");
				}
			}

			global::LcOpConfigParser* p = (global::LcOpConfigParser*)(((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer());
			GC.KeepAlive(this);
			if (null != p)
			{
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Owning and ref-counted wrappers delete the native object directly on Dispose but
                // only queue its release from the finalizer. Any other ownership, such as
                // eEXTERNAL on Dispose, leaves the native object alone.
                if (ownership == NativeHandleOwnership.eWRAPPER ||
                    ownership == NativeHandleOwnership.eREF_COUNTED)
				{
					// C++ object is ref-counted
					if (queue)
					{
						NativeMethods.QueueReleaseConfigParser(p);
					}
					else
					{
						NativeMethods.DeleteConfigParser(p, 1u);
					}
                }
                else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						// C# finalizer - so have to go into the deferred cleanup queue
						LcUWeakReferenceHandle* weakref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (null != weakref)
						{
							// Clearing the stored weak reference before queueing it stops a later
							// cleanup from handing the same handle over a second time.
							NativeHandleImpl.SetWeakRef(this, 0);
							NativeMethods.QueueWeakReferenceCleanup(weakref);
						}
					}
					else
					{
						// called from C# Dispose()
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// Runs for every ownership kind unless the eEXTERNAL check above threw, so afterwards
			// the wrapper holds a zero handle.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcOpConfigParser(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpConfigParser result = new LcOpConfigParser(ref reserved);
			NativeHandleImpl.GetOwnership(result); 
			return result;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static unsafe new LcOpConfigParser InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			LcOpConfigParser result;
			global::LcOpConfigParser* p = (global::LcOpConfigParser*)(handleIn.ToPointer());
			// A null native pointer yields a null wrapper rather than one holding a zero handle.
			if (null == p)
			{
				return null;
			}

            NativeHandleInit init;
			init.NativePtr = p;
			init.Ownership = ownership;
			init.Source = parent;
			result = new LcOpConfigParser(ref init);
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		internal unsafe global::LcOpConfigParser* GetNativePtr()
		{
            void* p = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
			GC.KeepAlive(this);
			return (global::LcOpConfigParser*)p;
		}
	}
}
