using System;
using System.Collections;

using String = System.String;
using StringBuilder = System.Text.StringBuilder;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// This class allows verification and canonicalization of FDO expression strings
    ///  into a form that can be evaluated quickly.
    /// </summary>
    public class FdoExpressionParser
    {
        /// <summary> Result of parsing an expression with FdoExpressionParser.
        /// </summary>
        public enum ParsingResult
        {
            /// <summary> Parsing succeeded, expression known to be valid for the
            /// class whose properties were used</summary>
            Success,	// = success!
            /// <summary> Syntax error in expression</summary>
            SyntaxError,
            /// <summary> Parsing found an unknown property</summary>
            InvalidProperties,
            /// <summary> Parsing found a function, collection or grouped not
            /// when the parser is in strict mode</summary>
            AdvancedSyntax
        }

        // problem list
        static public ArrayList Problems;

        /// <summary>
        /// Static and shared with Problems, so all parser use in the process sees the same mode and
        /// problem list.
        /// </summary>
        static private bool AllowAdvanced;

        /// <summary>
        /// True when the text is an FDO expression rather than a single literal value: a
        /// property, a function or an operation, or text that FDO cannot read as a literal. An
        /// empty text is no expression.
        /// </summary>
        public static bool IsExpression(String value)
        {
            if (String.IsNullOrEmpty(value))
                return false;
            try
            {
                using (OSGeo.FDO.Expression.Expression expression = OSGeo.FDO.Expression.Expression.Parse(value))
                {
                    return !(expression is OSGeo.FDO.Expression.DataValue);
                }
            }
            catch (FormatException)
            {
                return true;
            }
        }

        // "private API"
		
        static private unsafe bool AddIdentifier(FdoIdentifier* identifier, ArrayList components)
        {
            // The empty operator marks this as a bare identifier. IsEmpty then rests on the
            // operand alone, and IsValid accepts it when the text is not empty.
            ExpressionComponent oc = new ExpressionComponent();

            oc.Operator = "";
            oc.Operand = new String(identifier->Text);

            components.Add(oc);
            return true;
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive. Entries that are not strings become null and
        /// match nothing but a null name.
        /// </summary>
        private static bool NameFoundInList(String name, ArrayList list)
        {
            bool found = false;

            for (int i = 0; i < list.Count; i++)
            {
                string ls = list[i] as string;
                // The loop does not stop at the first match, so duplicates in the list change
                // nothing.
                if (String.Compare(name, ls) == 0) found = true;
            }
            return found;
        }

        private static string GetOperationString( FdoBinaryOperations operation)
    {
        // Operations not named below give an empty string, not an error.
        string opStr = "";
        switch( operation) {
        case FdoBinaryOperations.eAdd:
            opStr = "+";
            break;
        case FdoBinaryOperations.eSubtract:
            opStr = "-";
            break;
        case FdoBinaryOperations.eMultiply:
            opStr = "*";
            break;
        case FdoBinaryOperations.eDivide:
            opStr = "/";
            break;
        }
        return opStr;
    }

    /// <summary>
    /// The memory comes from unmanaged code with the global heap allocator, so it must be freed
    /// with FreeHGlobal and never by the managed runtime.
    /// </summary>
    static private unsafe void FreeString(char* s)
    {
        // char* memory was allocated in unmanaged (C++) code
        System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)s);
    }
	}

}
