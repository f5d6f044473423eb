/*
 * Wraps a native target handler handle as the base for LcOpSwigTargetHandler. Beyond the factory
 * it exposes a constant false IsReadOnly and the raw native pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcOpTargetHandler : NativeHandle
    {
	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    protected LcOpTargetHandler(ref NativeHandleInit init)
		    : base(ref init)
	    {            
	    }

	    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
	    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
	    {
		    // Builds the wrapper from the supplied init data; the value from GetOwnership is
		    // discarded.
		    var p = new LcOpTargetHandler(ref reserved);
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
				// Returns false for every instance, without asking the native side.
				return false;
			}
	    }
        
	    /// <summary>
	    /// Hidden in LcOpSwigTargetHandler by a version that returns the derived native pointer
	    /// type.
	    /// </summary>
	    internal unsafe global::LcOpTargetHandler* GetNativePtr()
	    {
            global::LcOpTargetHandler* value = (global::LcOpTargetHandler*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return value;
	    }
    }
}
