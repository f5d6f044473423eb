/*
 * Declares managed views of three COM interfaces, so .NET code can call a material object, a
 * mapping that ties a material to a path, and a collection of such mappings. None of them holds
 * logic: the runtime's COM interop layer forwards each call and converts values on the way. Object
 * arguments and results travel as VARIANTs, strings as BSTRs, and typed references as COM
 * interface pointers. A mapping's GetMaterial yields a material, whose shaders are read and
 * replaced through get/set properties. Material and mapping open with the same block of members,
 * with identical DispIds in identical order, before each type's own members.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi {
	/// <summary>
	/// ComImport means the runtime supplies no implementation, so instances only come from COM
	/// objects cast to this interface. The cast succeeds only if the object answers QueryInterface
	/// for the Guid below. No InterfaceType attribute is given, so the interface is treated as dual
	/// and early-bound calls go by vtable slot in declaration order. Inserting, removing or
	/// reordering any member shifts every later slot and calls the wrong native method.
	/// </summary>
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.TypeLibType(((System.Int16)(4160)))]
	[System.Runtime.InteropServices.Guid("2919A588-59F5-430A-AE8F-320517E1CE0B")]
	public interface InwOwMaterial : InwBase {
		/// <summary>
		/// Only a getter is declared, so managed code cannot assign this value. The property and
		/// its accessor carry the same DispId, which late-bound callers use by number.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743808)]
		bool nwReadOnly {
			// InternalCall marks an accessor with no managed body; the runtime routes the call to
			// the COM object, and the same holds for every member in this document.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743808)]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743809)]
		bool nwInvalidated {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743809)]
			get;
		}

		/// <summary>
		/// nwHandle, nwProcess and nwThread are plain 32-bit ints read from the object. Nothing
		/// here converts them into handles or managed objects.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743810)]
		int nwHandle {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743810)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743811)]
		int nwID {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743811)]
			get;
		}

		/// <summary>
		/// Both the argument and the result are marshaled as VARIANTs, so any value the runtime can
		/// turn into a VARIANT may be passed. The result comes back as object, and the caller must
		/// check its runtime type before casting.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743812)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object Xtension([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vIn);

		[System.Runtime.InteropServices.DispId(1610743813)]
		int nwProcess {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743813)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743814)]
		int nwThread {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743814)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
		}

		/// <summary>
		/// The DispIds 991 and 992 break the 16107438xx run, but the early-bound slot is still
		/// fixed by this member's position between nwThread and nwLock. Both arguments are passed
		/// by value as 32-bit ints.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(991)]
		[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
		void nwInit([System.Runtime.InteropServices.InAttribute()] int nw_ptr, [System.Runtime.InteropServices.InAttribute()] int nw_lock);

		/// <summary>
		/// Takes and returns nothing, so any effect can only be seen afterwards through members
		/// such as nwInvalidated.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(992)]
		[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
		void nwInvalidate();

		/// <summary>
		/// The getter and setter share one DispId, as COM property get/put pairs do. Each accessor
		/// still takes its own vtable slot, so both must stay in this order.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743817)]
		int nwLock {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743817)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743817)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			[param: System.Runtime.InteropServices.In()]
			set;
		}

		/// <summary>
		/// Same get/put pairing as nwLock. The setter takes a bool, which COM interop passes as a
		/// VARIANT_BOOL by default.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743819)]
		bool nwOwn {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743819)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743819)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			[param: System.Runtime.InteropServices.In()]
			set;
		}

		/// <summary>
		/// Returned as a BSTR; the marshaler copies it into a new .NET string and frees the native
		/// one, so the caller owns no unmanaged memory.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743821)]
		string ObjectName {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743821)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// The copy arrives as a VARIANT converted to object. The caller casts it to the interface
		/// it needs, and an incompatible cast throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743822)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// DispIds from 1610809344 start this interface's own members, after the shared leading
		/// block. For the setter, the marshaler builds a BSTR from the .NET string for the duration
		/// of the call.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809344)]
		string name {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809344)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809344)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// The getter returns a COM interface pointer wrapped as the shader interface, and the
		/// setter passes the given reference as an interface pointer. The four shader properties
		/// below follow the same pattern with their own interface types.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809346)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOwColorShader ColorShader {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809346)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809346)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Read and replaced as a whole interface reference, not as a VARIANT, so only objects
		/// exposing InwOwTransparencyShader fit the declared type.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809348)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOwTransparencyShader TransparencyShader {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809348)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809348)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Typed as InwOw2DTextureSpaceShader; get and put share DispId 1610809350.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809350)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOw2DTextureSpaceShader TextureSpaceShader {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809350)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809350)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Typed as InwOwDisplacementShader; get and put share DispId 1610809352.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809352)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOwDisplacementShader DisplacementShader {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809352)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809352)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Typed as InwOwReflectanceShader and last in the vtable. New members may only be appended
		/// after it, or they shift existing slots.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809354)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOwReflectanceShader ReflectanceShader {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809354)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809354)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			set;
		}
	}

	/// <summary>
	/// Repeats the same leading block as InwOwMaterial rather than relying on InwBase. With COM
	/// import, .NET interface inheritance does not place base members into this interface's vtable,
	/// so the block must stay declared here in the same order.
	/// </summary>
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.TypeLibType(((System.Int16)(4160)))]
	[System.Runtime.InteropServices.Guid("59FBCB88-D320-4566-BFDD-F10AA454F735")]
	public interface InwOwMaterialMapping : InwBase {
		/// <summary>
		/// Same DispId and slot position as InwOwMaterial.nwReadOnly. The shared block from here
		/// through Copy must match that type member for member.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743808)]
		bool nwReadOnly {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743808)]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743809)]
		bool nwInvalidated {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743809)]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743810)]
		int nwHandle {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743810)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743811)]
		int nwID {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743811)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743812)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object Xtension([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vIn);

		[System.Runtime.InteropServices.DispId(1610743813)]
		int nwProcess {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743813)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
		}

		[System.Runtime.InteropServices.DispId(1610743814)]
		int nwThread {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743814)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
		}

		/// <summary>
		/// Fixed DispId 991 again, matching InwOwMaterial.nwInit. The two int arguments go by
		/// value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(991)]
		[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
		void nwInit([System.Runtime.InteropServices.InAttribute()] int nw_ptr, [System.Runtime.InteropServices.InAttribute()] int nw_lock);

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(992)]
		[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
		void nwInvalidate();

		[System.Runtime.InteropServices.DispId(1610743817)]
		int nwLock {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743817)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743817)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			[param: System.Runtime.InteropServices.In()]
			set;
		}

		[System.Runtime.InteropServices.DispId(1610743819)]
		bool nwOwn {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743819)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743819)]
			[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(64)))]
			[param: System.Runtime.InteropServices.In()]
			set;
		}

		[System.Runtime.InteropServices.DispId(1610743821)]
		string ObjectName {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743821)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			get;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743822)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object Copy();

		/// <summary>
		/// Unlike Copy, the result is typed as an interface pointer, so it arrives already as
		/// InwOwMaterial with no cast needed.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610809344)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOwMaterial GetMaterial();

		/// <summary>
		/// Read-only interface reference. It is the same interface type that
		/// InwOwMaterialMappingsColl.AddMapping and FindExactMapping take as their path argument.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809345)]
		Autodesk.Pelvotor.Api.Interop.ComApi.InwOaPath path {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809345)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Read-only bool. It has the same type as the all_instances flag that the collection's
		/// AddMapping and FindExactMapping receive together with a path.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610809346)]
		bool AllInstances {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610809346)]
			get;
		}
	}

	/// <summary>
	/// Derives from InwCollBase and, like the types above, redeclares its leading members so their
	/// vtable slots line up. The collection-specific members begin at DispId 1610809344. The order
	/// of the attributes here has no effect; only the order of members matters.
	/// </summary>
	[System.Runtime.InteropServices.ComImport()]
	[System.Runtime.InteropServices.Guid("0F1A972D-84A5-442B-9CD2-B551F0A95144")]
	[System.Runtime.InteropServices.TypeLibType(((System.Int16)(4160)))]
	public interface InwOwMaterialMappingsColl : InwCollBase {
		[System.Runtime.InteropServices.DispId(1610743808)]
		bool ReadOnly {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743808)]
			get;
		}

		/// <summary>
		/// Read-only count supplied by the COM object. Managed code has no other way to learn the
		/// collection's length without enumerating it.
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743809)]
		int Count {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(1610743809)]
			get;
		}

		/// <summary>
		/// DispId 0 makes this the default member, so late-bound callers can index without naming
		/// it. The index travels as a VARIANT, so the COM object decides which index kinds it
		/// accepts, while Remove, Replace and Insert take a plain int.
		/// </summary>
		[System.Runtime.InteropServices.DispId(0)]
		object this[[System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vIndex] {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(0)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
			get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[System.Runtime.InteropServices.DispId(0)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
			set;
		}

		/// <summary>
		/// DispId -4 is the COM standard id for a new enumerator. The
		/// EnumeratorToEnumVariantMarshaler wraps the returned IEnumVARIANT as an IEnumerator, so a
		/// C# foreach can walk the collection, yielding each item as object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(-4)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[System.Runtime.InteropServices.TypeLibFunc(((System.Int16)(1)))]
		System.Collections.IEnumerator GetEnumerator();

		/// <summary>
		/// No argument and no result; the change can only be observed through Count or enumeration
		/// afterwards.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743813)]
		void Clear();

		/// <summary>
		/// The index is a plain 32-bit int, not a VARIANT like the indexer's, so only numeric
		/// positions can be passed here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743814)]
		void Remove([System.Runtime.InteropServices.In()] int ndx);

		/// <summary>
		/// Takes no index, so it avoids computing Count-based positions on the managed side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743815)]
		void RemoveLast();

		/// <summary>
		/// The new value is marshaled as a bare IUnknown pointer rather than a VARIANT. Its element
		/// type is therefore not checked on the managed side.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743816)]
		void Replace([System.Runtime.InteropServices.In()] int ndx, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object p_newVal);

		/// <summary>
		/// Same argument shapes as Replace: an int position and an IUnknown value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743817)]
		void Insert([System.Runtime.InteropServices.In()] int ndx, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object p_newVal);

		/// <summary>
		/// Appends through the same IUnknown marshaling as Insert and Replace, so the caller never
		/// supplies a position.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743818)]
		void Add([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object p_newVal);

		/// <summary>
		/// Returns a VARIANT converted to object, so the caller casts the last element to the
		/// interface it expects.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610743819)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object Last();

		/// <summary>
		/// Takes the material as a BSTR string and the path as an interface pointer, not as a
		/// material object. The same path-and-flag pair is later given to FindExactMapping. The
		/// bool result is converted from the COM return value, and its meaning is set by the COM
		/// object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610809344)]
		bool AddMapping([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string user_material, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Autodesk.Pelvotor.Api.Interop.ComApi.InwOaPath path, [System.Runtime.InteropServices.In()] bool all_instances);

		/// <summary>
		/// Takes the same path and flag as AddMapping and returns a VARIANT as object. The caller
		/// should test the result's runtime type before casting, since an incompatible cast throws
		/// InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[System.Runtime.InteropServices.DispId(1610809345)]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
		object FindExactMapping([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] Autodesk.Pelvotor.Api.Interop.ComApi.InwOaPath path, [System.Runtime.InteropServices.In()] bool all_instances);
	}
}
