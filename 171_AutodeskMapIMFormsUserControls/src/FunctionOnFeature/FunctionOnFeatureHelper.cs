/*
 * Wraps feature functions started from a feature dialog with a record check, an optional
 * one-or-all choice and error reporting. When the dialog has no record a warning is shown; with
 * exactly one record the function runs at once; otherwise FormAffectedFeaturesChooser asks first.
 * On the desktop the chooser is modal and the function runs right after OK, while on the Web it is
 * shown non-modally and the function, kept in the form's Tag, runs from the Confirmed handler.
 * Database-operation IndustryModelExceptions become message boxes and other exceptions propagate.
 * The remaining helpers add buttons, open feature-class dialogs and filter feature ids by a
 * relation query.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using System.Windows.Forms;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Forms.Base;

#endregion // Using Directives

namespace Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature
{
    public static class FunctionOnFeatureHelper
    {
        /// <summary>
        /// allFeaturesInFilter is false whenever the dialog has a single record or the user kept
        /// the one-feature choice.
        /// </summary>
        public delegate void FunctionOnFeatureMethod(Dialog dialog, string moduleName, bool allFeaturesInFilter);

        #region Static Functions

        public static void ShowFormAffectedFeaturesChooserIfNecessary(Dialog dialog, string moduleName, string helpContext, FunctionOnFeatureMethod functionToCallOnOk)
        {
            if (dialog == null)
            {
                throw new ArgumentNullException("dialog");
            }

            if (functionToCallOnOk == null)
            {
                throw new ArgumentNullException("functionToCallOnOk");
            }

            // ShowNoRecordWarning throws ArgumentNullException if the dialog's ApplicationObject
            // is null.
            if (!dialog.Record.Available)
            {
                ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            try
            {
                // A single record leaves nothing to choose, so the function runs with
                // allFeaturesInFilter false and no form is shown.
                if (dialog.Record.Count == 1)
                {
                    functionToCallOnOk(dialog, moduleName, false);
                }
                else
                {
                    FormAffectedFeaturesChooser form = new FormAffectedFeaturesChooser(dialog.Document, dialog, moduleName, helpContext);
                    if (Product.Web != ProductInfo.CurrentlyRunning)
                    {
                        if (form.Desktop.ShowDialog() == DialogResult.OK)
                        {
                            functionToCallOnOk(dialog, moduleName, form.AllFeaturesChosen);
                        }
                    }
                    else
                    {
                        // Web forms do not block, so the delegate is stored in Tag and
                        // FormAffectedFeaturesChooser_Confirmed reads it back once the user
                        // answers; the handler expects Tag to hold a FunctionOnFeatureMethod.
                        form.Confirmed += FormAffectedFeaturesChooser_Confirmed;
                        form.Tag = functionToCallOnOk;
                        form.Show();
                    }
                }
            }
            catch (IndustryModelException ex)
            {
                // Only database-operation exceptions are turned into a message box; every other
                // IndustryModelException is rethrown with its stack trace kept.
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    ShowExceptionMessageBox(dialog.ApplicationObject, moduleName, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same record check and error handling as the chooser path, but always runs the function
        /// for the current feature only.
        /// </summary>
        public static void InvokeFunctionOnFeatureMethodOnButtonClick(Dialog dialog, string moduleName, FunctionOnFeatureMethod functionToCall)
        {
            if (dialog == null)
            {
                throw new ArgumentNullException("dialog");
            }

            if (functionToCall == null)
            {
                throw new ArgumentNullException("functionToCall");
            }

            if (!dialog.Record.Available)
            {
                ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            try
            {
                functionToCall(dialog, moduleName, false);
            }
            catch (IndustryModelException ex)
            {
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    ShowExceptionMessageBox(dialog.ApplicationObject, moduleName, ex);
                }
                else
                {
                    throw;
                }
            }
        }

        public static void ShowNoRecordWarning(Application application, string moduleName)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            // The desktop uses a Windows Forms message box with an error icon and the module name
            // as title; the Web uses the application's own MessageBox.
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                System.Windows.Forms.MessageBox.Show(Resources.MsgBoxTextImpossibleToExecuteFunction,
                                                     moduleName,
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Error);
            }
            else
            {
                application.MessageBox(Resources.MsgBoxTextImpossibleToExecuteFunction, moduleName);
            }
        }

        public static void AddButtonControl(Dialog dialog, string buttonName, string buttonText, EventHandler clickHandler, bool visibleInWeb)
        {
            if (string.IsNullOrEmpty(buttonName))
            {
                throw new ArgumentNullException("buttonName");
            }
            if (dialog == null)
            {
                throw new ArgumentNullException("dialog");
            }
            Button button;
            // Reuses an existing control with this name instead of adding a second one, so the
            // button's text is replaced and clickHandler is attached again on each call.
            if (!dialog.Controls.Contains(buttonName))
            {
                ApiControl control = new ApiControl();
                control.Name = buttonName;
                control.ControlClassName = "Button";
                dialog.Controls.Add(control);

                // Relies on the ApiControl with class name "Button" exposing a Button through
                // Control; the later lines dereference it directly.
                button = control.Control as Button;
            }
            else
            {
                ApiControl control = dialog.Controls.Item(buttonName) as ApiControl;
                button = control.Control as Button;
            }

            button.Text = buttonText;
            button.Click += clickHandler;
            // Hiding happens only on the Web; on the desktop the button's visibility is left as it
            // is.
            if (Product.Web == ProductInfo.CurrentlyRunning && !visibleInWeb)
            {
                button.Visible = false;
            }
        }

        public static void OpenGenericDialog(Document document, FeatureClass fc, string whereClause)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // If the document has no dialog for the feature class, nothing is opened and no error
            // is raised.
            Dialog dlg = document.Dialogs.Item(fc);

            if (dlg != null)
            {
                dlg.Show(whereClause);
            }
        }

        public static void OpenGenericDialog(Document document, FeatureClass fc, long[] fids)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            Dialog dlg = document.Dialogs.Item(fc);

            if (dlg != null)
            {
                dlg.Show(fids);
            }
        }

        /// <summary>
        /// Sort out all fids that are pointed by another Feature
        /// </summary>
        /// <param name="document">The <see cref="Document"/></param>
        /// <param name="fcName">The name of the <see cref="FeatureClass"/> on which the fids are based.</param>
        /// <param name="relationAttrName">The name of the <see cref="Attribute"/> which indicates the relation.</param>
        /// <param name="fidsToCheck">A list of fids on which this method is run. The "sorted out" fids are a subset of this list.</param>
        /// <returns>A list of fids which are not pointed by another Feature.</returns>
        [NotNull]
        public static IList<long> SortOutFidsWithRelatedFeature([NotNull]Document document, [NotNull]string fcName, [NotNull]string relationAttrName, [NotNull]IList<long> fidsToCheck)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (fidsToCheck == null)
            {
                throw new ArgumentNullException("fidsToCheck");
            }
            // Works on a copy, so the caller's list is unchanged and the result keeps the input
            // order.
            List<long> goodFidList = new List<long>(fidsToCheck);
            // Empty input returns an empty list at once, without looking up the attribute or
            // querying.
            if (fidsToCheck.Count == 0)
            {
                return goodFidList;
            }
            Attribute attribute = document.Connection.FeatureClasses.Get(fcName).Attributes.Get(relationAttrName);

            // Each pair yielded is a WHERE condition text (Key) with its parameters (Value), and
            // one query runs per pair. Example: with fids 10, 11 and 12, if the query returns the
            // value 11 from the relation attribute, 11 is removed and 10 and 12 are returned.
            foreach (KeyValuePair<string, IList<DataParameter>> line in Autodesk.Map.IM.Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(document.Connection, relationAttrName, fidsToCheck, "fid", attribute))
            {
                string query = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "SELECT {0} FROM {1} WHERE {2}", relationAttrName, fcName, line.Key);
                using (Command command = new Command(query, document.Connection))
                {
                    command.Parameters.AddRange(line.Value);
                    using (DataReader reader = command.ExecuteReader())
                    {
                        int fidIndex = reader.GetOrdinal(relationAttrName);
                        while (reader.Read())
                        {
                            // List.Remove drops only the first matching entry per row read, so an
                            // id listed twice in the input needs two returned rows to disappear
                            // completely.
                            goodFidList.Remove(reader.GetInt64(fidIndex));
                        }
                    }
                }
            }
            return goodFidList;
        }

        private static void FormAffectedFeaturesChooser_Confirmed(object sender, ConfirmedEventArgs e)
        {
            FormAffectedFeaturesChooser dialog = sender as FormAffectedFeaturesChooser;
            FunctionOnFeatureMethod function = dialog.Tag as FunctionOnFeatureMethod;
            // Only an OK answer runs the function; any other result returns without action.
            if (DialogResult.OK == e.Result)
            {
                try
                {
                    // Uses the feature dialog, module name and choice stored on the chooser form,
                    // since this handler gets only the sender and the result.
                    function(dialog.Dialog, dialog.ModuleName, dialog.AllFeaturesChosen);
                }
                catch (IndustryModelException ex)
                {
                    if (IndustryModelException.IsDatabaseOperationException(ex))
                    {
                        ShowExceptionMessageBox(dialog.Application, dialog.ModuleName, ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Always uses the application's MessageBox, on the desktop as well, with the exception
        /// message as text and the module name as title.
        /// </summary>
        private static void ShowExceptionMessageBox(Application application, string moduleName, IndustryModelException ex)
        {
            application.MessageBox(ex.Message, moduleName);
        }

        #endregion // Static Functions
    }
}
