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
	/// This class defines a tool to walk and tessellate polygons.
	/// </summary>
	public partial class LcTkPolygonWalkUtility : NativeHandle
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkPolygonWalkUtility(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcTkPolygonWalkUtility newObj = new LcTkPolygonWalkUtility(ref reserved);
			// Ownership is taken from the init block supplied to the factory.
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

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		unsafe public static LcTkPolygonWalkUtility InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcTkPolygonWalkUtility* handle = (global::LcTkPolygonWalkUtility*)handleIn;
			if (handle == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
			return (LcTkPolygonWalkUtility)InternalFactory(ref init);
		}

		internal unsafe global::LcTkPolygonWalkUtility* GetNativePtr()
		{
			return (global::LcTkPolygonWalkUtility*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}

		unsafe private static int GetDefaultMaxPointNumOfPolygon()
		{
			int ret_;
			// The native side exposes the value as a pointer, which is read on every access.
			ret_ = *LcTkPolygonWalkUtility_DefaultMaxPointNumOfPolygonInterop();
			return ret_;
		}

        /// <example>
        /// <para>The default point num of a polygon. The polygon will break up if the point num is more than this value.</para>
        /// </example>
		public static int DefaultMaxPointNumOfPolygon
		{
			get
			{
				return GetDefaultMaxPointNumOfPolygon();
			}
		}

		unsafe private static String GetMaxPointNumOfPolygonOptionString()
		{
			String ret_;
			// Builds a managed copy from a null-terminated native wide string on each call.
			ret_ = new String((char*)LcTkPolygonWalkUtility_MaxPointNumOfPolygonOptionStringInterop());
			return ret_;
		}

        /// <example>
        /// <para>Option to customized the default point num of a polygon.</para>
        /// </example>
		public static String MaxPointNumOfPolygonOptionString
		{
			get
			{
				return GetMaxPointNumOfPolygonOptionString();
			}
		}

		unsafe private static String GetToleranceOptionString()
		{
			String ret_;
			// A new string is built on every access, read from null-terminated native characters.
			ret_ = new String((char*)LcTkPolygonWalkUtility_ToleranceOptionStringInterop());
			return ret_;
		}

        /// <example>
        /// <para>Option to customized tolerance.</para>
        /// </example>
		public static String ToleranceOptionString
		{
			get
			{
				return GetToleranceOptionString();
			}
		}
	}

#pragma warning restore 1591

}
