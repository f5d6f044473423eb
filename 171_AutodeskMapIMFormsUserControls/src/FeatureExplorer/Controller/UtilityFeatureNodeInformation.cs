/*
 * A feature explorer node for a utility feature. The base node is built from the utility feature's
 * attribute feature, while highlight and zoom use its geometry feature. The node counts as one
 * feature for highlight or zoom only when both the geometry feature and its geometry exist;
 * otherwise it reports none and adds nothing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
    public class UtilityFeatureNodeInformation : FeatureNodeInformation
    {
        private readonly UtilityFeature utilityFeature;

        [DelegationMethod]
        public UtilityFeatureNodeInformation([NotNull] UtilityFeature utilityFeature)
            : base(VerifyNotNull(utilityFeature).AttrFeature)
        {
            if (utilityFeature == null) throw new ArgumentNullException("utilityFeature");
            this.utilityFeature = utilityFeature;
        }

        /// <summary>
        /// Appends to the caller's list rather than replacing its contents, so calls on several
        /// nodes can collect into one list.
        /// </summary>
        public virtual void GetUtilityFeatures([NotNull] IList<UtilityFeature> list)
        {
            if (list == null) throw new ArgumentNullException("list");
            list.Add(utilityFeature);
        }

        public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
        {
            if (utilityFeature.GeomFeature != null && utilityFeature.GeomFeature.Geometry != null) list.Add(new FcFidPair(utilityFeature.GeomFeature));
        }

        public override NodeInformation.Amount GetAmountOfFeaturesForHighlightOrZoom()
        {
            return utilityFeature.GeomFeature == null || utilityFeature.GeomFeature.Geometry == null
                ? NodeInformation.Amount.NoFeatures
                : NodeInformation.Amount.OneFeature;
        }
    }
}
