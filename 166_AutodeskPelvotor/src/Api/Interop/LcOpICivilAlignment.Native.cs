using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// The member of LcOpICivilAlignment that no file held: its creator from a native pointer, which
	/// LcOpCivilAlignmentElement.GetAlignment calls.
	/// </summary>
	public partial class LcOpICivilAlignment
	{
		public static unsafe LcOpICivilAlignment InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			if (IntPtr.Zero == handleIn)
			{
				return null;
			}
			var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
			return (LcOpICivilAlignment)InternalFactory(ref init);
		}
	}
}
