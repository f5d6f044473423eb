/*
 * Adds a constructor that creates a grid layer over the given feature source, and a handler that
 * raises scale range collection changes again as a ScaleRanges change on the layer.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridLayerDefinition
    {
        private MdfGridScaleRangeCollection m_pcollScaleRanges;

        /// <summary>A new grid layer that draws the given feature source.</summary>
        public MdfGridLayerDefinition(string featureSourceId) : this(NewLayer<MdfModel.GridLayerDefinition>(featureSourceId))
        {
        }

        private void OnCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("ScaleRanges", pArgs);
        }
    }
}
