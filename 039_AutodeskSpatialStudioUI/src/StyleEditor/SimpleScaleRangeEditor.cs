/*
 * Shows the minimum and maximum scale of a layer's first vector scale range in two combo boxes,
 * and turns user edits into SetPropertyCommand objects queued on a CommandHandler. Assigning Layer
 * loads the current values into the boxes and subscribes to the range's ModelChanged, so changes
 * made elsewhere refresh the boxes. It also fetches the command handler. Each ValueChanged handler
 * either queues a command or restores the model's value when min would not stay below max. Both
 * handlers read layer and commandHandler, so Layer must be assigned first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Autodesk.Gis.Map.Constants;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using DataType = Autodesk.Gis.Map.Constants.DataType;
using System.Resources;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    // Edits the minimum and maximum scale of the first scale range of a layer
    public class SimpleScaleRangeEditor : UserControl
    {
        private VectorLayerDefinition layer;
        private CommandHandler commandHandler;
        private FeatureStyleEditor editorParent;
        /// <summary>
        /// Returned by GetCorrectWidth. It is 0 until Layer is assigned, then the add button's
        /// width plus a 10-pixel margin.
        /// </summary>
        private int setWidth;
        private const string PROP_MINSCALE = "MinScale";
        private const string PROP_MAXSCALE = "MaxScale";

        private IContainer components;
        private GroupBox scaleRangeGroupBox;
        private Button btnAddScaleRanges;
        private InfinityComboBox maxComboBox;
        private Label lblTo;
        private InfinityComboBox minComboBox;

        public SimpleScaleRangeEditor()
        {
            InitializeComponent();
        }

        public FeatureStyleEditor EditorParent
        {
            set { editorParent = value; }
        }
        public int GetCorrectWidth()
        {
            return setWidth;
        }
        public VectorLayerDefinition Layer
        {
            set
            {
                layer = value;
                if (layer != null && layer.VectorScaleRanges != null)
                {
                    // Only the first range is shown or edited, and the indexer expects the
                    // collection to hold at least one range.
                    var vectorScaleRange = layer.VectorScaleRanges[0];
                    // Keeps both boxes in step with changes made to this range outside this
                    // control.
                    vectorScaleRange.ModelChanged += OnScaleRangeChanged;
                    minComboBox.Value = vectorScaleRange.MinScale;
                    maxComboBox.Value = vectorScaleRange.MaxScale;
                }
                setWidth = btnAddScaleRanges.Width + 10;
                // The ValueChanged handlers use this handler to queue their commands, so it must
                // be set before any edit reaches them.
                commandHandler = CommandHandler.FindCommandHandler(this);
            }
        }

        private void OnScaleRangeChanged(object sender, EventArgs e)
        {
            var vectorScaleRange = sender as VectorScaleRange;
            if (vectorScaleRange != null)
            {
                minComboBox.Value = vectorScaleRange.MinScale;
                maxComboBox.Value = vectorScaleRange.MaxScale;
            }
        }

        #region CommandHandler
		#region UI Event Handlers

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void maxComboBox_ValueChanged(object sender, EventArgs e)
        {
            // The comparison is strict, so equal values are also rejected. For example, with min
            // 1000, entering max 500 adds no command, and the box goes back to the range's stored
            // MaxScale.
            if (minComboBox.Value < maxComboBox.Value)
            {
                VectorScaleRange vectorScaleRange = layer.VectorScaleRanges[0];
                commandHandler.AddCommand(new SetPropertyCommand(vectorScaleRange, PROP_MAXSCALE,
                    maxComboBox.Value, LocalizedStringsS.GetString("ScaleRangeCollectionEditor.MaxScaleRangeChange")));
            }
            else
            {
                //reset value to previous one, as the entered value is invalid
                maxComboBox.Value = layer.VectorScaleRanges[0].MaxScale;
            }
        }

        private void minComboBox_ValueChanged(object sender, EventArgs e)
        {
            // Same rule as for the maximum. For example, with max 5000, entering min 5000 fails
            // the check, and the box returns to the range's MinScale.
            if (minComboBox.Value < maxComboBox.Value)
            {
                VectorScaleRange vectorScaleRange = layer.VectorScaleRanges[0];
                commandHandler.AddCommand(new SetPropertyCommand(vectorScaleRange, PROP_MINSCALE,
                    minComboBox.Value, LocalizedStringsS.GetString("ScaleRangeCollectionEditor.MinScaleRangeChange")));
            }
            else
            {
                //reset value to previous one, as the entered value is invalid
                minComboBox.Value = layer.VectorScaleRanges[0].MinScale;
            }
        }
		#endregion UI Event Handlers
        #endregion // CommandHandler

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Dispose

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SimpleScaleRangeEditor));
            scaleRangeGroupBox = new GroupBox();
            btnAddScaleRanges = new Button();
            maxComboBox = new InfinityComboBox();
            minComboBox = new InfinityComboBox();
            lblTo = new Label();
            scaleRangeGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // scaleRangeGroupBox
            // 
            scaleRangeGroupBox.BackColor = Color.FromArgb(237, 236, 234);
            scaleRangeGroupBox.Controls.Add(btnAddScaleRanges);
            scaleRangeGroupBox.Controls.Add(maxComboBox);
            scaleRangeGroupBox.Controls.Add(minComboBox);
            scaleRangeGroupBox.Controls.Add(lblTo);
            resources.ApplyResources(scaleRangeGroupBox, "scaleRangeGroupBox");
            scaleRangeGroupBox.Name = "scaleRangeGroupBox";
            scaleRangeGroupBox.TabStop = false;
            // 
            // btnAddScaleRanges
            // 
            resources.ApplyResources(btnAddScaleRanges, "btnAddScaleRanges");
            btnAddScaleRanges.Name = "btnAddScaleRanges";
            btnAddScaleRanges.UseVisualStyleBackColor = true;
            btnAddScaleRanges.Click += button1_Click;
            // 
            // maxComboBox
            // 
            resources.ApplyResources(maxComboBox, "maxComboBox");
            maxComboBox.Name = "maxComboBox";
            maxComboBox.Tooltip = "";
            maxComboBox.Value = 0d;
            maxComboBox.ValueChanged += maxComboBox_ValueChanged;
            // 
            // minComboBox
            // 
            resources.ApplyResources(minComboBox, "minComboBox");
            minComboBox.Name = "minComboBox";
            minComboBox.Tooltip = "";
            minComboBox.Value = 0d;
            minComboBox.ValueChanged += minComboBox_ValueChanged;
            // 
            // lblTo
            // 
            resources.ApplyResources(lblTo, "lblTo");
            lblTo.Name = "lblTo";
            // 
            // SimpleScaleRangeEditor
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(scaleRangeGroupBox);
            Name = "SimpleScaleRangeEditor";
            scaleRangeGroupBox.ResumeLayout(false);
            scaleRangeGroupBox.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
