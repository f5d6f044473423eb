using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
	/// <summary>
	/// This class is based on the class DocumentStructureUpdateVersionBase and provides specific properties and methods to update the document structure.
	/// <remarks>This class represents the first version of the xml-based update of the cable editor module</remarks>
	/// </summary>
	public class Version10001 : DocumentStructureUpdateVersionBase
	{
		#region Properties

		/// <summary>
		/// This property provides the current version of this update structure version
		/// </summary>
		public override VersionNumber Version
		{
			// Version 1.0.1 is the first step of this module's update history.
			get { return new VersionNumber(1, 0, 1); }
		}

		/// <summary>
        /// This property provides a commentary corresponding to this update structure version
        /// </summary>
		public override string Commentary
		{
			get { return Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources.Version10001Description; }
		}

		/// <summary>
        /// This property tells if updates have to be applied to this database. It is always true in current version.
        /// </summary>
		public override bool UpdateCondition
		{
			// Always true, so these rules are added whenever this version is applied.
			get { return true; }
		}
		#endregion

		#region Methods

		/// <summary>
        /// This method updates the structure version each.
        /// </summary>
		public override void UpdateStructure()
		{
            // All rules below come from this one FeatureRules instance; each one is bound to the
            // feature class it fires on.
            FeatureRules fertigungsregeln = new FeatureRules();

			// Name of used tables
			FeatureClass segmentFc = TBConnection.FeatureClasses["EL_SEGMENT"];
			FeatureClass poleFc = TBConnection.FeatureClasses["EL_POLE"];
			FeatureClass towerFc = TBConnection.FeatureClasses["EL_TOWER"];
			FeatureClass ductFc = TBConnection.FeatureClasses["EL_DUCT"];
			FeatureClass conductorFc = TBConnection.FeatureClasses["EL_CONDUCTOR"];
			FeatureClass snappointFc = TBConnection.FeatureClasses["EL_SNAPPOINT"];
        	FeatureClass csDuctFc = TBConnection.FeatureClasses["EL_CS_DUCT"];
        	FeatureClass csConductorFc = TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
        	FeatureClass csOriginFc = TBConnection.FeatureClasses["EL_CS_ORIGIN"];
        	FeatureClass maintenanceFc = TBConnection.FeatureClasses["EL_MAINTENANCE"];
        	FeatureClass structureLineFc = TBConnection.FeatureClasses["EL_STR_LINE"];
        	FeatureClass structurePointFc = TBConnection.FeatureClasses["EL_STR_POINT"];
			FeatureClass elementLineFc = TBConnection.FeatureClasses["EL_LINE"];


            #region Segment

            // BU SEGMENT
			this.AddFeatureRule(fertigungsregeln.CreateSegmentCrossSection_BU, segmentFc);

			// AU SEGMENT
			this.AddFeatureRule(fertigungsregeln.CreateSegmentCrossSection_AU, segmentFc);

			// BD SEGMENT
			this.AddFeatureRule(fertigungsregeln.DeleteSegment_BD, segmentFc);

			// SEGMENT BORDERS
			this.AddFeatureRule(fertigungsregeln.CreateSegmentBorders_BI, segmentFc);
			// Segment borders are kept in step from both sides: rules fire on segment changes and
			// on structure line changes.
			this.AddFeatureRule(fertigungsregeln.UpdateSegmentBorders_Segment_BU, segmentFc);
			this.AddFeatureRule(fertigungsregeln.UpdateSegmentBorders_StrLine_BU, structureLineFc);

			// Border deletion is hooked before and after delete on both structure lines and
			// segments, so removing either side clears the borders.
			this.AddFeatureRule(fertigungsregeln.DeleteSegmentBorders_BD, structureLineFc);
        	this.AddFeatureRule(fertigungsregeln.DeleteSegmentBorders_AD, structureLineFc);
        	this.AddFeatureRule(fertigungsregeln.DeleteSegmentBorders_BD, segmentFc);
        	this.AddFeatureRule(fertigungsregeln.DeleteSegmentBorders_AD, segmentFc);

		    // BD STRUCTURE LINE
			this.AddFeatureRule(fertigungsregeln.DeleteStructureLine_BD, structureLineFc);

			// BD ELEMENT LINE
			this.AddFeatureRule(fertigungsregeln.DeleteElLine_BD, elementLineFc);


            #endregion Segment

            #region CsOrigin

        	// BU MOVE CSLEGENDDECO
			this.AddFeatureRule(fertigungsregeln.MoveCsLegendDecoration_BU, csOriginFc);

			// BU CS_ORIGIN
			this.AddFeatureRule(fertigungsregeln.ScaleCrossSection_BU, csOriginFc);

            #endregion CsOrigin

            #region CsDuct

			// BU CS_DUCT
			this.AddFeatureRule(fertigungsregeln.CreateDuctCrossSection_BU, ductFc);

            #endregion CsDuct

            #region CsConductor

			// BD DELETE_CS_CONDUCTOR
			this.AddFeatureRule(fertigungsregeln.DeleteCSConductor_BD, csConductorFc);

			// BD/AD DELETE_CONDUCTOR
			this.AddFeatureRule(fertigungsregeln.DeleteConductor_BD, conductorFc);
        	// Conductor, duct and cross-section duct deletes each get a before and an after rule;
        	// removing one half leaves the deletion handled only partly.
        	this.AddFeatureRule(fertigungsregeln.DeleteConductor_AD, conductorFc);

			// BD/AD DELETE_DUCT
            this.AddFeatureRule(fertigungsregeln.DeleteDuct_BD, ductFc);
        	this.AddFeatureRule(fertigungsregeln.DeleteDuct_AD, ductFc);

			// Cross-section duct rules are bound to EL_CS_DUCT, while the duct cross-section
			// creation above fires on EL_DUCT updates.
			this.AddFeatureRule(fertigungsregeln.DeleteCSDuct_BD, csDuctFc);
        	this.AddFeatureRule(fertigungsregeln.DeleteCSDuct_AD, csDuctFc);

            #endregion CsConductor

            #region Snappoint

			// BUMoveAccordingSnappoint
			this.AddFeatureRule(fertigungsregeln.MoveAccordingSnappoint_BU, snappointFc);

            #endregion Snappoint

            #region Structure Point

        	// BD DeleteStructurePoint
			this.AddFeatureRule(fertigungsregeln.DeleteStructurePoint_BD, structurePointFc);

		    #endregion Structure Point

		}

		#endregion

	}
}
