using System;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	[StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
	public class Version10016 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(1, 0, 16);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version10016Description;

		/// <summary>
		/// Set new option values for new WasteWaterOptions
		/// </summary>
		/// <param name="status"></param>
		public override void UpdateStructure(IStatusDisplay status)
		{
			// The status display is required even though it is not used below.
			if (status == null)
				throw new ArgumentNullException("status");

			var wwOptions = new WasteWaterOptions(TBConnection);
			// Defaults are written only when no earlier value has been stored, so settings that
			// already exist are kept; both options follow the single persisted flag of the first
			// one.
			if (!wwOptions.ComputeSectionAttributePrioritiesAlreadyPersisted) // Missing special handling for not present setting: if there is no previous setting then default
			{
				wwOptions.ComputeSectionAttributePriorities = wwOptions.ComputeSectionAttributePrioritiesDefault;
				wwOptions.CopyInputZtoStartZandOutputZtoEndZ = wwOptions.CopyInputZtoStartZandOutputZtoEndZDefault;
			}
		}
	}
}
