/*
 * Upgrades a survey database schema to structure version 2.0.5 through the
 * DocumentStructureUpdateVersionBase hooks. UpdateStructure drives the work in a fixed order. It
 * renames two identifier columns of TB_SUR_FIELD_CODE, then creates the TB_SUR_CONTROL_DISTANCE
 * attribute table and its relations. It then adds type and tolerance columns to three existing
 * classes, fills a reference-row value and inserts one setting row. Each step first checks whether
 * its column, relation, reference value or row already exists and only adds what is absent, so a
 * partly applied run can be repeated, while a missing class, reference row or resource key stops
 * the update with an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Linq;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// DocumentStructureUpdateVersion for DocumentStructureUpdate
    /// </summary>
    public class Version20005 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Created by the first GetString call and reused for every later lookup in this instance.
        /// </summary>
        private ResourceManager dbResourcesManager = null;

        /// <summary>
        /// Get the string in externalized resources with a specified keyName.
        /// </summary>
        /// <param name="keyName">KeyName for the string to get.</param>
        /// <returns>The string in externalized resources</returns>
        private string GetString(string keyName)
        {
            // The manager is only built when a caption or description is actually needed, which
            // happens only when some column is added.
            if (this.dbResourcesManager == null)
            {
                // Base name of the embedded resource set; it has to match the resources compiled
                // into this assembly, otherwise the GetString call below fails on first use.
                this.dbResourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.Survey.API.Database.DBResources", GetType().Assembly);
                if (this.dbResourcesManager == null)
                {
                    throw new UnexpectedException("Missing database resources.");
                }
            }

            // The key is resolved for Resources.Culture, so database captions follow the same
            // culture as the module's other texts; a key found in neither that culture nor its
            // fallbacks comes back as null.
            string resource = this.dbResourcesManager.GetString(keyName, Resources.Culture);
            // A missing key becomes an exception naming the key, rather than a null caption or
            // description written into the schema.
            if (resource == null)
            {
                throw new UnexpectedException(string.Format("Missing item [{0}] in the database resources.", keyName));
            }

            return resource;
        }

        /// <summary>
        /// Document structure update version.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                // Structure version this step brings the document to.
                return new VersionNumber(2, 0, 5);
            }
        }

        #region DocumentStructureUpdateVersionBase Members

        /// <summary>
        /// Commentary for this document structure update version.
        /// </summary>
        public override string Commentary
        {
            get
            {
                // Text for this step comes from the module's Resources class, not from the
                // database resource table read by GetString.
                return Resources.Version20005Description;
            }
        }

        /// <summary>
        /// Condition to update
        /// </summary>
        public override bool UpdateCondition
        {
            get
            {
                // No precondition is tested here, so the step always reports itself as applicable;
                // the per-item existence checks inside the update keep repeated runs harmless.
                return true;
            }
        }

        /// <summary>
        /// Update the structure
        /// </summary>
        public override void UpdateStructure()
        {
            // Every step below reads or writes through TBConnection, so a missing connection is
            // rejected before any schema change is made.
            if (TBConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            // Update existing
            this.UpdateFCTB_SUR_FIELD_CODE();
            // Add new
            this.AddFCTB_SUR_CONTROL_DISTANCE();
            // The relations use FID_FROM_FIELD_POINT, FID_TO_FIELD_POINT, FID_OPERATOR,
            // FID_PROJECT and FID_FILE, so this call has to follow AddFCTB_SUR_CONTROL_DISTANCE,
            // which adds those columns.
            this.AddRelations();

            // ID_CD_TYPE is added to TB_SUR_MEASURE_ELEMENT here and to TB_SUR_CALC_POINT next,
            // with the same one-digit definition on both.
            this.UpdateFCTB_SUR_MEASURE_ELEMENT();
            this.UpdateFCTB_SUR_CALC_POINT();
            // Has to run before UpdateReferenceRowTB_SUR_CALC_PROJECT: SetReferenceValue writes
            // CD_TOLERANCE only when the class already has that column, and otherwise silently
            // does nothing.
            this.UpdateFCTB_SUR_CALC_PROJECT();
            // Gives the reference row the same converted tolerance that
            // UpdateFCTB_SUR_CALC_PROJECT writes into existing projects.
            this.UpdateReferenceRowTB_SUR_CALC_PROJECT();
            // Runs last and only touches data in TB_SUR_SETTING, not structure.
            this.InsertDefaultSettings();
        }

        #endregion

        /// <summary>
        /// Add FeatureClass TB_SUR_CONTROL_DISTANCE.
        /// </summary>
        /// <returns>Added FeatureClass</returns>
        private FeatureClass AddFCTB_SUR_CONTROL_DISTANCE()
        {
            // Reused for each new column; every block below builds one attribute, adjusts it and
            // adds it to the class.
            Autodesk.Map.IM.Data.Attribute attr = null;
            // The class is requested in the "TB SURVEY SYSTEM" group as an attribute-only class;
            // the column checks that follow work on whatever class object comes back, so columns
            // it already has are kept unchanged.
            FeatureClass addedFeatureClass = this.AddFeatureClass("TB SURVEY SYSTEM", "TB_SUR_CONTROL_DISTANCE", GetString("fcTB_SUR_CONTROL_DISTANCE"), FeatureClassType.Attribute);

            // A column is added only when missing, so an existing column keeps its current
            // definition. Precision 1 with scale 0 allows a single integer digit, for example 0 to
            // 9.
            if (!addedFeatureClass.Attributes.Contains("ACTIVE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "ACTIVE", DataType.Number);
                attr.Caption = GetString("attrACTIVECaption");
                attr.Description = GetString("attrACTIVEDescription");
                // Every column added in this file gets the literal "null" as default and is made
                // nullable, so rows inserted without a value stay empty; each check only assigns
                // when the current setting differs.
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FROM_IDENTIFIER"))
            {
                // Identifiers are stored as text of at most 64 characters; FROM_FIELD_CODE,
                // TO_IDENTIFIER and TO_FIELD_CODE use the same length.
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FROM_IDENTIFIER", DataType.String);
                attr.Caption = GetString("attrFROM_IDENTIFIERCaption");
                attr.Description = GetString("attrFROM_IDENTIFIERDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Length != 64)
                {
                    attr.Length = 64;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FROM_FIELD_CODE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FROM_FIELD_CODE", DataType.String);
                attr.Caption = GetString("attrFROM_FIELD_CODECaption");
                attr.Description = GetString("attrFROM_FIELD_CODEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Length != 64)
                {
                    attr.Length = 64;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FROM_E"))
            {
                // Precision 20 with scale 8 leaves 12 digits before the decimal point and 8 after,
                // so 123456789012.12345678 is the widest value that fits; FROM_N, TO_E, TO_N,
                // OBSERVATION_MEAS and FS use the same layout.
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FROM_E", DataType.Number);
                attr.Caption = GetString("attrFROM_ECaption");
                attr.Description = GetString("attrFROM_EDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FROM_N"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FROM_N", DataType.Number);
                attr.Caption = GetString("attrFROM_NCaption");
                attr.Description = GetString("attrFROM_NDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FID_FROM_FIELD_POINT"))
            {
                // Precision 10 with scale 0 holds whole numbers of up to ten digits; AddRelations
                // links this column to FID of TB_SUR_FIELD_POINT.
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FID_FROM_FIELD_POINT", DataType.Number);
                attr.Caption = GetString("attrFID_FROM_FIELD_POINTCaption");
                attr.Description = GetString("attrFID_FROM_FIELD_POINTDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 10)
                {
                    attr.Precision = 10;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("TO_IDENTIFIER"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "TO_IDENTIFIER", DataType.String);
                attr.Caption = GetString("attrTO_IDENTIFIERCaption");
                attr.Description = GetString("attrTO_IDENTIFIERDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Length != 64)
                {
                    attr.Length = 64;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("TO_FIELD_CODE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "TO_FIELD_CODE", DataType.String);
                attr.Caption = GetString("attrTO_FIELD_CODECaption");
                attr.Description = GetString("attrTO_FIELD_CODEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Length != 64)
                {
                    attr.Length = 64;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("TO_E"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "TO_E", DataType.Number);
                attr.Caption = GetString("attrTO_ECaption");
                attr.Description = GetString("attrTO_EDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("TO_N"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "TO_N", DataType.Number);
                attr.Caption = GetString("attrTO_NCaption");
                attr.Description = GetString("attrTO_NDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FID_TO_FIELD_POINT"))
            {
                // Same layout as FID_FROM_FIELD_POINT, and AddRelations links it to
                // TB_SUR_FIELD_POINT as well.
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FID_TO_FIELD_POINT", DataType.Number);
                attr.Caption = GetString("attrFID_TO_FIELD_POINTCaption");
                attr.Description = GetString("attrFID_TO_FIELD_POINTDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 10)
                {
                    attr.Precision = 10;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("OBSERVATION_MEAS"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "OBSERVATION_MEAS", DataType.Number);
                attr.Caption = GetString("attrOBSERVATION_MEASCaption");
                attr.Description = GetString("attrOBSERVATION_MEASDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FS"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FS", DataType.Number);
                attr.Caption = GetString("attrFSCaption");
                attr.Description = GetString("attrFSDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("ID_FROM_TYPE"))
            {
                // ID_FROM_TYPE and ID_TO_TYPE each take one digit, like ACTIVE.
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "ID_FROM_TYPE", DataType.Number);
                attr.Caption = GetString("attrID_FROM_TYPECaption");
                attr.Description = GetString("attrID_FROM_TYPEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("ID_TO_TYPE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "ID_TO_TYPE", DataType.Number);
                attr.Caption = GetString("attrID_TO_TYPECaption");
                attr.Description = GetString("attrID_TO_TYPEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FID_OPERATOR"))
            {
                // FID_OPERATOR, FID_PROJECT and FID_FILE are the columns AddRelations links to
                // TB_SUR_OPERATOR, TB_SUR_CALC_PROJECT and TB_SUR_FILE.
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FID_OPERATOR", DataType.Number);
                attr.Caption = GetString("attrFID_OPERATORCaption");
                attr.Description = GetString("attrFID_OPERATORDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 10)
                {
                    attr.Precision = 10;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FID_PROJECT"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FID_PROJECT", DataType.Number);
                attr.Caption = GetString("attrFID_PROJECTCaption");
                attr.Description = GetString("attrFID_PROJECTDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 10)
                {
                    attr.Precision = 10;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            if (!addedFeatureClass.Attributes.Contains("FID_FILE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(addedFeatureClass, "FID_FILE", DataType.Number);
                attr.Caption = GetString("attrFID_FILECaption");
                attr.Description = GetString("attrFID_FILEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 10)
                {
                    attr.Precision = 10;
                }
                if (attr.Scale != 0)
                {
                    attr.Scale = 0;
                }
                addedFeatureClass.Attributes.Add(attr);
            }

            // UpdateStructure discards this result; AddRelations refers to the class by name only.
            return addedFeatureClass;
        }

        /// <summary>
        /// Add Relations to the featureclass TB_SUR_CONTROL_DISTANCE.
        /// </summary>
        private void AddRelations()
        {
            // Reused for each of the five relations, each looked up by source class, source
            // column, target class and target column.
            Relation addedRelation = null;

            // Create Relation for ControlDistance, field ControlField_From.
            addedRelation = TBConnection.Relations["TB_SUR_CONTROL_DISTANCE", "FID_FROM_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID"];
            // A null lookup means the relation does not exist yet; an existing relation is left as
            // it is, including its active flag.
            if (addedRelation == null)
            {
                // The last argument is a one-letter code passed through unchanged; the relations
                // here use L, P or D.
                addedRelation = AddAttributeRelation("TB_SUR_CONTROL_DISTANCE", "FID_FROM_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID", "L");

                // A newly created relation is switched on if it was not created active, and Update
                // is then called to store it.
                if (!addedRelation.Active)
                {
                    addedRelation.Active = true;
                }

                addedRelation.Update();
            }

            // Create Relation for ControlDistance, field ControlField_To.
            addedRelation = TBConnection.Relations["TB_SUR_CONTROL_DISTANCE", "FID_TO_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID"];
            if (addedRelation == null)
            {
                addedRelation = AddAttributeRelation("TB_SUR_CONTROL_DISTANCE", "FID_TO_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID", "L");

                if (!addedRelation.Active)
                {
                    addedRelation.Active = true;
                }

                addedRelation.Update();
            }

            // Create Relation for ControlDistance, field Operator.
            addedRelation = TBConnection.Relations["TB_SUR_CONTROL_DISTANCE", "FID_OPERATOR", "TB_SUR_OPERATOR", "FID"];
            if (addedRelation == null)
            {
                // This is the only relation here created with P.
                addedRelation = AddAttributeRelation("TB_SUR_CONTROL_DISTANCE", "FID_OPERATOR", "TB_SUR_OPERATOR", "FID", "P");

                if (!addedRelation.Active)
                {
                    addedRelation.Active = true;
                }

                addedRelation.Update();
            }

            // Create Relation for ControlDistance, field Project.
            addedRelation = TBConnection.Relations["TB_SUR_CONTROL_DISTANCE", "FID_PROJECT", "TB_SUR_CALC_PROJECT", "FID"];
            if (addedRelation == null)
            {
                // This is the only relation here created with D.
                addedRelation = AddAttributeRelation("TB_SUR_CONTROL_DISTANCE", "FID_PROJECT", "TB_SUR_CALC_PROJECT", "FID", "D");

                if (!addedRelation.Active)
                {
                    addedRelation.Active = true;
                }

                addedRelation.Update();
            }

            // Create Relation for ControlDistance, field File.
            addedRelation = TBConnection.Relations["TB_SUR_CONTROL_DISTANCE", "FID_FILE", "TB_SUR_FILE", "FID"];
            if (addedRelation == null)
            {
                addedRelation = AddAttributeRelation("TB_SUR_CONTROL_DISTANCE", "FID_FILE", "TB_SUR_FILE", "FID", "L");

                if (!addedRelation.Active)
                {
                    addedRelation.Active = true;
                }

                addedRelation.Update();
            }
        }

        /// <summary>
        /// Update featureclass TB_SUR_MEASURE_ELEMENT.
        /// </summary>
        /// <returns>Updated FeatureClass</returns>
        private FeatureClass UpdateFCTB_SUR_MEASURE_ELEMENT()
        {
            Autodesk.Map.IM.Data.Attribute attr = null;
            // Unlike the control-distance class, this class has to exist already; a null lookup is
            // treated as an error and nothing is created.
            FeatureClass fcTB_SUR_MEASURE_ELEMENT = TBConnection.FeatureClasses["TB_SUR_MEASURE_ELEMENT"];
            if (fcTB_SUR_MEASURE_ELEMENT == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_MEASURE_ELEMENT"));
            }

            // Same definition as the ID_CD_TYPE column added by UpdateFCTB_SUR_CALC_POINT: one
            // digit, nullable, default "null".
            if (!fcTB_SUR_MEASURE_ELEMENT.Attributes.Contains("ID_CD_TYPE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fcTB_SUR_MEASURE_ELEMENT, "ID_CD_TYPE", DataType.Number);
                attr.Caption = GetString("attrID_CD_TYPECaption");
                attr.Description = GetString("attrID_CD_TYPEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                fcTB_SUR_MEASURE_ELEMENT.Attributes.Add(attr);
            }

            return fcTB_SUR_MEASURE_ELEMENT;
        }

        /// <summary>
        /// Update featureclass TB_SUR_CALC_POINT.
        /// </summary>
        /// <returns>Updated FeatureClass</returns>
        private FeatureClass UpdateFCTB_SUR_CALC_POINT()
        {
            Autodesk.Map.IM.Data.Attribute attr = null;
            FeatureClass fcTB_SUR_CALC_POINT = TBConnection.FeatureClasses["TB_SUR_CALC_POINT"];
            // A missing TB_SUR_CALC_POINT aborts the update before any column is added.
            if (fcTB_SUR_CALC_POINT == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_CALC_POINT"));
            }

            if (!fcTB_SUR_CALC_POINT.Attributes.Contains("ID_CD_TYPE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fcTB_SUR_CALC_POINT, "ID_CD_TYPE", DataType.Number);
                attr.Caption = GetString("attrID_CD_TYPECaption");
                attr.Description = GetString("attrID_CD_TYPEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                fcTB_SUR_CALC_POINT.Attributes.Add(attr);
            }

            return fcTB_SUR_CALC_POINT;
        }

        /// <summary>
        /// Update featureclass TB_SUR_CALC_PROJECT.
        /// </summary>
        /// <returns>Updated FeatureClass</returns>
        private FeatureClass UpdateFCTB_SUR_CALC_PROJECT()
        {
            Autodesk.Map.IM.Data.Attribute attr = null;
            FeatureClass fcTB_SUR_CALC_PROJECT = TBConnection.FeatureClasses["TB_SUR_CALC_PROJECT"];
            if (fcTB_SUR_CALC_PROJECT == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_CALC_PROJECT"));
            }

            // CD_TOLERANCE gets the 20,8 layout also used for the coordinate columns of
            // TB_SUR_CONTROL_DISTANCE.
            if (!fcTB_SUR_CALC_PROJECT.Attributes.Contains("CD_TOLERANCE"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fcTB_SUR_CALC_PROJECT, "CD_TOLERANCE", DataType.Number);
                attr.Caption = GetString("attrCD_TOLERANCECaption");
                attr.Description = GetString("attrCD_TOLERANCEDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
                {
                    attr.Nullable = true;
                }
                if (attr.Precision != 20)
                {
                    attr.Precision = 20;
                }
                if (attr.Scale != 8)
                {
                    attr.Scale = 8;
                }
                fcTB_SUR_CALC_PROJECT.Attributes.Add(attr);

                // Existing projects are back-filled only when the column has just been added, and
                // the where clause also leaves any non-null value alone. The internal value 0.05
                // is converted to the connection's angle unit and formatted with the invariant
                // culture, so the SQL always gets a dot as decimal separator; under a culture such
                // as German it would otherwise read 0,05 and break the statement.
                this.ExecuteNonQuery(string.Format("update TB_SUR_CALC_PROJECT set CD_TOLERANCE = {0} where CD_TOLERANCE is null", (Conversion.FromInternalUnit(0.05, this.TBConnection.GetUnit(MeasuringUnitType.Angle))).ToString(System.Globalization.CultureInfo.InvariantCulture)));
            }

            return fcTB_SUR_CALC_PROJECT;
        }

        /// <summary>
        /// Update featureclass TB_SUR_FIELD_CODE.
        /// </summary>
        /// <returns>Updated FeatureClass</returns>
        internal FeatureClass UpdateFCTB_SUR_FIELD_CODE()
        {
            // fcName only builds the reference row name; the lookups below repeat the class name
            // as a literal.
            string fcName = "TB_SUR_FIELD_CODE";
            Autodesk.Map.IM.Data.Attribute attr = null;
            FeatureClass fcTB_SUR_FIELD_CODE = TBConnection.FeatureClasses["TB_SUR_FIELD_CODE"];
            if (fcTB_SUR_FIELD_CODE == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_FIELD_CODE"));
            }

            // The reference row named TB_SUR_FIELD_CODE_REF has to exist; its entries are moved
            // from the old column names to the new ones below.
            ReferenceRows refRows = TBConnection.ReferenceRows;
            string referenceRowName = fcName + "_REF";
            ReferenceRow rowRef;
            if (refRows.ExistsReferenceRow(fcTB_SUR_FIELD_CODE, referenceRowName))
            {
                rowRef = refRows.GetReferenceRow(fcTB_SUR_FIELD_CODE, referenceRowName);
            }
            else
            {
                throw new StructureUpdateException(string.Format(Resources.ExceptionMsgReferenceRowInexisted, referenceRowName));
            }

            // The old column is captured before the new one is added, because it is needed later
            // both as the source of the SQL copy and as the object to remove.
            Autodesk.Map.IM.Data.Attribute oldAttr = null;
            if (fcTB_SUR_FIELD_CODE.Attributes.Contains("IPS_IDENTIFICATOR"))
            {
                oldAttr = fcTB_SUR_FIELD_CODE.Attributes["IPS_IDENTIFICATOR"];
            }

            // On a rerun after the rename has finished, IPS_IDENTIFIER exists and
            // IPS_IDENTIFICATOR does not, so neither the add nor the copy runs again.
            if (!fcTB_SUR_FIELD_CODE.Attributes.Contains("IPS_IDENTIFIER"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fcTB_SUR_FIELD_CODE, "IPS_IDENTIFIER", DataType.Number);
                attr.Caption = GetString("attrIPS_IDENTIFIERCaption");
                attr.Description = GetString("attrIPS_IDENTIFIERDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                fcTB_SUR_FIELD_CODE.Attributes.Add(attr);
            }

            // Moves the reference-row entry from IPS_IDENTIFICATOR to IPS_IDENTIFIER before the
            // old column is dropped; this does nothing when the new name is already in the row or
            // the old one is absent.
            ReplaceReferenceValue(fcTB_SUR_FIELD_CODE, rowRef, "IPS_IDENTIFIER", "IPS_IDENTIFICATOR");

            if (oldAttr != null)
            {
                // All existing values are copied into the new column in one statement before the
                // old column is removed; swapping these two steps would lose every stored
                // identifier.
                ExecuteNonQuery("UPDATE TB_SUR_FIELD_CODE  SET IPS_IDENTIFIER = IPS_IDENTIFICATOR");
                fcTB_SUR_FIELD_CODE.Attributes.Remove(oldAttr);
            }

            // Reset so the EPS block does not act on the already removed IPS column when
            // EPS_IDENTIFICATOR is absent; otherwise it would run the EPS copy and removal with
            // the wrong column.
            oldAttr = null;

            if (fcTB_SUR_FIELD_CODE.Attributes.Contains("EPS_IDENTIFICATOR"))
            {
                oldAttr = fcTB_SUR_FIELD_CODE.Attributes["EPS_IDENTIFICATOR"];
            }

            if (!fcTB_SUR_FIELD_CODE.Attributes.Contains("EPS_IDENTIFIER"))
            {
                attr = new Autodesk.Map.IM.Data.Attribute(fcTB_SUR_FIELD_CODE, "EPS_IDENTIFIER", DataType.Number);
                attr.Caption = GetString("attrEPS_IDENTIFIERCaption");
                attr.Description = GetString("attrEPS_IDENTIFIERDescription");
                if (attr.Default != null && attr.Default.ToString() != "null")
                {
                    attr.Default = "null";
                }
                if (!attr.Nullable)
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
                fcTB_SUR_FIELD_CODE.Attributes.Add(attr);
            }

            // Same move as for IPS, for the EPS pair.
            ReplaceReferenceValue(fcTB_SUR_FIELD_CODE, rowRef, "EPS_IDENTIFIER", "EPS_IDENTIFICATOR");

            if (oldAttr != null)
            {
                ExecuteNonQuery("UPDATE TB_SUR_FIELD_CODE  SET EPS_IDENTIFIER = EPS_IDENTIFICATOR");
                fcTB_SUR_FIELD_CODE.Attributes.Remove(oldAttr);
            }

            // Stores both reference-row changes together, after the two renames.
            rowRef.Update();

            return fcTB_SUR_FIELD_CODE;
        }

        /// <summary>
        /// Update ReferenceRow for TB_SUR_CALC_PROJECT.
        /// </summary>
        internal void UpdateReferenceRowTB_SUR_CALC_PROJECT()
        {
            string fcName = "TB_SUR_CALC_PROJECT";
            ReferenceRows refRows = TBConnection.ReferenceRows;
            // Same existence checks as the column update for this class: a missing class or
            // reference row aborts the step.
            FeatureClass featureClass = TBConnection.FeatureClasses[fcName];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, fcName));
            }

            // Reference row names follow the class name plus _REF, here TB_SUR_CALC_PROJECT_REF.
            string referenceRowName = fcName + "_REF";
            ReferenceRow dbReferenceRow;
            if (refRows.ExistsReferenceRow(featureClass, referenceRowName))
            {
                dbReferenceRow = refRows.GetReferenceRow(featureClass, referenceRowName);
            }
            else
            {
                throw new StructureUpdateException(string.Format(Resources.ExceptionMsgReferenceRowInexisted, referenceRowName));
            }

            // Uses the same converted 0.05 that back-fills existing projects; an entry already in
            // the reference row keeps its value.
            SetReferenceValue(featureClass, dbReferenceRow, "CD_TOLERANCE", Conversion.FromInternalUnit(0.05, this.TBConnection.GetUnit(MeasuringUnitType.Angle)));

            // The reference row is stored even when SetReferenceValue changed nothing.
            dbReferenceRow.Update();
        }

        /// <summary>
        /// Update ReferenceRow for TB_SUR_FIELD_CODE.
        /// </summary>
        private void UpdateReferenceRowTB_SUR_FIELD_CODE()
        {
            // Performs only the reference-row part of UpdateFCTB_SUR_FIELD_CODE: the same two
            // moves and a save, without adding columns or copying data.
            string fcName = "TB_SUR_FIELD_CODE";
            ReferenceRows refRows = TBConnection.ReferenceRows;
            FeatureClass featureClass = TBConnection.FeatureClasses[fcName];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, fcName));
            }

            string referenceRowName = fcName + "_REF";
            ReferenceRow dbReferenceRow;
            if (refRows.ExistsReferenceRow(featureClass, referenceRowName))
            {
                dbReferenceRow = refRows.GetReferenceRow(featureClass, referenceRowName);
            }
            else
            {
                throw new StructureUpdateException(string.Format(Resources.ExceptionMsgReferenceRowInexisted, referenceRowName));
            }

            // Both moves require the new columns to exist on the class already; otherwise
            // ReplaceReferenceValue leaves the row unchanged.
            ReplaceReferenceValue(featureClass, dbReferenceRow, "IPS_IDENTIFIER", "IPS_IDENTIFICATOR");
            ReplaceReferenceValue(featureClass, dbReferenceRow, "EPS_IDENTIFIER", "EPS_IDENTIFICATOR");

            dbReferenceRow.Update();
        }

        /// <summary>
        /// Insert the default settings into TB_SUR_SETTING.
        /// </summary>
        internal void InsertDefaultSettings()
        {
            // TB_SUR_SETTING is handled as a plain table rather than a feature class, and has to
            // exist already.
            DBTable table = new DBTable(TBConnection, "TB_SUR_SETTING");
            if (!table.Exists())
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_SETTING"));
            }

            // KEY is the column matched against the setting name.
            Autodesk.Map.IM.Data.Attribute keyAttribute = table.Attributes["KEY"];

            // ToList materialises the matching rows so Count can be read. The row is inserted only
            // when no row with this KEY exists, so a value already configured is never
            // overwritten.
            IList<Row> rows = table.GetRows(Condition.Equals(keyAttribute, "CONTROLDISTANCE_GEOM_CHECK_THRESHOLD")).ToList();
            if (rows.Count == 0)
            {
                // The new row is created with the table's next key value.
                Row newRow = table.CreateRow(table.GetNextKey());
                newRow.Attributes["KEY"].Value = "CONTROLDISTANCE_GEOM_CHECK_THRESHOLD";
                // 15 / 60.0 is 0.25 degrees, that is 15 minutes of arc; the .0 matters, because 15
                // / 60 in integer arithmetic would be 0. The value is converted from clockwise
                // degrees to the survey angle unit, so it stays 0.25 when that unit is also
                // degrees, and it is stored as text with a dot decimal separator regardless of the
                // current culture.
                newRow.Attributes["VALUE"].Value = Convert.ToString(Conversion.FromUnitToUnit(15 / 60.0, MeasuringUnit.DegreeClockwise, SurveyConvert.AngleUnit(this.TBConnection)), CultureInfo.InvariantCulture);
                table.InsertRow(ref newRow);
            }
        }

        /// <summary>
        /// Set the value of a reference row.
        /// </summary>
        /// <param name="featureClass">The feature class</param>
        /// <param name="referenceRow">The reference row</param>
        /// <param name="columnName">The column name.</param>
        /// <param name="value">The value.</param>
        private void SetReferenceValue(FeatureClass featureClass, ReferenceRow referenceRow, string columnName, object value)
        {
            // Acts only when the class has the column and the reference row does not yet have it,
            // so an existing reference value is never overwritten and a missing column is silently
            // skipped.
            if (featureClass.Attributes.Contains(columnName))
            {
                if (!referenceRow.ReferenceAttributes.Contains(columnName))
                {
                    // The reference entry is constructed from the class attribute of the same name
                    // and then given the value.
                    Autodesk.Map.IM.Data.Attribute attr = new Autodesk.Map.IM.Data.Attribute(featureClass.Attributes[columnName]);
                    attr.Value = value;
                    referenceRow.ReferenceAttributes.Add(attr);
                }
            }
        }

        /// <summary>
        /// Replace the value of a reference row.
        /// </summary>
        /// <param name="featureClass">The feature class</param>
        /// <param name="referenceRow">The reference row</param>
        /// <param name="newColumnName">The new column name.</param>
        /// <param name="oldColumnName">The old column name.</param>
        private void ReplaceReferenceValue(FeatureClass featureClass, ReferenceRow referenceRow, string newColumnName, string oldColumnName)
        {
            // All three conditions have to hold: the class has the new column, the reference row
            // lacks it, and the reference row has the old one. With the old entry present and the
            // new one absent, the value is carried over and the old entry removed; when both are
            // present, nothing changes.
            if (featureClass.Attributes.Contains(newColumnName))
            {
                if (!referenceRow.ReferenceAttributes.Contains(newColumnName))
                {
                    if (referenceRow.ReferenceAttributes.Contains(oldColumnName))
                    {
                        Autodesk.Map.IM.Data.Attribute attr = new Autodesk.Map.IM.Data.Attribute(featureClass.Attributes[newColumnName]);
                        Autodesk.Map.IM.Data.Attribute refAttr = referenceRow.ReferenceAttributes[oldColumnName];
                        // The value is read while the old entry is still present, and the new
                        // entry is added before the old one is removed.
                        attr.Value = refAttr.Value;
                        referenceRow.ReferenceAttributes.Add(attr);
                        referenceRow.ReferenceAttributes.Remove(refAttr);
                    }
                }
            }
        }
    }
}
