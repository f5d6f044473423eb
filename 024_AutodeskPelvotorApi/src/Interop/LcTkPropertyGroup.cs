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
	/// This class performs Initialise/Terminate of PropertyGroup class.
	/// </summary>
	public partial class LcTkPropertyGroup : NativeHandle
	{
        /// <example>
        /// <para>Registers an implementation of this class for use by .NET, and marks
        /// the C++ class as wrapped by .NET.</para>
        /// <code>
        /// if (LcTkPropertyGroup.IsInitialised())
        ///    return;
        /// LcTkPropertyGroup.Initialise();
        /// </code>
        /// </example>
		public static void Initialise()
		{
			// Registers this class with the native side; the documented pattern checks
			// IsInitialised first so registration happens once.
			LcTkPropertyGroup_InitialiseInterop();
		}

        /// <example>
        /// <para>Performs opposite operations to Initialise() to stop using this class from
        /// .NET, often used for system recovery purposes.</para>
        /// <code>
        /// if (!LcTkPropertyGroup.IsInitialised())
        ///    return;
        /// LcTkPropertyGroup.Terminate();
        /// </code>
        /// </example>
        public static void Terminate()
        {
            // Undoes Initialise; callers guard with IsInitialised so Terminate only runs on a
            // registered class.
            LcTkPropertyGroup_TerminateInterop();
        }

        /// <example>
        /// <para>Tests whether this class has been initialised for use by .NET.</para>
        /// </example>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            bool ret_;
            // The native side reports the flag as an integer, so any nonzero value counts as
            // initialised.
            ret_ = (LcTkPropertyGroup_IsInitialisedInterop() != 0);
            return ret_;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkPropertyGroup(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcTkPropertyGroup newObj = new LcTkPropertyGroup(ref reserved);
			// The new wrapper takes ownership according to the ownership recorded in the init
			// block, so the factory is the single place where ownership is applied.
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
				// Always writable: the result does not depend on how the handle is owned.
				ret_ = false;
				return ret_;
			}
		}

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		unsafe public static LcTkPropertyGroup InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcTkPropertyGroup* handle = (global::LcTkPropertyGroup*)handleIn;
			if (handle == null)
			{
				// A null native pointer maps to a null wrapper, so callers must null-check results
				// from GetProperty and similar lookups.
				return null;
			}
			NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
			return (LcTkPropertyGroup)InternalFactory(ref init);
		}

		internal unsafe global::LcTkPropertyGroup* GetNativePtr()
		{
			return (global::LcTkPropertyGroup*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}


        /// <example>
        /// <para>Gets the name of the property group.</para>
        /// </example>
        public String Name { get { return GetName(); } }
        /// <example>
        /// <para>Gets the number of properties in a resource property group.</para>
        /// </example>
		private unsafe int GetPropertyNum()
		{
			// Validates the wrapper before the native pointer is dereferenced; the second argument
			// is true here, as for the other read-only queries.
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			int ret_;
			ret_ = LcTkPropertyGroup_GetPropertyNumInterop((IntPtr)GetNativePtr());
			return ret_;
		}

        /// <example>
        /// <para>Gets the number of properties in a resource property group.</para>
        /// </example>
		public int PropertyNum
		{
			get
			{
				return GetPropertyNum();
			}
		}
        /// <example>
        /// <para>Gets a property from a resource property group.</para>
        /// <code>
        /// Debug.Assert(index &gt;= 0 &amp;&amp; index &lt; PropertyNum);
        /// return GetProperty(index);
        /// </code>
        /// </example>
		unsafe public LcTkProperty GetProperty(int index)
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			global::LcTkProperty* ret_;
			// The index is passed through unchecked; callers keep it in the range 0 to PropertyNum
			// - 1 as the example shows.
			ret_ = LcTkPropertyGroup_GetPropertyInterop((IntPtr)GetNativePtr(), index);
			GC.KeepAlive(index);
			// The returned property stays owned by the native side and has this group as parent,
			// so it should not be used after the group is gone.
			return LcTkProperty.InternalCreator((IntPtr)ret_, NativeHandleOwnership.ByNavisworks, this);
		}
	}

#pragma warning restore 1591

}
