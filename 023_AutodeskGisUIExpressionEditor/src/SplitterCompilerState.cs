using System;
using System.Collections.Generic;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The class that performs the custom-level operations performed when a compiler
    /// processes events whilst in Splitter Mode.
    /// </summary>
    internal class SplitterCompilerState : CompilerStateBase
    {
        /// <summary>
        /// True if the frontend should raise events for additional items such as brackets;
        /// otherwise false and the frontend will evaluate the expression.
        /// </summary>
        Boolean addBracketsAsItems = false;

        /// <summary>
        /// Specifies if the compiler should raise special events for splitting the expression
        /// or just evaluate the expression.
        /// </summary>
        /// <param name="value">
        /// true if the frontend splitting events are to be raised; otherwise false
        /// </param>
        public override void ForceAddBracketsAsItems(Boolean value)
        {
            // When true, each '(' and ')' becomes an item of its own so the display can show the
            // brackets.
            addBracketsAsItems = value;
        }

        /// <summary>
        /// Create a new instance of the class
        /// </summary>
        /// <param name="parser">
        /// The main expression parser instance to initialize the new compiler with
        /// </param>
        public SplitterCompilerState(ExpressionParser parser)
            : base(parser)
        {}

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
                // The splitter only lists items; it checks no operator syntax and keeps no
                // precedence stack.
                return;
            }

            int operatorPosition = parseCurrentWord
                                    ? Parser.CurrentPosition
                                    : Parser.CurrentPosition - oper.Name.Length;

            // Advance the position if still incrementing thru characters
            if (parseCurrentWord)
            {
                // Skips the rest of the operator name, as in the general state, so its characters
                // are not read again.
                Parser.AdvanceWith(oper.Name.Length - 1);
            }

            ExpressionChunk chunk = new ExpressionChunk();
            chunk.StartPos = operatorPosition;
            chunk.Length = oper.Name.Length;
            chunk.Type = ExpressionItemType.Operator;
            chunk.EvaluatedType = oper.OperatorType == OperatorType.SpatialDistance
                                    ? EvaluatedType.BuildinItem
                                    : EvaluatedType.Operator;
            chunk.HasCharInFrontItem = Parser.IsCharBetweenItems;
            chunk.Precedence = oper.Precedence;

            Parser.IsCharBetweenItems = false;

            // If no characters are required between items then the multi-word
            // operator may be split. Check if the last item and this item make one
            // operator - if so then attach them together.
            if (chunk.HasCharInFrontItem == false)
            {
                System.Collections.Stack expressionItems = Parser.ExpressionItems;
                if (expressionItems.Count != 0)
                {
                    ExpressionChunk prevItem = expressionItems.Peek() as ExpressionChunk;
                    if (prevItem != null && prevItem.Type == ExpressionItemType.Operator)
                    {
                        String operatorName =
                                Parser.ChunkFromPosition(prevItem.StartPos, prevItem.Length)
                                                        + " " + oper.Name;
                        OperatorDefinitionHolder type = Parser.OperatorFromWord(operatorName);
                        if (type != null)
                        {
                            // The previous item is widened to cover both words and no new item is
                            // added. For example an operator at 10 of length 3 and one at 14 of
                            // length 4 become one item at 10 of length 8.
                            prevItem.Length = chunk.StartPos - prevItem.StartPos + chunk.Length;
                            return;
                        }
                    }
                }
            }

            Parser.AddItemOnExpressionStack(chunk);
        }

        /// <summary>
        /// Support to process an open bracket
        /// </summary>
        public override void ProcessOpenBracket()
        {
            // Evaluate any current word - if error then leave
            if (Parser.EvaluateCurrentWord() == false)
            {
                return;
            }

            // No characters needed between items
            Parser.IsCharBetweenItems = true;

            // Brackets are listed only when asked for; otherwise they just separate items.
            if (addBracketsAsItems)
            {
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = Parser.CurrentPosition;
                chunk.Length = 1;
                chunk.Type = ExpressionItemType.None;
                chunk.EvaluatedType = EvaluatedType.Unknown;
                chunk.HasCharInFrontItem = false;
                chunk.Precedence = PrecedenceType.Bracket;

                Parser.AddItemOnExpressionStack(chunk);
            }
        }

        /// <summary>
        /// Support to process a close bracket
        /// </summary>
        public override void ProcessCloseBracket()
        {
            // The word before ')' is evaluated first, so the bracket item comes after it in order.
            OnCloseArgument();

            if (addBracketsAsItems)
            {
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = Parser.CurrentPosition;
                chunk.Length = 1;
                chunk.Type = ExpressionItemType.None;
                chunk.EvaluatedType = EvaluatedType.Unknown;
                chunk.HasCharInFrontItem = false;
                chunk.Precedence = PrecedenceType.Bracket;

                Parser.AddItemOnExpressionStack(chunk);
            }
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

            Parser.ActiveState = CompilerType.Chunk;
            Parser.ActiveCompiler.ProcessOpenSquareBracket();
        }

        /// <summary>
        /// Support to process a close square bracket
        /// </summary>
        public override void ProcessCloseSquareBracket()
        {
            // The chunk state handles the closing ']', so nothing is done here.
            return;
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
            Parser.ActiveCompiler.ProcessStartStringValue();
        }

        /// <summary>
        /// Here this only finishes the current word; there is no argument counting or bracket
        /// matching.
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
        }
        #endregion
    }
}
