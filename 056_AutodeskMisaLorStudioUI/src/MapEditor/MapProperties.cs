/*
 * Binds a map definition's coordinate system, background color, description metadata and initial
 * view extents to form controls, in both directions. UpdateMapProperties stores the map and fills
 * every field from it. It then subscribes to the map's ModelChanged event and registers the
 * description box and the four extent boxes with the command handler found for this control, so
 * user edits become SetPropertyCommand objects. Extent edits land on the MinX..MaxY properties,
 * which cache the value and write a whole new box back to the map. Change notifications come back
 * through mapDefChanged, which refreshes only the field named by the changed property, while the
 * browse button and color box add their own commands directly.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Autodesk.Gis.CoordinateSystems;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;




namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
   [ToolboxItem(false)]
    public class MapProperties : UserControl
    {

        /// <summary>
        /// These strings are the property names passed to SetPropertyCommand and also the names
        /// compared against PropertyData.PropertyName in mapDefChanged, so each must match the map
        /// definition's property name exactly.
        /// </summary>
        private const string PROP_COORDINATESYSTEM = "CoordinateSystem";
        private const string PROP_BACKGROUNDCOLOR = "BackgroundColor";
        private const string PROP_EXTENTS = "Extents";
        private const string PROP_METADATA = "Metadata";
        /// <summary>
        /// Element name used to read the description from, and write it into, the map's Metadata
        /// string through MetadataUtil.
        /// </summary>
        private const string TAG_MAPDESCRIPTION = "MapDescription";
        /// <summary>
        /// Delegate function for notification of  events.
        /// </summary>
        public event EventHandler SetExtentsClicked;

        /// <summary>
        /// Set by UpdateMapProperties and cleared by Dispose. Most members dereference it without a
        /// null check, so they only work between those two calls.
        /// </summary>
        private MdfMapDefinition map;
        private CustomColorDialog customColorDialog;
        private System.Windows.Forms.TextBox coordsys_textbox;
        private System.Windows.Forms.Button browseCoordSys_button;
        private System.Windows.Forms.Label backgroundColorLabel;
        private System.Windows.Forms.Label coordinateSystemLabel;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox description_textbox;
        private ColorComboBox backgroundColorBox;
        /// <summary>
        /// Cached corners of the initial view. UpdateExtentsFields writes these fields directly,
        /// while commands from the text boxes go through the MinX..MaxY properties.
        /// </summary>
        private double minX;
        private double minY;
        private double maxX;
        private double maxY;
        private System.Windows.Forms.GroupBox initialViewGroupBox;
        private System.Windows.Forms.Label minX_label;
        private System.Windows.Forms.Label minY_label;
        private System.Windows.Forms.Label maxX_label;
        private System.Windows.Forms.Label maxY_label;
        private System.Windows.Forms.Label lowerLeft_label;
        private System.Windows.Forms.Label upperRight_label;
        private System.Windows.Forms.TextBox minX_textBox;
        private System.Windows.Forms.TextBox minY_textBox;
        private System.Windows.Forms.TextBox maxX_textBox;
        private System.Windows.Forms.TextBox maxY_textBox;
        private System.Windows.Forms.LinkLabel setExtentsLink;
        private System.Windows.Forms.ErrorProvider extentsErrorProvider;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Get the map definition
        /// </summary>
        [Browsable(false)]
        public MdfMapDefinition Map 
        {
            get
            {
                return map;
            }
        }

        /// <summary>
        /// Set minX
        /// </summary>
        public double MinX
        {
            set
            {
                // The equality test skips the model write when the value is unchanged, so retyping
                // the same number produces no new Extents box.
                if (minX != value)
                {
                    minX = value;
                    // Rebuilds the full box from all four cached values, so the other three
                    // corners are resent unchanged. Example: with a cache of (0, 0, 10, 10),
                    // setting MinX to 2 stores MdfBox2D(2, 0, 10, 10).
                    UpdateModelExtents();
                }
            }
            get
            {
                return minX;
            }
        }

        /// <summary>
        /// Set minY
        /// </summary>
        public double MinY
        {
            set
            {
                if (minY != value)
                {
                    minY = value;
                    UpdateModelExtents();
                }
            }
            get
            {
                return minY;
            }
        }

        /// <summary>
        /// Set maxX
        /// </summary>
        public double MaxX
        {
            set
            {
                if (maxX != value)
                {
                    maxX = value;
                    UpdateModelExtents();
                }
            }
            get
            {
                return maxX;
            }
        }

        /// <summary>
        /// Set maxY
        /// </summary>
        public double MaxY
        {
            set
            {
                if (maxY != value)
                {
                    maxY = value;
                    UpdateModelExtents();
                }
            }
            get
            {
                return maxY;
            }
        }

        /// <summary>
        /// Write-only; it toggles whether the set-extents link can be clicked.
        /// </summary>
        public bool SetExtentsEnabled
        {
            set
            {
                this.setExtentsLink.Enabled = value;
            }
        }

        /// <summary>
        /// Process a MapDefinitionChanged notification.
        /// Updates any dialog information that may be affected by the notification
        /// </summary>
        /// <param name="source">The MdfModel that change occurred in</param>
        /// <param name="arg">MapDefinitionChangedEventArgs that describe the notification</param>
        private void mapDefChanged(object source, MapDefinitionChangedEventArgs arg)
        {
            // Bindings are removed before refreshing and restored afterwards, so the text written
            // into the boxes here is set while no command is attached to them.
            DeregisterControls();
            // A notification that does not carry PropertyData, or that names a property not listed
            // below, refreshes nothing but still re-registers the controls.
            if (arg.EventData is PropertyData)
            {
                PropertyData eventData = arg.EventData as PropertyData;
                switch (eventData.PropertyName)
                {
                    case PROP_COORDINATESYSTEM : UpdateCoordSysField();
                        break;

                    case PROP_BACKGROUNDCOLOR : UpdateBackgroundColorField();
                        break;

                    case PROP_METADATA : UpdateDescriptionField();
                        break;

                    case PROP_EXTENTS : UpdateExtentsFields();
                        break;
                }
            }
            RegisterControls();
        }


        public MapProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The map must not be null, because its ModelChanged event is subscribed directly. Fields
        /// are filled before RegisterControls runs, so the initial text is set while the boxes are
        /// still unbound.
        /// </summary>
        public void UpdateMapProperties(MdfMapDefinition map)
        {
            this.map = map;
            UpdateCoordSysField();
            UpdateBackgroundColorField();
            UpdateExtentsFields();
            UpdateDescriptionField();
            Map.ModelChanged += new MapDefinitionChangedEventHandler(mapDefChanged);
            RegisterControls();
        }


        private void RegisterControls()
        {
            // Each text box gets a command template plus a converter that turns its text into the
            // value to store. The description is merged into the metadata string, and the extents
            // are parsed as locale-formatted numbers. The extent commands target this control's
            // own properties by name, not the map.
            CommandHandler cmdHndlr = CommandHandler.FindCommandHandler(this);
            cmdHndlr.RegisterTextBoxControl(description_textbox,
                new SetPropertyCommand(Map, PROP_METADATA, LocalizedStrings.GetString("MapProperties.MapDescriptionChanged")),
                new CommandHandler.TextBoxConverter(UpdateMetadataDescription));
            cmdHndlr.RegisterTextBoxControl(minX_textBox,
                new SetPropertyCommand(this, "MinX", LocalizedStrings.GetString("MapProperties.InitialMapExtentsChanged")),
                new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
            cmdHndlr.RegisterTextBoxControl(minY_textBox,
                new SetPropertyCommand(this, "MinY", LocalizedStrings.GetString("MapProperties.InitialMapExtentsChanged")),
                new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
            cmdHndlr.RegisterTextBoxControl(maxX_textBox,
                new SetPropertyCommand(this, "MaxX", LocalizedStrings.GetString("MapProperties.InitialMapExtentsChanged")),
                new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
            cmdHndlr.RegisterTextBoxControl(maxY_textBox,
                new SetPropertyCommand(this, "MaxY", LocalizedStrings.GetString("MapProperties.InitialMapExtentsChanged")),
                new CommandHandler.TextBoxConverter(ParseLocalizedDouble));
        }

        private void DeregisterControls()
        {
            // This must cover the same five boxes as RegisterControls, or a box would stay bound
            // through a refresh.
            CommandHandler cmdHndlr = CommandHandler.FindCommandHandler(this);
            cmdHndlr.DeregisterControl(description_textbox);
            cmdHndlr.DeregisterControl(minX_textBox);
            cmdHndlr.DeregisterControl(minY_textBox);
            cmdHndlr.DeregisterControl(maxX_textBox);
            cmdHndlr.DeregisterControl(maxY_textBox);
        }

        private void UpdateModelExtents()
        {
            // Replaces the map's Extents with a new object instead of modifying the existing one.
            map.Extents = new MdfBox2D(this.minX, this.minY, this.maxX, this.maxY);
        }

        private object ParseLocalizedDouble(string doubleText)
        {
            double val = 0.0;

            // Null or empty text yields 0.0 without an error, so clearing an extent box sets that
            // corner to zero.
            if ((doubleText != null) && (doubleText.Length > 0))
            {
                try
                {
                    val = Conversion.LocaleSpecificStringToDouble(doubleText);
                }
                catch (Exception ex)
                {
                    // On a parse failure the user is shown the rejected text, and the exception is
                    // rethrown so the converter returns no value.
                    String messageText =
                            String.Format(LocalizedStrings.GetString("TextBox.InvalidNumberMessage"), doubleText);
                    MessageBox.Show(this, messageText, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    throw ex;
                }
            }
            return val;
        }

        private object UpdateMetadataDescription(string description)
        {
            // Returns the whole metadata string with the description element set, and the
            // description command stores that as the Metadata property.
            return MetadataUtil.SetElementValue(TAG_MAPDESCRIPTION, description, Map.Metadata);
        }

        private void UpdateCoordSysField()
        {
            // An unset coordinate system shows an empty box and does not attempt to construct a
            // MapCoordinateSystem.
            if ((Map.CoordinateSystem != null) && (Map.CoordinateSystem.Length > 0))
            {
                try
                {
                    MapCoordinateSystem mapCoordinateSystem =
                            new MapCoordinateSystem(Map.CoordinateSystem);
                    if (mapCoordinateSystem != null)
                    {
                        // Displayed as the code followed by the description in parentheses; for
                        // example, code ABC with description XYZ shows as "ABC (XYZ)".
                        coordsys_textbox.Text = mapCoordinateSystem.Code + " (" + mapCoordinateSystem.Description + ")";
                    }
                    else
                    {
                        coordsys_textbox.Text = string.Empty;
                    }
                }
                catch (Exception)
                {
                    // A coordinate system string that MapCoordinateSystem cannot be built from
                    // also leaves the box empty, without raising an error.
                    coordsys_textbox.Text = string.Empty;
                    // NOOP no coord sys
                }
            }
            else
            {
                coordsys_textbox.Text = string.Empty;
            }
        }

        private void UpdateBackgroundColorField()
        {
            // Setting Color here may raise ColorChanged. backgroundColorBox_ColorChanged then
            // compares the color with the model's value and adds no command when the strings
            // already match.
            backgroundColorBox.Color = Conversion.StringToColor(this.Map.BackgroundColor);
        }

        private void UpdateDescriptionField()
        {
            // Reads the element under the same tag that UpdateMetadataDescription writes.
            description_textbox.Text = MetadataUtil.GetElementValue(TAG_MAPDESCRIPTION, this.Map.Metadata);
        }

        private void UpdateExtentsFields()
        {
            // The cache is written through the fields, not the properties, so loading from the
            // model does not call UpdateModelExtents and write the box straight back.
            minX = Map.Extents.MinX;
            maxX = Map.Extents.MaxX;
            minY = Map.Extents.MinY;
            maxY = Map.Extents.MaxY;
            minX_textBox.Text = Conversion.DoubleToLocaleSpecificString(MinX);
            maxX_textBox.Text = Conversion.DoubleToLocaleSpecificString(MaxX);
            minY_textBox.Text = Conversion.DoubleToLocaleSpecificString(MinY);
            maxY_textBox.Text = Conversion.DoubleToLocaleSpecificString(MaxY);
            // Validation runs after every reload from the model, which includes each Extents
            // notification handled by mapDefChanged.
            CheckExtents();
        }

        private void CheckExtents()
        {
            // Don't flag initial values
            if ((minX >= maxX) && ((minX != 0.0) || (maxX != 0.0)))
            {
                // Reached when the X minimum is not below the maximum, unless both are exactly
                // zero. Example: minX 5 with maxX 5 is flagged, and minX 0 with maxX 0 is not.
                // minX 0 with maxX -1 is flagged because maxX is nonzero.
                extentsErrorProvider.SetError(minX_textBox,
                    LocalizedStrings.GetString("MapProperties.BadLowerLeftX"));
                extentsErrorProvider.SetError(maxX_textBox,
                    LocalizedStrings.GetString("MapProperties.BadLowerLeftX"));
            }
            else
            {
                extentsErrorProvider.SetError(minX_textBox, null);
                extentsErrorProvider.SetError(maxX_textBox, null);
            }

            // Don't flag initial values
            if ((minY >= maxY) && ((minY != 0.0) || (maxY != 0.0)))
            {
                // The same rule as for X: both Y boxes are marked when minY is not below maxY,
                // unless both are exactly zero.
                extentsErrorProvider.SetError(minY_textBox,
                    LocalizedStrings.GetString("MapProperties.BadLowerLeftY"));
                extentsErrorProvider.SetError(maxY_textBox,
                    LocalizedStrings.GetString("MapProperties.BadLowerLeftY"));
            }
            else
            {
                // Passing null removes any icon set by an earlier check, so a corrected pair stops
                // showing the error.
                extentsErrorProvider.SetError(minY_textBox, null);
                extentsErrorProvider.SetError(maxY_textBox, null);
            }
        }

        /// <summary>
        /// Remedy MTCPP-2431: MDF model object memory leak
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Detaches from the map's ModelChanged whether or not disposing is true. A new
            // delegate for the same method and target compares equal, so this removes the
            // subscription made in UpdateMapProperties.
            if (this.map != null)
            {
                this.map.ModelChanged -= new MapDefinitionChangedEventHandler(mapDefChanged);
                this.map = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// The remainder of this method contains the initialization code for the controls
        /// when the dialog is instantiated.
        /// This is generated by Visual Studio.NET.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MapProperties));
            this.description_textbox = new System.Windows.Forms.TextBox();
            this.coordsys_textbox = new System.Windows.Forms.TextBox();
            this.browseCoordSys_button = new System.Windows.Forms.Button();
            this.backgroundColorLabel = new System.Windows.Forms.Label();
            this.coordinateSystemLabel = new System.Windows.Forms.Label();
            this.customColorDialog = new Autodesk.MisaLor.Studio.UI.CustomColorDialog();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.backgroundColorBox = new Autodesk.MisaLor.Studio.UI.ColorComboBox();
            this.initialViewGroupBox = new System.Windows.Forms.GroupBox();
            this.setExtentsLink = new System.Windows.Forms.LinkLabel();
            this.maxY_textBox = new System.Windows.Forms.TextBox();
            this.maxX_textBox = new System.Windows.Forms.TextBox();
            this.minY_textBox = new System.Windows.Forms.TextBox();
            this.minX_textBox = new System.Windows.Forms.TextBox();
            this.upperRight_label = new System.Windows.Forms.Label();
            this.lowerLeft_label = new System.Windows.Forms.Label();
            this.maxY_label = new System.Windows.Forms.Label();
            this.maxX_label = new System.Windows.Forms.Label();
            this.minY_label = new System.Windows.Forms.Label();
            this.minX_label = new System.Windows.Forms.Label();
            this.extentsErrorProvider = new System.Windows.Forms.ErrorProvider();
            this.initialViewGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // description_textbox
            // 
            this.description_textbox.AccessibleDescription = resources.GetString("description_textbox.AccessibleDescription");
            this.description_textbox.AccessibleName = resources.GetString("description_textbox.AccessibleName");
            this.description_textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("description_textbox.Anchor")));
            this.description_textbox.AutoSize = ((bool)(resources.GetObject("description_textbox.AutoSize")));
            this.description_textbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("description_textbox.BackgroundImage")));
            this.description_textbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("description_textbox.Dock")));
            this.description_textbox.Enabled = ((bool)(resources.GetObject("description_textbox.Enabled")));
            this.extentsErrorProvider.SetError(this.description_textbox, resources.GetString("description_textbox.Error"));
            this.description_textbox.Font = ((System.Drawing.Font)(resources.GetObject("description_textbox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.description_textbox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("description_textbox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.description_textbox, ((int)(resources.GetObject("description_textbox.IconPadding"))));
            this.description_textbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("description_textbox.ImeMode")));
            this.description_textbox.Location = ((System.Drawing.Point)(resources.GetObject("description_textbox.Location")));
            this.description_textbox.MaxLength = ((int)(resources.GetObject("description_textbox.MaxLength")));
            this.description_textbox.Multiline = ((bool)(resources.GetObject("description_textbox.Multiline")));
            this.description_textbox.Name = "description_textbox";
            this.description_textbox.PasswordChar = ((char)(resources.GetObject("description_textbox.PasswordChar")));
            this.description_textbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("description_textbox.RightToLeft")));
            this.description_textbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("description_textbox.ScrollBars")));
            this.description_textbox.Size = ((System.Drawing.Size)(resources.GetObject("description_textbox.Size")));
            this.description_textbox.TabIndex = ((int)(resources.GetObject("description_textbox.TabIndex")));
            this.description_textbox.Text = resources.GetString("description_textbox.Text");
            this.description_textbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("description_textbox.TextAlign")));
            this.description_textbox.Visible = ((bool)(resources.GetObject("description_textbox.Visible")));
            this.description_textbox.WordWrap = ((bool)(resources.GetObject("description_textbox.WordWrap")));
            // 
            // coordsys_textbox
            // 
            this.coordsys_textbox.AccessibleDescription = resources.GetString("coordsys_textbox.AccessibleDescription");
            this.coordsys_textbox.AccessibleName = resources.GetString("coordsys_textbox.AccessibleName");
            this.coordsys_textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coordsys_textbox.Anchor")));
            this.coordsys_textbox.AutoSize = ((bool)(resources.GetObject("coordsys_textbox.AutoSize")));
            this.coordsys_textbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("coordsys_textbox.BackgroundImage")));
            this.coordsys_textbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coordsys_textbox.Dock")));
            this.coordsys_textbox.Enabled = ((bool)(resources.GetObject("coordsys_textbox.Enabled")));
            this.extentsErrorProvider.SetError(this.coordsys_textbox, resources.GetString("coordsys_textbox.Error"));
            this.coordsys_textbox.Font = ((System.Drawing.Font)(resources.GetObject("coordsys_textbox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.coordsys_textbox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("coordsys_textbox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.coordsys_textbox, ((int)(resources.GetObject("coordsys_textbox.IconPadding"))));
            this.coordsys_textbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coordsys_textbox.ImeMode")));
            this.coordsys_textbox.Location = ((System.Drawing.Point)(resources.GetObject("coordsys_textbox.Location")));
            this.coordsys_textbox.MaxLength = ((int)(resources.GetObject("coordsys_textbox.MaxLength")));
            this.coordsys_textbox.Multiline = ((bool)(resources.GetObject("coordsys_textbox.Multiline")));
            this.coordsys_textbox.Name = "coordsys_textbox";
            this.coordsys_textbox.PasswordChar = ((char)(resources.GetObject("coordsys_textbox.PasswordChar")));
            this.coordsys_textbox.ReadOnly = true;
            this.coordsys_textbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coordsys_textbox.RightToLeft")));
            this.coordsys_textbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("coordsys_textbox.ScrollBars")));
            this.coordsys_textbox.Size = ((System.Drawing.Size)(resources.GetObject("coordsys_textbox.Size")));
            this.coordsys_textbox.TabIndex = ((int)(resources.GetObject("coordsys_textbox.TabIndex")));
            this.coordsys_textbox.TabStop = false;
            this.coordsys_textbox.Text = resources.GetString("coordsys_textbox.Text");
            this.coordsys_textbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("coordsys_textbox.TextAlign")));
            this.coordsys_textbox.Visible = ((bool)(resources.GetObject("coordsys_textbox.Visible")));
            this.coordsys_textbox.WordWrap = ((bool)(resources.GetObject("coordsys_textbox.WordWrap")));
            // 
            // browseCoordSys_button
            // 
            this.browseCoordSys_button.AccessibleDescription = resources.GetString("browseCoordSys_button.AccessibleDescription");
            this.browseCoordSys_button.AccessibleName = resources.GetString("browseCoordSys_button.AccessibleName");
            this.browseCoordSys_button.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("browseCoordSys_button.Anchor")));
            this.browseCoordSys_button.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("browseCoordSys_button.BackgroundImage")));
            this.browseCoordSys_button.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("browseCoordSys_button.Dock")));
            this.browseCoordSys_button.Enabled = ((bool)(resources.GetObject("browseCoordSys_button.Enabled")));
            this.extentsErrorProvider.SetError(this.browseCoordSys_button, resources.GetString("browseCoordSys_button.Error"));
            this.browseCoordSys_button.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("browseCoordSys_button.FlatStyle")));
            this.browseCoordSys_button.Font = ((System.Drawing.Font)(resources.GetObject("browseCoordSys_button.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.browseCoordSys_button, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("browseCoordSys_button.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.browseCoordSys_button, ((int)(resources.GetObject("browseCoordSys_button.IconPadding"))));
            this.browseCoordSys_button.Image = ((System.Drawing.Image)(resources.GetObject("browseCoordSys_button.Image")));
            this.browseCoordSys_button.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("browseCoordSys_button.ImageAlign")));
            this.browseCoordSys_button.ImageIndex = ((int)(resources.GetObject("browseCoordSys_button.ImageIndex")));
            this.browseCoordSys_button.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("browseCoordSys_button.ImeMode")));
            this.browseCoordSys_button.Location = ((System.Drawing.Point)(resources.GetObject("browseCoordSys_button.Location")));
            this.browseCoordSys_button.Name = "browseCoordSys_button";
            this.browseCoordSys_button.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("browseCoordSys_button.RightToLeft")));
            this.browseCoordSys_button.Size = ((System.Drawing.Size)(resources.GetObject("browseCoordSys_button.Size")));
            this.browseCoordSys_button.TabIndex = ((int)(resources.GetObject("browseCoordSys_button.TabIndex")));
            this.browseCoordSys_button.Text = resources.GetString("browseCoordSys_button.Text");
            this.browseCoordSys_button.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("browseCoordSys_button.TextAlign")));
            this.browseCoordSys_button.Visible = ((bool)(resources.GetObject("browseCoordSys_button.Visible")));
            this.browseCoordSys_button.Click += new System.EventHandler(this.browseCoordSys_button_Click);
            // 
            // backgroundColorLabel
            // 
            this.backgroundColorLabel.AccessibleDescription = resources.GetString("backgroundColorLabel.AccessibleDescription");
            this.backgroundColorLabel.AccessibleName = resources.GetString("backgroundColorLabel.AccessibleName");
            this.backgroundColorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("backgroundColorLabel.Anchor")));
            this.backgroundColorLabel.AutoSize = ((bool)(resources.GetObject("backgroundColorLabel.AutoSize")));
            this.backgroundColorLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("backgroundColorLabel.Dock")));
            this.backgroundColorLabel.Enabled = ((bool)(resources.GetObject("backgroundColorLabel.Enabled")));
            this.extentsErrorProvider.SetError(this.backgroundColorLabel, resources.GetString("backgroundColorLabel.Error"));
            this.backgroundColorLabel.Font = ((System.Drawing.Font)(resources.GetObject("backgroundColorLabel.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.backgroundColorLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("backgroundColorLabel.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.backgroundColorLabel, ((int)(resources.GetObject("backgroundColorLabel.IconPadding"))));
            this.backgroundColorLabel.Image = ((System.Drawing.Image)(resources.GetObject("backgroundColorLabel.Image")));
            this.backgroundColorLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("backgroundColorLabel.ImageAlign")));
            this.backgroundColorLabel.ImageIndex = ((int)(resources.GetObject("backgroundColorLabel.ImageIndex")));
            this.backgroundColorLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("backgroundColorLabel.ImeMode")));
            this.backgroundColorLabel.Location = ((System.Drawing.Point)(resources.GetObject("backgroundColorLabel.Location")));
            this.backgroundColorLabel.Name = "backgroundColorLabel";
            this.backgroundColorLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("backgroundColorLabel.RightToLeft")));
            this.backgroundColorLabel.Size = ((System.Drawing.Size)(resources.GetObject("backgroundColorLabel.Size")));
            this.backgroundColorLabel.TabIndex = ((int)(resources.GetObject("backgroundColorLabel.TabIndex")));
            this.backgroundColorLabel.Text = resources.GetString("backgroundColorLabel.Text");
            this.backgroundColorLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("backgroundColorLabel.TextAlign")));
            this.backgroundColorLabel.Visible = ((bool)(resources.GetObject("backgroundColorLabel.Visible")));
            // 
            // coordinateSystemLabel
            // 
            this.coordinateSystemLabel.AccessibleDescription = resources.GetString("coordinateSystemLabel.AccessibleDescription");
            this.coordinateSystemLabel.AccessibleName = resources.GetString("coordinateSystemLabel.AccessibleName");
            this.coordinateSystemLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("coordinateSystemLabel.Anchor")));
            this.coordinateSystemLabel.AutoSize = ((bool)(resources.GetObject("coordinateSystemLabel.AutoSize")));
            this.coordinateSystemLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("coordinateSystemLabel.Dock")));
            this.coordinateSystemLabel.Enabled = ((bool)(resources.GetObject("coordinateSystemLabel.Enabled")));
            this.extentsErrorProvider.SetError(this.coordinateSystemLabel, resources.GetString("coordinateSystemLabel.Error"));
            this.coordinateSystemLabel.Font = ((System.Drawing.Font)(resources.GetObject("coordinateSystemLabel.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.coordinateSystemLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("coordinateSystemLabel.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.coordinateSystemLabel, ((int)(resources.GetObject("coordinateSystemLabel.IconPadding"))));
            this.coordinateSystemLabel.Image = ((System.Drawing.Image)(resources.GetObject("coordinateSystemLabel.Image")));
            this.coordinateSystemLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("coordinateSystemLabel.ImageAlign")));
            this.coordinateSystemLabel.ImageIndex = ((int)(resources.GetObject("coordinateSystemLabel.ImageIndex")));
            this.coordinateSystemLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("coordinateSystemLabel.ImeMode")));
            this.coordinateSystemLabel.Location = ((System.Drawing.Point)(resources.GetObject("coordinateSystemLabel.Location")));
            this.coordinateSystemLabel.Name = "coordinateSystemLabel";
            this.coordinateSystemLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("coordinateSystemLabel.RightToLeft")));
            this.coordinateSystemLabel.Size = ((System.Drawing.Size)(resources.GetObject("coordinateSystemLabel.Size")));
            this.coordinateSystemLabel.TabIndex = ((int)(resources.GetObject("coordinateSystemLabel.TabIndex")));
            this.coordinateSystemLabel.Text = resources.GetString("coordinateSystemLabel.Text");
            this.coordinateSystemLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("coordinateSystemLabel.TextAlign")));
            this.coordinateSystemLabel.Visible = ((bool)(resources.GetObject("coordinateSystemLabel.Visible")));
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AccessibleDescription = resources.GetString("descriptionLabel.AccessibleDescription");
            this.descriptionLabel.AccessibleName = resources.GetString("descriptionLabel.AccessibleName");
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("descriptionLabel.Anchor")));
            this.descriptionLabel.AutoSize = ((bool)(resources.GetObject("descriptionLabel.AutoSize")));
            this.descriptionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("descriptionLabel.Dock")));
            this.descriptionLabel.Enabled = ((bool)(resources.GetObject("descriptionLabel.Enabled")));
            this.extentsErrorProvider.SetError(this.descriptionLabel, resources.GetString("descriptionLabel.Error"));
            this.descriptionLabel.Font = ((System.Drawing.Font)(resources.GetObject("descriptionLabel.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.descriptionLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("descriptionLabel.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.descriptionLabel, ((int)(resources.GetObject("descriptionLabel.IconPadding"))));
            this.descriptionLabel.Image = ((System.Drawing.Image)(resources.GetObject("descriptionLabel.Image")));
            this.descriptionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("descriptionLabel.ImageAlign")));
            this.descriptionLabel.ImageIndex = ((int)(resources.GetObject("descriptionLabel.ImageIndex")));
            this.descriptionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("descriptionLabel.ImeMode")));
            this.descriptionLabel.Location = ((System.Drawing.Point)(resources.GetObject("descriptionLabel.Location")));
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("descriptionLabel.RightToLeft")));
            this.descriptionLabel.Size = ((System.Drawing.Size)(resources.GetObject("descriptionLabel.Size")));
            this.descriptionLabel.TabIndex = ((int)(resources.GetObject("descriptionLabel.TabIndex")));
            this.descriptionLabel.Text = resources.GetString("descriptionLabel.Text");
            this.descriptionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("descriptionLabel.TextAlign")));
            this.descriptionLabel.Visible = ((bool)(resources.GetObject("descriptionLabel.Visible")));
            // 
            // backgroundColorBox
            // 
            this.backgroundColorBox.AccessibleDescription = resources.GetString("backgroundColorBox.AccessibleDescription");
            this.backgroundColorBox.AccessibleName = resources.GetString("backgroundColorBox.AccessibleName");
            this.backgroundColorBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("backgroundColorBox.Anchor")));
            this.backgroundColorBox.AutoScroll = ((bool)(resources.GetObject("backgroundColorBox.AutoScroll")));
            this.backgroundColorBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("backgroundColorBox.AutoScrollMargin")));
            this.backgroundColorBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("backgroundColorBox.AutoScrollMinSize")));
            this.backgroundColorBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("backgroundColorBox.BackgroundImage")));
            this.backgroundColorBox.Color = System.Drawing.Color.Empty;
            this.backgroundColorBox.DefaultText = "Keep original Keep original color";
            this.backgroundColorBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("backgroundColorBox.Dock")));
            this.backgroundColorBox.Enabled = ((bool)(resources.GetObject("backgroundColorBox.Enabled")));
            this.extentsErrorProvider.SetError(this.backgroundColorBox, resources.GetString("backgroundColorBox.Error"));
            this.backgroundColorBox.Font = ((System.Drawing.Font)(resources.GetObject("backgroundColorBox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.backgroundColorBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("backgroundColorBox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.backgroundColorBox, ((int)(resources.GetObject("backgroundColorBox.IconPadding"))));
            this.backgroundColorBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("backgroundColorBox.ImeMode")));
            this.backgroundColorBox.Location = ((System.Drawing.Point)(resources.GetObject("backgroundColorBox.Location")));
            this.backgroundColorBox.Name = "backgroundColorBox";
            this.backgroundColorBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("backgroundColorBox.RightToLeft")));
            this.backgroundColorBox.ShowDefault = false;
            this.backgroundColorBox.ShowTransparent = false;
            this.backgroundColorBox.Size = ((System.Drawing.Size)(resources.GetObject("backgroundColorBox.Size")));
            this.backgroundColorBox.TabIndex = ((int)(resources.GetObject("backgroundColorBox.TabIndex")));
            this.backgroundColorBox.Tooltip = "";
            this.backgroundColorBox.Visible = ((bool)(resources.GetObject("backgroundColorBox.Visible")));
            this.backgroundColorBox.ColorChanged += new System.EventHandler(this.backgroundColorBox_ColorChanged);
            // 
            // initialViewGroupBox
            // 
            this.initialViewGroupBox.AccessibleDescription = resources.GetString("initialViewGroupBox.AccessibleDescription");
            this.initialViewGroupBox.AccessibleName = resources.GetString("initialViewGroupBox.AccessibleName");
            this.initialViewGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("initialViewGroupBox.Anchor")));
            this.initialViewGroupBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("initialViewGroupBox.BackgroundImage")));
            this.initialViewGroupBox.Controls.Add(this.setExtentsLink);
            this.initialViewGroupBox.Controls.Add(this.maxY_textBox);
            this.initialViewGroupBox.Controls.Add(this.maxX_textBox);
            this.initialViewGroupBox.Controls.Add(this.minY_textBox);
            this.initialViewGroupBox.Controls.Add(this.minX_textBox);
            this.initialViewGroupBox.Controls.Add(this.upperRight_label);
            this.initialViewGroupBox.Controls.Add(this.lowerLeft_label);
            this.initialViewGroupBox.Controls.Add(this.maxY_label);
            this.initialViewGroupBox.Controls.Add(this.maxX_label);
            this.initialViewGroupBox.Controls.Add(this.minY_label);
            this.initialViewGroupBox.Controls.Add(this.minX_label);
            this.initialViewGroupBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("initialViewGroupBox.Dock")));
            this.initialViewGroupBox.Enabled = ((bool)(resources.GetObject("initialViewGroupBox.Enabled")));
            this.extentsErrorProvider.SetError(this.initialViewGroupBox, resources.GetString("initialViewGroupBox.Error"));
            this.initialViewGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.initialViewGroupBox.Font = ((System.Drawing.Font)(resources.GetObject("initialViewGroupBox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.initialViewGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("initialViewGroupBox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.initialViewGroupBox, ((int)(resources.GetObject("initialViewGroupBox.IconPadding"))));
            this.initialViewGroupBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("initialViewGroupBox.ImeMode")));
            this.initialViewGroupBox.Location = ((System.Drawing.Point)(resources.GetObject("initialViewGroupBox.Location")));
            this.initialViewGroupBox.Name = "initialViewGroupBox";
            this.initialViewGroupBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("initialViewGroupBox.RightToLeft")));
            this.initialViewGroupBox.Size = ((System.Drawing.Size)(resources.GetObject("initialViewGroupBox.Size")));
            this.initialViewGroupBox.TabIndex = ((int)(resources.GetObject("initialViewGroupBox.TabIndex")));
            this.initialViewGroupBox.TabStop = false;
            this.initialViewGroupBox.Text = resources.GetString("initialViewGroupBox.Text");
            this.initialViewGroupBox.Visible = ((bool)(resources.GetObject("initialViewGroupBox.Visible")));
            // 
            // setExtentsLink
            // 
            this.setExtentsLink.AccessibleDescription = resources.GetString("setExtentsLink.AccessibleDescription");
            this.setExtentsLink.AccessibleName = resources.GetString("setExtentsLink.AccessibleName");
            this.setExtentsLink.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            this.setExtentsLink.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("setExtentsLink.Anchor")));
            this.setExtentsLink.AutoSize = ((bool)(resources.GetObject("setExtentsLink.AutoSize")));
            this.setExtentsLink.DisabledLinkColor = System.Drawing.SystemColors.HotTrack;
            this.setExtentsLink.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("setExtentsLink.Dock")));
            this.setExtentsLink.Enabled = ((bool)(resources.GetObject("setExtentsLink.Enabled")));
            this.extentsErrorProvider.SetError(this.setExtentsLink, resources.GetString("setExtentsLink.Error"));
            this.setExtentsLink.Font = ((System.Drawing.Font)(resources.GetObject("setExtentsLink.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.setExtentsLink, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("setExtentsLink.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.setExtentsLink, ((int)(resources.GetObject("setExtentsLink.IconPadding"))));
            this.setExtentsLink.Image = ((System.Drawing.Image)(resources.GetObject("setExtentsLink.Image")));
            this.setExtentsLink.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("setExtentsLink.ImageAlign")));
            this.setExtentsLink.ImageIndex = ((int)(resources.GetObject("setExtentsLink.ImageIndex")));
            this.setExtentsLink.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("setExtentsLink.ImeMode")));
            this.setExtentsLink.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("setExtentsLink.LinkArea")));
            this.setExtentsLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.setExtentsLink.Location = ((System.Drawing.Point)(resources.GetObject("setExtentsLink.Location")));
            this.setExtentsLink.Name = "setExtentsLink";
            this.setExtentsLink.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("setExtentsLink.RightToLeft")));
            this.setExtentsLink.Size = ((System.Drawing.Size)(resources.GetObject("setExtentsLink.Size")));
            this.setExtentsLink.TabIndex = ((int)(resources.GetObject("setExtentsLink.TabIndex")));
            this.setExtentsLink.TabStop = true;
            this.setExtentsLink.Text = resources.GetString("setExtentsLink.Text");
            this.setExtentsLink.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("setExtentsLink.TextAlign")));
            this.setExtentsLink.Visible = ((bool)(resources.GetObject("setExtentsLink.Visible")));
            this.setExtentsLink.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.setExtentsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.setExtentsLink_LinkClicked);
            // 
            // maxY_textBox
            // 
            this.maxY_textBox.AccessibleDescription = resources.GetString("maxY_textBox.AccessibleDescription");
            this.maxY_textBox.AccessibleName = resources.GetString("maxY_textBox.AccessibleName");
            this.maxY_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("maxY_textBox.Anchor")));
            this.maxY_textBox.AutoSize = ((bool)(resources.GetObject("maxY_textBox.AutoSize")));
            this.maxY_textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("maxY_textBox.BackgroundImage")));
            this.maxY_textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("maxY_textBox.Dock")));
            this.maxY_textBox.Enabled = ((bool)(resources.GetObject("maxY_textBox.Enabled")));
            this.extentsErrorProvider.SetError(this.maxY_textBox, resources.GetString("maxY_textBox.Error"));
            this.maxY_textBox.Font = ((System.Drawing.Font)(resources.GetObject("maxY_textBox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.maxY_textBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maxY_textBox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.maxY_textBox, ((int)(resources.GetObject("maxY_textBox.IconPadding"))));
            this.maxY_textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("maxY_textBox.ImeMode")));
            this.maxY_textBox.Location = ((System.Drawing.Point)(resources.GetObject("maxY_textBox.Location")));
            this.maxY_textBox.MaxLength = ((int)(resources.GetObject("maxY_textBox.MaxLength")));
            this.maxY_textBox.Multiline = ((bool)(resources.GetObject("maxY_textBox.Multiline")));
            this.maxY_textBox.Name = "maxY_textBox";
            this.maxY_textBox.PasswordChar = ((char)(resources.GetObject("maxY_textBox.PasswordChar")));
            this.maxY_textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("maxY_textBox.RightToLeft")));
            this.maxY_textBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("maxY_textBox.ScrollBars")));
            this.maxY_textBox.Size = ((System.Drawing.Size)(resources.GetObject("maxY_textBox.Size")));
            this.maxY_textBox.TabIndex = ((int)(resources.GetObject("maxY_textBox.TabIndex")));
            this.maxY_textBox.Text = resources.GetString("maxY_textBox.Text");
            this.maxY_textBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("maxY_textBox.TextAlign")));
            this.maxY_textBox.Visible = ((bool)(resources.GetObject("maxY_textBox.Visible")));
            this.maxY_textBox.WordWrap = ((bool)(resources.GetObject("maxY_textBox.WordWrap")));
            // 
            // maxX_textBox
            // 
            this.maxX_textBox.AccessibleDescription = resources.GetString("maxX_textBox.AccessibleDescription");
            this.maxX_textBox.AccessibleName = resources.GetString("maxX_textBox.AccessibleName");
            this.maxX_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("maxX_textBox.Anchor")));
            this.maxX_textBox.AutoSize = ((bool)(resources.GetObject("maxX_textBox.AutoSize")));
            this.maxX_textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("maxX_textBox.BackgroundImage")));
            this.maxX_textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("maxX_textBox.Dock")));
            this.maxX_textBox.Enabled = ((bool)(resources.GetObject("maxX_textBox.Enabled")));
            this.extentsErrorProvider.SetError(this.maxX_textBox, resources.GetString("maxX_textBox.Error"));
            this.maxX_textBox.Font = ((System.Drawing.Font)(resources.GetObject("maxX_textBox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.maxX_textBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maxX_textBox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.maxX_textBox, ((int)(resources.GetObject("maxX_textBox.IconPadding"))));
            this.maxX_textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("maxX_textBox.ImeMode")));
            this.maxX_textBox.Location = ((System.Drawing.Point)(resources.GetObject("maxX_textBox.Location")));
            this.maxX_textBox.MaxLength = ((int)(resources.GetObject("maxX_textBox.MaxLength")));
            this.maxX_textBox.Multiline = ((bool)(resources.GetObject("maxX_textBox.Multiline")));
            this.maxX_textBox.Name = "maxX_textBox";
            this.maxX_textBox.PasswordChar = ((char)(resources.GetObject("maxX_textBox.PasswordChar")));
            this.maxX_textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("maxX_textBox.RightToLeft")));
            this.maxX_textBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("maxX_textBox.ScrollBars")));
            this.maxX_textBox.Size = ((System.Drawing.Size)(resources.GetObject("maxX_textBox.Size")));
            this.maxX_textBox.TabIndex = ((int)(resources.GetObject("maxX_textBox.TabIndex")));
            this.maxX_textBox.Text = resources.GetString("maxX_textBox.Text");
            this.maxX_textBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("maxX_textBox.TextAlign")));
            this.maxX_textBox.Visible = ((bool)(resources.GetObject("maxX_textBox.Visible")));
            this.maxX_textBox.WordWrap = ((bool)(resources.GetObject("maxX_textBox.WordWrap")));
            // 
            // minY_textBox
            // 
            this.minY_textBox.AccessibleDescription = resources.GetString("minY_textBox.AccessibleDescription");
            this.minY_textBox.AccessibleName = resources.GetString("minY_textBox.AccessibleName");
            this.minY_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("minY_textBox.Anchor")));
            this.minY_textBox.AutoSize = ((bool)(resources.GetObject("minY_textBox.AutoSize")));
            this.minY_textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("minY_textBox.BackgroundImage")));
            this.minY_textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("minY_textBox.Dock")));
            this.minY_textBox.Enabled = ((bool)(resources.GetObject("minY_textBox.Enabled")));
            this.extentsErrorProvider.SetError(this.minY_textBox, resources.GetString("minY_textBox.Error"));
            this.minY_textBox.Font = ((System.Drawing.Font)(resources.GetObject("minY_textBox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.minY_textBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("minY_textBox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.minY_textBox, ((int)(resources.GetObject("minY_textBox.IconPadding"))));
            this.minY_textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("minY_textBox.ImeMode")));
            this.minY_textBox.Location = ((System.Drawing.Point)(resources.GetObject("minY_textBox.Location")));
            this.minY_textBox.MaxLength = ((int)(resources.GetObject("minY_textBox.MaxLength")));
            this.minY_textBox.Multiline = ((bool)(resources.GetObject("minY_textBox.Multiline")));
            this.minY_textBox.Name = "minY_textBox";
            this.minY_textBox.PasswordChar = ((char)(resources.GetObject("minY_textBox.PasswordChar")));
            this.minY_textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("minY_textBox.RightToLeft")));
            this.minY_textBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("minY_textBox.ScrollBars")));
            this.minY_textBox.Size = ((System.Drawing.Size)(resources.GetObject("minY_textBox.Size")));
            this.minY_textBox.TabIndex = ((int)(resources.GetObject("minY_textBox.TabIndex")));
            this.minY_textBox.Text = resources.GetString("minY_textBox.Text");
            this.minY_textBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("minY_textBox.TextAlign")));
            this.minY_textBox.Visible = ((bool)(resources.GetObject("minY_textBox.Visible")));
            this.minY_textBox.WordWrap = ((bool)(resources.GetObject("minY_textBox.WordWrap")));
            // 
            // minX_textBox
            // 
            this.minX_textBox.AccessibleDescription = resources.GetString("minX_textBox.AccessibleDescription");
            this.minX_textBox.AccessibleName = resources.GetString("minX_textBox.AccessibleName");
            this.minX_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("minX_textBox.Anchor")));
            this.minX_textBox.AutoSize = ((bool)(resources.GetObject("minX_textBox.AutoSize")));
            this.minX_textBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("minX_textBox.BackgroundImage")));
            this.minX_textBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("minX_textBox.Dock")));
            this.minX_textBox.Enabled = ((bool)(resources.GetObject("minX_textBox.Enabled")));
            this.extentsErrorProvider.SetError(this.minX_textBox, resources.GetString("minX_textBox.Error"));
            this.minX_textBox.Font = ((System.Drawing.Font)(resources.GetObject("minX_textBox.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.minX_textBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("minX_textBox.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.minX_textBox, ((int)(resources.GetObject("minX_textBox.IconPadding"))));
            this.minX_textBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("minX_textBox.ImeMode")));
            this.minX_textBox.Location = ((System.Drawing.Point)(resources.GetObject("minX_textBox.Location")));
            this.minX_textBox.MaxLength = ((int)(resources.GetObject("minX_textBox.MaxLength")));
            this.minX_textBox.Multiline = ((bool)(resources.GetObject("minX_textBox.Multiline")));
            this.minX_textBox.Name = "minX_textBox";
            this.minX_textBox.PasswordChar = ((char)(resources.GetObject("minX_textBox.PasswordChar")));
            this.minX_textBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("minX_textBox.RightToLeft")));
            this.minX_textBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("minX_textBox.ScrollBars")));
            this.minX_textBox.Size = ((System.Drawing.Size)(resources.GetObject("minX_textBox.Size")));
            this.minX_textBox.TabIndex = ((int)(resources.GetObject("minX_textBox.TabIndex")));
            this.minX_textBox.Text = resources.GetString("minX_textBox.Text");
            this.minX_textBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("minX_textBox.TextAlign")));
            this.minX_textBox.Visible = ((bool)(resources.GetObject("minX_textBox.Visible")));
            this.minX_textBox.WordWrap = ((bool)(resources.GetObject("minX_textBox.WordWrap")));
            // 
            // upperRight_label
            // 
            this.upperRight_label.AccessibleDescription = resources.GetString("upperRight_label.AccessibleDescription");
            this.upperRight_label.AccessibleName = resources.GetString("upperRight_label.AccessibleName");
            this.upperRight_label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("upperRight_label.Anchor")));
            this.upperRight_label.AutoSize = ((bool)(resources.GetObject("upperRight_label.AutoSize")));
            this.upperRight_label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("upperRight_label.Dock")));
            this.upperRight_label.Enabled = ((bool)(resources.GetObject("upperRight_label.Enabled")));
            this.extentsErrorProvider.SetError(this.upperRight_label, resources.GetString("upperRight_label.Error"));
            this.upperRight_label.Font = ((System.Drawing.Font)(resources.GetObject("upperRight_label.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.upperRight_label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("upperRight_label.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.upperRight_label, ((int)(resources.GetObject("upperRight_label.IconPadding"))));
            this.upperRight_label.Image = ((System.Drawing.Image)(resources.GetObject("upperRight_label.Image")));
            this.upperRight_label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("upperRight_label.ImageAlign")));
            this.upperRight_label.ImageIndex = ((int)(resources.GetObject("upperRight_label.ImageIndex")));
            this.upperRight_label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("upperRight_label.ImeMode")));
            this.upperRight_label.Location = ((System.Drawing.Point)(resources.GetObject("upperRight_label.Location")));
            this.upperRight_label.Name = "upperRight_label";
            this.upperRight_label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("upperRight_label.RightToLeft")));
            this.upperRight_label.Size = ((System.Drawing.Size)(resources.GetObject("upperRight_label.Size")));
            this.upperRight_label.TabIndex = ((int)(resources.GetObject("upperRight_label.TabIndex")));
            this.upperRight_label.Text = resources.GetString("upperRight_label.Text");
            this.upperRight_label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("upperRight_label.TextAlign")));
            this.upperRight_label.Visible = ((bool)(resources.GetObject("upperRight_label.Visible")));
            // 
            // lowerLeft_label
            // 
            this.lowerLeft_label.AccessibleDescription = resources.GetString("lowerLeft_label.AccessibleDescription");
            this.lowerLeft_label.AccessibleName = resources.GetString("lowerLeft_label.AccessibleName");
            this.lowerLeft_label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lowerLeft_label.Anchor")));
            this.lowerLeft_label.AutoSize = ((bool)(resources.GetObject("lowerLeft_label.AutoSize")));
            this.lowerLeft_label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lowerLeft_label.Dock")));
            this.lowerLeft_label.Enabled = ((bool)(resources.GetObject("lowerLeft_label.Enabled")));
            this.extentsErrorProvider.SetError(this.lowerLeft_label, resources.GetString("lowerLeft_label.Error"));
            this.lowerLeft_label.Font = ((System.Drawing.Font)(resources.GetObject("lowerLeft_label.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.lowerLeft_label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lowerLeft_label.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.lowerLeft_label, ((int)(resources.GetObject("lowerLeft_label.IconPadding"))));
            this.lowerLeft_label.Image = ((System.Drawing.Image)(resources.GetObject("lowerLeft_label.Image")));
            this.lowerLeft_label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lowerLeft_label.ImageAlign")));
            this.lowerLeft_label.ImageIndex = ((int)(resources.GetObject("lowerLeft_label.ImageIndex")));
            this.lowerLeft_label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lowerLeft_label.ImeMode")));
            this.lowerLeft_label.Location = ((System.Drawing.Point)(resources.GetObject("lowerLeft_label.Location")));
            this.lowerLeft_label.Name = "lowerLeft_label";
            this.lowerLeft_label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lowerLeft_label.RightToLeft")));
            this.lowerLeft_label.Size = ((System.Drawing.Size)(resources.GetObject("lowerLeft_label.Size")));
            this.lowerLeft_label.TabIndex = ((int)(resources.GetObject("lowerLeft_label.TabIndex")));
            this.lowerLeft_label.Text = resources.GetString("lowerLeft_label.Text");
            this.lowerLeft_label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lowerLeft_label.TextAlign")));
            this.lowerLeft_label.Visible = ((bool)(resources.GetObject("lowerLeft_label.Visible")));
            // 
            // maxY_label
            // 
            this.maxY_label.AccessibleDescription = resources.GetString("maxY_label.AccessibleDescription");
            this.maxY_label.AccessibleName = resources.GetString("maxY_label.AccessibleName");
            this.maxY_label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("maxY_label.Anchor")));
            this.maxY_label.AutoSize = ((bool)(resources.GetObject("maxY_label.AutoSize")));
            this.maxY_label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("maxY_label.Dock")));
            this.maxY_label.Enabled = ((bool)(resources.GetObject("maxY_label.Enabled")));
            this.extentsErrorProvider.SetError(this.maxY_label, resources.GetString("maxY_label.Error"));
            this.maxY_label.Font = ((System.Drawing.Font)(resources.GetObject("maxY_label.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.maxY_label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maxY_label.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.maxY_label, ((int)(resources.GetObject("maxY_label.IconPadding"))));
            this.maxY_label.Image = ((System.Drawing.Image)(resources.GetObject("maxY_label.Image")));
            this.maxY_label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("maxY_label.ImageAlign")));
            this.maxY_label.ImageIndex = ((int)(resources.GetObject("maxY_label.ImageIndex")));
            this.maxY_label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("maxY_label.ImeMode")));
            this.maxY_label.Location = ((System.Drawing.Point)(resources.GetObject("maxY_label.Location")));
            this.maxY_label.Name = "maxY_label";
            this.maxY_label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("maxY_label.RightToLeft")));
            this.maxY_label.Size = ((System.Drawing.Size)(resources.GetObject("maxY_label.Size")));
            this.maxY_label.TabIndex = ((int)(resources.GetObject("maxY_label.TabIndex")));
            this.maxY_label.Text = resources.GetString("maxY_label.Text");
            this.maxY_label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("maxY_label.TextAlign")));
            this.maxY_label.Visible = ((bool)(resources.GetObject("maxY_label.Visible")));
            // 
            // maxX_label
            // 
            this.maxX_label.AccessibleDescription = resources.GetString("maxX_label.AccessibleDescription");
            this.maxX_label.AccessibleName = resources.GetString("maxX_label.AccessibleName");
            this.maxX_label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("maxX_label.Anchor")));
            this.maxX_label.AutoSize = ((bool)(resources.GetObject("maxX_label.AutoSize")));
            this.maxX_label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("maxX_label.Dock")));
            this.maxX_label.Enabled = ((bool)(resources.GetObject("maxX_label.Enabled")));
            this.extentsErrorProvider.SetError(this.maxX_label, resources.GetString("maxX_label.Error"));
            this.maxX_label.Font = ((System.Drawing.Font)(resources.GetObject("maxX_label.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.maxX_label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maxX_label.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.maxX_label, ((int)(resources.GetObject("maxX_label.IconPadding"))));
            this.maxX_label.Image = ((System.Drawing.Image)(resources.GetObject("maxX_label.Image")));
            this.maxX_label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("maxX_label.ImageAlign")));
            this.maxX_label.ImageIndex = ((int)(resources.GetObject("maxX_label.ImageIndex")));
            this.maxX_label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("maxX_label.ImeMode")));
            this.maxX_label.Location = ((System.Drawing.Point)(resources.GetObject("maxX_label.Location")));
            this.maxX_label.Name = "maxX_label";
            this.maxX_label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("maxX_label.RightToLeft")));
            this.maxX_label.Size = ((System.Drawing.Size)(resources.GetObject("maxX_label.Size")));
            this.maxX_label.TabIndex = ((int)(resources.GetObject("maxX_label.TabIndex")));
            this.maxX_label.Text = resources.GetString("maxX_label.Text");
            this.maxX_label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("maxX_label.TextAlign")));
            this.maxX_label.Visible = ((bool)(resources.GetObject("maxX_label.Visible")));
            // 
            // minY_label
            // 
            this.minY_label.AccessibleDescription = resources.GetString("minY_label.AccessibleDescription");
            this.minY_label.AccessibleName = resources.GetString("minY_label.AccessibleName");
            this.minY_label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("minY_label.Anchor")));
            this.minY_label.AutoSize = ((bool)(resources.GetObject("minY_label.AutoSize")));
            this.minY_label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("minY_label.Dock")));
            this.minY_label.Enabled = ((bool)(resources.GetObject("minY_label.Enabled")));
            this.extentsErrorProvider.SetError(this.minY_label, resources.GetString("minY_label.Error"));
            this.minY_label.Font = ((System.Drawing.Font)(resources.GetObject("minY_label.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.minY_label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("minY_label.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.minY_label, ((int)(resources.GetObject("minY_label.IconPadding"))));
            this.minY_label.Image = ((System.Drawing.Image)(resources.GetObject("minY_label.Image")));
            this.minY_label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("minY_label.ImageAlign")));
            this.minY_label.ImageIndex = ((int)(resources.GetObject("minY_label.ImageIndex")));
            this.minY_label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("minY_label.ImeMode")));
            this.minY_label.Location = ((System.Drawing.Point)(resources.GetObject("minY_label.Location")));
            this.minY_label.Name = "minY_label";
            this.minY_label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("minY_label.RightToLeft")));
            this.minY_label.Size = ((System.Drawing.Size)(resources.GetObject("minY_label.Size")));
            this.minY_label.TabIndex = ((int)(resources.GetObject("minY_label.TabIndex")));
            this.minY_label.Text = resources.GetString("minY_label.Text");
            this.minY_label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("minY_label.TextAlign")));
            this.minY_label.Visible = ((bool)(resources.GetObject("minY_label.Visible")));
            // 
            // minX_label
            // 
            this.minX_label.AccessibleDescription = resources.GetString("minX_label.AccessibleDescription");
            this.minX_label.AccessibleName = resources.GetString("minX_label.AccessibleName");
            this.minX_label.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("minX_label.Anchor")));
            this.minX_label.AutoSize = ((bool)(resources.GetObject("minX_label.AutoSize")));
            this.minX_label.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("minX_label.Dock")));
            this.minX_label.Enabled = ((bool)(resources.GetObject("minX_label.Enabled")));
            this.extentsErrorProvider.SetError(this.minX_label, resources.GetString("minX_label.Error"));
            this.minX_label.Font = ((System.Drawing.Font)(resources.GetObject("minX_label.Font")));
            this.extentsErrorProvider.SetIconAlignment(this.minX_label, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("minX_label.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this.minX_label, ((int)(resources.GetObject("minX_label.IconPadding"))));
            this.minX_label.Image = ((System.Drawing.Image)(resources.GetObject("minX_label.Image")));
            this.minX_label.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("minX_label.ImageAlign")));
            this.minX_label.ImageIndex = ((int)(resources.GetObject("minX_label.ImageIndex")));
            this.minX_label.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("minX_label.ImeMode")));
            this.minX_label.Location = ((System.Drawing.Point)(resources.GetObject("minX_label.Location")));
            this.minX_label.Name = "minX_label";
            this.minX_label.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("minX_label.RightToLeft")));
            this.minX_label.Size = ((System.Drawing.Size)(resources.GetObject("minX_label.Size")));
            this.minX_label.TabIndex = ((int)(resources.GetObject("minX_label.TabIndex")));
            this.minX_label.Text = resources.GetString("minX_label.Text");
            this.minX_label.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("minX_label.TextAlign")));
            this.minX_label.Visible = ((bool)(resources.GetObject("minX_label.Visible")));
            // 
            // extentsErrorProvider
            // 
            this.extentsErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.extentsErrorProvider.ContainerControl = this;
            this.extentsErrorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("extentsErrorProvider.Icon")));
            // 
            // MapProperties
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.initialViewGroupBox);
            this.Controls.Add(this.backgroundColorBox);
            this.Controls.Add(this.backgroundColorLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.coordinateSystemLabel);
            this.Controls.Add(this.description_textbox);
            this.Controls.Add(this.coordsys_textbox);
            this.Controls.Add(this.browseCoordSys_button);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.extentsErrorProvider.SetError(this, resources.GetString("$this.Error"));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.extentsErrorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.extentsErrorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "MapProperties";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.MapProperties_Resize);
            this.initialViewGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Handles the browse button to display the coordinate system selector
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void browseCoordSys_button_Click(object sender, System.EventArgs e)
        {
            CoordSys.CoordinateSystemSelector selector = new CoordSys.CoordinateSystemSelector();
            // The current value is handed to the selector unless it is exactly the empty string.
            if (Map.CoordinateSystem != string.Empty)
            {
                selector.CoordinateSystem = Map.CoordinateSystem;
            }
            if (selector.ShowDialog() == DialogResult.OK)
            {
                string cs = selector.CoordinateSystem;
                // Choosing the system that is already set adds no command and leaves the extents
                // alone.
                if (cs != Map.CoordinateSystem)
                {
                    // The previous value is saved first, because the extents must be converted
                    // from the system that was in effect before this change.
                    string oldCS = Map.CoordinateSystem;
                    // Fire changed event
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new SetPropertyCommand(Map,
                                               PROP_COORDINATESYSTEM,
                                               cs,
                                               LocalizedStrings.GetString("UI.CoordSysChanged")));
                    // Any failure while building the systems or transforming the box is swallowed.
                    // At that point the coordinate system command has already been added, so the
                    // system may change while the extents and caption stay as they were.
                    try
                    {
                        MapCoordinateSystem szCS = new MapCoordinateSystem(cs);
                        if (szCS != null)
                        {
                            //convert the initial view extents to that of the new cs
                            string units = szCS.Units;
                            // The group box caption is rebuilt with the new system's units.
                            initialViewGroupBox.Text = string.Format(LocalizedStrings.GetString("MapProperties.InitialView"),
                                                                             units);
                            // With no previous system there is nothing to convert from, so the
                            // extents are kept as they are.
                            if (oldCS != null && oldCS.Length > 0)
                            {
                                MapCoordinateSystem oldcs = new MapCoordinateSystem(oldCS);
                                MapCoordinateSystemTransform mcsTransform = new MapCoordinateSystemTransform(oldcs, szCS);
                                Box2D bounds = new Box2D(Map.Extents.MinX, Map.Extents.MinY, Map.Extents.MaxX, Map.Extents.MaxY);
                                // The four old corners are converted from the old system to the
                                // new one as a single box, and the result replaces the map's
                                // extents.
                                Box2D b = mcsTransform.Transform(bounds);

                                // The extents change is wrapped in its own composite command; the
                                // coordinate system command added above sits outside it.
                                CommandHandler.FindCommandHandler(this).StartCompositeCommand(LocalizedStrings.GetString("UI.CoordSysChanged"));
                                CommandHandler.FindCommandHandler(this).AddCommand(
                                 new SetPropertyCommand(Map,
                                                        PROP_EXTENTS,
                                                        new MdfBox2D(b.MinX, b.MinY, b.MaxX, b.MaxY),
                                                        LocalizedStrings.GetString("MapProperties.MapExtentsChanged")));
                                CommandHandler.FindCommandHandler(this).EndCompositeCommand();
                            }
                        }
                        else
                        {
                            initialViewGroupBox.Text = LocalizedStrings.GetString("MapProperties.InitialView");
                        }
                    }
                    catch (Exception)
                    {
                        //ignore the erros, just let it through
                        //we shouldn't get the errors unless we chose something wrong
                    }

                }
            }
            // The selector is disposed after both the OK and the cancel paths.
            selector.Dispose();
        }

        private void MapProperties_Resize(object sender, System.EventArgs e)
        {
            // The width available to the description box runs from its left edge to the right
            // margin. It is then clamped into the range between the minimum and maximum field
            // widths.
            int textWidth = this.Bounds.Width - MisaLorStudio.TextFieldRightMargin - this.description_textbox.Location.X;

            if (textWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                textWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            else if (textWidth < MisaLorStudio.MinTextFieldWidth)
            {
                textWidth = MisaLorStudio.MinTextFieldWidth;
            }

            this.description_textbox.Width = textWidth;

            // The coordinate system box is shortened by the button width plus the spacing, and the
            // button is placed just after it. Together they span the same width as the description
            // box.
            this.coordsys_textbox.Width = textWidth - this.browseCoordSys_button.Width -
                                                            MisaLorStudio.BrowseButtonSpacing;
            this.browseCoordSys_button.Left = this.coordsys_textbox.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        private void backgroundColorBox_ColorChanged(object sender, System.EventArgs e)
        {
            string color = Conversion.ColorToString(backgroundColorBox.Color);
            // No command is added when the chosen color converts to the string already stored, so
            // refreshes from the model that set the box add nothing.
            if (!color.Equals(Map.BackgroundColor))
            {
                // Fire changed event
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new SetPropertyCommand(Map,
                                           PROP_BACKGROUNDCOLOR,
                                           color,
                                           LocalizedStrings.GetString("MapProperties.BackgroundColorChanged")));
            }
        }

        private void setExtentsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Does nothing when no handler is subscribed.
            if (SetExtentsClicked != null) SetExtentsClicked(this, System.EventArgs.Empty);
        }
    }
}
