using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common
{
    using Autodesk.Map.IM.Events;
    using log4net;

    /// <summary>
    /// Represents a common implementation of the <see cref="IIntersection"/> interface.
    /// </summary>
    public class CommonIntersection : IIntersection
    {
        /// <summary>
        /// Name of the attribute containing the nominal area.
        /// </summary>
        [NotNull]
        private const string ATTR_AREA_NOMINAL = "AREA_NOMINAL";

        /// <summary>
        /// Name of the attribute containing the FID of the primary feature.
        /// </summary>
        [NotNull]
        private const string ATTR_FID_PRIM = "FID_PRIM";

        /// <summary>
        /// Name of the attribute containing the FID of the secondary feature.
        /// </summary>
        [NotNull]
        private const string ATTR_FID_SEC = "FID_SEC";

        /// <summary>
        /// ID of the rule definition for area caculation
        /// </summary>
        protected const long RULE_DEF_ID_CALC_AREA_NOMINAL = 23;

        /// <summary>
        /// ID of the rule definition for determining failed polygon-polygon matches (inconsistencies)
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_BI = 29;

        /// <summary>
        /// ID of the rule definition for determining failed polygon-polygon intersections
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_AD = 31;

        /// <summary>
        /// ID of the rule definition for determining failed polygon-polygon matches (one record without match)
        /// </summary>
        private const long RULE_DEF_ID_POLYGON_BD = 35;

        /// <summary>
        /// ID of the rule definition for determining failed line-line matches (inconsistencies)
        /// </summary>
        private const long RULE_DEF_ID_LINE_BI = 33;

        /// <summary>
        /// ID of the rule definition for determining failed line-line intersections
        /// </summary>
        private const long RULE_DEF_ID_LINE_AD = 34;

        /// <summary>
        /// ID of the rule definition for determining failed line-line matches (one record without match)
        /// </summary>
        private const long RULE_DEF_ID_LINE_BD = 36;

        /// <summary>
        /// Represents the log4net logger instance for this class.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType!));

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="intersection"><see cref="Intersection"/>Intersection</param>
        public CommonIntersection([NotNull] Intersection intersection)
        {
            if (intersection == null)
            {
                throw new ArgumentNullException(nameof(intersection));
            }

            Intersection = intersection;
        }

        /// <summary>
        /// Transaction-based connection.
        /// </summary>
        [NotNull]
        protected TBConnection TBConnection
        {
            get
            {
                return Intersection.TBConnection;
            }
        }

        /// <summary>
        /// <see cref="Intersection"/>Intersection
        /// </summary>
        public Intersection Intersection { get; private set; }

        /// <summary>
        /// Drops this intersection.
        /// </summary>
        public virtual void Drop()
        {
            // Only the relations that have the intersection feature class as their source are
            // removed; relations pointing into it are left in place.
            System.Collections.Generic.List<Relation> rels = TBConnection.Relations[Intersection.IntersectionFeatureClassName, false, true];
            foreach (Relation rel in rels)
            {
                TBConnection.Relations.Remove(rel);
            }

            // The topic is removed only after its relations are gone. The shared INTERSECTION
            // parent topic is kept, because other intersections may still use it.
            TBConnection.Topics.Remove(Intersection.Name);
        }

        /// <summary>
        /// Updates this intersection
        /// </summary>
        public virtual void Update()
        {
            // Update only re-applies the adjust-area option. Feature classes, attributes and rules
            // added by Create are not changed here.
            HandleAdjustAreaOption();
        }

        /// <summary>
        /// Creates this intersection.
        /// </summary>
        /// <returns>
        /// True if the intersection could be created
        /// </returns>
        public virtual bool Create()
        {
            FeatureClass pfc = Intersection.PrimaryFeatureClass;
            FeatureClass sfc = Intersection.SecondaryFeatureClass;

            // Create a new intersection topic, if it does not exist already.
            Topic intersectionTopic = TBConnection.Topics["INTERSECTION"];
            // All intersections share one parent topic. It is created on first use and reused on
            // every later call, so Create can run again without making duplicates.
            if (intersectionTopic == null)
            {
                intersectionTopic = TBConnection.Topics.Add("INTERSECTION", Properties.Resources.IntersectionTopicCaption);
            }

            // check coordinate system
            if (!ReferenceEquals(pfc.CoordinateSystem, sfc.CoordinateSystem))
            {
                // This is a reference comparison, so two equal but separate coordinate system
                // objects also fail this check.
                logger.Value.ErrorFormat("Unable to create the intersection '{0}' because the coordinate systems of the primary and secondary feature class are not the same.", Intersection.Name);
                return false;
            }

            // The coordinate system is taken from the primary class. This is valid because the
            // check above proved both classes hold the same instance.
            Autodesk.Map.IM.Graphic.ICsDescription cs = pfc.CoordinateSystem;

            // check dimensionality
            if (pfc.Dimensions != sfc.Dimensions)
            {
                logger.Value.ErrorFormat("Unable to create the intersection '{0}' because the dimensionality of the primary and secondary feature class is not the same.", Intersection.Name);
                return false;
            }

            double tolerance = Intersection.Tolerance;

            // Create the intersection topic, if it does not yet exist.
            string intersectionTopicName = Intersection.Name;
            Topic intersectionTopic2 = TBConnection.Topics[intersectionTopicName];
            if (intersectionTopic2 == null)
            {
                // The topic is created under the shared INTERSECTION topic. Its name is the
                // intersection name, which AddFeatureRules later receives as intersectionName.
                intersectionTopic2 = TBConnection.Topics.Add(intersectionTopicName, Intersection.IntersectionFeatureClassCaption, intersectionTopic.ID);
            }
            else
            {
                logger.Value.InfoFormat("The intersection topic '{0}' exists already; skip creation.", intersectionTopicName);
            }

            // Create the intersection feature class, unless it already exists.
            string intersectionFeatureClassName = Intersection.IntersectionFeatureClassName;
            FeatureClass intersectionFeatureClass = TBConnection.FeatureClasses[intersectionFeatureClassName];
            if (intersectionFeatureClass == null)
            {
                FeatureClassType intersectionFeatureClassType = GetIntersectionFCType();
                // A parent ID of -1 gives the intersection class no parent. Dimensions and
                // coordinate system come from the primary class, which was checked above to match
                // the secondary.
                intersectionFeatureClass = new FeatureClass(TBConnection, intersectionFeatureClassName, Intersection.IntersectionFeatureClassCaption, intersectionFeatureClassType, intersectionTopic2, -1, pfc.Dimensions, tolerance, cs, "anyinteract", TBConnection.DefaultMinX, TBConnection.DefaultMaxX, TBConnection.DefaultMinY, TBConnection.DefaultMaxY, TBConnection.DefaultMinZ, TBConnection.DefaultMaxZ);

                // The blocker cancels any job enabling of this class while it is being created. It
                // is unsubscribed when the using block ends, including on the early return.
                using (new JobEnableBlocker(intersectionFeatureClass))
                {
                    if (!intersectionFeatureClass.Create())
                    {
                        logger.Value.ErrorFormat("Unable to create the intersection feature class '{0}'", intersectionFeatureClassName);
                        return false;
                    }
                }
            }
            else
            {
                logger.Value.InfoFormat("The intersection feature class '{0}' exists already; skip creation.", intersectionFeatureClassName);
            }

            // Add the required attributes to the intersection feature class
            intersectionFeatureClass.Attributes.Add(ATTR_FID_PRIM, DataType.Number, 10, false, null);
            // These attributes are added even when the class already existed, so a rerun of Create
            // restores any that are missing.
            intersectionFeatureClass.Attributes.Add(ATTR_FID_SEC, DataType.Number, 10, false, null);
            intersectionFeatureClass.Attributes.Add(ATTR_AREA_NOMINAL, DataType.Number, 20, 8);
            intersectionFeatureClass.Attributes.Add("PRIM_1", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("PRIM_2", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("PRIM_3", DataType.Number, 20, 8);
            intersectionFeatureClass.Attributes.Add("SEC_1", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("SEC_2", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("SEC_3", DataType.Number, 20, 8);
            intersectionFeatureClass.Attributes.Add("ATTRIBUTE_1", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("ATTRIBUTE_2", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("ATTRIBUTE_3", DataType.Varchar2, 4000);
            intersectionFeatureClass.Attributes.Add("ATTRIBUTE_4", DataType.Varchar2, 4000);
            // JOB_ID is added as a plain attribute, while job enabling is blocked during creation.
            intersectionFeatureClass.Attributes.Add("JOB_ID", DataType.Number, 10, false, null);

            // Create the intersection error feature class, unless it already exists.
            string intersectionErrorFeatureClassName = intersectionFeatureClassName + "_TSER";

            // Handle too long (i.e. too long for a feature class/table) caption.
            string intersectionErrorFeatureClassCaption = Intersection.IntersectionFeatureClassCaption + " " + Properties.Resources.ErrorCaption;
            Attribute attributeCaption = AttributeCache.GetAttribute(TBConnection, "TB_DICTIONARY", "CAPTION");
            AttributeValidationResult st = attributeCaption.IsValid(intersectionErrorFeatureClassCaption);
            if (st == AttributeValidationResult.LengthError)
            {
                // A value of -1 means no maximum length is known. In that case the caption is left
                // as it is, even though it is too long.
                int slen = attributeCaption.GetMaxLength().GetValueOrDefault(-1);
                if (slen != -1)
                {
                    // Only the base caption is shortened, so the error suffix stays whole.
                    // Example: with a limit of 30 and a 36-character combined caption, 6
                    // characters are cut from the end of the base caption.
                    string resizeCaption = Intersection.IntersectionFeatureClassCaption.Substring(0, Intersection.IntersectionFeatureClassCaption.Length - (intersectionErrorFeatureClassCaption.Length - slen));
                    intersectionErrorFeatureClassCaption = resizeCaption + " " + Properties.Resources.ErrorCaption;
                }
            }

            FeatureClass intersectionErrorFeatureClass = TBConnection.FeatureClasses[intersectionErrorFeatureClassName];
            if (intersectionErrorFeatureClass == null)
            {
                // The error class is created as a collection and takes the intersection class's ID
                // as its parent. The intersection class must therefore already exist at this
                // point.
                intersectionErrorFeatureClass = new FeatureClass(TBConnection, intersectionErrorFeatureClassName, intersectionErrorFeatureClassCaption, FeatureClassType.Collection, intersectionTopic2, intersectionFeatureClass.ID, pfc.Dimensions, tolerance, cs, "anyinteract", TBConnection.DefaultMinX, TBConnection.DefaultMaxX, TBConnection.DefaultMinY, TBConnection.DefaultMaxY, TBConnection.DefaultMinZ, TBConnection.DefaultMaxZ);

                using (new JobEnableBlocker(intersectionErrorFeatureClass))
                {
                    if (!intersectionErrorFeatureClass.Create())
                    {
                        logger.Value.ErrorFormat("Unable to create the intersection error feature class '{0}'", intersectionErrorFeatureClassName);
                        return false;
                    }
                }
            }
            else
            {
                logger.Value.InfoFormat("The intersection error feature class '{0}' exists already; skip creation.", intersectionErrorFeatureClassName);
            }

            intersectionErrorFeatureClass.Attributes.Add(ATTR_FID_PRIM, DataType.Number, 10, false, null);
            intersectionErrorFeatureClass.Attributes.Add(ATTR_FID_SEC, DataType.Number, 10, false, null);

            try
            {
                // The unique constraint allows at most one error row per primary and secondary FID
                // pair. If it cannot be created, for example because the constraint already exists
                // on a rerun, only a warning is logged and Create carries on.
                intersectionErrorFeatureClass.ITable.AddUniqueConstraint(intersectionErrorFeatureClassName + "_U", new IAttribute[] {
                    intersectionErrorFeatureClass.ITable.GetAttribute(ATTR_FID_PRIM),
                    intersectionErrorFeatureClass.ITable.GetAttribute(ATTR_FID_SEC)
                    });
            }
            catch (DatabaseException ex)
            {
                logger.Value.Warn("Unable to create unique constraint to the intersection error table.", ex);
            }

            // Handle adjust area
            HandleAdjustAreaOption();

            // The rules and both relations are committed together. If an exception occurs before
            // Commit, none of them are stored.
            using (Transaction trans = TBConnection.BeginTransaction())
            {
                // Add the rules
                AddFeatureRules(intersectionFeatureClass, intersectionTopicName, intersectionErrorFeatureClassName);

                // create a new relation to the primary FC
                Relation rel = new Relation(TBConnection, intersectionFeatureClassName, ATTR_FID_PRIM, pfc.Name, "FID", "L");
                // The existence check keeps reruns from adding a duplicate relation. Each relation
                // links a FID column to the parent's FID.
                if (!TBConnection.Relations.Contains(rel))
                {
                    TBConnection.Relations.Add(rel);
                }

                // create a new relation to the secondary FC
                rel = new Relation(TBConnection, intersectionFeatureClassName, ATTR_FID_SEC, sfc.Name, "FID", "L");
                if (!TBConnection.Relations.Contains(rel))
                {
                    TBConnection.Relations.Add(rel);
                }

                trans.Commit();

                return true;
            }
        }

        /// <summary>
        /// Adds all rules to the intersection feature class according to the specified type.
        /// </summary>
        /// <param name="intersectionFeatureClass">
        /// Intersection feature class
        /// </param>
        /// <param name="intersectionName">
        /// Name of the intersection
        /// </param>
        /// <param name="errorFeatureClassName">
        /// Name of the error feature class
        /// </param>
        protected virtual void AddFeatureRules([NotNull] FeatureClass intersectionFeatureClass, [NotNull] string intersectionName, [NotNull] string errorFeatureClassName)
        {
            // Only the PolygonPolygon and PolygonLine types get rules. The other types fall
            // through and get none.
            if (Intersection.Type == IntersectionType.PolygonPolygon)
            {
                // check for failed polygon-polygon matches (inconsistencies)
                RuleDef ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_POLYGON_BI];
                // A rule definition missing from the database is skipped without any message, and
                // a rule that is already attached is not added again.
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    // Parameter 1 is the error feature class and parameter 2 is the intersection
                    // name. The BD rule takes no parameters.
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    ruleBase.SetParameter(2, intersectionName);
                    TBConnection.RuleBases.Add(ruleBase);
                }

                // check for failed polygon-polygon matches (one record without match)
                ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_POLYGON_BD];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    TBConnection.RuleBases.Add(new RuleBase(TBConnection, ruleDef, intersectionFeatureClass));
                }

                // Check for failed polygon-polygon intersections
                ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_POLYGON_AD];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    TBConnection.RuleBases.Add(ruleBase);
                }

                // Calculate AREA_NOMINAL
                ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_CALC_AREA_NOMINAL];
                // This attaches the area rule to the intersection class itself.
                // HandleAdjustAreaOption attaches the same rule definition to the primary and
                // secondary classes.
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    TBConnection.RuleBases.Add(new RuleBase(TBConnection, ruleDef, intersectionFeatureClass));
                }
            }
            else if (Intersection.Type == IntersectionType.PolygonLine)
            {
                // check for failed line-line matches (inconsistencies)
                RuleDef ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_LINE_BI];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    ruleBase.SetParameter(2, intersectionName);
                    TBConnection.RuleBases.Add(ruleBase);
                }

                // check for failed line-line matches (one record without match)
                ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_LINE_BD];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    TBConnection.RuleBases.Add(new RuleBase(TBConnection, ruleDef, intersectionFeatureClass));
                }

                // Check for failed line-line intersections
                ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_LINE_AD];
                if (ruleDef != null && !intersectionFeatureClass.RuleBases.Contains(ruleDef))
                {
                    RuleBase ruleBase = new RuleBase(TBConnection, ruleDef, intersectionFeatureClass);
                    ruleBase.SetParameter(1, errorFeatureClassName);
                    TBConnection.RuleBases.Add(ruleBase);
                }
            }
        }

        /// <summary>
        /// Gets the type of the intersection featureclass
        /// </summary>
        /// <returns>
        /// intersection featureclass type
        /// </returns>
        private FeatureClassType GetIntersectionFCType()
        {
            FeatureClassType type;

            switch (Intersection.Type)
            {
                case IntersectionType.PolygonPolygon:
                    type = FeatureClassType.Polygon;
                    break;
                case IntersectionType.PolygonLine:
                    type = FeatureClassType.LineString;
                    break;
                // Every type pairing that involves points, and the LineLine type, produces point
                // results.
                case IntersectionType.LineLine:
                case IntersectionType.PolygonPoint:
                case IntersectionType.LinePoint:
                    type = FeatureClassType.Point;
                    break;
                default:
                    // This throws for any new IntersectionType value until a mapping is added
                    // here.
                    throw new NotSupportedException("Unknown intersection type.");
            }
            return type;
        }

        /// <summary>
        /// Handles the combination of <see cref="Intersection.IsAdjustArea"/>
        /// and <see cref="Intersection.Type"/> and makes the necessary changes
        /// in the database.
        /// </summary>
        private void HandleAdjustAreaOption()
        {
            // the following code is relevant for PolyPolyIntersections only
            if (Intersection.Type != IntersectionType.PolygonPolygon)
            {
                return;
            }

            // When adjust area is turned off, nothing is removed. Attributes and rules that were
            // added earlier stay in place.
            if (Intersection.IsAdjustArea)
            {
                // add missing attribute (and populate, if neccessary rules already exist) 
                if (!Intersection.PrimaryFeatureClass.Attributes.Contains(ATTR_AREA_NOMINAL))
                {
                    // The attribute is nullable and uses the area-or-length unit type. Its scale
                    // matches the AREA_NOMINAL column on the intersection class.
                    Intersection.PrimaryFeatureClass.Attributes.Add(ATTR_AREA_NOMINAL, ATTR_AREA_NOMINAL, string.Empty, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Area, DataType.Number, 20, 8, true, null);
                }

                if (!Intersection.SecondaryFeatureClass.Attributes.Contains(ATTR_AREA_NOMINAL))
                {
                    Intersection.SecondaryFeatureClass.Attributes.Add(ATTR_AREA_NOMINAL, ATTR_AREA_NOMINAL, string.Empty, Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Area, DataType.Number, 20, 8, true, null);
                }

                // re-create rule
                RuleDef ruleDef = TBConnection.RuleDefs[RULE_DEF_ID_CALC_AREA_NOMINAL];
                if (ruleDef != null)
                {
                    // The rules are checked per source class, so running this again from both
                    // Create and Update never adds duplicates.
                    RuleBaseList rbl = TBConnection.RuleBases[Intersection.PrimaryFeatureClass];
                    if (!rbl.Contains(ruleDef))
                    {
                        TBConnection.RuleBases.Add(new RuleBase(TBConnection, ruleDef, Intersection.PrimaryFeatureClass));
                    }
                    rbl = TBConnection.RuleBases[Intersection.SecondaryFeatureClass];
                    if (!rbl.Contains(ruleDef))
                    {
                        TBConnection.RuleBases.Add(new RuleBase(TBConnection, ruleDef, Intersection.SecondaryFeatureClass));
                    }
                }
            }
        }

        /// <summary>
        /// Handle feature class job enable events for a specific feature class, so that the class
        /// *can't* be job-enabled.
        /// </summary>
        private class JobEnableBlocker : IDisposable
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="featureClass"><see cref="FeatureClass"/>Feature class</param>
            public JobEnableBlocker([NotNull] FeatureClass featureClass)
            {
                this.featureClass = featureClass;
                this.featureClass.Connection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
            }

            /// <summary>
            /// The feature class.
            /// </summary>
            private readonly FeatureClass featureClass;

            /// <summary>
            /// Cancels the job enabling of the blocked feature class.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event arguments.</param>
            private void FeatureClasses_JobEnableStateChanging([NotNull] object sender, [NotNull] FeatureClassJobEnableStateChangeEventArgs e)
            {
                // All job-enable changes on the connection pass through this handler. Only a
                // change that enables this one class is cancelled; disabling, and changes to other
                // classes, go ahead.
                if (e.JobEnableFc && e.FeatureClass.Equals(featureClass))
                {
                    e.Cancel = true;
                }
            }

            /// <summary>
            /// Dispose.
            /// </summary>
            public void Dispose()
            {
                featureClass.Connection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;
            }
        }
    }
}
