/*
 * Wraps a native target handler subtype derived from LcOpTargetHandler. It adds only its own
 * factory, a constant false IsReadOnly and a GetNativePtr that hides the base version to return
 * its own native pointer type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpSwigTargetHandler : LcOpTargetHandler
    {
	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpSwigTargetHandler(ref NativeHandleInit init)
		    : base(ref init)
	    {            
	    }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	    {
		    // Builds the subtype wrapper from the caller's init data; the ownership read
		    // afterwards is not used.
		    var p = new LcOpSwigTargetHandler(ref reserved);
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
			    // Always false, with no native call.
			    return false;
		    }
        }
        
	    /// <summary>
	    /// Marked new because LcOpTargetHandler already defines GetNativePtr; this version returns
	    /// the subtype's native pointer.
	    /// </summary>
	    internal new unsafe global::LcOpSwigTargetHandler* GetNativePtr()
	    {
            global::LcOpSwigTargetHandler* value = (global::LcOpSwigTargetHandler*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
	    }
    }
}
