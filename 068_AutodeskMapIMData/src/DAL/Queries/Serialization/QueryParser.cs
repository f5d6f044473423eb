using System.Collections.Generic;
using Antlr.Runtime;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization;

[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.2-rc1")]
[System.CLSCompliant(false)]
public class QueryParser : Parser
{
    public const int EOF = -1;

    // tokens
    public const int AGGREGATE_COUNT_STAR = 4;
    public const int AGGREGATE_MAX = 5;
    public const int AGGREGATE_MIN = 6;
    public const int AGGREGATE_SUM = 7;
    public const int ALL = 8;
    public const int AND = 9;
    public const int AS = 10;
    public const int ASC = 11;
    public const int BETWEEN = 12;
    public const int BY = 13;
    public const int CASE = 14;
    public const int COMMIT = 15;
    public const int DELETE = 16;
    public const int DESC = 17;
    public const int DISTINCT = 18;
    public const int ELSE = 19;
    public const int END = 20;
    public const int EXISTS = 21;
    public const int FALSE = 22;
    public const int FROM = 23;
    public const int FUNC_ABS = 24;
    public const int FUNC_LOWER = 25;
    public const int FUNC_TRIM = 26;
    public const int FUNC_UPPER = 27;
    public const int F_DIGIT = 28;
    public const int F_DOUBLE_QUOTE = 29;
    public const int F_EXPONENT = 30;
    public const int F_HEXDIGIT = 31;
    public const int F_INTEGER = 32;
    public const int F_LETTER = 33;
    public const int F_NEWLINE = 34;
    public const int F_NOT_DOUBLE_QUOTE = 35;
    public const int F_NOT_SINGLE_QUOTE = 36;
    public const int F_SINGLE_QUOTE = 37;
    public const int F_WHITESPACE = 38;
    public const int GEOMFROMTEXT = 39;
    public const int IDENTIFIER = 40;
    public const int IN = 41;
    public const int INNER = 42;
    public const int INSERT = 43;
    public const int IS = 44;
    public const int JOIN = 45;
    public const int LEFT = 46;
    public const int LIKE = 47;
    public const int LIMIT = 48;
    public const int L_BLOB = 49;
    public const int L_DATETIME = 50;
    public const int L_INTEGER = 51;
    public const int L_REAL = 52;
    public const int L_STRING = 53;
    public const int NEWLINE = 54;
    public const int NOT = 55;
    public const int NULL = 56;
    public const int ON = 57;
    public const int OR = 58;
    public const int ORDER = 59;
    public const int OUTER = 60;
    public const int PARAMETER = 61;
    public const int RIGHT = 62;
    public const int ROLLBACK = 63;
    public const int SELECT = 64;
    public const int SET = 65;
    public const int SP_CONTAINS = 66;
    public const int SP_COVEREDBY = 67;
    public const int SP_COVERS = 68;
    public const int SP_ENVELOPEINTERSECT = 69;
    public const int SP_EQUALS = 70;
    public const int SP_INSIDE = 71;
    public const int SP_INTERSECTS = 72;
    public const int SP_OVERLAPBDYDISJOINT = 73;
    public const int SP_OVERLAPBDYINTERSECT = 74;
    public const int SP_TOUCHES = 75;
    public const int SP_WITHINDISTANCE = 76;
    public const int S_BRACKETCLOSE = 77;
    public const int S_BRACKETOPEN = 78;
    public const int S_COMMA = 79;
    public const int S_CONCATENATE = 80;
    public const int S_DIFFERENT = 81;
    public const int S_EQUAL = 82;
    public const int S_LESSTHAN = 83;
    public const int S_LESSTHANOREQUAL = 84;
    public const int S_MINUS = 85;
    public const int S_MORETHAN = 86;
    public const int S_MORETHANOREQUAL = 87;
    public const int S_NOTEQUAL = 88;
    public const int S_PLUS = 89;
    public const int S_POINT = 90;
    public const int S_SLASH = 91;
    public const int S_STAR = 92;
    public const int THEN = 93;
    public const int TRUE = 94;
    public const int UNION = 95;
    public const int UPDATE = 96;
    public const int VALUES = 97;
    public const int WHEN = 98;
    public const int WHERE = 99;
    public const int WHITESPACE = 100;

    internal static readonly string[] tokenNames = new string[]
    {
        "<invalid>", "<EOR>", "<DOWN>", "<UP>", "AGGREGATE_COUNT_STAR",
        "AGGREGATE_MAX", "AGGREGATE_MIN", "AGGREGATE_SUM", "ALL", "AND", "AS",
        "ASC", "BETWEEN", "BY", "CASE", "COMMIT", "DELETE", "DESC", "DISTINCT",
        "ELSE", "END", "EXISTS", "FALSE", "FROM", "FUNC_ABS", "FUNC_LOWER",
        "FUNC_TRIM", "FUNC_UPPER", "F_DIGIT", "F_DOUBLE_QUOTE", "F_EXPONENT",
        "F_HEXDIGIT", "F_INTEGER", "F_LETTER", "F_NEWLINE",
        "F_NOT_DOUBLE_QUOTE", "F_NOT_SINGLE_QUOTE", "F_SINGLE_QUOTE",
        "F_WHITESPACE", "GEOMFROMTEXT", "IDENTIFIER", "IN", "INNER", "INSERT",
        "IS", "JOIN", "LEFT", "LIKE", "LIMIT", "L_BLOB", "L_DATETIME",
        "L_INTEGER", "L_REAL", "L_STRING", "NEWLINE", "NOT", "NULL", "ON", "OR",
        "ORDER", "OUTER", "PARAMETER", "RIGHT", "ROLLBACK", "SELECT", "SET",
        "SP_CONTAINS", "SP_COVEREDBY", "SP_COVERS", "SP_ENVELOPEINTERSECT",
        "SP_EQUALS", "SP_INSIDE", "SP_INTERSECTS", "SP_OVERLAPBDYDISJOINT",
        "SP_OVERLAPBDYINTERSECT", "SP_TOUCHES", "SP_WITHINDISTANCE",
        "S_BRACKETCLOSE", "S_BRACKETOPEN", "S_COMMA", "S_CONCATENATE",
        "S_DIFFERENT", "S_EQUAL", "S_LESSTHAN", "S_LESSTHANOREQUAL", "S_MINUS",
        "S_MORETHAN", "S_MORETHANOREQUAL", "S_NOTEQUAL", "S_PLUS", "S_POINT",
        "S_SLASH", "S_STAR", "THEN", "TRUE", "UNION", "UPDATE", "VALUES",
        "WHEN", "WHERE", "WHITESPACE"
    };

    public QueryParser(ITokenStream input)
        : this(input, new RecognizerSharedState())
    {
    }

    public QueryParser(ITokenStream input, RecognizerSharedState state)
        : base(input, state)
    {
    }

    public override string[] TokenNames
    {
        get { return QueryParser.tokenNames; }
    }

    public override string GrammarFileName
    {
        get { return "DAL\\Queries\\Serialization\\Query.g"; }
    }

    private static readonly bool[] decisionCanBacktrack = new bool[0];

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void OnCreated() { }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule(string ruleName, int ruleIndex) { }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule(string ruleName, int ruleIndex) { }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_query() { }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_query() { }

    [GrammarRule("query")]
    public Query query()
    {
        Query retval = null;

        List<AbstractExpression> expressionList2 = null;
        List<QTable> tableList3 = null;
        Condition condition4 = null;
        List<OrderByExpression> orderList5 = null;
        Autodesk.Map.IM.Data.DAL.Queries.Support.Join join6 = null;
        long limit6 = 0L;

        bool distinct = false;
        List<Autodesk.Map.IM.Data.DAL.Queries.Support.Join> joins = new List<Autodesk.Map.IM.Data.DAL.Queries.Support.Join>();
        long? limitValue = null;

        try
        {
            Match(input, SELECT, Follow._SELECT_in_query1253);
            if (state.failed) return retval;

            if (input.LA(1) == DISTINCT)
            {
                Match(input, DISTINCT, Follow._DISTINCT_in_query1258);
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    distinct = true;
                }
            }

            PushFollow(Follow._expressionList_in_query1285);
            expressionList2 = expressionList();
            PopFollow();
            if (state.failed) return retval;

            Match(input, FROM, Follow._FROM_in_query1288);
            if (state.failed) return retval;

            PushFollow(Follow._tableList_in_query1292);
            tableList3 = tableList();
            PopFollow();
            if (state.failed) return retval;

            while (input.LA(1) == INNER)
            {
                PushFollow(Follow._join_in_query1297);
                join6 = join();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    joins.Add(join6);
                }
            }

            if (input.LA(1) == WHERE)
            {
                Match(input, WHERE, Follow._WHERE_in_query1326);
                if (state.failed) return retval;
                PushFollow(Follow._condition_in_query1330);
                condition4 = condition();
                PopFollow();
                if (state.failed) return retval;
            }

            if (input.LA(1) == ORDER)
            {
                Match(input, ORDER, Follow._ORDER_in_query1338);
                if (state.failed) return retval;
                Match(input, BY, Follow._BY_in_query1340);
                if (state.failed) return retval;
                PushFollow(Follow._orderList_in_query1344);
                orderList5 = orderList();
                PopFollow();
                if (state.failed) return retval;
            }

            if (input.LA(1) == LIMIT)
            {
                PushFollow(Follow._limit_in_query1352);
                limit6 = limit();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    limitValue = limit6;
                }
            }

            if (state.backtracking == 0)
            {
                retval = Query.Create(expressionList2.ToArray(), distinct, tableList3.ToArray(), (joins.Count == 0) ? null : joins.ToArray(), condition4, (orderList5 == null) ? null : orderList5.ToArray(), limitValue);
            }

            Match(input, EOF, Follow._EOF_in_query1401);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionList() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionList() {}

    [GrammarRule("expressionList")]
    private List<AbstractExpression> expressionList()
    {
        AbstractExpression expression7 = null;
        AbstractExpression expression8 = null;

        List<AbstractExpression> retval = new List<AbstractExpression>();

        try
        {
            PushFollow(Follow._expression_in_expressionList1422);
            expression7 = expression();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval.Add(expression7);
            }

            while (input.LA(1) == S_COMMA)
            {
                Match(input, S_COMMA, Follow._S_COMMA_in_expressionList1444);
                if (state.failed) return retval;
                PushFollow(Follow._expression_in_expressionList1448);
                expression8 = expression();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval.Add(expression8);
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionEOF() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionEOF() {}

    [GrammarRule("expressionEOF")]
    public AbstractExpression expressionEOF()
    {
        AbstractExpression retval = null;
        AbstractExpression expression9 = null;

        try
        {
            PushFollow(Follow._expression_in_expressionEOF1482);
            expression9 = expression();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = expression9;
            }
            Match(input, EOF, Follow._EOF_in_expressionEOF1503);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expression() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expression() {}

    [GrammarRule("expression")]
    private AbstractExpression expression()
    {
        AbstractExpression retval = null;
        AbstractExpression expressionMultDiv10 = null;
        AbstractExpression expressionMultDiv11 = null;

        try
        {
            PushFollow(Follow._expressionMultDiv_in_expression1517);
            expressionMultDiv10 = expressionMultDiv();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = expressionMultDiv10;
            }

            while (true)
            {
                int LA8_0 = input.LA(1);
                if (LA8_0 != S_CONCATENATE && LA8_0 != S_MINUS && LA8_0 != S_PLUS)
                {
                    break;
                }

                int alt7 = 3;
                switch (input.LA(1))
                {
                    case S_MINUS:
                        alt7 = 2;
                        break;
                    case S_CONCATENATE:
                        alt7 = 3;
                        break;
                    case S_PLUS:
                        alt7 = 1;
                        break;
                    default:
                        if (state.backtracking > 0) { state.failed = true; return retval; }
                        throw new NoViableAltException("", 7, 0, input, 1);
                }

                switch (alt7)
                {
                    case 1:
                        Match(input, S_PLUS, Follow._S_PLUS_in_expression1539);
                        if (state.failed) return retval;
                        PushFollow(Follow._expressionMultDiv_in_expression1543);
                        expressionMultDiv11 = expressionMultDiv();
                        PopFollow();
                        if (state.failed) return retval;
                        if (state.backtracking == 0)
                        {
                            retval = Expression.Add(retval, expressionMultDiv11);
                        }
                        break;
                    case 2:
                        Match(input, S_MINUS, Follow._S_MINUS_in_expression1561);
                        if (state.failed) return retval;
                        PushFollow(Follow._expressionMultDiv_in_expression1565);
                        expressionMultDiv11 = expressionMultDiv();
                        PopFollow();
                        if (state.failed) return retval;
                        if (state.backtracking == 0)
                        {
                            retval = Expression.Subtract(retval, expressionMultDiv11);
                        }
                        break;
                    case 3:
                        Match(input, S_CONCATENATE, Follow._S_CONCATENATE_in_expression1583);
                        if (state.failed) return retval;
                        PushFollow(Follow._expressionMultDiv_in_expression1587);
                        expressionMultDiv11 = expressionMultDiv();
                        PopFollow();
                        if (state.failed) return retval;
                        if (state.backtracking == 0)
                        {
                            retval = Expression.Concatenate(retval, expressionMultDiv11);
                        }
                        break;
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionMultDiv() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionMultDiv() {}

    [GrammarRule("expressionMultDiv")]
    private AbstractExpression expressionMultDiv()
    {
        AbstractExpression retval = null;
        AbstractExpression expressionMinus12 = null;
        AbstractExpression expressionMinus13 = null;

        try
        {
            PushFollow(Follow._expressionMinus_in_expressionMultDiv1616);
            expressionMinus12 = expressionMinus();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = expressionMinus12;
            }

            while (true)
            {
                int LA10_0 = input.LA(1);
                if (!(LA10_0 >= S_SLASH && LA10_0 <= S_STAR))
                {
                    break;
                }

                int alt9 = 2;
                int LA9_0 = input.LA(1);
                if (LA9_0 == S_STAR)
                {
                    alt9 = 1;
                }
                else if (LA9_0 == S_SLASH)
                {
                    alt9 = 2;
                }
                else
                {
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new NoViableAltException("", 9, 0, input, 1);
                }

                switch (alt9)
                {
                    case 1:
                        Match(input, S_STAR, Follow._S_STAR_in_expressionMultDiv1639);
                        if (state.failed) return retval;
                        PushFollow(Follow._expressionMinus_in_expressionMultDiv1643);
                        expressionMinus13 = expressionMinus();
                        PopFollow();
                        if (state.failed) return retval;
                        if (state.backtracking == 0)
                        {
                            retval = Expression.Multiply(retval, expressionMinus13);
                        }
                        break;
                    case 2:
                        Match(input, S_SLASH, Follow._S_SLASH_in_expressionMultDiv1662);
                        if (state.failed) return retval;
                        PushFollow(Follow._expressionMinus_in_expressionMultDiv1666);
                        expressionMinus13 = expressionMinus();
                        PopFollow();
                        if (state.failed) return retval;
                        if (state.backtracking == 0)
                        {
                            retval = Expression.Divide(retval, expressionMinus13);
                        }
                        break;
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionMinus() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionMinus() {}

    [GrammarRule("expressionMinus")]
    private AbstractExpression expressionMinus()
    {
        AbstractExpression retval = null;

        IToken t = null;

        Expression expressionStringFunction14 = null;
        QField field15 = null;
        Expression expressionAggregateFunction16 = null;
        AbstractExpression expressionMathFunction17 = null;
        AbstractExpression expressionCaseWhen18 = null;
        AbstractExpression expression19 = null;

        int negate = 0;
        Literal literal20 = null;

        try
        {
            int alt14 = 7;
            switch (input.LA(1))
            {
                case NULL:
                    alt14 = 1;
                    break;
                case L_BLOB:
                    alt14 = 2;
                    break;
                case L_DATETIME:
                    alt14 = 3;
                    break;
                case GEOMFROMTEXT:
                    alt14 = 4;
                    break;
                case L_STRING:
                    alt14 = 5;
                    break;
                case FUNC_LOWER:
                case FUNC_TRIM:
                case FUNC_UPPER:
                    alt14 = 6;
                    break;
                case AGGREGATE_COUNT_STAR:
                case AGGREGATE_MAX:
                case AGGREGATE_MIN:
                case AGGREGATE_SUM:
                case CASE:
                case FUNC_ABS:
                case IDENTIFIER:
                case L_INTEGER:
                case L_REAL:
                case PARAMETER:
                case S_BRACKETOPEN:
                case S_MINUS:
                case S_PLUS:
                    alt14 = 7;
                    break;
                default:
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new NoViableAltException("", 14, 0, input, 1);
            }

            switch (alt14)
            {
                case 1:
                    Match(input, NULL, Follow._NULL_in_expressionMinus1712);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Expression.Constant((object)null);
                    }
                    break;
                case 2:
                    t = (IToken)Match(input, L_BLOB, Follow._L_BLOB_in_expressionMinus1739);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        literal20 = new BlobLiteral(t);
                    }
                    break;
                case 3:
                    t = (IToken)Match(input, L_DATETIME, Follow._L_DATETIME_in_expressionMinus1765);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        literal20 = new DateTimeLiteral(t);
                    }
                    break;
                case 4:
                    Match(input, GEOMFROMTEXT, Follow._GEOMFROMTEXT_in_expressionMinus1788);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionMinus1790);
                    if (state.failed) return retval;
                    t = (IToken)Match(input, L_STRING, Follow._L_STRING_in_expressionMinus1794);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_expressionMinus1796);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        literal20 = new GeometryLiteral(t);
                    }
                    break;
                case 5:
                    t = (IToken)Match(input, L_STRING, Follow._L_STRING_in_expressionMinus1807);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        literal20 = new StringLiteral(t);
                    }
                    break;
                case 6:
                    PushFollow(Follow._expressionStringFunction_in_expressionMinus1830);
                    expressionStringFunction14 = expressionStringFunction();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = expressionStringFunction14;
                    }
                    break;
                case 7:
                    int alt11 = 3;
                    int LA11_0 = input.LA(1);
                    if (LA11_0 == S_PLUS)
                    {
                        alt11 = 1;
                    }
                    else if (LA11_0 == S_MINUS)
                    {
                        alt11 = 2;
                    }

                    switch (alt11)
                    {
                        case 1:
                            Match(input, S_PLUS, Follow._S_PLUS_in_expressionMinus1851);
                            if (state.failed) return retval;
                            break;
                        case 2:
                            int cnt12 = 0;
                            while (true)
                            {
                                if (input.LA(1) == S_MINUS)
                                {
                                    Match(input, S_MINUS, Follow._S_MINUS_in_expressionMinus1856);
                                    if (state.failed) return retval;
                                    if (state.backtracking == 0)
                                    {
                                        negate++;
                                    }
                                }
                                else
                                {
                                    if (cnt12 >= 1) break;
                                    if (state.backtracking > 0) { state.failed = true; return retval; }
                                    throw new EarlyExitException(11, input);
                                }
                                cnt12++;
                            }
                            break;
                    }

                    int alt13 = 8;
                    switch (input.LA(1))
                    {
                        case L_INTEGER:
                            alt13 = 1;
                            break;
                        case L_REAL:
                            alt13 = 2;
                            break;
                        case PARAMETER:
                            alt13 = 3;
                            break;
                        case IDENTIFIER:
                            alt13 = 4;
                            break;
                        case AGGREGATE_COUNT_STAR:
                        case AGGREGATE_MAX:
                        case AGGREGATE_MIN:
                        case AGGREGATE_SUM:
                            alt13 = 5;
                            break;
                        case FUNC_ABS:
                            alt13 = 6;
                            break;
                        case CASE:
                            alt13 = 7;
                            break;
                        case S_BRACKETOPEN:
                            alt13 = 8;
                            break;
                        default:
                            if (state.backtracking > 0) { state.failed = true; return retval; }
                            throw new NoViableAltException("", 13, 0, input, 1);
                    }

                    switch (alt13)
                    {
                        case 1:
                            t = (IToken)Match(input, L_INTEGER, Follow._L_INTEGER_in_expressionMinus1901);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                literal20 = new IntegerLiteral(t);
                            }
                            break;
                        case 2:
                            t = (IToken)Match(input, L_REAL, Follow._L_REAL_in_expressionMinus1929);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                literal20 = new RealLiteral(t);
                            }
                            break;
                        case 3:
                            t = (IToken)Match(input, PARAMETER, Follow._PARAMETER_in_expressionMinus1958);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = new Parameter(GetParameterName(t));
                            }
                            break;
                        case 4:
                            PushFollow(Follow._field_in_expressionMinus1984);
                            field15 = field();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = field15;
                            }
                            break;
                        case 5:
                            PushFollow(Follow._expressionAggregateFunction_in_expressionMinus2012);
                            expressionAggregateFunction16 = expressionAggregateFunction();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = expressionAggregateFunction16;
                            }
                            break;
                        case 6:
                            PushFollow(Follow._expressionMathFunction_in_expressionMinus2033);
                            expressionMathFunction17 = expressionMathFunction();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = expressionMathFunction17;
                            }
                            break;
                        case 7:
                            PushFollow(Follow._expressionCaseWhen_in_expressionMinus2056);
                            expressionCaseWhen18 = expressionCaseWhen();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = expressionCaseWhen18;
                            }
                            break;
                        case 8:
                            Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionMinus2080);
                            if (state.failed) return retval;
                            PushFollow(Follow._expression_in_expressionMinus2082);
                            expression19 = expression();
                            PopFollow();
                            if (state.failed) return retval;
                            Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_expressionMinus2084);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = expression19;
                            }
                            break;
                    }
                    break;
            }

            if (state.backtracking == 0)
            {
                retval = CreateExpression(retval, literal20, negate);
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionStringFunction() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionStringFunction() {}

    [GrammarRule("expressionStringFunction")]
    private Expression expressionStringFunction()
    {
        Expression retval = null;
        AbstractExpression expression21 = null;

        try
        {
            int alt15 = 3;
            switch (input.LA(1))
            {
                case FUNC_LOWER:
                    alt15 = 1;
                    break;
                case FUNC_TRIM:
                    alt15 = 2;
                    break;
                case FUNC_UPPER:
                    alt15 = 3;
                    break;
                default:
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new NoViableAltException("", 15, 0, input, 1);
            }

            switch (alt15)
            {
                case 1:
                    Match(input, FUNC_LOWER, Follow._FUNC_LOWER_in_expressionStringFunction2131);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionStringFunction2133);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_expressionStringFunction2137);
                    expression21 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Expression.Lower(expression21);
                    }
                    break;
                case 2:
                    Match(input, FUNC_TRIM, Follow._FUNC_TRIM_in_expressionStringFunction2152);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionStringFunction2154);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_expressionStringFunction2158);
                    expression21 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Expression.Trim(expression21);
                    }
                    break;
                case 3:
                    Match(input, FUNC_UPPER, Follow._FUNC_UPPER_in_expressionStringFunction2172);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionStringFunction2174);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_expressionStringFunction2178);
                    expression21 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Expression.Upper(expression21);
                    }
                    break;
            }

            Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_expressionStringFunction2192);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionAggregateFunction() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionAggregateFunction() {}

    [GrammarRule("expressionAggregateFunction")]
    private Expression expressionAggregateFunction()
    {
        Expression retval = null;
        AbstractExpression expression24 = null;

        try
        {
            int alt17 = 2;
            int LA17_0 = input.LA(1);
            if (LA17_0 == AGGREGATE_COUNT_STAR)
            {
                alt17 = 1;
            }
            else if (LA17_0 >= AGGREGATE_MAX && LA17_0 <= AGGREGATE_SUM)
            {
                alt17 = 2;
            }
            else
            {
                if (state.backtracking > 0) { state.failed = true; return retval; }
                throw new NoViableAltException("", 17, 0, input, 1);
            }

            switch (alt17)
            {
                case 1:
                    Match(input, AGGREGATE_COUNT_STAR, Follow._AGGREGATE_COUNT_STAR_in_expressionAggregateFunction2204);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Expression.Count;
                    }
                    break;
                case 2:
                    int alt16 = 3;
                    switch (input.LA(1))
                    {
                        case AGGREGATE_MAX:
                            alt16 = 1;
                            break;
                        case AGGREGATE_MIN:
                            alt16 = 2;
                            break;
                        case AGGREGATE_SUM:
                            alt16 = 3;
                            break;
                        default:
                            if (state.backtracking > 0) { state.failed = true; return retval; }
                            throw new NoViableAltException("", 16, 0, input, 1);
                    }

                    switch (alt16)
                    {
                        case 1:
                            Match(input, AGGREGATE_MAX, Follow._AGGREGATE_MAX_in_expressionAggregateFunction2227);
                            if (state.failed) return retval;
                            Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionAggregateFunction2229);
                            if (state.failed) return retval;
                            PushFollow(Follow._expression_in_expressionAggregateFunction2233);
                            expression24 = expression();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = Expression.MaxOf(expression24);
                            }
                            break;
                        case 2:
                            Match(input, AGGREGATE_MIN, Follow._AGGREGATE_MIN_in_expressionAggregateFunction2247);
                            if (state.failed) return retval;
                            Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionAggregateFunction2249);
                            if (state.failed) return retval;
                            PushFollow(Follow._expression_in_expressionAggregateFunction2253);
                            expression24 = expression();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = Expression.MinOf(expression24);
                            }
                            break;
                        case 3:
                            Match(input, AGGREGATE_SUM, Follow._AGGREGATE_SUM_in_expressionAggregateFunction2268);
                            if (state.failed) return retval;
                            Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionAggregateFunction2270);
                            if (state.failed) return retval;
                            PushFollow(Follow._expression_in_expressionAggregateFunction2274);
                            expression24 = expression();
                            PopFollow();
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = Expression.SumOf(expression24);
                            }
                            break;
                    }

                    Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_expressionAggregateFunction2287);
                    if (state.failed) return retval;
                    break;
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionMathFunction() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionMathFunction() {}

    [GrammarRule("expressionMathFunction")]
    private AbstractExpression expressionMathFunction()
    {
        AbstractExpression retval = null;
        AbstractExpression expression27 = null;

        try
        {
            Match(input, FUNC_ABS, Follow._FUNC_ABS_in_expressionMathFunction2300);
            if (state.failed) return retval;
            Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_expressionMathFunction2302);
            if (state.failed) return retval;
            PushFollow(Follow._expression_in_expressionMathFunction2306);
            expression27 = expression();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = Expression.Abs(expression27);
            }
            Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_expressionMathFunction2319);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_expressionCaseWhen() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_expressionCaseWhen() {}

    [GrammarRule("expressionCaseWhen")]
    private AbstractExpression expressionCaseWhen()
    {
        AbstractExpression retval = null;
        Condition condition28 = null;
        AbstractExpression expression29 = null;

        try
        {
            Match(input, CASE, Follow._CASE_in_expressionCaseWhen2331);
            if (state.failed) return retval;

            int cnt18 = 0;
            while (true)
            {
                if (input.LA(1) == WHEN)
                {
                    Match(input, WHEN, Follow._WHEN_in_expressionCaseWhen2338);
                    if (state.failed) return retval;
                    PushFollow(Follow._condition_in_expressionCaseWhen2342);
                    condition28 = condition();
                    PopFollow();
                    if (state.failed) return retval;
                    Match(input, THEN, Follow._THEN_in_expressionCaseWhen2344);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_expressionCaseWhen2348);
                    expression29 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        if (retval == null) retval = Expression.CaseWhen(condition28, expression29); else retval = ((CaseWhenExpression)retval).When(condition28, expression29);
                    }
                }
                else
                {
                    if (cnt18 >= 1) break;
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new EarlyExitException(18, input);
                }
                cnt18++;
            }

            if (input.LA(1) == ELSE)
            {
                Match(input, ELSE, Follow._ELSE_in_expressionCaseWhen2366);
                if (state.failed) return retval;
                PushFollow(Follow._expression_in_expressionCaseWhen2370);
                expression29 = expression();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval = ((CaseWhenExpression)retval).Else(expression29);
                }
            }

            Match(input, END, Follow._END_in_expressionCaseWhen2391);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_field() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_field() {}

    [GrammarRule("field")]
    private QField field()
    {
        QField retval = null;

        IToken c = null;
        IToken IDENTIFIER31 = null;

        try
        {
            if (input.LA(1) == IDENTIFIER && input.LA(2) == S_POINT)
            {
                c = (IToken)Match(input, IDENTIFIER, Follow._IDENTIFIER_in_field2408);
                if (state.failed) return retval;
                Match(input, S_POINT, Follow._S_POINT_in_field2410);
                if (state.failed) return retval;
            }

            IDENTIFIER31 = (IToken)Match(input, IDENTIFIER, Follow._IDENTIFIER_in_field2418);
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = new QField(GetIdentifierValue(IDENTIFIER31));

                if (c != null)
                {
                    retval = retval.WithTableAlias(GetIdentifierValue(c));
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_tableList() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_tableList() {}

    [GrammarRule("tableList")]
    private List<QTable> tableList()
    {
        QTable table32 = null;
        QTable table33 = null;

        List<QTable> retval = new List<QTable>();

        try
        {
            PushFollow(Follow._table_in_tableList2464);
            table32 = table();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval.Add(table32);
            }

            while (input.LA(1) == S_COMMA)
            {
                Match(input, S_COMMA, Follow._S_COMMA_in_tableList2488);
                if (state.failed) return retval;
                PushFollow(Follow._table_in_tableList2492);
                table33 = table();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval.Add(table33);
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_table() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_table() {}

    [GrammarRule("table")]
    private QTable table()
    {
        QTable retval = null;

        IToken IDENTIFIER34 = null;
        IToken IDENTIFIER35 = null;

        try
        {
            IDENTIFIER34 = (IToken)Match(input, IDENTIFIER, Follow._IDENTIFIER_in_table2527);
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = new QTable(GetIdentifierValue(IDENTIFIER34));
            }

            int LA23_0 = input.LA(1);
            if (LA23_0 == AS || LA23_0 == IDENTIFIER)
            {
                if (input.LA(1) == AS)
                {
                    Match(input, AS, Follow._AS_in_table2549);
                    if (state.failed) return retval;
                }

                IDENTIFIER35 = (IToken)Match(input, IDENTIFIER, Follow._IDENTIFIER_in_table2554);
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval = retval.Aliased(GetIdentifierValue(IDENTIFIER35));
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_conditionEOF() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_conditionEOF() {}

    [GrammarRule("conditionEOF")]
    public Condition conditionEOF()
    {
        Condition retval = null;
        Condition condition36 = null;

        try
        {
            PushFollow(Follow._condition_in_conditionEOF2589);
            condition36 = condition();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = condition36;
            }
            Match(input, EOF, Follow._EOF_in_conditionEOF2610);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_condition() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_condition() {}

    [GrammarRule("condition")]
    private Condition condition()
    {
        Condition retval = null;
        Condition conditionAnd37 = null;
        Condition conditionAnd38 = null;

        try
        {
            PushFollow(Follow._conditionAnd_in_condition2624);
            conditionAnd37 = conditionAnd();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = conditionAnd37;
            }

            while (input.LA(1) == OR)
            {
                Match(input, OR, Follow._OR_in_condition2646);
                if (state.failed) return retval;
                PushFollow(Follow._conditionAnd_in_condition2650);
                conditionAnd38 = conditionAnd();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval = Condition.Or(retval, conditionAnd38);
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_join() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_join() {}

    [GrammarRule("join")]
    private Autodesk.Map.IM.Data.DAL.Queries.Support.Join join()
    {
        Autodesk.Map.IM.Data.DAL.Queries.Support.Join retval = null;
        QTable table39 = null;
        Condition condition40 = null;

        try
        {
            Match(input, INNER, Follow._INNER_in_join2681);
            if (state.failed) return retval;
            Match(input, JOIN, Follow._JOIN_in_join2683);
            if (state.failed) return retval;
            PushFollow(Follow._table_in_join2685);
            table39 = table();
            PopFollow();
            if (state.failed) return retval;
            Match(input, ON, Follow._ON_in_join2688);
            if (state.failed) return retval;
            PushFollow(Follow._condition_in_join2690);
            condition40 = condition();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = new Autodesk.Map.IM.Data.DAL.Queries.Support.Join(table39, condition40);
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_conditionAnd() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_conditionAnd() {}

    [GrammarRule("conditionAnd")]
    private Condition conditionAnd()
    {
        Condition retval = null;
        Condition conditionNot41 = null;
        Condition conditionNot42 = null;

        try
        {
            PushFollow(Follow._conditionNot_in_conditionAnd2722);
            conditionNot41 = conditionNot();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = conditionNot41;
            }

            while (input.LA(1) == AND)
            {
                Match(input, AND, Follow._AND_in_conditionAnd2744);
                if (state.failed) return retval;
                PushFollow(Follow._conditionNot_in_conditionAnd2748);
                conditionNot42 = conditionNot();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval = Condition.And(retval, conditionNot42);
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_conditionNot() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_conditionNot() {}

    [GrammarRule("conditionNot")]
    private Condition conditionNot()
    {
        Condition retval = null;
        Condition condition43 = null;

        bool not = false;

        try
        {
            if (input.LA(1) == NOT)
            {
                Match(input, NOT, Follow._NOT_in_conditionNot2794);
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    not = true;
                }
            }

            int alt29 = 3;
            switch (input.LA(1))
            {
                case TRUE:
                    alt29 = 1;
                    break;
                case FALSE:
                    alt29 = 2;
                    break;
                case AGGREGATE_COUNT_STAR:
                case AGGREGATE_MAX:
                case AGGREGATE_MIN:
                case AGGREGATE_SUM:
                case CASE:
                case FUNC_ABS:
                case FUNC_LOWER:
                case FUNC_TRIM:
                case FUNC_UPPER:
                case GEOMFROMTEXT:
                case IDENTIFIER:
                case L_BLOB:
                case L_DATETIME:
                case L_INTEGER:
                case L_REAL:
                case L_STRING:
                case NULL:
                case PARAMETER:
                case S_BRACKETOPEN:
                case S_MINUS:
                case S_PLUS:
                    alt29 = 3;
                    break;
                default:
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new NoViableAltException("", 29, 0, input, 1);
            }

            switch (alt29)
            {
                case 1:
                    Match(input, TRUE, Follow._TRUE_in_conditionNot2824);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.True;
                    }
                    break;
                case 2:
                    Match(input, FALSE, Follow._FALSE_in_conditionNot2851);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.False;
                    }
                    break;
                case 3:
                    int alt28 = 2;
                    switch (input.LA(1))
                    {
                        case AGGREGATE_COUNT_STAR:
                        case AGGREGATE_MAX:
                        case AGGREGATE_MIN:
                        case AGGREGATE_SUM:
                        case CASE:
                        case FUNC_ABS:
                        case FUNC_LOWER:
                        case FUNC_TRIM:
                        case FUNC_UPPER:
                        case GEOMFROMTEXT:
                        case IDENTIFIER:
                        case L_BLOB:
                        case L_DATETIME:
                        case L_INTEGER:
                        case L_REAL:
                        case L_STRING:
                        case NULL:
                        case PARAMETER:
                        case S_BRACKETOPEN:
                        case S_MINUS:
                        case S_PLUS:
                            alt28 = EvaluatePredicate(synpred1_Query_fragment) ? 1 : 2;
                            break;
                        default:
                            if (state.backtracking > 0) { state.failed = true; return retval; }
                            throw new NoViableAltException("", 28, 0, input, 1);
                    }

                    switch (alt28)
                    {
                        case 1:
                            int alt27 = 0;
                            switch (input.LA(1))
                            {
                                case S_BRACKETOPEN:
                                    alt27 = EvaluatePredicate(synpred2_Query_fragment) ? 1 : 2;
                                    break;
                                case NULL:
                                case L_BLOB:
                                case L_DATETIME:
                                case GEOMFROMTEXT:
                                case L_STRING:
                                case FUNC_LOWER:
                                case FUNC_TRIM:
                                case FUNC_UPPER:
                                case S_PLUS:
                                case S_MINUS:
                                case L_INTEGER:
                                case L_REAL:
                                case PARAMETER:
                                case IDENTIFIER:
                                case AGGREGATE_COUNT_STAR:
                                case AGGREGATE_MAX:
                                case AGGREGATE_MIN:
                                case AGGREGATE_SUM:
                                case FUNC_ABS:
                                case CASE:
                                    if (EvaluatePredicate(synpred2_Query_fragment))
                                    {
                                        alt27 = 1;
                                    }
                                    break;
                            }

                            if (alt27 == 0)
                            {
                                if (state.backtracking > 0) { state.failed = true; return retval; }
                                throw new NoViableAltException("", 27, 0, input, 1);
                            }

                            switch (alt27)
                            {
                                case 1:
                                    PushFollow(Follow._conditionStartingWithExpression_in_conditionNot2928);
                                    condition43 = conditionStartingWithExpression();
                                    PopFollow();
                                    if (state.failed) return retval;
                                    break;
                                case 2:
                                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_conditionNot2941);
                                    if (state.failed) return retval;
                                    PushFollow(Follow._condition_in_conditionNot2945);
                                    condition43 = condition();
                                    PopFollow();
                                    if (state.failed) return retval;
                                    Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_conditionNot2947);
                                    if (state.failed) return retval;
                                    break;
                            }
                            break;
                        case 2:
                            PushFollow(Follow._conditionStartingWithExpression_in_conditionNot2962);
                            condition43 = conditionStartingWithExpression();
                            PopFollow();
                            if (state.failed) return retval;
                            break;
                    }

                    if (state.backtracking == 0)
                    {
                        retval = condition43;
                    }
                    break;
            }

            if (state.backtracking == 0)
            {
                if (not)
                {
                    retval = Condition.Not(retval);
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_conditionStartingWithExpression() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_conditionStartingWithExpression() {}

    [GrammarRule("conditionStartingWithExpression")]
    private Condition conditionStartingWithExpression()
    {
        Condition retval = null;

        IToken L_STRING45 = null;
        IToken not = null;
        IToken L_STRING46 = null;
        IToken distanceToken = null;

        AbstractExpression expression51 = null;
        AbstractExpression expression52 = null;
        AbstractExpression expression53 = null;
        AbstractExpression expression54 = null;
        List<object> valueList59 = null;

        try
        {
            PushFollow(Follow._expression_in_conditionStartingWithExpression3029);
            expression51 = expression();
            PopFollow();
            if (state.failed) return retval;

            int alt32 = 22;
            switch (input.LA(1))
            {
                case S_EQUAL:
                    alt32 = 1;
                    break;
                case S_DIFFERENT:
                case S_NOTEQUAL:
                    alt32 = 2;
                    break;
                case S_LESSTHAN:
                    alt32 = 3;
                    break;
                case S_LESSTHANOREQUAL:
                    alt32 = 4;
                    break;
                case S_MORETHAN:
                    alt32 = 5;
                    break;
                case S_MORETHANOREQUAL:
                    alt32 = 6;
                    break;
                case BETWEEN:
                    alt32 = 7;
                    break;
                case LIKE:
                    alt32 = 8;
                    break;
                case IS:
                    alt32 = 9;
                    break;
                case IN:
                    alt32 = 10;
                    break;
                case SP_ENVELOPEINTERSECT:
                    alt32 = 11;
                    break;
                case SP_CONTAINS:
                    alt32 = 12;
                    break;
                case SP_COVEREDBY:
                    alt32 = 13;
                    break;
                case SP_COVERS:
                    alt32 = 14;
                    break;
                case SP_INSIDE:
                    alt32 = 15;
                    break;
                case SP_INTERSECTS:
                    alt32 = 16;
                    break;
                case SP_EQUALS:
                    alt32 = 17;
                    break;
                case ON:
                    alt32 = 18;
                    break;
                case SP_OVERLAPBDYDISJOINT:
                    alt32 = 19;
                    break;
                case SP_OVERLAPBDYINTERSECT:
                    alt32 = 20;
                    break;
                case SP_TOUCHES:
                    alt32 = 21;
                    break;
                case SP_WITHINDISTANCE:
                    alt32 = 22;
                    break;
                default:
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new NoViableAltException("", 32, 0, input, 1);
            }

            switch (alt32)
            {
                case 1:
                    Match(input, S_EQUAL, Follow._S_EQUAL_in_conditionStartingWithExpression3034);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3038);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Equals(expression51, expression52);
                    }
                    break;
                case 2:
                    if (input.LA(1) == S_DIFFERENT || input.LA(1) == S_NOTEQUAL)
                    {
                        input.Consume();
                        state.errorRecovery = false;
                        state.failed = false;
                    }
                    else
                    {
                        if (state.backtracking > 0) { state.failed = true; return retval; }
                        throw new MismatchedSetException(null, input);
                    }

                    PushFollow(Follow._expression_in_conditionStartingWithExpression3069);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.NotEquals(expression51, expression52);
                    }
                    break;
                case 3:
                    Match(input, S_LESSTHAN, Follow._S_LESSTHAN_in_conditionStartingWithExpression3083);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3087);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.LessThan(expression51, expression52);
                    }
                    break;
                case 4:
                    Match(input, S_LESSTHANOREQUAL, Follow._S_LESSTHANOREQUAL_in_conditionStartingWithExpression3106);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3110);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.LessThanOrEqual(expression51, expression52);
                    }
                    break;
                case 5:
                    Match(input, S_MORETHAN, Follow._S_MORETHAN_in_conditionStartingWithExpression3127);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3131);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.MoreThan(expression51, expression52);
                    }
                    break;
                case 6:
                    Match(input, S_MORETHANOREQUAL, Follow._S_MORETHANOREQUAL_in_conditionStartingWithExpression3150);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3154);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.MoreThanOrEqual(expression51, expression52);
                    }
                    break;
                case 7:
                    Match(input, BETWEEN, Follow._BETWEEN_in_conditionStartingWithExpression3171);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3175);
                    expression53 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    Match(input, AND, Follow._AND_in_conditionStartingWithExpression3177);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3181);
                    expression54 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Between(expression51, expression53, expression54);
                    }
                    break;
                case 8:
                    Match(input, LIKE, Follow._LIKE_in_conditionStartingWithExpression3196);
                    if (state.failed) return retval;
                    L_STRING45 = (IToken)Match(input, L_STRING, Follow._L_STRING_in_conditionStartingWithExpression3200);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Like(expression51, (string)new StringLiteral(L_STRING45).Value);
                    }
                    break;
                case 9:
                    Match(input, IS, Follow._IS_in_conditionStartingWithExpression3221);
                    if (state.failed) return retval;
                    if (input.LA(1) == NOT)
                    {
                        not = (IToken)Match(input, NOT, Follow._NOT_in_conditionStartingWithExpression3225);
                        if (state.failed) return retval;
                    }
                    Match(input, NULL, Follow._NULL_in_conditionStartingWithExpression3228);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = (not == null) ? Condition.IsNull(expression51) : Condition.IsNotNull(expression51);
                    }
                    break;
                case 10:
                    Match(input, IN, Follow._IN_in_conditionStartingWithExpression3251);
                    if (state.failed) return retval;
                    PushFollow(Follow._valueList_in_conditionStartingWithExpression3255);
                    valueList59 = valueList();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.In(expression51, valueList59);
                    }
                    break;
                case 11:
                    Match(input, SP_ENVELOPEINTERSECT, Follow._SP_ENVELOPEINTERSECT_in_conditionStartingWithExpression3277);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3281);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.SpatialFilter(expression51, expression52);
                    }
                    break;
                case 12:
                    Match(input, SP_CONTAINS, Follow._SP_CONTAINS_in_conditionStartingWithExpression3297);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3301);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Contains(expression51, expression52);
                    }
                    break;
                case 13:
                    Match(input, SP_COVEREDBY, Follow._SP_COVEREDBY_in_conditionStartingWithExpression3320);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3324);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.CoveredBy(expression51, expression52);
                    }
                    break;
                case 14:
                    Match(input, SP_COVERS, Follow._SP_COVERS_in_conditionStartingWithExpression3342);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3346);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Covers(expression51, expression52);
                    }
                    break;
                case 15:
                    Match(input, SP_INSIDE, Follow._SP_INSIDE_in_conditionStartingWithExpression3365);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3369);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Inside(expression51, expression52);
                    }
                    break;
                case 16:
                    Match(input, SP_INTERSECTS, Follow._SP_INTERSECTS_in_conditionStartingWithExpression3388);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3392);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.AnyInteract(expression51, expression52);
                    }
                    break;
                case 17:
                    Match(input, SP_EQUALS, Follow._SP_EQUALS_in_conditionStartingWithExpression3410);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3414);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.SpatialEqual(expression51, expression52);
                    }
                    break;
                case 18:
                    Match(input, ON, Follow._ON_in_conditionStartingWithExpression3433);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3437);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.On(expression51, expression52);
                    }
                    break;
                case 19:
                    Match(input, SP_OVERLAPBDYDISJOINT, Follow._SP_OVERLAPBDYDISJOINT_in_conditionStartingWithExpression3459);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3463);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.OverlapBdyDisjoint(expression51, expression52);
                    }
                    break;
                case 20:
                    Match(input, SP_OVERLAPBDYINTERSECT, Follow._SP_OVERLAPBDYINTERSECT_in_conditionStartingWithExpression3478);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3482);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.OverlapBdyIntersect(expression51, expression52);
                    }
                    break;
                case 21:
                    Match(input, SP_TOUCHES, Follow._SP_TOUCHES_in_conditionStartingWithExpression3497);
                    if (state.failed) return retval;
                    PushFollow(Follow._expression_in_conditionStartingWithExpression3501);
                    expression52 = expression();
                    PopFollow();
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = Condition.Touch(expression51, expression52);
                    }
                    break;
                case 22:
                    Match(input, SP_WITHINDISTANCE, Follow._SP_WITHINDISTANCE_in_conditionStartingWithExpression3520);
                    if (state.failed) return retval;
                    Match(input, GEOMFROMTEXT, Follow._GEOMFROMTEXT_in_conditionStartingWithExpression3527);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_conditionStartingWithExpression3529);
                    if (state.failed) return retval;
                    L_STRING46 = (IToken)Match(input, L_STRING, Follow._L_STRING_in_conditionStartingWithExpression3533);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_conditionStartingWithExpression3535);
                    if (state.failed) return retval;

                    int alt31 = 2;
                    int LA31_0 = input.LA(1);
                    if (LA31_0 == L_INTEGER)
                    {
                        alt31 = 1;
                    }
                    else if (LA31_0 == L_REAL)
                    {
                        alt31 = 2;
                    }
                    else
                    {
                        if (state.backtracking > 0) { state.failed = true; return retval; }
                        throw new NoViableAltException("", 31, 0, input, 1);
                    }

                    switch (alt31)
                    {
                        case 1:
                            distanceToken = (IToken)Match(input, L_INTEGER, Follow._L_INTEGER_in_conditionStartingWithExpression3546);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = Condition.WithinDistance(expression51, (Autodesk.Map.IM.Graphic.Geometry)new GeometryLiteral(L_STRING46).Value, System.Convert.ToDouble(new IntegerLiteral(distanceToken).Value));
                            }
                            break;
                        case 2:
                            distanceToken = (IToken)Match(input, L_REAL, Follow._L_REAL_in_conditionStartingWithExpression3571);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = Condition.WithinDistance(expression51, (Autodesk.Map.IM.Graphic.Geometry)new GeometryLiteral(L_STRING46).Value, System.Convert.ToDouble(new RealLiteral(distanceToken).Value));
                            }
                            break;
                    }
                    break;
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_literal() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_literal() {}

    [GrammarRule("literal")]
    private Literal literal()
    {
        Literal retval = null;

        IToken t = null;

        bool negate = false;

        try
        {
            int alt35 = 6;
            switch (input.LA(1))
            {
                case NULL:
                    alt35 = 1;
                    break;
                case L_BLOB:
                    alt35 = 2;
                    break;
                case L_DATETIME:
                    alt35 = 3;
                    break;
                case GEOMFROMTEXT:
                    alt35 = 4;
                    break;
                case L_STRING:
                    alt35 = 5;
                    break;
                case L_INTEGER:
                case L_REAL:
                case S_MINUS:
                case S_PLUS:
                    alt35 = 6;
                    break;
                default:
                    if (state.backtracking > 0) { state.failed = true; return retval; }
                    throw new NoViableAltException("", 35, 0, input, 1);
            }

            switch (alt35)
            {
                case 1:
                    Match(input, NULL, Follow._NULL_in_literal3623);
                    if (state.failed) return retval;
                    break;
                case 2:
                    t = (IToken)Match(input, L_BLOB, Follow._L_BLOB_in_literal3630);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = new BlobLiteral(t);
                    }
                    break;
                case 3:
                    t = (IToken)Match(input, L_DATETIME, Follow._L_DATETIME_in_literal3656);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = new DateTimeLiteral(t);
                    }
                    break;
                case 4:
                    Match(input, GEOMFROMTEXT, Follow._GEOMFROMTEXT_in_literal3679);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_literal3681);
                    if (state.failed) return retval;
                    t = (IToken)Match(input, L_STRING, Follow._L_STRING_in_literal3685);
                    if (state.failed) return retval;
                    Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_literal3687);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = new GeometryLiteral(t);
                    }
                    break;
                case 5:
                    t = (IToken)Match(input, L_STRING, Follow._L_STRING_in_literal3698);
                    if (state.failed) return retval;
                    if (state.backtracking == 0)
                    {
                        retval = new StringLiteral(t);
                    }
                    break;
                case 6:
                    int LA33_0 = input.LA(1);
                    if (LA33_0 == S_PLUS)
                    {
                        Match(input, S_PLUS, Follow._S_PLUS_in_literal3723);
                        if (state.failed) return retval;
                    }
                    else if (LA33_0 == S_MINUS)
                    {
                        Match(input, S_MINUS, Follow._S_MINUS_in_literal3727);
                        if (state.failed) return retval;
                        if (state.backtracking == 0)
                        {
                            negate = true;
                        }
                    }

                    int alt34 = 2;
                    int LA34_0 = input.LA(1);
                    if (LA34_0 == L_INTEGER)
                    {
                        alt34 = 1;
                    }
                    else if (LA34_0 == L_REAL)
                    {
                        alt34 = 2;
                    }
                    else
                    {
                        if (state.backtracking > 0) { state.failed = true; return retval; }
                        throw new NoViableAltException("", 34, 0, input, 1);
                    }

                    switch (alt34)
                    {
                        case 1:
                            t = (IToken)Match(input, L_INTEGER, Follow._L_INTEGER_in_literal3760);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = new IntegerLiteral(t);
                            }
                            break;
                        case 2:
                            t = (IToken)Match(input, L_REAL, Follow._L_REAL_in_literal3788);
                            if (state.failed) return retval;
                            if (state.backtracking == 0)
                            {
                                retval = new RealLiteral(t);
                            }
                            break;
                    }

                    if (state.backtracking == 0)
                    {
                        if (negate)
                        {
                            retval.Negate();
                        }
                    }
                    break;
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_valueList() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_valueList() {}

    [GrammarRule("valueList")]
    private List<object> valueList()
    {
        Literal literal60 = null;
        Literal literal61 = null;

        List<object> retval = new List<object>();

        try
        {
            Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_valueList3857);
            if (state.failed) return retval;
            PushFollow(Follow._literal_in_valueList3862);
            literal60 = literal();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval.Add(literal60 == null ? null : literal60.Value);
            }

            while (input.LA(1) == S_COMMA)
            {
                Match(input, S_COMMA, Follow._S_COMMA_in_valueList3888);
                if (state.failed) return retval;
                PushFollow(Follow._literal_in_valueList3892);
                literal61 = literal();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval.Add(literal61 == null ? null : literal61.Value);
                }
            }

            Match(input, S_BRACKETCLOSE, Follow._S_BRACKETCLOSE_in_valueList3914);
            if (state.failed) return retval;
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_orderList() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_orderList() {}

    [GrammarRule("orderList")]
    private List<OrderByExpression> orderList()
    {
        OrderByExpression order62 = default(OrderByExpression);
        OrderByExpression order63 = default(OrderByExpression);

        List<OrderByExpression> retval = new List<OrderByExpression>();

        try
        {
            PushFollow(Follow._order_in_orderList3939);
            order62 = order();
            PopFollow();
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval.Add(order62);
            }

            while (input.LA(1) == S_COMMA)
            {
                Match(input, S_COMMA, Follow._S_COMMA_in_orderList3962);
                if (state.failed) return retval;
                PushFollow(Follow._order_in_orderList3966);
                order63 = order();
                PopFollow();
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    retval.Add(order63);
                }
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_order() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_order() {}

    [GrammarRule("order")]
    private OrderByExpression order()
    {
        var retval = default(OrderByExpression);

        AbstractExpression expression64 = null;

        SortOrder so = SortOrder.Ascending;

        try
        {
            PushFollow(Follow._expression_in_order4011);
            expression64 = expression();
            PopFollow();
            if (state.failed) return retval;

            int LA37_0 = input.LA(1);
            if (LA37_0 == ASC)
            {
                Match(input, ASC, Follow._ASC_in_order4015);
                if (state.failed) return retval;
            }
            else if (LA37_0 == DESC)
            {
                Match(input, DESC, Follow._DESC_in_order4019);
                if (state.failed) return retval;
                if (state.backtracking == 0)
                {
                    so = SortOrder.Descending;
                }
            }

            if (state.backtracking == 0)
            {
                retval = new OrderByExpression(expression64, so);
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_limit() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_limit() {}

    [GrammarRule("limit")]
    private long limit()
    {
        long retval = 0L;

        IToken t = null;

        try
        {
            Match(input, LIMIT, Follow._LIMIT_in_limit4076);
            if (state.failed) return retval;
            t = (IToken)Match(input, L_INTEGER, Follow._L_INTEGER_in_limit4080);
            if (state.failed) return retval;
            if (state.backtracking == 0)
            {
                retval = System.Convert.ToInt64(new IntegerLiteral(t).Value);
            }
        }
        catch (RecognitionException re)
        {
            ReportError(re);
            Recover(input, re);
        }
        return retval;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_synpred1_Query_fragment() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_synpred1_Query_fragment() {}

    private void synpred1_Query_fragment()
    {
        Match(input, S_BRACKETOPEN, Follow._S_BRACKETOPEN_in_synpred1_Query2904);
        if (state.failed) return;
    }

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void EnterRule_synpred2_Query_fragment() {}

    [System.Diagnostics.Conditional("ANTLR_TRACE")]
    protected virtual void LeaveRule_synpred2_Query_fragment() {}

    private void synpred2_Query_fragment()
    {
        PushFollow(Follow._expression_in_synpred2_Query2921);
        expression();
        PopFollow();
        if (state.failed) return;
    }

    #region Delegated rules

    private bool EvaluatePredicate(System.Action fragment)
    {
        bool success = false;
        state.backtracking++;
        int start = input.Mark();
        try
        {
            fragment();
        }
        catch (RecognitionException re)
        {
            System.Console.Error.WriteLine("impossible: " + re);
        }
        success = !state.failed;
        input.Rewind(start);
        state.backtracking--;
        state.failed = false;
        return success;
    }

    #endregion

    public override void DisplayRecognitionError(string[] tokenNames, RecognitionException ex)
    {
        string message;

        bool displaySourcePosition = true;
        if (ex.Token == null)
        {
            message = Resources.UnknownParsingErrorMsg;
        }
        else if (ex.Token.Type == EOF)
        {
            message = Resources.UnexpectedEndOfQueryErrorMsg;
            displaySourcePosition = false;
        }
        else
        {
            message = string.Format(Resources.UnexpectedTokenErrorMsg, this.GetTokenErrorDisplay(ex.Token));
        }

        QueryParserFailedException eqfe = new QueryParserFailedException(message, ex, Response.AbortAction);

        if (displaySourcePosition)
        {
            eqfe.Line = ex.Line;
            eqfe.Column = ex.CharPositionInLine + 1;
        }

        throw eqfe;
    }

    private static string GetParameterName(IToken parameter)
    {
        if (parameter == null) { throw new System.ArgumentNullException(); }

        string value = parameter.Text;

        if (!QueryLexer.IsSingleQuote(value[1]))
        {
            return value.Substring(1);
        }

        System.Text.StringBuilder result = new System.Text.StringBuilder();

        for (int i = 2, l = value.Length - 2; i <= l; i++)
        {
            char c = value[i];

            if (QueryLexer.IsSingleQuote(c))
            {
                i++;
            }

            result.Append(c);
        }

        return result.ToString();
    }

    private static string GetIdentifierValue(IToken identifier)
    {
        if (identifier == null) { throw new System.ArgumentNullException(); }

        string value = identifier.Text;

        if (!QueryLexer.IsDoubleQuote(value[0]))
        {
            return value;
        }

        System.Text.StringBuilder result = new System.Text.StringBuilder();

        for (int i = 1, l = value.Length - 2; i <= l; i++)
        {
            char c = value[i];

            if (QueryLexer.IsDoubleQuote(c))
            {
                i++;
            }

            result.Append(c);
        }

        return result.ToString();
    }

    private static AbstractExpression CreateExpression(AbstractExpression expression, Literal literal, int negate)
    {
        AbstractExpression result;

        if (expression != null)
        {
            result = expression;
        }
        else
        {
            if (negate > 0)
            {
                literal.Negate();
                negate--;
            }

            if (literal.DataType.HasValue)
            {
                result = Expression.Constant(literal.Value, literal.DataType.Value);
            }
            else
            {
                result = Expression.Constant(literal.Value);
            }
        }

        while (negate > 0)
        {
            result = Expression.Negate(result);
            negate--;
        }

        return result;
    }

    #region Follow sets
    private static class Follow
    {
        public static readonly BitSet _SELECT_in_query1253 = new BitSet(new ulong[]{2395353701327061232UL, 35667968UL});
        public static readonly BitSet _DISTINCT_in_query1258 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expressionList_in_query1285 = new BitSet(new ulong[]{8388608UL});
        public static readonly BitSet _FROM_in_query1288 = new BitSet(new ulong[]{1099511627776UL});
        public static readonly BitSet _tableList_in_query1292 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _join_in_query1297 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _WHERE_in_query1326 = new BitSet(new ulong[]{2431382498349957360UL, 1109409792UL});
        public static readonly BitSet _condition_in_query1330 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _ORDER_in_query1338 = new BitSet(new ulong[]{8192UL});
        public static readonly BitSet _BY_in_query1340 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _orderList_in_query1344 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _limit_in_query1352 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _EOF_in_query1401 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expression_in_expressionList1422 = new BitSet(new ulong[]{2UL, 32768UL});
        public static readonly BitSet _S_COMMA_in_expressionList1444 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionList1448 = new BitSet(new ulong[]{2UL, 32768UL});
        public static readonly BitSet _expression_in_expressionEOF1482 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _EOF_in_expressionEOF1503 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expressionMultDiv_in_expression1517 = new BitSet(new ulong[]{2UL, 35717120UL});
        public static readonly BitSet _S_PLUS_in_expression1539 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expressionMultDiv_in_expression1543 = new BitSet(new ulong[]{2UL, 35717120UL});
        public static readonly BitSet _S_MINUS_in_expression1561 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expressionMultDiv_in_expression1565 = new BitSet(new ulong[]{2UL, 35717120UL});
        public static readonly BitSet _S_CONCATENATE_in_expression1583 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expressionMultDiv_in_expression1587 = new BitSet(new ulong[]{2UL, 35717120UL});
        public static readonly BitSet _expressionMinus_in_expressionMultDiv1616 = new BitSet(new ulong[]{2UL, 402653184UL});
        public static readonly BitSet _S_STAR_in_expressionMultDiv1639 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expressionMinus_in_expressionMultDiv1643 = new BitSet(new ulong[]{2UL, 402653184UL});
        public static readonly BitSet _S_SLASH_in_expressionMultDiv1662 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expressionMinus_in_expressionMultDiv1666 = new BitSet(new ulong[]{2UL, 402653184UL});
        public static readonly BitSet _NULL_in_expressionMinus1712 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_BLOB_in_expressionMinus1739 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_DATETIME_in_expressionMinus1765 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _GEOMFROMTEXT_in_expressionMinus1788 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionMinus1790 = new BitSet(new ulong[]{9007199254740992UL});
        public static readonly BitSet _L_STRING_in_expressionMinus1794 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_expressionMinus1796 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_STRING_in_expressionMinus1807 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expressionStringFunction_in_expressionMinus1830 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_PLUS_in_expressionMinus1851 = new BitSet(new ulong[]{2312599508183171312UL, 16384UL});
        public static readonly BitSet _S_MINUS_in_expressionMinus1856 = new BitSet(new ulong[]{2312599508183171312UL, 2113536UL});
        public static readonly BitSet _L_INTEGER_in_expressionMinus1901 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_REAL_in_expressionMinus1929 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _PARAMETER_in_expressionMinus1958 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _field_in_expressionMinus1984 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expressionAggregateFunction_in_expressionMinus2012 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expressionMathFunction_in_expressionMinus2033 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expressionCaseWhen_in_expressionMinus2056 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionMinus2080 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionMinus2082 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_expressionMinus2084 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _FUNC_LOWER_in_expressionStringFunction2131 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionStringFunction2133 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionStringFunction2137 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _FUNC_TRIM_in_expressionStringFunction2152 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionStringFunction2154 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionStringFunction2158 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _FUNC_UPPER_in_expressionStringFunction2172 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionStringFunction2174 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionStringFunction2178 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_expressionStringFunction2192 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _AGGREGATE_COUNT_STAR_in_expressionAggregateFunction2204 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _AGGREGATE_MAX_in_expressionAggregateFunction2227 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionAggregateFunction2229 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionAggregateFunction2233 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _AGGREGATE_MIN_in_expressionAggregateFunction2247 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionAggregateFunction2249 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionAggregateFunction2253 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _AGGREGATE_SUM_in_expressionAggregateFunction2268 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionAggregateFunction2270 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionAggregateFunction2274 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_expressionAggregateFunction2287 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _FUNC_ABS_in_expressionMathFunction2300 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_expressionMathFunction2302 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionMathFunction2306 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_expressionMathFunction2319 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _CASE_in_expressionCaseWhen2331 = new BitSet(new ulong[]{0UL, 17179869184UL});
        public static readonly BitSet _WHEN_in_expressionCaseWhen2338 = new BitSet(new ulong[]{2431382498349957360UL, 1109409792UL});
        public static readonly BitSet _condition_in_expressionCaseWhen2342 = new BitSet(new ulong[]{0UL, 536870912UL});
        public static readonly BitSet _THEN_in_expressionCaseWhen2344 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionCaseWhen2348 = new BitSet(new ulong[]{1572864UL, 17179869184UL});
        public static readonly BitSet _ELSE_in_expressionCaseWhen2366 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_expressionCaseWhen2370 = new BitSet(new ulong[]{1048576UL});
        public static readonly BitSet _END_in_expressionCaseWhen2391 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _IDENTIFIER_in_field2408 = new BitSet(new ulong[]{0UL, 67108864UL});
        public static readonly BitSet _S_POINT_in_field2410 = new BitSet(new ulong[]{1099511627776UL});
        public static readonly BitSet _IDENTIFIER_in_field2418 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _table_in_tableList2464 = new BitSet(new ulong[]{2UL, 32768UL});
        public static readonly BitSet _S_COMMA_in_tableList2488 = new BitSet(new ulong[]{1099511627776UL});
        public static readonly BitSet _table_in_tableList2492 = new BitSet(new ulong[]{2UL, 32768UL});
        public static readonly BitSet _IDENTIFIER_in_table2527 = new BitSet(new ulong[]{1099511628802UL});
        public static readonly BitSet _AS_in_table2549 = new BitSet(new ulong[]{1099511627776UL});
        public static readonly BitSet _IDENTIFIER_in_table2554 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _condition_in_conditionEOF2589 = new BitSet(new ulong[]{0UL});
        public static readonly BitSet _EOF_in_conditionEOF2610 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _conditionAnd_in_condition2624 = new BitSet(new ulong[]{288230376151711746UL});
        public static readonly BitSet _OR_in_condition2646 = new BitSet(new ulong[]{2431382498349957360UL, 1109409792UL});
        public static readonly BitSet _conditionAnd_in_condition2650 = new BitSet(new ulong[]{288230376151711746UL});
        public static readonly BitSet _INNER_in_join2681 = new BitSet(new ulong[]{35184372088832UL});
        public static readonly BitSet _JOIN_in_join2683 = new BitSet(new ulong[]{1099511627776UL});
        public static readonly BitSet _table_in_join2685 = new BitSet(new ulong[]{144115188075855872UL});
        public static readonly BitSet _ON_in_join2688 = new BitSet(new ulong[]{2431382498349957360UL, 1109409792UL});
        public static readonly BitSet _condition_in_join2690 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _conditionNot_in_conditionAnd2722 = new BitSet(new ulong[]{514UL});
        public static readonly BitSet _AND_in_conditionAnd2744 = new BitSet(new ulong[]{2431382498349957360UL, 1109409792UL});
        public static readonly BitSet _conditionNot_in_conditionAnd2748 = new BitSet(new ulong[]{514UL});
        public static readonly BitSet _NOT_in_conditionNot2794 = new BitSet(new ulong[]{2395353701330993392UL, 1109409792UL});
        public static readonly BitSet _TRUE_in_conditionNot2824 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _FALSE_in_conditionNot2851 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _conditionStartingWithExpression_in_conditionNot2928 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_BRACKETOPEN_in_conditionNot2941 = new BitSet(new ulong[]{2431382498349957360UL, 1109409792UL});
        public static readonly BitSet _condition_in_conditionNot2945 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_conditionNot2947 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _conditionStartingWithExpression_in_conditionNot2962 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3029 = new BitSet(new ulong[]{144275716773515264UL, 31334396UL});
        public static readonly BitSet _S_EQUAL_in_conditionStartingWithExpression3034 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3038 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _set_in_conditionStartingWithExpression3059 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3069 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_LESSTHAN_in_conditionStartingWithExpression3083 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3087 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_LESSTHANOREQUAL_in_conditionStartingWithExpression3106 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3110 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_MORETHAN_in_conditionStartingWithExpression3127 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3131 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_MORETHANOREQUAL_in_conditionStartingWithExpression3150 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3154 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _BETWEEN_in_conditionStartingWithExpression3171 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3175 = new BitSet(new ulong[]{512UL});
        public static readonly BitSet _AND_in_conditionStartingWithExpression3177 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3181 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _LIKE_in_conditionStartingWithExpression3196 = new BitSet(new ulong[]{9007199254740992UL});
        public static readonly BitSet _L_STRING_in_conditionStartingWithExpression3200 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _IS_in_conditionStartingWithExpression3221 = new BitSet(new ulong[]{108086391056891904UL});
        public static readonly BitSet _NOT_in_conditionStartingWithExpression3225 = new BitSet(new ulong[]{72057594037927936UL});
        public static readonly BitSet _NULL_in_conditionStartingWithExpression3228 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _IN_in_conditionStartingWithExpression3251 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _valueList_in_conditionStartingWithExpression3255 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_ENVELOPEINTERSECT_in_conditionStartingWithExpression3277 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3281 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_CONTAINS_in_conditionStartingWithExpression3297 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3301 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_COVEREDBY_in_conditionStartingWithExpression3320 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3324 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_COVERS_in_conditionStartingWithExpression3342 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3346 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_INSIDE_in_conditionStartingWithExpression3365 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3369 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_INTERSECTS_in_conditionStartingWithExpression3388 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3392 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_EQUALS_in_conditionStartingWithExpression3410 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3414 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _ON_in_conditionStartingWithExpression3433 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3437 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_OVERLAPBDYDISJOINT_in_conditionStartingWithExpression3459 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3463 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_OVERLAPBDYINTERSECT_in_conditionStartingWithExpression3478 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3482 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_TOUCHES_in_conditionStartingWithExpression3497 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _expression_in_conditionStartingWithExpression3501 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _SP_WITHINDISTANCE_in_conditionStartingWithExpression3520 = new BitSet(new ulong[]{549755813888UL});
        public static readonly BitSet _GEOMFROMTEXT_in_conditionStartingWithExpression3527 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_conditionStartingWithExpression3529 = new BitSet(new ulong[]{9007199254740992UL});
        public static readonly BitSet _L_STRING_in_conditionStartingWithExpression3533 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_conditionStartingWithExpression3535 = new BitSet(new ulong[]{6755399441055744UL});
        public static readonly BitSet _L_INTEGER_in_conditionStartingWithExpression3546 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_REAL_in_conditionStartingWithExpression3571 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _NULL_in_literal3623 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_BLOB_in_literal3630 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_DATETIME_in_literal3656 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _GEOMFROMTEXT_in_literal3679 = new BitSet(new ulong[]{0UL, 16384UL});
        public static readonly BitSet _S_BRACKETOPEN_in_literal3681 = new BitSet(new ulong[]{9007199254740992UL});
        public static readonly BitSet _L_STRING_in_literal3685 = new BitSet(new ulong[]{0UL, 8192UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_literal3687 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_STRING_in_literal3698 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_PLUS_in_literal3723 = new BitSet(new ulong[]{6755399441055744UL});
        public static readonly BitSet _S_MINUS_in_literal3727 = new BitSet(new ulong[]{6755399441055744UL});
        public static readonly BitSet _L_INTEGER_in_literal3760 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _L_REAL_in_literal3788 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_BRACKETOPEN_in_valueList3857 = new BitSet(new ulong[]{89509592349802496UL, 35651584UL});
        public static readonly BitSet _literal_in_valueList3862 = new BitSet(new ulong[]{0UL, 40960UL});
        public static readonly BitSet _S_COMMA_in_valueList3888 = new BitSet(new ulong[]{89509592349802496UL, 35651584UL});
        public static readonly BitSet _literal_in_valueList3892 = new BitSet(new ulong[]{0UL, 40960UL});
        public static readonly BitSet _S_BRACKETCLOSE_in_valueList3914 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _order_in_orderList3939 = new BitSet(new ulong[]{2UL, 32768UL});
        public static readonly BitSet _S_COMMA_in_orderList3962 = new BitSet(new ulong[]{2395353701326799088UL, 35667968UL});
        public static readonly BitSet _order_in_orderList3966 = new BitSet(new ulong[]{2UL, 32768UL});
        public static readonly BitSet _expression_in_order4011 = new BitSet(new ulong[]{133122UL});
        public static readonly BitSet _ASC_in_order4015 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _DESC_in_order4019 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _LIMIT_in_limit4076 = new BitSet(new ulong[]{2251799813685248UL});
        public static readonly BitSet _L_INTEGER_in_limit4080 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _S_BRACKETOPEN_in_synpred1_Query2904 = new BitSet(new ulong[]{2UL});
        public static readonly BitSet _expression_in_synpred2_Query2921 = new BitSet(new ulong[]{2UL});
    }
    #endregion Follow sets
}
