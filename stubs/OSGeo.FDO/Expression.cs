// Stands in for the feature data access library (OSGeo.FDO): the literal values and expression kinds
// that the expression editor reads.
using System;
using System.Collections;
using System.Collections.Generic;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Expression
{
    public enum ExpressionType { ExpressionType_Basic, ExpressionType_Function, ExpressionType_Parameter }

    /// <summary>
    /// An FDO expression; Parse reads the FDO expression text into its tree.
    /// </summary>
    public abstract partial class Expression : IDisposable
    {
        /// <summary>
        /// Malformed text reaches the caller here as a FormatException thrown by the reader, unlike
        /// the library, whose parser reports bad expression text with OSGeo.FDO.Common.Exception
        /// (the exception that this stub's Filter.Parse produces).
        /// </summary>
        public static Expression Parse(string text)
        {
            return new ExpressionReader(text).ReadAll();
        }

        /// <summary>
        /// Dispose does nothing in this stub, and the same holds for the value and collection
        /// classes below, unlike the library, whose Dispose releases the native FDO object behind
        /// the managed wrapper.
        /// </summary>
        public void Dispose() { }
    }

    public partial class Identifier : Expression
    {
        public Identifier(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public partial class Function : Expression
    {
        public Function(string name, Expression[] arguments) { Name = name; Arguments = arguments; }
        public string Name { get; private set; }
        public Expression[] Arguments { get; private set; }
    }

    public enum BinaryOperations { BinaryOperations_Add, BinaryOperations_Subtract, BinaryOperations_Multiply, BinaryOperations_Divide }

    public partial class BinaryExpression : Expression
    {
        public BinaryExpression(Expression left, BinaryOperations operation, Expression right) { LeftExpression = left; Operation = operation; RightExpression = right; }
        public Expression LeftExpression { get; private set; }
        public BinaryOperations Operation { get; private set; }
        public Expression RightExpression { get; private set; }
    }

    public partial class UnaryExpression : Expression
    {
        public UnaryExpression(Expression expression) { Expressions = expression; }
        public Expression Expressions { get; private set; }
    }

    /// <summary>
    /// Reads literals ('text', numbers, TRUE, FALSE, NULL), identifiers (plain or "quoted"),
    /// function calls, unary minus, + - * / and parentheses. Bad text throws FormatException.
    /// </summary>
    internal partial class ExpressionReader
    {
        private readonly string text;
        private int pos;

        public ExpressionReader(string text) { this.text = text ?? ""; }

        public Expression ReadAll()
        {
            Expression result = ReadSum();
            SkipSpace();
            if (pos < text.Length)
                throw new FormatException("Unexpected '" + text[pos] + "' at " + pos);
            return result;
        }

        private Expression ReadSum()
        {
            Expression left = ReadProduct();
            for (SkipSpace(); pos < text.Length && (text[pos] == '+' || text[pos] == '-'); SkipSpace())
            {
                BinaryOperations op = text[pos++] == '+' ? BinaryOperations.BinaryOperations_Add : BinaryOperations.BinaryOperations_Subtract;
                left = new BinaryExpression(left, op, ReadProduct());
            }
            return left;
        }

        private Expression ReadProduct()
        {
            Expression left = ReadUnary();
            for (SkipSpace(); pos < text.Length && (text[pos] == '*' || text[pos] == '/'); SkipSpace())
            {
                BinaryOperations op = text[pos++] == '*' ? BinaryOperations.BinaryOperations_Multiply : BinaryOperations.BinaryOperations_Divide;
                left = new BinaryExpression(left, op, ReadUnary());
            }
            return left;
        }

        private Expression ReadUnary()
        {
            SkipSpace();
            if (pos < text.Length && text[pos] == '-')
            {
                pos++;
                return new UnaryExpression(ReadUnary());
            }
            return ReadPrimary();
        }

        private Expression ReadPrimary()
        {
            SkipSpace();
            if (pos >= text.Length)
                throw new FormatException("Unexpected end of expression");
            char c = text[pos];
            if (c == '(')
            {
                pos++;
                Expression inner = ReadSum();
                Expect(')');
                return inner;
            }
            if (c == '\'')
                return new StringValue(ReadQuoted('\''));
            if (c == '"')
                return new Identifier(ReadQuoted('"'));
            if (char.IsDigit(c) || c == '.')
            {
                int start = pos;
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.' || text[pos] == 'e' || text[pos] == 'E'))
                    pos++;
                string number = text.Substring(start, pos - start);
                int i;
                if (int.TryParse(number, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out i))
                    return new Int32Value(i);
                double d;
                if (double.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                    return new DoubleValue(d);
                throw new FormatException("Bad number '" + number + "'");
            }
            if (char.IsLetter(c) || c == '_')
            {
                int start = pos;
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_' || text[pos] == '.' || text[pos] == ':'))
                    pos++;
                string name = text.Substring(start, pos - start);
                SkipSpace();
                if (pos < text.Length && text[pos] == '(')
                {
                    pos++;
                    List<Expression> args = new List<Expression>();
                    SkipSpace();
                    if (pos < text.Length && text[pos] == ')')
                        pos++;
                    else
                    {
                        args.Add(ReadSum());
                        for (SkipSpace(); pos < text.Length && text[pos] == ','; SkipSpace())
                        {
                            pos++;
                            args.Add(ReadSum());
                        }
                        Expect(')');
                    }
                    return new Function(name, args.ToArray());
                }
                if (string.Equals(name, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "FALSE", StringComparison.OrdinalIgnoreCase))
                    return new BooleanValue(string.Equals(name, "TRUE", StringComparison.OrdinalIgnoreCase));
                if (string.Equals(name, "NULL", StringComparison.OrdinalIgnoreCase))
                    return new StringValue(null);
                return new Identifier(name);
            }
            throw new FormatException("Unexpected '" + c + "' at " + pos);
        }

        private string ReadQuoted(char quote)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            pos++;
            while (true)
            {
                if (pos >= text.Length)
                    throw new FormatException("Missing closing " + quote);
                if (text[pos] == quote)
                {
                    if (pos + 1 < text.Length && text[pos + 1] == quote)
                    {
                        sb.Append(quote);
                        pos += 2;
                        continue;
                    }
                    pos++;
                    return sb.ToString();
                }
                sb.Append(text[pos++]);
            }
        }

        private void Expect(char c)
        {
            SkipSpace();
            if (pos >= text.Length || text[pos] != c)
                throw new FormatException("Missing '" + c + "'");
            pos++;
        }

        private void SkipSpace()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
        }
    }

    public abstract partial class DataValue : LiteralValue
    {
        public abstract DataType DataType { get; }
        public abstract bool IsNull();
    }

    public partial class BooleanValue : DataValue
    {
        public BooleanValue(bool value) { Boolean = value; }
        public bool Boolean { get; set; }
        public override DataType DataType { get { return DataType.DataType_Boolean; } }
        public override bool IsNull() { return false; }
    }

    public partial class ByteValue : DataValue
    {
        public ByteValue(byte value) { Byte = value; }
        public byte Byte { get; set; }
        public override DataType DataType { get { return DataType.DataType_Byte; } }
        public override bool IsNull() { return false; }
    }

    public partial class DecimalValue : DataValue
    {
        public DecimalValue(double value) { Decimal = value; }
        public double Decimal { get; set; }
        public override DataType DataType { get { return DataType.DataType_Decimal; } }
        public override bool IsNull() { return false; }
    }

    public partial class DoubleValue : DataValue
    {
        public DoubleValue(double value) { Double = value; }
        public double Double { get; set; }
        public override DataType DataType { get { return DataType.DataType_Double; } }
        public override bool IsNull() { return false; }
    }

    public partial class Int16Value : DataValue
    {
        public Int16Value(short value) { Int16 = value; }
        public short Int16 { get; set; }
        public override DataType DataType { get { return DataType.DataType_Int16; } }
        public override bool IsNull() { return false; }
    }

    public partial class Int32Value : DataValue
    {
        public Int32Value(int value) { Int32 = value; }
        public int Int32 { get; set; }
        public override DataType DataType { get { return DataType.DataType_Int32; } }
        public override bool IsNull() { return false; }
    }

    public partial class Int64Value : DataValue
    {
        public Int64Value(long value) { Int64 = value; }
        public long Int64 { get; set; }
        public override DataType DataType { get { return DataType.DataType_Int64; } }
        public override bool IsNull() { return false; }
    }

    public partial class SingleValue : DataValue
    {
        public SingleValue(float value) { Single = value; }
        public float Single { get; set; }
        public override DataType DataType { get { return DataType.DataType_Single; } }
        public override bool IsNull() { return false; }
    }

    public partial class StringValue : DataValue
    {
        public StringValue(string value) { String = value; }
        public string String { get; set; }
        public override DataType DataType { get { return DataType.DataType_String; } }
        public override bool IsNull() { return String == null; }
    }

    public partial class DateTimeValue : DataValue
    {
        public DateTimeValue(System.DateTime value) { DateTime = value; }
        public System.DateTime DateTime { get; set; }
        public override DataType DataType { get { return DataType.DataType_DateTime; } }
        public override bool IsNull() { return false; }
    }

    public partial class DataValueCollection : IDisposable, IEnumerable
    {
        private readonly List<DataValue> items = new List<DataValue>();
        public int Count { get { return items.Count; } }
        public DataValue this[int index] { get { return items[index]; } }
        public void Add(DataValue value) { items.Add(value); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }
}
