namespace Autodesk.Map.IM.Forms.Designer
{
    partial class Options : global::System.Windows.Forms.Form
    {
        
        //Form overrides dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.Button withEventsField__ButtonOK;
        internal virtual global::System.Windows.Forms.Button ButtonOK {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__ButtonOK; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                global::System.EventHandler value__ButtonOK = new global::System.EventHandler(ButtonOK_Click);
                if (withEventsField__ButtonOK != null) {
                    withEventsField__ButtonOK.Click -= value__ButtonOK;
                }
                withEventsField__ButtonOK = value;
                if (withEventsField__ButtonOK != null) {
                    withEventsField__ButtonOK.Click += value__ButtonOK;
                }
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelTitle;
        internal virtual global::System.Windows.Forms.Label LabelTitle {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelTitle; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelTitle = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextTitle;
        internal virtual global::System.Windows.Forms.TextBox TextTitle {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextTitle; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextTitle = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelTableName;
        internal virtual global::System.Windows.Forms.Label LabelTableName {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelTableName; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelTableName = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextTableName;
        internal virtual global::System.Windows.Forms.TextBox TextTableName {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextTableName; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextTableName = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelName;
        internal virtual global::System.Windows.Forms.Label LabelName {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelName; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelName = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextName;
        internal virtual global::System.Windows.Forms.TextBox TextName {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextName; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextName = value;
            }
        }
        private global::System.Windows.Forms.ComboBox withEventsField__ListToolBar;
        internal virtual global::System.Windows.Forms.ComboBox ListToolBar {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__ListToolBar; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__ListToolBar = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelToolBar;
        internal virtual global::System.Windows.Forms.Label LabelToolBar {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelToolBar; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelToolBar = value;
            }
        }
        private global::System.Windows.Forms.GroupBox withEventsField__GroupHelp;
        internal virtual global::System.Windows.Forms.GroupBox GroupHelp {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__GroupHelp; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__GroupHelp = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelHelpFilename;
        internal virtual global::System.Windows.Forms.Label LabelHelpFilename {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelHelpFilename; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelHelpFilename = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextHelpFilename;
        internal virtual global::System.Windows.Forms.TextBox TextHelpFilename {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextHelpFilename; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextHelpFilename = value;
            }
        }
        private global::System.Windows.Forms.GroupBox withEventsField__GroupSystem;
        internal virtual global::System.Windows.Forms.GroupBox GroupSystem {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__GroupSystem; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__GroupSystem = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TxtDefaultSortOrder;
        internal virtual global::System.Windows.Forms.TextBox TxtDefaultSortOrder {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TxtDefaultSortOrder; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TxtDefaultSortOrder = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelDefaultSortOrder;
        internal virtual global::System.Windows.Forms.Label LabelDefaultSortOrder {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelDefaultSortOrder; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelDefaultSortOrder = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelId;
        internal virtual global::System.Windows.Forms.Label LabelId {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelId; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelId = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextId;
        internal virtual global::System.Windows.Forms.TextBox TextId {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextId; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextId = value;
            }
        }
        private global::System.Windows.Forms.Button withEventsField__ButtonSortOrder;
        internal virtual global::System.Windows.Forms.Button ButtonSortOrder {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__ButtonSortOrder; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                global::System.EventHandler value__ButtonSortOrder = new global::System.EventHandler(ButtonSortOrder_Click);
                if (withEventsField__ButtonSortOrder != null) {
                    withEventsField__ButtonSortOrder.Click -= value__ButtonSortOrder;
                }
                withEventsField__ButtonSortOrder = value;
                if (withEventsField__ButtonSortOrder != null) {
                    withEventsField__ButtonSortOrder.Click += value__ButtonSortOrder;
                }
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextHelpContext;
        internal virtual global::System.Windows.Forms.TextBox TextHelpContext {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextHelpContext; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextHelpContext = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelHelpContext;
        internal virtual global::System.Windows.Forms.Label LabelHelpContext {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelHelpContext; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelHelpContext = value;
            }
        }
        private global::System.Windows.Forms.Label withEventsField__LabelHelpUrl;
        internal virtual global::System.Windows.Forms.Label LabelHelpUrl {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__LabelHelpUrl; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__LabelHelpUrl = value;
            }
        }
        private global::System.Windows.Forms.Button withEventsField__ButtonHelp;
        internal virtual global::System.Windows.Forms.Button ButtonHelp {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__ButtonHelp; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                global::System.EventHandler value__ButtonHelp = new global::System.EventHandler(ButtonHelp_Click);
                if (withEventsField__ButtonHelp != null) {
                    withEventsField__ButtonHelp.Click -= value__ButtonHelp;
                }
                withEventsField__ButtonHelp = value;
                if (withEventsField__ButtonHelp != null) {
                    withEventsField__ButtonHelp.Click += value__ButtonHelp;
                }
            }
        }
        private global::System.Windows.Forms.ErrorProvider withEventsField__ErrorProviderOptions;
        internal virtual global::System.Windows.Forms.ErrorProvider ErrorProviderOptions {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__ErrorProviderOptions; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__ErrorProviderOptions = value;
            }
        }
        private global::System.Windows.Forms.TextBox withEventsField__TextHelpUrl;
        internal virtual global::System.Windows.Forms.TextBox TextHelpUrl {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get { return withEventsField__TextHelpUrl; }
            [global::System.Diagnostics.DebuggerNonUserCode(), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set {
                withEventsField__TextHelpUrl = value;
            }
        }
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.ButtonOK = new global::System.Windows.Forms.Button();
            this.LabelTitle = new global::System.Windows.Forms.Label();
            this.TextTitle = new global::System.Windows.Forms.TextBox();
            this.LabelTableName = new global::System.Windows.Forms.Label();
            this.TextTableName = new global::System.Windows.Forms.TextBox();
            this.LabelName = new global::System.Windows.Forms.Label();
            this.TextName = new global::System.Windows.Forms.TextBox();
            this.ListToolBar = new global::System.Windows.Forms.ComboBox();
            this.LabelToolBar = new global::System.Windows.Forms.Label();
            this.GroupHelp = new global::System.Windows.Forms.GroupBox();
            this.TextHelpUrl = new global::System.Windows.Forms.TextBox();
            this.LabelHelpUrl = new global::System.Windows.Forms.Label();
            this.TextHelpContext = new global::System.Windows.Forms.TextBox();
            this.LabelHelpContext = new global::System.Windows.Forms.Label();
            this.TextHelpFilename = new global::System.Windows.Forms.TextBox();
            this.LabelHelpFilename = new global::System.Windows.Forms.Label();
            this.GroupSystem = new global::System.Windows.Forms.GroupBox();
            this.ButtonSortOrder = new global::System.Windows.Forms.Button();
            this.TextId = new global::System.Windows.Forms.TextBox();
            this.LabelId = new global::System.Windows.Forms.Label();
            this.LabelDefaultSortOrder = new global::System.Windows.Forms.Label();
            this.TxtDefaultSortOrder = new global::System.Windows.Forms.TextBox();
            this.ButtonHelp = new global::System.Windows.Forms.Button();
            this.ErrorProviderOptions = new global::System.Windows.Forms.ErrorProvider(this.components);
            this.GroupHelp.SuspendLayout();
            this.GroupSystem.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)this.ErrorProviderOptions).BeginInit();
            this.SuspendLayout();
            //
            //ButtonOK
            //
            this.ButtonOK.BackColor = global::System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            //
            //LabelTitle
            //
            resources.ApplyResources(this.LabelTitle, "LabelTitle");
            this.LabelTitle.Name = "LabelTitle";
            //
            //TextTitle
            //
            resources.ApplyResources(this.TextTitle, "TextTitle");
            this.TextTitle.Name = "TextTitle";
            //
            //LabelTableName
            //
            resources.ApplyResources(this.LabelTableName, "LabelTableName");
            this.LabelTableName.Name = "LabelTableName";
            //
            //TextTableName
            //
            this.TextTableName.BackColor = global::System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.TextTableName, "TextTableName");
            this.TextTableName.Name = "TextTableName";
            this.TextTableName.ReadOnly = true;
            //
            //LabelName
            //
            resources.ApplyResources(this.LabelName, "LabelName");
            this.LabelName.Name = "LabelName";
            //
            //TextName
            //
            this.TextName.BackColor = global::System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.TextName, "TextName");
            this.TextName.Name = "TextName";
            this.TextName.ReadOnly = true;
            //
            //ListToolBar
            //
            this.ListToolBar.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ListToolBar, "ListToolBar");
            this.ListToolBar.Name = "ListToolBar";
            //
            //LabelToolBar
            //
            resources.ApplyResources(this.LabelToolBar, "LabelToolBar");
            this.LabelToolBar.Name = "LabelToolBar";
            //
            //GroupHelp
            //
            this.GroupHelp.Controls.Add(this.TextHelpUrl);
            this.GroupHelp.Controls.Add(this.LabelHelpUrl);
            this.GroupHelp.Controls.Add(this.TextHelpContext);
            this.GroupHelp.Controls.Add(this.LabelHelpContext);
            this.GroupHelp.Controls.Add(this.TextHelpFilename);
            this.GroupHelp.Controls.Add(this.LabelHelpFilename);
            resources.ApplyResources(this.GroupHelp, "GroupHelp");
            this.GroupHelp.Name = "GroupHelp";
            this.GroupHelp.TabStop = false;
            //
            //TextHelpUrl
            //
            resources.ApplyResources(this.TextHelpUrl, "TextHelpUrl");
            this.TextHelpUrl.Name = "TextHelpUrl";
            //
            //LabelHelpUrl
            //
            resources.ApplyResources(this.LabelHelpUrl, "LabelHelpUrl");
            this.LabelHelpUrl.Name = "LabelHelpUrl";
            //
            //TextHelpContext
            //
            resources.ApplyResources(this.TextHelpContext, "TextHelpContext");
            this.TextHelpContext.Name = "TextHelpContext";
            //
            //LabelHelpContext
            //
            resources.ApplyResources(this.LabelHelpContext, "LabelHelpContext");
            this.LabelHelpContext.Name = "LabelHelpContext";
            //
            //TextHelpFilename
            //
            resources.ApplyResources(this.TextHelpFilename, "TextHelpFilename");
            this.TextHelpFilename.Name = "TextHelpFilename";
            //
            //LabelHelpFilename
            //
            resources.ApplyResources(this.LabelHelpFilename, "LabelHelpFilename");
            this.LabelHelpFilename.Name = "LabelHelpFilename";
            //
            //GroupSystem
            //
            this.GroupSystem.Controls.Add(this.ButtonSortOrder);
            this.GroupSystem.Controls.Add(this.ListToolBar);
            this.GroupSystem.Controls.Add(this.TextName);
            this.GroupSystem.Controls.Add(this.TextTableName);
            this.GroupSystem.Controls.Add(this.TextId);
            this.GroupSystem.Controls.Add(this.LabelId);
            this.GroupSystem.Controls.Add(this.LabelDefaultSortOrder);
            this.GroupSystem.Controls.Add(this.TxtDefaultSortOrder);
            this.GroupSystem.Controls.Add(this.LabelToolBar);
            this.GroupSystem.Controls.Add(this.TextTitle);
            this.GroupSystem.Controls.Add(this.LabelTableName);
            this.GroupSystem.Controls.Add(this.LabelName);
            this.GroupSystem.Controls.Add(this.LabelTitle);
            this.GroupSystem.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.GroupSystem, "GroupSystem");
            this.GroupSystem.Name = "GroupSystem";
            this.GroupSystem.TabStop = false;
            //
            //ButtonSortOrder
            //
            this.ButtonSortOrder.BackColor = global::System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.ButtonSortOrder, "ButtonSortOrder");
            this.ButtonSortOrder.Name = "ButtonSortOrder";
            this.ButtonSortOrder.UseVisualStyleBackColor = true;
            //
            //TextId
            //
            resources.ApplyResources(this.TextId, "TextId");
            this.TextId.Name = "TextId";
            this.TextId.ReadOnly = true;
            //
            //LabelId
            //
            resources.ApplyResources(this.LabelId, "LabelId");
            this.LabelId.Name = "LabelId";
            //
            //LabelDefaultSortOrder
            //
            resources.ApplyResources(this.LabelDefaultSortOrder, "LabelDefaultSortOrder");
            this.LabelDefaultSortOrder.Name = "LabelDefaultSortOrder";
            //
            //TxtDefaultSortOrder
            //
            this.TxtDefaultSortOrder.BackColor = global::System.Drawing.Color.White;
            resources.ApplyResources(this.TxtDefaultSortOrder, "TxtDefaultSortOrder");
            this.TxtDefaultSortOrder.Name = "TxtDefaultSortOrder";
            this.TxtDefaultSortOrder.ReadOnly = true;
            //
            //ButtonHelp
            //
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            //
            //ErrorProviderOptions
            //
            this.ErrorProviderOptions.ContainerControl = this;
            //
            //Options
            //
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.BackColor = global::System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ButtonHelp);
            this.Controls.Add(this.GroupSystem);
            this.Controls.Add(this.GroupHelp);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Options";
            this.GroupHelp.ResumeLayout(false);
            this.GroupHelp.PerformLayout();
            this.GroupSystem.ResumeLayout(false);
            this.GroupSystem.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)this.ErrorProviderOptions).EndInit();
            this.ResumeLayout(false);
        }
    }
}
