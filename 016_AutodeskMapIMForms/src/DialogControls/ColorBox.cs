/*
 * Provides a color picker control for dialogs, with a desktop WinForms layout and an HTML
 * rendering for the web, that stores either an ID from a color lookup table or a raw hex RGB code.
 * InitColors, called from OnTBInit, reads the table named by ColorSchema into a hashtable keyed by
 * ID and into an ordered list. Record moves, mode changes, combo selections and web post-backs all
 * assign Value, whose setter fills the displayed text and the color swatch. Typing in the text box
 * goes the other way: mTextBox_TextChanged stores the typed code in mValue. mAllowTextChangedEvent
 * stops text written by code from coming back through that handler. Every desktop child control
 * exists only when IsDesktop is true, so each use of one is guarded by that check.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Util;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Stream = Autodesk.Map.IM.Forms.Web.Stream;

namespace Autodesk.Map.IM.Forms.DialogControls;

[DialogControl("COMBOBOX", 32)]
public sealed class ColorBox : ControlBaseDb
{
	/// <summary>
	/// Combo box that paints each RGBItem as a 20-pixel color swatch followed by its label; the
	/// owner-draw mode set here is what makes OnDrawItem run.
	/// </summary>
	private class InternalColorBox : System.Windows.Forms.ComboBox
	{
		public InternalColorBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Graphics graphics = e.Graphics;
			// Index is -1 when there is no item to paint, so default drawing is used.
			if (e.Index < 0)
			{
				base.OnDrawItem(e);
				return;
			}
			ColorBox.RGBItem item = (ColorBox.RGBItem)base.Items[e.Index];
			Color itemColor = base.BackColor;
			// RGBValue holds hex without the leading '#', e.g. "ff0000" becomes "#ff0000", which
			// is red.
			itemColor = ColorTranslator.FromHtml("#" + item.RGBValue);
			Rectangle bounds = e.Bounds;
			// The swatch is 20 px wide, inset 2 px from the row's left and top and 4 px shorter
			// than the row, so it sits inside the row; the text then starts at x = 22, just after
			// it.
			bounds.Width = 20;
			bounds.X += 2;
			bounds.Y += 2;
			bounds.Height -= 4;
			RectangleF textBounds = e.Bounds;
			textBounds.X = 22f;
			textBounds.Width -= 22f;
			// On a selected row the background takes the highlight color, and the text is drawn in
			// the control's BackColor so it contrasts with it.
			if ((e.State & DrawItemState.Selected) != 0)
			{
				graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), e.Bounds);
				graphics.FillRectangle(new SolidBrush(itemColor), bounds);
				// When ID and name match only the ID is shown; otherwise it is "ID - Name", e.g.
				// Id "1", Name "Red" gives "1 - Red". The Value setter writes the same format.
				if (Operators.CompareString(item.Id, item.Name, TextCompare: false) == 0)
				{
					graphics.DrawString(item.Id, base.Font, new SolidBrush(base.BackColor), textBounds);
				}
				else
				{
					graphics.DrawString(item.Id + " - " + item.Name, base.Font, new SolidBrush(base.BackColor), textBounds);
				}
			}
			else
			{
				graphics.FillRectangle(new SolidBrush(base.BackColor), e.Bounds);
				graphics.FillRectangle(new SolidBrush(itemColor), bounds);
				if (Operators.CompareString(item.Id, item.Name, TextCompare: false) == 0)
				{
					graphics.DrawString(item.Id, base.Font, new SolidBrush(base.ForeColor), textBounds);
				}
				else
				{
					graphics.DrawString(item.Id + " - " + item.Name, base.Font, new SolidBrush(base.ForeColor), textBounds);
				}
			}
			base.OnDrawItem(e);
		}
	}

	/// <summary>
	/// One row of the color table: ID, display text (VALUE column) and hex RGB_VALUE; ToString
	/// returns the name.
	/// </summary>
	private class RGBItem
	{
		private string mId;

		private string mName;

		private string mRGBValue;

		public string Id
		{
			get
			{
				string result = mId;
				return result;
			}
			set
			{
				mId = value;
			}
		}

		public string Name
		{
			get
			{
				string result = mName;
				return result;
			}
			set
			{
				mName = value;
			}
		}

		public string RGBValue
		{
			get
			{
				string result = mRGBValue;
				return result;
			}
			set
			{
				mRGBValue = value;
			}
		}

		public RGBItem()
		{
			// Id starts empty; Name and RGBValue stay null until assigned.
			mId = "";
		}

		public override string ToString()
		{
			string result = mName;
			return result;
		}
	}

	/// <summary>
	/// These backing fields sit behind the properties below, whose setters detach handlers from the
	/// old child control and attach them to the new one.
	/// </summary>
	[AccessedThroughProperty("mColorBox")]
	private InternalColorBox _mColorBox;

	[AccessedThroughProperty("mColorLabel")]
	private System.Windows.Forms.Label _mColorLabel;

	[AccessedThroughProperty("mPanelLeft")]
	private System.Windows.Forms.Panel _mPanelLeft;

	[AccessedThroughProperty("mPanelOutter")]
	private System.Windows.Forms.Panel _mPanelOutter;

	[AccessedThroughProperty("mTextBox")]
	private System.Windows.Forms.TextBox _mTextBox;

	[AccessedThroughProperty("mButton")]
	private System.Windows.Forms.Button _mButton;

	[AccessedThroughProperty("mButtonRGB")]
	private System.Windows.Forms.Button _mButtonRGB;

	/// <summary>
	/// Keyed by item Id, including an "" entry, for lookups from Value and typed text;
	/// Hashtable.Add throws on a duplicate ID, which InitColors catches.
	/// </summary>
	private Hashtable mColorList;

	/// <summary>
	/// Same items in table order, starting with the empty item; web rendering writes its options
	/// from this list.
	/// </summary>
	private ArrayList mWebColorList;

	/// <summary>
	/// Set to false by the TextValue setter while it writes the text box, so mTextBox_TextChanged
	/// ignores that write.
	/// </summary>
	private bool mAllowTextChangedEvent;

	private string mColorSchema;

	private bool mRgbButton;

	/// <summary>
	/// The stored code (table ID or hex), without the " - Name" description.
	/// </summary>
	private string mValue;

	private InternalColorBox mColorBox
	{
		get
		{
			return _mColorBox;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = mColorBox_SelectedIndexChanged;
			if (_mColorBox != null)
			{
				_mColorBox.SelectedIndexChanged -= handler;
			}
			_mColorBox = value;
			if (_mColorBox != null)
			{
				_mColorBox.SelectedIndexChanged += handler;
			}
		}
	}

	private System.Windows.Forms.Label mColorLabel
	{
		get
		{
			return _mColorLabel;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mColorLabel = value;
		}
	}

	private System.Windows.Forms.Panel mPanelLeft
	{
		get
		{
			return _mPanelLeft;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mPanelLeft = value;
		}
	}

	private System.Windows.Forms.Panel mPanelOutter
	{
		get
		{
			return _mPanelOutter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mPanelOutter = value;
		}
	}

	private System.Windows.Forms.TextBox mTextBox
	{
		get
		{
			return _mTextBox;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = mTextBox_TextChanged;
			if (_mTextBox != null)
			{
				_mTextBox.TextChanged -= handler;
			}
			_mTextBox = value;
			if (_mTextBox != null)
			{
				_mTextBox.TextChanged += handler;
			}
		}
	}

	private System.Windows.Forms.Button mButton
	{
		get
		{
			return _mButton;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = mButton_Click;
			if (_mButton != null)
			{
				_mButton.Click -= handler;
			}
			_mButton = value;
			if (_mButton != null)
			{
				_mButton.Click += handler;
			}
		}
	}

	private System.Windows.Forms.Button mButtonRGB
	{
		get
		{
			return _mButtonRGB;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = mButtonRGB_Click;
			if (_mButtonRGB != null)
			{
				_mButtonRGB.Click -= handler;
			}
			_mButtonRGB = value;
			if (_mButtonRGB != null)
			{
				_mButtonRGB.Click += handler;
			}
		}
	}

	/// <summary>
	/// Child controls are only created on desktop; on the web they stay null.
	/// </summary>
	public ColorBox()
	{
		mColorList = new Hashtable();
		mWebColorList = new ArrayList();
		mAllowTextChangedEvent = true;
		mColorSchema = "TB_COLOR_ACAD";
		mRgbButton = false;
		if (IsDesktop)
		{
			new ResourceManager(typeof(ComboBox));
			mColorBox = new InternalColorBox();
			mTextBox = new System.Windows.Forms.TextBox();
			mButton = new System.Windows.Forms.Button();
			mButtonRGB = new System.Windows.Forms.Button();
			mColorLabel = new System.Windows.Forms.Label();
			mPanelLeft = new System.Windows.Forms.Panel();
			mPanelOutter = new System.Windows.Forms.Panel();
			mColorBox.DrawMode = DrawMode.OwnerDrawFixed;
			mColorBox.Location = new Point(0, 0);
			mColorBox.Name = "mColorBox";
			mColorBox.Size = new Size(144, 23);
			mColorBox.TabIndex = 0;
			mColorBox.Text = "ColorBox1";
			mTextBox.BorderStyle = BorderStyle.None;
			mTextBox.Dock = DockStyle.Fill;
			mTextBox.Location = new Point(24, 0);
			mTextBox.Multiline = true;
			mTextBox.Name = "mTextBox";
			mTextBox.Size = new Size(116, 20);
			mTextBox.TabIndex = 1;
			mTextBox.WordWrap = false;
			mButton.BackColor = SystemColors.Control;
			mButton.Cursor = Cursors.Arrow;
			mButton.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
			mButton.Location = new Point(112, 40);
			mButton.Name = "mButton";
			mButton.Size = new Size(20, 40);
			mButton.TabIndex = 2;
			mButtonRGB.BackColor = SystemColors.Control;
			mButtonRGB.Cursor = Cursors.Arrow;
			mButtonRGB.Name = "mButtonRgb";
			mButtonRGB.Text = "..";
			mButtonRGB.Size = new Size(20, 40);
			mColorLabel.BackColor = Color.FromArgb(0, 192, 0);
			mColorLabel.Location = new Point(2, 2);
			mColorLabel.Name = "mColorLabel";
			mColorLabel.Size = new Size(20, 16);
			mColorLabel.TabIndex = 3;
			mColorLabel.BorderStyle = BorderStyle.None;
			mPanelLeft.BackColor = Color.White;
			mPanelLeft.Controls.Add(mColorLabel);
			mPanelLeft.Dock = DockStyle.Left;
			mPanelLeft.Location = new Point(0, 0);
			mPanelLeft.Name = "mPanelLeft";
			mPanelLeft.Size = new Size(24, 20);
			mPanelLeft.TabIndex = 4;
			mPanelLeft.BorderStyle = BorderStyle.None;
			// The outer panel with a 3D border holds the text box (fill) and a 24-px left panel
			// carrying the swatch label; both buttons dock right inside the text box itself.
			mPanelOutter.BorderStyle = BorderStyle.Fixed3D;
			mPanelOutter.Controls.Add(mTextBox);
			mPanelOutter.Controls.Add(mPanelLeft);
			mPanelOutter.Location = new Point(0, 0);
			mPanelOutter.Name = "mPanelOutter";
			mPanelOutter.Size = new Size(144, 24);
			mPanelOutter.TabIndex = 5;
			base.Controls.Add(mPanelOutter);
			// The combo box shares position 0,0 with the outer panel; mButton opens its list.
			base.Controls.Add(mColorBox);
			mTextBox.Controls.Add(mButton);
			mTextBox.Controls.Add(mButtonRGB);
			mButton.Dock = DockStyle.Right;
			mButtonRGB.Dock = DockStyle.Right;
			((System.Windows.Forms.Control)base.Container).SizeChanged += Container_SizeChanged;
		}
	}

	/// <summary>
	/// Keeps the combo box, whose list the drop-down button opens, as wide as the control.
	/// </summary>
	private void Container_SizeChanged(object sender, EventArgs e)
	{
		mColorBox.Width = base.Container.Width;
	}

	/// <summary>
	/// Detaches the container's SizeChanged handler before disposing the desktop children, after
	/// the base class has been disposed.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (IsDesktop)
		{
			if (base.Container != null)
			{
				((System.Windows.Forms.Control)base.Container).SizeChanged -= Container_SizeChanged;
			}
			mColorBox.Dispose();
			mColorLabel.Dispose();
			mPanelLeft.Dispose();
			mPanelOutter.Dispose();
			mTextBox.Dispose();
			mButton.Dispose();
			mButtonRGB.Dispose();
		}
	}

	protected override void OnTBInitSupport(EventArgs e)
	{
		base.OnTBInitSupport(e);
		base.EnableDefaultValueSupport = true;
	}

    /// <summary>
    /// Rebuilds both lists, starting with an empty item (white swatch) so the user can clear the
    /// value, then adds the rows of ColorSchema ordered by order_ID.
    /// </summary>
    private void InitColors()
    {
        if (IsDesktop)
        {
            mColorBox.Items.Clear();
        }
        mColorList.Clear();
        mWebColorList.Clear();
        RGBItem emptyItem = new RGBItem();
        emptyItem.Id = "";
        emptyItem.Name = "";
        emptyItem.RGBValue = "ffffff";
        mWebColorList.Add(emptyItem);
        mColorList.Add("", emptyItem);
        if (IsDesktop)
        {
            mColorBox.Items.Add(emptyItem);
        }
        try
        {
            // ColorSchema is concatenated into the SQL text, so only letters, digits and _ $ # .
            // are accepted; "TB_COLOR_ACAD" passes, while a name containing a space throws and
            // ends in the catch.
            if (!Regex.IsMatch(ColorSchema, "^[A-Za-z0-9_$#.]+$"))
            {
                throw new ArgumentException(ColorSchema);
            }
            Autodesk.Map.IM.Data.Provider.Connection con;
            // The table is looked up on the dialog's connection first, otherwise the application
            // connection is used.
            if (Dialog.ConnectionTools.ObjectExists(ColorSchema))
            {
                con = Dialog.Connection;
            }
            else
            {
                con = Dialog.ApplicationObject.Connection;
            }
            RecordReader reader = new RecordReader(con);
            reader.Open(string.Concat("select ID,VALUE,RGB_VALUE from ", ColorSchema, " order by order_ID"));
            while (reader.Read())
            {
                RGBItem RGBItem = new RGBItem();
                RGBItem.Id = reader.StrValue("ID");
                RGBItem.Name = reader.StrValue("VALUE");
                RGBItem.RGBValue = reader.StrValue("RGB_VALUE");
                mWebColorList.Add(RGBItem);
                mColorList.Add(RGBItem.Id, RGBItem);
                if (IsDesktop)
                {
                    mColorBox.Items.Add(RGBItem);
                }
            }
            reader.Close();
        }
        catch (System.Exception ex)
        {
            ProjectData.SetProjectError(ex);
            SetInvalid("Table {0} doesn't exists, check the ColorSchema.", ColorSchema);
            ProjectData.ClearProjectError();
        }
    }

	/// <summary>
	/// Opens the combo list; a pick then flows through mColorBox_SelectedIndexChanged.
	/// </summary>
	private void mButton_Click(object sender, EventArgs e)
	{
		mColorBox.DroppedDown = true;
		mColorBox.Focus();
	}

	/// <summary>
	/// A pick stores the item's Id through Value and moves a dialog in View mode to its default
	/// mode, so the change can be edited.
	/// </summary>
	private void mColorBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		RGBItem RGBItem = (RGBItem)mColorBox.SelectedItem;
		Value = RGBItem.Id;
		if (Dialog.Mode == DialogMode.View)
		{
			Dialog.Mode = (DialogMode)Dialog.DefaultMode;
		}
	}

	/// <summary>
	/// Names the lookup table read by InitColors; an empty string resets it to TB_COLOR_ACAD, and
	/// so does null, because CompareString treats null as "".
	/// </summary>
	[DbSerializable("DetailTable")]
	[Description("DescriptionColorSchema")]
	[Category("Specific")]
	[AttributeValidationRule("TB_GN_CONTROL", "DETAILTABLE")]
	public string ColorSchema
	{
		get
		{
			string result = mColorSchema;
			return result;
		}
		set
		{
			if (Operators.CompareString(value, "", TextCompare: false) == 0)
			{
				value = "TB_COLOR_ACAD";
			}
			mColorSchema = value;
		}
	}

	/// <summary>
	/// Stored in the ALLOWDOUBLECLICK column; OnTBInit reads it to show or hide the RGB picker
	/// button.
	/// </summary>
	[DbSerializable("ALLOWDOUBLECLICK")]
	[Description("DescriptionRGBButton")]
	[Category("Specific")]
	[AttributeValidationRule("TB_GN_CONTROL", "ALLOWDOUBLECLICK")]
	public bool RGBButton
	{
		get
		{
			bool result = mRgbButton;
			return result;
		}
		set
		{
			mRgbButton = value;
		}
	}

	/// <summary>
	/// The design-time placeholder gets a disabled drop-down button, docked right and sized for
	/// high DPI.
	/// </summary>
	protected override void OnTBDesignTimeInit(EventArgs e)
	{
		base.OnTBDesignTimeInit(e);
		System.Windows.Forms.Button button = new System.Windows.Forms.Button();
		((System.Windows.Forms.Control)base.DesignTimeControl).Controls.Add(button);
		button.Dock = DockStyle.Right;
		button.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
		button.BackColor = SystemColors.Control;
		button.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
		button.Enabled = false;
	}

	/// <summary>
	/// On desktop, sets the text box as the main control, applies the RGB button setting and
	/// DPI-scaled button widths; the colors are loaded in both desktop and web mode.
	/// </summary>
	protected override void OnTBInit(EventArgs e)
	{
		base.OnTBInit(e);
		if (IsDesktop)
		{
			InitMainControl(mTextBox);
			mTextBox.BorderStyle = BorderStyle.None;
			mButtonRGB.Visible = mRgbButton;
			mButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
			mButtonRGB.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
		}
		InitColors();
	}

	/// <summary>
	/// The database value is converted to a string and routed through Value, which refreshes the
	/// text and swatch.
	/// </summary>
	protected override void OnTBRecordMoved(RecordMovedEventArgs e)
	{
		base.OnTBRecordMoved(e);
		Value = Conversions.ToString(base.ValueConverter.Convert(RuntimeHelpers.GetObjectValue(DBValue), null, null, null));
	}

	/// <summary>
	/// Desktop reads and writes the text box, web uses WebValue; on desktop the setter suppresses
	/// mTextBox_TextChanged for its own write.
	/// </summary>
	private string TextValue
	{
		get
		{
			string result;
			if (IsDesktop)
			{
				result = mTextBox.Text;
			}
			else
			{
				result = base.WebValue;
			}
			return result;
		}
		set
		{
			if (IsDesktop)
			{
				mAllowTextChangedEvent = false;
				mTextBox.Text = value;
				mAllowTextChangedEvent = true;
			}
			else
			{
				base.WebValue = value;
			}
		}
	}

	/// <summary>
	/// Filter, GlobalUpdate and NoRecord start with an empty value; the swatch panel takes the
	/// mode's background color.
	/// </summary>
	protected override void OnTBModeChanged(EventArgs e)
	{
		base.OnTBModeChanged(e);
		switch (Dialog.Mode)
		{
		case DialogMode.Filter:
		case DialogMode.GlobalUpdate:
		case DialogMode.NoRecord:
			Value = "";
			break;
		}
		if (IsDesktop)
		{
			mPanelLeft.BackColor = base.ModeBackColor;
		}
	}

	/// <summary>
	/// Central update path: stores the code and derives the displayed text and swatch from it.
	/// </summary>
	public override string Value
	{
		get
		{
			string result = mValue;
			return result;
		}
		set
		{
            mValue = value;
            // The Hashtable indexer gives null for a missing key, so a raw hex code or any code
            // not in the table takes the first branch.
            RGBItem RGBItem = value == null ? null : (RGBItem)mColorList[value];
            if (RGBItem == null)
            {
                // Examples: "ff8800", not in the table, shows "ff8800"; "" shows nothing; an item
                // whose name equals its ID shows only the ID; Id "1" with Name "Red" shows "1 -
                // Red".
                TextValue = mValue ?? "";
            }
            else if (Operators.CompareString(mValue, "", TextCompare: false) == 0)
            {
                TextValue = "";
            }
            else if (Operators.CompareString(RGBItem.Name, mValue, TextCompare: false) == 0)
            {
                TextValue = mValue;
            }
            else
            {
                TextValue = mValue + " - " + RGBItem.Name;
            }
            // The swatch uses the mode color for an empty value and parses an unknown code as hex,
            // e.g. "00ff00" gives green; a code that does not parse falls back to the mode color.
            // Only table items get a single-line border here.
            if (IsDesktop)
            {
                mColorLabel.BorderStyle = BorderStyle.None;
                if (Operators.CompareString(value, "", TextCompare: false) == 0)
                {
                    mColorLabel.BackColor = base.ModeBackColor;
                }
                else if (RGBItem == null)
                {
                    try
                    {
                        mColorLabel.BackColor = ColorTranslator.FromHtml("#" + value);
                    }
                    catch (System.Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        mColorLabel.BackColor = base.ModeBackColor;
                        ProjectData.ClearProjectError();
                    }
                }
                else
                {
                    mColorLabel.BorderStyle = BorderStyle.FixedSingle;
                    mColorLabel.BackColor = ColorTranslator.FromHtml("#" + RGBItem.RGBValue);
                }
            }
		}
	}

	/// <summary>
	/// Filters on the stored code, not on the displayed text with its description.
	/// </summary>
	public override string FilterValue
	{
		get
		{
			string filterValue = Tools.GetFilterValue(Dialog.ConnectionTools, ColumnName, mValue, ColumnDefinition.Type);
			return filterValue;
		}
	}

	/// <summary>
	/// Grid and display values return the shown text, including any " - Name" part.
	/// </summary>
	public override string GridValue
	{
		get
		{
			string textValue = TextValue;
			return textValue;
		}
	}

	public override string DisplayValue
	{
		get
		{
			string textValue = TextValue;
			return textValue;
		}
	}

	/// <summary>
	/// Writes HTML. Outside grid mode, a right-aligned caption paragraph ends 5 px before the
	/// control, which is placed absolutely; in a grid the control fills the cell width. View and
	/// NoRecord get a read-only input, every other mode a select.
	/// </summary>
	protected override void OnTBRender(RenderEventArgs e)
	{
		base.OnTBRender(e);
		Stream stream = e.Stream;
		string style;
		if (!Dialog.GridMode)
		{
			stream.Append("<p \r\n");
			// Example: Left 100 and e.x 10 give a caption 105 px wide and a control starting at
			// 110 px.
			stream.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
			stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
			stream.Append("</p>\r\n");
			style = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Width) + "px; height:" + Conversions.ToString(Height) + "px;";
		}
		else
		{
			style = "width:100%;";
		}
		switch (Dialog.Mode)
		{
		case DialogMode.View:
		case DialogMode.NoRecord:
			stream.Append("<input type    = \"text\" \r\n");
			stream.Append("  readonly = \"readonly\" \r\n");
			stream.Append("       style   = '" + style + " font-family:arial; font-size:xx-small;z-index:1000;\r\n");
			if (Dialog.Mode == DialogMode.NoRecord)
			{
				stream.Append("background: #d4d0c8;");
			}
			stream.Append("'\r\n");
			stream.Append("       name    = '" + base.Guid + "'\r\n");
			stream.Append("       value   = '" + Forms.Tools.ToHtml(TextValue) + "'\r\n");
			stream.Append(">\r\n");
			break;
		default:
		{
			string textValue = TextValue;
			string value = Value;
			stream.Append("<select name='" + base.Guid + "'\r\n");
			stream.Append("       size=1\r\n");
			stream.Append("       style   = '" + style + " font-family:arial; font-size:xx-small;z-index:1000;\r\n");
			// The background marks the mode: LightCoral for mandatory fields in Edit or AddNew, a
			// fixed color for each other listed mode.
			switch (Dialog.Mode)
			{
			case DialogMode.Edit:
			case DialogMode.AddNew:
				if (IsMandatory)
				{
					stream.Append(" background:LightCoral;");
				}
				else
				{
					stream.Append(" background: #ffff66;");
				}
				break;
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
				stream.Append(" background:LightCyan;");
				break;
			}
			stream.Append("'\r\n");
			stream.Append(">\r\n");
			// The current value is emitted first as the selected option, with an empty value when
			// there is no text.
			if (Operators.CompareString("", textValue, TextCompare: false) == 0)
			{
				stream.Append("<option selected value=''>\r\n");
			}
			else
			{
				stream.Append("<option selected value='" + Forms.Tools.ToHtml(value) + "'>" + Forms.Tools.ToHtml(textValue) + "\r\n");
			}
			// A locked control in Edit, GlobalUpdate or AddNew lists only the current option, so
			// nothing else can be chosen.
			bool showOptions = true;
			switch (Dialog.Mode)
			{
			case DialogMode.Edit:
			case DialogMode.GlobalUpdate:
			case DialogMode.AddNew:
				if (IsLocked)
				{
					showOptions = false;
				}
				break;
			}
			if (showOptions)
			{
				foreach (RGBItem item in mWebColorList)
				{
					// Each option shows its own color as its background.
					stream.Append("<option style='background-color:#" + Forms.Tools.ToHtml(item.RGBValue) + "' value='" + Forms.Tools.ToHtml(item.Id) + "'>" + Forms.Tools.ToHtml(item.Name) + "\r\n");
				}
			}
			stream.Append("</select>\r\n");
			break;
		}
		}
	}

	/// <summary>
	/// Reads the posted field named by the control's Guid back into Value, except in NoRecord and
	/// View, which render a read-only input; a missing field becomes "".
	/// </summary>
	protected override void OnTBPreRender(PreRenderEventArgs e)
	{
		base.OnTBPreRender(e);
		if (Dialog.Mode != DialogMode.NoRecord && Dialog.Mode != DialogMode.View)
		{
			Value = e.Page.get_Form(base.Guid) ?? "";
		}
	}

	/// <summary>
	/// Handles typed text only. It stores the code straight into mValue without going through
	/// Value, so the text box is not rewritten while the user types.
	/// </summary>
	private void mTextBox_TextChanged(object sender, EventArgs e)
    {
        if (!mAllowTextChangedEvent)
        {
            return;
        }
        if (Dialog.Mode == DialogMode.View)
        {
            Dialog.Mode = (DialogMode)Dialog.DefaultMode;
        }
        string colorCode = mTextBox.Text;
        string description = "";
        // StrSplit gets the text and "-", and the part left in colorCode is trimmed and kept as
        // the code, matching the "ID - Name" text written by the Value setter.
        Forms.Tools.StrSplit(ref colorCode, ref description, "-");
        colorCode = colorCode.Trim();
        mValue = colorCode;
        RGBItem RGBItem;
        if (mColorList.ContainsKey(mValue))
        {
            RGBItem = (RGBItem)mColorList[mValue];
        }
        else
        {
            RGBItem = null;
        }
        // On the web there is no swatch to update.
        if (!IsDesktop)
        {
            return;
        }
        mColorLabel.BorderStyle = BorderStyle.None;
        if (Operators.CompareString(mValue, "", TextCompare: false) == 0)
        {
            mColorLabel.BackColor = base.ModeBackColor;
            return;
        }
        // A code not in the table is parsed as hex: a valid one shows that color with a border, an
        // invalid one falls back to the mode color.
        if (RGBItem == null)
        {
            try
            {
                mColorLabel.BackColor = ColorTranslator.FromHtml("#" + colorCode);
                mColorLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                mColorLabel.BackColor = base.ModeBackColor;
                ProjectData.ClearProjectError();
            }
            return;
        }
        mColorLabel.BorderStyle = BorderStyle.FixedSingle;
        mColorLabel.BackColor = ColorTranslator.FromHtml("#" + RGBItem.RGBValue);
    }

	/// <summary>
	/// Opens the full color dialog and stores the pick through base.Value as hex without alpha.
	/// </summary>
	private void mButtonRGB_Click(object sender, EventArgs e)
	{
        ColorDialog ColorDialog = new ColorDialog();
        ColorDialog.AllowFullOpen = true;
        ColorDialog.FullOpen = true;
        if (ColorDialog.ShowDialog() == DialogResult.OK)
        {
            try
            {
                // ToArgb for opaque red is 0xFFFF0000; Hex gives "FFFF0000", and Mid from position
                // 3 drops the alpha pair, leaving "FF0000". Conversion errors are ignored.
                base.Value = Strings.Mid(Conversion.Hex(ColorDialog.Color.ToArgb()), 3);
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (Dialog.Mode == DialogMode.View)
            {
                Dialog.Mode = (DialogMode)Dialog.DefaultMode;
            }
        }
    }

	/// <summary>
	/// Creates the ColorBoxControl documentation entry under a new GUID name, adds it to the
	/// dialog's documentation controls and takes over its ID.
	/// </summary>
	internal override void AddDatabaseEntry()
	{
		Autodesk.Map.IM.Data.Doc.Forms.ColorBoxControl colorBoxControl = new Autodesk.Map.IM.Data.Doc.Forms.ColorBoxControl(Dialog.DataDocFormsDialog);
		colorBoxControl.Name = System.Guid.NewGuid().ToString();
		Dialog.DataDocFormsDialog.Controls.Add(colorBoxControl);
		base.mDataDocFormsControl = colorBoxControl;
		base.Id = colorBoxControl.ID;
	}
}
