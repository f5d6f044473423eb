using System;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Web counterpart of WorkflowContainerDesktop. It has no DPI relayout and no theme support,
    /// adds a LayoutContainer hook, and rethrows exceptions from Closed that nobody handled.
    /// </summary>
    public class WorkflowContainerWeb : UserControl, IWorkflowContainer
    {
        #region Members

        private readonly WorkflowContainerData workflowContainerData;
        private readonly WorkflowDataList dataList;

        #endregion
        #region Instance
        /// <summary>
        /// Needed only for the designer.
        /// </summary>
        [Obsolete("Only for the designer",true)]
        public WorkflowContainerWeb()
        {
            // Designer-only: the Obsolete error flag rejects calls, and workflowContainerData
            // stays null.
            InitializeComponent();
            dataList = new WorkflowDataList(this);
        }

        /// <summary>
        /// Create a new WorkflowContainerWeb. The data is used to get the workflow support, document and so on.
        /// data is saved locally, like a member.
        /// </summary>
        /// <param name="workflowContainerData">WorkflowContainerData for Web.</param>
        public WorkflowContainerWeb(WorkflowContainerData workflowContainerData)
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
        #region IWorkflowContainer Members and Implementations
        #region IWorkflowContainer V1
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
        public virtual System.Windows.Forms.DialogResult DialogResult
        {
            // Derived containers must override this; the base always throws.
            get { throw new NotImplementedException(); }
        }
        #endregion

        #region IWorkflowContainer V1

        /// <summary>
        /// Adds a workflow user control to this container. 
        /// </summary>
        /// <param name="aWorkflowControl">User control derived from WorkflowUserControl.</param>
        public virtual void AddUserControl(IWorkflowUserControl aWorkflowControl)
        {
            if (aWorkflowControl == null)
            {
                throw new ArgumentNullException("aWorkflowControl");
            }

            var aUserControl = aWorkflowControl as UserControl;
            if (aUserControl == null)
            {
                throw new ArgumentException(Properties.Resources.ExceptionTextParameterIsNotTBUserControl, "aWorkflowControl");
            }

            // Unlike on desktop, there is no DPI relayout before the control is attached.
            aWorkflowControl.WorkflowContainer = this;
            aWorkflowControl.ApplicationName = WorkflowSupport.ModuleName;

            // Register data handler
            if (aWorkflowControl.Data != null)
            {
                aWorkflowControl.Data.DataChanged += Data_DataChanged;
                aWorkflowControl.Data.EnabledChanged += Data_EnabledChanged;

                // Keys must be unique within one container; a repeated Key throws
                // ArgumentException after the handlers are attached.
                dataList.Add(aWorkflowControl.Data);
            }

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

            // A repeated Key throws here, after the handlers are attached.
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
        #region IWorkflowContainer V2

        object IWorkflowContainer.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        /// <summary>
        /// This forwards to this control's own Enabled, including any override, whereas the desktop
        /// container uses base.Enabled.
        /// </summary>
        bool IWorkflowContainer.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        void IWorkflowContainer.Refresh()
        {
            Refresh();
        }
        #endregion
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
        #region Protected Methods
        #region IWorkflowContainer
        /// <summary>
        /// If the support's exception handler does not mark the exception handled, it is rethrown
        /// with its original stack, unlike on desktop, where a dialog is shown.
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
                    WorkflowSupport.ExceptionHandler(e, ref isHandled);
                    if (isHandled)
                        return;
                }
                throw;
            }
        }
        #endregion
        #endregion
        #region Private Methods
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            SetButtonsEnableState();
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            SetButtonsEnableState();
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Empty hook, called after every add and after every DataChanged or EnabledChanged of
        /// listed data.
        /// </summary>
        protected virtual void SetButtonsEnableState()
        {
        }
        #endregion

        #region IWorkflowContainer

        /// <summary>
        /// Layouts any controls in the WorkflowContainer it has been moved to the page area before or after
        /// its controls have been set.  Useful if size of controls (like a Label) is containing a data dependent
        /// on its layout.
        /// </summary>
        public virtual void LayoutContainer()
        {
            
        }
        #endregion

        /// <summary>
        /// The default size of 382 x 208 applies until a derived container or its resources change
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.ContainerName = "WorkflowContainerWeb";
            this.Size = new System.Drawing.Size(382, 208);
        }
    }
}
