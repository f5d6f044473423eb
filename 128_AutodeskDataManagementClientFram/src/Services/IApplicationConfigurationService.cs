using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Forms.Services {
	/// <summary>
	/// Application configuration service interface
	/// </summary>
	public interface IApplicationConfigurationService {
		/// <summary>
		/// Gets/Sets the applications folder path.
		/// </summary>
		FolderPathAbsolute ApplicationFolderPath { get; set; }
		/// <summary>
		/// Gets/Sets the main window handle.
		/// </summary>
		nint MainWindow { get; set; }
		/// <summary>
		/// Gets/Sets the Application Icon type.
		/// </summary>
		Icon ApplicationIcon { get; set; }
		/// <summary>
		/// Gets/Sets the main font for the application.
		/// </summary>
		Font MainFont { get; set; }
        /// <summary>
        /// Gets or sets a flag that indicates if the Large status images should be used for the StatusDialog.
        /// </summary>
        bool UseLargeStatusImages { get; set; }
        /// <summary>
        /// Gets/Sets the custom help provider.
        /// </summary>
        ICustomHelpProvider CustomHelpProvider { get; set; }
        /// <summary>
        /// Gets/Sets the custom logger.
        /// </summary>
        ICustomLogger CustomLogger { get; set; }
    }
}
