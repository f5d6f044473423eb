/*
 * Edits a search widget's custom content: prompt, filter, match limit, layer and result columns.
 * SetModelObject unbinds the controls, takes the widget's search content, sets up the target
 * parameter editor, fills the controls and binds them again. Binding registers the three text
 * boxes with the CommandHandler found for this control, so typed edits become SetPropertyCommands
 * on the content. It also hooks model events so that content, map widget and map group changes
 * refresh the view. The layer and filter dialogs also go through SetPropertyCommand. The current
 * map is found from the map widget's MapId. The result-column property list comes from the chosen
 * layer's feature class and is cached under two string keys.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.LayerEditor;
using System.Text;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// ApplicationDefinitionSearchEditor
    /// </summary>
    [ToolboxItem(false)]
    public class ApplicationDefinitionSearchEditor : ApplicationDefinitionComponentEditor
    {
        /// <summary>
        /// Replaced on every SetModelObject call, even when the model object is not a widget; used
        /// to find the current map and to hook map events.
        /// </summary>
        private ApplicationDefinition applicationDefinition;
        private ApplicationDefinitionTargetParamEditor targetParamEditor;
        /// <summary>
        /// The widget's custom content cast to search content. It is null if the cast fails, and it
        /// is the target of every command this editor issues.
        /// </summary>
        private ApplicationDefinitionSearchCustomContent customContent;
        /// <summary>
        /// Only passed to the layer selection dialog; set through the write-only HelpContextID
        /// property.
        /// </summary>
        private string helpContextID;
        private System.Windows.Forms.Label resultCountLabel;
        private System.Windows.Forms.TextBox promptTextbox;
        private System.Windows.Forms.Label featureSourceLabel;
        private System.Windows.Forms.Button filterSyntaxButton;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox resultCountTextBox;
        private System.Windows.Forms.Label filterSyntaxLabel;
        private System.Windows.Forms.TextBox filterSyntaxTextbox;
        private System.Windows.Forms.Button buttonBrowseLayers;
        private System.Windows.Forms.TextBox textboxLayer;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label labelResultColumns;
        /// <summary>
        /// Gets its ResultColumns from customContent in RegisterControls and its Properties list
        /// from UpdateProperties.
        /// </summary>
        private ApplicationDefinitionResultColumnEditor resultColumnEditor;

        #region Public Interface

        /// <summary>
        /// Only a widget rebinds the editor. For any other model object, only the stored definition
        /// changes and the controls stay bound as before.
        /// </summary>
        public override void SetModelObject(
            ApplicationDefinition applicationDefinition,
            ApplicationDefinitionComponent modelObject)
        {
            this.applicationDefinition = applicationDefinition;

            ApplicationDefinitionWidget searchWidget = modelObject as ApplicationDefinitionWidget;
            if(searchWidget != null)
            {
                // Unbinding first removes the text-box registrations and the handler on the
                // current customContent before that field is replaced.
                DeregisterControls();
                this.customContent = searchWidget.CustomContent as ApplicationDefinitionSearchCustomContent;
                // Points the target parameter editor at the widget's "Target" property with
                // localized label and description texts.
                this.targetParamEditor.Initialize(
                    searchWidget, "Target", 
                    LocalizedStrings.GetString("ApplicationDefinition.TargetLabel"),
                    LocalizedStrings.GetString("ApplicationDefinition.TargetDescription"));
                // The boxes are filled here, before RegisterControls, so this text is written
                // while they are not registered with the command handler.
                UpdateControls();
                RegisterControls();
            }
        }

        public string HelpContextID
        {
            set { this.helpContextID = value; }
        }

        #endregion Public Interface

        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationDefinitionSearchEditor()
        {
            InitializeComponent();
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#endregion Constructors and Destructors

		#region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionSearchEditor));
            this.labelResultColumns = new System.Windows.Forms.Label();
            this.resultCountTextBox = new System.Windows.Forms.TextBox();
            this.filterSyntaxTextbox = new System.Windows.Forms.TextBox();
            this.filterSyntaxButton = new System.Windows.Forms.Button();
            this.filterSyntaxLabel = new System.Windows.Forms.Label();
            this.promptLabel = new System.Windows.Forms.Label();
            this.promptTextbox = new System.Windows.Forms.TextBox();
            this.buttonBrowseLayers = new System.Windows.Forms.Button();
            this.resultCountLabel = new System.Windows.Forms.Label();
            this.textboxLayer = new System.Windows.Forms.TextBox();
            this.featureSourceLabel = new System.Windows.Forms.Label();
            this.resultColumnEditor = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionResultColumnEditor();
            this.targetParamEditor = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionTargetParamEditor();
            this.SuspendLayout();
            // 
            // labelResultColumns
            // 
            resources.ApplyResources(this.labelResultColumns, "labelResultColumns");
            this.labelResultColumns.Name = "labelResultColumns";
            // 
            // resultCountTextBox
            // 
            resources.ApplyResources(this.resultCountTextBox, "resultCountTextBox");
            this.resultCountTextBox.Name = "resultCountTextBox";
            // 
            // filterSyntaxTextbox
            // 
            resources.ApplyResources(this.filterSyntaxTextbox, "filterSyntaxTextbox");
            this.filterSyntaxTextbox.Name = "filterSyntaxTextbox";
            this.filterSyntaxTextbox.ReadOnly = true;
            // 
            // filterSyntaxButton
            // 
            resources.ApplyResources(this.filterSyntaxButton, "filterSyntaxButton");
            this.filterSyntaxButton.Name = "filterSyntaxButton";
            this.filterSyntaxButton.Click += new System.EventHandler(this.filterSyntaxButton_Click);
            // 
            // filterSyntaxLabel
            // 
            resources.ApplyResources(this.filterSyntaxLabel, "filterSyntaxLabel");
            this.filterSyntaxLabel.Name = "filterSyntaxLabel";
            // 
            // promptLabel
            // 
            resources.ApplyResources(this.promptLabel, "promptLabel");
            this.promptLabel.Name = "promptLabel";
            // 
            // promptTextbox
            // 
            resources.ApplyResources(this.promptTextbox, "promptTextbox");
            this.promptTextbox.Name = "promptTextbox";
            // 
            // buttonBrowseLayers
            // 
            resources.ApplyResources(this.buttonBrowseLayers, "buttonBrowseLayers");
            this.buttonBrowseLayers.Name = "buttonBrowseLayers";
            this.buttonBrowseLayers.Click += new System.EventHandler(this.buttonBrowseLayers_Click);
            // 
            // resultCountLabel
            // 
            resources.ApplyResources(this.resultCountLabel, "resultCountLabel");
            this.resultCountLabel.Name = "resultCountLabel";
            // 
            // textboxLayer
            // 
            resources.ApplyResources(this.textboxLayer, "textboxLayer");
            this.textboxLayer.Name = "textboxLayer";
            this.textboxLayer.ReadOnly = true;
            // 
            // featureSourceLabel
            // 
            resources.ApplyResources(this.featureSourceLabel, "featureSourceLabel");
            this.featureSourceLabel.Name = "featureSourceLabel";
            // 
            // resultColumnEditor
            // 
            resources.ApplyResources(this.resultColumnEditor, "resultColumnEditor");
            this.resultColumnEditor.Name = "resultColumnEditor";
            this.resultColumnEditor.Properties = null;
            this.resultColumnEditor.ResultColumns = null;
            // 
            // targetParamEditor
            // 
            resources.ApplyResources(this.targetParamEditor, "targetParamEditor");
            this.targetParamEditor.Name = "targetParamEditor";
            // 
            // ApplicationDefinitionSearchEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.targetParamEditor);
            this.Controls.Add(this.resultColumnEditor);
            this.Controls.Add(this.featureSourceLabel);
            this.Controls.Add(this.resultCountLabel);
            this.Controls.Add(this.textboxLayer);
            this.Controls.Add(this.resultCountTextBox);
            this.Controls.Add(this.buttonBrowseLayers);
            this.Controls.Add(this.labelResultColumns);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.promptTextbox);
            this.Controls.Add(this.filterSyntaxTextbox);
            this.Controls.Add(this.filterSyntaxLabel);
            this.Controls.Add(this.filterSyntaxButton);
            this.MinimumSize = new System.Drawing.Size(0, 420);
            this.Name = "ApplicationDefinitionSearchEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionSearchEditor_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }        
		#endregion
 
        #region Controls Handling
        /// <summary>
        /// Starts with DeregisterControls so that calling this twice does not attach each event
        /// handler twice.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();

            if (this.customContent != null)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                // Without a command handler, the text boxes are not registered, but the model
                // events below are still hooked.
                if (cmdHandler != null)
                {
                    cmdHandler.RegisterTextBoxControl(
                        this.promptTextbox,
                        new SetPropertyCommand(this.customContent, "Prompt", 
                        LocalizedStrings.GetString("ApplicationDefinition.SearchPromptChange")));
                    cmdHandler.RegisterTextBoxControl(
                        this.filterSyntaxTextbox,
                        new SetPropertyCommand(this.customContent, "Filter", 
                        LocalizedStrings.GetString("ApplicationDefinition.SearchFilterChange")));
                    // The converter turns the typed text into an int for MatchLimit and shows a
                    // warning on bad input.
                    cmdHandler.RegisterTextBoxControl(
                        this.resultCountTextBox,
                        new SetPropertyCommand(this.customContent, "MatchLimit",
                        LocalizedStrings.GetString("ApplicationDefinition.SearchMaxResultsChange")),
                        new CommandHandler.TextBoxConverter(this.ParseLocalizedInt));
                }

                // Any property change on the content, including one made through a command,
                // refreshes the controls.
                this.customContent.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(CustomContentChanged);
                // The column editor works directly on the content's ResultColumns collection.
                this.resultColumnEditor.ResultColumns = this.customContent.ResultColumns;
            }

            if (this.applicationDefinition != null)
            {
                // The map widget and the map groups both feed GetCurrentMapResource, so a change
                // to either refreshes the controls and the enabled state.
                this.applicationDefinition.WidgetSet.MapWidget.PropertyChanged += 
                    new ApplicationDefinitionObjectPropertyChangeEventHandler(MapWidget_PropertyChanged);
                this.applicationDefinition.MapGroups.CollectionChanged +=
                    new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                this.applicationDefinition.MapGroups.ItemPropertyChanged +=
                    new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }
        }

        private void MapWidget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }

        private void MapGroups_ItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }

        private void MapGroups_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
             UpdateControls();
        }

        /// <summary>
        /// Mirrors RegisterControls. Removing a new delegate instance works because delegates
        /// compare equal by target and method.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler != null)
            {
                cmdHandler.DeregisterControl(this.promptTextbox);
                cmdHandler.DeregisterControl(this.filterSyntaxTextbox);
                cmdHandler.DeregisterControl(this.resultCountTextBox);
            }

            if (this.customContent != null)
            {
                this.customContent.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(CustomContentChanged);
            }
            if (this.applicationDefinition != null)
            {
                this.applicationDefinition.WidgetSet.MapWidget.PropertyChanged -=
                    new ApplicationDefinitionObjectPropertyChangeEventHandler(MapWidget_PropertyChanged);
                this.applicationDefinition.MapGroups.CollectionChanged -=
                    new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                this.applicationDefinition.MapGroups.ItemPropertyChanged -=
                    new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }
        }

        private void CustomContentChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Only changes raised by search content refresh the view.
            if (sender is ApplicationDefinitionSearchCustomContent)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// Requires customContent to be set. Copies four properties to the boxes, then refreshes
        /// the cached property list and the enabled state.
        /// </summary>
        private void UpdateControls()
        {
            this.promptTextbox.Text = this.customContent.Prompt;
            this.filterSyntaxTextbox.Text = this.customContent.Filter;
            this.resultCountTextBox.Text = this.customContent.MatchLimit.ToString();
            this.textboxLayer.Text = this.customContent.Layer;
            UpdateProperties();
            UpdateControlAvailability();
        }

        private void UpdateControlAvailability()
        {
            // Everything starts disabled and is enabled step by step, so a missing map or layer
            // always leaves the dependent controls off.
            this.buttonBrowseLayers.Enabled = false;
            this.filterSyntaxButton.Enabled = false;
            this.resultColumnEditor.Enabled = false;

            string map = GetCurrentMapResource();
            // Browsing needs a map; the filter and columns also need a layer. With a map set and
            // Layer "", only the browse button is enabled.
            if (map != null && map.Length > 0)
            {
                this.buttonBrowseLayers.Enabled = true;
                if (this.customContent != null && this.customContent.Layer != null && this.customContent.Layer.Length > 0)
                {
                    this.filterSyntaxButton.Enabled = true;
                    this.resultColumnEditor.Enabled = true;
                }
            }
        }
        #endregion Controls Handling

        #region Event Handling

        private void buttonBrowseLayers_Click(object sender, EventArgs e)
        {
            SelectionListDialog dialog = new SelectionListDialog(LocalizedStrings.GetString("ApplicationDefinition.SelectLayerCaption"), this.helpContextID);

            string selectedLayerName = this.textboxLayer.Text;
            // The names come from the current map resource. With no names, the dialog is never
            // shown and nothing changes.
            string[] layerNames = WebLayoutSelectMapLayersDialog.GetMapLayerNames(GetCurrentMapResource());
            if (layerNames != null && layerNames.Length > 0)
            {
                dialog.SetItems(layerNames, selectedLayerName);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only a selection that differs from the stored layer issues a command.
                    if (this.customContent.Layer != dialog.Result)
                    {
                        // A null result is stored as an empty string.
                        string layerName = (dialog.Result != null ? dialog.Result : "");

                        CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                        // The change goes through the command handler as a SetPropertyCommand on
                        // Layer, not by setting the property directly.
                        cmdHandler.AddCommand(new SetPropertyCommand(this.customContent, "Layer", layerName,
                        LocalizedStrings.GetString("ApplicationDefinition.SearchLayerChange")));
                        
                        // Refreshes the column property list for the new layer; the map-and-layer
                        // cache key makes a repeat call cheap.
                        UpdateProperties();
               }
                }
            }
        }

        /// <summary>
        /// Follows the map widget's MapId to the map group with that Id and takes the ResourceId of
        /// its MisaLor maps. Returns an empty string, never null, when nothing matches; if several
        /// MisaLor maps are in the group, the last one wins.
        /// </summary>
        private string GetCurrentMapResource()
        {
            // Stays empty when there is no definition, no map widget, no MapId, no matching group
            // or no MisaLor map.
            string mapResource = "";
            if (this.applicationDefinition != null)
            {
                ApplicationDefinitionMapWidget mapWidget = applicationDefinition.WidgetSet.MapWidget;
                if (mapWidget != null)
                {
                    string mapWidgetMapId = mapWidget.MapId;
                    if (mapWidgetMapId != null && mapWidgetMapId.Length > 0)
                    {
                        foreach (ApplicationDefinitionMapGroup mapGroup in this.applicationDefinition.MapGroups)
                        {
                            if (mapGroup.Id == mapWidgetMapId)
                            {
                                foreach (ApplicationDefinitionMap map in mapGroup.Maps)
                                {
                                    if (map.Type == "MisaLor")
                                    {
                                        ApplicationDefinitionMapCustomContent customContent =
                                            map.CustomContent as ApplicationDefinitionMapCustomContent;
                                        if (customContent != null)
                                        {
                                            mapResource = customContent.ResourceId;
                                        }
                                    }
                                }
                                // Only the first group with a matching Id is searched.
                                break;
                            }
                        }
                    }
                }
            }
            return mapResource;
        }

        private void filterSyntaxButton_Click(object sender, EventArgs e)
        {
            // Need the feature source/class to open the fdo connection.
            MdfMapLayer mapLayer = this.GetCommandLayer();
            string featureSource;
            string featureClassName;
            if (mapLayer != null && this.GetLayerFeatureSource(mapLayer.LayerResourceID, out featureSource, out featureClassName))
            {
                // Both the feature source and the class name must be non-empty before the
                // expression editor is opened.
                if (featureSource != null && featureSource.Length > 0 && featureClassName != null && featureClassName.Length > 0)
                {
                    FeatureSourceHelper helper = new FeatureSourceHelper(featureSource, featureClassName);
                    EvaluatorContextImp evaluatorContext = new EvaluatorContextImp(helper, featureClassName);
                    // The editor is set to produce a filter, shows no extra option UI, and offers
                    // $USER_VARIABLE as a string constant on the values side.
                    evaluatorContext.ExpectedResultType = ExpectedResultType.Filter;
                    evaluatorContext.UIOptions = OptionsInterfaceType.None;
                    evaluatorContext.AddConstantDefinition("$USER_VARIABLE", 
                        VisibleType.VisibleOnValuesSide, true, ConstantType.String);

                    // An existing filter is passed as the starting expression only when it is
                    // non-empty.
                    ExpressionEditorUI exEditor = (String.IsNullOrEmpty(customContent.Filter) ?
                        new ExpressionEditorUI(evaluatorContext) :
                        new ExpressionEditorUI(evaluatorContext, customContent.Filter));

                    if (exEditor.ShowDialog() == DialogResult.OK)
                    {
                        // Accepting the dialog without changing the expression issues no command.
                        if (exEditor.ExpressionValue != customContent.Filter)
                        {
                            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                            cmdHandler.AddCommand(new SetPropertyCommand(this.customContent, "Filter", 
                                exEditor.ExpressionValue, 
                                LocalizedStrings.GetString("ApplicationDefinition.SearchFilterChange")));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first layer in the current map whose Name equals the content's Layer, or
        /// null if none matches.
        /// </summary>
        private MdfMapLayer GetCommandLayer()
        {
            MdfMapLayer layer = null;

            string mapResource = GetCurrentMapResource();
            if (mapResource != null)
            {
                MdfMapLayerCollection layers = WebLayoutSelectMapLayersDialog.GetMapLayers(mapResource);
                if (layers != null)
                {
                    foreach (MdfMapLayer mapLayer in layers)
                    {
                        if (mapLayer.Name == this.customContent.Layer)
                        {
                            layer = mapLayer;
                            break;
                        }
                    }
                }
            }
            return layer;
        }
        
        /// <summary>
        /// Both out values are null unless the resource exists, is a layer definition and has a
        /// vector base layer; only then is the result true.
        /// </summary>
        private bool GetLayerFeatureSource(string layerResourceID, out string featureSource, out string featureClass)
        {
            bool success = false;
            featureSource = null;
            featureClass = null;
            if (layerResourceID != null)
            {
                ResourceInfo resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(layerResourceID);
                if(resInfo != null && resInfo.Exists && resInfo.ResourceType == ResourceType.LayerDefinition)
                {
                    VectorLayerDefinition layerDef = GetFeatureLayer(resInfo);
                    if (layerDef != null)
                    {
                        // The source is the vector layer's ResourceId and the class is its
                        // FeatureName.
                        featureSource = layerDef.ResourceId;
                        featureClass = layerDef.FeatureName;
                        success = true;
                    }
                }
            }
            return success;
        }

        private VectorLayerDefinition GetFeatureLayer(ResourceInfo resInfo)
        {
            VectorLayerDefinition vLayerDef = null;

            if (resInfo.ResourceType == ResourceType.LayerDefinition)
            {
                // The resource info is cast to LayerInfo to load the layer definition through the
                // layer editor.
                LayerInfo layerInfo = resInfo as LayerInfo;
                LayerDefinition layerDef = LayerEditor.LayerEditor.GetLayerFromResource(layerInfo);
                if (layerDef.BaseLayerDefinition is VectorLayerDefinition)
                {
                    vLayerDef = layerDef.BaseLayerDefinition as VectorLayerDefinition;
                }
            }

            return vLayerDef;
        }

        #endregion Event Handling

        #region UI Handling
        private void ApplicationDefinitionSearchEditor_Resize(object sender, EventArgs e)
        {
            // Shared field width, from the client area and the layer box's left edge, capped at
            // MaxTextFieldWidth.
            int xPos = (this.ClientSize.Width - this.textboxLayer.Left - MisaLorStudio.TextFieldRightMargin);
            if (xPos > MisaLorStudio.MaxTextFieldWidth) xPos = MisaLorStudio.MaxTextFieldWidth;

            this.promptTextbox.Width = xPos;
            this.resultColumnEditor.Width = xPos;
            // Boxes with a button next to them give up the button width plus spacing. With xPos
            // 300, a 30-pixel button and spacing 5, the box becomes 265 wide.
            this.textboxLayer.Width = xPos - this.buttonBrowseLayers.Width - MisaLorStudio.BrowseButtonSpacing;
            this.filterSyntaxTextbox.Width = xPos - this.filterSyntaxButton.Width - MisaLorStudio.BrowseButtonSpacing;

            // The buttons are moved after the widths change, because Right depends on the new
            // width; the button then starts 5 pixels past the box in the example above.
            this.buttonBrowseLayers.Left = this.textboxLayer.Right + MisaLorStudio.BrowseButtonSpacing;
            this.filterSyntaxButton.Left = this.filterSyntaxTextbox.Right + MisaLorStudio.BrowseButtonSpacing;
        }
        #endregion UI Handling

        #region Featureclass Properties

        /// <summary>
        /// Two cache keys: one built from source and class, one from map and layer. The property
        /// list is rebuilt only when a key changes.
        /// </summary>
        private string lastPropertyUpdateString = null;
        private string lastPropertyUpdateMapAndLayer = null;

        /// <summary>
        /// Update the available properties list based on the selected map layer
        /// </summary>
        private void UpdateProperties()
        {
            // first test whether the properties need to be updated or not
            
            if (customContent != null)
            {
                // This local shadows the field. Nulls become empty, so map "M" with no layer gives
                // "M:".
                string lastPropertyUpdateMapAndLayer = 
                    this.GetSafeString(GetCurrentMapResource()) + ":" + this.GetSafeString(this.customContent.Layer);
                if (lastPropertyUpdateMapAndLayer != this.lastPropertyUpdateMapAndLayer)
                {
                    // The key is stored before the layer is resolved. If the layer cannot be
                    // resolved, the column list is left as it was until the map or layer changes.
                    this.lastPropertyUpdateMapAndLayer = lastPropertyUpdateMapAndLayer;

                    MdfMapLayer mapLayer = this.GetCommandLayer();
                    string featureSource;
                    string featureClassName;
                    if (mapLayer != null && this.GetLayerFeatureSource(mapLayer.LayerResourceID, out featureSource, out featureClassName))
                    {
                        this.UpdateProperties(featureSource, featureClassName);
                    }
                }
            }
        }

        private void UpdateProperties(string featureSource, string featureClassName)
        {
            // Different layers that share the same source and class reuse the existing list.
            string updateString = featureSource + ":" + featureClassName;
            if (updateString != this.lastPropertyUpdateString)
            {
                this.lastPropertyUpdateString = updateString;

                ArrayList newProperties = new ArrayList();
                FeatureClass featureClass = GetFeatureClass(featureSource, featureClassName);
                if (featureClass != null)
                {
                    foreach (FeatureProperty property in featureClass.FeatureProperties)
                    {
                        // Leaves out BLOB, CLOB and raster properties and those whose type is the
                        // enum's default value.
                        if (property.DataType != FeatureDataType.DataType_BLOB &&
                            property.DataType != FeatureDataType.DataType_Clob &&
                            property.DataType != default(FeatureDataType) &&
                            property.DataType != FeatureDataType.DataType_Raster)
                        {
                            newProperties.Add(property.Name);
                        }
                    }
                }
                // Assigned even when no feature class was found, which gives the column editor an
                // empty list.
                this.resultColumnEditor.Properties = newProperties;
            }
        }

        public FeatureClass GetFeatureClass(string featureSource, string featureClassName)
        {
            // A new helper is created for each lookup.
            FeatureSourceHelper helper = new FeatureSourceHelper(featureSource, featureClassName);
            return helper.GetFeatureClass(featureClassName);
        }

        #endregion Featureclass Properties

        #region Parsing methods

        private string GetSafeString(string orig)
        {
            // Maps null to an empty string so that cache keys never contain null.
            if (orig != null) return orig;
            return String.Empty;
        }

        /// <summary>
        /// Converter for the match-limit box. Null or empty text gives 0; text the locale parser
        /// rejects shows a warning and is then rethrown to the caller.
        /// </summary>
        private object ParseLocalizedInt(string integerText)
        {
            int val = 0;
            if (integerText != null && integerText.Length > 0)
            {
                try
                {
                    val = Conversion.LocaleSpecificStringToInteger(integerText);
                }
                catch (Exception ex)
                {
                    String errorString = String.Format(
                        LocalizedStrings.GetString("TextBox.InvalidIntegerMessage"),
                        integerText);
                    MessageBox.Show(this, errorString,
                        LocalizedStrings.GetString("TextBox.InvalidIntegerTitle"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    throw ex;
                }
            }
            return val;
        }
        #endregion Parsing methods
    }
}
