using System;

using Autodesk.Map.IM.Management.Properties;

namespace Autodesk.Map.IM.Management.Controls
{
    public partial class DocumentViewControl
    {
        /// <summary>
        /// The profile button opens the administration at the explorer manager page
        /// (115's Configuration.MainForm), where the explorer profiles are kept. Only an
        /// administrator may open it; anyone else is told the profile can't be edited.
        /// </summary>
        private void btnEditEG_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.Document == null)
                    return;

                Autodesk.Map.IM.Forms.Application application = this.Document.ApplicationObject;
                if (application.User.IsAdmin)
                {
                    application.ShowAdminDialog(this.Document.Name, "Autodesk.Map.IM.Explorer.Configuration.MainForm");
                }
                else
                {
                    application.MessageBox(Resources.CantEditExplorerProfile, Resources.DocumentExplorer);
                }
            }
            catch (System.Exception ex)
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }
    }
}
