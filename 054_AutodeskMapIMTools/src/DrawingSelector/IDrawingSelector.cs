using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Autodesk.Map.IM.Tools.DrawingSelector
{
	/// <summary>
	/// On OpenDrawing, fileAccess defaults to ReadWrite, so a drawing that cannot be opened for
	/// writing makes it return false unless the caller asks for Read. message explains the failure.
	/// drawingExtension restricts which drawing type is offered in both methods.
	/// </summary>
	public interface IDrawingSelector
	{
		/// <summary>
		/// Shows a dialog for selecting/adding drawings of the specified type
		/// </summary>
		/// <param name="selectedDrawingFile">The drawing that should initially be selected</param>
		/// <param name="initialDirectory">The directory that the file selection should start in </param>
		/// <param name="fileAccess">THe required read/write permissions for the drawing selected</param>
		/// <param name="message">Set to the error message if the open process failed</param>
		/// <param name="extractedSqliteFiles">List with file(s) path(s), extracted for selected drawing by DWF agent's platform</param>
		/// <returns>True if a drawing was selected and could be opened with the specified access</returns>
		bool OpenDrawing(out IList<string> extractedSqliteFiles, out string message, BaseDrawingSelector.DrawingExtensions drawingExtension,
							string selectedDrawingFile = null, string title = "", string initialDirectory = "", FileAccess fileAccess = FileAccess.ReadWrite);
		/// <summary>
		/// Shows a dialog for selecting/adding drawings of the specified type
		/// </summary>
		/// <param name="selectedDrawingFile">The drawing that was selected or added </param>
		/// <param name="initialDirectory">The directory that the file selection should start in </param>
		bool OpenDrawingSimple(out string selectedDrawingFile, BaseDrawingSelector.DrawingExtensions drawingExtension, string title = "", string initialDirectory = "");
	}
}
