using System;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Gis.UI.ExpressionEditor
{

    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in General Mode.
    /// </summary>
    internal class GeneralCompilerState : CompilerStateBase
    {
        /// <summary>
        /// Create a new instance of the class
        /// </summary>
        /// <param name="parser">
        /// The main expression parser instance to initialize the new compiler with
        /// </param>
        public GeneralCompilerState(ExpressionParser parser) : base(parser)
        { }

        #region State Processor Handlers

        /// <summary>
        /// Support to process an operator
        /// </summary>
        /// <param name="oper">
        /// The operator to process
        /// </param>
        /// <param name="parseCurrentWord">
        /// True if the current word is to be evaluated; otherwise false.
        /// </param>
        public override void ProcessOperator(OperatorDefinitionHolder oper,
                                             bool parseCurrentWord)
        {
            // Evaluate any current word with the operator - if error then finish
            if (parseCurrentWord && Parser.EvaluateCurrentWord() == false)
            {
                // If the preceding word failed, the operator is dropped; the word's own error has
                // already been added.
                return;
            }

            Parser.IsArgument = false;
            Parser.CurrentItemType = ExpressionItemType.Operator;

            // Cannot have two operators in a row unless this operator is unary
            PrecedenceType topPrecedence = Parser.GetTopItemPrecedence();
            // An operator is treated as unary at the start of the expression, or when it follows
            // another operator that is not Null precedence.
            Boolean isUnary = ((int)Parser.PreviousItemType == (int)ExpressionItemType.None)
                    || ((Parser.PreviousItemType == ExpressionItemType.Operator)
                            && (topPrecedence != PrecedenceType.Null));

            // Check that the type of operator match
            int operatorPosition = parseCurrentWord
                                    ? Parser.CurrentPosition
                                    : Parser.CurrentPosition - oper.Name.Length;
            if (topPrecedence != PrecedenceType.Null)
            {
                // An operator that supports only one form must match that form, and a unary
                // operator may not follow a Geometry-precedence item.
                if ((!oper.DualSupport && isUnary != oper.IsUnary)
                    || (oper.IsUnary && topPrecedence == PrecedenceType.Geometry))
                {
                    DetailedException expr =
                        new DetailedException(
                                    String.Format(LocalizedStrings.GetString("ParserInvalidOperatorSyntax"),
                                                  oper.Name,
                                                  operatorPosition + Parser.Offset),
                                    ExceptionType.Critical,
                                    operatorPosition + Parser.Offset);
                    Parser.AddException(expr);
                }
            }

            // Advance the position if still incrementing thru characters
            if (parseCurrentWord)
            {
                // Skips the rest of a multi-character operator; the current character is already
                // counted, hence the minus one.
                Parser.AdvanceWith(oper.Name.Length - 1);
            }

            // If not operator at end was specified then this is an error
            if (Parser.NextNonEmptyChar == 0 && oper.Precedence != PrecedenceType.Null)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserUnexpectedOperatorAt"),
                                              operatorPosition + Parser.Offset),
                                ExceptionType.Critical,
                                operatorPosition + Parser.Offset);
                Parser.AddException(expr);
            }

            // Add any current operator stack items to the expression stack
            System.Collections.Stack workChunks = Parser.WorkChunks;
            ExpressionChunk chunk;
            if (workChunks.Count != 0)
            {
                // The stack can hold objects that are not chunks; a null after "as" stops the
                // unwinding.
                chunk = workChunks.Peek() as ExpressionChunk;
                if (chunk != null)
                {
                    PrecedenceType precedence = chunk.Precedence;

                    // If type set to bracket then sync to open bracket processing so
                    // that is not removed here as well
                    if (precedence != PrecedenceType.Bracket)
                    {
                        // Both sides use Unary precedence when the operator is unary, so "- -x"
                        // keeps the two negations stacked.
                        PrecedenceType operatorPrecedence = isUnary ? PrecedenceType.Unary : oper.Precedence;

                        // Successive unary operators are kept on the stack
                        if (operatorPrecedence != chunk.Precedence
                            || chunk.Type != ExpressionItemType.Operator
                            || chunk.Precedence != PrecedenceType.Unary)
                        {
                            // Pops every operator of equal or higher precedence onto the output
                            // first. This makes operators of equal precedence left-associative:
                            // "a-b-c" becomes (a-b)-c.
                            while ((int)operatorPrecedence <= (int)precedence)
                            {
                                workChunks.Pop();

                                Parser.AddItemOnExpressionStack(chunk);

                                // Check for empty lists or not operator type and if so exit
                                if (workChunks.Count == 0)
                                {
                                    break;
                                }

                                chunk = workChunks.Peek() as ExpressionChunk;
                                if (chunk == null)
                                {
                                    break;
                                }

                                // Update the top item values
                                precedence = chunk.Precedence;
                                // Unwinding stops at an open bracket; that marker is removed only
                                // when its close bracket arrives.
                                if (precedence == PrecedenceType.Bracket)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Push new object on to the stack
            chunk = new ExpressionChunk();
            chunk.StartPos = operatorPosition;
            chunk.Length = oper.Name.Length;
            // Unary, In and Null-precedence operators take one argument; all others take two.
            chunk.ArgCount = isUnary || oper.Precedence == PrecedenceType.In || oper.Precedence == PrecedenceType.Null
                                ? 1
                                : 2;
            chunk.Precedence = isUnary ? PrecedenceType.Unary : oper.Precedence;
            chunk.Type = ExpressionItemType.Operator;
            chunk.EvaluatedType = oper.OperatorType == OperatorType.SpatialDistance
                                    ? EvaluatedType.BuildinItem
                                    : EvaluatedType.Operator;
            // Records whether a separator came before the operator; the splitter uses this to join
            // multi-word operators.
            chunk.HasCharInFrontItem = Parser.IsCharBetweenItems;

            // The flag is cleared so the next item starts with no gap recorded.
            Parser.IsCharBetweenItems = false;
            workChunks.Push(chunk);
        }

        /// <summary>
        /// Support to process an open bracket
        /// </summary>
        public override void ProcessOpenBracket()
        {
            // Evaluate any current word - if error then leave
            if (Parser.EvaluateCurrentWord() == false)
            {
                // The bracket is not pushed if the word before it failed to evaluate.
                return;
            }

            // No characters needed between items
            Parser.IsCharBetweenItems = true;

            // Check if closing bracket is next non-empty value - an error for
            // all but functions with no arguments
            if (Parser.CurrentItemType != ExpressionItemType.Function
                && Parser.NextNonEmptyChar == ')')
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidSyntax"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
            }

            Parser.IsArgument = false;

            // The bracket marker stops operator unwinding until the matching ')' pops it.
            ExpressionChunk expressionChunk = new ExpressionChunk();
            expressionChunk.Precedence = PrecedenceType.Bracket;
            expressionChunk.StartPos = Parser.CurrentPosition;
            expressionChunk.Type = ExpressionItemType.None;

            Parser.WorkChunks.Push(expressionChunk);
            // Each bracket level gets its own argument-link entry, which OnCloseArgument pops.
            Parser.ItemLinks.Push(new LinkItemInfo());
        }

        /// <summary>
        /// Support to process a close bracket
        /// </summary>
        public override void ProcessCloseBracket()
        {
            OnCloseArgument();
        }

        /// <summary>
        /// Support to process an open square bracket
        /// </summary>
        public override void ProcessOpenSquareBracket()
        {
            // Evaluate any current word - if error then leave
            if (Parser.EvaluateCurrentWord() == false)
            {
                return;
            }

            // Entry handling moves to the chunk state, which marks the entry open and appends the
            // '['.
            Parser.ActiveState = CompilerType.Chunk;
            Parser.ActiveCompiler.ProcessOpenSquareBracket();
        }

        /// <summary>
        /// Support to process a close square bracket
        /// </summary>
        public override void ProcessCloseSquareBracket()
        {
            // Opening bracket must have been set off in Expression ObjectDescriptor event -
            // so when this event was reached an error has occurred
            DetailedException expr =
                new DetailedException(
                            String.Format(LocalizedStrings.GetString("ParserMissingEndEntryChar"),
                                          Parser.CurrentRelativePosition),
                            ExceptionType.Critical,
                            Parser.CurrentRelativePosition);
            Parser.AddException(expr);
        }

        /// <summary>
        /// Support to process an argument separator
        /// </summary>
        public override void ProcessArgumentSeparator()
        {
            OnCloseArgument();
        }

        /// <summary>
        /// Support to process the start of a string name
        /// </summary>
        public override void ProcessStartStringName()
        {
            // Evaluate any current word - if error then leave
            if (Parser.EvaluateCurrentWord() == false)
            {
                return;
            }

            // Send off to proper state
            Parser.ActiveState = CompilerType.StringName;
            // Hands over to the name state so the opening quote sets itemClosed to false there.
            Parser.ActiveCompiler.ProcessStartStringName();
        }

        /// <summary>
        /// Support to process the start of a string value
        /// </summary>
        public override void ProcessStartStringValue()
        {
            // Evaluate any current word - if error then leave
            if (Parser.EvaluateCurrentWord() == false)
            {
                return;
            }

            // Send off to proper state
            Parser.ActiveState = CompilerType.StringValue;
            // Hands over to the value state so the opening quote sets itemClosed to false there.
            Parser.ActiveCompiler.ProcessStartStringValue();
        }

        /// <summary>
        /// Shared by ')' and ',': unwinds operators back to the nearest open bracket and updates
        /// the argument count.
        /// </summary>
        public void OnCloseArgument()
        {
            // Evaluate any current word - if error then leave
            if (Parser.EvaluateCurrentWord() == false)
            {
                return;
            }

            // No characters needed between items
            Parser.IsCharBetweenItems = true;

            // Cannot have an operator as current item due to a closed bracket - operator requires
            // another valid item after it, so an error here
            if (Parser.CurrentItemType == ExpressionItemType.Operator
                && Parser.GetTopItemPrecedence() != PrecedenceType.Null)
            {
                DetailedException expr =
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserUnexpectedOperatorAt"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
            }

            // Close bracket - pop the last links off
            Parser.ItemLinks.Pop();
            char closeBracketChar = Parser.CurrentChar;

            char nextCharNonEmpty = Parser.NextNonEmptyChar;
            System.Collections.Stack expressionChunks = Parser.WorkChunks;

            Boolean extraOperator = false;
            if (closeBracketChar == ',')
            {
                // With no link left, the comma is outside any bracket.
                if (Parser.ItemLinks.Count == 0)
                {
                    DetailedException expr = new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidArgumentSeparatorAt"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                    Parser.AddException(expr);
                }
                else
                {
                    if (Parser.CurrentItemType != ExpressionItemType.Function)
                    {
                        if (Parser.CurrentItemType == ExpressionItemType.Operator)
                        {
                            // An operator before the comma is reported only if the top item after
                            // unwinding is not In, which allows In lists.
                            extraOperator = true;
                        }
                        else
                        {
                            DetailedException expr = new DetailedException(
                                                    String.Format(LocalizedStrings.GetString("ParserInvalidArgumentSeparator"),
                                                                  Parser.CurrentRelativePosition),
                                                    ExceptionType.Critical,
                                                    Parser.CurrentRelativePosition);
                            Parser.AddException(expr);
                        }
                    }
                }
                Parser.ItemLinks.Push(new LinkItemInfo());

                // Check for successive commas in a row - this is an error
                if (nextCharNonEmpty == ')' || nextCharNonEmpty == ',')
                {
                    DetailedException expr =
                        new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidArgumentSeparatorAt"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                    Parser.AddException(expr);
                }
            }

            int numberOfItems = 0;
            while(true)
            {
                // An empty stack means no open bracket was found: a missing '(' for ')', or a
                // comma outside brackets.
                if(expressionChunks.Count == 0)
                {
                    if (closeBracketChar == ')')
                    {
                        DetailedException expr =
                            new DetailedException(
                                    String.Format(LocalizedStrings.GetString("ParserMissingOpenBracket"),
                                                  Parser.CurrentRelativePosition),
                                    ExceptionType.Critical,
                                    Parser.CurrentRelativePosition);
                        Parser.AddException(expr);
                    }
                    else
                    {
                        DetailedException expr =
                            new DetailedException(
                                    String.Format(LocalizedStrings.GetString("ParserInvalidArgumentSeparator"),
                                                  Parser.CurrentRelativePosition),
                                    ExceptionType.Critical,
                                    Parser.CurrentRelativePosition);
                        Parser.AddException(expr);
                    }
                    break;
                }

                ExpressionChunk expressionChunk = expressionChunks.Peek() as ExpressionChunk;
                // Stops at the bracket marker without popping it; only ')' removes it, further
                // down.
                if (expressionChunk == null || expressionChunk.Precedence == PrecedenceType.Bracket)
                {
                    break;
                }

                ++numberOfItems;
                expressionChunks.Pop();

                Parser.AddItemOnExpressionStack(expressionChunk);
            }

            if (extraOperator && Parser.GetTopItemPrecedence() != PrecedenceType.In)
            {
                DetailedException expr = 
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidArgumentSeparator"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
            }

            Boolean isArg = true;

            // The argument count is not incremented if this is an empty function set (e.g.
            // SIN() and not SIN(value)) and there are no items from last bracket.
            if ((numberOfItems != 0) || (closeBracketChar != ')')
                || (Parser.CurrentItemType != ExpressionItemType.Function)
                || (Parser.PreviousChar != '('))
            {
                // Increment the argument count of the previous item on the operator stack
                isArg = Parser.UpdateTopItemArgumentCount();
            }
            // A comma with nothing before it, where the top item does not take arguments, is
            // reported as a misplaced separator.
            if(numberOfItems == 0 && closeBracketChar == ','
                && !isArg)
            {
                DetailedException expr = 
                    new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserInvalidArgumentSeparatorAt"),
                                              Parser.CurrentRelativePosition),
                                ExceptionType.Critical,
                                Parser.CurrentRelativePosition);
                Parser.AddException(expr);
            }
            if (closeBracketChar == ')')
            {
                if (expressionChunks.Count != 0)
                {
                    // Removes the bracket marker; the guard covers the missing-bracket case
                    // already reported.
                    expressionChunks.Pop();
                }

                if (Parser.CurrentItemType != ExpressionItemType.Function)
                {
                    // A closed group becomes a value, so a following operator is read as binary.
                    Parser.CurrentItemType = ExpressionItemType.Value;
                }
            }

            // IsArgument is set only when this ')' is directly followed by another ')' or ','.
            Parser.IsArgument = 
                ((closeBracketChar == ')') && ((nextCharNonEmpty == ')') || (nextCharNonEmpty == ',')))
                ? isArg : false;
        }
        #endregion
    }
}
