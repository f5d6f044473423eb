/*
 * Implements an ANTLR lexer whose mTokens reads one token per call: it inspects the next
 * character, consumes the token's text and sets the token type, and the hidden channel for
 * whitespace, in the shared recognizer state. Words are read first and then looked up in the
 * keyword table. DATE or TIMESTAMP followed by a quote, and COUNT(*), are taken as single tokens
 * by looking past whitespace. Errors are thrown instead of being reported and recovered from.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    /// <summary>
    /// Splits serialized query text into the tokens <see cref="QueryParser"/> reads: keywords
    /// (case insensitive, as the look-ahead is upper-cased), identifiers (plain or in double
    /// quotes), parameters (<c>:name</c> or <c>:'name'</c>), string literals in single quotes
    /// (a doubled quote stands for one), integers, reals, blobs (<c>0x...</c>), date and time
    /// literals (<c>DATE '...'</c>, <c>TIMESTAMP '...'</c>), operators and punctuation.
    /// Whitespace goes to the hidden channel.
    /// </summary>
    public class QueryLexer : Lexer
    {
        /// <summary>
        /// Keys are upper-case and compared ordinally; any word not listed becomes an identifier.
        /// Function, aggregate and spatial names are keywords too, so a column with such a name
        /// must be written in double quotes to lex as an identifier. COUNT is absent because
        /// mTokens handles it separately.
        /// </summary>
        private static readonly Dictionary<string, int> Keywords = new Dictionary<string, int>(StringComparer.Ordinal)
        {
            { "ALL", QueryParser.ALL }, { "AND", QueryParser.AND }, { "AS", QueryParser.AS }, { "ASC", QueryParser.ASC },
            { "BETWEEN", QueryParser.BETWEEN }, { "BY", QueryParser.BY }, { "CASE", QueryParser.CASE },
            { "COMMIT", QueryParser.COMMIT }, { "DELETE", QueryParser.DELETE }, { "DESC", QueryParser.DESC },
            { "DISTINCT", QueryParser.DISTINCT }, { "ELSE", QueryParser.ELSE }, { "END", QueryParser.END },
            { "EXISTS", QueryParser.EXISTS }, { "FALSE", QueryParser.FALSE }, { "FROM", QueryParser.FROM },
            { "ABS", QueryParser.FUNC_ABS }, { "LOWER", QueryParser.FUNC_LOWER }, { "TRIM", QueryParser.FUNC_TRIM },
            { "UPPER", QueryParser.FUNC_UPPER }, { "GEOMFROMTEXT", QueryParser.GEOMFROMTEXT }, { "IN", QueryParser.IN },
            { "INNER", QueryParser.INNER }, { "INSERT", QueryParser.INSERT }, { "IS", QueryParser.IS },
            { "JOIN", QueryParser.JOIN }, { "LEFT", QueryParser.LEFT }, { "LIKE", QueryParser.LIKE },
            { "LIMIT", QueryParser.LIMIT }, { "NOT", QueryParser.NOT }, { "NULL", QueryParser.NULL },
            { "ON", QueryParser.ON }, { "OR", QueryParser.OR }, { "ORDER", QueryParser.ORDER },
            { "OUTER", QueryParser.OUTER }, { "RIGHT", QueryParser.RIGHT }, { "ROLLBACK", QueryParser.ROLLBACK },
            { "SELECT", QueryParser.SELECT }, { "SET", QueryParser.SET }, { "CONTAINS", QueryParser.SP_CONTAINS },
            { "COVEREDBY", QueryParser.SP_COVEREDBY }, { "COVERS", QueryParser.SP_COVERS },
            { "ENVELOPEINTERSECT", QueryParser.SP_ENVELOPEINTERSECT }, { "EQUALS", QueryParser.SP_EQUALS },
            { "INSIDE", QueryParser.SP_INSIDE }, { "INTERSECTS", QueryParser.SP_INTERSECTS },
            { "OVERLAPBDYDISJOINT", QueryParser.SP_OVERLAPBDYDISJOINT }, { "OVERLAPBDYINTERSECT", QueryParser.SP_OVERLAPBDYINTERSECT },
            { "TOUCHES", QueryParser.SP_TOUCHES }, { "WITHINDISTANCE", QueryParser.SP_WITHINDISTANCE },
            { "THEN", QueryParser.THEN }, { "TRUE", QueryParser.TRUE }, { "UNION", QueryParser.UNION },
            { "UPDATE", QueryParser.UPDATE }, { "VALUES", QueryParser.VALUES }, { "WHEN", QueryParser.WHEN },
            { "WHERE", QueryParser.WHERE }, { "MAX", QueryParser.AGGREGATE_MAX }, { "MIN", QueryParser.AGGREGATE_MIN },
            { "SUM", QueryParser.AGGREGATE_SUM }
        };

        public QueryLexer(ICharStream input)
            : base(input, new RecognizerSharedState())
        {
        }

        public override string GrammarFileName
        {
            get { return "Query.g"; }
        }

        public static bool IsSingleQuote(char c)
        {
            return c == '\'';
        }

        public static bool IsDoubleQuote(char c)
        {
            return c == '"';
        }

        /// <summary>
        /// Letters beyond ASCII count through char.IsLetter, so accented names lex as words. The
        /// underscore counts as a letter.
        /// </summary>
        private static bool IsLetter(int c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '_' || (c > 127 && char.IsLetter((char)c));
        }

        private static bool IsDigit(int c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool IsHexDigit(int c)
        {
            return IsDigit(c) || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f');
        }

        public override void ReportError(RecognitionException e)
        {
            // Throwing here means lexing stops at the first error instead of recovering. The
            // message comes from the base class's GetErrorMessage.
            throw new QueryLexerFailedException(GetErrorMessage(e, TokenNames), e, Response.AbortAction);
        }

        public override void mTokens()
        {
            // LA(1) only peeks at the next character; nothing is consumed until a branch commits
            // to a token.
            int c = input.LA(1);
            if (c == ' ' || c == '\t' || c == '\r' || c == '\n')
            {
                // A run of spaces, tabs and line breaks becomes one token. It is sent to the
                // hidden channel so the parser never sees it.
                while (input.LA(1) == ' ' || input.LA(1) == '\t' || input.LA(1) == '\r' || input.LA(1) == '\n')
                    input.Consume();
                state.type = QueryParser.WHITESPACE;
                state.channel = Hidden;
                return;
            }
            switch (c)
            {
                case '(': input.Consume(); state.type = QueryParser.S_BRACKETOPEN; return;
                case ')': input.Consume(); state.type = QueryParser.S_BRACKETCLOSE; return;
                case ',': input.Consume(); state.type = QueryParser.S_COMMA; return;
                case '.': input.Consume(); state.type = QueryParser.S_POINT; return;
                case '*': input.Consume(); state.type = QueryParser.S_STAR; return;
                case '/': input.Consume(); state.type = QueryParser.S_SLASH; return;
                case '+': input.Consume(); state.type = QueryParser.S_PLUS; return;
                case '-': input.Consume(); state.type = QueryParser.S_MINUS; return;
                case '=': input.Consume(); state.type = QueryParser.S_EQUAL; return;
                // '|' and '!' have only two-character forms, so a lone '|' or '!' fails inside
                // Match.
                case '|': Match("||"); state.type = QueryParser.S_CONCATENATE; return;
                case '!': Match("!="); state.type = QueryParser.S_NOTEQUAL; return;
                // One extra character of look-ahead chooses between <>, <= and <. Note that <>
                // yields S_DIFFERENT while != yields S_NOTEQUAL, two distinct token types.
                case '<':
                    input.Consume();
                    if (input.LA(1) == '>') { input.Consume(); state.type = QueryParser.S_DIFFERENT; }
                    else if (input.LA(1) == '=') { input.Consume(); state.type = QueryParser.S_LESSTHANOREQUAL; }
                    else state.type = QueryParser.S_LESSTHAN;
                    return;
                case '>':
                    input.Consume();
                    if (input.LA(1) == '=') { input.Consume(); state.type = QueryParser.S_MORETHANOREQUAL; }
                    else state.type = QueryParser.S_MORETHAN;
                    return;
                case '\'': MatchQuoted('\''); state.type = QueryParser.L_STRING; return;
                case '"': MatchQuoted('"'); state.type = QueryParser.IDENTIFIER; return;
                // A parameter name is either a single-quoted string or a word, and the colon
                // belongs to the token text. A space after the colon leaves MatchWord with no
                // word, so it throws.
                case ':':
                    input.Consume();
                    if (input.LA(1) == '\'')
                        MatchQuoted('\'');
                    else
                        MatchWord();
                    state.type = QueryParser.PARAMETER;
                    return;
            }
            // A number must start with a digit. In ".5" the dot is lexed as S_POINT and the 5 as
            // an integer.
            if (IsDigit(c))
            {
                MatchNumber();
                return;
            }
            if (IsLetter(c))
            {
                string word = MatchWord();
                int type;
                // DATE and TIMESTAMP become a literal only when a quote follows, optionally after
                // whitespace. Otherwise the word falls through to the keyword lookup, misses, and
                // becomes an identifier.
                if ((word == "DATE" || word == "TIMESTAMP") && SkipSpacesBefore('\''))
                {
                    MatchQuoted('\'');
                    state.type = QueryParser.L_DATETIME;
                }
                else if (word == "COUNT")
                {
                    // The result of SkipSpacesBefore is ignored here; Match then demands each
                    // character. So COUNT must be followed by ( * ), with whitespace allowed
                    // between the parts, and COUNT alone or COUNT(x) fails to lex.
                    SkipSpacesBefore('(');
                    Match('(');
                    SkipSpacesBefore('*');
                    Match('*');
                    SkipSpacesBefore(')');
                    Match(')');
                    state.type = QueryParser.AGGREGATE_COUNT_STAR;
                }
                else
                {
                    state.type = Keywords.TryGetValue(word, out type) ? type : QueryParser.IDENTIFIER;
                }
                return;
            }
            // Any other first character, such as ';', has no token and raises
            // NoViableAltException.
            throw new NoViableAltException(string.Empty, 0, 0, input);
        }

        /// <summary>Skips spaces if <paramref name="next"/> follows them; true if it does.</summary>
        private bool SkipSpacesBefore(char next)
        {
            // This only peeks; i ends at the first position that is not whitespace.
            int i = 1;
            while (input.LA(i) == ' ' || input.LA(i) == '\t' || input.LA(i) == '\r' || input.LA(i) == '\n')
                i++;
            if (input.LA(i) != next)
                return false;
            // Only the whitespace at positions 1 to i-1 is consumed, leaving the expected
            // character for the caller. For "DATE  '" the two spaces are consumed and the quote
            // stays next. When the character does not follow, nothing is consumed at all.
            for (int k = 1; k < i; k++)
                input.Consume();
            return true;
        }

        /// <summary>Matches a word and returns it upper-cased (as the look-ahead sees it).</summary>
        private string MatchWord()
        {
            var word = new System.Text.StringBuilder();
            // Digits are allowed anywhere in the word. The caller checks that the first character
            // is a letter, except after ':', where a parameter name may start with a digit.
            while (IsLetter(input.LA(1)) || IsDigit(input.LA(1)))
            {
                word.Append((char)input.LA(1));
                input.Consume();
            }
            // This can only happen after ':' with no name following, since every other caller has
            // already seen a letter.
            if (word.Length == 0)
                throw new MismatchedSetException(null, input);
            return word.ToString();
        }

        /// <summary>Matches text in <paramref name="quote"/>s, a doubled quote standing for one.</summary>
        private void MatchQuoted(char quote)
        {
            // The opening quote must come next. Because of the doubled-quote rule, 'it''s' is one
            // string token.
            Match(quote);
            while (true)
            {
                int c = input.LA(1);
                // Reaching the end of input before the closing quote is an error, rather than a
                // token that runs to the end.
                if (c == CharStreamConstants.EndOfFile)
                    throw new MismatchedTokenException(quote, input);
                input.Consume();
                if (c == quote)
                {
                    // A quote followed by a second quote is an escaped quote, and scanning goes
                    // on. A single quote ends the literal and is part of the token.
                    if (input.LA(1) != quote)
                        return;
                    input.Consume();
                }
            }
        }

        private void MatchNumber()
        {
            // A leading 0x or 0X makes a blob, and hex digits of either case are consumed after
            // the prefix.
            if (input.LA(1) == '0' && (input.LA(2) == 'X' || input.LA(2) == 'x'))
            {
                input.Consume();
                input.Consume();
                while (IsHexDigit(input.LA(1)))
                    input.Consume();
                state.type = QueryParser.L_BLOB;
                return;
            }
            bool real = false;
            while (IsDigit(input.LA(1)))
                input.Consume();
            // The dot is taken only when a digit follows it, so "1." lexes as integer 1 followed
            // by S_POINT.
            if (input.LA(1) == '.' && IsDigit(input.LA(2)))
            {
                real = true;
                input.Consume();
                while (IsDigit(input.LA(1)))
                    input.Consume();
            }
            // An exponent needs a digit, optionally after a sign, so "2e5" and "2E-5" are reals.
            // In "2e" the e is left for the next token, which then starts an identifier.
            if ((input.LA(1) == 'E' || input.LA(1) == 'e') &&
                (IsDigit(input.LA(2)) || ((input.LA(2) == '+' || input.LA(2) == '-') && IsDigit(input.LA(3)))))
            {
                real = true;
                input.Consume();
                if (input.LA(1) == '+' || input.LA(1) == '-')
                    input.Consume();
                while (IsDigit(input.LA(1)))
                    input.Consume();
            }
            // So "12" is L_INTEGER while "1.5" and "1e3" are L_REAL. The text is not converted to
            // a number here.
            state.type = real ? QueryParser.L_REAL : QueryParser.L_INTEGER;
        }
    }
}
