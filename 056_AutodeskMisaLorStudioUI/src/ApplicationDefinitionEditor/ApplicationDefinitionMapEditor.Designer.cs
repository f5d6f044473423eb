using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    partial class ApplicationDefinitionMapEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionMapEditor));
            this.panelCustomView = new System.Windows.Forms.Panel();
            this.textBoxCenterX = new System.Windows.Forms.TextBox();
            this.textBoxScale = new System.Windows.Forms.TextBox();
            this.textBoxCenterY = new System.Windows.Forms.TextBox();
            this.labelCenter = new System.Windows.Forms.Label();
            this.labelCenterY = new System.Windows.Forms.Label();
            this.labelCenterX = new System.Windows.Forms.Label();
            this.labelZoomTo = new System.Windows.Forms.Label();
            this.labelScale = new System.Windows.Forms.Label();
            this.linkLabelSetToMapZoom = new System.Windows.Forms.LinkLabel();
            this.radioButtonCustomView = new System.Windows.Forms.RadioButton();
            this.radioButtonUseMapView = new System.Windows.Forms.RadioButton();
            this.labelInitialMapView = new System.Windows.Forms.Label();
            this.buttonBrowseMaps = new System.Windows.Forms.Button();
            this.labelMapResource = new System.Windows.Forms.Label();
            this.buttonEditMapGroups = new System.Windows.Forms.Button();
            this.applicationDefinitionMenuParamEditor1 = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionMenuParamEditor();
            this.comboBoxMapResource = new System.Windows.Forms.ComboBox();
            this.comboBoxDefaultBasemap = new System.Windows.Forms.ComboBox();
            this.groupBoxBaseMaps = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.labelYahooMaps = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxYahooStreet = new System.Windows.Forms.CheckBox();
            this.checkBoxYahooSatellite = new System.Windows.Forms.CheckBox();
            this.checkBoxYahooHybrid = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.labelYahooKey = new System.Windows.Forms.Label();
            this.textBoxYahooAPIKey = new System.Windows.Forms.TextBox();
            this.richTextBoxYahooAPIKey = new System.Windows.Forms.RichTextBox();
            this.linkLabelYahooAPIKey = new System.Windows.Forms.LinkLabel();
            this.labelChooseBasemap = new System.Windows.Forms.Label();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.labelSelectDefaultBaselayer1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel11 = new System.Windows.Forms.TableLayoutPanel();
            this.labelBingMaps = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxBingStreet = new System.Windows.Forms.CheckBox();
            this.checkBoxBingSatellite = new System.Windows.Forms.CheckBox();
            this.checkBoxBingHybrid = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.labelBingKey = new System.Windows.Forms.Label();
            this.tableLayoutPanel9 = new System.Windows.Forms.TableLayoutPanel();
            this.labelGoogleMaps = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxGoogleStreet = new System.Windows.Forms.CheckBox();
            this.checkBoxGoogleSatellite = new System.Windows.Forms.CheckBox();
            this.checkBoxGoogleHybrid = new System.Windows.Forms.CheckBox();
            this.checkBoxGoogleTerrain = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxGoogleClientID = new System.Windows.Forms.TextBox();
            this.labelGoogleKey = new System.Windows.Forms.Label();
            this.checkBoxGooglePremier = new System.Windows.Forms.CheckBox();
            this.richTextBoxGoogleClientId = new System.Windows.Forms.RichTextBox();
            this.linkLabelGoogleClientId = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel12 = new System.Windows.Forms.TableLayoutPanel();
            this.labelOpenStreetMaps = new System.Windows.Forms.Label();
            this.tableLayoutPanel13 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxOSMMapnik = new System.Windows.Forms.CheckBox();
            this.checkBoxOSMOsmarender = new System.Windows.Forms.CheckBox();
            this.checkBoxOSMCycleMap = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.panelCustomView.SuspendLayout();
            this.groupBoxBaseMaps.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel10.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.tableLayoutPanel11.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel9.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel12.SuspendLayout();
            this.tableLayoutPanel13.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCustomView
            // 
            this.panelCustomView.Controls.Add(this.textBoxCenterX);
            this.panelCustomView.Controls.Add(this.textBoxScale);
            this.panelCustomView.Controls.Add(this.textBoxCenterY);
            this.panelCustomView.Controls.Add(this.labelCenter);
            this.panelCustomView.Controls.Add(this.labelCenterY);
            this.panelCustomView.Controls.Add(this.labelCenterX);
            this.panelCustomView.Controls.Add(this.labelZoomTo);
            this.panelCustomView.Controls.Add(this.labelScale);
            this.panelCustomView.Controls.Add(this.linkLabelSetToMapZoom);
            resources.ApplyResources(this.panelCustomView, "panelCustomView");
            this.panelCustomView.Name = "panelCustomView";
            this.panelCustomView.TabStop = true;
            // 
            // textBoxCenterX
            // 
            resources.ApplyResources(this.textBoxCenterX, "textBoxCenterX");
            this.textBoxCenterX.Name = "textBoxCenterX";
            // 
            // textBoxScale
            // 
            resources.ApplyResources(this.textBoxScale, "textBoxScale");
            this.textBoxScale.Name = "textBoxScale";
            // 
            // textBoxCenterY
            // 
            resources.ApplyResources(this.textBoxCenterY, "textBoxCenterY");
            this.textBoxCenterY.Name = "textBoxCenterY";
            // 
            // labelCenter
            // 
            resources.ApplyResources(this.labelCenter, "labelCenter");
            this.labelCenter.Name = "labelCenter";
            // 
            // labelCenterY
            // 
            resources.ApplyResources(this.labelCenterY, "labelCenterY");
            this.labelCenterY.Name = "labelCenterY";
            // 
            // labelCenterX
            // 
            resources.ApplyResources(this.labelCenterX, "labelCenterX");
            this.labelCenterX.Name = "labelCenterX";
            // 
            // labelZoomTo
            // 
            resources.ApplyResources(this.labelZoomTo, "labelZoomTo");
            this.labelZoomTo.Name = "labelZoomTo";
            // 
            // labelScale
            // 
            resources.ApplyResources(this.labelScale, "labelScale");
            this.labelScale.Name = "labelScale";
            // 
            // linkLabelSetToMapZoom
            // 
            this.linkLabelSetToMapZoom.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelSetToMapZoom.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelSetToMapZoom, "linkLabelSetToMapZoom");
            this.linkLabelSetToMapZoom.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelSetToMapZoom.Name = "linkLabelSetToMapZoom";
            this.linkLabelSetToMapZoom.TabStop = true;
            this.linkLabelSetToMapZoom.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelSetToMapZoom.Click += new System.EventHandler(this.linkLabelSetToMapZoom_Click);
            // 
            // radioButtonCustomView
            // 
            resources.ApplyResources(this.radioButtonCustomView, "radioButtonCustomView");
            this.radioButtonCustomView.Name = "radioButtonCustomView";
            this.radioButtonCustomView.TabStop = true;
            this.radioButtonCustomView.Click += new System.EventHandler(this.radioButtonChangeView_Click);
            // 
            // radioButtonUseMapView
            // 
            this.radioButtonUseMapView.Checked = true;
            resources.ApplyResources(this.radioButtonUseMapView, "radioButtonUseMapView");
            this.radioButtonUseMapView.Name = "radioButtonUseMapView";
            this.radioButtonUseMapView.TabStop = true;
            this.radioButtonUseMapView.Click += new System.EventHandler(this.radioButtonChangeView_Click);
            // 
            // labelInitialMapView
            // 
            resources.ApplyResources(this.labelInitialMapView, "labelInitialMapView");
            this.labelInitialMapView.Name = "labelInitialMapView";
            // 
            // buttonBrowseMaps
            // 
            resources.ApplyResources(this.buttonBrowseMaps, "buttonBrowseMaps");
            this.buttonBrowseMaps.Name = "buttonBrowseMaps";
            this.buttonBrowseMaps.Click += new System.EventHandler(this.buttonBrowseMaps_Click);
            // 
            // labelMapResource
            // 
            resources.ApplyResources(this.labelMapResource, "labelMapResource");
            this.labelMapResource.Name = "labelMapResource";
            // 
            // buttonEditMapGroups
            // 
            resources.ApplyResources(this.buttonEditMapGroups, "buttonEditMapGroups");
            this.buttonEditMapGroups.Name = "buttonEditMapGroups";
            this.buttonEditMapGroups.UseVisualStyleBackColor = true;
            this.buttonEditMapGroups.Click += new System.EventHandler(this.buttonEditMapGroups_Click);
            // 
            // applicationDefinitionMenuParamEditor1
            // 
            resources.ApplyResources(this.applicationDefinitionMenuParamEditor1, "applicationDefinitionMenuParamEditor1");
            this.applicationDefinitionMenuParamEditor1.Name = "applicationDefinitionMenuParamEditor1";
            // 
            // comboBoxMapResource
            // 
            this.comboBoxMapResource.AllowDrop = true;
            this.comboBoxMapResource.BackColor = System.Drawing.SystemColors.Info;
            this.comboBoxMapResource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMapResource.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMapResource, "comboBoxMapResource");
            this.comboBoxMapResource.Name = "comboBoxMapResource";
            this.comboBoxMapResource.SelectionChangeCommitted += new System.EventHandler(this.comboBoxMapResource_SelectionChangeCommitted);
            this.comboBoxMapResource.DragOver += new System.Windows.Forms.DragEventHandler(this.mapResourceTextbox_DragOver);
            this.comboBoxMapResource.DragDrop += new System.Windows.Forms.DragEventHandler(this.mapResourceTextbox_DragDrop);
            // 
            // comboBoxDefaultBasemap
            // 
            this.comboBoxDefaultBasemap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxDefaultBasemap, "comboBoxDefaultBasemap");
            this.comboBoxDefaultBasemap.FormattingEnabled = true;
            this.comboBoxDefaultBasemap.Name = "comboBoxDefaultBasemap";
            this.comboBoxDefaultBasemap.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDefaultBasemap_SelectionChangeCommitted);
            // 
            // groupBoxBaseMaps
            // 
            this.groupBoxBaseMaps.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBoxBaseMaps, "groupBoxBaseMaps");
            this.groupBoxBaseMaps.Name = "groupBoxBaseMaps";
            this.groupBoxBaseMaps.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel10, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelChooseBasemap, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel8, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel11, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel9, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel12, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel10
            // 
            resources.ApplyResources(this.tableLayoutPanel10, "tableLayoutPanel10");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel10, 2);
            this.tableLayoutPanel10.Controls.Add(this.labelYahooMaps, 0, 0);
            this.tableLayoutPanel10.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel10.Controls.Add(this.tableLayoutPanel6, 1, 1);
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            // 
            // labelYahooMaps
            // 
            resources.ApplyResources(this.labelYahooMaps, "labelYahooMaps");
            this.labelYahooMaps.Name = "labelYahooMaps";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.checkBoxYahooStreet, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.checkBoxYahooSatellite, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.checkBoxYahooHybrid, 0, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // checkBoxYahooStreet
            // 
            resources.ApplyResources(this.checkBoxYahooStreet, "checkBoxYahooStreet");
            this.checkBoxYahooStreet.Name = "checkBoxYahooStreet";
            this.checkBoxYahooStreet.UseVisualStyleBackColor = true;
            this.checkBoxYahooStreet.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxYahooSatellite
            // 
            resources.ApplyResources(this.checkBoxYahooSatellite, "checkBoxYahooSatellite");
            this.checkBoxYahooSatellite.Name = "checkBoxYahooSatellite";
            this.checkBoxYahooSatellite.UseVisualStyleBackColor = true;
            this.checkBoxYahooSatellite.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxYahooHybrid
            // 
            resources.ApplyResources(this.checkBoxYahooHybrid, "checkBoxYahooHybrid");
            this.checkBoxYahooHybrid.Name = "checkBoxYahooHybrid";
            this.checkBoxYahooHybrid.UseVisualStyleBackColor = true;
            this.checkBoxYahooHybrid.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.labelYahooKey, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.textBoxYahooAPIKey, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.richTextBoxYahooAPIKey, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.linkLabelYahooAPIKey, 1, 2);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // labelYahooKey
            // 
            resources.ApplyResources(this.labelYahooKey, "labelYahooKey");
            this.labelYahooKey.Name = "labelYahooKey";
            // 
            // textBoxYahooAPIKey
            // 
            resources.ApplyResources(this.textBoxYahooAPIKey, "textBoxYahooAPIKey");
            this.textBoxYahooAPIKey.Name = "textBoxYahooAPIKey";
            this.textBoxYahooAPIKey.TextChanged += new System.EventHandler(this.textBoxAPIKey_TextChanged);
            // 
            // richTextBoxYahooAPIKey
            // 
            this.richTextBoxYahooAPIKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBoxYahooAPIKey, "richTextBoxYahooAPIKey");
            this.richTextBoxYahooAPIKey.Name = "richTextBoxYahooAPIKey";
            this.richTextBoxYahooAPIKey.ReadOnly = true;
            this.richTextBoxYahooAPIKey.TabStop = false;
            // 
            // linkLabelYahooAPIKey
            // 
            resources.ApplyResources(this.linkLabelYahooAPIKey, "linkLabelYahooAPIKey");
            this.linkLabelYahooAPIKey.Name = "linkLabelYahooAPIKey";
            this.linkLabelYahooAPIKey.TabStop = true;
            this.linkLabelYahooAPIKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelYahooAPIKey_LinkClicked);
            // 
            // labelChooseBasemap
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.labelChooseBasemap, 2);
            resources.ApplyResources(this.labelChooseBasemap, "labelChooseBasemap");
            this.labelChooseBasemap.Name = "labelChooseBasemap";
            // 
            // tableLayoutPanel8
            // 
            resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel8, 2);
            this.tableLayoutPanel8.Controls.Add(this.labelSelectDefaultBaselayer1, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.comboBoxDefaultBasemap, 1, 2);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            // 
            // labelSelectDefaultBaselayer1
            // 
            resources.ApplyResources(this.labelSelectDefaultBaselayer1, "labelSelectDefaultBaselayer1");
            this.labelSelectDefaultBaselayer1.Name = "labelSelectDefaultBaselayer1";
            // 
            // tableLayoutPanel11
            // 
            resources.ApplyResources(this.tableLayoutPanel11, "tableLayoutPanel11");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel11, 2);
            this.tableLayoutPanel11.Controls.Add(this.labelBingMaps, 0, 0);
            this.tableLayoutPanel11.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel11.Controls.Add(this.tableLayoutPanel7, 1, 1);
            this.tableLayoutPanel11.Name = "tableLayoutPanel11";
            // 
            // labelBingMaps
            // 
            resources.ApplyResources(this.labelBingMaps, "labelBingMaps");
            this.labelBingMaps.Name = "labelBingMaps";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.checkBoxBingStreet, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxBingSatellite, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxBingHybrid, 0, 2);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // checkBoxBingStreet
            // 
            resources.ApplyResources(this.checkBoxBingStreet, "checkBoxBingStreet");
            this.checkBoxBingStreet.Name = "checkBoxBingStreet";
            this.checkBoxBingStreet.UseVisualStyleBackColor = true;
            this.checkBoxBingStreet.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxBingSatellite
            // 
            resources.ApplyResources(this.checkBoxBingSatellite, "checkBoxBingSatellite");
            this.checkBoxBingSatellite.Name = "checkBoxBingSatellite";
            this.checkBoxBingSatellite.UseVisualStyleBackColor = true;
            this.checkBoxBingSatellite.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxBingHybrid
            // 
            resources.ApplyResources(this.checkBoxBingHybrid, "checkBoxBingHybrid");
            this.checkBoxBingHybrid.Name = "checkBoxBingHybrid";
            this.checkBoxBingHybrid.UseVisualStyleBackColor = true;
            this.checkBoxBingHybrid.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.labelBingKey, 1, 0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // labelBingKey
            // 
            resources.ApplyResources(this.labelBingKey, "labelBingKey");
            this.labelBingKey.Name = "labelBingKey";
            // 
            // tableLayoutPanel9
            // 
            resources.ApplyResources(this.tableLayoutPanel9, "tableLayoutPanel9");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel9, 2);
            this.tableLayoutPanel9.Controls.Add(this.labelGoogleMaps, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel9.Controls.Add(this.tableLayoutPanel5, 1, 1);
            this.tableLayoutPanel9.Name = "tableLayoutPanel9";
            // 
            // labelGoogleMaps
            // 
            resources.ApplyResources(this.labelGoogleMaps, "labelGoogleMaps");
            this.labelGoogleMaps.Name = "labelGoogleMaps";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.checkBoxGoogleStreet, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxGoogleSatellite, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxGoogleHybrid, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxGoogleTerrain, 0, 2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // checkBoxGoogleStreet
            // 
            resources.ApplyResources(this.checkBoxGoogleStreet, "checkBoxGoogleStreet");
            this.checkBoxGoogleStreet.Name = "checkBoxGoogleStreet";
            this.checkBoxGoogleStreet.UseVisualStyleBackColor = true;
            this.checkBoxGoogleStreet.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxGoogleSatellite
            // 
            resources.ApplyResources(this.checkBoxGoogleSatellite, "checkBoxGoogleSatellite");
            this.checkBoxGoogleSatellite.Name = "checkBoxGoogleSatellite";
            this.checkBoxGoogleSatellite.UseVisualStyleBackColor = true;
            this.checkBoxGoogleSatellite.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxGoogleHybrid
            // 
            resources.ApplyResources(this.checkBoxGoogleHybrid, "checkBoxGoogleHybrid");
            this.checkBoxGoogleHybrid.Name = "checkBoxGoogleHybrid";
            this.checkBoxGoogleHybrid.UseVisualStyleBackColor = true;
            this.checkBoxGoogleHybrid.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxGoogleTerrain
            // 
            resources.ApplyResources(this.checkBoxGoogleTerrain, "checkBoxGoogleTerrain");
            this.checkBoxGoogleTerrain.Name = "checkBoxGoogleTerrain";
            this.checkBoxGoogleTerrain.UseVisualStyleBackColor = true;
            this.checkBoxGoogleTerrain.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.textBoxGoogleClientID, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.labelGoogleKey, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.checkBoxGooglePremier, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.richTextBoxGoogleClientId, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this.linkLabelGoogleClientId, 1, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // textBoxGoogleClientID
            // 
            resources.ApplyResources(this.textBoxGoogleClientID, "textBoxGoogleClientID");
            this.textBoxGoogleClientID.Name = "textBoxGoogleClientID";
            this.textBoxGoogleClientID.TextChanged += new System.EventHandler(this.textBoxAPIKey_TextChanged);
            this.textBoxGoogleClientID.Leave += new System.EventHandler(this.textBoxGoogleClientID_Leave);
            // 
            // labelGoogleKey
            // 
            resources.ApplyResources(this.labelGoogleKey, "labelGoogleKey");
            this.labelGoogleKey.Name = "labelGoogleKey";
            // 
            // checkBoxGooglePremier
            // 
            resources.ApplyResources(this.checkBoxGooglePremier, "checkBoxGooglePremier");
            this.tableLayoutPanel5.SetColumnSpan(this.checkBoxGooglePremier, 2);
            this.checkBoxGooglePremier.Name = "checkBoxGooglePremier";
            this.checkBoxGooglePremier.UseVisualStyleBackColor = true;
            this.checkBoxGooglePremier.CheckedChanged += new System.EventHandler(this.checkBoxGooglePremier_CheckedChanged);
            // 
            // richTextBoxGoogleClientId
            // 
            this.richTextBoxGoogleClientId.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBoxGoogleClientId, "richTextBoxGoogleClientId");
            this.richTextBoxGoogleClientId.Name = "richTextBoxGoogleClientId";
            this.richTextBoxGoogleClientId.ReadOnly = true;
            this.richTextBoxGoogleClientId.TabStop = false;
            // 
            // linkLabelGoogleClientId
            // 
            resources.ApplyResources(this.linkLabelGoogleClientId, "linkLabelGoogleClientId");
            this.linkLabelGoogleClientId.Name = "linkLabelGoogleClientId";
            this.linkLabelGoogleClientId.TabStop = true;
            this.linkLabelGoogleClientId.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGoogleAPIKey_LinkClicked);
            // 
            // tableLayoutPanel12
            // 
            resources.ApplyResources(this.tableLayoutPanel12, "tableLayoutPanel12");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel12, 2);
            this.tableLayoutPanel12.Controls.Add(this.labelOpenStreetMaps, 0, 0);
            this.tableLayoutPanel12.Controls.Add(this.tableLayoutPanel13, 0, 1);
            this.tableLayoutPanel12.Name = "tableLayoutPanel12";
            // 
            // labelOpenStreetMaps
            // 
            resources.ApplyResources(this.labelOpenStreetMaps, "labelOpenStreetMaps");
            this.labelOpenStreetMaps.Name = "labelOpenStreetMaps";
            // 
            // tableLayoutPanel13
            // 
            resources.ApplyResources(this.tableLayoutPanel13, "tableLayoutPanel13");
            this.tableLayoutPanel13.Controls.Add(this.checkBoxOSMMapnik, 0, 0);
            this.tableLayoutPanel13.Controls.Add(this.checkBoxOSMOsmarender, 0, 1);
            this.tableLayoutPanel13.Controls.Add(this.checkBoxOSMCycleMap, 0, 2);
            this.tableLayoutPanel13.Name = "tableLayoutPanel13";
            // 
            // checkBoxOSMMapnik
            // 
            resources.ApplyResources(this.checkBoxOSMMapnik, "checkBoxOSMMapnik");
            this.checkBoxOSMMapnik.Name = "checkBoxOSMMapnik";
            this.checkBoxOSMMapnik.UseVisualStyleBackColor = true;
            this.checkBoxOSMMapnik.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxOSMOsmarender
            // 
            resources.ApplyResources(this.checkBoxOSMOsmarender, "checkBoxOSMOsmarender");
            this.checkBoxOSMOsmarender.Name = "checkBoxOSMOsmarender";
            this.checkBoxOSMOsmarender.UseVisualStyleBackColor = true;
            this.checkBoxOSMOsmarender.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBoxOSMCycleMap
            // 
            resources.ApplyResources(this.checkBoxOSMCycleMap, "checkBoxOSMCycleMap");
            this.checkBoxOSMCycleMap.Name = "checkBoxOSMCycleMap";
            this.checkBoxOSMCycleMap.UseVisualStyleBackColor = true;
            this.checkBoxOSMCycleMap.CheckedChanged += new System.EventHandler(this.checkBoxMapTypes_CheckedChanged);
            // 
            // checkBox6
            // 
            resources.ApplyResources(this.checkBox6, "checkBox6");
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.UseVisualStyleBackColor = true;
            // 
            // ApplicationDefinitionMapEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxBaseMaps);
            this.Controls.Add(this.comboBoxMapResource);
            this.Controls.Add(this.applicationDefinitionMenuParamEditor1);
            this.Controls.Add(this.buttonEditMapGroups);
            this.Controls.Add(this.panelCustomView);
            this.Controls.Add(this.radioButtonCustomView);
            this.Controls.Add(this.radioButtonUseMapView);
            this.Controls.Add(this.labelInitialMapView);
            this.Controls.Add(this.buttonBrowseMaps);
            this.Controls.Add(this.labelMapResource);
            this.Name = "ApplicationDefinitionMapEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionMapEditor_Resize);
            this.panelCustomView.ResumeLayout(false);
            this.panelCustomView.PerformLayout();
            this.groupBoxBaseMaps.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel10.ResumeLayout(false);
            this.tableLayoutPanel10.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.tableLayoutPanel8.ResumeLayout(false);
            this.tableLayoutPanel8.PerformLayout();
            this.tableLayoutPanel11.ResumeLayout(false);
            this.tableLayoutPanel11.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.tableLayoutPanel9.ResumeLayout(false);
            this.tableLayoutPanel9.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel12.ResumeLayout(false);
            this.tableLayoutPanel12.PerformLayout();
            this.tableLayoutPanel13.ResumeLayout(false);
            this.tableLayoutPanel13.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelCustomView;
        private System.Windows.Forms.TextBox textBoxCenterX;
        private System.Windows.Forms.TextBox textBoxScale;
        private System.Windows.Forms.TextBox textBoxCenterY;
        private System.Windows.Forms.Label labelCenter;
        private System.Windows.Forms.Label labelCenterY;
        private System.Windows.Forms.Label labelCenterX;
        private System.Windows.Forms.Label labelZoomTo;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.LinkLabel linkLabelSetToMapZoom;
        private System.Windows.Forms.RadioButton radioButtonCustomView;
        private System.Windows.Forms.RadioButton radioButtonUseMapView;
        private System.Windows.Forms.Label labelInitialMapView;
        private System.Windows.Forms.Button buttonBrowseMaps;
        private System.Windows.Forms.Label labelMapResource;
        private System.Windows.Forms.Button buttonEditMapGroups;
        private ApplicationDefinitionMenuParamEditor applicationDefinitionMenuParamEditor1;
        private System.Windows.Forms.ComboBox comboBoxMapResource;
        private System.Windows.Forms.ComboBox comboBoxDefaultBasemap;
        private System.Windows.Forms.GroupBox groupBoxBaseMaps;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label labelBingMaps;
        private System.Windows.Forms.CheckBox checkBoxBingStreet;
        private System.Windows.Forms.CheckBox checkBoxBingSatellite;
        private System.Windows.Forms.CheckBox checkBoxBingHybrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label labelYahooMaps;
        private System.Windows.Forms.CheckBox checkBoxYahooStreet;
        private System.Windows.Forms.CheckBox checkBoxYahooSatellite;
        private System.Windows.Forms.CheckBox checkBoxYahooHybrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelGoogleMaps;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label labelGoogleKey;
        private System.Windows.Forms.TextBox textBoxGoogleClientID;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label labelBingKey;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label labelYahooKey;
        private System.Windows.Forms.TextBox textBoxYahooAPIKey;
        private System.Windows.Forms.Label labelChooseBasemap;
        private System.Windows.Forms.Label labelSelectDefaultBaselayer1;
        private System.Windows.Forms.RichTextBox richTextBoxGoogleClientId;
        private System.Windows.Forms.LinkLabel linkLabelGoogleClientId;
        private System.Windows.Forms.RichTextBox richTextBoxYahooAPIKey;
        private System.Windows.Forms.LinkLabel linkLabelYahooAPIKey;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.CheckBox checkBoxGoogleHybrid;
        private System.Windows.Forms.CheckBox checkBoxGoogleSatellite;
        private System.Windows.Forms.CheckBox checkBoxGoogleStreet;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel10;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel11;
        private System.Windows.Forms.CheckBox checkBoxGoogleTerrain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel12;
        private System.Windows.Forms.Label labelOpenStreetMaps;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel13;
        private System.Windows.Forms.CheckBox checkBoxOSMMapnik;
        private System.Windows.Forms.CheckBox checkBoxOSMOsmarender;
        private System.Windows.Forms.CheckBox checkBoxOSMCycleMap;
        private System.Windows.Forms.CheckBox checkBoxGooglePremier;

        private const string GOOGLESTREETTYPE = "G_NORMAL_MAP";
        private const string GOOGLESATELLITETYPE = "G_SATELLITE_MAP";
        private const string GOOGLEHYBRIDTYPE = "G_HYBRID_MAP";
        private const string GOOGLETERRAINTYPE = "G_PHYSICAL_MAP";
        private const string YAHOOSTREETTYPE = "YAHOO_MAP_REG";
        private const string YAHOOSATELLITETYPE = "YAHOO_MAP_SAT";
        private const string YAHOOHYBRIDTYPE = "YAHOO_MAP_HYB";
        private const string BINGSTREETTYPE = "Road";
        private const string BINGSATELLITETYPE = "Aerial";
        private const string BINGHYBRIDTYPE = "Hybrid";
        private const string OSMMAPNIKTYPE = "Mapnik";
        private const string OSMOSMARENDERTYPE = "Osmarender";
        private const string OSMCYCLEMAPTYPE = "CycleMap";
        private readonly string GOOGLESTREET = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.GoogleStreet");
        private readonly string GOOGLESATELLITE = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.GoogleSatellite");
        private readonly string GOOGLEHYBRID = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.GoogleHybrid");
        private readonly string GOOGLETERRAIN = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.GoogleTerrain");
        private readonly string YAHOOSTREET = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.YahooStreet");
        private readonly string YAHOOSATELLITE = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.YahooSatellite");
        private readonly string YAHOOHYBRID = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.YahooHybrid");
        private readonly string BINGSTREET = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.BingStreet");
        private readonly string BINGSATELLITE = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.BingSatellite");
        private readonly string BINGHYBRID = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.BingHybrid");
        private readonly string OSMMAPNIK = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.OSMMapnik");
        private readonly string OSMOSMARENDER = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.OSMOsmarender");
        private readonly string OSMCYCLEMAP = LocalizedStrings.GetString("ApplicationDefinitionMapEditor.OSMCycleMap");

        Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionMapWidget mapWidget;
    }
}
