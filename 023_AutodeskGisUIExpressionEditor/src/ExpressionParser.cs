/*
 * Checks and splits expressions typed into an expression editor, keeping the position of every
 * token in the source text. ParseExpression and SplitExpression reset shared state and run
 * ProcessExpression, which walks the text one character at a time and offers each character to the
 * active compiler state (a ChunkCompilerState, GeneralCompilerState and so on) chosen through
 * ActiveState; those states receive this parser and can use its public word, stack and
 * argument-count members. Finished chunks end up on ExpressionItems in postfix order, and
 * EvaluateResult and CheckForMismatches replay them to infer a result type, recording problems as
 * DetailedException entries. GetSplitExpression and GetExpression use the same loop in splitting
 * mode, find geometric conditions and turn them into numbered aliases that persist across calls.
 * Every word is classified against the operator, property, function and constant tables held here,
 * which start empty.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Globalization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Compiler class for the expression editor
    /// </summary>
    internal class ExpressionParser
    {
        /// <summary>
        /// Output of a run; chunks are pushed in postfix order, so enumerating this Stack yields
        /// them newest first, and consumers reverse it before use.
        /// </summary>
        private Stack expressionItems = new Stack();
        /// <summary>
        /// Pending functions, operators and brackets that still wait for their arguments;
        /// ProcessExpression drains whatever is left onto expressionItems at the end of the text.
        /// </summary>
        private Stack workChunks = new Stack();
        /// <summary>
        /// Stack of LinkItemInfo records; the item-type properties read and write only the top one,
        /// and each parse entry point pushes one before processing, because Peek on an empty Stack
        /// throws.
        /// </summary>
        private Stack itemLinks = new Stack();
        /// <summary>
        /// Compiler states built so far, keyed by CompilerType, so each state object is created
        /// once per parser and reused after a reset.
        /// </summary>
        private Hashtable stateCompilers = new Hashtable();
        private ArrayList geometricItems = new ArrayList();
        /// <summary>
        /// Generated geometry aliases keyed by their ID text; Clean does not clear this table or
        /// geomAliasesId, so aliases and numbering survive from one call to the next.
        /// </summary>
        private Hashtable geomAliases = new Hashtable();
        private int geomAliasesId = 0;
        /// <summary>
        /// Index of the character being processed; -1 outside a run.
        /// </summary>
        private int currentPosition = -1;
        /// <summary>
        /// Start index of the word being collected, or -1 when no word is open; together with
        /// lenCurrentWord it describes a span of the expression rather than a copy of the text.
        /// </summary>
        private int startCurrentWord = -1;
        private string expression = "";
        private bool hideAggregates = true;
        private Hashtable opeartorsSingleChar = new Hashtable();
        /// <summary>
        /// Multi-character operator names are matched without regard to case under the current
        /// culture, while single-character operators are keyed by the char itself.
        /// </summary>
        private Hashtable opeartorsMultiChar = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
        private Hashtable properties = new Hashtable();
        private Hashtable functions = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
        private Hashtable constants = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Length of the longest registered operator name; it stays -1 until an operator is added,
        /// so OperatorFromCurrentWord finds nothing before SetOperators runs.
        /// </summary>
        private int maxOperatorLength = -1;
        private int lenCurrentWord = 0;
        private char currentChar = '\0';
        private char previousChar = '\0';
        private char nextChar = '\0';
        /// <summary>
        /// Copied into the next chunk's HasCharInFrontItem and then cleared;
        /// CheckForGeometricConditions links items only when this flag was false.
        /// </summary>
        private bool isCharBetweenItems = false;
        private bool hasGeometryAliases = false;
        private bool hasGeometryFunctions = false;
        private CompilerStateBase compiler;
        private ArrayList exceptionsList = new ArrayList();
        /// <summary>
        /// Becomes false on the first recorded problem of any severity; EvaluateResult and
        /// CheckForMismatches then do nothing.
        /// </summary>
        private bool canBeEvaluated = true;
        private CompilerType activeState = CompilerType.Default;
        private CompilerType defaultCompiler = CompilerType.General;
        /// <summary>
        /// True for ParseExpression and false for the splitting calls; in splitting mode
        /// AddException records nothing and never throws.
        /// </summary>
        private bool isParsing = true;
        /// <summary>
        /// Added to chunk positions in error messages, so errors from a sub-expression report
        /// positions within the enclosing text.
        /// </summary>
        private int offset = 0;
        private bool allowGeometryAliases = true;
        private string fakeGeometryName = "";

        /// <summary>
        /// Replace the values from the arraylist in the text.
        /// </summary>
        /// <param name="txt">The text wich will have the values changed.</param>
        /// <param name="actionList">The arraylist with the values to change. It has to contain AliasGeomItem items.</param>
        public static void ApplyActionList(ref string txt, ArrayList actionList)
        {
            // Running shift between original and edited positions. Items are applied in list
            // order, so they have to be in ascending StartPos order and not overlap. Example: an
            // item at 5 with length 10 replaced by a 4-character alias gives cnt = 0 - (10 - 4) =
            // -6, so an item originally at 20 is edited at 14.
            int cnt = 0;
            foreach (AliasGeomItem item in actionList)
            {
                txt = txt.Remove(cnt + item.StartPos, item.Length);
                string aliasName = item.FullAliasName;
                txt = txt.Insert(cnt + item.StartPos, aliasName);
                cnt = cnt - (item.Length - aliasName.Length);
            }
        }

        /// <summary>
        /// Set new operators
        /// </summary>
        /// <param name="operators">An table to contains the operators (OperatorDefinitions items)</param>
        public void SetOperators(ICollection operators)
        {
            if (operators == null)
            {
                return;
            }

            // If the new collection has exactly as many entries as are already registered, the
            // existing tables are kept; only a different count triggers a rebuild.
            if (operators.Count == this.opeartorsSingleChar.Count + this.opeartorsMultiChar.Count)
            {
                return;
            }

            this.opeartorsSingleChar.Clear();
            this.opeartorsMultiChar.Clear();

            foreach (OperatorDefinitionHolder item in operators)
            {
                AddOperator(item);
            }
        }

        //add operator
        private void AddOperator(OperatorDefinitionHolder item)
        {
            // Updated for single-character names too, so after any operator is added the value is
            // at least 1.
            this.maxOperatorLength = Math.Max(this.maxOperatorLength, item.Name.Length);
            // Names are split by length so OperatorFromCurrentPos can look up one char cheaply and
            // OperatorFromCurrentWord only probes the multi-character table. Hashtable.Add throws
            // ArgumentException on a duplicate name.
            if (item.Name.Length == 1)
            {
                this.opeartorsSingleChar.Add(item.Name[0], item);
            }
            else
            {
                this.opeartorsMultiChar.Add(item.Name, item);
            }
        }

        /// <summary>
        /// Set new properties
        /// </summary>
        /// <param name="properties">A Hashtable cotaining the properties</param>
        public void SetProperties(Hashtable properties)
        {
            if (properties == null)
            {
                return;
            }
            // Stores the caller's table itself, along with its key comparer; a later call to the
            // Array overload clears and refills that same object.
            this.properties = properties;
        }

        /// <summary>
        /// Set new properties
        /// </summary>
        /// <param name="properties">An Array to contains the properties (PropertyDefinition items)</param>
        public void SetProperties(Array properties)
        {
            if (properties == null)
            {
                return;
            }

            // Clears the current table in place; if it came from the Hashtable overload, the
            // caller's table is emptied as well. Property lookups use this table's comparer, which
            // for the initial table is the default, case-sensitive one.
            this.properties.Clear();
            foreach (PropertyDefinitionHolder item in properties)
            {
                this.properties.Add(item.Name, item);
            }
        }

        /// <summary>
        /// Set if the aggregate functions should be available
        /// </summary>
        public bool HideAggregates
        {
            // True by default; while set, aggregate functions are typed as unknown in
            // FunctionTypeFromCurrentWord and rejected in EvaluateOperation.
            get { return this.hideAggregates; }
            set { this.hideAggregates = value; }
        }

        /// <summary>
        /// Fake geometry name for the geometric properties.
        /// </summary>
        public string FakeGeometryName
        {
            // When non-empty, a word equal to this name is typed as geometry even though it is not
            // in the property table, and generated aliases use it as their property name.
            get { return fakeGeometryName; }
            set { fakeGeometryName = value; }
        }

        /// <summary>
        /// Set new functions
        /// </summary>
        /// <param name="functions">A Hashtable cotaining the functions</param>
        public void SetFunctions(Hashtable functions)
        {
            if (functions == null)
            {
                return;
            }
            // Replaces the case-insensitive default table with the caller's, so function name
            // matching then follows that table's comparer.
            this.functions = functions;
        }

        /// <summary>
        /// Set new constants
        /// </summary>
        /// <param name="constants">A Hashtable containing the constants</param>
        public void SetConstants(Hashtable constants)
        {
            if (constants == null)
            {
                return;
            }
            // Like SetFunctions, this stores the caller's table and its comparer instead of the
            // case-insensitive default.
            this.constants = constants;
        }

        /// <summary>
        /// Set new functions
        /// </summary>
        /// <param name="functions">An Array to contains the functions (FunctionDefinition items)</param>
        public void SetFunctions(Array functions)
        {
            if (functions == null)
            {
                return;
            }

            // Clears in place, so a table passed earlier through the Hashtable overload is emptied
            // and refilled too.
            this.functions.Clear();
            foreach (FunctionDefinitionHolder item in functions)
            {
                this.functions.Add(item.Name, item);
            }
        }

        /// <summary>
        /// Flag that the expression can be evaluated or not
        /// </summary>
        public bool CanBeEvaluated
        {
            get { return this.canBeEvaluated; }
        }

        /// <summary>
        /// Flag that the method should allow geoemtry aliases.
        /// </summary>
        public bool AllowGeometryAliases
        {
            get { return this.allowGeometryAliases; }
            set { this.allowGeometryAliases = value; }
        }

        /// <summary>
        /// Flag that the last char is between items (space)
        /// </summary>
        public bool IsCharBetweenItems
        {
            get
            {
                return this.isCharBetweenItems;
            }
            set
            {
                this.isCharBetweenItems = value;
            }
        }

        /// <summary>
        /// Flag that the expression has an aliases - used for geometry
        /// </summary>
        public bool HasGeometryAliases
        {
            get
            {
                return this.hasGeometryAliases;
            }
        }

        /// <summary>
        /// Add a new exception generated durring the parsing
        /// </summary>
        /// <param name="exc">The new exception</param>
        public void AddException(DetailedException exc)
        {
            // Any problem, even a warning, makes the expression non-evaluable. Only during parsing
            // is it recorded; a Critical one is then thrown immediately, so ParseExpression can
            // end with a DetailedException after the list has been filled up to that point.
            this.canBeEvaluated = false;
            if (this.isParsing)
            {
                this.exceptionsList.Add(exc);
                if (exc.Type == ExceptionType.Critical)
                {
                    throw exc;
                }
            }
        }

        /// <summary>
        /// Get the error list
        /// </summary>
        public ArrayList ErrorList
        {
            get { return this.exceptionsList; }
        }

        /// <summary>
        /// Add an item on the expression stack
        /// </summary>
        /// <param name="item"></param>
        public void AddItemOnExpressionStack(ExpressionChunk item)
        {
            this.expressionItems.Push(item);
        }

        /// <summary>
        /// Get the type of current geometry binary function, if any
        /// </summary>
        /// <returns></returns>
        public PrecedenceType GetTopGeomFunctionPrecedence()
        {
            // Answers which item owns a function that has exactly one argument so far: when the
            // top work chunk is such a function, the chunk beneath it is examined and its
            // precedence returned, e.g. Geometry when the function sits under a geometric
            // operator.
            PrecedenceType precedence = PrecedenceType.None;
            if (this.workChunks.Count > 0)
            {
                ExpressionChunk it = this.workChunks.Peek() as ExpressionChunk;
                if (it != null && it.Precedence == PrecedenceType.Function && it.ArgCount == 1)
                {
                    // The top chunk is popped only to look at the one below and is pushed back at
                    // once, so the stack is unchanged on return.
                    object ignore = this.workChunks.Pop();
                    it = this.workChunks.Count > 0 ? this.workChunks.Peek() as ExpressionChunk : null;
                    this.workChunks.Push(ignore);
                    precedence = it != null ? it.Precedence : PrecedenceType.None;
                }
            }
            return precedence;
        }

        /// <summary>
        /// Get the top item from the stack of current processing
        /// </summary>
        /// <returns>Return the type of the top item (if don't exist return TYPE_NONE)</returns>
        public PrecedenceType GetTopItemPrecedence()
        {
            if (this.workChunks.Count > 0)
            {
                ExpressionChunk it = this.workChunks.Peek() as ExpressionChunk;
                // A bracket on top is looked through, so callers see the operator or function that
                // owns the bracketed part.
                if (it != null && it.Precedence == PrecedenceType.Bracket)
                {
                    object ignore = this.workChunks.Pop();
                    it = this.workChunks.Count > 0 ? this.workChunks.Peek() as ExpressionChunk : null;
                    this.workChunks.Push(ignore);
                }
                if (it != null)
                {
                    return it.Precedence;
                }
            }

            return PrecedenceType.None;
        }

        /// <summary>
        /// Increase the arguments count for the top item from the stack of current processing
        /// </summary>
        /// <returns>Return true if top item is an operation or function and was incremented</returns>
        public bool UpdateTopItemArgumentCount()
        {
            // Returns true whenever the work stack is non-empty, whether or not a count was
            // actually raised; false only for an empty stack.
            if (this.workChunks.Count > 0)
            {
                ExpressionChunk it = this.workChunks.Peek() as ExpressionChunk;
                if (it != null && it.Precedence == PrecedenceType.Bracket)
                {
                    object ignore = this.workChunks.Pop();
                    it = this.workChunks.Count > 0 ? this.workChunks.Peek() as ExpressionChunk : null;
                    this.workChunks.Push(ignore);
                }
                if (it != null)
                {
                    // Functions and chunks flagged as taking arguments are counted, except
                    // operators; among operators only the In precedence, which takes a list, gets
                    // its count raised here.
                    if ((it.IsArgumentVal || it.Type == ExpressionItemType.Function) && it.Type != ExpressionItemType.Operator)
                    {
                        it.ArgCount++;
                    }
                    else if (it.Type == ExpressionItemType.Operator && it.Precedence == PrecedenceType.In)
                    {
                        it.ArgCount++;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extract the alias from the full name.
        /// </summary>
        /// <param name="txt">The full name of the alias.</param>
        /// <returns>Return the alias name.</returns>
        public static string GetAliasFromFullName(string txt)
        {
            // Empty or null input gives an empty string.
            if (txt == null || txt.Length == 0)
            {
                return "";
            }
            // Matches "[LOCATION:" + word + any char + word + any char + "ID" with digits or minus
            // signs and a closing bracket; the whole match is group 0 and the six parenthesised
            // parts are groups 1 to 6.
            Regex rx = new Regex(@"(\[LOCATION:)([\w]*)(.)([\w]*)(.)(ID[-\d]*\])");
            Match match = rx.Match(txt);
            if (match.Success && match.Groups.Count > 1)
            {
                int idx = 0;
                // None of the groups is optional, so on a match all seven succeed and the seventh
                // counted is group 6; for a text such as "[LOCATION:a.b.ID12]" this returns
                // "ID12", which is the key used by the alias indexer.
                foreach (Group group in match.Groups)
                {
                    if (group.Success)
                    {
                        idx++;
                        if (idx == 7)
                        {
                            return group.Value.TrimEnd(']');
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Remove multiple spaces from the input expression.
        /// </summary>
        /// <param name="txt">The input expression</param>
        /// <returns>Returns the new string without multiple spaces.</returns>
        public static string RemoveMultipleSpaces(string txt)
        {
            // Result is built by repeated string concatenation, character by character.
            string result = "";

            //get all the characters expect empty spaces
            int state = 0;
            // State 0 means no content yet, 1 means inside a run of other characters, and 2 means
            // whitespace seen after content. A single space is written only when content follows a
            // gap, so leading and trailing whitespace is dropped: "  a \n b  " becomes "a b".
            foreach (char chr in txt)
            {
                if (chr != ' ' && chr != '\n' && chr != '\r' && chr != '\t')
                {
                    if (state == 2)
                    {
                        result += " ";
                    }
                    state = 1;
                    result += chr;
                }
                else if (state == 1)
                {
                    state = 2;
                }
            }

            return result;
        }

        /// <summary>
        /// The output result of the parsed expression
        /// </summary>
        public Stack ExpressionItems
        {
            get { return this.expressionItems; }
        }

        /// <summary>
        /// Get the geometric items. All the items that are geometric.
        /// </summary>
        public ArrayList GeometricItems
        {
            get { return this.geometricItems; }
        }

        /// <summary>
        /// Get the link items used for operators.
        /// </summary>
        public Stack ItemLinks
        {
            get { return this.itemLinks; }
        }

        /// <summary>
        /// Get the work stack items. Work chunks are expressions, function and operators without
        /// all the arguments and they are used for internal compilation purposes.
        /// </summary>
        public Stack WorkChunks
        {
            get { return this.workChunks; }
        }

        /// <summary>
        /// The first char from the current word
        /// </summary>
        public char FirstCharFromCurrentWord
        {
            // Reads the character at startCurrentWord, so it is only valid while a word is open;
            // with no word (index -1) the indexer throws.
            get { return this.expression[this.startCurrentWord]; }
        }

        /// <summary>
        /// Retrieve the length of the current word
        /// </summary>
        public int CurrentWordLength
        {
            get { return this.lenCurrentWord; }
        }

        /// <summary>
        /// Retrieve a copy of the current word
        /// </summary>
        public string CurrentWord
        {
            // Rebuilt from the expression on each read.
            get { return this.expression.Substring(this.startCurrentWord, this.lenCurrentWord); }
        }

        /// <summary>
        /// The current compilied char
        /// </summary>
        public char CurrentChar
        {
            get { return this.currentChar; }
        }

        /// <summary>
        /// The previous char
        /// </summary>
        public char PreviousChar
        {
            get { return this.previousChar; }
        }

        /// <summary>
        /// The next char
        /// </summary>
        public char NextChar
        {
            get { return this.nextChar; }
        }

        /// <summary>
        /// The next non empty char
        /// </summary>
        public char NextNonEmptyChar
        {
            get
            {
                // When the next char is whitespace or the end marker, scans forward from
                // currentPosition + 1 until a non-whitespace char is found, returning '\0' if the
                // text ends first. Example: at 'f' in "f  (x)" the result is '('.
                if (this.nextChar == ' ' || this.nextChar == '\n' || this.nextChar == '\r' || this.nextChar == '\t' || this.nextChar == '\0')
                {
                    char ch = '\0';
                    if (this.currentPosition < this.expression.Length - 1)
                    {
                        int idx = this.currentPosition + 1;
                        do
                        {
                            ch = idx < this.expression.Length ? this.expression[idx] : '\0';
                            idx++;
                        } while (ch == ' ' || ch == '\n' || ch == '\r' || ch == '\t');
                    }
                    return ch;
                }
                return this.nextChar;
            }
        }

        /// <summary>
        /// Mark if is argument or not
        /// </summary>
        public bool IsArgument
        {
            // Write-only; it sets IsArgumentVal on the chunk that owns the current position,
            // looking through a bracket on top of the work stack the same way GetTopItemPrecedence
            // does.
            set
            {
                if (this.workChunks.Count > 0)
                {
                    ExpressionChunk it = this.workChunks.Peek() as ExpressionChunk;
                    if (it != null && it.Precedence == PrecedenceType.Bracket)
                    {
                        object ignore = this.workChunks.Pop();
                        it = this.workChunks.Count > 0 ? this.workChunks.Peek() as ExpressionChunk : null;
                        this.workChunks.Push(ignore);
                    }
                    if (it != null)
                    {
                        it.IsArgumentVal = value;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve the current position during evaluation
        /// </summary>
        public int CurrentPosition
        {
            get { return this.currentPosition; }
        }

        /// <summary>
        /// Retrieve the offset added to the current position during evaluation
        /// </summary>
        public int Offset
        {
            get { return this.offset; }
        }

        /// <summary>
        /// Retrieve the relative position (offset + current position) during evaluation
        /// </summary>
        public int CurrentRelativePosition
        {
            get { return this.currentPosition + this.offset; }
        }

        /// <summary>
        /// Advance current position with a certain count
        /// </summary>
        /// <param name="count">The advance step (0 to advance with 1 position)</param>
        public void AdvanceWith(int count)
        {
            // Moves only the index; ProcessExpression's for loop still adds one after the current
            // character is handled, so a call with count 0 from inside that step still advances by
            // one.
            this.currentPosition += count;
        }

        /// <summary>
        /// The active [compiler] type (from CompilerType)
        /// </summary>
        public CompilerType ActiveState
        {
            get
            {
                // Default is not a state of its own and resolves to defaultCompiler, General for
                // parsing and Splitter for splitting.
                return this.activeState == CompilerType.Default ? this.defaultCompiler : this.activeState;
            }
            set
            {
                // Changing state drops the cached compiler reference so that the next
                // ActiveCompiler read fetches the new state's object and resets it.
                if (this.activeState != value)
                {
                    this.activeState = value;
                    this.compiler = null;
                }
            }
        }

        /// <summary>
        /// The active [compiler] state
        /// </summary>
        public CompilerStateBase ActiveCompiler
        {
            get
            {
                // A state object is reset only when it is re-fetched after a state change or after
                // Clean, not on every read, so state kept inside it lasts while that state stays
                // active.
                if (this.compiler == null)
                {
                    // Reuses an object built earlier for this state; only on first use is a new
                    // one created and stored in stateCompilers.
                    this.compiler = this.stateCompilers[this.ActiveState] as CompilerStateBase;
                    if (this.compiler == null)
                    {
                        switch (this.ActiveState)
                        {
                            case CompilerType.Chunk:
                                this.compiler = new ChunkCompilerState(this);
                                break;
                            case CompilerType.StringName:
                                this.compiler = new StringNameCompilerState(this);
                                break;
                            case CompilerType.StringValue:
                                this.compiler = new StringValueCompilerState(this);
                                break;
                            case CompilerType.General:
                                this.compiler = new GeneralCompilerState(this);
                                break;
                            case CompilerType.Splitter:
                                this.compiler = new SplitterCompilerState(this);
                                break;
                            case CompilerType.HexValue:
                                this.compiler = new HexValueCompilerState(this);
                                break;
                            case CompilerType.HexExValue:
                                this.compiler = new HexExValueCompilerState(this);
                                break;
                            case CompilerType.BitValue:
                                this.compiler = new BitValueCompilerState(this);
                                break;
                            case CompilerType.NumberValue:
                                this.compiler = new NumberValueCompilerState(this);
                                break;
                        }
                        this.stateCompilers.Add(this.ActiveState, this.compiler);
                    }

                    this.compiler.ResetCompiler();
                }

                return this.compiler;
            }
        }

        /// <summary>
        /// Add the current char to the current word
        /// </summary>
        public void AddCharToWord()
        {
            // The span is anchored at the first added character and then only its length grows, so
            // added characters are assumed to be adjacent in the text.
            if (this.startCurrentWord == -1)
            {
                this.startCurrentWord = this.currentPosition;
            }
            this.lenCurrentWord++;
        }

        /// <summary>
        /// Clear the current word
        /// </summary>
        public void ClearCurrentWord()
        {
            this.startCurrentWord = -1;
            this.lenCurrentWord = 0;
        }

        /// <summary>
        /// Get/Set the previous type of the items processed in the active LinkItemInfo
        /// </summary>
        public ExpressionItemType PreviousItemType
        {
            get
            {
                // Peek throws InvalidOperationException on an empty stack, so these accessors rely
                // on a LinkItemInfo having been pushed by one of the parse entry points.
                LinkItemInfo info = this.itemLinks.Peek() as LinkItemInfo;
                return info == null ? ExpressionItemType.None : info.PreviousType;
            }
            set
            {
                LinkItemInfo info = this.itemLinks.Peek() as LinkItemInfo;
                if (info != null)
                {
                    info.PreviousType = value;
                }
            }
        }

        /// <summary>
        /// Get/Set the current type of the item being processed in the active LinkItemInfo
        /// </summary>
        public ExpressionItemType CurrentItemType
        {
            get
            {
                LinkItemInfo info = this.itemLinks.Peek() as LinkItemInfo;
                return info == null ? ExpressionItemType.None : info.CurrentType;
            }
            set
            {
                LinkItemInfo info = this.itemLinks.Peek() as LinkItemInfo;
                if (info != null)
                {
                    // Setting the current type moves the old current type into PreviousType, so
                    // one assignment records the sequence of the last two items.
                    info.PreviousType = info.CurrentType;
                    info.CurrentType = value;
                }
            }
        }

        //Retrieve the type of the property evaluating the current word
        private EvaluatedType PropertyTypeFromCurrentWord
        {
            get
            {
                string str = this.CurrentWord;
                PropertyDefinitionHolder foundProp = null;

                // A word opening with a double quote is converted with
                // UtilsFdoCapabilities.GetUnsafePropertyName before lookup; other words are looked
                // up as written, using the property table's comparer.
                if (this.FirstCharFromCurrentWord == '"')
                {
                    foundProp = this.properties[UtilsFdoCapabilities.GetUnsafePropertyName(str)] as PropertyDefinitionHolder;
                }
                else
                {
                    foundProp = this.properties[str] as PropertyDefinitionHolder;
                }
                if (foundProp != null)
                {
                    return foundProp.EvaluatedType;
                }
                else if (this.fakeGeometryName.Length > 0 && str == this.fakeGeometryName)
                {
                    return EvaluatedType.Geometry;
                }
                return EvaluatedType.None;
            }
        }

        //Retrieve the type of the function evaluating the current word
        private EvaluatedType FunctionTypeFromCurrentWord
        {
            get
            {
                FunctionDefinitionHolder func = this.functions[this.CurrentWord] as FunctionDefinitionHolder;
                // Unknown functions and, while HideAggregates is set, aggregate ones are both
                // reported as None, which EvaluateCurrentWord turns into an undefined-function
                // warning.
                if(func == null || (this.hideAggregates && func.FunctionType == FunctionType.Aggregate))
                {
                    return EvaluatedType.None;
                }
                return func.DefaultResultType;
            }
        }

        //Retrieve the constant class from current word
        private ConstantDefinition ConstantFromCurrentWord
        {
            get
            {
                string str = this.CurrentWord;
                // Same quoted-name handling as PropertyTypeFromCurrentWord.
                if (this.FirstCharFromCurrentWord == '"')
                {
                    return this.constants[UtilsFdoCapabilities.GetUnsafePropertyName(str)] as ConstantDefinition;
                }
                return this.constants[str] as ConstantDefinition;
            }
        }

        //Retrive the operator class evaluating the current word
        public OperatorDefinitionHolder OperatorFromCurrentWord
        {
            get
            {
                OperatorDefinitionHolder oper = null;
                // Words longer than the longest operator cannot match and skip the lookup.
                // Single-character operators are never found here because they live only in the
                // single-char table.
                if (this.CurrentWordLength <= this.maxOperatorLength)
                {
                    oper = this.opeartorsMultiChar[this.CurrentWord] as OperatorDefinitionHolder;
                }
                return oper;
            }
        }

        //Retrive the operator class evaluating a given word
        public OperatorDefinitionHolder OperatorFromWord(string word)
        {
            OperatorDefinitionHolder oper = null;
            int wordLen = word.Length;

            // Unlike OperatorFromCurrentWord, a single-character word is looked up in the
            // single-char table here.
            if (wordLen == 1)
            {
                oper = this.opeartorsSingleChar[word[0]] as OperatorDefinitionHolder;
            }
            else if (wordLen <= this.maxOperatorLength)
            {
                oper = this.opeartorsMultiChar[word] as OperatorDefinitionHolder;
            }
            return oper;
        }

        //Retrive the operator class evaluating the current position
        public OperatorDefinitionHolder OperatorFromCurrentPos
        {
            get
            {
                // Looks at the character at the current position rather than at the collected
                // word.
                OperatorDefinitionHolder oper = this.opeartorsSingleChar[this.currentChar] as OperatorDefinitionHolder;
                if (oper != null)
                {
                    // A single-char operator followed by '=' or '>' is tried as a two-character
                    // operator first, e.g. '<' then '=' becomes "<=" when that name is registered;
                    // otherwise the one-char operator is kept.
                    if (this.nextChar == '=' || this.nextChar == '>')
                    {
                        OperatorDefinitionHolder oper2 = this.opeartorsMultiChar["" + this.currentChar + this.nextChar] as OperatorDefinitionHolder;
                        oper = oper2 != null ? oper2 : oper;
                    }
                }
                return oper;
            }
        }

        /// <summary>
        /// Retrieve a chunk from the given position and with the given length.
        /// </summary>
        /// <param name="startPos">The start position.</param>
        /// <param name="length">The chunk length.</param>
        /// <returns>Return the extracted expression.</returns>
        public string ChunkFromPosition(int startPos, int length)
        {
            // A range running past the end yields an empty string instead of throwing; a negative
            // start still reaches Substring.
            return (startPos + length <= this.expression.Length) ? this.expression.Substring(startPos, length) : "";
        }

        //check if given string is a numeric value
        private static bool IsNumeric(string numberString)
        {
            // Parsed with the invariant culture, so '.' is the decimal separator and ',' a
            // thousands separator: "1,000.5" and "-2e3" both count as numeric.
            const NumberStyles style =
                 NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                 NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                 NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
                 NumberStyles.AllowExponent;

            NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
            double unused;
            bool result = false;
            result = double.TryParse(numberString,
                                     style, nfi,
                                     out unused);

            // Three extra literal forms are tried when the plain parse fails: X'..' hex, B'..'
            // bits and a 0x prefix. Strings of two characters or fewer, such as "0x", never reach
            // these checks.
            if (result == false && numberString.Length > 2)
            {
                if (numberString.EndsWith("'") && numberString.Length > 3)
                {
                    if (numberString[0] == 'X' && numberString[1] == '\'')
                    {
                        long valHex;
                        // The text between X' and the final quote must parse as a hex long:
                        // "X'1F'" gives "1F", which succeeds.
                        if (long.TryParse(numberString.Substring(2, numberString.Length - 3), NumberStyles.HexNumber, null, out valHex))
                        {
                            result = true;
                        }
                    }
                    else if (numberString[0] == 'B' && numberString[1] == '\'')
                    {
                        string valBit = numberString.Substring(2, numberString.Length - 3);
                        bool isValid = false;
                        // The flag named isValid is set when a character other than 0 or 1 is
                        // found, and the result is its negation, so "B'0110'" is numeric and
                        // "B'012'" is not.
                        foreach (char chr in valBit)
                        {
                            if(chr != '0' && chr != '1')
                            {
                                isValid = true;
                                break;
                            }
                        }
                        result = !isValid;
                    }
                }
                else if (numberString[0] == '0')
                {
                    if (numberString[1] == 'x' || numberString[1] == 'X')
                    {
                        long valHex;
                        if (long.TryParse(numberString.Substring(2), NumberStyles.HexNumber, null, out valHex))
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clean the parser
        /// </summary>
        private void Clean()
        {
            // Resets per-call state only. Operator, property, function and constant tables,
            // geomAliases, the alias counter, offset, defaultCompiler and the cached state objects
            // are kept.
            this.expressionItems.Clear();
            this.workChunks.Clear();
            this.itemLinks.Clear();
            this.exceptionsList.Clear();
            this.geometricItems.Clear();
            this.expression = "";
            this.canBeEvaluated = true;
            this.isParsing = true;
            this.hasGeometryAliases = false;
            this.isCharBetweenItems = false;
            this.hasGeometryFunctions = false;
            this.currentPosition = -1;
            this.ClearCurrentWord();
            this.currentChar = '\0';
            this.nextChar = '\0';
            this.previousChar = '\0';
            // Dropping the reference makes the next ActiveCompiler read reset the state object
            // before reuse.
            this.compiler = null;
        }

        //process expression
        private void ProcessExpression()
        {
            int exprLen = this.expression.Length;
            bool skipEmptyChars = false;
            this.currentPosition = 0;
            // currentPosition is the loop variable but compiler states and the hex branch below
            // may move it forward, so characters they take are skipped by the loop.
            for (; this.currentPosition < exprLen; this.currentPosition++)
            {
                this.currentChar = this.expression[this.currentPosition];
                this.nextChar = this.currentPosition + 1 < exprLen ? this.expression[this.currentPosition + 1] : '\0';

                // The active state gets first refusal on every character; when it consumes one,
                // only previousChar is updated for that step.
                if (!this.ActiveCompiler.ProcessChar(this.currentChar))
                {
                    // Whitespace ends the current word. skipEmptyChars also forces evaluation on
                    // the next character after a special char or a closing quote, so that item is
                    // evaluated on its own even when no space follows it.
                    if ((this.currentChar == ' ' || this.currentChar == '\n' || this.currentChar == '\r' || this.currentChar == '\t') | skipEmptyChars)
                    {
                        this.EvaluateCurrentWord();

                        // After a forced evaluation a non-whitespace char continues into normal
                        // handling below; whitespace never does and skips to the next character
                        // without updating previousChar.
                        if (skipEmptyChars && this.currentChar != ' ' && this.currentChar != '\n' && this.currentChar != '\r' && this.currentChar != '\t')
                        {
                            skipEmptyChars = false;
                        }
                        else
                        {
                            this.previousChar = this.currentChar != ' ' && this.currentChar != '\n' && this.currentChar != '\r' && this.currentChar != '\t' ? this.currentChar : this.previousChar;
                            skipEmptyChars = false;
                            continue;
                        }
                    }

                    // Operators are tested before punctuation, so a character registered as an
                    // operator never reaches the switch below.
                    OperatorDefinitionHolder oper = this.OperatorFromCurrentPos;
                    if (oper != null)
                    {
                        this.ActiveCompiler.ProcessOperator(oper, true);
                    }
                    else
                    {
                        switch (this.currentChar)
                        {
                            case ',':
                                this.ActiveCompiler.ProcessArgumentSeparator();
                                break;
                            case '(':
                                this.ActiveCompiler.ProcessOpenBracket();
                                break;
                            case ')':
                                this.ActiveCompiler.ProcessCloseBracket();
                                break;
                            case '[':
                                this.ActiveCompiler.ProcessOpenSquareBracket();
                                break;
                            case ']':
                                this.ActiveCompiler.ProcessCloseSquareBracket();
                                break;
                            case '!':
                            case '#':
                            case '$':
                            case '%':
                            case '&':
                            case ':':
                            case ';':
                            case '?':
                            case '@':
                            case '\\':
                            case '^':
                            case '`':
                            case '{':
                            case '|':
                            case '}':
                            case '~':
                                // The pending word is evaluated first, then the special char
                                // starts a new word of its own, which skipEmptyChars evaluates at
                                // the next character.
                                this.ActiveCompiler.ProcessSpecialChar();
                                this.EvaluateCurrentWord();
                                this.AddCharToWord();
                                skipEmptyChars = true;
                                break;
                            case '"':
                                // A double quote opens a quoted name in the default state and
                                // closes it in any other state; after closing, what follows is
                                // evaluated as a separate item.
                                if (this.ActiveState == this.defaultCompiler)
                                {
                                    this.ActiveCompiler.ProcessStartStringName();
                                }
                                else
                                {
                                    this.ActiveCompiler.ProcessEndStringName();
                                    skipEmptyChars = true;
                                }
                                break;
                            case '\'':
                                // A quote right after a lone X or B starts a hex or bit literal
                                // such as X'FF' or B'101'; otherwise it opens or closes a plain
                                // string value.
                                if (this.CurrentWordLength == 1 && this.FirstCharFromCurrentWord == 'X')
                                {
                                    this.ActiveState = CompilerType.HexValue;
                                    this.ActiveCompiler.ProcessStartStringValue();
                                }
                                else if (this.CurrentWordLength == 1 && this.FirstCharFromCurrentWord == 'B')
                                {
                                    this.ActiveState = CompilerType.BitValue;
                                    this.ActiveCompiler.ProcessStartStringValue();
                                }
                                else if (this.ActiveState == this.defaultCompiler)
                                {
                                    this.ActiveCompiler.ProcessStartStringValue();
                                }
                                else
                                {
                                    this.ActiveCompiler.ProcessEndStringValue();
                                    skipEmptyChars = true;
                                }
                                break;
                            default:
                                // A digit or '.' that starts a new word switches to number
                                // scanning; if the next char is x or X, both characters join the
                                // word and the position moves past the x, so "0x1F" is read by the
                                // HexExValue state from the '1'.
                                if (this.CurrentWordLength == 0 && (this.currentChar == '.' || (this.currentChar >= '0' && this.currentChar <= '9')))
                                {
                                    if (this.nextChar == 'x' || this.nextChar == 'X')
                                    {
                                        this.AddCharToWord();
                                        this.currentPosition++;
                                        this.AddCharToWord();
                                        // currentChar is set to the x so the previousChar update
                                        // below records it.
                                        this.currentChar = this.nextChar;
                                        this.ActiveState = CompilerType.HexExValue;
                                    }
                                    else
                                    {
                                        this.ActiveState = CompilerType.NumberValue;
                                        this.ActiveCompiler.ProcessChar(this.currentChar);
                                    }
                                }
                                else
                                {
                                    this.AddCharToWord();
                                }
                                break;
                        }
                    }
                }
                this.previousChar = this.currentChar != ' ' && this.currentChar != '\n' && this.currentChar != '\r' && this.currentChar != '\t' ? this.currentChar : this.previousChar;
            }

            //end of expression
            this.ActiveCompiler.ProcessEndExpression();
            // The pending word at the end of the text is evaluated after the active state has
            // finished its own end handling.
            this.EvaluateCurrentWord();
            // Anything still waiting on the work stack is moved to the output in pop order. A
            // leftover bracket means an unclosed '(': in parsing mode the Critical error is
            // thrown, while in splitting mode it is not recorded and the bracket chunk is output
            // like any other.
            while (this.workChunks.Count > 0)
            {
                ExpressionChunk item = this.workChunks.Pop() as ExpressionChunk;
                if (item.Precedence == PrecedenceType.Bracket)
                {
                    DetailedException ex = new DetailedException(
                            string.Format(LocalizedStrings.GetString("ParserMissingCloseBracket"),
                            this.CurrentRelativePosition),
                            ExceptionType.Critical, this.CurrentRelativePosition);
                    this.AddException(ex);
                }
                this.AddItemOnExpressionStack(item);
            }
        }

        //check if given string is a geometry alias
        private bool IsGeometryAlias(string txt)
        {
            bool result = false;
            // Always false when aliases are disabled or the text is empty.
            if (!this.allowGeometryAliases || txt == null || txt.Length == 0)
            {
                return result;
            }
            Regex rx = new Regex(@"(\[LOCATION:)([\w]*)(.)([\w]*)(.)(ID[-\d]*\])");
            Match match = rx.Match(txt);
            if (match.Success && match.Groups.Count > 1)
            {
                int idx = 0;
                // Group k is checked while idx equals k: any empty group, a separator other than
                // '.' at groups 3 and 5, or a group 2 that is not a registered operator name stops
                // the count early. The text counts as an alias only if all seven groups pass, e.g.
                // "[LOCATION:op.name.ID3]" where op is an operator.
                foreach (Group group in match.Groups)
                {
                    if (group.Success)
                    {
                        if (group.Value.Length == 0 || 
                            ((idx == 3 || idx == 5) && group.Value[0] != '.') ||
                            (idx == 2 && this.OperatorFromWord(group.Value) == null))
                        {
                            if (idx != 0)
                            {
                                break;
                            }
                        }
                        idx++;
                    }
                }
                result = idx == 7;

                // A second alias pattern in the same text makes the whole word fail.
                match = match.NextMatch();
                if(match.Success)
                {
                    result = false;
                }
            }
            return result;
        }

        //validate current word
        public bool EvaluateCurrentWord()
        {
            bool isValid = true;

            OperatorDefinitionHolder oper = null;
            ConstantDefinition constant = null;

            if (this.CurrentWordLength == 0)
            {
                return isValid;
            }

            // The word ends just before the current character, so its start is derived backwards:
            // a 3-char word evaluated at position 7 starts at 4. After the main loop the position
            // equals the text length, which still fits.
            int startPosWord = this.currentPosition - this.CurrentWordLength;

            ExpressionItemType oldItemType = this.CurrentItemType;
            
            //handle the item by order
            if (this.isParsing && oldItemType != ExpressionItemType.None)
            {
                if (oldItemType != ExpressionItemType.Operator || this.GetTopItemPrecedence() == PrecedenceType.Null)
                {
                    if ((oper = this.OperatorFromCurrentWord) != null)
                    {
                        this.ActiveCompiler.ProcessOperator(oper, false);
                        this.ClearCurrentWord();
                        return isValid;
                    }

                    // Exception to the rule: inside a one-argument function that belongs to a
                    // geometric operator, a numeric word is accepted as a further argument, such
                    // as a distance after the geometry text.
                    if (oldItemType == ExpressionItemType.Function
                        && this.GetTopGeomFunctionPrecedence() == PrecedenceType.Geometry && IsNumeric(this.CurrentWord))
                    {
                        this.CurrentItemType = ExpressionItemType.Value;
                        this.IsArgument = true;

                        ExpressionChunk chunk = new ExpressionChunk();
                        chunk.StartPos = startPosWord;
                        chunk.Length = this.CurrentWordLength;
                        chunk.Type = ExpressionItemType.Value;
                        chunk.Precedence = PrecedenceType.None;
                        chunk.IsArgumentVal = false;
                        chunk.EvaluatedType = EvaluatedType.Numeric;
                        chunk.HasCharInFrontItem = this.isCharBetweenItems;
                        this.isCharBetweenItems = false;

                        this.AddItemOnExpressionStack(chunk);
                        this.UpdateTopItemArgumentCount();

                        this.ClearCurrentWord();

                        return isValid;
                    }

                    // Critical during parsing, so AddException throws and the rest of this method
                    // does not run.
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserMissingOperatorAt"), this.CurrentWord, (startPosWord + this.offset)),
                        ExceptionType.Critical, startPosWord + this.offset);
                    this.AddException(ex);
                }
            }

            // Words are classified in a fixed order: string literal, bracketed name, word
            // operator, function, number, constant, and finally property; the first matching test
            // decides.
            if (this.FirstCharFromCurrentWord == '\'')
            {
                //constant string value
                this.CurrentItemType = ExpressionItemType.String;
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = startPosWord;
                chunk.Length = this.CurrentWordLength;
                chunk.Type = ExpressionItemType.String;
                chunk.Precedence = PrecedenceType.None;
                chunk.IsArgumentVal = false;
                chunk.EvaluatedType = EvaluatedType.String;
                chunk.HasCharInFrontItem = this.isCharBetweenItems;
                this.isCharBetweenItems = false;
                this.AddItemOnExpressionStack(chunk);
                this.IsArgument = true;
            }
            else if (this.FirstCharFromCurrentWord == '[')
            {
                // A bracketed word is either a generated geometry alias or an unresolved data
                // entry; the latter is recorded as an Error, which does not stop parsing.
                bool isAlias = this.IsGeometryAlias(this.CurrentWord);
                this.CurrentItemType = isAlias ? ExpressionItemType.GeometryAlias : ExpressionItemType.Property;
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = startPosWord;
                chunk.Length = this.CurrentWordLength;
                chunk.Type = isAlias ? ExpressionItemType.GeometryAlias : ExpressionItemType.Property;
                chunk.Precedence = PrecedenceType.None;
                chunk.IsArgumentVal = false;
                chunk.HasCharInFrontItem = this.isCharBetweenItems;
                chunk.EvaluatedType = isAlias ? EvaluatedType.Geometry : EvaluatedType.Unknown;
                this.hasGeometryAliases = isAlias ? isAlias : this.hasGeometryAliases;
                this.isCharBetweenItems = false;
                this.AddItemOnExpressionStack(chunk);
                this.IsArgument = true;

                if (!isAlias)
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserMissingDataEntryValue"), this.CurrentWord, (startPosWord + this.offset)),
                        ExceptionType.Error, startPosWord + this.offset);
                    this.AddException(ex);
                }
            }
            else if ((oper = this.OperatorFromCurrentWord) != null)
            {
                this.ActiveCompiler.ProcessOperator(oper, false);
            }
            else if ((this.CurrentChar == '(' || this.NextNonEmptyChar == '(') && this.OperatorFromCurrentPos == null)
            {
                //function
                EvaluatedType funcType = this.FunctionTypeFromCurrentWord;
                // An unknown function is only a warning and still becomes a Function chunk, though
                // with a None result type; EvaluateOperation later rejects it.
                if (funcType == EvaluatedType.None)
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserUndefinedFunction"), this.CurrentWord, (startPosWord + this.offset)),
                        ExceptionType.Warning, startPosWord + this.offset);
                    this.AddException(ex);
                }

                this.CurrentItemType = ExpressionItemType.Function;
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = startPosWord;
                chunk.Length = this.CurrentWordLength;
                chunk.Type = ExpressionItemType.Function;
                chunk.Precedence = PrecedenceType.Function;
                chunk.IsArgumentVal = false;
                chunk.EvaluatedType = funcType;
                chunk.HasCharInFrontItem = this.isCharBetweenItems;
                this.hasGeometryFunctions = chunk.EvaluatedType == EvaluatedType.Geometry ? true : this.hasGeometryFunctions;
                this.isCharBetweenItems = false;
                // While parsing, the function waits on the work stack for its arguments; while
                // splitting, it goes straight to the output, which keeps split output in text
                // order.
                if (this.isParsing)
                {
                    this.workChunks.Push(chunk);
                }
                else
                {
                    this.AddItemOnExpressionStack(chunk);
                }
                this.IsArgument = true;
            }
            else if (IsNumeric(this.CurrentWord))
            {
                this.CurrentItemType = ExpressionItemType.Value;
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = startPosWord;
                chunk.Length = this.CurrentWordLength;
                chunk.Type = ExpressionItemType.Value;
                chunk.Precedence = PrecedenceType.None;
                chunk.IsArgumentVal = false;
                chunk.EvaluatedType = EvaluatedType.Numeric;
                chunk.HasCharInFrontItem = this.isCharBetweenItems;
                this.isCharBetweenItems = false;
                this.AddItemOnExpressionStack(chunk);
                this.IsArgument = true;
            }
            else if ((constant = this.ConstantFromCurrentWord) != null)
            {
                this.CurrentItemType = ExpressionItemType.Constant;
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = startPosWord;
                chunk.Length = this.CurrentWordLength;
                chunk.Type = ExpressionItemType.Constant;
                chunk.Precedence = PrecedenceType.None;
                chunk.IsArgumentVal = false;
                chunk.EvaluatedType = constant.EvaluatedType;
                chunk.HasCharInFrontItem = this.isCharBetweenItems;
                this.isCharBetweenItems = false;
                this.AddItemOnExpressionStack(chunk);
                this.IsArgument = true;
            }
            else
            {
                // Anything left over is looked up as a property; an unknown name is recorded as an
                // Error but still output as a Property chunk with type None.
                EvaluatedType propType = this.PropertyTypeFromCurrentWord;
                if (propType == EvaluatedType.None)
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserUndefinedProperty"), this.CurrentWord, (startPosWord + this.offset)),
                        ExceptionType.Error, startPosWord + this.offset);
                    this.AddException(ex);
                }
                this.CurrentItemType = ExpressionItemType.Property;
                ExpressionChunk chunk = new ExpressionChunk();
                chunk.StartPos = startPosWord;
                chunk.Length = this.CurrentWordLength;
                chunk.Type = ExpressionItemType.Property;
                chunk.Precedence = PrecedenceType.None;
                chunk.IsArgumentVal = false;
                chunk.EvaluatedType = propType;
                chunk.HasCharInFrontItem = this.isCharBetweenItems;
                this.isCharBetweenItems = false;
                this.AddItemOnExpressionStack(chunk);
                this.IsArgument = true;
            }

            this.ClearCurrentWord();
            return isValid;
        }

        //evaluate operation - return the corresponding chunk
        private ExpressionChunk EvaluateOperation(ExpressionChunk operation, Array arguments, Array valuesArg)
        {
            ExpressionChunk result = null;
            EvaluatedType newResult;
            if (operation.Type == ExpressionItemType.Operator)
            {
                // The operator is found again from its text span, so chunk positions have to match
                // the current expression.
                string opName = this.expression.Substring(operation.StartPos, operation.Length);
                OperatorDefinitionHolder oper = this.OperatorFromWord(opName);
                // A MaxArgumentsCount of -1 means no upper limit.
                if (arguments.Length < oper.MinArgumentsCount || (arguments.Length > oper.MaxArgumentsCount && oper.MaxArgumentsCount != -1))
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserInvalidOperatorArgumentsCount"), opName, (operation.StartPos + this.offset)),
                        ExceptionType.Error, operation.StartPos + offset);
                    this.AddException(ex);
                    return null;
                }

                // Returns null on every failure path after recording an Error, and each recorded
                // error also sets canBeEvaluated to false.
                newResult = oper.GetResultFromArguments(arguments);
                if (newResult == EvaluatedType.None)
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserMismatchOpeartorArguments"), opName, (operation.StartPos + this.offset)),
                        ExceptionType.Error, operation.StartPos + this.offset);
                    this.AddException(ex);
                    return null;
                }

                result = new ExpressionChunk();
                result.EvaluatedType = newResult;
                result.Type = ExpressionItemType.Value;
            }
            else if (operation.Type == ExpressionItemType.Function)
            {
                string functName = this.expression.Substring(operation.StartPos, operation.Length);
                FunctionDefinitionHolder func = this.functions[functName] as FunctionDefinitionHolder;
                // Missing functions and, while HideAggregates is set, aggregate ones are rejected
                // here just as FunctionTypeFromCurrentWord reports them as None.
                if (func == null || (this.hideAggregates && func.FunctionType == FunctionType.Aggregate))
                {
                    DetailedException ex = new DetailedException(
                       String.Format(LocalizedStrings.GetString("ParserInvalidOperatorArgumentsCount"), functName, (operation.StartPos + this.offset)),
                       ExceptionType.Error, operation.StartPos + this.offset);
                    this.AddException(ex);
                    return null;
                }
                else if (!func.IsArgumentCountValid(arguments.Length))
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserInvalidFunctionArgumentsCount"), functName, (operation.StartPos + this.offset)),
                        ExceptionType.Error, operation.StartPos + this.offset);
                    this.AddException(ex);
                    return null;
                }

                newResult = EvaluatedType.None;
                // Exceptions thrown by the function definition while computing its result type
                // become ordinary Errors carrying the original message.
                try
                {
                    newResult = func.GetResultFromArguments(arguments, valuesArg);
                    if (newResult == EvaluatedType.None)
                    {
                        DetailedException ex = new DetailedException(
                            String.Format(LocalizedStrings.GetString("ParserMismatchFunctionArguments"), functName, (operation.StartPos + this.offset)),
                            ExceptionType.Error, operation.StartPos + this.offset);
                        this.AddException(ex);
                        return null;
                    }
                }
                catch (Exception exc)
                {
                    DetailedException ex = new DetailedException(
                        exc.Message, ExceptionType.Error, operation.StartPos + this.offset);
                    this.AddException(ex);
                    return null;
                }

                // The result is a new Value chunk that carries only a type, standing in for the
                // evaluated sub-expression on EvaluateResult's stack.
                result = new ExpressionChunk();
                result.EvaluatedType = newResult;
                result.Type = ExpressionItemType.Value;
            }

            return result;

        }

        /// <summary>
        /// Maps the expected kind to the type name used to build the "Parser" + name message key in
        /// CheckForMismatches; Text and Expression both map to String.
        /// </summary>
        private static EvaluatedType ConvertExpectedResultType(ExpectedResultType expected)
        {
            EvaluatedType exp = EvaluatedType.None;
            switch (expected)
            {
                case ExpectedResultType.Filter:
                    exp = EvaluatedType.Boolean;
                    break;
                case ExpectedResultType.Number:
                    exp = EvaluatedType.Numeric;
                    break;
                case ExpectedResultType.Text:
                    exp = EvaluatedType.String;
			        break;
                case ExpectedResultType.Expression:
                    exp = EvaluatedType.String;
                    break;
                default:
                    exp = EvaluatedType.Unknown;
                    break;
            }
            return exp;
        }

        /// <summary>
        /// Variant is accepted for every expected kind. Expression also accepts String, Numeric and
        /// DateTime; any kind not listed yields false.
        /// </summary>
        private static bool ValidateResultType(ExpectedResultType expected, EvaluatedType returned)
        {
            bool result = false;
            switch (expected)
            {
                case ExpectedResultType.Filter:
                    result = returned == EvaluatedType.Boolean || returned == EvaluatedType.Variant;
                    break;
                case ExpectedResultType.Number:
                    result = returned == EvaluatedType.Numeric || returned == EvaluatedType.Variant;
                    break;
                case ExpectedResultType.Text:
                    result = returned == EvaluatedType.String || returned == EvaluatedType.Variant;
			        break;
                case ExpectedResultType.Expression:
		            result = returned == EvaluatedType.String || returned == EvaluatedType.Numeric ||
                        returned == EvaluatedType.DateTime || returned == EvaluatedType.Variant;
			        break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        //generate an unique alias name
        private string GenerateGeomAliasID()
        {
            // The counter is never reset by Clean, so IDs from one parser instance keep
            // increasing: ID1, ID2 and so on.
            this.geomAliasesId++;
            return "ID" + this.geomAliasesId.ToString();
        }

        //generate an alias for geometric property
        private AliasGeomItem GenerateGeomAlias(ArrayList items, int posStart, bool hasNumericValue)
        {
            // items[posStart] through items[posStart + 3] are taken as property, operator,
            // function and string content, the order that CheckForGeometricConditions checks for.
            AliasGeomItem newItem = new AliasGeomItem(this.GenerateGeomAliasID());
            ExpressionChunk chunk = null;
            chunk = items[posStart] as ExpressionChunk;
            if (chunk != null)
            {
                newItem.PropertyName = this.ChunkFromPosition(chunk.StartPos, chunk.Length);
                newItem.StartPos = chunk.StartPos;
            }
            chunk = items[posStart + 1] as ExpressionChunk;
            if (chunk != null)
            {
                newItem.OperatorName = this.ChunkFromPosition(chunk.StartPos, chunk.Length);
            }
            chunk = items[posStart + 2] as ExpressionChunk;
            if (chunk != null)
            {
                newItem.FunctionName = this.ChunkFromPosition(chunk.StartPos, chunk.Length);
            }
            chunk = items[posStart + 3] as ExpressionChunk;
            if (chunk != null)
            {
                newItem.Content = this.ChunkFromPosition(chunk.StartPos, chunk.Length);
            }
            // With a distance the alias spans from the property start to the end of the numeric
            // chunk: property at 10, distance at 48 with length 3 gives Length 41.
            if (hasNumericValue)
            {
                chunk = items[posStart + 4] as ExpressionChunk;
                if (chunk != null)
                {
                    newItem.DistanceValue = this.ChunkFromPosition(chunk.StartPos, chunk.Length);
                    newItem.Length = chunk.StartPos - newItem.StartPos + chunk.Length;
                }
            }
            else
            {
                // Without a distance, the alias ends at the first ')' after the string content; if
                // none exists, no alias is produced.
                int searchStart = chunk.StartPos + chunk.Length;
                int index = this.expression.IndexOf(')', searchStart);
                if (index == -1)
                {
                    return null;
                }

                newItem.Length = (index - newItem.StartPos) + 1;
            }

            return newItem;
        }

        /// <summary>
        /// Retrieve a generated geometry alias
        /// </summary>
        /// <param name="name">Alias name.</param>
        /// <returns>Return the AliasGeomItem instance.</returns>
        public AliasGeomItem this[string name]
        {
            get
            {
                // Unknown names give null.
                return this.geomAliases[name] as AliasGeomItem;
            }
        }

        /// <summary>
        /// Generate a new geometry alias using the information read from the given base geometry alias.
        /// </summary>
        /// <param name="baseAlias">The base geometry alias.</param>
        /// <returns>Return the new alias.</returns>
        public AliasGeomItem GenerateNewAlias(AliasGeomItem baseAlias)
        {
            // The copy gets a fresh ID and the fake geometry name in place of the property;
            // StartPos and Length are not copied because the new alias is not tied to a span of
            // text.
            AliasGeomItem newItem = new AliasGeomItem(this.GenerateGeomAliasID());
            newItem.PropertyName = this.fakeGeometryName;
            newItem.OperatorName = baseAlias.OperatorName;
            newItem.FunctionName = baseAlias.FunctionName;
            newItem.Content = baseAlias.Content;
            newItem.DistanceValue = baseAlias.DistanceValue;
            this.geomAliases.Add(newItem.Alias, newItem);
            return newItem;
        }

        //check for geometric conditions
        private void CheckForGeometricConditions(ArrayList items)
        {
            // Nothing is done unless the last run produced a function chunk typed as geometry.
            if (!this.hasGeometryFunctions)
            {
                return;
            }
            int propertyIdPos = -1;

            //each valid geometric condition has to have these items: propName + op + func + string value
            int state = 0;
            int idx = 0;

            // State machine over the split chunks: 0, then a geometry Property gives 1 and its
            // index is stored; a geometry Operator with no gap in front gives 2; a geometry
            // Function with no gap gives 3; a String literal gives 4; a numeric Value after 4
            // emits an alias with a distance. Any other chunk after 4 emits an alias without one,
            // and every mismatch returns to 0.
            foreach (ExpressionChunk chunk in items)
            {
                switch (chunk.EvaluatedType)
                {
                    case EvaluatedType.Geometry:
                        if (state == 0)
                        {
                            state = chunk.Type == ExpressionItemType.Property ? 1 : 0;
                        }
                        else if (state == 1)
                        {
                            state = chunk.HasCharInFrontItem == false && chunk.Type == ExpressionItemType.Operator ? 2 : 0;
                        }
                        else if (state == 2)
                        {
                            state = chunk.HasCharInFrontItem == false && chunk.Type == ExpressionItemType.Function ? 3 : 0;
                        }
                        else if (state == 4)
                        {
                            // The chunk that completes a condition is not re-examined as the start
                            // of the next one, even when it is itself a geometry property.
                            AliasGeomItem item = this.GenerateGeomAlias(items, propertyIdPos, false);
                            if (item != null)
                            {
                                this.geometricItems.Add(item);
                                this.geomAliases.Add(item.Alias, item);
                            }
                            state = 0;
                        }
                        else
                        {
                            state = 0;
                        }
                        break;
                    case EvaluatedType.String:
                        if (state == 4)
                        {
                            AliasGeomItem item = this.GenerateGeomAlias(items, propertyIdPos, false);
                            if (item != null)
                            {
                                this.geometricItems.Add(item);
                                this.geomAliases.Add(item.Alias, item);
                            }
                            state = 0;
                        }
                        else
                        {
                            state = state == 3 && chunk.Type == ExpressionItemType.String ? 4 : 0;
                        }
                        break;
                    case EvaluatedType.Numeric:
                        state = state == 4 && chunk.Type == ExpressionItemType.Value ? 5 : 0;
                        if (state == 5)
                        {
                            AliasGeomItem item = this.GenerateGeomAlias(items, propertyIdPos, true);
                            if (item != null)
                            {
                                this.geometricItems.Add(item);
                                this.geomAliases.Add(item.Alias, item);
                            }
                            state = 0;
                        }
                        break;
                    default:
                        if (state == 4)
                        {
                            AliasGeomItem item = this.GenerateGeomAlias(items, propertyIdPos, false);
                            if (item != null)
                            {
                                this.geometricItems.Add(item);
                                this.geomAliases.Add(item.Alias, item);
                            }
                        }
                        state = 0;
                        break;
                }

                if (state == 1)
                {
                    //remember this expression
                    propertyIdPos = idx;
                }

                idx++;
            }

            // A condition still open at the end of the list, meaning property through string with
            // no distance, is emitted here.
            if (state == 4)
            {
                AliasGeomItem item = this.GenerateGeomAlias(items, propertyIdPos, false);
                if (item != null)
                {
                    this.geometricItems.Add(item);
                    this.geomAliases.Add(item.Alias, item);
                }
                state = 0;
            }
        }

        /// <summary>
        /// Check that final result correspond with the expected one
        /// </summary>
        /// <param name="expectedType">The expected result type</param>
        /// <param name="emptyExpressionResult">If the expression is empty and can be considered valid</param>
        /// <param name="providerName">FDO Provider</param>
        public void CheckForMismatches(ExpectedResultType expectedType, bool emptyExpressionResult, string providerName)
        {
            // Only meaningful after ParseExpression with no errors so far; splitting runs and
            // already failed parses are left as they are.
            if (!this.isParsing || !this.canBeEvaluated)
            {
                return;
            }
            // An empty output counts as an Error unless the caller allows empty expressions.
            if (this.expressionItems.Count == 0)
            {
                if (!emptyExpressionResult)
                {
                    DetailedException ex = new DetailedException(
                        LocalizedStrings.GetString("ParserExpressionEmpty"),
                        ExceptionType.Error, -1);
                    this.AddException(ex);
                }
                return;
            }
            // For a provider whose name starts with this prefix, a geometry alias may only appear
            // as the whole expression; combined with anything else it is reported as an Error.
            if (!string.IsNullOrEmpty(providerName) && providerName.StartsWith("Autodesk.FGDB", StringComparison.CurrentCultureIgnoreCase) 
                && this.hasGeometryAliases && this.expressionItems.Count > 1)
            {
                DetailedException ex = new DetailedException(
                        LocalizedStrings.GetString("ParserUnsupportedOperatorWithSpatialOperand"),
                        ExceptionType.Error, -1);
                this.AddException(ex);
                return;
            }
            // Unknown expected type skips the result check entirely.
            if (expectedType != ExpectedResultType.Unknown)
            {
                EvaluatedType rs = this.EvaluateResult();
                if (!ValidateResultType(expectedType, rs))
                {
                    DetailedException ex = new DetailedException(
                        String.Format(LocalizedStrings.GetString("ParserMismatchResult"),
                        LocalizedStrings.GetString("Parser" + (ConvertExpectedResultType(expectedType).ToString())), LocalizedStrings.GetString("Parser" + rs.ToString())),
                        ExceptionType.Error, -1);
                    this.AddException(ex);
                }
            }
        }

        /// <summary>
        /// Evaluate the compiled items
        /// </summary>
        /// <returns>Return the EvaluatedType type as result.</returns>
        public EvaluatedType EvaluateResult()
        {
            // Returns Unknown unless a parse has produced items without errors.
            if (!this.isParsing || !this.canBeEvaluated || this.expressionItems.Count == 0)
            {
                return EvaluatedType.Unknown;
            }

            Stack items = new Stack();
            // Enumerating the output stack gives newest first; pushing into a second stack and
            // enumerating that restores the postfix order in which chunks were produced.
            foreach (ExpressionChunk chunk in this.expressionItems)
            {
                items.Push(chunk);
            }
            Stack result = new Stack();
            try
            {
                foreach (ExpressionChunk chnk in items)
                {
                    ExpressionItemType type = chnk.Type;
                    switch (type)
                    {
                        case ExpressionItemType.Value:
                        case ExpressionItemType.String:
                        case ExpressionItemType.Property:
                        case ExpressionItemType.Constant:
                        case ExpressionItemType.GeometryAlias:
                            result.Push(chnk);
                            break;
                        case ExpressionItemType.Function:
                            {
                                bool canEvaluate = false;
                                // Arguments are popped in reverse so that args[0] is the first
                                // argument: for f(a, b) the stack holds a then b, b fills index 1
                                // and a index 0.
                                EvaluatedType[] args = new EvaluatedType[chnk.ArgCount];
                                object[] valsArg = new object[chnk.ArgCount];
                                if (chnk.ArgCount > 0)
                                {
                                    for (int i = chnk.ArgCount - 1; i >= 0; i--)
                                    {
                                        ExpressionChunk arg = result.Pop() as ExpressionChunk;
                                        if (arg != null)
                                        {
                                            // Actual values are passed only for literal arguments
                                            // with a known position: strings without their first
                                            // and last characters (the quotes) and numbers parsed
                                            // with the invariant culture; others give null.
                                            if (arg.StartPos != -1 && (arg.Type == ExpressionItemType.Value || arg.Type == ExpressionItemType.String
                                                || arg.Type == ExpressionItemType.Constant))
                                            {
                                                canEvaluate = true;
                                                if (arg.EvaluatedType == EvaluatedType.String)
                                                {
                                                    valsArg[i] = this.expression.Substring(arg.StartPos + 1, arg.Length - 2);
                                                }
                                                else if (arg.EvaluatedType == EvaluatedType.Numeric)
                                                {
                                                    double numVal = 0;
                                                    if (!double.TryParse(this.expression.Substring(arg.StartPos, arg.Length),
                                                        NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                                        NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                                                        NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
                                                        NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out numVal))
                                                    {
                                                        valsArg[i] = null;
                                                    }
                                                    else
                                                    {
                                                        valsArg[i] = numVal;
                                                    }
                                                }
                                                else
                                                {
                                                    valsArg[i] = null;
                                                }
                                            }
                                            else
                                            {
                                                valsArg[i] = null;
                                            }
                                            args[i] = arg.EvaluatedType;
                                        }
                                        else
                                        {
                                            args[i] = EvaluatedType.None;
                                        }
                                    }

                                    // When no argument is a literal, the values array is replaced
                                    // by null, so the function definition sees null rather than an
                                    // array of nulls.
                                    if (!canEvaluate)
                                    {
                                        valsArg = null;
                                    }
                                }

                                ExpressionChunk res = this.EvaluateOperation(chnk, args, valsArg);
                                if (res == null)
                                {
                                    return EvaluatedType.Unknown;
                                }
                                else
                                {
                                    result.Push(res);
                                }
                            }
                            break;
                        case ExpressionItemType.Operator:
                            {
                                EvaluatedType[] args = new EvaluatedType[chnk.ArgCount];
                                // Operators get only argument types, never values.
                                if (chnk.ArgCount > 0)
                                {
                                    for (int i = chnk.ArgCount - 1; i >= 0; i--)
                                    {
                                        ExpressionChunk arg = result.Pop() as ExpressionChunk;
                                        args[i] = arg != null ? arg.EvaluatedType : EvaluatedType.None;
                                    }
                                }

                                ExpressionChunk res = this.EvaluateOperation(chnk, args, null);
                                if (res == null)
                                {
                                    return EvaluatedType.Unknown;
                                }
                                else
                                {
                                    result.Push(res);
                                }
                            }
                            break;
                        default:
                            // Any other chunk type, such as a leftover bracket, is a Critical
                            // error; AddException throws it, the catch below records an extra
                            // Error, and evaluation stops there.
                            string val = (this.expression.Substring(chnk.StartPos, chnk.Length));
                            DetailedException ex = new DetailedException(
                                String.Format(LocalizedStrings.GetString("ParserMissingDataEntryValue"), val, (chnk.StartPos + this.offset)),
                                ExceptionType.Critical, chnk.StartPos + this.offset);
                            this.AddException(ex);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DetailedException dEx = new DetailedException(
                    LocalizedStrings.GetString("ParserUnexpectedException") + ex.Message,
                    ExceptionType.Error, -1);
                this.AddException(dEx);
            }

            EvaluatedType finalResult = EvaluatedType.None;
            // Only the top of the result stack is used; anything left below it is ignored.
            if (result.Count > 0)
            {
                ExpressionChunk it = result.Pop() as ExpressionChunk;
                finalResult = it != null ? it.EvaluatedType : EvaluatedType.None;
            }
            return finalResult == EvaluatedType.None ? EvaluatedType.Unknown : finalResult;
        }

        /// <summary>
        /// Parse an expression
        /// </summary>
        /// <param name="expression">The expression</param>
        public void ParseExpression(string expression)
        {
            this.Clean();
            if (expression == null || expression.Length == 0)
            {
                this.expression = "";
                return;
            }

            this.offset = 0;
            this.expression = expression;
            // The base LinkItemInfo is required by the item-type accessors that the parse relies
            // on.
            this.itemLinks.Push(new LinkItemInfo());
            this.defaultCompiler = CompilerType.General;
            // Resolves to the General state; since Clean dropped the cached compiler, its state
            // object is reset on first use.
            this.ActiveState = CompilerType.Default;
            this.isParsing = true;

            this.ProcessExpression();
        }

        /// <summary>
        /// Parse an expression
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <param name="offset">The expression offset.</param>
        public void ParseExpression(string expression, int offset)
        {
            this.Clean();
            if (expression == null || expression.Length == 0)
            {
                this.expression = "";
                return;
            }

            // The offset is only added to reported positions; chunk positions stay relative to the
            // given text.
            this.offset = offset;
            this.expression = expression;
            this.itemLinks.Push(new LinkItemInfo());
            this.defaultCompiler = CompilerType.General;
            this.ActiveState = CompilerType.Default;
            this.isParsing = true;

            this.ProcessExpression();
        }

        /// <summary>
        /// Split an expression in component items
        /// </summary>
        /// <param name="expression">The expression</param>
        public void SplitExpression(string expression)
        {
            this.Clean();
            if (expression == null || expression.Length == 0)
            {
                this.expression = "";
                return;
            }

            this.offset = 0;
            this.expression = expression;
            this.itemLinks.Push(new LinkItemInfo());
            // Splitting uses the Splitter state and turns parsing mode off, so problems are
            // neither recorded nor thrown.
            this.defaultCompiler = CompilerType.Splitter;
            this.ActiveState = CompilerType.Default;
            this.isParsing = false;

            this.ProcessExpression();
        }

        /// <summary>
        /// Get a split of an expression in component items
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <returns>Return an ArrayList with the output ExpressionChunk items.</returns>
        public ArrayList GetSplitExpression(string expression)
        {
            return GetSplitExpression(expression, false);
        }

        /// <summary>
        /// Get a split of an expression in component items
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <param name="checkForGeometries">flag that should be checked for geometries</param>
        /// <returns>Return an ArrayList with the output ExpressionChunk items.</returns>
        public ArrayList GetSplitExpression(string expression, bool checkForGeometries)
        {
            return GetSplitExpression(expression, checkForGeometries, false);
        }

        /// <summary>
        /// Get a split of an expression in component items
        /// </summary>
        /// <param name="expression">The expression</param>
        /// <param name="checkForGeometries">flag that should be checked for geometries</param>
        /// <param name="processBrackets">flag that should add brackets too in the list of items</param>
        /// <returns>Return an ArrayList with the output ExpressionChunk items.</returns>
        public ArrayList GetSplitExpression(string expression, bool checkForGeometries, bool processBrackets)
        {
            ArrayList list = new ArrayList();
            this.Clean();
            if (string.IsNullOrEmpty(expression))
            {
                this.expression = "";
                return list;
            }

            this.offset = 0;
            this.expression = expression;
            this.itemLinks.Push(new LinkItemInfo());
            this.defaultCompiler = CompilerType.Splitter;
            this.ActiveState = CompilerType.Default;
            if (processBrackets)
            {
                // Must come before the run; it fetches the Splitter state now so brackets are
                // output as items during this run.
                this.ActiveCompiler.ForceAddBracketsAsItems(true);
            }
            this.isParsing = false;
            this.ProcessExpression();

            if (this.expressionItems.Count > 0)
            {
                //revert the items
                list.AddRange(this.expressionItems);
                // The output stack lists newest first, so reversing gives production order, which
                // in splitting mode follows the text.
                list.Reverse();

                //convert to geometric chunks
                if (checkForGeometries)
                {
                    this.CheckForGeometricConditions(list);
                }
            }

            this.defaultCompiler = CompilerType.Splitter;
            // Turns bracket output off on the active state object again, so later runs start
            // without it.
            this.ActiveCompiler.ForceAddBracketsAsItems(false);
            return list;
        }

        /// <summary>
        /// Validate an expression
        /// </summary>
        /// <param name="idExpression">The id for the expression to be stored</param>
        /// <param name="expression">The expression</param>
        /// <param name="generatedAliases">The generated aliases that will be used in the expression</param>
        /// <returns>Return an IExpressionItem instance.</returns>
        public IExpressionItem GetExpression(int idExpression, string expression, Hashtable generatedAliases)
        {
            // Splits with geometry detection so that aliases exist for the rebuild below.
            ArrayList chunks = this.GetSplitExpression(expression, true);

            if (chunks.Count == 0)
            {
                return null;
            }

            //sort the chunks by start pos
            chunks.Sort(new ExpressionChunkComparer());

            Expression newExpression = new Expression(idExpression);
            ArrayList expressions = new ArrayList();

            //split the expression and update the geometry properties
            int exprLen = expression.Length;
            int currentChunkIndex = 0;
            ExpressionChunk currentChunk = chunks[currentChunkIndex] as ExpressionChunk;
            string stmt = "";
            bool setSpace = false;
            bool canSplit = false;
            int bracketsCount = 0;
            // Rebuilds the text chunk by chunk with single spaces: chunk text is copied, operators
            // uppercased, and between chunks only brackets and commas are kept. Example: "a=1 and
            // b=2 or c=3" gives a group of "a = 1" and "b = 2", then a group of "c = 3".
            for (int idx = 0; idx < exprLen; idx++)
            {
                char chr = expression[idx];
                if (currentChunk != null && idx == currentChunk.StartPos)
                {
                    bool isValid = true;
                    // canSplit is true while inside brackets and then blocks splitting, so logical
                    // operators inside a function call stay in the statement.
                    if (!canSplit && currentChunk.Type == ExpressionItemType.Operator)
                    {
                        // A top-level AND closes the current statement and adds it to the current
                        // group; the operator itself is not written.
                        if (currentChunk.Precedence == PrecedenceType.LogicalAnd)
                        {
                            Expression item = new Expression(stmt);
                            expressions.Add(item);
                            stmt = "";
                            setSpace = false;
                            isValid = false;
                        }
                        else if (currentChunk.Precedence == PrecedenceType.LogicalOr)
                        {
                            Expression item = new Expression(stmt);
                            expressions.Add(item);
                            newExpression.AddExpressionItem(Expression.GenerateExpression(expressions));
                            expressions.Clear();
                            stmt = "";
                            setSpace = false;
                            isValid = false;
                        }
                    }
                    if (isValid)
                    {
                        if (setSpace)
                        {
                            stmt += " ";
                        }
                        if (currentChunk.Type == ExpressionItemType.Operator)
                        {
                            stmt += (expression.Substring(currentChunk.StartPos, currentChunk.Length)).ToUpper();
                        }
                        else if (currentChunk.Type == ExpressionItemType.GeometryAlias)
                        {
                            string aliasName = expression.Substring(currentChunk.StartPos, currentChunk.Length);
                            // A geometry alias is written as its fake alias name and registered in
                            // generatedAliases, which must not be null when the text holds a
                            // resolvable alias. If another item already uses that fake name, this
                            // item is removed from the alias table.
                            AliasGeomItem item = this[ExpressionParser.GetAliasFromFullName(aliasName)];
                            if (item != null)
                            {
                                string fakeAlias = item.GetFakeAliasName(this.fakeGeometryName);
                                if (!generatedAliases.Contains(fakeAlias))
                                {
                                    generatedAliases.Add(fakeAlias, item);
                                }
                                else if (!item.Equals(generatedAliases[fakeAlias]))
                                {
                                    //this alias should not exist in the cache
                                    this.geomAliases.Remove(item.Alias);
                                }
                                stmt += fakeAlias;
                            }
                            else
                            {
                                stmt += aliasName;
                            }
                        }
                        else
                        {
                            stmt += (expression.Substring(currentChunk.StartPos, currentChunk.Length));
                        }
                        setSpace = true;
                    }
                    else
                    {
                        setSpace = false;
                    }
                    // Jumps to the chunk's last character so the loop continues right after it.
                    idx = currentChunk.StartPos + currentChunk.Length - 1;
                    currentChunkIndex++;
                    currentChunk = currentChunkIndex < chunks.Count ? chunks[currentChunkIndex] as ExpressionChunk : null;
                }
                else if (chr != ' ' && chr != '\n' && chr != '\r' && chr != '\t')
                {
                    if (chr == '(')
                    {
                        stmt += (setSpace ? " (" : "(");
                        bracketsCount++;
                        // A bracket is counted so canSplit returns to false only once every opened
                        // bracket has been closed.
                        canSplit = true; //a expression inside method can not be split
                        setSpace = true;
                    }
                    else if (chr == ')')
                    {
                        stmt += (setSpace ? " )" : ")");
                        bracketsCount--;
                        canSplit = bracketsCount != 0;
                        setSpace = true;
                    }
                    else if (chr == ',')
                    {
                        stmt += ", "; //coma should not need an space before it
                    }
                }
            }

            // The last statement joins the open group, which is then added to the result.
            if (stmt.Length > 0)
            {
                Expression item = new Expression(stmt);
                expressions.Add(item);
                newExpression.AddExpressionItem(Expression.GenerateExpression(expressions));
                expressions.Clear();
            }

            // Reached when the text ends with a logical AND, so the last group has statements but
            // no pending text.
            if (expressions.Count > 0)
            {
                newExpression.AddExpressionItem(Expression.GenerateExpression(expressions));
            }

            return newExpression;
        }

        /// <summary>
        /// Remove the geometry alias corresponding with the aliasName from the memory.
        /// </summary>
        /// <param name="aliasName">The alias to be removed.</param>
        public void RemoveAliasFromCache(string aliasName)
        {
            // Removes only a name that is present.
            if (this.geomAliases.Contains(aliasName))
            {
                this.geomAliases.Remove(aliasName);
            }
        }

    }
}
