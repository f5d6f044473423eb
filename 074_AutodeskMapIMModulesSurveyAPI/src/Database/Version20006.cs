/*
 * Upgrades the survey database structure to version 2.0.6. It adds a nullable link column
 * FID_NETPLAN_LINE to TB_SUR_CONTROL_DISTANCE and two nullable integer columns to
 * TB_SUR_NETPLAN_LINE, relates the two classes, and redefines two views to expose the new line
 * columns. UpdateStructure runs these steps in an order where columns exist before the relation
 * and views that use them. Captions, descriptions and view captions come from the DBResources
 * resource set through GetString, which creates its manager on first use and throws when a key is
 * missing. The column and relation steps first check whether the item exists, so running again
 * skips what is already present.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Survey.API.Database;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// Database structure version information class.
    /// </summary>
    public class Version20006 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Database resources manager.
        /// </summary>
        private ResourceManager dbResourcesManager = null;

        /// <summary>
        /// Get string resources for database resources.
        /// </summary>
        /// <param name="keyName">Resource key name.</param>
        /// <returns>Resource value that is string type, it can not be null.</returns>
        private string GetString(string keyName)
        {
            if (dbResourcesManager == null)
            {
                // The manager is created once per instance and reused by every later GetString
                // call.
                dbResourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.Survey.API.Database.DBResources", GetType().Assembly);
                if (dbResourcesManager == null)
                {
                    throw new UnexpectedException("Missing database resources.");
                }
            }

            // The lookup uses the culture of the module's Resources class, and a missing key
            // throws instead of returning null.
            string value = dbResourcesManager.GetString(keyName, Resources.Culture);
            if (value == null)
            {
                throw new UnexpectedException(string.Format("Missing item [{0}] in the database resources.", keyName));
            }
            return (string)value;
        }

        /// <summary>
        /// Gets the version of this class.
        /// </summary>        
        public override VersionNumber Version
        {
            // This step identifies itself as structure version 2.0.6.
            get { return new VersionNumber(2, 0, 6); }
        }

        /// <summary>
        /// Gets the version commentary, what has been modified between this version and prior versions, including things like : the tables/fields/constraints/relations/views/fc/rules added/deleted/modified.
        /// </summary>        
        public override string Commentary
        {
            get { return Resources.Version20006Description; }
        }

        /// <summary>
        /// Gets a value indicating whether true the structure fits version requirements.
        /// </summary>        
        public override bool UpdateCondition
        {
            // The step has no precondition and always reports that it applies.
            get { return true; }
        }

        /// <summary>
        /// Update the structure file to comply with new version requirements.
        /// </summary>
        public override void UpdateStructure()
        {
            // Both column steps must run first. The relation needs FID_NETPLAN_LINE, and the views
            // select TYPE_CONTROLDISTANCE and CONTROLDISTANCE_RESULT.
            updateFCTB_SUR_NETPLAN_LINE();
            updateFCTB_SUR_CONTROL_DISTANCE();
            AddUpdateRelations();
            updateViewTB_SUR_V_NETPLAN_LINE();
            updateViewTB_SUR_V_NETPLAN_POINT();
        }

        /// <summary>
        /// Update Featureclass TB_SUR_CONTROL_DISTANCE. 
        /// </summary>
        /// <returns>Updated Featureclass object.</returns>
        private FeatureClass updateFCTB_SUR_CONTROL_DISTANCE()
        {
            Autodesk.Map.IM.Data.Attribute attr = null;

            // A missing feature class stops the upgrade with StructureUpdateException.
            FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_CONTROL_DISTANCE"];
            if (fc == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_CONTROL_DISTANCE"));
            }

            //Add nullable field FID_NETPLAN_LINE with default null
            if (!fc.Attributes.Contains("FID_NETPLAN_LINE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fc, "FID_NETPLAN_LINE", DataType.Integer);
                attr.Caption = GetString("attrFID_NETPLAN_LINECaption");
                attr.Description = GetString("attrFID_NETPLAN_LINEDescription");
                // A default other than null or the text "null" is replaced by the text "null".
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (attr.Nullable != true)
                {
                    attr.Nullable = true;
                }
                // Length 22, precision 10 and scale 0 make the column a whole number of up to 10
                // digits, able to hold a line FID.
                if (attr.Length != 22)
                {
                    attr.Length = 22;
                }
                if (attr.Precision != 10)
                {
                    attr.Precision = 10;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                fc.Attributes.Add(attr);
            }

            return fc;
        }

        /// <summary>
        /// Update Featureclass TB_SUR_NETPLAN_LINE. 
        /// </summary>
        /// <returns>Updated Featureclass object.</returns>
        private FeatureClass updateFCTB_SUR_NETPLAN_LINE()
        {
            Autodesk.Map.IM.Data.Attribute attr = null;

            FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_NETPLAN_LINE"];
            if (fc == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_NETPLAN_LINE"));
            }

            //Add new fields
            if (!fc.Attributes.Contains("TYPE_CONTROLDISTANCE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fc, "TYPE_CONTROLDISTANCE", DataType.Integer);
                attr.Caption = GetString("attrTYPE_CONTROLDISTANCECaption");
                attr.Description = GetString("attrTYPE_CONTROLDISTANCEDescription");
                if (attr.Nullable != true)
                {
                    attr.Nullable = true;
                }
                if (attr.Length != 22)
                {
                    attr.Length = 22;
                }
                // Precision 1 with scale 0 limits the column to a single digit.
                if (attr.Precision != 1)
                {
                    attr.Precision = 1;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                fc.Attributes.Add(attr);
            }

            if (!fc.Attributes.Contains("CONTROLDISTANCE_RESULT"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fc, "CONTROLDISTANCE_RESULT", DataType.Integer);
                attr.Caption = GetString("attrCONTROLDISTANCE_RESULTCaption");
                attr.Description = GetString("attrCONTROLDISTANCE_RESULTDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (attr.Nullable != true)
                {
                    attr.Nullable = true;
                }                
                if (attr.Precision != 1)
                {
                    attr.Precision = 1;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                fc.Attributes.Add(attr);
            }         

            return fc;
        }

        /// <summary>
        /// Add update relations. 
        /// </summary>
        private void AddUpdateRelations()
        {
            Relation relation = null;

            //TB_SUR_NETPLAN_LINE to TB_SUR_CONTROL_DISTANCE
            relation = TBConnection.Relations["TB_SUR_CONTROL_DISTANCE", "FID_NETPLAN_LINE", "TB_SUR_NETPLAN_LINE", "FID"];
            if (relation == null)
            {
                relation = AddAttributeRelation("TB_SUR_CONTROL_DISTANCE", "FID_NETPLAN_LINE", "TB_SUR_NETPLAN_LINE", "FID", "L");
                // A new relation is forced active and saved with Update.
                if (relation.Active != true)
                {
                    relation.Active = true;
                }
                relation.Update();
            }
        }

        /// <summary>
        /// Update view TB_SUR_V_NETPLAN_LINE. 
        /// </summary>
        internal void updateViewTB_SUR_V_NETPLAN_LINE()
        {
            // The line view joins line geometry, line attributes and the calculation project. It
            // renames MAX_WI and MIN_ZI as thresholds, and through the WHERE clause it keeps only
            // lines that have a matching calculation project.
            string sqlText = @"select a.FID, a.GEOM, a.TYPE_LINE, b.TYPE_HZ_MEASURE, b.TYPE_V_MEASURE, b.TYPE_DISTANCE,
b.TYPE_HEIGHTDIF, b.TYPE_SESSION, b.TYPE_POINT, b.TYPE_CONTROLDISTANCE, b.FID_CALCPROJECT, b.WI_MAX, b.ZI_MIN, b.CONTROLDISTANCE_RESULT,
p.MAX_WI WI_THRESHOLD, P.MIN_ZI ZI_THRESHOLD
FROM TB_SUR_NETPLAN_LINE_L a, TB_SUR_NETPLAN_LINE b, TB_SUR_CALC_PROJECT p
WHERE a.FID_PARENT = b.FID AND b.FID_CALCPROJECT = p.FID";

            // The view is added or replaced as a line string feature class over
            // TB_SUR_NETPLAN_LINE_L.
            this.AddOrUpdateView("TB SURVEY", "TB_SUR_V_NETPLAN_LINE", GetString("fcTB_SUR_V_NETPLAN_LINE"), sqlText, FeatureClassType.LineString, "TB_SUR_NETPLAN_LINE_L");
        }

        /// <summary>
        /// Update view TB_SUR_V_NETPLAN_POINT. 
        /// </summary>
        internal void updateViewTB_SUR_V_NETPLAN_POINT()
        {
            // The line's TYPE_POINT is aliased TYPE_POINT_LINE so that it does not clash with the
            // point's own TYPE_POINT column.
            string sqlText = @"select a.FID, a.GEOM, a.TYPE_POINT, a.ORIENTATION,
       b.TYPE_HZ_MEASURE, b.TYPE_V_MEASURE, TYPE_DISTANCE, b.TYPE_HEIGHTDIF, b.TYPE_SESSION, b.TYPE_POINT TYPE_POINT_LINE, b.TYPE_CONTROLDISTANCE, b.SHIFTLENGTH, b.COORD_SESSION_COUNT, b.FID_CALCPROJECT
FROM TB_SUR_NETPLAN_POINT a,
     TB_SUR_NETPLAN_LINE b
WHERE a.FID_LINE = b.FID";

            // The point view is registered as a point feature class over TB_SUR_NETPLAN_POINT.
            this.AddOrUpdateView("TB SURVEY", "TB_SUR_V_NETPLAN_POINT", GetString("fcTB_SUR_V_NETPLAN_POINT"), sqlText, FeatureClassType.Point, "TB_SUR_NETPLAN_POINT");
        }
    }
}
