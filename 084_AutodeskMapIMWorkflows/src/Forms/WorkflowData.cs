/*
 * Base for one workflow step's data. It holds the WorkflowSupport, a key that WorkflowDataList
 * uses to index the step, an optional settings thema and key pair, a settings dependency and an
 * enabled flag. Subclasses report completeness through DataComplete and raise DataChanged through
 * OnDataChanged. The containers subscribe to DataChanged and EnabledChanged to refresh their
 * button states. DataList stays null until WorkflowDataList.Add calls SetDataList.
 */
using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Base class for all WorkflowData classes. Access data are the workflow support object and document.
    /// With the workflow support object is it possible to raise exceptions and do the other default things in the modules.  
    /// </summary>
    public abstract class WorkflowData
    {
        #region Members

        private WorkflowDataList _dataList;
        private WorkflowSupport _workflowSupport;
        private string _key;
        private string _settingsThema;
        private string _settingsKey;
        private bool _controlEnabled = true;
        /// <summary>
        /// Settings dependency defaults to the settings shared by all users (this version's Settings has no
        /// GenericDocument level).
        /// </summary>
        private Dependency _settingsDependency = Dependency.AllUsers;
        #endregion
        #region Instance
        #region Ctors
        protected WorkflowData(WorkflowSupport workflowSupport, string key, string settingsThema, string settingsKey)
        {
            if (workflowSupport == null)
            {
                throw new ArgumentNullException("workflowSupport");
            }
            // An empty key is rejected like a null one, with ArgumentNullException, because the
            // key becomes a dictionary key in WorkflowDataList.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            // The settings location is all or nothing. For example, a thema "Tracing" with a null
            // key stores both as null, which is what TracingContainerData gets when it passes null
            // for both.
            if (string.IsNullOrEmpty(settingsThema) || string.IsNullOrEmpty(settingsKey))
            {
                settingsThema = null;
                settingsKey = null;
            }

            _workflowSupport = workflowSupport;
            _key = key;
            _settingsThema = settingsThema;
            _settingsKey = settingsKey;
        }
        #endregion

        #region Properties
        public WorkflowSupport WorkflowSupport
        {
            get { return _workflowSupport; }
        }

        public Document Document
        {
            get
            {
                return WorkflowSupport.Document;
            }
        }

        public string Key
        {
            get { return _key; }
        }

        protected string SettingsThema
        {
            get { return _settingsThema; }
        }

        protected string SettingsKey
        {
            get { return _settingsKey; }
        }

        public Dependency SettingsDependency
        {
            get { return _settingsDependency; }
            set { _settingsDependency = value; }
        }

        /// <summary>
        /// Defaults to true, so a step without its own check never blocks the workflow.
        /// </summary>
        public virtual bool DataComplete
        {
            get { return true; }
        }

        public WorkflowDataList DataList
        {
            get { return _dataList; }
        }

        /// <summary>
        /// Setting this value always raises EnabledChanged, even when the value is unchanged.
        /// </summary>
        public bool ControlEnabled
        {
            get { return _controlEnabled; }
            set
            {
                _controlEnabled = value;
                FireEnabledChanged();
            }
        }
        #endregion
        #region Methods and Implementation
        /// <summary>
        /// This is internal and is only called by WorkflowDataList.Add, which ties each data object
        /// to the list that holds it.
        /// </summary>
        internal void SetDataList(WorkflowDataList dataList)
        {
            _dataList = dataList;
        }

        public abstract void SaveSettings();
        public abstract void RetrieveSettings();

        #region Events
        public delegate void DataChangedDelegate(WorkflowData data, EventArgs e);
        public delegate void EnabledChangedDelegate(WorkflowData data, EventArgs e);

        public event DataChangedDelegate DataChanged;
        /// <summary>
        /// Subclasses call this after changing state. With no subscribers, the null check makes it
        /// a no-op.
        /// </summary>
        protected virtual void OnDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        public event EnabledChangedDelegate EnabledChanged;
        /// <summary>
        /// Only the ControlEnabled setter raises this event; subclasses cannot fire it directly.
        /// </summary>
        private void FireEnabledChanged()
        {
            if(EnabledChanged!=null)
            {
                EnabledChanged(this, EventArgs.Empty);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
