/*
 * Wraps a native, read-only data-source field that carries an Id and a display name and may be the
 * special undefined field. Equals settles the managed cases first: null, a different type, a
 * disposed object, the same reference or the same native pointer. Only then does it ask the native
 * comparison. Hashing uses only Id, and IsReadOnly is always true.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
	public partial class TimelinerDataSourceField : NativeHandle
	{
		/// <summary>
		/// Returns "Disposed" or "Undefined" for those states and otherwise joins Id and
		/// DisplayName, so Id "Start" with display name "Start Date" yields "Start:Start Date".
		/// </summary>
		public override string ToString() {

			if(IsDisposed) {
				return "Disposed";
			}

			if(IsUndefined) {
				GC.KeepAlive(this);
				return "Undefined";
			}
			var result = Id + ":" + DisplayName;
			GC.KeepAlive(this);
			return result;
		}

		public override int GetHashCode()
		{
			// Disposed and undefined fields all hash to 0; every other field uses the hash of its
			// Id string, which is read through a native call.
			if(IsDisposed==false && !IsUndefined)
			{
				var result = Id.GetHashCode();
				GC.KeepAlive(this);
				return result;
			}
			else
			{
				GC.KeepAlive(this);
				return 0;
			}
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected TimelinerDataSourceField(ref
			Autodesk.Pelvotor.Internal.ApiImplementation.
		NativeHandleInit init)
			: base(ref init)
		{
		}



		/// <summary>
		/// Always true for this type, whatever ownership its handle has.
		/// </summary>
		public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get {
			return true; }}



		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe TimelinerDataSourceField InternalCreator(IntPtr handleIn, 
			Autodesk.Pelvotor.Internal.ApiImplementation.
			NativeHandleOwnership ownership, NativeHandle parent) {
			// A null native pointer yields null instead of a wrapper, so Undefined and the
			// collection indexer can return null.
			var handle = (LcTlField*)handleIn.ToPointer();
			if(handle == null) {
				return null;
			}

			{
				var init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit( handle, ownership, parent);
				return (TimelinerDataSourceField)InternalFactory(ref init);

			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj) {

			if(null==obj) return false;

			var impl = obj as TimelinerDataSourceField;
			if((object)impl==null) {
				return false;
			}

			// A disposed object on either side gives false; the pointer comparison below then
			// short-cuts two wrappers that hold the same native field.
			if(IsDisposed) {
				return false;
			}
			if(impl.IsDisposed) {
				GC.KeepAlive(this);
				return false;
			}
			if(ReferenceEquals(this, impl)) {
				return true;
			}

			var second_handle = (LcTlField*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(impl);
			if( (nint)GetNativePtr() == (nint)second_handle)
			{
				return true;
			}

			// Reached only for distinct native pointers; the native comparison decides the result.
			var result = global::Module1.tw(GetNativePtr(), second_handle);
			GC.KeepAlive(this);
			return result;
		}



		internal unsafe LcTlField* GetNativePtr() {
			var result = (LcTlField*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle
			(this)

			;

			GC.KeepAlive(this);
			return result;
		}

	private unsafe string GetId() {
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
		var result = new String(global::Module1.xq(
		GetNativePtr())
		)
		;

		GC.KeepAlive(this);
		return result;
	}public string Id { get {
	return GetId(); }


	}
	private unsafe string GetName() {
		Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
		var result = new String(global::Module1.xr(
		GetNativePtr())
		)
		;

		GC.KeepAlive(this);
		return result;
	}public string DisplayName { get {
	return GetName(); }


	}


		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool GetIsUndefined() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			bool result;
			result = global::Module1.xs(GetNativePtr());

			GC.KeepAlive(this);

			return result;

		}public bool IsUndefined { [return: MarshalAs(UnmanagedType.U1)] get {
			return GetIsUndefined(); }



			}



		/// <summary>
		/// Wraps the native pointer with Reference ownership and no parent, once for every read of
		/// Undefined.
		/// </summary>
		private static unsafe TimelinerDataSourceField GetUndefined() {
			var result =
			InternalCreator(
			(IntPtr)(void*)global::Module1.aha()
			,
			Autodesk.Pelvotor.Internal.ApiImplementation.
			NativeHandleOwnership.Reference
			, null
			);

			return result;
		}public static TimelinerDataSourceField Undefined { get { return GetUndefined(); }
		}
	}
}
