/*
 * Appends timestamped lines to a log file in the installation log directory, opening the writer on
 * the first write and flushing after every line. OpenLogfileInEditor passes the file path to the
 * shell and then closes the writer, so a later write reopens the file in append mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Modules.Electric.Common.DataModel
{
	/// <summary>
	/// Utility class to write info to the structure update logfile.
	/// </summary>
	public class StructureUpdateLogger
	{
		#region Private fields

		private readonly string logfileName;
		/// <summary>
		/// Null until the first WriteToLogfile and again after CloseLogfile; OpenLogfileInEditor
		/// does nothing while it is null.
		/// </summary>
		private StreamWriter logfile;

		#endregion

		#region Constructor

		public StructureUpdateLogger(string logfileName)
		{
			this.logfileName = logfileName;
		}

		#endregion

		#region Public methods

		public void WriteToLogfile(string message)
		{
			if (logfile == null) 
			{
        logfile = OpenLogfile(logfileName);
			}

			// The stamp is the UTC time of day only, with no date.
			logfile.WriteLine("{0} {1}", DateTime.Now.ToUniversalTime().ToString("HH:mm:ss"), message);
			logfile.Flush();
		}

		public void OpenLogfileInEditor()
		{
			if (logfile == null) return;
			string filePath = string.Format("{0}\\{1}", GetLogDirectory().FullName, logfileName);
			if (string.IsNullOrEmpty(filePath)) return;

			using (Process proc = new Process())
			{
				proc.StartInfo.FileName = filePath;
				proc.StartInfo.UseShellExecute = true;
				proc.Start();
			}
			// Clearing the writer makes the next WriteToLogfile reopen the file.
			CloseLogfile();
		}

		#endregion

		#region Private methods

		private void CloseLogfile()
		{
			if (logfile == null) 
			{
				return;
			}
			logfile.Close();
			logfile.Dispose();
			logfile = null;
		}

		private static DirectoryInfo GetLogDirectory()
		{
			var dir = new DirectoryInfo(InstallationInfo.LogDirectory);
			if (!dir.Exists) 
			{
				// Creating the folder on demand keeps the file open from failing on a missing
				// directory.
				dir.Create();
			}
			return dir;
		}

		/// <summary>
		///   Creates the log file.
		/// </summary>
		private static StreamWriter OpenLogfile(string fileName)
		{
			string filePath = $"{GetLogDirectory().FullName}\\{fileName}";

			// An existing file gets a separator line, a new one the header block;
			// FileShare.ReadWrite lets others open the file while it is held.
			if (File.Exists(filePath))
			{
				var sw = new StreamWriter(new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
				sw.WriteLine("\n===============================================================================\n");
				return sw;
			}
			else
			{
				var sw = new StreamWriter(new FileStream(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite));
				sw.WriteLine("===============================================================================");
				sw.WriteLine("===                  Map 3D Structure Update Log file                       ===");
				sw.WriteLine("===============================================================================\n");
				return sw;
			}
		}

		#endregion
	}
}
