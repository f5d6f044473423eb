using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
	/// <summary>
	/// The factory that wraps a native data source field.
	/// </summary>
	public partial class TimelinerDataSourceField
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var field = new TimelinerDataSourceField(ref reserved);
			NativeHandleImpl.GetOwnership(field);
			return field;
		}
	}
}
