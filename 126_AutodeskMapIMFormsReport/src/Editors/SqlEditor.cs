/*
 * Property grid editor that opens a modal SQL dialog for objects implementing ISqlEditor and
 * returns the edited statement. EditValue picks the dialog by connection type. A TBConnection gets
 * the SqlAssistent, which is filled with report parameters and engine data sources and shown again
 * until validation passes or the user cancels. Any other connection gets a SqlWorkbench that is
 * shown once. Both paths write the accepted text into the object's Sql property and return that
 * property, so cancelling yields the earlier statement. The workbench property routes its help
 * events to the report host.
 */
#nullable disable

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop.SqlDialogs;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.SqlSheet;
using Autodesk.Map.IM.Tools.DataValidation;
using System.Drawing.Design;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
    public class SqlEditor : UITypeEditor
    {
        /// <summary>
        /// The instance being edited, set on each EditValue call and read later by the help
        /// handlers.
        /// </summary>
        private ISqlEditor mSqlEditor;

        /// <summary>
        /// Modal makes the grid show an ellipsis button that invokes EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // context.Instance must implement ISqlEditor; any other instance makes this cast throw
            // InvalidCastException.
            mSqlEditor = (ISqlEditor)context.Instance;
            if (mSqlEditor.Connection is TBConnection)
                return EditValueTopobase(context, provider, value);
            return EditValueNoneTopobase(context, provider, value);
        }

        #region Properties

        private Forms.Desktop.SqlDialogs.SqlWorkbench _mSqlWorkbench;
        /// <summary>
        /// The setter moves both help handlers from the old workbench to the new one, so a replaced
        /// dialog no longer raises events into this editor.
        /// </summary>
        private Forms.Desktop.SqlDialogs.SqlWorkbench mSqlWorkbench
        {
            get => _mSqlWorkbench;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler RelationWizzardHelpRequestedHandler = mSqlWorkbench_RelationWizzardHelpRequested;
                EventHandler WorkbenchHelpRequestedHandler = mSqlWorkbench_WorkbenchHelpRequested;
                if (_mSqlWorkbench != null)
                {
                    _mSqlWorkbench.RelationWizzardHelpRequested -= RelationWizzardHelpRequestedHandler;
                    _mSqlWorkbench.WorkbenchHelpRequested -= WorkbenchHelpRequestedHandler;
                }
                _mSqlWorkbench = value;
                if (_mSqlWorkbench != null)
                {
                    _mSqlWorkbench.RelationWizzardHelpRequested += RelationWizzardHelpRequestedHandler;
                    _mSqlWorkbench.WorkbenchHelpRequested += WorkbenchHelpRequestedHandler;
                }
            }
        }

        private Autodesk.Map.IM.SqlSheet.SqlAssistent _mSqlAssistent;
        private Autodesk.Map.IM.SqlSheet.SqlAssistent mSqlAssistent
        {
            get => _mSqlAssistent;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _mSqlAssistent = value;
            }
        }

        #endregion

        private object EditValueTopobase(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            mSqlEditor = (ISqlEditor)context.Instance;
            mSqlAssistent = mSqlEditor.ReportEngine.GetSqlAssitent();
            mSqlAssistent.AllowUndefinedParameters = true;

            // Cleared before refilling, so parameter entries left from an earlier use of the
            // assistant are dropped.
            mSqlAssistent.Parameters.Clear();
            foreach (Definition.Parameter parameter in mSqlEditor.Report.Parameters)
                mSqlAssistent.Parameters.Add("{Parameter." + parameter.Name + "}", parameter.Value);
            foreach (DictionaryEntry datasource in mSqlEditor.ReportEngine.DataSources)
                mSqlAssistent.AddDatasource((DataTable)datasource.Value);
            object sql = null;

            mSqlAssistent.SqlStatement = mSqlEditor.Sql;
            // Keeps the original statement because the loop writes each candidate into
            // mSqlEditor.Sql before validating it.
            string tmpSql = mSqlEditor.Sql;
            bool accepted = false;
            // Pressing OK with an invalid statement shows the error and reopens the dialog; any
            // other dialog result leaves the loop with accepted still false.
            while (mSqlAssistent.ShowDialog() == DialogResult.OK)
            {
                if (mSqlEditor.IsValidationEnabled)
                {
                    // Assigned before the check because IsValid judges the object's current Sql.
                    mSqlEditor.Sql = mSqlAssistent.SqlStatement;
                    if (mSqlEditor is ValidationBaseProvider)
                    {
                        var validationBaseProvider = (ValidationBaseProvider)mSqlEditor;
                        if (!validationBaseProvider.IsValid)
                        {
                            // The error text is looked up in the validation provider by the name
                            // of the property being edited.
                            MessageBox.Show(validationBaseProvider[context.PropertyDescriptor.Name], Config.ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            sql = mSqlAssistent.SqlStatement;
                            accepted = true;
                            break;
                        }
                    }
                    else
                    {
                        sql = mSqlAssistent.SqlStatement;
                        accepted = true;
                        break;
                    }
                }
                else // disable validation
                {
                    mSqlEditor.Sql = mSqlAssistent.SqlStatement;
                    sql = mSqlAssistent.SqlStatement;
                    accepted = true;
                    break;
                }
            }
            // Undoes the last rejected candidate; with validation off, Sql was never touched on
            // cancel, so nothing needs restoring.
            if (!accepted && mSqlEditor.IsValidationEnabled)
                mSqlEditor.Sql = tmpSql;

            // The result is read from the editor's Sql property rather than the local variable, so
            // a cancel hands the caller the prior statement.
            sql = mSqlEditor.Sql;
            return sql;
        }

        private object EditValueNoneTopobase(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            mSqlEditor = (ISqlEditor)context.Instance;
            // A new workbench for each edit; assigning it through the property attaches both help
            // handlers.
            mSqlWorkbench = new SqlWorkbench(mSqlEditor.Connection);

            foreach (DictionaryEntry datasource in mSqlEditor.ReportEngine.DataSources)
                mSqlWorkbench.AddDatasource((DataTable)datasource.Value);
            object sql = null;

            mSqlWorkbench.Sql = mSqlEditor.Sql;
            mSqlWorkbench.SqlMaxLength = 4000;
            mSqlWorkbench.TestButton = false;
            mSqlWorkbench.WizzardButton = true;
            // Only OK copies the workbench text back, and there is no validation loop on this
            // path.
            if (mSqlWorkbench.ShowDialog() == DialogResult.OK)
            {
                mSqlEditor.Sql = mSqlWorkbench.Sql;
                sql = mSqlWorkbench.Sql;
            }
            else
                sql = mSqlEditor.Sql;

            return sql;
        }

        private void mSqlWorkbench_RelationWizzardHelpRequested(object sender, EventArgs e)
        {
            // Both help handlers use the mSqlEditor from the latest EditValue call.
            mSqlEditor.ReportEngine.Host.HelpRequested(Resources.Help_SqlRelationWizzard);
        }

        private void mSqlWorkbench_WorkbenchHelpRequested(object sender, EventArgs e)
        {
            mSqlEditor.ReportEngine.Host.HelpRequested(Resources.Help_SqlWorkbenchDialog);
        }
    }
}
