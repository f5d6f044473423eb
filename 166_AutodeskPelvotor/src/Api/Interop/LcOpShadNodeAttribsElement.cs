/*
 * Wraps a native element of the ShadNodeAttribs kind as an LcOpDeltaElement subclass. The only
 * members it adds are its factory, a constant false IsReadOnly and a GetNativePtr returning its
 * own native pointer type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Element based on the ShadNodeAttribs.
    /// </summary>
    public class LcOpShadNodeAttribsElement : LcOpDeltaElement
    {
	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpShadNodeAttribsElement(ref NativeHandleInit init)
		    : base(ref init)
	    {            
	    }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	    {
		    // Passes the init data to the protected constructor, which hands it up to
		    // LcOpDeltaElement; the ownership read afterwards is discarded.
		    var p = new LcOpShadNodeAttribsElement(ref reserved);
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
			    // Fixed false for every instance; the native element is not consulted.
			    return false;
		    }
        }
        
	    /// <summary>
	    /// Reads the stored handle unchecked, so a cleared wrapper yields a null pointer.
	    /// </summary>
	    internal unsafe global::LcOpShadNodeAttribsElement* GetNativePtr()
	    {
            global::LcOpShadNodeAttribsElement* value = (global::LcOpShadNodeAttribsElement*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
	    }
    }
}
