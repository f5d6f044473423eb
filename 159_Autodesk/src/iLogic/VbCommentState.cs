namespace iLogic
{
    /// <summary>
    /// Follows rule text character by character and tells whether the current character is code,
    /// or lies in a string literal or a comment. Curly double quotes are read as straight ones.
    /// </summary>
    internal class VbCommentState
    {
        private bool m_inComment;
        private bool m_inString;

        public VbCommentState(bool inComment, bool inString)
        {
            m_inComment = inComment;
            m_inString = inString;
        }

        /// <summary>
        /// ch is the character at index kc; a curly double quote is handed back as '"'.
        /// </summary>
        public void AddNextChar(ref char ch, int kc)
        {
            if (VbParseStateUtils.IsUnicodeDoubleQuote(ch))
                ch = '"';

            if (ch == '\r' || ch == '\n')
            {
                // A comment and an unterminated string both end at the line end.
                m_inComment = false;
                m_inString = false;
                return;
            }
            if (m_inComment)
                return;
            if (m_inString)
            {
                if (ch == '"')
                    m_inString = false;
                return;
            }
            if (ch == '"')
                m_inString = true;
            else if (ch == '\'' || ch == '\u2018' || ch == '\u2019')
                m_inComment = true;
        }

        public bool InCode()
        {
            return !m_inComment && !m_inString;
        }

        public bool InComment()
        {
            return m_inComment;
        }

        public bool InString()
        {
            return m_inString;
        }
    }
}
