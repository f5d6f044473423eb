namespace Autodesk.Takeoff.Core.Commands
{
    using System;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.ImportExport;
    using Autodesk.Takeoff.Utilities.Attributes;

    /// <summary>
    /// File Add Template Command
    /// </summary>
    public class AddTemplateCommand : ACommand
    {
        /// <summary>
        /// indicates whether this is a third party app import
        /// </summary>
        private bool isThirdPartyAppImport;

        /// <summary>
        /// helper for third party import and export
        /// </summary>
        public ThirdPartyImportExportHelper thirdPartyImportExportHelper = new ThirdPartyImportExportHelper();

        /// <summary>
        /// Initializes a new instance of the <see cref="AddTemplateCommand" /> class.
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public AddTemplateCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Imports default to the normal template dialog until IsThirdPartyAppImport is set.
            isThirdPartyAppImport = false;
        }

        #region ACommand

        /// <summary>
        /// Execute the command
        /// </summary>
        [DataOperation]
        public override void DoExecute()
        {
            // The app-data template folder is used only when no recent browse folder has been
            // saved.
            string DefaultFileBrowseDest = TemplateUtils.GetAppDataTemplatePath;

            // if take off instance has last file browse destination then that path is taken by default
            // this is usefull when user imports something from particlular destination and again want to import something then it will open the previous destination
            if (!String.IsNullOrEmpty(TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath))
            {
                DefaultFileBrowseDest = TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath;
            }

            // The folder is saved before the dialog opens, so the dialog always receives a
            // non-empty start folder.
            TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath = DefaultFileBrowseDest;
            string path = string.Empty;
            if (isThirdPartyAppImport)
            {
                //// for 3rd party dialog
                path = thirdPartyImportExportHelper.GetThirdPartyAppImportPath();
                // When the third-party helper gives no path, the normal template dialog is shown
                // instead.
                if (string.IsNullOrEmpty(path))
                {
                    path = TakeoffInstance.TakeoffCore.SelectTemplate(TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath);
                }
            }
            else
            {
                //// for normal Takeoff Dialog
                path = TakeoffInstance.TakeoffCore.SelectTemplate(TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath);
            }

            // A cancelled dialog (empty path) changes nothing beyond the saved folder.
            if (!string.IsNullOrEmpty(path))
            {
                // The folder of the chosen file is remembered so the next browse opens there.
                TakeoffInstance.TakeoffSettings.RecentBrowseTemplatePath = System.IO.Path.GetDirectoryName(path);
                TakeoffInstance.TakeoffCore.ApplyTemplate(path, false, MergeChoice.LeaveExisting);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is a third party app import.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is it third party; otherwise, <c>false</c>.
        /// </value>
        public bool IsThirdPartyAppImport
        {
            get
            {
                return isThirdPartyAppImport;
            }

            set
            {
                if (value)
                {
                    // Setting true loads the third-party configuration each time; setting false
                    // only clears the flag.
                    thirdPartyImportExportHelper.Initialize3rdPartyAppConfig();
                }

                isThirdPartyAppImport = value;
            }
        }

        #endregion
    }
}
