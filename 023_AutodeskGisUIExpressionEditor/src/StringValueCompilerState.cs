using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in String Value Entry Mode.
    /// </summary>
    internal class StringValueCompilerState : CompilerStateBase
    {
        /// <summary>
        /// True if the open and close bracket characters around the entry
        /// string were present.
        /// </summary>
        private bool itemClosed = true;

        /// <summary>
        /// Create a new instance of the class
        /// </summary>
        /// <param name="parser">
        /// The main expression parser instance to initialize the new compiler with
        /// </param>
        public StringValueCompilerState(ExpressionParser parser) : base(parser)
        {
        }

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
            // Inside a string value only the quote character is special; everything else is
            // literal text.
            switch (ch)
            {
                // Look ahead to see if character is a set of quotes - allow for representation in SQL
                case '\'':
                    // Two characters are one here
                    if (Parser.NextChar == '\'')
                    {
                        // A doubled quote stands for one quote inside the value, SQL style. Both
                        // characters are kept and the cursor skips the second, so the pair does
                        // not end the string.
                        Parser.AddCharToWord();
                        Parser.AdvanceWith(1);
                        Parser.AddCharToWord();
                        return true;
                    }
                    // A single quote is not appended here; it is passed back so
                    // ProcessEndStringValue can close the value.
                    return false;

                default:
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
            // Returning to the default state here makes the closing quote the last character of
            // the value.
            Parser.ActiveState = CompilerType.Default;
            return;
        }

        /// <summary>
        /// Support to process the end of an expression has been reached
        /// </summary>
        public override void ProcessEndExpression()
        {
            // Check if the closing bracket for the entry was present
            if (itemClosed == false)
            {
                // The error is reported when the expression ends while the string value is still
                // open.
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserMissingEndStringChar"),
                                              Parser.CurrentRelativePosition),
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
            // Reset to closed so that a later expression with no string value raises no error.
            itemClosed = true;
        }

        #endregion
    }
}
