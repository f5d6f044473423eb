/*
 * A form control that links a field of the current record to records of a detail table, with a
 * "..." jump button and a ">" projection button. On the desktop the two buttons are real WinForms
 * buttons. In web rendering they are HTML inputs whose onclick fires the Guid of a WebEvent. Both
 * routes reach JumpTo, which filters the detail table on the master value, or ProjectionJump,
 * which filters it on the whole current selection through an IN subquery. In Filter mode both
 * routes open the detail dialog as a filter dialog instead. The condition set through
 * SetFilterValue becomes an AND IN clause in FilterValue, and it is cleared whenever the mode
 * changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Specialized;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.My.Resources;
using cstype = Autodesk.Map.IM.Forms.Tools;

namespace Autodesk.Map.IM.Forms.DialogControls
{

	[DialogControl("REF", 21)]
	public sealed class Reference : Control
	{
		public event EventHandler FilterDialogClosing;
		/// <summary>
		/// Created once per instance and passed to Selection.CreateSelectionEntries on every
		/// projection, so repeated projections from the same control share one case id.
		/// </summary>
		private Guid mProjectionSelectionCaseId;
		private string mMasterFieldName;
		private string mDetailTable;
		private string mDetailFieldName;
		private string mDetailFilter;
		private string mDetailDocument;
		private bool mProjectionButton;
		private bool mReferenceButton;
		/// <summary>
		/// These web events are assigned only through the WebJumpTo and WebProjection properties,
		/// whose setters attach the Execute handlers.
		/// </summary>
		private Events.WebEvent _WebJumpTo;
		private Events.WebEvent _WebProjection;

		/// <summary>
		/// The string fields start as "" rather than null, because later code tests them against ""
		/// with CompareString to decide which filter parts and branches apply.
		/// </summary>
		public Reference()
		{
			mMasterFieldName = "";
			mDetailTable = "";
			mDetailFieldName = "";
			mDetailFilter = "";
			mDetailDocument = "";
			mProjectionButton = true;
			mReferenceButton = true;
			// Assigning through the properties rather than the backing fields is what subscribes
			// WebJumpTo_Execute and WebProjection_Execute.
			WebJumpTo = new Events.WebEvent();
			WebProjection = new Events.WebEvent();
			mFilterValue = "";
			mProjectionSelectionCaseId = System.Guid.NewGuid();

			// The buttons exist only on the desktop, so every other member that touches
			// mButtonJumpTo or mButtonProjection first checks IsDesktop.
			if (IsDesktop)
			{
				// Setting the properties also hooks Click, and MouseEnter for the jump button.
				mButtonJumpTo = new System.Windows.Forms.Button();
				mButtonProjection = new System.Windows.Forms.Button();
				mButtonJumpTo.Dock = DockStyle.Fill;
				mButtonJumpTo.Location = new System.Drawing.Point(0, 0);
				mButtonJumpTo.Name = "ButtonJumpTo";
				mButtonJumpTo.Size = new System.Drawing.Size(144, 40);
				mButtonJumpTo.TabIndex = 2;
				mButtonJumpTo.Text = "...";
				// The projection button is docked right at 16 px and the jump button fills the
				// rest; OnTBInit later changes this layout according to the two button flags.
				mButtonProjection.Dock = DockStyle.Right;
				mButtonProjection.Location = new System.Drawing.Point(144, 0);
				mButtonProjection.Name = "ButtonProjection";
				mButtonProjection.Size = new System.Drawing.Size(16, 40);
				mButtonProjection.TabIndex = 3;
				mButtonProjection.Text = ">";
				Controls.Add(mButtonJumpTo);
				Controls.Add(mButtonProjection);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// The same IsDesktop guard as in the constructor, since the buttons are null
			// elsewhere.
			if (this.IsDesktop)
			{
				this.mButtonJumpTo.Dispose();
				this.mButtonProjection.Dispose();
			}
		}

		private System.Windows.Forms.Button _mButtonJumpTo;
		internal System.Windows.Forms.Button mButtonJumpTo
		{
			get
			{
				return _mButtonJumpTo;
			}
			// Synchronized locks on the instance while handlers are moved. A new delegate for the
			// same method and target compares equal to the old one, so the -= removes the earlier
			// subscription before the new button is wired.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler clickHandler = new EventHandler(ButtonJumpTo_Click);
				EventHandler mouseEnterHandler = new EventHandler(ButtonJumpTo_MouseEnter);
				if (_mButtonJumpTo != null)
				{
					_mButtonJumpTo.Click -= clickHandler;
					_mButtonJumpTo.MouseEnter -= mouseEnterHandler;
				}
				_mButtonJumpTo = value;
				if (_mButtonJumpTo != null)
				{
					_mButtonJumpTo.Click += clickHandler;
					_mButtonJumpTo.MouseEnter += mouseEnterHandler;
				}
			}
		}


		private System.Windows.Forms.Button _mButtonProjection;

		internal System.Windows.Forms.Button mButtonProjection
		{
			get
			{
				return _mButtonProjection;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = new EventHandler(ButtonProjection_Click);
				if (_mButtonProjection != null)
				{
					_mButtonProjection.Click -= eventHandler;
				}
				_mButtonProjection = value;
				if (_mButtonProjection != null)
				{
					_mButtonProjection.Click += eventHandler;
				}
			}
		}

		/// <summary>
		/// Decides whether the "..." button is visible on the desktop and whether OnTBRender emits
		/// it at all.
		/// </summary>
		[DbSerializable("ReferenceButton")]
		[Description("DescriptionReferenceButton")]
		[Category("Specific")]
		[AttributeValidationRule("TB_GN_CONTROL", "REFERENCEBUTTON")]
		public bool ReferenceButton
		{
			get
			{
				return mReferenceButton;
			}
			set
			{
				mReferenceButton = value;
			}
		}

		/// <summary>
		/// Decides whether the "&gt;" button is shown and rendered; when it is shown alongside the
		/// "..." button, the "..." button gives up 20 px of width in web output.
		/// </summary>
		[DbSerializable("ProjectionButton")]
		[Description("DescriptionProjectionButton")]
		[Category("Specific")]
		[AttributeValidationRule("TB_GN_CONTROL", "PROJECTIONBUTTON")]
		public bool ProjectionButton
		{
			get
			{
				return mProjectionButton;
			}
			set
			{
				mProjectionButton = value;
			}
		}

		/// <summary>
		/// When non-empty, ShowDialog and ProjectionJump resolve the detail table inside this named
		/// document and build the projection through selection entries rather than an inline
		/// subquery.
		/// </summary>
		[DbSerializable("DetailDocument")]
		[Category("Specific")]
		[Description("DescriptionDetailDocumentRef")]
		[ReadOnly(true)]
		[System.ComponentModel.Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ReferenceEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[AttributeValidationRule("TB_GN_CONTROL", "DETAILDOCUMENT")]
		public string DetailDocument
		{
			get
			{
				return mDetailDocument;
			}
			set
			{
				mDetailDocument = value;
			}
		}

		/// <summary>
		/// An extra condition that JumpTo and ProjectionJump wrap in parentheses and AND onto the
		/// filter they build.
		/// </summary>
		[DbSerializable("DetailFilter")]
		[Category("Specific")]
		[Description("DescriptionDetailFilterRef")]
		[ReadOnly(true)]
		[System.ComponentModel.Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ReferenceEditor", typeof(System.Drawing.Design.UITypeEditor))]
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
		[Category("Specific")]
		[Description("DescriptionDetailFieldNameRef")]
		[ReadOnly(true)]
		[System.ComponentModel.Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ReferenceEditor", typeof(System.Drawing.Design.UITypeEditor))]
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

		[DbSerializable("DetailTable")]
		[Category("Specific")]
		[Description("DescriptionDetailTableRef")]
		[ReadOnly(true)]
		[System.ComponentModel.Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ReferenceEditor", typeof(System.Drawing.Design.UITypeEditor))]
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

		[DbSerializable("MasterFieldName")]
		[Category("Specific")]
		[Description("DescriptionMasterFieldNameRef")]
		[ReadOnly(true)]
		[System.ComponentModel.Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ReferenceEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[AttributeValidationRule("TB_GN_CONTROL", "MASTERFIELDNAME")]
		public string MasterFieldName
		{
			get
			{
				return mMasterFieldName;
			}
			set
			{
				mMasterFieldName = value;
			}
		}

		/// <summary>
		/// Hidden from the property grid; the value is still passed through to the base property.
		/// </summary>
		[Browsable(false)]
		public new string ToolTipText
		{
			get
			{
				return base.ToolTipText;
			}
			set
			{
				base.ToolTipText = value;
			}
		}

		[Browsable(false)]
		public new string NextControl
		{
			get
			{
				return base.NextControl;
			}
			set
			{
				base.NextControl = value;
			}
		}

		[Browsable(false)]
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
		/// Its Guid is the id that the rendered "..." input passes to Fire.
		/// </summary>
		private Events.WebEvent WebJumpTo
		{
			get
			{
				return _WebJumpTo;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				WebEventHandler webEventHandler = new WebEventHandler(WebJumpTo_Execute);
				if (_WebJumpTo != null)
				{
					_WebJumpTo.Execute -= webEventHandler;
				}
				_WebJumpTo = value;
				if (_WebJumpTo != null)
				{
					_WebJumpTo.Execute += webEventHandler;
				}
			}
		}


		private Events.WebEvent WebProjection
		{
			get
			{
				return _WebProjection;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				WebEventHandler webEventHandler = new WebEventHandler(WebProjection_Execute);
				if (_WebProjection != null)
				{
					_WebProjection.Execute -= webEventHandler;
				}
				_WebProjection = value;
				if (_WebProjection != null)
				{
					_WebProjection.Execute += webEventHandler;
				}
			}
		}


		protected override void OnTBInitSupport(EventArgs e)
		{
			base.OnTBInitSupport(e);
			this.EnableFilterSupport = true;
			this.EnableCaptionSupport = true;
			this.EnableGridSupport = true;
			this.EnableWebSupport = true;
		}

		protected override void OnTBDesignTimeInit(EventArgs e)
		{
			base.OnTBDesignTimeInit(e);
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			this.DesignTimeControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.DesignTimeControl.Controls.Add(button);
			button.Dock = System.Windows.Forms.DockStyle.Fill;
			button.BackColor = System.Drawing.SystemColors.Control;
			button.Text = "...";
			button.Enabled = false;
		}

		/// <summary>
		/// If the master field is not one of the dialog's controls, the control is marked invalid;
		/// JumpTo and ProjectionJump both do nothing unless IsValid.
		/// </summary>
		protected override void OnTBInit(EventArgs e)
		{
			base.OnTBInit(e);
			if (!this.Dialog.Controls.Contains(this.MasterFieldName))
			{
				this.SetInvalid("Database Column {0} for Table {1} not found", this.MasterFieldName, this.Dialog.TableName);
			}
			if (this.IsDesktop)
			{
				this.mButtonJumpTo.Visible = this.ReferenceButton;
				this.mButtonProjection.Visible = this.ProjectionButton;
				// With the "..." button hidden, the projection button takes the whole area.
				// Otherwise it goes back to the right edge at 16 px, rescaled for high DPI.
				if (!this.ReferenceButton)
				{
					this.mButtonProjection.Dock = DockStyle.Fill;
				}
				else
				{
					this.mButtonProjection.Dock = DockStyle.Right;
					this.mButtonProjection.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
				}
			}
		}

		private void WebJumpTo_Execute(object sender, WebEventArgs e)
		{
			JumpTo();
		}

		private void ButtonJumpTo_Click(object sender, EventArgs e)
		{
			JumpTo();
		}

		/// <summary>
		/// Example: DetailFieldName PARENT_ID and a numeric master value 42 give "PARENT_ID=42". A
		/// Varchar2, Date, Boolean, Link or Guid column wraps the ToSQLValue result in quotes
		/// instead.
		/// </summary>
		private void JumpTo()
		{
			if (IsValid)
			{
				string filter;
				string value = this.Dialog.Controls[this.MasterFieldName].Value;
				// CompareString > 0 holds for any non-empty string. An empty master value leaves
				// the filter empty, so the detail table opens unfiltered and DetailFilter is not
				// applied.
				if (Operators.CompareString(value, "", false) > 0)
				{
					DataType type = this.Dialog.Controls[this.MasterFieldName].ColumnDefinition.Type;
					if (type == DataType.Varchar2 || type == DataType.Date || type == DataType.Boolean || type == DataType.Link || type == DataType.Guid)
					{
						filter = this.DetailFieldName + "='" + cstype.ToSQLValue(value) + "'";
					}
					else
					{
						filter = this.DetailFieldName + "=" + value;
					}
					if (Operators.CompareString(this.DetailFilter, "", false) > 0)
					{
						filter = filter + " AND (" + this.DetailFilter + ")";
					}
				}
				else
				{
					filter = "";
				}
				this.ShowDialog(filter);
				// After showing the detail dialog, it hands the master value, even when empty, to
				// the detail field's ValueRelation. This happens only if the application has a
				// dialog for DetailTable that contains that field.
				Dialog dialog = this.Dialog.ApplicationObject.Dialogs[this.DetailTable];
				if (dialog != null && dialog.Controls.Contains(this.DetailFieldName))
				{
					dialog.Controls[this.DetailFieldName].ValueRelation = value;
				}
			}
		}

		private void WebProjection_Execute(object sender, WebEventArgs e)
		{
			ProjectionJump();
		}

		private void ButtonProjection_Click(object sender, EventArgs e)
		{
			ProjectionJump();
		}

		private void ProjectionJump()
		{
			if (IsValid)
			{
				// Uses the current dialog's filter, so the projection covers every record selected
				// there. "(1=1)" keeps the WHERE clause valid when there is no filter.
				string filter = this.Dialog.Filter;
				if (Operators.CompareString(filter, "", false) == 0)
				{
					filter = "(1=1)";
				}
				if (Operators.CompareString(this.DetailDocument, "", false) == 0)
				{
					// With DetailFieldName FID, MasterFieldName ID, table T and no filter, this
					// gives "FID in (select ID from T a where (1=1))". The detail filter applies
					// to the detail records, outside the subquery.
					filter = this.DetailFieldName + " in (select " + this.MasterFieldName + " from " + this.Dialog.TableName + " a where " + filter + ")";
					if (Operators.CompareString(this.DetailFilter, "", false) > 0)
					{
						filter = "( " + filter + ") AND (" + this.DetailFilter + ")";
					}
				}
				else
				{
					// A named detail document that is not loaded stops here with a message, and no
					// dialog is opened.
					if (!this.Dialog.Document.Documents.Contains(this.DetailDocument))
					{
						Application.MessageBox(string.Format(Resources.ControlNotFoundInForm, this.DetailTable, this.DetailDocument), Resources.Information);
						return;
					}
					Document document = this.Dialog.Document.Documents[this.DetailDocument];
					string selectSql = "select " + this.MasterFieldName + " from " + this.Dialog.TableName + " a where " + filter;
					// The selection for the current records is registered under
					// mProjectionSelectionCaseId. The returned string is placed inside IN (...) as
					// the subquery for DetailFieldName.
					filter = Selection.CreateSelectionEntries(this.Dialog.Document, document, selectSql, this.mProjectionSelectionCaseId);
					filter = this.DetailFieldName + " in (" + filter + ")";
					if (Operators.CompareString(this.DetailFilter, "", false) > 0)
					{
						filter = "( " + filter + ") AND (" + this.DetailFilter + ")";
					}
				}
				this.ShowDialog(filter);
			}
		}

		/// <summary>
		/// In Filter mode the filter argument is ignored and the detail dialog opens as a filter
		/// dialog. Outside that mode nothing happens when DetailTable is empty.
		/// </summary>
		private void ShowDialog(string filter)
		{
			if (this.Dialog.Mode == DialogMode.Filter)
			{
				this.ShowFilterDialog();
				return;
			}
			if (Operators.CompareString(this.DetailTable, "", false) != 0)
			{
				if (Operators.CompareString(this.DetailDocument, "", false) == 0)
				{
					if (this.Dialog.Document.ConnectionTools.ObjectExists(this.DetailTable))
					{
						Dialog dialog = this.Dialog.Document.Dialogs[this.DetailTable];
						dialog.Opener = this.Dialog;
						dialog.Show(filter);
						return;
					}
					// Whether or not DetailTable is a feature class, the table is missing or
					// unreadable here. The message for a feature class depends on whether the
					// Select privilege is missing.
					if (this.Dialog.Connection.FeatureClasses.Contains(DetailTable))
					{
						if (!this.Dialog.Connection.Privileges[DetailTable].Contains(PrivilegeType.Select))
						{
							this.Application.MessageBox(string.Format(Resources.SelectPrivilegesMissingForDialog, DetailTable));
						}
						else
						{
							this.Application.MessageBox(string.Format(Resources.TableNotFoundCheckSettings, DetailTable));
						}
					}
					else
					{
						this.Application.MessageBox(string.Format(Resources.TableNotFoundCheckSettings, DetailTable));
					}
					return;
				}
				// If DetailDocument names a document that is not loaded, control falls to the
				// application-level dialog lookup. When that lookup returns null, the click does
				// nothing.
				if (this.Dialog.Document.Documents.Contains(this.DetailDocument))
				{
					Document document = this.Dialog.Document.Documents[this.DetailDocument];
					if (document.ConnectionTools.ObjectExists(this.DetailTable))
					{
						document.OpenDialog(this.DetailTable, filter);
						return;
					}
					this.Application.MessageBox(string.Format(Resources.TableNotFoundCheckSettings, DetailTable));
					return;
				}
				else
				{
					Dialog tableDialog = this.Dialog.ApplicationObject.Dialogs[this.DetailTable];
					if (tableDialog != null)
					{
						tableDialog.Show(filter);
						return;
					}
				}
			}
		}

		/// <summary>
		/// HTML is emitted only in ReferenceRecord and Filter modes. Outside grid mode a
		/// right-aligned caption paragraph is written first, ending 5 px left of the control.
		/// </summary>
		protected override void OnTBRender(RenderEventArgs e)
		{
			base.OnTBRender(e);
			Stream stream = e.Stream;
			switch (this.Dialog.Mode)
			{
				case DialogMode.ReferenceRecord:
				case DialogMode.Filter:
					if (!this.Dialog.GridMode)
					{
						stream.Append("<p \r\n");
						stream.Append(Strings.Join(new string[]
						{
							"       style   = 'position:absolute; left:0px; top:",
							Conversions.ToString(Top + e.y),
							"px; width:",
							Conversions.ToString(Left + e.x - 5),
							"px; font-family:arial,verdana; font-size:xx-small; text-align:right; z-index:900;'>\r\n"
						}, ""));
						stream.Append(cstype.ToHtml(this.Caption) + "\r\n");
						stream.Append("</p>\r\n");
					}
					// Example: Width 100 with both buttons gives an 80 px "..." input at Left+e.x
					// and a 20 px ">" input at Left+e.x+80. With only one button, it takes the
					// full 100 px.
					if (this.ReferenceButton)
					{
						int referenceWidth;
						if (this.ProjectionButton)
						{
							referenceWidth = this.Width - 20;
						}
						else
						{
							referenceWidth = this.Width;
						}
						string referenceStyle = Strings.Join(new string[]
						{
							"position:absolute; left:",
							Conversions.ToString(Left + e.x),
							"px; top:",
							Conversions.ToString(Top + e.y),
							"px; height:",
							Conversions.ToString(Height),
							"px; width:",
							Conversions.ToString(referenceWidth),
							"px;"
						}, "");
						// Grid mode discards the absolute position and uses percentage widths, 40%
						// when both buttons are present.
						if (this.Dialog.GridMode)
						{
							if (this.ProjectionButton)
							{
								referenceStyle = "width:40%;";
							}
							else
							{
								referenceStyle = "width:100%;";
							}
						}
						stream.Append("<input type    = 'button' \r\n");
						stream.Append(string.Concat(new string[]
						{
							"       style   = '",
							referenceStyle,
							"font-family:arial; font-size:xx-small;z-index:1000;'\r\n"
						}));
						// The "..." input is named with the control's Guid and the ">" input with
						// the WebProjection Guid. The onclick of each passes the Guid of the
						// WebEvent whose Execute handler is attached in its property setter.
						stream.Append("       name    = '" + this.Guid + "'\r\n");
						stream.Append("       value   = '...'\r\n");
						stream.Append("       onclick = \"javascript:Fire('" + this.WebJumpTo.Guid + "')\"\r\n");
						stream.Append("/>\r\n");
					}
					if (this.ProjectionButton)
					{
						int projectionLeft;
						int width;
						if (this.ReferenceButton)
						{
							projectionLeft = this.Left + e.x + this.Width - 20;
							width = 20;
						}
						else
						{
							projectionLeft = this.Left + e.x;
							width = this.Width;
						}
						string projectionStyle = "position:absolute; left:" + Conversions.ToString(projectionLeft) + "px; top:" + Conversions.ToString(this.Top + e.y) + "px; height:" + Conversions.ToString(this.Height) + "px; width:" + Conversions.ToString(width) + "px;";
						if (this.Dialog.GridMode)
						{
							if (this.ReferenceButton)
							{
								projectionStyle = "width:40%;";
							}
							else
							{
								projectionStyle = "width:100%;";
							}
						}
						stream.Append("<input type    = 'button' \r\n");
						stream.Append(string.Concat(new string[]
						{
							"       style   = '",
							projectionStyle,
							"font-family:arial; font-size:xx-small;z-index:1000;'\r\n"
						}));
						stream.Append("       name    = '" + this.WebProjection.Guid + "'\r\n");
						stream.Append("       value   = '>'\r\n");
						stream.Append("       onclick = \"javascript:Fire('" + this.WebProjection.Guid + "')\"\r\n");
						stream.Append("/>");
						return;
					}
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Always false, so the control is never a tab stop.
		/// </summary>
		public override bool HasTabStop
		{
			get
			{
				bool result = false;
				return result;
			}
		}

		/// <summary>
		/// Stores the raw detail-table condition and shows it in the tooltip, or clears the tooltip
		/// when it is empty. It then raises FilterDialogClosing with null event args.
		/// </summary>
		internal void SetFilterValue(string value, string displayValue)
		{
			this.mFilterValue = value;
			if (Operators.CompareString(value, "", false) > 0)
			{
				this.ToolTipText = "Filter\r\n" + displayValue;
			}
			else
			{
				this.ToolTipText = "";
			}
			if (this.FilterDialogClosing != null)
			{
				this.FilterDialogClosing(this, null);
			}
		}

		/// <summary>
		/// Example: stored condition STATUS=1, master ID, detail field FID, table T give " AND ( ID
		/// IN (select FID from T WHERE STATUS=1 ))". The leading AND lets callers append it
		/// directly; an empty condition stays "".
		/// </summary>
		public override string FilterValue
		{
			get
			{
				string filter = this.mFilterValue;
				if (Operators.CompareString(filter, "", false) > 0)
				{
					filter = " AND ( " + this.MasterFieldName + " IN (select " + this.DetailFieldName + " from " + this.DetailTable + " WHERE " + filter + " ))";
				}
				return filter;
			}
		}

		private void ShowFilterDialog()
		{
			if (Operators.CompareString(this.DetailTable, "", false) != 0)
			{
				// Passes this control to the detail dialog; that dialog must exist in the
				// document's Dialogs for DetailTable.
				this.Dialog.Document.Dialogs[this.DetailTable].ShowAsFilterDialog(this);
			}
		}

		private string mFilterValue;
		/// <summary>
		/// Changing the dialog mode drops any stored filter condition and its tooltip, so
		/// FilterValue returns "" until SetFilterValue is called again.
		/// </summary>
		protected override void OnTBModeChanged(EventArgs e)
		{
			base.OnTBModeChanged(e);
			this.mFilterValue = "";
			this.ToolTipText = "";
		}

		/// <summary>
		/// Always empty; the control shows no value of its own.
		/// </summary>
		public override string DisplayValue
		{
			get
			{
				string result = "";
				return result;
			}
		}

		private void ButtonJumpTo_MouseEnter(object sender, EventArgs e)
		{
			this.SetToolTip(this.mButtonJumpTo);
		}

		/// <summary>
		/// Creates a backing ReferenceControl with a fresh Guid name and adds it to the data-doc
		/// dialog. It keeps the ReferenceControl and takes its ID as this control's Id.
		/// </summary>
		internal override void AddDatabaseEntry()
		{
			var control = new ReferenceControl(this.Dialog.DataDocFormsDialog);
			control.Name = System.Guid.NewGuid().ToString();
			this.Dialog.DataDocFormsDialog.Controls.Add(control);
			this.mDataDocFormsControl = control;
			base.Id = control.ID;
		}

		private Autodesk.Map.IM.Forms.DialogControls.Desktop.Reference mDesktop;
		/// <summary>
		/// Runs DesktopCheck on every access. The wrapper is created on first use and the same
		/// instance is returned after that.
		/// </summary>
		public Autodesk.Map.IM.Forms.DialogControls.Desktop.Reference Desktop
		{
			get
			{
				this.DesktopCheck();
				if (mDesktop == null)
				{
					mDesktop = new Autodesk.Map.IM.Forms.DialogControls.Desktop.Reference(this);
				}
				return mDesktop;
			}
		}

	}

}
