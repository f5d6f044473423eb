using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService
{
    /// <summary>
    /// Represents a linked list of SDO Parameters.
    /// </summary>
    /// <remarks>
    /// This is used in SDO Primary Geometry filter.Based SQl Query Sending.
    /// Each has Parameter object and next part instance for the NOT_EQUAL TO,
    /// because it will have next parameter instance or not.If having another
    /// parameter instance, it will be merged with logical operator.
    /// </remarks>
    public class SdoParameterChain : SdoParameter
    {
        /// <summary>
        /// Node of a singly linked chain; each node's operator joins its own result to the result
        /// of the whole rest of the chain.
        /// </summary>
        private LogicalOperator logicalOper;
        private SdoParameterChain next;
        private SdoParameter sdoPara;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="sdoParameter">The node parameter.</param>
        /// <param name="nextParaChain">Next sdo parameter node.</param>
        /// <param name="lgcOpr">The logical operation ('AND', 'OR').</param>
        /// <exception cref="ArgumentNullException">This exception thrown 
        /// if the sdoParameter is null.</exception>
        public SdoParameterChain(SdoParameter sdoParameter, SdoParameterChain nextParaChain,
          LogicalOperator lgcOpr)
            : base()
        {
            // A null parameter is rejected only here; the Parameter setter can still store null
            // later, which FilterFeatures handles.
            if (sdoParameter == null)
            {
                throw new ArgumentNullException("sdoParameter", "sdoParameter cannnot be null!");
            }
            sdoPara = sdoParameter;
            next = nextParaChain;
            logicalOper = lgcOpr;
        }

        /// <summary>
        /// The property of logical operator to next.
        /// </summary>
        public LogicalOperator LogicalOperation
        {
            get
            {
                return logicalOper;
            }
            set
            {
                logicalOper = value;
            }
        }

        /// <summary>
        /// The next sdo paramter's node.
        /// </summary>
        public SdoParameterChain Next
        {
            get
            {
                return next;
            }
            set
            {
                next = value;
            }
        }

        /// <summary>
        /// The sdo paramter.
        /// </summary>
        public SdoParameter Parameter
        {
            get
            {
                return sdoPara;
            }
            set
            {
                sdoPara = value;
            }
        }

        public override FeatureList FilterFeatures(ISQLManager manager, FeatureList features, Geometry geom)
        {
            // With no parameter set, the node passes every feature through.
            if (sdoPara == null)
                return features;
            if (next == null)
            {
                return sdoPara.FilterFeatures(manager, features, geom);
            }
            else
            {
                // Both sides filter the same input list, not each other's output, so the operator
                // works on two independent results.
                FeatureList res1 = sdoPara.FilterFeatures(manager, features, geom);
                FeatureList res2 = next.FilterFeatures(manager, features, geom);
                FeatureList res = new FeatureList();
                switch (logicalOper)
                {
                    case LogicalOperator.And:
                        // The result keeps the order of res2. Contains makes this O(n*m).
                        foreach (Feature f in res2)
                        {
                            if (res1.Contains(f))
                                res.Add(f);
                        }
                        break;
                    case LogicalOperator.Or:
                        // The union keeps res1 first, then adds the res2 items that res1 lacks;
                        // duplicates already inside res1 are kept.
                        res.AddRange(res1);
                        foreach (Feature f in res2)
                        {
                            if (!res1.Contains(f))
                                res.Add(f);
                        }
                        break;
                }
                // Any operator other than And or Or gives an empty list.
                return res;
            }
        }
    } // end class SDOParameterChain
} // end namespace
