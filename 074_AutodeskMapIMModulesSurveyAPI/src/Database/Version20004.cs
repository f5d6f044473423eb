/*
 * Upgrades a survey database to structure version 2.0.4 as one step of the update framework, whose
 * base class supplies the connection and helpers such as AddFeatureClass, AddTopic,
 * ExecuteNonQuery and AddAttributeRelation. UpdateStructure runs a fixed sequence. It adds two
 * point classes and a system sub-topic, then moves a fixed list of classes under that sub-topic.
 * After upper-casing field codes, it adds new attributes, seeds their reference-row defaults,
 * defines a network-plan view and creates three relations. Later steps read what earlier ones
 * created, so that order must be kept. The attribute and relation steps check for existing objects
 * first, and a missing resource key aborts the update.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// Implementation of document structure update for database version 2.0.4.<br/>
    /// Contains all update logic for this particular version, except for the Resource layer updates.<br/>
    /// <br/>
    /// Major updates of the document structure include:<br/>
    /// <ul>
    /// <li>Add new attributes.</li>
    /// <li>Add new classes.</li>
    /// <li>And relevant updates. </li>
    /// </ul>
    /// </summary>
    public class Version20004 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// englisch database vesion specific resouce
        /// In german resourcefile (DBResources.de-DE.resx), the Unicode encoding should be used to change non ASCII characters.
        /// </summary>
        private ResourceManager dbResourcesManager;
        /// <summary>
        /// Looks up a localized text by key for captions, descriptions and class names, passing the
        /// culture held in Properties.Resources.Culture. The manager is built on first use and
        /// reused by every later call on this instance. A key absent from the resources makes the
        /// whole update fail rather than leave a caption empty.
        /// </summary>
        private string GetString(string keyName)
        {
            if (dbResourcesManager == null)
            {
                // The base name must match the full name of the embedded DBResources resource set
                // in this class's assembly, otherwise lookups throw
                // MissingManifestResourceException.
                dbResourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.Survey.API.Database.DBResources", GetType().Assembly);
                if (dbResourcesManager == null)
                {
                    throw new UnexpectedException("Missing database resources.");
                }
            }
            string result = dbResourcesManager.GetString(keyName, Properties.Resources.Culture);
            // ResourceManager returns null for an unknown key; turning that into an exception
            // stops the update before a null text is written.
            if (result == null)
            {
                throw new UnexpectedException(string.Format("Missing item [{0}] in the database resources.", keyName));
            }
            return result;
        }

        /// <summary>
        /// Gets the <see cref="Autodesk.Map.IM.Data.VersionNumber"/> of the database (major version, minor version, patch number).
        /// </summary>
        /// <value>
        /// A <see cref="Autodesk.Map.IM.Data.VersionNumber"/> class instance of the database version.
        /// </value>
        public override Autodesk.Map.IM.Data.VersionNumber Version
        {
            get
            {
                // the provided version 2.0.4 belongs to IMSURVEY 29.00.00
                return new Autodesk.Map.IM.Data.VersionNumber(2, 0, 4);
            }
        }

        /// <summary>
        /// Get the commentary for this version version.
        /// </summary>
        /// <value>
        /// A string <see cref="string"/>.
        /// </value>
        public override string Commentary { get { return Properties.Resources.Version20004Description; } }

        /// <summary>
        /// Gets the update condition.<br/>
        /// Returns <c>TRUE</c> if the update should be started or <c>FALSE</c> if the update should be skipped.
        /// </summary>
        /// <value>
        ///   <c>TRUE</c> or <c>FALSE</c>.
        /// </value>
        public override bool UpdateCondition { get { return true; } }

        /// <summary>
        /// Update data definition for survey database version 2.0.4.<br/>
        /// Database for release version 20230
        /// </summary>
        /// <exception cref="Autodesk.Map.IM.Update.StructureUpdateException">Is thrown if the update fails.</exception>
        public override void UpdateStructure()
        {
            // The two reference-row methods repeat this check because they are internal and may be
            // called on their own.
            if (TBConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            // AddTopicTB_SURVEY_SYSTEM must run before MoveFromTopicSurveyToSystem, which looks
            // the new sub-topic up by name and throws if it is absent.
            AddFCTB_SUR_BASEPOINT();
            AddFCTB_SUR_DETAILPOINT();
            AddTopicTB_SURVEY_SYSTEM();
            MoveFromTopicSurveyToSystem();
            ConvertFieldCodeToUpperCase();
            updateFCTB_SUR_CALC_PROJECT();
            updateFCTB_SUR_FIELD_CODE();
            // SetReferenceValue skips columns the class does not have, so these calls must follow
            // the updateFC methods or the new defaults are silently not set.
            updateReferenceRowTB_SUR_CALC_PROJECT();
            updateReferenceRowTB_SUR_FIELD_CODE();
            updateFCTB_SUR_NETPLAN_LINE();
            // The view selects b.TYPE_POINT and P.MIN_ZI, so it must follow the steps that add
            // those columns.
            updateViewTB_SUR_V_NETPLAN_LINE();
            AddRelations();
        }

        /// <summary>
        /// Creates the base point class as a point class under the main survey topic, then adds the
        /// framework's standard point number, reliability and accuracy attributes. There is no
        /// existence check here.
        /// </summary>
        private Autodesk.Map.IM.Data.FeatureClass AddFCTB_SUR_BASEPOINT()
        {
            // create a featureclass
            Autodesk.Map.IM.Data.FeatureClass featureClass = AddFeatureClass(
                "TB SURVEY",
                "TB_SUR_BASEPOINT",
                GetString("fcTB_SUR_BASEPOINT"),
                Autodesk.Map.IM.Data.FeatureClassType.Point
                );
            featureClass.AddDefaultPointNumberAttribute();
            featureClass.AddDefaultReliabilityAndAccuracyAttributes();
            return featureClass;
        }

        /// <summary>
        /// Same construction as AddFCTB_SUR_BASEPOINT for the detail point class, with its own
        /// resource key for the caption.
        /// </summary>
        private Autodesk.Map.IM.Data.FeatureClass AddFCTB_SUR_DETAILPOINT()
        {
            // create a featureclass
            Autodesk.Map.IM.Data.FeatureClass featureClass = AddFeatureClass("TB SURVEY", "TB_SUR_DETAILPOINT", GetString("fcTB_SUR_DETAILPOINT"),Autodesk.Map.IM.Data.FeatureClassType.Point);
            featureClass.AddDefaultPointNumberAttribute();
            featureClass.AddDefaultReliabilityAndAccuracyAttributes();
            return featureClass;
        }

        /// <summary>
        /// The new topic is created as a child of the main survey topic; without that parent the
        /// update fails with TopicNotExistsException.
        /// </summary>
        private Autodesk.Map.IM.Data.Topic AddTopicTB_SURVEY_SYSTEM()
        {
            Autodesk.Map.IM.Data.Topic topicSURVEY = TBConnection.Topics["TB SURVEY"];
            if (topicSURVEY == null)
            {
                throw new TopicNotExistsException("TB SURVEY");
            }
            Autodesk.Map.IM.Data.Topic topicSURVEYSYSTEM = AddTopic("TB SURVEY SYSTEM", GetString("topicTB_SURVEY_SYSTEM"), topicSURVEY);
            return topicSURVEYSYSTEM;
        }

        /// <summary>
        /// Moves from topic survey to system.
        /// </summary>
        /// <exception cref="Autodesk.Map.IM.Update.TopicNotExistsException"></exception>
        private void MoveFromTopicSurveyToSystem()
        {
            // some fc should move to system topic
            System.Collections.Generic.HashSet<string> fcNames = new System.Collections.Generic.HashSet<string>()
            {
                "TB_SUR_CALC_POINT",
                "TB_SUR_CALC_PROJECT",
                "TB_SUR_FC_SETTING",
                "TB_SUR_FIELD_CODE",
                "TB_SUR_FIELD_POINT",
                "TB_SUR_FILE",
                "TB_SUR_INSTRUMENT",
                "TB_SUR_MEASURE",
                "TB_SUR_MEASURE_ELEMENT",
                "TB_SUR_OPERATOR",
                "TB_SUR_PROJECT",
                "TB_SUR_PROJECT_GROUP",
                "TB_SUR_RELIABILITY_RECT",
                "TB_SUR_ACCURACY_ELL",
                "TB_SUR_SESSION",
                "TB_SUR_DISTRIBUTED",
                "TB_SUR_POINT_DISTR",
                "TB_SUR_PD_SETTINGS",
                "TB_SUR_FIELD_CODE_LIST",
                "TB_SUR_SETTING",
                "TB_SUR_DATAGRID_SETTING",
                "TB_SUR_NETPLAN_LINE",
                "TB_SUR_NETPLAN_LINE_L",
                "TB_SUR_NETPLAN_POINT",
                "TB_SUR_MESSAGE",
                "TB_SUR_MESSAGE_ELEMENT",
                "TB_SUR_OBSERVATIONGROUP"
            };

            // Both topics are looked up again from the connection, so this step works only after
            // the sub-topic has been created.
            Autodesk.Map.IM.Data.Topic topicSURVEY = TBConnection.Topics["TB SURVEY"];
            if ( topicSURVEY == null )
            {
                throw new TopicNotExistsException("TB SURVEY");
            }
            Autodesk.Map.IM.Data.Topic topicSURVEYSYSTEM = TBConnection.Topics["TB SURVEY SYSTEM"];
            if (topicSURVEYSYSTEM == null)
            {
                throw new TopicNotExistsException("TB SURVEY SYSTEM");
            }
            // Only classes named in fcNames move; any other class under the main topic, including
            // the two point classes added above and the view, stays where it is.
            System.Collections.Generic.IList<Autodesk.Map.IM.Data.FeatureClass> surveyFCList = TBConnection.FeatureClasses[topicSURVEY];
            foreach ( Autodesk.Map.IM.Data.FeatureClass fc in surveyFCList )
            {
                // The parent ID test limits the move to classes directly under the main topic, and
                // the HashSet compares names case-sensitively, so a name differing only in case is
                // not moved. Each moved class is saved on its own through Update.
                if ((fc.ParentTopicID == topicSURVEY.ID) && (fcNames.Contains(fc.Name)))
                {
                    fc.ParentTopicID = topicSURVEYSYSTEM.ID;
                    fc.Update();
                }
            }
        }

        /// <summary>
        /// Adds MIN_ZI and MIN_CHI2TEST to the calculation project class, each only if missing, as
        /// nullable Float columns with precision 20 and scale 8. The Default, Nullable, Precision
        /// and Scale checks force these settings whatever the new Attribute starts with.
        /// </summary>
        private Autodesk.Map.IM.Data.FeatureClass updateFCTB_SUR_CALC_PROJECT()
        {
            Autodesk.Map.IM.Data.Attribute attribute = null;

            Autodesk.Map.IM.Data.FeatureClass featureClass = TBConnection.FeatureClasses["TB_SUR_CALC_PROJECT"];
            if (featureClass == null)
            {
                // A missing class aborts the update, using the localized format text with the
                // class name as its argument.
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.FeatureclassInexisted, "TB_SUR_CALC_PROJECT")}");
            }
            // F68 

            if (!featureClass.Attributes.Contains("MIN_ZI"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "MIN_ZI", Autodesk.Map.IM.Data.DataType.Float);
                attribute.Caption = GetString("attrMIN_ZICaption");
                attribute.Description = GetString("attrMIN_ZIDescription");
                if (attribute.Default != null && attribute.Default.ToString() != "null")
                {
                    attribute.Default = "null";
                }
                if (!attribute.Nullable)
                {
                    attribute.Nullable = true;
                }
                if (attribute.Precision != 20)
                {
                    attribute.Precision = 20;
                }
                if (attribute.Scale != 8)
                {
                    attribute.Scale = 8;
                }
                // The column must exist before the UPDATE statement below refers to it, so Add
                // comes first.
                featureClass.Attributes.Add(attribute);
                // IMSURVEY-3428 Setze den Standardwert auch in allen bekannten vorhandenen Projektdefinitionen
                // Da es sich nur auf die Abnahmetoleranz aus Feldpunkten bezieht und diese default auf 0.2 steht
                // kann der Standard auch blanko für MIN_ZI auf 0.2 gesetzt werden.
                ExecuteNonQuery("update TB_SUR_CALC_PROJECT set MIN_ZI = 0.2 where MIN_ZI is null");
            }
                
            if (!featureClass.Attributes.Contains("MIN_CHI2TEST"))
            {
                // IMSURVEY-3428 Feld für Attributgenauigkeit in Netzplan zur direkten Eingabe anlegen.
                attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "MIN_CHI2TEST", Autodesk.Map.IM.Data.DataType.Float);
                attribute.Caption = GetString("attrMIN_CHI2TESTCaption");
                attribute.Description = GetString("attrMIN_CHI2TESTDescription");
                if (attribute.Default != null && attribute.Default.ToString() != "null")
                {
                    attribute.Default = "null";
                }
                if (!attribute.Nullable)
                {
                    attribute.Nullable = true;
                }
                if (attribute.Precision != 20)
                {
                    attribute.Precision = 20;
                }
                if (attribute.Scale != 8)
                {
                    attribute.Scale = 8;
                }
                featureClass.Attributes.Add(attribute);
                // The backfill runs only in the call that creates the column and only where it is
                // null; a later run finds the column present and skips it, so existing values are
                // never overwritten.
                ExecuteNonQuery("update TB_SUR_CALC_PROJECT set MIN_CHI2TEST = 0.2 where MIN_CHI2TEST is null");
            }
            return featureClass;
        }

        /// <summary>
        /// Adds NORELIABILITY to the field code class only if missing, as a nullable Float with
        /// precision 1 and scale 0. Unlike the project columns, existing rows are not backfilled
        /// here.
        /// </summary>
        private Autodesk.Map.IM.Data.FeatureClass updateFCTB_SUR_FIELD_CODE()
        {
            Autodesk.Map.IM.Data.Attribute attribute = null;

            Autodesk.Map.IM.Data.FeatureClass featureClass = TBConnection.FeatureClasses["TB_SUR_FIELD_CODE"];
            if (featureClass == null)
            {
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.FeatureclassInexisted, "TB_SUR_FIELD_CODE")}");
            }

            if (!featureClass.Attributes.Contains("NORELIABILITY"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "NORELIABILITY", Autodesk.Map.IM.Data.DataType.Float);
                attribute.Caption = GetString("attrNORELIABILITYCaption");
                attribute.Description = GetString("attrNORELIABILITYDescription");
                if (attribute.Default != null && attribute.Default.ToString() != "null")
                {
                    attribute.Default = "null";
                }
                if (!attribute.Nullable)
                {
                    attribute.Nullable = true;
                }
                if (attribute.Precision != 1)
                {
                    attribute.Precision = 1;
                }
                if (attribute.Scale != 0)
                {
                    attribute.Scale = 0;
                }
                featureClass.Attributes.Add(attribute);
            }
            return featureClass;
        }

        /// <summary>
        /// Updates reference row tb_sur calc project.
        /// </summary>
        /// <exception cref="TBSurveyConnectionNullException">If the database connection is null</exception>
        /// <exception cref="Autodesk.Map.IM.Update.StructureUpdateException"></exception>
        internal void updateReferenceRowTB_SUR_CALC_PROJECT()
        {
            if (TBConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }
            string fcName = "TB_SUR_CALC_PROJECT";
            ReferenceRows referenceRows = TBConnection.ReferenceRows;
            Autodesk.Map.IM.Data.FeatureClass featureClass = TBConnection.FeatureClasses[fcName];
            if (featureClass == null)
            {
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.FeatureclassInexisted, fcName)}");
            }
            // The reference row is expected under the class name plus "_REF", here
            // TB_SUR_CALC_PROJECT_REF. It is never created here, so a database without it fails
            // with StructureUpdateException.
            string refName = $"{fcName}_REF"; // must be siehe TB_SUR_CALC_PROJECT_REF.ref
            ReferenceRow referenceRow;
            if (referenceRows.ExistsReferenceRow(featureClass, refName))
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, refName);
            }
            else
            {
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.ExceptionMsgReferenceRowInexisted, refName)}");
            }
            // Both columns get 0.2, the same value used for the row backfill. A value already held
            // in the reference row is left unchanged.
            SetReferenceValue(featureClass, referenceRow, "MIN_ZI", 0.2);
            SetReferenceValue(featureClass, referenceRow, "MIN_CHI2TEST", 0.2);
            // SetReferenceValue only adds to the row's attribute collection; this Update call
            // saves the row.
            referenceRow.Update();
        }

        /// <summary>
        /// Updates reference row TB_SUR_FIELD_CODE.
        /// </summary>
        /// <exception cref="TBSurveyConnectionNullException">The Database Cionnection should not be null</exception>
        /// <exception cref="Autodesk.Map.IM.Update.StructureUpdateException">If the treated fc or the ReferenceRow doesn't exists</exception>
        internal void updateReferenceRowTB_SUR_FIELD_CODE()
        {
            if (TBConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }
            string fcName = "TB_SUR_FIELD_CODE";
            ReferenceRows referenceRows = TBConnection.ReferenceRows;
            Autodesk.Map.IM.Data.FeatureClass featureClass = TBConnection.FeatureClasses[fcName];
            if (featureClass == null)
            {
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.FeatureclassInexisted, fcName)}");
            }
            string refName = $"{fcName}_REF";
            ReferenceRow referenceRow;
            if (referenceRows.ExistsReferenceRow(featureClass, refName))
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, refName);
            }
            else
            {
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.ExceptionMsgReferenceRowInexisted, refName)}");
            }
            // Only NORELIABILITY is seeded, with false, and only once updateFCTB_SUR_FIELD_CODE
            // has added the column.
            SetReferenceValue(featureClass, referenceRow, "NORELIABILITY", false);
            referenceRow.Update();
        }

        /// <summary>
        /// Updates the FC TB_SUR_NETPLAN_LINE by adding the field TYPE_POINT from FEATURECLASS TB_SUR_FIED_POINT.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Autodesk.Map.IM.Update.StructureUpdateException"></exception>
        private Autodesk.Map.IM.Data.FeatureClass updateFCTB_SUR_NETPLAN_LINE()
        {
            Autodesk.Map.IM.Data.Attribute attribute = null;

            Autodesk.Map.IM.Data.FeatureClass featureClass = TBConnection.FeatureClasses["TB_SUR_NETPLAN_LINE"];
            if (featureClass == null)
            {
                throw new StructureUpdateException($"{string.Format(Survey.API.Properties.Resources.FeatureclassInexisted, "TB_SUR_NETPLAN_LINE")}");
            }

            if (!featureClass.Attributes.Contains("TYPE_POINT"))
            {
                attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "TYPE_POINT", Autodesk.Map.IM.Data.DataType.Float);
                attribute.Caption = GetString("attrTYPE_POINTCaption");
                attribute.Description = GetString("attrTYPE_POINTDescription");
                if (!attribute.Nullable)
                {
                    attribute.Nullable = true;
                }
                if(attribute.Length != 22)
                {
                    attribute.Length = 22;
                }
                if (attribute.Precision != 1)
                {
                    attribute.Precision = 1;
                }
                if (attribute.Scale != 0)
                {
                    attribute.Scale = 0;
                }
                // After the column exists, existing lines are filled from their target field
                // point. A correlated subquery copies ID_TYPE from the TB_SUR_FIELD_POINT row
                // whose FID equals FID_TARGET_FIELD_POINT. Lines without a target keep null, and a
                // target with no matching point also yields null.
                featureClass.Attributes.Add(attribute);

                // TYPE_POINT aktualisieren
                ExecuteNonQuery("update TB_SUR_NETPLAN_LINE set TYPE_POINT = (select ID_TYPE from TB_SUR_FIELD_POINT where FID = TB_SUR_NETPLAN_LINE.FID_TARGET_FIELD_POINT) where FID_TARGET_FIELD_POINT is not NULL");
            }

            return featureClass;
        }

        /// <summary>
        /// Converts the field code values attribute values to upper case.
        /// </summary>
        internal void ConvertFieldCodeToUpperCase()
        {
            // Runs on every update with no WHERE clause. UPPER is idempotent: 'ab1' becomes 'AB1',
            // and a rerun leaves it unchanged. Converting both tables leaves field points and the
            // code list in the same case.
            ExecuteNonQuery("update TB_SUR_FIELD_POINT set FIELD_CODE = UPPER(FIELD_CODE)");
            ExecuteNonQuery("update TB_SUR_FIELD_CODE set FIELD_CODE = UPPER(FIELD_CODE)");
        }

        /// <summary>
        /// Joins each geometry row of TB_SUR_NETPLAN_LINE_L to its parent line and to that line's
        /// calculation project. Each row then carries the project's MAX_WI and MIN_ZI as
        /// WI_THRESHOLD and ZI_THRESHOLD beside the line's WI_MAX and ZI_MIN. The inner join drops
        /// lines whose FID_CALCPROJECT matches no project. The view stays under the main survey
        /// topic.
        /// </summary>
        internal void updateViewTB_SUR_V_NETPLAN_LINE()
        {
            string query = @"select a.FID, a.GEOM, a.TYPE_LINE, b.TYPE_HZ_MEASURE, b.TYPE_V_MEASURE, b.TYPE_DISTANCE,
b.TYPE_HEIGHTDIF, b.TYPE_SESSION, b.TYPE_POINT, b.FID_CALCPROJECT, b.WI_MAX, b.ZI_MIN,
p.MAX_WI WI_THRESHOLD, P.MIN_ZI ZI_THRESHOLD
FROM TB_SUR_NETPLAN_LINE_L a, TB_SUR_NETPLAN_LINE b, TB_SUR_CALC_PROJECT p
WHERE a.FID_PARENT = b.FID AND b.FID_CALCPROJECT = p.FID";
            AddOrUpdateView("TB SURVEY", "TB_SUR_V_NETPLAN_LINE", GetString("fcTB_SUR_V_NETPLAN_LINE"), query, Autodesk.Map.IM.Data.FeatureClassType.LineString, "TB_SUR_NETPLAN_LINE_L");
        }

        /// <summary>
        /// Creates three attribute relations from the network plan line class: to its calculation
        /// project and to its stand and target field points. Each is looked up by its class and
        /// column pair first and is created, activated and saved only when absent. An existing
        /// relation, even an inactive one, is left as it is.
        /// </summary>
        private void AddRelations()
        {
            Autodesk.Map.IM.Data.Relation relation = null;

            relation = TBConnection.Relations["TB_SUR_NETPLAN_LINE", "FID_CALCPROJECT", "TB_SUR_CALC_PROJECT", "FID"];
            if (relation == null)
            {
                // The last argument is "D" for the project link and "L" for both field point
                // links.
                relation = AddAttributeRelation("TB_SUR_NETPLAN_LINE", "FID_CALCPROJECT", "TB_SUR_CALC_PROJECT", "FID", "D");
                if (!relation.Active)
                {
                    relation.Active = true;
                }
                relation.Update();
            }
            relation = TBConnection.Relations["TB_SUR_NETPLAN_LINE", "FID_STAND_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID"];
            if (relation == null)
            {
                relation = AddAttributeRelation("TB_SUR_NETPLAN_LINE", "FID_STAND_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID", "L");
                if (!relation.Active)
                {
                    relation.Active = true;
                }
                relation.Update();
            }
            relation = TBConnection.Relations["TB_SUR_NETPLAN_LINE", "FID_TARGET_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID"];
            if (relation == null)
            {
                relation = AddAttributeRelation("TB_SUR_NETPLAN_LINE", "FID_TARGET_FIELD_POINT", "TB_SUR_FIELD_POINT", "FID", "L");
                if (!relation.Active)
                {
                    relation.Active = true;
                }
                relation.Update();
            }
        }

        /// <summary>
        /// Adds a column's value to a reference row only when the feature class has the column and
        /// the row does not yet hold it; otherwise it does nothing and reports nothing. The new
        /// reference attribute is built from the class's attribute definition, and the caller must
        /// call referenceRow.Update to save it. For example, if MIN_ZI is in the class but not in
        /// the row, the row gains MIN_ZI = 0.2. A second run finds it there and keeps the stored
        /// value.
        /// </summary>
        private void SetReferenceValue(Autodesk.Map.IM.Data.FeatureClass featureClass, ReferenceRow referenceRow, string ColumnName, object value)
        {
            if (featureClass.Attributes.Contains(ColumnName))
            {
                if (!referenceRow.ReferenceAttributes.Contains(ColumnName))
                {
                    // attribute does not exists as reference attribute and should be added
                    Autodesk.Map.IM.Data.Attribute attribute = new Autodesk.Map.IM.Data.Attribute(featureClass.Attributes[ColumnName]);
                    attribute.Value = value;
                    referenceRow.ReferenceAttributes.Add(attribute);
                }
            }
        }
    }
}
