/*
 * Lets the user edit a report's page size, orientation, module name, HTML title and private flag.
 * The text fields and check box are bound to an OptionsValidator that holds copies of the report's
 * values. The paper list comes from the printer's paper sizes, and each report page gets its own
 * tab with a PageOptions control. The report constructor runs Init to build the lists and tabs.
 * Load then selects the stored orientation and paper, fills in the size and hooks the
 * recalculation handlers. Closing with OK after a change validates the input, checks it against
 * the selected paper and writes everything back to the report.
 */
namespace Autodesk.Map.IM.Forms.Report
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Linq;
	using System.Windows.Forms;
	using Autodesk.Gis.Map.HiPPI;
	using Autodesk.Map.IM.Data;
	using Autodesk.Map.IM.Data.DataValidation;
	using Autodesk.Map.IM.Forms.Desktop;
	using Autodesk.Map.IM.Forms.Report.Definition;
	using Autodesk.Map.IM.Forms.Report.Utils;
	using Autodesk.Map.IM.Tools;
	using Autodesk.Map.IM.Tools.DataValidation;
	using Autodesk.Map.IM.Util.Help;
	using Microsoft.VisualBasic.CompilerServices;
	using PaperOrientation = Autodesk.Map.IM.Forms.Report.Utils.Printing.PaperOrientation;
	using CommonPaperSize = Autodesk.Map.IM.Forms.Report.Utils.Printing.CommonPaperSize;

	/// <summary>
	/// Represents the options dialog of the report designer.
	/// It defines the display properties of the report in the browser.
	/// </summary>
	internal class OptionDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.Panel Panel1;
		internal System.Windows.Forms.Panel Panel2;
		internal System.Windows.Forms.Button ButtonOK;
		internal System.Windows.Forms.Button ButtonCancel;
		internal NumericBox tbxPageHeight;
		internal NumericBox tbxPageWidth;
		internal System.Windows.Forms.Label LabelPageHeight;
		internal System.Windows.Forms.Label LabelPageWidth;
		internal System.Windows.Forms.TabControl TabControl1;
		internal System.Windows.Forms.TextBox TextModuleName;
		internal System.Windows.Forms.Label LabelModuleName;
		internal System.Windows.Forms.Label LabelHtmlTitle;
		internal System.Windows.Forms.TextBox TextHtmlTitle;
		internal System.Windows.Forms.ComboBox listOrientation;
		internal System.Windows.Forms.ComboBox listPaperFormats;
		internal System.Windows.Forms.GroupBox GroupBox1;
		internal System.Windows.Forms.GroupBox GroupBox2;
		internal System.Windows.Forms.Label Label2;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.CheckBox CheckBoxIsPrivate;
		internal System.Windows.Forms.ErrorProvider ErrorProviderOptions;
		internal System.Windows.Forms.Button ButtonHelp;

		/// <summary>
		/// The report being edited. The report constructor sets it, and Init, Load, SetFormat and
		/// the closing handler all read or write it.
		/// </summary>
		private Definition.Report report;
		/// <summary>
		/// Set to true by every control change handler. Init and Load reset it at their end so that
		/// filling the controls from code does not count as a user edit. The closing handler copies
		/// it into report.HasChanged.
		/// </summary>
		private bool mHasChanged;
		/// <summary>
		/// Holds working copies of the report's scalar values that the controls bind to, so edits
		/// reach the report only when OK is accepted.
		/// </summary>
		private OptionsValidator mOptionsValidator;

		public OptionDialog()
		{
			this.FormClosing += this.OptionsFormClosing;
			this.Load += this.DialogLoadEventHandler;
			this.mHasChanged = false;
			this.InitializeComponent();
			HiDpi.LoadErrorIconDPIAware(this.ErrorProviderOptions);
		}

		/// <summary>
		/// Init uses the report, so the field is assigned first.
		/// </summary>
		public OptionDialog(Definition.Report reportArg) : this()
		{
			this.report = reportArg;
			this.Init();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The tab strip height is 21 pixels times the monitor's vertical DPI scale; for example, a
		/// scale of 1.5 gives Convert.ToInt32(31.5), which is 32. The handlers wired here only set
		/// the change flag; the handlers that recalculate the size are attached later in Load.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDialog));
			this.Panel1 = new System.Windows.Forms.Panel();
			this.ButtonHelp = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.Panel2 = new System.Windows.Forms.Panel();
			this.GroupBox2 = new System.Windows.Forms.GroupBox();
			this.TextModuleName = new System.Windows.Forms.TextBox();
			this.LabelModuleName = new System.Windows.Forms.Label();
			this.TextHtmlTitle = new System.Windows.Forms.TextBox();
			this.LabelHtmlTitle = new System.Windows.Forms.Label();
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.CheckBoxIsPrivate = new System.Windows.Forms.CheckBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label1 = new System.Windows.Forms.Label();
			this.listPaperFormats = new System.Windows.Forms.ComboBox();
			this.listOrientation = new System.Windows.Forms.ComboBox();
			this.LabelPageHeight = new System.Windows.Forms.Label();
			this.LabelPageWidth = new System.Windows.Forms.Label();
			this.TabControl1 = new System.Windows.Forms.TabControl();
			this.ErrorProviderOptions = new System.Windows.Forms.ErrorProvider(this.components);
			this.tbxPageHeight = new NumericBox();
			this.tbxPageWidth = new NumericBox();
			this.Panel1.SuspendLayout();
			this.Panel2.SuspendLayout();
			this.GroupBox2.SuspendLayout();
			this.GroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.ErrorProviderOptions).BeginInit();
			this.SuspendLayout();
			//
			// Panel1
			//
			this.Panel1.Controls.Add(this.ButtonHelp);
			this.Panel1.Controls.Add(this.ButtonCancel);
			this.Panel1.Controls.Add(this.ButtonOK);
			resources.ApplyResources(this.Panel1, "Panel1");
			this.Panel1.Name = "Panel1";
			//
			// ButtonHelp
			//
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.ButtonHelp.Name = "ButtonHelp";
			this.ButtonHelp.UseVisualStyleBackColor = true;
			this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
			//
			// ButtonCancel
			//
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			//
			// ButtonOK
			//
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOK.Name = "ButtonOK";
			//
			// Panel2
			//
			this.Panel2.Controls.Add(this.GroupBox2);
			this.Panel2.Controls.Add(this.GroupBox1);
			resources.ApplyResources(this.Panel2, "Panel2");
			this.Panel2.Name = "Panel2";
			//
			// GroupBox2
			//
			this.GroupBox2.Controls.Add(this.TextModuleName);
			this.GroupBox2.Controls.Add(this.LabelModuleName);
			this.GroupBox2.Controls.Add(this.TextHtmlTitle);
			this.GroupBox2.Controls.Add(this.LabelHtmlTitle);
			resources.ApplyResources(this.GroupBox2, "GroupBox2");
			this.GroupBox2.Name = "GroupBox2";
			this.GroupBox2.TabStop = false;
			//
			// TextModuleName
			//
			resources.ApplyResources(this.TextModuleName, "TextModuleName");
			this.TextModuleName.Name = "TextModuleName";
			this.TextModuleName.TextChanged += new System.EventHandler(this.TextModuleName_TextChanged);
			//
			// LabelModuleName
			//
			resources.ApplyResources(this.LabelModuleName, "LabelModuleName");
			this.LabelModuleName.Name = "LabelModuleName";
			//
			// TextHtmlTitle
			//
			resources.ApplyResources(this.TextHtmlTitle, "TextHtmlTitle");
			this.TextHtmlTitle.Name = "TextHtmlTitle";
			this.TextHtmlTitle.TextChanged += new System.EventHandler(this.TextHtmlTitle_TextChanged);
			//
			// LabelHtmlTitle
			//
			resources.ApplyResources(this.LabelHtmlTitle, "LabelHtmlTitle");
			this.LabelHtmlTitle.Name = "LabelHtmlTitle";
			//
			// GroupBox1
			//
			this.GroupBox1.Controls.Add(this.CheckBoxIsPrivate);
			this.GroupBox1.Controls.Add(this.Label2);
			this.GroupBox1.Controls.Add(this.Label1);
			this.GroupBox1.Controls.Add(this.listPaperFormats);
			this.GroupBox1.Controls.Add(this.tbxPageHeight);
			this.GroupBox1.Controls.Add(this.tbxPageWidth);
			this.GroupBox1.Controls.Add(this.listOrientation);
			this.GroupBox1.Controls.Add(this.LabelPageHeight);
			this.GroupBox1.Controls.Add(this.LabelPageWidth);
			resources.ApplyResources(this.GroupBox1, "GroupBox1");
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.TabStop = false;
			//
			// CheckBoxIsPrivate
			//
			resources.ApplyResources(this.CheckBoxIsPrivate, "CheckBoxIsPrivate");
			this.CheckBoxIsPrivate.Name = "CheckBoxIsPrivate";
			this.CheckBoxIsPrivate.UseVisualStyleBackColor = true;
			this.CheckBoxIsPrivate.CheckedChanged += new System.EventHandler(this.CheckBoxIsPrivate_CheckedChanged);
			//
			// Label2
			//
			resources.ApplyResources(this.Label2, "Label2");
			this.Label2.Name = "Label2";
			//
			// Label1
			//
			resources.ApplyResources(this.Label1, "Label1");
			this.Label1.Name = "Label1";
			//
			// listPaperFormats
			//
			this.listPaperFormats.DisplayMember = "PaperName";
			this.listPaperFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.listPaperFormats, "listPaperFormats");
			this.listPaperFormats.Name = "listPaperFormats";
			this.listPaperFormats.SelectedIndexChanged += new System.EventHandler(this.listPaperFormats_SelectedIndexChanged);
			//
			// listOrientation
			//
			this.listOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.listOrientation.FormattingEnabled = true;
			resources.ApplyResources(this.listOrientation, "listOrientation");
			this.listOrientation.Name = "listOrientation";
			this.listOrientation.SelectedIndexChanged += new System.EventHandler(this.listOrientation_SelectedIndexChanged);
			//
			// LabelPageHeight
			//
			resources.ApplyResources(this.LabelPageHeight, "LabelPageHeight");
			this.LabelPageHeight.Name = "LabelPageHeight";
			//
			// LabelPageWidth
			//
			resources.ApplyResources(this.LabelPageWidth, "LabelPageWidth");
			this.LabelPageWidth.Name = "LabelPageWidth";
			//
			// TabControl1
			//
			resources.ApplyResources(this.TabControl1, "TabControl1");
			this.TabControl1.Name = "TabControl1";
			this.TabControl1.SelectedIndex = 0;
			this.TabControl1.TabStop = false;
			this.TabControl1.ItemSize = new System.Drawing.Size(0, System.Convert.ToInt32(21d * HiDpi.GetMonitorDpiYScale(System.IntPtr.Zero)));
			//
			// ErrorProviderOptions
			//
			this.ErrorProviderOptions.ContainerControl = this;
			//
			// tbxPageHeight
			//
			this.tbxPageHeight.AllowDecimalValues = true;
			this.tbxPageHeight.AllowNegativeValues = false;
			resources.ApplyResources(this.tbxPageHeight, "tbxPageHeight");
			this.tbxPageHeight.Name = "tbxPageHeight";
			this.tbxPageHeight.TextChanged += new System.EventHandler(this.tbxPageHeight_TextChanged);
			//
			// tbxPageWidth
			//
			this.tbxPageWidth.AllowDecimalValues = true;
			this.tbxPageWidth.AllowNegativeValues = false;
			resources.ApplyResources(this.tbxPageWidth, "tbxPageWidth");
			this.tbxPageWidth.Name = "tbxPageWidth";
			this.tbxPageWidth.TextChanged += new System.EventHandler(this.tbxPageWidth_TextChanged);
			//
			// OptionDialog
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(System.Convert.ToSingle(HiDpi.GetMonitorStandardDpiX()), System.Convert.ToSingle(HiDpi.GetMonitorStandardDpiY()));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.TabControl1);
			this.Controls.Add(this.Panel2);
			this.Controls.Add(this.Panel1);
			this.Name = "OptionDialog";
			this.ShowIcon = false;
			this.Panel1.ResumeLayout(false);
			this.Panel2.ResumeLayout(false);
			this.GroupBox2.ResumeLayout(false);
			this.GroupBox2.PerformLayout();
			this.GroupBox1.ResumeLayout(false);
			this.GroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.ErrorProviderOptions).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		void Init()
		{
			this.mOptionsValidator = new OptionsValidator((TBConnection)this.report.Connection, this.report);
			// A null maximum length becomes 0, which a WinForms TextBox treats as no practical
			// limit.
			this.TextModuleName.MaxLength = AttributeCache.GetAttribute(report.Connection, "TB_RPT_REPORT", "MODULNAME").GetMaxLength() ?? 0;
			this.TextHtmlTitle.MaxLength = AttributeCache.GetAttribute(report.Connection, "TB_RPT_REPORT", "HTMLTITLE").GetMaxLength() ?? 0;

			// Property names come from lambdas, so renaming a validator property keeps these
			// bindings in step with it.
			this.TextModuleName.DataBindings.Add("Text", mOptionsValidator, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.ModulName));
			this.TextHtmlTitle.DataBindings.Add("Text", mOptionsValidator, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.HtmlTitle));
			this.CheckBoxIsPrivate.DataBindings.Add("Checked", this.mOptionsValidator, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.IsPrivate));
			this.tbxPageHeight.DataBindings.Add("Text", mOptionsValidator, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.Height));
			this.tbxPageWidth.DataBindings.Add("Text", mOptionsValidator, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.Width));
			this.ErrorProviderOptions.DataSource = mOptionsValidator;

			// Avoid duplication of paper sizes (f.ex. Letter and U.S.Standard).
			// Generally speaking, we're only interested in the original kind in case of duplication.
			var paperKindToIndex = new Dictionary<int, int>();
			// The list's Tag maps each RawKind to the index of its first list entry; a later entry
			// with the same RawKind is listed but not mapped. For example, entries at indexes 3
			// and 7 with equal RawKind both resolve to 3. Load uses this map as a fallback.
			this.listPaperFormats.Tag = paperKindToIndex;
			foreach (var paperSize in Printing.Instance.GetPaperSizes())
			{
				this.listPaperFormats.Items.Add(paperSize);

				if (!paperKindToIndex.ContainsKey(paperSize.RawKind))
				{
					paperKindToIndex.Add(paperSize.RawKind, this.listPaperFormats.Items.Count - 1);
				}
			}

			// With no paper sizes the dialog cannot pick a format, so construction fails with an
			// exception instead.
			if (this.listPaperFormats.Items.Count > 0)
			{
				// Portrait or Landscape
				this.listOrientation.Items.Add(PaperOrientation.Portrait);
				this.listOrientation.Items.Add(PaperOrientation.Landscape);

				int pindex = 0;
				// Tabs are numbered from 1. The closing handler casts Controls[0] of each tab to
				// PageOptions, so the PageOptions control must stay the first control on its tab.
				foreach (Page page in this.report.Pages)
				{
					pindex += 1;
					var tPage = new TabPage();
					this.TabControl1.TabPages.Add(tPage);
					tPage.Text = My.Resources.Resources.wordPage + " " + Conversions.ToString(pindex);

					var pageOption = new PageOptions();
					tPage.Controls.Add(pageOption);
					pageOption.SetPageDefinitions(page);
					pageOption.Dock = DockStyle.Fill;
				}
			}
			else
			{
				// the printer does not seem to support at least one paperformat
				throw new Exception.DesignerInitializationException("The default printer does not support at least one paper format");
			}

			// Binding and filling the lists can raise change events, so the flag is cleared again.
			this.mHasChanged = false;
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowDesktopHelp(this, My.Resources.Resources.help_OptionDialog);
		}

		/// <summary>
		/// This method will be called if an item in the 'listPaperFormat' listbox was selected.
		/// </summary>
		private void PaperFormatIndexChangedEventHandler(object sender, EventArgs e)
		{
			this.SetFormat();
		}

		/// <summary>
		/// This method will be called if an item in the 'listOrientation' listbox was selected.
		/// </summary>
		private void OrientationIndexChangedEventHandler(object sender, EventArgs e)
		{
			this.SetFormat();
		}

		/// <summary>
		/// Fills both size boxes from the selected paper, falling back to the first entry of each
		/// list when nothing is selected. It also writes Landscape and PaperKind to the report
		/// right away, before OK is pressed.
		/// </summary>
		private void SetFormat()
		{
			if (this.listOrientation.SelectedItem == null)
			{
				this.listOrientation.SelectedIndex = 0;
			}

			if (this.listPaperFormats.SelectedItem == null)
			{
				this.listPaperFormats.SelectedIndex = 0;
			}

			var paperSize = (PaperSize)this.listPaperFormats.SelectedItem;
			int width;
			int height;

			// Any selection other than Portrait is treated as landscape and swaps the paper's
			// sides.
			if (ReferenceEquals(this.listOrientation.SelectedItem, PaperOrientation.Portrait))
			{
				width = paperSize.Width;
				height = paperSize.Height;
				this.report.Landscape = false;
			}
			else
			{
				width = paperSize.Height;
				height = paperSize.Width;
				this.report.Landscape = true;
			}
			// Set coordinates in tenths of a millimeter
			this.tbxPageHeight.Focus();
			// PaperSize measures in hundredths of an inch, and multiplying by 2.54 gives tenths of
			// a millimeter. For example, 850 x 1100 (Letter) becomes 2159 x 2794.
			this.tbxPageHeight.Text = Conversions.ToString((long)Math.Round((double)(height * 2.54)));
			this.tbxPageWidth.Focus();
			this.tbxPageWidth.Text = Conversions.ToString((long)Math.Round((double)(width * 2.54)));

			this.report.PaperKind = paperSize.RawKind;
		}

		/// <summary>
		/// The Cancel flag decides whether the form may close. Unless every check passes, OK leaves
		/// the dialog open.
		/// </summary>
		private void OptionsFormClosing(object sender, FormClosingEventArgs e)
		{
			// This runs for Cancel too, so closing with Cancel still marks the report as changed
			// if the user edited anything.
			this.report.HasChanged = this.mHasChanged;

			if (!this.report.HasChanged)
			{
				e.Cancel = false;
				return;
			}

			if (this.DialogResult == DialogResult.OK)
			{
				if (!this.mOptionsValidator.IsValid)
				{
					MessageBox.Show(this.mOptionsValidator.Error, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel = true;
					return;
				}

				// Defaults to staying open, so when no paper is selected or a size is not
				// positive, the dialog does not close.
				e.Cancel = true;

				if (this.listOrientation.SelectedItem == null)
				{
					this.listOrientation.SelectedItem = PaperOrientation.Portrait;
				}

				if (this.listPaperFormats.SelectedItem != null)
				{
					var paperSize = (PaperSize)this.listPaperFormats.SelectedItem;
					// Val reads only the leading number of the text and returns 0 when there is
					// none, so text that is not a number fails the check for a value above 0.
					int width = (int)Math.Round(Microsoft.VisualBasic.Conversion.Val(this.tbxPageWidth.Text));
					int height = (int)Math.Round(Microsoft.VisualBasic.Conversion.Val(this.tbxPageHeight.Text));

					if ((width > 0) && (height > 0))
					{
						// set given paper size always to portrait format
						// convert the width and height of the given papersize into millimeters.
						// Printing all goes in millimeter, but it is not possible to do that
						// here with default units.

						CommonPaperSize CommonPaperSize = new CommonPaperSize(paperSize);
						var paperSizeMM = CommonPaperSize.Millimeter;


						// The typed values follow the chosen orientation, but the paper limits are
						// in portrait. A landscape entry is swapped back before the comparison.
						if (ReferenceEquals(this.listOrientation.SelectedItem, PaperOrientation.Landscape))
						{
							int heightSwap = height;
							height = width;
							width = heightSwap;
						}
						// The limit is the paper size in tenths of a millimeter plus one, to allow
						// for rounding. For A4 (210 x 297 mm) the limits are 2101 and 2971, so a
						// landscape entry of 2970 x 2100 is swapped to 2100 x 2970 and accepted.
						if ((width > Math.Round(paperSizeMM.Width * 10.0 + 1))
							|| (height > Math.Round(paperSizeMM.Height * 10.0 + 1)))
						{
							MessageBox.Show(My.Resources.Resources.pageSizeTooLarge, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							this.tbxPageWidth.Focus();
							e.Cancel = true;
						}
						else
						{
							e.Cancel = false;
						}

						if (!e.Cancel)
						{
							// Values are taken from the validator, which the bound text boxes have
							// updated, not from the raw text.
							this.report.Height = this.mOptionsValidator.Height;
							this.report.Width = this.mOptionsValidator.Width;
							this.report.ModulName = this.mOptionsValidator.ModulName;
							this.report.HtmlTitle = this.mOptionsValidator.HtmlTitle;
							this.report.IsPrivate = this.mOptionsValidator.IsPrivate;

							this.report.PaperSize = (PaperSize)this.listPaperFormats.SelectedItem;
							this.report.PaperKind = report.PaperSize.RawKind;
							this.report.Landscape = ReferenceEquals(this.listOrientation.SelectedItem, PaperOrientation.Landscape);

							// Paging Option
							foreach (TabPage tPage in this.TabControl1.TabPages)
							{
								((PageOptions)tPage.Controls[0]).GetPageDefinitions();
							}

							// Runs after the size, paper and page settings have all been written
							// back.
							this.report.RefreshLayout();
						}
					}
					else
					{
						MessageBox.Show(My.Resources.Resources.paperWidthHeightInvalid, Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{
				e.Cancel = false;
			}
		}

		/// <summary>
		/// Selects the report's stored orientation and paper, then calls SetFormat. As a result the
		/// size boxes show the full dimensions of the chosen paper.
		/// </summary>
		private void DialogLoadEventHandler(object sender, EventArgs e)
		{
			// Set Orientation
			if (this.report.Landscape)
			{
				this.listOrientation.SelectedItem = PaperOrientation.Landscape;
			}
			else
			{
				this.listOrientation.SelectedItem = PaperOrientation.Portrait;
			}

			int iIndex;
			var reportPaperSize = this.report.PaperSize;
			// First looks for the exact stored PaperSize in the list. Otherwise it falls back to
			// the RawKind map, where int.MinValue marks that no matching kind was found.
			if ((reportPaperSize != null)
				&& this.listPaperFormats.Items.Contains(reportPaperSize))
			{
				iIndex = this.listPaperFormats.Items.IndexOf(reportPaperSize);
			}
			else
			{
				// for previous reports without the PaperSize property
				var reportPaperKind = this.report.PaperKind;
				var paperKindToIndex = (Dictionary<int, int>)this.listPaperFormats.Tag;
				iIndex =
					paperKindToIndex.ContainsKey(reportPaperKind) ?
						paperKindToIndex[reportPaperKind] :
						int.MinValue;
			}

			//' show a message box
			if (iIndex < 0)
			{
				var selPaperSize = ((PaperSize)this.listPaperFormats.Items[0]);
				MessageBox.Show(string.Format(My.Resources.Resources.paperSizeNotHandledByPrinter, selPaperSize.PaperName), Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.listPaperFormats.SelectedIndex = 0;
			}
			else
			{
				this.listPaperFormats.SelectedIndex = iIndex;
			}

			SetFormat();

			// Now we are connecting the correct handler for SelectedItemChanged because we don't want to be changed on formload.
			this.listOrientation.SelectedIndexChanged += this.OrientationIndexChangedEventHandler;
			this.listPaperFormats.SelectedIndexChanged += this.PaperFormatIndexChangedEventHandler;

			this.mHasChanged = false;
		}

		// Set report 'HasChanged' properties
		private void listPaperFormats_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		private void listOrientation_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		private void tbxPageWidth_TextChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		private void tbxPageHeight_TextChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		private void TextModuleName_TextChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		private void TextHtmlTitle_TextChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		private void CheckBoxIsPrivate_CheckedChanged(object sender, EventArgs e)
		{
			this.mHasChanged = true;
		}

		/// <summary>
		/// Each setter stores its value and then calls NotifyAndValidate with its own property
		/// name. The attribute on each property points to the Report property of the same name,
		/// whose validation rules apply to it.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		internal class OptionsValidator : ValidationBaseNotify, Data.IExposeConnection
		{
			TBConnection mConnection;

			/// <summary>
			/// Copies the report's current values, so edits made through the bindings leave the
			/// report untouched until they are copied back.
			/// </summary>
			public OptionsValidator(TBConnection connection, Definition.Report report)
			{
				mConnection = connection;
				mHeight = report.Height;
				mWidth = report.Width;
				mModulName = report.ModulName;
				mHtmlTitle = report.HtmlTitle;
				mIsPrivate = report.IsPrivate;
			}

			int mHeight;

			[UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Forms.Report.Definition.Report), "Height")]
			public int Height
			{
				get { return mHeight; }
				set
				{
					mHeight = value;
					NotifyAndValidate(ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.Height));
				}
			}

			int mWidth;

			[UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Forms.Report.Definition.Report), "Width")]
			public int Width
			{
				get { return mWidth; }
				set
				{
					mWidth = value;
					NotifyAndValidate(ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.Width));
				}
			}

			string mModulName;

			[UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Forms.Report.Definition.Report), "ModulName")]
			public string ModulName
			{
				get { return mModulName; }
				set
				{
					mModulName = value;
					NotifyAndValidate(ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.ModulName));
				}
			}

			string mHtmlTitle;

			[UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Forms.Report.Definition.Report), "HtmlTitle")]
			public string HtmlTitle
			{
				get { return mHtmlTitle; }
				set
				{
					mHtmlTitle = value;
					NotifyAndValidate(ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.HtmlTitle));
				}
			}

			bool mIsPrivate;

			[UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Forms.Report.Definition.Report), "IsPrivate")]
			public bool IsPrivate
			{
				get
				{
					return mIsPrivate;
				}

				set
				{
					mIsPrivate = value;
					NotifyAndValidate(ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.IsPrivate));
				}
			}

			#region IExposeConnection Members

			/// <summary>
			/// Returns the connection passed to the constructor.
			/// </summary>
			public Data.Provider.Connection Connection
			{
				get { return this.mConnection; }
			}

			#endregion
		}
	}
}
