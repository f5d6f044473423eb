/*
 * Character-by-character state machine over VB expression text. It tracks whether the current
 * position is in an identifier, a number, the gap after a number, or a unit name written after it,
 * such as "mm" in "5 mm". The caller feeds each character with its index and the next two
 * characters as lookahead, and curStartIndex marks where the current identifier or number began.
 * CheckNotKeyword keeps VB keywords that follow a number from being read as units.
 */
namespace iLogic
{
	public class VbParseState
	{
		internal enum VbParseTypes
		{
			VbpUnknown,
			VbpVariable,
			VbpNumber,
			VbpAfterNumber,
			VbpUnits
		}

		internal VbParseTypes curType;

		public int curStartIndex;

		public char prevChar;

		/// <summary>
		/// Exponent countdown: set to 2 at an 'e' and decremented at the end of each call, so it is
		/// 1 only for the character right after the 'e'. In "1e-5", the 'e' leaves 1 and the '-'
		/// stays in the number.
		/// </summary>
		public int m_afterE;

		public bool m_inUnitsAfterSpace;

		public bool m_inUnitsAfterParen;

		public const string m_delimChars = "()[]{},=-+*/\\&^%$#@!~?<>";

		public const string m_mathOps = "+-*/\\&^";

		public const string m_literalTypeQualifiers = "%&@!#$";

		public VbParseState()
		{
			curType = VbParseTypes.VbpUnknown;
			curStartIndex = -1;
			prevChar = ' ';
		}

		public void AddNextChar(char ch, char ch1, char ch2, int kc)
		{
			bool isWhiteSpace = false;
			switch (curType)
			{
				case VbParseTypes.VbpUnknown:
					if (char.IsLetter(ch))
					{
						curType = VbParseTypes.VbpVariable;
					}
					else if (char.IsDigit(ch) || (ch == '.' && char.IsDigit(ch1)))
					{
						curType = VbParseTypes.VbpNumber;
					}
					if (curType != VbParseTypes.VbpUnknown)
					{
						curStartIndex = kc;
					}
					break;
				case VbParseTypes.VbpNumber:
					{
						// Digits, dots, letters and type qualifiers all keep the number going.
						if (char.IsDigit(ch) || ch == '.')
						{
							break;
						}
						if (ch == 'e' || ch == 'E')
						{
							m_afterE = 2;
							break;
						}
						if (m_afterE == 1 && (ch == '-' || ch == '+'))
						{
							break;
						}
						if (char.IsLetter(ch) || m_literalTypeQualifiers.IndexOf(ch) >= 0)
						{
							break;
						}
						// A space or tab may lead to units; a line break, colon or other delimiter
						// ends the number.
						if (IsVbDelimiter(ch, ref isWhiteSpace) || ch == ':')
						{
							if (isWhiteSpace && ch != '\r' && ch != '\n')
							{
								curType = VbParseTypes.VbpAfterNumber;
							}
							else
							{
								curType = VbParseTypes.VbpUnknown;
							}
						}
						break;
					}
				case VbParseTypes.VbpAfterNumber:
					// In "5 mm", the space moves here and 'm' starts units. In "5 And x", 'A'
					// begins a keyword and starts a new identifier at kc instead.
					if (IsValidInUnitName(ch, prevChar))
					{
						if (CheckNotKeyword(ch, ch1, ch2))
						{
							curType = VbParseTypes.VbpUnits;
							m_inUnitsAfterSpace = false;
						}
						else
						{
							curType = VbParseTypes.VbpVariable;
							curStartIndex = kc;
						}
					}
					else if (ch != ' ' && ch != '\t')
					{
						curType = VbParseTypes.VbpUnknown;
					}
					m_inUnitsAfterSpace = (m_inUnitsAfterParen = false);
					break;
				case VbParseTypes.VbpUnits:
					// Letters keep the unit going; after a space, a letter that begins a keyword
					// starts a new identifier instead.
					if (IsValidInUnitName(ch, prevChar))
					{
						if (m_inUnitsAfterSpace && !CheckNotKeyword(ch, ch1, ch2))
						{
							curType = VbParseTypes.VbpVariable;
							curStartIndex = kc;
						}
						m_inUnitsAfterSpace = false;
						break;
					}
					// '/', '^' and digits allow forms like "m/s" or "mm^2", but after a space they
					// end the units.
					if (ch == '/' || ch == '^' || char.IsDigit(ch))
					{
						if (m_inUnitsAfterSpace)
						{
							curType = VbParseTypes.VbpUnknown;
						}
						m_inUnitsAfterSpace = false;
						break;
					}
					// A parenthesis may open only right after '/', as in "kg/(m s)", and may close
					// only if it was opened that way.
					if (ch == '(')
					{
						if (prevChar != '/')
						{
							curType = VbParseTypes.VbpUnknown;
						}
						else
						{
							m_inUnitsAfterParen = true;
						}
						m_inUnitsAfterSpace = false;
					}
					else if (ch == ')')
					{
						if (!m_inUnitsAfterParen)
						{
							curType = VbParseTypes.VbpUnknown;
						}
						m_inUnitsAfterParen = (m_inUnitsAfterSpace = false);
					}
					else if (ch == ' ' || ch == '\t')
					{
						m_inUnitsAfterSpace = true;
					}
					else
					{
						curType = VbParseTypes.VbpUnknown;
					}
					break;
				default:
					{
						// Identifiers run until a delimiter or dot, so in "a.b" the dot ends 'a'
						// and 'b' starts a new identifier.
						if (IsVbDelimiterOrDot(ch, ref isWhiteSpace))
						{
							curType = VbParseTypes.VbpUnknown;
						}
						break;
					}
			}
			prevChar = ch;
			if (m_afterE > 0)
			{
				m_afterE--;
			}
		}

		public static bool IsVbDelimiter(char ch, ref bool isWhiteSpace)
		{
			if (char.IsWhiteSpace(ch))
			{
				isWhiteSpace = true;
				return true;
			}
			isWhiteSpace = false;
			if (m_delimChars.IndexOf(ch) >= 0)
			{
				return true;
			}
			return false;
		}

		public static bool IsVbDelimiterOrDot(char ch, ref bool isWhiteSpace)
		{
			isWhiteSpace = false;
			if (ch == '.')
			{
				return true;
			}
			return IsVbDelimiter(ch, ref isWhiteSpace);
		}

		public static bool IsMathOp(char ch)
		{
			return m_mathOps.IndexOf(ch) >= 0;
		}

		/// <summary>
		/// Letters and '°' qualify; '_' qualifies only when the previous character is not
		/// whitespace, and the default '\0' counts as non-whitespace.
		/// </summary>
		public static bool IsValidInUnitName(char ch, char prevChar = '\0')
		{
			if (!char.IsLetter(ch))
			{
				if (char.IsWhiteSpace(prevChar) || ch != '_')
				{
					return ch == '°';
				}
			}
			return true;
		}

		/// <summary>
		/// Returns false when ch, ch1 and ch2 begin a keyword-like word, compared
		/// case-insensitively by prefix: three letters for most, two for "or", and "to" only when a
		/// space or tab follows.
		/// </summary>
		private static bool CheckNotKeyword(char ch, char ch1, char ch2)
		{
			if ((ch == 't' || ch == 'T') && (ch1 == 'h' || ch1 == 'H') && (ch2 == 'e' || ch2 == 'E'))
			{
				return false;
			}
			if ((ch == 'a' || ch == 'A') && (ch1 == 'n' || ch1 == 'N') && (ch2 == 'd' || ch2 == 'D'))
			{
				return false;
			}
			if ((ch == 'o' || ch == 'O') && (ch1 == 'r' || ch1 == 'R'))
			{
				return false;
			}
			if ((ch == 'x' || ch == 'X') && (ch1 == 'o' || ch1 == 'O') && (ch2 == 'r' || ch2 == 'R'))
			{
				return false;
			}
			if ((ch == 'm' || ch == 'M') && (ch1 == 'o' || ch1 == 'O') && (ch2 == 'd' || ch2 == 'D'))
			{
				return false;
			}
			if ((ch == 't' || ch == 'T') && (ch1 == 'o' || ch1 == 'O') && (ch2 == ' ' || ch2 == '\t'))
			{
				return false;
			}
			if ((ch == 's' || ch == 'S') && (ch1 == 't' || ch1 == 'T') && (ch2 == 'e' || ch2 == 'E'))
			{
				return false;
			}
			if ((ch == 'e' || ch == 'E') && (ch1 == 'l' || ch1 == 'L') && (ch2 == 's' || ch2 == 'S'))
			{
				return false;
			}
			return true;
		}
	}
}
