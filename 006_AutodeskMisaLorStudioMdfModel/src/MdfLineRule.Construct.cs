/*
 * Adds a parameterless constructor over a new native LineRule, and a handler that relays
 * symbolization collection changes as "Symbolizations" through RaiseCollectionChanged.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfLineRule
    {
        private MdfLineSymbolizationCollection m_pcollSymbolizations;

        /// <summary>Wraps a new, empty native LineRule.</summary>
        public MdfLineRule() : this(MdfModel.Native.New<MdfModel.LineRule>())
        {
        }

        private void OnSymbolizationCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("Symbolizations", pArgs);
        }
    }
}
