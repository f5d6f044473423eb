/*
 * Manages the named reference rows kept on the dialog's connection for the table of the dialog's
 * current record. Selecting a row copies its attribute values into the matching dialog controls as
 * reference values. Adding a row creates it from a dictionary of attribute values and remembers
 * its name, so RemoveLastAddedRow can delete it again; RemoveRow, UpdateRow and RemoveLastAddedRow
 * clear that name. UpdateRow writes control values back into the selected row after checking
 * numbers, dates and text lengths, and SaveLastValues does the same for rows flagged to keep last
 * values.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using AcDataRef = Autodesk.Map.IM.Data.Reference;
using DlgCtrl = Autodesk.Map.IM.Forms.DialogControls;

namespace Autodesk.Map.IM.Forms;

public class ReferenceRecords
{
    #region Private variables
    private Dialog mDialog;
    /// <summary>
    /// Name passed to the latest AddRow; an empty string means there is nothing for
    /// RemoveLastAddedRow to delete.
    /// </summary>
    private string mLastAdded;
    #endregion

    #region Constructor
    // dialog = Handle to the dialog that will handle the reference
    internal ReferenceRecords(Dialog dialog)
    {
        mLastAdded = "";
        mDialog = dialog;
    }
    #endregion

    #region Public Methods
    private Autodesk.Map.IM.Data.Reference.ReferenceRows ReferenceRows()
    {
        var ReferenceRows = mDialog.Connection.ReferenceRows;
        return ReferenceRows;
    }
    public System.Collections.IList Rows()
    {
        // The connection's reference rows are indexed by the current record's table, so only that
        // table's rows are returned.
        var Rows = (System.Collections.IList)mDialog.Connection.ReferenceRows[mDialog.Record.Table];
        return Rows;
    }
    public AcDataRef.ReferenceRow SelectedRow()
    {
        AcDataRef.ReferenceRow SelectedRow = mDialog.Connection.ReferenceRows.GetSelectedRow(mDialog.Record.Table);
        return SelectedRow;
    }
    public void SelectRow(string name)
    {
        AcDataRef.ReferenceRow @ref;
        // RemoveRow calls this with an empty name to reset the controls after a delete; when no
        // row is found, the else branch clears the selection.
        @ref = ReferenceRows().GetReferenceRow(mDialog.Record.Table, name);
        if ((@ref != null))
        {
            ReferenceRows().SelectReferenceRow(@ref);
            foreach (DlgCtrl.Control c in mDialog.Controls)
            {
                // if the references atribute is in the controls
                if (@ref.ReferenceAttributes.Contains(c.Name))
                {
                    // set value 
                    if (@ref.ReferenceAttributes[c.Name].Value == null)
                        c.ValueReference = "";
                    else
                    {
                        DataType t = @ref.ReferenceAttributes[c.Name].Type;
                        // Date values are turned into text with their own ToString. Other types
                        // are concatenated with an empty string through the Visual Basic operator,
                        // which yields their string form.
                        if (t == DataType.Date)
                        {
                            c.ValueReference = ((object)@ref.ReferenceAttributes[c.Name].Value).ToString() ?? "";
                        }
                        else
                        {
                            c.ValueReference = Conversions.ToString(Operators.ConcatenateObject(@ref.ReferenceAttributes[c.Name].Value, ""));
                        }
                    }
                    // SetSigns(true) marks a control that holds a reference value. Controls whose
                    // name is not in the row are emptied and unmarked.
                    c.SetSigns(true);
                }
                else
                {
                    c.ValueReference = "";
                    c.SetSigns(false);
                }
            }
        }
        else
        {
            // An existing selection is only deleted when one is present, so the table ends with no
            // selected row.
            if (ReferenceRows().GetSelectedRow(mDialog.Record.Table) != null)
                ReferenceRows().DeleteSelection(mDialog.Record.Table);
            foreach (DlgCtrl.Control c in mDialog.Controls)
            {
                c.ValueReference = "";
                c.SetSigns(false);
            }
        }
    }
    public void RemoveRow(string name)
    {
        mLastAdded = "";
        AcDataRef.ReferenceRow @ref;
        @ref = ReferenceRows().GetReferenceRow(mDialog.Record.Table, name);
        if ((@ref != null))
        {
            // After the delete, SelectRow("") is called so that no control keeps values from the
            // deleted row.
            @ref.Delete();
            SelectRow("");
        }
    }
    public void AddRow(string name, bool isPublic, bool setLastValue, Dictionary<string, string> attributes)
    {
        AcDataRef.ReferenceRow @ref;
        // The new row is bound to the current table and is not stored until Create runs.
        @ref = new AcDataRef.ReferenceRow(mDialog.Record.Table);
        @ref.SetLastValue = setLastValue;
        @ref.Name = name;
        @ref.IsPublic = isPublic;
        if (attributes != null)
        {
            foreach (string s in attributes.Keys)
            {
                // Empty keys are skipped. A key missing from the row is first added from the table
                // attribute of that name, so every key must name a table attribute.
                if (!String.IsNullOrEmpty(s))
                {
                    if (!@ref.ReferenceAttributes.Contains(s))
                        @ref.ReferenceAttributes.Add(mDialog.Record.Table.Attributes[s]);
                    @ref.ReferenceAttributes[s].Value = attributes[s];
                }
            }
        }
        @ref.Create();
        // The name is set only after Create returns, so a Create that throws leaves the previous
        // name in place.
        mLastAdded = name;
    }
    internal bool UpdateRow()
    {
        mLastAdded = "";
        AcDataRef.ReferenceRow @ref;
        @ref = SelectedRow();
        string mess = "";
        if ((@ref != null))
        {
            foreach (DlgCtrl.Control c in mDialog.Controls)
            {
                if (c.AllowReference)
                {
                    // Any non-empty string compares greater than "", so this branch takes only
                    // controls with a value. Empty controls drop the attribute from the row.
                    if (Operators.CompareString(c.Value, "", false) > 0)
                    {
                        if (!@ref.ReferenceAttributes.Contains(c.ColumnName))
                            @ref.ReferenceAttributes.Add(mDialog.Record.Table.Attributes[c.ColumnName]);
                        var a = @ref.ReferenceAttributes[c.ColumnName];
                        string av = c.Value;

                        switch (a.Type)
                        {
                            // Control for correct values
                            case DataType.Float:
                                {
                                    if (!Versioned.IsNumeric(av))
                                    {
                                        // Each failed check adds one line to mess and blanks the
                                        // value, so the attribute is still written, but empty.
                                        mess += string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.ValueForColumnIsNotNumeric, a.Name, c.Caption) + "\r\n";
                                        av = "";
                                    }
                                    else
                                    {
                                        // Example: "12,345" becomes "12.345". The dot is at index
                                        // 2, so dec = 6 - 2 - 1 = 3 decimal digits. This is
                                        // rejected if Scale is below 3; otherwise it is rejected
                                        // if the full length 6, counting the dot, exceeds
                                        // Precision.
                                        string _av = av.Trim().Replace(",", ".");
                                        int dec = _av.IndexOf(".", System.StringComparison.Ordinal);
                                        if (dec == -1)
                                            dec = 0;
                                        else
                                            dec = _av.Length - dec - 1;
                                        if (dec > a.Scale)
                                        {
                                            mess += string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.ValueTooLong, c.Caption, a.Name) + "\r\n";
                                            av = "";
                                        }
                                        else
                                        {
                                            if (_av.Length > a.Precision)
                                            {
                                                mess += string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.ValueTooLong, c.Caption, a.Name) + "\r\n";
                                                av = "";
                                            }
                                        }
                                    }

                                    break;
                                }
                            case DataType.Date:
                                {
                                    // Dates are only normalised by Tools.ToLegalDateString; no
                                    // error text is added for them.
                                    av = Tools.ToLegalDateString(av);
                                    break;
                                }
                            default:
                                {
                                    // Only Varchar2 values are checked, against Length; any other
                                    // type is stored unchanged.
                                    if ((a.Type == DataType.Varchar2) && (av.Length > a.Length))
                                    {
                                        mess += string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.ValueTooLong, c.Caption, a.Name) + "\r\n";
                                        av = "";
                                    }

                                    break;
                                }
                        }

                        a.Value = av;
                        c.ValueReference = av;
                    }
                    else
                    {
                        if (@ref.ReferenceAttributes.Contains(c.ColumnName))
                            @ref.ReferenceAttributes.Remove(c.ColumnName);
                        c.ValueReference = "";
                    }
                }
            }
            // The row is updated even when checks failed. All messages are then shown in one box
            // and the method returns false.
            @ref.Update();
        }

        if (Operators.CompareString(mess, "", false) > 0)
        {
            mDialog.ApplicationObject.MessageBox(mess);
            return false;
        }
        else
        {
            return true;
        }
    }

    internal void SaveLastValues()
    {
        var @ref = SelectedRow();
        // Only a selected row flagged SetLastValue has its values refreshed from the controls.
        if ((@ref != null) && @ref.SetLastValue)
        {
            foreach (Autodesk.Map.IM.Data.Attribute a in @ref.ReferenceAttributes)
            {
                // Controls are looked up by attribute name. Missing or locked controls keep the
                // row's existing value.
                var c = mDialog.Controls.Item(a.Name);
                if (c != null && !c.IsLocked)
                {
                    a.Value = c.Value;
                    c.ValueReference = c.Value;
                }
            }
            @ref.Update();
        }
    }
    public bool ContainsRow(string name)
    {
        var Result = ReferenceRows().ExistsReferenceRow(mDialog.Record.Table, name);
        return Result;
    }
    internal void RemoveLastAddedRow()
    {
        // A non-empty name means a row added by AddRow has not yet been removed or followed by an
        // update; RemoveRow also clears the name.
        if (Operators.CompareString(mLastAdded, "", false) > 0)
        {
            RemoveRow(mLastAdded);
            mLastAdded = "";
        }
    }
    #endregion
}
