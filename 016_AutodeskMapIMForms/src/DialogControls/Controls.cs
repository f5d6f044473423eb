/*
 * Holds the controls of one dialog and relays the dialog's record, mode, tab, requery and
 * design-time events to each of them. Load builds the controls from the dialog's data-document
 * control list by creating each class through reflection. Add registers a control created at run
 * time, and Save writes every control back to that document. Controls are kept in two collections:
 * a name-keyed table for lookups and broadcasts, and a list in the order they were added, used for
 * enumeration. Sizes are stored at standard DPI but kept DPI-scaled in memory, so every save
 * converts to standard size and back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Forms.Events;
using JetBrains.Annotations;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls;

public class Controls : IEnumerable
{
    /// <summary>
    /// Keyed by the upper-cased, trimmed control name. Hashtable enumeration order is undefined, so
    /// every event broadcast below reaches the controls in hash order, not load order.
    /// </summary>
    private readonly Hashtable _items;
    /// <summary>
    /// Same controls as _items, in the order they were loaded or added; GetEnumerator walks this
    /// list.
    /// </summary>
    private readonly ArrayList _itemsByPriority;

    private readonly Forms.Dialog? _dialog;
    /// <summary>
    /// Falls back to an arbitrary control from _items when nothing has been set; see ActiveControl.
    /// </summary>
    private Control? _activeControl;

    /// <summary>
    /// Collects "Control NAME:..." lines from duplicate names during Load and from
    /// AddInvalidationMessage. Load shows them in one message box and then resets the text. It
    /// starts as null, which string.Compare ranks below "", so it counts as empty.
    /// </summary>
    private string _inValidationMessage;
    private ControlContextMenus? _contextMenus;

    private const double DefaultColumnWidth = 200d;

    private bool _designTimeMode;

    public Controls(Dialog dialogValue)
    {
        _items = [];
        _itemsByPriority = [];
        _designTimeMode = false;
        _dialog = dialogValue;
    }

    /// <summary>
    /// Created on first use and then reused.
    /// </summary>
    internal ControlContextMenus ContextMenus => _contextMenus ??= new ControlContextMenus(this);

    #region enumerator

    /// <summary>
    /// When nothing is set, the getter picks the first value the Hashtable yields and keeps it. The
    /// setter ignores null, so a chosen control cannot be cleared through this property.
    /// </summary>
    public Control? ActiveControl
    {
        get
        {
            if (_activeControl == null)
            {
                foreach (Control c in _items.Values)
                {
                    _activeControl = c;
                    break;
                }
            }

            return _activeControl;
        }
        set
        {
            if (value != null)
            {
                _activeControl = value;
            }
        }
    }

    internal void OnTBRecordDeleting(RecordModifyCancelEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordDeleting(e);
        }
    }

    internal void OnTBRecordDeletingCanceled(RecordModifyEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordDeletingCanceled(e);
        }
    }

    internal void OnTBRecordDeleted(RecordModifyEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordDeleted(e);
        }
    }

    internal void OnTBRecordInserting(RecordModifyCancelEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordInserting(e);
        }
    }

    internal void OnTBRecordInsertingCanceled(RecordModifyEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordInsertingCanceled(e);
        }
    }

    internal void OnTBRecordInserted(RecordModifyEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordInserted(e);
        }
    }

    /// <summary>
    /// Data sources are requeried before any control is told about the move. Each of the three
    /// passes runs over every control before the next pass starts, so post-move handlers and the
    /// original-value snapshot see all controls already updated.
    /// </summary>
    internal void OnTBRecordMoved(RecordMovedEventArgs e)
    {
        Dialog.DataSources.Requery();
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordMoved(e);
        }

        foreach (Control c in _items.Values)
        {
            c.TBOnRecordMovedPost();
        }

        foreach (Control c in _items.Values)
        {
            c.TBOnSetOriginalValue();
        }
    }

    /// <summary>
    /// Controls react to the new mode first. In Filter mode the data source fields are then
    /// cleared, the context menus are rebuilt, and in GlobalUpdate mode the current values are kept
    /// as originals.
    /// </summary>
    internal void OnModeChanged()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnModeChanged();
        }

        if (Dialog.Mode == DialogMode.Filter)
        {
            Dialog.DataSources.ClearFields();
        }

        ContextMenus.Refresh();

        switch (Dialog.Mode)
        {
            case DialogMode.GlobalUpdate:
                SetOriginalValue();
                break;
        }
    }

    internal void SetOriginalValue()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnSetOriginalValue();
        }
    }

    internal void OnTabPageChanged()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnTabPageChanged();
        }
    }

    internal void OnTBResetBuffers()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnResetBuffers();
        }
    }

    internal void OnTBDesignTimeModeChanged()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnDesignTimeModeChanged();
        }
    }

    internal void OnTBRecordsRequerying()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordsRequerying();
        }
    }

    internal void OnTBRecordsRequeried()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordsRequeried();
        }
    }

    public Dialog Dialog => _dialog;

    /// <summary>
    /// Enumerates in insertion order from _itemsByPriority, unlike the internal broadcasts, which
    /// use the Hashtable.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        IEnumerator enumerator = _itemsByPriority.GetEnumerator();
        return enumerator;
    }

    public int Count => _items.Count;

    [CanBeNull]
    [System.Runtime.CompilerServices.IndexerName("ItemByName")]
    public Control this[[CanBeNull] string name] => Item(name);

    [CanBeNull]
    public Control Item([CanBeNull] string name)
    {
        Control? control;
        if (string.IsNullOrEmpty(name))
        {
            control = null;
        }
        else
        {
            var itemObj = _items[name.ToUpper().Trim()];
            var item = (Control?)itemObj;

            SetApiControlVisibility(item);

            control = item;
        }

        return control;
    }

    /// <summary>
    /// Runs only once per ApiControl. After IsInitialized is set, later lookups leave
    /// ControlVisible alone, so a control hidden afterwards stays hidden.
    /// </summary>
    private void SetApiControlVisibility(Control? cItem)
    {
        if (cItem is ApiControl)
        {
            ApiControl apiControl = (ApiControl)cItem!;
            if (!apiControl.IsInitialized)
            {
                apiControl.IsInitialized = true;
                apiControl.ControlVisible = true;
            }
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive. The loop does not stop at a hit, so with duplicate
    /// GUIDs the last control visited in hash order is returned, and each matching ApiControl is
    /// initialized.
    /// </summary>
    public Control? ItemByGuid(string guid)
    {
        Control? control = null;
        foreach (Control c in _items.Values)
        {
            if (string.Compare(c.Guid, guid, false) == 0)
            {
                SetApiControlVisibility(c);

                control = c;
            }
        }

        return control;
    }

    /// <summary>
    /// Shows a "not found" message and returns null for an unknown name. For an ApiControl it
    /// returns the wrapped inner control, not the wrapper; any other control is returned itself.
    /// </summary>
    public object? ApiItem(string name)
    {
        var control = Item(name);
        object? controlObject;
        if (control == null)
        {
            Dialog.ApplicationObject.MessageBox(string.Format(My.Resources.Resources.ControlNotFoundInForm, name));
            controlObject = null;
        }
        else if (control is ApiControl)
        {
            SetApiControlVisibility(control);
            var myApiControl = (ApiControl)control;
            controlObject = myApiControl.Control;
        }
        else
        {
            controlObject = control;
        }

        return controlObject;
    }

    public bool Contains(string name)
    {
        // Also removes inner spaces, matching the way Add strips spaces from new names; Item only
        // upper-cases and trims.
        return _items.ContainsKey(name.ToUpper().Trim().Replace(" ", ""));
    }

    /// <summary>
    /// The argument is trimmed and upper-cased, and an empty name never matches. Each control's
    /// ColumnName is only upper-cased before the compare, not trimmed.
    /// </summary>
    public bool ContainsColumn(string columnName)
    {
        columnName = columnName.Trim().ToUpper();

        bool found;
        if (string.Compare(columnName, "", false) == 0)
        {
            found = false;
        }
        else
        {
            found = false;
            foreach (Control control in _items.Values)
            {
                if (string.Compare(control.ColumnName.ToUpper(), columnName, false) == 0)
                {
                    found = true;
                    break;
                }
            }
        }

        return found;
    }

    /// <summary>
    /// The largest bottom edge (Top + Height) among controls on TabId 0 or 1, or 0 when there are
    /// none. Add uses it to place a new control below the existing ones.
    /// </summary>
    private int MaxTop
    {
        get
        {
            int max = 0;
            foreach (Control control in _items.Values)
            {
                if (control.TabId == 0 | control.TabId == 1)
                {
                    if (max < control.Top + control.Height)
                    {
                        max = control.Top + control.Height;
                    }
                }
            }

            return max;
        }
    }

    /// <summary>
    /// Removes the control from both collections and also from the data-document dialog, so a later
    /// Save no longer writes it.
    /// </summary>
    public void Remove(string name)
    {
        name = name.ToUpper().Trim();
        if (_items.ContainsKey(name))
        {
            Control control = (Control)_items[name];
            _items.Remove(name);
            _itemsByPriority.Remove(control);
            control.Dialog.DataDocFormsDialog.Controls.Remove(control.DataDocFormsControl);

            control = null;
        }
    }

    /// <summary>
    /// Leaves the data-document control list and ActiveControl untouched.
    /// </summary>
    internal void Clear()
    {
        _items.Clear();
        _itemsByPriority.Clear();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization | System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void Load()
    {
        string binPath;
        try
        {
            _items.Clear();
            _itemsByPriority.Clear();

            // Pipe-separated grid column widths, matched by position to the loaded controls. Only
            // indices below colUBound are applied, so the last segment is never read. For example,
            // "120|80|" splits into three parts, and only 120 and 80 are used.
            var cols = Strings.Split(Dialog.GridColWidths, "|");
            var colUBound = cols.Length - 1;

            binPath = Dialog.ApplicationObject.BinDirectory;

            Dialog.ApplicationObject.Info.Update(My.Resources.Resources.LoadControls);
            var colIdx = 0;
            var dataDocDialog = Dialog.DataDocFormsDialog;
            if (dataDocDialog != null)
            {
                foreach (var docControl in dataDocDialog.GetControlsOrdered())
                {
                    var controlId = docControl.ID;
                    var controlName = Dialog.GetEmptyIfNothing(docControl.Name);
                    var className = Dialog.GetEmptyIfNothing(docControl.ClassName);
                    var classNamespace = Dialog.GetEmptyIfNothing(docControl.ClassNamespace);
                    var assemblyName = Dialog.GetEmptyIfNothing(docControl.AssemblyName);
                    controlName = controlName.ToUpper().Trim();

                    // A second control with the same normalized name is not created; only a
                    // duplicate message is collected.
                    if (!_items.ContainsKey(controlName))
                    {
                        // *** import Control Libraries
                        var assembly = string.IsNullOrEmpty(assemblyName) ? GetType().Assembly : System.Reflection.Assembly.LoadFrom(binPath + assemblyName);

                        if (string.IsNullOrEmpty(classNamespace))
                            classNamespace = GetType().Namespace;

                        // Type lookup throws if the class is missing and ignores case in the type
                        // name.
                        var controlRaw = Activator.CreateInstance(assembly.GetType(classNamespace + "." + className, true, true));
                        if (controlRaw is not Control control)
                            throw new System.Exception("Class: " + classNamespace + "." + className + " is no Control");

                        // Identity and document binding are assigned before ReadProperties and
                        // ReadCustomProperties run. The geometry read in is then scaled to the
                        // current DPI.
                        control.TBOnInitSupport();
                        control.Name = controlName;
                        control.Dialog = Dialog;
                        control.Id = controlId;
                        control.DataDocFormsControl = docControl;

                        control.ReadProperties();
                        control.ReadCustomProperties();
                        MakeControlToDPISize(control);
                        _items.Add(controlName, control);
                        _itemsByPriority.Add(control);

                        if (colIdx < colUBound)
                        {
                            // Val reads the leading number of the segment. Values above 800 fall
                            // back to 200, and the result is DPI-scaled, overwriting the ColWidth
                            // read from properties.
                            var colDouble = Conversion.Val(cols[colIdx] ?? "");
                            if (colDouble > 800)
                                colDouble = DefaultColumnWidth;
                            control.ColWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI((int)Math.Round(colDouble));
                        }

                        // A zero width from properties or from the grid string falls back to the
                        // control's already scaled Width.
                        if (control.ColWidth == 0)
                        {
                            control.ColWidth = control.Width;
                        }

                        // Advances only for controls actually created, so duplicates do not use up
                        // a grid column slot.
                        colIdx++;
                        control.TBOnPropertiesLoaded();
                        control.RestoreLocation();
                    }
                    else
                    {
                        _inValidationMessage = _inValidationMessage + "Control " + controlName + ":" + My.Resources.Resources.DuplicatedControl + "\r\n";
                    }
                }
            }

            // start controls
            OnControlInit();

            // Runs after all controls exist, so every control gets init, init-post and the current
            // mode in that order.
            OnModeChanged();

            // --- check if error
            if (string.Compare(_inValidationMessage, "", false) > 0)
            {
                _inValidationMessage = string.Format(My.Resources.Resources.SomeOfYourControlsAreInvalid, Environment.NewLine, Dialog.Id, Dialog.TableName, Environment.NewLine, _inValidationMessage);
                Dialog.ApplicationObject.MessageBox(_inValidationMessage);
                _inValidationMessage = "";
            }
        }
        catch (System.Exception e)
        {
            Dialog.ApplicationObject.LogFile.WriteLine(e.Message);
            Dialog.ApplicationObject.MessageBox(e.Message);
        }
    }

    /// <summary>
    /// Two full passes: every control's TBOnInit runs before any TBOnInitPost, so post-init code
    /// can rely on all siblings being initialized.
    /// </summary>
    internal void OnControlInit()
    {
        DialogControlLanguageEventArgs e = new DialogControlLanguageEventArgs
        {
            DefaultThema = My.Resources.Resources.GenericFormControl,
            DefaultDescription = string.Format(My.Resources.Resources.FormControl, Dialog.Name)
        };

        foreach (Control c in _items.Values)
        {
            c.TBOnInit();
        }

        foreach (Control c in _items.Values)
        {
            c.TBOnInitPost();
        }
    }

    /// <summary>
    /// Controls with Id 0 have no data-document entry yet. One is created from the class name,
    /// added to the document dialog, and its ID is copied back. Each control is then shrunk to
    /// standard DPI, saved and scaled back, so stored geometry does not depend on the screen.
    /// </summary>
    internal void Save()
    {
        DialogControlLanguageEventArgs e = new DialogControlLanguageEventArgs
        {
            DefaultThema = My.Resources.Resources.GenericFormControl,
            DefaultDescription = string.Format(My.Resources.Resources.FormControl, Dialog.Name)
        };

        foreach (Control item in _items.Values)
        {
            Control c = item;
            if (c.Id == 0)
            {
                c.DataDocFormsControl = GetNewSpecificControl(ref c);

                c.Dialog.DataDocFormsDialog.Controls.Add(c.DataDocFormsControl);
                c.Id = c.DataDocFormsControl.ID;
            }

            MakeControlToStandardSize(c);
            c.SaveProps();
            MakeControlToDPISize(c);
        }
    }

    /// <summary>
    /// Tries "$" + upper-cased class name + 1, 2, ... until Contains rejects nothing. For example,
    /// with $TEXTBOX1 taken, a TextBox gets $TEXTBOX2.
    /// </summary>
    public string CreateName(Control ctrlItem)
    {
        string name;
        int c = 0;
        do
        {
            c = c + 1;
            name = "$" + ctrlItem.ClassName.ToUpper() + Conversions.ToString(c);
        } while (Dialog.Controls.Contains(name));

        return name;
    }

    private void MakeControlToStandardSize(Control ctrlItem)
    {
        ctrlItem.Width = ControlHiPPIHelper.RestoreValueToStandardDpi(ctrlItem.Width);
        ctrlItem.Height = ControlHiPPIHelper.RestoreValueToStandardDpi(ctrlItem.Height);
        ctrlItem.Left = ControlHiPPIHelper.RestoreValueToStandardDpi(ctrlItem.Left);
        ctrlItem.Top = ControlHiPPIHelper.RestoreValueToStandardDpi(ctrlItem.Top);
        ctrlItem.ColWidth = ControlHiPPIHelper.RestoreValueToStandardDpi(ctrlItem.ColWidth);
    }

    /// <summary>
    /// A ColWidth above 800 is reset to 200 before scaling, the same limit Load applies to grid
    /// widths.
    /// </summary>
    private void MakeControlToDPISize(Control ctrlItem)
    {
        ctrlItem.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ctrlItem.Width);
        ctrlItem.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ctrlItem.Height);
        ctrlItem.Left = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ctrlItem.Left);
        ctrlItem.Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ctrlItem.Top);
        if (ctrlItem.ColWidth > 800)
            ctrlItem.ColWidth = 200;
        ctrlItem.ColWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(ctrlItem.ColWidth);
    }

    /// <summary>
    /// Names are upper-cased and stripped of spaces. Non-database controls must have an unused name
    /// starting with "$", or they get a generated one. Database controls take their column name as
    /// name, and duplicate names or columns are refused with a message. A refused control's
    /// data-document entry is removed and the method returns before anything is stored.
    /// </summary>
    public void Add(Control ctrlItem)
    {
        ctrlItem.TBOnInitSupport();
        ctrlItem.Dialog = Dialog;
        ctrlItem.AddDatabaseEntry();
        ctrlItem.Name = ctrlItem.Name.Trim().ToUpper();
        ctrlItem.Name = ctrlItem.Name.Replace(" ", "");
        if (!ctrlItem.SupportsDatabase)
        {
            if (string.Compare(ctrlItem.Name, "", false) == 0)
            {
                ctrlItem.Name = CreateName(ctrlItem);
            }
            else if (string.Compare(Strings.Left(ctrlItem.Name, 1), "$", false) != 0)
            {
                ctrlItem.Name = CreateName(ctrlItem);
            }
            else if (Dialog.Controls.Contains(ctrlItem.Name))
            {
                ctrlItem.Name = CreateName(ctrlItem);
            }
        }
        else
        {
            ctrlItem.ColumnName = ctrlItem.ColumnName.Trim().ToUpper();

            // The columns FID, ID, LENGTH and AREA are locked and cannot be used as references,
            // where the control supports those features.
            if (string.Compare(ctrlItem.ColumnName, "FID", false) == 0 | string.Compare(ctrlItem.ColumnName, "ID", false) == 0 | string.Compare(ctrlItem.ColumnName, "LENGTH", false) == 0 | string.Compare(ctrlItem.ColumnName, "AREA", false) == 0)
            {
                if (ctrlItem.SupportsLocking)
                {
                    ctrlItem.IsLocked = true;
                }

                if (ctrlItem.SupportsReference)
                {
                    ctrlItem.AllowReference = false;
                }
            }

            // Returns without removing the data-document entry, unlike the duplicate checks below.
            if (string.Compare(ctrlItem.ColumnName, "", false) == 0)
            {
                Dialog.ApplicationObject.MessageBox(My.Resources.Resources.msgNewControlNoFieldname);
                return;
            }

            ctrlItem.Name = ctrlItem.ColumnName;

            if (Dialog.Controls.Contains(ctrlItem.Name))
            {
                Dialog.ApplicationObject.MessageBox(string.Format(My.Resources.Resources.msgControlWithNameAlreadyExists1, ctrlItem.Name));
                Dialog.DataDocFormsDialog.Controls.Remove(ctrlItem.DataDocFormsControl);
                return;
            }

            if (Dialog.Controls.ContainsColumn(ctrlItem.ColumnName))
            {
                Dialog.ApplicationObject.MessageBox(string.Format(My.Resources.Resources.msgControlWithColumnNameAlreadyExists, ctrlItem.ColumnName));
                Dialog.DataDocFormsDialog.Controls.Remove(ctrlItem.DataDocFormsControl);
                return;
            }
        }

        // Final guard for both kinds of control. A name that still collides is dropped silently,
        // together with its data-document entry.
        if (Dialog.Controls.Contains(ctrlItem.Name))
        {
            Dialog.DataDocFormsDialog.Controls.Remove(ctrlItem.DataDocFormsControl);
            return;
        }

        // --- new controls defaults
        if (ctrlItem.Left == 0 & ctrlItem.Top == 0 & ctrlItem.Height == 0 & ctrlItem.Width == 0)
        {
            ctrlItem.Left = ControlHiPPIHelper.ReCalcValueUnderHiPPI(160);
            ctrlItem.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
            ctrlItem.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
            ctrlItem.Top = MaxTop;
            if (ctrlItem.Top == 0)
            {
                ctrlItem.Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(5);
            }
            else
            {
                ctrlItem.Top = ctrlItem.Top + ControlHiPPIHelper.ReCalcValueUnderHiPPI(5);
            }
        }

        // The caption is built from the name without "$", with the first letter upper case, the
        // rest lower case and a trailing colon. For example, "$LABEL3" gives "Label3:" and
        // "STREET_NAME" gives "Street_name:".
        if (ctrlItem.SupportsCaption && string.Compare(ctrlItem.Caption, "", false) == 0)
        {
            string capt = ctrlItem.Name;
            capt = capt.Replace("$", "");
            capt = capt.Substring(0, 1).ToUpper() + capt.Substring(1).ToLower() + ":";
            ctrlItem.Caption = capt;
        }

        // Saved at standard DPI, then scaled back before the control is stored, the same order
        // Save uses.
        MakeControlToStandardSize(ctrlItem);
        ctrlItem.SaveProps();
        MakeControlToDPISize(ctrlItem);
        _items.Add(ctrlItem.Name.ToUpper().Trim(), ctrlItem);
        _itemsByPriority.Add(ctrlItem);
        // start control
        ctrlItem.TBOnInit();

        DialogControlLanguageEventArgs e = new DialogControlLanguageEventArgs
        {
            DefaultThema = "Generic Dialog Control",
            DefaultDescription = "Dialog " + Dialog.Name + " Control "
        };

        ctrlItem.TBOnModeChanged();

        SetApiControlVisibility(ctrlItem);
    }

    internal void OnTBRecordUpdated()
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordUpdated();
        }
    }

    internal void OnTBRecordUpdating(RecordModifyCancelEventArgs e)
    {
        foreach (Control c in _items.Values)
        {
            c.TBOnRecordUpdating(e);
        }
    }

    /// <summary>
    /// Joins the FilterValue of every valid control that supports filtering, in hash order. When
    /// anything was collected, the first four characters of the joined text are cut off; an empty
    /// result is returned unchanged.
    /// </summary>
    internal string GetFilter()
    {
        string filter = "";
        foreach (Control c in _items.Values)
        {
            if (c.IsValid && c.SupportsFilter)
            {
                filter += c.FilterValue;
            }
        }

        if (string.Compare(filter, "", false) > 0)
        {
            filter = filter[4..];
        }

        return filter;
    }

    /// <summary>
    /// One line per control with a non-empty filter: caption, a space and the display value, ending
    /// in CRLF.
    /// </summary>
    internal string GetDisplayFilter()
    {
        string displayFilter = "";
        foreach (Control c in _items.Values)
        {
            if (c.IsValid && c.SupportsFilter)
            {
                if (string.Compare(c.FilterValue, "", false) > 0)
                {
                    displayFilter = displayFilter + c.Caption + " " + c.DisplayValue + "\r\n";
                }
            }
        }

        return displayFilter;
    }

    [Browsable(false)]
    public SortedList GetSortedList()
    {
        SortedList list = [];
        list.Clear();
        foreach (Control c in _dialog.Controls)
        {
            list.Add(c.Name, c);
        }

        return list;
    }

    /// <summary>
    /// Keys are numbers zero-padded to ten digits, so string order matches numeric order. With
    /// AutoGridOrder, the key is tab, then top, then left, then name; for example TabId 1, Top 25,
    /// Left 160, name CITY gives "0000000001-0000000025-0000000160-CITY". Otherwise the key is
    /// GridOrder, then name.
    /// </summary>
    public SortedList GetGridOrderList()
    {
        SortedList list = [];
        list.Clear();
        foreach (Control c in Dialog.Controls)
        {
            if (Dialog.AutoGridOrder)
            {
                list.Add(Strings.Format(c.TabId, "0000000000") + "-" + Strings.Format(c.Top, "0000000000") + "-" + Strings.Format(c.Left, "0000000000") + "-" + c.Name, c);
            }
            else
            {
                list.Add(Strings.Format(c.GridOrder, "0000000000") + "-" + c.Name, c);
            }
        }

        return list;
    }

    /// <summary>
    /// The message is formatted with the given parameters and collected with the control name; Load
    /// shows all collected lines at its end.
    /// </summary>
    internal void AddInvalidationMessage(Control control, string message, params object[] parameter)
    {
        _inValidationMessage = _inValidationMessage + "Control " + control.Name + ":" + string.Format(message, parameter) + "\r\n";
    }

    /// <summary>
    /// Black for the modes listed; any other mode, including ReferenceRecord, returns the default
    /// Color value.
    /// </summary>
    internal System.Drawing.Color ModeForeColor
    {
        get
        {
            System.Drawing.Color color = default;
            switch (Dialog.Mode)
            {
                case DialogMode.Edit:
                case DialogMode.AddNew:
                    color = System.Drawing.Color.Black;
                    break;
                case DialogMode.Filter:
                    color = System.Drawing.Color.Black;
                    break;
                case DialogMode.GlobalUpdate:
                    color = System.Drawing.Color.Black;
                    break;
                case DialogMode.NoRecord:
                    color = System.Drawing.Color.Black;
                    break;
                case DialogMode.View:
                    color = System.Drawing.Color.Black;
                    break;
            }

            return color;
        }
    }

    /// <summary>
    /// Each mode gets its own background. A mode not listed returns the default Color value.
    /// </summary>
    internal System.Drawing.Color ModeBackColor
    {
        get
        {
            System.Drawing.Color color = default;
            switch (Dialog.Mode)
            {
                case DialogMode.Edit:
                case DialogMode.AddNew:
                    color = System.Drawing.Color.Khaki;
                    break;
                case DialogMode.Filter:
                    color = System.Drawing.Color.GreenYellow;
                    break;
                case DialogMode.GlobalUpdate:
                    color = System.Drawing.Color.Pink;
                    break;
                case DialogMode.NoRecord:
                    color = System.Drawing.SystemColors.Control;
                    break;
                case DialogMode.View:
                    color = System.Drawing.Color.White;
                    break;
                case DialogMode.ReferenceRecord:
                    color = System.Drawing.Color.LightCyan;
                    break;
            }

            return color;
        }
    }

    #endregion

    /// <summary>
    /// True as soon as one control reports a changed value; false for an empty collection.
    /// </summary>
    public bool ValueChanged
    {
        get
        {
            foreach (Control control in _items.Values)
            {
                if (control.ValueChanged)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// True if at least one control reports IsObligate; false when there are no controls.
    /// </summary>
    public bool IsObligate
    {
        get
        {
            foreach (Control control in _items.Values)
            {
                if (control.IsObligate)
                {
                    return true;
                }
            }

            return false;
        }
    }

    [Browsable(false)]
    public void InitSupport(Control control)
    {
        control.TBOnInitSupport();
    }

    [Browsable(false)]
    public bool DesignTimeMode
    {
        get
        {
            return _designTimeMode;
        }
        // Broadcasts to every control on each assignment, even when the value is unchanged.
        set
        {
            _designTimeMode = value;
            OnTBDesignTimeModeChanged();
        }
    }

    /// <summary>
    /// Reads and writes the geometry of the dialog's current record row. With no row the getter
    /// gives null and the setter does nothing.
    /// </summary>
    public Graphic.Geometry? Geometry
    {
        get
        {
            var geometry = Dialog.Record.Row?.Geometry;
            return geometry;
        }
        set
        {
            var row = Dialog.Record.Row;
            if (row == null)
                return;

            row.Geometry = value;
        }
    }

    /// <summary>
    /// The shared left edge starts at 160 (scaled) and is raised to the widest caption's text size,
    /// so no caption is wider than the offset. With captions of 120 and 190 at scale 1, every
    /// control moves to 190. The data-document controls get the same edge at standard DPI and are
    /// updated.
    /// </summary>
    public void AutoLeftAlign()
    {
        var newLeftPos = ControlHiPPIHelper.ReCalcValueUnderHiPPI(160);

        var nextPos = 0;
        foreach (var control in _items.Values.Cast<Control>())
        {
            nextPos = (int)Math.Round((double)Forms.Tools.GetTextSize(control.Caption));
            if (nextPos > newLeftPos)
            {
                newLeftPos = nextPos;
            }
        }
        foreach (var control in _items.Values.Cast<Control>())
        {
            control.Left = newLeftPos;
        }

        foreach (var control in Dialog.DataDocFormsDialog.Controls)
        {
            control.Left = ControlHiPPIHelper.RestoreValueToStandardDpi(newLeftPos);
            control.Update();
        }
    }

    /// <summary>
    /// Maps the run-time class name, case-sensitively, to the matching data-document control type
    /// for the same dialog. Unknown names get the base data-document Control. The ref argument is
    /// read but never reassigned.
    /// </summary>
    private Autodesk.Map.IM.Data.Doc.Forms.Control GetNewSpecificControl(ref Control control)
    {
        Autodesk.Map.IM.Data.Doc.Forms.Control result;
        Autodesk.Map.IM.Data.Doc.Forms.Control newControl = null;
        string controlName = control.ClassName;

        switch (controlName)
        {
            case "SqlTextBox":
                newControl = new SqlTextBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "Reference":
                newControl = new ReferenceControl(control.Dialog.DataDocFormsDialog);
                break;
            case "TextBox":
                newControl = new TextBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "CheckBox":
                newControl = new CheckBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "Geometry":
                newControl = new GeometryControl(control.Dialog.DataDocFormsDialog);
                break;
            case "HighlightButton":
                newControl = new HighlightButtonControl(control.Dialog.DataDocFormsDialog);
                break;
            case "ComboBox":
                newControl = new ComboBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "ApiControl":
                newControl = new Autodesk.Map.IM.Data.Doc.Forms.ApiControl(control.Dialog.DataDocFormsDialog);
                break;
            case "SqlLabel":
                newControl = new SqlLabelControl(control.Dialog.DataDocFormsDialog);
                break;
            case "FidReference":
                newControl = new FidReferenceControl(control.Dialog.DataDocFormsDialog);
                break;
            case "ModelBox":
                newControl = new Autodesk.Map.IM.Data.Doc.Forms.ModelBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "StaticPicture":
                newControl = new StaticPictureControl(control.Dialog.DataDocFormsDialog);
                break;
            case "ColorBox":
                newControl = new ColorBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "ComplexReference":
                newControl = new ComplexReferenceControl(control.Dialog.DataDocFormsDialog);
                break;
            case "DocumentManager":
                newControl = new DocumentManagerControl(control.Dialog.DataDocFormsDialog);
                break;
            case "FidButton":
                newControl = new FidButtonControl(control.Dialog.DataDocFormsDialog);
                break;
            case "Formula":
                newControl = new FormulaControl(control.Dialog.DataDocFormsDialog);
                break;
            case "Label":
                newControl = new LabelControl(control.Dialog.DataDocFormsDialog);
                break;
            case "Line":
                newControl = new LineControl(control.Dialog.DataDocFormsDialog);
                break;
            case "MasterBox":
                newControl = new MasterBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "MultiReference":
                newControl = new MultiReferenceControl(control.Dialog.DataDocFormsDialog);
                break;
            case "PictureBox":
                newControl = new PictureBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "PictureComboBox":
                newControl = new PictureComboBoxControl(control.Dialog.DataDocFormsDialog);
                break;
            case "ScriptButton":
                newControl = new ScriptButtonControl(control.Dialog.DataDocFormsDialog);
                break;
            case "UserControl":
                newControl = new Autodesk.Map.IM.Data.Doc.Forms.UserControl(control.Dialog.DataDocFormsDialog);
                break;
            default:
                newControl = new Autodesk.Map.IM.Data.Doc.Forms.Control(control.Dialog.DataDocFormsDialog);
                break;
        }

        result = newControl;
        return result;
    }

    /// <summary>
    /// Disposes every control but leaves both collections filled.
    /// </summary>
    public void Dispose()
    {
        foreach (Control control in _items.Values)
        {
            control.Dispose();
        }
    }
}
