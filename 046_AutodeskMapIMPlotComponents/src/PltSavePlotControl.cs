using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Forms;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// This user control collects information for saving a plot
    /// </summary>
    public class PltSavePlotControl : UserControl, IPltUiControllable
    {
        #region private
        private IPlotConnection plotConnection = null;

        private IContainer components = null;
        private Label label3;
        private Panel pnlCreateIslandMap;
        private CheckBox chkCreateIslandMap;
        private PltSavePlotDefinitionControl savePlotDefControl;
        private PltSeparatorLine separatorLine;
        private bool createIslandPanelVisible = false;
        private TableLayoutPanel tableLayoutPanel1;

        #endregion

        #region public properties

        /// <summary>
        /// Connects this property to a <see cref="IPlotConnection"/>.
        /// </summary>
        /// <value>The connection.</value>
        public IPlotConnection Connection
        {
            get { return plotConnection; }
            set
            {
                // The chained assignment keeps the stored connection and the child control's
                // connection the same object. Null is passed through unchanged.
                savePlotDefControl.Connection = plotConnection = value;
            }
        }

        /// <summary>
        /// Gets the check box for 'create island map'.
        /// </summary>
        /// <value>The check box for 'create island map'.</value>
        public CheckBox CreateIslandMapCheckBox => chkCreateIslandMap;

        /// <summary>
        /// Gets or sets a value indicating whether [save plot definition visible].
        /// </summary>
        /// <value><c>true</c> if [save plot definition visible]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool SavePlotDefinitionVisible
        {
            get => savePlotDefControl.Visible;
            set
            {
                savePlotDefControl.Visible = value;
                // The separator stays visible while either the save-definition section or the
                // island panel is shown. It is only re-evaluated here, so it uses the island
                // panel's visibility at the moment this setter runs.
                separatorLine.Visible = value || CreateIslandPanelVisible;
                // OnResize raises Resize, which is also what IPltUiControllable.Resize forwards
                // to. Hosts listening through the interface can then re-layout after the visible
                // parts change.
                OnResize(new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [create island panel visible].
        /// </summary>
        /// <value><c>true</c> if [create island panel visible]; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        public bool CreateIslandPanelVisible
        {
            get => createIslandPanelVisible;
            set
            {
                createIslandPanelVisible = value;
                // Hiding the panel also unchecks the box, so a hidden option never stays selected
                // and reappears checked later.
                if (value == false)
                    chkCreateIslandMap.Checked = false;
                pnlCreateIslandMap.Visible = value;
                OnResize(new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [create island map required].
        /// </summary>
        /// <value><c>true</c> if [create island map required]; otherwise, <c>false</c>.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CreateIslandMapRequired
        {
            // This is true only when the option is both shown and checked. A checked box on a
            // hidden panel never counts.
            get => CreateIslandPanelVisible && chkCreateIslandMap.Checked;
            set
            {
                // Assignments are ignored while the panel is hidden. To preset the value, set
                // CreateIslandPanelVisible to true first.
                if (CreateIslandPanelVisible)
                    chkCreateIslandMap.Checked = value;
            }
        }

        /// <summary>
        /// Gets the save plot definition control.
        /// </summary>
        /// <value>The save plot definition control.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PltSavePlotDefinitionControl SavePlotDefinitionControl => savePlotDefControl;

        /// <summary>
        /// Gets or sets a value indicating whether [save plot check box visible].
        /// </summary>
        /// <value><c>true</c> if [save plot check box visible]; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool SavePlotCheckBoxVisible
        {
            get => savePlotDefControl.SavePlotCheckBoxVisible;
            set
            {
                savePlotDefControl.SavePlotCheckBoxVisible = value;
                OnResize(new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="SavePlotDefinitionControl"/> is interactive.
        /// </summary>
        /// <value><c>true</c> if interactive; otherwise, <c>false</c>.</value>
        [DefaultValue(true)]
        public bool SavingEnabled
        {
            get => savePlotDefControl.SavingEnabled;
            set
            {
                savePlotDefControl.SavingEnabled = value;
                OnResize(new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the joint text for this separator together with this articulation line.
        /// This is the title the user "sees".
        /// </summary>
        /// <value>The heading text.</value>
        [Localizable(true)]
        public string HeadingText
        {
            get { return separatorLine.HeadingText; }
            set { separatorLine.HeadingText = value; }
        }
        /// <summary>
        /// Visible state for the 'Plot now' checkbox
        /// </summary>
        public bool PlotNowCheckBoxVisible
        {
            get { return savePlotDefControl.chkPlotNow.Visible; }
            set {
                // This writes straight to the child's checkbox rather than going through a
                // property of the child.
                savePlotDefControl.chkPlotNow.Visible = value;
                OnResize(new EventArgs());
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PltSavePlotControl"/> class.
        /// </summary>
        public PltSavePlotControl()
        {
            InitializeComponent();
            createIslandPanelVisible = pnlCreateIslandMap.Visible;
        }
        #endregion

        /// <summary>
        /// Performs the post layout to ensure everything is where it has to be to fit all separators.
        /// </summary>
        public void PerformPostLayout()
        {
            // Layout of the separators is handled entirely by the child control.
            savePlotDefControl.PerformPostLayout();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. Child controls in Controls are
            // disposed by the base Control.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PltSavePlotControl));
            chkCreateIslandMap = new CheckBox();
            label3 = new Label();
            pnlCreateIslandMap = new Panel();
            separatorLine = new PltSeparatorLine();
            savePlotDefControl = new PltSavePlotDefinitionControl();
            tableLayoutPanel1 = new TableLayoutPanel();
            pnlCreateIslandMap.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // chkCreateIslandMap
            //
            resources.ApplyResources(chkCreateIslandMap, "chkCreateIslandMap");
            chkCreateIslandMap.Name = "chkCreateIslandMap";
            chkCreateIslandMap.UseVisualStyleBackColor = true;
            //
            // label3
            //
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            //
            // pnlCreateIslandMap
            //
            resources.ApplyResources(pnlCreateIslandMap, "pnlCreateIslandMap");
            pnlCreateIslandMap.Controls.Add(label3);
            pnlCreateIslandMap.Controls.Add(chkCreateIslandMap);
            pnlCreateIslandMap.Name = "pnlCreateIslandMap";
            //
            // separatorLine
            //
            resources.ApplyResources(separatorLine, "separatorLine");
            separatorLine.BackColor = SystemColors.Control;
            separatorLine.HeadingLineVisible = true;
            separatorLine.LineColor = SystemColors.ControlDark;
            separatorLine.Name = "separatorLine";
            //
            // savePlotDefControl
            //
            resources.ApplyResources(savePlotDefControl, "savePlotDefControl");
            savePlotDefControl.ButtonSizes = new Size(80, 23);
            savePlotDefControl.Name = "savePlotDefControl";
            savePlotDefControl.TextBoxSizes = new Size(0, 0);
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(separatorLine, 0, 0);
            tableLayoutPanel1.Controls.Add(savePlotDefControl, 0, 2);
            tableLayoutPanel1.Controls.Add(pnlCreateIslandMap, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // PltSavePlotControl
            //
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            Name = "PltSavePlotControl";
            pnlCreateIslandMap.ResumeLayout(false);
            pnlCreateIslandMap.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region IPltUiControllable Members

        /// <summary>
        /// Occurs when [load].
        /// </summary>
        event EventHandler IPltUiControllable.Load
        {
            // Explicit implementation that forwards to Control.Load, so handlers added through the
            // interface receive the control's real event.
            add { Load += value; }
            remove { Load -= value; }
        }
        /// <summary>
        /// Occurs when [resize].
        /// </summary>
        event EventHandler IPltUiControllable.Resize
        {
            // Forwards to Control.Resize, which is the event raised by the OnResize calls in the
            // setters above.
            add { Resize += value; }
            remove { Resize -= value; }
        }
        /// <summary>
        /// Gets a value indicating whether the component is disposed
        /// </summary>
        bool IPltUiControllable.IsDisposed => IsDisposed;

        /// <summary>
        /// Checks whether a window handle is associated with the control.
        /// </summary>
        bool IPltUiControllable.IsHandleCreated => IsHandleCreated;

        /// <summary>
        /// Gets/sets a value indicating whether the component is visible
        /// </summary>
        bool IPltUiControllable.Visible { get => base.Visible; set => base.Visible = value; }

        #endregion
    }
}
