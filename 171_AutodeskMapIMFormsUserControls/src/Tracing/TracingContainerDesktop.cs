using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    using Control = System.Windows.Forms.Control;
    /// <summary>
    /// Represents the tracing container.
    /// </summary>
    public class TracingContainerDesktop : UserControl, ITracingContainer
    {
        /// <summary>
        /// InitializeComponent never assigns components, so the null check in Dispose keeps it from
        /// being used.
        /// </summary>
        private IContainer components;

        public TracingContainerDesktop()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The containers data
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
                return Enabled;
            }
            set
            {
                // In Windows Forms, child controls report Enabled as false while this container is
                // disabled, without their own Enabled value being changed.
                Enabled = value;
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
            // No positioning is done here; each control is placed by its own Dock, which the
            // controller sets to Fill. A null control is ignored.
            Controls.Add((Control)userControl);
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingContainerDesktop));
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "TracingContainerDesktop";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }

        #endregion
    }
}
