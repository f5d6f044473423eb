using System;
using System.ComponentModel;
using Autodesk.Map.IM.Workflows.Properties;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ExceptionDialog;
using AcMapThemeUtilMgd;
using UserControl = System.Windows.Forms.UserControl;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Base desktop host for workflow steps. It keeps step data in a WorkflowDataList, listens for
    /// data and enabled changes, and calls SetButtonsEnableState so derived containers can update
    /// their buttons.
    /// </summary>
    public class WorkflowContainerDesktop : UserControl, IWorkflowContainer, IThemeChange
    {
        #region Members

        private readonly WorkflowContainerData workflowContainerData;
        private readonly WorkflowDataList dataList;

        #endregion
        #region Instance
        private IContainer components = null;

        /// <summary>
        /// Needed only for the designer.
        /// </summary>
        [Obsolete("Only for the designer", true)]
        public WorkflowContainerDesktop()
        {
            // Designer-only constructor: the Obsolete error flag rejects calls at compile time,
            // and workflowContainerData stays null, so WorkflowSupport cannot be used on such an
            // instance.
            InitializeComponent();
            dataList = new WorkflowDataList(this);
        }

        /// <summary>
        /// Create a new WorkflowContainerDesktop. The data is used to get the workflow support, document and so on.
        /// data is saved locally, like a member.
        /// </summary>
        /// <param name="workflowContainerData">WorkflowContainerData for Desktop.</param>
        public WorkflowContainerDesktop(WorkflowContainerData workflowContainerData)
        {
            // The null check runs before InitializeComponent, so no control is built for invalid
            // input.
            if (workflowContainerData == null)
            {
                throw new ArgumentNullException("workflowContainerData");
            }

            InitializeComponent();
            this.workflowContainerData = workflowContainerData;
            dataList = new WorkflowDataList(this);
        }
        #endregion
        
        #region IWorkflowContainer Members and implementations
        
        #region IWorkflowContainer
		/// <summary>
        /// Gets the workflow support.
        /// </summary>
        public WorkflowSupport WorkflowSupport
        {
            get { return workflowContainerData.WorkflowSupport; }
        }

        /// <summary>
        /// Gets the Data associated with this container.
        /// </summary>
        public WorkflowContainerData Data
        {
            get { return workflowContainerData; }
        }

        /// <summary>
        /// Gets the list of data used by this container.
        /// </summary>
        public WorkflowDataList DataList
        {
            get { return dataList; }
        }

        /// <summary>
        /// This property must be overridden in a derived from class, depending on the workflow.
        /// </summary>
        public virtual DialogResult DialogResult
        {
            // Derived containers must override this; the base always throws.
            get { throw new NotImplementedException(); }
        }
        #endregion
        #region IWorkflowContainer V1

        /// <summary>
        /// Relayout the control with our standard DPI values, need for ModelessForm and TaskPanel Workflow container 
        /// </summary>
        /// <param name="userControl"></param>
        private void ReLayoutControl(UserControl userControl)
        {
            // The scale base is set to the standard DPI with Dpi mode, so the layout rescales the
            // control from standard DPI to the current screen DPI. The mode goes first, as
            // switching it clears the scale base.
            userControl.AutoScaleMode = AutoScaleMode.Dpi;
            userControl.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            userControl.PerformLayout();
        }

        /// <summary>
        /// Adds a workflow user control to this container. 
        /// </summary>
        /// <param name="aWorkflowControl">User control derived from WorkflowUserControlDesktop.</param>
        public virtual void AddUserControl(IWorkflowUserControl aWorkflowControl)
        {
            if (aWorkflowControl == null)
            {
                throw new ArgumentNullException("aWorkflowControl");
            }

            var aUserControl = aWorkflowControl as UserControl;
            if (aUserControl == null)
            {
                throw new ArgumentException(Resources.ExceptionTextParameterIsNotSWFUserControl, "aWorkflowControl");
            }

            // The control is rescaled before it is attached and before any button state is
            // computed.
            ReLayoutControl(aUserControl);

            // The container and application name are set on the control before its data is
            // registered.
            aWorkflowControl.WorkflowContainer = this;
            aWorkflowControl.ApplicationName = WorkflowSupport.ModuleName;

            // Register data handler
            if (aWorkflowControl.Data != null)
            {
                aWorkflowControl.Data.DataChanged += Data_DataChanged;
                aWorkflowControl.Data.EnabledChanged += Data_EnabledChanged;

                // Keys must be unique within one container; dataList.Add throws ArgumentException
                // for a repeated Key, after the handlers above are attached.
                dataList.Add(aWorkflowControl.Data);
            }

            // Buttons are recomputed once the new data is part of the list.
            SetButtonsEnableState();
        }

        /// <summary>
        /// Overloaded. Gets called from the specific UI controls. The parameter isn't a UserControl.
        /// </summary>
        /// <param name="aWorkflowData">Workflow data object.</param>
        public virtual void AddWorkflowData(WorkflowData aWorkflowData)
        {
            if (aWorkflowData == null)
            {
                throw new ArgumentNullException("aWorkflowData");
            }

            // Register data handler
            aWorkflowData.DataChanged += Data_DataChanged;
            aWorkflowData.EnabledChanged += Data_EnabledChanged;

            // Keys must be unique within one container; a repeated Key throws here, after the
            // handlers are attached.
            dataList.Add(aWorkflowData);

            SetButtonsEnableState();
        }

        /// <summary>
        /// Detaches the handlers from every listed data object. The list itself keeps its entries.
        /// </summary>
        public virtual void OnRemovingFromContainer()
        {
            foreach (WorkflowData data in dataList)
            {
                data.DataChanged -= Data_DataChanged;
                data.EnabledChanged -= Data_EnabledChanged;
            }
        }

        public event EventHandler Closed;

        #endregion
        #region IWorkflowContrainer V2
        /// <summary>
        /// Explicit interface members forward to the Control base members.
        /// </summary>
        object IWorkflowContainer.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        bool IWorkflowContainer.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        #endregion
        #region No V2
        void IWorkflowContainer.Refresh()
        {
            Refresh();
        }
        #endregion
        #endregion
        #region IWorkflowContainer Methods
        /// <summary>
        /// The base container never continues; derived containers override this.
        /// </summary>
        public virtual bool TryContinue()
        {
            return false;
        }
        #endregion
        
        #region IThemeChange Implementation
        /// <summary>
        /// Pair this with Unregister so that OnThemeChanged stops reaching this control.
        /// </summary>
        public void Register()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }
        public void OnThemeChanged()
        {
            RefreshForTheme();
        }
        #endregion
        #region Protected Methods

        protected virtual void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);
        }
		
		#region IWorkflowContainer
        /// <summary>
        /// Exceptions from Closed handlers never propagate here. The fly-in is hidden, the
        /// support's exception handler gets the first chance, and otherwise an exception dialog is
        /// shown.
        /// </summary>
        protected virtual void FireClosed()
        {
            try
            {
                if (Closed != null)
                {
                    Closed(this, EventArgs.Empty);
                }
            }
            catch (System.Exception e)
            {
                if (WorkflowSupport.WorkflowExplorerFlyIn != null)
                    WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();

                if (WorkflowSupport.ExceptionHandler != null)
                {
                    bool isHandled = false;
                    // isHandled starts false; the handler sets it to true to suppress the dialog.
                    WorkflowSupport.ExceptionHandler(e, ref isHandled);
                    if (isHandled)
                        return;
                }

                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(e, true, false);
            }
        }
        #endregion
        #endregion
        #region Private Methods
        #region IWorkflowContainer  
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            SetButtonsEnableState();
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            SetButtonsEnableState();
        }
        #endregion
        #endregion
        #region Protected Methods
        #region IWorkflowContainer 
        /// <summary>
        /// Empty hook, called after every add and after every DataChanged or EnabledChanged of
        /// listed data.
        /// </summary>
        protected virtual void SetButtonsEnableState()
        {
        }
        #endregion
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
        private void InitializeComponent() {
            SuspendLayout();
            // 
            // WorkflowContainerDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "WorkflowContainerDesktop";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
