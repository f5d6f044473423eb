/*
 * Lets users add, edit and print report definitions kept as rows of TB_GN_REPORT. Add and Edit
 * fill an EditDialog built on the document's report engine and a checklist of every user group
 * except ADMIN. After OK they store the name, file, Web and Desktop flags, props and the checked
 * groups joined by semicolons, through a RecordWriter insert or a DBTable row update. Print reads
 * the row's filename and props, finds that report in the engine, passes the caller's filter as the
 * "Filter" parameter and previews it. Both writers send IMException to HandleTbException, which
 * swallows only value-too-large errors after showing a message; any other error is rethrown.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
  public class Report : ReportPlugIn
  {
    public Report() { }

    public override void Add()
    {
      var editDialog = new EditDialog((ReportEngineBase)this.Dialog.Document.ReportEngine, EditDialog.EditMode.ModeAdd);
      editDialog.ReportName.Text = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sNewTitle;

      editDialog.listUsergroups.Items.Clear();
      foreach (UserGroup userGroup in this.Dialog.ApplicationObject.Connection.UserGroups)
      {
        // The name is upper-cased and compared ordinally, so "admin" and "Admin" are left out too
        // and can never be assigned a report.
        if (string.CompareOrdinal(userGroup.Name.ToUpper(), "ADMIN") != 0)
        {
          editDialog.listUsergroups.Items.Add(userGroup.Name);
        }
      }

      // Cancel or any result other than OK returns before anything is written.
      if (editDialog.ShowDialog(this.Dialog) != DialogResult.OK)
      {
        return;
      }

      var selectedGroups = "";
      foreach (object e in editDialog.listUsergroups.CheckedItems)
      {
        string checkedItem = Conversions.ToString(e);
        // Each checked group is followed by ";", so checking GIS and Editors gives "GIS;Editors;".
        // Edit parses this exact format.
        selectedGroups = selectedGroups + checkedItem + ";";
      }

      RecordWriter recordWriter = new RecordWriter((Autodesk.Map.IM.Data.Provider.Connection)this.Dialog.Connection, "TB_GN_REPORT");
      recordWriter.Clear();
      recordWriter.WriteNext("id");

      recordWriter.Write("dialog_id", this.Dialog.Id);
      recordWriter.Write("reportType", this.PlugIn.Name);
      recordWriter.Write("name", editDialog.ReportName.Text);
      recordWriter.Write("Web", editDialog.checkWeb.Checked);
      recordWriter.Write("Desktop", editDialog.checkDesktop.Checked);
      recordWriter.Write("filename", editDialog.SelectedReportName);
      recordWriter.Write("props", editDialog.SelectedProperties);
      recordWriter.Write("usergroups", selectedGroups);

      try
      {
        recordWriter.Insert();
      }
      catch (IMException imException)
      {
        // This sets the Visual Basic Err state. It is cleared only when the error was handled;
        // otherwise the bare throw rethrows it with its stack intact.
        ProjectData.SetProjectError(imException);
        if (!HandleTbException(imException))
        {
          throw;
        }
        ProjectData.ClearProjectError();
      }
    }

    public override void Edit(long id)
    {
      EditDialog editDialog = null;
      var userGroupsString = "";

      var sql = "select filename,name,Web,Desktop,props, usergroups from TB_GN_REPORT where id=" 
        + id;
      using (Autodesk.Map.IM.Data.Provider.Command command = new Autodesk.Map.IM.Data.Provider.Command(
        sql, (Autodesk.Map.IM.Data.Provider.Connection)this.Dialog.Connection))
      {
        using (DataReader reader = command.ExecuteReader())
        {
          // With no matching row, editDialog stays null and the method returns without showing a
          // dialog.
          if (reader.Read())
          {
            editDialog = new EditDialog((ReportEngineBase)this.Dialog.Document.ReportEngine, EditDialog.EditMode.ModeEdit);
            editDialog.SelectedReportName = reader.GetString(0);
            editDialog.ReportName.Text = reader.GetString(1);
            editDialog.checkWeb.Checked = reader.GetBoolean(2);
            editDialog.checkDesktop.Checked = reader.GetBoolean(3);
            editDialog.SelectedProperties = reader.GetString(4);

            // Wrapping the list in semicolons lets each group be matched as ";name;". Stored
            // "GIS;Editors;" becomes ";GIS;Editors;;", so "Editors" matches but "Edit" does not.
            // The match is case-sensitive.
            userGroupsString = ";" + reader.GetString(5) + ";";
            editDialog.listUsergroups.Items.Clear();
            foreach (UserGroup userGroup in this.Dialog.ApplicationObject.Connection.UserGroups)
            {
              if (string.CompareOrdinal(userGroup.Name.ToUpper(), "ADMIN") != 0)
              {
                if (userGroupsString.Contains(";" + userGroup.Name + ";"))
                {
                  editDialog.listUsergroups.Items.Add(userGroup.Name, true);
                }
                else
                {
                  editDialog.listUsergroups.Items.Add(userGroup.Name, false);
                }
              }
            }
          }
        }
      }

      if (editDialog == null || editDialog.ShowDialog(this.Dialog) != DialogResult.OK)
      {
        return;
      }

      // The list is rebuilt only from the checked items, in the same "name;" format Add writes.
      userGroupsString = "";
      foreach (object e in editDialog.listUsergroups.CheckedItems)
      {
        string checkedItem = Conversions.ToString(e);
        userGroupsString = userGroupsString + checkedItem + ";";
      }

      try
      {
        var dBTable = new Autodesk.Map.IM.Data.DBTable(
          (Autodesk.Map.IM.Data.Provider.Connection)this.Dialog.Connection, "TB_GN_REPORT");
        // Only the six edited columns are assigned here; dialog_id and reportType, which Add
        // writes, are left unassigned.
        var row = dBTable.CreateRow(id);
        row.Attributes.Get("name").Value = editDialog.ReportName.Text;
        row.Attributes.Get("filename").Value = editDialog.SelectedReportName;
        row.Attributes.Get("Web").Value = editDialog.checkWeb.Checked;
        row.Attributes.Get("Desktop").Value = editDialog.checkDesktop.Checked;
        row.Attributes.Get("props").Value = editDialog.SelectedProperties;
        row.Attributes.Get("usergroups").Value = userGroupsString;
        dBTable.UpdateRow(ref row);
      }
      catch (IMException imException)
      {
        ProjectData.SetProjectError(imException);
        if (!HandleTbException(imException))
        {
          throw;
        }
        ProjectData.ClearProjectError();
      }
    }

    public override void Print(long id, string filter)
    {
      var sql = "select filename from TB_GN_REPORT where id=" 
        + id;
      string text = this.Dialog.ConnectionTools.StrValue(sql);
      // A null or empty filename stops printing with a message, before the engine is queried.
      if (string.IsNullOrEmpty(text))
      {
        this.Dialog.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.NoReportnameDefined);
        return;
      }

      // The stored filename is the key into the engine's report collection; null means no report
      // is registered under that name.
      Autodesk.Map.IM.Forms.Report.Report report = ((ReportEngineBase)this.Dialog.Document.ReportEngine).Reports().Item(text);
      if (report == null)
      {
        this.Dialog.ApplicationObject.MessageBox(string.Format(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.ReportDoesNotExists, text));
        return;
      }

      report.SetParameter("Filter", filter);

      sql = "select props from TB_GN_REPORT where id=" 
        + id;
      text = this.Dialog.ConnectionTools.StrValue(sql);
      // Every "Format=" is removed from props, so "Format=PDF" reaches PreView as "PDF".
      text = text.Replace("Format=", "");
      report.PreView(text);
    }

    /// <summary>
    /// No work is done here when a report is being removed.
    /// </summary>
    public override void Removing(long id) { }

    /// <summary>
    /// Returns true only for ValueTooLargeException, after showing a combined message. For any
    /// other IMException it returns false and shows nothing, so the callers rethrow.
    /// </summary>
    private bool HandleTbException(IMException ex)
    {
      string message = null;
      if (ex is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException)
      {
        message = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.MsgUnableToUpdateReport + "\r\n" + Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.MsgStringLiteralTooLong;
      }
      var isHandled = !string.IsNullOrEmpty(message);
      if (isHandled)
      {
        // The box uses the current product name as its title and the Hand icon.
        MessageBox.Show(message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      return isHandled;
    }

    /// <summary>
    /// The label for this report type comes from a resource string.
    /// </summary>
    public override string Text()
    {
      return Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.ReportTextIndustryModel;
    }
  }
}
