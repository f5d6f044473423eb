using System.Collections.Generic;

using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Resources = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    /// <summary>
    /// Base class for transmission selection events
    /// </summary>
    class TransmissionSelection : Selection
    {
        /// <summary>
        /// Set only by the constructor. For a feeder it is the station, for a snappoint it is the
        /// pole or tower itself.
        /// </summary>
        public IStructuralNode StructuralNode
        {
            get;
            private set;
        }

        public TransmissionSelection(IStructuralNode structuralNode, SelectionType selectionType)
            : base(selectionType)
        {
            this.StructuralNode = structuralNode;
        }
    }

    /// <summary>
    /// Selection information for a feeder
    /// </summary>
    class FeederSelection : TransmissionSelection
    {
        public IDevice Feeder
        {
            get;
            private set;
        }

        /// <summary>
        /// Throws InvalidOperationElectricException when the device is not of type Feeder, so a
        /// FeederSelection never holds a non-feeder device.
        /// </summary>
        public FeederSelection(IDevice feeder, IStructuralNode station)
            : base(station, SelectionType.Feeder)
        {
            // This check is necessary to prevent the following scenario:
            // An existing model has an unexpected structural feature at the feeder input using the feeder device class.
            // Within GetLinkedStructuralTopologyFeatures feeders are collected that match the link target device class (Feeder).
            // ==> The unexpected feature is mistreated as a feeder
            if (feeder.GetDeviceType() != DeviceType.Feeder)
            {
                // The message names the FID and the actual device type of the rejected feature.
                throw new InvalidOperationElectricException(string.Format(Resources.ExceptionTextFeature01IsNotAValidFeeder, feeder.FID, feeder.GetDeviceType()));
            }
            this.Feeder = feeder;
        }
    }

    /// <summary>
    /// Selection information for a Pole/Tower
    /// </summary>
    class SnappointSelection : TransmissionSelection
    {
        public Snappoint Snappoint
        {
            get;
            private set;
        }

        public TransmissionFeatureItem PoleOrTower
        {
            get;
            private set;
        }

        /// <summary>
        /// The pole or tower is passed to the base as the structural node and also kept as
        /// PoleOrTower, so both properties refer to the same object.
        /// </summary>
        public SnappointSelection(Snappoint snappoint, TransmissionFeatureItem poleTower)
            : base(poleTower, SelectionType.AssignedSnappoint)
        {
            this.Snappoint = snappoint;
            this.PoleOrTower = poleTower;
        }
    }

    /// <summary>
    /// Suggestion information for a Pole/Tower
    /// </summary>
    class SnappointSuggestion : Suggestion
    {
        public Snappoint Snappoint
        {
            get;
            private set;
        }

        public TransmissionFeatureItem PoleOrTower
        {
            get;
            private set;
        }
        public SnappointSuggestion(TransmissionFeatureItem poleTower, Snappoint snappoint)
        {
            this.PoleOrTower = poleTower;
            this.Snappoint = snappoint;
        }

        /// <summary>
        /// Only the snappoint is highlighted, not the pole or tower it belongs to. A new list is
        /// built on every call.
        /// </summary>
        public override ICollection<IGeometryFeatureItem> GetHighlightFeatures()
        {
            List<IGeometryFeatureItem> toHighlight = new List<IGeometryFeatureItem>();
            toHighlight.Add(this.Snappoint);
            return toHighlight;
        }
    }
}
