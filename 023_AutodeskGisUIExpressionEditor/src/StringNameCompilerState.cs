using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in String Name Entry Mode.
    /// </summary>
    internal class StringNameCompilerState : CompilerStateBase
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
        public StringNameCompilerState(ExpressionParser parser) : base(parser)
        {}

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
            // In a string name only the double quote is special; everything else is kept as text.
            switch (ch)
            {
                case '"':
                    // Two characters are one here
                    if (Parser.NextChar == '"')
                    {
                        // A doubled double quote stands for one quote inside the name; the second
                        // one is skipped so the name stays open.
                        Parser.AddCharToWord();
                        Parser.AdvanceWith(1);
                        Parser.AddCharToWord();
                        return true;
                    }
                    // A single quote is passed back so ProcessEndStringName can close the name.
                    return false;

                default:
                    Parser.AddCharToWord();
                    return true;
            }
        }

        /// <summary>
        /// Support to process the start of a string name
        /// </summary>
        public override void ProcessStartStringName()
        {
            // Open entry characters found
            itemClosed = false;

            // Add to word and continue evaluating
            Parser.AddCharToWord();
            return;
        }

        /// <summary>
        /// Support to process the end of a string name
        /// </summary>
        public override void ProcessEndStringName()
        {
            // Close entry characters found
            itemClosed = true;

            // Add to word and reset process state
            Parser.AddCharToWord();
            // After the closing quote the parser returns to default handling.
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
                // The error is reported at the end position when the name was never closed.
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserMissingEndNameChar"),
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
            // Reset to closed so that expressions without names do not report a missing quote.
            itemClosed = true;
        }

        #endregion
    }
}
