namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
	partial class ComboBoxDialog : global::System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private global::System.ComponentModel.IContainer components = null;

		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Lbl_BoundTable")]
		private global::System.Windows.Forms.Label _Lbl_BoundTable;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Lbl_BoundKeyColumn")]
		private global::System.Windows.Forms.Label _Lbl_BoundKeyColumn;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Lbl_BoundDisplayColumn")]
		private global::System.Windows.Forms.Label _Lbl_BoundDisplayColumn;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cbb_BoundTable")]
		private global::System.Windows.Forms.ComboBox _cbb_BoundTable;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cbb_BoundKeyColumn")]
		private global::System.Windows.Forms.ComboBox _cbb_BoundKeyColumn;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cbb_BoundDisplayColumn")]
		private global::System.Windows.Forms.ComboBox _cbb_BoundDisplayColumn;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cmb_OK")]
		private global::System.Windows.Forms.Button _cmb_OK;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cmb_Cancel")]
		private global::System.Windows.Forms.Button _cmb_Cancel;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Txt_BoundFilter")]
		private global::System.Windows.Forms.TextBox _Txt_BoundFilter;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Lbl_BoundFilter")]
		private global::System.Windows.Forms.Label _Lbl_BoundFilter;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Lbl_BoundOrderBy")]
		private global::System.Windows.Forms.Label _Lbl_BoundOrderBy;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cbb_BoundOrderBy")]
		private global::System.Windows.Forms.ComboBox _cbb_BoundOrderBy;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("GroupBox_Preview")]
		private global::System.Windows.Forms.GroupBox _GroupBox_Preview;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("ListPreView")]
		private global::System.Windows.Forms.ListBox _ListPreView;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("TextPreview")]
		private global::System.Windows.Forms.TextBox _TextPreview;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonPreview")]
		private global::System.Windows.Forms.Button _ButtonPreview;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("LabelDocument")]
		private global::System.Windows.Forms.Label _LabelDocument;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("ButtonHelp")]
		private global::System.Windows.Forms.Button _ButtonHelp;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("cbb_Document")]
		private global::System.Windows.Forms.ComboBox _cbb_Document;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ComboBoxDialog));
			this.cbb_BoundTable = new global::System.Windows.Forms.ComboBox();
			this.Lbl_BoundTable = new global::System.Windows.Forms.Label();
			this.Lbl_BoundKeyColumn = new global::System.Windows.Forms.Label();
			this.cbb_BoundKeyColumn = new global::System.Windows.Forms.ComboBox();
			this.cbb_BoundDisplayColumn = new global::System.Windows.Forms.ComboBox();
			this.Lbl_BoundDisplayColumn = new global::System.Windows.Forms.Label();
			this.cmb_OK = new global::System.Windows.Forms.Button();
			this.cmb_Cancel = new global::System.Windows.Forms.Button();
			this.Txt_BoundFilter = new global::System.Windows.Forms.TextBox();
			this.Lbl_BoundFilter = new global::System.Windows.Forms.Label();
			this.Lbl_BoundOrderBy = new global::System.Windows.Forms.Label();
			this.cbb_BoundOrderBy = new global::System.Windows.Forms.ComboBox();
			this.GroupBox_Preview = new global::System.Windows.Forms.GroupBox();
			this.ButtonPreview = new global::System.Windows.Forms.Button();
			this.TextPreview = new global::System.Windows.Forms.TextBox();
			this.ListPreView = new global::System.Windows.Forms.ListBox();
			this.LabelDocument = new global::System.Windows.Forms.Label();
			this.cbb_Document = new global::System.Windows.Forms.ComboBox();
			this.ButtonHelp = new global::System.Windows.Forms.Button();
			this.GroupBox_Preview.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbb_BoundTable
			// 
			resources.ApplyResources(this.cbb_BoundTable, "cbb_BoundTable");
			this.cbb_BoundTable.Name = "cbb_BoundTable";
			// 
			// Lbl_BoundTable
			// 
			resources.ApplyResources(this.Lbl_BoundTable, "Lbl_BoundTable");
			this.Lbl_BoundTable.Name = "Lbl_BoundTable";
			// 
			// Lbl_BoundKeyColumn
			// 
			resources.ApplyResources(this.Lbl_BoundKeyColumn, "Lbl_BoundKeyColumn");
			this.Lbl_BoundKeyColumn.Name = "Lbl_BoundKeyColumn";
			// 
			// cbb_BoundKeyColumn
			// 
			resources.ApplyResources(this.cbb_BoundKeyColumn, "cbb_BoundKeyColumn");
			this.cbb_BoundKeyColumn.Name = "cbb_BoundKeyColumn";
			this.cbb_BoundKeyColumn.Sorted = true;
			// 
			// cbb_BoundDisplayColumn
			// 
			resources.ApplyResources(this.cbb_BoundDisplayColumn, "cbb_BoundDisplayColumn");
			this.cbb_BoundDisplayColumn.Name = "cbb_BoundDisplayColumn";
			this.cbb_BoundDisplayColumn.Sorted = true;
			// 
			// Lbl_BoundDisplayColumn
			// 
			resources.ApplyResources(this.Lbl_BoundDisplayColumn, "Lbl_BoundDisplayColumn");
			this.Lbl_BoundDisplayColumn.Name = "Lbl_BoundDisplayColumn";
			// 
			// cmb_OK
			// 
			this.cmb_OK.BackColor = global::System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.cmb_OK, "cmb_OK");
			this.cmb_OK.Name = "cmb_OK";
			this.cmb_OK.UseVisualStyleBackColor = true;
			// 
			// cmb_Cancel
			// 
			this.cmb_Cancel.BackColor = global::System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.cmb_Cancel, "cmb_Cancel");
			this.cmb_Cancel.Name = "cmb_Cancel";
			this.cmb_Cancel.UseVisualStyleBackColor = true;
			// 
			// Txt_BoundFilter
			// 
			resources.ApplyResources(this.Txt_BoundFilter, "Txt_BoundFilter");
			this.Txt_BoundFilter.Name = "Txt_BoundFilter";
			// 
			// Lbl_BoundFilter
			// 
			resources.ApplyResources(this.Lbl_BoundFilter, "Lbl_BoundFilter");
			this.Lbl_BoundFilter.Name = "Lbl_BoundFilter";
			// 
			// Lbl_BoundOrderBy
			// 
			resources.ApplyResources(this.Lbl_BoundOrderBy, "Lbl_BoundOrderBy");
			this.Lbl_BoundOrderBy.BackColor = global::System.Drawing.Color.Transparent;
			this.Lbl_BoundOrderBy.Name = "Lbl_BoundOrderBy";
			// 
			// cbb_BoundOrderBy
			// 
			resources.ApplyResources(this.cbb_BoundOrderBy, "cbb_BoundOrderBy");
			this.cbb_BoundOrderBy.Name = "cbb_BoundOrderBy";
			this.cbb_BoundOrderBy.Sorted = true;
			// 
			// GroupBox_Preview
			// 
			this.GroupBox_Preview.Controls.Add(this.ButtonPreview);
			this.GroupBox_Preview.Controls.Add(this.TextPreview);
			this.GroupBox_Preview.Controls.Add(this.ListPreView);
			resources.ApplyResources(this.GroupBox_Preview, "GroupBox_Preview");
			this.GroupBox_Preview.Name = "GroupBox_Preview";
			this.GroupBox_Preview.TabStop = false;
			// 
			// ButtonPreview
			// 
			this.ButtonPreview.BackColor = global::System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.ButtonPreview, "ButtonPreview");
			this.ButtonPreview.Name = "ButtonPreview";
			this.ButtonPreview.UseVisualStyleBackColor = true;
			// 
			// TextPreview
			// 
			this.TextPreview.BackColor = global::System.Drawing.Color.White;
			this.TextPreview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.TextPreview, "TextPreview");
			this.TextPreview.Name = "TextPreview";
			// 
			// ListPreView
			// 
			this.ListPreView.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.ListPreView, "ListPreView");
			this.ListPreView.Name = "ListPreView";
			// 
			// LabelDocument
			// 
			resources.ApplyResources(this.LabelDocument, "LabelDocument");
			this.LabelDocument.Name = "LabelDocument";
			// 
			// cbb_Document
			// 
			resources.ApplyResources(this.cbb_Document, "cbb_Document");
			this.cbb_Document.Name = "cbb_Document";
			// 
			// ButtonHelp
			// 
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.ButtonHelp.Name = "ButtonHelp";
			this.ButtonHelp.UseVisualStyleBackColor = true;
			// 
			// ComboBoxDialog
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = global::System.Drawing.SystemColors.Control;
			this.Controls.Add(this.ButtonHelp);
			this.Controls.Add(this.cbb_Document);
			this.Controls.Add(this.GroupBox_Preview);
			this.Controls.Add(this.cbb_BoundOrderBy);
			this.Controls.Add(this.Txt_BoundFilter);
			this.Controls.Add(this.cmb_Cancel);
			this.Controls.Add(this.cmb_OK);
			this.Controls.Add(this.cbb_BoundDisplayColumn);
			this.Controls.Add(this.cbb_BoundKeyColumn);
			this.Controls.Add(this.cbb_BoundTable);
			this.Controls.Add(this.LabelDocument);
			this.Controls.Add(this.Lbl_BoundTable);
			this.Controls.Add(this.Lbl_BoundKeyColumn);
			this.Controls.Add(this.Lbl_BoundDisplayColumn);
			this.Controls.Add(this.Lbl_BoundOrderBy);
			this.Controls.Add(this.Lbl_BoundFilter);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ComboBoxDialog";
			this.ShowIcon = false;
			this.GroupBox_Preview.ResumeLayout(false);
			this.GroupBox_Preview.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal virtual global::System.Windows.Forms.Label Lbl_BoundTable
		{
			get
			{
				return this._Lbl_BoundTable;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Lbl_BoundTable = value;
			}
		}
		internal virtual global::System.Windows.Forms.Label Lbl_BoundKeyColumn
		{
			get
			{
				return this._Lbl_BoundKeyColumn;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Lbl_BoundKeyColumn = value;
			}
		}
		internal virtual global::System.Windows.Forms.Label Lbl_BoundDisplayColumn
		{
			get
			{
				return this._Lbl_BoundDisplayColumn;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Lbl_BoundDisplayColumn = value;
			}
		}
		internal virtual global::System.Windows.Forms.ComboBox cbb_BoundTable
		{
			get
			{
				return this._cbb_BoundTable;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_DropDownEventHandler = cbb_BoundTable_DropDown;
				System.EventHandler obj_SelectedIndexChangedEventHandler = cbb_BoundTable_SelectedIndexChanged;
				global::System.Windows.Forms.ComboBox obj;
				obj = this._cbb_BoundTable;
				if (obj != null)
				{
					obj.DropDown -= obj_DropDownEventHandler;
					obj.SelectedIndexChanged -= obj_SelectedIndexChangedEventHandler;
				}
				this._cbb_BoundTable = value;
				obj = this._cbb_BoundTable;
				if (obj != null)
				{
					obj.DropDown += obj_DropDownEventHandler;
					obj.SelectedIndexChanged += obj_SelectedIndexChangedEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.ComboBox cbb_BoundKeyColumn
		{
			get
			{
				return this._cbb_BoundKeyColumn;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_DropDownEventHandler = cbb_BoundKeyColumn_DropDown;
				System.EventHandler obj_SelectedIndexChangedEventHandler = cbb_BoundKeyColumn_SelectedIndexChanged;
				global::System.Windows.Forms.ComboBox obj;
				obj = this._cbb_BoundKeyColumn;
				if (obj != null)
				{
					obj.DropDown -= obj_DropDownEventHandler;
					obj.SelectedIndexChanged -= obj_SelectedIndexChangedEventHandler;
				}
				this._cbb_BoundKeyColumn = value;
				obj = this._cbb_BoundKeyColumn;
				if (obj != null)
				{
					obj.DropDown += obj_DropDownEventHandler;
					obj.SelectedIndexChanged += obj_SelectedIndexChangedEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.ComboBox cbb_BoundDisplayColumn
		{
			get
			{
				return this._cbb_BoundDisplayColumn;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_DropDownEventHandler = cbb_BoundDisplayColumn_DropDown;
				global::System.Windows.Forms.ComboBox obj;
				obj = this._cbb_BoundDisplayColumn;
				if (obj != null)
				{
					obj.DropDown -= obj_DropDownEventHandler;
				}
				this._cbb_BoundDisplayColumn = value;
				obj = this._cbb_BoundDisplayColumn;
				if (obj != null)
				{
					obj.DropDown += obj_DropDownEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.Button cmb_OK
		{
			get
			{
				return this._cmb_OK;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_ClickEventHandler = cmb_OK_Click;
				global::System.Windows.Forms.Button obj;
				obj = this._cmb_OK;
				if (obj != null)
				{
					obj.Click -= obj_ClickEventHandler;
				}
				this._cmb_OK = value;
				obj = this._cmb_OK;
				if (obj != null)
				{
					obj.Click += obj_ClickEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.Button cmb_Cancel
		{
			get
			{
				return this._cmb_Cancel;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_ClickEventHandler = cmb_Cancel_Click;
				global::System.Windows.Forms.Button obj;
				obj = this._cmb_Cancel;
				if (obj != null)
				{
					obj.Click -= obj_ClickEventHandler;
				}
				this._cmb_Cancel = value;
				obj = this._cmb_Cancel;
				if (obj != null)
				{
					obj.Click += obj_ClickEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.TextBox Txt_BoundFilter
		{
			get
			{
				return this._Txt_BoundFilter;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Txt_BoundFilter = value;
			}
		}
		internal virtual global::System.Windows.Forms.Label Lbl_BoundFilter
		{
			get
			{
				return this._Lbl_BoundFilter;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Lbl_BoundFilter = value;
			}
		}
		internal virtual global::System.Windows.Forms.Label Lbl_BoundOrderBy
		{
			get
			{
				return this._Lbl_BoundOrderBy;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Lbl_BoundOrderBy = value;
			}
		}
		internal virtual global::System.Windows.Forms.ComboBox cbb_BoundOrderBy
		{
			get
			{
				return this._cbb_BoundOrderBy;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_DropDownEventHandler = cbb_BoundOrderBy_DropDown;
				global::System.Windows.Forms.ComboBox obj;
				obj = this._cbb_BoundOrderBy;
				if (obj != null)
				{
					obj.DropDown -= obj_DropDownEventHandler;
				}
				this._cbb_BoundOrderBy = value;
				obj = this._cbb_BoundOrderBy;
				if (obj != null)
				{
					obj.DropDown += obj_DropDownEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.GroupBox GroupBox_Preview
		{
			get
			{
				return this._GroupBox_Preview;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._GroupBox_Preview = value;
			}
		}
		internal virtual global::System.Windows.Forms.ListBox ListPreView
		{
			get
			{
				return this._ListPreView;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._ListPreView = value;
			}
		}
		internal virtual global::System.Windows.Forms.TextBox TextPreview
		{
			get
			{
				return this._TextPreview;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._TextPreview = value;
			}
		}
		internal virtual global::System.Windows.Forms.Button ButtonPreview
		{
			get
			{
				return this._ButtonPreview;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_ClickEventHandler = ButtonPreview_Click;
				global::System.Windows.Forms.Button obj;
				obj = this._ButtonPreview;
				if (obj != null)
				{
					obj.Click -= obj_ClickEventHandler;
				}
				this._ButtonPreview = value;
				obj = this._ButtonPreview;
				if (obj != null)
				{
					obj.Click += obj_ClickEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.Label LabelDocument
		{
			get
			{
				return this._LabelDocument;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelDocument = value;
			}
		}
		internal virtual global::System.Windows.Forms.Button ButtonHelp
		{
			get
			{
				return this._ButtonHelp;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_ClickEventHandler = ButtonHelp_Click;
				global::System.Windows.Forms.Button obj;
				obj = this._ButtonHelp;
				if (obj != null)
				{
					obj.Click -= obj_ClickEventHandler;
				}
				this._ButtonHelp = value;
				obj = this._ButtonHelp;
				if (obj != null)
				{
					obj.Click += obj_ClickEventHandler;
				}
			}
		}
		internal virtual global::System.Windows.Forms.ComboBox cbb_Document
		{
			get
			{
				return this._cbb_Document;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				System.EventHandler obj_DropDownEventHandler = cbb_Document_DropDown;
				global::System.Windows.Forms.ComboBox obj;
				obj = this._cbb_Document;
				if (obj != null)
				{
					obj.DropDown -= obj_DropDownEventHandler;
				}
				this._cbb_Document = value;
				obj = this._cbb_Document;
				if (obj != null)
				{
					obj.DropDown += obj_DropDownEventHandler;
				}
			}
		}
	}
}
