using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
#pragma warning disable 1591

	/// <summary>
	/// This class Handle a select row event in a takeoff classification table or element table.
	/// </summary>
	public partial class LcTkSelectRowEvent : LcOpStateEvent
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkSelectRowEvent(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcTkSelectRowEvent newObj = new LcTkSelectRowEvent(ref reserved);
			// Ownership is taken from the init block passed in by the caller.
			NativeHandleImpl.GetOwnership((NativeHandle)newObj);
			return newObj;
		}

        /// <example>
        /// <para>Gets a value indicating if this object is read only, in which case
        /// any attempt to set properties or invoke methods on this object will
        /// fail.</para>
        /// </example>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool ret_;
				ret_ = false;
				return ret_;
			}
		}

		/// <summary>
		/// Hides the base event's GetNativePtr so the handle is typed as a select row event
		/// pointer.
		/// </summary>
		internal unsafe new global::LcTkSelectRowEvent* GetNativePtr()
		{
			return (global::LcTkSelectRowEvent*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}

        /// <example>
        /// <para>Gets the row ID of the selected row.</para>
        /// </example>
		unsafe public Int64 GetRowId()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			Int64 ret_;
			// The row id is 64-bit, unlike GetIndex, which returns an int.
			ret_ = LcTkSelectRowEvent_GetRowIdInterop((IntPtr)GetNativePtr());
			return ret_;
		}

        /// <example>
        /// <para>Gets the type of the selected row.</para>
        /// </example>
		unsafe public LcTkConfigTableEnum GetRowType()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			LcTkConfigTableEnum ret_;
			// The native integer is cast straight to the enum, so values outside the defined
			// members pass through unchanged.
			ret_ = (LcTkConfigTableEnum)LcTkSelectRowEvent_GetRowTypeInterop((IntPtr)GetNativePtr());
			return ret_;
		}

        /// <example>
        /// <para>Gets the index of the selected row.</para>
        /// </example>
		unsafe public int GetIndex()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			int ret_;
			// Position of the selected row, separate from the id returned by GetRowId.
			ret_ = LcTkSelectRowEvent_GetIndexInterop((IntPtr)GetNativePtr());
			return ret_;
		}
	}

#pragma warning restore 1591

}
