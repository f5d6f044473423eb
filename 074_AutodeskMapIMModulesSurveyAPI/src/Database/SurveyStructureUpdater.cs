/*
 * Upgrades an existing survey database schema step by step to the current data model, as a plug-in
 * of the XML-based structure updater. The target structure is read from an embedded compressed
 * resource, and a fixed list of conventional version objects is returned for the base class to
 * run. For specific versions, handlers run before or after that version's structure update: they
 * add attributes, rules and relations, run SQL that rewrites stored values, or pass the work to
 * per-version helper objects. Init registers a shared helper against the connection, and Dispose
 * releases it, so the two bracket every update run. The static constructor changes process-wide
 * validation defaults before any instance is used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Update;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Version = System.Version;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// Structure updater for the survey database.
    /// </summary>
    public class SurveyStructureUpdater : XmlBasedDocumentStructureUpdatePlugIn
    {
        #region Fields

        /// <summary>
        /// Data model code number for the survey database.
        /// </summary>
        public static readonly DMCodeNumber DMCode = new DMCodeNumber(2, 6, 0);

        private const string dataModelFileName = "SurveyDataModel.genx.gz";

        #endregion


        /// <summary>
        /// Runs once, before the first use of this type; the NoCheckValue properties are set
        /// through the attribute type names, so they are static and change range validation for
        /// every user of those attributes in the process, not only this updater.
        /// </summary>
        static SurveyStructureUpdater()
        {
            //Customizes the NoCheckValue of RangeDoubleValidationRuleAttribute to double.MinValue and double.PositiveInfinity
            //Example: RangeDouble(double.MinValue, double.PositiveInfinity)]
            RangeDoubleValidationRuleAttribute.NoCheckValue = new[] { double.MinValue, double.PositiveInfinity };

            //Customizes the NoCheckValue of RangeIntValidationRule to Int.MinValue
            //Example: RangeInt(int.MinValue)]
            RangeIntValidationRuleAttribute.NoCheckValue = new[] { int.MinValue};

            //Customizes the NoCheckValue of RangeLongValidationRule to long.MinValue
            //Example: RangeLong(long.MinValue)]
            RangeLongValidationRuleAttribute.NoCheckValue = new[] { long.MinValue };
        }

        #region Methods

        #region Init
        /// <summary>
        /// The base class is initialized first, then the survey helper is registered for
        /// TBConnection; Dispose makes the matching Release call, so every Init needs a later
        /// Dispose.
        /// </summary>
        public override void Init()
        {
            base.Init();

            SurveyStructurePlugInsHelper.Setup(TBConnection);
        }
        #endregion Init

        #endregion Methods

        #region Properties

        /// <summary>
        /// Returns the Map 3D data model code number for the survey database.
        /// </summary>
        public override DMCodeNumber DataModelCode
        {
            // Returns the shared static DMCode (2, 6, 0), so every instance reports the same data
            // model code.
            get { return DMCode; }
        }

        /// <summary>
        /// Returns the survey module name.
        /// </summary>
        public override string DataModelCodeText
        {
            // The text comes from the module's resource table, so it follows the resource culture
            // rather than being a fixed string.
            get { return Resources.SurveyModuleName; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Overriden to return the source for the data model.
        /// </summary>
        /// <param name="xmlStructureUpdateFile"></param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName"></param>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // A null file makes the data model come only from the embedded resource named below,
            // not from a file on disk.
            xmlStructureUpdateFile = null;
            // The name is built from the runtime type's namespace, so a subclass in a different
            // namespace would look for a different resource name; the resource must sit in the
            // same namespace as the type that is running.
            fullQualifiedXmlStructureUpdateResourceName = this.GetType().Namespace + ".SurveyDataModel.genx.gz";
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Returns a collection with the supported <see cref="DocumentStructureUpdateVersionBase"/>.
        /// </summary>
        /// <returns></returns>
        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            // A new list is built on each call, so callers may change it without affecting later
            // calls; it holds five version objects.
            List<DocumentStructureUpdateVersionBase> versions = new List<DocumentStructureUpdateVersionBase>
                                                                    {
                                                                        new Version10013()
                                                                        ,new Version10014()
                                                                        ,new Version10019()
                                                                        ,new Version20001()
                                                                        ,new Version20003()
                                                                    };

            return versions;
        }

        /// <summary>
        /// Attaches the individual version event handler in order
        /// to perform version specific updates.
        /// </summary>
        /// <param name="versionEvents"></param>
        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // Each lookup uses the indexer, so every version set here must already be a key in
            // versionEvents or the lookup throws; handlers are added with +=, so calling this
            // method twice would make each handler run twice.
            var version = new Version(1, 0, 5);
            versionEvents[version].AfterStructureUpdate += Version10005_AfterStructureUpdate;

            version = new Version(1, 0, 6);
            versionEvents[version].BeforeStructureUpdate += Version10006_BeforeStructureUpdate;

            version = new Version(1, 0, 7);
            versionEvents[version].BeforeStructureUpdate += Version10007_BeforeStructureUpdate;

            version = new Version(1, 0, 9);
            versionEvents[version].BeforeStructureUpdate += Version10009_BeforeStructureUpdate;

            version = new Version(1, 0, 11);
            versionEvents[version].AfterStructureUpdate += Version10011_AfterStructureUpdate;

            version = new Version(1, 0, 12);
            versionEvents[version].BeforeStructureUpdate += Version10012_BeforeStructureUpdate;
            // Version 1.0.12 gets both hooks: its relation is removed before the structure update,
            // and its rules are added after it.
            versionEvents[version].AfterStructureUpdate += Version10012_AfterStructureUpdate;

            version = new Version(1, 0, 15);
            versionEvents[version].AfterStructureUpdate += Version10015_AfterStructureUpdate;

            version = new Version(1, 0, 17);
            versionEvents[version].AfterStructureUpdate += Version10017_AfterStructureUpdate;

            version = new Version(1, 0, 20);
            versionEvents[version].AfterStructureUpdate += Version10020_AfterStructureUpdate;

            version = new Version(2, 0, 4);
            versionEvents[version].BeforeStructureUpdate += Version20004_BeforeStructureUpdate;

            version = new Version(2, 0, 5);
            versionEvents[version].BeforeStructureUpdate += Version20005_BeforeStructureUpdate;
            // Version 2.0.5 also has both hooks, and the two handlers each create their own
            // Version20005 helper instance.
            versionEvents[version].AfterStructureUpdate += Version20005_AfterStructureUpdate;

            version = new Version(2, 0, 6);
            versionEvents[version].AfterStructureUpdate += Version20006_AfterStructureUpdate;

            version = new Version(3, 0, 1);
            // The last hook converts stored coordinate system values into coordinate system codes
            // before the 3.0.1 structure is applied.
            versionEvents[version].BeforeStructureUpdate += Version30001_BeforeStructureUpdate;
        }
        #endregion

        #region Private Methods

        #region Version 1.0.5
        /// <summary>
        /// Recreate Version1.0.4 and version 1.0.5 changes on 
        /// databases already having a version 1.0.4.
        /// </summary>
        private void Version10005_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The measure feature class must exist; without it the method throws before touching
            // any rule definition.
            FeatureClass surMeasureFeatureClass = TBConnection.FeatureClasses["TB_SUR_MEASURE"];
            if (surMeasureFeatureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_MEASURE"));
            }

            //Define rule to delete the corresponding to a measurement.
            RuleDef ruleDef = TBConnection.RuleDefs[1220L];
            // Only on Oracle is rule definition 1220 dropped and rebuilt with the trigger body
            // below; on other database types an existing definition is reused as it is, and if
            // none exists no rule is attached at all.
            if (string.Equals(TBConnection.Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase))
            {
                if (ruleDef != null)
                {
                    TBConnection.RuleDefs.Remove(ruleDef);
                }

                // The rebuilt rule is a before-delete row trigger, so it runs once for each
                // deleted measure row.
                ruleDef = new RuleDef(TBConnection, false, false);
                ruleDef.ID = 1220;
                ruleDef.BeforeDelete = true;
                ruleDef.DefaultPriority = 131;
                ruleDef.Description = "Survey: Delete netplanline element which represents this measure.";
                ruleDef.Name = "Survey Delete NetplanLine";
                ruleDef.IsSystemRule = true;
                ruleDef.IsRowTrigger = true;
                // The PL/SQL body deletes the netplan line whose fid equals FID_NETPLAN_LINE of
                // the measure row being deleted, using the :old row values of the trigger.
                ruleDef.TriggerText = @"declare
                    begin
                      delete from TB_SUR_NETPLAN_LINE where fid = :old.FID_NETPLAN_LINE;
                    end;";
                TBConnection.RuleDefs.Add(ruleDef);
            }

            // A RuleBase links the definition to the measure feature class; nothing checks for an
            // existing link, so repeated runs of this handler add another RuleBase each time.
            if (ruleDef != null)
            {
                //And apply it to the feature class
                RuleBase ruleBaseDelete = new RuleBase(surMeasureFeatureClass.Connection);
                ruleBaseDelete.Active = true;
                ruleBaseDelete.FeatureClass = surMeasureFeatureClass;
                ruleBaseDelete.RuleDef = ruleDef;
                surMeasureFeatureClass.Connection.RuleBases.Add(ruleBaseDelete);
            }
        }
        #endregion

        #region Version 1.0.6
        private void Version10006_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The netplan line feature class is required; a missing class stops the update with a
            // StructureUpdateException.
            FeatureClass netPlanLineFeatureClass = TBConnection.FeatureClasses["TB_SUR_NETPLAN_LINE"];
            if (netPlanLineFeatureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_NETPLAN_LINE"));
            }

            // The attribute is added only when absent, so running this handler again on an updated
            // database does nothing.
            if (!netPlanLineFeatureClass.Attributes.Contains("SHIFTLENGTH"))
            {
                //Add new attribute SHIFTLENGTH to netplan line feature class
                Attribute shiftAttribute = new Attribute(netPlanLineFeatureClass, "SHIFTLENGTH", DataType.Double);
                string localizedText;
                // Caption and description are set only when the translator finds the key;
                // otherwise the attribute keeps the values given by its constructor.
                if (DataModelResourceTranslator.TryGetLocalizedString("attrSHIFTLENGTHCaption", out localizedText))
                {
                    shiftAttribute.Caption = localizedText;
                }
                if (DataModelResourceTranslator.TryGetLocalizedString("attrSHIFTLENGTHDescription", out localizedText))
                {
                    shiftAttribute.Description = localizedText;
                }
                // Each property is written only when it differs from the target, leading to a
                // nullable double column with default "null", length 22, precision 20 and scale 8.
                if (shiftAttribute.Default != null && shiftAttribute.Default.ToString() != "null")
                {
                    shiftAttribute.Default = "null";
                }
                if (!shiftAttribute.Nullable)
                {
                    shiftAttribute.Nullable = true;
                }
                // For example, a Length of 10 from the constructor is changed to 22, while a
                // Length already equal to 22 is left untouched.
                if (shiftAttribute.Length != 22)
                {
                    shiftAttribute.Length = 22;
                }
                if (shiftAttribute.Precision != 20)
                {
                    shiftAttribute.Precision = 20;
                }
                if (shiftAttribute.Scale != 8)
                {
                    shiftAttribute.Scale = 8;
                }
                netPlanLineFeatureClass.Attributes.Add(shiftAttribute);
            }
        }
        #endregion

        #region Version 1.0.7
        private void Version10007_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // A null connection is reported with the survey-specific exception, before the feature
            // class lookup would fail on it.
            if (TBConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            FeatureClass pointDistrFeatureClass = TBConnection.FeatureClasses["TB_SUR_POINT_DISTR"];
            if (pointDistrFeatureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_POINT_DISTR"));
            }

            // As for SHIFTLENGTH, UPDATEPOS is added only when missing, so the handler can run
            // more than once without harm.
            if (!pointDistrFeatureClass.Attributes.Contains("UPDATEPOS"))
            {
                // Add new attribute UPDATEPOS to point distrubution feature class
                Attribute updatePosAttribute = new Attribute(pointDistrFeatureClass, "UPDATEPOS", DataType.Double);
                string localizedText;
                if (DataModelResourceTranslator.TryGetLocalizedString("attrUPDATEPOSCaption", out localizedText))
                {
                    updatePosAttribute.Caption = localizedText;
                }
                if (DataModelResourceTranslator.TryGetLocalizedString("attrUPDATEPOSDescription", out localizedText))
                {
                    updatePosAttribute.Description = localizedText;
                }
                if (updatePosAttribute.Default != null && updatePosAttribute.Default.ToString() != "null")
                {
                    updatePosAttribute.Default = "null";
                }
                if (!updatePosAttribute.Nullable)
                {
                    updatePosAttribute.Nullable = true;
                }
                // Precision 1 and scale 0 leave room for a single whole digit in this double
                // column, and no length is set here.
                if (updatePosAttribute.Precision != 1)
                {
                    updatePosAttribute.Precision = 1;
                }
                if (updatePosAttribute.Scale != 0)
                {
                    updatePosAttribute.Scale = 0;
                }
                pointDistrFeatureClass.Attributes.Add(updatePosAttribute);
            }
        }
        #endregion

        #region Version 1.0.9
        private void Version10009_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // Raw SQL needs the version object that raised the event, so a sender of any other
            // type stops the update.
            var version = sender as XmlBasedDocumentStructureVersion;
            if (version == null)
            {
                throw new InvalidOperationException("version is not of type XmlBasedDocumentStructureVersion");
            }

            // The unit id rewrites run one after another, and the order does not matter: every new
            // id (1003 and up) lies outside the old ids (3 to 13), so no statement matches a row
            // that an earlier one changed. For example, a row with 3 becomes 1012, and no later
            // WHERE clause selects 1012; running the block twice changes nothing more.
            string sql;
            //Update of id distance unit

            sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1012 WHERE ID_DISTANCE_UNIT = 3";
            version.ExecuteNonQuery(sql);

            sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1010 WHERE ID_DISTANCE_UNIT = 7";
            version.ExecuteNonQuery(sql);

            sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1003 WHERE ID_DISTANCE_UNIT = 8";
            version.ExecuteNonQuery(sql);

            sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1016 WHERE ID_DISTANCE_UNIT = 9";
            version.ExecuteNonQuery(sql);

            sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1054 WHERE ID_DISTANCE_UNIT = 10";
            version.ExecuteNonQuery(sql);

            sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1006 WHERE ID_DISTANCE_UNIT = 11";
            version.ExecuteNonQuery(sql);
            
	        sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1009 WHERE ID_DISTANCE_UNIT = 12";
            version.ExecuteNonQuery(sql);

	        sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_DISTANCE_UNIT = 1020 WHERE ID_DISTANCE_UNIT = 13";
            version.ExecuteNonQuery(sql);

            //Update of id angle unit
	        sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_ANGLE_UNIT = 3003 WHERE ID_ANGLE_UNIT = 1";
            // The angle ids follow the same pattern, 1, 2 and 6 becoming 3003, 3005 and 3001, with
            // no new value equal to any old one; rows holding other ids are left as they are.
            version.ExecuteNonQuery(sql);

	        sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_ANGLE_UNIT = 3005 WHERE ID_ANGLE_UNIT = 2";
            version.ExecuteNonQuery(sql);

	        sql = @"UPDATE TB_SUR_INSTRUMENT SET ID_ANGLE_UNIT = 3001 WHERE ID_ANGLE_UNIT = 6";
            version.ExecuteNonQuery(sql);
        }
        #endregion

        #region Version 1.0.11
        private void Version10011_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The helper calls below take either this version object or its connection, so the
            // sender must be an XmlBasedDocumentStructureVersion.
            var version = sender as XmlBasedDocumentStructureVersion;
            if (version == null)
            {
                throw new InvalidOperationException("sender is not a XmlBasedDocumentVersion");
            }

            //FeatureClass updates
            Version10011.updateFCTB_SUR_CALC_PROJECT(version);

            //Reference Row additions
            Version10011.addReferenceRowTB_SUR_SESSION(version.TBConnection);
            // Reference rows are added for each survey table after its feature class update, using
            // the version's own connection rather than the plug-in's TBConnection.
            Version10011.addReferenceRowTB_SUR_CALC_PROJECT(version.TBConnection);
            Version10011.addReferenceRowTB_SUR_INSTRUMENT(version.TBConnection);
            Version10011.addReferenceRowTB_SUR_FIELD_CODE(version.TBConnection);
            Version10011.addReferenceRowTB_SUR_POINT_DISTR(version.TBConnection);
            // The height type domain is replaced last, after all reference rows are in place.
            Version10011.replaceDomainTB_SUR_HEIGHT_TYPE_TBD(version);
        }
        #endregion

        #region Version 1.0.12
        private void Version10012_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            //Remove some foreign key tables: tb_sur_field_point->tb_sur_field_point, No use
            Relation fkSur_FieldPoint_FieldPoint_MainPoint = TBConnection.Relations["TB_SUR_FIELD_POINT", "FID_MAIN_POINT", "TB_SUR_FIELD_POINT", "FID"];
            // The self-referencing relation from TB_SUR_FIELD_POINT.FID_MAIN_POINT to
            // TB_SUR_FIELD_POINT.FID is removed only if it is present, so databases without it
            // pass through unchanged.
            if (fkSur_FieldPoint_FieldPoint_MainPoint != null)
            {
                TBConnection.Relations.Remove(fkSur_FieldPoint_FieldPoint_MainPoint);
            }
        }

        private void Version10012_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // Each of the three feature classes is checked just before its rules are added, so a
            // missing class stops the handler after the rules for the classes before it are
            // already in place.
            FeatureClass measureFeatureClass = TBConnection.FeatureClasses["TB_SUR_MEASURE"];
            if (measureFeatureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_MEASURE"));
            }
            // The helper gets both the connection and the looked-up feature class, so it never has
            // to resolve the class again.
            Version10012.addFeatureRuleFCTB_SUR_MEASURE(TBConnection, measureFeatureClass);

            FeatureClass sessionFeatureClass = TBConnection.FeatureClasses["TB_SUR_SESSION"];
            if (sessionFeatureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_SESSION"));
            }
            Version10012.addFeatureRuleFCTB_SUR_SESSION(TBConnection, sessionFeatureClass);

            FeatureClass fieldPointFeatureClass = TBConnection.FeatureClasses["TB_SUR_FIELD_POINT"];
            if (fieldPointFeatureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_FIELD_POINT"));
            }
            Version10012.addFeatureRuleFCTB_SUR_FIELD_POINT(TBConnection, fieldPointFeatureClass);
        }
        #endregion

        #region Version 1.0.15
        private void Version10015_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {// Update REDUCTION_SYSTEM_ID and REDUCTION_MODULE_ID of all calculation projects

            // Both statements below run through the version object, so the sender has to be of
            // that type.
            var version = sender as XmlBasedDocumentStructureVersion;
            if (version == null)
            {
                throw new InvalidOperationException("version is not a XmlBasedDocumentStructureVersion");
            }

            string sql;

            // There is no WHERE clause, so every calculation project gets the same reduction
            // module id, whatever value it held before.
            sql = @"UPDATE TB_SUR_CALC_PROJECT SET REDUCTION_MODULE_ID = '926C5C30-BC57-454f-A111-2A4F1D4938AC'";
            version.ExecuteNonQuery(sql);

            // Every project gets reduction system '6'; the 3.0.1 handler later turns that value
            // into the code "CH1903/GSB.LV03-M".
            sql = @"UPDATE TB_SUR_CALC_PROJECT SET REDUCTION_SYSTEM_ID = '6'";
            version.ExecuteNonQuery(sql);
        }
        #endregion

        #region Version 1.0.17
        private void Version10017_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The helper is built here rather than taken from the sender, and Init(this) must run
            // before it is used.
            var version = new Version10017();

            version.Init(this);

            // Only the calculation project reference row is updated for this version.
            version.UpdateReferenceRowTB_SUR_CALC_PROJECT();
        }
        #endregion

        #region Version 1.0.20
        private void Version10020_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The sender is checked for its type, but the update itself is done by a separate
            // Version10020 helper.
            var version = sender as XmlBasedDocumentStructureVersion;
            if (version == null)
            {
                throw new InvalidOperationException("version is not a XmlBasedDocumentStructureVersion");
            }

            
            // Init(this) gives the helper this plug-in's context and must come before
            // UpdateStructure.
            var structure = new Version10020();

            structure.Init(this);
            structure.UpdateStructure();
        }
        #endregion

        #region Version 2.0.4
        private void Version20004_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // Unlike most handlers, this one runs before the 2.0.4 structure update, so it acts on
            // the schema as it was before that version.
            var ver = new Version20004();
            ver.Init(this);
            ver.UpdateStructure();
        }
        #endregion

        #region Version 2.0.5
        private void Version20005_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // Init(this) is called before the metadata reload, so the helper is set up before any
            // table information is refreshed.
            var ver = new Version20005();
            ver.Init(this);

            //ensure the logical table provider has all information on disk
            TBConnection.LoadMetaTables(true);

            // This runs after LoadMetaTables, so the field code update works on the metadata just
            // reloaded from disk.
            ver.UpdateFCTB_SUR_FIELD_CODE();
        }

        private void Version20005_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // A wrong sender type is reported here as an ArgumentException, not an
            // InvalidOperationException as in the other handlers.
            var version = sender as XmlBasedDocumentStructureVersion;
            if (version == null)
            {
                throw new ArgumentException("Object sender is not a XmlBasedDocumentStructureVersion");
            }
            // Only projects with no tolerance get a default: 0.05 in internal units, converted to
            // the connection's length unit. For example, if that unit matches the internal unit,
            // the SQL sets CD_TOLERANCE = 0.05. Invariant formatting keeps a '.' decimal
            // separator, so a culture that writes "0,05" cannot break the statement.
            version.ExecuteNonQuery(
                String.Format(
                "update TB_SUR_CALC_PROJECT set CD_TOLERANCE = {0} where CD_TOLERANCE is null",
                    Convert.ToString(Conversion.FromInternalUnit(0.05, TBConnection.GetUnit(MeasuringUnitType.Length)), CultureInfo.InvariantCulture)));

            // A fresh helper is created and initialized here; the instance from the before-update
            // handler is not kept.
            var ver = new Version20005();
            ver.Init(this);

            ver.UpdateReferenceRowTB_SUR_CALC_PROJECT();

            // The reference row is updated before the default settings are inserted.
            ver.InsertDefaultSettings();
        }
        #endregion

        #region Version 2.0.6
        private void Version20006_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // Only the two netplan views are rebuilt for 2.0.6, the line view before the point
            // view.
            var ver = new Version20006();
            ver.Init(this);

            ver.updateViewTB_SUR_V_NETPLAN_LINE();
            ver.updateViewTB_SUR_V_NETPLAN_POINT();
        }
        #endregion

        #region Version 3.0.1
        private void Version30001_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The sender is only checked for its type; all queries and bulk updates below go
            // through TBConnection.
            var version = sender as XmlBasedDocumentStructureVersion;
            if (version == null)
            {
                throw new ArgumentException("Object sender is not a XmlBasedDocumentStructureVersion");
            }

            // Collects (FID, REDUCTION_SYSTEM_ID) pairs for every project with a non-null value;
            // GetInt64(0).Value requires FID to be non-null in each row.
            var referenceProjects = new Query()
                .Select(new QField("FID"), new QField("REDUCTION_SYSTEM_ID"))
                .From(new QTable("TB_SUR_CALC_PROJECT"))
                .Where(new QField("REDUCTION_SYSTEM_ID").IsNotNull)
                .Execute(TBConnection)
                .Select(record => new KeyValuePair<long, string>(record.GetInt64(0).Value, record.GetString(1)))
                .ToList();

            // prepare update
            var fidList = new List<object>();
            var csCodeList = new List<object>();

            // One factory is shared by the conversions for both the project table and the
            // reference fields.
            var coordinateSystemFactory = new CoordinateSystemFactory();
            foreach (var referenceProject in referenceProjects)
            {
                string csCode;
                // Every value is converted before anything is written, so a single value that
                // cannot be converted stops the handler with no project row changed.
                if (!ConvertCoordinateSystemWktToCsCode(coordinateSystemFactory, referenceProject.Value, out csCode))
                {
                    // this should never happen
                    // (if it would happen, investigate first: This update would lead to data lost)
                    throw new UnexpectedException(
                        String.Format(
                            Resources.ExceptionMsgCannotLoadCoordinateSystemFromTheCalculationProject,
                            referenceProject.Key, referenceProject.Value));
                }

                // The two lists are filled in step, so index i of the FID array matches index i of
                // the code array in the bulk update.
                fidList.Add(referenceProject.Key);
                csCodeList.Add(csCode);
            }

            // update projects
            var projectsTable = TBConnection.GetSchemaInfo().GetTable("TB_SUR_CALC_PROJECT");
            // A single bulk update binds the arrays, so each FID gets its own code; for example,
            // FIDs [10, 11] with codes [A, B] set project 10 to A and project 11 to B.
            projectsTable.UpdateBulk(
                new[] {projectsTable.GetAttribute("REDUCTION_SYSTEM_ID")},
                new object[][] {csCodeList.ToArray()},
                "FID= :fid",
                new[]
                    {new DataParameter("fid", DbDataType.Int64, fidList.ToArray(), ParameterDirection.Input)});

            // load reference projects details
            var referenceProjectDetailsTb = new QTable("TB_REF");
            var referenceProjectDetailsFieldsTb = new QTable("TB_REF_FLD");

            // Selects the id and value of each non-null REDUCTION_SYSTEM_ID field in reference
            // rows named TB_SUR_CALC_PROJECT_REF, so the stored reference copies are converted the
            // same way as the projects.
            var referenceProjectDetails = new Query()
                .Select(
                    new QField(referenceProjectDetailsFieldsTb, "ID"),
                    new QField(referenceProjectDetailsFieldsTb, "FIELD_VALUE"))
                .From(referenceProjectDetailsTb)
                .InnerJoin(
                    referenceProjectDetailsFieldsTb,
                    new QField(referenceProjectDetailsTb, "ID")
                    ==
                    new QField(referenceProjectDetailsFieldsTb, "REF_ID"))
                .Where(new QField(referenceProjectDetailsTb, "REF_NAME")
                       == "TB_SUR_CALC_PROJECT_REF"
                       & new QField(referenceProjectDetailsFieldsTb, "FIELD_NAME")
                       == "REDUCTION_SYSTEM_ID"
                       & new QField(referenceProjectDetailsFieldsTb, "FIELD_VALUE").IsNotNull)
                .Execute(TBConnection)
                .Select(record => new KeyValuePair<long, string>(record.GetInt64(0).Value, record.GetString(1)))
                .ToList();

            // prepare update
            var detailFidList = new List<object>(referenceProjects.Count);
            var detailCsCodeList = new List<object>(referenceProjects.Count);
            // As for the projects, all reference values are converted before the bulk update, so a
            // failure leaves TB_REF_FLD unchanged.
            foreach (var referenceProjectDetail in referenceProjectDetails)
            {
                string csCode;
                if (!ConvertCoordinateSystemWktToCsCode(coordinateSystemFactory, referenceProjectDetail.Value, out csCode))
                {
                    // this should never happen
                    // (if it would happen, investigate first: This update would lead to data lost)
                    throw new UnexpectedException(
                        String.Format(
                            "Cannot load a coordinate system from the reference row 'TB_REF_FLD.ID:{0}' 'WKT:{1}'",
                            referenceProjectDetail.Key, referenceProjectDetail.Value));
                }

                detailFidList.Add(referenceProjectDetail.Key);
                detailCsCodeList.Add(csCode);
            }

            // update reference project details
            var referenceProjectDetailFields = TBConnection.GetSchemaInfo().GetTable("TB_REF_FLD");
            // FIELD_VALUE is rewritten for each reference field id, matched through the bound id
            // array.
            referenceProjectDetailFields.UpdateBulk(
                new[] {referenceProjectDetailFields.GetAttribute("FIELD_VALUE")},
                new object[][] {detailCsCodeList.ToArray()},
                "ID= :id",
                new[]
                    {new DataParameter("id", DbDataType.Int64, detailFidList.ToArray(), ParameterDirection.Input)});

            // now delete unnecessary attributes
            var deleteReferences = new Query()
                    .Select(new QField(referenceProjectDetailsFieldsTb, "ID"))
                    .From(referenceProjectDetailsTb)
                    .InnerJoin(
                        referenceProjectDetailsFieldsTb,
                        new QField(referenceProjectDetailsTb, "ID")
                        ==
                        new QField(referenceProjectDetailsFieldsTb, "REF_ID"))
                    .Where(new QField(referenceProjectDetailsTb, "REF_NAME")
                           == "TB_SUR_CALC_PROJECT_REF"
                           & new QField(referenceProjectDetailsFieldsTb, "FIELD_NAME")
                           == "REDUCTION_MODULE_ID")
                    .Execute(TBConnection)
                    .Select(record => record.GetInt64(0).Value)
                    .ToList();

            // All REDUCTION_MODULE_ID fields of calculation project reference rows are removed,
            // whatever their value; the delete is skipped when there are none.
            if (deleteReferences.Count > 0)
            {
                // One bulk delete removes every listed field id through the bound id array.
                referenceProjectDetailFields.DeleteBulk("ID= :id", new[] {new DataParameter("id", DbDataType.Int64, deleteReferences.ToArray(), ParameterDirection.Input)});
            }
        }

        private static bool ConvertCoordinateSystemWktToCsCode(CoordinateSystemFactory coordinateSystemFactory, string wkt, out string csCode)
        {
            // The literal "6" maps straight to a fixed code without using the factory, as the
            // value written for every project in 1.0.15 does.
            if (StringComparer.InvariantCulture.Equals(wkt, "6"))
            {
                csCode = "CH1903/GSB.LV03-M";
                return true;
            }

            // Likewise "7" maps to "CH1903Plus_1.LV95/01" without any parsing.
            if (StringComparer.InvariantCulture.Equals(wkt, "7"))
            {
                csCode = "CH1903Plus_1.LV95/01";
                return true;
            }

            // For any other value, the WKT parse is tried first, and the name of the parsed system
            // becomes the code.
            var cs = coordinateSystemFactory.CoordinateSystems().CreateFromWKT(wkt);
            if (cs == null)
            {
                // When the WKT parse returns null, the value is tried as a code instead; any
                // exception from that call is swallowed and ends up as a false return.
                try
                {
                    // if not previously covered by CreateFromWKT, maybe it's a CS code
                    cs = coordinateSystemFactory.CoordinateSystems().CreateFromCode(wkt);
                    if (cs != null)
                    {
                        // A value that is already a valid code is returned as it is, so values
                        // converted in an earlier run convert to themselves.
                        csCode = wkt;
                        return true;
                    }
                }
                catch
                {
                }

                // A false return makes both callers throw an UnexpectedException, which aborts the
                // update.
                csCode = null;
                return false;
            }

            // For example, WKT that parses to a system named "X" is stored as "X".
            csCode = cs.Name;
            return true;
        }
        #endregion

        #endregion

        /// <summary>
        /// Release some struct helpers here
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The helper is released only on an explicit dispose, which pairs it with the Setup
            // call in Init; a finalizer call skips it.
            if (disposing)
            {
                SurveyStructurePlugInsHelper.Release(TBConnection);
            }
            // The base class is always disposed, after the helper has been released.
            base.Dispose(disposing);
        }
    }
}
