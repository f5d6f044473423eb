using System;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in Number Value Entry Mode.
    /// </summary>
    internal class NumberValueCompilerState : CompilerStateBase
    {
        /// <summary>
        /// The number processing section identifier
        /// </summary>
        enum CompilerNumberState
        {
            /// <summary>
            /// The states run None, Number or DecimalPoint, then Exponent, ExponentSign and
            /// ExponentNumber; valid end states are checked in ProcessEndExpression.
            /// </summary>
            None,
            DecimalPoint,
            Number,
            Exponent,
            ExponentSign,
            ExponentNumber
        }

        /// <summary>
        /// The currently active number processing section
        /// </summary>
        CompilerNumberState state = CompilerNumberState.None;

        /// <summary>
        /// The position of the incorrect character
        /// </summary>
        int errorPosition = -1;

        /// <summary>
        /// Create a new instance of the class
        /// </summary>
        /// <param name="parser">
        /// The main expression parser instance to initialize the new compiler with
        /// </param>
        public NumberValueCompilerState(ExpressionParser parser)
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
            // Stays false for any character that ends the number, so the caller treats that
            // character as the start of the next item.
            Boolean result = false;

            switch (ch)
            {
                // Multiple decimal points
                case '.':
                    // A point is allowed only before any exponent. For example "1.5" is accepted,
                    // but in "1e5." the second point is an error.
                    if (state != CompilerNumberState.None
                        && state != CompilerNumberState.Number)
                    {
                        // The first offending position is recorded before ending the number, so
                        // the error message names that character.
                        errorPosition = Parser.CurrentRelativePosition;
                        ProcessEndExpression();
                        break;
                    }

                    state = CompilerNumberState.DecimalPoint;

                    Parser.AddCharToWord();
                    result = true;

                    break;

                // Exponent
                case 'E':
                case 'e':
                    // The exponent marker may follow digits or a point, so "2e" and "2.e" are
                    // accepted up to this step, and a second 'e' is rejected.
                    if (state != CompilerNumberState.None
                        && state != CompilerNumberState.Number
                        && state != CompilerNumberState.DecimalPoint)
                    {
                        errorPosition = Parser.CurrentRelativePosition;
                        ProcessEndExpression();
                        break;
                    }

                    state = CompilerNumberState.Exponent;

                    Parser.AddCharToWord();
                    result = true;

                    break;

                // Exponent Sign
                case '+':
                // A sign is part of the number only directly after the exponent marker; anywhere
                // else it ends the number.
                case '-':
                    // Check if correct state
                    if (state != CompilerNumberState.Exponent)
                    {
                        // If in wrong state an error occrred
                        if (state != CompilerNumberState.Number
                            && state != CompilerNumberState.DecimalPoint
                            && state != CompilerNumberState.ExponentNumber)
                        {
                            // After digits or a point, "+" or "-" is a following operator and not
                            // an error; "1e+-" puts the second sign in the error.
                            errorPosition = Parser.CurrentRelativePosition;
                        }

                        // The number ends here; returning false leaves the sign for operator
                        // processing.
                        ProcessEndExpression();
                        break;
                    }

                    state = CompilerNumberState.ExponentSign;

                    Parser.AddCharToWord();
                    result = true;

                    break;

                default:
                    // Check for numbers
                    if (Char.IsNumber(ch))
                    {
                        // A digit directly after the exponent marker starts the exponent digits
                        if (state == CompilerNumberState.None)
                        {
                            // Before this assignment a leading point kept the state at
                            // DecimalPoint, so ".5" stays in that state and is still valid.
                            state = CompilerNumberState.Number;
                        }
                        else if (state == CompilerNumberState.Exponent)
                        {
                            // A digit directly after 'e' is accepted, so "1e5" is valid as well
                            // as the signed form such as "1e+5".
                            state = CompilerNumberState.ExponentNumber;
                        }
                        else
                        {
                            // Digits after Number, DecimalPoint or ExponentNumber leave the state
                            // unchanged.
                            if (state == CompilerNumberState.ExponentSign)
                            {
                                state = CompilerNumberState.ExponentNumber;
                            }
                        }

                        Parser.AddCharToWord();
                        result = true;
                        break;
                    }

                    // Any other character ends the number without an error of its own and is not
                    // appended.
                    ProcessEndExpression();
                    break;
            }

            // Returning true means the character was added to the current word.
            return result;
        }

        /// <summary>
        /// Support to process the end of an expression has been reached
        /// </summary>
        public override void ProcessEndExpression()
        {
            // Return to default state
            Parser.ActiveState = CompilerType.Default;

            // Check if an error occurred
            if (errorPosition != -1)
            {
                // A recorded bad character is reported in place of the format check, and only
                // once.
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidCharInNumberValue"),
                                              errorPosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }

            // Check if the state ended in a proper place for a number
            if (state != CompilerNumberState.Number
                && state != CompilerNumberState.ExponentNumber
                && state != CompilerNumberState.DecimalPoint)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidNumberFormat"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
                return;
            }
        }

        /// <summary>
        /// Resets the compiler to a default state.
        /// </summary>
        public override void ResetCompiler()
        {
            // The state must be reset before each number, because ProcessEndExpression leaves it
            // as it was.
            errorPosition = -1;
            state = CompilerNumberState.None;
        }

        #endregion

    }
}
