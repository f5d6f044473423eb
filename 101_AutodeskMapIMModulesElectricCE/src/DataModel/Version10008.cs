/*
 * Upgrades a document to structure version 1.0.8 by attaching the two move-according-segment
 * feature rules from a new FeatureRules instance to the EL_STR_LINE feature class. The step runs
 * unconditionally.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10008 : DocumentStructureUpdateVersionBase
    {
        #region Versionning
        public override VersionNumber Version
        {
            get 
            {
                return new VersionNumber(1, 0, 8);
            }
        }

        public override string Commentary
        {
            get 
            {
                return Properties.Resources.Version10008Description;
            }
        }

        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        public override void UpdateStructure()
        {
            FeatureRules moveAccordingSegmentRules = new FeatureRules();
            // The class is looked up by its table name, and both rules below are attached to this
            // one object.
            FeatureClass lineConductorClass = this.TBConnection.FeatureClasses["EL_STR_LINE"];
            
            //Structure Line
            this.AddFeatureRule(moveAccordingSegmentRules.MoveAccordingSegment_BU, lineConductorClass);
            // The _BU and _AU rules are added as a pair, so both end up registered on the same
            // class.
            this.AddFeatureRule(moveAccordingSegmentRules.MoveAccordingSegment_AU, lineConductorClass);
        }
        #endregion
    }
}
