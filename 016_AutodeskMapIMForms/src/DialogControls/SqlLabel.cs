/*
 * Shows, as a read-only field, the first column of the first row returned by a SQL query whose
 * text embeds the current values of other controls in the same dialog. At init the Sql property is
 * split into alternating literal text and referenced dialog controls. On record moves and value
 * reads, the query is rebuilt from those controls' column values and run on the dialog's
 * connection. Results are cached per generated SQL string until records are updated, inserted,
 * requeried or buffers are reset. On the desktop the text sits in a read-only TextBox; otherwise
 * it is kept in WebValue and written out as an HTML input when rendering.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.DialogControls.Editors;
using Autodesk.Map.IM.Forms.DialogControls.Validators;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	[DialogControl("TEXT", 2)]
	public sealed class SqlLabel : ControlBaseSimple, IDialogControlFont
	{
		private Color mFColor;
		private String mForeColor;
		private String mFontName;
		private int mFontSize;
		private String mFontStyle;
		private bool mUseBuffer;
		private String mSql;
		private String mPrecision;
		private String mUnAvailableValue;
		/// <summary>
		/// Filled by InitFormula: even slots hold literal SQL text, odd slots hold the Control
		/// named between braces, or null if no dialog control has that name.
		/// </summary>
		private Object[] mSqlItemValue;
		private int mSqlItemCount;
		/// <summary>
		/// Maps a generated SQL string to the text it produced, so repeated parameter values skip
		/// the database round trip.
		/// </summary>
		private Hashtable mBuffer;
		/// <summary>
		/// Cleared on record moves and mode changes; RefreshValue recomputes only while it is
		/// false.
		/// </summary>
		private bool mIsValueUpToDate;

		private System.Windows.Forms.TextBox _mTextBox;

		private System.Windows.Forms.TextBox mTextBox
		{ 
			get
			{ 
				return this._mTextBox; 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{ 
				this._mTextBox = value; 
			}
		}

		public SqlLabel()
		{
			this.mFColor = Color.Black;
			this.mForeColor = "Black";
			this.mFontName = "Microsoft Sans Serif";
			this.mFontSize = 8;
			this.mFontStyle = "0";
			this.mUseBuffer = true;
			this.mSql = "";
			this.mPrecision = "";
			this.mUnAvailableValue = "";
			this.mBuffer = new Hashtable();
			this.mIsValueUpToDate = false;

			// The text box exists only on the desktop, so Dispose, TextValue and OnTBInit test
			// IsDesktop before touching mTextBox.
			if (IsDesktop)
			{
				// desktop controls
				this.mTextBox = new System.Windows.Forms.TextBox();
				this.mTextBox.BackColor = System.Drawing.Color.White;
				this.mTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.mTextBox.Location = new System.Drawing.Point(16, 16);
				this.mTextBox.Multiline = true;
				this.mTextBox.Name = "ctl_TextBox";
				this.mTextBox.ReadOnly = true;
				this.mTextBox.Size = new System.Drawing.Size(96, 32);
				this.mTextBox.TabIndex = 0;
				this.mTextBox.Text = "TextBox1";

				Container.BackColor = SystemColors.Control;
				this.Controls.Add(this.mTextBox);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (IsDesktop)
			{
				this.mTextBox.Dispose();
			}
		}

		[
		    DbSerializable("UseBuffer"),
		    Description("DescriptionUseBufferSqlLabel"),
		    Category("Specific"),
		    AttributeValidationRule("TB_GN_CONTROL", "USEBUFFER")
		]
		public bool UseBuffer
		{
			get
			{
				return this.mUseBuffer;
			}
			set
			{
				this.mUseBuffer = value;
			}
		}

		[
		    DbSerializable("Sql"),
		    Category("Specific"),
		    Description("DescriptionSqlSqlLabel"),
		    ReadOnly(true),
		    Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.SqlEditor", typeof(UITypeEditor)),
		    AttributeValidationRule("TB_GN_CONTROL", "SQL")
		]
		public String Sql
		{
			get
			{
				return this.mSql;
			}
			set
			{
				this.mSql = value;
			}
		}

		public string FontStyle
		{
			get
			{
				string FontStyle = "";
				FontStyle = this.mFontStyle;
				return FontStyle;
			}
			set
			{
				this.mFontStyle = value;
				if (string.IsNullOrEmpty(this.mFontStyle))
				{
					// An empty style falls back to "0", the same value the constructor uses.
					this.mFontStyle = "0";
				}
			}
		}

		public int FontSize
		{
			get
			{
				return this.mFontSize;
			}
			set
			{
				this.mFontSize = value;
				// Any size below 1, such as 0 or -3, is replaced by the default of 8.
				if (this.mFontSize < 1)
				{
					this.mFontSize = 8;
				}
			}
		}

		public String FontName
		{
			get
			{
				return this.mFontName;
			}
			set
			{
				this.mFontName = value;
				if (string.IsNullOrEmpty(this.mFontName))
				{
					this.mFontName = "Microsoft Sans Serif";
				}
			}
		}

		[
		    DbSerializable("ForeColor"),
		    Category("Specific"),
		    Description("DescriptionForeColor"),
		    ReadOnly(true),
		    Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ColorEditor", typeof(UITypeEditor)),
		    AttributeValidationRule("TB_GN_CONTROL", "FORECOLOR")
		]
		public String ForeColor
		{
			get
			{
				return this.mForeColor;
			}
			set
			{
				this.mForeColor = value;
			}
		}

		[
		    DbSerializable("Precision"),
		    Description("DescriptionPrecisionSqlLabel"),
		    Category("Specific"),
		    TypeConverter(typeof(PrecisionValidator)),
		    AttributeValidationRule("TB_GN_CONTROL", "PRECISION")
		]
		public String Precision
		{
			get
			{
				return this.mPrecision;
			}
			set
			{
				this.mPrecision = value;
			}
		}

		[
		    DbSerializable("FalseValue"),
		    Description("DescriptionUnAvailableValueSqlLabel"),
		    Category("Specific"),
		    AttributeValidationRule("TB_GN_CONTROL", "FALSEVALUE")
		]
		public String UnAvailableValue
		{
			get
			{
				return this.mUnAvailableValue;
			}
			set
			{
				// Stored trimmed; this is the text shown when a parameter is empty or the query
				// returns no row.
				this.mUnAvailableValue = value.Trim();
			}
		}

		[
		    Browsable(false)
		]
		public new string GroupLocked
		{
			get
			{
				return base.GroupLocked;
			}
			set
			{
				base.GroupLocked = value;
			}
		}

		/// <summary>
		/// Shows font and colour on the design-time control.
		/// </summary>
		private void RefreshDesignTimeControl()
		{
			Tools.ApplyFontAndColor(this.DesignTimeControl, this.FontName, this.FontSize, this.FontStyle, this.ForeColor);
		}

		/// <summary>
		/// Shows font and colour on the text box that displays the query result.
		/// </summary>
		private void InitFontAndColor()
		{
			Tools.ApplyFontAndColor(this.mTextBox, this.FontName, this.FontSize, this.FontStyle, this.ForeColor);
		}

		protected override void OnTBDesignTimeInit(EventArgs e)
		{
			base.OnTBDesignTimeInit(e);
			this.RefreshDesignTimeControl();
		}

		protected override void OnTBDesignTimePropertyChanged(EventArgs e)
		{
			base.OnTBDesignTimePropertyChanged(e);
			this.RefreshDesignTimeControl();
		}

		protected override void OnTBResetBuffers(EventArgs e)
		{
			this.mBuffer.Clear();
		}

		protected override void OnTBInitSupport(System.EventArgs e)
		{
			base.OnTBInitSupport(e);
			EnableAlignSupport = true;
		}

		protected override void OnTBInit(EventArgs e)
		{
			base.OnTBInit(e);
			
			// Locks the control, since it only displays a computed value.
			this.IsLocked = true;

			if (IsDesktop)
			{
				this.InitMainControl(this.mTextBox);
				this.mTextBox.Dock = DockStyle.Fill;
				this.mTextBox.ReadOnly = true;
				this.mTextBox.BackColor = SystemColors.Control;
                this.InitFontAndColor();
            }
			
			// Needs the other dialog controls already present, because the brace names are
			// resolved through Dialog.Controls.
			this.InitFormula(Sql);
		}

		private void InitFormula(String fsql)
		{
			// Any earlier cached results are dropped, since they belong to the previous formula.
			this.mBuffer.Clear();
			String sql = fsql;
			// Making both braces the same separator means names sit at odd indexes after the
			// split. Example: "select x from t where id={ID}" becomes " select x from t where
			// id=", "ID", "", giving three items.
			sql = sql.Replace("}", "{");
			// The leading space becomes part of the first literal and so of every generated query.
			string[] items = (" " + sql).Split("{");
			this.mSqlItemValue = new Object[items.Length - 1 + 1];
			this.mSqlItemCount = items.Length;
			sql = "";
			for (int i = 0; i < this.mSqlItemCount; i++)
			{
				sql = sql + items[i];
				this.mSqlItemValue[i] = items[i];

				//if at the end exit
				if (i == mSqlItemCount - 1) break;
				i = i + 1;

				if (this.Dialog.Controls.Contains(items[i]))
				{
					this.mSqlItemValue[i] = this.Dialog.Controls[items[i]];
				}
				else
				{
					// An unknown name marks the control invalid and leaves a null slot, which
					// CalcFormula will meet when it reaches that parameter.
					this.SetInvalid("Sql Definition '{0}' is not legal.", items[i]);
					this.mSqlItemValue[i] = null;
				}
			}
		}

		private String CalcFormula(bool testMode)
		{
			String CalcFormula;
			String retValue = "";
			string sql = "";

			// With buffering off, the cache is emptied before each run, so the lookup further down
			// can never hit; the result is still stored afterwards.
			if (!UseBuffer) this.mBuffer.Clear();
			bool NoValue = false;
			try
			{
				sql = "";
				int i;
				NoValue = false;
				for (i = 0; i < mSqlItemCount; i++)
				{
					// Appends the literal at an even index; the following odd index supplies a
					// parameter value.
					sql = Conversions.ToString(Operators.ConcatenateObject(sql, mSqlItemValue[i]));

					//if at the end exit
					if (i == mSqlItemCount - 1) break;
					i = i + 1;

					// A null slot from InitFormula makes the next line throw, which the catch
					// below turns into "#Error#" or the test message.
					Control item = (Control) this.mSqlItemValue[i];
					String value = Conversions.ToString(Operators.ConcatenateObject(item.ColumnValue, ""));
					// An empty parameter stops the build at once; the query is not run and no
					// cache entry is written.
					if (value == "")
					{
						NoValue = true;
						break;
					}
					switch (item.ColumnDefinition.Type)
					{
						case DataType.Varchar2:
						case DataType.Char:
						case DataType.Date:
						case DataType.DateTime:
						case DataType.Time:
						case DataType.Clob:
							// Text and date types are wrapped in single quotes after passing
							// through Forms.Tools.ToSQLValue.
							sql = sql + "'" + Forms.Tools.ToSQLValue(value) + "'";
							break;
						case DataType.Number:
						{
							// Commas become dots before parsing, so "1,5" is checked as 1.5 and
							// appended as "(1.5)"; text that is not a finite invariant-culture
							// number throws and ends in the catch.
							string number = value.Replace(",", ".");
							double parsed;
							if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) || !double.IsFinite(parsed))
							{
								throw new FormatException("'" + value + "' is not a number.");
							}
							sql = sql + "(" + number + ")";
							break;
						}
					}
				}
				if (NoValue)
				{
					if (testMode)
					{
						// testMode selects explanatory messages for the user in place of
						// UnAvailableValue.
						retValue = "The Current Record has no values in the Parameter Columns. Choose an other Record in the Dialog to test for.";
					}
					else
					{
						retValue = UnAvailableValue;
					}
				}
				else if (mBuffer.ContainsKey(sql))
				{
					retValue = Conversions.ToString(mBuffer[sql]);
				}
				else if (sql.Trim() == "")
				{
					if (testMode)
					{
						retValue = "There is no Query to test...";
					}
					else
					{
						retValue = UnAvailableValue;
					}
				}
				else
				{
					RecordReader rr = new RecordReader(this.Dialog.Connection);
					rr.Open(sql);
					if (rr.Read())
					{
						retValue = rr.StrValue(0);
						// CompareTo("") is positive for any non-empty Precision; Conversion.Val
						// turns "2" into 2 decimal places.
						if (Precision.CompareTo("") > 0)
						{
							retValue = Forms.Tools.FormatNumber(retValue, (int) Math.Round(Conversion.Val(Precision)));
						}
						if (testMode)
						{
							retValue = "Your SQL for the current Record is:\r\n" + sql + "\r\n\r\nResult=" + retValue + "\r\n\r\nSQL seams to be ok.";
						}
					}
					else
					{
						if (testMode)
						{
							retValue = "Your SQL for the current Record is:\r\n" + sql + "\r\n\r\nThe Query Syntax seams to be ok but doesn't retrieve any Record with the Values of the current Record.";
						}
						else
						{
							retValue = UnAvailableValue;
						}
					}
					rr.Close();
				}
			}
			catch (System.Exception e2)
			{
				ProjectData.SetProjectError(e2);
				if (testMode)
				{
					retValue = "Your SQL for the current Record is:\r\n" + sql + "\r\n\r\nYour Syntax isn't correct !!!\r\n\r\n" + Information.Err().Description;
				}
				else
				{
					// Outside test mode any failure, whether building, running or formatting,
					// shows "#Error#".
					retValue = "#Error#";
				}
				ProjectData.ClearProjectError();
			}
			CalcFormula = retValue;

			// Only completed, non-empty queries are cached, keyed by the full SQL text.
			if (!NoValue && sql.CompareTo("") > 0)
			{
				// Clearing happens only when the count exceeds 200 before the add, so the table
				// holds at most 201 entries.
				if (this.mBuffer.Count > 200)
				{
					this.mBuffer.Clear();
				}

				if (!this.mBuffer.ContainsKey(sql))
				{
					this.mBuffer.Add(sql, retValue);
				}
			}

			return CalcFormula;
		}

		protected override void OnTBRecordMoved(RecordMovedEventArgs e)
		{
			base.OnTBRecordMoved(e);
			// Marks the value stale first, so a hidden control that shows "?" still computes the
			// real value when it is next read.
			this.mIsValueUpToDate = false;

			if (IsVisible)
			{
				if (this.Dialog.GridMode)
				{
					if (!HideAtGrid)
					{
						this.RefreshValue();
					}
					else
					{
						// Controls hidden in grid mode show "?" without querying.
						this.TextValue = "?";
					}
				}
				else
				{
					this.RefreshValue();
				}
			}
			else
			{
				this.TextValue = "?";
			}
		}

		private void RefreshValue()
		{
			if (!this.mIsValueUpToDate)
			{
				String v = this.CalcFormula(false);
				this.TextValue = v;
				// The computed text is also stored as the original value here, because
				// OnTBSetOriginalValue is left empty.
				SetValueOriginal = v;
				this.mIsValueUpToDate = true;
			}
		}

		protected override void OnTBRecordUpdated(EventArgs e)
		{
			base.OnTBRecordUpdated(e);
			this.mBuffer.Clear();
		}

		protected override void OnTBRecordInserting(RecordModifyCancelEventArgs e)
		{
			base.OnTBRecordInserting(e);
			this.mBuffer.Clear();
		}

		/// <summary>
		/// Writes HTML only in View mode: outside grid mode a right-aligned caption paragraph
		/// ending 5px left of the field plus an absolutely positioned read-only input; in grid mode
		/// the input has no position.
		/// </summary>
		protected override void OnTBRender(RenderEventArgs e)
		{
			base.OnTBRender(e);
			Stream s = e.Stream;

			DialogMode dialogMode = this.Dialog.Mode;
			switch (dialogMode)
			{
				case DialogMode.View:
					string style;
					if (!this.Dialog.GridMode)
					{
						s.Append("<p \r\n");
						s.Append("       style   = 'position:absolute; left:0px; top:" + (this.Top + e.y).ToString() + "px; width:" + (this.Left + e.x - 5).ToString() + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
						s.Append(Forms.Tools.ToHtml(this.Caption) + "\r\n");
						s.Append("</p>\r\n");

						style = (("position:absolute; left:" + (this.Left + e.x).ToString() + "px; top:" + (this.Top + e.y).ToString() + "px; width:" + this.Width.ToString() + "px; height:" + this.Height.ToString() + "px;"));
					}
					else
					{
						style = ("");
					}

					if (AlignRight) style += ("text-align: right;");

					s.Append("<input type    = \"text\" \r\n");
					s.Append(" readonly = \"readonly\" \r\n");
					s.Append("       style   = '" + style + "z-index:1000;");
					s.Append("font-family:" + this.FontName + "; font-size:" + this.FontSize.ToString() + "pt; font-style:" + this.FontStyle + ";\r\n");
					s.Append("color:" + this.ForeColor + ";background:buttonface;");
					s.Append("'\r\n");

					// The control's Guid names the input, and the value passes through
					// Forms.Tools.ToHtml.
					s.Append("       name    = '" + this.Guid + "'\r\n");
					s.Append("       value   = '" + Forms.Tools.ToHtml(this.TextValue) + "'\r\n");
					s.Append("/>\r\n");
					break;

				default:
					break;
			}
		}

		protected override void OnTBTabPageChanged(EventArgs e)
		{
			base.OnTBTabPageChanged(e);
			// A stale value is recomputed on tab change, but only outside grid mode and when the
			// record set has records.
			if (!this.mIsValueUpToDate && !this.Dialog.GridMode)
			{
				if (this.Record.Count > 0)
					this.RefreshValue();
			}
		}

		protected override void OnTBModeChanged(EventArgs e)
		{
			this.mIsValueUpToDate = false;

			DialogMode dialogMode = this.Dialog.Mode;
			if (dialogMode != DialogMode.View)
			{
				// Outside View mode the field is blanked; the next refresh computes it again
				// because the flag is reset above.
				this.TextValue = "";
			}
		}

		protected override void OnTBRecordsRequerying(EventArgs e)
		{
			this.mBuffer.Clear();
		}

		private String TextValue
		{
			get
			{
				String TextValue;
				if (IsDesktop)
				{
					TextValue = this.mTextBox.Text;
				}
				else
				{
					TextValue = WebValue;
				}
				return TextValue;
			}
			set
			{
				if (IsDesktop)
				{
					this.mTextBox.Text = value;
				}
				else
				{
					WebValue = value;
				}
			}
		}

		public override String DisplayValue
		{
			get
			{
				// The value-reading properties here all call RefreshValue first, so a stale value
				// is recomputed at most once per record.
				this.RefreshValue();
				String DisplayValue = this.TextValue;
				return DisplayValue;
			}
		}

		/// <summary>
		/// Empty body, so the base handling does not run; RefreshValue assigns SetValueOriginal
		/// itself.
		/// </summary>
		protected override void OnTBSetOriginalValue(EventArgs e)
		{
		}

		public override String Value
		{
			get 
			{
				this.RefreshValue();
				return base.Value;
			}
            set
            {
                base.Value = value;
            }
		}

		public override String ExcelExportValue
		{
			get
			{
				this.RefreshValue();
				return base.ExcelExportValue;
			}
		}

		public override double ValueNumeric
		{
			get
			{
				this.RefreshValue();
				return base.ValueNumeric;
			}
		}

		override internal void AddDatabaseEntry()
		{
			// Adds a new SqlLabelControl entry named with a fresh GUID to the dialog's forms
			// document, keeps it as mDataDocFormsControl and takes over its ID.
			SqlLabelControl c = new SqlLabelControl(Dialog.DataDocFormsDialog);
			c.Name = System.Guid.NewGuid().ToString();
			this.Dialog.DataDocFormsDialog.Controls.Add(c);

			mDataDocFormsControl = c;
			this.Id = c.ID;
		}

		public System.Windows.Forms.TextBox DesktopControl
		{
			get
			{
				// DesktopCheck runs before the text box is handed out, since the box is created
				// only on the desktop.
				DesktopCheck();
				return this.mTextBox;
			}
		}
	}
}
