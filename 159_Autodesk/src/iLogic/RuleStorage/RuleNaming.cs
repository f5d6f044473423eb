using System;
using System.Globalization;
using Autodesk.iLogic.Core.Resources;

namespace iLogic.RuleStorage
{
	/// <summary>
	/// Determines names for a iLogicVb rule.
	/// </summary>
	/// <remarks>
	/// <p>A name for a iLogicVb rule must be unique within the RuleEngine.</p>
	/// <p>
	/// All names are case insensitive; they must as well be unique independently of 
	/// letter cases. The case is preserved; so a name can appear  different
	/// from exact name case by which it was checked for uniqueness.
	/// </p>
	/// <p>
	/// The AutoName method generates a name that is guaranteed to be unique.
	/// </p>
	/// </remarks>
	internal class RuleNaming
	{
		private readonly DocumentRuleList m_ruleList;
		readonly RuleInDocument m_excludeRule;

		public RuleNaming(DocumentRuleList ruleList)
			: this(ruleList, null)
		{ }

		public RuleNaming(DocumentRuleList ruleList, RuleInDocument excludeRule)
		{
			m_ruleList = ruleList;
			m_excludeRule = excludeRule;
		}

        /// <summary>
        /// Generates a new name that is verifiably unique.
        /// </summary>
        /// <returns>The new name.</returns>
        public string AutoName()
		{
			// Auto names take the form prefix plus number, e.g. "Rule" and 3 give "Rule3".
			string prefix = Titles.Rule;
			// start adjusting the name if neccessary, or perhaps correct the number even if the name is free
			int number = 0;
			string newName;
			if (m_ruleList != null)
			{
				// Yields a number above every existing "prefix+N" and at least the total rule
				// count.
				number = AutoNameAdjust(prefix, number);

				// check if the generated name is actually free
				newName = ConstructName(prefix, number);
				// Re-checks because the computed number may still collide, e.g. with a name whose
				// digits fall after other text.
				if (!CheckName(m_ruleList, newName))
				{
					// Something happened since we started working; just generate a guid.
					newName = prefix + "_" + Guid.NewGuid().ToString();
				}

				return newName;
			}
			else
			{
				// ruleEngine == null
				return ConstructName(prefix, number);
			}
		}

		/// <summary>
		/// Returns if the name is OK to use.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool CheckName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return false;
			// Names with leading whitespace or made only of whitespace are rejected before the
			// uniqueness check.
			if (char.IsWhiteSpace(name[0]) == true)
				return false;
			if (string.IsNullOrEmpty(name.Trim()))
				return false;

			if (m_ruleList == null)
				return true;
			return CheckName(m_ruleList, name);
		}

		/// <summary>
		/// Check if a name is unique.
		/// </summary>
		/// <param name="ruleList"></param>
		/// <param name="name">the name to check</param>
		/// <returns></returns>
		public bool CheckName(DocumentRuleList ruleList, string name)
		{
			foreach (RuleInDocument rule in ruleList)
			{
				// Lets a rule being renamed keep its own current name without being reported as a
				// duplicate.
				if (rule.RefersToTheSameRule(m_excludeRule) == true)
					continue;
				if (string.Equals(rule.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Generates a name for a copy of a rule.
		/// </summary>
		/// <param name="originalName"></param>
		/// <returns></returns>
		internal string NameForCopy(string originalName)
		{
			// The simplest case first
			if (CheckName(originalName))
				return originalName;

			// Generate a name with "Copy" and check
			int suffixNumber = 1;
			do
			{
				// Suffixes run "Copy", "Copy2", "Copy3", so a second copy of "A" becomes
				// "A_Copy2".
				string newName = originalName + "_" + GenerateCopySuffix(suffixNumber);

				if (CheckName(newName))
					return newName;

				suffixNumber++;
			} while (suffixNumber < int.MaxValue);

			// That's impossible; just do something as the last resort.
			// There will not be enough memory to store that many rules
			return string.Format("{0}_{1}", originalName, Guid.NewGuid());
		}

		internal static string GenerateCopySuffix(int suffixNumber)
		{
			if (suffixNumber == 1)
				return Titles.Copy;
			else
				return string.Format("{0}{1}", Titles.Copy, suffixNumber);
		}

		/// <summary>
		/// Makes sure that nobody will be able to generate the same name, so base will be adjusted if neccessary.
		/// </summary>
		/// <param name="baseName">the rule prefix</param>
		/// <param name="curNumber">the current auto name number</param>
		/// <returns>another number that will be free should no new rules with 'baseName' be created.</returns>
		private int AutoNameAdjust(string baseName, int curNumber)
		{
			int count = 0;

			// Take names that have the same prefix and a number at the end
			// and make sure that we won't generate the same name
			foreach (RuleInDocument name in m_ruleList)
			{
				// Parse the name into base and number parts
				string nameBase = String.Empty;
				int nameNum = 0;
				ParseAutoName(name.Name, ref nameBase, ref nameNum);
				
				// Check the name applies to this rule prefix (case-insensitvely!)
				// Ignore names witk smaller or equal number (we will check total count).
				if (string.Equals(nameBase, baseName, StringComparison.OrdinalIgnoreCase)
					&& nameNum >= curNumber)
				{
					curNumber = nameNum + 1;
				}

				count += 1;

				// Check if we already have too many names due to renames; adjust accordingly
				if (count > curNumber)
					curNumber = count;
			}
			return curNumber;
		}

		/// <summary>
		/// Constructs a name by adding the number to the end.
		/// </summary>
		/// <param name="baseName">the name.</param>
		/// <param name="curNumber">the number to add as auto fill.</param>
		/// <returns></returns>
		private static string ConstructName(string baseName, int curNumber)
		{
			return baseName + curNumber.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Parses the filename and auto name number (if present in the filename).
		/// </summary>
		/// <param name="name"></param>
		/// <param name="baseName"></param>
		/// <param name="autoNumber"></param>
		/// <returns></returns>
		private static bool ParseAutoName(string name, ref string baseName, ref int autoNumber)
		{
			baseName = String.Empty;
			autoNumber = 0;

			string numString = string.Empty;

			bool foundDigitAfterLetter = false;

			System.CharEnumerator chars = name.GetEnumerator();
			while (chars.MoveNext())
			{
				char chr = chars.Current;
				// Letters after the first digit are skipped, and digits are gathered from
				// anywhere, so "Rule1a2" parses as base "Rule" and number 12.
				if ((char.IsLetter(chr) == true) && (foundDigitAfterLetter == false))
				{
					// Since we're fitting the filename to the "name + number" template, the letter detection stops on the first digit.
					baseName += chr.ToString();
				}
				else if (char.IsDigit(chr) == true)
				{
					foundDigitAfterLetter = true;
					numString += chr.ToString();
				}
			}
			// Parse number
			int localNum;
			if ( (numString.Length > 0) && (int.TryParse(numString, out localNum) == true) )
			{
				// Is valid number
				if (localNum < (int.MaxValue - 10000)) // Marge is for subsequent numbers.
					autoNumber = localNum;
			}
			// If the number at the end is too high, just ignore it.
			// Zero if no numeric portion was found.

			return true;
		}
	}
}
