using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in Hex Value Entry Mode.
    /// </summary>
    internal class HexValueCompilerState : CompilerStateBase
    {
        /// <summary>
        /// True if the open and close bracket characters around the entry
        /// string were present.
        /// </summary>
        private bool itemClosed = true;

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
        public HexValueCompilerState(ExpressionParser parser)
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
            // The quote ends the hex value; it is handled by ProcessEndStringValue.
            switch (ch)
            {
                case '\'':
                    return false;

                default:
                    // A character that is not a digit or A-F/a-f records its position, but it is
                    // still appended so the word keeps its full length for the end checks.
                    if (Char.IsNumber(ch) == false)
                    {
                        if (ch < 'A' || ch > 'F')
                        {
                            if (ch < 'a' || ch > 'f')
                            {
                                errorPosition = Parser.CurrentRelativePosition;
                            }
                        }
                    }

                    Parser.AddCharToWord();
                    return true;
            }
        }

        /// <summary>
        /// Support to process the start of a string value
        /// </summary>
        public override void ProcessStartStringValue()
        {
            // Open entry characters found
            itemClosed = false;

            // Add to word and continue evaluating
            Parser.AddCharToWord();
            return;
        }

        /// <summary>
        /// Support to process the end of a string value
        /// </summary>
        public override void ProcessEndStringValue()
        {
            // Close entry characters found
            itemClosed = true;

            // Add to word and reset process state
            Parser.AddCharToWord();
            Parser.ActiveState = CompilerType.Default;

            // Check errors
            long value = 0;
            // Substring(2, Length - 3) drops a two-character prefix and the closing quote. For
            // example a 5-character word with two prefix characters, 'F', 'F' and a quote gives
            // "FF". A word shorter than 3 characters makes Substring throw.
            String strValue = Parser.CurrentWord.Substring(2, Parser.CurrentWordLength - 3);

            // Ensure not empty
            if (strValue.Length == 0)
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
            if (Int64.TryParse(strValue,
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
                return;
            }
        }

        /// <summary>
        /// Support to process the end of an expression has been reached
        /// </summary>
        public override void ProcessEndExpression()
        {
            // Check if the closing bracket for the entry was present
            if (itemClosed == false)
            {
                // With the closing quote missing, only that error is reported and the contents are
                // not checked.
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserMissingEndStringChar"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }

            // Check errors
            long value = 0;
            // Unlike ProcessEndStringValue, here the last character is not a closing quote, so
            // only the two-character prefix is dropped from the checked value.
            String strValue = Parser.CurrentWord.Substring(2);

            // Ensure not empty
            if (strValue.Length == 0)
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
            if (Int64.TryParse(strValue,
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
            // Both flags must be reset between literals; errors and open quotes are otherwise
            // carried into the next value.
            errorPosition = -1;
            itemClosed = true;
        }

        #endregion
    }
}
