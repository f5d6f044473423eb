using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Type-specific class wrapping API representation of "LcClCurrentIssueNotify" (see NativeHandle) - An object that receives callbacks when the LcClCurrentIssue changes.<br/>

	/// </summary>
	public class LcClCurrentIssueNotify : Autodesk.Pelvotor.Api.NativeHandle {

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
			// The wrapper is built first and ownership is claimed only after construction, so the
			// native object's lifetime follows the flag carried in the init record.
			LcClCurrentIssueNotify ret = new LcClCurrentIssueNotify(ref reserved);
			// Without this call the wrapper would not take on the ownership recorded in the init
			// record, and release of the native object would not follow the wrapper.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		#endregion Static Methods

		#region Constructors and Finalizer
		/// <summary>
		/// Protected so wrappers are made only through InternalFactory, which also claims
		/// ownership; a direct construction would skip that step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcClCurrentIssueNotify(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init): base(ref init)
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
			// Marshalled as a one-byte bool so native callers read a single byte rather than a
			// four-byte value.
			[return: MarshalAs(UnmanagedType.U1)]
			get { unsafe { return false; } }
		}
		#endregion Non-virtual Methods

		#region Internal Methods
		/// <summary>
		/// The returned pointer is valid only while this wrapper is alive; callers keep the wrapper
		/// reachable until the native call returns.
		/// </summary>
		internal unsafe global::LcClCurrentIssueNotify* GetNativePtr()
		{
			unsafe { return (global::LcClCurrentIssueNotify*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
		}
		#endregion Internal Methods
	}
}
