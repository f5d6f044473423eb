/*
 * Lets the user pick, create or edit a format definition file for generic coordinate export, and
 * keeps the ExportFieldCode flag of the shared CoordinateExportData in step with the chosen
 * definition. The read-only text box holds the definition path, and every text change reruns
 * UpdateUI. UpdateUI reloads the definition from that path, enables the configure button, shows or
 * clears an error icon, and narrows or widens the text box by the icon's width. OnResize then
 * places the open button after the text box, leaving room for the icon. Built with theme support,
 * the control subscribes to the theme reactor at construction, recolors on each theme change and
 * unsubscribes in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic.UI;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using AcMapThemeUtilMgd;
using System.Globalization;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.Generic.UI
{
    /// <summary>
    /// this control is used to specify the Generic Export details
    /// </summary>
    public class GenericExporterProperties : UserControl, IThemeChange
    {
        /// <summary>
        /// Guards UpdateUI. The lock is reentrant on one thread, so the nested UpdateUI reached
        /// through TextChanged, while the configure dialog or the No answer changes the text, does
        /// not deadlock.
        /// </summary>
        private object lockObject;

        /// <summary>
        /// Constructor of the GenericExporterProperties
        /// </summary>
        /// <param name="genericConfigurationData"></param> 
        public GenericExporterProperties(CoordinateExportData genericConfigurationData, bool isThemeSupportable)
        {
            // lockObject and data are assigned before InitializeComponent, which wires TextChanged
            // to UpdateUI; UpdateUI locks on lockObject, and a null lock target throws, and it
            // writes to data.
            lockObject = new object();
            IsThemeSupportable = isThemeSupportable;
            data = genericConfigurationData;
            InitializeComponent();

            // Must follow InitializeComponent, where errorProvider is created; it is passed by
            // ref, so the helper may replace the instance.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);

            this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            this.PerformLayout();

            // Sets the starting error state: with an empty path the text box is narrowed by the
            // icon width and the not-set error is shown.
            UpdateUI();
            if (IsThemeSupportable)
            {
                Register();
            }
        }
        public GenericExporterProperties(CoordinateExportData genericConfigurationData) : this(genericConfigurationData, false)
        { }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Example: text box width 200, scaled gap 9 and icon width 16 put the button at the
            // text box X plus 225 while an error shows, and plus 209 otherwise.
            int x = textBoxFormatDefinition.Width + ControlHiPPIHelper.ReCalcValueUnderHiPPI(gapInTextboxAndButton);
            if (!string.IsNullOrEmpty(errorProvider.GetError(textBoxFormatDefinition)))
            {
                x += errorProvider.Icon.Width;//Icon.Width is HiPPI dependent
            }
            buttonOpenFormatDefinition.Location = new Point(textBoxFormatDefinition.Location.X + x, textBoxFormatDefinition.Location.Y);
        }

        /// <summary>
        /// gets or sets the format definition
        /// </summary>
        public FormatDefinition FormatDefinition
        {
            get
            {
                // An empty path means no definition, and no load is attempted.
                if (string.Equals(string.Empty, textBoxFormatDefinition.Text))
                {
                    return null;
                }


                // Each read loads the file again. An invalid file gives null, like an empty path,
                // so callers cannot tell the two apart; other exceptions propagate.
                try
                {
                    return FormatDefinition.Load(textBoxFormatDefinition.Text);
                }
                catch (FormatDefinitionException)
                {
                    return null;
                }
            }
            set
            {
                // Writing Text raises TextChanged, so setting this property reruns UpdateUI.
                if (value == null)
                {
                    textBoxFormatDefinition.Text = string.Empty;
                }
                else
                {
                    textBoxFormatDefinition.Text = value.Path;
                }
            }
        }

        /// <summary>
        /// indicates if all infomration is complete
        /// </summary>
        public bool DataComplete
        {
            get
            {
                // Complete only when the path loads and the data's ExportFieldCode equals the
                // definition's active field code; the getter loads the file twice.
                return (FormatDefinition != null) && data.ExportFieldCode == FormatDefinition.FieldCode.Active;
            }
        }

        public bool IsThemeSupportable { get; }

        /// <summary>
        /// sets the data object
        /// </summary>
        /// <param name="data"></param>
        public void SetDataObject(CoordinateExportData data)
        {
            // Rerunning UpdateUI pushes the current definition's field code setting into the new
            // data object.
            this.data = data;
            UpdateUI();
        }
        /// <summary>
        /// updates ui 
        /// </summary>
        private void UpdateUI()
        {
            lock (lockObject)
            {
                this.buttonConfigureFormatDefinition.Enabled = FormatDefinition != null;
                FormatDefinition fd = FormatDefinition;
                if (fd == null)
                {
                    // The width changes only on a change of error state, so repeated calls never
                    // shrink twice. Example: width 216 with no error becomes 200 when the error
                    // appears, and stays 200 on later failing calls.
                    if (string.IsNullOrEmpty(errorProvider.GetError(textBoxFormatDefinition)))
                    {
                        textBoxFormatDefinition.Width -= errorProvider.Icon.Width;
                    }

                    errorProvider.SetError(textBoxFormatDefinition, Properties.Resources.ErrMessageFormatDefintionNotSet);
                }
                else
                {
                    // Restores the width taken when the error was set, keeping the rule that the
                    // box is one icon width narrower exactly while an error is shown.
                    if (!string.IsNullOrEmpty(errorProvider.GetError(textBoxFormatDefinition)))
                    {
                        textBoxFormatDefinition.Width += errorProvider.Icon.Width;
                    }

                    errorProvider.SetError(textBoxFormatDefinition, "");
                }
                if (fd != null)
                {
                    try
                    {
                        // The setter can throw InvalidOperationException; only the one whose
                        // message equals the NoDocWithSurvey resource is handled here, and any
                        // other is rethrown.
                        data.ExportFieldCode = fd.FieldCode.Active;
                    }
                    catch (InvalidOperationException operationException)
                    {
                        if (!operationException.Message.Equals(Properties.Resources.NoDocWithSurvey))
                        {
                            throw operationException;
                        }
                        // Yes opens the format manager on this definition so it can be changed. No
                        // clears the path, which re-enters UpdateUI through TextChanged with no
                        // definition, and then turns field code export off.
                        if (MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Properties.Resources.QuestionNoDocWithSurvey, fd.Name), Properties.Resources.TitleExport, MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                        {
                            buttonConfigureFormatDefinition_Click(this, null);
                        }
                        else
                        {
                            textBoxFormatDefinition.Text = string.Empty;
                            data.ExportFieldCode = false;
                        }
                    }
                }
                else
                {
                    data.ExportFieldCode = data.ExportFieldCode;//throws exception according to fieldCode state
                }
            }
        }

        /// <summary>
        /// Refreshes the theme of this control if this control supports theming
        /// </summary>
        private void RefreshTheme()
        {
            // Child controls are recolored only when all four are themed types, which holds only
            // when the control was built with theme support.
            this.BackColor = AcMapCurrentTheme.PaletteTabBackgroundColor;
            this.ForeColor = AcMapCurrentTheme.ControlTextColor;
            var configureButton = buttonConfigureFormatDefinition as AcMapThemedButton;
            var newFormatDefinition = buttonNewFormatDefinition as AcMapThemedButton;
            var openFormatDefinition = buttonOpenFormatDefinition as AcMapThemedButton;
            var textBox = textBoxFormatDefinition as AcMapThemedTextBox;

            if (configureButton != null && newFormatDefinition != null && openFormatDefinition != null && textBox != null)
            {
                configureButton.SetThemeColor();
                newFormatDefinition.SetThemeColor();
                openFormatDefinition.SetThemeColor();
                textBox.SetThemeColor();
            }
        }

        /// <summary>
        /// Initialized theme aware control based on the IsThemeSupportable property value
        /// </summary>
        private void CreateThemeAwareControls()
        {
            // Runs inside InitializeComponent before the designer code sets up these controls. The
            // fields are typed as the base control classes, so either themed or standard controls
            // fit them.
            if (IsThemeSupportable)
            {
                this.LabelSelectFormatDefinition = new AcMapThemedLabel()
                {
                    TextFlags = TextFormatFlags.EndEllipsis,
                };
                this.buttonConfigureFormatDefinition = new AcMapThemedButton();
                this.buttonNewFormatDefinition = new AcMapThemedButton();
                this.buttonOpenFormatDefinition = new AcMapThemedButton();
                this.textBoxFormatDefinition = new AcMapThemedTextBox(true, null);
                this.textBoxFormatDefinition.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                this.LabelSelectFormatDefinition = new Label();
                this.buttonConfigureFormatDefinition = new Button();
                this.buttonNewFormatDefinition = new Button();
                this.buttonOpenFormatDefinition = new Button();
                this.textBoxFormatDefinition = new TextBox();
            }
        }
        /// <summary>
        /// opens the file browser to select format definition file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOpenFormatDefinition_Click(object sender, EventArgs e)
        {
            // The text changes only on OK, and that change runs UpdateUI through TextChanged;
            // Cancel leaves the current path.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.ValidateNames = true;
            openFileDialog.Filter = Properties.Resources.FileOpenDialogDefFilter;
            openFileDialog.Title = Properties.Resources.DialogTitleExport;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxFormatDefinition.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// updates ui, when text has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxFormatDefinition_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }
        /// <summary>
        /// opens the format mananger to edit the selected format definition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonConfigureFormatDefinition_Click(object sender, EventArgs e)
        {
            // Works only for a path that loads; the manager is opened on that definition.
            FormatDefinition fd = FormatDefinition;
            if (fd != null)
            {
                FormatManager formatManager = new FormatManager(data.Document, fd, null);
                formatManager.ShowDialog();
                if (formatManager.FormatDefinition != null)
                {
                    textBoxFormatDefinition.Text = formatManager.FormatDefinition.Path;
                    // Called explicitly because writing the same path again may raise no
                    // TextChanged, and the edited definition still has to be reread.
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// opens the format managert to create a new format definition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNewFormatDefinition_Click(object sender, EventArgs e)
        {
            // Unlike configure, this relies on TextChanged alone to run UpdateUI after the new
            // path is written.
            FormatManager formatManager = new FormatManager(data.Document);
            formatManager.ShowDialog();
            if (formatManager.FormatDefinition != null)
            {
                textBoxFormatDefinition.Text = formatManager.FormatDefinition.Path;
            }
        }

        /// <summary>
        /// Registers this control to the singleton theme changed reactor instance
        /// <para>Only registers if the control supports theming</para>
        /// </summary>
        public void Register()
        {
            // The constructor calls this only when IsThemeSupportable is true, and Dispose
            // unregisters under the same condition.
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        /// <summary>
        /// Unregisters this control from the singleton theme changed reator instance
        /// </summary>
        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        /// <summary>
        /// Handles the Theme changed notification and refreshes the theme
        /// </summary>
        public void OnThemeChanged()
        {
            RefreshTheme();
        }

        //***************************************************
        #region Dispose
        //***************************************************
        /// <summary>
        /// dispose clean-up code.
        /// </summary>
        /// <param name="disposing">true, if managed resources need to be freed</param>
        protected override void Dispose(bool disposing)
        {
            // Unregistering keeps the theme reactor from notifying this control after it is
            // disposed.
            if (disposing)
            {
                if (IsThemeSupportable)
                {
                    Unregister();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GenericExporterProperties));
            
            this.errorProvider = new ErrorProvider(this.components);
            this.toolTip = new ToolTip(this.components);

            //create theme aware controls from here
            CreateThemeAwareControls();

            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonNewFormatDefinition
            // 
            resources.ApplyResources(this.buttonNewFormatDefinition, "buttonNewFormatDefinition");
            this.buttonNewFormatDefinition.Name = "buttonNewFormatDefinition";
            this.buttonNewFormatDefinition.UseVisualStyleBackColor = true;
            this.buttonNewFormatDefinition.Click += new System.EventHandler(this.buttonNewFormatDefinition_Click);
            // 
            // buttonConfigureFormatDefinition
            // 
            resources.ApplyResources(buttonConfigureFormatDefinition, "buttonConfigureFormatDefinition");
            this.buttonConfigureFormatDefinition.Name = "buttonConfigureFormatDefinition";
            this.buttonConfigureFormatDefinition.UseVisualStyleBackColor = true;
            this.buttonConfigureFormatDefinition.Click += new System.EventHandler(this.buttonConfigureFormatDefinition_Click);
            // 
            // buttonOpenFormatDefinition
            // 
            resources.ApplyResources(buttonOpenFormatDefinition, "buttonOpenFormatDefinition");
            this.buttonOpenFormatDefinition.Name = "buttonOpenFormatDefinition";
            toolTip.SetToolTip(buttonOpenFormatDefinition, resources.GetString("buttonOpenFormatDefinition.ToolTip"));
            this.buttonOpenFormatDefinition.UseVisualStyleBackColor = true;
            this.buttonOpenFormatDefinition.Click += new System.EventHandler(this.buttonOpenFormatDefinition_Click);
            // 
            // LabelSelectFormatDefinition
            // 
            resources.ApplyResources(this.LabelSelectFormatDefinition, "LabelSelectFormatDefinition");
            this.LabelSelectFormatDefinition.Name = "LabelSelectFormatDefinition";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // textBoxFormatDefinition
            // 
            resources.ApplyResources(this.textBoxFormatDefinition, "textBoxFormatDefinition");
            this.textBoxFormatDefinition.HideSelection = false;
            this.textBoxFormatDefinition.Name = "textBoxFormatDefinition";
            this.textBoxFormatDefinition.ReadOnly = true;
            this.textBoxFormatDefinition.TextChanged += new System.EventHandler(this.textBoxFormatDefinition_TextChanged);
            // 
            // GenericExporterProperties
            // 
            this.Controls.Add(this.textBoxFormatDefinition);
            this.Controls.Add(this.buttonConfigureFormatDefinition);
            this.Controls.Add(this.buttonNewFormatDefinition);
            this.Controls.Add(this.LabelSelectFormatDefinition);
            this.Controls.Add(this.buttonOpenFormatDefinition);
            this.Name = "GenericExporterProperties";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        private Label LabelSelectFormatDefinition;
        private Button buttonConfigureFormatDefinition;
        private Button buttonOpenFormatDefinition;
        private Button buttonNewFormatDefinition;
        private ErrorProvider errorProvider;
        private TextBox textBoxFormatDefinition;
        private ToolTip toolTip;
        /// <summary>
        /// Shared export settings; UpdateUI writes ExportFieldCode here, and the format manager
        /// buttons read its Document.
        /// </summary>
        CoordinateExportData data;
        /// <summary>
        /// Pixel gap between text box and open button at standard DPI, scaled in OnResize.
        /// </summary>
        private const int gapInTextboxAndButton = 9;
    }
}
