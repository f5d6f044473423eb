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
		/// <summary>
		/// A reference to the item at a path under a document part's element.
		/// </summary>
		public SavedItemReference(string documentPartId, string path) : this(ref NewPath(documentPartId, path))
		{
		}

		private static unsafe ref NativeHandleInit NewPath(string documentPartId, string path)
		{
			var init = new NativeHandleInit[1];
			fixed (char* element = documentPartId ?? string.Empty)
			fixed (char* text = path ?? string.Empty)
			{
				init[0].NativePtr = NativeMethods.ElementItemPathNew(element, text);
			}
			init[0].Ownership = NativeHandleOwnership.eWRAPPER;
			return ref init[0];
		}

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
