/*
 * Stores typed project settings by key on a database connection. Each overload forwards the key,
 * the value and the overwrite flag to DbProjectSettingInterface.AddProjectSetting and returns its
 * success flag.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;

namespace Autodesk.Takeoff.Core.Utilities
{
	public sealed class ProjectSettingsWriter : IDbWriter
	{
		public ProjectSettingsWriter()
		{
		}

		#region IWriter Members

		/// <summary>
		/// The overwrite flag is passed through unchanged, so AddProjectSetting decides what
		/// happens when the key already exists and the flag is false.
		/// </summary>
		public bool Write(IDbConnection connection, string key, string value, bool overwrite) {
			return (DbProjectSettingInterface.AddProjectSetting(connection, key, value, overwrite));
		}

		public bool Write(IDbConnection connection, string key, double value, bool overwrite) {
			return (DbProjectSettingInterface.AddProjectSetting(connection, key, value, overwrite));
		}

		public bool Write(IDbConnection connection, string key, int value, bool overwrite) {
			return (DbProjectSettingInterface.AddProjectSetting(connection, key, value, overwrite));
		}

		public bool Write(IDbConnection connection, string key, bool value, bool overwrite) {
			return (DbProjectSettingInterface.AddProjectSetting(connection, key, value, overwrite));
		}

		#endregion
	}
}
