/*
 * Fills the LABEL_TEXT attribute of cross section and segment label features with text about
 * conduits and conductors, just before the features are inserted or updated. Two rule handlers
 * filter the incoming features by feature class and LABEL_DEF_ID, and turn the id into a colour
 * flag and a style index. Two private helpers then get database-specific duct and conductor format
 * strings and pass them, with the parent FID, to the CrossSectionLabel API. Features that fail the
 * filter, or whose id is not in a handled range, keep their text.
 */
using System;
using Autodesk.Map.IM.BaseFeatureRules;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.DAL;
using Autodesk.Map.IM.Utilities;

using Autodesk.Map.IM.LogicalTopology.FeatureRules; //for old style event arguments

namespace Autodesk.Map.IM.Modules.Electric.Common.Utils
{
    /// <summary>
    /// This rule fills the label text of cross section and segment labels with
    /// information about the conduits and conductors.
    /// </summary>
    public class CrossSectionLabelRule : FeatureRulePlugIn, ILabelTextFeatureRule
    {
        /// <summary>
        /// Passed as the rule version in both rule definition attributes below, so the cross
        /// section and segment rules share one version value.
        /// </summary>
        private const string versionNumber = "8.00.08";

        #region Cross Section rules
        /// <summary>
        /// Runs for every rule trigger event before insert or update; the rule engine hands over an
        /// array of event arguments, and each feature in it is handled on its own.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDef(80, "SetCrossSectionLabelText_BIU", "CrossSectionLabelTextBeforeInsertUpdate",
            RuleTriggerEvent.All, versionNumber, Group = "CrossSectionLabelText")]
        void SetCrossSectionLabelText_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var args in eventArgs)
            {
                var label = args.Feature;
                // Only features whose FID is not -1 and that belong to EL_CS_ORIGIN_TBL are
                // processed. The feature class is fetched from the connection on each pass through
                // the loop.
                if (label.FID != -1 && label.FeatureClass == Connection.FeatureClasses.Get("EL_CS_ORIGIN_TBL"))
                {
                    Autodesk.Map.IM.Data.Attribute attr = label.Attributes["LABEL_DEF_ID"];
                    // A missing or DB-null LABEL_DEF_ID leaves the label text as it is.
                    if (attr != null && !attr.IsDBNull)
                    {
                        var id = attr.ValueLong;
                        // Ids map in pairs: the even id gives no colour and the odd id gives
                        // colour, and the style index rises by one every two ids. For example, 893
                        // is 890 + 3, which gives style 3 / 2 = 1 with colour. Any id outside
                        // 890–897 matches no case, so nothing changes.
                        switch (id)
                        {
                            case 890:
                                this.SetCrossSectionComplexLabelText(label, false, 0);
                                break;
                            case 891:
                                this.SetCrossSectionComplexLabelText(label, true, 0);
                                break;
                            case 892:
                                this.SetCrossSectionComplexLabelText(label, false, 1);
                                break;
                            case 893:
                                this.SetCrossSectionComplexLabelText(label, true, 1);
                                break;
                            case 894:
                                this.SetCrossSectionComplexLabelText(label, false, 2);
                                break;
                            case 895:
                                this.SetCrossSectionComplexLabelText(label, true, 2);
                                break;
                            case 896:
                                this.SetCrossSectionComplexLabelText(label, false, 3);
                                break;
                            case 897:
                                this.SetCrossSectionComplexLabelText(label, true, 3);
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Segment rules
        [BeforeInsertUpdateFeatureRuleDef(80, "SetSegmentLabelText_BIU", "SegmentLabelTextBeforeInsertUpdate",
            RuleTriggerEvent.All, versionNumber, Group = "SegmentLabelText")]
        void SetSegmentLabelText_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var args in eventArgs)
            {
                var label = args.Feature;
                // Same filter as the cross section rule, but for features of EL_SEGMENT_TBL.
                if (label.FID != -1 && label.FeatureClass == Connection.FeatureClasses.Get("EL_SEGMENT_TBL"))
                {
                    Autodesk.Map.IM.Data.Attribute attr = label.Attributes["LABEL_DEF_ID"];
                    if (attr != null && !attr.IsDBNull)
                    {
                        var id = attr.ValueLong;
                        // Same pairing scheme over 880–887. For example, 884 is 880 + 4, which
                        // gives style 2 with no colour.
                        switch (id)
                        {
                            case 880:
                                this.SetSegmentCsComplexLabelText(label, false, 0);
                                break;
                            case 881:
                                this.SetSegmentCsComplexLabelText(label, true, 0);
                                break;
                            case 882:
                                this.SetSegmentCsComplexLabelText(label, false, 1);
                                break;
                            case 883:
                                this.SetSegmentCsComplexLabelText(label, true, 1);
                                break;
                            case 884:
                                this.SetSegmentCsComplexLabelText(label, false, 2);
                                break;
                            case 885:
                                this.SetSegmentCsComplexLabelText(label, true, 2);
                                break;
                            case 886:
                                this.SetSegmentCsComplexLabelText(label, false, 3);
                                break;
                            case 887:
                                this.SetSegmentCsComplexLabelText(label, true, 3);
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Sets the label text of a cross section label
        /// </summary>
        /// <param name="label"></param>
        /// <param name="useColor"></param>
        /// <param name="style"></param>
        private void SetCrossSectionComplexLabelText(Data.Feature label, bool useColor, int style)
        {
            // The database-specific helper is resolved from the label's own connection on every
            // call, so the format strings match that connection's database.
            IElectricDbSpecifics dbSpecifics = ElectricDbSpecificsFactory.GetElectricDbSpecifics(label.FeatureClass.Connection);

            string ductFormat = dbSpecifics.GetCrossSectionDuctSqlLabelText(label.FeatureClass.Connection);
            string conductorFormat = dbSpecifics.GetCrossSectionConductorSqlLabelText(label.FeatureClass.Connection);

            // FID_PARENT is read as the id of the cross section whose contents the text describes.
            var csFid = label.Attributes.Get("FID_PARENT").ValueLong;
            // The text lookup uses the rule's Connection, while the format strings come from the
            // label's connection.
            var newText = Autodesk.Map.IM.Modules.Electric.Common.API.CrossSectionLabel.GetCsLabelText(this.Connection, csFid, ductFormat, conductorFormat, useColor, style);
            var txtAttr = label.Attributes.Get("LABEL_TEXT");
            // Only the attribute value is set here; nothing in this method stores the feature.
            txtAttr.Value = newText;
        }

        /// <summary>
        /// Segment counterpart of the method above. It uses the segment duct and conductor formats
        /// and GetSegmentCsLabelText, and still passes the label's FID_PARENT as the cross section
        /// id.
        /// </summary>
        private void SetSegmentCsComplexLabelText(Data.Feature label, bool useColor, int style)
        {
            IElectricDbSpecifics dbSpecifics = ElectricDbSpecificsFactory.GetElectricDbSpecifics(label.FeatureClass.Connection);

            string ductFormat = dbSpecifics.GetSegmentDuctSqlLabelText(label.FeatureClass.Connection);
            string conductorFormat = dbSpecifics.GetSegmentConductorSqlLabelText(label.FeatureClass.Connection);

            var csFid = label.Attributes.Get("FID_PARENT").ValueLong;
            var newText = Autodesk.Map.IM.Modules.Electric.Common.API.CrossSectionLabel.GetSegmentCsLabelText(this.Connection, csFid, ductFormat, conductorFormat, useColor, style);
            var txtAttr = label.Attributes.Get("LABEL_TEXT");
            // The new text replaces any existing LABEL_TEXT outright; the old value is not merged
            // into it.
            txtAttr.Value = newText;
        }
        #endregion
    }
}
