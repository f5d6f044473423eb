/*
 * Tests whether a character, or its integer code, is a curly left or right double quote.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using iLogic;

namespace iLogic
{
    internal class VbParseStateUtils
    {
        internal static bool IsUnicodeDoubleQuote(char ch)
        {
            return IsUnicodeDoubleQuote(Convert.ToInt32(ch));
        }

        internal static bool IsUnicodeDoubleQuote(int ich)
        {
            // The straight ASCII double quote returns false, and so does any other value.
            return ((ich == '“') || (ich == '”'));
        }
    }
}
