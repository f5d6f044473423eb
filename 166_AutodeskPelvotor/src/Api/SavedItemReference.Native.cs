using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
	/// <summary>
	/// The members of SavedItemReference that read its native path.
	/// </summary>
	public partial class SavedItemReference
	{
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool IsNullImpl()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			bool isNull = NativeMethods.ElementItemPathIsNull(GetNativePtr());
			GC.KeepAlive(this);
			return isNull;
		}

		/// <summary>
		/// The path from the document's saved items down to the item, one step a line.
		/// </summary>
		private unsafe string GetPath()
		{
			NativeHandleImpl.RuntimeChecks(this, true);
			char* path = NativeMethods.ElementItemPathGetPath(GetNativePtr());
			GC.KeepAlive(this);
			return null == path ? string.Empty : new string(path);
		}
	}
}
