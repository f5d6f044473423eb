using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// The member of LcOpModel that reads its native transform.
	/// </summary>
	public partial class LcOpModel
	{
		unsafe Transform3D GetTransform()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			var transform = NativeMethods.ModelGetTransform(GetNativePtr());
			GC.KeepAlive(this);
			return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eEXTERNAL, this);
		}
	}
}
