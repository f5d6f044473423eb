using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Profile.Properties;
using Autodesk.Map.IM.Util.Help;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Profile
{
    internal partial class ProfileListForm : Form
    {
        #region Members

        private ProfileDocumentPlugin plugin;

        private readonly string FIDColumnName;
        private readonly string TitleColumnName;
        private readonly string HasProfileFeaturesGroupName;
        private readonly string WithoutProfileFeaturesGroupName;

        #endregion

        #region Constructor

        /// <summary>
        /// The primary constructor for ProfileListForm
        /// </summary>
        /// <param name="plugin">Reference to a plugin object.</param>
        public ProfileListForm(ProfileDocumentPlugin plugin)
        {
            this.plugin = plugin;

            // The list view is created by InitializeComponent, so this call has to come before any
            // column or group is added to it.
            InitializeComponent();

            FIDColumnName = Resources.FIDColumnName;
            TitleColumnName = Resources.TitleColumnName;

            HasProfileFeaturesGroupName = Resources.HasProfileFeaturesGroupName;
            WithoutProfileFeaturesGroupName = Resources.WithoutProfileFeaturesGroupName;

            profileListView.Columns.Add(FIDColumnName);
            profileListView.Columns.Add(TitleColumnName);

            // Each group uses its resource caption as both key and header. Items look their group
            // up by that key, so the two captions must differ or both names resolve to the first
            // group.
            profileListView.Groups.Add(HasProfileFeaturesGroupName, HasProfileFeaturesGroupName);
            profileListView.Groups.Add(WithoutProfileFeaturesGroupName, WithoutProfileFeaturesGroupName);

            InitProfileList();
        }

        #endregion

        #region Member functions

        private void InitProfileList()
        {
            this.Cursor = Cursors.WaitCursor;

            profileListView.Items.Clear();

            List<Profile.API.Profile> profiles = Profile.API.Profile.GetAllProfiles(plugin.Document.Connection);

            foreach (Profile.API.Profile profile in profiles)
            {
                ListViewItem newItem = new ListViewItem(new string[] { profile.FID.ToString(), profile.Title });
                newItem.Tag = profile;

                // A profile without drawn geometry goes into the second group; the list still
                // shows it and it can still be picked.
                if (profile.Geometry != null)
                {
                    newItem.Group = profileListView.Groups[HasProfileFeaturesGroupName];
                }
                else
                {
                    newItem.Group = profileListView.Groups[WithoutProfileFeaturesGroupName];
                }

                profileListView.Items.Add(newItem);
            }

            // The title column takes the rest of the list width, less 8 pixels of margin. For
            // example, a 400-pixel list with a 60-pixel FID column gives a 332-pixel title column.
            // It is set once per load and does not follow later resizing.
            profileListView.Columns[1].Width = profileListView.Width - profileListView.Columns[0].Width - 8;

            // The OK button is switched on only when at least one profile exists, and the first
            // row is preselected. With an empty list the button keeps the state from the designer
            // resources.
            if (profileListView.Items.Count > 0)
            {
                profileListView.Items[0].Selected = true;
                this.okButton.Enabled = true;
            }

            this.Cursor = Cursors.Default;
        }

        #endregion

        #region Event handles

        private void okButton_Click(object sender, EventArgs e)
        {
            // The event is raised before Close, so handlers run while the dialog is still open.
            SelectProfile();
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void profileListView_DoubleClick(object sender, EventArgs e)
        {
            SelectProfile();
            this.Close();
        }

        private void SelectProfile()
        {
            // With no selected row, OK and double-click just close the dialog without raising
            // ProfileSelected.
            if (profileListView.SelectedItems.Count > 0)
            {
                object tag = profileListView.SelectedItems[0].Tag;

                // Every tag set in InitProfileList is a Profile. A tag of any other type would
                // reach handlers as a null profile.
                ProfileSelectedEventArgs profileArgs = new ProfileSelectedEventArgs(tag as Profile.API.Profile);

                this.OnProfileSelected(profileArgs);
            }
        }

        #endregion

        #region ProfileSelected event and related stuff
        
        /// <summary>
        /// Delegate used to determined profile selected
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="args">Profile information</param>
        public delegate void ProfileSelectedHandler(object sender, ProfileSelectedEventArgs args);
        
        /// <summary>
        /// This event gets fired when a profile has been selected in the list.
        /// </summary>
        public event ProfileSelectedHandler ProfileSelected;
        
        /// <summary>
        /// This is the event arguments for the ProfileSelected event and also the wrapper object
        /// for the selected profile.
        /// </summary>
        public class ProfileSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// A reference to selected profile.
            /// </summary>
            public Profile.API.Profile selectedProfile;

            /// <summary>
            /// initializes a new instance of profileSelectedEventArgs.
            /// </summary>
            /// <param name="feature">A reference to the Profile that tells the profile dialog that the user want to export profile data for</param>
            public ProfileSelectedEventArgs(Profile.API.Profile feature)
            {
                selectedProfile = feature;
            }

        }

        /// <summary>
        /// Fire event ProfileSelected
        /// </summary>
        /// <param name="args">args</param>
        private void OnProfileSelected(ProfileSelectedEventArgs args)
        {
            if (ProfileSelected != null)
            {
                ProfileSelected(this, args);
            }
        }
        #endregion



        private void helpButton_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_ProfileListForm);
        }
    }
}
