using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Locking an element of a state for editing, which no file holds: the lock is taken when the
	/// wrapper is made and given back when it is disposed.
	/// </summary>
	public partial class LcOpAutoLock
	{
		public LcOpAutoLock(LcOpElementClass elementClass, LcOpState state) : this(ref NewLock(elementClass, state))
		{
		}

		private static unsafe ref NativeHandleInit NewLock(LcOpElementClass elementClass, LcOpState state)
		{
			if (null == state)
			{
				throw new ArgumentNullException("state");
			}
			var init = new NativeHandleInit[1];
			init[0].NativePtr = NativeMethods.AutoLockNew((global::LcOpElementClass*)NativeHandleImpl.GetHandle(elementClass), state.GetNativePtr());
			init[0].Ownership = NativeHandleOwnership.eWRAPPER;
			GC.KeepAlive(elementClass);
			GC.KeepAlive(state);
			return ref init[0];
		}

		/// <summary>
		/// The lock this holds, to hand to an element's Edit.
		/// </summary>
		public unsafe LcOpLock opLcOpLock()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			LcOpLock result = LcOpLock.InternalCreator((IntPtr)NativeMethods.AutoLockGetLock(GetNativePtr()), NativeHandleOwnership.eEXTERNAL, this);
			GC.KeepAlive(this);
			return result;
		}
	}
}
