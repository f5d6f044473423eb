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
	/// This class performs Initialise/Terminate of PropertiesFile class.
	/// </summary>
	public partial class LcTkPropertiesFile : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkPropertiesFile(ref NativeHandleInit init)
            : base(ref init)
		{ }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		unsafe public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcTkPropertiesFile newObj = new LcTkPropertiesFile(ref reserved);
			// Ownership is applied here, once, for every wrapper built through InternalCreator.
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
		unsafe public static LcTkPropertiesFile InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcTkPropertiesFile* handle = (global::LcTkPropertiesFile*)handleIn;
			if (handle == null)
			{
				// A null handle yields null rather than a wrapper around nothing.
				return null;
			}
			NativeHandleInit init = new NativeHandleInit(handle, ownership, parent);
			return (LcTkPropertiesFile)InternalFactory(ref init);
		}

		internal unsafe global::LcTkPropertiesFile* GetNativePtr()
		{
			return (global::LcTkPropertiesFile*)NativeHandleImpl.GetHandle((NativeHandle)this);
		}

        /// <example>
        /// <para>Checks if this object is valid.</para>
        /// </example>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsValid()
        {
            bool ret_;
            // Static check of the native file state, not of this instance; the documented sequence
            // calls TerminateState only when this returns true.
            ret_ = LcTkPropertiesFile_IsValidInterop();
            return ret_;
        }

        /// <summary>
        /// Close the loaded source file.
        /// </summary>
        /// <example>
        /// <code>
        /// LcTkPropertiesFile.Initialise()
        /// if (LcTkPropertiesFile.IsValid())
        ///    LcTkPropertiesFile.TerminateState()
        /// LcTkPropertiesFile.Terminate()
        /// </code>
        /// </example>
        public static void TerminateState()
        {
            // Closes the loaded source file; the documented order is Initialise, then
            // TerminateState if IsValid, then Terminate.
            LcTkPropertiesFile_TerminateStateInterop();
        }

        /// <example>
        /// <para>Registers an implementation of this class for use by .NET, and marks
        /// the C++ class as wrapped by .NET.</para>
        /// <code>
        /// if (LcTkPropertiesFile.IsInitialised())
        ///    return;
        /// LcTkPropertiesFile.Initialise();
        /// </code>
        /// </example>
		public static void Initialise()
		{
			// Registration must precede any use of the file wrapper; callers skip it when
			// IsInitialised is already true.
			LcTkPropertiesFile_InitialiseInterop();
		}

        /// <example>
        /// <para>Performs opposite operations to Initialise() to stop using this class from
        /// .NET, often used for system recovery purposes.</para>
        /// <code>
        /// if (!LcTkPropertiesFile.IsInitialised())
        ///    return;
        /// LcTkPropertiesFile.Terminate();
        /// </code>
        /// </example>
        public static void Terminate()
        {
            // Opposite of Initialise, and runs after TerminateState in the documented shutdown
            // order.
            LcTkPropertiesFile_TerminateInterop();
        }

        /// <example>
        /// <para>Tests whether this class has been initialised for use by .NET.</para>
        /// </example>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            bool ret_;
            // Nonzero from the native side means initialised.
            ret_ = (LcTkPropertiesFile_IsInitialisedInterop() != 0);
            return ret_;
        }


        /// <example>
        /// <para>Gets the Name of the loaded source file.</para>
        /// </example>
        public String FileName { get { return GetFileName(); } }
        /// <summary>
        /// <para>Gets the number of property groups in the loaded source file.</para>
        /// </summary>
		private unsafe int GetPropertyGroupNum()
		{
			// Runtime check passes true, as for the other query methods.
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, true);
			int ret_;
			ret_ = LcTkPropertiesFile_GetPropertyGroupNumInterop((IntPtr)GetNativePtr());
			return ret_;
		}

        /// <summary>
        /// <para>Gets the number of property groups in the loaded source file.</para>
        /// </summary>
		public int PropertyGroupNum
		{
			get
			{
				return GetPropertyGroupNum();
			}
		}
        /// <example>
        /// <para>Gets a property group from the source file.</para>
        /// <code>
        /// Debug.Assert(index &gt;= 0 &amp;&amp; index &lt; PropertyGroupNum);
        /// return GetPropertyGroup(index);
        /// </code>
        /// </example>
		unsafe public LcTkPropertyGroup GetPropertyGroup(int index)
		{
			// Unlike the other lookups, this passes false to the runtime check.
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
			global::LcTkPropertyGroup* ret_;
			// The index is not range-checked here; valid values are 0 to PropertyGroupNum - 1.
			ret_ = LcTkPropertiesFile_GetPropertyGroupInterop((IntPtr)GetNativePtr(), index);
			GC.KeepAlive(index);
			// The group is owned by the native side with this file as parent, and null comes back
			// when the native lookup returns no group.
			return LcTkPropertyGroup.InternalCreator((IntPtr)ret_, NativeHandleOwnership.ByNavisworks, this);
		}
	}

#pragma warning restore 1591

}
