/*
 * Holds the state behind the feature class chooser controls: the candidate feature classes, the
 * current selection, the instruction text and the selection options. The attribute ties it to the
 * desktop and web controls, which read these properties, write SelectedFeatureClasses and listen
 * for the DataChanged notification it raises. The selection is saved in the document settings as
 * semicolon-separated class names and is resolved back to feature classes by name on retrieval.
 * DataComplete tells the workflow whether a required selection has been made.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms
{
    [WorkflowUserControl(typeof(ChooseFeatureClassControlDesktop), typeof(ChooseFeatureClassControlWeb))]
    public class ChooseFeatureClassData : WorkflowData
    {
        private string _instruction;
        private bool _multiSelect;
        private bool _initialSelectAll;
        private bool _selectionRequired;
        private IList<FeatureClass> _featureClasses;
        private IList<FeatureClass> _selectedFeatureClasses;


        /// <summary>
        /// The shortest form uses multi-select, selects every class initially and does not require
        /// a selection.
        /// </summary>
        public ChooseFeatureClassData(WorkflowSupport workflowSupport, string key, FeatureClasses featureClasses, string settingsThema, string settingsKey)
            : this(workflowSupport, key, featureClasses, true, true, false, settingsThema, settingsKey)
        { }
        public ChooseFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, string settingsThema, string settingsKey)
            : this(workflowSupport, key, featureClasses, multiSelect, true, false, settingsThema, settingsKey)
        { }
        public ChooseFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, bool selectAll, string settingsThema, string settingsKey)
            : this(workflowSupport, key, featureClasses, multiSelect, selectAll, false, settingsThema, settingsKey)
        { }
        /// <summary>
        /// The instruction defaults to a resource text that matches the selection mode, and the
        /// selection starts as an empty list rather than null.
        /// </summary>
        public ChooseFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, bool selectAll, bool selectionRequired, string settingsThema, string settingsKey)
            : base(workflowSupport, key, settingsThema, settingsKey)
        {
            if (featureClasses == null)
            {
                throw new ArgumentNullException("featureClasses");
            }

            _multiSelect = multiSelect;
            _initialSelectAll = selectAll;
            _selectionRequired = selectionRequired;

            _featureClasses = featureClasses;
            _selectedFeatureClasses = new List<FeatureClass>();

            if (_multiSelect == true)
            {
                _instruction = Resources.SpecifySomeFeatureClassesInstruction;
            }
            else
            {
                _instruction = Resources.Specify1FeatureClassInstruction;
            }
        }

        public bool MultiSelect
        {
            get
            {
                return _multiSelect;
            }
        }
        public bool InitialSelectAll
        {
            get
            {
                return _initialSelectAll;
            }
        }
        public bool SelectionRequired
        {
            get
            {
                return _selectionRequired;
            }
        }
        public IList<FeatureClass> FeatureClasses
        {
            get
            {
                return _featureClasses;
            }
        }
        public string Instruction
        {
            get
            {
                return _instruction;
            }
            set
            {
                // Empty text is rejected the same way as null, both with ArgumentNullException.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException("value");
                }

                _instruction = value;
            }
        }

        public IList<FeatureClass> SelectedFeatureClasses
        {
            get
            {
                return _selectedFeatureClasses;
            }
            // Null is rejected so that the controls and DataComplete can use Count without a
            // check. Every assignment raises DataChanged, even when the new list holds the same
            // classes.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _selectedFeatureClasses = value;
                OnDataChanged();
            }
        }

        #region Settings

        public override void SaveSettings()
        {
            // Nothing is stored without a settings theme.
            if (SettingsThema == null || _selectedFeatureClasses == null)
            {
                return;
            }

            // Names are joined with ';' and the trailing separator is removed: classes A and B
            // give "A;B;" and then "A;B".
            StringBuilder sb = new StringBuilder();
            foreach (FeatureClass fc in _selectedFeatureClasses)
            {
                sb.Append(fc.Name).Append(';');
            }
            if (sb.Length > 0)
            {
                --sb.Length;
            }

            Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, sb.ToString());
        }

        public override void RetrieveSettings()
        {
            if (SettingsThema == null)
            {
                return;
            }

            // The previous selection is replaced, not merged.
            _selectedFeatureClasses = new List<FeatureClass>();
            string settings = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency);
            string[] fcNames = settings.Split(';');
            // Each stored name is looked up in the connection's feature classes, and names whose
            // lookup gives null are skipped. For example, "A;B" with only A still present restores
            // just A.
            foreach (string adName in fcNames)
            {
                FeatureClass ad = Document.Connection.FeatureClasses[adName];
                if (ad != null)
                {
                    _selectedFeatureClasses.Add(ad);
                }
            }

            // Raised even when nothing was restored, so listening controls refresh.
            OnDataChanged();
        }
        #endregion

        public override bool DataComplete
        {
            // A selection is demanded only when selectionRequired was passed as true.
            get { return (!_selectionRequired || this._selectedFeatureClasses.Count > 0); }
        }

    }

}
