using System;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Management
{
	/// <summary>
	/// Class for settings of module Autodesk.Map.IM.Management.
	/// Wraps all access to settings module Autodesk.Map.IM.Settings.
	/// </summary>
	public static class Settings
	{
		#region Module-global constants
		
		/// <summary>
		/// Both keys are stored under this theme per current user; renaming a key or theme leaves
		/// earlier saved values unread.
		/// </summary>
		internal const string SettingsItemThema = "MANAGEMENT";
		private const string GenericDoubleClickKey = "GENERIC_DOUBLE_CLICK";
		private const string DisplayFCInfoKey =	"DISPLAY_FC_INFOS";
		#endregion

		#region Static methods


		/// <summary>
		/// Controls whether a doubleclick on a node of the web client shall
		/// open the generic dialog or the specific dialog for editing
		/// features and spatial data.
		/// </summary>
		public static bool GenericDoubleClick(Application application)
		{
			if (application == null)
			{
				throw new ArgumentNullException("application");
			}

			// The read falls back to false when nothing has been stored for the current user.
			return application.Settings.ReadBoolean(SettingsItemThema, GenericDoubleClickKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, false, true);
		}

		/// <summary>
		/// Controls whether a doubleclick on a node of the web client shall
		/// open the generic dialog or the specific dialog for editing
		/// features and spatial data.
		/// </summary>
		public static void GenericDoubleClick(Application application, bool value)
		{
			if (application == null)
			{
				throw new ArgumentNullException("application");
			}

			// The write goes to the current user only, so other users keep their own choice.
			application.Settings.Write(SettingsItemThema, GenericDoubleClickKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, value);
		}

		public static bool DisplayFCInfo(Application application)
		{
			if (application == null)
			{
				throw new ArgumentNullException("application");
			}

			// Reads with the same defaults as the double-click option, so an unset value gives
			// false.
			return application.Settings.ReadBoolean(SettingsItemThema, DisplayFCInfoKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, false, true);
		}

		public static void DisplayFCInfo(Application application, bool value)
		{
			if (application == null)
			{
				throw new ArgumentNullException("application");
			}

			application.Settings.Write(SettingsItemThema, DisplayFCInfoKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, value);
		}

		#endregion

	}
}
