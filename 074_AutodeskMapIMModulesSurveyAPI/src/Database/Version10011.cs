/*
 * Seeds survey-module database content during a structure update. It sets a factor column on
 * calculation projects, creates or reuses named public reference rows on several feature classes
 * and fills them with default values, and swaps the height-type domain for a new set of entries.
 * Each reference-row method follows the same path: look up the feature class, create the row if
 * its name is absent or fetch it if present, add defaults through SetReferenceValue, then call
 * Update. SetReferenceValue adds a column only when the feature class has it and the row still
 * lacks it, so running a method again leaves earlier values alone. Length and angle defaults are
 * converted into the connection's units before they are stored.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// This static class collects all functions that are necessary for the update from Topobase FX 1.0 SP11 to Topobase FX 11.0.
    /// </summary>
    public static class Version10011
    {
        #region Update 11.0
        /// <summary>
        /// Updates the values of ONE_SIDE_VERTICAL_FACTOR in TB_SUR_CALC_PROJECT, setting the default factor for 1-sigma errors.
        /// </summary>
        /// <param name="version">Version of structure update</param>
        internal static void updateFCTB_SUR_CALC_PROJECT(XmlBasedDocumentStructureVersion version)
        {
            // The version supplies both the connection and the SQL executor. A null version
            // therefore stops the step at once, with a NullReferenceException that carries a
            // message.
            if (version == null)
            {
                throw new NullReferenceException("version cannot be null");
            }

            // A version without a connection is rejected with the survey-specific exception rather
            // than failing at the feature-class lookup below.
            TBConnection connection = version.TBConnection;
            if (connection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            // The indexer result is checked for null. A missing feature class aborts the step with
            // a StructureUpdateException whose text is built from the resource format and the
            // class name.
            FeatureClass featureClass = connection.FeatureClasses["TB_SUR_CALC_PROJECT"];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_CALC_PROJECT"));
            }

            // The column may be absent from a given database, so the statement runs only when the
            // attribute exists. Otherwise the method returns without changing anything.
            if (featureClass.Attributes.Contains("ONE_SIDE_VERTICAL_FACTOR"))
            {
                // The statement has no WHERE clause, so every existing project row gets 1.732,
                // replacing whatever value it held.
                version.ExecuteNonQuery("UPDATE TB_SUR_CALC_PROJECT SET ONE_SIDE_VERTICAL_FACTOR = 1.732");
            }
        }

        /// <summary>
        /// Adds reference row to feature class TB_SUR_SESSION.
        /// </summary>
        /// <param name="tbConnection">TBConnection object</param>
        internal static void addReferenceRowTB_SUR_SESSION(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            // The reference-row collection is read before the feature-class check, but it is used
            // only once the class is known to exist.
            ReferenceRows referenceRows = tbConnection.ReferenceRows;
            FeatureClass featureClass = tbConnection.FeatureClasses["TB_SUR_SESSION"];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_SESSION"));
            }

            // The name is held in a variable because the same variable is reused for the second,
            // GPS reference row further down.
            string referenceRowName = "TB_SUR_SESSION_REF";
            ReferenceRow referenceRow;

            // When the named row is missing, a new one is built and created; when it exists, it is
            // fetched. Both branches leave referenceRow pointing at a stored row before defaults
            // are added.
            if (!referenceRows.ExistsReferenceRow(featureClass, referenceRowName))
            {
                referenceRow = new ReferenceRow(featureClass);
                // Each property is written only when it differs from the required state: name
                // equal to the target, public visibility on, and SetLastValue off.
                if (!referenceRow.Name.Equals(referenceRowName))
                {
                    referenceRow.Name = referenceRowName;
                }

                if (!referenceRow.IsPublic)
                {
                    referenceRow.IsPublic = true;
                }

                if (referenceRow.SetLastValue)
                {
                    referenceRow.SetLastValue = false;
                }

                // Create runs before any values are attached. The values are added afterwards and
                // stored by the Update call further down.
                referenceRow.Create();
            }
            else
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, referenceRowName);
            }

            // 0.005 is converted from the internal length unit into the connection's length unit,
            // so the stored centering error is in the unit the database works in.
            SetReferenceValue(featureClass, referenceRow, "CENTERING_ERROR",
                               Conversion.FromInternalUnit(0.005, tbConnection.GetUnit(MeasuringUnitType.Length)));

            // The standard session row turns every USE_ flag off. Integer 0 passes through
            // SetReferenceValue unchanged.
            SetReferenceValue(featureClass, referenceRow, "USE_DELTA_E", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_DELTA_N", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_1", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_2", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_SCALE_E", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_SCALE_N", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_E", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_N", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_DELTA_H", 0);
            // Update stores the attributes added above on this row before the variable is reused.
            referenceRow.Update();

            // The GPS row follows the same create-or-fetch path. Reassigning referenceRow here is
            // why the first row had to be updated beforehand.
            referenceRowName = "TB_SUR_SESSION_GPS_REF";
            if (!referenceRows.ExistsReferenceRow(featureClass, referenceRowName))
            {
                referenceRow = new ReferenceRow(featureClass);
                if (!referenceRow.Name.Equals(referenceRowName))
                {
                    referenceRow.Name = referenceRowName;
                }

                if (!referenceRow.IsPublic)
                {
                    referenceRow.IsPublic = true;
                }

                if (referenceRow.SetLastValue)
                {
                    referenceRow.SetLastValue = false;
                }

                referenceRow.Create();
            }
            else
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, referenceRowName);
            }

            SetReferenceValue(featureClass, referenceRow, "CENTERING_ERROR",
                               Conversion.FromInternalUnit(0.005, tbConnection.GetUnit(MeasuringUnitType.Length)));

            // Unlike the standard row, the GPS row switches on DELTA_E, DELTA_N, ROT_1, SCALE_E
            // and DELTA_H with 1. It leaves ROT_2, SCALE_N, ROT_E and ROT_N at 0.
            SetReferenceValue(featureClass, referenceRow, "USE_DELTA_E", 1);
            SetReferenceValue(featureClass, referenceRow, "USE_DELTA_N", 1);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_1", 1);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_2", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_SCALE_E", 1);
            SetReferenceValue(featureClass, referenceRow, "USE_SCALE_N", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_E", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_ROT_N", 0);
            SetReferenceValue(featureClass, referenceRow, "USE_DELTA_H", 1);
            referenceRow.Update();
        }

        /// <summary>
        /// Adds reference row to feature class TB_SUR_CALC_PROJECT.
        /// </summary>
        /// <param name="tbConnection">TBConnection object</param>
        internal static void addReferenceRowTB_SUR_CALC_PROJECT(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            ReferenceRows referenceRows = tbConnection.ReferenceRows;
            FeatureClass featureClass = tbConnection.FeatureClasses["TB_SUR_CALC_PROJECT"];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_CALC_PROJECT"));
            }

            ReferenceRow referenceRow;

            // Same create-or-fetch pattern as for sessions, with the row name written inline at
            // each use.
            if (!referenceRows.ExistsReferenceRow(featureClass, "TB_SUR_CALC_PROJECT_REF"))
            {
                referenceRow = new ReferenceRow(featureClass);
                if (!referenceRow.Name.Equals("TB_SUR_CALC_PROJECT_REF"))
                {
                    referenceRow.Name = "TB_SUR_CALC_PROJECT_REF";
                }

                if (!referenceRow.IsPublic)
                {
                    referenceRow.IsPublic = true;
                }

                if (referenceRow.SetLastValue)
                {
                    referenceRow.SetLastValue = false;
                }

                referenceRow.Create();
            }
            else
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, "TB_SUR_CALC_PROJECT_REF");
            }

            // 0.03 is a clockwise-degree value converted into the connection's angle unit.
            // Math.Abs keeps the stored threshold non-negative whatever sign the conversion
            // returns.
            SetReferenceValue(featureClass, referenceRow, "APPR_ORIENTATION_THRESHOLD",
                               Math.Abs(Conversion.FromUnitToUnit(0.03,
                                                         MeasuringUnit.DegreeClockwise, tbConnection.GetUnit(MeasuringUnitType.Angle))));

            // SetReferenceValue stores booleans as 1 or 0, so false here becomes 0 and true on the
            // next line becomes 1.
            SetReferenceValue(featureClass, referenceRow, "CALCULATE_HEIGHTS", false);
            SetReferenceValue(featureClass, referenceRow, "CALCULATE_PLANIMETRY", true);
            SetReferenceValue(featureClass, referenceRow, "ERROR_SECOND_TYPE", 0.05);
            // Only length values go through unit conversion. Plain numbers such as
            // ERROR_SECOND_TYPE, MAX_ITERATIONS, MAX_WI and the refraction coefficients are stored
            // exactly as written.
            SetReferenceValue(featureClass, referenceRow, "MAX_COORD_INCREASE",
                               Conversion.FromInternalUnit(0.02, tbConnection.GetUnit(MeasuringUnitType.Length)));

            SetReferenceValue(featureClass, referenceRow, "MAX_ITERATIONS", 5);
            SetReferenceValue(featureClass, referenceRow, "MAX_WI", 3.5);
            SetReferenceValue(featureClass, referenceRow, "REDUCE_DISTANCES", true);
            SetReferenceValue(featureClass, referenceRow, "REFRACTION_COEFFICIENT", 0.13);
            SetReferenceValue(featureClass, referenceRow, "STD_REFRACTION_COEFFICIENT", 0.06);
            SetReferenceValue(featureClass, referenceRow, "HEIGHT_REDUCTION",
                               Conversion.FromInternalUnit(0d, tbConnection.GetUnit(MeasuringUnitType.Length)));
            // This matches the value that updateFCTB_SUR_CALC_PROJECT writes into existing rows,
            // so new and updated projects carry the same factor.
            SetReferenceValue(featureClass, referenceRow, "ONE_SIDE_VERTICAL_FACTOR", 1.732);
            referenceRow.Update();
        }

        /// <summary>
        /// Adds reference row to feature class TB_SUR_INSTRUMENT.
        /// </summary>
        /// <param name="tbConnection">TBConnection object</param>
        internal static void addReferenceRowTB_SUR_INSTRUMENT(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            ReferenceRows referenceRows = tbConnection.ReferenceRows;
            FeatureClass featureClass = tbConnection.FeatureClasses["TB_SUR_INSTRUMENT"];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_INSTRUMENT"));
            }

            ReferenceRow referenceRow;

            // Same create-or-fetch pattern, here for the instrument row.
            if (!referenceRows.ExistsReferenceRow(featureClass, "TB_SUR_INSTRUMENT_REF"))
            {
                referenceRow = new ReferenceRow(featureClass);
                if (!referenceRow.Name.Equals("TB_SUR_INSTRUMENT_REF"))
                {
                    referenceRow.Name = "TB_SUR_INSTRUMENT_REF";
                }

                if (!referenceRow.IsPublic)
                {
                    referenceRow.IsPublic = true;
                }

                if (referenceRow.SetLastValue)
                {
                    referenceRow.SetLastValue = false;
                }

                referenceRow.Create();
            }
            else
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, "TB_SUR_INSTRUMENT_REF");
            }

            // The angle and length units are resolved once. They serve both as stored unit IDs and
            // as the targets of the conversions below.
            MeasuringUnit angleUnit = SurveyConvert.AngleUnit(tbConnection);
            MeasuringUnit distanceUnit = SurveyConvert.LengthUnit(tbConnection);

            // SetReferenceValue turns a MeasuringUnit into an Int64 before storing it. The
            // distance-type and vertical-angle-type enums further down are converted the same way.
            SetReferenceValue(featureClass, referenceRow, "ID_ANGLE_UNIT", angleUnit);
            SetReferenceValue(featureClass, referenceRow, "CENTERING_ERROR",
                               Conversion.FromInternalUnit(0.005, tbConnection.GetUnit(MeasuringUnitType.Length)));
            SetReferenceValue(featureClass, referenceRow, "ID_DISTANCE_TYPE", SurveyDistanceType.Slope);
            SetReferenceValue(featureClass, referenceRow, "ID_DISTANCE_UNIT", distanceUnit);
            SetReferenceValue(featureClass, referenceRow, "ID_HEIGHT_TYPE", SurveyVerticalAngleType.Zenith);
            SetReferenceValue(featureClass, referenceRow, "METEO_CORRECTED", true);
            // PARAM_A, PARAM_B and the STD_ length values convert into distanceUnit, which comes
            // from SurveyConvert. CENTERING_ERROR above uses the connection's length unit from
            // GetUnit instead.
            SetReferenceValue(featureClass, referenceRow, "PARAM_A", Conversion.FromInternalUnit(0.004, distanceUnit));
            SetReferenceValue(featureClass, referenceRow, "PARAM_B", Conversion.FromInternalUnit(0.002, distanceUnit));
            // Zero needs no conversion, so it is passed as a double literal.
            SetReferenceValue(featureClass, referenceRow, "PARAM_C", 0d);
            SetReferenceValue(featureClass, referenceRow, "STD_HEIGHT", Conversion.FromInternalUnit(0.005, distanceUnit));
            SetReferenceValue(featureClass, referenceRow, "STD_HEIGHT_DIFFERENCE",
                               Conversion.FromInternalUnit(0.005, distanceUnit));
            // Both angular standard deviations start as 0.005 clockwise degrees and are converted
            // into angleUnit, the same unit stored in ID_ANGLE_UNIT. Unlike the orientation
            // threshold, no Math.Abs is applied.
            SetReferenceValue(featureClass, referenceRow, "STD_HZ_ANGLE",
                               Conversion.FromUnitToUnit(0.005, MeasuringUnit.DegreeClockwise, angleUnit));
            SetReferenceValue(featureClass, referenceRow, "STD_V_ANGLE",
                               Conversion.FromUnitToUnit(0.005, MeasuringUnit.DegreeClockwise, angleUnit));
            SetReferenceValue(featureClass, referenceRow, "STD_POSITION", Conversion.FromInternalUnit(0.005, distanceUnit));
            referenceRow.Update();
        }

        /// <summary>
        /// Adds reference row to feature class TB_SUR_FIELD_CODE.
        /// </summary>
        /// <param name="tbConnection">TBConnection object</param>
        internal static void addReferenceRowTB_SUR_FIELD_CODE(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            ReferenceRows referenceRows = tbConnection.ReferenceRows;
            FeatureClass featureClass = tbConnection.FeatureClasses["TB_SUR_FIELD_CODE"];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_FIELD_CODE"));
            }

            ReferenceRow referenceRow;

            // Same create-or-fetch pattern, here for the field-code row.
            if (!referenceRows.ExistsReferenceRow(featureClass, "TB_SUR_FIELD_CODE_REF"))
            {
                referenceRow = new ReferenceRow(featureClass);
                if (!referenceRow.Name.Equals("TB_SUR_FIELD_CODE_REF"))
                {
                    referenceRow.Name = "TB_SUR_FIELD_CODE_REF";
                }

                if (!referenceRow.IsPublic)
                {
                    referenceRow.IsPublic = true;
                }

                if (referenceRow.SetLastValue)
                {
                    referenceRow.SetLastValue = false;
                }

                referenceRow.Create();
            }
            else
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, "TB_SUR_FIELD_CODE_REF");
            }

            // A string is neither bool nor one of the handled enums, so the placeholder text is
            // stored as written.
            SetReferenceValue(featureClass, referenceRow, "DOC_PLACEHOLDER", "{SURVEY}");
            // Identical-point search and existing-point search both default to matching by
            // identifier (true) rather than by position (false). Each gets a 0.05 tolerance
            // converted into the connection's length unit.
            SetReferenceValue(featureClass, referenceRow, "IDENTICAL_POINT_SEARCH", true);
            SetReferenceValue(featureClass, referenceRow, "IPS_IDENTIFIER", true);
            SetReferenceValue(featureClass, referenceRow, "IPS_POSITION", false);
            SetReferenceValue(featureClass, referenceRow, "IPS_TOLERANCE",
                               Conversion.FromInternalUnit(0.05, tbConnection.GetUnit(MeasuringUnitType.Length)));
            SetReferenceValue(featureClass, referenceRow, "EXISTING_POINT_SEARCH", true);
            SetReferenceValue(featureClass, referenceRow, "EPS_IDENTIFIER", true);
            SetReferenceValue(featureClass, referenceRow, "EPS_POSITION", false);
            SetReferenceValue(featureClass, referenceRow, "EPS_TOLERANCE",
                               Conversion.FromInternalUnit(0.05, tbConnection.GetUnit(MeasuringUnitType.Length)));
            referenceRow.Update();
        }

        /// <summary>
        /// Adds reference row to feature class TB_SUR_POINT_DISTR.
        /// </summary>
        /// <param name="tbConnection">TBConnection object</param>
        internal static void addReferenceRowTB_SUR_POINT_DISTR(TBConnection tbConnection)
        {
            if (tbConnection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            ReferenceRows referenceRows = tbConnection.ReferenceRows;
            FeatureClass featureClass = tbConnection.FeatureClasses["TB_SUR_POINT_DISTR"];
            if (featureClass == null)
            {
                throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_POINT_DISTR"));
            }

            ReferenceRow referenceRow;
            // Same create-or-fetch pattern, here for the point-distribution row.
            if (!referenceRows.ExistsReferenceRow(featureClass, "TB_SUR_POINT_DISTR_REF"))
            {
                referenceRow = new ReferenceRow(featureClass);
                if (!referenceRow.Name.Equals("TB_SUR_POINT_DISTR_REF"))
                {
                    referenceRow.Name = "TB_SUR_POINT_DISTR_REF";
                }

                if (!referenceRow.IsPublic)
                {
                    referenceRow.IsPublic = true;
                }

                if (referenceRow.SetLastValue)
                {
                    referenceRow.SetLastValue = false;
                }

                referenceRow.Create();
            }
            else
            {
                referenceRow = referenceRows.GetReferenceRow(featureClass, "TB_SUR_POINT_DISTR_REF");
            }

            // Only three defaults are set here: the same placeholder text as for field codes, plus
            // two flags stored as 1.
            SetReferenceValue(featureClass, referenceRow, "DOC_PLACEHOLDER", "{SURVEY}");
            SetReferenceValue(featureClass, referenceRow, "USE_IDENTIFIER", true);
            SetReferenceValue(featureClass, referenceRow, "UPDATEPOS", true);
            referenceRow.Update();
        }

        /// <summary>
        /// Replaces the domain TB_SUR_HEIGHT_TYPE_TBD by a new domain containing 14, 15 and 5.
        /// </summary>
        /// <param name="version">Database version of 10.0.11</param>
        internal static void replaceDomainTB_SUR_HEIGHT_TYPE_TBD(XmlBasedDocumentStructureVersion version)
        {
            if (version == null)
            {
                throw new NullReferenceException("version cannot be null");
            }

            TBConnection connection = version.TBConnection;
            if (connection == null)
            {
                throw new TBSurveyConnectionNullException();
            }

            // The domain is looked up by name. A missing domain aborts with
            // StructureUpdateException, using the domain resource message.
            Domain heightTypeDomain = connection.Domains["TB_SUR_HEIGHT_TYPE_TBD"];
            if (heightTypeDomain == null)
            {
                throw new StructureUpdateException(string.Format(Resources.DomainInexisted, "TB_SUR_HEIGHT_TYPE_TBD"));
            }

            // Any entry with ID 5 or higher marks the domain as already replaced. For example, IDs
            // 1 to 4 keep isOldDomain true and trigger the rebuild, while a domain holding 14
            // stops the loop at that entry and is left untouched. An empty domain also counts as
            // old.
            bool isOldDomain = true;
            foreach (DomainEntry entry in heightTypeDomain.Entries)
            {
                if (entry.ID >= 5)
                {
                    isOldDomain = false;
                    break;
                }
            }

            if (isOldDomain)
            {
                // All existing entries are removed first, so after the rebuild the domain holds
                // only IDs 14, 15 and 5.
                heightTypeDomain.Entries.Clear();
                string typeName;
                DomainEntry newEntry = null;

                // The bool returned by TryGetLocalizedString is not checked, so typeName is passed
                // on as the translator leaves it.
                version.DataModelResourceTranslator.TryGetLocalizedString("domainValueTB_SUR_HEIGHT_TYPE_TBD_14", out typeName);
                // Adds entry 14 with code "z". The trailing null and true are passed through as
                // given, and the returned entry is then adjusted.
                newEntry = version.AddDomainEntry("TB_SUR_HEIGHT_TYPE_TBD", 14, typeName,
                                                  "z", null, true);

                // Designer and priority are written only when they differ, then Update stores the
                // entry. Priorities 1, 2 and 3 are given to entries 14, 15 and 5 in that order.
                if (newEntry.Designer != "Autodesk")
                {
                    newEntry.Designer = "Autodesk";
                }

                if (newEntry.Priority != 1)
                {
                    newEntry.Priority = 1;
                }

                newEntry.Update();

                version.DataModelResourceTranslator.TryGetLocalizedString("domainValueTB_SUR_HEIGHT_TYPE_TBD_15", out typeName);
                // Entry 15 uses code "n" and receives priority 2 below.
                newEntry = version.AddDomainEntry("TB_SUR_HEIGHT_TYPE_TBD", 15, typeName,
                                                  "n", null, true);

                if (newEntry.Designer != "Autodesk")
                {
                    newEntry.Designer = "Autodesk";
                }

                if (newEntry.Priority != 2)
                {
                    newEntry.Priority = 2;
                }

                newEntry.Update();

                version.DataModelResourceTranslator.TryGetLocalizedString("domainValueTB_SUR_HEIGHT_TYPE_TBD_5", out typeName);
                // Entry 5 uses code "v" and priority 3. Adding it also makes the ID check above
                // see the domain as new on later runs.
                newEntry = version.AddDomainEntry("TB_SUR_HEIGHT_TYPE_TBD", 5, typeName,
                                                  "v", null, true);

                if (newEntry.Designer != "Autodesk")
                {
                    newEntry.Designer = "Autodesk";
                }

                if (newEntry.Priority != 3)
                {
                    newEntry.Priority = 3;
                }

                newEntry.Update();
            }
        }

        /// <summary>
        /// Sets the reference value on a reference row.
        /// </summary>
        /// <param name="featureClass">The FeatureClass the ReferenceRow is part of</param>
        /// <param name="referenceRow">The ReferenceRow for the FeatureClass</param>
        /// <param name="ColumnName">The ColumnName to be set</param>
        /// <param name="value">Value the column has to have</param>
        private static void SetReferenceValue(FeatureClass featureClass, ReferenceRow referenceRow, string ColumnName, object value)
        {
            // Check if the column currently exists in the FeatureClass, but not in the ReferenceRow
            if (featureClass.Attributes.Contains(ColumnName) && !referenceRow.ReferenceAttributes.Contains(ColumnName))
            {
                // Booleans become integers, so true is stored as 1 and false as 0.
                if (value is bool)
                {
                    value = (bool)value ? 1 : 0;
                }

                // Convert.ToInt64 gives the numeric value of the enum member, so units and survey
                // types are stored as their numbers rather than as enum objects.
                if (value is MeasuringUnit || value is SurveyDistanceType || value is SurveyVerticalAngleType)
                {
                    value = Convert.ToInt64(value);
                }

                // The new attribute is built from the feature class's attribute for this column.
                // It then receives the converted value and is added to the row, which keeps it
                // until the caller runs Update.
                Autodesk.Map.IM.Data.Attribute attribute = new Autodesk.Map.IM.Data.Attribute(featureClass.Attributes[ColumnName]);
                attribute.Value = value;
                referenceRow.ReferenceAttributes.Add(attribute);
            }
        }

        #endregion Update 11.0
    }
}
