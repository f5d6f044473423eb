using System;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that does the base-level operations performed when a compiler
    /// processes events.
    /// </summary>
    internal class CompilerStateBase
    {
        /// <summary>
        /// A reference to the main expression parser class
        /// </summary>
        private ExpressionParser parser;

        /// <summary>
        /// Create a new instance of the class
        /// </summary>
        /// <param name="parser">
        /// The main expression parser instance to initialize the new compiler with
        /// </param>
        public CompilerStateBase(ExpressionParser parser)
        {
            // The parser owns every state object; states keep no word text of their own and work
            // only through this reference.
            this.parser = parser;
        }

        // Properties
        #region Properties

        /// <summary>
        /// Gets a reference to the main expression parser instance
        /// </summary>
        public ExpressionParser Parser
        {
            // Subclasses reach the shared cursor, word buffer, stacks and error list only through
            // this property.
            get { return parser; }
        }

        #endregion

        // Methods
        #region Methods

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
        public virtual bool ProcessChar(char ch)
        {
            // Do nothing in base class
            return false;
        }

        /// <summary>
        /// Base level support to process the end of an expression has been reached
        /// </summary>
        public virtual void ProcessEndExpression()
        {
            // Do nothing in base class
            return;
        }

        /// <summary>
        /// Base level support to process an operator
        /// </summary>
        /// <param name="oper">
        /// The operator to process
        /// </param>
        /// <param name="parseCurrentWord">
        /// True if the current word is to be evaluated; otherwise false.
        /// </param>
        public virtual void ProcessOperator(OperatorDefinitionHolder oper,
                                            bool parseCurrentWord)
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            if (parseCurrentWord)
            {
                // When parseCurrentWord is false the operator text is already consumed, so nothing
                // is appended.
                parser.AddCharToWord();
            }

            // States that take operators override this; here an operator character only becomes
            // part of the word.
            return;
        }

        /// <summary>
        /// Base level support to process an open bracket
        /// </summary>
        public virtual void ProcessOpenBracket()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // Default handlers append the character so that entry states such as strings treat it
            // as plain text.
            return;
        }

        /// <summary>
        /// Base level support to process a close bracket
        /// </summary>
        public virtual void ProcessCloseBracket()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // A close bracket inside a literal is plain text, so the base class only appends it.
            return;
        }

        /// <summary>
        /// Base level support to process an open square bracket
        /// </summary>
        public virtual void ProcessOpenSquareBracket()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // Only states that open entries override this; elsewhere the bracket is kept as text.
            return;
        }

        /// <summary>
        /// Base level support to process a close square bracket
        /// </summary>
        public virtual void ProcessCloseSquareBracket()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // Entry states override this to close the entry and return to the default state.
            return;
        }

        /// <summary>
        /// Base level support to process an argument separator
        /// </summary>
        public virtual void ProcessArgumentSeparator()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // A comma inside a quoted value or entry is plain text, so it is kept in the word.
            return;
        }

        /// <summary>
        /// Base level support to process the start of a string value
        /// </summary>
        public virtual void ProcessStartStringValue()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // String value states override this to mark the value as open.
            return;
        }

        /// <summary>
        /// Base level support to process the end of a string value
        /// </summary>
        public virtual void ProcessEndStringValue()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // String value states override this to close the value and return to the default
            // state.
            return;
        }

        /// <summary>
        /// Base level support to process the start of a string name
        /// </summary>
        public virtual void ProcessStartStringName()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // String name states override this to mark the name as open.
            return;
        }

        /// <summary>
        /// Base level support to process the end of a string name
        /// </summary>
        public virtual void ProcessEndStringName()
        {
            // Do nothing in base class except for copying the current
            // character to the current word.
            parser.AddCharToWord();
            // String name states override this to close the name and return to the default state.
            return;
        }

        /// <summary>
        /// Processes a character in the expression that was not specified in any evaluation.
        /// </summary>
        public virtual void ProcessSpecialChar()
        {
            // Marking the gap means the next operator chunk records that a character stood in
            // front of it.
            parser.IsCharBetweenItems = true;
            // The error is Critical and reports the offending character and its relative position;
            // parsing carries on afterwards.
            DetailedException expr =
                new DetailedException(
                            String.Format(LocalizedStrings.GetString("ParserInvalidCharAt"),
                                          parser.CurrentChar,
                                          parser.CurrentRelativePosition),
                            ExceptionType.Critical,
                            parser.CurrentRelativePosition);
            // Errors are collected, not thrown, so one pass can report several problems.
            parser.AddException(expr);
        }

        /// <summary>
        /// Resets the compiler to a default state.
        /// </summary>
        public virtual void ResetCompiler()
        {
            // do nothing in the base class
        }

        /// <summary>
        /// Specifies if the compiler should raise special events for splitting the expression
        /// or just evaluate the expression.
        /// </summary>
        /// <param name="value">
        /// true if the frontend splitting events are to be raised; otherwise false
        /// </param>
        public virtual void ForceAddBracketsAsItems(Boolean value)
        {
            // do nothing in the base class
        }

        #endregion

    }
}
