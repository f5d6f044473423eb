/*
 * User control that edits point feature class options through four check boxes grouped in two
 * panels. The bool properties read and write the check boxes directly. SetEnabledState turns the
 * attribute panel and the digitize panel on or off from the feature class type.
 * InitializeComponent loads the layout and texts from the control's resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Summary description for FeatureClassSettings.
    /// </summary>
    public class PointFeatureClassSettings : UserControl
    {
        private Container components;

        public PointFeatureClassSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backs the point number check box, and the other three properties follow the same
        /// pattern; setting a value while its panel is disabled still changes the check box.
        /// </summary>
        public bool PointnumberAttribute
        {
            get { return _checkBoxPointNumber.Checked; }
            set { _checkBoxPointNumber.Checked = value; }
        }

        public bool ReliabilityAndAccuracyAttributes
        {
            get { return _checkBoxReliablityAccuracy.Checked; }
            set { _checkBoxReliablityAccuracy.Checked = value; }
        }

        public bool UserDefinedOrientation
        {
            get { return cbxUserDefinedOrientation.Checked; }
            set { cbxUserDefinedOrientation.Checked = value; }
        }

        public bool UserDefinedElevation
        {
            get { return cbxUserDefinedElevation.Checked; }
            set { cbxUserDefinedElevation.Checked = value; }
        }

        /// <summary>
        /// The attribute panel is enabled only for Point. The digitize panel is enabled for Point
        /// and Label. For an Attribute (no geometry) class it is enabled only when fc is the attribute
        /// feature class of a point entity in one of the connection's utilities. With fc null that
        /// check is skipped and the panel stays disabled.
        /// </summary>
        public void SetEnabledState([CanBeNull] Autodesk.Map.IM.Data.FeatureClass fc, FeatureClassType type)
        {
            bool attributesEnabled = type == FeatureClassType.Point;
            bool digitizeEnabled = attributesEnabled || type == FeatureClassType.Label;

            // The utility scan only runs for Attribute classes with a feature class, so other
            // types keep the enablement computed above.
            if (!digitizeEnabled && type == FeatureClassType.Attribute && fc != null)
            {
                //show digitizing inputs if Utilitiy Network is only composed of points but has no point feature classes
                bool enablePoints = false;
                // Searches every utility's dictionary for a point entity whose attribute feature
                // class equals fc; the inner break only leaves the inner loop, so enablePoints
                // stops the outer loop at the first match.
                foreach (Autodesk.Map.IM.Data.Utility network in fc.Connection.Utilities)
                {
                    foreach (UtilityEntity entity in network.Dictionary)
                    {
                        if (entity.GeometryType == FeatureClassType.Point)
                        {
                            if (fc.Equals(entity.AttrFeatureClass))
                            {
                                digitizeEnabled = true;
                                enablePoints = true;
                                break;
                            }
                        }
                    }
                    if (enablePoints)
                        break;
                }
            }

            // Both panels are assigned on every call, so an earlier state is overwritten, e.g.
            // switching from Point to Label disables the attribute panel but keeps digitizing
            // enabled.
            pnlAttributeSettings.Enabled = attributesEnabled;
            pnlDigitizeSettings.Enabled = digitizeEnabled;
        }

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose; the child
        /// controls are disposed by the base UserControl.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated: creates the controls, applies the resource texts and layout to each,
        /// and nests the check boxes in the two panels that SetEnabledState toggles; layout stays
        /// suspended until all controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(PointFeatureClassSettings));
            this.cbxUserDefinedOrientation = new System.Windows.Forms.CheckBox();
            this._checkBoxReliablityAccuracy = new System.Windows.Forms.CheckBox();
            this._checkBoxPointNumber = new System.Windows.Forms.CheckBox();
            this.headerLabel = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxUserDefinedElevation = new System.Windows.Forms.CheckBox();
            this.pnlDigitizeSettings = new System.Windows.Forms.Panel();
            this.pnlAttributeSettings = new System.Windows.Forms.Panel();
            this.pnlDigitizeSettings.SuspendLayout();
            this.pnlAttributeSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxUserDefinedOrientation
            // 
            resources.ApplyResources(this.cbxUserDefinedOrientation, "cbxUserDefinedOrientation");
            this.cbxUserDefinedOrientation.Name = "cbxUserDefinedOrientation";
            // 
            // _checkBoxReliablityAccuracy
            // 
            resources.ApplyResources(this._checkBoxReliablityAccuracy, "_checkBoxReliablityAccuracy");
            this._checkBoxReliablityAccuracy.Name = "_checkBoxReliablityAccuracy";
            // 
            // _checkBoxPointNumber
            // 
            resources.ApplyResources(this._checkBoxPointNumber, "_checkBoxPointNumber");
            this._checkBoxPointNumber.Name = "_checkBoxPointNumber";
            // 
            // headerLabel
            // 
            resources.ApplyResources(this.headerLabel, "headerLabel");
            this.headerLabel.Name = "headerLabel";
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.BackColor = System.Drawing.Color.Gray;
            this.panel10.Name = "panel10";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbxUserDefinedElevation
            // 
            resources.ApplyResources(this.cbxUserDefinedElevation, "cbxUserDefinedElevation");
            this.cbxUserDefinedElevation.Name = "cbxUserDefinedElevation";
            this.cbxUserDefinedElevation.UseVisualStyleBackColor = true;
            // 
            // pnlDigitizeSettings
            // 
            this.pnlDigitizeSettings.Controls.Add(this.label2);
            this.pnlDigitizeSettings.Controls.Add(this.cbxUserDefinedElevation);
            this.pnlDigitizeSettings.Controls.Add(this.cbxUserDefinedOrientation);
            resources.ApplyResources(this.pnlDigitizeSettings, "pnlDigitizeSettings");
            this.pnlDigitizeSettings.Name = "pnlDigitizeSettings";
            // 
            // pnlAttributeSettings
            // 
            this.pnlAttributeSettings.Controls.Add(this.headerLabel);
            this.pnlAttributeSettings.Controls.Add(this._checkBoxPointNumber);
            this.pnlAttributeSettings.Controls.Add(this._checkBoxReliablityAccuracy);
            resources.ApplyResources(this.pnlAttributeSettings, "pnlAttributeSettings");
            this.pnlAttributeSettings.Name = "pnlAttributeSettings";
            // 
            // PointFeatureClassSettings
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlAttributeSettings);
            this.Controls.Add(this.pnlDigitizeSettings);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel10);
            resources.ApplyResources(this, "$this");
            this.Name = "PointFeatureClassSettings";
            this.pnlDigitizeSettings.ResumeLayout(false);
            this.pnlDigitizeSettings.PerformLayout();
            this.pnlAttributeSettings.ResumeLayout(false);
            this.pnlAttributeSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox _checkBoxPointNumber;
        private System.Windows.Forms.CheckBox _checkBoxReliablityAccuracy;
        /// <summary>
        /// Internal, unlike the other check boxes, so code elsewhere in the assembly can reach the
        /// orientation and elevation boxes directly.
        /// </summary>
        internal CheckBox cbxUserDefinedOrientation;
        private System.Windows.Forms.Label headerLabel;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.CheckBox cbxUserDefinedElevation;
        private Panel pnlDigitizeSettings;
        private Panel pnlAttributeSettings;
    }
}
