#region Using Directives

using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;

#endregion // Using Directives

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// Provides implementation of the <see cref="IFeatureSelectionContainer"/> interface
    /// </summary>
    public class FeatureSelectionContainer : UserControl, IFeatureSelectionContainer
    {
        private System.ComponentModel.IContainer components;

        #region Constructors

        ///<summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionContainer"/> class
        ///</summary>
        public FeatureSelectionContainer()
        {
            InitializeComponent();
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Adds a control
        /// </summary>
        /// <param name="userControl">The control to add</param>
        public void AddControl(IFeatureSelectionControl userControl)
        {
            // A null control is ignored silently.
            if (userControl == null)
            {
                return;
            }
            // The control must derive from UserControl; otherwise the cast throws
            // InvalidCastException.
            this.Controls.Add((UserControl)userControl);
        }

        /// <summary>
        /// Removes the specified feature selection control
        /// </summary>
        /// <param name="userControl">Control to be removed</param>
        public void RemoveControl(IFeatureSelectionControl userControl)
        {
            throw new System.NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Removes all feature selection controls
        /// </summary>
        public void RemoveAll()
        {
            // Controls.Clear removes the controls without disposing them, so InitControls can add
            // the same instances again.
            this.Controls.Clear();
        }

        /// <summary>
        /// Enables the specified feature selection control
        /// </summary>
        /// <param name="userControl">Control to be enabled</param>
        public void EnableControl(IFeatureSelectionControl userControl)
        {
            throw new System.NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Disables the specified feature selection control
        /// </summary>
        /// <param name="userControl">Control to be disabled</param>
        public void DisableControl(IFeatureSelectionControl userControl)
        {
            throw new System.NotImplementedException("The method or operation is not implemented.");
        }

        #endregion // Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        #region Windows Form Designer generated code
 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureSelectionContainer));
            this.SuspendLayout();
            // 
            // FeatureSelectionContainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "FeatureSelectionContainer";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
 
        #endregion
    }
}
