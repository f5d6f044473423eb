/*
 * Builds the title and messages that explain why a server site or vault database is out of date,
 * for a given host and vault. The constructor stores the names and starts every text as empty.
 * ComputeCompatibility asks the connection manager once for site compatibility and fills Title,
 * ExceptionMessage and MissingRequirements according to the result. It then raises PropertyChanged
 * for the message, the requirements and the flag, but not for Title.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using VDF = Autodesk.DataManagement.Client.Framework;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels
{
    internal class UpgradeExceptionViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set to true before the server query, so if that query throws, later calls still return
        /// at once and no retry happens.
        /// </summary>
        private bool m_resultsComputed = false;

        public UpgradeExceptionViewModel(string remoteHost, string vaultName)
        {
            Title = string.Empty;
            Server = remoteHost;
            Vault = vaultName;
            MissingRequirements = string.Empty;
            ExceptionMessage = string.Empty;
        }

        #region Properties
        
        private string Server
        {
            get;
            set;
        }

        private string Vault
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public string ExceptionMessage
        {
            get;
            set;
        }

        public string MissingRequirements
        {
            get;
            set;
        }

        public bool HasMissingRequirements
        {
            // True once at least one requirement has been joined; an empty list joins to "" and
            // gives false.
            get { return !string.IsNullOrEmpty(MissingRequirements); }
        }

        #endregion

        #region  Methods

        public void ComputeCompatibility()
        {
            if (m_resultsComputed)
                return;//fire only once
            m_resultsComputed = true;
            //try and get a more specfic error
            SiteCompatibilityResult siteCompatibility = VDF.Vault.Library.ConnectionManager.GetSiteCompatibilityWithVault(Server, Vault);
            if (siteCompatibility.Result == SiteCompatibilityResult.ResultType.SiteOutOfDate)
            {
                Title = Resource.UpgradeExceptionDialogTitle_ServerUpgrade;
                ExceptionMessage = siteCompatibility.SiteOutOfDateError.Message + "  " + Resource.UpdatesAvailableText;
                List<string> missingReqs = new List<string>();
                // Products come first and then facilities, one per line; two missing products and
                // one facility give three lines.
                missingReqs.AddRange(siteCompatibility.SiteOutOfDateError.MissingProducts);
                missingReqs.AddRange(siteCompatibility.SiteOutOfDateError.MissingFacilities);
                MissingRequirements = String.Join(Environment.NewLine, missingReqs.ToArray());
            }
            else if (siteCompatibility.Result == SiteCompatibilityResult.ResultType.DatabaseOutOfDate)
            {

                // This case does not touch MissingRequirements, so it stays empty unless a caller
                // set it.
                Title = Resource.UpgradeExceptionDialogTitle_DatabaseMigration;
                ExceptionMessage = siteCompatibility.DatabaseOutOfDateError.Message;
            }
            else//announce we Didn't find error ( use default from subclass start )
                ExceptionMessage = string.Empty;

            // Title gets no notification, so a binding must read it after this call; any other
            // result clears ExceptionMessage but keeps the current Title.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("ExceptionMessage"));
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("MissingRequirements"));
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("HasMissingRequirements"));

        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

    }
}
