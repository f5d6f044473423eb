/*
 * Wraps a native AreaRule and adds an area symbolization wrapper to the label and filter handling
 * inherited from MdfRule. Clone builds a fresh rule and copies the native filter and legend label
 * strings into it. It also deep-clones the symbolization and label wrappers when they are present.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    public partial class MdfAreaRule : MdfRule
    {
		public MdfAreaSymbolization2D Symbolization { get { return m_pSymbolization; } }

		// Constructs a MdfAreaRule from a native AreaRule
		public unsafe MdfAreaRule(AreaRule* pAreaRule) : base((Rule*)pAreaRule)
		{
			bool suppressDisposeManagedResources = false;
			try
			{
				AreaSymbolization2D* pAreaSymbolization2D = pAreaRule->GetSymbolization();
				// A rule without a native symbolization gets a null Symbolization rather than an
				// empty wrapper.
				if (pAreaSymbolization2D == null)
					m_pSymbolization = null;
				else
					m_pSymbolization = new MdfAreaSymbolization2D(pAreaSymbolization2D);

				suppressDisposeManagedResources = true;
			}
			finally
			{
				if (!suppressDisposeManagedResources)
					DisposeManagedResources();
			}
		}

		public override unsafe System.Object Clone()
		{
			MdfAreaRule mdfAreaRule = new MdfAreaRule();
			AreaRule* areaRule = mdfAreaRule.GetInternalAreaRule();

			AreaRule* pInternalAreaRule = GetInternalAreaRule();

			areaRule->SetFilter(pInternalAreaRule->GetFilter());
			areaRule->SetLegendLabel(pInternalAreaRule->GetLegendLabel());

			// Parts that are null stay null on the copy. The clones are stored directly in the
			// fields, bypassing the Label setter and its change notification.
			if (Symbolization != null)
			{
				MdfAreaSymbolization2D newSymbolization = (MdfAreaSymbolization2D)Symbolization.Clone();
				mdfAreaRule.m_pSymbolization = newSymbolization;
			}

			if (Label != null)
			{
				MdfLabel newLabel = (MdfLabel)Label.Clone();
				mdfAreaRule.m_plblLabel = newLabel;
			}

			return mdfAreaRule;
		}

        private MdfAreaSymbolization2D m_pSymbolization;

		// Returns the internal pointer to the native MG AreaRule class.
		internal unsafe AreaRule* GetInternalAreaRule()
		{
			return (AreaRule*)GetInternalObject();
		}

		public void DisposeManagedResources()
		{
			System.GC.SuppressFinalize(this);
		}
	}
}
