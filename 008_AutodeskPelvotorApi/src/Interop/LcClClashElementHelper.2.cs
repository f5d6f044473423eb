using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Type-specific class wrapping API representation of "LcClClashElementHelper" (see NativeHandle) - Maintains an enabled class dependent transform for each clash element<br/>

	/// </summary>
	public class LcClClashElementHelper : Autodesk.Pelvotor.Api.Interop.LcOpStateWatcher {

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
			// Built as a state watcher subclass; ownership is claimed right after construction as
			// with the other wrappers.
			LcClClashElementHelper ret = new LcClClashElementHelper(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		#endregion Static Methods

		#region Constructors and Finalizer
		/// <summary>
		/// Protected so wrappers come only from InternalFactory, which claims ownership.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcClClashElementHelper(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init): base(ref init)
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
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return false; } }
		}
		#endregion Non-virtual Methods

		#region Internal Methods
		/// <summary>
		/// The cast takes the base handle as this helper's native type; it holds only while the
		/// wrapper is alive.
		/// </summary>
		internal unsafe global::LcClClashElementHelper* GetNativePtr()
		{
			unsafe { return (global::LcClClashElementHelper*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
		}
		#endregion Internal Methods

		/// <summary>
		/// Initialise the LcClClashElementHelper module<br/>

		/// </summary>
		public static void Initialise()
		{
			// Module start-up for the element helper; Terminate releases it.
			global::Module1.bat();
		}

		/// <summary>
		/// Uninitialise or release any resources the LcClClashElementHelper module<br/>

		/// </summary>
		public static void Terminate()
		{
			global::Module1.bas();
		}

		/// <summary>
		/// Is the LcClClashElementHelper module initialised?<br/>

		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsInitialised()
		{
			// Reports whether Initialise has run and Terminate has not yet undone it.
			return global::Module1.bar();
		}
	}
}
