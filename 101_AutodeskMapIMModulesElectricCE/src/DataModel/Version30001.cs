/*
 * Adds the MoveStructurePoint_BU and MoveStructurePoint_AU rules to the EL_STR_POINT feature
 * class, if it exists, as update version 3.0.1.
 */
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using System;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Version 3.0.1.
    /// </summary>
    public class Version30001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version number for this DocumentStructureUpdateVersion.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 1);
            }
        }

        public override string Commentary => Properties.Resources.Version20057Description_AddsFeatureRulesToTheStructuralNodeFeatureClass;

        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the TB connection structure with changes made in this version number.
        /// </summary>
        public override void UpdateStructure()
        {
            FeatureRules featureRules = new FeatureRules();

            FeatureClass jobTicketLineFeatureClass = TBConnection.FeatureClasses["EL_STR_POINT"];
            // When EL_STR_POINT is missing, no rule is added and the update finishes without
            // changing anything.
            if (jobTicketLineFeatureClass != null)
            {
                // Both move rules are added together, so the class gets the pair or neither of
                // them.
                AddFeatureRule(featureRules.MoveStructurePoint_BU, jobTicketLineFeatureClass);
                AddFeatureRule(featureRules.MoveStructurePoint_AU, jobTicketLineFeatureClass);
            }
        }
    }
}
