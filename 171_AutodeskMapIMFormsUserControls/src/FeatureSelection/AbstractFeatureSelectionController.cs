using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection
{
    /// <summary>
    /// Represents the base class for feature selection controllers
    /// </summary>
    public abstract class AbstractFeatureSelectionController
    {
        /// <summary>
        /// The list is kept as given, without a copy, so later changes to it show through
        /// SelectedFeatures.
        /// </summary>
        public class SelectedFeaturesListChangedEventArgs : EventArgs
        {
            private readonly IList<Data.Feature> selectedFeatures;

            /// <summary>
            /// Initializes a new instance of the <see cref="SelectedFeaturesListChangedEventArgs"/> class
            /// </summary>
            /// <param name="selectedFeatures">List of features</param>
            public SelectedFeaturesListChangedEventArgs(IList<Data.Feature> selectedFeatures)
            {
                if (selectedFeatures == null)
                {
                    throw new ArgumentNullException("selectedFeatures");
                }

                this.selectedFeatures = selectedFeatures;
            }

            /// <summary>
            /// Returns selected feature list of type feature
            /// </summary>
            public IList<Data.Feature> SelectedFeatures
            {
                get { return selectedFeatures; }
            }
        }

        #region Fields

        /// <summary>
        /// Represents the name of the select from job selection control
        /// </summary>
        public const string SELECTFROMJOPID = "SELECT_FROM_JOB_CONTROL";
        /// <summary>
        /// The default controls are registered under these IDs. AddControl rejects duplicate IDs,
        /// so a custom control can reuse one only after the default with that ID is removed.
        /// </summary>
        public const string SELECTFROMTRACEID = "SELECT_FROM_TRACE_CONTROL";
        public const string SELECTINMAPID = "SELECT_IN_MAP_CONTROL";
        public const string SELECTFROMFEATURECLASS = "SELECT_FROM_FEATURECLASS";
        public const string SELECTFROMAREATOPOLOGY = "SELECT_FROM_AREA_TOPOLOGY";

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Theme support is off.
        /// </summary>
        protected AbstractFeatureSelectionController(Document document)
            : this(document, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractFeatureSelectionController"/> class
        /// </summary>
        /// <param name="document">The <see cref="Document"/> owning the feature selection controller</param>
        protected AbstractFeatureSelectionController(Document document, bool isThemeSupportable)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            this.document = document;

            this.featureSelectionData = new FeatureSelectionData<Data.Feature>();
            this.featureSelectionData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.SelectionDataObject_PropertyChanged);

            InitDefaultControls(isThemeSupportable);
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Returns the <see cref="Document"/>
        /// </summary>
        public Document Document
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return document;
            }
        }

        /// <summary>
        /// Returns a list of <see cref="IFeatureSelectionControl"/>
        /// </summary>
        public IList<DefaultControls.IFeatureSelectionControl> UserControls
        {
            get
            {
                return userControls;
            }
        }

        /// <summary>
        /// Gets the <see cref="FeatureSelectionData"/>
        /// </summary>
        public FeatureSelectionData<Data.Feature> FeatureSelectionData
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return featureSelectionData;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature object shall have loaded feature geometry
        /// </summary>
        public bool LoadFeatureGeometrie
        {
            get;
            set;
        }

        #endregion // Properties

        #region Methods

        #region Default Controls

        /// <summary>
        /// The list is cleared first, so the defaults always end up in this order: map, job, trace,
        /// area topology, feature class. InitControls hands them to the container in that same
        /// order.
        /// </summary>
        private void InitDefaultControls(bool isThemeSupportable = false)
        {
            this.UserControls.Clear();

            // Select In Map ctrl
            SelectInMapControl caiSelectInMap = new SelectInMapControl(isThemeSupportable);
            caiSelectInMap.ID = SELECTINMAPID;
            caiSelectInMap.Dock = System.Windows.Forms.DockStyle.Top;
            AddControl(caiSelectInMap);

            // Select from Job ctrl
            SelectFromJobControl caiSelectFromJobControl = new SelectFromJobControl(isThemeSupportable);
            caiSelectFromJobControl.ID = SELECTFROMJOPID;
            caiSelectFromJobControl.Dock = System.Windows.Forms.DockStyle.Top;
            AddControl(caiSelectFromJobControl);

            // Select from Trace ctrl
            SelectFromTraceControl caiSelectFromTraceControl = new SelectFromTraceControl(isThemeSupportable);
            caiSelectFromTraceControl.ID = SELECTFROMTRACEID;
            caiSelectFromTraceControl.Dock = System.Windows.Forms.DockStyle.Top;
            AddControl(caiSelectFromTraceControl);
  
            // Select from Area Topology ctrl
            SelectFromAreaTopology caiSelectFromAreaTopology = new SelectFromAreaTopology(isThemeSupportable);
            caiSelectFromAreaTopology.ID = SELECTFROMAREATOPOLOGY;
            caiSelectFromAreaTopology.Dock = System.Windows.Forms.DockStyle.Top;
            AddControl(caiSelectFromAreaTopology);

            SelectFromFeatureClassControl caiSelectFromFeatureClass = new SelectFromFeatureClassControl(isThemeSupportable);
            caiSelectFromFeatureClass.ID = SELECTFROMFEATURECLASS;
            caiSelectFromFeatureClass.Dock = System.Windows.Forms.DockStyle.Top;
            AddControl(caiSelectFromFeatureClass);
        }

        #endregion // Default Controls

        /// <summary>
        /// Adds a <see cref="IFeatureSelectionControl"/> to the feature selection controller
        /// </summary>
        /// <param name="userControl">The <see cref="IFeatureSelectionControl"/></param>
        public void AddControl(IFeatureSelectionControl userControl)
        {
            if (userControl == null)
            {
                throw new ArgumentNullException("userControl");
            }

            // Duplicate IDs are rejected. GetControl throws on a null or empty ID, so every
            // control needs a non-empty ID before it can be added.
            IFeatureSelectionControl tempCtrl = GetControl(userControl.ID);

            if (tempCtrl != null)
            {
                throw new ArgumentException("A control with the same ID already exists.");
            }

            // The controller is attached before the control joins the list.
            userControl.FeatureSelectionController = this;

            this.UserControls.Add(userControl);
        }

        /// <summary>
        /// Adds a <see cref="IFeatureSelectionControl"/> to the feature selection controller
        /// </summary>
        /// <param name="index">The index were the <see cref="IFeatureSelectionControl"/> shall be inserted</param>
        /// <param name="userControl">The <see cref="IFeatureSelectionControl"/></param>
        public void AddControl(int index, IFeatureSelectionControl userControl)
        {
            if (userControl == null)
            {
                throw new ArgumentNullException("userControl");
            }

            IFeatureSelectionControl tempCtrl = GetControl(userControl.ID);

            if (tempCtrl != null)
            {
                throw new ArgumentException("A control with the same ID already exists.");
            }

            userControl.FeatureSelectionController = this;

            // index must lie between 0 and UserControls.Count; otherwise List.Insert throws
            // ArgumentOutOfRangeException.
            this.UserControls.Insert(index, userControl);
        }

        /// <summary>
        /// Remove a control
        /// </summary>
        /// <param name="userControl">The control to remove</param>
        /// <returns>The index of the removed userControl</returns>
        public int RemoveControl(IFeatureSelectionControl userControl)
        {
            if (userControl == null)
            {
                throw new ArgumentNullException("userControl");
            }

            // An unregistered control gives -1 and leaves the list unchanged.
            int index = this.UserControls.IndexOf(userControl);
            this.UserControls.Remove(userControl);
            return index;
        }

        /// <summary>
        /// Removes the <see cref="IFeatureSelectionControl"/> with the given id
        /// </summary>
        /// <param name="id">Id of the <see cref="IFeatureSelectionControl"/> to remove</param>
        /// <returns>The index of the removed <see cref="IFeatureSelectionControl"/>, -1 if control was not found</returns>
        public int RemoveControl(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            IFeatureSelectionControl ctrl = GetControl(id);

            if (ctrl != null)
            {
                int index = this.UserControls.IndexOf(ctrl);
                this.UserControls.Remove(ctrl);
                return index;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the <see cref="IFeatureSelectionControl"/> with the given id
        /// </summary>
        /// <param name="id">ID of the <see cref="IFeatureSelectionControl"/> to be returned</param>
        /// <returns>The <see cref="IFeatureSelectionControl"/> with the given ID, null if the control with the given ID can not be found</returns>
        public IFeatureSelectionControl GetControl(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            foreach (DefaultControls.IFeatureSelectionControl userControl in userControls)
            {
                // The comparison is ordinal and case-sensitive, and the first match wins.
                if (id.Equals(userControl.ID))
                {
                    return userControl;
                }
            }

            return null;
        }

        #region Add features

        /// <summary>
        /// Adds the Feature objects of featureList to the Feature objects of SelectionsDataObject
        /// </summary>
        /// <param name="featureList">List of Feature objects</param>
        /// <param name="statusText">Status information: Text about the selected features</param>
        /// <returns>Count of features in <paramref name="featureList"/></returns>
        public virtual int AddSelectedFeatures(IList<Data.Feature> featureList, out string statusText, GenericDelegate disableCancelThread)
        {
            if (featureList == null)
            {
                throw new ArgumentNullException("featureList");
            }

            // The stored list is replaced with featureList rather than merged into it. The setter
            // raises PropertyChanged, which in turn raises SelectedFeaturesListChanged. For
            // example, 3 features return 3 and put 3 into the status text.
            this.featureSelectionData.SelectedFeatures = featureList;

            statusText = string.Format(Resources.FSFeaturesSelectedInTotalAndAddedToTheSelection, featureList.Count);

            return featureList.Count;
        }

        /// <summary>
        /// Adds the Feature objects of featureList to the Feature objects of SelectionsDataObject
        /// </summary>
        /// <param name="featureList">List of Feature objects</param>
        /// <param name="statusText">Status information: Text about the selected features</param>
        /// <returns>Count of features in <paramref name="featureList"/></returns>
        public virtual int AddSelectedFeatures(IList<Data.Feature> featureList, out string statusText)
        {
            return AddSelectedFeatures(featureList, out statusText, null);
        }

        /// <summary>
        /// Adds the Feature objects of featureList to the Feature objects of SelectionsDataObject
        /// </summary>
        /// <param name="featureList">List of Feature objects</param>
        /// <param name="disableCancelThread">Method which shall be called to either disable CancelButton or set AbortThreadOnCancel to false on running processing forms</param>
        public void AddSelectedFeatures(IList<Data.Feature> featureList, GenericDelegate disableCancelThread)
        {
            string statusText;
            AddSelectedFeatures(featureList, out statusText, disableCancelThread);
        }

        /// <summary>
        /// Adds the Feature objects of featureList to the Feature objects of SelectionsDataObject
        /// </summary>
        /// <param name="featureList">List of Feature objects</param>
        public void AddSelectedFeatures(IList<Data.Feature> featureList)
        {
            string statusText;
            AddSelectedFeatures(featureList, out statusText);
        }

        #endregion // Add features

        /// <summary>
        /// By default every feature class of the connection can be loaded. Override this to narrow
        /// the choice.
        /// </summary>
        public virtual ICollection<FeatureClass> AvailableLoadFeatureClasses()
        {
            return Document.Connection.FeatureClasses;
        }

        /// <summary>
        /// Initialize the controls
        /// </summary>
        public abstract void InitControls();

        #region StatusForm
        /// <summary>
        /// Disables the Cancel-Button
        /// Sets the <see cref="StatusForm<T>.AbortThreadOnCancel"/> proterty to <code>false</code> to ensure that the pressing of the cancel button does not block forever
        /// </summary>
        /// <param name="form">The <see cref="StatusForm"/> for which the property value shall be set</param>
        internal static void DisableCancelOnStatusForm(StatusForm<object> form)
        {
            // Both properties are set on the form's UI thread. Invoke blocks until that is done,
            // so the caller continues only after the cancel button is off.
            if (form.InvokeRequired)
            {
                form.Invoke(new System.Windows.Forms.MethodInvoker(delegate()
                {
                    form.AbortThreadOnCancel = false;
                    form.CancelButtonEnabled = false;
                }));

            }
            else
            {
                form.AbortThreadOnCancel = false;
                form.CancelButtonEnabled = false;
            }

        }
        #endregion

        #endregion // Methods

        private readonly Document document;
        /// <summary>
        /// This keeps registration order, which is the order the controls are shown in.
        /// </summary>
        private readonly List<IFeatureSelectionControl> userControls = new List<IFeatureSelectionControl>(); // Use List
        private readonly FeatureSelectionData<Data.Feature> featureSelectionData;

        #region Events

        #region SelectedFeaturesListChanged

        /// <summary>
        /// Occurs when the list of selected features changes
        /// </summary>
        public event EventHandler<SelectedFeaturesListChangedEventArgs> SelectedFeaturesListChanged;

        /// <summary>
        /// The event is raised only if there are subscribers and the new list is not null. Setting
        /// SelectedFeatures to null raises nothing.
        /// </summary>
        private void SelectionDataObject_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FeatureSelectionData<Data.Feature> dataObj = sender as FeatureSelectionData<Data.Feature>;
            if ((SelectedFeaturesListChanged != null) && (dataObj != null) && (dataObj.SelectedFeatures != null))
            {
                SelectedFeaturesListChangedEventArgs args = new SelectedFeaturesListChangedEventArgs(dataObj.SelectedFeatures);
                SelectedFeaturesListChanged(this, args);
            }
        }

        #endregion // SelectedFeaturesListChanged

        #endregion // Events
    }
}
