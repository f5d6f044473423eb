/*
 * Binds a text box to one field of a detail table and writes edits back with a direct SQL UPDATE.
 * The row is found by a filter that is evaluated against the current dialog record. OnTBInit
 * registers a data source only when table, field and filter are all set. After that, record moves
 * read the field through QueryValue, and record inserts or updates call UpdateData. The value
 * flows through TextValue, which is backed by a WinForms TextBox on the desktop and by WebValue
 * otherwise; on the web, OnTBPreRender reads the posted form field and OnTBRender writes an HTML
 * input. The field's data type is cached per table and field pair, and it decides how UpdateData
 * formats the new value and how FilterValue builds its subquery.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic.CompilerServices;
using Stream = Autodesk.Map.IM.Forms.Web.Stream;

namespace Autodesk.Map.IM.Forms.DialogControls;

[DialogControl("TEXT", 3)]
public sealed partial class SqlTextBox : Control, ISqlControl
{
	[AccessedThroughProperty("mTextBox")]
	private System.Windows.Forms.TextBox _mTextBox;

	/// <summary>
	/// Detail table name, concatenated into each SQL statement this control builds.
	/// </summary>
	private string mDetailTable;

	private string mDetailFieldName;

	private bool mDetailFieldIsNumeric;

	private string mDetailFilter;

	/// <summary>
	/// When false, UpdateData refuses to write if the resolved filter matches more than one row.
	/// </summary>
	private bool mAllowMultiRowUpdate;

	/// <summary>
	/// Created in OnTBInit and left null when the configuration is incomplete, which makes
	/// QueryValue show #Error# and UpdateData skip the write.
	/// </summary>
	private DialogDataSource mDataSource;

	/// <summary>
	/// Cleared while QueryValue writes a loaded value, so the TextChanged handler does not treat it
	/// as user typing.
	/// </summary>
	private bool mAllowTextChangedEvent;

	/// <summary>
	/// Table and field that the cached type belongs to. These start empty, so the first lookup with
	/// a nonempty table or field name queries the database.
	/// </summary>
	private string mTypeCacheFieldName = "";

	private string mTypeCacheTable = "";

	/// <summary>
	/// Stays NotEvaluated until DetailFieldType reads the column type.
	/// </summary>
	private Autodesk.Map.IM.Data.DataType mTypeCacheDataType = Autodesk.Map.IM.Data.DataType.NotEvaluated;

	private System.Windows.Forms.TextBox mTextBox
	{
		get
		{
			return _mTextBox;
		}
		// Moves the TextChanged subscription from the old box to the new one, so the handler
		// follows whichever box is current and is attached at most once.
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ctl_TextBox_TextChanged;
			System.Windows.Forms.TextBox textBox = _mTextBox;
			if (textBox != null)
			{
				textBox.TextChanged -= handler;
			}
			_mTextBox = value;
			textBox = _mTextBox;
			if (textBox != null)
			{
				textBox.TextChanged += handler;
			}
		}
	}

	/// <summary>
	/// Defaults are set on both platforms, but only the desktop build creates the child TextBox. On
	/// the web mTextBox stays null, and the desktop accesses below are guarded by IsDesktop.
	/// </summary>
	public SqlTextBox()
	{
		mDetailTable = "";
		mDetailFieldName = "";
		mDetailFieldIsNumeric = true;
		mDetailFilter = "";
		mAllowMultiRowUpdate = false;
		mAllowTextChangedEvent = true;
		if (!IsDesktop)
		{
			return;
		}

		// Assigning through the property hooks TextChanged; the box fills the control and accepts
		// multiple lines.
		System.Windows.Forms.TextBox textBox = (mTextBox = new System.Windows.Forms.TextBox());
		textBox.Dock = System.Windows.Forms.DockStyle.Fill;
		textBox.Location = new Point(0, 0);
		textBox.Multiline = true;
		textBox.Name = "ctl_TextBox";
		textBox.Size = new Size(200, 80);
		textBox.TabIndex = 0;
		textBox.Text = "";
		Controls.Add(textBox);
	}

	/// <summary>
	/// Disposes the child box after the base class; on the web there is no box to dispose.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (IsDesktop)
		{
			mTextBox.Dispose();
		}
	}

	/// <summary>
	/// SQL where-clause that selects the detail row. Its parameters are filled from the current
	/// record in UpdateData and rewritten to alias a in GetFilterValue.
	/// </summary>
	[DbSerializable("DetailFilter")]
	[Category("Specific")]
	[Description("DescriptionDetailFilterSqlTextBox")]
	[ReadOnly(true)]
	[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.SqlEditor", typeof(UITypeEditor))]
	[AttributeValidationRule("TB_GN_CONTROL", "DETAILFILTER")]
	public string DetailFilter
	{
		get
		{
			return mDetailFilter;
		}
		set
		{
			mDetailFilter = value;
		}
	}

	[DbSerializable("DetailFieldName")]
	[Description("DescriptionDetailFieldNameSqlTextBox")]
	[Category("Specific")]
	[ReadOnly(true)]
	[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.SqlTextBoxColumnEditor", typeof(UITypeEditor))]
	[AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
	public string DetailFieldName
	{
		get
		{
			return mDetailFieldName;
		}
		set
		{
			mDetailFieldName = value;
		}
	}

	[DbSerializable("AllowMultiRowUpdate")]
	[Description("DescriptionAllowMultiRowUpdate")]
	[Category("Specific")]
	[AttributeValidationRule("TB_GN_CONTROL", "ALLOWMULTIROWUPDATE")]
	public bool AllowMultiRowUpdate
	{
		get
		{
			return mAllowMultiRowUpdate;
		}
		set
		{
			mAllowMultiRowUpdate = value;
		}
	}

	[DbSerializable("DetailTable")]
	[Description("DescriptionDetailTableSqlTextBox")]
	[Category("Specific")]
	[ReadOnly(true)]
	[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.TableNameEditor", typeof(UITypeEditor))]
	[AttributeValidationRule("TB_GN_CONTROL", "DETAILTABLE")]
	public string DetailTable
	{
		get
		{
			return mDetailTable;
		}
		set
		{
			mDetailTable = value;
		}
	}

	/// <summary>
	/// The desktop branch first resets the box to editable with the mode colours, and each mode
	/// then narrows that. Edit, AddNew and View follow the lock with a greyed look, Filter clears
	/// the text, and GlobalUpdate and NoRecord clear it and force read-only.
	/// </summary>
	protected override void OnTBModeChanged(EventArgs e)
	{
		base.OnTBModeChanged(e);
		if (IsDesktop)
		{
			mTextBox.ReadOnly = false;
			mTextBox.ForeColor = ModeForeColor;
			mTextBox.BackColor = ModeBackColor;
			switch (Dialog.Mode)
			{
			default:
				return;
			case DialogMode.Edit:
			case DialogMode.AddNew:
				mTextBox.ReadOnly = IsLocked;
				if (IsLocked)
				{
					mTextBox.ForeColor = Color.Black;
					mTextBox.BackColor = SystemColors.Control;
				}
				return;
			case DialogMode.View:
				mTextBox.ReadOnly = IsLocked;
				if (IsLocked)
				{
					mTextBox.ForeColor = Color.Black;
					mTextBox.BackColor = SystemColors.Control;
				}
				return;
			case DialogMode.Filter:
				mTextBox.Text = "";
				return;
			case DialogMode.GlobalUpdate:
			case DialogMode.NoRecord:
				mTextBox.ReadOnly = true;
				mTextBox.Text = "";
				mTextBox.ForeColor = Color.Black;
				mTextBox.BackColor = SystemColors.Control;
				return;
			}
		}

		// Reached only on the web, because every desktop case returns. Here only the value is
		// cleared; read-only state and colours are emitted later by OnTBRender.
		switch (Dialog.Mode)
		{
		default:
			break;
		case DialogMode.GlobalUpdate:
		case DialogMode.NoRecord:
			TextValue = "";
			break;
		case DialogMode.Filter:
			TextValue = "";
			break;
		}
	}

	/// <summary>
	/// Opts the control into filter, grid, web, locking, printing and other base-class features.
	/// </summary>
	protected override void OnTBInitSupport(EventArgs e)
	{
		base.OnTBInitSupport(e);
		EnableFilterSupport = true;
		EnableAlignSupport = true;
		EnableCaptionSupport = true;
		EnableGridSupport = true;
		EnableExcelExportSupport = true;
		EnablePrintingSupport = true;
		EnableWebSupport = true;
		EnableHelpSupport = true;
		EnableLockingSupport = true;
	}

	/// <summary>
	/// Table, field and filter must all be set. Otherwise the control is marked invalid, the
	/// desktop box is disabled and no data source is registered, which leaves mDataSource null.
	/// </summary>
	protected override void OnTBInit(EventArgs e)
	{
		base.OnTBInit(e);
		if (IsDesktop)
		{
			InitMainControl(mTextBox);
		}
		if (string.IsNullOrEmpty(DetailTable) || string.IsNullOrEmpty(DetailFieldName) || string.IsNullOrEmpty(DetailFilter))
		{
			SetInvalid(Resources.SQLTextBoxInvalid);
			if (IsDesktop)
			{
				mTextBox.Enabled = false;
			}
		}
		else
		{
			if (IsDesktop)
			{
				mTextBox.Enabled = true;
			}
			// The returned source supplies the field value and the filter text that UpdateData
			// compares against.
			mDataSource = Dialog.DataSources.Add(DetailTable, DetailFieldName, DetailFilter);
		}
	}

	/// <summary>
	/// Loads the field of the current detail row, or #Error# when no data source exists.
	/// </summary>
	private void QueryValue()
	{
		string fieldValue;
		if (mDataSource == null)
		{
			fieldValue = "#Error#";
		}
		else
		{
			fieldValue = mDataSource.Value(DetailFieldName);
		}
		// Without this guard, loading a value while the dialog is in its zero-valued mode would
		// make the TextChanged handler switch the dialog to its default mode.
		mAllowTextChangedEvent = false;
		TextValue = fieldValue;
		mAllowTextChangedEvent = true;
	}

	protected override void OnTBRecordMoved(RecordMovedEventArgs e)
	{
		base.OnTBRecordMoved(e);
		QueryValue();
	}

	/// <summary>
	/// Inserting or updating the master record is the point where the edited detail value is
	/// written back.
	/// </summary>
	protected override void OnTBRecordInserted(RecordModifyEventArgs e)
	{
		base.OnTBRecordInserted(e);
		UpdateData();
	}

	protected override void OnTBRecordUpdated(EventArgs e)
	{
		base.OnTBRecordUpdated(e);
		UpdateData();
	}

	/// <summary>
	/// Skips the write when nothing changed or the control is locked, and turns the value into an
	/// SQL literal by column type. The update runs only when the filter, resolved against the
	/// current record, still equals the data source's filter text; a filter resolving to #Error# or
	/// to different text leaves the row alone.
	/// </summary>
	private void UpdateData()
	{
		if (!ValueChanged || IsLocked)
		{
			return;
		}
		// Blank or whitespace-only input becomes the literal NULL.
		string sqlValue = Value ?? "";
		sqlValue = sqlValue.Trim();
		if (Operators.ConditionalCompareObjectEqual(sqlValue, "", TextCompare: false))
		{
			sqlValue = "NULL";
		}
		else
		{
			switch (DetailFieldType)
			{
			case Autodesk.Map.IM.Data.DataType.Date:
				sqlValue = Dialog.ConnectionTools.ToSqlDateValue(sqlValue);
				break;
			// Text-like types, and Currency, go through Tools.ToSQLValue and are wrapped in single
			// quotes.
			case Autodesk.Map.IM.Data.DataType.NVarchar2:
			case Autodesk.Map.IM.Data.DataType.Varchar2:
			case Autodesk.Map.IM.Data.DataType.LongVarChar:
			case Autodesk.Map.IM.Data.DataType.Currency:
			case Autodesk.Map.IM.Data.DataType.Clob:
			case Autodesk.Map.IM.Data.DataType.NClob:
				sqlValue = "'" + Forms.Tools.ToSQLValue(sqlValue) + "'";
				break;
			// Any other type is treated as a number, and a comma separator becomes a dot, so 3,5
			// becomes 3.5. The result must match an optional sign, then letters, digits,
			// underscores or dots, then an optional exponent such as e-3. Otherwise a message is
			// shown and nothing is written.
			default:
				sqlValue = sqlValue.Replace(",", ".");
				if (!Regex.IsMatch(sqlValue, "^[+-]?[\\w.]+([eE][+-]?\\d+)?$"))
				{
					Dialog.ApplicationObject.MessageBox(string.Format(Resources.msgControlNotUpdatedWithValue2, Caption, sqlValue));
					return;
				}
				break;
			}
		}
		// Parameters are filled from the current dialog row and trailing blanks are dropped before
		// the comparison with the data source's filter text.
		string filter = DetailFilter;
		filter = Forms.Tools.ReplaceSqlParameter(filter, Dialog.Record.Row);
		filter = filter.TrimEnd();
		if (!Operators.ConditionalCompareObjectEqual(filter, "#Error#", TextCompare: false) && mDataSource != null && Operators.ConditionalCompareObjectEqual(filter.Trim(), mDataSource.FilterValue.Trim(), TextCompare: false))
		{
			// The filter's matches are counted first. More than one row aborts with the same
			// message, while zero or one row lets the update proceed.
			if (!AllowMultiRowUpdate)
			{
				string sql = unchecked("select count(*) from " + DetailTable + " where " + filter);
				if (Dialog.ConnectionTools.LngValue(sql) > 1)
				{
					Dialog.ApplicationObject.MessageBox(string.Format(Resources.msgControlNotUpdatedWithValue2, Caption, sqlValue));
					return;
				}
			}
			unchecked
			{
				// Example: with field NAME, value 'X' and filter ID=5 this gives Update DETAIL set
				// NAME='X' where ID=5.
				string sql = "Update " + DetailTable + " set " + DetailFieldName + "=" + sqlValue + " where " + filter;
				try
				{
					Dialog.ConnectionTools.Execute(sql);
				}
				catch (System.Exception projectError)
				{
					// A failing update is shown to the user, and the exception does not propagate
					// to the caller.
					ProjectData.SetProjectError(projectError);
					System.Exception ex = projectError;
					Application.MessageBox(ex.Message, Resources.ErrorWhileUpdatingRecord);
					ProjectData.ClearProjectError();
				}
			}
		}
	}

	/// <summary>
	/// Takes the posted form field keyed by this control's Guid as the value, reading a missing
	/// field as empty. This is skipped in NoRecord and in the zero-valued mode.
	/// </summary>
	protected override void OnTBPreRender(PreRenderEventArgs e)
	{
		base.OnTBPreRender(e);
		if (Dialog.Mode != DialogMode.NoRecord && Dialog.Mode != 0)
		{
			Value = e.Page.get_Form(Guid) ?? "";
		}
	}

	/// <summary>
	/// Outside grid mode, writes the caption as a right-aligned paragraph ending 5px left of the
	/// input, then an absolutely positioned input. For example, Left 100 and e.x 20 give a caption
	/// width of 115px and an input left of 120px. In grid mode the caption and positioning are
	/// omitted.
	/// </summary>
	protected override void OnTBRender(RenderEventArgs e)
	{
		base.OnTBRender(e);
		Stream stream = e.Stream;
		string arg;
		if (!Dialog.GridMode)
		{
			stream.Append("<p \r\n");
			stream.Append(unchecked("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n"));
			stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
			stream.Append("</p>\r\n");
			arg = unchecked("position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Width) + "px; height:" + Conversions.ToString(Height) + "px; ");
		}
		else
		{
			arg = "";
		}
		bool isReadOnly = false;
		stream.Append("<input type    = \"text\" \r\n");
		// Filter mode always stays editable. Otherwise NoRecord, View, GlobalUpdate or a lock make
		// the input read-only.
		if (Dialog.Mode != DialogMode.Filter && (Dialog.Mode == DialogMode.NoRecord || Dialog.Mode == DialogMode.View || IsLocked || Dialog.Mode == DialogMode.GlobalUpdate))
		{
			isReadOnly = true;
			stream.Append(" readonly = \"readonly\" \r\n");
		}
		stream.Append("       style   = '" + arg + "font-family:arial; font-size:xx-small;z-index:1000;");
		if (isReadOnly)
		{
			stream.Append(" background:buttonface;");
		}
		else
		{
			// Editable inputs get a background per mode, and mandatory fields in Edit and AddNew
			// show light coral.
			switch (Dialog.Mode)
			{
			case DialogMode.Edit:
			case DialogMode.AddNew:
			{
				if (IsMandatory)
				{
					stream.Append(" background:LightCoral;");
					break;
				}
				stream.Append(" background: #ffff66;");
				break;
			}
			case DialogMode.Filter:
				stream.Append(" background: #99ff00;");
				break;
			case DialogMode.GlobalUpdate:
				stream.Append(" background: #ffccff;");
				break;
			case DialogMode.NoRecord:
				stream.Append(" background: #d4d0c8;");
				break;
			case DialogMode.ReferenceRecord:
			{
				if (IsLocked)
				{
					stream.Append(" background:buttonface;");
				}
				else
				{
					stream.Append(" background:LightCyan;");
				}
				break;
			}
			}
		}
		stream.Append("'\r\n");
		// The input name is the control's Guid, the same key OnTBPreRender reads back on the next
		// post; the value is HTML-encoded.
		stream.Append("       name    = '" + Guid + "'\r\n");
		stream.Append("       value   = '" + WebUtility.HtmlEncode(Value) + "'\r\n");
		stream.Append("/>\r\n");
	}

	/// <summary>
	/// Typing while the dialog is in its zero-valued mode switches it to the dialog's default mode.
	/// That mode change can clear the box, so the typed text and caret position are saved and
	/// restored around it.
	/// </summary>
	private void ctl_TextBox_TextChanged(object sender, EventArgs e)
	{
		if (!mAllowTextChangedEvent)
		{
			return;
		}
		if (Dialog.Mode == 0)
		{
			int selectionStart = mTextBox.SelectionStart;
			string typedText = mTextBox.Text;
			Dialog.Mode = (DialogMode)Dialog.DefaultMode;
			mTextBox.Text = typedText;
			mTextBox.SelectionStart = selectionStart;
		}
	}

	/// <summary>
	/// Opens a select of the field over the detail table and asks the reader for the column type.
	/// The result is reused until DetailTable or DetailFieldName changes.
	/// </summary>
	private Autodesk.Map.IM.Data.DataType DetailFieldType
	{
		get
		{
			if (!(Operators.ConditionalCompareObjectEqual(mTypeCacheFieldName, DetailFieldName, TextCompare: false) && Operators.ConditionalCompareObjectEqual(mTypeCacheTable, DetailTable, TextCompare: false)))
			{
				Autodesk.Map.IM.Data.Tools.RecordReader recordReader = new Autodesk.Map.IM.Data.Tools.RecordReader((Autodesk.Map.IM.Data.Provider.Connection)Dialog.Connection);
				recordReader.Open("select " + DetailFieldName + " from " + DetailTable);
				mTypeCacheDataType = recordReader.DataType(DetailFieldName);
				recordReader.Close();
				mTypeCacheFieldName = DetailFieldName;
				mTypeCacheTable = DetailTable;
			}
			return mTypeCacheDataType;
		}
	}

	/// <summary>Gets the value that is used to create filters.</summary>
	/// <returns>Value used to create filters</returns>
	public override string FilterValue
	{
		get
		{
			return GetFilterValue(Value);
		}
	}

	/// <summary>
	/// Blank input returns empty, so no condition is added. Otherwise the helper turns the input
	/// into a condition on the field, and the detail filter is rewritten to alias a. The result
	/// requires at least one matching detail row, as in AND (0&lt;(select count(*) FROM DETAIL
	/// where filter condition)).
	/// </summary>
	internal string GetFilterValue(string value)
	{
		string condition = value ?? "";
		condition = condition.Trim();
		if (Operators.ConditionalCompareObjectEqual(condition, "", TextCompare: false))
		{
			return "";
		}
		condition = Autodesk.Map.IM.Forms.DialogControls.Tools.GetFilterValue(Dialog.ConnectionTools, DetailFieldName, condition, DetailFieldType);
		string filter = Autodesk.Map.IM.Forms.Tools.ReplaceParameterWithTableName(DetailFilter, "a");
		return unchecked(" AND (0<(select count(*) FROM " + DetailTable + " where " + filter + " " + condition + "))");
	}

	/// <summary>
	/// Single access point for the shown text: the desktop box, or WebValue on the web.
	/// </summary>
	private string TextValue
	{
		get
		{
			if (IsDesktop)
			{
				return mTextBox.Text;
			}
			return WebValue;
		}
		set
		{
			if (IsDesktop)
			{
				mTextBox.Text = value;
			}
			else
			{
				WebValue = value;
			}
		}
	}

	/// <summary>Returns the value displayed by the control.</summary>
	/// <returns>value displayed by the control</returns>
	public override string DisplayValue
	{
		get
		{
			string value = TextValue;
			return value;
		}
	}
}
