/*
 * Collects the definition of a new attribute for one feature class and adds it through the feature
 * class's attribute collection, optionally linking it to a domain or to other feature classes
 * through the connection's relations. Name, caption and description are two-way bound to an
 * AttributeValidator, and the error provider shows that validator's errors beside the boxes. The
 * type combo decides which size fields, relation grid and unit settings apply. The Add handler
 * checks its inputs in a fixed order, picks one of three add paths, and then either closes the
 * dialog or resets it for the next attribute. The bindings are removed again when the form closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Button = System.Windows.Forms.Button;
using TextBox = System.Windows.Forms.TextBox;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Administrator {
    public class CreateColumnForm : System.Windows.Forms.Form {
        private readonly TBConnection _tbConnection;
        private readonly FeatureClass _featureClass;
        private Hashtable _relations;
        /// <summary>
        /// Holds the name, caption and description typed by the user, and the form reads those
        /// values from here rather than from the text boxes. It is created once in the constructor
        /// and reset after each successful add.
        /// </summary>
        private readonly AttributeValidator _attributeValidator;
        private System.Windows.Forms.Label lblColumnName;
        private System.Windows.Forms.Label lblColumnType;
        private System.Windows.Forms.Label lblLengthAndPrecision;
        private System.Windows.Forms.CheckBox cbxOptional;
        private System.Windows.Forms.TextBox tbxDefaultValue;
        private System.Windows.Forms.Label lblDefaultValue;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox tbxAttributeName;
        private System.Windows.Forms.GroupBox gbxFeatureClass;
        private System.Windows.Forms.ComboBox cbxAttributeType;
        private System.Windows.Forms.TextBox tbxScale;
        private System.Windows.Forms.TextBox tbxLengthOrPrecision;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox tbxAttributeCaption;
        private System.Windows.Forms.TextBox tbxAttributeDescription;
        private System.Windows.Forms.Label lblUnitType;
        private System.Windows.Forms.Label lblUnit;
        private UnitSettingsControl UnitSettingsControl;
        /// <summary>
        /// Only used after a successful add, to refresh the owner's grid when the user chooses to
        /// add another attribute.
        /// </summary>
        private MainForm _parent;
        private RelationsGridControl relationsGridControl;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabel1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.ComponentModel.IContainer components;

        #region Constructor

        /// <summary>
        /// Initializes an new instance of the <see cref="CreateColumnForm"/> class.
        /// </summary>
        public CreateColumnForm(TBConnection tbConnection, FeatureClass featureClass, MainForm parent) {
            // Must run first, because every later step touches controls created here.
            InitializeComponent();
            // Passed by ref, so the helper may replace the provider instance. This needs
            // InitializeComponent to have created the provider first.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            _parent = parent;
            _tbConnection = tbConnection;
            _featureClass = featureClass;
            _relations = new Hashtable();
            _attributeValidator = new AttributeValidator(_tbConnection, _featureClass);

            gbxFeatureClass.Text = _featureClass.Caption;
            cbxItemDataType defaultItem = null;
            // Lists each DataType value except those marked Obsolete or Browsable(false). The
            // combo is Sorted, so items appear alphabetically by their text, not in enum order.
            foreach(DataType dataType in Enum.GetValues(typeof(DataType))) {
                var member = dataType.GetMemberInfo();
                if (member.IsDefined(typeof(ObsoleteAttribute), false)) continue;
                var browsableAttribute = member.GetCustomAttribute<BrowsableAttribute>(false);
                if (browsableAttribute != null && !browsableAttribute.Browsable) continue;
                var item = new cbxItemDataType(dataType.ToString(), dataType);
                cbxAttributeType.Items.Add(item);
                // Number is the preselected type. If Number were filtered out above, defaultItem
                // stays null and no type is selected.
                if (item.DataType == DataType.Number)
                    defaultItem = item;
            }
            // Setting SelectedItem raises SelectedIndexChanged, which sets up the length, scale,
            // relation and unit controls for Number.
            cbxAttributeType.SelectedItem = defaultItem;

            relationsGridControl.LoadRelations(featureClass);
            // The unit control needs the connection before InitializeUnitSelection can fill its
            // choices.
            UnitSettingsControl.TBConnection = _tbConnection;
            UnitSettingsControl.InitializeUnitSelection();
            this.Icon = ImageResources.Desktop.Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);

            // Bindings are made last because they need the validator created above.
            SetUpAttributeValidatorBindings();
        }

        #endregion Constructor

        #region Windows Form Designer code

        protected override void Dispose(bool disposing) {
            if (disposing) {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateColumnForm));
            lblColumnName = new System.Windows.Forms.Label();
            tbxAttributeName = new System.Windows.Forms.TextBox();
            cbxAttributeType = new System.Windows.Forms.ComboBox();
            lblColumnType = new System.Windows.Forms.Label();
            btnAdd = new Button();
            btnClose = new System.Windows.Forms.Button();
            lblLengthAndPrecision = new System.Windows.Forms.Label();
            gbxFeatureClass = new System.Windows.Forms.GroupBox();
            UnitSettingsControl = new UnitSettingsControl();
            lblUnit = new System.Windows.Forms.Label();
            tbxAttributeDescription = new TextBox();
            tbxAttributeCaption = new TextBox();
            lblUnitType = new Label();
            lblDescription = new Label();
            lblCaption = new Label();
            lblDefaultValue = new System.Windows.Forms.Label();
            tbxDefaultValue = new System.Windows.Forms.TextBox();
            cbxOptional = new System.Windows.Forms.CheckBox();
            tbxScale = new System.Windows.Forms.TextBox();
            tbxLengthOrPrecision = new System.Windows.Forms.TextBox();
            btnHelp = new System.Windows.Forms.Button();
            relationsGridControl = new RelationsGridControl();
            lineLabel1 = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            errorProvider1 = new ErrorProvider(components);
            gbxFeatureClass.SuspendLayout();
            ((ISupportInitialize)(errorProvider1)).BeginInit();
            SuspendLayout();
            // 
            // lblColumnName
            // 
            lblColumnName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(lblColumnName, "lblColumnName");
            lblColumnName.Name = "lblColumnName";
            // 
            // tbxAttributeName
            // 
            resources.ApplyResources(tbxAttributeName, "tbxAttributeName");
            tbxAttributeName.CharacterCasing = CharacterCasing.Upper;
            tbxAttributeName.Name = "tbxAttributeName";
            tbxAttributeName.Leave += new System.EventHandler(tbxAttributeName_Leave);
            // 
            // cbxAttributeType
            // 
            resources.ApplyResources(cbxAttributeType, "cbxAttributeType");
            cbxAttributeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxAttributeType.Name = "cbxAttributeType";
            cbxAttributeType.Sorted = true;
            cbxAttributeType.SelectedIndexChanged += new System.EventHandler(cbxAttributeType_SelectedIndexChanged);
            // 
            // lblColumnType
            // 
            lblColumnType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(lblColumnType, "lblColumnType");
            lblColumnType.Name = "lblColumnType";
            // 
            // btnAdd
            // 
            resources.ApplyResources(btnAdd, "btnAdd");
            btnAdd.Name = "btnAdd";
            btnAdd.Click += new System.EventHandler(butAdd_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Name = "btnClose";
            // 
            // lblLengthAndPrecision
            // 
            lblLengthAndPrecision.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(lblLengthAndPrecision, "lblLengthAndPrecision");
            lblLengthAndPrecision.Name = "lblLengthAndPrecision";
            // 
            // gbxFeatureClass
            // 
            resources.ApplyResources(gbxFeatureClass, "gbxFeatureClass");
            gbxFeatureClass.Controls.Add(UnitSettingsControl);
            gbxFeatureClass.Controls.Add(lblUnit);
            gbxFeatureClass.Controls.Add(tbxAttributeDescription);
            gbxFeatureClass.Controls.Add(tbxAttributeCaption);
            gbxFeatureClass.Controls.Add(lblUnitType);
            gbxFeatureClass.Controls.Add(lblDescription);
            gbxFeatureClass.Controls.Add(lblCaption);
            gbxFeatureClass.Controls.Add(lblDefaultValue);
            gbxFeatureClass.Controls.Add(tbxDefaultValue);
            gbxFeatureClass.Controls.Add(cbxOptional);
            gbxFeatureClass.Controls.Add(tbxScale);
            gbxFeatureClass.Controls.Add(cbxAttributeType);
            gbxFeatureClass.Controls.Add(tbxAttributeName);
            gbxFeatureClass.Controls.Add(tbxLengthOrPrecision);
            gbxFeatureClass.Controls.Add(lblColumnName);
            gbxFeatureClass.Controls.Add(lblColumnType);
            gbxFeatureClass.Controls.Add(lblLengthAndPrecision);
            gbxFeatureClass.FlatStyle = FlatStyle.System;
            gbxFeatureClass.Name = "gbxFeatureClass";
            gbxFeatureClass.TabStop = false;
            // 
            // UnitSettingsControl
            // 
            resources.ApplyResources(UnitSettingsControl, "UnitSettingsControl");
            UnitSettingsControl.AttributeUnitType = MeasuringUnitType.Unknown;
            UnitSettingsControl.EnableUnitComboBox = true;
            UnitSettingsControl.EnableUnitTypeComboBox = true;
            UnitSettingsControl.IsSystemAttribute = false;
            UnitSettingsControl.Name = "UnitSettingsControl";
            UnitSettingsControl.TBConnection = null;
            // 
            // lblUnit
            // 
            lblUnit.FlatStyle = FlatStyle.System;
            resources.ApplyResources(lblUnit, "lblUnit");
            lblUnit.Name = "lblUnit";
            // 
            // tbxAttributeDescription
            // 
            resources.ApplyResources(tbxAttributeDescription, "tbxAttributeDescription");
            tbxAttributeDescription.Name = "tbxAttributeDescription";
            // 
            // tbxAttributeCaption
            // 
            resources.ApplyResources(tbxAttributeCaption, "tbxAttributeCaption");
            tbxAttributeCaption.Name = "tbxAttributeCaption";
            // 
            // lblUnitType
            // 
            lblUnitType.FlatStyle = FlatStyle.System;
            resources.ApplyResources(lblUnitType, "lblUnitType");
            lblUnitType.Name = "lblUnitType";
            // 
            // lblDescription
            // 
            lblDescription.FlatStyle = FlatStyle.System;
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            // 
            // lblCaption
            // 
            lblCaption.FlatStyle = FlatStyle.System;
            resources.ApplyResources(lblCaption, "lblCaption");
            lblCaption.Name = "lblCaption";
            // 
            // lblDefaultValue
            // 
            lblDefaultValue.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(lblDefaultValue, "lblDefaultValue");
            lblDefaultValue.Name = "lblDefaultValue";
            // 
            // tbxDefaultValue
            // 
            resources.ApplyResources(tbxDefaultValue, "tbxDefaultValue");
            tbxDefaultValue.Name = "tbxDefaultValue";
            // 
            // cbxOptional
            // 
            resources.ApplyResources(cbxOptional, "cbxOptional");
            cbxOptional.Checked = true;
            cbxOptional.CheckState = System.Windows.Forms.CheckState.Checked;
            cbxOptional.Name = "cbxOptional";
            // 
            // tbxScale
            // 
            resources.ApplyResources(tbxScale, "tbxScale");
            tbxScale.Name = "tbxScale";
            // 
            // tbxLengthOrPrecision
            // 
            resources.ApplyResources(tbxLengthOrPrecision, "tbxLengthOrPrecision");
            tbxLengthOrPrecision.Name = "tbxLengthOrPrecision";
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            // 
            // relationsGridControl
            // 
            resources.ApplyResources(relationsGridControl, "relationsGridControl");
            relationsGridControl.Name = "relationsGridControl";
            relationsGridControl.SelectDomain = false;
            relationsGridControl.SelectedDomain = null;
            relationsGridControl.SelectNoneRelation = true;
            // 
            // lineLabel1
            // 
            resources.ApplyResources(lineLabel1, "lineLabel1");
            lineLabel1.LineColor = Color.Black;
            lineLabel1.LineWidth = 1F;
            lineLabel1.Name = "lineLabel1";
            lineLabel1.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            lineLabel1.TextColor = SystemColors.ControlText;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = btnClose;
            Controls.Add(lineLabel1);
            Controls.Add(relationsGridControl);
            Controls.Add(btnHelp);
            Controls.Add(btnAdd);
            Controls.Add(btnClose);
            Controls.Add(gbxFeatureClass);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateColumnForm";
            Load += new System.EventHandler(CreateColumnForm_Load);
            gbxFeatureClass.ResumeLayout(false);
            gbxFeatureClass.PerformLayout();
            ((ISupportInitialize)(errorProvider1)).EndInit();
            ResumeLayout(false);
        }


        #endregion


        private void cbxAttributeType_SelectedIndexChanged(object sender, System.EventArgs e) {
            // Each type change resets length to 10 and scale to 0 and re-enables both boxes, so
            // user entries never carry over between types. The cases below then override this. For
            // example, Double sets precision to 6 and hides scale, so Scale later reads 0.
            tbxLengthOrPrecision.Text = 10.ToString(CultureInfo.CurrentCulture);
            tbxScale.Text = 0.ToString(CultureInfo.CurrentCulture);
            tbxLengthOrPrecision.Enabled = true;
            tbxScale.Enabled = true;
            if(cbxAttributeType.SelectedItem != null) {
                // A type not listed here keeps the visibility left over from the previous
                // selection, though its texts are still reset to 10 and 0.
                switch(((cbxItemDataType)cbxAttributeType.SelectedItem).DataType) {
                    case DataType.Date:
                    case DataType.DateTime:
                        // Date types take no size, cannot have relations and have no unit. Forcing
                        // SelectNoneRelation clears any relation choice made under an earlier
                        // type.
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = tbxScale.Visible = relationsGridControl.Enabled = false;
                        relationsGridControl.SelectNoneRelation = true;
                        UnitSettingsControl.Disable();
                        break;
                    case DataType.Boolean:
                    case DataType.SmallInt:
                    case DataType.Int:
                    case DataType.Integer64:
                    case DataType.Blob:
                        // Same as dates except that a unit may still be chosen.
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = tbxScale.Visible = relationsGridControl.Enabled = false;
                        relationsGridControl.SelectNoneRelation = true;
                        UnitSettingsControl.Enable();
                        break;
                    case DataType.Double:
                        // Only Double and Number leave the relation grid enabled. Double shows a
                        // single precision box, and its label text is switched accordingly.
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = relationsGridControl.Enabled = true;
                        tbxScale.Visible = false;
                        lblLengthAndPrecision.Text = Properties.Resources.FractionalPrecision;
                        tbxLengthOrPrecision.Text = 6.ToString(CultureInfo.CurrentCulture);
                        UnitSettingsControl.Disable();
                        break;
                    case DataType.Image:
                    case DataType.Raster:
                    case DataType.Geometry:
                        // Binary and geometry types show only a length box. Geometry must be
                        // longer than zero, as the Add handler checks.
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = true;
                        relationsGridControl.Enabled = tbxScale.Visible = false;
                        relationsGridControl.SelectNoneRelation = true;
                        lblLengthAndPrecision.Text = Properties.Resources.Length;
                        UnitSettingsControl.Enable();
                        break;
                    case DataType.String:
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = true;
                        relationsGridControl.Enabled = tbxScale.Visible = false;
                        relationsGridControl.SelectNoneRelation = true;
                        lblLengthAndPrecision.Text = Properties.Resources.Length;
                        UnitSettingsControl.Enable();
                        break;
                    case DataType.Varchar2:
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = true;
                        relationsGridControl.Enabled = tbxScale.Visible = false;
                        relationsGridControl.SelectNoneRelation = true;
                        lblLengthAndPrecision.Text = Properties.Resources.Length;
                        UnitSettingsControl.Enable();
                        break;
                    case DataType.Number:
                        // Number is the only type that shows both precision and scale.
                        lblLengthAndPrecision.Visible = tbxLengthOrPrecision.Visible = relationsGridControl.Enabled = tbxScale.Visible = true;
                        lblLengthAndPrecision.Text = Properties.Resources.PrecisionAndScale;
                        UnitSettingsControl.Enable();
                        break;
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// Adds the attribute to the feature class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void butAdd_Click(object sender, System.EventArgs e) {
            // Checks run in this order: validator state, length parse, zero length for string-like
            // types, scale parse, and the numeric default value. Each failure stops before
            // anything is added.
            if (!_attributeValidator.IsValid) {
                // A task dialog with the validator's Error text is shown only when
                // NotifyInvalidProperties returns false.
                if (!_attributeValidator.NotifyInvalidProperties()) {
                    TaskDialog.Show(this, string.Format(Properties.Resources.ErrorCouldNotAddAttribute0toFeatureClass1,
                            _attributeValidator.NameProperty, _featureClass.Caption),
                        ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, _attributeValidator.Error, false);
                }
                // A DialogResult of None keeps a modal dialog open after the click.
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            try {
                // The value is read only to surface the FormatException or OverflowException from
                // Convert.ToInt32. The box text is then selected so the user can retype it.
                var _ = LengthOrPrecision;
            } catch(FormatException ex) {
                MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbxLengthOrPrecision.Select(0, tbxLengthOrPrecision.Text.Length);
                return;
            } catch(OverflowException ex) {
                MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbxLengthOrPrecision.Select(0, tbxLengthOrPrecision.Text.Length);
                return;
            }

            // LengthOrPrecision is also 0 when the box is empty or hidden. For String, Geometry
            // and Varchar2 the box is visible, so 0 here means it was left empty or set to "0".
            if(LengthOrPrecision == 0) {
                if(AttributeType == DataType.String ||
                    AttributeType == DataType.Geometry ||
                    AttributeType == DataType.Varchar2) {
                    var error = Properties.Resources.DataTypeLengthGreaterThenZero;
                    MessageBox.Show(this, error, Properties.Resources.AddAttributes,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tbxLengthOrPrecision.Select(0, tbxLengthOrPrecision.Text.Length);
                    return;
                }
            }

            try {
                // A hidden scale box, as for every type but Number, reads 0 without parsing and
                // cannot fail.
                var _ = Scale;
            } catch(FormatException ex) {
                MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbxScale.Select(0, tbxScale.Text.Length);
                return;
            } catch(OverflowException ex) {
                MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbxScale.Select(0, tbxScale.Text.Length);
                return;
            }
            Object defaultValue = DefaultValue;
            // For Number, the trimmed default is parsed with the current culture. For example,
            // "1,5" under a comma-decimal culture becomes the decimal 1.5. Other types pass the
            // trimmed string as it is, and a blank box passes null.
            if(AttributeType == DataType.Number && defaultValue != null) {
                decimal result;
                if(!decimal.TryParse(defaultValue as string, NumberStyles.Number,
                    CultureInfo.CurrentCulture, out result)) {
                    MessageBox.Show(Properties.Resources.DefaultValueInvalidNumber,
                        Properties.Resources.AddAttributes,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                defaultValue = result;
            }

            // Three add paths follow. In domain mode the attribute is added and then related to
            // the selected domain. Otherwise the attribute is added once and related to the
            // primary key of each enabled feature class setting. If neither applies, the plain add
            // below is used.
            Data.Attribute newAttribute = null;
            IList<RelationSetting> settings = relationsGridControl.RelationSettings;
            Domain domain = relationsGridControl.SelectedDomain;
            if (relationsGridControl.Enabled) {
                // In domain mode with no domain selected, nothing is added here, so the plain add
                // below runs instead.
                if (relationsGridControl.SelectDomain) {
                    try {
                        if (domain != null) {
                            // Add new domain attribute
                            newAttribute = _featureClass.Attributes.Add(AttributeName, AttributeCaption, AttributeDescription, AttributeUnit, AttributeType, Optional, defaultValue);
                            // Both relation paths use the Add overload without length and scale,
                            // so a precision or scale entered for Double or Number does not reach
                            // the attribute on these paths.
                            _tbConnection.Relations.Add(newAttribute.Table.Name, newAttribute.Name, domain.Name, "N");
                        }
                    } catch(IndustryModelException ex) {
                        MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } else {
                    // The attribute is added only when at least one setting is enabled. Otherwise
                    // newAttribute stays null and the plain add runs.
                    if (settings.FirstOrDefault(x => x.Enabled) != null) {
                        try {
                            newAttribute = _featureClass.Attributes.Add(AttributeName, AttributeCaption, AttributeDescription, AttributeUnit, AttributeType, Optional, defaultValue);
                            foreach (var setting in settings) {
                                if (setting.Enabled) {
                                    // If a relation add throws after the attribute was added,
                                    // newAttribute is already set. The plain add is then skipped
                                    // and the success prompt is still shown.
                                    _tbConnection.Relations.Add(newAttribute.Table.Name, newAttribute.Name, setting.FeatureClass.Name, setting.FeatureClass.Attributes.PrimaryKey.Name, setting.RelationType, setting.RelationSplitMode.Value, setting.RelationMergeMode.Value);
                                }
                            }
                        } catch (IndustryModelException ex) {
                            MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            // Reached when the grid is disabled, when no domain or enabled setting was chosen, or
            // when the attribute add itself threw IndustryModelException.
            if(newAttribute == null) {
                try {
                    newAttribute = _featureClass.Attributes.Add(AttributeName, AttributeCaption, AttributeDescription, AttributeUnit, AttributeType, LengthOrPrecision, Scale, Optional, defaultValue);
                } catch(System.Exception ex) {
                    // Only InvalidOperationException and IMException are reported. The attribute
                    // list is then reloaded from its source, and any other exception propagates.
                    if(ex is InvalidOperationException || ex is IMException) {
                        newAttribute = null;
                        MessageBox.Show(this, ex.Message, Properties.Resources.AddAttributes,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _featureClass.Attributes.Load();
                    } else
                        throw;
                }
            }

            if(newAttribute != null) {
                // The format receives the attribute name, the feature class caption and two line
                // breaks, in that order.
                string message = string.Format(Properties.Resources.AttributeSuccessfullyAddedToFeatureClass, newAttribute.Name, _featureClass.Caption, Environment.NewLine, Environment.NewLine);
                // Any answer but Yes closes the form. Yes keeps it open for another attribute.
                if(MessageBox.Show(this, message, Properties.Resources.AddAttributes, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    Close();
                } else {
                    _parent.UpdateDataGridView();
                    // Clearing the validator's properties also empties the bound text boxes. Type,
                    // length, scale, optional flag and unit are kept for the next attribute.
                    _attributeValidator.NameProperty = string.Empty;
                    _attributeValidator.CaptionProperty = string.Empty;
                    _attributeValidator.DescriptionProperty = string.Empty;
                    tbxDefaultValue.Text = string.Empty;
                    relationsGridControl.SelectDomain = false;
                    relationsGridControl.SelectedDomain = null;
                    // Disables every relation setting so the next attribute starts with no
                    // relations.
                    foreach (var setting in relationsGridControl.RelationSettings) {
                        setting.Enabled = false;
                    }
                    tbxAttributeName.Focus();
                }
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e) {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_CreateColumnForm);
        }

        #endregion

        /// <summary>
        /// Combo item pairing a DataType with its display text. ToString supplies both the shown
        /// text and the key the sorted combo orders by.
        /// </summary>
        private class cbxItemDataType
        {
            DataType _dataType;
            string _text;
            public cbxItemDataType(string text, DataType dataType) {
                _text = text;
                _dataType = dataType;
            }

            public DataType DataType {
                get { return _dataType; }
            }

            public override string ToString() {
                return _text;
            }
        }


        // Properties
        private DataType AttributeType {
            get {
                // Requires a selected item: with none, the cast yields null and reading DataType
                // throws.
                DataType dataType = ((cbxItemDataType)cbxAttributeType.SelectedItem).DataType;
                return dataType;
            }
        }

        private string AttributeName {
            get {
                // Because the bindings update on every property change, this mirrors the text box
                // as typed. The name box forces upper case.
                return _attributeValidator.NameProperty;
            }
        }

        private string AttributeCaption {
            get {
                return _attributeValidator.CaptionProperty;
            }
            set {
                _attributeValidator.CaptionProperty = value;
            }
        }

        private string AttributeDescription {
            get {
                return _attributeValidator.DescriptionProperty;
            }
        }

        private MeasuringUnit AttributeUnit {
            get {
                // Whatever unit the unit settings control currently holds, including when that
                // control was disabled for the chosen type.
                return UnitSettingsControl.AttributeUnit;
            }
        }

        private int LengthOrPrecision {
            get {
                // Returns 0 for an empty or hidden box. Otherwise Convert.ToInt32 parses with the
                // current culture and throws FormatException for text such as "abc" or
                // OverflowException for values beyond Int32, such as "3000000000".
                if(tbxLengthOrPrecision.Text.Length > 0 && tbxLengthOrPrecision.Visible) {
                    return Convert.ToInt32(tbxLengthOrPrecision.Text);
                }
                return 0;
            }
        }

        private int Scale {
            get {
                // Same rules as LengthOrPrecision. Only Number shows this box, so every other type
                // yields 0.
                if(tbxScale.Text.Length > 0 && tbxScale.Visible) {
                    return Convert.ToInt32(tbxScale.Text);
                }
                return 0;
            }
        }

        private bool Optional {
            get {
                return cbxOptional.Checked;
            }
        }

        private string DefaultValue {
            get {
                // Surrounding spaces are dropped, and an all-blank entry becomes null so no
                // default value is passed.
                string value = tbxDefaultValue.Text.Trim();
                if(string.IsNullOrEmpty(value)) {
                    return null;
                }
                return value;
            }
        }


        #region Event handlers to maintain validation state.
        /// <summary>
        /// OnPropertyChanged pushes each keystroke into the validator, so its errors update while
        /// typing rather than on leaving the box. The error provider takes its error texts from the
        /// validator.
        /// </summary>
        private void SetUpAttributeValidatorBindings() {
            // Adding databindings that will trigger validation when data changes.
            tbxAttributeName.DataBindings.Add("Text", _attributeValidator, "NameProperty", false, DataSourceUpdateMode.OnPropertyChanged);

            tbxAttributeCaption.DataBindings.Add("Text", _attributeValidator, "CaptionProperty", false, DataSourceUpdateMode.OnPropertyChanged);

            tbxAttributeDescription.DataBindings.Add("Text", _attributeValidator, "DescriptionProperty", false, DataSourceUpdateMode.OnPropertyChanged);

            // Setting up the datasource of the errorprovider to show the validator's errors.
            errorProvider1.DataSource = _attributeValidator;

            // Removing the databindings on dialog close.
            Closing += CreateColumnForm_Closing;
        }

        /// <summary>
        /// Detaches the text boxes from the validator when the form closes, so the closing form's
        /// controls no longer push values into it.
        /// </summary>
        private void RemoveAttributeValidatorBindings() {
            tbxAttributeName.DataBindings.Clear();

            tbxAttributeCaption.DataBindings.Clear();

            tbxAttributeDescription.DataBindings.Clear();
        }
        #endregion

        private System.Windows.Forms.Button btnHelp;


        /// <summary>
        /// Handles the Closing event of the CreateColumnForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void CreateColumnForm_Closing(object sender, CancelEventArgs e) {
            RemoveAttributeValidatorBindings();
        }

        /// <summary>
        /// Handles the Leave event of the tbxAttributeName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tbxAttributeName_Leave(object sender, EventArgs e) {
            // Fills in a caption from the name when the user leaves the name box.
            if (_attributeValidator == null || _attributeValidator.NameProperty == null) return;

            // The property's name is used as the key into the validator's per-property error text,
            // where an empty result means the name has no error.
            string nameProperty = ReflectionUtilities.GetPropertyName<AttributeValidator, string>(val => val.NameProperty);
            string name = _attributeValidator.NameProperty;
            // The caption is filled only when it is still empty, so a caption the user typed is
            // never overwritten.
            if (!string.IsNullOrEmpty(name) &&
                string.IsNullOrEmpty(_attributeValidator[nameProperty]) &&
                string.IsNullOrEmpty(_attributeValidator.CaptionProperty)) {
                // No error in the name property is reported and no caption property has been entered, copying the name.
                _attributeValidator.CaptionProperty = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name.ToLower());
            }
        }

        private void CreateColumnForm_Load(object sender, EventArgs e) {
            // Runs at Load, after the constructor has set the connection. It limits each text box
            // to the maximum length the connection's metadata defines for the matching property of
            // an attribute.
            var nameProperty = ReflectionUtilities.GetPropertyName<Autodesk.Map.IM.Data.Attribute, string>(attr => attr.Name);
            // GetValueOrDefault yields 0 when the metadata defines no maximum length.
            tbxAttributeName.MaxLength = AttributeCache.GetAttribute(_tbConnection, typeof(Autodesk.Map.IM.Data.Attribute), nameProperty).GetMaxLength().GetValueOrDefault();

            var captionProperty = ReflectionUtilities.GetPropertyName<Autodesk.Map.IM.Data.Attribute, string>(attr => attr.Caption);
            tbxAttributeCaption.MaxLength = AttributeCache.GetAttribute(_tbConnection, typeof(Autodesk.Map.IM.Data.Attribute), captionProperty).GetMaxLength().GetValueOrDefault();

            var descProperty = ReflectionUtilities.GetPropertyName<Autodesk.Map.IM.Data.Attribute, string>(attr => attr.Description);
            tbxAttributeDescription.MaxLength = AttributeCache.GetAttribute(_tbConnection, typeof(Autodesk.Map.IM.Data.Attribute), descProperty).GetMaxLength().GetValueOrDefault();
        }
    }
}
