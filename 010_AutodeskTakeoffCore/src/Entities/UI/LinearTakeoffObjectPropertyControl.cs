/*
 * A WinForms user control that shows and collects the general properties of a linear takeoff item:
 * height and thickness with their length units, plus color and opacity. The constructor builds the
 * child controls and fills both unit lists. It then either loads values from a linear item or
 * applies project defaults. Edits to the two text boxes, the two unit lists, the opacity box or
 * the color panel all raise DataChanged through DataChanged_SetDirty. Callers read the entered
 * values back as strings through the ITakeoffItemGeneralData properties, and the members that do
 * not apply to a linear item return fixed values (null, -1, 0 or 1).
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Color;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.UOM;
namespace Autodesk.Takeoff.Core.Entities.UI
{
    public class LinearTakeoffObjectPropertyControl : UserControl, ITakeoffItemGeneralData
    {
        #region controls for General property

        /// <summary>
        /// Holds the components created in InitializeComponent so that Dispose can release them
        /// together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox mGroupBoxVisualDisplay;
        private Autodesk.Takeoff.Utilities.Controls.PercentageComboBox mComboBoxOpacity;
        private Label mLabelOpacity;
        private Panel mPanelColor;
        private Label mLabelColor;
        private GroupBox mGroupBoxLinearDimension;
        private ComboBox mComboBoxLinearThicknessUOM;
        private Label mLabelLinearThicknessUnit;
        private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mTextBoxLinearThickness;
        private ComboBox mComboBoxLinearHeightUOM;
        private Autodesk.Takeoff.Utilities.Controls.DecimalTextBox mTextBoxLinearHeight;
        private Label mLabelLinearThickness;
        private Label mLabelLinerHeightUnit;
        private Label mLabelLinearHeight;

        /// <summary>
        /// Releases the component container only on an explicit dispose, not during finalization,
        /// then lets the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls from the form's resources and sets the opacity box to default 30
        /// and minimum 10. It also wires every editable control to DataChanged_SetDirty and the
        /// color panel's click to the color dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearTakeoffObjectPropertyControl));
            this.mGroupBoxVisualDisplay = new System.Windows.Forms.GroupBox();
            this.mComboBoxOpacity = new Autodesk.Takeoff.Utilities.Controls.PercentageComboBox();
            this.mLabelOpacity = new System.Windows.Forms.Label();
            this.mPanelColor = new System.Windows.Forms.Panel();
            this.mLabelColor = new System.Windows.Forms.Label();
            this.mGroupBoxLinearDimension = new System.Windows.Forms.GroupBox();
            this.mComboBoxLinearThicknessUOM = new System.Windows.Forms.ComboBox();
            this.mLabelLinearThicknessUnit = new System.Windows.Forms.Label();
            this.mTextBoxLinearThickness = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
            this.mComboBoxLinearHeightUOM = new System.Windows.Forms.ComboBox();
            this.mTextBoxLinearHeight = new Autodesk.Takeoff.Utilities.Controls.DecimalTextBox();
            this.mLabelLinearThickness = new System.Windows.Forms.Label();
            this.mLabelLinerHeightUnit = new System.Windows.Forms.Label();
            this.mLabelLinearHeight = new System.Windows.Forms.Label();
            this.mGroupBoxVisualDisplay.SuspendLayout();
            this.mGroupBoxLinearDimension.SuspendLayout();
            this.SuspendLayout();
            // 
            // mGroupBoxVisualDisplay
            // 
            this.mGroupBoxVisualDisplay.Controls.Add(this.mComboBoxOpacity);
            this.mGroupBoxVisualDisplay.Controls.Add(this.mLabelOpacity);
            this.mGroupBoxVisualDisplay.Controls.Add(this.mPanelColor);
            this.mGroupBoxVisualDisplay.Controls.Add(this.mLabelColor);
            resources.ApplyResources(this.mGroupBoxVisualDisplay, "mGroupBoxVisualDisplay");
            this.mGroupBoxVisualDisplay.Name = "mGroupBoxVisualDisplay";
            this.mGroupBoxVisualDisplay.TabStop = false;
            // 
            // mComboBoxOpacity
            // 
            this.mComboBoxOpacity.DefaultValue = 30;
            this.mComboBoxOpacity.ErrorMsg = global::Autodesk.Takeoff.Core.Properties.Resources.STR_OBJECTOPACITY_ERRMSG;
            this.mComboBoxOpacity.FormattingEnabled = true;
            this.mComboBoxOpacity.Items.AddRange(new object[] {
            resources.GetString("mComboBoxOpacity.Items"),
            resources.GetString("mComboBoxOpacity.Items1"),
            resources.GetString("mComboBoxOpacity.Items2"),
            resources.GetString("mComboBoxOpacity.Items3"),
            resources.GetString("mComboBoxOpacity.Items4"),
            resources.GetString("mComboBoxOpacity.Items5"),
            resources.GetString("mComboBoxOpacity.Items6"),
            resources.GetString("mComboBoxOpacity.Items7"),
            resources.GetString("mComboBoxOpacity.Items8"),
            resources.GetString("mComboBoxOpacity.Items9")});
            resources.ApplyResources(this.mComboBoxOpacity, "mComboBoxOpacity");
            this.mComboBoxOpacity.MinValue = 10;
            this.mComboBoxOpacity.Name = "mComboBoxOpacity";
            this.mComboBoxOpacity.TextChanged += new System.EventHandler(this.DataChanged_SetDirty);
            // 
            // mLabelOpacity
            // 
            resources.ApplyResources(this.mLabelOpacity, "mLabelOpacity");
            this.mLabelOpacity.Name = "mLabelOpacity";
            // 
            // mPanelColor
            // 
            this.mPanelColor.BackColor = System.Drawing.Color.White;
            this.mPanelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.mPanelColor, "mPanelColor");
            this.mPanelColor.Name = "mPanelColor";
            this.mPanelColor.BackColorChanged += new System.EventHandler(this.DataChanged_SetDirty);
            this.mPanelColor.Click += new System.EventHandler(this.mPanelColor_Click);
            // 
            // mLabelColor
            // 
            resources.ApplyResources(this.mLabelColor, "mLabelColor");
            this.mLabelColor.Name = "mLabelColor";
            // 
            // mGroupBoxLinearDimension
            // 
            this.mGroupBoxLinearDimension.Controls.Add(this.mComboBoxLinearThicknessUOM);
            this.mGroupBoxLinearDimension.Controls.Add(this.mLabelLinearThicknessUnit);
            this.mGroupBoxLinearDimension.Controls.Add(this.mTextBoxLinearThickness);
            this.mGroupBoxLinearDimension.Controls.Add(this.mComboBoxLinearHeightUOM);
            this.mGroupBoxLinearDimension.Controls.Add(this.mTextBoxLinearHeight);
            this.mGroupBoxLinearDimension.Controls.Add(this.mLabelLinearThickness);
            this.mGroupBoxLinearDimension.Controls.Add(this.mLabelLinerHeightUnit);
            this.mGroupBoxLinearDimension.Controls.Add(this.mLabelLinearHeight);
            this.mGroupBoxLinearDimension.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.mGroupBoxLinearDimension, "mGroupBoxLinearDimension");
            this.mGroupBoxLinearDimension.Name = "mGroupBoxLinearDimension";
            this.mGroupBoxLinearDimension.TabStop = false;
            // 
            // mComboBoxLinearThicknessUOM
            // 
            this.mComboBoxLinearThicknessUOM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBoxLinearThicknessUOM.FormattingEnabled = true;
            resources.ApplyResources(this.mComboBoxLinearThicknessUOM, "mComboBoxLinearThicknessUOM");
            this.mComboBoxLinearThicknessUOM.Name = "mComboBoxLinearThicknessUOM";
            this.mComboBoxLinearThicknessUOM.SelectedIndexChanged += new System.EventHandler(this.DataChanged_SetDirty);
            // 
            // mLabelLinearThicknessUnit
            // 
            resources.ApplyResources(this.mLabelLinearThicknessUnit, "mLabelLinearThicknessUnit");
            this.mLabelLinearThicknessUnit.Name = "mLabelLinearThicknessUnit";
            // 
            // mTextBoxLinearThickness
            // 
            this.mTextBoxLinearThickness.CanInputDoc = true;
            this.mTextBoxLinearThickness.CanShowEmpty = false;
            this.mTextBoxLinearThickness.CanShowNegative = false;
            this.mTextBoxLinearThickness.CurrentFormat = false;
            this.mTextBoxLinearThickness.DecimalPartLength = ((byte)(3));
            this.mTextBoxLinearThickness.DefaultValue = 0;
            this.mTextBoxLinearThickness.ErrorMsg = null;
            this.mTextBoxLinearThickness.ExtraSymbol = global::Autodesk.Takeoff.Core.Properties.Resources.STR_ENTITYREMOVED;
            resources.ApplyResources(this.mTextBoxLinearThickness, "mTextBoxLinearThickness");
            this.mTextBoxLinearThickness.MaxValue = 1.7976931348623157E+308;
            this.mTextBoxLinearThickness.MinValue = -1.7976931348623157E+308;
            this.mTextBoxLinearThickness.Name = "mTextBoxLinearThickness";
            this.mTextBoxLinearThickness.Value = 0;
            this.mTextBoxLinearThickness.TextChanged += new System.EventHandler(this.DataChanged_SetDirty);
            // 
            // mComboBoxLinearHeightUOM
            // 
            this.mComboBoxLinearHeightUOM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mComboBoxLinearHeightUOM.FormattingEnabled = true;
            resources.ApplyResources(this.mComboBoxLinearHeightUOM, "mComboBoxLinearHeightUOM");
            this.mComboBoxLinearHeightUOM.Name = "mComboBoxLinearHeightUOM";
            this.mComboBoxLinearHeightUOM.SelectedIndexChanged += new System.EventHandler(this.DataChanged_SetDirty);
            // 
            // mTextBoxLinearHeight
            // 
            this.mTextBoxLinearHeight.CanInputDoc = true;
            this.mTextBoxLinearHeight.CanShowEmpty = false;
            this.mTextBoxLinearHeight.CanShowNegative = false;
            this.mTextBoxLinearHeight.CurrentFormat = false;
            this.mTextBoxLinearHeight.DecimalPartLength = ((byte)(3));
            this.mTextBoxLinearHeight.DefaultValue = 0;
            this.mTextBoxLinearHeight.ErrorMsg = null;
            this.mTextBoxLinearHeight.ExtraSymbol = global::Autodesk.Takeoff.Core.Properties.Resources.STR_ENTITYREMOVED;
            resources.ApplyResources(this.mTextBoxLinearHeight, "mTextBoxLinearHeight");
            this.mTextBoxLinearHeight.MaxValue = 1.7976931348623157E+308;
            this.mTextBoxLinearHeight.MinValue = -1.7976931348623157E+308;
            this.mTextBoxLinearHeight.Name = "mTextBoxLinearHeight";
            this.mTextBoxLinearHeight.Value = 0;
            this.mTextBoxLinearHeight.TextChanged += new System.EventHandler(this.DataChanged_SetDirty);
            // 
            // mLabelLinearThickness
            // 
            resources.ApplyResources(this.mLabelLinearThickness, "mLabelLinearThickness");
            this.mLabelLinearThickness.Name = "mLabelLinearThickness";
            // 
            // mLabelLinerHeightUnit
            // 
            resources.ApplyResources(this.mLabelLinerHeightUnit, "mLabelLinerHeightUnit");
            this.mLabelLinerHeightUnit.Name = "mLabelLinerHeightUnit";
            // 
            // mLabelLinearHeight
            // 
            resources.ApplyResources(this.mLabelLinearHeight, "mLabelLinearHeight");
            this.mLabelLinearHeight.Name = "mLabelLinearHeight";
            // 
            // LinearTakeoffObjectPropertyControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mGroupBoxLinearDimension);
            this.Controls.Add(this.mGroupBoxVisualDisplay);
            this.Name = "LinearTakeoffObjectPropertyControl";
            this.mGroupBoxVisualDisplay.ResumeLayout(false);
            this.mGroupBoxVisualDisplay.PerformLayout();
            this.mGroupBoxLinearDimension.ResumeLayout(false);
            this.mGroupBoxLinearDimension.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion controls for General property

        #region Initializing

        /// <summary>
        /// Read only by SetObjectGeneralTabDeafaultValue, which uses it to look up the project's
        /// unit settings.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;

        public LinearTakeoffObjectPropertyControl(ITakeoffInstance takeoffInstance, ITakeoffItem item)
        {
            // Must run first, because the combo boxes filled and selected below are created here.
            InitializeComponent();
            mTakeoffInstance = takeoffInstance;
            // The unit lists are filled before any value is shown. Setting a SelectedIndex of 0 or
            // more on an empty list would throw, and matching a unit by Text needs items to match
            // against.
            InitializeDimensionGroupBox();
            // Only a linear entity is read. Null or any other type gets the project
            // defaults.
            if (item != null && item.Type == TakeoffEntityType.Linear)
            {
                // Raises no DataChanged to outside code, since no handler can be attached before
                // the constructor returns and OnDataChanged skips a null event.
                ShowObjectGeneralProperty(item);
            }
            else
            {
                SetObjectGeneralTabDeafaultValue();
            }
        }

        /// <summary>
        /// Initialize dimension group box
        /// </summary>
        private void InitializeDimensionGroupBox()
        {
            // Each combo box gets its own copy of the project's length units.
            mComboBoxLinearHeightUOM.Items.AddRange(ProjectUOMManager.GetLengthUnit());
            mComboBoxLinearThicknessUOM.Items.AddRange(ProjectUOMManager.GetLengthUnit());
        }

        /// <summary>
        /// Initialize general tab data
        /// </summary>
        private void ShowObjectGeneralProperty(ITakeoffItem item)
        {
            if (item != null)
            {
                // When the item has no height value, the text box keeps its designer value 0 and
                // the height unit list stays unselected.
                IOverridableValue heightValue = item.GetBaseDimensionValue(TakeoffValueType.Height); //对高度的处理
                if (heightValue != null)
                {
                    // Written in the current culture so that LineWidth, which parses with
                    // CurrentCulture, can read the number back.
                    mTextBoxLinearHeight.Text = heightValue.OriginalValue.ToString(CultureInfo.CurrentCulture);
                    // Setting Text on a drop-down list selects the item whose text matches the
                    // stored unit abbreviation.
                    mComboBoxLinearHeightUOM.Text = heightValue.UomAbbreviation;
                }
                IOverridableValue wickValue = item.GetBaseDimensionValue(TakeoffValueType.Thickness);
                if (wickValue != null)
                {
                    mTextBoxLinearThickness.Text = wickValue.OriginalValue.ToString(CultureInfo.CurrentCulture);
                    mComboBoxLinearThicknessUOM.Text = wickValue.UomAbbreviation;
                }

                // The alpha is forced to 255 so the panel shows a solid color, and opacity is
                // edited separately in the opacity box.
                mPanelColor.BackColor = Color.FromArgb(255, item.Color);//设置颜色值
                // The "%" suffix matches the format the Opacity getter strips, so an item opacity
                // of 45 shows as "45%" and reads back as "45".
                mComboBoxOpacity.Text = item.Opacity.ToString(CultureInfo.CurrentCulture) + "%";//解决关闭对象属性对话框再打开时透明度数值显示为原始数值
            }
        }

        /// <summary>
        /// Set the general tab default value when items are not selected
        /// </summary>
        private void SetObjectGeneralTabDeafaultValue()
        {
            // set height and thickness uom to project settings
            mComboBoxLinearHeightUOM.SelectedIndex = ProjectUOMManager.GetProjectSettingUOMIndex(mTakeoffInstance, "HEIGHT");
            // Each unit list takes the index that the project settings give for its key, "HEIGHT"
            // above and "THICKNESS" here.
            mComboBoxLinearThicknessUOM.SelectedIndex = ProjectUOMManager.GetProjectSettingUOMIndex(mTakeoffInstance, "THICKNESS");

            // Picks the eighth of the ten opacity entries loaded from resources.
            mComboBoxOpacity.SelectedIndex = 7;
            // A new item starts with the color wheel's current color.
            mPanelColor.BackColor = ColorWheel.CurrentColor;
        }

        #endregion Initializing

        #region EventHanlder
        /// <summary>
        /// Shared handler for every editable control, so any edit is reported as one DataChanged
        /// event.
        /// </summary>
        private void DataChanged_SetDirty(object sender, EventArgs e)
        {
            OnDataChanged(e);
        }
        #endregion

        #region General property's properties

        /// <summary>
        /// Get height value
        /// </summary>
        public string HeightValue
        {
            get
            {
                return mTextBoxLinearHeight.Text;
            }
        }

        /// <summary>
        /// Get height uom
        /// </summary>
        public string HeighUOM
        {
            get
            {
                // Returns null when no unit is selected.
                return mComboBoxLinearHeightUOM.SelectedItem as string;
            }
        }

        /// <summary>
        /// Get width value
        /// </summary>
        public string WidthValue
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Get width uom
        /// </summary>
        public string WidthUOM
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Get thickness value
        /// </summary>
        public string ThicknessValue
        {
            get
            {
                return mTextBoxLinearThickness.Text;
            }
        }

        /// <summary>
        /// Get thickness uom
        /// </summary>
        public string ThicknessUOM
        {
            get
            {
                return mComboBoxLinearThicknessUOM.SelectedItem as string;
            }
        }


        /// <summary>
        /// Get opacity
        /// </summary>
        public string Opacity
        {
            get
            {
                // Trimming is used only for the emptiness test. A blank box returns null, "45%"
                // returns "45", and "45" without a sign is returned unchanged.
                if (!string.IsNullOrEmpty(mComboBoxOpacity.Text.ToString().Trim()))
                {
                    string[] opacityString = mComboBoxOpacity.Text.ToString().Split(new char[] { '%' });
                    if (opacityString.Length > 0)
                    {
                        return opacityString[0];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get symbol
        /// </summary>
        public int Symbol
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Get symbol size
        /// </summary>
        public int SymbolSize
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Get symbol color
        /// </summary>
        public Color Color
        {
            get
            {
                return mPanelColor.BackColor;
            }
        }

        /// <summary>
        /// Get Line width.
        /// </summary>
        public double LineWidth
        {
            get
            {
                // Parses the thickness text in the current culture and builds a linear value in
                // the selected unit. An empty text makes double.Parse throw a FormatException.
                IOverridableValue wickValue = ValueFactory.CreateLinearValue(double.Parse(ThicknessValue, CultureInfo.CurrentCulture), UOMStringConverter.ConvertStringToUOM(ThicknessUOM));
                // The result is the thickness expressed in inches.
                double linearValue = wickValue.GetValueAs(UnitOfMeasurement.Inches);

                return linearValue;
            }
        }

        /// <summary>
        /// Get hatch data.
        /// </summary>
        public ITakeoffHatchData HatchData
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Get hatch angle.
        /// </summary>
        public double HatchAngle
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Get hatch scale.
        /// </summary>
        public double HatchScale
        {
            get
            {
                return 1;
            }
        }


        #endregion General property's properties

        

        #region General propert's event handlers

        public event EventHandler<EventArgs> DataChanged;
        private void OnDataChanged(EventArgs e)
        {
            // Raised only when there is a subscriber and event data was passed.
            if (DataChanged != null && e != null)
            {
                this.DataChanged(this, e);
            }
        }

        /// <summary>
        /// Show color dialog
        /// </summary>
        private void mPanelColor_Click(object sender, EventArgs e)
        {
            // The dialog opens on the panel's current color. Cancel leaves the panel as it was.
            ColorDialog d = new ColorDialog();
            d.Color = mPanelColor.BackColor;
            if (d.ShowDialog() == DialogResult.OK)
            {
                // A changed color raises BackColorChanged, which reports the edit through
                // DataChanged.
                mPanelColor.BackColor = d.Color;
            }
        }
        #endregion General propert's event handlers
    }
}
