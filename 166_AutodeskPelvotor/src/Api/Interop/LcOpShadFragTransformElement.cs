using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Shading-fragment transform element with static helpers for creating it and querying its
    /// class.
    /// </summary>
    public partial class LcOpShadFragTransformElement : LcOpElement
    {
	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpShadFragTransformElement(ref NativeHandleInit init)
		    : base(ref init)
	    {            
	    }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	    {
		    var p = new LcOpShadFragTransformElement(ref reserved);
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
			    return false;
		    }
        }
        
	    internal unsafe global::LcOpShadFragTransformElement* GetNativePtr()
	    {
            global::LcOpShadFragTransformElement* value = (global::LcOpShadFragTransformElement*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
	    }


		/// <summary>
		/// Create a new transform element.
		/// </summary>
		public static unsafe LcOpElement Create()
		{
			return LcOpElement.InternalCreator((IntPtr)global::LcOpShadFragTransformElement.Create(), NativeHandleOwnership.eEXTERNAL, null);
		}


		/// <summary>
		/// Return the class for this element type.
		/// </summary>
		public static unsafe LcOpElementClass GetClass()
		{
			// The class object is wrapped as eEXTERNAL with no parent, so the wrapper never frees
			// it.
			return LcOpElementClass.InternalCreator((IntPtr)global::LcOpShadFragTransformElement.GetClass(), NativeHandleOwnership.eEXTERNAL, null); 
		}

		/// <summary>
		/// Returns the name of the element class.
		/// </summary>
		public static unsafe string GetElementClassName()
		{
            // Dereferences the returned native string object and converts it as ASCII text.
            return NativeHandleImpl.MarshalFromAscii(*global::LcOpShadFragTransformElement.GetElementClassName());
		}
    }
}
