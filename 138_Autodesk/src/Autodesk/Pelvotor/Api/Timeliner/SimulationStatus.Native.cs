/*
 * Wraps native simulation status handles and writes the appearance name to the native record.
 * InternalCreator returns null for a null pointer and otherwise hands the pointer, ownership and
 * parent to InternalFactory.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
	/// <summary>
	/// The members of SimulationStatus that make, wrap or write its native record.
	/// </summary>
	public partial class SimulationStatus
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe SimulationStatus InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			if (null == handleIn.ToPointer())
			{
				return null;
			}
			var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
			return (SimulationStatus)InternalFactory(ref init);
		}

		private unsafe void SetSimulationAppearanceName(string name)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			if (null == name)
			{
				throw new ArgumentNullException("name");
			}
			// The string is pinned only for the native call, which receives a pointer to its
			// characters.
			fixed (char* text = name)
			{
				global::Module1.xn(GetNativePtr(), text);
			}
			// Keeps the wrapper from being finalized while native code still works on its pointer.
			GC.KeepAlive(this);
		}
	}
}
