using System.Runtime.InteropServices.ComTypes;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Basis
{
	public class BasisDocumentOptions : Autodesk.Map.IM.Forms.OptionPages.DocumentOptionPage
	{
		[System.Runtime.CompilerServices.AccessedThroughProperty("ListKeys")]
		private ListBox _ListKeys;

		[System.Runtime.CompilerServices.AccessedThroughProperty("LabelKeys")]
		private Label _LabelKeys;

		[System.Runtime.CompilerServices.AccessedThroughProperty("LabelDBUser")]
		private Label _LabelDBUser;

		[System.Runtime.CompilerServices.AccessedThroughProperty("LabelDocId")]
		private Label _LabelDocId;

		[System.Runtime.CompilerServices.AccessedThroughProperty("ListDMCodes")]
		private ListBox _ListDMCodes;

		[System.Runtime.CompilerServices.AccessedThroughProperty("LabelDMCodes")]
		private Label _LabelDMCodes;

		[System.Runtime.CompilerServices.AccessedThroughProperty("TextDBUser")]
		private Label _TextDBUser;

		[System.Runtime.CompilerServices.AccessedThroughProperty("TextDocId")]
		private Label _TextDocId;

		[System.Runtime.CompilerServices.AccessedThroughProperty("LabelVersion")]
		private Label _LabelVersion;

		[System.Runtime.CompilerServices.AccessedThroughProperty("TextVersion")]
		private Label _TextVersion;

		[System.Runtime.CompilerServices.AccessedThroughProperty("LabelTBSysVersion")]
		private Label _LabelTBSysVersion;

		[System.Runtime.CompilerServices.AccessedThroughProperty("GroupBoxMain")]
		private GroupBox _GroupBoxMain;

		[System.Runtime.CompilerServices.AccessedThroughProperty("Description")]
		private Label _Description;

		[System.Runtime.CompilerServices.AccessedThroughProperty("TextTBSysVersion")]
		private Label _TextTBSysVersion;

		internal virtual ListBox ListKeys
		{
			get
			{
				return this._ListKeys;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._ListKeys = value;
			}
		}

		internal virtual Label LabelKeys
		{
			get
			{
				return this._LabelKeys;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelKeys = value;
			}
		}

		internal virtual Label LabelDBUser
		{
			get
			{
				return this._LabelDBUser;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelDBUser = value;
			}
		}

		internal virtual Label LabelDocId
		{
			get
			{
				return this._LabelDocId;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelDocId = value;
			}
		}

		internal virtual ListBox ListDMCodes
		{
			get
			{
				return this._ListDMCodes;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._ListDMCodes = value;
			}
		}

		internal virtual Label LabelDMCodes
		{
			get
			{
				return this._LabelDMCodes;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelDMCodes = value;
			}
		}

		internal virtual Label TextDBUser
		{
			get
			{
				return this._TextDBUser;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._TextDBUser = value;
			}
		}

		internal virtual Label TextDocId
		{
			get
			{
				return this._TextDocId;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._TextDocId = value;
			}
		}

		internal virtual Label LabelVersion
		{
			get
			{
				return this._LabelVersion;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelVersion = value;
			}
		}

		internal virtual Label TextVersion
		{
			get
			{
				return this._TextVersion;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._TextVersion = value;
			}
		}

		internal virtual Label LabelTBSysVersion
		{
			get
			{
				return this._LabelTBSysVersion;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelTBSysVersion = value;
			}
		}

		internal virtual GroupBox GroupBoxMain
		{
			get
			{
				return this._GroupBoxMain;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._GroupBoxMain = value;
			}
		}

		internal virtual Label Description
		{
			get
			{
				return this._Description;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._Description = value;
			}
		}

		internal virtual Label TextTBSysVersion
		{
			get
			{
				return this._TextTBSysVersion;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._TextTBSysVersion = value;
			}
		}

        // The page's constructor, which the file lacked: the document's options dialog makes the page through it.
        public BasisDocumentOptions()
        {
            base.Load += BasisDocumentOptions_Load;
            InitializeComponent();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="disposing")]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BasisDocumentOptions));
			this.ListKeys = new ListBox();
			this.LabelKeys = new Label();
			this.LabelDBUser = new Label();
			this.LabelDocId = new Label();
			this.ListDMCodes = new ListBox();
			this.LabelDMCodes = new Label();
			this.TextDBUser = new Label();
			this.TextDocId = new Label();
			this.LabelVersion = new Label();
			this.TextVersion = new Label();
			this.LabelTBSysVersion = new Label();
			this.TextTBSysVersion = new Label();
			this.GroupBoxMain = new GroupBox();
			this.Description = new Label();
			// 
			// ListKeys
			// 
			resources.ApplyResources(this.ListKeys, "ListKeys");
			this.ListKeys.TabIndex = 12;
			// 
			// LabelKeys
			// 
			resources.ApplyResources(this.LabelKeys, "LabelKeys");
			this.LabelKeys.TabIndex = 11;
			this.LabelKeys.TabStop = true;
			// 
			// LabelDBUser
			// 
			resources.ApplyResources(this.LabelDBUser, "LabelDBUser");
			this.LabelDBUser.TabStop = true;
			// 
			// LabelDocId
			// 
			resources.ApplyResources(this.LabelDocId, "LabelDocId");
			this.LabelDocId.TabIndex = 5;
			this.LabelDocId.TabStop = true;
			// 
			// ListDMCodes
			// 
			resources.ApplyResources(this.ListDMCodes, "ListDMCodes");
			this.ListDMCodes.TabIndex = 14;
			// 
			// LabelDMCodes
			// 
			resources.ApplyResources(this.LabelDMCodes, "LabelDMCodes");
			this.LabelDMCodes.TabIndex = 13;
			this.LabelDMCodes.TabStop = true;
			// 
			// TextDBUser
			// 
			resources.ApplyResources(this.TextDBUser, "TextDBUser");
			this.TextDBUser.TabStop = true;
			// 
			// TextDocId
			// 
			resources.ApplyResources(this.TextDocId, "TextDocId");
			this.TextDocId.TabIndex = 6;
			this.TextDocId.TabStop = true;
			// 
			// LabelVersion
			// 
			resources.ApplyResources(this.LabelVersion, "LabelVersion");
			this.LabelVersion.TabIndex = 7;
			this.LabelVersion.TabStop = true;
			// 
			// TextVersion
			// 
			resources.ApplyResources(this.TextVersion, "TextVersion");
			this.TextVersion.TabIndex = 8;
			this.TextVersion.TabStop = true;
			// 
			// LabelTBSysVersion
			// 
			resources.ApplyResources(this.LabelTBSysVersion, "LabelTBSysVersion");
			this.LabelTBSysVersion.TabIndex = 9;
			this.LabelTBSysVersion.TabStop = true;
			// 
			// TextTBSysVersion
			// 
			resources.ApplyResources(this.TextTBSysVersion, "TextTBSysVersion");
			this.TextTBSysVersion.TabIndex = 10;
			this.TextTBSysVersion.TabStop = true;
			// 
			// GroupBoxMain
			// 
			this.GroupBoxMain.Controls.Add(this.LabelTBSysVersion);
			this.GroupBoxMain.Controls.Add(this.TextTBSysVersion);
			this.GroupBoxMain.Controls.Add(this.LabelVersion);
			this.GroupBoxMain.Controls.Add(this.TextVersion);
			this.GroupBoxMain.Controls.Add(this.LabelDocId);
			this.GroupBoxMain.Controls.Add(this.TextDocId);
			this.GroupBoxMain.Controls.Add(this.LabelDBUser);
			this.GroupBoxMain.Controls.Add(this.TextDBUser);
			this.GroupBoxMain.Controls.Add(this.LabelKeys);
			this.GroupBoxMain.Controls.Add(this.LabelDMCodes);
			this.GroupBoxMain.Controls.Add(this.ListDMCodes);
			this.GroupBoxMain.Controls.Add(this.ListKeys);
			this.GroupBoxMain.Controls.Add(this.Description);
			this.GroupBoxMain.Dock = DockStyle.Fill;
			resources.ApplyResources(this.GroupBoxMain, "GroupBoxMain");
			resources.ApplyResources(this.Description, "Description");
			this.ContainerName = "Description";
			// 
			// BasisDocumentOptions
			// 
			this.Controls.Add(this.GroupBoxMain);
			resources.ApplyResources(this, "$this");
		}

        private void BasisDocumentOptions_Load(object sender, System.EventArgs e)
		{
			this.ReLayoutUnderHiPPI();
			base.Text = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sCommon;
			this.GroupBoxMain.Text = base.Text;
			this.HelpContext = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.help_BasisDocumentOptions;
			this.HelpContext = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.help_BasisDocumentOptions;
			this.HelpUrl = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.help_BasisDocumentOptions;
			if (((Autodesk.Map.IM.Data.Provider.Connection)this.Document.Connection).EnterpriseMode)
			{
				TextDBUser.Text = ((Autodesk.Map.IM.Data.Provider.Connection)this.Document.Connection).Identifier.SafeConnectionString;
			}
			else
			{
				TextDBUser.Text = ((Autodesk.Map.IM.Data.Provider.Connection)this.Document.Connection).Identifier.ShortConnectionString;
			}
			TextDocId.Text = this.Document.Id;
			TextVersion.Text = this.Document.Connection.TBSysConnection.CurrentDataModelVersion.ToString();
			TextTBSysVersion.Text = this.Document.Connection.CurrentDataModelVersion.ToString();
			ListKeys.Items.Clear();
			var _with1 = this.Document;
			string i;
			foreach (object _item1 in _with1.Keys)
			{
				i = Conversions.ToString(_item1);
                ListKeys.Items.Add(i);
			}
			ListDMCodes.Items.Clear();
			var _with2 = this.Document;
			foreach (object _item2 in _with2.DMCodes)
			{
				i = Conversions.ToString(_item2);
				ListDMCodes.Items.Add(i);
			}

		}
	}
}
