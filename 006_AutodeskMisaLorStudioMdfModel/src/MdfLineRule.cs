/*
 * Wraps a native LineRule, a rule with a legend label, a filter, a list of line symbolizations and
 * an optional label. The constructor builds the managed symbolization collection over the native
 * list and calls Destroy if that throws. Clone copies the legend label and filter natively, clones
 * each symbolization into the new rule's collection, and clones the label when there is one.
 */
using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public partial class MdfLineRule : MdfRule
    {
        public unsafe MdfLineRule(MdfModel.LineRule* pLineRule) : base((MdfModel.Rule*)pLineRule)
        {
            bool bSuccess = false;

            try
            {
                // Collection setup is the only step inside the try block, so a failure there is
                // the case that leads to Destroy.
                InitializeManagedCollections(pLineRule);
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        public override unsafe Object Clone()
        {
            MdfLineRule mR = new MdfLineRule();
            MdfModel.LineRule* pNewRule = mR.GetInternalLineRule();
            MdfModel.LineRule* pOldRule = GetInternalLineRule();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyLegendLabel((MdfModel.Rule*)pNewRule, MdfModel.UnmanagedDataManager.GetLegendLabel((MdfModel.Rule*)pOldRule));
            MdfModel.UnmanagedDataManager.CopyFilter((MdfModel.Rule*)pNewRule, MdfModel.UnmanagedDataManager.GetFilter((MdfModel.Rule*)pOldRule));

            // Each element is cast to MdfLineSymbolization2D before cloning. An element of any
            // other type throws InvalidCastException and stops the clone.
            for (int i = 0; i < m_pcollSymbolizations.Count; i++)
                mR.Symbolizations.Add(((MdfLineSymbolization2D)m_pcollSymbolizations[i]).Clone());
            // A missing label is skipped instead of cloned.
            if (null != Label)
                mR.Label = (MdfLabel)Label.Clone();

            return mR;
        }

        /// <summary>
        /// Exposes the collection through the non-generic IList interface. Callers receive the same
        /// object, not a copy.
        /// </summary>
        public IList Symbolizations
        {
            get
            {
                return m_pcollSymbolizations;
            }
        }

        internal unsafe MdfModel.LineRule* GetInternalLineRule()
        {
            return (MdfModel.LineRule*)GetInternalObject();
        }

        unsafe private void InitializeManagedCollections(MdfModel.LineRule* pLineRule)
        {
            m_pcollSymbolizations = new MdfLineSymbolizationCollection(this, (void*)MdfModel.UnmanagedDataManager.GetSymbolizations(pLineRule));
            // Adds and removes in the collection are reported to this rule's
            // OnSymbolizationCollectionChanged.
            m_pcollSymbolizations.CollectionChanged += new MDFCollectionChangedEventHandler(OnSymbolizationCollectionChanged);
        }
    }
}
