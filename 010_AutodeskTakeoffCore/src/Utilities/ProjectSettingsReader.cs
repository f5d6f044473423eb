/*
 * Reads typed project settings by key from a database connection. Each overload delegates to
 * DbProjectSettingInterface.GetProjectSetting and returns its success flag.
 */
using System;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.Utilities
{
	public sealed class ProjectSettingsReader : IDbReader
	{
		public ProjectSettingsReader()
		{
		}

		#region IReader Members

		/// <summary>
		/// Each overload first sets the out value to a default (empty string, NaN, Int32.MinValue
		/// or false) and then passes it by ref. That default is what the caller gets unless the
		/// lookup assigns a value.
		/// </summary>
		public bool Read(IDbConnection connection, string key, out string value) {
			value = string.Empty;
			return (DbProjectSettingInterface.GetProjectSetting(connection, key, ref value));	
		}

		public bool Read(IDbConnection connection, string key, out double value) {
			value = Double.NaN;
			return (DbProjectSettingInterface.GetProjectSetting(connection, key, ref value));	
		}

		public bool Read(IDbConnection connection, string key, out int value) {
			value = Int32.MinValue;
			return (DbProjectSettingInterface.GetProjectSetting(connection, key, ref value));
		}

		public bool Read(IDbConnection connection, string key, out bool value) {
			value = false;
			return (DbProjectSettingInterface.GetProjectSetting(connection, key, ref value));	
		}

		#endregion
	}
}
