using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms {
	/// <summary>
	/// This is the user control data class for a enum-based combo box
	/// </summary>
	/// <remarks>
	/// Internal members/methods are ensured to be accessible by the user control.
	/// </remarks>
	public class ComboBoxEnumData : ComboBoxData {
		private Type _enumType;

		/// <summary>
		/// Items are built once here in Enum.GetValues order; entries missing or empty in
		/// translatedTextes fall back to the enum member name.
		/// </summary>
		public ComboBoxEnumData(WorkflowSupport workflowSupport, string key, string title, Type enumType, IDictionary translatedTextes, string settingsThema, string settingsKey)
			: base(workflowSupport, key, title, settingsThema, settingsKey) {
			if (enumType == null) {
				throw new ArgumentNullException("enumType");
			}

			if (!enumType.IsEnum) {
				throw new ArgumentException(Autodesk.Map.IM.Workflows.Properties.Resources.ExceptionTextParameterNotEnumType, "enumType");
			}

			if (translatedTextes == null) {
				throw new ArgumentNullException("translatedTextes");
			}

			_enumType = enumType;
			AddDataItems(translatedTextes);
		}

		#region Public properties
		/// <summary>
		/// Gets the value of the enum item selected by the user.
		/// </summary>
		public object SelectedEnumItem {
			get {
				// Throws if nothing has been selected yet, since SelectedItem is then null.
				return SelectedItem.Tag;
			}
		}
		#endregion


		#region Private methods
		private void AddDataItems(IDictionary translatedTextes) {
			foreach (object value in Enum.GetValues(_enumType)) {
				string displayString = translatedTextes[value] as string;

				if (string.IsNullOrEmpty(displayString)) {
					displayString = Enum.GetName(_enumType, value);
				}

				AvailableItemList.Add(new DataItem(displayString, value));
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

			// The value is stored as a number rather than as display text, so saved settings
			// survive changes to the translations.
			IConvertible typedValue = this.SelectedItem.Tag as IConvertible;

			if (typedValue == null) {
				return;
			}

			// For example an enum value of 2 is written as the Int64 value 2.
			long convertedValue = typedValue.ToInt64(CultureInfo.InvariantCulture);
			((SettingsBase)Document.Settings).Write(SettingsThema, SettingsKey, SettingsDependency, convertedValue);
		}


		/// <summary>
		/// Retrieves the saved settings of the control from the document and saves them to the control
		/// </summary>
		public override void RetrieveSettings() {
			if (SettingsThema == null) {
				return;
			}

			CultureInfo culture = CultureInfo.InvariantCulture;
			// Int64.MinValue marks "nothing stored"; an enum member whose value equals it can
			// therefore never be restored.
			long convertedValue = ((SettingsBase)this.Document.Settings).ReadInt64(this.SettingsThema, this.SettingsKey, this.SettingsDependency, Int64.MinValue);

			if (Int64.MinValue != convertedValue) {
				foreach (DataItem currentItem in this.AvailableItemList) {
					IConvertible typedValue = currentItem.Tag as IConvertible;

					if ((typedValue != null) && (typedValue.ToInt64(culture) == convertedValue)) {
						this.SelectedItem = currentItem;
						return;
					}
				}
			}

			//if the value is not in the list of available items, the first one will be used
			if (this.AvailableItemList.Count > 0) {
				this.SelectedItem = (DataItem)this.AvailableItemList[0];
			}
		}
		#endregion
	}
}
