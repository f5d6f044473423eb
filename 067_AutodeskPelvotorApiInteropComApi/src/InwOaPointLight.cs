/*
 * Declares a COM-imported dual interface for a point light that extends InwOaCommonLight. After a
 * shared block of handle, lock, ownership, naming and copy members, it exposes ambient, diffuse
 * and specular colours, a flag named IsEye, a position and an attenuation vector, each as a
 * read-write property. The colour, position and attenuation values cross as COM interface pointers
 * (InwLVec3f, InwLPos3f). Getters hand back native objects, and setters take an object the caller
 * has obtained. Declaration order fixes the vtable slot order, so every member must stay where it
 * is.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
	[Guid("1F904A0F-5F37-11D5-A06E-00B0D011BBC8")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface InwOaPointLight : InwOaCommonLight
	{
		[DispId(1610743808)]
		bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

		[DispId(1610743809)]
		bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

		[DispId(1610743810)]
		int nwHandle
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743810)]
			get;
		}

		[DispId(1610743811)]
		int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

		[DispId(1610743813)]
		int nwProcess
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743813)]
			get;
		}

		[DispId(1610743814)]
		int nwThread
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743814)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(991)]
		void nwInit([In] int nw_ptr, [In] int nw_lock);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[DispId(992)]
		void nwInvalidate();

		[DispId(1610743817)]
		int nwLock
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743817)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743817)]
			[param: In]
			set;
		}

		/// <summary>
		/// nwOwn's getter is visible to type-library browsers while its setter is marked FHidden;
		/// both share one DispId and differ only by invoke kind.
		/// </summary>
		[DispId(1610743819)]
		bool nwOwn
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743819)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[TypeLibFunc(TypeLibFuncFlags.FHidden)]
			[DispId(1610743819)]
			[param: In]
			set;
		}

		[DispId(1610743821)]
		string ObjectName
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743821)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743822)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// The colour properties take and return InwLVec3f interface pointers marshalled as
		/// Interface, so setting null passes a null pointer, and the native side decides how that
		/// is handled.
		/// </summary>
		[DispId(1610809344)]
		InwLVec3f AmbientColor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809344)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809344)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1610809346)]
		InwLVec3f DiffuseColor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809346)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809346)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1610809348)]
		InwLVec3f SpecularColor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809348)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809348)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// IsEye uses the default COM interop marshalling for bool, which is a VARIANT_BOOL, so any
		/// nonzero native value reads as true.
		/// </summary>
		[DispId(1610809350)]
		bool IsEye
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809350)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809350)]
			[param: In]
			set;
		}

		/// <summary>
		/// Late-bound callers look up Position and Attenuation by these exact DispIds, so the ids
		/// must match the native type library even though they sit in a separate range from the
		/// colour properties.
		/// </summary>
		[DispId(1610874880)]
		InwLPos3f Position
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610874880)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610874880)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Attenuation reuses the InwLVec3f vector type, so it travels as three components through
		/// the same interface-pointer marshalling as the colours.
		/// </summary>
		[DispId(1610874882)]
		InwLVec3f Attenuation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610874882)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610874882)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
	}
}
