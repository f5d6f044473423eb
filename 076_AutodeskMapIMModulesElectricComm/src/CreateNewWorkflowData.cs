/*
 * Holds the mutable state of a create workflow: segment collections, suggestions, treated ducts,
 * flags, the connection and the feature container. The constructor creates every collection, so
 * none starts null, and subclasses supply NewFeature. Reset clears the per-feature state and
 * refills RemainingSegments from SelectedSegments, so SelectedSegments must already be in its
 * intended state when Reset is called.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Holds the state of a create workflow
    /// </summary>
    public abstract class CreateNewWorkflowData
    {
        public bool TerminateLoopAndFinishFeature { get; set; }

        public Feature HistoryFeatureOrNull { get; set; }

        public List<ISegment> SegmentsInQuestion { get; set; }
        public List<Suggestion> SuggestedFeatures { get; set; }

        public LineStringFeatureItemCollection<ISegment> TreatedSegments { get; set; }
        public List<ISegment> RemainingSegments { get; set; }

        public LineStringFeatureItemCollection<ISegment> VisitedSegments { get; set; }
        public LineStringFeatureItemCollection<ISegment> SelectedSegments { get; set; }

        /// <summary>
        /// Reset does not touch LastPositionNumber, LastSelectionType or HistoryFeatureOrNull.
        /// These keep their values from one feature to the next unless a caller changes them.
        /// </summary>
        public long LastPositionNumber { get; set; }
        public SelectionType LastSelectionType { get; set; }
        public List<IDuct> TreatedDucts { get; set; }

        /// <summary>
        /// The connection and container are set only in the constructor and survive every Reset.
        /// </summary>
        public TBConnection Connection { get; private set; }
        public IFeatureContainer FeatureContainer { get; private set; }

        public abstract IFeatureItem NewFeature { get; }

        protected CreateNewWorkflowData(TBConnection connection, IFeatureContainer featureContainer)
        {
            Connection = connection;
            FeatureContainer = featureContainer;
            TerminateLoopAndFinishFeature = false;
            TreatedSegments = new LineStringFeatureItemCollection<ISegment>(connection);
            RemainingSegments = new List<ISegment>();
            SelectedSegments = new LineStringFeatureItemCollection<ISegment>(connection);
            SuggestedFeatures = new List<Suggestion>();
            VisitedSegments = new LineStringFeatureItemCollection<ISegment>(connection);
            SegmentsInQuestion = new List<ISegment>();
            TreatedDucts = new List<IDuct>();
        }

        public virtual void Reset()
        {
            TerminateLoopAndFinishFeature = false;
            TreatedSegments.Clear();
            RemainingSegments.Clear();
            // RemainingSegments is rebuilt as a copy of the selection. For example, with three
            // selected segments it holds those three after Reset, while SelectedSegments itself is
            // not cleared.
            RemainingSegments.AddRange(SelectedSegments);
            SuggestedFeatures.Clear();
            VisitedSegments.Clear();
            SegmentsInQuestion.Clear();
            TreatedDucts.Clear();
        }
   }
}
