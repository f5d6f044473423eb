using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in Bit Value Entry Mode.
    /// </summary>
    internal class BitValueCompilerState : CompilerStateBase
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
        public BitValueCompilerState(ExpressionParser parser) : base(parser)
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
            // Only '0' and '1' are valid bit characters; the quote ends the value.
            switch (ch)
            {
                case '1':
                case '0':
                    break;
                case '\'':
                    return false;

                default:
                    // A bad character is still appended, so the word length stays correct for the
                    // slice taken at the end.
                    errorPosition = Parser.CurrentRelativePosition;
                    break;
            }
            Parser.AddCharToWord();
            return true;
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
            String strValue = Parser.CurrentWord.Substring(2, Parser.CurrentWordLength - 3);

            // Ensure not empty
            if (strValue.Length == 0)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidEmptyBitValue"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }

            // Ensure correct value inside
            if (errorPosition != -1)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidCharInBitValue"),
                                              errorPosition),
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
                // An unclosed value reports only the missing quote and skips the content checks.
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
            String strValue = Parser.CurrentWord.Substring(2);

            // Ensure not empty
            if (strValue.Length == 0)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidEmptyBitValue"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }

            // Ensure correct value inside
            if (errorPosition != -1)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidCharInBitValue"),
                                              errorPosition),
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
            // Both fields are reset so that an earlier bad bit is not reported against the next
            // literal.
            errorPosition = -1;
            itemClosed = true;
        }

        #endregion
    }
}
