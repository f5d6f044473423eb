/*
 * Lets the user pick a profile definition from the connection's definitions and enter a title for
 * the new profile. On construction the list is filled from the database, the last chosen
 * definition (stored per current user in document settings) is preselected, and the title box
 * takes that definition's title. OK or a double-click validates the title, stores the chosen ID
 * back into settings, raises DefinitionSelected with the definition and the trimmed title, and
 * then closes. Typing in the title box re-runs validation on each key release, so the error icon
 * tracks the text as it changes.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Profile
{
    internal partial class DefinitionListForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Subscribers receive the chosen definition and the entered title; the event is raised
        /// only after the title passes validation.
        /// </summary>
        public delegate void DefinitionSelectedHandler(object sender, DefinitionEventArgs args);
        public event DefinitionSelectedHandler DefinitionSelected;

        private void OnDefinitionSelected(DefinitionEventArgs args)
        {
            if (this.DefinitionSelected != null)
            {
                this.DefinitionSelected(this, args);
            }
        }

        private readonly TBConnection connection;
        private readonly ProfileDocumentPlugin plugin;

        private readonly string settingsKey;
        private readonly Dependency settingsDependency;

        public DefinitionListForm(ProfileDocumentPlugin plugin)
        {
            this.plugin = plugin;
            this.connection = plugin.Document.Connection;
            
            // Settings key and per-user scope shared by the read in InitDefinitionList and the
            // write in SelectDefinition; both must stay in step or the preselection is lost.
            this.settingsKey = "DefinitionListSelectedID";
            this.settingsDependency = Dependency.CurrentUser;

            // The controls must exist before the list, the title length and the error icon are set
            // up on them.
            this.InitializeComponent();
            InitDefinitionList();
            SetTitleTextBoxMaxLength();
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);
        }
        
        private void InitDefinitionList()
        {
            DefinitionDao<Definition> definitionDao = new DefinitionDao<Definition>(connection);
            List<Definition> definitions = definitionDao.LoadAll(false);
            // With no definitions the list stays empty and this method does not enable the title
            // box and OK button; the OK handlers also ignore a null selection.
            if (definitions.Count > 0)
            {
                // Get the previously selected ID, if any match for the definitions we found just now
                string readValue = plugin.Document.Settings.ReadString("Autodesk.Map.IM.Profile", settingsKey, settingsDependency);

                // Clearing first keeps a repeat call from listing definitions twice.
                this.definitionListBox.Items.Clear();
                Definition selectedDefinition = null;

                foreach (var definition in definitions)
                {
                    definitionListBox.Items.Add(definition);

                    // If several definitions share the stored ID, the last one wins; if none
                    // match, the first item is selected below.
                    if (definition.ID.Equals(readValue))
                        selectedDefinition = definition;
                }

                // Set before selecting, so the list box Text used below is the definition Title.
                this.definitionListBox.DisplayMember = "Title";
                this.definitionListBox.SelectedItem = 
                    selectedDefinition == null ? this.definitionListBox.Items[0] : selectedDefinition;

                // Setting SelectedItem also fires SelectedIndexChanged, which copies the same
                // text; this line sets it explicitly either way.
                this.profileTitleTextBox.Text = (this.definitionListBox as System.Windows.Forms.ListBox).Text;
                this.profileTitleTextBox.Enabled = true;
                this.okButton.Enabled = true;
            }            
        }

        private void SelectDefinition()
        {
            // An invalid title stops here: nothing is written to settings, no event is raised, and
            // the form stays open.
            if (!ValidateAndSetErrorProvider())
                return;

            var definition = this.definitionListBox.SelectedItem as Autodesk.Map.IM.Profile.API.Definition;
            plugin.Document.Settings.Write("Autodesk.Map.IM.Profile", settingsKey, settingsDependency, definition.ID.ToString());

            // The title is trimmed here, while validation checks the untrimmed text.
            DefinitionEventArgs args = new DefinitionEventArgs(this.definitionListBox.SelectedItem as Autodesk.Map.IM.Profile.API.Definition, this.profileTitleTextBox.Text.Trim());
            this.OnDefinitionSelected(args);
            // Closing after the event means handlers run while the form is still open.
            this.Close();
        }

        private void SetTitleTextBoxMaxLength()
        {
            string attributeName = ReflectionUtilities.GetPropertyName<Autodesk.Map.IM.Profile.API.Definition, string>(profileDef => profileDef.Title);
            // A missing maximum length gives 0, which a TextBox treats as no specific limit.
            int maxLength = this.connection.GetAttribute(typeof(Definition), attributeName).GetMaxLength() ?? 0;
            this.profileTitleTextBox.MaxLength = maxLength;
        }

        /// <summary>
        /// Returns true only when the title passes the database attribute rules and is not blank;
        /// each call sets or clears the error on the title box. Focus moves to the box only for an
        /// attribute-rule failure.
        /// </summary>
        private bool ValidateAndSetErrorProvider()
        {
            bool isValid = true;
            var attribute = AttributeCache.GetAttribute(this.connection, "TB_PROFILE_DEFINITION", "DEFINITION_TITLE");
            AttributeValidationResult titleValidationResult = attribute.IsValid(this.profileTitleTextBox.Text);

            if (titleValidationResult != AttributeValidationResult.Succeed)
            {
                this.errorProvider.SetError(this.profileTitleTextBox, attribute.GetValidationErrorMessage(titleValidationResult, true, true));
                this.profileTitleTextBox.Focus();
                isValid = false;
            }

            else if (this.profileTitleTextBox.Text.Trim().Length == 0)
            {
                this.errorProvider.SetError(this.profileTitleTextBox, Properties.Resources.ProfileTitleErrorMessage);
                isValid = false;
            }

            else
            {
                this.errorProvider.SetError(this.profileTitleTextBox, null);
            }
            
            return isValid;
        }

        public class DefinitionEventArgs : System.EventArgs
        {
            public Definition SelectedDefinition;
            public string ProfileTitle;

            public DefinitionEventArgs(Definition definition, string profileTitle)
            {
                this.SelectedDefinition = definition;
                this.ProfileTitle = profileTitle;
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (this.definitionListBox.SelectedItem != null)
                SelectDefinition();
        }

        private void definitionListBox_DoubleClick(object sender, System.EventArgs e)
        {
            if (this.definitionListBox.SelectedItem != null)
                SelectDefinition();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void helpButton_Click(object sender, System.EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_DefinitionListForm);
        }

        private void DefinitionListSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Choosing another definition overwrites any title the user already typed.
            this.profileTitleTextBox.Text = this.definitionListBox.Text;
        }

        private void ProfileTitleTextBoxKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            ValidateAndSetErrorProvider();
        }
    }
}
