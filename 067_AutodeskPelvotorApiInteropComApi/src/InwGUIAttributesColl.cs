/*
 * Declares the COM dual interface for a native ordered collection of GUI attributes. Callers read
 * Count, fetch items through the default indexer or foreach, and change the contents with
 * index-based Clear, Remove, Replace, Insert and Add. Every call runs on the native object, and
 * the member order fixes the vtable slots.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[Guid("93BBE079-8E92-4372-8675-46711F37FD8B")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface InwGUIAttributesColl : InwCollBase
	{
		[DispId(1610743808)]
		bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

		[DispId(1610743809)]
		int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

		/// <summary>
		/// DispId 0 makes this the default member, so late-bound clients reach items as
		/// coll(index); the index travels as a VARIANT, so the native side decides which index
		/// types and which base it accepts.
		/// </summary>
		[DispId(0)]
		object this[[In] [MarshalAs(UnmanagedType.Struct)] object vIndex]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		/// <summary>
		/// DispId -4 is the standard new-enumerator member, and the custom marshaler wraps the
		/// returned IEnumVARIANT as an IEnumerator, which lets C# foreach walk the collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		void Clear();

		/// <summary>
		/// A failing HRESULT from any of these calls surfaces as a managed exception, because the
		/// interface does not use PreserveSig.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		void Remove([In] int ndx);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743815)]
		void RemoveLast();

		/// <summary>
		/// New values cross as plain IUnknown pointers, so the managed signature accepts any COM
		/// object, and the native collection decides which ones it takes.
		/// </summary>
		[DispId(1610743816)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Replace([In] int ndx, [In] [MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		void Insert([In] int ndx, [In] [MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743818)]
		void Add([In] [MarshalAs(UnmanagedType.IUnknown)] object p_newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743819)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Last();
	}
}
