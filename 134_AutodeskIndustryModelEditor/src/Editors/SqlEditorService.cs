using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Update.Xml.Utils;

namespace Autodesk.IndustryModelEditor.Editors
{
    /// <summary>
    /// Creates the editor to produce SQL Selects.
    /// </summary>
    internal class SqlEditorService : ISqlEditorService
    {
        #region ISqlEditorService Member

        /// <summary>
        /// Gets the editor this service provides.
        /// </summary>
        /// <value>The editor.</value>
        public UITypeEditor Editor { get { return new SqlEditor() ; } }

        /// <summary>
        /// Implementation of the IDisposable interface.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Determines whether this instance is compatible with the specified
        /// service.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <returns>
        /// 	<c>true</c> if the instance is compatible with the specified service;
        /// otherwise, <c>false</c>.
        /// </returns>
        public bool IsCompatible(IService service)
        {
            // This service accepts any other service as compatible.
            return true;
        }

        /// <summary>
        /// Registers the required services.
        /// </summary>
        public void RegisterRequiredServices()
        {
        }
        #endregion

#pragma warning disable 1591
        /// <summary>
        /// The editor itself.
        /// </summary>
        private class SqlEditor : UITypeEditor
        {
            /// <summary>
            /// Get the edit style this editor supports.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <returns>The editor style.</returns>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }

            /// <summary>
            /// Edit the supplied value.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="provider">The provider.</param>
            /// <param name="value">The value.</param>
            /// <returns>The new Sql or the unchanged value if editing was cancelled.</returns>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // The dialog is disposed on every exit, including cancel.
                using (IndustryModelLoginDialog loginDialog = new IndustryModelLoginDialog(false))
                {
                    loginDialog.ShowEnterpriseUserLogin = false;
                    ConnectionIdentifier connectionIdentifier;
                    // The login dialog is shown again until it yields a connection identifier;
                    // Cancel stops the loop and returns the unchanged value.
                    do
                    {
                        if (loginDialog.ShowDialog() == DialogResult.Cancel)
                        {
                            return value;
                        }

                        connectionIdentifier = loginDialog.ConnectionIdentifier;
                    }
                    while (connectionIdentifier == null);

                    // The connection stays open only while the assistant is shown and is disposed
                    // on every return path.
                    using (Connection connection = new Connection(connectionIdentifier, true))
                    {
                        connection.Open();
                        SqlAssistent sa = new SqlAssistent(connection);
                        // The cast throws InvalidCastException if the edited property value is not
                        // a string; a null value passes through as null.
                        sa.SqlStatement = (string)value;
                        sa.AllowInputBoxParameters = false;
                        sa.AllowUndefinedParameters = false;
                        // Fixed sample values are given for the $id and ? parameters, because
                        // input-box and undefined parameters are both turned off.
                        sa.Parameters.Add("$id", "0");
                        sa.Parameters.Add("?", "0");

                        DialogResult result = sa.ShowDialog();

                        // Any result other than OK, including closing the dialog, leaves the
                        // property value as it was.
                        if (result != DialogResult.OK)
                        {
                            return value;
                        }

                        return sa.SqlStatement;
                    }
                }
            }
        }
#pragma warning restore 1591
    }
}
