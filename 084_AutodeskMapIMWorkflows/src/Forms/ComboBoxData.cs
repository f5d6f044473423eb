using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms {
	/// <summary>
	/// This is the user control data class for a combo box
	/// </summary>
	/// <remarks>
	/// Internal members/methods are ensured to be accessible by the user control.
	/// </remarks>
	[WorkflowUserControl(typeof(ComboBoxControlDesktop), typeof(ComboBoxControlWeb))]
	public class ComboBoxData : WorkflowData {
		/// <summary>
		/// The title is required: both the constructor and the setter reject null or empty.
		/// </summary>
		private string _title;
		private string _description;
		/// <summary>
		/// Stored for the user control; changing it does not raise a data change.
		/// </summary>
		private bool _sorted = true;
		private ArrayList _availableItems = new ArrayList();
		private ComboBoxData.DataItem _selectedItem;

		public ComboBoxData(WorkflowSupport workflowSupport, string key, string title, string settingsThema, string settingsKey)
			: base(workflowSupport, key, settingsThema, settingsKey) {
			if ((title == null) || (title.Length == 0)) {
				throw new ArgumentNullException("title");
			}

			_title = title;
		}

		/// <summary>
		/// Gets or sets the available items
		/// </summary>
		/// <exception cref="ArgumentNullException">value is <c>null</c></exception>
		public DataItem[] AvailableItems {
			get {
				// Returns a copy, so changing the returned array does not change the list.
				return _availableItems.ToArray(typeof(DataItem)) as DataItem[];
			}

			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}

				// Replacing the items leaves the current selection untouched, even when it is no
				// longer in the new list.
				_availableItems.Clear();
				_availableItems.AddRange(value);
				OnDataChanged();
			}
		}

		/// <summary>
		/// Gets or sets the item, that is currently selected in the combobox
		/// </summary>
		/// <exception cref="ArgumentNullException">value is <c>null</c></exception>
		/// <exception cref="ArgumentException">value is not in the available items list</exception>
		public ComboBoxData.DataItem SelectedItem {
			get {
				return _selectedItem;
			}

			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}

				// Membership uses Equals, which for DataItem is reference identity, so an
				// equal-looking new instance with the same text is rejected.
				if (_availableItems.Contains(value) == false) {
					throw new ArgumentException(
						Autodesk.Map.IM.Workflows.Properties.Resources.ExceptionTextGivenItemIsNotInInternalList, "value");
				}

				_selectedItem = value;
				OnDataChanged();
			}
		}

		public string Title {
			get {
				return _title;
			}

			set {
				if ((value == null) || (value.Length == 0)) {
					throw new ArgumentNullException("value");
				}

				_title = value;
				OnDataChanged();
			}
		}

		public string Description {
			get {
				return _description;
			}

			set {
				_description = value;
				OnDataChanged();
			}
		}

		public bool Sorted {
			get {
				return _sorted;
			}

			set {
				_sorted = value;
			}
		}

		protected IList AvailableItemList {
			get {
				return _availableItems;
			}
		}

		#region Public properties

		/// <summary>
		/// Gets a value indicating whether everything that needs to be done, is done
		/// </summary>
		/// <value>
		/// <c>true</c> if everything that needs to be done, is done; otherwise, <c>false</c>.
		/// </value>
		public override bool DataComplete {
			get {
				// A selection marked as not valid counts as incomplete just as no selection does.
				if ((SelectedItem == null) || (SelectedItem.ValidSelection == false)) {
					return false;
				}

				return true;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Saves the current settings of the control to the document
		/// </summary>
		public override void SaveSettings() {
			if (SettingsThema == null) {
				return;
			}

			// Nothing is written while the control is disabled or has no selection, so the last
			// stored value remains.
			if (ControlEnabled) {
				if (SelectedItem == null) {
					return;
				}

				((SettingsBase)Document.Settings).Write(SettingsThema, SettingsKey, SettingsDependency, SelectedItem.Text);
			}
		}

		/// <summary>
		/// Retrieves the saved settings of the control from the document and saves them to the control
		/// </summary>
		public override void RetrieveSettings() {
			if (SettingsThema == null) {
				return;
			}

			// Matching is by display text, ignoring case under the current culture; the first item
			// whose text matches wins.
			string value = ((SettingsBase)Document.Settings).ReadString(SettingsThema, this.SettingsKey, this.SettingsDependency);
			CultureInfo culture = CultureInfo.CurrentCulture;

			foreach (DataItem currentItem in _availableItems) {
				if (string.Compare(value, currentItem.Text, true, culture) == 0) {
					this.SelectedItem = currentItem;
					return;
				}
			}

			//if the value is not in the list of available items, the first one will be used
			if (_availableItems.Count > 0) {
				this.SelectedItem = (DataItem)_availableItems[0];
			}
		}
		#endregion

		#region Public classes
		public class DataItem {
			public DataItem(object tag) {
				if (tag == null) {
					throw new ArgumentNullException("tag");
				}

				// Text is taken from the tag's ToString once, at construction; later changes to
				// the tag do not update it.
				_text = tag.ToString() ?? string.Empty;
				_tag = tag;
			}

			public DataItem(string text, object tag) {
				if (text == null) {
					throw new ArgumentNullException("text");
				}

				_text = text;
				_tag = tag;
			}

			public override string ToString() {
				return this.Text;
			}

			public string Text {
				get {
					return _text;
				}
			}

			public Object Tag {
				get {
					return _tag;
				}
			}

			public bool ValidSelection {
				get {
					return _validSelection;
				}

				set {
					_validSelection = value;
				}
			}

			private string _text;
			private object _tag;
			/// <summary>
			/// Items start as valid selections; set false for placeholder entries that must not
			/// complete the step.
			/// </summary>
			private bool _validSelection = true;
		}

		#endregion
	}

}
