/*
 * Holds the state of a workflow step where the user picks device feature classes: the candidate
 * list, the current selection, and flags for multi-select, initial select-all and whether a
 * selection is required. The attribute ties it to a desktop control and a web control, which read
 * these values and write the selection back through SelectedFeatureClasses, raising DataChanged.
 * The selection is saved as one semicolon-joined string of feature class names under the settings
 * thema and key. It is rebuilt by looking each name up on the document's connection. A null thema
 * turns both saving and retrieving off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{

	[WorkflowUserControl(typeof(ChooseDeviceFeatureClassControlDesktop), typeof(ChooseDeviceFeatureClassControlWeb))]
	public class ChooseDeviceFeatureClassData : WorkflowData
	{
		#region Fields

		private string _instruction;
		private bool _multiSelect;
		private bool _initialSelectAll;
		private bool _selectionRequired;
		private IList<FeatureClass> _featureClasses;
		private IList<FeatureClass> _selectedFeatureClasses;

		#endregion

		/// <summary>
		/// Defaults: multi-select on, all classes initially selected, selection not required.
		/// </summary>
		public ChooseDeviceFeatureClassData(WorkflowSupport workflowSupport, string key, FeatureClasses featureClasses, string settingsThema, string settingsKey)
			: this(workflowSupport, key, featureClasses, true, true, false, settingsThema, settingsKey)
		{
		}

		public ChooseDeviceFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, string settingsThema, string settingsKey)
			: this(workflowSupport, key, featureClasses, multiSelect, true, false, settingsThema, settingsKey)
		{
		}

		public ChooseDeviceFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, bool selectAll, string settingsThema, string settingsKey)
			: this(workflowSupport, key, featureClasses, multiSelect, selectAll, false, settingsThema, settingsKey)
		{
		}

		/// <summary>
		/// Picks the instruction text from resources: the plural prompt when multi-select is on,
		/// the single-class prompt otherwise.
		/// </summary>
		public ChooseDeviceFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, bool selectAll, bool selectionRequired, string settingsThema, string settingsKey)
			: this(workflowSupport, key, featureClasses, multiSelect, selectAll, selectionRequired, (multiSelect ? Properties.Resources.SpecifySomeFeatureClassesInstruction : Properties.Resources.Specify1FeatureClassInstruction), settingsThema, settingsKey)
		{
		}

		public ChooseDeviceFeatureClassData(WorkflowSupport workflowSupport, string key, IList<FeatureClass> featureClasses, bool multiSelect, bool selectAll, bool selectionRequired, string instruction, string settingsThema, string settingsKey)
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
			// The selection starts empty, so with selectionRequired set the step stays incomplete
			// until something is chosen.
			_selectedFeatureClasses = new List<FeatureClass>();
			_instruction = instruction;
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
				// Null and empty strings are both refused, each with ArgumentNullException.
				if (ReferenceEquals(value, null) || value.Length == 0)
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
			set 
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Stores the given list reference as the selection, then notifies listeners such
				// as the bound control.
				_selectedFeatureClasses = value;
				OnDataChanged();
			}
		}

		public override void SaveSettings()
		{
			if (this.SettingsThema == null || _selectedFeatureClasses == null)
			{
				return;
			}
			StringBuilder featureClassNames = new StringBuilder();
			foreach (FeatureClass fc in _selectedFeatureClasses)
			{
				featureClassNames.Append(fc.Name).Append(';');
			}
			// Example: classes A and B append "A;B;", and trimming one character leaves "A;B"; an
			// empty selection writes an empty string.
			if (featureClassNames.Length > 0)
			{
				featureClassNames.Length--;	// remove last ';'	
			}
			Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, featureClassNames.ToString());
		}

		public override void RetrieveSettings()
		{
			if (this.SettingsThema == null)
			{
				return;
			}
			// The previous selection is discarded before reading, so the stored names fully
			// replace it.
			_selectedFeatureClasses = new List<FeatureClass>();
			string s = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency);
			string[] featureClassesNames = s.Split(';');
			foreach (string fcName in featureClassesNames)
			{
				FeatureClass fc = this.Document.Connection.FeatureClasses[fcName];
				// Names that no longer resolve to a feature class are skipped, so the restored
				// selection can be shorter than what was saved.
				if (fc != null)
				{
					_selectedFeatureClasses.Add(fc);
				}
			}
			OnDataChanged();
		}

		public override bool DataComplete
		{
			get
			{
				// True whenever selection is optional; otherwise at least one class must be
				// selected.
				return !_selectionRequired || _selectedFeatureClasses.Count > 0;
			}
		}
	}
}
