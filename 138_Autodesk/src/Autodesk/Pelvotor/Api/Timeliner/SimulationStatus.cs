/*
 * Wraps a native simulation-status object in a NativeHandle and exposes its appearance mode, its
 * appearance name, copying and equality. Each member first calls NativeHandleImpl.RuntimeChecks,
 * passing true on read paths and false on paths that change the native object. It then gets the
 * raw pointer through GetNativePtr and calls into Module1. It ends with GC.KeepAlive on the
 * wrappers involved, so none can be collected while its pointer is still in use. Wrappers are
 * built through InternalFactory, which sets up ownership right after construction.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Timeliner
{
	public partial class SimulationStatus : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected SimulationStatus(ref
			Autodesk.Pelvotor.Internal.ApiImplementation.
		NativeHandleInit init)
			: base(ref init)
		{
		}



		/// <summary>
		/// Runs the protected constructor and then NativeHandleImpl.GetOwnership on the new
		/// wrapper, so every instance made here has its ownership set up before it is returned.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] [EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref
			Autodesk.Pelvotor.Internal.ApiImplementation.
		NativeHandleInit reserved) {
			SimulationStatus wrapper = new SimulationStatus(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.
			GetOwnership(wrapper);
			return wrapper;
		}

		/// <summary>
		/// Not stored: the value comes from how the handle is owned, so a wrapper is writable or
		/// not according to the ownership it was created with.
		/// </summary>
		public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get {
			return InternalIsReadOnlyByOwnership(); }}



		/// <summary>
		/// Returns only the raw pointer, so the caller must keep this wrapper alive while it uses
		/// the pointer; each caller below adds its own GC.KeepAlive for that reason.
		/// </summary>
		internal unsafe LcTlSimulationStatus* GetNativePtr()
		{
			var h =
				(LcTlSimulationStatus*)(void*)(IntPtr)
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return h;
		}



		public unsafe SimulationStatus CreateCopy() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			// The pointer from the native call is wrapped through InternalCreator with Owner
			// ownership and this object as parent.
			var result =
			InternalCreator(
			(IntPtr)(void*)global::Module1.ahc(
			GetNativePtr())
			,
			Autodesk.Pelvotor.Internal.ApiImplementation.
			NativeHandleOwnership.Owner
			, this
			);

			return result;
		}

		public unsafe void CopyFrom(SimulationStatus value) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			var h = GetNativePtr();
			// The argument is validated only after this object has passed RuntimeChecks. The
			// (object) cast in the disposed check keeps that test a plain reference comparison.
			if ((NativeHandle)null == value)
				throw new ArgumentNullException("value", "Argument 'value' is null");
			if((object)value != null && value.IsDisposed)
				throw new ArgumentException("Argument 'value' has been Disposed", "value");
			var other = (
			LcTlSimulationStatus*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(
			value
			)
			;
			global::Module1.ahb(h, other);


			GC.KeepAlive(value);


			GC.KeepAlive(this);
		}



	private unsafe SimulationAppearanceMode GetAppearanceMode() {
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
		LcTlSimulationStatus.EAppearanceMode result = global::Module1.xk(
		GetNativePtr());

		GC.KeepAlive(this);
		// The cast converts by numeric value without any check, so SimulationAppearanceMode must
		// keep the same values as the native enum.
		return (SimulationAppearanceMode)result;
	}

	private unsafe void SetAppearanceMode(SimulationAppearanceMode mode) {
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);

		global::Module1.xl(
		GetNativePtr(), 
		(LcTlSimulationStatus.EAppearanceMode)mode
		);

		GC.KeepAlive(mode);
		GC.KeepAlive(this);
	}public SimulationAppearanceMode AppearanceMode { get {
	return GetAppearanceMode(); } set {
	SetAppearanceMode(value); } }
	private unsafe string GetSimulationAppearanceName() {
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
		// The native characters are copied into a new managed string, so the returned value stays
		// usable after the native object changes.
		var result = new String(global::Module1.xm(
		GetNativePtr())
		)
		;

		GC.KeepAlive(this);
		return result;
	}public string SimulationAppearanceName { get {
	return GetSimulationAppearanceName(); }


	set {
	SetSimulationAppearanceName(value); } }


		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsEqual(SimulationStatus other) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			var h = GetNativePtr();
			// A null argument throws ArgumentNullException and a disposed one throws
			// ArgumentException; neither returns false.
			if ((NativeHandle)null == other)
				throw new ArgumentNullException("other", "Argument 'other' is null");
			if((object)other != null && other.IsDisposed)
				throw new ArgumentException("Argument 'other' has been Disposed", "other");
			bool result;
			var other_ = (
			LcTlSimulationStatus*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(
			other
			)
			;
			// Equality is decided by the native comparison, not by reference, so two distinct
			// wrappers can compare equal.
			result = global::Module1.xo(h, other_);


			GC.KeepAlive(other);


			GC.KeepAlive(this);

			return result;

		}
	}
}
