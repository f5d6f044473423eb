/*
 * Dialog control that shows a button whose caption and text color say whether documents are linked
 * to the current record. RefreshState counts rows in TB_FEATURE_DOCUMENT for the record's FID,
 * picks the available or unavailable text and color, and is run on record move, record update and
 * mode change. On the desktop a WinForms button fills the control, and on the web OnTBRender
 * writes an HTML input button whose click fires the WebButtonDoc event. Both click paths call
 * Dialog.ShowDocumentManager. mCurrentState and mCurrentColor carry the result of RefreshState to
 * the desktop button, the HTML output and DisplayValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls
{
     
	[DialogControl("LINK", 41)]
	public sealed class DocumentManager : Control
	{
		
		private System.Windows.Forms.Button _ButtonDoc;
		
		private System.Windows.Forms.Button ButtonDoc
		{
			get
			{
				return _ButtonDoc;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			
			set
			{
				// Moves the Click handler from the old button to the new one, so reassigning never
				// leaves it on a discarded button or attaches it twice.
				EventHandler handler = ButtonDoc_Click;
				System.Windows.Forms.Button buttonDoc = _ButtonDoc;
				if (buttonDoc != null)
				{
					buttonDoc.Click -= handler;
				}
				_ButtonDoc = value;
				buttonDoc = _ButtonDoc;
				if (buttonDoc != null)
				{
					buttonDoc.Click += handler;
				}
			}
		}
		
		private Autodesk.Map.IM.Forms.Events.WebEvent _WebButtonDoc;
		
		private Autodesk.Map.IM.Forms.Events.WebEvent WebButtonDoc
		{
			get
			{
				return _WebButtonDoc;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			
			set
			{
				// Same rebinding for the web event: Execute is detached from the previous WebEvent
				// before the new one is hooked.
				Autodesk.Map.IM.Forms.Events.WebEventHandler handler = WebButtonDoc_Execute;
				Autodesk.Map.IM.Forms.Events.WebEvent webButtonDoc = _WebButtonDoc;
				if (webButtonDoc != null)
				{
					webButtonDoc.Execute -= handler;
				}
				_WebButtonDoc = value;
				webButtonDoc = _WebButtonDoc;
				if (webButtonDoc != null)
				{
					webButtonDoc.Execute += handler;
				}
			}
		}

		/// <summary>
		/// Caption computed by RefreshState and returned as DisplayValue; it is empty before the
		/// first refresh and in GlobalUpdate and NoRecord modes.
		/// </summary>
		private string mCurrentState = "";

		/// <summary>
		/// Color string chosen by RefreshState; the desktop parses it with
		/// ColorTranslator.FromHtml, and the web writes it straight into the CSS color.
		/// </summary>
		private string mCurrentColor = "";

		[Category("Specific")]
		[Description("DescriptionAvailableValue")]
		[AttributeValidationRule("TB_GN_CONTROL", "TRUEVALUE")]
		[DbSerializable("TrueValue")]
		public string AvailableValue
		{
			get
			{
				return mAvailableValue;
			}
			// The value is trimmed, and blank or whitespace-only input falls back to the resource
			// text, so it is never empty. A "{0}" in it is filled with the document count by
			// RefreshState.
			set
			{
				mAvailableValue = value.Trim();
				if (Operators.CompareString(mAvailableValue, "", false) == 0)
				{
					mAvailableValue = My.Resources.Resources.DocumentsAvailable;
				}
			}
		}

		private string mAvailableValue;

		[Category("Specific")]
		[Description("DescriptionUnAvailableValue")]
		[AttributeValidationRule("TB_GN_CONTROL", "FALSEVALUE")]
		[DbSerializable("FalseValue")]
		public string UnAvailableValue
		{
			get
			{
				return mUnAvailableValue;
			}
			// Trimmed with the same fallback to a resource text. This text gets no "{0}"
			// substitution, since it is only used when the count is zero.
			set
			{
				mUnAvailableValue = value.Trim();
				if (Operators.CompareString(mUnAvailableValue, "", false) == 0)
				{
					mUnAvailableValue = My.Resources.Resources.NoDocumentsAvailable;
				}
			}
		}

		private string mUnAvailableValue;

		[Category("Specific")]
		[Description("DescriptionAvailableColor")]
		[ReadOnly(true)]
		[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ColorEditor", typeof(UITypeEditor))]
		[AttributeValidationRule("TB_GN_CONTROL", "FORECOLOR")]
		[DbSerializable("ForeColor")]
		public string AvailableColor
		{
			get
			{
				return mAvailableColor;
			}
			// Stored as given with no check here; a string FromHtml cannot parse is ignored by the
			// catch in RefreshState.
			set
			{
				mAvailableColor = value;
			}
		}

		private string mAvailableColor;

		[Category("Specific")]
		[Description("DescriptionUnAvailableColor")]
		[ReadOnly(true)]
		[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ColorEditor", typeof(UITypeEditor))]
		[AttributeValidationRule("TB_GN_CONTROL", "FORMULA")]
		[DbSerializable("Formula")]
		public string UnAvailableColor
		{
			get
			{
				return mUnAvailableColor;
			}
			// Persisted under the Formula name, not as a second fore color; the value is handled
			// exactly like AvailableColor.
			set
			{
				mUnAvailableColor = value;
			}
		}

		private string mUnAvailableColor;

		/// <summary>
		/// This base property and the next two are hidden from the property grid and pass straight
		/// through to the base.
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
		/// WebButtonDoc is created in every mode because OnTBRender needs its Guid. The WinForms
		/// button exists only on the desktop, and Dock Fill lets layout override its initial size.
		/// </summary>
		public DocumentManager()
		{
			WebButtonDoc = new Autodesk.Map.IM.Forms.Events.WebEvent();
			mCurrentState = "";
			mCurrentColor = "";
			mAvailableValue = My.Resources.Resources.DocumentsAvailable;
			mUnAvailableValue = My.Resources.Resources.NoDocumentsAvailable;
			mAvailableColor = "Green";
			mUnAvailableColor = "Black";
			if (IsDesktop)
			{
				ButtonDoc = new System.Windows.Forms.Button();
				ButtonDoc.Dock = System.Windows.Forms.DockStyle.Fill;
				ButtonDoc.Location = new Point(0, 0);
				ButtonDoc.Size = new Size(200, 80);
				ButtonDoc.TabIndex = 0;
				ButtonDoc.Text = "";
				Controls.Add(ButtonDoc);
			}
		}

		/// <summary>
		/// ButtonDoc is disposed only on the desktop, the only mode where the constructor created
		/// it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (IsDesktop)
			{
				ButtonDoc.Dispose();
			}
		}

		protected override void OnTBInitSupport(EventArgs e)
		{
			base.OnTBInitSupport(e);
			base.EnableCaptionSupport = false;
			base.EnableGridSupport = true;
			base.EnableWebSupport = true;
		}

		/// <summary>
		/// The designer shows a disabled placeholder button with a resource caption instead of the
		/// live control.
		/// </summary>
		protected override void OnTBDesignTimeInit(EventArgs e)
		{
			base.OnTBDesignTimeInit(e);
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			base.DesignTimeControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			base.DesignTimeControl.Controls.Add(button);
			button.Dock = System.Windows.Forms.DockStyle.Fill;
			button.BackColor = SystemColors.Control;
			button.Text = My.Resources.Resources.DocumentManager;
			button.Enabled = false;
		}

		protected override void OnTBInit(EventArgs e)
		{
			base.OnTBInit(e);
		}

		private void WebButtonDoc_Execute(object sender, WebEventArgs e)
		{
			ShowDialog();
		}

		private void ButtonDoc_Click(object sender, EventArgs e)
		{
			ShowDialog();
		}

		/// <summary>
		/// Recomputes the caption and color for the current record. If the count lookup fails for
		/// any reason (no FID control, a non-numeric value, a query error), the count becomes 0 and
		/// the unavailable text and color are shown.
		/// </summary>
		public void RefreshState()
		{
			mCurrentState = "";
			switch (base.Dialog.Mode)
			{
			case DialogMode.GlobalUpdate:
			case DialogMode.NoRecord:
				mCurrentState = "";
				break;
			default:
				long documentCount;
				try
				{
					// The parent id is read from the dialog's "FID" control and bound as :p1, so
					// only documents linked to this feature are counted.
					long parentFid = Conversions.ToLong(base.Dialog.Controls.Item("FID").ColumnValue);
					Autodesk.Map.IM.Data.Tools.ConnectionTools connectionTools = base.Dialog.ConnectionTools;
					object[] arguments = new object[1] { parentFid };
					documentCount = connectionTools.LngValue("select count(*) from TB_FEATURE_DOCUMENT where FID_PARENT=:p1", 0L, arguments);
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					documentCount = 0L;
					ProjectData.ClearProjectError();
				}
				if (documentCount == 0L)
				{
					mCurrentState = UnAvailableValue;
					mCurrentColor = UnAvailableColor;
				}
				else
				{
					// Example: with AvailableValue "{0} documents" and a count of 3, the caption
					// becomes "3 documents". Without the placeholder the text is used as is.
					if (AvailableValue.Contains("{0}"))
					{
						mCurrentState = string.Format(AvailableValue, documentCount);
					}
					else
					{
						mCurrentState = AvailableValue;
					}
					mCurrentColor = AvailableColor;
				}
				break;
			}
			// On the web only the fields are updated, and OnTBRender reads them. An unparsable
			// color string leaves the button's previous ForeColor in place.
			if (IsDesktop)
			{
				ButtonDoc.Text = mCurrentState;
				try
				{
					ButtonDoc.ForeColor = System.Drawing.ColorTranslator.FromHtml(mCurrentColor);
				}
				catch (System.Exception ex)
				{
					ProjectData.SetProjectError(ex);
					ProjectData.ClearProjectError();
				}
			}
		}

		private void ShowDialog()
		{
			Dialog.ShowDocumentManager();
		}

		/// <summary>
		/// Writes nothing in NoRecord mode. In other modes it writes an absolutely positioned input
		/// offset by the render origin; for example, Left 10 and e.x 5 give left:15px. In grid mode
		/// the position is dropped and only the width is kept.
		/// </summary>
		protected override void OnTBRender(RenderEventArgs e)
		{
			base.OnTBRender(e);
			Autodesk.Map.IM.Forms.Web.Stream stream = e.Stream;
			switch (base.Dialog.Mode)
			{
			case DialogMode.NoRecord:
				break;
			default:
			{
				int width = Width;
				string positionStyle = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; height:" + Conversions.ToString(Height) + "px;";
				if (base.Dialog.GridMode)
				{
					positionStyle = "";
				}
				stream.Append("<input type    = 'button' \r\n");
				stream.Append("     style   = '" + positionStyle + " Width:" + Conversions.ToString(width) + "px;font-family:arial; font-size:xx-small;z-index:1000;");
				// CompareString greater than zero holds for any non-empty string, so a color style
				// is written only when a color has been chosen.
				if (Operators.CompareString(mCurrentColor, "", false) > 0)
				{
					stream.Append("color:" + mCurrentColor + ";");
				}
				stream.Append("'\r\n");
				stream.Append("       name    = '" + Guid + "'\r\n");
				// The caption goes through Tools.ToHtml before it is placed inside the quoted
				// value attribute.
				stream.Append("       value   = '" + Autodesk.Map.IM.Forms.Tools.ToHtml(mCurrentState) + "'\r\n");
				// The click sends WebButtonDoc's Guid to Fire, which identifies the event whose
				// Execute handler opens the document manager.
				stream.Append("       onclick = \"javascript:Fire('" + WebButtonDoc.Guid + "')\"\r\n");
				stream.Append(">\r\n");
				break;
			}
			}
		}

		/// <summary>
		/// The record-moved and record-updated hooks only refresh, without calling the base, while
		/// the mode-change hook calls the base first.
		/// </summary>
		protected override void OnTBRecordMoved(RecordMovedEventArgs e)
		{
			RefreshState();
		}

		protected override void OnTBRecordUpdated(EventArgs e)
		{
			RefreshState();
		}

		protected override void OnTBModeChanged(EventArgs e)
		{
			base.OnTBModeChanged(e);
			RefreshState();
		}

		/// <summary>
		/// The button never takes a tab stop.
		/// </summary>
		public override bool HasTabStop
		{
			get
			{
				return false;
			}
		}

		public override string DisplayValue
		{
			get
			{
				return mCurrentState;
			}
		}

		/// <summary>
		/// Creates a backing DocumentManagerControl in the data dialog under a fresh GUID name,
		/// keeps it in mDataDocFormsControl and takes its ID as this control's Id.
		/// </summary>
		internal override void AddDatabaseEntry()
		{
			Autodesk.Map.IM.Data.Doc.Forms.DocumentManagerControl item = new Autodesk.Map.IM.Data.Doc.Forms.DocumentManagerControl(Dialog.DataDocFormsDialog);
			item.Name = System.Guid.NewGuid().ToString();
			Dialog.DataDocFormsDialog.Controls.Add(item);
			mDataDocFormsControl = item;
			Id = item.ID;
		}


		/// <summary>
		/// DesktopCheck runs first because ButtonDoc exists only when the constructor ran on the
		/// desktop.
		/// </summary>
		public System.Windows.Forms.Button DesktopControl
		{
			get
			{
				DesktopCheck();
				return ButtonDoc;
			}
		}
	}
}
