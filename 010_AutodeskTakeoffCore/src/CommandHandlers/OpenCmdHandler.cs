/*
 * Opens a takeoff project file. The file name comes from an OpenContext when it carries one;
 * otherwise the user picks it in an open-file dialog. The dialog starts in a folder kept in the
 * settings, which defaults to the Personal folder and is updated to the folder of each accepted
 * file. The dialog keeps reopening until the user picks a file whose extension appears in the
 * filter text, or cancels. The chosen name is then given to an OpenCommand, which is executed
 * directly rather than pushed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Resources;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// Cmdhandler for handling the open command
	/// </summary>
	internal class OpenCmdHandler : CmdHandler
	{
		/// <summary>
		/// Constructor to create a new instance
		/// </summary>
		/// <param name="takeoffInstance"></param>
		public OpenCmdHandler(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance)
		{
		}

		/// <summary>
		/// Handles command
		/// </summary>
		/// <param name="context">Command context</param>
		public override void OnCommand(CmdContext context)
        {
            // Empty by default, so a context that is not an OpenContext falls through to the
            // dialog.
            string fileName = string.Empty;
            OpenContext openContext = context as OpenContext;
            if (null != openContext)
            {
                fileName = openContext.FileName;
            }

            // A null or empty name from the context is handled the same way as having no context.
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = this.RetrieveOpenFileName();
                if (string.IsNullOrEmpty(fileName))
                {
                    // Cancelling the dialog returns an empty name, and nothing is opened.
                    return;
                }
            }

            OpenCommand openCommand = new OpenCommand(this.TakeoffInstance);
            if (openCommand != null)
            {
                openCommand.FileName = fileName;
                // Execute is called directly instead of through PushCommand, so opening a project
                // is not placed on the command stack.
                openCommand.Execute();
            }
        }

		#region Protected Virtual Functions

		/// <summary>
		/// Gets the previously saved file path
		/// </summary>
		/// <returns>The file path</returns>
		protected virtual string GetTakeoffFilePath()
		{
			// The default is written back into the settings on first use, so later calls see a
			// non-empty path and return it unchanged.
			if (string.IsNullOrEmpty(TakeoffInstance.TakeoffSettings.OpenFilePath))
			{
				TakeoffInstance.TakeoffSettings.OpenFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			return TakeoffInstance.TakeoffSettings.OpenFilePath;
		}

		#endregion

		#region Private function

		/// <summary>
		/// Retrieves the file name
		/// </summary>
		/// <returns>The file path</returns>
		private string RetrieveOpenFileName()
		{
			string fileName = string.Empty;

			OpenFileDialog dialog = new OpenFileDialog();
			dialog.InitialDirectory = GetTakeoffFilePath();
			dialog.Title = Commands.Resources.Commands.STR_OPENPROJECT_TITLE;
			dialog.Filter = Commands.Resources.Commands.STR_OPENPROJECT_FILTER;

			//不能限制FilterIndex, user may save as other extension of takeoff project type.
			dialog.FileName = string.Empty;

			// The dialog reopens after each rejected file. Only Cancel, or an accepted file, ends
			// the loop.
			while (dialog.ShowDialog() == DialogResult.OK)
			{
				// The validity test is a substring match of the chosen file's extension,
				// uppercased, against the whole uppercased filter string. For example, picking
				// "plan.abc" gives ".ABC", which is accepted if that text appears anywhere in the
				// filter.
				string validFilterStr = dialog.Filter.ToUpper(CultureInfo.CurrentCulture);
				string fileNameTypeStr = Path.GetExtension(dialog.FileName).ToUpper(CultureInfo.CurrentCulture);
				if (validFilterStr.Contains(fileNameTypeStr))
				{
					fileName = dialog.FileName;
					// Remembers the folder of the accepted file, so the next open dialog starts
					// there.
					TakeoffInstance.TakeoffSettings.OpenFilePath = Path.GetDirectoryName(fileName);
					break;
				}

				string messageString = Commands.Resources.Commands.STR_NOT_SUPPORTED_FILE;
				// The warning uses the product name as its caption, and the loop then shows the
				// dialog again.
				MessageBox.Show(messageString, TakeoffInstance.TakeoffApplication.ApplicationProductName);
			}
			dialog.Dispose();

			return fileName;
		}

		private bool IsValidBackupFile(string backupFile)
		{
			if (File.Exists(backupFile))
			{
				ITakeoffFileImport fileImport = this.TakeoffInstance.TakeoffCore.TakeoffFileImport;
				if (null != fileImport)
				{
					// 获得文件的合法性
					string messageString = string.Empty;
					string extension = string.Empty;
					double version = 0.0;
					FileImportResult fileImportResult = fileImport.VerifyFileValidity(backupFile, ref messageString, false, true, out extension, out version);
					if (FileImportResult.Error != fileImportResult)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion
	}
}
