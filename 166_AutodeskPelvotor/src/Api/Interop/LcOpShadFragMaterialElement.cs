/*
 * Wraps a native material element as an LcOpElement subclass. Beyond construction through
 * InternalFactory, it only reports IsReadOnly as false and returns its raw native pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcOpShadFragMaterialElement : LcOpElement
	{
		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpShadFragMaterialElement(ref NativeHandleInit init)
			: base(ref init)
		{            
		}

		[EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			// Builds the wrapper from the caller's init data and returns it as a plain
			// NativeHandle.
			var p = new LcOpShadFragMaterialElement(ref reserved);
			NativeHandleImpl.GetOwnership(p);
			return p;
		}

		/// <summary>
		/// Returns <see langword="true"/> if the element is not able to be modified or deleted.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Can be thrown by the getter.</exception>
		public override bool IsReadOnly
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Constant false for every instance; nothing is read from the native element.
				return false;
			}
		}
        
		/// <summary>
		/// Reads the raw handle through NativeHandleImpl and returns it unchecked, so a cleared
		/// handle comes back as null.
		/// </summary>
		internal unsafe global::LcOpShadFragMaterialElement* GetNativePtr()
		{
            global::LcOpShadFragMaterialElement* value = (global::LcOpShadFragMaterialElement*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
		}
	}
}
