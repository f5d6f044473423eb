/*
 * Holds the state that a transmission-creation workflow shares with its substeps: the conductor
 * being created, the last structural node selected, segments gathered along the way and a start
 * point. The base class reads the conductor through NewFeature.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;

using Resources = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    /// <summary>
    /// Data used between CreateNewTransmissionWorkflow and its substeps
    /// </summary>
    class CreateNewTransmissionWorkflowData : CreateNewWorkflowData
    {
        private Conductor createdConductor;

        public CreateNewTransmissionWorkflowData(TBConnection connection, IFeatureContainer featureContainer)
            : base(connection, featureContainer)
        {
            // Built once per instance for this connection; the private setter means substeps
            // refill this same collection instead of replacing it.
            this.TempSelectedSegments = new LineStringFeatureItemCollection<ISegment>(connection);
        }

        public Conductor CreatedConductor
        {
            get { return createdConductor; }
            set { createdConductor = value; }
        }

        /// <summary>
        /// Null until CreatedConductor is assigned, and null again after Reset.
        /// </summary>
        public override IFeatureItem NewFeature
        {
            get { return this.createdConductor; }
        }

        public IStructuralNode LastSelectedStructuralNode { get; set; }

        public LineStringFeatureItemCollection<ISegment> TempSelectedSegments
        {
            get;
            private set;
        }

        public Point ConductorStartPoint
        {
            get;
            set;
        }

        public override void Reset()
        {
            // This override clears only the conductor and last node after the base state;
            // TempSelectedSegments and ConductorStartPoint keep their values.
            base.Reset();
            this.CreatedConductor = null;
            this.LastSelectedStructuralNode = null;
        }
    }
}
