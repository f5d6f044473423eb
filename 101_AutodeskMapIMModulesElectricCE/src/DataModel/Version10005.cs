using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// This class is based on the class DocumentStructureUpdateVersionBase and provides specific properties
    /// and methods to update the document structure.
    /// </summary>
	public class Version10005 : DocumentStructureUpdateVersionBase
	{
		#region Properties

		/// <summary>
        /// This property returns the version number of the data model version
		/// </summary>
		public override VersionNumber Version => new(1, 0, 5);

		/// <summary>
        /// This property provides a commentary corresponding to this update structure version
		/// </summary>
		public override string Commentary => Properties.Resources.Version10005Description;

        /// <summary>
        /// This property tells if updates has to be applied to this database.
        /// </summary>
        public override bool UpdateCondition => true;

        #endregion

        #region Methods

        /// <summary>
        /// This method updates the structure version each.
        /// </summary>
        public override void UpdateStructure()
		{
			// Only one rule is added in version 1.0.5.
			var fertigungsregeln = new FeatureRules();

			// Name of used tables
			var pointFc = TBConnection.FeatureClasses["EL_POINT"];

			// BEFORE_INSERT_UPDATE POINT_DUBLETS
			AddFeatureRule(fertigungsregeln.ForbidDuplicateDevice_BIU, pointFc);
		}

		#endregion

	}
}
