/*
 * Wraps a native Label, and also wraps its text symbol in an MdfTextSymbol when the label has one;
 * a missing symbol leaves Symbol null.
 */
using System;
using MdfModel;

namespace Autodesk.MisaLor.Studio.MdfModel
{
	public partial class MdfLabel : MdfObject
    {
		public MdfTextSymbol Symbol { get { return m_pSymbol; } }

		public unsafe MdfLabel(Label* pLabel) : base(pLabel)
		{
			bool suppressDisposeManagedResources = false;
			try
			{
				TextSymbol* pSymbol = pLabel->GetSymbol();
				if (pSymbol == null)
					m_pSymbol = null;
				else
					m_pSymbol = new MdfTextSymbol(pSymbol);

				suppressDisposeManagedResources = true;
			}
			finally
			{
				if (!suppressDisposeManagedResources)
					DisposeManagedResources();
			}
		}


		/// <summary>
		/// This is public so that MdfRule's Label setter can hand the native label to its rule.
		/// </summary>
		public unsafe Label* GetInternalLabel()
		{
				return (Label*)GetInternalObject();
		}

		public void DisposeManagedResources()
		{
			System.GC.SuppressFinalize(this);
		}

		private MdfTextSymbol m_pSymbol;
	}
}
