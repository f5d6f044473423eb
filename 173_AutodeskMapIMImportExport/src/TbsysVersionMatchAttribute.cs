using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;

namespace Autodesk.Map.IM.ImportExport {
	/// <summary>
	/// TBSYS match. Any exports relying on features which are not (yet)
	/// properly supported by IM.Data or MCDB (or database schema definitions/versions)
	/// aren't able to be exported with this API.
	/// </summary>
	/// <remarks>
	/// These two attributes are only two examples which obviously won't be prerequisites
	/// ever, hence shouldn't be used any longer - everything is build on top of the tbsys
	/// data schema!
	/// </remarks>
	/// <cref="MissingPrerequisitesException"/>
	/// <cref="PrerequisiteAttribute"/>
	/// <cref="AdditionalPrerequisiteAttribute"/>
	[AttributeUsage(AttributeTargets.Class)]
	public class TbsysVersionMatchAttribute : PrerequisiteAttribute {
		/// <summary>
		/// Carries no data; its presence on a class is the whole signal.
		/// </summary>
		public TbsysVersionMatchAttribute() {}
	}
}
