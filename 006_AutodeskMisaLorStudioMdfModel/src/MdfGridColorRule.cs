/*
 * Wraps a native GridColorRule, a rule that owns an optional grid colour. The constructor wraps
 * the native colour through CreateMdfGridColor and calls Destroy if that throws. The GridColor
 * setter keeps the managed field and the native pointer in step: the native rule adopts the new
 * colour, and then a change event is raised with the old value.
 */
using System;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    public unsafe partial class MdfGridColorRule : MdfRule
    {
        /// <summary>
        /// Managed wrapper for the rule's colour. It may be null, and Clone checks for that before
        /// cloning it.
        /// </summary>
        private MdfGridColor m_pGridColor;

        public unsafe MdfGridColorRule(MdfModel.GridColorRule* pGridColorRule) : base((MdfModel.Rule*)pGridColorRule)
        {
            bool bSuccess = false;
            try
            {
                m_pGridColor = CreateMdfGridColor(MdfModel.UnmanagedDataManager.GetGridColor(GetInternalGridColorRule()));
                bSuccess = true;
            }
            finally
            {
                if (false == bSuccess)
                    Destroy();
            }
        }

        /// <summary>
        /// Legend label and filter are copied natively; the colour is cloned, when there is one,
        /// and assigned through GridColor.
        /// </summary>
        public override unsafe Object Clone()
        {
            MdfGridColorRule mR = new MdfGridColorRule();
            MdfModel.GridColorRule* pNewRule = mR.GetInternalGridColorRule();
            MdfModel.GridColorRule* pOldRule = GetInternalGridColorRule();

            // copy structures
            MdfModel.UnmanagedDataManager.CopyLegendLabel((MdfModel.Rule*)pNewRule, MdfModel.UnmanagedDataManager.GetLegendLabel((MdfModel.Rule*)pOldRule));
            MdfModel.UnmanagedDataManager.CopyFilter((MdfModel.Rule*)pNewRule, MdfModel.UnmanagedDataManager.GetFilter((MdfModel.Rule*)pOldRule));
            // The clone receives its own cloned colour through the setter. The new native rule
            // therefore adopts the cloned colour's native object, not this rule's.
            if (null != GridColor)
                mR.GridColor = (MdfGridColor)GridColor.Clone();
            return mR;
        }

        /// <summary>
        /// GridColor property
        /// </summary>
        /// <value></value>
        public MdfGridColor GridColor
        {
            get
            {
                return m_pGridColor;
            }
            set
            {
                MdfGridColor old = m_pGridColor;
                m_pGridColor = value;
                // A null value is passed on as a null native pointer instead of being
                // dereferenced. The field is assigned before RaisePropertyChanged, so a handler
                // reading GridColor sees the new colour while the event carries the old one.
                MdfModel.UnmanagedDataManager.AdoptGridColor(GetInternalGridColorRule(), value == null ? null : value.GetInternalGridColor());
                RaisePropertyChanged("GridColor", old);
            }
        }

        internal unsafe MdfModel.GridColorRule* GetInternalGridColorRule()
        {
            return (MdfModel.GridColorRule*)GetInternalObject();
        }
    }
}
