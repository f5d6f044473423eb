/*
 * Runs a reachability trace over a utility's logical topology, starting from one point or line
 * feature, and turns the features it reaches into utility features. Callers set StopGeomFeatures
 * and StopConditions before StartTrace. StartTrace turns the general conditions into SQL strings
 * and adds one generated condition that stops at the listed stop features. It then traces, groups
 * the reached geometry features by utility feature class, converts each group, and publishes the
 * list through FoundFeatures. The two counter fields are reset and advanced while StartTrace runs,
 * so that ApproximatedStatus can report progress.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Utilities.App.Tracing
{
    public class FindConnected : UtilityTracing
    {
        #region Fields

        /// <summary>
        /// Passed straight to the tracer as its flag for including closing elements in the result.
        /// </summary>
        private bool _returnClosingElements;
        private Data.Feature _startGeomFeature;
        private Data.FeatureList _stopGeomFeatures = new Data.FeatureList();
        private ICollection<Data.Doc.Topologies.NetworkSearchCondition> _stopConditions = new List<Data.Doc.Topologies.NetworkSearchCondition>();
        private Data.Doc.Topologies.NetworkSearchTemplate.TraceDirection _traceDirection;

        #region Approximation

        /// <summary>
        /// Null until a trace has produced a result count, which ApproximatedStatus reports as 0. A
        /// value of 0 means the trace found nothing.
        /// </summary>
        private int? _tracingResultCount;
        /// <summary>
        /// Progress counter measured against _tracingResultCount. It runs from half the result
        /// count up to about the full count as features are converted.
        /// </summary>
        private long _readCount;

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults the trace direction to Both.
        /// </summary>
        public FindConnected(Autodesk.Map.IM.Forms.Document document, Data.Utility utility, Data.Feature startGeomFeature, bool returnClosingElements) : this(document, utility, startGeomFeature, returnClosingElements, Data.Doc.Topologies.NetworkSearchTemplate.TraceDirection.Both)
        { }
        public FindConnected(Autodesk.Map.IM.Forms.Document document, Data.Utility utility, Data.Feature startGeomFeature, bool returnClosingElements, Data.Doc.Topologies.NetworkSearchTemplate.TraceDirection traceDirection)
            : base(document, utility)
        {
            if (startGeomFeature == null)
            {
                throw new ArgumentNullException("startGeomFeature");
            }
            // Only point and line features can start a trace; any other feature class type is
            // rejected.
            if (startGeomFeature.FeatureClass.Type != Data.FeatureClassType.Point && Data.FeatureClassType.LineString != startGeomFeature.FeatureClass.Type)
            {
                throw new ArgumentException("The feature class type is wrong.", "startGeomFeature");
            }

            this._startGeomFeature = startGeomFeature;
            this._returnClosingElements = returnClosingElements;
            this._traceDirection = traceDirection;
        }

        #endregion

        #region Properties

        public Data.FeatureList StopGeomFeatures
        {
            get
            {
                return _stopGeomFeatures;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _stopGeomFeatures = value;
            }
        }

        public ICollection<Data.Doc.Topologies.NetworkSearchCondition> StopConditions
        {
            get
            {
                return _stopConditions;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Rejects any collection that contains an edge cost condition; see
                // CheckStopConditions.
                if (!CheckStopConditions(value))
                {
                    throw new IllegalStopConditionsException();
                }

                _stopConditions = value;
            }
        }

        #endregion

        #region Methods

        public override void StartTrace()
        {
            // Cleared first so that ApproximatedStatus reads 0 while the trace itself runs.
            _tracingResultCount = null;
            _readCount = 0;

            List<UtilityFeature> foundFeatures = new List<UtilityFeature>();
            EmptyResultFeatures();

            List<string> stopConditions = new List<string>();
            GetGeneralStopConditons(stopConditions);
            GetFeatureStopConditons(stopConditions);

            // Lets the tracer poll IsStopTracing so that the trace can be cancelled.
            Autodesk.Map.IM.Tracing.TracingAlgorithm.IsCancelRequested sic = new Autodesk.Map.IM.Tracing.TracingAlgorithm.IsCancelRequested(base.IsStopTracing);

            using (LogicalTopology.Tracing.LogicalTracing logicalTracing = new LogicalTopology.Tracing.LogicalTracing(Utility.Topology, Autodesk.Map.IM.Tracing.TraceType.Reachability, (Autodesk.Map.IM.Tracing.Direction)_traceDirection, null, stopConditions, _returnClosingElements, sic))
            {
                if (logicalTracing.Trace(new Data.Feature[] { _startGeomFeature }, null, out Autodesk.Map.IM.Tracing.TracingResult result))
                {
                    _readCount = 0;
                    // A count of 1 with no reads makes ApproximatedStatus report 0.3 while
                    // ConvertTracingResult runs.
                    _tracingResultCount = 1;
                    ICollection<Data.Feature> resultGeomFeatures = logicalTracing.ConvertTracingResult(result);
                    _tracingResultCount = resultGeomFeatures.Count;
                    // After conversion the status starts near 0.65. With 10 features, readCount is
                    // 5, giving 0.3 + 0.07 × 5.
                    _readCount = _tracingResultCount.Value / 2;

                    // Groups result features by their UtilityFeatureClass, so that each class
                    // converts its own features in one call.
                    Collections.Generic.MultiHashMap<UtilityFeatureClass, Data.Feature, List<Data.Feature>> utilityMap = new Collections.Generic.MultiHashMap<UtilityFeatureClass, Data.Feature, List<Data.Feature>>(Collections.Generic.ContainerManipulators.CollectingListManipulator<Data.Feature>.Instance);

                    foreach (Data.Feature resultGeomFeature in resultGeomFeatures)
                    {
                        utilityMap.AddValue(UtilityFeatureClassFactory.GetInstance(resultGeomFeature), resultGeomFeature);
                    }

                    foreach (KeyValuePair<UtilityFeatureClass, ICollection<Data.Feature>> kvp in utilityMap)
                    {
                        // Cancelling returns before FoundFeatures is assigned, so the partial list
                        // is dropped.
                        if (IsStopTracing())
                        {
                            return;
                        }

                        foundFeatures.AddRange(kvp.Key.GetUtilityFeaturesFromGeomFeatures(kvp.Value));
                        // With 10 results and 4 converted, readCount is (10 + 4) / 2 = 7 and the
                        // status is 0.79. Once all 10 are converted the status reaches 1.0.
                        _readCount = (_tracingResultCount.Value + foundFeatures.Count) / 2;
                    }
                }
                else
                {
                    // Zero makes ApproximatedStatus report 1.0 (finished) when the trace finds
                    // nothing.
                    _tracingResultCount = 0;
                }
            }

            FoundFeatures = foundFeatures;
        }

        private void GetGeneralStopConditons(List<string> stopConditions)
        {
            // Checked again because the getter hands out the collection itself, and callers can
            // change it after the setter validated it.
            if (!CheckStopConditions(this.StopConditions))
            {
                throw new IllegalStopConditionsException();
            }

            foreach (Data.Doc.Topologies.NetworkSearchCondition cond in this.StopConditions)
            {
                stopConditions.Add(cond.SqlStatement);
            }
        }

        /// <summary>
        /// Adds at most one SQL condition, which stops the trace at the features in
        /// _stopGeomFeatures. Nothing is added when that list holds no point or line features.
        /// </summary>
        private void GetFeatureStopConditons(List<string> stopConditions)
        {
            Collections.Generic.HashSet<long> nodeFids = new Collections.Generic.HashSet<long>();
            Collections.Generic.HashSet<long> edgeFids = new Collections.Generic.HashSet<long>();

            // Point features become node FIDs and line features become edge FIDs. Other types are
            // ignored, and duplicate FIDs collapse in the sets.
            foreach (Data.Feature stopFeature in this._stopGeomFeatures)
            {
                switch (stopFeature.FeatureClass.Type)
                {
                    case Data.FeatureClassType.Point:
                        nodeFids.Put(stopFeature.FID);
                        break;
                    case Data.FeatureClassType.LineString:
                        edgeFids.Put(stopFeature.FID);
                        break;
                }
            }

            List<Data.FeatureClass> stopFCs = new List<Data.FeatureClass>();
            List<string> stopSqlTemplates = new List<string>();
            Data.DAL.ISqlBuilder sqlBuilder = Data.DAL.Factory.GetInstance(this.Document.Connection).CreateSqlBuilder(this.Document.Connection);
            Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute> fidAttr = this.Document.Connection.GetSchemaInfo().GetLazyAttribute("TB_UFID", "FID");

            if (nodeFids.Count > 0)
            {
                stopFCs.Add(this.Utility.PointFeatureClass);
                // {0} stays in the template as the column to test and is filled with the alias
                // later.
                stopSqlTemplates.Add("select 1 from dual where " + sqlBuilder.BuildInCondition("{0}", Data.Provider.DbDataType.Int64, nodeFids, fidAttr));
            }
            if (edgeFids.Count > 0)
            {
                stopFCs.Add(this.Utility.LineFeatureClass);
                stopSqlTemplates.Add("select 1 from dual where " + sqlBuilder.BuildInCondition("{0}", Data.Provider.DbDataType.Int64, edgeFids, fidAttr));
            }

            // Templates are appended in the same order as stopFCs, points before lines, so
            // argument i of the skeleton matches feature class i.
            if (stopFCs.Count > 0)
            {
                string idAlias;
                string conditionTemplate = LogicalTopology.Tracing.LogicalTracing.CreateStopConditionSkeleton(stopFCs, out idAlias);
                object[] conditionTemplateArgs = new object[stopSqlTemplates.Count];
                for (int i = 0; i < stopSqlTemplates.Count; ++i)
                {
                    // Replaces {0} in each IN condition with the alias from the skeleton; an alias
                    // of "x" makes the condition test "x".
                    conditionTemplateArgs[i] = string.Format(stopSqlTemplates[i], idAlias);
                }

                stopConditions.Add(string.Format(conditionTemplate, conditionTemplateArgs));
            }
        }

        /// <summary>
        /// Returns false as soon as any condition is both a cost condition and an edge condition.
        /// An empty collection passes.
        /// </summary>
        private static bool CheckStopConditions(ICollection<Data.Doc.Topologies.NetworkSearchCondition> stopConditions)
        {
            foreach (Data.Doc.Topologies.NetworkSearchCondition condition in stopConditions)
            {
                if (condition.IsCost && condition.Type == Data.Doc.Topologies.NetworkSearchCondition.ConditionType.EdgeCondition)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Progress from 0 to 1. It is 0 before a count exists and 1.0 when nothing was found.
        /// Otherwise it is 0.3 + 0.7 × readCount / resultCount, capped at 1.0.
        /// </summary>
        public virtual float ApproximatedStatus
        {
            get
            {
                if (!_tracingResultCount.HasValue)
                {
                    return 0.0f;
                }

                // nothing found? stop
                if (_tracingResultCount.Value == 0)
                {
                    return 1.0f;
                }

                // get current tracing status
                float result = 0.3f + (0.7f / (float)_tracingResultCount.Value * _readCount);

                // since the approximation isn't necessarily very accurate, make sure that the result does not exceed 1.0
                return (result > 1.0f) ? 1.0f : result;
            }
        }

        #endregion
    }
}
