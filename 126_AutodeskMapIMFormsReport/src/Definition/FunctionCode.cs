/*
 * Keeps a report's named script functions in a table keyed by name, stores them in TB_RPT_FUNCTION
 * with overflow chunks in TB_RPT_FUNCTION_CODE, and compiles them into a script class. Load clears
 * the table and rebuilds it from the rows, joining long code back together from its ordered
 * chunks. Save deletes every row for the report and writes them again, splitting code longer than
 * 1000 characters. Compile hands either all functions or a single one to a reused ScriptCompiler,
 * gives the report to the resulting class, and either shows the errors (test mode) or records them
 * on the report.
 */
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Forms.Report.Scripting;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Text;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    /// <summary>
    /// One named script function; it stores name and code as given, while FunctionCodes normalises
    /// names to trimmed upper case.
    /// </summary>
    public class FunctionCode
    {
        internal const string TB_RPT_FUNCTION = "TB_RPT_FUNCTION";
        internal const string TB_RPT_FUNCTION_NAME = "NAME";
        internal const string TB_RPT_FUNCTION_CODE = "CODE";
        private string mCode;
        private string mName;

        public FunctionCode()
        {
            mCode = "";
            mName = "";
        }

        /// <summary>
        /// Stores both arguments unchanged, with no trimming or upper-casing.
        /// </summary>
        public FunctionCode(string name, string code)
        {
            mCode = "";
            mName = "";
            mName = name;
            mCode = code;
        }

        [AttributeValidationRule("TB_RPT_FUNCTION", "NAME")]
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgFunctionCodeNameIsRequired")]
        public string Name
        {
            get
            {
                return mName;
            }

            set
            {
                mName = value;
            }
        }

        [AttributeValidationRule("TB_RPT_FUNCTION", "CODE")]
        public string Code
        {
            get
            {
                return mCode;
            }

            set
            {
                mCode = value;
            }
        }

        /// <summary>
        /// Returns Name, so the item appears as its name wherever ToString is used.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public class FunctionCodes : IEnumerable
    {
        /// <summary>
        /// Keyed by function name; Contains, Item and the public Add use trimmed, upper-cased keys,
        /// so an item must be stored under that form to be found.
        /// </summary>
        private Hashtable mItems;
        private Autodesk.Map.IM.Forms.Report.Scripting.ScriptingBase mScriptClass;
        private ScriptCompiler mScriptCompiler;

        private Report mReport;
        internal Report Report
        {
            get
            {
                return mReport;
            }
        }

        internal FunctionCodes(Report report)
        {
            mItems = new Hashtable();
            mReport = report;
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.Values.GetEnumerator();
        }

        /// <summary>
        /// Empties the in-memory table and passes a delete for this report's stored functions to
        /// Report.UpdateMemory, with the id concatenated into the statement; it also marks the
        /// report changed.
        /// </summary>
        internal void Clear()
        {
            mItems.Clear();
            Report.UpdateMemory("delete from TB_RPT_FUNCTION where REPORT_ID=" + Conversions.ToString(Report.Id));
            Report.HasChanged = true;
        }

        /// <summary>
        /// Uses item.Name as the key exactly as it is, without the normalisation that Contains and
        /// Item apply; Hashtable.Add throws on a duplicate or null name.
        /// </summary>
        internal void Add(FunctionCode item)
        {
            mItems.Add(item.Name, item);
            Report.HasChanged = true;
        }

        internal void Remove(FunctionCode item)
        {
            mItems.Remove(item.Name);
            Report.HasChanged = true;
        }

        /// <summary>
        /// Normalises the name first, so " myFunc " becomes "MYFUNC"; a name already present is
        /// ignored without an exception, so the first code added wins.
        /// </summary>
        public void Add(string name, string code)
        {
            name = name.Trim().ToUpper();
            if (!Contains(name))
            {
                var item = new FunctionCode();
                item.Name = name;
                item.Code = code;
                mItems.Add(name, item);
                Report.HasChanged = true;
            }
        }

        public bool Contains(string name)
        {
            return mItems.ContainsKey(name.Trim().ToUpper());
        }

        /// <summary>
        /// Returns null when no item has the normalised name.
        /// </summary>
        public FunctionCode Item(string name)
        {
            return (FunctionCode)mItems[name.Trim().ToUpper()];
        }

        /// <summary>
        /// Clears first so a reload does not meet duplicate keys; Clear and Add both leave the
        /// report marked as changed.
        /// </summary>
        internal void Load()
        {
            Clear();
            var rr = new RecordReader(mReport.Connection);
            var rc = new RecordReader(mReport.Connection);
            rr.Open("select CODE, LARGECODE, NAME from TB_RPT_FUNCTION where REPORT_ID=:p1", mReport.Id);
            while (rr.Read())
            {
                var code = rr.StrValue("CODE");
                var name = rr.StrValue("NAME");
                // When LARGECODE is set, CODE holds only the first part and the rest is appended
                // from TB_RPT_FUNCTION_CODE in ORDER_INDEX order; the name is upper-cased to match
                // what Save writes.
                if (rr.BoolValue("LARGECODE"))
                {
                    rc.Open("select CODE from TB_RPT_FUNCTION_CODE where FUNCTION_NAME=:p1 and REPORT_ID=:p2 order by ORDER_INDEX", name.ToUpper(), Report.Id);
                    while (rc.Read())
                    {
                        code += rc.StrValue("CODE");
                    }

                    rc.Close();
                }

                // Rows whose name or assembled code is empty are skipped.
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(code))
                {
                    Add(name, code);
                }
            }

            rr.Close();
        }

        /// <summary>
        /// Rewrites every row for this report: both tables are emptied, then each item with a
        /// non-empty name and code is inserted, so an item with either one empty is not stored.
        /// </summary>
        internal void Save()
        {
            Report.ConnectionTools.ExecuteNonQuery("delete from TB_RPT_FUNCTION where REPORT_ID=:p1", Report.Id);
            Report.ConnectionTools.ExecuteNonQuery("delete from TB_RPT_FUNCTION_CODE where REPORT_ID=:p1", Report.Id);
            foreach (FunctionCode item in mItems.Values)
            {
                if (!string.IsNullOrEmpty(item.Code) && !string.IsNullOrEmpty(item.Name))
                {
                    var sCode = item.Code;
                    var sLargeCode = "";
                    // Code longer than 1000 characters keeps its first 1000 in the main row, and
                    // Mid is 1-based, so position 1001 starts right after them. A 2500-character
                    // function stores 1000 here, then chunks of 1000 and 500 with ORDER_INDEX 1
                    // and 2; code of exactly 1000 characters is not split.
                    if (sCode.Length > 1000)
                    {
                        sLargeCode = Strings.Mid(sCode, 1001);
                        sCode = Strings.Left(sCode, 1000);
                    }

                    var w = new RecordWriter(Report.Connection, "TB_RPT_FUNCTION");
                    w.Clear();
                    w.WriteNext("ID");
                    w.Write("NAME", item.Name.ToUpper());
                    w.Write("CODE", sCode);
                    w.Write("REPORT_ID", Report.Id);
                    // True only when an overflow part exists, which tells Load to fetch the
                    // chunks.
                    w.Write("LARGECODE", Operators.CompareString(sLargeCode, "", false) > 0);
                    w.Insert();
                    if (Operators.CompareString(sLargeCode, "", false) > 0)
                    {
                        var sTmp = "";
                        var sRight = "";
                        var idx = 0;
                        var w1 = new RecordWriter(Report.Connection, "TB_RPT_FUNCTION_CODE");
                        sTmp = sLargeCode;
                        // Each pass cuts at most 1000 characters from the front and numbers it
                        // from 1 upward, stopping once nothing remains.
                        while (true)
                        {
                            if (Operators.CompareString(sTmp, "", false) == 0)
                            {
                                break;
                            }

                            sRight = "";
                            if (sTmp.Length > 1000)
                            {
                                sRight = Strings.Mid(sTmp, 1001);
                                sTmp = Strings.Left(sTmp, 1000);
                            }

                            idx = checked(idx + 1);
                            w1.Clear();
                            w1.WriteNext("ID");
                            w1.Write("REPORT_ID", Report.Id);
                            w1.Write("FUNCTION_NAME", item.Name.ToUpper());
                            w1.Write("CODE", sTmp);
                            w1.Write("ORDER_INDEX", idx);
                            w1.Insert();
                            sTmp = sRight;
                        }
                    }
                }
            }
        }

        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        internal Autodesk.Map.IM.Forms.Report.Scripting.ScriptingBase ScriptClass
        {
            get
            {
                return mScriptClass;
            }
        }

        /// <summary>
        /// Does nothing when the table is empty, leaving ScriptClass as it was. With funItem null,
        /// every stored function is compiled together; otherwise only funItem is compiled, and it
        /// need not be in the table.
        /// </summary>
        internal void Compile(bool testMode, FunctionCode funItem)
        {
            if (Count > 0)
            {
                // The compiler is created once and reused, and its function list is cleared on
                // each call so earlier inputs do not carry over.
                if (mScriptCompiler == null)
                {
                    mScriptCompiler = new ScriptCompiler(Report.Host);
                }

                mScriptCompiler.Functions.Clear();
                if (funItem is null)
                {
                    foreach (FunctionCode item in mItems.Values)
                    {
                        funItem = item;
                        mScriptCompiler.Functions.Add(funItem);
                    }
                }
                else
                {
                    mScriptCompiler.Functions.Add(funItem);
                }

                mScriptCompiler.TestMode = testMode;
                mScriptCompiler.Compile();
                mScriptClass = mScriptCompiler.ScriptClass;
                // Compilation can leave ScriptClass null, so the report is attached only when a
                // class was produced.
                if (mScriptClass != null)
                {
                    mScriptClass.SetReport = Report;
                }

                // In test mode, errors are shown in a message box, or a success message when there
                // are none; otherwise each error is recorded on the report through AddError.
                if (testMode)
                {
                    var sb = new StringBuilder();
                    foreach (var s in mScriptCompiler.Errors)
                    {
                        sb.AppendLine(s);
                    }

                    if (mScriptCompiler.Errors.Count > 0)
                    {
                        Interaction.MsgBox(sb.ToString(), Microsoft.VisualBasic.MsgBoxStyle.Information, Resources.Information);
                    }
                    else
                    {
                        Interaction.MsgBox(Resources.CodeIsOk, Microsoft.VisualBasic.MsgBoxStyle.Information, Resources.Information);
                    }
                }
                else
                {
                    foreach (var s in mScriptCompiler.Errors)
                    {
                        Report.AddError(s);
                    }
                }
            }
        }
    }
}
