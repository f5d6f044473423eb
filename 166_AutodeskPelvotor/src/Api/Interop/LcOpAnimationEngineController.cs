using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	///  Animation Controller that controls the passage of time.
	/// </summary>
	public class LcOpAnimationEngineController : LcOpAnimationControllerBase
	{
		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationEngineController(ref NativeHandleInit init)
			: base(ref init)
		{            
		}

		/// <summary>
		/// Factory used by the interop layer; ownership comes from the init block, the same as the
		/// other controllers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var p = new LcOpAnimationEngineController(ref reserved);
			NativeHandleImpl.GetOwnership(p);
			return p;
		}

		/// <summary>
		/// Returns <see langword="true"/> if the element is not able to be modified or deleted.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Can be thrown by the getter.</exception>
		public override bool IsReadOnly
		{
            // Marshalled as a one-byte boolean to match the native bool size.
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Always writable from the managed side, because the getter never asks native
				// code.
				return false;
			}
		}
        
		/// <summary>
		/// Hides the base accessor so callers get the engine controller's native type; the pointer
		/// is valid only while this wrapper is alive.
		/// </summary>
		internal new unsafe global::LcOpAnimationEngineController* GetNativePtr()
		{
            global::LcOpAnimationEngineController* value = (global::LcOpAnimationEngineController*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
		}
	}
}
