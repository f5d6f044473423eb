using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using ResourcesIME = Autodesk.IndustryModelEditor.Properties.Resources;

using TextBox = System.Windows.Forms.TextBox;
using CheckBox = System.Windows.Forms.CheckBox;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// Form for creationg a new data model
    /// </summary>
    internal partial class CreateNewDataModelForm : Form
    {
        /// <summary>
        /// Collection of existing data models
        /// </summary>
        private class LoadDataModelsResult
        {
            public LoadDataModelsResult([NotNull] List<XmlBasedDocumentStructureUpdatePlugIn> dataModels, [CanBeNull] string errorMessage)
            {
                this.DataModels = dataModels;
                this.ErrorMessage = errorMessage;
            }

            /// <summary>
            /// Gets a collection of all available data models
            /// </summary>
            [NotNull]
            internal List<XmlBasedDocumentStructureUpdatePlugIn> DataModels { get; private set; }

            /// <summary>
            /// Gets a error message for the case that loading failed
            /// </summary>
            [CanBeNull]
            internal string ErrorMessage { get; private set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewDataModelForm"/> class.
        /// </summary>
        public CreateNewDataModelForm()
        {
            InitializeComponent();
            this.Icon = Icons.GetWindowIcon(IconNames.ADSK_Genuine);
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProviderDataModelCode);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Items bound to the combo box are disposed here because this form is their only
            // owner; this runs once the user has asked to extend a model and the list has loaded.
            if (disposing)
            {
                // DataSource stays null until the background load completes, so there is nothing
                // to dispose if the box was never checked.
                var enumerable = this.comboBoxExistingDataModels.DataSource as System.Collections.IEnumerable;
                if (enumerable != null)
                {
                    foreach (var item in enumerable)
                    {
                        (item as IDisposable)?.Dispose();
                    }
                }

                this.components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the form in a valid state
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void CreateNewDataModelForm_Load([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Text padding logic if the number of lines is 1
            var textTop = (this.textBoxDataModelCode.Height - this.errorProviderDataModelCode.Icon.Height) / 2;
            // A text box shorter than the error icon would give a negative offset, which would
            // push the icon up.
            if (textTop < 0)
            {
                textTop = 0;
            }

            // Now how much padding is needed to set it almost just adjacent to the text box
            var padding = this.errorProviderDataModelCode.Icon.Width + textTop;

            // A negative padding draws the icon inside the text box's right edge. With a 16-pixel
            // icon and a 20-pixel box, textTop is 2, padding is 18 and the icon sits 18 pixels
            // back from the edge.
            this.errorProviderDataModelCode.SetIconPadding(this.textBoxDataModelCode, -padding);
            this.textBoxDescription.MaxLength = 255;
        }

        /// <summary>
        /// Validates the data model code
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void textBoxDataModelCode_Validating([NotNull] object sender, [NotNull] CancelEventArgs e)
        {
            var txtBox = (TextBox)sender;
            try
            {
                // The constructor is the check itself: it throws DataModelCodeMalformedException
                // on bad text, and the value is not kept.
                DMCodeNumber number = new DMCodeNumber(txtBox.Text);
                this.btnOk.Enabled = true;
                this.errorProviderDataModelCode.SetError(txtBox, null);
                // Returning here skips the error message below, which applies only to the failed
                // parse.
                return;
            }
            catch (DataModelCodeMalformedException)
            {
                // Cancelling keeps focus in the box, but AutoValidate.EnableAllowFocusChange still
                // lets the user leave, so OK is disabled as well.
                e.Cancel = true;
                this.btnOk.Enabled = false;
            }

            // The sample code shown in the message is built from the numbers 100, 0, 0 so that the
            // text matches what DMCodeNumber itself formats.
            this.errorProviderDataModelCode.SetError(txtBox, string.Format(CultureInfo.CurrentCulture, Autodesk.IndustryModelEditor.Properties.Resources.InvalidDataModelCodeWithSample, new DMCodeNumber(100, 0, 0)));
        }

        /// <summary>
        /// Checked changed event of check box extend data model
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void checkBoxExtendDataModel_CheckedChanged([NotNull] object sender, [NotNull] EventArgs e)
        {
            // A null DataSource means no load has finished yet, so unchecking and rechecking the
            // box does not reload the list.
            if (this.comboBoxExistingDataModels.DataSource == null)
            {
                // One time load of extensible data models
                this.LoadExtensibleDataModels();
            }

            var checkBox = (CheckBox)sender;
            this.comboBoxExistingDataModels.Enabled = checkBox.Checked;
        }

        /// <summary>
        /// Gets a new version graph based on the user input.
        /// </summary>
        /// <returns>A new version graph with all extended data models loaded</returns>
        [NotNull]
        internal VersionGraphHelper GetNewVersionGraphHelper()
        {
            // Only a dialog closed with OK has validated input, so any other result is refused.
            if (this.DialogResult != DialogResult.OK)
            {
                throw new InvalidOperationException(@"Getting a new version graph is only valid when the user hit the OK button.");
            }

            // Create new version graph and update
            var newVersionGraph = new VersionGraph(true)
                                  {
                                      Description =
                                      {
                                          Text = this.textBoxDescription.Text
                                      }
                                  };

            // Try setting the data model code
            if (!String.IsNullOrEmpty(this.textBoxDataModelCode.Text))
            {
                // A malformed code leaves DataModelCode unset rather than failing, so the graph is
                // still created without a code.
                try
                {
                    DMCodeNumber dmCode = new DMCodeNumber(this.textBoxDataModelCode.Text);
                    newVersionGraph.DataModelCode = dmCode;
                }
                catch (DataModelCodeMalformedException)
                {
                }
            }

            // Add the inital version node
            var initialVersion = new System.Version(1, 0, 0);
            var initialVersionNode = new UpdateVersionNode
                                     {
                                         Version = initialVersion,
                                         Description =
                                         {
                                             Text = string.Format(CultureInfo.CurrentCulture, Autodesk.IndustryModelEditor.Properties.Resources.NewVersionTemplate, initialVersion.ToString(3))
                                         }
                                     };

            // Every new graph starts with exactly one version node, 1.0.0, whose description is
            // filled from the NewVersionTemplate resource.
            newVersionGraph.UpdateVersions.Add(initialVersionNode);

            // Finally handle extending data model
            var updateGraphHelper = new VersionGraphHelper(newVersionGraph);
            // Nothing is extended when the box is checked but no item is selected, for example
            // when the load returned an empty list.
            if (this.checkBoxExtendDataModel.Checked)
            {
                var codeNumber = this.GetSelectedDataModelCode();
                if (codeNumber != null)
                {
                    // Add the selected base data model itself to the version graph and load the rest (version range)
                    newVersionGraph.RequiredDataModelCodes.Add(codeNumber);
                    // This call must come after the code is added, because it loads the base
                    // models from RequiredDataModelCodes.
                    updateGraphHelper.LoadRequiredBaseDataModels();
                }
            }

            return updateGraphHelper;
        }

        /// <summary>
        /// Gets the selected data model code
        /// </summary>
        /// <returns></returns>
        [CanBeNull]
        private DMCodeNumber GetSelectedDataModelCode()
        {
            // SelectedItem is null before the list loads and when the list is empty.
            if (this.comboBoxExistingDataModels.SelectedItem == null)
            {
                return null;
            }

            var updatePlugIn = (XmlBasedDocumentStructureUpdatePlugIn)this.comboBoxExistingDataModels.SelectedItem;
            return updatePlugIn.DataModelCode;
        }

        /// <summary>
        /// Loads the possible data models to extend
        /// </summary>
        private void LoadExtensibleDataModels()
        {
            // The cursor is saved here so that the completion handler can restore it.
            var oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            // The whole form is disabled so that OK cannot be pressed and the box cannot be
            // toggled again while the list is loading.
            this.Enabled = false;

            var bgWorker = new BackgroundWorker();
            bgWorker.DoWork += LoadDataModelsBackgroundThread;
            // RunWorkerCompleted is raised on the UI thread when the worker was started from it,
            // so controls are touched only here and never in DoWork.
            bgWorker.RunWorkerCompleted += (o, args) =>
                                           {
                                               // Restore cursor and show dialog
                                               this.Enabled = true;
                                               this.Cursor = oldCursor;

                                               // Handle results
                                               var loadResult = args.Error != null
                                                                    ? new LoadDataModelsResult(new List<XmlBasedDocumentStructureUpdatePlugIn>(), args.Error.Message)
                                                                    : (LoadDataModelsResult)args.Result;
                                               // The list is bound even if some plug-ins failed, so
                                               // the user can still choose from those that did
                                               // load.
                                               this.comboBoxExistingDataModels.DataSource = loadResult.DataModels;
                                               // DisplayMember is set after DataSource and names
                                               // the plug-in's DataModelCodeText property.
                                               this.comboBoxExistingDataModels.DisplayMember = "DataModelCodeText";

                                               // ErrorMessage is an empty string, not null, when no
                                               // plug-in failed.
                                               if (!string.IsNullOrEmpty(loadResult.ErrorMessage))
                                               {
                                                   TaskDialog.Show(this, ResourcesIME.ErrorMessageLoadExistingDataModelsFailed, this.Text, ResourcesIME.ErrorDescriptionLoadExistingDataModelsFailed, TaskDialogButtons.Ok, TaskDialogIcons.Warning, string.Format(ResourcesIME.ErrorAdditionalInfoLoadExistingDataModelsFailed, loadResult.ErrorMessage), false);
                                               }
                                           };
            bgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Loads the data models
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void LoadDataModelsBackgroundThread([NotNull] object sender, [NotNull] DoWorkEventArgs e)
        {
            StringBuilder errors = new StringBuilder();
            // Plug-in discovery runs off the UI thread, so this method must not touch the form.
            var updatePlugIns = Autodesk.Map.IM.Update.UpdatePlugInHandler.GetUpdatePlugIns(
                    null,
                    Guid.Empty,
                    null,
                    (DocumentStructureUpdatePlugIn plugIn) =>
                    {
                        var xmlPlugIn = plugIn as XmlBasedDocumentStructureUpdatePlugIn;
                        // Only XML plug-ins with a code, non-empty code text and a MaxVersion are
                        // kept, which makes the Cast below valid for every item.
                        return xmlPlugIn != null && xmlPlugIn.DataModelCode != null && !string.IsNullOrEmpty(xmlPlugIn.DataModelCodeText) && xmlPlugIn.DataModelInfo.MaxVersion != null;
                    },
                    (PlugInCreationFailedException ex) =>
                    {
                        errors.AppendLine(ex.Message);
                        // Returning true records the failure and continues with the other
                        // plug-ins, so one broken plug-in does not empty the list.
                        return true;
                    })
                .Cast<XmlBasedDocumentStructureUpdatePlugIn>();

            e.Result = new LoadDataModelsResult(updatePlugIns.ToList(), errors.ToString());
        }
    }
}
