using System;
using System.Collections.Generic;
using Autodesk.MisaLor.UI.Buttons;
using Autodesk.MisaLor.UI;

using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Represents the TracingContainerWeb for displaying ITracingContainerControls.
    /// </summary>
    public class TracingContainerWeb : UserControl, ITracingContainer
    {
        /// <summary>
        /// InitializeComponent never assigns components, so Dispose only disposes it when it has
        /// been set.
        /// </summary>
        private IContainer components;
        private Panel panelControls;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the TracingContainerWeb class.
        /// </summary>
        public TracingContainerWeb()
        {
            InitializeComponent();
        }
        #endregion

        #region ITracingContainer Members

        /// <summary>
        /// The container data binded to this container
        /// </summary>
        public ITracingContainerData Data
        {
            get;
            set;
        }

        /// <summary>
        /// Enable the complete panel, not the data!
        /// </summary>
        public bool EnableContainer
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        /// <summary>
        /// Add user control to the end of the existing controls
        /// </summary>
        /// <param name="userControl">Control to add</param>
        public void AddControl(ITracingContainerControl userControl)
        {
            if (userControl == null)
            {
                return;
            }
            // Adding to the panel raises panelControls_ControlAdded, which stacks the control and
            // grows the panel and this container.
            this.panelControls.Controls.Add((Control)userControl);
        }

        /// <summary>
        /// Remove user control.
        /// </summary>
        /// <param name="userControl">Control to remove</param>
        public void RemoveControl(ITracingContainerControl userControl)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Enables the specified user control
        /// </summary>
        /// <param name="userControl">Control to enable</param>
        public void EnableControl(ITracingContainerControl userControl)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Disables the specified user control
        /// </summary>
        /// <param name="userControl">Control to disable</param>
        public void DisableControl(ITracingContainerControl userControl)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Stack the controls in a decent order and make them have the correct anchor. 
        /// If there are problems with the width, the decent order can be adapted in the user control itself.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="args">the control that was added</param>
        private void panelControls_ControlAdded(object sender, ControlCollection.ControlAddedEventArgs args)
        {
            // Check
            ITracingContainerControl containerControl = args.Control as ITracingContainerControl;
            if (containerControl == null)
            {
                // Every control added to the panel must implement ITracingContainerControl.
                throw new ArgumentException("The ITracingContainerControl cannot be null.");
            }

            // Arrange them auto
            int count = panelControls.Controls.Count;
            // The count already includes the new control, so a count of 1 means it is the first.
            // Otherwise index count - 2 is the control before it. For example, with a previous
            // control at Top 0 and Height 40, the next one is placed at Top 40. TabIndex also
            // follows count, so the first control gets 1.
            if (count <= 1)
            {
                args.Control.Top = 0;
            }
            else
            {
                Control previousControl = panelControls.Controls[count - 2] as Control;
                if (previousControl == null)
                {
                    throw new InvalidOperationException("The last control cannot be null.");
                }
                args.Control.Top = previousControl.Top + previousControl.Height;
            }
            args.Control.Left = 0;
            // Full panel width, anchored left and right, so the control keeps its width when the
            // panel is resized.
            args.Control.Width = panelControls.Width;
            args.Control.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);

            // Enlarge the place to display a control
            panelControls.Height += args.Control.Height;
            // Realign the tracingContainer to fit the new panelControls in its height
            Height = panelControls.Height;

            // Make the new control addressable
            args.Control.TabIndex = count;
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes the specified objects
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(TracingContainerWeb));
            this.panelControls = new Panel();
            // 
            // panelControls
            // 
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.ControlAdded += new Control.ControlAddedEventHandler(this.panelControls_ControlAdded);
            // 
            // TracingContainerWeb
            //
            this.ContainerName = "panelControls";
            this.Controls.Add(this.panelControls);
            resources.ApplyResources(this, "$this");
        }
        #endregion

    }
}
