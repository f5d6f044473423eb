/*
 * Decides, for one calculation point, whether it may be written to a target document and feature
 * class, and which parts: planimetry, height or both. Construction runs loadElements. That
 * resolves the main field point, loads tolerances from the field code, compares the point's
 * accuracy and reliability against them, and then picks default distribution flags. Tolerances
 * come either from a "Tolerance/a/b/c/d" text or from an SQL format string run on the target
 * document's connection with E, N and H inserted. The Distribute* setters recheck Distributable on
 * every assignment, and the Document and FeatureClassName setters re-run them when the target
 * changes.
 */
using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using System.Globalization;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    public class SurveyDistribution : ValidationNotifyWithConnectionBase
    {
        #region Attributes
        TBConnection connection;
        /// <summary>
        /// MaxValue stands for "no tolerance given"; the comparisons in loadTolerances treat it
        /// specially.
        /// </summary>
        double toleranceAccuracyPosition = double.MaxValue;
        double toleranceAccuracyHeight = double.MaxValue;
        double toleranceReliabilityPosition = double.MaxValue;
        double toleranceReliabilityHeight = double.MaxValue;
        /// <summary>
        /// These start true, so a point whose field code has no tolerances, or whose tolerances
        /// fail to load without error, counts as inside every tolerance.
        /// </summary>
        bool isInToleranceAccuracyPosition = true;
        bool isInToleranceAccuracyHeight = true;
        bool isInToleranceReliabilityPosition = true;
        bool isInToleranceReliabilityHeight = true;
        /// <summary>
        /// These are written directly only by the Distributed setter. Other changes go through the
        /// DistributePlani and DistributeHeight setters, which validate the value.
        /// </summary>
        bool distributePlani = false;
        bool distributeHeight = false;
        SurveyCalculationPoint surCalculationPoint;
        SurveyFieldPoint surFieldPoint;
        SurveyFieldCode surFieldCode;
        SurveyPointDistribution surPointDistribution;
        SurveyPointDistributionSetting surPointDistributionSetting;
        SurveyDistributed surDistributed;
        /// <summary>
        /// Caller overrides for the target, stored upper-cased and trimmed. Null means the next
        /// read of Document or FeatureClassName falls back to the distribution setting or rule and
        /// caches that value.
        /// </summary>
        string documentName;
        string featureClassName;
        SurveyDistributions parentCollection;
        #endregion Attributes

        #region Constructors
        /// <summary>
        /// Constructs a SurveyDistribution by specifying the upper level ensemble (used to remember the settings in the calling loops), the TBConnection TBSurveyuser for creating new read commands and a SurveyCalculationPoint.
        /// </summary>
        /// <param name="parent">The collection that contains this object.</param>
        /// <param name="connection">The TBConnection TBSurveyuser for creating new read commands.</param>     
        /// <param name="calculationPoint">The SurveyCalculationPoint that should be distributed.</param>
        /// <param name="fieldCode">The SurveyFieldCode that is an attribute of the related SurveyFieldPoint.</param>     
        /// <param name="pointDistribution">The SurveyPointDistribution that defines the destination of the distribution.</param>
        [BlameCallerForException(typeof(ArgumentNullException))]
        internal SurveyDistribution(SurveyDistributions parent, TBConnection connection, SurveyCalculationPoint calculationPoint, SurveyFieldCode fieldCode, SurveyPointDistribution pointDistribution, SurveyPointDistributionSetting pointDistributionSetting, SurveyDistributed distributed)
            : base(connection)
        {
            // Only parent, connection and calculationPoint are required. The field code, rule,
            // setting and distribution record may be null and are checked where used.
            if (parent == null) throw new ArgumentNullException("parent");
            if (connection == null || connection.State != ConnectionState.Open) throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            if (calculationPoint == null) throw new ArgumentNullException("calculationPoint");

            parentCollection = parent;
            this.connection = connection;
            surCalculationPoint = calculationPoint;

            surFieldCode = fieldCode;
            surPointDistribution = pointDistribution;
            surPointDistributionSetting = pointDistributionSetting;
            surDistributed = distributed;

            // Runs last, because loading tolerances and choosing defaults read every field
            // assigned above.
            loadElements();
        }
        #endregion Constructors
        
        #region Properties
        public bool Distributable
        {
            get
            {
                // A point is distributable only if it has not already been inserted successfully,
                // has both a target document and a feature class, and passes checkNewUpdateDistr.
                if (!IsDistributed && Document != null && FeatureClassName != null)
                {
                    if (checkNewUpdateDistr())
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        
        public bool Distribute
        {
            get
            {
                // Distribute is true when either part is selected, so planimetry alone, without
                // height, still reads as true.
                if (DistributePlani || DistributeHeight)
                {
                    return true;
                }
                return false; 
            }
            set
            {
                // Planimetry must be set first, because the height setter requires
                // DistributePlani. For example, Distribute = true on a distributable point with H
                // = 412.3 turns on both parts, but with H = double.MinValue only planimetry ends
                // up true.
                DistributePlani = value;
                DistributeHeight = value;
                NotifyPropertyChanged("Distribute");
            }
        }

        public bool DistributePlani
        {
            get
            {
                return distributePlani;
            }
            set
            {
                // Any value is forced to false when the point is not distributable, so a caller
                // cannot select a point that fails the checks.
                if (Distributable)
                {
                    distributePlani = value;
                }
                else
                {
                    distributePlani = false;
                }

                // Both names are raised because Distribute is computed from this flag.
                NotifyPropertyChanged("DistributePlani");
                NotifyPropertyChanged("Distribute");
            }
        }
        
        public bool DistributeHeight
        {
            get
            {
                return distributeHeight;
            }
            set
            {
                // Height needs a distributable point, a known height (H other than
                // double.MinValue) and planimetry already selected. Otherwise the flag is forced
                // to false.
                if (Distributable && H != double.MinValue && DistributePlani)
                {
                    distributeHeight = value;
                }
                else
                {
                    distributeHeight = false;
                }

                NotifyPropertyChanged("DistributeHeight");
                NotifyPropertyChanged("Distribute");
            }
        }

        public string Identifier
        {
            get 
            {
                return surFieldPoint.Identifier;
            }
        }

        public string FieldCode
        {
            get 
            {
                return surFieldPoint.FieldCode;
            }
        }

        public bool NoReliabilityRequired
        {
            get
            {
                // Without a field code, reliability counts as required.
                return surFieldCode != null ? surFieldCode.NoReliabilityRequired : false;
            }
        }

        public long FIDPoint
        {
            get 
            {
                // This is the field point's SourceFID, not the calculation point's FID.
                return surFieldPoint.SourceFID;
            }
        }

        public string Document
        {
            get 
            {
                // The first read copies the setting's document name into documentName and caches
                // it, so later changes to the setting are not picked up.
                if (documentName == null && surPointDistributionSetting != null)
                {
                    documentName = surPointDistributionSetting.DocumentName;
                }
                return documentName;
            }
            set 
            {
                // For example, " survey1 " is stored as "SURVEY1". An empty or null value clears
                // the override, and the next read reloads the setting's name.
                documentName = string.IsNullOrEmpty(value) ? null : value.ToUpperInvariant().Trim();

            	// Reassigning each flag runs the setters again against the new target and clears
            	// flags that are no longer allowed; if nothing was selected, nothing is changed.
            	if (Distribute)
            	{
            		DistributePlani = DistributePlani;
            		DistributeHeight = DistributeHeight;
            	}
            }
        }

        internal bool IsDocumentNameModified
        {
            get 
            {
                // This is false when there is no setting or no cached value. Because the Document
                // getter caches the setting's name, a value that was only read compares equal and
                // is not reported as modified.
                if (surPointDistributionSetting == null || documentName == null) return false;
                
                return !string.Equals(documentName, surPointDistributionSetting.DocumentName, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public string FeatureClassName
        {
            get 
            {
                if (featureClassName == null && surPointDistribution != null)
                {
                    featureClassName = surPointDistribution.FeatureClassName;
                }
                return featureClassName;
            }
            set 
            {
                // This is normalised like Document. An empty value falls back to the rule's
                // feature class on the next read.
                featureClassName = string.IsNullOrEmpty(value) ? null : value.ToUpperInvariant().Trim();

            	// A new feature class can change the outcome of checkNewUpdateDistr, so
            	// reassigning the flags drops them when the point stops being distributable.
            	if (Distribute)
            	{
            		DistributePlani = DistributePlani;
            		DistributeHeight = DistributeHeight;
            	}
            }
        }

        internal bool IsFeatureClassNameModified
        {
            get
            {
                // This compares case-insensitively against the rule's feature class. A name that
                // was only read back from the rule is never reported as modified.
                if (surPointDistribution == null || featureClassName == null) return false;

                return !string.Equals(featureClassName, surPointDistribution.FeatureClassName, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool IsNew
        {
            get
            {
                // A point is new only when both its planimetry and its height are new. A point new
                // in only one part goes through the document and feature class comparison in
                // checkNewUpdateDistr.
                if (IsPlaniNew && IsAltiNew)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsPlaniNew
        {
            get
            {
                return surFieldPoint.IsPlaniNew;
            }
        }

        public bool IsPlaniNewOrMoveable
        {
            get
            {
                return surFieldPoint.IsPlaniNew || surFieldPoint.IsPlaniMoveable;
            }
        }

        public bool IsAltiNew
        {
            get
            {
                return surFieldPoint.IsAltiNew;
            }
        }

        public bool IsAltiNewOrMoveable
        {
            get
            {
                return surFieldPoint.IsAltiNew || surFieldPoint.IsAltiMoveable;
            }
        }

        public bool IsDistributed
        {
            get
            {
                // A record that exists but failed, with InsertSuccessful false, does not count, so
                // the point can be distributed again.
                if (surDistributed != null && surDistributed.InsertSuccessful)
                {
                    return true;
                }
                return false;
            }
        }

        internal SurveyDistributed Distributed
        {
            get
            {
                return surDistributed;
            }
            set
            {
                // A record is accepted only if it belongs to this calculation point. A null or
                // mismatched record clears the link instead.
                if (value != null && value.FIDCalculationPoint == FIDCalculationPoint)
                {
                    surDistributed = value;

                    // Once a record reports success or a failure message, both flags are cleared
                    // straight through the fields. This skips the setters, so no change
                    // notifications are raised.
                    if (value.InsertSuccessful || value.FailedMessage != null)
                    {
                        distributePlani = false;
                        distributeHeight = false;
                    }
                }
                else
                {
                    surDistributed = null;
                }
            }
        }

        public long FIDCalculationPoint
        {
            get
            {
                return surCalculationPoint.FID;
            }
        }

        internal SurveyDistributions Parent
        {
            get
            {
                return parentCollection;
            }
        }

        public Autodesk.Map.IM.Graphic.Geometry Geometry
        {
            get
            {
                // double.MinValue marks a missing coordinate, so without both E and N there is no
                // point geometry.
                if (E != double.MinValue && N != double.MinValue)
                {
                    return new Autodesk.Map.IM.Graphic.Point(E, N);
                }
                return null;
            }
        }

        public double E
        {
            get
            {
                // E, N and H read live from the calculation point, and H = double.MinValue is
                // treated as "no height" by DistributeHeight and setDefaultDistribute.
                return surCalculationPoint.E;
            }
        }

        public double N
        {
            get
            {
                return surCalculationPoint.N;
            }
        }

        public double H
        {
            get
            {
                return surCalculationPoint.H;
            }
        }

        public double EMA
        {
            get
            {
                return surCalculationPoint.EMA;
            }
        }

        public double EMB
        {
            get
            {
                return surCalculationPoint.EMB;
            }
        }

        public double EMH
        {
            get
            {
                return surCalculationPoint.EMH;
            }
        }

        public double EMBearing
        {
            get
            {
                return surCalculationPoint.EMBearing;
            }
        }

        public double NA
        {
            get
            {
                return surCalculationPoint.NA;
            }
        }

        public double NB
        {
            get
            {
                return surCalculationPoint.NB;
            }
        }

        public double NH
        {
            get
            {
                return surCalculationPoint.NH;
            }
        }

        public double NBearing
        {
            get
            {
                return surCalculationPoint.NBearing;
            }
        }

        public SurveyControlDistanceResultType ControlDistanceResultType
        {
            get
            {
                return surCalculationPoint.ControlDistanceResultType;
            }
        }

        /// <summary>
        /// These return double.MaxValue unless loadTolerances read a value for that slot.
        /// </summary>
        public double ToleranceAccuracyPosition
        {
            get
            {
                return this.toleranceAccuracyPosition;
            }
        }

        public double ToleranceAccuracyHeight
        {
            get
            {
                return this.toleranceAccuracyHeight;
            }
        }

        public double ToleranceReliabilityPosition
        {
            get
            {
                return this.toleranceReliabilityPosition;
            }
        }

        public double ToleranceReliabilityHeight
        {
            get
            {
                return this.toleranceReliabilityHeight;
            }
        }

        public bool IsInToleranceAccuracyPosition
        {
            get
            {
                return this.isInToleranceAccuracyPosition;
            }
        }

        public bool IsInToleranceAccuracyHeight
        {
            get
            {
                return this.isInToleranceAccuracyHeight;
            }
        }

        public bool IsInToleranceReliabilityPosition
        {
            get
            {
                return this.isInToleranceReliabilityPosition;
            }
        }

        public bool IsInToleranceReliabilityHeight
        {
            get
            {
                return this.isInToleranceReliabilityHeight;
            }
        }

        public bool IsInAllTolerances
        {
            get
            {
                // All four flags must hold. The height flags count even when the point has no
                // height, so a missing H does not by itself fail this test.
                if (this.IsInToleranceAccuracyPosition && this.IsInToleranceAccuracyHeight && this.IsInToleranceReliabilityPosition && this.IsInToleranceReliabilityHeight)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsInPlanimetryTolerances
        {
            get
            {
                // Only the two position flags are checked. setDefaultDistribute uses this for
                // points that have no height.
                if (this.IsInToleranceAccuracyPosition && this.IsInToleranceReliabilityPosition)
                {
                    return true;
                }
                return false;
            }
        }


        public string RuleName
        {
            get 
            {
                // The rule-related properties below return null, or false for the flags, when no
                // point distribution rule was supplied.
                if (surPointDistribution != null)
                {
                    return surPointDistribution.RuleName;
                }
                return null;
            }
        }

        public bool UseIdentifier
        {
            get 
            {
                return surPointDistribution != null ? surPointDistribution.UseIdentifier : false;
            }
        }

        public bool UpdateCoordinate
        {
            get 
            {
                return surPointDistribution != null ? surPointDistribution.UpdateCoordinate : false;
            }
        }

        /// <summary>
        /// AttributeName1 to AttributeName10 and AttributeValue1 to AttributeValue10 pass the
        /// rule's attribute name and value pairs through unchanged.
        /// </summary>
        public string AttributeName1
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName1;
                }
                return null;
            }
        }

        public string AttributeName2
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName2;
                }
                return null;
            }
        }

        public string AttributeName3
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName3;
                }
                return null;
            }
        }

        public string AttributeName4
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName4;
                }
                return null;
            }
        }

        public string AttributeName5
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName5;
                }
                return null;
            }
        }

        public string AttributeName6
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName6;
                }
                return null;
            }
        }

        public string AttributeName7
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName7;
                }
                return null;
            }
        }

        public string AttributeName8
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName8;
                }
                return null;
            }
        }

        public string AttributeName9
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName9;
                }
                return null;
            }
        }

        public string AttributeName10
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeName10;
                }
                return null;
            }
        }

        public string AttributeValue1
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue1;
                }
                return null;
            }
        }

        public string AttributeValue2
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue2;
                }
                return null;
            }
        }

        public string AttributeValue3
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue3;
                }
                return null;
            }
        }

        public string AttributeValue4
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue4;
                }
                return null;
            }
        }

        public string AttributeValue5
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue5;
                }
                return null;
            }
        }

        public string AttributeValue6
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue6;
                }
                return null;
            }
        }

        public string AttributeValue7
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue7;
                }
                return null;
            }
        }

        public string AttributeValue8
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue8;
                }
                return null;
            }
        }

        public string AttributeValue9
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue9;
                }
                return null;
            }
        }

        public string AttributeValue10
        {
            get 
            {
                if (surPointDistribution != null)
                {
                    return surPointDistribution.AttributeValue10;
                }
                return null;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Loads the SurveyFieldPoint from the SurveyCalculationPoint. Loads the tolerances and sets the default distribution.
        /// </summary>
        private void loadElements()
        {
            // The field point must be resolved first, because Distributable and
            // checkNewUpdateDistr dereference it.
            surFieldPoint = surCalculationPoint.MainPoint;
            if (surFieldPoint == null) throw new UnexpectedException(Resources.NullParentSurveyFieldPointForCalculationPoint);

            // Tolerances must load before the defaults are chosen, because setDefaultDistribute
            // reads the tolerance flags.
            loadTolerances();
            setDefaultDistribute();
        }

        /// <summary>
        /// Loads the tolerance values.
        /// </summary>
        private void loadTolerances()
        {
            // With no field code or no tolerance text, everything is skipped, and all four
            // tolerances stay MaxValue with all flags true.
            if (surFieldCode != null && surFieldCode.Tolerances != null)
            {
                Command command = null;
                DataReader reader = null;
                try
                {
                    string tolerancesString = surFieldCode.Tolerances;
                    if (tolerancesString == null)
                    {
                        return;
                    }
                    // Each slot is reset to "no tolerance", so any slot the source does not fill
                    // stays unlimited.
                    toleranceAccuracyPosition = double.MaxValue;
                    toleranceAccuracyHeight = double.MaxValue;
                    toleranceReliabilityPosition = double.MaxValue;
                    toleranceReliabilityHeight = double.MaxValue;

                    bool successfully = false;

                    // Text starting with "Tolerance", in any letter case, is parsed as literal
                    // values. Any other text is treated as an SQL statement.
                    if (Regex.IsMatch(tolerancesString, "^Tolerance", RegexOptions.IgnoreCase))
                    {
                        // The text has four slash-separated fields, each made of digits, dots and
                        // commas or the word null, with an optional single space around each
                        // slash. For example, "Tolerance/0.05/0.1/null/0.3" gives accuracy
                        // position 0.05, accuracy height 0.1, reliability position unlimited and
                        // reliability height 0.3.
                        string pattern = @"^Tolerance ?/ ?(?<AccPos>(([0-9.,]+?)|(null))) ?/ ?(?<AccHeight>(([0-9.,]+?)|(null))) ?/ ?(?<RelPos>(([0-9.,]+?)|(null))) ?/ ?(?<RelHeight>(([0-9.,]+?)|(null))) ?$";
                        Match m = Regex.Match(tolerancesString, pattern, RegexOptions.IgnoreCase);
                        if (m.Success)
                        {
                            try
                            {
                                Group first = m.Groups["AccPos"];
                                // "null", in any case, leaves the slot at MaxValue, meaning no
                                // limit.
                                if (!first.Value.ToUpperInvariant().Equals("NULL"))
                                {
                                    // Parsing uses the invariant culture, so the dot is the
                                    // decimal separator. A field that cannot be parsed, such as
                                    // "1.2.3", raises FormatException.
                                    toleranceAccuracyPosition = Convert.ToDouble(first.Value, CultureInfo.InvariantCulture);
                                }

                                Group second = m.Groups["AccHeight"];
                                if (!second.Value.ToUpperInvariant().Equals("NULL"))
                                {
                                    toleranceAccuracyHeight = Convert.ToDouble(second.Value, CultureInfo.InvariantCulture);
                                }

                                Group third = m.Groups["RelPos"];
                                if (!third.Value.ToUpperInvariant().Equals("NULL"))
                                {
                                    toleranceReliabilityPosition = Convert.ToDouble(third.Value, CultureInfo.InvariantCulture);
                                }

                                Group fourth = m.Groups["RelHeight"];
                                if (!fourth.Value.ToUpperInvariant().Equals("NULL"))
                                {
                                    toleranceReliabilityHeight = Convert.ToDouble(fourth.Value, CultureInfo.InvariantCulture);
                                }
                                successfully = true;
                            }
                            catch (FormatException)
                            {
                                // This is thrown inside the outer try, so the outer catch decides
                                // whether it leaves unchanged or wrapped in
                                // LoadToleranceException.
                                throw new TolerancePatternException(String.Format(Resources.TolerancePatternDoNotMatchFormatRequirementsCanNotConvertValues, surFieldCode.FieldCode, tolerancesString));
                            }
                        }
                        else
                        {
                            // Text that starts with "Tolerance" but does not match the four-field
                            // layout is rejected instead of being run as SQL.
                            throw new TolerancePatternException(surFieldCode.FieldCode, tolerancesString);
                        }
                    }
                    else
                    {
                        #region Load From SQL Statement

                        // The SQL form needs a target document. Without one, or if the document or
                        // its connection is not found, the method returns with successfully false,
                        // so the flags stay true; the finally block still runs.
                        if (string.IsNullOrEmpty(Document)) return;

                        // The target document is looked up by name in the system connection's
                        // document list, and its own connection runs the statement.
                        Autodesk.Map.IM.Data.Sys.Document doc = connection.TBSysConnection.Documents[Document];
                        if (doc == null) return;

                        TBConnection tbConnection = doc.TBConnection;
                        if (tbConnection == null) return;

                        // The document's connection is opened here if needed and is not closed
                        // again by this method.
                        if (!tbConnection.IsOpen) tbConnection.Open();

                        // The tolerance text is used as a composite format string: {0}, {1} and
                        // {2} receive E, N and H, formatted with the invariant culture so decimals
                        // use a dot.
                        string sqlCmd = string.Format(CultureInfo.InvariantCulture, tolerancesString, surCalculationPoint.E, surCalculationPoint.N, surCalculationPoint.H);

                        command = new Command(sqlCmd, tbConnection);
                        reader = command.ExecuteReader();

                        // The statement must return exactly four columns, in the order accuracy
                        // position, accuracy height, reliability position, reliability height.
                        if (reader.FieldCount != 4)
                        {
                            throw new InvalidToleranceStatementException(sqlCmd, surFieldCode.FieldCode);
                        }

                        // Only the first row is read. With no rows at all, successfully stays
                        // false and the flags keep their default true.
                        if (reader.Read())
                        {
                            // A NULL column leaves that slot at MaxValue, just like "null" in the
                            // text form.
                            if (!reader.IsDBNull(0)) toleranceAccuracyPosition = (double)reader.GetDouble(0);
                            if (!reader.IsDBNull(1)) toleranceAccuracyHeight = (double)reader.GetDouble(1);
                            if (!reader.IsDBNull(2)) toleranceReliabilityPosition = (double)reader.GetDouble(2);
                            if (!reader.IsDBNull(3)) toleranceReliabilityHeight = (double)reader.GetDouble(3);
                            successfully = true;
                        }

                        #endregion
                    }

                    if (successfully)
                    {
                        // Zero is allowed, but any negative tolerance aborts the load with a
                        // field-code-specific exception, which the outer catch handles.
                        if (this.toleranceAccuracyPosition < 0)
                        {
                            throw new ToleranceAccuracyPositionException(surFieldCode.FieldCode);
                        }

                        if (this.toleranceAccuracyHeight < 0)
                        {
                            throw new ToleranceAccuracyHeightException(surFieldCode.FieldCode);
                        }

                        if (this.toleranceReliabilityPosition < 0)
                        {
                            throw new ToleranceReliabilityPositionException(surFieldCode.FieldCode);
                        }

                        if (this.toleranceReliabilityHeight < 0)
                        {
                            throw new ToleranceReliabilityHeightException(surFieldCode.FieldCode);
                        }

                        // The local is the negation of the field code's NoReliabilityRequired, so
                        // it is true when reliability must be checked.
                        bool noReliabilityRequired = !surFieldCode.NoReliabilityRequired;
                        bool checkReliabilityPosition = noReliabilityRequired;

                        // The reliability position test is also skipped when the calculation
                        // point's control distance result is Successful. The height reliability
                        // test below ignores this.
                        if (checkReliabilityPosition && ControlDistanceResultType == SurveyControlDistanceResultType.Successful)
                        {
                            checkReliabilityPosition = false;
                        }

                        // A point is inside when EMA is strictly below the tolerance and EMA is a
                        // real value, or when EMA is missing or infinite and no tolerance was set.
                        // For example, EMA 0.03 against 0.05 passes, 0.05 against 0.05 fails, and
                        // MinValue against 0.05 fails. +Infinity fails even against MaxValue,
                        // because the first comparison is false.
                        if (surCalculationPoint.EMA < this.toleranceAccuracyPosition)
                        {
                            if (!isNullInf(surCalculationPoint.EMA) || (isNullInf(surCalculationPoint.EMA) && this.toleranceAccuracyPosition == double.MaxValue))
                            {
                                this.isInToleranceAccuracyPosition = true;
                            }
                            else
                            {
                                this.isInToleranceAccuracyPosition = false;
                            }
                        }
                        else
                        {
                            this.isInToleranceAccuracyPosition = false;
                        }

                        // The same rule applies to the accuracy height figure EMH and its
                        // tolerance.
                        if (surCalculationPoint.EMH < this.toleranceAccuracyHeight)
                        {
                            if (!isNullInf(surCalculationPoint.EMH) || (isNullInf(surCalculationPoint.EMH) && this.toleranceAccuracyHeight == double.MaxValue))
                            {
                                this.isInToleranceAccuracyHeight = true;
                            }
                            else
                            {
                                this.isInToleranceAccuracyHeight = false;
                            }
                        }
                        else
                        {
                            this.isInToleranceAccuracyHeight = false;
                        }

                        // This passes outright when the position check is skipped. Otherwise NA
                        // gets the same strict-below and missing-value rule as EMA.
                        if (!checkReliabilityPosition || (surCalculationPoint.NA < this.toleranceReliabilityPosition && (!isNullInf(surCalculationPoint.NA) || (isNullInf(surCalculationPoint.NA) && this.toleranceReliabilityPosition == double.MaxValue))))
                        {
                            this.isInToleranceReliabilityPosition = true;
                        }
                        else
                        {
                            this.isInToleranceReliabilityPosition = false;
                        }

                        // This is skipped only when the field code does not require reliability.
                        // Otherwise NH is tested like the other figures.
                        if (!noReliabilityRequired || (surCalculationPoint.NH < this.toleranceReliabilityHeight && (!isNullInf(surCalculationPoint.NH) || (isNullInf(surCalculationPoint.NH) && this.toleranceReliabilityHeight == double.MaxValue))))
                        {
                            this.isInToleranceReliabilityHeight = true;
                        }
                        else
                        {
                            this.isInToleranceReliabilityHeight = false;
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    if (!SurveyExceptionUtil.IsNoCritical(ex))
                    {
                        throw;
                    }

                    // The wrapper records the raw tolerance text, the field code and the target
                    // document for the message.
                    throw new LoadToleranceException(ex, surFieldCode.Tolerances, surFieldCode.FieldCode, Document);
                }
                finally
                {
                    // This runs on every exit path, including the early returns, so the command
                    // and reader are released.
                    if (command != null)
                    {
                        command.Dispose();
                    }
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// double.MinValue is the missing-value marker here. Both infinities also count, while NaN
        /// returns false.
        /// </summary>
        private bool isNullInf(double value)
        {
            if (value == double.MinValue) return true;
            if (double.IsInfinity(value)) return true;

            return false;
        }

        /// <summary>
        /// Sets the default of Distribute.
        /// </summary>
        private void setDefaultDistribute()
        {
            // When every tolerance holds, both parts are selected, although height is still
            // dropped if H is missing. When there is no height but the position tolerances hold,
            // planimetry alone is selected. Otherwise, or when the point is not distributable,
            // nothing is selected. These setters raise change notifications during construction.
            if (Distributable)
            {
                if (IsInAllTolerances)
                {
                    Distribute = true;
                }
                else if (H == double.MinValue && IsInPlanimetryTolerances)
                {
                    DistributePlani = true;
                }
                else
                {
                    Distribute = false;
                }
            }
            else
            {
                Distribute = false;
            }
        }

        /// <summary>
        /// A new point may go to any target. An existing point may only go back to the document and
        /// feature class it is already stored in.
        /// </summary>
        private bool checkNewUpdateDistr()
        {
            // new
            if (IsNew)
            {
                return true;
            }
            // insert in current layer
            if (string.Compare(surFieldPoint.DocumentName, Document, StringComparison.InvariantCultureIgnoreCase) == 0 && string.Compare(surFieldPoint.FeatureClassName, FeatureClassName, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }
        #endregion Methods

    }

    /// <summary>
    /// Each exception below passes a resource message and its format arguments to
    /// SurveyDataException. Here the arguments are the tolerance statement, the field code and the
    /// document name, in that order.
    /// </summary>
    public class LoadToleranceException : SurveyDataException
    {
        public LoadToleranceException(System.Exception ex, string statement, string fieldCode, string documentname)
            : base(Properties.Resources.FailedLoadingTolerance, ex, new string[] { statement, fieldCode, documentname })
        {
        }
    }
    
    /// <summary>
    /// This is raised when a tolerance SQL statement does not return exactly four columns.
    /// </summary>
    public class InvalidToleranceStatementException : SurveyDataException
    {
        public InvalidToleranceStatementException(string statement, string fieldCode)
            : base(Properties.Resources.NofourFieldsContainedInDistributionToleranceStatement, new string[] { statement, fieldCode })
        {
        }
    }
    
    /// <summary>
    /// The four exceptions below each report one negative tolerance slot for the given field code.
    /// </summary>
    public class ToleranceAccuracyPositionException : SurveyDataException
    {
        public ToleranceAccuracyPositionException(string fieldCode)
            : base(Properties.Resources.NegativeToleranceAccuracyPositionForFieldCode, new string[] { fieldCode })
        {
        }
    }

    public class ToleranceAccuracyHeightException : SurveyDataException
    {
        public ToleranceAccuracyHeightException(string fieldCode)
            : base(Properties.Resources.NegativeToleranceAccuracyHeightForFieldCode, new string[] { fieldCode })
        {
        }
    }

    public class ToleranceReliabilityPositionException : SurveyDataException
    {
        public ToleranceReliabilityPositionException(string fieldCode)
            : base(Properties.Resources.NegativeToleranceReliabilityPositionForFieldcode, new string[] { fieldCode })
        {
        }
    }

    public class ToleranceReliabilityHeightException : SurveyDataException
    {
        public ToleranceReliabilityHeightException(string fieldCode)
            : base(Properties.Resources.NegativeToleranceReliabilityHeightForFieldcode, new string[] { fieldCode })
        {
        }
    }
    
    public class TolerancePatternException : SurveyDataException
    {
        /// <summary>
        /// This form uses the generic pattern-mismatch message with the field code and the raw text
        /// as arguments.
        /// </summary>
        public TolerancePatternException(string fieldCode, string pattern)
            : base(Properties.Resources.TolerancePatternDoNotMatchFormatRequirements, new string[] { fieldCode, pattern })
        {
        }

        /// <summary>
        /// This form takes an already formatted message and passes no arguments. loadTolerances
        /// uses it when values match the layout but cannot be converted.
        /// </summary>
        public TolerancePatternException(string message)
            : base(message, new string[] { })
        {
        }
    }
}
