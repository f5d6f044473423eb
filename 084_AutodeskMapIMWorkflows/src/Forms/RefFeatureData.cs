using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Represents data that can be displayed and manipulated. This object is a
    /// simple property container and are used to exchange data between a client
    /// application and a RefFeatureControl.
    /// </summary>
    [WorkflowUserControl(typeof(RefFeatureControlDesktop), typeof(RefFeatureControlWeb))]
    public class RefFeatureData : WorkflowData
    {
        private string _title;
        private FeatureClass _featureClass;

        /// <summary>
        /// Tells SaveSettings whether the user chose anything; while false it leaves the stored
        /// selection alone.
        /// </summary>
        private bool _referenceSet;
        private ReferenceRow _referenceRow;

        /// <summary>
        /// Creates a new RefFeatureData
        /// </summary>
        /// <param name="workflowSupport">The workflowSupportobject for this workflow usercontrol</param>
        /// <param name="key">Key for the referencefeature</param>
        /// <param name="featureClass">Featureclass to show in the combobox</param>
        /// <param name="title">Title to show on the control</param>
        public RefFeatureData(WorkflowSupport workflowSupport, string key, FeatureClass featureClass, string title) : base(workflowSupport, key, null, null)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }
            if (title == null || title.Length == 0)
            {
                throw new ArgumentNullException("title");
            }
            _featureClass = featureClass;
            _title = title;
        }

        public ReferenceRow ReferenceRow
        {
            get
            {
                return _referenceRow;
            }
            set
            {
                // Setting null still counts as a choice and clears the stored selection on save.
                _referenceSet = true;
                _referenceRow = value;
                OnDataChanged();
            }
        }

        public FeatureClass FeatureClass
        {
            get
            {
                return _featureClass;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _featureClass = value;
                // A new feature class drops any pending choice, so nothing is saved until one is
                // made again.
                _referenceSet = false;
                OnDataChanged();
            }
        }
        
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                _title = value;
                OnDataChanged();
            }
        }

        /// <summary>
        /// The chosen row becomes the connection's selected reference row, and a chosen "none"
        /// removes the selection for the feature class.
        /// </summary>
        public override void SaveSettings()
        {
            if (_referenceSet)
            {
                if (_referenceRow != null)
                {
                    Document.Connection.ReferenceRows.SelectReferenceRow(_referenceRow);
                }
                else
                {
                    Document.Connection.ReferenceRows.DeleteSelection(_featureClass);
                }
            }
        }
        
        public override void RetrieveSettings()
        {
            //no settings
        }
    }
}
