using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
#pragma warning disable 1591

    /// <exclude/>
	/// <summary>
	/// This class Initialise/Terminate 2dmarkuptype class.
	/// </summary>
	public class LcTk2DMarkupType : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTk2DMarkupType(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcTk2DMarkupType newObj = new LcTk2DMarkupType(ref reserved);
			// Ownership is applied once, at construction, for every wrapper of this type.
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
				// Always writable, whatever the ownership.
				ret_ = false;
				return ret_;
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		unsafe public static LcTk2DMarkupType InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcTk2DMarkupType* handle = (global::LcTk2DMarkupType*)handleIn;
			if (handle == null)
			{
				// Null in gives null out, with no wrapper allocated.
				return null;
			}
			NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
			return (LcTk2DMarkupType)InternalFactory(ref init);
		}

		internal unsafe global::LcTk2DMarkupType* GetNativePtr()
		{
			return (global::LcTk2DMarkupType*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}
	}

#pragma warning restore 1591

}
