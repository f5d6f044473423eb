/*
 * Lets the user choose which related entities are gathered, in three groups: children (dependents,
 * attachments, library contents), parents (none, direct or all, plus related documentation) and
 * links by entity class, each behind a drop-down check button with a popup. Two settings objects
 * are kept. A working copy is edited by the popups and written to application preferences. The
 * caller's object gets a group's options copied in while that group's button is checked and
 * cleared when it is not. Initialize must run before anything else: it stores the connection,
 * loads preferences, builds tooltips and starts a background thumbnail load.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    internal partial class RelationshipGatheringSettingsControl : UserControl
    {

        /// <summary>
        /// Held by reference, not copied; CopyXOptions and ClearXOptions change this caller-owned
        /// object in place, and the RelationshipGatheringSettings property hands out this same
        /// instance.
        /// </summary>
        RelationshipGatheringSettings m_settingsActual; // the object we should be updating
        /// <summary>
        /// Popups read and write this copy whether or not their group is checked, so options chosen
        /// earlier are kept while a group is switched off and come back when it is switched on
        /// again.
        /// </summary>
        RelationshipGatheringSettings m_settingsPersist; // will persist to preferences when selected by end user

        Connection m_conn; // vault connection
        /// <summary>
        /// Each dirty flag is cleared when its popup opens, so a popup closed without edits leaves
        /// the working settings untouched.
        /// </summary>
        bool m_linkOptionDirty = false;     // this is set to true when the user checks any option in the Links menu.  
        bool m_parentOptionDirty = false;   // this is set to true when the user checks any option in the Parents menu  
        bool m_childOptionDirty = false;    // this is set to true when the user checks any option in the Children menu
        string m_sectionKey;                // key the store the settings under in the user preferences
        /// <summary>
        /// Raised while a popup loads stored values into its editors, so those programmatic Checked
        /// changes are not counted as user edits.
        /// </summary>
        bool m_lockNotifications = false;   //if true prevents constant updating to events (used when custom controls are open)

        /// <summary>
        /// Value names within m_sectionKey in ApplicationPreferences; renaming one leaves earlier
        /// saved values unread, and the working settings' current values are used as defaults
        /// instead.
        /// </summary>
        const string PropertyIncludeAttachments = "IncludeAttachments";
        const string PropertyIncludeChildren = "IncludeChildren";
        const string PropertyIncludeHidden = "IncludeHidden";
        const string PropertyIncludeLibrary = "IncludeLibrary";
        const string PropertyIncludeParents = "IncludeParents";
        const string PropertyIncludeRelatedDocs = "IncludeRelatedDocs";
        const string PropertyRecurseChildren = "RecurseChildren";   
        const string PropertyRecurseParents = "RecurseParents";
        const string PropertyReleaseBiased = "ReleaseBiased";
        const string PropertyIncludeLinks = "IncludeLinks";
        const string PropertyLinkTypesToInclude = "LinkTypesToInclude";
        const string PropertyLinkTypesToExclude = "LinkTypesToExclude";
        /// <summary>
        /// These three names store the checked state of the child, parent and link buttons rather
        /// than any gathering option.
        /// </summary>
        const string PropertyChildrenOptionsEnabled = "ChildrenOptionsEnabled";
        const string PropertyParentOptionsEnabled = "ParentOptionsEnabled";
        const string PropertyLinkOptionsEnabled = "LinkOptionsEnabled";

        /// <summary>
        /// Raised after the caller's settings have been updated for that group, including once per
        /// group during Initialize through LoadPreferences.
        /// </summary>
        public event EventHandler ChildGatheringOptionsChanged;
        public event EventHandler ParentGatheringOptionsChanged;
        public event EventHandler LinkGatheringOptionsChanged;

        /// <summary>
        /// Builds a RelationshipGatheringSettings Control
        /// </summary>
        public RelationshipGatheringSettingsControl()
        {
            // The control stays disabled until Initialize receives a non-null settings object.
            InitializeComponent();

            // With the default theme the popup close buttons are made flat and transparent; any
            // other theme keeps them but swaps the three button images for themed ones.
            if (WinFormsTheme.Instance.IsDefault)
            {
                // Sets the background colors for the buttons
                this.BackColor = SystemColors.Control;
                buttonCloseChildrenContainer.Properties.Appearance.BackColor = Color.Transparent;
                buttonCloseChildrenContainer.Properties.BorderStyle = BorderStyles.UltraFlat;
                buttonCloseChildrenContainer.Properties.ButtonsStyle = BorderStyles.UltraFlat;
                buttonCloseParentsContainer.Properties.Appearance.BackColor = Color.Transparent;
                buttonCloseParentsContainer.Properties.BorderStyle = BorderStyles.UltraFlat;
                buttonCloseParentsContainer.Properties.ButtonsStyle = BorderStyles.UltraFlat;
                buttonCloseLinksContainer.Properties.Appearance.BackColor = Color.Transparent;
                buttonCloseLinksContainer.Properties.BorderStyle = BorderStyles.UltraFlat;
                buttonCloseLinksContainer.Properties.ButtonsStyle = BorderStyles.UltraFlat;
            }
            else
            {
                childOptionsDropDownButton.Image = ImageResources.GetImage(ImageResources.ImageIds48.IncludeChildren);
                parentOptionsDropDownButton.Image = ImageResources.GetImage(ImageResources.ImageIds48.IncludeParents);
                linkOptionsDropDownButton.Image = ImageResources.GetImage(ImageResources.ImageIds48.IncludeLinks);
            }
            
            this.Enabled = false;
        }


        /// <summary>
        /// Needs a non-null connection, since its ConfigurationManager is read directly; the
        /// settings object is stored as given and a separate working copy is built from it.
        /// </summary>
        public void Initialize(Connection conn, string persistentSectionKey, RelationshipGatheringSettings settings, IEnumerable<IEntity> entitiesToGatherFor)
        {

            // Makes the selected-objects picture a square whose side matches the drop-down
            // button's height.
            Size buttonSize = childOptionsDropDownButton.GetButtonSize(true);

            pictureBoxSelectedObjects.Height = buttonSize.Height;
            pictureBoxSelectedObjects.Width = buttonSize.Height;

            //Set all popups to use the same font as the rest of the control instead
            //of the default popup font
            foreach (Control c in popupControlContainerParents.Controls)
            {
                // Popup children get the control's font, otherwise they show the default popup
                // font.
                c.Font = Font;
            }
            foreach ( Control c in popupControlContainerChildren.Controls )
            {
                c.Font = Font;
            }
            foreach ( Control c in popupControlContainerLinks.Controls )
            {
                c.Font = Font;
            }

            //get rid of focus issue
            this.BeginInvoke(new MethodInvoker(delegate
            {
                childOptionsDropDownButton.Focus();
            }));


            m_settingsActual = settings;
            m_settingsPersist = new RelationshipGatheringSettings(m_settingsActual);

            m_conn = conn;
            m_sectionKey = persistentSectionKey;
            // A null settings object leaves the whole control disabled.
            this.Enabled = ( m_settingsActual != null );

            bool bSupportsVersions = conn.ConfigurationManager.SupportsRevisions;

            // determine whether "Include linked files" option should be shown based on version support
            // and whether any of the entities are containers
            bool bSupportsLinkedFiles = bSupportsVersions && entitiesToGatherFor != null && entitiesToGatherFor.Any( e => e.EntityClass.IsContainer );
            this.linkOptionsDropDownButton.Visible = bSupportsVersions && bSupportsLinkedFiles;

            // Must come after m_conn and m_settingsPersist are set, because it filters saved link
            // ids through the connection and writes into the working copy; the tooltips below read
            // the button states it sets.
            LoadPreferences( m_sectionKey );


            // set own tool tips
            setIncludeChildrenToolTips();
            setIncludeParentsToolTips();
            setIncludeLinksToolTips();

            List<string> targetedObjects = new List<string>();
            StringBuilder tooltipNames = new StringBuilder();
            // The selected-objects tooltip has one bullet for no targets, one count bullet above
            // five targets, or one bullet per target; for example seven entities give a single
            // line built from ToolTipObjectCount with 7.
            if ( entitiesToGatherFor == null || !entitiesToGatherFor.Any() )
            {
                targetedObjects.Add( Resource.ToolTipNoOption );
            }
            else if ( entitiesToGatherFor.Count() > 5)
            {
                targetedObjects.Add( string.Format(Resource.ToolTipObjectCount, entitiesToGatherFor.Count()));
            }
            else
            {
                foreach ( var entityToNodeDict in entitiesToGatherFor )
                {
                    string entityName = entityToNodeDict.EntityName;

                    // File iterations show their name alone; every other entity gets its class
                    // display name in parentheses after the name.
                    if ( !(entityToNodeDict is FileIteration) )
                    {
                        entityName = string.Format( "{0} ({1})", entityToNodeDict.EntityName, entityToNodeDict.EntityClass.DisplayName );
                    }

                    targetedObjects.Add( entityName );
                }
            }

            foreach (string item in targetedObjects )
            {
                tooltipNames.AppendLine( string.Format( "  \u2022 {0}", item ) );
            }

            pictureBoxSelectedObjects.ToolTip = tooltipNames.ToString();

            // Fire-and-forget: Initialize returns before the picture is set.
            GetImageOnThread(entitiesToGatherFor);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            // components holds the designer-created components such as the popups and bar manager,
            // so disposing it releases them with the control.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code


        /// <summary>
        /// DesignerGenerated, Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationshipGatheringSettingsControl));
            this.popupControlContainerChildren = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxIncludeDependents = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxIncludeAttachments = new DevExpress.XtraEditors.CheckEdit();
            this.checkBoxIncludeLibraryFiles = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonCloseChildrenContainer = new DevExpress.XtraEditors.ButtonEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.popupControlContainerParents = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.radioButtonNoParents = new System.Windows.Forms.RadioButton();
            this.radioButtonDirectParents = new System.Windows.Forms.RadioButton();
            this.radioButtonAllParents = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBoxRelatedDoc = new DevExpress.XtraEditors.CheckEdit();
            this.buttonCloseParentsContainer = new DevExpress.XtraEditors.ButtonEdit();
            this.popupControlContainerLinks = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.linksCheckedListBoxControl = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.buttonCloseLinksContainer = new DevExpress.XtraEditors.ButtonEdit();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.verticalEdge1 = new DevExpress.XtraEditors.SeparatorControl();
            this.childOptionsDropDownButton = new DropDownCheckButton();
            this.parentOptionsDropDownButton = new DropDownCheckButton();
            this.linkOptionsDropDownButton = new DropDownCheckButton();
            this.pictureBoxSelectedObjects = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerChildren)).BeginInit();
            this.popupControlContainerChildren.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeDependents.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeAttachments.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeLibraryFiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseChildrenContainer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerParents)).BeginInit();
            this.popupControlContainerParents.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxRelatedDoc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseParentsContainer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerLinks)).BeginInit();
            this.popupControlContainerLinks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linksCheckedListBoxControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseLinksContainer.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verticalEdge1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelectedObjects.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // popupControlContainerChildren
            // 
            resources.ApplyResources(this.popupControlContainerChildren, "popupControlContainerChildren");
            this.popupControlContainerChildren.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerChildren.Controls.Add(this.tableLayoutPanel6);
            this.popupControlContainerChildren.Controls.Add(this.buttonCloseChildrenContainer);
            this.popupControlContainerChildren.Manager = this.barManager1;
            this.popupControlContainerChildren.Name = "popupControlContainerChildren";
            this.popupControlContainerChildren.CloseUp += new System.EventHandler(this.popupControlContainerChildren_CloseUp);
            this.popupControlContainerChildren.Popup += new System.EventHandler(this.popupControlContainerChildren_Popup);
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.checkBoxIncludeDependents, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.checkBoxIncludeAttachments, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.checkBoxIncludeLibraryFiles, 0, 3);
            this.tableLayoutPanel6.Controls.Add(this.groupBox5, 0, 2);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // checkBoxIncludeDependents
            // 
            resources.ApplyResources(this.checkBoxIncludeDependents, "checkBoxIncludeDependents");
            this.checkBoxIncludeDependents.Name = "checkBoxIncludeDependents";
            this.checkBoxIncludeDependents.Properties.Caption = resources.GetString("checkBoxIncludeDependents.Properties.Caption");
            this.checkBoxIncludeDependents.CheckedChanged += new System.EventHandler(this.childOptionChanged);
            // 
            // checkBoxIncludeAttachments
            // 
            resources.ApplyResources(this.checkBoxIncludeAttachments, "checkBoxIncludeAttachments");
            this.checkBoxIncludeAttachments.Name = "checkBoxIncludeAttachments";
            this.checkBoxIncludeAttachments.Properties.Caption = resources.GetString("checkBoxIncludeAttachments.Properties.Caption");
            this.checkBoxIncludeAttachments.CheckedChanged += new System.EventHandler(this.childOptionChanged);
            // 
            // checkBoxIncludeLibraryFiles
            // 
            resources.ApplyResources(this.checkBoxIncludeLibraryFiles, "checkBoxIncludeLibraryFiles");
            this.checkBoxIncludeLibraryFiles.Name = "checkBoxIncludeLibraryFiles";
            this.checkBoxIncludeLibraryFiles.Properties.Caption = resources.GetString("checkBoxIncludeLibraryFiles.Properties.Caption");
            this.checkBoxIncludeLibraryFiles.CheckedChanged += new System.EventHandler(this.childOptionChanged);
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // buttonCloseChildrenContainer
            // 
            resources.ApplyResources(this.buttonCloseChildrenContainer, "buttonCloseChildrenContainer");
            this.buttonCloseChildrenContainer.Name = "buttonCloseChildrenContainer";
            this.buttonCloseChildrenContainer.Properties.AllowFocused = false;
            this.buttonCloseChildrenContainer.Properties.AutoHeight = ((bool)(resources.GetObject("buttonCloseChildrenContainer.Properties.AutoHeight")));
            this.buttonCloseChildrenContainer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonCloseChildrenContainer.Properties.Buttons"))))});
            this.buttonCloseChildrenContainer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonCloseChildrenContainer.TabStop = false;
            this.buttonCloseChildrenContainer.Click += new System.EventHandler(this.buttonCloseChildrenContainer_Click);
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // popupControlContainerParents
            // 
            resources.ApplyResources(this.popupControlContainerParents, "popupControlContainerParents");
            this.popupControlContainerParents.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerParents.Controls.Add(this.tableLayoutPanel5);
            this.popupControlContainerParents.Controls.Add(this.buttonCloseParentsContainer);
            this.popupControlContainerParents.Manager = this.barManager1;
            this.popupControlContainerParents.Name = "popupControlContainerParents";
            this.popupControlContainerParents.CloseUp += new System.EventHandler(this.popupControlContainerParents_CloseUp);
            this.popupControlContainerParents.Popup += new System.EventHandler(this.popupControlContainerParents_Popup);
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.panel5, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.groupBox6, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.checkBoxRelatedDoc, 0, 2);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.radioButtonNoParents);
            this.panel5.Controls.Add(this.radioButtonDirectParents);
            this.panel5.Controls.Add(this.radioButtonAllParents);
            this.panel5.Name = "panel5";
            // 
            // radioButtonNoParents
            // 
            resources.ApplyResources(this.radioButtonNoParents, "radioButtonNoParents");
            this.radioButtonNoParents.Name = "radioButtonNoParents";
            this.radioButtonNoParents.TabStop = true;
            this.radioButtonNoParents.UseVisualStyleBackColor = true;
            this.radioButtonNoParents.CheckedChanged += new System.EventHandler(this.parentOptionChanged);
            // 
            // radioButtonDirectParents
            // 
            resources.ApplyResources(this.radioButtonDirectParents, "radioButtonDirectParents");
            this.radioButtonDirectParents.Name = "radioButtonDirectParents";
            this.radioButtonDirectParents.TabStop = true;
            this.radioButtonDirectParents.UseVisualStyleBackColor = true;
            this.radioButtonDirectParents.CheckedChanged += new System.EventHandler(this.parentOptionChanged);
            // 
            // radioButtonAllParents
            // 
            resources.ApplyResources(this.radioButtonAllParents, "radioButtonAllParents");
            this.radioButtonAllParents.Name = "radioButtonAllParents";
            this.radioButtonAllParents.TabStop = true;
            this.radioButtonAllParents.UseVisualStyleBackColor = true;
            this.radioButtonAllParents.CheckedChanged += new System.EventHandler(this.parentOptionChanged);
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // checkBoxRelatedDoc
            // 
            resources.ApplyResources(this.checkBoxRelatedDoc, "checkBoxRelatedDoc");
            this.checkBoxRelatedDoc.Name = "checkBoxRelatedDoc";
            this.checkBoxRelatedDoc.Properties.Caption = resources.GetString("checkBoxRelatedDoc.Properties.Caption");
            this.checkBoxRelatedDoc.CheckedChanged += new System.EventHandler(this.parentOptionChanged);
            // 
            // buttonCloseParentsContainer
            // 
            resources.ApplyResources(this.buttonCloseParentsContainer, "buttonCloseParentsContainer");
            this.buttonCloseParentsContainer.Name = "buttonCloseParentsContainer";
            this.buttonCloseParentsContainer.Properties.AllowFocused = false;
            this.buttonCloseParentsContainer.Properties.AutoHeight = ((bool)(resources.GetObject("buttonCloseParentsContainer.Properties.AutoHeight")));
            this.buttonCloseParentsContainer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonCloseParentsContainer.Properties.Buttons"))))});
            this.buttonCloseParentsContainer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonCloseParentsContainer.TabStop = false;
            this.buttonCloseParentsContainer.Click += new System.EventHandler(this.buttonCloseParentsContainer_Click);
            // 
            // popupControlContainerLinks
            // 
            this.popupControlContainerLinks.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.popupControlContainerLinks.Controls.Add(this.linksCheckedListBoxControl);
            this.popupControlContainerLinks.Controls.Add(this.buttonCloseLinksContainer);
            resources.ApplyResources(this.popupControlContainerLinks, "popupControlContainerLinks");
            this.popupControlContainerLinks.Manager = this.barManager1;
            this.popupControlContainerLinks.Name = "popupControlContainerLinks";
            this.popupControlContainerLinks.CloseUp += new System.EventHandler(this.popupControlContainerLinks_CloseUp);
            this.popupControlContainerLinks.Popup += new System.EventHandler(this.popupControlContainerLinks_Popup);
            // 
            // linksCheckedListBoxControl
            // 
            this.linksCheckedListBoxControl.CheckOnClick = true;
            resources.ApplyResources(this.linksCheckedListBoxControl, "linksCheckedListBoxControl");
            this.linksCheckedListBoxControl.Name = "linksCheckedListBoxControl";
            this.linksCheckedListBoxControl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.linksCheckedListBoxControl.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.linksCheckedListBoxControl_ItemCheck);
            // 
            // buttonCloseLinksContainer
            // 
            resources.ApplyResources(this.buttonCloseLinksContainer, "buttonCloseLinksContainer");
            this.buttonCloseLinksContainer.Name = "buttonCloseLinksContainer";
            this.buttonCloseLinksContainer.Properties.AllowFocused = false;
            this.buttonCloseLinksContainer.Properties.AutoHeight = ((bool)(resources.GetObject("buttonCloseLinksContainer.Properties.AutoHeight")));
            this.buttonCloseLinksContainer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("buttonCloseLinksContainer.Properties.Buttons"))))});
            this.buttonCloseLinksContainer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.buttonCloseLinksContainer.TabStop = false;
            this.buttonCloseLinksContainer.Click += new System.EventHandler(this.buttonCloseLinksContainer_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.Controls.Add(this.verticalEdge1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.childOptionsDropDownButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.parentOptionsDropDownButton, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.linkOptionsDropDownButton, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxSelectedObjects, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // verticalEdge1
            // 
            this.verticalEdge1.AutoSizeMode = true;
            resources.ApplyResources(this.verticalEdge1, "verticalEdge1");
            this.verticalEdge1.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            this.verticalEdge1.LineThickness = 1;
            this.verticalEdge1.Name = "verticalEdge1";
            // 
            // childOptionsDropDownButton
            // 
            resources.ApplyResources(this.childOptionsDropDownButton, "childOptionsDropDownButton");
            this.childOptionsDropDownButton.DropDownControl = this.popupControlContainerChildren;
            this.childOptionsDropDownButton.Image = Resource.IncludeChildren_48;
            this.childOptionsDropDownButton.Name = "childOptionsDropDownButton";
            this.childOptionsDropDownButton.CheckChanging += new System.EventHandler<DropDownCheckButton.CheckChangingEventArgs>(this.childOptionsDropDownButton_CheckChanging);
            this.childOptionsDropDownButton.CheckChanged += new System.EventHandler(this.childOptionsDropDownButton_CheckChanged);
            // 
            // parentOptionsDropDownButton
            // 
            resources.ApplyResources(this.parentOptionsDropDownButton, "parentOptionsDropDownButton");
            this.parentOptionsDropDownButton.DropDownControl = this.popupControlContainerParents;
            this.parentOptionsDropDownButton.Image = Resource.IncludeParents_48;
            this.parentOptionsDropDownButton.Name = "parentOptionsDropDownButton";
            this.parentOptionsDropDownButton.CheckChanging += new System.EventHandler<DropDownCheckButton.CheckChangingEventArgs>(this.parentOptionsDropDownButton_CheckChanging);
            this.parentOptionsDropDownButton.CheckChanged += new System.EventHandler(this.parentOptionsDropDownButton_CheckChanged);
            // 
            // linkOptionsDropDownButton
            // 
            resources.ApplyResources(this.linkOptionsDropDownButton, "linkOptionsDropDownButton");
            this.linkOptionsDropDownButton.DropDownControl = this.popupControlContainerLinks;
            this.linkOptionsDropDownButton.Image = Resource.IncludeLinks_48;
            this.linkOptionsDropDownButton.Name = "linkOptionsDropDownButton";
            this.linkOptionsDropDownButton.CheckChanging += new System.EventHandler<DropDownCheckButton.CheckChangingEventArgs>(this.linkOptionsDropDownButton_CheckChanging);
            this.linkOptionsDropDownButton.CheckChanged += new System.EventHandler(this.linkOptionsDropDownButton_CheckChanged);
            // 
            // pictureBoxSelectedObjects
            // 
            resources.ApplyResources(this.pictureBoxSelectedObjects, "pictureBoxSelectedObjects");
            this.pictureBoxSelectedObjects.MenuManager = this.barManager1;
            this.pictureBoxSelectedObjects.Name = "pictureBoxSelectedObjects";
            this.pictureBoxSelectedObjects.Properties.ShowMenu = false;
            this.pictureBoxSelectedObjects.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            // 
            // RelationshipGatheringSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.popupControlContainerParents);
            this.Controls.Add(this.popupControlContainerChildren);
            this.Controls.Add(this.popupControlContainerLinks);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "RelationshipGatheringSettingsControl";
            this.SizeChanged += new System.EventHandler(this.RelationshipGatheringSettingsControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerChildren)).EndInit();
            this.popupControlContainerChildren.ResumeLayout(false);
            this.popupControlContainerChildren.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeDependents.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeAttachments.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxIncludeLibraryFiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseChildrenContainer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerParents)).EndInit();
            this.popupControlContainerParents.ResumeLayout(false);
            this.popupControlContainerParents.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxRelatedDoc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseParentsContainer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupControlContainerLinks)).EndInit();
            this.popupControlContainerLinks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.linksCheckedListBoxControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCloseLinksContainer.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.verticalEdge1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelectedObjects.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainerLinks;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainerParents;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.RadioButton radioButtonNoParents;
        private System.Windows.Forms.RadioButton radioButtonDirectParents;
        private System.Windows.Forms.RadioButton radioButtonAllParents;
        private System.Windows.Forms.GroupBox groupBox6;
        private DevExpress.XtraEditors.CheckEdit checkBoxRelatedDoc;
        private DevExpress.XtraBars.PopupControlContainer popupControlContainerChildren;
        private DevExpress.XtraEditors.CheckedListBoxControl linksCheckedListBoxControl;
        private DevExpress.XtraEditors.ButtonEdit buttonCloseLinksContainer;
        private DevExpress.XtraEditors.ButtonEdit buttonCloseParentsContainer;
        private DevExpress.XtraEditors.ButtonEdit buttonCloseChildrenContainer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeDependents;
        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeAttachments;
        private DevExpress.XtraEditors.CheckEdit checkBoxIncludeLibraryFiles;
        private System.Windows.Forms.GroupBox groupBox5;
        protected internal DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraEditors.SeparatorControl verticalEdge1;
        private DropDownCheckButton childOptionsDropDownButton;
        private DropDownCheckButton parentOptionsDropDownButton;
        private DropDownCheckButton linkOptionsDropDownButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.PictureEdit pictureBoxSelectedObjects;

        #endregion

        /// <summary>
        /// Returns the caller's own object, which this control keeps changing as groups are
        /// toggled, not a snapshot.
        /// </summary>
        public RelationshipGatheringSettings RelationshipGatheringSettings
        {
            get
            {
                return m_settingsActual;
            }
        }


        #region Event Handlers

        private void RelationshipGatheringSettingsControl_SizeChanged( object sender, EventArgs e )
        {
            // Keeps the vertical separator as tall as the drop-down buttons whenever the control
            // resizes.
            this.verticalEdge1.Height = this.childOptionsDropDownButton.Height;
        }

        #region Child Menu Event Handlers

        /// <summary>
        /// Called when the child menu is about to open
        /// </summary>
        private void popupControlContainerChildren_Popup(object sender, EventArgs e)
        {
            m_lockNotifications = true;


            // Cleared so that only edits made during this opening count when CloseUp runs.
            m_childOptionDirty = false;

            // Editors are loaded from the working copy, not the caller's settings, so an unchecked
            // group still shows its remembered options.
            FileRelationshipGatheringSettings fileSettings = this.m_settingsPersist.FileRelationshipSettings;

            // update dependents
            checkBoxIncludeDependents.Checked = fileSettings.IncludeChildren;

            // update librar contents
            checkBoxIncludeLibraryFiles.Checked = fileSettings.IncludeLibraryContents;

            // update attachments
            checkBoxIncludeAttachments.Checked = fileSettings.IncludeAttachments;

            m_lockNotifications = false;


            // Same popup activation workaround as in the parents popup.
            System.Windows.Forms.SendKeys.Send("{Tab}");

        }

        private void childOptionChanged(object sender, EventArgs e)
        {
            // Ignores Checked changes made while the popup is being loaded.
            if (m_lockNotifications)
                return;

            m_childOptionDirty = true;
            // The group is switched on when any of the three boxes is checked and off when all are
            // cleared.
            childOptionsDropDownButton.IsChecked = ( checkBoxIncludeAttachments.Checked || checkBoxIncludeDependents.Checked || checkBoxIncludeLibraryFiles.Checked );

        }

        private void popupControlContainerChildren_CloseUp(object sender, EventArgs e)
        {
            // Without a user edit the working settings stay as they are and no preferences are
            // written.
            if (!m_childOptionDirty )
            {
                return;
            }

            FileRelationshipGatheringSettings fileSettings = this.m_settingsPersist.FileRelationshipSettings;

            // Editor states are written into the working copy; OnChildOptionsChanged then moves
            // them into the caller's settings only if the button is checked.
            fileSettings.IncludeAttachments = checkBoxIncludeAttachments.Checked;
            fileSettings.IncludeChildren = checkBoxIncludeDependents.Checked;
            fileSettings.IncludeLibraryContents = checkBoxIncludeLibraryFiles.Checked;

            OnChildOptionsChanged( true );
            setIncludeChildrenToolTips();

        }

        /// <summary>
        /// Closing through this button still runs the CloseUp handler, which applies any edits.
        /// </summary>
        private void buttonCloseChildrenContainer_Click(object sender, EventArgs e)
        {
            popupControlContainerChildren.HidePopup();
        }

        /// <summary>
        /// Applies the new button state to the caller's settings, saves it and refreshes the
        /// tooltip.
        /// </summary>
        private void childOptionsDropDownButton_CheckChanged(object sender, EventArgs e)
        {
            OnChildOptionsChanged( true );
            setIncludeChildrenToolTips();
        }

        private void childOptionsDropDownButton_CheckChanging( object sender, DropDownCheckButton.CheckChangingEventArgs e )
        {
            // Switching on a group whose working copy holds no child options sets the result to
            // PopupOnly instead of letting the check through, so the group is not turned on with
            // nothing chosen.
            if (e.NewState && 
                !m_settingsPersist.AreChildOptionsSet())
            {
                e.Result = DropDownCheckButton.CheckChangingEventArgs.Action.PopupOnly;
            }
        }


        /// <summary>
        /// Checked copies the working child options into the caller's settings; unchecked clears
        /// them there while the working copy keeps its values; the changed event is raised in both
        /// cases.
        /// </summary>
        void OnChildOptionsChanged( bool bSavePreferences )
        {

            if (childOptionsDropDownButton.IsChecked)
            {
                m_settingsActual.CopyChildOptions(m_settingsPersist);
            }
            else
            {
                m_settingsActual.ClearChildOptions();
            }

            // LoadPreferences passes false so values just read are not written straight back.
            if (bSavePreferences)
            {
                SavePreferences(m_sectionKey);
            }
            fireChildOptionsChanged();
        }


        /// <summary>
        /// Raises ChildGatheringOptionsChanged only when a handler is attached.
        /// </summary>
        void fireChildOptionsChanged()
        {
            if ( ChildGatheringOptionsChanged != null )
            {
                ChildGatheringOptionsChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Lists each child option enabled in the working copy; when the button is unchecked a hint
        /// line comes first. For example, unchecked with only IncludeChildren set gives the
        /// SelectToIncludeTooltipText line and then one dependents bullet.
        /// </summary>
        void setIncludeChildrenToolTips()
        {
            List<string> options = new List<string>();

            if (m_settingsPersist.FileRelationshipSettings.IncludeChildren)
            {
                options.Add(Resource.ToolTipIncludeDependentsOption);
            }

            if (m_settingsPersist.FileRelationshipSettings.IncludeAttachments)
            {
                options.Add(Resource.ToolTipIncludeAttachmentsOption);
            }

            if (m_settingsPersist.FileRelationshipSettings.IncludeLibraryContents)
            {
                options.Add(Resource.ToolTipIncludeLibraryContentsOption);
            }

            StringBuilder toolTipOptions = new StringBuilder();

            if (!childOptionsDropDownButton.IsChecked)
            {
                // The hint depends on whether any options are stored: "include" wording if some
                // are, "set options" wording if none are.
                toolTipOptions.AppendLine(options.Count > 0 ? Resource.SelectToIncludeTooltipText : Resource.SelectToSetOptionsTooltipText);
            }

            foreach (string item in options)
            {
                toolTipOptions.AppendLine(string.Format("  \u2022 {0}", item));
            }

            childOptionsDropDownButton.ToolTip = toolTipOptions.ToString();
        }


        #endregion

        #region Parent Menu Event Handlers

        /// <summary>
        /// Called when the parent menu is about to open
        /// </summary>
        private void popupControlContainerParents_Popup(object sender, EventArgs e)
        {

            m_lockNotifications = true;

            m_parentOptionDirty = false;

            FileRelationshipGatheringSettings fileRelationshipSettings = this.m_settingsPersist.FileRelationshipSettings;

            // udpate related doc
            checkBoxRelatedDoc.Checked = fileRelationshipSettings.IncludeRelatedDocumentation;

            // update direct and all parent radios
            RadioButton r = radioButtonNoParents;
            // Maps the two stored flags to one radio: IncludeParents false selects none, true with
            // RecurseParents selects all, and true without it selects direct.
            if ( fileRelationshipSettings.IncludeParents )
            {
                r = fileRelationshipSettings.RecurseParents ? radioButtonAllParents : radioButtonDirectParents;
            }
            r.Checked = true;



            m_lockNotifications = false;


            //windows does not properly activate popup controls by default
            System.Windows.Forms.SendKeys.Send("{Tab}");
        }

        /// <summary>
        /// Ignores changes made while the popup loads stored values.
        /// </summary>
        private void parentOptionChanged(object sender, EventArgs e)
        {
            if (m_lockNotifications)
                return;

            m_parentOptionDirty = true;
            // The parents group counts as on when related documentation is checked or any radio
            // other than none is selected.
            parentOptionsDropDownButton.IsChecked = ( checkBoxRelatedDoc.Checked || !radioButtonNoParents.Checked );
        }

        /// <summary>
        /// Turns the selected radio back into the two flags: none gives (false, false), direct
        /// gives (true, false), all gives (true, true); each branch writes only when the stored
        /// pair differs.
        /// </summary>
        private void popupControlContainerParents_CloseUp(object sender, EventArgs e)
        {
            if (!m_parentOptionDirty)
            {
                return;
            }

            FileRelationshipGatheringSettings fileRelationshipSettings = this.m_settingsPersist.FileRelationshipSettings;

            //update related documentation setting
            if ( fileRelationshipSettings.IncludeRelatedDocumentation != checkBoxRelatedDoc.Checked)
            {
                fileRelationshipSettings.IncludeRelatedDocumentation  = checkBoxRelatedDoc.Checked;
            }

            //update parent gathering options
            if (radioButtonNoParents.Checked)
            {
                // Both flags are cleared, so a later choice of direct does not inherit a leftover
                // RecurseParents.
                if (fileRelationshipSettings.IncludeParents || fileRelationshipSettings.RecurseParents)
                {
                    // none is selected and one of the radios is still checked
                    fileRelationshipSettings.IncludeParents = false;
                    fileRelationshipSettings.RecurseParents = false;
                }
            }
            else if (radioButtonDirectParents.Checked)
            {
                if (!fileRelationshipSettings.IncludeParents || fileRelationshipSettings.RecurseParents)
                {
                    //direct parents is selected and "all parents" was checked before editing or
                    // parents weren't gathered for
                    fileRelationshipSettings.IncludeParents = true;
                    fileRelationshipSettings.RecurseParents = false;
                }
            }
            else if (radioButtonAllParents.Checked)
            {
                if (!fileRelationshipSettings.IncludeParents || !fileRelationshipSettings.RecurseParents )
                {
                    //"all parents" is selected and direct parents was checked before editing,
                    //or there was no parents previously gathered for
                    fileRelationshipSettings.IncludeParents = true;
                    fileRelationshipSettings.RecurseParents = true;
                }
            }

            // Runs even when nothing changed, because the dirty flag is also set when a radio is
            // rechecked to its old value.
            OnParentOptionsChanged(true);
            setIncludeParentsToolTips();
        }

        /// <summary>
        /// Applies the new button state to the caller's settings, saves it and refreshes the
        /// tooltip.
        /// </summary>
        private void parentOptionsDropDownButton_CheckChanged(object sender, EventArgs e)
        {
            OnParentOptionsChanged(true);
            setIncludeParentsToolTips();
        }

        private void parentOptionsDropDownButton_CheckChanging( object sender, DropDownCheckButton.CheckChangingEventArgs e )
        {
            // Same rule as for children: switching on with no parent options in the working copy
            // sets the result to PopupOnly instead of checking.
            if (e.NewState && !m_settingsPersist.AreParentOptionsSet())
            {
                e.Result = DropDownCheckButton.CheckChangingEventArgs.Action.PopupOnly;
            }
        }

        private void buttonCloseParentsContainer_Click(object sender, EventArgs e)
        {
            popupControlContainerParents.HidePopup();
        }

        /// <summary>
        /// Checked copies the working parent options into the caller's settings, unchecked clears
        /// them there; the working copy is not changed and the event is always raised.
        /// </summary>
        void OnParentOptionsChanged(bool bSavePreferences)
        {
            if (parentOptionsDropDownButton.IsChecked)
            {
                //copy options from work settings
                m_settingsActual.CopyParentOptions(m_settingsPersist);
            }
            else
            {
                m_settingsActual.ClearParentOptions();
            }

            if (bSavePreferences)
            {
                SavePreferences(m_sectionKey);
            }
            fireParentOptionsChanged();
        }

        /// <summary>
        /// Raises ParentGatheringOptionsChanged only when a handler is attached.
        /// </summary>
        void fireParentOptionsChanged()
        {
            if ( ParentGatheringOptionsChanged != null )
            {
                ParentGatheringOptionsChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Adds at most one parent bullet, all or direct, plus a related-documentation bullet, with
        /// the same unchecked-button hint rule as the child tooltip.
        /// </summary>
        void setIncludeParentsToolTips()
        {
            List<string> options = new List<string>();

            if (m_settingsPersist.FileRelationshipSettings.IncludeParents)
            {
                if (m_settingsPersist.FileRelationshipSettings.RecurseParents)
                {
                    options.Add(Resource.ToolTipAllParentsOption);
                }
                else
                {
                    options.Add(Resource.ToolTipDirectParentsOption);
                }
            } 

            if (m_settingsPersist.FileRelationshipSettings.IncludeRelatedDocumentation)
            {
                options.Add(Resource.ToolTipIncludeRelatedDocOption);
            }

            StringBuilder toolTipOptions = new StringBuilder();

            if (!parentOptionsDropDownButton.IsChecked)
            {
                toolTipOptions.AppendLine(options.Count > 0 ? Resource.SelectToIncludeTooltipText : Resource.SelectToSetOptionsTooltipText);
            }

            foreach (string item in options)
            {
                toolTipOptions.AppendLine(string.Format("  \u2022 {0}", item));
            }

            parentOptionsDropDownButton.ToolTip = toolTipOptions.ToString();
        }


        #endregion

        #region Link Menu Event Handlers

        /// <summary>
        /// Called when the link menu is about to open
        /// </summary>
        private void popupControlContainerLinks_Popup(object sender, EventArgs e)
        {
            
            // The lock and dirty reset follow the pattern of the other popups.
            m_lockNotifications = true;

            m_linkOptionDirty = false;

            //collect current selections
            IEnumerable<string> selected = this.m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude;


            //udpate checkbox list box with link types
            linksCheckedListBoxControl.Items.Clear();
            // Rebuilt on every opening from the classes the server reports as supporting links and
            // user-presentable, sorted by display name, so the list follows the current
            // configuration.
            foreach (EntityClass ec in m_conn.ConfigurationManager.GetEntityClasses()
                .Where(ec => ec.SupportsLinks && ec.IsUserPresentable)
                .OrderBy(ec => ec.DisplayName))
            {
                // An item starts checked only when links are included and the include list is null
                // (all types) or holds its Id; with links off every item starts unchecked.
                linksCheckedListBoxControl.Items.Add( ec, ( m_settingsPersist.IncludeLinksSettings.IncludeLinks && ( selected == null || selected.Contains(ec.Id) ) ) );
            }


            m_lockNotifications = false;


            System.Windows.Forms.SendKeys.Send("{Tab}");

        }

        private void buttonCloseLinksContainer_Click(object sender, EventArgs e)
        {
            popupControlContainerLinks.HidePopup();
        }

        /// <summary>
        /// Applies the new button state to the caller's settings, saves it and refreshes the
        /// tooltip.
        /// </summary>
        private void linkOptionsDropDownButton_CheckChanged(object sender, EventArgs e)
        {
            OnLinkOptionsChanged(true);
            setIncludeLinksToolTips();
        }

        private void linkOptionsDropDownButton_CheckChanging( object sender, DropDownCheckButton.CheckChangingEventArgs e )
        {
            // Switching on with no link options in the working copy sets the result to PopupOnly
            // instead of checking.
            if (e.NewState && 
                !m_settingsPersist.AreLinkOptionsSet())
            {
                e.Result = DropDownCheckButton.CheckChangingEventArgs.Action.PopupOnly;
            }
        }

        private void linksCheckedListBoxControl_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            m_linkOptionDirty = true;
            // The links group counts as on when at least one entity class in the list is checked.
            linkOptionsDropDownButton.IsChecked = ( linksCheckedListBoxControl.CheckedItems.Count > 0 );
        }

        /// <summary>
        /// Checked copies the working link options into the caller's settings, unchecked clears
        /// them there; preferences are saved on request and the event is always raised.
        /// </summary>
        void OnLinkOptionsChanged(bool bSavePreferences)
        {
            if (linkOptionsDropDownButton.IsChecked)
            {
                m_settingsActual.CopyLinkOptions(m_settingsPersist);
            }
            else
            {
                m_settingsActual.ClearLinkOptions();
            }
            
            if (bSavePreferences)
            {
                SavePreferences(m_sectionKey);
            }
            fireLinkOptionsChanged();
        }


        /// <summary>
        /// Raises LinkGatheringOptionsChanged only when a handler is attached.
        /// </summary>
        void fireLinkOptionsChanged()
        {
            if ( LinkGatheringOptionsChanged != null )
            {
                LinkGatheringOptionsChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// With links included, a null or empty include list shows a single "all" bullet; otherwise
        /// each stored id gets a bullet with its class display name, fetched from the connection.
        /// </summary>
        void setIncludeLinksToolTips()
        {
            List<string> options = new List<string>();

            if ( m_settingsPersist.IncludeLinksSettings.IncludeLinks )
            {
                if (m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude == null ||
                    !m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude.Any())
                {
                    options.Add(Resource.ToolTipAllOption);
                }
                else
                {
                    foreach (string ec in m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude)
                    {
                        // Ids loaded from preferences have already been limited to classes
                        // GetEntityClass recognises, in LoadPreferences.
                        options.Add(m_conn.ConfigurationManager.GetEntityClass(ec).DisplayName);
                    }
                }

            }

            StringBuilder toolTipOptions = new StringBuilder();

            if (!linkOptionsDropDownButton.IsChecked)
            {
                toolTipOptions.AppendLine(options.Count > 0 ? Resource.SelectToIncludeTooltipText : Resource.SelectToSetOptionsTooltipText);
            }

            foreach (string item in options)
            {
                toolTipOptions.AppendLine(string.Format("  \u2022 {0}", item));
            }

            linkOptionsDropDownButton.ToolTip = toolTipOptions.ToString();
        }


        #endregion

        #endregion

        /// <param name="proposedSize">A Size object representing the proposed size of the control.</param>
        /// <returns>The preferred size of this control</returns>
        public override Size GetPreferredSize( Size proposedSize )
        {
            // Width runs to the right edge of the last visible button (links if shown, else
            // parents). Height is that button's preferred height plus the control's vertical
            // padding and the button's vertical margin, e.g. 40 + 4 + 6 = 50.
            Size drop2Size;

            Control lastControl = this.linkOptionsDropDownButton.Visible ? (Control) this.linkOptionsDropDownButton : this.parentOptionsDropDownButton;

            drop2Size = lastControl.GetPreferredSize( proposedSize );

            Size sz = new Size();
            sz.Width = lastControl.Right;
            sz.Height = drop2Size.Height + this.Padding.Vertical + lastControl.Margin.Vertical;
            return sz;
        }

        /// <summary>
        /// getImage runs on the thread pool; the await resumes in the captured WinForms context, so
        /// the assignment below runs on the UI thread.
        /// </summary>
        async void GetImageOnThread(IEnumerable<IEntity> entitiesToGatherFor)
        {
            // Any failure, including a null entity list reaching getImage_, is swallowed and the
            // picture keeps its current image.
            try
            {
                PictureEdit pic = pictureBoxSelectedObjects;
                Image image = await System.Threading.Tasks.Task.Run(() => getImage( entitiesToGatherFor ));
                pic.Image = image;
            }
            catch
            {
                //It's all good, just wont look pretty
            }
        }

        #region Other methods

        /// <summary>
        /// A null from getImage_ becomes the empty thumbnail, so the picture always receives an
        /// image from a successful call.
        /// </summary>
        Image getImage( IEnumerable<IEntity> entities )
        {
            Image image = getImage_( entities );

            return image == null 
                ? Autodesk.DataManagement.Client.Framework.Vault.Resource.EmptyThumbnail 
                : image;
        }

        /// <summary>
        /// Empty gives null; one entity gives its thumbnail; several sharing one exact runtime type
        /// get that type's group icon, e.g. three folders give LargeFolder128; mixed types, or a
        /// shared type without its own icon, give the multiple-objects image.
        /// </summary>
        Image getImage_( IEnumerable<IEntity> entities )
        {
            if( !entities.Any() )
            {
                return null;
            }

            IEntity entity = entities.First();

            if( entities.Count() == 1)
            {
                return getImage_( entity );
            }
            else
            {
                var typeOfFirstEntity = entity.GetType();
                // Compares exact runtime types, so a subclass counts as a different type from its
                // base.
                bool allTheSame = entities.Skip( 1 ).All( e => e.GetType() == typeOfFirstEntity );
                if( !allTheSame ) 
                {
                    //in this case we dont have an icon that is the same for all
                    return Resource.MultipleObjects_48;
                }

                else if(typeOfFirstEntity == typeof(DataManagement.Client.Framework.Vault.Currency.Entities.FileIteration) )
                {
                    return Resource.MultipleFiles_48;
                }
                else if( typeOfFirstEntity == typeof( DataManagement.Client.Framework.Vault.Currency.Entities.Folder ) )
                {
                    return DataManagement.Client.Framework.Vault.Resource.LargeFolder128;
                }
                else if( typeOfFirstEntity == typeof( DataManagement.Client.Framework.Vault.Currency.Entities.ItemRevision ) )
                {
                    return DataManagement.Client.Framework.Vault.Resource.Item_64;
                }
                else if( typeOfFirstEntity == typeof( DataManagement.Client.Framework.Vault.Currency.Entities.ChangeOrder ) )
                {
                    return DataManagement.Client.Framework.Vault.Resource.CO_64;
                }           
            }

           return Resource.MultipleObjects_48;
        }

        /// <summary>
        /// Requests the Thumbnail system property at large 48 size; null is returned when the value
        /// is not a ThumbnailInfo, and the ThumbnailInfo is disposed once its image has been taken.
        /// </summary>
        Image getImage_( IEntity entity )
        {
            PropertyValueSettings pvs = new PropertyValueSettings();
            pvs.SetPropertyIconSize( "Thumbnail", Autodesk.DataManagement.Client.Framework.Currency.ShellIconSize.Large_48 );
            PropertyDefinition pd = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("Thumbnail");
            var thumbnailInfo = m_conn.PropertyManager.GetPropertyValue( entity, pd, pvs ) as ThumbnailInfo;

            if( thumbnailInfo == null )
            {
                return null;
            }

            var image = thumbnailInfo.GetImage();
            thumbnailInfo.Dispose();
            return image;
        }


        /// <summary>
        /// With an empty key nothing is read, the buttons keep their designer state and no change
        /// events are raised. Each option is read with the working copy's current value as its
        /// default.
        /// </summary>
        private void LoadPreferences(string sectionKey)
        {
            if (string.IsNullOrEmpty(sectionKey))
            {
                return;
            }


            m_settingsPersist.FileRelationshipSettings.IncludeAttachments = ApplicationPreferences.Get(sectionKey, PropertyIncludeAttachments, m_settingsPersist.FileRelationshipSettings.IncludeAttachments);

            m_settingsPersist.FileRelationshipSettings.IncludeChildren = ApplicationPreferences.Get(sectionKey, PropertyIncludeChildren, m_settingsPersist.FileRelationshipSettings.IncludeChildren);

            m_settingsPersist.FileRelationshipSettings.IncludeHiddenEntities = ApplicationPreferences.Get(sectionKey, PropertyIncludeHidden, m_settingsPersist.FileRelationshipSettings.IncludeHiddenEntities);

            m_settingsPersist.FileRelationshipSettings.IncludeLibraryContents = ApplicationPreferences.Get(sectionKey, PropertyIncludeLibrary, m_settingsPersist.FileRelationshipSettings.IncludeLibraryContents);

            m_settingsPersist.FileRelationshipSettings.IncludeParents = ApplicationPreferences.Get(sectionKey, PropertyIncludeParents, m_settingsPersist.FileRelationshipSettings.IncludeParents);

            m_settingsPersist.FileRelationshipSettings.IncludeRelatedDocumentation = ApplicationPreferences.Get(sectionKey, PropertyIncludeRelatedDocs, m_settingsPersist.FileRelationshipSettings.IncludeRelatedDocumentation);

            m_settingsPersist.FileRelationshipSettings.RecurseParents = ApplicationPreferences.Get(sectionKey, PropertyRecurseParents, m_settingsPersist.FileRelationshipSettings.RecurseParents);

            m_settingsPersist.IncludeLinksSettings.IncludeLinks = ApplicationPreferences.Get(sectionKey, PropertyIncludeLinks, m_settingsPersist.IncludeLinksSettings.IncludeLinks);

            // Saved link ids are kept only if the connection still knows their class; for example
            // a saved "A,B" where only A resolves becomes ["A"]. Null stays null.
            IEnumerable<string> savedLinks = GetArrayPreference(sectionKey, PropertyLinkTypesToInclude, m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude);
            if (savedLinks != null)
            {
                savedLinks = savedLinks.Where( linkType => m_conn.ConfigurationManager.GetEntityClass( linkType ) != null ).ToArray();
            }
            m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude = savedLinks;

            // Button states default to off. Each apply call pushes the working options into the
            // caller's settings and raises its event without saving.
            childOptionsDropDownButton.IsChecked = ApplicationPreferences.Get(sectionKey, PropertyChildrenOptionsEnabled, false);
            OnChildOptionsChanged( false );

            parentOptionsDropDownButton.IsChecked = ApplicationPreferences.Get(sectionKey, PropertyParentOptionsEnabled, false);
            OnParentOptionsChanged( false );
            var isParentEnabled = ApplicationPreferences.Get( sectionKey, PropertyLinkOptionsEnabled, false );
            // The link group is restored as on only when the links button is also enabled.
            linkOptionsDropDownButton.IsChecked = isParentEnabled && linkOptionsDropDownButton.Enabled;
            OnLinkOptionsChanged( false );
            
        }

        /// <summary>
        /// Writes the button states and the working copy, not the caller's settings, so options of
        /// an unchecked group are still remembered; an empty key writes nothing.
        /// </summary>
        private void SavePreferences(string sectionKey)
        {
            if (string.IsNullOrEmpty(sectionKey))
            {
                return;
            }

            ApplicationPreferences.Set(sectionKey, PropertyChildrenOptionsEnabled, childOptionsDropDownButton.IsChecked);
            ApplicationPreferences.Set(sectionKey, PropertyParentOptionsEnabled, parentOptionsDropDownButton.IsChecked);

            ApplicationPreferences.Set(sectionKey, PropertyIncludeAttachments, m_settingsPersist.FileRelationshipSettings.IncludeAttachments);
            ApplicationPreferences.Set(sectionKey, PropertyIncludeChildren, m_settingsPersist.FileRelationshipSettings.IncludeChildren);
            ApplicationPreferences.Set(sectionKey, PropertyIncludeHidden, m_settingsPersist.FileRelationshipSettings.IncludeHiddenEntities);
            ApplicationPreferences.Set(sectionKey, PropertyIncludeLibrary, m_settingsPersist.FileRelationshipSettings.IncludeLibraryContents);
            ApplicationPreferences.Set(sectionKey, PropertyIncludeParents, m_settingsPersist.FileRelationshipSettings.IncludeParents);
            ApplicationPreferences.Set(sectionKey, PropertyIncludeRelatedDocs, m_settingsPersist.FileRelationshipSettings.IncludeRelatedDocumentation);
            // IncludeHidden is stored here and loaded back even though no editor in this control
            // changes it.
            ApplicationPreferences.Set(sectionKey, PropertyRecurseParents, m_settingsPersist.FileRelationshipSettings.RecurseParents);
            // only save link settings if link settings aren't disabled in the control
            if ( linkOptionsDropDownButton.Enabled )
            {
                // Link values are written only while the links button is enabled, so earlier saved
                // link choices are left as they were.
                ApplicationPreferences.Set(sectionKey, PropertyLinkOptionsEnabled, linkOptionsDropDownButton.IsChecked);
                ApplicationPreferences.Set(sectionKey, PropertyIncludeLinks, m_settingsPersist.IncludeLinksSettings.IncludeLinks);
                SetArrayPreference(sectionKey, PropertyLinkTypesToInclude, m_settingsPersist.IncludeLinksSettings.LinkTypesToInclude);
            }

        }

        /// <summary>
        /// Convenenience method to get a string[] from a comma delimited string preference
        /// </summary>
        /// <param name="key">application preference section</param>
        /// <param name="section">application preference key</param>
        /// <param name="defaultValue">default value if the preference was never saved</param>
        /// <returns></returns>
        private IEnumerable<string> GetArrayPreference(string key, string section, IEnumerable<string> defaultValue)
        {
            // A null default is joined as an empty string; an empty stored value yields null,
            // otherwise the value is split on commas. A saved empty list and a missing one both
            // read back as null, e.g. stored "x,y" gives ["x", "y"] and stored "" gives null.
            IEnumerable<string> sDefaultValue = defaultValue;
            if (sDefaultValue == null)
            {
                sDefaultValue = Enumerable.Empty<string>();
            }

            string arrayString = ApplicationPreferences.Get(key, section, string.Join(",", sDefaultValue));
            if (!string.IsNullOrEmpty(arrayString))
            {
                return arrayString.Split(new char[] { ',' });
            }
            return null;
        }


        /// <summary>
        /// Convenenience method to save a string[] preference as a comma delimited string
        /// </summary>
        /// <param name="key">application preference section</param>
        /// <param name="section">application preference key</param>
        /// <param name="value">the array to save</param>
        private void SetArrayPreference(string key, string section, IEnumerable<string> value)
        {
            // A null list is saved as an empty string, which GetArrayPreference reads back as
            // null.
            if (value == null)
            {
                value = Enumerable.Empty<string>();
            }

            ApplicationPreferences.Set(key, section, string.Join(",", value));
        }

        #endregion


    }
}
