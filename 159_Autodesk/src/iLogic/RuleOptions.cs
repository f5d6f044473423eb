using System;

namespace iLogic
{
	[Serializable]
	public class RuleOptions
	{
		public RuleOptions() 
		{
			SetDefaults();
		}
		/// <summary>
		/// -1 means defaults here. Any other value, including 0, is read as bits, so 0 turns every
		/// option off and quick-run is false.
		/// </summary>
		public RuleOptions(int flagsA)
		{
			// using (-1) to mean as passed by
			// older iLogic code from an Inventor document
			// to mean default values
			if (flagsA == -1)
			{
				SetDefaults();
				return;
			}

			SetFlags(flagsA);
		}

		/// <summary>
		/// Copies via Flags, so only the six option bits are carried across.
		/// </summary>
		public RuleOptions(RuleOptions source)
		{
			SetFlags(source.Flags);
		}

		/// <summary>
		/// Gives Flags == kQuickRunRule alone. The Flags that results differs from new
		/// RuleOptions(0).
		/// </summary>
		private void SetDefaults()
		{
			// Set the rule to be a quick-run.
			m_quickRunMode = true;

			// This rule does not need to be suppressed.
			m_isSuppressed = false;

			// Set the rule to not run as straight vb.
			m_isStraightVb = false;

			// Don't run others before this rule.
			m_fireOthersImmed = false;

			// Don't prevent the rule from running on parameter
			// changes - user wants the rule available in the
			// dialog box for running.
			m_notOnParamChange = false;

			// Operation is not noisy.
			m_noisyOperation = false;
		}

		/// <summary>
		/// Bits outside the six known ones are dropped, so a Flags read after setting may differ
		/// from the value that was set.
		/// </summary>
		private void SetFlags(int flagsA)
		{
			m_quickRunMode = (flagsA & (int)eRuleOptionDataBits.kQuickRunRule) != 0;
			m_isSuppressed = (flagsA & (int)eRuleOptionDataBits.kSuppressedRule) != 0;
			m_isStraightVb = (flagsA & (int)eRuleOptionDataBits.kStraightVbRule) != 0;
			m_fireOthersImmed = (flagsA & (int)eRuleOptionDataBits.kFireOthersImmediately) != 0;
			m_notOnParamChange = (flagsA & (int)eRuleOptionDataBits.kDoNotFireOnParamChange) != 0;
			m_noisyOperation = (flagsA & (int)eRuleOptionDataBits.kNoisyOperation) != 0;
		}

		public bool QuickRunMode
		{
			get { return m_quickRunMode; }
			set { m_quickRunMode = value; }
		}

		public bool IsSuppressed
		{
			get { return m_isSuppressed; }
			set { m_isSuppressed = value; }
		}

		public bool IsStraightVb
		{
			get { return m_isStraightVb; }
			set { m_isStraightVb = value; }
		}

		public bool FireOthersImmediately
		{
			get { return m_fireOthersImmed; }
			set { m_fireOthersImmed = value; }
		}

		public bool DoNotFireOnParamChange
		{
			get { return m_notOnParamChange; }
			set { m_notOnParamChange = value; }
		}

		public bool NoisyOperation
		{
			get { return m_noisyOperation; }
			set { m_noisyOperation = value; }
		}
		public Int32 Flags
		{
			get
			{
				int v = 0;

				if (m_quickRunMode == true)
					v |= (int)eRuleOptionDataBits.kQuickRunRule;
				if (m_isSuppressed == true)
					v |= (int)eRuleOptionDataBits.kSuppressedRule;
				if (m_isStraightVb == true)
					v |= (int)eRuleOptionDataBits.kStraightVbRule;
				if (m_fireOthersImmed == true)
					v |= (int)eRuleOptionDataBits.kFireOthersImmediately;
				if (m_notOnParamChange == true)
					v |= (int)eRuleOptionDataBits.kDoNotFireOnParamChange;
				if (m_noisyOperation == true)
					v |= (int)eRuleOptionDataBits.kNoisyOperation;

				return v;
			}

			set
			{
				SetFlags(value);
			}
		}

		/// <summary>
		/// Compares the six options only; other must not be null.
		/// </summary>
		public bool IsEqualTo(RuleOptions other)
		{
			return (m_quickRunMode == other.m_quickRunMode &&
					m_isSuppressed == other.m_isSuppressed &&
					m_isStraightVb == other.m_isStraightVb &&
					m_fireOthersImmed == other.m_fireOthersImmed &&
					m_notOnParamChange == other.m_notOnParamChange &&
					m_noisyOperation == other.m_noisyOperation);
		}

		//  Private data.
		private bool m_quickRunMode;
		private bool m_isSuppressed;
		private bool m_isStraightVb;
		private bool m_fireOthersImmed;
		private bool m_notOnParamChange;
		private bool m_noisyOperation;
	}
}
