using System;
using Autodesk.Takeoff.Common.Data;
using System.IO;
using System.Globalization;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Core.ProjectFunctors
{
	public class BackupFileNameGenerator
	{
		public static readonly string BackupFileExt = ".bak";
		private static readonly string sBackfileSuffix = "0000";
		/// <summary>
		/// Shared by every caller for the life of the process and only cleared by Reset, so numbers
		/// keep rising across different files.
		/// </summary>
		private static uint sBackFileNum = 0;
	
		private BackupFileNameGenerator()
		{
		}

		public static string GetBackupFileName(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return string.Empty;
			}
			sBackFileNum++;
			
			//Max 9999 referece backup files is allowed in current version
			if (sBackFileNum > 9999)
			{
				return string.Empty;
			}
			// Prefixing four zeros and keeping the last four characters pads the number, e.g. 7
			// gives "00007" then "0007", so "C:\a\plan.dwg" yields "C:\a\plan_0007.bak".
			string backupNumString = sBackfileSuffix + sBackFileNum.ToString(CultureInfo.InvariantCulture);

			string directory = Path.GetDirectoryName(fileName);
			if (!directory.EndsWith("\\"))
			{
				directory += @"\";
			}
			
			string backupFile = directory + Path.GetFileNameWithoutExtension(fileName) + "_" +
				backupNumString.Substring(backupNumString.Length - sBackfileSuffix.Length) + BackupFileExt;
			if (!File.Exists(backupFile))
			{
				return backupFile;
			}
			else
			{
				// Skips numbers whose file already exists; each retry consumes a number, so the
				// 9999 limit still ends the recursion.
				return GetBackupFileName(fileName);
			}		
		}
		
		//After the method, all the backup file can't be found back.
		//So it can only called when backup file is unnessisary
		public static void Reset()
		{
			sBackFileNum = 0;
		}
		
		//Check if a file is a backup file
		public static bool IsBackupFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return false;
			}

			// Matching uses the culture-sensitive string comparison and is case-sensitive.
			if (fileName.EndsWith(BackupFileExt))
			{
				return true;
			}
			return false;
		}
		
		//Get the original file name by its backup file name
		public static string GetOriginalFilePath(string backupFileName)
		{
			if (string.IsNullOrEmpty(backupFileName))
			{
				return string.Empty;
			}
			
			if (backupFileName.EndsWith(BackupFileExt))
			{
				// Only strips ".bak"; for names built above this leaves the "_0007" part and drops
				// no original extension.
				return backupFileName.Substring(0, backupFileName.Length - BackupFileExt.Length);
			}
			return string.Empty;
		}
	}
}
