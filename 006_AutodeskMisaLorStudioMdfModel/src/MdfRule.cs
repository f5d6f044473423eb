/*
 * Abstract wrapper for a native rule that owns a label wrapper and reads the filter and legend
 * label text straight from native memory. At construction the label's ModelChanged is forwarded
 * into this rule's OnModelChanged, so edits to the label reach the rule's listeners.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    abstract public class MdfRule : MdfObject
    {
        public abstract override System.Object Clone();

        public unsafe MdfLabel Label
        {
            get { return m_plblLabel; }
            set
            {
                MdfLabel old = m_plblLabel;
                m_plblLabel = value;
                // The field and the native rule are updated before the notification, so code
                // reacting to the change already sees the new label. A null value adopts a null
                // native label.
                GetInternalRule()->AdoptLabel(value == null ? null : value.GetInternalLabel());
                RaisePropertyChanged("Label", old);
            }
        }

		public unsafe MdfRule(Rule* pRule) : base(pRule)
		{
			bool suppressDisposeManagedResources = false;
			try
			{
				m_plblLabel = new MdfLabel(pRule->GetLabel());
				m_plblLabel.ModelChanged += new MapDefinitionChangedEventHandler(this.OnModelChanged);

				suppressDisposeManagedResources = true;
			}
			finally
			{
				if (!suppressDisposeManagedResources)
					DisposeManagedResources();
			}
        }

        protected MdfLabel m_plblLabel;
		public unsafe string LegendLabel 
        { 
            get
            {
                 // A new managed string is built on each read.
                 return new System.String(StringConvert.WCHARToLPWSTR(GetInternalRule()->GetLegendLabel())); 
            }
        }

		public unsafe string Filter 
        { 
            get
            {
                 return new System.String(StringConvert.WCHARToLPWSTR(GetInternalRule()->GetFilter())); 
            }
        }

        internal unsafe Rule* GetInternalRule()
        {
                return (Rule*)GetInternalObject();
        }

        public void DisposeManagedResources()
        {
            System.GC.SuppressFinalize(this);
        }
	}
}
