/*
 * Base wrapper for native feature type styles. The constructor builds a rule collection over the
 * style's native rule list and raises that collection's changes again as a Rules collection change
 * on the style. Rules is exposed as a plain IList, but edits still pass through MdfCollection's
 * hooks, which keep the native list in step. Every subclass must supply its own Clone.
 */
using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    using MdfModel = global::MdfModel;

    /// <summary>Base of the style wrappers: holds the style's rules.</summary>
    public abstract class MdfFeatureTypeStyle : MdfObject
    {
        protected MdfRuleCollection m_pcollRules;

        public unsafe MdfFeatureTypeStyle(MdfModel.FeatureTypeStyle* pStyle) : base(pStyle)
        {
            m_pcollRules = new MdfRuleCollection(this, MdfModel.UnmanagedDataManager.GetRules(pStyle));
            m_pcollRules.CollectionChanged += new MDFCollectionChangedEventHandler(OnRuleCollectionChanged);
        }

        public abstract override Object Clone();

        public IList Rules
        {
            get
            {
                return m_pcollRules;
            }
        }

        internal unsafe MdfModel.FeatureTypeStyle* GetInternalFeatureTypeStyle()
        {
            return (MdfModel.FeatureTypeStyle*)GetInternalObject();
        }

        private void OnRuleCollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            RaiseCollectionChanged("Rules", pArgs);
        }
    }
}
