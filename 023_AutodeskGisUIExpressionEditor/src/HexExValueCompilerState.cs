using System;
using System.Text;
using System.Globalization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in Hex Ex Value Entry Mode.
    /// </summary>
    internal class HexExValueCompilerState : CompilerStateBase
    {
        /// <summary>
        /// The position of the incorrect character
        /// </summary>
        private int errorPosition = -1;

        /// <summary>
        /// Create a new instance of the class
        /// </summary>
        /// <param name="parser">
        /// The main expression parser instance to initialize the new compiler with
        /// </param>
        public HexExValueCompilerState(ExpressionParser parser)
            : base(parser)
        { }

        #region State Processor Handlers

        /// <summary>
        /// Base level processing for the selected character when processing
        /// each character in an expression.
        /// </summary>
        /// <param name="ch">
        /// The current character value to evaluate
        /// </param>
        /// <returns>
        /// True if the character is to be copied to the current word; otherwise
        /// returns false.
        /// </returns>
        public override bool ProcessChar(char ch)
        {
            // This unquoted hex form ends at a space, or at an operator or bracket character.
            switch (ch)
            {
                case ' ':
                    // A space ends the value without evaluating the word here; the value is
                    // evaluated later.
                    Parser.ActiveState = CompilerType.Default;
                    return false;

                default:
                    if (Char.IsNumber(ch) == false)
                    {
                        if (ch < 'A' || ch > 'F')
                        {
                            if (ch < 'a' || ch > 'f')
                            {
                                switch (ch)
                                {
                                    case '+':
                                    case '-':
                                    case '*':
                                    case '/':
                                    case '>':
                                    case '<':
                                    case '\'':
                                    case '=':
                                    case '!':
                                    case ')':
                                    case '(':
                                    case ',':
                                    case '[':
                                    case ']':
                                    case '"':
                                        // The word is evaluated before the state changes, so the
                                        // delimiter can then be handled in the default state.
                                        Parser.EvaluateCurrentWord();
                                        Parser.ActiveState = CompilerType.Default;
                                        break;

                                    default:
                                        // Any other character records an error and is not
                                        // appended, which ends the value.
                                        errorPosition = Parser.CurrentRelativePosition;
                                        break;
                                }
                                // Returning false hands the delimiter back to the caller without
                                // appending it.
                                return false;
                            }
                        }
                    }

                    Parser.AddCharToWord();
                    return true;
            }
        }

        /// <summary>
        /// Support to process the end of an expression has been reached
        /// </summary>
        public override void ProcessEndExpression()
        {
            // Check if an error occurred
            if (errorPosition != -1)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidCharInHexValue"),
                                              errorPosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }

            // Check for empty value
            if (Parser.CurrentWordLength < 3)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidEmptyHexValue"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }

            // Ensure correct value inside
            long value = 0;
            // Substring(2) removes the prefix; the value must fit in a long as well as be valid
            // hex.
            if (Int64.TryParse(Parser.CurrentWord.Substring(2),
                               System.Globalization.NumberStyles.HexNumber,
                               null,
                               out value) == false)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidCharInHexValue"),
                                              errorPosition == -1
                                                ? Parser.CurrentRelativePosition
                                                : errorPosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
            }
        }

        /// <summary>
        /// Resets the compiler to a default state.
        /// </summary>
        public override void ResetCompiler()
        {
            // Only the error position is state here; there is no open or close marker to track.
            errorPosition = -1;
        }

        #endregion

    }
}
