using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary>
	/// Workflow framework user control data for the use of check boxes.
	/// </summary>
	[WorkflowUserControl(typeof(CheckBoxControlDesktop), typeof(CheckBoxControlWeb))]
	public class CheckBoxData : WorkflowData
	{
		#region Fields (5)
	    private string _title;
        /// <summary>
        /// Zero means DataComplete is true even with nothing checked.
        /// </summary>
        private int _minNumberOfCheckedItems = 0;
	    private bool _isGroupBoxVisible;
		#endregion
        /// <summary>
        /// Class concerning the data of the checkboxes.
        /// </summary>
        public class DataItem
        {
            /// <summary>
            /// Constructor of dataItem.
            /// </summary>
            /// <param name="text">The text item.</param>
            public DataItem(string text)
                : this(text, null, true, CheckState.Unchecked)
            {
            }
            /// <summary>
            /// Constructor of dataItem.
            /// </summary>
            /// <param name="text">The text used for the dataitem.</param>
            /// <param name="tag">Object giving information about the dataitem.</param>
            public DataItem(string text, object tag)
                : this(text, tag, true, CheckState.Unchecked)
            {
            }
            /// <summary>
            /// Constructor of dataItem.
            /// </summary>
            /// <param name="text">The text used for the dataitem.</param>
            /// <param name="tag">Object giving information about the dataitem.</param>
            /// <param name="isChecked">bool to see if the dataitem is checked.</param>
            public DataItem(string text, object tag, bool isChecked)
                : this(text, tag, false, isChecked ? CheckState.Checked : CheckState.Unchecked)
            {
            }
            /// <summary>
            /// Constructor of dataItem
            /// </summary>
            /// <param name="text">The text used for the dataitem.</param>
            /// <param name="tag">Object giving information about the dataitem.</param>
            /// <param name="checkState">Checkstate of the dataitem.</param>
            public DataItem(string text, object tag, CheckState checkState)
                : this(text, tag, false, checkState)
            {
            }
            /// <summary>
            /// Constructor of dataItem
            /// </summary>
            /// <param name="text">The text used for the dataitem.</param>
            /// <param name="tag">Object giving information about the dataitem.</param>
            /// <param name="retrieveFromSettings">bool to see if value should be retrieved from database.</param>
            /// <param name="isChecked">bool to see if the value should be set to checked.</param>
            public DataItem(string text, object tag, bool retrieveFromSettings, bool isChecked)
                : this(text, tag, retrieveFromSettings, isChecked ? CheckState.Checked : CheckState.Unchecked)
            {
            }

            bool enabled = true;

            /// <summary>
            /// Constructor of dataItem
            /// </summary>
            /// <param name="text">The text used for the dataitem.</param>
            /// <param name="tag">Object giving information about the dataitem.</param>
            /// <param name="retrieveFromSettings">bool to see if value should be retrieved from database.</param>
            /// <param name="checkState">Checkstate of the dataitem.</param>
            public DataItem(string text, object tag, bool retrieveFromSettings, CheckState checkState)
            {
                // Text is the key under which the state is saved and restored, so it must not be
                // empty.
                if (text == null || text.Length == 0)
                    throw new ArgumentNullException("text");
                _text = text;
                _tag = tag;
                _retrieveFromSettings = retrieveFromSettings;
                _checkState = checkState;
            }

            #region Properties (9)
            private string _text;
            /// <summary>
            /// Gets the text shown for the dataitem.
            /// </summary>
            public string Text
            {
                get { return _text; }
            }
            private string _description;
            /// <summary>
            /// Gets the Description shown for the dataitem.
            /// </summary>
            public string Description
            {
                get { return _description; }
                set
                {
                    // The comparison ignores case, so a change in case alone is neither stored nor
                    // announced.
                    if (!string.Equals(_description, value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        _description = value;
                        // An item that was never placed in AvailableItems has no owner set, and
                        // no change is raised for it.
                        if (_checkBoxData != null)
                            _checkBoxData.OnDataChanged();
                    }
                }
            }
            private object _tag;
            /// <summary>
            /// Gets the object containing more data concerning the dataitem.
            /// </summary>
            public object Tag
            {
                get { return _tag; }
            }
            private bool _retrieveFromSettings;
            /// <summary>
            /// Bool to see if item should be retrieved from settings.
            /// Also known as the rightclickgrayed or default item.
            /// </summary>
            internal bool RetreiveFromSettings
            {
                get { return _retrieveFromSettings; }
            }

            /// <summary>
            /// Gets/sets if the checkbox is enabled.
            /// </summary>
            public bool Enabled
            {
                get
                {
                    return enabled;
                }
                set
                {
                    if (enabled != value)
                    {
                        enabled = value;
                        if (_checkBoxData != null)
                            _checkBoxData.OnDataChanged();
                    }
                }
            }
            /// <summary>
            /// Gets/sets if the checkbox is checked.
            /// </summary>
            public bool Checked
            {
                get
                {
                    return _checkState == System.Windows.Forms.CheckState.Checked;
                }
                set
                {
                    // Setting this from an Indeterminate state loses that state; DataChanged is
                    // raised even when the value is unchanged.
                    _checkState = value ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
                    if (_checkBoxData != null)
                        _checkBoxData.OnDataChanged();
                }
            }
            /// <summary>
            /// Gets this DataItem's checked state.
            /// </summary>
            public CheckState CheckState
            {
                get { return _checkState; }
                set
                {
                    _checkState = value;
                    if (_checkBoxData != null)
                        _checkBoxData.OnDataChanged();
                }
            }
            private CheckState _checkState;
            private CheckBoxData _checkBoxData;
            /// <summary>
            /// Internal property that sets the checkboxdata in the DataItem.
            /// </summary>
            internal CheckBoxData CheckBoxData
            {
                set { _checkBoxData = value; }
            }
            #endregion

            #region Methods (2)

            /// <summary>
            /// Public override to see if 2 objects are equal.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                DataItem dataItem = obj as DataItem;
                if (dataItem == null)
                {
                    return false;
                }
                // Equality and hash follow Tag only, so two items with the same tag count as
                // equal, and all items with a null tag are equal to each other.
                return object.Equals(this.Tag, dataItem.Tag);
            }
            /// <summary>
            /// public override to get the hascode.
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                return this.Tag == null ? 0 : this.Tag.GetHashCode();
            }
            #endregion
        }
        /// <summary>
        /// Constructor of the CheckBoxData class.
        /// </summary>
        /// <param name="workflowSupport">The workflow framework.</param>
        /// <param name="key">The uniqueness string used to identify the workflow.</param>
        /// <param name="title">Title for the checkbox group box.</param>
        /// <param name="settingsThema">Settings theme</param>
        /// <param name="settingsKey">Settings key</param>
        public CheckBoxData(WorkflowSupport workflowSupport, string key, string title, string settingsThema, string settingsKey)
            : this(workflowSupport, key, title, true, settingsThema, settingsKey)
        {
        }
	    private ArrayList _availableItems = new ArrayList();
        /// <summary>
        /// Constructor of the CheckBoxData class.
        /// Constructor that gives the user the option to disable the groupbox wrapping the checkboxes.
        /// </summary>
        /// <param name="workflowSupport">The workflow framework.</param>
        /// <param name="key">The uniqueness string used to identify the workflow.</param>
        /// <param name="title">Title for the checkbox group box.</param>
        /// <param name="isGroupBoxVisible">Bool to disable the groupbox wrapping the checkboxes.</param>
        /// <param name="settingsThema">Settings theme</param>
        /// <param name="settingsKey">Settings key</param>
        public CheckBoxData(WorkflowSupport workflowSupport, string key, string title, bool isGroupBoxVisible, string settingsThema, string settingsKey)
            : base(workflowSupport, key, settingsThema, settingsKey)
        {
            _title = title;
            _isGroupBoxVisible = isGroupBoxVisible;
        }

		#region Properties (5)

        /// <summary>
        /// Gets or sets the available items in the groupbox
        /// </summary>
        public DataItem[] AvailableItems
        {
            get
            {
                // Returns a new array on each call; changing it does not change the stored items.
                return _availableItems.ToArray(typeof(DataItem)) as DataItem[];
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _availableItems.Clear();
                // Each item is linked to this owner so its setters can raise DataChanged; the
                // order of the array is the display order.
                _availableItems.AddRange(value);
                foreach (DataItem item in _availableItems)
                {
                    item.CheckBoxData = this;
                }
            }
        }

		/// <summary>
		/// Gets the checked items.
		/// </summary>
		public DataItem[] CheckedItems
		{
			get
			{
				ArrayList checkedItems = new ArrayList(_availableItems.Count);
				foreach (DataItem item in _availableItems)
				{
					if (item.Checked)
					{
						checkedItems.Add(item);
					}
				}
				return checkedItems.ToArray(typeof(DataItem)) as DataItem[];
			}
		}

		/// <summary>
		/// Gets/sets the title for the group box.
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				// A title may start out null or empty through the constructor but cannot be set to
				// either afterwards.
				if (value == null || value.Length == 0)
					throw new ArgumentNullException("value");
				_title = value;
				OnDataChanged();
			}
		}
        /// <summary>
        /// Minimum number of checked checkboxes to accept as input.
        /// </summary>
        public int MinNumberOfCheckedItems
        {
            get
            {
                return _minNumberOfCheckedItems;
            }
            set
            {
                _minNumberOfCheckedItems = value;
            }
        }
        /// <summary>
        /// Gets if the groupbox for the checkboxes is visible or not.
        /// </summary>
        public bool IsGroupBoxVisible
        {
            get
            {
                return _isGroupBoxVisible;
            }
        }
        /// <summary>
        /// Gets if the data is complete or not.
        /// Complete when at least the same number as the min number of checked items.
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                // Quick exit when too few are checked overall; below, only checked items that are
                // also enabled are counted against the minimum.
                if (CheckedItems.Length < MinNumberOfCheckedItems)
                {
                    return false;
                }

                int enabledCheckedCount = 0;
                foreach (DataItem item in CheckedItems)
                {
                    if (item.Enabled)
                        enabledCheckedCount++;
                }

                // For example, with a minimum of 2 and two checked items of which one is disabled,
                // the data is not complete.
                return enabledCheckedCount >= MinNumberOfCheckedItems;
            }
        }
		#endregion

		#region Methods (5)
        /// <summary>
        /// Method for saving the settings.
        /// </summary>
		public override void SaveSettings()
		{
            if (this.SettingsThema == null)
            {
                return;
            }

            StringBuilder settingString = new StringBuilder();
            foreach (DataItem item in _availableItems)
            {
                // Stored as "Text=State;" for each item, for example
                // "Roads=Checked;Pipes=Unchecked;". A text containing ";" or "=" would not read
                // back as written.
                settingString.AppendFormat("{0}={1}", item.Text, item.CheckState.ToString()).Append(';');
            }

            this.Document.Settings.Write(this.SettingsThema, this.SettingsKey, this.SettingsDependency, settingString.ToString());
        }
        /// <summary>
        /// Method for retrieving the settings.
        /// </summary>
        public override void RetrieveSettings()
        {
            if (this.SettingsThema == null)
            {
                return;
            }

            // The default of "" gives a single empty piece, which the length check below ignores.
            string settings = this.Document.Settings.ReadString(this.SettingsThema, this.SettingsKey, this.SettingsDependency, "");
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
            // Item texts are matched ignoring case, in invariant culture, so "Roads" and "ROADS"
            // share one stored entry.
            System.Collections.SortedList settingsList = new System.Collections.SortedList(new System.Collections.CaseInsensitiveComparer(culture));
            foreach (string setting in settings.Split(';'))
            {
                string[] keyvalue = setting.Split(new char[] { '=' }, 2);
                if (keyvalue.Length >= 2)
                {
                    // Enum.Parse throws on an unknown state name, so a bad entry stops the whole
                    // retrieve.
                    System.Windows.Forms.CheckState checkState =
                            (System.Windows.Forms.CheckState)Enum.Parse(
                            typeof(System.Windows.Forms.CheckState)
                        , keyvalue[1], true);
                    // On a repeated text the first entry wins.
                    if (!settingsList.ContainsKey(keyvalue[0]))
                    {
                        settingsList.Add(keyvalue[0], checkState);
                    }
                }
            }

            foreach (DataItem dataItem in _availableItems)
            {
                // Items made with an explicit check state keep that state and ignore what is
                // stored.
                if (dataItem.RetreiveFromSettings)
                {
                    object check = settingsList[dataItem.Text];
                    if (check != null)
                    {
                        // Goes through the setter, so DataChanged is raised once for each restored
                        // item.
                        dataItem.CheckState = (CheckState)check;
                    }
                }
            }
        }
		#endregion
    }
}
