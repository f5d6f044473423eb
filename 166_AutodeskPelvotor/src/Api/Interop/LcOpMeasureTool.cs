/*
 * Wraps a native measure tool on top of the input-handler wrapper, adding state queries and
 * control calls. Each method checks the wrapper through RuntimeChecks, passing true for reads and
 * false for changes. It then calls one NativeFunctions entry with the native pointer and keeps the
 * wrapper alive past that call. Enum values cross the boundary by numeric cast in both directions.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop
{
	#pragma warning disable 1591 // ignore missing documentation warnings

	public class LcOpMeasureTool : LcOpInputHandler
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpMeasureTool(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
			{}


		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
		{
			LcOpMeasureTool t = new LcOpMeasureTool(ref reserved);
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

		internal unsafe global::LcOpMeasureTool* GetNativePtr()
		{
			void* __npValue = (void*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			global::System.GC.KeepAlive(this);
			return (global::LcOpMeasureTool*)__npValue;
		}

		public unsafe MeasurementType GetToolValueType()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			#pragma warning restore 0162

			// The native ValueType is cast by number into MeasurementType, so the two enums must
			// keep matching numeric values. A native value with no managed match still comes back,
			// as an unnamed MeasurementType.
			global::LcOpMeasureTool.ValueType result = NativeFunctions.tmy((global::LcOpMeasureTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
			return (MeasurementType)result;
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool IsActive()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			#pragma warning restore 0162

			// Read straight from tmx on every call, with no managed caching.
			bool result = NativeFunctions.tmx((global::LcOpMeasureTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
			return result;
		}

		[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool CanConvertToRedlines()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			#pragma warning restore 0162

			// Read straight from tmw on every call, with no managed caching.
			bool result = NativeFunctions.tmw((global::LcOpMeasureTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
			global::System.GC.KeepAlive(this);
			return result;
		}

		public unsafe void SetLockMode(LcOpMeasureToolMeasureAlong @lock)
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// This is the same numeric cast in the other direction: LcOpMeasureToolMeasureAlong
			// values must line up with the native MeasureAlong values.
			NativeFunctions.tmv((global::LcOpMeasureTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this), (global::LcOpMeasureTool.MeasureAlong)@lock);
			global::System.GC.KeepAlive(@lock);
			global::System.GC.KeepAlive(this);
		}

		public unsafe void Reset()
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// The parameterless overload always passes true as with_safe_redraw, so it equals
			// Reset(true).
			NativeFunctions.tmu((global::LcOpMeasureTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this), true);
			global::System.GC.KeepAlive(this);
		}

		public unsafe void Reset([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]bool with_safe_redraw)
		{
			#pragma warning disable 0162 // block is conditionally reachable
			Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			#pragma warning restore 0162

			// with_safe_redraw goes to tmu unchanged, and both Reset overloads end in this same
			// native entry.
			NativeFunctions.tmu((global::LcOpMeasureTool*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this), with_safe_redraw);
			global::System.GC.KeepAlive(with_safe_redraw);
			global::System.GC.KeepAlive(this);
		}
	}
	#pragma warning restore 1591 // resume missing documentation warnings
}
