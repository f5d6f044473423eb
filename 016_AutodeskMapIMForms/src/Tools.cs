/*
 * Static helpers shared by the forms layer: escaping text for HTML, SQL literals and JavaScript
 * strings, substituting {name} placeholders from a data row, converting pipe-delimited strings
 * into points, line strings, polygons or hashtables, and saving or restoring fly-in window layout
 * per user. The placeholder methods all turn closing braces into opening ones and split on "{", so
 * even array slots are literal text and odd slots are names. SetPublicNames stamps menu items and
 * toolbar buttons with a "FullTypeName/member" name, which GetName later splits back apart. The
 * script generators chain, so each FireIndirect variant also emits the request helpers it calls.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.SqlSheet;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Desktop;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms
{
    // Summary:
    // Common methods.
    public class Tools
    {
        /// <summary>
        /// Holds the last Graphics built by GetTextSize, which replaces it on every call.
        /// </summary>
        private static Graphics mGraphics = null;
        /// <summary>
        /// One generator shared by every GenerateTripValue call.
        /// </summary>
        private static Random mRandObj = new Random();
        /// <summary>
        /// Font that the one-argument GetTextSize measures with.
        /// </summary>
        private static Font mDefaultFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
        /// <summary>
        /// A 1×1 image whose only use is to provide a Graphics context for measuring text without a
        /// visible control.
        /// </summary>
        private static Bitmap mDummyBitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

        /// <summary>
        /// Disposes the descendants of rootControl depth-first, but not rootControl itself. A null,
        /// already disposed or childless root does nothing. SplitterPanel children are still
        /// recursed into and cleared but are not disposed themselves. Exceptions from Dispose are
        /// swallowed, so one failing control does not stop the rest.
        /// </summary>
        public static void DisposeChildControls(System.Windows.Forms.Control rootControl)
        {
            if (rootControl is not null && !rootControl.IsDisposed && rootControl.Controls.Count > 0)
            {
                foreach (System.Windows.Forms.Control c in rootControl.Controls)
                {
                    if (!c.IsDisposed)
                    {
                        if (c.Controls.Count > 0)
                        {
                            // Grandchildren are handled before this child, so inner controls are
                            // disposed before their container.
                            DisposeChildControls(c);
                            // Empties the child's collection after its members have been disposed.
                            c.Controls.Clear();
                        }
                        if (c is not SplitterPanel)
                        {
                            try
                            {
                                c.Dispose();
                            }
                            catch (System.Exception e)
                            {
                                // Sets and then clears the project error, so the exception is
                                // discarded and disposal continues.
                                ProjectData.SetProjectError(e);
                                ProjectData.ClearProjectError();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Forwards to the dialog-controls helper, which builds the filter value for the given
        /// column, value and data type.
        /// </summary>
        public static String ToFilterValue(ConnectionTools connectionTools, String columnName, String value, DataType dataType)
        {
            return DialogControls.Tools.GetFilterValue(connectionTools, columnName, value, dataType);
        }
        /// <summary>
        /// Keeps ASCII letters, digits and underscore as they are and turns every other character
        /// into a numeric character reference. Example: "a&lt;b" becomes "a&amp;#60;b". Empty input
        /// returns "".
        /// </summary>
        public static string ToHtml(string vlst_Value)
        {
            var tempHtml = "";
            for (int i = 1, loopTo = Strings.Len(vlst_Value); i <= loopTo; i++)
            {
                var tmp = Strings.Mid(vlst_Value, i, 1);
                // The comparison is binary, so only the exact characters listed are kept; accented
                // letters are encoded too.
                if (Strings.InStr("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_", tmp, CompareMethod.Binary) == 0)
                {
                    tmp = "&#" + Conversions.ToString(Strings.AscW(tmp)) + ";";
                }

                tempHtml += tmp;
            }

            return tempHtml;
        }
        /// <summary>
        /// Replaces every occurrence of oldChar with newChar. Each pass searches again from the
        /// start of the already rebuilt string, and the loop ends once no match remains.
        /// </summary>
        internal static string Replace(string Expression, string oldChar, string newChar)
        {
            int i;
            while (true)
            {
                i = Strings.InStr(Expression, oldChar, CompareMethod.Binary);
                if (i == 0)
                {
                    break;
                }

                // Keeps the text before the match, inserts newChar and resumes after the matched
                // text. Example: "a\r\nb" with "\r\n"→"\r" gives "a\rb".
                Expression = Strings.Left(Expression, i - 1) + newChar + Strings.Mid(Expression, (i + Strings.Len(oldChar)));
            }

            return Expression;
        }
        /// <summary>
        /// Escapes text for use inside a single-quoted SQL literal. The caller supplies the
        /// surrounding quotes. A quote is doubled, so "O'Brien" becomes "O''Brien". Carriage
        /// returns and line feeds close the literal, add the character through chr() with ||
        /// concatenation, and reopen the literal.
        /// </summary>
        public static string ToSQLValue(string Value)
        {
            string tmp;
            string tempSQLValue = "";
            for (int i = 1, loopTo = Strings.Len(Value); i <= loopTo; i++)
            {
                tmp = Strings.Mid(Value, i, 1);
                switch (tmp ?? "")
                {
                    case "'":
                        {
                            tempSQLValue += "''";
                            break;
                        }

                    case "\r":
                        {
                            tempSQLValue += "'||chr(13)||'";
                            break;
                        }

                    case "\n":
                        {
                            tempSQLValue += "'||chr(10)||'";
                            break;
                        }

                    default:
                        {
                            tempSQLValue += tmp;
                            break;
                        }
                }
            }

            return tempSQLValue;
        }
        /// <summary>
        /// Checks only the character set: true when every character is a sign, digit, dot or comma.
        /// An empty string returns true, and strings such as "1-2,3" also pass, so callers that
        /// parse the value afterwards still need their own checks.
        /// </summary>
        internal static bool IsNumeric(string value)
        {
            bool returnValue = true;
            string tmp;
            foreach (char currentTmp in value)
            {
                tmp = Conversions.ToString(currentTmp);
                if (Strings.InStr("+-0123456789.,", tmp, CompareMethod.Binary) == 0)
                {
                    returnValue = false;
                    break;
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Walks the public properties of ParentClass and then its public fields. Each member whose
        /// declared type is exactly MenuItem or ToolBarButton must already hold an instance. A null
        /// value raises an error through the VB Err object. Each instance gets Name =
        /// "FullTypeName/member", ItemName = member and Parent = ParentClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal static void SetPublicNames(object ParentClass, Application application)
        {
            // The trailing slash is the separator that GetName and StrSplit later use to take the
            // name apart again.
            string className = ParentClass.GetType().FullName + "/";
            string fieldName;
            string fieldType;

            MenuItem currentMenuItem;
            ToolBarButton currentToolBarButton;
            foreach (System.Reflection.PropertyInfo PropertyInfo in ParentClass.GetType().GetProperties())
            {
                fieldType = PropertyInfo.PropertyType.FullName;
                fieldName = PropertyInfo.Name;
                // Matching is by full type name string, so members declared as a subclass or a
                // base type are not picked up.
                switch (fieldType ?? "")
                {
                    case "Autodesk.Map.IM.Forms.MenuItem":
                        {
                            // if field type is a MenuItem
                            // read his value (its a mustshare-mustinitialize property of your plugin)
                            currentMenuItem = (MenuItem)Versioned.CallByName(RuntimeHelpers.GetObjectValue(ParentClass), fieldName, CallType.Get);
                            if (currentMenuItem is null)
                            {
                                Information.Err().Raise(-2147221503, null, "MenuItem " + fieldName + " of " + className + " was instantiated in the wrong place.\r\n Please see the developer examples how to do it the right way.\r\n", null, null);
                                // Leaves the switch once the error is raised, so a missing item
                                // never reaches the name assignments.
                                break;
                            }
                            // and set the name property, because now the developer can use this property
                            // to distinguish between different items with the same id (atool with two toolcuttons)
                            currentMenuItem._Internal.Name = className + fieldName;
                            currentMenuItem._Internal.ItemName = fieldName;
                            currentMenuItem._Internal.Parent = RuntimeHelpers.GetObjectValue(ParentClass);
                            break;
                        }

                    case "Autodesk.Map.IM.Forms.ToolBarButton":
                        {
                            currentToolBarButton = (ToolBarButton)Versioned.CallByName(RuntimeHelpers.GetObjectValue(ParentClass), fieldName, CallType.Get);
                            if (currentToolBarButton is null)
                            {
                                Information.Err().Raise(-2147221503, null, "ToolBarButton " + fieldName + " of " + className + " was instantiated in the wrong place.\r\n Please see the developer examples how to do it the right way.\r\n", null, null);
                            }
                            else
                            {
                                currentToolBarButton._Internal.Name = className + fieldName;
                                currentToolBarButton._Internal.ItemName = fieldName;
                                currentToolBarButton._Internal.Parent = RuntimeHelpers.GetObjectValue(ParentClass);
                            }

                            break;
                        }
                }
            }

            // get all fields
            foreach (System.Reflection.FieldInfo FieldInfo in ParentClass.GetType().GetFields())
            {
                fieldType = FieldInfo.FieldType.FullName;
                fieldName = FieldInfo.Name;
                switch (fieldType ?? "")
                {
                    case "Autodesk.Map.IM.Forms.MenuItem":
                        {
                            // if field type is a MenuItem
                            // read his value (its a mustshare-mustinitialize property of your plugin)
                            currentMenuItem = (MenuItem)Versioned.CallByName(RuntimeHelpers.GetObjectValue(ParentClass), fieldName, CallType.Get);
                            if (currentMenuItem is null)
                            {
                                Information.Err().Raise(-2147221503, null, "MenuItem " + fieldName + " of " + className + " was instantiated in the wrong place.\r\n Please see the developer examples how to do it the right way.\r\n", null, null);
                                break;
                            }
                            // and set the name property, because now the developer can use this property
                            // to distinguish between different items with the same id (atool with two toolcuttons)
                            currentMenuItem._Internal.Name = className + fieldName;
                            currentMenuItem._Internal.ItemName = fieldName;
                            currentMenuItem._Internal.Parent = RuntimeHelpers.GetObjectValue(ParentClass);
                            break;
                        }

                    case "Autodesk.Map.IM.Forms.ToolBarButton":
                        {
                            currentToolBarButton = (ToolBarButton)Versioned.CallByName(RuntimeHelpers.GetObjectValue(ParentClass), fieldName, CallType.Get);
                            if (currentToolBarButton is null)
                            {
                                Information.Err().Raise(-2147221503, null, "ToolBarButton " + fieldName + " of " + className + " was instantiated in the wrong place.\r\n Please see the developer examples how to do it the right way.\r\n", null, null);
                            }
                            else
                            {
                                currentToolBarButton._Internal.Name = className + fieldName;
                                currentToolBarButton._Internal.ItemName = fieldName;
                                currentToolBarButton._Internal.Parent = RuntimeHelpers.GetObjectValue(ParentClass);
                            }

                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Reverses the naming done by SetPublicNames. name is split at the first "/". The member
        /// part is returned only when the class part matches the plug-in's namespace plus class
        /// name, compared case-insensitively. Otherwise, or when there is no "/", the result is "".
        /// </summary>
        internal static string GetName(PlugIn plugIn, string name)
        {
            string tempGetName;
            string classInfo = name;
            // name is reused as the output slot for StrSplit, so its incoming value is not kept.
            name = "";
            StrSplit(ref classInfo, ref name, "/");
            if (plugIn.ClassNamespace.ToUpper() + "." + plugIn.ClassName.ToUpper() == classInfo.ToUpper())
            {
                tempGetName = name;
            }
            else
            {
                tempGetName = "";
            }

            return tempGetName;
        }

        /// <summary>
        /// Splits part1 at the first occurrence of key, found case-insensitively. part2 gets the
        /// text after the key and part1 the text before it. Example: "NS.Cls/Item" with "/" gives
        /// part1 "NS.Cls" and part2 "Item". When key is absent, part1 is left unchanged and part2
        /// becomes "".
        /// </summary>
        public static void StrSplit(ref string part1, ref string part2, string key)
        {
            var partboundary = Strings.InStr(part1.ToUpper(), key.ToUpper(), CompareMethod.Binary);
            if (partboundary == 0)
            {
                part2 = "";
                return;
            }

            // Uses key.Length to skip the separator itself; Mid is 1-based, matching the InStr
            // position.
            part2 = Strings.Mid(part1, partboundary + key.Length);
            part1 = Strings.Left(part1, partboundary - 1);
        }
        /// <summary>
        /// Converts text to a double no matter what the current culture is. Null or blank gives 0.
        /// Commas become dots before Val reads the leading number. "1,5" gives 1.5, "12abc" gives
        /// 12, and "1.234,5" becomes "1.234.5", which gives 1.234.
        /// </summary>
        public static double ToNumber(string value)
        {
            value = value is null ? "" : value;
            value = value.Trim();
            double tempToNumber;
            if (value == "")
            {
                tempToNumber = 0.0;
            }
            else
            {
                value = value.Replace(",", ".");
                // Val always uses a dot as the decimal separator and stops at the first character
                // it cannot use instead of throwing.
                tempToNumber = Conversion.Val(value);
            }

            return tempToNumber;
        }
        /// <summary>
        /// Fills parameters with each distinct "{#name}" or "{$name}" placeholder in value, prefix
        /// included and braces removed. The list is cleared first. Nothing is added when neither
        /// opening sequence appears. Example: "x={#A} and {$B} or {#A}" yields "#A" and "$B".
        /// </summary>
        public static void GetInputParameters(string value, ArrayList parameters)
        {
            parameters.Clear();
            if (Strings.InStr(value, "{#", CompareMethod.Binary) != 0 | Strings.InStr(value, "{$", CompareMethod.Binary) != 0)
            {
                int i;
                // For the example, the split gives " x=", "#A", " and ", "$B", … so placeholder
                // names always sit at odd indexes.
                var tmp = Strings.Split(" " + value.Replace("}", "{"), "{", -1, CompareMethod.Binary);
                int count = tmp.Length;
                i = 0;
                while (true)
                {
                    if (i == count)
                    {
                        break;
                    }

                    // Steps from a literal slot to the following name slot. The second step at the
                    // end of the loop moves on to the next literal.
                    i += 1;
                    if (i == count)
                    {
                        break;
                    }

                    if (tmp[i] != "")
                    {
                        string inputType = tmp[i].Substring(0, 1);
                        if (inputType == "$" || inputType == "#")
                        {
                            if (!parameters.Contains(tmp[i]))
                            {
                                parameters.Add(tmp[i]);
                            }
                        }
                    }

                    i += 1;
                }
            }
        }
        /// <summary>
        /// Substitutes the record's attribute values into the {name} placeholders through the
        /// row-based overload.
        /// </summary>
        public static string ReplaceSqlParameter(string value, Record record)
        {
            return ReplaceSqlParameter(value, record.Row);
        }
        /// <summary>
        /// Builds SQL text by replacing each {attribute} with that row attribute's value. String,
        /// date, XML and LOB types are escaped with ToSQLValue and wrapped in single quotes. All
        /// other types are used as they are, with commas turned into dots and an empty value
        /// becoming 0. An unknown name or any exception returns "#Error#". Example: "ID={ID} AND
        /// N={N}" with ID=5 and N=O'Brien gives " ID=5 AND N='O''Brien'".
        /// </summary>
        internal static string ReplaceSqlParameter(string value, Data.Row row)
        {
            string inputValue;
            string dataValue;
            int count;
            int i;
            string tempReplaceSqlParameter;
            string dataType;
            Data.Attribute tempAttribute;
            // Clears any earlier project error before the try, so the error state reflects only
            // this call.
            ProjectData.ClearProjectError();
            try
            {
                inputValue = value;
                inputValue = inputValue.Replace("}", "{");
                // The added leading space ends up in the result, so the output always starts with
                // a space.
                string[] tmp = Strings.Split(" " + inputValue, "{", -1, CompareMethod.Binary);
                count = tmp.Length;
                inputValue = "";
                i = 0;
                while (true)
                {
                    if (i == count)
                    {
                        break;
                    }

                    inputValue += tmp[i];
                    i += 1;
                    if (i == count)
                    {
                        break;
                    }

                    if (row.Attributes.Contains(tmp[i]))
                    {
                        tempAttribute = row.Attributes[tmp[i]];
                        // Concatenating with "" turns a null value into an empty string instead of
                        // failing.
                        dataValue = Conversions.ToString(Operators.ConcatenateObject(tempAttribute.Value, ""));
                        switch (tempAttribute.Type)
                        {
                            case var @case when @case == DataType.Varchar2:
                            case var case1 when case1 == DataType.Date:
                            case var case2 when case2 == DataType.Varchar2:
                            case var case3 when case3 == DataType.Xml:
                            case var case4 when case4 == DataType.Blob:
                            case var case5 when case5 == DataType.Clob:
                                {
                                    dataType = "'";
                                    dataValue = ToSQLValue(dataValue);
                                    break;
                                }

                            default:
                                {
                                    dataType = "";
                                    if (dataValue == "")
                                    {
                                        // A blank numeric value becomes 0, so the generated SQL
                                        // does not end up with an empty operand.
                                        dataValue = "0";
                                    }
                                    else
                                    {
                                        // Forces a dot decimal separator for numbers written by a
                                        // comma-decimal culture.
                                        dataValue = dataValue.Replace(",", ".");
                                    }

                                    break;
                                }
                        }

                        inputValue += dataType + dataValue + dataType;
                    }
                    else
                    {
                        tempReplaceSqlParameter = "#Error#";
                        return tempReplaceSqlParameter;
                    }

                    i += 1;
                }

                tempReplaceSqlParameter = inputValue;
            }
            catch (System.Exception e)
            {
                ProjectData.SetProjectError(e);
                tempReplaceSqlParameter = "#Error#";
                ProjectData.ClearProjectError();
            }

            return tempReplaceSqlParameter;
        }
        /// <summary>
        /// Like ReplaceSqlParameter, but builds VBScript text. String-like values are wrapped in
        /// double quotes with no escaping, and other values only have commas turned into dots. A
        /// name missing from the row adds nothing, so the placeholder simply disappears, and no
        /// error marker is returned.
        /// </summary>
        internal static string ReplaceVbScriptParameter(string value, Data.Row row)
        {
            value = value.Replace("}", "{");
            string[] tmp = Strings.Split(" " + value, "{", -1, CompareMethod.Binary);
            int count = tmp.Length;
            string tempReplaceVbScriptParameter = "";
            int i = 0;
            while (true)
            {
                if (i == count)
                {
                    break;
                }

                tempReplaceVbScriptParameter += tmp[i];
                i += 1;
                if (i == count)
                {
                    break;
                }

                if (row.Attributes.Contains(tmp[i]))
                {
                    var attribute = row.Attributes[tmp[i]];
                    switch (attribute.Type)
                    {
                        case var @case when @case == DataType.Varchar2:
                        case var case1 when case1 == DataType.Date:
                        case var case2 when case2 == DataType.Varchar2:
                        case var case3 when case3 == DataType.Xml:
                        case var case4 when case4 == DataType.Blob:
                        case var case5 when case5 == DataType.Clob:
                            {
                                tempReplaceVbScriptParameter += "\"" + Conversions.ToString(Operators.ConcatenateObject(attribute.Value, "")) + '"';
                                break;
                            }

                        default:
                            {
                                var dataValue = Conversions.ToString(Operators.ConcatenateObject(attribute.Value, ""));
                                tempReplaceVbScriptParameter += dataValue.Replace(",", ".");
                                break;
                            }
                    }
                }
                else
                {
                    tempReplaceVbScriptParameter = tempReplaceVbScriptParameter + "";
                }

                i += 1;
            }

            return tempReplaceVbScriptParameter;
        }
        /// <summary>
        /// Prefixes every {name} placeholder with the table name and a dot. Example: "{A}={B}" with
        /// table "T" gives " T.A=T.B". Names are not checked against any row.
        /// </summary>
        internal static string ReplaceParameterWithTableName(string value, string tableName)
        {
            string tempReplaceParameterWithTableName;
            var dataValue = value;
            dataValue = dataValue.Replace("}", "{");
            string[] tmp = Strings.Split(" " + dataValue, "{", -1, CompareMethod.Binary);
            int count = tmp.Length;
            dataValue = "";
            int i = 0;
            while (i < count)
            {
                dataValue = dataValue + tmp[i];
                i += 1;
                if (i == count)
                {
                    break;
                }
                string tempstr = tableName + '.' + tmp[i];
                dataValue = dataValue + tempstr;
                i += 1;
            }

            tempReplaceParameterWithTableName = dataValue;
            return tempReplaceParameterWithTableName;
        }
        /// <summary>
        /// Parses value with ToNumber and formats it with exactly precision decimals. Precision 0
        /// uses the pattern "0", and precision 2 uses "0.00", so "3,14159" becomes 3.14. Empty
        /// input stays "". Non-numeric text parses as 0.
        /// </summary>
        internal static string FormatNumber(string value, int precision)
        {
            if (value == "")
            {
                return "";
            }
            if (precision == 0)
            {
                value = Strings.Format(ToNumber(value), "0");
            }
            else
            {
                value = Strings.Format(ToNumber(value), "0." + Strings.StrDup(precision, "0"));
            }

            return value;
        }
        /// <summary>
        /// Returns a non-negative random integer as invariant-culture text.
        /// </summary>
        internal static string GenerateTripValue()
        {
            return mRandObj.Next().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Emits the JavaScript FireIndirect(Guid, Param, Async) function with this application's
        /// session id written in. The function forwards to AjaxRequestExecute with target
        /// 'Execute'. The helper functions it calls are appended after it, so the returned script
        /// runs on its own.
        /// </summary>
        internal static string GetFireIndirectCode(Application application)
        {
            var code = new Forms.Web.Stream();
            code.AppendLine("function FireIndirect(Guid,Param, Async)");
            code.AppendLine("{");

            code.AppendFormatLine("AjaxRequestExecute('{0}','Execute',Guid,Param, Async)", application.SessionId);

            code.AppendLine("}");
            code.Append(GetAjaxRequestExecute());

            return code.ToString();
        }

        /// <summary>
        /// Emits AjaxRequestExecute, which sends a GET to the execute page with the target, session
        /// id, a timestamp TripId, the event GUID and the URI-encoded parameter. When a Fusion
        /// object exists, its URL is the base. Async defaults to true when null is passed. A 200
        /// response is run with eval. If that throws, the response text is posted to the error-log
        /// page and the message is shown in an alert.
        /// </summary>
        private static string GetAjaxRequestExecute()
        {
            var code = new Forms.Web.Stream();
            code.AppendLine("function AjaxRequestExecute(sessionId,target, Guid, Param, Async)");
            code.AppendLine("{");
            code.AppendLine("  var actualDate = new Date()");
            // Requests stay relative to the page unless a Fusion host object is loaded.
            code.AppendLine("  var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';");

            // The timestamp makes each request URL different.
            code.AppendFormatLine("  var reqURL=baseURL+'{0}?Target='+target+'&TBSID='+sessionId+'&TripId='+actualDate.getTime()+'&EventGuid='+Guid+'&Value='+encodeURIComponent(Param);", Autodesk.Map.IM.Forms.My.Resources.Resources.ExecutePageURL);

            code.AppendLine("  var request = CreateTBRequestHandler();");
            code.AppendLine("  request.open('GET', reqURL, Async == null ? true : Async);");
            code.AppendLine("  request.send(null);  ");

            code.AppendLine("  request.onreadystatechange = function ()");
            code.AppendLine("  {");

            code.AppendLine("   if(request.readyState==4 && request.status == 200)");
            code.AppendLine("     {");

            code.AppendLine("       var responseText=request.responseText;");

            code.AppendLine("      try{");
            code.AppendLine("           eval(responseText);");
            code.AppendLine("         }");
            code.AppendLine("     catch(e)");
            code.AppendLine("         {");

            code.AppendFormatLine("    request.open('Post',baseURL+'{0}?Time='+(new Date()).toString());", Autodesk.Map.IM.Forms.My.Resources.Resources.TBWebErrorLogPageURL);
            code.AppendLine("          request.send(responseText);");

            code.AppendLine("          alert(e.message);");

            code.AppendLine("         }");
            code.AppendLine("     }");
            code.AppendLine("   }");

            code.AppendLine("}");

            // Appends the request-factory function the script above calls.
            code.Append(GetCreateTBRequestHandle());
            string returnValue = code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Emits CreateTBRequestHandler, which returns an ActiveX XMLHTTP object when the
        /// lower-cased user agent contains "msie" and a standard XMLHttpRequest otherwise.
        /// </summary>
        private static string GetCreateTBRequestHandle()
        {
            var code = new Forms.Web.Stream();
            code.AppendLine("function CreateTBRequestHandler()");
            code.AppendLine("{" + '\r' + '\n');
            code.AppendLine("    var agent = navigator.userAgent.toLowerCase();");
            code.AppendLine("    var msie = agent.indexOf('msie') != -1;");
            code.AppendLine("    if (msie) ");
            code.AppendLine("        selRequest=new ActiveXObject('Microsoft.XMLHTTP');");
            code.AppendLine("    else");
            code.AppendLine("        selRequest= new XMLHttpRequest();");

            code.AppendLine("    return selRequest;");

            code.AppendLine("}");
            var value = code.ToString();

            return value;
        }
        /// <summary>
        /// Emits FireIndirectEx(Guid, param), which POSTs param as the request body to the execute
        /// page with Target=Data, synchronously. When the response text starts with "Feedback", it
        /// then calls AjaxRequestExecute with target 'Feedback'. AjaxRequestExecute is appended as
        /// well, so this script also runs on its own.
        /// </summary>
        internal static string GetFireIndirectExCode(Application application)
        {
            var code = new Forms.Web.Stream();
            code.AppendLine("function FireIndirectEx(Guid,param)");
            code.AppendLine("{");
            code.AppendLine("  var actualDate = new Date();");
            code.AppendLine("  var xmlhttp = CreateTBRequestHandler();");
            code.AppendLine("  var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';");

            // The third open argument is false, so the send blocks and the readyState check below
            // sees the finished response.
            code.AppendFormatLine("  xmlhttp.open('POST',baseURL+'{0}?Target=Data&TBSID={1}&TripId='+actualDate.getTime()+'&EventGuid='+Guid,false);", Autodesk.Map.IM.Forms.My.Resources.Resources.ExecutePageURL, application.SessionId);

            code.AppendLine("  xmlhttp.send(param);");

            code.AppendLine("  if(xmlhttp.readyState==4)");
            code.AppendLine("  {");

            code.AppendLine("    if(xmlhttp.responseText.substring(0,8)=='Feedback')");
            code.AppendLine("    {");

            code.AppendFormatLine("      AjaxRequestExecute({0},'Feedback','','');", application.SessionId);

            code.AppendLine("    }");
            code.AppendLine("  }");
            code.AppendLine("}");
            code.Append(GetAjaxRequestExecute());
            return code.ToString();
        }
        /// <summary>
        /// Parses "k1|v1|k2|v2|" into a Hashtable. Loop bound UBound-1 with step 2 reads only
        /// complete pairs. "a|1|b|2|" splits into five parts, and i takes 0 and 2. "a|1|b" keeps
        /// only a. A repeated key makes Hashtable.Add throw.
        /// </summary>
        public static Hashtable StrToHash(string value)
        {
            var hash = new Hashtable();
            var args = Strings.Split(value, "|", -1, CompareMethod.Binary);
            int i;
            var loopTo = Information.UBound(args, 1) - 1;
            for (i = 0; i <= loopTo; i += 2)
            {
                hash.Add(args[i], args[i + 1]);
            }

            return hash;
        }
        /// <summary>
        /// Writes every entry as "key|value|", so the output ends with a pipe that StrToHash's pair
        /// loop ignores. Entries come out in Hashtable enumeration order, not insertion order.
        /// Example: a→1 gives "a|1|".
        /// </summary>
        public static string HashToStr(Hashtable value)
        {
            var returnValue = "";
            DictionaryEntry entry;
            var ide = value.GetEnumerator();
            while (ide.MoveNext())
            {
                entry = (DictionaryEntry)ide.Current;
                returnValue = Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(returnValue, entry.Key), "|"), entry.Value), "|"));
            }

            return returnValue;
        }
        /// <summary>
        /// Escapes text for a quoted JavaScript string: quotes and backslashes get a backslash, and
        /// line breaks become \n.
        /// </summary>
        public static string ToJava(string vlst_Value)
        {
            // Collapsing CRLF first makes a Windows line break one \n instead of two.
            vlst_Value = Replace(vlst_Value, "\r\n", "\r");
            var tempHtml = "";
            for (int i = 1, loopTo = Strings.Len(vlst_Value); i <= loopTo; i++)
            {
                var tmp = Strings.Mid(vlst_Value, i, 1);
                switch (tmp ?? "")
                {
                    case "'":
                        {
                            tmp = "\\'";
                            break;
                        }

                    case "\"":
                        {
                            tmp = "\\\"";
                            break;
                        }

                    case "\r":
                        {
                            tmp = "\\n";
                            break;
                        }

                    case "\n":
                        {
                            tmp = "\\n";
                            break;
                        }

                    case @"\":
                        {
                            tmp = @"\\";
                            break;
                        }
                }

                tempHtml += tmp;
            }

            return tempHtml;
        }
        /// <summary>
        /// Reads "x|y" into a point using Val, so a dot is the decimal separator. Fewer than two
        /// parts throws an index error.
        /// </summary>
        public static Graphic.Point EnCodePoint(string value)
        {
            string[] tmp = Strings.Split(value, "|", -1, CompareMethod.Binary);
            double p1 = Conversion.Val(tmp[0]);
            double p2 = Conversion.Val(tmp[1]);
            var returnValue = new Graphic.Point(p1, p2);
            return returnValue;
        }
        /// <summary>
        /// Reads "x1|y1|x2|y2|…" as coordinate pairs. A trailing unpaired value or a trailing empty
        /// part is ignored, so "0|0|5|5|" gives two points.
        /// </summary>
        public static LineString EnCodeLineString(string value)
        {
            var returnValue = new LineString();
            string[] tmp = Strings.Split(value, "|", -1, CompareMethod.Binary);
            int i;
            var loopTo = Information.UBound(tmp, 1) - 1;
            for (i = 0; i <= loopTo; i += 2)
            {
                var X = Conversion.Val(tmp[i]);
                var y = Conversion.Val(tmp[i + 1]);
                returnValue.Add(new LinePoint(X, y));
            }

            return returnValue;
        }
        /// <summary>
        /// Same pair parsing as EnCodeLineString, but the points are added to a Polygon.
        /// </summary>
        public static Polygon EnCodePolygon(string value)
        {
            var returnValue = new Polygon();
            string[] tmp = Strings.Split(value, "|", -1, CompareMethod.Binary);
            int i;
            var loopTo = Information.UBound(tmp, 1) - 1;
            for (i = 0; i <= loopTo; i += 2)
            {
                var X = Conversion.Val(tmp[i]);
                var y = Conversion.Val(tmp[i + 1]);
                returnValue.Add(new LinePoint(X, y));
            }

            return returnValue;
        }
        /// <summary>
        /// For each fly-in in the host, flushes its data and upserts one TB_GN_FLYIN_USER row keyed
        /// by user id and fly-in name. The row holds dock state, always-on-top, window bounds and
        /// fly-in height. Each fly-in is then hidden. LoadFlyInOptions reads these same columns
        /// back.
        /// </summary>
        internal static void SaveFlyInOptions(Connection connection, FlyInContainer flyInHost, string userid)
        {
            var recwrite = new RecordWriter(connection, "TB_GN_FLYIN_USER");
            foreach (FlyIn flyIn in flyInHost.FlyIns)
            {
                // Pulls the current window values into the fly-in's properties before they are
                // written out.
                flyIn.UpdateData();
                // The writer is reused, so its column list is cleared for each fly-in.
                recwrite.Clear();
                recwrite.WriteNext("ID");
                recwrite.WriteKey("USER_ID", userid);
                recwrite.WriteKey("NAME", flyIn.Name);
                if (flyIn.IsAvailable & flyIn.FlyInMode == FlyInMode.Hidden)
                {
                    // The mode is stored as its integer value in a numeric column.
                    recwrite.WriteAs("DockState", Conversions.ToString((int)FlyInMode.Hidden), RecordWriter.TargetDataType.Double);
                }
                else
                {
                    recwrite.WriteAs("DockState", Conversions.ToString((int)flyIn.FlyInMode), RecordWriter.TargetDataType.Double);
                }

                recwrite.Write("AlwaysOnTop", flyIn.AllwaysOnTop);
                recwrite.Write("Win_Left", flyIn.WindowLeft);
                recwrite.Write("Win_Top", flyIn.WindowTop);
                recwrite.Write("Win_Height", flyIn.WindowHeight);
                recwrite.Write("Win_Width", flyIn.WindowWidth);
                recwrite.Write("Fly_Height", flyIn.FlyInHeight);
                // The layout is saved before the fly-in is hidden below, so the stored state is
                // the one the user had.
                recwrite.UpdateOrInsert();
                try
                {
                    // Failures while hiding are swallowed, so the remaining fly-ins are still
                    // saved.
                    flyIn.FlyInMode = FlyInMode.Hidden;
                }
                catch (System.Exception e)
                {
                    ProjectData.SetProjectError(e);
                    ProjectData.ClearProjectError();
                }
            }
        }
        /// <summary>
        /// Restores one fly-in from its TB_GN_FLYIN_USER row for this user. Each read falls back to
        /// a default when the column or row is missing: left and top 100, height the control height
        /// plus 30, width the control width. A fly-in that is not available is always hidden,
        /// whatever mode was stored.
        /// </summary>
        internal static void LoadFlyInOptions(ConnectionTools connectionTools, FlyIn flyIn, string userId)
        {
            var rs = new RecordBuffer();
            // Name and user id are escaped with ToSQLValue because they are placed inside quoted
            // literals.
            connectionTools.BufferValue("select * from TB_GN_FLYIN_USER where name='" + ToSQLValue(flyIn.Name) + "' and User_id='" + ToSQLValue(userId) + "'", rs);
            if (flyIn.IsAvailable)
            {
                flyIn.FlyInMode = (FlyInMode)(int)rs.LngValue("DockState", 2);
            }
            else
            {
                flyIn.FlyInMode = FlyInMode.Hidden;
            }

            flyIn.AllwaysOnTop = rs.BoolValue("AlwaysOnTop", false);
            flyIn.WindowLeft = (int)rs.LngValue("Win_Left", 100);
            flyIn.WindowTop = (int)rs.LngValue("Win_Top", 100);
            flyIn.WindowHeight = (int)rs.LngValue("Win_Height", flyIn.Height + 30);
            flyIn.WindowWidth = (int)rs.LngValue("Win_Width", flyIn.Width);
            if (!flyIn.AutoSize)
            {
                // Only fly-ins without auto-size take a stored height. Both a missing value and a
                // stored 0 fall back to IdealHeight.
                flyIn.FlyInHeight = (int)rs.LngValue("Fly_Height", flyIn.IdealHeight);
                if (flyIn.FlyInHeight == 0)
                {
                    flyIn.FlyInHeight = flyIn.IdealHeight;
                }
            }
        }

        /// <summary>
        /// True only when the running product is the web product. IsDesktop is its exact
        /// complement.
        /// </summary>
        public static bool IsWeb => ProductInfo.CurrentlyRunning == Config.Product.Web;

        public static bool IsDesktop => !(Config.Product.Web == ProductInfo.CurrentlyRunning);

        /// <summary>
        /// The directory properties below only forward to the server and installation info.
        /// </summary>
        public static string BinDirectory => Server.BinDirectory();

        public static string RootDirectory => Server.RootDirectory();

        internal static string LogDirectory => InstallationInfo.LogDirectory;

        internal static string PicsDirectory => InstallationInfo.PicsDirectory;

        internal static string TempDirectory => InstallationInfo.TempDirectory;

        internal static string DataDirectory => InstallationInfo.DataDirectory;

        /// <summary>
        /// Shows only the scroll bars the text needs. The widest line is measured against the box
        /// width, and the line count times the height of one "X" against its height. Example: 3
        /// lines of 15 px give 45, which exceeds a 40 px box, so only the vertical bar is shown
        /// when the lines fit across. Empty text leaves the scroll bars unchanged. When graphics is
        /// null, one is created from the text box.
        /// </summary>
        internal static void SetAutoScrollBars(System.Windows.Forms.TextBox textbox, Graphics graphics)
        {
            if (textbox.Text != "")
            {
                if (graphics is null)
                {
                    graphics = textbox.CreateGraphics();
                }

                SizeF fontsize;
                int maxLen = 0;
                foreach (string currentLine in textbox.Lines)
                {
                    fontsize = graphics.MeasureString(currentLine, textbox.Font);
                    if (fontsize.Width > maxLen)
                    {
                        // Width is rounded to whole pixels before it is compared with the box
                        // width.
                        maxLen = (int)Math.Round(fontsize.Width);
                    }
                }

                fontsize = graphics.MeasureString("X", textbox.Font);
                int height = (int)Math.Round(textbox.Lines.Length * fontsize.Height);
                if (maxLen > textbox.Width)
                {
                    if (height > textbox.Height)
                    {
                        textbox.ScrollBars = ScrollBars.Both;
                    }
                    else
                    {
                        textbox.ScrollBars = ScrollBars.Horizontal;
                    }
                }
                else if (height > textbox.Height)
                {
                    textbox.ScrollBars = ScrollBars.Vertical;
                }
                else
                {
                    textbox.ScrollBars = ScrollBars.None;
                }
            }
        }
        public static void ProcessMenuShortCuts(Form form, KeyEventArgs e)
        {
        }

        private static bool IsEqual(Shortcut s, KeyEventArgs e)
        {
            string key = "";
            if (e.Alt)
            {
                key = "Alt";
            }

            if (e.Control)
            {
                key += "Ctrl";
            }

            if (e.Shift)
            {
                key += "Shift";
            }

            switch (e.KeyData)
            {
                case Keys.Back:
                    {
                        key += "Bksp";
                        break;
                    }

                case Keys.Delete:
                    {
                        key += "Del";
                        break;
                    }

                case Keys.Insert:
                    {
                        key += "Ins";
                        break;
                    }

                default:
                    {
                        key += e.KeyData.ToString();
                        int i = Strings.InStr(key, ",", CompareMethod.Binary);
                        if (i > 0)
                        {
                            key = Strings.Left(key, i - 1);
                        }

                        break;
                    }
            }

            return s.ToString() == key;
        }

        /// <summary>
        /// Opens help with no file, context or URL.
        /// </summary>
        public static void ShowHelp()
        {
            ShowHelp("", "", "");
        }
        /// <summary>
        /// The single context string serves both as the desktop help context and as the web URL.
        /// </summary>
        public static void ShowHelp(string helpContext)
        {
            ShowHelp("", helpContext, helpContext);
        }
        public static void ShowHelp(string desktopFilename, string desktopContext)
        {
            ShowHelp(desktopFilename, desktopContext, "");
        }
        /// <summary>
        /// Routes help to the active application when there is one. With no active application,
        /// desktop runs open help directly through the desktop application class, and web runs do
        /// nothing.
        /// </summary>
        public static void ShowHelp(string desktopFilename, string desktopContext, string webUrl)
        {
            Autodesk.Map.IM.Forms.Application app;
            app = Autodesk.Map.IM.Forms.Application.Active;
            if (app is not null)
            {
                app.ShowHelp(desktopFilename, desktopContext, webUrl);
            }
            else if (Config.Product.Web != ProductInfo.CurrentlyRunning & Config.Product.Web != ProductInfo.CurrentlyRunning)
            {
                ApplicationDesktop.ShowHelp(desktopFilename, desktopContext);
            }
        }
        /// <summary>
        /// Measures width with the 8.25 pt default font.
        /// </summary>
        public static float GetTextSize(string value)
        {
            return GetTextSize(value, mDefaultFont);
        }
        /// <summary>
        /// Returns the width in pixels of value drawn in font, measured on the 1×1 bitmap, so no
        /// control or window is needed.
        /// </summary>
        public static float GetTextSize(string value, Font font)
        {
            mGraphics = Graphics.FromImage(mDummyBitmap);
            return mGraphics.MeasureString(value, font).Width;
        }
        /// <summary>
        /// Loads the XML file into a DataSet and returns the FILETYPE column of the first row of a
        /// table named FILEINFO, matched case-insensitively. Any read or parse failure returns "",
        /// as does a file without such a table.
        /// </summary>
        public static string GetXMLFileType(string filename)
        {
            var dset = new DataSet("Topobase");
            DataTable dtable;
            string returnValue;
            string tempGetXMLFileType = "";
            try
            {
                // DTDs are ignored and no resolver is set, so external entities and DTD references
                // are not fetched while reading.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (var reader = XmlReader.Create(filename, settings))
                {
                    dset.ReadXml(reader);
                }
            }
            catch (XmlException xe)
            {
                ProjectData.SetProjectError(xe);
                returnValue = tempGetXMLFileType;
                ProjectData.ClearProjectError();
                return returnValue;
            }
            catch (System.Exception e)
            {
                ProjectData.SetProjectError(e);
                returnValue = tempGetXMLFileType;
                ProjectData.ClearProjectError();
                return returnValue;
            }

            foreach (DataTable currentDtable in dset.Tables)
            {
                dtable = currentDtable;
                var tableName = dtable.TableName.ToUpper();
                switch (tableName ?? "")
                {
                    case "FILEINFO":
                        {
                            // The row read is outside the try above, so a FILEINFO table with no
                            // rows throws instead of returning "".
                            tempGetXMLFileType = Conversions.ToString(dtable.Rows[0]["FILETYPE"]);
                            break;
                        }
                }
            }

            return tempGetXMLFileType;
        }
        /// <summary>
        /// Turns a bare year into a full date string. Trimmed input of one to four characters, with
        /// no dot, slash, dash or space, that passes IsNumeric is parsed as a year and returned as
        /// 1 January of that year, formatted by DateTime.ToString. Anything else is returned
        /// trimmed. "0", or input with a comma, passes these checks but then throws during parsing
        /// or date construction.
        /// </summary>
        public static string ToLegalDateString(string value)
        {
            value = value.Trim();
            string returnValue;
            if (value.Length > 0 & value.Length < 5 && !(value.Contains(".") | value.Contains("/") | value.Contains("-") | value.Contains(" ")) && IsNumeric(value))
            {
                var y = int.Parse(value);
                var date = new DateTime(y, 1, 1);
                returnValue = date.ToString();
            }
            else
            {
                returnValue = value;
            }

            return returnValue;
        }
        /// <summary>
        /// Forwards to the dialog-controls helper that adds the dialog's parameters to the SQL
        /// assistant.
        /// </summary>
        public static void AddParameters(SqlAssistent sqlAssitent, Dialog dialog)
        {
            DialogControls.Tools.AddParameters(sqlAssitent, dialog);
        }
    }
}
