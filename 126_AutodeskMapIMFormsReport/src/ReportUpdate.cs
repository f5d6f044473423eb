/*
 * Repairs stored report function scripts in TB_RPT_FUNCTION. A case-insensitive dictionary binds
 * function names to fix methods. ReplaceObsoleteMethodsInReportTables reads the rows whose name
 * matches a key and runs the bound fix on the trimmed code. It writes a row back only when the fix
 * reports a change. Every fix goes through ReplaceScriptCode, which swaps the whole script for a
 * fixed replacement whenever the script contains a given marker text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.Report;

public class ReportUpdate
{
    #region Constructors

    /// <summary>
    /// Creates an instance of <see cref="ReportUpdate"/>
    /// </summary>
    /// <param name="connection">The <b>Connection</b> instance to the report database.</param>
    public ReportUpdate([NotNull] Connection connection)
    {
        mConnection = connection ?? throw new ArgumentNullException("connection");
        // OrdinalIgnoreCase lets a stored name such as "GetUserName" find the "GETUSERNAME" entry.
        mReplaceDictionary =
            new Dictionary<string, FixMethod>(StringComparer.OrdinalIgnoreCase);
        mReplaceDictionary.Add("WORKSPACENAME", FixWorkspaceNameScript);
        mReplaceDictionary.Add("GETUSERNAME", FixGetUserNameScript);
        mReplaceDictionary.Add("GETDATASOURCE", FixGetDataSourceScript);
    }

    #endregion Constructors

    #region Private Fields

    private Connection mConnection;
    private Dictionary<string, FixMethod> mReplaceDictionary;

    #endregion Private Fields

    #region Public Methods

    public void ReplaceObsoleteMethodsInReportTables()
    {
        // With no keys there is nothing to match, so the query is skipped.
        if (mReplaceDictionary.Count != 0)
        {
            var recordReader = new RecordReader(mConnection);
            var recordWriter = new RecordWriter(mConnection, "TB_RPT_FUNCTION");
            var functionNames = new StringBuilder();
            functionNames.Append("upper(name) in ('");
            foreach (string functionName in mReplaceDictionary.Keys)
            {
                functionNames.Append(functionName.ToUpperInvariant()).Append("','");
            }

            // With the three keys the loop leaves upper(name) in
            // ('WORKSPACENAME','GETUSERNAME','GETDATASOURCE',' and dropping the last two
            // characters then appending a bracket gives upper(name) in
            // ('WORKSPACENAME','GETUSERNAME','GETDATASOURCE').
            functionNames.Length -= 2;
            functionNames.Append(")");
            recordReader.Open(
                "select id, code, name from TB_RPT_FUNCTION where " + functionNames);
            while (recordReader.Read())
            {
                // Column indexes follow the select list: 0 is id, 1 is code, 2 is name. The
                // trimmed code is what gets written back.
                var functionName = recordReader.StrValue(2);
                var code = recordReader.StrValue(1).Trim();
                if (ReplaceObsoleteMethods(functionName, ref code))
                {
                    var id = recordReader.LngValue(0);
                    // Clear resets the writer for each row, and the ID key limits the update to
                    // the row just read.
                    recordWriter.Clear();
                    recordWriter.WriteKey("ID", id);
                    recordWriter.Write("CODE", code);
                    recordWriter.Update();
                }
            }
            recordReader.Close();
        }
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// If obsolete methods are found in <paramref name="code"/> those are replaced according to the bindings in the replacement dictionary.
    /// </summary>
    /// <param name="functionName">The exact function name. (E.g. SetSum) Case will be ignored.</param>
    /// <param name="code">The script code which is to be replaced.</param>
    /// <returns>True if replacements were made within the script.</returns>
    internal bool ReplaceObsoleteMethods(string functionName, ref string code)
    {
        FixMethod fixMethod = null;
        bool ret;
        // Names without a bound fix return false and leave code untouched.
        if (mReplaceDictionary.TryGetValue(functionName, out fixMethod))
        {
            ret = fixMethod(ref code);
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    #endregion Internal Methods

    #region Private Methods

    internal delegate bool FixMethod(ref string code);

    private bool FixWorkspaceNameScript(ref string code)
    {
        return ReplaceScriptCode(ref code, "return Me.Application.Workspace.Name", "Autodesk.Map.IM.Data.Tools.ConnectionTools");
    }

    private bool FixGetUserNameScript(ref string code)
    {
        return ReplaceScriptCode(ref code, "return Me.Connection.Identifier.ShortConnectionString", "Connection.UserName");
    }

    /// <summary>
    /// The replacement script returns the Oracle service name when the connection is Oracle and an
    /// empty string otherwise. It is applied when the old script mentions Connection.DataSource.
    /// </summary>
    private bool FixGetDataSourceScript(ref string code)
    {
        var newCode = new StringBuilder();
        newCode.AppendLine(
            "If Me.Connection.Identifier.DatabaseType = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle.Type Then");
        newCode.AppendLine(
            "    Dim oracleIdentifier As Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle");
        newCode.AppendLine("    oracleIdentifier = Me.Connection.Identifier");
        newCode.AppendLine("    return oracleIdentifier.ServiceName");
        newCode.AppendLine("Else");
        newCode.AppendLine("    return \"\"");
        newCode.AppendLine("End If");
        return ReplaceScriptCode(ref code, newCode.ToString(), "Connection.DataSource");
    }

    /// <summary>
    /// The marker test ignores case by upper-casing both sides. On a match the whole script is
    /// replaced, not only the marker: code "Return Connection.UserName" becomes "return
    /// Me.Connection.Identifier.ShortConnectionString".
    /// </summary>
    private bool ReplaceScriptCode(ref string currentCode, string replacingCode, string containingCode)
    {
        bool ret;
        if (currentCode.ToUpper().Contains(containingCode.ToUpper()))
        {
            currentCode = replacingCode;
            ret = true;
        }
        else
        {
            ret = false;
        }

        return ret;
    }

    #endregion Private Methods
}
