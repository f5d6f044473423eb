using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Dockable Form is a basic Dockable FormTemplate, to use this template, first of all you have to add DockInContainer control to your form which want to be docked in.
    /// </summary>
    public class DockableForm : Form, IDockable
    {
        /// <summary>
        /// Set by DockIns when this form is docked in, and read there to dock it out of a different
        /// container before docking it in again.
        /// </summary>
        private DockInContainer mDockInContainer;
        private Control mDockInControl;
        private bool mIsDocked;

        public DockableForm()
        {
            base.Activated += DockableForm_Activated;
        }

        #region Public Properties

        /// <summary>
        /// Returns the dockin container 
        /// </summary>
        /// <value>DockInContainer class</value>
        /// <returns>DockInContainer class</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DockInContainer DockInContainer
        {
            get { return mDockInContainer; }
            set { mDockInContainer = value; }
        }
  
        /// <summary>
        /// Returns the hosted control
        /// </summary>
        /// <value>Control Object</value>
        /// <returns>Control Object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Control DockInControl
        {
            get
            {
                // With no control assigned, the form must hold exactly one child control. That
                // control is the one moved into the tab page, so zero or several children throw.
                if (mDockInControl == null)
                {
                    if (this.Controls.Count != 1)
                    {
                        throw new ArgumentException("DockinForm is not initialized.");
                    }
                    mDockInControl = this.Controls[0];
                }
                return mDockInControl;
            }
            set { mDockInControl = value; }
        }

        /// <summary>
        /// Returns the Dockable form
        /// </summary>
        /// <value>Form Object</value>
        /// <returns>Form Object</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Form DockInForm
        {
            get { return this; }
        }
        #endregion

        #region "Public Event"
        /// <summary>
        /// Hides Form.Activated so that subscribers get one event for both window activation and
        /// tab selection. The sender is always this form and the args are null.
        /// </summary>
        public new event EventHandler Activated;

        private void DockableForm_Activated(object sender, EventArgs e)
        {
            if (Activated != null)
            {
                Activated(this, null);
            }
        }
        #endregion

        #region "Public Method"

        public void OnDockIn()
        {
            // Only records the state. DockIns hides the form and moves its control before calling
            // this.
            mIsDocked = true;
        }

        public void OnDockOut()
        {
            mIsDocked = false;
        }

        public void OnDockInClosed()
        {
            // Called from DockIns.Close after the control has been returned to this form, so
            // closing disposes the form together with its own control.
            this.Close();
        }

        public void OnDockInActivated()
        {
            if (Activated != null)
            {
                Activated(this, null);
            }
        }
        #endregion
    }
}
