using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in Object Descriptor Entry Mode.
    /// </summary>
    internal class ChunkCompilerState : CompilerStateBase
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
        public ChunkCompilerState(ExpressionParser parser) : base(parser)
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
            // A close square bracket ends the entry and is passed back to
            // ProcessCloseSquareBracket; every other character, including another '[', is kept as
            // text.
            switch (ch)
            {
                case ']':
                    // Returning false without appending leaves the bracket for
                    // ProcessCloseSquareBracket, which appends it and ends the entry.
                    return false;

                default:
                    Parser.AddCharToWord();
                    return true;
            }
        }

        /// <summary>
        /// Support to process an open square bracket
        /// </summary>
        public override void ProcessOpenSquareBracket()
        {
            // Open entry characters found
            itemClosed = false;

            // Add to word and continue evaluating
            Parser.AddCharToWord();
            // itemClosed stays false until ']' arrives, so reaching the end of the expression
            // first reports a missing end character.
            return;
        }

        /// <summary>
        /// Support to process a close square bracket
        /// </summary>
        public override void ProcessCloseSquareBracket()
        {
            // Close entry characters found
            itemClosed = true;

            // Add to word and reset process state
            Parser.AddCharToWord();
            // Leaving the chunk state here means characters after ']' are parsed normally again.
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
                // The error points at the end of the expression, where the ']' was expected.
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserMissingEndEntryChar"),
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
            // A reset starts closed, so a state that never saw '[' reports nothing at the end.
            itemClosed = true;
        }

        #endregion

    }
}
