using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Type-specific class wrapping API representation of "LcClTestDefaultsStore" (see NativeHandle)<br/>

	/// </summary>
	public class LcClTestDefaultsStore : Autodesk.Pelvotor.Api.NativeHandle {

		#region Static Methods
		/// <summary>
		/// Interpretes the object passed in as the handle of this class and
		/// creates a wrapper for the handle
		/// </summary>
		/// <param name="reserved">Indicates the native structure that should be bound to the wrapper</param>
		/// <returns>Returns the instance created to wrap the specified handle</returns>
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Ownership is claimed right after construction, so the store wrapper follows the
			// lifetime rule carried in the init record.
			LcClTestDefaultsStore ret = new LcClTestDefaultsStore(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}


		/// <summary>
		/// Interpretes the object passed in as the handle of this class and
		/// creates a wrapper for the handle
		/// </summary>
		/// <param name="handleIn">Indicates the handle to wrap</param>
		/// <param name="ownership">The ownreship/lifetime behaviour of the returned instance</param>
		/// <param name="parent">The object that will be set as the "parent" of this instance</param>
		/// <returns>Returns the instance created to wrap the specified handle</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static new unsafe LcClTestDefaultsStore InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			// A zero handle returns null rather than a wrapper, so callers must check for null
			// before use.
			global::LcClTestDefaultsStore* internalHandle = (global::LcClTestDefaultsStore*)handleIn.ToPointer();
			if (internalHandle == null)
				return null;
			// The init record carries handle, ownership and parent together, and InternalFactory
			// applies all three.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)internalHandle, ownership, parent);
			return (LcClTestDefaultsStore)InternalFactory(ref reserved);
		}


		#endregion Static Methods

		#region Constructors and Finalizer
		/// <summary>
		/// Protected so the store is built only through the factory path, which also claims
		/// ownership.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcClTestDefaultsStore(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init): base(ref init)
		{
		}

		#endregion Constructors and Finalizer

		#region Non-virtual Methods
		/// <summary>
		/// The value indicating whether or not the object can be changed once constructed
		/// </summary>
		/// <value>Returns true if the object is read-only/immutable, false otherwise</value>
		public override bool IsReadOnly
		{
			// Marshalled as a one-byte bool for native callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return false; } }
		}
		#endregion Non-virtual Methods

		#region Internal Methods
		internal unsafe global::LcClTestDefaultsStore* GetNativePtr()
		{
			unsafe { return (global::LcClTestDefaultsStore*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
		}
		#endregion Internal Methods

		/// <summary>
		/// Initialise the LcClTestDefaultsStore module<br/>

		/// </summary>
		public static void Initialise()
		{
			// Module start-up for the test-defaults store; Terminate releases what it sets up.
			global::Module1.bbm();
		}

		/// <summary>
		/// Uninitialise or release any resources the LcClTestDefaultsStore module<br/>

		/// </summary>
		public static void Terminate()
		{
			global::Module1.bbl();
		}

		/// <summary>
		/// Is the LcClTestDefaultsStore module initialised?<br/>

		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			// Reports whether Initialise has run and Terminate has not yet undone it.
			return global::Module1.bbk();
		}
	}
}
