/*
 * Drives a dialog that edits how one feature source is published as a WFS service. The constructor
 * reads the resource's service properties and splits the SRS strings into a primary code and a
 * list of other codes; Load fills the controls and BuildSRSControls draws one row per code. The
 * CRS links and the per-row radio buttons and checkboxes change primarySRS, otherSRS and
 * primarySRSIndex, and write the SRS strings straight back onto serviceProperties. The prefix and
 * URL boxes must pass buttonValid_Click before Finish is enabled again. Only buttonFinish_Click
 * hands the edited properties back to the resource, through SetServiceProperties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Autodesk.Gis.Map;
using Autodesk.MisaLor.Studio.ImageEngine;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

using Autodesk.Gis.UI.CoordinateSystem.Controls;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using OSGeo.MisaLor;
using System.Linq;

namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    public partial class PublishServiceWFSDialog : Form
    {
        /// <summary>
        /// Pixel positions inside panelCRS for the first SRS row: the separator line, the EPSG
        /// label, the default radio and the remove checkbox. Row n is shifted down by n *
        /// SRS_MAGIN.
        /// </summary>
        private Point SRS_LINE_FIRST = new Point(0, 46);
        private Point SRS_EPSG_FIRST = new Point(15, 61);
        private Point SRS_DEFAULT_FIRST = new Point(133, 61);
        private Point SRS_REMOVE_FIRST = new Point(226, 61);

        /// <summary>
        /// Vertical spacing between SRS rows. The handlers turn a control's Top back into its row
        /// index with (Top - 61) / 40, so this value and the Y offsets above must stay in step with
        /// that formula.
        /// </summary>
        private int SRS_MAGIN = 40;

        private FeatureSourceInfo resourceInfo;
        /// <summary>
        /// The properties object that the dialog edits in place and exposes through
        /// WFSServiceProperties.
        /// </summary>
        private ServiceProperties serviceProperties;
        private SiteExplorer siteExplorer;
        /// <summary>
        /// Bare primary EPSG code, for example "4326". An empty string means that no primary is
        /// set, and BuildSRSControls then draws no primary row.
        /// </summary>
        private string primarySRS;
        /// <summary>
        /// Bare codes of the non-primary SRS rows, kept in the order they are drawn.
        /// </summary>
        private List<string> otherSRS;
        /// <summary>
        /// Row position of the primary code among the drawn SRS rows. The field starts at 0, so on
        /// the first build the primary row comes first; BuildSRSControls sets it to -1 when
        /// primarySRS is empty.
        /// </summary>
        private int primarySRSIndex;
        /// <summary>
        /// The trimmed prefix and URL the user typed, kept apart from the text boxes so that the
        /// hint text shown in an empty box is never taken as a value.
        /// </summary>
        private string prefix;
        private string url;

        #region Constructor
        /// <summary>
        /// Reads everything from the resource before the form is shown, so Load can rely on
        /// primarySRS, otherSRS and serviceProperties being filled.
        /// </summary>
        public PublishServiceWFSDialog(FeatureSourceInfo featureSourceResource, SiteExplorer outSiteExplorer)
        {
            InitializeComponent();

            this.siteExplorer = outSiteExplorer;

            //store the resource item
            this.resourceInfo = featureSourceResource;

            //store the service properties
            this.serviceProperties = this.resourceInfo.GetServiceProperties();
            // An empty title falls back to the resource name; Finish refuses to publish with an
            // empty title.
            if(string.IsNullOrEmpty(this.serviceProperties.Title))
            {
                this.serviceProperties.Title = this.resourceInfo.Name;
            }

            //Initialize includeSRS and excludeSRS
            this.primarySRS = this.GetEPSGCodeNum(this.serviceProperties.PrimarySrs);
            // With no primary SRS stored, "4326" becomes the primary code and is written back in
            // the prefixed string form.
            if (string.IsNullOrEmpty(this.primarySRS))
            {
                this.primarySRS = "4326";
                this.serviceProperties.PrimarySrs = this.GetEPSGCodeStr(this.primarySRS);
            }
            // The comma-separated OtherSrs string becomes a list of bare codes, for example
            // "EPSG:3857,EPSG:2000" gives ["3857", "2000"].
            this.otherSRS = this.GetEPSGCodeNumList(this.serviceProperties.OtherSrs);

            // The same keyword goes on the form and on the outer table, so F1 resolves to this
            // dialog's topic wherever the focus is.
            this.helpProvider.HelpNamespace = SiteExplorer.HelpNamespace;
            string helpId = "HelpID_publishwfs_editor_dialog_box.htm";
            this.helpProvider.SetHelpKeyword(this, helpId);
            this.helpProvider.SetHelpKeyword(this.tableLayoutPanelFull, helpId);


            //Initialize Controls
            //1. SplitContainer
            this.splitContainer1.IsSplitterFixed = true;
            //2. textBoxMetadata
            this.textBoxMetadata.Multiline = false;
            //3. checkBoxPublish
            this.checkBoxPublish.Checked = true;
            // Subscribed only after Checked is set to true, so this assignment does not run the
            // handler. Load then sets Checked from IsPublished, which raises the event only when
            // that value is false.
            this.checkBoxPublish.CheckedChanged += new EventHandler(this.checkBoxPublish_CheckedChanged);
            //4. MetaData::TextBoxAbstract&TextBoxKeywords
            this.textBoxAbstract.AcceptsTab = false;
            // Overrides the designer's AcceptsTab = true so that Tab moves the focus out of the
            // multi-line boxes.
            this.textBoxKeywords.AcceptsTab = false;
            //5. linkLabelAddCRS
            this.linkLabelAddCRS.Width = 130;
        }
        #endregion

        //check publish or not
        private void checkBoxPublish_CheckedChanged(object sender, EventArgs e)
        {
            // Enables or disables the SRS, metadata and configure controls together with the
            // publish flag. The prefix box, URL box and Validate button are not toggled here.
            this.linkLabelAddCRS.Enabled = this.checkBoxPublish.Checked;
            this.linkLabelRemoveCRS.Enabled = this.checkBoxPublish.Checked;
            this.panelCRS.Enabled = this.checkBoxPublish.Checked;

            this.textBoxTitle.Enabled = this.checkBoxPublish.Checked;
            this.textBoxAbstract.Enabled = this.checkBoxPublish.Checked;
            this.textBoxMetadata.Enabled = this.checkBoxPublish.Checked;
            this.textBoxKeywords.Enabled = this.checkBoxPublish.Checked;

            this.checkBoxConfig.Enabled = this.checkBoxPublish.Checked;
        }

        #region Properties

        public FeatureSourceInfo Resource
        {
            get { return resourceInfo; }
        }

        /// <summary>
        /// The edited properties; callers read them after the dialog closes with OK.
        /// </summary>
        public ServiceProperties WFSServiceProperties
        {
            get { return serviceProperties; }
        }

        public SiteExplorer SiteExplorer
        {
            get { return siteExplorer; }
        }

        #endregion

        //Exit the dialog. Prompt user, if there are lost changes.
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which asks for confirmation because DialogResult is not OK
            // here.
            Close();
        }

        //form closing eventhanlder
        private void PublishServiceWFSDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK (set by Finish) and No (set after the user has already confirmed) close without a
            // prompt. Any other result, such as Cancel or the close box, asks whether to drop the
            // changes.
            if (this.DialogResult != DialogResult.OK &&
                this.DialogResult != DialogResult.No)
            {
                string loseChangeStr = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.WFSLoseChange");
                string loseChangeTitle = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.LoseChangeTitle");

                if (MessageBox.Show(loseChangeStr, loseChangeTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Setting No marks the close as confirmed, so a further FormClosing for this
                    // close does not ask again.
                    this.DialogResult = DialogResult.No;
                    return;
                }
                else
                {
                    // The user chose to stay, so the close is cancelled and the dialog remains
                    // open.
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void buttonFinish_Click(object sender, EventArgs e)
        {
            // The SRS and title checks apply only when publishing. An unpublished resource can be
            // saved with an empty title or no primary SRS.
            if (this.checkBoxPublish.Checked)
            {
                //PrmaiySRS can't be empty
                if (string.IsNullOrEmpty(this.primarySRS))
                {
                    MessageBox.Show(LocalizedStrings.GetString("PublishServiceWFSMissingSRSMsg"), LocalizedStrings.GetString("PublishServiceWFSMissingSRSTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                //metadata-Title can't be empty even if publish is true
                if (string.IsNullOrEmpty(this.textBoxTitle.Text.Trim()))
                {
                    MessageBox.Show(LocalizedStrings.GetString("PublishServiceWFSMissingFieldMsg"), LocalizedStrings.GetString("PublishServiceWFSMissingFieldTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // performPublish must be computed before IsPublished is overwritten. It is true only
            // when the resource moves from unpublished to published, and it selects the
            // first-publish message over the modify message.
            try
            {
                //check if the publish should be performed now
                bool performPublish = !this.serviceProperties.IsPublished && this.checkBoxPublish.Checked;

                //store the user specified service properties
                this.serviceProperties.IsPublished = this.checkBoxPublish.Checked;
                this.serviceProperties.Title = this.textBoxTitle.Text.Trim();
                this.serviceProperties.Abstract = this.textBoxAbstract.Text.Trim();
                this.serviceProperties.Keywords = this.textBoxKeywords.Text.Trim();
                this.serviceProperties.ExtendedMetadata = this.textBoxMetadata.Text.Trim();
                //store prefix and url again for edit Publish.
                this.serviceProperties.Prefix = prefix;
                this.serviceProperties.Url = url;
                // Prefix and Url are copied from the fields even when the configure checkbox is
                // off. In that case checkBoxConfig_CheckedChanged or Load has set the fields to
                // the stored values, so the stored values are written back unchanged.
                this.resourceInfo.SetServiceProperties(this.serviceProperties);

                // The message differs only in wording: first publish versus modifying an existing
                // or unpublished service. Both formats take the resource name.
                string message = string.Empty;
                string title = string.Empty;
                //prepare the post operation message
                if (performPublish)
                {
                    title = LocalizedStrings.GetString("PublishServiceWFSSuccessTitle");
                    message = string.Format(LocalizedStrings.GetString("PublishServiceWFSSuccessMsg"), this.resourceInfo.Name);
                }
                else
                {
                    title = LocalizedStrings.GetString("PublishServiceWFSSuccessModifyTitle");
                    message = string.Format(LocalizedStrings.GetString("PublishServiceWFSSuccessModifyMsg"), this.resourceInfo.Name);
                }

                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // DialogResult is set to OK before Close so that FormClosing lets the dialog close
                // without the lose-changes prompt.
                this.DialogResult = DialogResult.OK;
                Close();
                return;
            }
            catch (Exception ex)
            {
                // Any exception from the property assignments or SetServiceProperties is shown
                // with its message and the dialog stays open. The fields already assigned on
                // serviceProperties keep their new values.
                string failureTitle = LocalizedStrings.GetString("PublishServiceWFSFailTitle");
                string failureMessage = string.Format(LocalizedStrings.GetString("PublishServiceWFSFailMsg"), this.resourceInfo.Name, ex.Message);

                MessageBox.Show(failureMessage, failureTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //help
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Simulates F1 so the HelpProvider opens the topic set by keyword on this form.
            SendKeys.Send("{F1}");
        }

        //eventhanlder for the form load
        private void PublishServiceWFSDialog_Load(object sender, EventArgs e)
        {
            // SRS rows are built first. The stored values are then pushed into the controls, and
            // setting checkBoxPublish may fire its handler.
            this.BuildSRSControls();

            // When IsPublished is false this changes Checked from true to false and disables the
            // publish-dependent controls. When it is true, nothing fires and the controls keep
            // their designer state.
            this.checkBoxPublish.Checked = this.serviceProperties.IsPublished;
            this.textBoxTitle.Text = this.serviceProperties.Title;
            this.textBoxAbstract.Text = this.serviceProperties.Abstract;
            this.textBoxKeywords.Text = this.serviceProperties.Keywords;
            this.textBoxMetadata.Text = this.serviceProperties.ExtendedMetadata;

            //control visible of configure controls 
            this.checkBoxConfig.Visible = Preference.IsShowWFSConfig.Value;
            // The prefix and URL configuration area is shown only when the IsShowWFSConfig
            // preference is on.
            this.labelPrefix.Visible = Preference.IsShowWFSConfig.Value;
            this.textBoxPrefix.Visible = Preference.IsShowWFSConfig.Value;
            this.pictureBoxPrefix.Visible = Preference.IsShowWFSConfig.Value;
            this.labelURL.Visible = Preference.IsShowWFSConfig.Value;
            this.textBoxURL.Visible = Preference.IsShowWFSConfig.Value;
            this.pictureBoxURL.Visible = Preference.IsShowWFSConfig.Value;
            this.panelValid.Visible = Preference.IsShowWFSConfig.Value;

            //24050, for the original value of prefix stored in serviceProperties
            prefix = this.serviceProperties.Prefix;
            // The TextChanged handler is detached while the box is filled, so the hint text does
            // not end up in prefix and the Validate button state is left alone.
            textBoxPrefix.TextChanged -= new EventHandler(textBoxPrefix_TextChanged);
            if (string.IsNullOrEmpty(this.serviceProperties.Prefix))
            {
                this.textBoxPrefix.Text = LocalizedStrings.GetString("PublishServiceWFS.PrefixInfo");
            }
            else
            {
                this.textBoxPrefix.Text = this.serviceProperties.Prefix;
            }
            textBoxPrefix.TextChanged += new EventHandler(textBoxPrefix_TextChanged);
            // Same pattern as the prefix: url keeps the stored value, possibly empty, while the
            // box may show hint text.
            url = this.serviceProperties.Url;
            textBoxURL.TextChanged -= new EventHandler(textBoxURL_TextChanged);
            if (string.IsNullOrEmpty(this.serviceProperties.Url))
            {
                this.textBoxURL.Text = LocalizedStrings.GetString("PublishServiceWFS.URLInfo");
            }
            else
            {
                this.textBoxURL.Text = this.serviceProperties.Url;
            }
            textBoxURL.TextChanged += new EventHandler(textBoxURL_TextChanged);
        }

        //build SRS Controls, include title, labelline, EpsgCode, Radio Buttons and checked boxes.
        private void BuildSRSControls()
        {
            // Scroll is reset before rebuilding because rows are placed at absolute positions
            // computed from their index.
            panelCRS.AutoScrollOffset = new Point(0, 0);
            panelCRS.AutoScrollPosition = new Point(0, 0);
            // All rows, header labels included, are discarded and recreated from primarySRS,
            // otherSRS and primarySRSIndex each time this runs.
            this.panelCRS.SuspendLayout();

            //clear all previous created controls.
            this.panelCRS.Controls.Clear();

            //title
            Label labelSRS = new Label();
            labelSRS.AutoSize = true;
            labelSRS.Font = new Font(this.Font.FontFamily, 9F);
            labelSRS.Text = LocalizedStrings.GetString("PublishServiceWFSSRS");
            // Header labels for the code, default and remove columns sit above the first row line
            // at y = 46.
            labelSRS.Location = new Point(23, 23);
            this.panelCRS.Controls.Add(labelSRS);
            //Default
            Label labelDefault = new Label();
            labelDefault.AutoSize = true;
            labelDefault.Font = new Font(this.Font.FontFamily, 9F);
            labelDefault.Text = LocalizedStrings.GetString("PublishServiceWFSDefault");
            labelDefault.Location = new Point(80, 23);
            this.panelCRS.Controls.Add(labelDefault);
            //Remove
            Label labelRemove = new Label();
            labelRemove.AutoSize = true;
            labelRemove.Font = new Font(this.Font.FontFamily, 9F);
            labelRemove.Text = LocalizedStrings.GetString("PublishServiceWFSRemove");
            labelRemove.Location = new Point(225, 23);
            this.panelCRS.Controls.Add(labelRemove);

            int count = 0;

            // An empty primary forces the index to -1 so that no row in the loop is treated as the
            // primary.
            this.primarySRSIndex = string.IsNullOrEmpty(this.primarySRS) ? -1 : this.primarySRSIndex;
            // One row per other code, plus one when a primary exists. For example, two others and
            // a primary give 3 rows.
            int total = this.otherSRS.Count + (string.IsNullOrEmpty(this.primarySRS) ? 0 : 1);
            int otherIndex = 0;
            // Rows are filled in order, with the primary inserted at its index and the others
            // taken from the list in sequence. With others ["3857", "2000"] and primarySRSIndex 1,
            // the rows are 3857, 4326 and 2000.
            for (; count < total; count++)
            {
                if (count == this.primarySRSIndex)
                {
                    AddCRSControls(this.primarySRS, count, true);
                }
                else
                {
                    AddCRSControls(this.otherSRS[otherIndex], count, false);
                    otherIndex++;
                }
            }

            this.panelCRS.ResumeLayout();
        }

        //add lines,epsg codes, radio buttons and checked boxes
        private void AddCRSControls(string srs, int count, bool isDefault)
        {
            //srs code only
            string currentEPSGCode = GetEPSGCodeNum(srs);
            // The code is normalized so that the control names and the label carry only the bare
            // number.
            currentEPSGCode = currentEPSGCode.Trim();

            //line
            Label label = new Label();
            label.AutoSize = false;
            label.Text = string.Empty;
            label.Size = new Size(300, 1);
            // Row n places its line at y = 46 + 40n and its other controls at y = 61 + 40n, so row
            // 2 has its radio at Top 141.
            label.Location = new Point(SRS_LINE_FIRST.X, SRS_LINE_FIRST.Y + count * SRS_MAGIN);
            label.BackColor = SystemColors.ButtonShadow;
            this.panelCRS.Controls.Add(label);

            //EPSG Code
            Label labelEPSGCode = new Label();
            // Each control name ends in "_" plus the code. GetEPSGCodeFromControlName reads the
            // code back from the text after the first underscore.
            labelEPSGCode.Name = "labelEPSG_" + currentEPSGCode;
            labelEPSGCode.AutoSize = true;
            labelEPSGCode.Text = SiteLocalizedStrings.GetString("PublishServiceSRSDialog.EPSG") + currentEPSGCode;
            labelEPSGCode.Location = new Point(SRS_EPSG_FIRST.X, SRS_EPSG_FIRST.Y + count * SRS_MAGIN);
            this.panelCRS.Controls.Add(labelEPSGCode);

            //RadioButton
            RadioButton radio = new RadioButton();
            radio.Name = "radioDefault_" + currentEPSGCode;
            radio.Checked = isDefault;
            radio.AutoSize = true;
            radio.Text = string.Empty;
            radio.Location = new Point(SRS_DEFAULT_FIRST.X, SRS_DEFAULT_FIRST.Y + count * SRS_MAGIN);
            // All radios share one parent panel, so checking one unchecks the others in that
            // panel. Each radio that changes state raises this handler.
            radio.CheckedChanged += new EventHandler(this.radioDefault_CheckedChanged);
            this.panelCRS.Controls.Add(radio);

            //checkbox
            CheckBox checkRemove = new CheckBox();
            // The remove checkboxes only mark rows; nothing changes until the remove link is
            // clicked.
            checkRemove.Name = "checkRemove_" + currentEPSGCode;
            checkRemove.Checked = false;
            checkRemove.Size = new Size(15, 14);
            checkRemove.Text = string.Empty;
            checkRemove.Location = new Point(SRS_REMOVE_FIRST.X, SRS_REMOVE_FIRST.Y + count * SRS_MAGIN);
            this.panelCRS.Controls.Add(checkRemove);
        }

        //Radio Buttons change checked status
        private void radioDefault_CheckedChanged(object sender, EventArgs e)
        {
            // Runs once for the newly checked radio and once for the radio that lost its check.
            // Together the two calls swap the primary code and the old primary between primarySRS
            // and otherSRS.
            RadioButton radioControl = sender as RadioButton;
            String code = this.GetEPSGCodeFromControlName(radioControl.Name);
            if (radioControl.Checked)
            {
                // The newly checked code becomes the primary and leaves the others list.
                this.primarySRS = code;
                this.otherSRS.Remove(code);

            }
            else
            {
                // The radio that lost its check returns its code to the others list.
                otherSRS.Add(code);
            }

            this.serviceProperties.PrimarySrs = GetEPSGCodeStr(this.primarySRS);
            this.serviceProperties.OtherSrs = GetEPSGCodeStr(this.otherSRS);
            // The row index is recovered from the radio's position. A radio at Top 141 gives (141
            // - 61) / 40 = 2.
            this.primarySRSIndex = (radioControl.Top - SRS_DEFAULT_FIRST.Y) / SRS_MAGIN;
        }

        //get eogr code from control name
        private string GetEPSGCodeFromControlName(string controlName)
        {
            // "radioDefault_4326" gives "4326". Only the first underscore matters, because the
            // name parts before it contain none.
            string code = controlName.Substring(controlName.IndexOf("_") + 1);
            return code;
        }

        //Add new Coordinate system
        private void linkLabelAddCRS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The coordinate-system library's help requests are routed to this form's HelpProvider
            // by setting its keyword and then simulating F1.
            MapCallbackHelper.Instance.HelpCallback = delegate(string helpId) {
                helpProvider.SetHelpKeyword(this, helpId);
                System.Windows.Forms.SendKeys.Send("{F1}");
            };
            // The picker is fixed to all definitions and to EPSG codes, and the user cannot change
            // the scope or the code filter.
            var library = new CoordinateSystemLibrary(CoordinateSystemLibraryScenario.UpdateServiceProperty);
            library.AllowChangeScope = false;
            library.InitialScope = DefinitionType.All;
            library.InitialCodeTypeFilter = CodeType.EPSG;
            library.CodeTypeFilterEnabled = false;
            var form = CoordinateSystemLibrary.CreateDefaultWinForm(library);
            form.Text = LocalizedStrings.GetString("PublishSRSService.SRSTitle");
            form.Icon = Autodesk.MisaLor.Studio.UI.Properties.Resources.App;

            // Only OK with a selected definition changes anything; cancelling the picker leaves
            // the SRS lists as they were.
            if (form.ShowDialog() == DialogResult.OK)
            {
                Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase cs = form.SelectedDefinition;
                string code = cs.EpsgCode.ToString();
                // A code already listed, as the primary or as another SRS, is rejected with a
                // warning so that each code appears once.
                if (this.otherSRS.Contains(code) || this.primarySRS == code)
                {
                    MessageBox.Show(string.Format(LocalizedStrings.GetString("PublishServiceCRSExistMsg"), code), LocalizedStrings.GetString("PublishServiceCRSExistTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // New codes are appended to the others. primarySRSIndex is unchanged, so the
                // primary keeps its row after the rebuild.
                this.otherSRS.Add(code);
                this.serviceProperties.OtherSrs = GetEPSGCodeStr(this.otherSRS);
                this.BuildSRSControls();
            }
        }

        //remove a primary SRS or other SRS
        private void linkLabelRemoveCRS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The state is snapshotted first because the loop below changes primarySRS, otherSRS
            // and primarySRSIndex before the user has confirmed.
            string removedSRS = string.Empty;
            int oldPrimarySRSIndex = this.primarySRSIndex;
            string oldPrimarySRS = this.primarySRS;
            List<string> oldOtherSRS = new List<string>(this.otherSRS);
            // Every checked remove box in the panel is processed. Header labels and row labels are
            // not checkboxes and are skipped.
            foreach (Control cl in this.panelCRS.Controls)
            {
                if (cl is CheckBox)
                {
                    CheckBox cb = cl as CheckBox;
                    if (cb.Checked)
                    {
                        string cbCode = this.GetEPSGCodeFromControlName(cb.Name);
                        // Builds the comma-separated list for the prompt, for example "3857,
                        // 2000".
                        if (string.IsNullOrEmpty(removedSRS)) { removedSRS += cbCode; }
                        else { removedSRS += ", " + cbCode; }
                        if (this.primarySRS == cbCode)
                        {
                            this.primarySRS = string.Empty;
                        }
                        if (this.otherSRS.Contains(cbCode))
                        {
                            this.otherSRS.Remove(cbCode);
                        }
                        // While the primary survives, each removed row above it moves it up by
                        // one. With the primary at row 2 and rows 0 and 3 removed, the index
                        // becomes 1. The checkbox Top uses the same 61 + 40n formula as the radio.
                        if (!string.IsNullOrEmpty(this.primarySRS))
                        {
                            int curIndex = (cb.Top - SRS_DEFAULT_FIRST.Y) / SRS_MAGIN;
                            if (curIndex < oldPrimarySRSIndex)
                            {
                                this.primarySRSIndex--;
                            }
                        }
                    }
                }
            }
            // Nothing checked means nothing to remove, and a warning is shown instead.
            if (!string.IsNullOrEmpty(removedSRS))
            {
                //remove
                if (MessageBox.Show(string.Format(LocalizedStrings.GetString("PublishServiceRemoveCRSMsg"), removedSRS), LocalizedStrings.GetString("PublishServiceRemoveCRSTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Only after the user confirms are the new lists written to serviceProperties
                    // and the rows rebuilt. If the primary was removed, the rebuild sets its index
                    // to -1.
                    serviceProperties.PrimarySrs = GetEPSGCodeStr(this.primarySRS);
                    serviceProperties.OtherSrs = GetEPSGCodeStr(this.otherSRS);
                    this.BuildSRSControls();
                }
                else
                {
                    // Declining restores the snapshot. The rows are not rebuilt, so their remove
                    // boxes stay checked.
                    this.primarySRS = oldPrimarySRS;
                    this.otherSRS = oldOtherSRS;
                    this.primarySRSIndex = oldPrimarySRSIndex;
                }
            }
            else
            {
                // The warning shown when no remove box was checked.
                MessageBox.Show(LocalizedStrings.GetString("PublishServiceWFSNoRemoveMsg"), LocalizedStrings.GetString("PublishServiceWFSNoRemoveTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        //get epsg num from string
        private string GetEPSGCodeNum(string cs)
        {
            // Lower-cases the input and strips every "epsg" and ":", so "EPSG:4326" becomes
            // "4326". Input without a prefix comes back trimmed.
            string result = cs.ToLower();
            if (result.Contains("epsg"))
            {
                result = result.Replace("epsg", string.Empty);
            }
            if (result.Contains(":"))
            {
                result = result.Replace(":", string.Empty);
            }
            return result.Trim();
        }

        //get all epsg nums
        private List<string> GetEPSGCodeNumList(string cs)
        {
            List<string> result = new List<string>();
            // Empty entries between commas are dropped, so "EPSG:4326,,EPSG:3857" yields two
            // codes.
            string[] srss = cs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in srss)
            {
                result.Add(GetEPSGCodeNum(s));
            }
            return result;
        }

        //get epsg string from a code
        private string GetEPSGCodeStr(string code)
        {
            // The input is normalized first so a code that already carries an EPSG prefix is not
            // prefixed twice. The prefix itself comes from the localized string table.
            string outcode = this.GetEPSGCodeNum(code);
            return SiteLocalizedStrings.GetString("PublishServiceSRSDialog.EPSG") + outcode;
        }

        //get comma separated epsg strings from codes
        private string GetEPSGCodeStr(List<string> codes)
        {
            // Joins the prefixed codes with bare commas; an empty list gives an empty string.
            string result = string.Empty;
            int i = 0;
            for (; i < codes.Count;i++ )
            {
                if (i != 0) { result += ","; }
                result += GetEPSGCodeStr(codes[i]);
            }
            return result;
        }

        #region controls for srs prefix and url
        /// <summary>
        /// Checking the box enables the prefix and URL boxes and disables Finish until validation
        /// passes. Unchecking it discards edits and restores the stored values.
        /// </summary>
        private void checkBoxConfig_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxConfig.Checked)
            {
                this.textBoxPrefix.Enabled = true;
                this.textBoxURL.Enabled = true;
                // Validate stays disabled until the text of one of the boxes changes.
                this.buttonValid.Enabled = false;
                this.buttonFinish.Enabled = false;
            }
            else
            {
                //prefix and url
                this.textBoxPrefix.Enabled = false;
                this.textBoxURL.Enabled = false;
                // These assignments fire the TextChanged handlers, which copy the shown text,
                // possibly hint text, into prefix and url.
                if (string.IsNullOrEmpty(this.serviceProperties.Prefix))
                {
                    this.textBoxPrefix.Text = LocalizedStrings.GetString("PublishServiceWFS.PrefixInfo");
                }
                else
                {
                    this.textBoxPrefix.Text = this.serviceProperties.Prefix;
                }
                if (string.IsNullOrEmpty(this.serviceProperties.Url))
                {
                    this.textBoxURL.Text = LocalizedStrings.GetString("PublishServiceWFS.URLInfo");
                }
                else
                {
                    this.textBoxURL.Text = this.serviceProperties.Url;
                }
                // Resetting the fields after the text assignments undoes the values copied by
                // TextChanged, so prefix and url again hold the stored values rather than hint
                // text.
                this.prefix = this.serviceProperties.Prefix;
                this.url = this.serviceProperties.Url;
                this.buttonValid.Enabled = false;
                this.buttonFinish.Enabled = true;
            }
            // Clears any validation message and puts the Validate button back at the top. The
            // status icons made visible by that call are hidden again.
            this.AdjustValidControlsPosition(string.Empty, string.Empty);
            pictureBoxPrefix.Visible = false;
            pictureBoxURL.Visible = false;
        }

        #region prefix
        private void textBoxPrefix_Enter(object sender, EventArgs e)
        {
            // On focus, hint text is cleared with TextChanged detached, so entering the box
            // neither records a value nor re-enables Validate.
            if (this.textBoxPrefix.Text == LocalizedStrings.GetString("PublishServiceWFS.PrefixInfo"))
            {
                this.textBoxPrefix.TextChanged -= new EventHandler(this.textBoxPrefix_TextChanged);
                this.textBoxPrefix.Text = string.Empty;
                this.textBoxPrefix.TextChanged += new EventHandler(this.textBoxPrefix_TextChanged);
            }
        }

        private void textBoxPrefix_Leave(object sender, EventArgs e)
        {
            // A box left blank gets the hint back, again without running TextChanged. prefix
            // already holds the empty value from the edit that cleared the box.
            if(string.IsNullOrEmpty(this.textBoxPrefix.Text.Trim()))
            {
                this.textBoxPrefix.TextChanged -= new EventHandler(this.textBoxPrefix_TextChanged);
                this.textBoxPrefix.Text = LocalizedStrings.GetString("PublishServiceWFS.PrefixInfo");
                this.textBoxPrefix.TextChanged += new EventHandler(this.textBoxPrefix_TextChanged);
            }
        }

        private void textBoxPrefix_TextChanged(object sender, EventArgs e)
        {
            // Every edit invalidates earlier validation. Finish is disabled and Validate enabled
            // unless both prefix and URL are empty.
            this.prefix = this.textBoxPrefix.Text.Trim();
            // With both values empty there is nothing to validate, so the icons and message are
            // cleared and Finish is allowed again.
            if (string.IsNullOrEmpty(this.prefix) && string.IsNullOrEmpty(this.url))
            {
                this.AdjustValidControlsPosition(string.Empty, string.Empty);
                this.buttonValid.Enabled = false;
                this.buttonFinish.Enabled = true;
                pictureBoxPrefix.Visible = false;
                pictureBoxURL.Visible = false;
                return;
            }
            this.buttonValid.Enabled = true;
            this.buttonFinish.Enabled = false;
        }
        #endregion

        #region URL
        private void textBoxURL_Enter(object sender, EventArgs e)
        {
            if (this.textBoxURL.Text == LocalizedStrings.GetString("PublishServiceWFS.URLInfo"))
            {
                this.textBoxURL.TextChanged -= new EventHandler(this.textBoxURL_TextChanged);
                this.textBoxURL.Text = string.Empty;
                this.textBoxURL.TextChanged += new EventHandler(this.textBoxURL_TextChanged);
            }
        }

        private void textBoxURL_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxURL.Text.Trim()))
            {
                this.textBoxURL.TextChanged -= new EventHandler(this.textBoxURL_TextChanged);
                this.textBoxURL.Text = LocalizedStrings.GetString("PublishServiceWFS.URLInfo");
                this.textBoxURL.TextChanged += new EventHandler(this.textBoxURL_TextChanged);
            }
        }

        private void textBoxURL_TextChanged(object sender, EventArgs e)
        {
            // Mirrors textBoxPrefix_TextChanged, using the same rule on both fields.
            this.url = this.textBoxURL.Text.Trim();
            if (string.IsNullOrEmpty(this.prefix) && string.IsNullOrEmpty(this.url))
            {
                this.AdjustValidControlsPosition(string.Empty, string.Empty);
                this.buttonValid.Enabled = false;
                this.buttonFinish.Enabled = true;
                pictureBoxPrefix.Visible = false;
                pictureBoxURL.Visible = false;
                return;
            }
            this.buttonValid.Enabled = true;
            this.buttonFinish.Enabled = false;
        }
        #endregion

        //valid the srs prefix and url 
        private void buttonValid_Click(object sender, EventArgs e)
        {
            string prefixError = string.Empty;
            string urlError = string.Empty;
            // Clears the earlier result first. Each later check calls AdjustValidControlsPosition
            // again, so the display always shows the latest prefix and URL errors together.
            this.AdjustValidControlsPosition(prefixError, urlError);

            #region check prefix
            //check prefix content
            /*
             * CheckPrefix result depends on:
             * 1. CheckPrefix     Prefix's status
             * 2. CheckURL        URL's   status
             * The result value includes: (CheckPrefix,CheckURL)
             * 1. If CheckPrefix, CheckURL or both are unavailable, pictureBoxX.Image = Warning; labelValid.visible = true; labelValid.Text = the unavailable status( same as the arg), put buttonValid under the label.
             * 2. If one of the CheckPrefix and CheckURL is available and the other is unavailable, change the unavailable image to Warning; labelValid.visible = true; labelValid.Text = the unavailable status, put buttonValid under the label.
             * 3. If both CheckPrefix and CheckURL don't have error, change all availabe images to Complete; labelValid.Visible = false; put button at Top.
             * 
             */
            if (this.prefix.Length < 1 || 
                ((((this.prefix[0] < 'A' || this.prefix[0] > 'Z') && this.prefix[0] != '_' && (this.prefix[0] < 'a' || this.prefix[0] > 'z') && 
                   (this.prefix[0] < 192 || this.prefix[0] > 214) &&
                   (this.prefix[0] < 216 || this.prefix[0] > 246) && (this.prefix[0] < 248 || this.prefix[0] > 767) &&
                   (this.prefix[0] < 880 || this.prefix[0] > 893) && (this.prefix[0] < 895 || this.prefix[0] > 8191) && 
                   (this.prefix[0] < 8204 || this.prefix[0] > 8205) && (this.prefix[0] < 8304 || this.prefix[0] > 8591) &&
                   (this.prefix[0] < 11264 || this.prefix[0] > 12271) && 
                   (this.prefix[0] < 12289 || this.prefix[0] > 55295) && (this.prefix[0] < 63744 || this.prefix[0] > 64975) &&
                   (this.prefix[0] < 65008 || this.prefix[0] > 65533)))))
            {
                // Reached when the prefix is empty or its first character is not a letter A-Z or
                // a-z, an underscore, or in one of the listed code-point ranges. For example,
                // "1abc" fails because '1' (49) is in none of them.
                prefixError = LocalizedStrings.GetString("PublishServiceWFS.PrefixStartError");
                AdjustValidControlsPosition(prefixError, urlError);
            }
            else
            {
                // Characters after the first follow the same rule and also accept '-', '.', the
                // digits 0-9 and a few extra code points and ranges. Each bad character is
                // collected once.
                string invalidChars = string.Empty;
                for (int i = 1; i < this.prefix.Length; i++)
                {
                    // The final Contains test keeps duplicates out, so "ab$c$" collects "$" only
                    // once.
                    if (((((((this.prefix[i] < 'A' || this.prefix[i] > 'Z') && this.prefix[i] != '_' && 
                           (this.prefix[i] < 'a' || this.prefix[i] > 'z') && (this.prefix[i] < 192 || this.prefix[i] > 214) &&
                           (this.prefix[i] < 216 || this.prefix[i] > 246) && (this.prefix[i] < 248 || this.prefix[i] > 767) && 
                           (this.prefix[i] < 880 || this.prefix[i] > 893) && (this.prefix[i] < 895 || this.prefix[i] > 8191) && 
                           (this.prefix[i] < 8204 || this.prefix[i] > 8205) && (this.prefix[i] < 8304 || this.prefix[i] > 8591) &&
                           (this.prefix[i] < 11264 || this.prefix[i] > 12271) && (this.prefix[i] < 12289 || this.prefix[i] > 55295) &&
                           (this.prefix[i] < 63744 || this.prefix[i] > 64975) && (this.prefix[i] < 65008 || this.prefix[i] > 65533)) &&
                          this.prefix[i] != '-' && this.prefix[i] != '.' && (this.prefix[i] < '0' || this.prefix[i] > '9')) && 
                          this.prefix[i] != 183 && (this.prefix[i] < 768 || this.prefix[i] > 879) && 
                          (this.prefix[i] < 8255 || this.prefix[i] > 8256)) &&
                          !invalidChars.Contains<char>(this.prefix[i]))))
                    {
                        invalidChars += prefix[i];
                    }
                }
                if(!string.IsNullOrEmpty(invalidChars))
                {
                    // The collected characters are joined with commas for the message, for example
                    // "$,%".
                    char cc = invalidChars[0];
                    string cc1 = cc.ToString();
                    for(int i = 1 ; i < invalidChars.Length ; i ++)
                    {
                        cc1 += ("," + invalidChars[i]);
                    }
                    prefixError = string.Format(LocalizedStrings.GetString("PublishServiceWFS.PrefixInvalidChars"), cc1);
                    AdjustValidControlsPosition(prefixError, urlError);
                }
            }
            #endregion

            #region check URL
            // An empty URL gets its own error; an empty prefix has already been reported by the
            // start-character check.
            if (string.IsNullOrEmpty(this.url))
            {
                urlError = LocalizedStrings.GetString("PublishServiceWFS.URLEmpty");
                AdjustValidControlsPosition(prefixError, urlError);
            }
            else
            {
                // Characters are reported in this array's order, not in the order they appear in
                // the URL. "a#b?c" reports "?,#".
                char[] invalidChars = new char[] { ';', '?', '#', ',', ' ', '<', '>', '~' };
                string currentInvalidChars = string.Empty;
                for (int i = 0; i < invalidChars.Length; i++)
                {
                    if (this.url.Contains(invalidChars[i].ToString()))
                    {
                        if (string.IsNullOrEmpty(currentInvalidChars))
                        {
                            currentInvalidChars = invalidChars[i].ToString();
                        }
                        else
                        {
                            currentInvalidChars += "," + invalidChars[i].ToString();
                        }
                    }
                }
                if (!string.IsNullOrEmpty(currentInvalidChars))
                {
                    urlError = string.Format(LocalizedStrings.GetString("PublishServiceWFS.URLInvalidChars"),currentInvalidChars);
                    AdjustValidControlsPosition(prefixError, urlError);
                }
            }
            #endregion

            #region check exists prefix and url in other WFS Resources
            // Runs when at least one of the two values is still free of errors. Each value is then
            // compared only while it has no error of its own.
            if (string.IsNullOrEmpty(prefixError) || string.IsNullOrEmpty(urlError))
            {
                FolderInfo rootFolderInfo = this.siteExplorer.SiteConnection.NewFolderInfo(@"Library://");
                ResourceInfo[] resources = rootFolderInfo.GetResources(ResourceType.FeatureSource, true);
                foreach (ResourceInfo info in resources)
                {
                    FeatureSourceInfo fsInfo = info as FeatureSourceInfo;
                    // The resource being edited is skipped by comparing ToString values, so its
                    // own stored prefix and URL do not count as duplicates.
                    if (fsInfo != null && this.resourceInfo.ToString() != fsInfo.ToString())
                    {
                        ServiceProperties properties = fsInfo.GetServiceProperties();
                        if (string.IsNullOrEmpty(prefixError) && properties.Prefix == this.prefix)
                        {
                            prefixError = LocalizedStrings.GetString("PublishServiceWFS.PrefixExist");
                            AdjustValidControlsPosition(prefixError, urlError);
                        }
                        if (string.IsNullOrEmpty(urlError) && properties.Url == this.url)
                        {
                            urlError = LocalizedStrings.GetString("PublishServiceWFS.URLExist");
                            AdjustValidControlsPosition(prefixError, urlError);
                        }
                        // The search stops once both values have an error, since nothing more can
                        // be reported.
                        if (!string.IsNullOrEmpty(prefixError) && !string.IsNullOrEmpty(urlError))
                        {
                            break;
                        }
                    }
                }
            }
            #endregion

            // Only a fully clean result re-enables Finish and disables Validate. After any error
            // Finish stays disabled and Validate stays enabled for another attempt.
            if (string.IsNullOrEmpty(prefixError) && string.IsNullOrEmpty(urlError))
            {
                this.buttonFinish.Enabled = true;
                this.buttonValid.Enabled = false;

                pictureBoxPrefix.Visible = true;
                pictureBoxURL.Visible = true;
                pictureBoxPrefix.Image = imageListIcons.Images["Complete.ico"];
                pictureBoxURL.Image = imageListIcons.Images["Complete.ico"];
            }
        }

        //Adjust valid controls's positions
        //1. Warning: error info is bigger than one line.
        //2. Warning: error info is one line
        //3. Complete: no errors
        private void AdjustValidControlsPosition(string prefixError,string urlError)
        {
            //pictures
            this.pictureBoxPrefix.Visible = true;
            // Both status icons are shown on every call; callers that want them hidden hide them
            // afterwards.
            this.pictureBoxURL.Visible = true;

            //error and top of valid button
            if (!string.IsNullOrEmpty(prefixError) && !string.IsNullOrEmpty(urlError))
            {
                // Two errors are separated by a blank line in a taller label, with the Validate
                // button moved below it to Top 70.
                this.labelValid.Visible = true;
                this.labelValid.Text = prefixError + Environment.NewLine + Environment.NewLine + urlError;
                this.labelValid.Height = 55;
                this.buttonValid.Top = 70;
                pictureBoxPrefix.Image = imageListIcons.Images["Warning.ico"];
                pictureBoxURL.Image = imageListIcons.Images["Warning.ico"];    
            }
            else if (string.IsNullOrEmpty(prefixError) && !string.IsNullOrEmpty(urlError))
            {
                // One error fits a single-line label, with the button at Top 36; the field with
                // the error gets the warning icon.
                this.labelValid.Visible = true;
                this.labelValid.Text = urlError;
                this.labelValid.Height = 23;
                this.buttonValid.Top = 36;
                pictureBoxPrefix.Image = imageListIcons.Images["Complete.ico"];
                pictureBoxURL.Image = imageListIcons.Images["Warning.ico"];    
            }
            else if (!string.IsNullOrEmpty(prefixError) && string.IsNullOrEmpty(urlError))
            {
                this.labelValid.Visible = true;
                this.labelValid.Text = prefixError;
                this.labelValid.Height = 23;
                this.buttonValid.Top = 36;
                pictureBoxPrefix.Image = imageListIcons.Images["Warning.ico"];
                pictureBoxURL.Image = imageListIcons.Images["Complete.ico"];    
            }
            else
            {
                // With no errors the message label is hidden, the button returns to Top 5 and both
                // icons show Complete.
                this.labelValid.Visible = false;
                this.buttonValid.Top = 5;

                pictureBoxPrefix.Image = imageListIcons.Images["Complete.ico"];
                pictureBoxURL.Image = imageListIcons.Images["Complete.ico"];    
            }
        }
        #endregion
    }
}
