/*
 * Gives outside callers a thin wrapper around SqlAssistentForm. Most members pass straight through
 * to the form's SqlSheetControl. The constructor builds the form, initializes the control,
 * connects it to the given connection and sets it read-only. It then forwards the control's help
 * requests as this object's own HelpRequested event. WhereStatement derives the text after the
 * first WHERE in the input box. ShowDialog and Dispose act on the wrapped form.
 */
using System;
using System.ComponentModel;
using System.Data;
using Autodesk.Map.IM.Data.Provider;
using System.Windows.Forms;


namespace Autodesk.Map.IM.SqlSheet
{
  /// <summary>
  /// Sql-Assistent.
  /// </summary>
  public class SqlAssistent : IDisposable
  {
    private SqlAssistentForm _SqlAssistentForm;

    public SqlAssistent(Connection connection)
    {
      // The form must exist first, because the SqlSheetControl property reads the control from it.
      _SqlAssistentForm = new SqlAssistentForm(connection);
      // Init is called before Connect, and Connect receives null as its second argument.
      SqlSheetControl.Init();
      SqlSheetControl.Connect(connection, null);
      this.SqlSheetControl.ReadOnly = true;
      this.SqlSheetControl.HelpRequested += SqlSheetControlHelpRequested;
    }

    private void SqlSheetControlHelpRequested(object sender, HelpEventArgs hlpevent) {
      // The sender is replaced by this wrapper. Without subscribers the request is dropped.
      if (HelpRequested != null) HelpRequested(this, hlpevent);
    }
    
    public event HelpEventHandler HelpRequested;

    /// <summary>
    /// SqlSheetControl
    /// </summary>
    public SqlSheetControl SqlSheetControl
    {
      get { return _SqlAssistentForm.SqlSheetControl; }
    }

    /// <summary>
    /// Parameters
    /// </summary>
    public Parameters Parameters
    {
      get { return SqlSheetControl.Parameters; }
    }

    /// <summary>
    /// Default table name
    /// </summary>
    public string DefaultTable
    {
      get { return SqlSheetControl.DefaultTable; }
      set { SqlSheetControl.DefaultTable = value; }
    }

    /// <summary>
    /// SqlStatement 
    /// </summary>
    public string SqlStatement
    {
      get
      {
        return SqlSheetControl.InputTextBox.Text;
      }
      set
      {
        SqlSheetControl.InputTextBox.Text = value;
        // Syntax coloring is refreshed after the text is set so the colors match the new
        // statement.
        SqlSheetControl.InputTextBox.RefreshSyntaxColoring();
      }
    }

    /// <summary>
    /// WhereStatement 
    /// </summary>
    public string WhereStatement
    {
      get
      {
        // StringSplitUpper finds the first "WHERE" in any case, even inside a longer word. For
        // "select * from t where id = 1" this returns "id = 1". Without WHERE it returns an empty
        // string.
        string sl = this.SqlSheetControl.InputTextBox.Text;
        string sr = "";
        this.StringSplitUpper(ref sl, ref sr, "WHERE");
        sr = sr.Trim();
        return sr;
      }
    }

    /// <summary>
    /// AllowInputBoxParameters
    /// </summary>
    public bool AllowInputBoxParameters
    {
      get { return SqlSheetControl.AllowInputBoxParameters; }
      set { SqlSheetControl.AllowInputBoxParameters = value; }
    }

    /// <summary>
    /// AllowUndefinedParameters
    /// </summary>
    public bool AllowUndefinedParameters
    {
      get { return SqlSheetControl.AllowUndefinedParameters; }
      set { SqlSheetControl.AllowUndefinedParameters = value; }
    }


    /// <summary>
    /// Upper-cased copies are compared ordinally, so the match ignores case, but the substrings are
    /// cut from the original text. value2 is reset first. When the separator is missing, value1
    /// stays whole and value2 stays empty.
    /// </summary>
    internal void StringSplitUpper(ref string value1, ref string value2, string splitCharacter)
    {
      value2 = "";
      int splitPosition = value1.ToUpper().IndexOf(splitCharacter.ToUpper(), StringComparison.Ordinal);
      if (splitPosition != -1)
      {
        value2 = value1.Substring(splitPosition + splitCharacter.Length);
        value1 = value1.Substring(0, splitPosition);
      }
    }

    /// <summary>Add datasource. 
    /// </summary>
    /// <param name="table">The datasource as DataTable.</param>
    public void AddDatasource(DataTable table)
    {
      SqlSheetControl.AddDatasource(table);
    }
    
    /// <summary>
    /// Show the form.
    /// </summary>
    public DialogResult ShowDialog()
    {
      // Blocks until the form closes. The result comes from the form's closing handler, so it is
      // either OK or Cancel.
      return _SqlAssistentForm.ShowDialog();
    }

    #region IDisposable Members

    /// <summary>
    /// Dispose.
    /// </summary>
    public void Dispose()
    {
      _SqlAssistentForm.Dispose();
    }
    #endregion
  }
}
