/*
 * Streaming matcher that reports when m_word appears as a separate word, after ')' or whitespace
 * and followed by a space or tab. In m_state, 0 waits for that boundary, 1 skips further blanks
 * and ')', and each higher value is one more than the count of matched characters. Once set,
 * m_found stays set until Reset.
 */
namespace iLogic
{
	internal struct VbWordMatchState
	{
		public string m_word;

		public bool m_found;

		private readonly int m_charCount;

		private int m_state;

		public VbWordMatchState(string word)
		{
			m_word = word;
			m_charCount = m_word.Length;
			m_state = 0;
			m_found = false;
		}

		public void Reset()
		{
			m_state = 0;
			m_found = false;
		}

		public void AddNextChar(char ch)
		{
			if (m_state == 0 && (ch == ')' || ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n'))
			{
				m_state++;
				return;
			}
			if (m_state == 1)
			{
				if (ch != ' ' && ch != '\t' && ch != ')')
				{
					MatchChar(ch);
				}
			}
			else if (m_state > 1)
			{
				MatchChar(ch);
			}
		}

		private void MatchChar(char ch)
		{
			// Only the input is lower-cased, so m_word must be given in lower case to match.
			ch = char.ToLowerInvariant(ch);
			if (m_state < 1)
			{
				return;
			}
			int index = m_state - 1;
			if (index < m_charCount)
			{
				if (ch == m_word[index])
				{
					m_state++;
					return;
				}
				// A space or tab is tolerated where m_word itself has a space, so "end  sub" still
				// matches the word "end sub".
				if ((ch != ' ' && ch != '\t') || m_word[index - 1] != ' ')
				{
					m_state = 0;
				}
				return;
			}
			if (index == m_charCount)
			{
				if (ch == ' ' || ch == '\t')
				{
					m_found = true;
					return;
				}
				m_state = 0;
				return;
			}
			if (ch != ' ' && ch != '\t')
			{
				m_found = false;
				m_state = 0;
			}
		}
	}
}
