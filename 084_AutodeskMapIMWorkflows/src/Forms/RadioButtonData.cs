/*
 * Holds the items and title behind a radio button group and persists the chosen item by its text.
 * Items passed through AvailableItems are linked back to this object, so changing an item's
 * Checked or Enabled raises DataChanged for the controls listening. CheckedItem is the first
 * checked item in list order; SaveSettings writes its text and RetrieveSettings checks each item
 * whose text matches the stored one. Whether the group box is shown is fixed at construction.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Workflows.Forms
{	
    [WorkflowUserControl(typeof(Autodesk.Map.IM.Workflows.Forms.RadioButtonControlDesktop), typeof(Autodesk.Map.IM.Workflows.Forms.RadioButtonControlWeb))]
    public class RadioButtonData : WorkflowData		
    {
        private string _title;
        private ArrayList _availableItems = new ArrayList();
        private bool _retrieveFromSettings = true;
        private bool _isGroupBoxVisible;

        /// <summary>
        /// Shows the group box by default.
        /// </summary>
        public RadioButtonData(WorkflowSupport workflowSupport, string key, string title,
            string settingsThema, string settingsKey)
            : this(workflowSupport, key, title, true, settingsThema, settingsKey)
        {

        }

        public RadioButtonData(WorkflowSupport workflowSupport, string key, string title, 
            bool isGroupBoxVisible, string settingsThema, string settingsKey) : base(workflowSupport, key, settingsThema, settingsKey)
        {
            _title = title;
            _isGroupBoxVisible = isGroupBoxVisible;
        }

        public DataItem[] AvailableItems
        {
            get
            {
                // Returns a new array on each call; replacing its elements leaves the list
                // unchanged, though the items themselves are shared.
                return _availableItems.ToArray(typeof(DataItem)) as DataItem[];
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _availableItems.Clear();
                foreach (DataItem item in value)
                {
                    // Every item gets its owner link here; Checked and Enabled raise DataChanged
                    // through it, so an item not added through this setter raises none.
                    item.RadioButtonData = this;
                    _availableItems.Add(item);
                }
            }
        }

        public DataItem CheckedItem
        {
            get
            {
                // The earliest checked item wins; RetrieveSettings can check several items whose
                // text matches case-insensitively, and only the first of them is reported.
                foreach (DataItem radioButtonItem in _availableItems)
                {
                    if (radioButtonItem.Checked)
                    {
                        return radioButtonItem;
                    }
                }
                return null;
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
                // Empty titles are rejected too, with the same exception type as null.
                if (String.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                _title = value;
                OnDataChanged();
            }
        }
        
        public bool RetrieveFromSettings
        {
            get { return _retrieveFromSettings; }
            set { _retrieveFromSettings = value; }
        }

        public bool IsGroupBoxVisible
        {
            get
            {
                return _isGroupBoxVisible;
            }
        }

        /// <summary>
        /// Saves the checked items in the settings object when settings are provided and checked radiobutton exists
        /// </summary>
        public override void SaveSettings()
        {
            // Nothing is persisted without a settings theme, nor when no item is checked, so an
            // earlier stored value then stays.
            if (SettingsThema == null)
            {
                return;
            }
            if (CheckedItem == null)
            {
                return;
            }
            // Stores the display text, so RetrieveSettings can match items only by text.
            Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, CheckedItem.Text);
        }

        /// <summary>
        /// Retrieves the value from the settings object, when available, to check the corresponding
        /// radiobutton if that radiobutton exists
        /// </summary>
        public override void RetrieveSettings()
        {
            if (SettingsThema == null)
            {
                return;
            }

            // don't retrieve settings; if not set
            if (!_retrieveFromSettings)
            {
                return;
            }

            // The empty default stands for nothing stored; the early return below then leaves the
            // current checks as they are.
            string checked_item = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency, "");
            if (checked_item.Length == 0)
            {
                return;
            }

            System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.CurrentCulture;
            foreach (DataItem di in _availableItems)
            {
                // case ignorable compare 
                di.Checked = (String.Compare(checked_item, di.Text, true, Culture) == 0);
            }
        }

        /// <summary>
        /// One radiobutton must be checked otherwise the data is incomplete
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                return CheckedItem != null;
            }
        }

        /// <summary>
        /// One selectable entry; its owner link is set only by the AvailableItems setter.
        /// </summary>
        public class DataItem
        {
            private string _text;
            private object _tag;
            private bool _checked;
            private bool _enabled;
            private RadioButtonData _radioButtonData;

            /// <summary>
            /// Defaults to no tag, unchecked and enabled.
            /// </summary>
            public DataItem(string text) : this(text, null, false)
            {
            }

            public DataItem(string text, object tag) : this(text, tag, false)
            {
            }

            public DataItem(string text, object tag, bool isChecked)
                : this(text, tag, isChecked, true)
            {
            }
            
            public DataItem(string text, object tag, bool isChecked, bool isEnabled)
            {
                if (string.IsNullOrEmpty(text))
                {
                    throw new ArgumentNullException("text");
                }
                _text = text;
                _tag = tag;
                _checked = isChecked;
                _enabled = isEnabled;
            }

            public string Text
            {
                get
                {
                    return _text;
                }
            }

            public object Tag
            {
                get
                {
                    return _tag;
                }
            }

            public bool Checked
            {
                get
                {
                    return _checked;
                }
                set
                {
                    _checked = value;
                    if (_radioButtonData != null)
                        _radioButtonData.OnDataChanged();
                }
            }

            public bool Enabled
            {
                get
                {
                    return _enabled;
                }
                set
                {
                    _enabled = value;
                    if (_radioButtonData != null)
                        _radioButtonData.OnDataChanged(); 
                }
            }

            internal RadioButtonData RadioButtonData
            {
                set
                {
                    _radioButtonData = value;
                }
            }

            public override bool Equals(object obj)
            {
                DataItem di = obj as DataItem;
                
                if (di == null)
                {
                    return false;
                }
                // Equality and the hash depend only on Tag, so two items with different text but
                // the same Tag, or both without one, count as equal.
                return object.Equals(Tag, di.Tag);
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            public override int GetHashCode()
            {
                return Tag == null ? 0 : Tag.GetHashCode();
            }
        }
    }
}
