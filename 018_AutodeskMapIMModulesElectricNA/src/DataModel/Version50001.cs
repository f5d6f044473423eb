using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;
using System;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	/// <summary>
	/// Upate from <see cref="VersionNumber"/> 4.0.2 to <see cref="VersionNumber"/> 5.0.1
	/// </summary>
	public class Version50001 : Common_V40001_50001
	{
		/// <inheritdoc/>
		public override VersionNumber Version
		{
			get { return new VersionNumber(5, 0, 1); }
		}
	}
}
