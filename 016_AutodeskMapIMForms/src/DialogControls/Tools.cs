/*
 * Turns a typed search value into an SQL filter fragment, compiles user-written VB script for
 * validation, formula and button controls, prepares script source for compiling, and runs the SQL
 * assistant for a dialog. The three script builders take one path: a control wrapper skips blank
 * code, ReplaceColumns turns {FIELD} placeholders into record accessor calls, the code is wrapped
 * in a generated TBScripting class and handed to Application.Compile, and compile errors are shown
 * in a message box naming the dialog and control. AddCodeReferences and AddImports rewrite a
 * script line by line before it is compiled, pulling out reference directives and moving Imports
 * statements to the top. SqlDialog fills the assistant's parameters from the dialog's current
 * control values through AddParameters. There are no static fields, so no state is kept between
 * calls; the only instance state is the dialog held by the small help adapter.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tools;
using Microsoft.CodeAnalysis;
using Autodesk.Map.IM.Forms.DialogControls.Scripting;


namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Inside the Autodesk.Map.IM.Forms.DialogControls namespace the bare name Tools resolves to
    /// this class, which is why helpers of the outer Autodesk.Map.IM.Forms.Tools class are always
    /// called with the Forms. or full namespace prefix.
    /// </summary>
    internal class Tools
    {
        /// <summary>
        /// Shows a control's font (name, size and the style the font editor stores, a number or
        /// style names) and its colour (a name or #RRGGBB) on a Windows Forms control.
        /// </summary>
        internal static void ApplyFontAndColor(System.Windows.Forms.Control target, string fontName, int fontSize, string fontStyle, string foreColor)
        {
            // Enum.Parse combines comma-joined names such as "Bold, Italic" into one flags value;
            // an unknown name throws ArgumentException, and nothing here catches it, so the caller
            // receives it.
            System.Drawing.FontStyle style = (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), fontStyle);
            // The integer size goes to the Font(string, float, FontStyle) constructor, which takes
            // it as a size in points.
            target.Font = new System.Drawing.Font(fontName, fontSize, style);
            // ColorTranslator.FromHtml accepts both a known colour name and #RRGGBB text, so
            // either form stored by the editor works here.
            target.ForeColor = System.Drawing.ColorTranslator.FromHtml(foreColor);
        }

        public Tools()
        {
        }

        /// <summary>
        /// Builds a WHERE fragment for one field from what a user typed, always starting with "
        /// AND" so it can be appended to an existing condition. Blank input gives "", the null
        /// keywords give IS NULL or IS NOT NULL for any type, text-like types give a
        /// case-insensitive equality or LIKE, Date and Double values are tokenized into operators,
        /// connectors and values and reassembled, and all other types give "". Any exception is
        /// swallowed and the result is then null.
        /// </summary>
        public static string GetFilterValue(ConnectionTools connectionTools, string FieldName, string FieldValue, DataType FieldType)
        {
            string returnValue = default;
            // numitems counts the tokens found; values and kind are parallel arrays used from
            // index 1 (slot 0 stays unused), where kind 0 marks a comparison operator, 1 a value
            // and 2 an AND/OR connector.
            long numitems;
            string[] values = new string[501];
            byte[] kind = new byte[501];
            // Resets the VB Err state so the catch block reads only an error raised inside this
            // method.
            ProjectData.ClearProjectError();

            try
            {
                long i;
                string tmp;

                // filter keeps the column expression for the whole method; tmp is reused as the
                // working text and finally as the result.
                var filter = tmp = FieldName;
                tmp = FieldValue.Trim();

                // tmp2 keeps the trimmed input; the date branch later reuses it for the single
                // value token.
                var tmp2 = tmp;

                // CompareString returns a positive number only for non-empty text, so blank input
                // skips everything and "" is returned.
                if (Operators.CompareString(tmp, "", false) > 0)
                {
                    // The null keywords are tested before the type switch, so they work for every
                    // field type and in any letter case: "null" gives " AND ( F IS NULL )".
                    if (Operators.CompareString(tmp.ToUpper(), "IS NULL", false) == 0)
                    {
                        tmp = " AND ( " + filter + " IS NULL )";
                    }
                    else if (Operators.CompareString(tmp.ToUpper(), "NULL", false) == 0)
                    {
                        tmp = " AND ( " + filter + " IS NULL )";
                    }
                    else if (Operators.CompareString(Strings.UCase(Strings.Trim(tmp)), "NOT NULL", false) == 0)
                    {
                        tmp = " AND ( " + filter + " IS NOT NULL )";
                    }
                    else if (Operators.CompareString(Strings.UCase(Strings.Trim(tmp)), "IS NOT NULL", false) == 0)
                    {
                        tmp = " AND ( " + filter + " IS NOT NULL )";
                    }
                    else
                    {
                        switch (FieldType)
                        {

                            case DataType.Byte:
                            case DataType.Char:
                            case DataType.Time:
                            case DataType.Currency:
                            case DataType.Boolean:
                            case DataType.Number:
                            {
                                // The value passes through the shared ToSQLValue helper before it
                                // is placed inside the single quotes below.
                                tmp = Forms.Tools.ToSQLValue(tmp);
                                // The column is trimmed and uppercased here and the value is
                                // uppercased on the next line, so input "abc" matches a stored "
                                // ABC ".
                                filter = "UPPER(LTRIM(RTRIM( " + filter + " )))";
                                tmp = Strings.UCase(tmp);
                                // A "*" acts as a wildcard: "ab*" gives " AND ( UPPER(LTRIM(RTRIM(
                                // NAME ))) like 'AB%' )", while "ab" gives " AND (
                                // UPPER(LTRIM(RTRIM( NAME ))) ='AB' )".
                                if ((long) Strings.InStr(tmp, "*", Microsoft.VisualBasic.CompareMethod.Binary) >
                                    0L)
                                {
                                    tmp = tmp.Replace("*", "%");
                                    tmp = " AND ( " + filter + " like '" + tmp + "' )";
                                }
                                else
                                {
                                    tmp = " AND ( " + filter + " ='" + tmp +
                                          "' )";
                                }

                                break;
                            }

                            case DataType.Date:
                            case DataType.Double:
                            {
                                // Uppercasing lets the connectors "or" and "and" be typed in lower
                                // case; commas become dots so "1,5" reads as 1.5, which also turns
                                // date text such as "1,2,2020" into "1.2.2020".
                                tmp = Strings.UCase(Strings.Trim(tmp));
                                tmp = tmp.Replace(",", ".");
                                // Each pass of the loop below consumes one token from the front of
                                // tmp and trims the rest, until tmp is empty. Two-character
                                // operators are tested before one-character ones so "<=" is not
                                // read as "<" followed by "=", and the reversed spellings "=<",
                                // "=>" and "><" are stored as "<=", ">=" and "<>".
                                numitems = 0L;
                                do
                                {
                                    if (Operators.CompareString(tmp, "", false) == 0)
                                    {
                                        break;
                                    }

                                    if (Operators.CompareString(Strings.Left(tmp, 2), "<=", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "<=";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "=<", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "<=";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "=>", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = ">=";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), ">=", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = ">=";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "><", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "<>";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "<>", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "<>";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 1), ">", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = ">";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 1), "<", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "<";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 1), "=", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "=";
                                        kind[checked((int) numitems)] = 0;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 1), ";", false) == 0)
                                    {
                                        // ";" and "|" both store the connector OR, while "&", "&&"
                                        // and the word AND store AND; connectors get kind 2 so the
                                        // assembly loop copies them between groups.
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "OR";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 1), "|", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "OR";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "||", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "OR";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "OR", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "OR";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 2), "&&", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "AND";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 3));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 1), "&", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "AND";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                    else if (Operators.CompareString(Strings.Left(tmp, 3), "AND", false) == 0)
                                    {
                                        numitems = checked(numitems + 1L);
                                        values[checked((int) numitems)] = "AND";
                                        kind[checked((int) numitems)] = 2;
                                        tmp = Strings.Trim(Strings.Mid(tmp, 4));
                                    }
                                    else
                                    {
                                        // A value token must start with a sign, a digit or a dot.
                                        if ((long) Strings.InStr("+-0123456789.",
                                            Strings.Left(tmp, 1), Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                        {
                                            numitems = checked(numitems + 1L);
                                            // For Date fields the whole rest of the input becomes
                                            // one value token, because dates contain dots,
                                            // slashes, colons and spaces; ">= 1.2.2020 10:00"
                                            // therefore gives just the tokens ">=" and "1.2.2020
                                            // 10:00".
                                            if (FieldType == DataType.Date)
                                            {
                                                kind[checked((int) numitems)] = 1;
                                                values[checked((int) numitems)] = tmp;
                                                tmp = string.Empty;
                                                continue;
                                            }

                                            // For Double fields the value grows one character at a
                                            // time while the next character is a sign, digit, dot
                                            // or "*". Each step trims, so spaces between digits
                                            // vanish ("1 2" becomes "12"), and "12*" keeps its
                                            // wildcard for the LIKE handling further down.
                                            kind[checked((int) numitems)] = 1;
                                            values[checked((int) numitems)] = Strings.Left(tmp, 1);
                                            tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                            while (Operators.CompareString(tmp, "", false) != 0 && (long) Strings.InStr("+-0123456789.*",
                                                Strings.Left(tmp, 1), Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                            {
                                                values[checked((int) numitems)] += Strings.Left(tmp, 1);
                                                tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                            }
                                            continue;
                                        }
                                        // Any other character is dropped: in "X5" the "X" is
                                        // skipped and "5" becomes the value.
                                        tmp = Strings.Trim(Strings.Mid(tmp, 2));
                                    }
                                } while (true);
                                // Assembly starts from " AND" and appends each token in order.
                                // Example for a Double field F and input ">=5 ; 10": tokens ">=",
                                // "5", "OR", "10" build " AND ( F >= 5 ) OR ( F = 10 )".
                                tmp = " AND";
                                var itemCount = numitems;
                                i = 1L;
                                while (i<=itemCount)
                                {
                                    switch (kind[checked((int) i)])
                                    {
                                        case 0:
                                            // An operator opens a group "( F op". When it follows
                                            // anything but a connector, " AND " is inserted first,
                                            // so ">5 <10" gives " AND ( F > 5 ) AND  ( F < 10 )".
                                            if (i > 1L && kind[checked((int) (i - 1L))] != 2)
                                            {
                                                tmp += " AND ";
                                            }
                                            tmp = tmp + " ( " + filter + " " + values[checked((int) i)];
                                            break;
                                        case 1:
                                            // A value that does not directly follow an operator
                                            // opens its own "( F =" group, so a bare value means
                                            // equality; after an operator the value completes that
                                            // operator's group.
                                            if (i == 1L)
                                            {
                                                tmp = tmp + " ( " + filter + " =";
                                            }
                                            else if (kind[checked((int) (i - 1L))] != 0)
                                            {
                                                tmp = tmp + " ( " + filter + " =";
                                            }

                                            if (FieldType == DataType.Date)
                                            {
                                                // A date value containing ":" goes as typed to
                                                // ToSqlDateValue, keeping its time, and the operator
                                                // before it is left as it is.
                                                if (Strings.InStr(values[checked((int) i)], ":", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                                                {
                                                    values[checked((int) i)] = connectionTools.ToSqlDateValue(values[checked((int) i)]);
                                                }
                                                else
                                                {
                                                    tmp2 = values[checked((int) i)];
                                                    // A lone date token widens to a whole period: the
                                                    // trailing "=" becomes ">=" and an upper bound is
                                                    // appended. "2020" gives " AND ( F >= <1 Jan 2020
                                                    // 00:00:00> AND F <= <31 Dec 2020 23:59:59> )", and
                                                    // "1.2.2020" spans that day from 00:00:00 to
                                                    // 23:59:59, the text being parsed by
                                                    // Conversions.ToDate.
                                                    if (numitems == 1L)
                                                    {
                                                        if (Operators.CompareString(Strings.Right(tmp, 1), "=", false) == 0)
                                                        {
                                                            tmp = Strings.Left(tmp, checked(Strings.Len(tmp) - 1)) + ">=";
                                                        }

                                                        // Text with neither "." nor "/" is read as a year;
                                                        // if it is not an integer, ToInteger throws and the
                                                        // method returns null through the catch block.
                                                        if ((Strings.InStr(tmp2, ".", Microsoft.VisualBasic.CompareMethod.Binary) == 0) &
                                                            (Strings.InStr(tmp2, "/", Microsoft.VisualBasic.CompareMethod.Binary) == 0))
                                                        {
                                                            values[checked((int)i)] = connectionTools.ToSqlDateValue(new DateTime(Conversions.ToInteger(tmp2), 1, 1, 0, 0,
                                                                0));
                                                            values[checked((int) i)] = values[checked((int) i)] +
                                                                                       " AND " + filter + " <=" +
                                                                                       connectionTools.ToSqlDateValue(new DateTime(Conversions.ToInteger(tmp2), 12, 31, 23, 59, 59));
                                                        }
                                                        else
                                                        {
                                                            values[checked((int) i)] = connectionTools.ToSqlDateValue(Conversions.ToDate(tmp2 + " 00:00:00"));
                                                            values[checked((int) i)] = values[checked((int) i)] + " AND " + filter + " <=" + connectionTools.ToSqlDateValue(Conversions.ToDate(tmp2 + " 23:59:59"));
                                                        }
                                                    }
                                                    else if ((Strings.InStr(tmp2, ".", Microsoft.VisualBasic.CompareMethod.Binary) == 0) & (Strings.InStr(tmp2, "/", Microsoft.VisualBasic.CompareMethod.Binary) == 0))
                                                    {
                                                        // the operator is the token before the year
                                                        string tmp4 = values[checked((int) (i - 1L))];
                                                        // After ">" or ">=" a year starts at 1 Jan 00:00:00,
                                                        // after "<" or "<=" it stands for 31 Dec 23:59:59,
                                                        // and after any other token such as "=" or "<>" it
                                                        // is 1 Jan 00:00:00. For example "<=2020" compares
                                                        // with 31 Dec 2020 23:59:59.
                                                        if ((Operators.CompareString(tmp4, ">", false) != 0) && (Operators.CompareString(tmp4, ">=", false) != 0))
                                                        {
                                                            if ((Operators.CompareString(tmp4, "<", false) == 0) || (Operators.CompareString(tmp4, "<=", false) == 0))
                                                            {
                                                                values[checked((int) i)] = connectionTools.ToSqlDateValue(new DateTime(Conversions.ToInteger(values[checked((int) i)]), 12, 31, 23, 59,
                                                                    59));
                                                            }
                                                            else
                                                            {
                                                                values[checked((int) i)] = connectionTools.ToSqlDateValue(new DateTime(Conversions.ToInteger(values[checked((int) i)]), 1, 1, 0, 0, 0));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            values[checked((int) i)] = connectionTools.ToSqlDateValue(new DateTime(Conversions.ToInteger(values[checked((int) i)]), 1, 1, 0, 0, 0));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A full date with "." or "/" after an operator is
                                                        // converted from the typed text, and the operator is
                                                        // kept.
                                                        values[checked((int) i)] = connectionTools.ToSqlDateValue(values[checked((int) i)]);
                                                    }
                                                }
                                            }
                                            else if (FieldType == DataType.Double)
                                            {
                                                // A "*" inside a number becomes a LIKE only when the
                                                // text built so far ends with "=": "12*" gives " AND
                                                // ( F like '12%' )". Without a wildcard the number
                                                // goes into the SQL unquoted.
                                                values[checked((int) i)] = values[checked((int) i)].Replace("*", "%");
                                                if (values[checked((int) i)].Contains("%") && tmp.EndsWith("=", StringComparison.Ordinal))
                                                {
                                                    tmp = tmp.Substring(0,checked(tmp.Length-1)) + " like ";
                                                    values[checked((int)i)] = "'" + values[checked((int) i)] + "'";
                                                }
                                            }

                                            // The value closes the group opened either by its
                                            // operator or by the "( F =" added above.
                                            tmp = tmp + " " + values[checked((int) i)] + " )";
                                            break;
                                        case 2:
                                            // Connectors are copied between groups as they are, so
                                            // the result has no outer parentheses around an OR
                                            // chain.
                                            tmp = tmp + " " + values[checked((int) i)];
                                            break;
                                    }

                                    i = checked(i + 1L);
                                }

                                break;
                            }

                            // Field types not listed above give "", so no condition is added for
                            // them.
                            default:
                            {
                                tmp = "";
                                break;
                            }
                        }
                    }
                }

                // Reached only when no exception was raised; an empty input also ends here, with
                // "".
                returnValue = tmp;
            }
            catch (System.Exception ex)
            {
                // The exception is stored in the VB Err object, its description is read, and Err
                // is cleared again; returnValue keeps its default, so the caller gets null rather
                // than an exception.
                ProjectData.SetProjectError(ex);
                var err = Information.Err().Description;
                ProjectData.ClearProjectError();
            }

            return returnValue;
        }

        /// <summary>
        /// Rebuilds a validation control's compiled class from its ValidationCode. Whitespace-only
        /// code clears the class; otherwise the class is set to the compiled result, or to null
        /// when compiling fails, and the compiler text is shown after a resource message filled
        /// with the dialog name, control name and caption. In test mode a successful compile is
        /// also confirmed with a message box.
        /// </summary>
        internal static void CreateValidationScriptingClass(Control ctrl, bool testMode)
        {
            if (Operators.CompareString(ctrl.ValidationCode.Trim(), "", false) == 0)
            {
                ctrl.ValidationClass = null;
            }
            else
            {
                string error = "";
                ctrl.ValidationClass = Autodesk.Map.IM.Forms.DialogControls.Tools.CreateValidationScriptingClass(ctrl.Application, ctrl.ValidationCode, ctrl.Dialog.TableDefinition, testMode, ref error);
                if (error.Length > 0)
                {
                    error = Conversions.ToString(
                        Operators.ConcatenateObject((object) string.Format(My.Resources.Resources.ErrorInValidationScriptCode, (object) ctrl.Dialog.Name, (object) ctrl.Name, (object) ctrl.Caption) + "\r\n", (object) error));
                    ctrl.Application.MessageBox(error, My.Resources.Resources.ErrorOccured, true);
                }
                else if (testMode)
                    ctrl.Application.MessageBox(My.Resources.Resources.CodeIsOk, My.Resources.Resources.Information);
            }
        }

        /// <summary>
        /// Returns null for null or empty code and whenever the compiler reports any error text;
        /// errors is overwritten with that text. The user code becomes the body of a generated
        /// Function Result() As Boolean in class TBScripting, which derives from
        /// ValidationScripting, so it must be VB statements that produce a Boolean result.
        /// </summary>
        internal static ValidationScripting CreateValidationScriptingClass(Application application, string validationCode, Table table, bool testMode, ref string errors)
        {
            ValidationScripting functionReturnValue;
            if (string.IsNullOrEmpty(validationCode))
            {
                functionReturnValue = null;
                return functionReturnValue;
            }

            {
                string errorText = "";

                // {FIELD} placeholders are replaced before wrapping, so the generated class
                // compiles against record accessor calls instead of the brace syntax.
                string tmpParsedCode = ReplaceColumns(table, validationCode);

                // The Imports header lets the user code name Windows Forms, VB runtime and Map IM
                // types without namespaces.
                string className = "imports system.windows.forms" + "\r\n" +
                    "imports Microsoft.VisualBasic" + "\r\n" +
                    "Imports Autodesk.Map.IM.Data" + "\r\n" +
                    "Imports Autodesk.Map.IM.Data.Tools" + "\r\n" +
                    "Imports Autodesk.Map.IM.Forms" + "\r\n" +
                    "public class TBScripting" + "\r\n" +
                    "inherits Autodesk.Map.IM.Forms.DialogControls.Scripting.ValidationScripting" + "\r\n" +
                    "public overrides function Result() as boolean" + "\r\n" + tmpParsedCode + "\r\n" +
                    "end function" + "\r\n" +
                    "end class";

                // The formula builder below passes the same module id -8 to Compile, and the
                // button builder arrives at -8 as well when it wraps plain code.
                int tmpModuleId = -8;

                var tmp = (ValidationScripting)application.Compile(className, tmpModuleId, testMode, ref errorText);
                errors = errorText;
                // A positive comparison means the compiler returned non-empty error text, and no
                // class is handed out then.
                if (Operators.CompareString(errors, "", false) > 0)
                {
                    functionReturnValue = null;
                    return functionReturnValue;
                }

                functionReturnValue = tmp;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Works like the validation wrapper above, but reads the code from bh and sets
        /// FormulaClass, with the formula error message from the resources.
        /// </summary>
        internal static void CreateFormulaScriptingClass(Formula ctrl, bool testMode)
        {
            if (Operators.CompareString(ctrl.bh.Trim(), "", false) == 0)
            {
                ctrl.FormulaClass = null;
            }
            else
            {
                string error = "";
                ctrl.FormulaClass = Autodesk.Map.IM.Forms.DialogControls.Tools.CreateFormulaScriptingClass(ctrl.Application, ctrl.bh, ctrl.Dialog.TableDefinition, testMode, ref error);
                if (error.Length > 0)
                {
                    error = Conversions.ToString(
                        Operators.ConcatenateObject((object) string.Format(My.Resources.Resources.ErrorInFormulaScriptCode, (object) ctrl.Dialog.Name, (object) ctrl.Name, (object) ctrl.Caption) + "\r\n", (object) error));
                    ctrl.Application.MessageBox(error, My.Resources.Resources.ErrorOccured, true);
                }
                else if (testMode)
                    ctrl.Application.MessageBox(My.Resources.Resources.CodeIsOk, My.Resources.Resources.Information);
            }
        }

        /// <summary>
        /// Wraps the formula in Function Result() As String of a TBScripting class derived from
        /// FormulaScripting, with the same header and {FIELD} replacement as the validation
        /// builder. Whitespace-only text gives null without compiling.
        /// </summary>
        internal static FormulaScripting CreateFormulaScriptingClass(Application application, string formula, Table table, bool testMode, ref string errors)
        {
            FormulaScripting functionReturnValue;
            if (Operators.CompareString(formula.Trim(), "", false) == 0)
            {
                functionReturnValue = null;
            }
            else
            {
                FormulaScripting functionReturnValue2 = null;

                string className = "";

                string errorText = "";
                string tmpParsedCode = ReplaceColumns(table, formula);

                className = "imports system.windows.forms" + "\r\n" +
                            "imports Microsoft.VisualBasic" + "\r\n" +
                            "Imports Autodesk.Map.IM.Data" + "\r\n" +
                            "Imports Autodesk.Map.IM.Data.Tools" + "\r\n" +
                            "Imports Autodesk.Map.IM.Forms" + "\r\n" +
                            "public class TBScripting" + "\r\n" +
                            "inherits Autodesk.Map.IM.Forms.DialogControls.Scripting.FormulaScripting" + "\r\n" +
                            "public overrides function Result() as string" + "\r\n" + tmpParsedCode + "\r\n" +
                            "end function" + "\r\n" +
                            "end class";

                int tmpModuleId = -8;

                functionReturnValue2 = (FormulaScripting)application.Compile(className, tmpModuleId, testMode, ref errorText);
                // Unlike the other two builders, the compile text is appended to what errors
                // already held; whether null is returned depends only on this compile's errorText.
                errors = errors + errorText;

                if (Operators.CompareString(errorText, "", false) > 0)
                    functionReturnValue = null;
                else
                    functionReturnValue = functionReturnValue2;
            }
            return functionReturnValue;
        }

        internal static void CreateButtonScriptingClass(ScriptButton ctrl, bool testMode)
        {
            if (Operators.CompareString(ctrl.ScriptCode.Trim(), "", false) == 0)
            {
                ctrl.ScriptClass = null;
            }
            else
            {
                string error = "";
                ctrl.ScriptClass = Autodesk.Map.IM.Forms.DialogControls.Tools.CreateButtonScriptingClass(ctrl.Application, ctrl.ScriptCode, ctrl.Dialog.TableDefinition, testMode, ref error);
                if (error.Length > 0)
                {
                    error = Conversions.ToString(
                        Operators.ConcatenateObject((object) string.Format(My.Resources.Resources.ErrorInScriptButtonScriptCode, (object) ctrl.Dialog.Name, (object) ctrl.Name, (object) ctrl.Caption) + "\r\n", (object) error));
                    ctrl.Application.MessageBox(error, My.Resources.Resources.ErrorOccured, true);
                }
                else if (testMode)
                    ctrl.Application.MessageBox(My.Resources.Resources.CodeIsOk, My.Resources.Resources.Information);
            }
        }

        /// <summary>
        /// Compiles a script button's code into a TBScripting class derived from FormulaScripting
        /// and returns it, or null for blank code or any compiler error text, which overwrites
        /// errors.
        /// </summary>
        internal static FormulaScripting CreateButtonScriptingClass(Application application, string scriptCode, Table table, bool testMode, ref string errors)
        {
            FormulaScripting functionReturnValue;
            if (Operators.CompareString(scriptCode.Trim(), "", false) == 0)
            {
                functionReturnValue = null;
                return functionReturnValue;
            }

            {
                string className = "";
                string errorText = "";
                string tmpParsedCode = ReplaceColumns(table, scriptCode);
                className = "imports system.windows.forms" + "\r\n" +
                            "imports Microsoft.VisualBasic" + "\r\n" +
                            "Imports Autodesk.Map.IM.Data" + "\r\n" +
                            "Imports Autodesk.Map.IM.Data.Tools" + "\r\n" +
                            "Imports Autodesk.Map.IM.Forms" + "\r\n" +
                            "public class TBScripting" + "\r\n" +
                            "inherits Autodesk.Map.IM.Forms.DialogControls.Scripting.FormulaScripting" + "\r\n";
                int tmpModuleId;
                // If the code mentions BUTTON_CLICK anywhere, in any letter case (as in a Public
                // Overrides Sub Button_Click() the user wrote), it is inserted as the class body
                // as it stands; otherwise it is wrapped into an overriding Sub Button_Click().
                // Even a mention inside a comment selects the first path.
                if (Strings.InStr(Strings.UCase(tmpParsedCode), "BUTTON_CLICK", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                {
                    className += tmpParsedCode + "\r\n";
                    tmpModuleId = -2;
                }
                else
                {
                    tmpModuleId = -3;
                    className += "public overrides sub Button_Click()" + "\r\n" + tmpParsedCode + "\r\n" + "end sub" + "\r\n";
                }
                className += "end class";

                // The two paths give -2 - 5 = -7 for code used as it stands and -3 - 5 = -8 for
                // wrapped code.
                tmpModuleId -= 5;

                var tmp = (FormulaScripting)application.Compile(className, tmpModuleId, testMode, ref errorText);
                errors = errorText;
                if (Operators.CompareString(errors, "", false) > 0)
                {
                    functionReturnValue = null;
                    return functionReturnValue;
                }

                functionReturnValue = tmp;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Replaces each {NAME} placeholder of a table attribute, matched in any letter case, with
        /// a call that reads that column. Example: for a Double attribute Length with Scale 2,
        /// "Return {length} * 2" becomes "Return DblValue("Length") * 2". Text without any "{"
        /// comes back unchanged.
        /// </summary>
        private static string ReplaceColumns(Table table, string formulaCode)
        {
            string functionReturnValue;
            if (Strings.InStr(formulaCode, "{", Microsoft.VisualBasic.CompareMethod.Binary) == 0)
            {
                functionReturnValue = formulaCode;
                return functionReturnValue;
            }

            {
                string tmpText = "";
                foreach (var attribute in table.Attributes)
                {
                    int tmpIndex;
                    while (true)
                    {
                        // The search runs on an uppercased copy on every pass, so placeholder case
                        // does not matter; ToUpper maps character by character, so the position
                        // found in the copy also fits the original text.
                        tmpIndex = Strings.InStr(formulaCode.ToUpper() , "{" + attribute.Name.ToUpper() + "}", Microsoft.VisualBasic.CompareMethod.Binary);
                        if (tmpIndex == 0)
                        {
                            break;
                        }

                        // Date and text-like types read through StrValue; Double reads through
                        // DblValue when the attribute has decimal places (Scale > 0) and through
                        // LngValue otherwise.
                        switch (attribute.Type)
                        {
                            case DataType.Date:
                            {
                                tmpText = "StrValue(\"" + attribute.Name + "\")";
                                break;
                            }

                            case DataType.Double:
                            {
                                if (attribute.Scale > 0)
                                    tmpText = "DblValue(\"" + attribute.Name + "\")";
                                else
                                    tmpText = "LngValue(\"" + attribute.Name + "\")";
                                break;
                            }

                            case DataType.Byte:
                            case DataType.Char:
                            case DataType.Time:
                            case DataType.Currency:
                            case DataType.Boolean:
                            case DataType.Number:
                            {
                                tmpText = "StrValue(\"" + attribute.Name + "\")";
                                break;
                            }
                        }
                        // InStr positions are 1-based: Left keeps the text before "{", and Mid
                        // resumes after "}". In "Return {length}", "{" is at 8 and the name has 6
                        // letters, so Mid starts at 8 + 6 + 2 = 16, just past "}".
                        formulaCode = Strings.Left(formulaCode, tmpIndex - 1) + tmpText + Strings.Mid(formulaCode, tmpIndex + Strings.Len(attribute.Name) + 2);
                    }
                }
                functionReturnValue = formulaCode;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Scans a script's lines for reference directives, adds each referenced assembly to
        /// compilerParams once, and rewrites sourceCode so the compiler does not see the directive
        /// as code. Lines are rejoined with "\r\n".
        /// </summary>
        internal static void AddCodeReferences(ref string sourceCode, List<PortableExecutableReference> compilerParams)
        {
            string result;
            string readResult = "";
            string oldline;
            string newSourceCode = "";
            string bst = "";

            // Carriage returns are dropped and a "\n" is added, so Split yields one trailing empty
            // item: "a\r\nb" becomes "a\r\nb\r\n\r\n".
            sourceCode = sourceCode.Replace("\r", "");
            sourceCode = sourceCode + "\n";
            string[] tmpLines = sourceCode.Split('\n');

            int lineCount = tmpLines.Length;
            for (int i = 0; i < lineCount; i++)
            {
                oldline = tmpLines[i];


                // A "REFERENCE name" line is matched in any letter case after trimming; the text
                // after the keyword goes through StrSplit on the apostrophe and is trimmed, and
                // the line itself is turned into a VB comment by the leading "'".
                if (oldline.Trim().ToUpper().StartsWith("REFERENCE ", StringComparison.Ordinal))
                {
                    {
                        oldline = oldline.Trim();
                        bst = Strings.Mid(oldline,  ("REFERENCE ").Length+1);

                        Autodesk.Map.IM.Forms.Tools.StrSplit(ref bst, ref readResult, "'");
                        bst = bst.Trim();

                        oldline = "'" + oldline;
                    }
                }
                else if (oldline.Trim().ToUpper().StartsWith("'#REFERENCE ", StringComparison.Ordinal))
                {
                    { 
                        // A "'#REFERENCE name" line is already a VB comment, so it is only
                        // trimmed; its name part goes through StrSplit on "#".
                        oldline = oldline.Trim();
                        bst = Strings.Mid(oldline, ("'#REFERENCE ").Length+1);

                        Autodesk.Map.IM.Forms.Tools.StrSplit(ref bst, ref readResult, "#");
                        bst = bst.Trim();

                    }
                }
                else
                {

                    // bst is cleared for ordinary lines so the name from an earlier directive line
                    // is not added again.
                    bst = "";
                }

                // Directive lines are written back in their trimmed form; all other lines are kept
                // as they were.
                newSourceCode = newSourceCode + oldline + "\r\n";

                if (Operators.CompareString(bst, "", false) > 0)
                {


                    result = bst;
                    // A name that exists as a file in Server.BinDirectory() is expanded to that
                    // path; otherwise the name is passed on as written.
                    if (File.Exists(Server.BinDirectory() + result))
                    {
                        result = Server.BinDirectory() + result;
                    }

                    var tRef = AssemblyGenerator.GetPortableRef(result);
                    // A reference that is already in the list is not added again, so repeated
                    // directives add one entry.
                    if (AssemblyGenerator.ExistsRef(compilerParams, tRef)==false)
                    {
                        compilerParams.Add(tRef);
                    }
                   

                }
            }

            sourceCode = newSourceCode;
        }

        /// <summary>
        /// VB requires Imports statements before any other code, so every Imports line is copied to
        /// the top and its original is commented out. Example: "Dim a\r\nImports X" becomes
        /// "Imports X\r\nDim a\r\n'Imports X\r\n\r\n".
        /// </summary>
        internal static void AddImports(ref string sourceCode)
        {
            string newimports = "";
            string oldline;
            string newSourceCode = "";

            sourceCode = sourceCode.Replace("\r", "");
            sourceCode = sourceCode + "\n";
            string[] tmpLines = sourceCode.Split('\n');

            int lineCount = tmpLines.Length;
            for (int i = 0; i < lineCount; i++)
            {
                oldline = tmpLines[i];

                // The match is made on the trimmed, uppercased line, but the hoisted copy keeps
                // its original indentation.
                if (oldline.Trim().ToUpper().StartsWith("IMPORTS ", StringComparison.Ordinal))
                {
                    newimports = newimports + oldline + "\r\n";
                    oldline = "'" + oldline;
                }

                newSourceCode = newSourceCode + oldline + "\r\n";

                
            }
            sourceCode = newimports + newSourceCode;
        }

        /// <summary>
        /// Registers one "{NAME}" parameter per table attribute with an SQL literal taken from the
        /// dialog control of the same name, so SQL in the assistant can refer to the current
        /// record's values. The current value is used only when the dialog has a record and a
        /// control with that name; otherwise a default literal is used.
        /// </summary>
        public static void AddParameters(SqlAssistent sqlAssitent, Dialog dialog)
        {
            foreach (Autodesk
                .Map.IM.Data.Attribute attribute in dialog.TableDefinition.Attributes)
            {
                string tmpValue = "";
                switch (attribute.Type)
                {
                    case DataType.Char:
                    case DataType.Currency:
                    case DataType.Number:
                    {
                        // Text-like values are quoted after ToSQLValue; without a record or
                        // control the parameter is the empty string literal ''.
                        tmpValue = "''";
                        if (dialog.Record.Count > 0L && dialog.Controls.Contains(attribute.Name))
                        {
                            tmpValue = "'" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(dialog.Controls.Item(attribute.Name).Value) + "'";
                        }

                        sqlAssitent.Parameters.Add("{" + attribute.Name + "}", tmpValue);
                        break;
                    }
                    case DataType.Double:
                        {
                            tmpValue = "0";
                            if (dialog.Record.Count > 0L && dialog.Controls.Contains(attribute.Name))
                            {
                                // Commas become dots, then three cases follow: blank text is
                                // passed as it is (possibly ""), text that parses in the invariant
                                // culture to a finite number is used trimmed ("1,5" gives 1.5),
                                // and anything else, including "abc" or "Infinity", keeps the
                                // default "0".
                                string numberText = dialog.Controls.Item(attribute.Name).Value.Replace(",", ".");
                                if (numberText.Trim().Length == 0)
                                {
                                    tmpValue = numberText;
                                }
                                else if (double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out double numberValue) && double.IsFinite(numberValue))
                                {
                                    tmpValue = numberText.Trim();
                                }
                            }

                            sqlAssitent.Parameters.Add("{" + attribute.Name + "}", tmpValue);
                            break;
                        }

                    // LongVarChar, and every type with no case here such as Date, adds no
                    // parameter, so {NAME} for such columns is not registered.
                    case DataType.LongVarChar:
                        break;
                }
            }
        }

        /// <summary>
        /// Shortcut that returns the whole SQL statement rather than only its WHERE part.
        /// </summary>
        public static string SqlDialog(Dialog dialog, string sql, bool allowInputBoxParameters)
        {
             return Tools.SqlDialog(dialog, sql, allowInputBoxParameters, false);

        }

        /// <summary>
        /// Opens the SQL assistant on the dialog's connection with sql preset, the dialog's table
        /// as default table and the current control values as parameters. On OK it returns the
        /// edited WHERE part or full statement as asked; any other result returns the text "NULL",
        /// not a null reference.
        /// </summary>
        public static string SqlDialog(Dialog dialog, string sql, bool allowInputBoxParameters, bool returnWhereStatement)
        {
            SqlAssistent sqlAssistent = new SqlAssistent(dialog.Connection);
            Autodesk.Map.IM.Forms.DialogControls.Tools.HelpRequestedWrapper tmpProcedure = new Autodesk.Map.IM.Forms.DialogControls.Tools.HelpRequestedWrapper(dialog);

            // F1 help inside the assistant is routed to the dialog's application help through the
            // adapter.
            sqlAssistent.HelpRequested += new System.Windows.Forms.HelpEventHandler(tmpProcedure.HelpRequested);
            sqlAssistent.SqlStatement = sql;
            sqlAssistent.DefaultTable = dialog.TableName;
            sqlAssistent.AllowInputBoxParameters = allowInputBoxParameters;
            Autodesk.Map.IM.Forms.DialogControls.Tools.AddParameters(sqlAssistent, dialog);

            if (sqlAssistent.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (returnWhereStatement == true)
                    sql = sqlAssistent.WhereStatement;
                else
                    sql = sqlAssistent.SqlStatement;
            }
            else
                sql = "NULL";

            // Removing a newly created delegate works because delegate equality compares the
            // target object and method; the handler is detached before the assistant is disposed.
            sqlAssistent.HelpRequested -= new System.Windows.Forms.HelpEventHandler(tmpProcedure.HelpRequested);
            sqlAssistent.Dispose();
            return sql;
        }

        /// <summary>
        /// Appends the stored script chunks for scriptId to code and returns it; an empty scriptId
        /// returns code unchanged without touching the database.
        /// </summary>
        internal static string LoadScriptCode(Autodesk.Map.IM.Data.Provider.Connection connection, string scriptId, string code)
        {
            if (Operators.CompareString(scriptId, "", false) > 0)
            {
                RecordReader recordReader = new RecordReader(connection);
                // The id is bound as parameter :p1, and ORDER_INDEX puts the chunks back in
                // sequence.
                recordReader.Open("select * from TB_GN_DIALOG_SCRIPTCODE where SCRIPT_ID=:p1 order by ORDER_INDEX", new object[]
                {
        scriptId
                });

                // Chunks are joined with no separator, so line breaks exist only where the stored
                // text holds them.
                while (recordReader.Read())
                    code = code + recordReader.StrValue("ScriptCode");

                recordReader.Close();
            }
            return code;
        }

        /// <summary>
        /// Adapter that carries the dialog into a HelpEventHandler, whose signature has no room for
        /// it.
        /// </summary>
        private class HelpRequestedWrapper
        {
            private Dialog mDialog;

            internal HelpRequestedWrapper(Dialog dialog)
            {
                this.mDialog = dialog;
            }

            internal void HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
            {
                // Help always goes to the dialog's application object, whatever sender or help
                // event data is passed.
                this.mDialog.ApplicationObject.ShowHelp();
            }
        }
    }
}
