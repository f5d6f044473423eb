/*
 * Lets a user edit one Dialog's caption, help file, help context, help URL, toolbar and default
 * sort order, while its Id, table name and name are shown read-only. Init stores the dialog,
 * ReadValues copies the editable text values into an OptionsValidator and binds the text boxes to
 * a validating wrapper around it, and then the form is shown modally. The OK button writes the
 * values back to the dialog only when the wrapper reports them valid. Init must run before any
 * button is clicked, because every handler uses mDialog and the wrapper it sets up.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
	internal partial class Options : Form
    {
        /// <summary>
        /// Holds copies of the four editable text values so that edits stay here until WriteValues
        /// copies them to the Dialog. Each attribute names Dialog and one of its properties.
        /// </summary>
        internal class OptionsValidator : IExposeConnection
        {
            private Dialog mDialog;
            private string mTitle;
            private string mHelpfileName;
            private string mHelpContext;
            private string mHelpUrl;

            /// <summary>
            /// A null dialog throws at once; otherwise the current values are copied in as the
            /// starting state.
            /// </summary>
            public OptionsValidator(Dialog dialog)
            {
                if (dialog == null)
                    throw new ArgumentNullException(nameof(dialog));

                mDialog = dialog;
                mTitle = dialog.Caption;
                mHelpfileName = dialog.HelpFilename;
                mHelpContext = dialog.HelpContext;
                mHelpUrl = dialog.HelpUrl;
            }

            #region properties

            [UnderlyingLayerValidationRule(typeof(Dialog), "Caption")]
            public string Title
            {
                get { return mTitle; }
                set { mTitle = value; }
            }

            [UnderlyingLayerValidationRule(typeof(Dialog), "HelpFilename")]
            public string HelpfileName
            {
                get { return mHelpfileName; }
                set { mHelpfileName = value; }
            }

            [UnderlyingLayerValidationRule(typeof(Dialog), "HelpContext")]
            public string HelpContext
            {
                get { return mHelpContext; }
                set { mHelpContext = value; }
            }

            [UnderlyingLayerValidationRule(typeof(Dialog), "HelpUrl")]
            public string HelpUrl
            {
                get { return mHelpUrl; }
                set { mHelpUrl = value; }
            }

            #endregion

            /// <summary>
            /// The connection is read from the dialog each time, not copied.
            /// </summary>
            public Connection Connection => mDialog.Connection;
        }

        private DynamicValidationBaseNotifyWrapper<OptionsValidator> mOptionsValidatorWrapper;


        public Options()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            // A property cannot be passed by ref, so the provider is copied to a local, updated,
            // then assigned back.
            ErrorProvider errorProvider = ErrorProviderOptions;
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
            ErrorProviderOptions = errorProvider;

            // F1 and the Help button both end in ShowHelp.
            HelpRequested += Options_HelpRequested;
        }

        /// <summary>
        /// ReadValues must fill the controls before ShowDialog, which blocks until the form closes.
        /// </summary>
        public void Init(Dialog dialog)
        {
            mDialog = dialog;
            ReadValues();
            ShowDialog();
        }

        private Dialog mDialog;

        private void ReadValues()
        {
            // The wrapper is created before the bindings below, which use it as their data source.
            mOptionsValidatorWrapper = new DynamicValidationBaseNotifyWrapper<OptionsValidator>(new OptionsValidator(mDialog));

            TextId.Text = Convert.ToString(mDialog.Id);
            TextTableName.Text = mDialog.TableName;
            TextName.Text = mDialog.Name;
            TxtDefaultSortOrder.Text = mDialog.DefaultOrderBy;

            // Each limit comes from the matching TB_GN_DIALOG column; a null length becomes 0,
            // which a TextBox treats as no explicit limit.
            int? captionMaxLength = AttributeCache.GetAttribute(mDialog.Connection, "TB_GN_DIALOG", "CAPTION").GetMaxLength();
            int? helpfileMaxLength = AttributeCache.GetAttribute(mDialog.Connection, "TB_GN_DIALOG", "HELPFILENAME").GetMaxLength();
            int? helpContextMaxLength = AttributeCache.GetAttribute(mDialog.Connection, "TB_GN_DIALOG", "HELPCONTEXT").GetMaxLength();
            int? helpUrlMaxLength = AttributeCache.GetAttribute(mDialog.Connection, "TB_GN_DIALOG", "HELPURL").GetMaxLength();

            TextTitle.MaxLength = captionMaxLength ?? 0;
            TextHelpFilename.MaxLength = helpfileMaxLength ?? 0;
            TextHelpContext.MaxLength = helpContextMaxLength ?? 0;
            TextHelpUrl.MaxLength = helpUrlMaxLength ?? 0;

            // OnPropertyChanged pushes each keystroke into the validator, so IsValid and the error
            // icons track the text as it is typed.
            TextTitle.DataBindings.Add(new Binding("Text", mOptionsValidatorWrapper, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.Title), false, DataSourceUpdateMode.OnPropertyChanged));
            TextHelpFilename.DataBindings.Add(new Binding("Text", mOptionsValidatorWrapper, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.HelpfileName), false, DataSourceUpdateMode.OnPropertyChanged));
            TextHelpContext.DataBindings.Add(new Binding("Text", mOptionsValidatorWrapper, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.HelpContext), false, DataSourceUpdateMode.OnPropertyChanged));
            TextHelpUrl.DataBindings.Add(new Binding("Text", mOptionsValidatorWrapper, ReflectionUtilities.GetPropertyName((OptionsValidator optionsVal) => optionsVal.HelpUrl), false, DataSourceUpdateMode.OnPropertyChanged));

            // With the wrapper as data source, the provider shows validation errors beside the
            // bound text boxes.
            ErrorProviderOptions.DataSource = mOptionsValidatorWrapper;

            //fill the combobox with the toolbar entries//
            ListToolBar.Items.Clear();
            // Each toolbar row becomes a key/value item with the ID as key and NAME as display
            // value.
            RecordReader rstTool = new RecordReader(mDialog.Connection);

            rstTool.Open("select ID,NAME from TB_GN_DIALOG_BAR order by NAME");
            while (rstTool.Read())
            {
                {
                    KeyValueItem withBlock = new KeyValueItem();
                    withBlock.Key = rstTool.StrValue("ID");
                    withBlock.Value = rstTool.StrValue("NAME");
                    ListToolBar.Items.Add(withBlock);
                    // IDs are compared numerically: a ToolBarId of 5 matches the row whose ID
                    // string is "5" (5.0). If no row matches, nothing is selected.
                    if (mDialog.ToolBarId == Conversions.ToDouble(rstTool.StrValue("ID")))
                    {
                        ListToolBar.SelectedItem = withBlock;
                    }
                }
            }
            rstTool.Close();
        }

        private void WriteValues()
        {
            // The values come from the validator object, which the bindings keep in step with the
            // text boxes.
            mDialog.Caption = mOptionsValidatorWrapper.WrappedObject.Title;
            mDialog.HelpFilename = mOptionsValidatorWrapper.WrappedObject.HelpfileName;
            mDialog.HelpContext = mOptionsValidatorWrapper.WrappedObject.HelpContext;
            mDialog.HelpUrl = mOptionsValidatorWrapper.WrappedObject.HelpUrl;

            // Without a selected toolbar the stored ID is kept. The key is the ID string read from
            // TB_GN_DIALOG_BAR, converted back to a number.
            if (ListToolBar.SelectedItem != null)
                mDialog.ToolBarId = Conversions.ToLong(((KeyValueItem) ListToolBar.SelectedItem).Key);
            // The default order is also applied to the record's current OrderBy, so it takes
            // effect right away.
            mDialog.DefaultOrderBy = TxtDefaultSortOrder.Text;
            mDialog.Record.OrderBy = mDialog.DefaultOrderBy;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // When validation fails, the form stays open and the wrapper's Error text is shown in
            // an error dialog.
            if (mOptionsValidatorWrapper.IsValid)
            {
                WriteValues();
                Close();
            }
            else
            {
                Forms.Desktop.TaskDialog.Show(this, mOptionsValidatorWrapper.Error, Config.ProductInfo.CurrentProductName, Forms.Desktop.TaskDialogButtons.OK, Forms.Desktop.TaskDialogIcons.Error, null, false);
            }
        }

        private void ButtonSortOrder_Click(object sender, EventArgs e)
        {
            var objForm = new SortForm();

            // The sort order box is read-only, so only this button changes it; SortForm receives
            // the current text and its result replaces it.
            TxtDefaultSortOrder.Text = objForm.Init(mDialog, TxtDefaultSortOrder.Text);
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void Options_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // The same help resource is opened from both the button and F1.
            mDialog.ApplicationObject.ShowHelp(My.Resources.Resources.Help_Options);
        }
    }
}
