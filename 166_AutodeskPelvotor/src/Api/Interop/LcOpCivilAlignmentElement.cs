/*
 * Wraps a native civil alignment element. Instances come only from InternalFactory, while the
 * static members call NativeFunctions entries directly, with no instance involved. The alignment
 * members work on an indexed set: HasAlignments and GetAlignmentsCount describe the set,
 * GetAlignment and SetActiveAlignment take an index into it, and GetActiveAlignment returns one.
 * Every native object handed back by Create, GetClass and GetAlignment is wrapped with eEXTERNAL
 * ownership and no parent.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#pragma warning disable 1591 // ignore missing documentation warnings

	public class LcOpCivilAlignmentElement : LcOpElement
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpCivilAlignmentElement(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
			{}


		/// <summary>
		/// Called by the handle machinery with an init block that already holds the native pointer,
		/// ownership and source. It returns the new wrapper typed as the NativeHandle base.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpCivilAlignmentElement t = new LcOpCivilAlignmentElement(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership o = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(t); // NB: set the wrapper type
			return t;
		}

		/// Self-describing IsReadOnly
		public override bool IsReadOnly
		{
			 // NB: no setter generated because we are READ_WRITE
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get { return false; }
		}

		internal unsafe global::LcOpCivilAlignmentElement* GetNativePtr()
		{
			void* __npValue = (void*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			// KeepAlive holds the wrapper reachable until the raw handle has been read, so
			// finalization cannot zero it between the lookup and the cast.
			global::System.GC.KeepAlive(this);
			return (global::LcOpCivilAlignmentElement*)__npValue;
		}

		public static unsafe LcOpElement Create()
		{
			// Each call wraps whatever tmi returns as an externally owned LcOpElement, with no
			// source parent.
			return LcOpElement.InternalCreator(((IntPtr)NativeFunctions.tmi()), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
		}

		public static unsafe LcOpElementClass GetClass()
		{
			return LcOpElementClass.InternalCreator(((IntPtr)NativeFunctions.tmh()), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
		}

		public static unsafe string GetClassName()
		{
			// Reads the first 64-bit value stored at the object returned by tmh and treats it as
			// the address of an ASCII string, which MarshalFromAscii converts to a managed string.
			return Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*)NativeFunctions.tmh());
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		internal static bool GetOptionEnabled()
		{
			return NativeFunctions.tme();
		}

		internal static void SetOptionEnabled([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool enabled)
		{
			NativeFunctions.tmd(enabled);
			global::System.GC.KeepAlive(enabled);
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		internal static bool HasAlignments()
		{
			return NativeFunctions.tmc();
		}

		internal static int GetAlignmentsCount()
		{
			return NativeFunctions.tmb();
		}

		internal static unsafe LcOpICivilAlignment GetAlignment(int idx)
		{
			// idx reaches tma unchanged, because managed code runs no bounds test against
			// GetAlignmentsCount.
			global::LcOpICivilAlignment* result = NativeFunctions.tma(idx);
			global::System.GC.KeepAlive(idx);
			return LcOpICivilAlignment.InternalCreator(((IntPtr)result), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
		}

		internal static int GetActiveAlignment()
		{
			return NativeFunctions.tlz();
		}

		internal static void SetActiveAlignment(int idx)
		{
			// The index is passed through without a check, and GetActiveAlignment reads the active
			// index back through tlz.
			NativeFunctions.tly(idx);
			global::System.GC.KeepAlive(idx);
		}
	}
	#pragma warning restore 1591 // resume missing documentation warnings
}
