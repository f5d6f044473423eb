using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Api.Interop {
	/// <summary>
	/// Type-specific class wrapping API representation of "LcClClashProgress" (see NativeHandle) - An object to control and query the progress of a clash calculation (usually provided by a gui)<br/>

	/// </summary>
	public class LcClClashProgress : Autodesk.Pelvotor.Api.NativeHandle {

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
			// Only this factory creates progress wrappers here; ownership is claimed right after
			// the wrapper is built.
			LcClClashProgress ret = new LcClClashProgress(ref reserved);
			// Without this call the wrapper would not take on the ownership recorded in the init
			// record.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
			return ret;
		}

		#endregion Static Methods

		#region Constructors and Finalizer
		/// <summary>
		/// Protected so construction goes through InternalFactory and its ownership step.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),
		SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcClClashProgress(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init): base(ref init)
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
		internal unsafe global::LcClClashProgress* GetNativePtr()
		{
			// The pointer is valid only while this wrapper lives; callers keep it reachable across
			// the native call.
			unsafe { return (global::LcClClashProgress*)(System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this); }
		}
		#endregion Internal Methods
	}
}
