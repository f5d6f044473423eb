/*
 * Scans Visual Basic rule text one character at a time. ParameterNameChecker looks, only in the
 * parts VbCommentState reports as code, for a dot followed by ipt or iam and another dot.
 * VbAssignState tracks whether the scan is at the start of a statement: a line break not after an
 * underscore, a colon, or a completed then or else match puts it at a start, and any other
 * non-blank character takes it off.
 */
using System;

namespace iLogic
{
    internal static class ParameterNameChecker
    {
        internal static bool ContainsNameWithFileName(string ruleText)
        {
            var commentState = new VbCommentState(false, false);
            {
                int textLength = ruleText.Length;
                // The loop ends five characters early so Substring(kc, 5) stays in range; text of
                // five characters or fewer returns false.
                for (int kc = 0; kc < (textLength - 5); kc++)
                {
                    char ch = ruleText[kc];
                    // ch is passed by ref, so the comment state may change the character before it
                    // is tested.
                    commentState.AddNextChar(ref ch, kc);
                    if (commentState.InCode())
                    {
                        // For "Part1.ipt.Length" the dot at index 5 starts ".ipt.", which matches.
                        if ((ch == '.') && ContainsFilename(ruleText.Substring(kc, 5)))
                            return true;
                    }
                }
            }
            return false;
        }

        internal static bool ContainsFilename(string name)
        {
            // Case is ignored, so ".IPT." matches as well.
            return name.Equals(".ipt.", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals(".iam.", StringComparison.OrdinalIgnoreCase);
        }
    }

    struct VbAssignState
    {
        public bool m_atStateStart;
        private char m_prevChar;
        private VbWordMatchState m_thenMatch;
        private VbWordMatchState m_elseMatch;
        private VbWordMatchState m_elseIfMatch;

        public VbAssignState(bool atStart)
        {
            // A new state starts at a statement start, with a carriage return as the previous
            // character so nothing counts as a line continuation.
            m_atStateStart = true;
            m_prevChar = '\r';
            m_thenMatch = new VbWordMatchState("then");
            m_elseMatch = new VbWordMatchState("else");
            m_elseIfMatch = new VbWordMatchState("else if");
        }

        public void Reset()
        {
            // Unlike the constructor, Reset leaves the state off a statement start.
            m_atStateStart = false;
            m_prevChar = ' ';
            WordMatchReset();
        }

        private void WordMatchReset()
        {
            m_thenMatch.Reset();
            m_elseMatch.Reset();
            m_elseIfMatch.Reset();
        }

        public void AddNextChar(char ch)
        {
            if ((ch == '\r') || (ch == '\n'))
            {
                // A line break right after an underscore continues the statement; m_prevChar is
                // not updated for line breaks, so the underscore still counts across a CR LF pair.
                if (m_prevChar != '_')
                {
                    //--------------------------
                    // Next char is a beginning.
                    m_atStateStart = true;
                    WordMatchReset();
                }
            }
            else if (ch == ':')
            {
                //----------------------
                // Statement is finished.
                m_atStateStart = true;
                WordMatchReset();
            }
            else
            {
                // Only characters other than line breaks and colons reach the word matchers.
                m_prevChar = ch;
                if ((ch != ' ') && (ch != '\t'))
                {
                    //------------------------
                    // Something besides th we are at the start.
                    m_atStateStart = false;
                }

                m_thenMatch.AddNextChar(ch);
                m_elseMatch.AddNextChar(ch);
                m_elseIfMatch.AddNextChar(ch);
                if (m_thenMatch.m_found)
                {
                    m_atStateStart = true;
                }
                if (m_elseMatch.m_found)
                {
                    m_atStateStart = true;
                }
                // Checked last, a completed else if match clears the start flag even when then or
                // else also reports found.
                if (m_elseIfMatch.m_found)
                {
                    m_atStateStart = false;
                }
            }
        }
    }
}
