/*
 * Adds a document context-menu item and a registered command that open one profile manager form
 * per plugin. It also denies cloning of any feature class under the PROFILE topic and its child
 * topics, and redirects an Info dialog request for profile member rows to the dialog of their
 * parent feature class. Loading registers the command and subscribes to edit-mode and connection
 * events, and Unloading reverses each of these and closes the form. The form field is shared:
 * LaunchProfileManager creates or activates it, edit-mode changes and unloading close it, and the
 * Info handler reuses its ProfileManager when one exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Profile.BackEnd;
using Autodesk.Map.IM.Profile.Properties;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Autodesk.Map.IM.Profile
{
    /// <summary>
    /// Summary description for ProfilePlugin.
    /// </summary>
    public class ProfileDocumentPlugin : DocumentPlugIn
    {
        /// <summary>
        /// Null or disposed means no form is showing, and LaunchProfileManager then builds a new
        /// one.
        /// </summary>
        private ProfileManagerForm managerFormField;

        public MenuItem launchProfileManagerMenuItem = new MenuItem();
        public MenuItem MiSeparator = new MenuItem();

        public ProfileDocumentPlugin()
        {
            // Only event wiring happens here; the command and connection handlers are attached
            // later, when Load fires.
            InitMenus += ProfilePlugin_InitMenus;
            Info += ProfilePlugin_Info;
            Load += Loading;
            Unload += Unloading;
        }

        /// <summary>
        /// Leaves e.Allowed as it is, so this handler never blocks a backward extract.
        /// </summary>
        private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            ////everyting ok for clone
        }

        /// <summary>
        /// when we clone/copy fcs in profile dm, need to check it it's valid.
        /// only the [topic]profile member fc isn't valid.
        /// </summary>
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // Once an earlier handler has denied cloning, the denial stands and the topic check is
            // skipped.
            if(!e.Allowed)
                return;
            List<Topic> topics = new List<Topic>();
            List<string> topicNames = new List<string>();
            topicNames.Add("PROFILE");
            foreach (string topicName in topicNames)
            {
                // A null lookup result means the model has no such topic, and nothing is added for
                // it.
                Topic topic = Document.Connection.Topics[topicName];
                if(topic != null)
                {
                    topics.Add(topic);
                    topics.AddRange(topic.ChildTopics);
                }
            }
            foreach (Topic topic in topics)
            {
                // Denies cloning and stops at the first match, so any feature class whose parent
                // topic is PROFILE or one of its ChildTopics cannot be cloned.
                if(e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;  
                }
            }
        }

        private void Loading(object sender, EventArgs e)
        {
            var cmdRegistry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (cmdRegistry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            // Registered under the document name, so Unloading must unregister the same name and
            // document pair.
            cmdRegistry.Register("TBPROFILEMANAGEROPEN", Document.Name, LaunchProfileManager);

            Application.EditModeChanged += Application_EditModeChanged;
            Document.Connection.ExtractBackwardAllowed += Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed += Connection_CloningAllowed;
        }

        private void Unloading(object sender, EventArgs e)
        {
            var cmdRegistry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (cmdRegistry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }

            cmdRegistry.Unregister("TBPROFILEMANAGEROPEN", Document.Name);

            // Closes any open form so that it does not outlive the unloaded document.
            if(managerFormField != null)
                managerFormField.Close();

            // Removes exactly the handlers that Loading added.
            Application.EditModeChanged -= Application_EditModeChanged;
            Document.Connection.ExtractBackwardAllowed -= Connection_ExtractBackwardAllowed;
            Document.Connection.CloningAllowed -= Connection_CloningAllowed;
        }

        void Application_EditModeChanged(object sender, EventArgs e)
        {
            // Closing fires the Closed handler, which disposes the form, so the next launch
            // creates a fresh one.
            if (managerFormField != null)
                managerFormField.Close();
        }

        private void ProfilePlugin_Info(object sender, InfoEventArgs e)
        {
            // The lookup uses the active document's connection, not this plugin's Document.
            var connection = Application.Documents.Active.Connection;
            FeatureClass fc = connection.FeatureClasses[e.DialogName];

            if (fc == null)
                return;

            //shouldn't allow open profile axis/ profile/material lists row
            if (!string.Equals(fc.Name, "TB_PROFILE_AXIS", StringComparison.InvariantCultureIgnoreCase) && !string.Equals(fc.Name, "TB_PROFILE", StringComparison.InvariantCultureIgnoreCase))
            {
                // Takes the parent of the first relation whose child table is this feature class;
                // when no relation matches, nothing is redirected.
                FeatureClass parentFeatureClass = null;
                foreach (Relation relation in connection.Relations)
                {
                    if (relation.ChildTableName == fc.Name)
                    {
                        parentFeatureClass = relation.ParentFeatureClass;
                        break;
                }
                }
                //only fid_parent relation can launch profile dialog
                if (parentFeatureClass != null)
                {
                // Only the rows selected by the event's filter are examined.
                FeatureList featureList = fc.GetFeatures(false, e.Filter);
                    ProfileManager PM;
                    // Reuses the open form's manager; otherwise a new one is built for this lookup
                    // only.
                    if (managerFormField != null)
                        PM = managerFormField.ProfileManager;
                    else
                        PM = new ProfileManager(Document);

                    List<long> fids = new List<long>();
                    foreach (Feature profilement in featureList)
                    {
                        // A row counts only if it belongs to a profile and has a non-null
                        // FID_PARENT. Several rows sharing one parent add that id more than once.
                        if (PM.BelongToSomeProfile(profilement) && !profilement.Attributes.IsDBNull("FID_PARENT"))
                        {
                            fids.Add(profilement.Attributes["FID_PARENT"].ValueLong);
                        }
                    }

                    if (fids.Count > 0)
                    {
                        // Opens the parent dialog on the collected ids, then empties the requested
                        // dialog name and filter in the event.
                        Document.OpenDialog(parentFeatureClass.Name, fids.ToArray(), true);
                        e.DialogName = "";
                        e.Filter = "";
                    }
                }
            }
        }

        private void ProfilePlugin_InitMenus(object sender, MenusEventArgs e)
        {
            Menu menu = e.Menus.Item(DocumentContextMenuType.Document);

            menu.MenuItems.Add(this.launchProfileManagerMenuItem, Resources.ProfileManagerMenuText);
            launchProfileManagerMenuItem.Click += 
                launchProfileManagerMenuItem_Click;

            menu.MenuItems.Add(this.MiSeparator, "-");
        }

        private void launchProfileManagerMenuItem_Click(object sender, MenuItemClickEventArgs e)
        {
           LaunchProfileManager();
        }

        public void LaunchProfileManager(params object[] args)
        {
            // In admin preview the user gets a message and no form is created.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // Returns without a message when the map reports no connection.
            if (!Document.Map.IsConnected(true))
            {
                return;
            }

            // The active connection must contain data model code 2.10.0; otherwise an information
            // box is shown and no form opens.
            DMCodeNumber dmCode = new DMCodeNumber("2.10.0");
            if (!Application.Documents.Active.Connection.DataModelCodes.ContainsKey(dmCode))
            {
                MessageBox.Show(Resources.DataModelNotCreatedPromptMessage, Resources.DataModelNotCreatedCaption,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            // Builds a form when none exists or the last one was disposed. The Closed handler
            // disposes each form, so a closed form is never reused.
            if (managerFormField == null
                || managerFormField.IsDisposed)
            {
                managerFormField = new ProfileManagerForm(this);
                managerFormField.Closed += (sender, e) =>
                    {
                        ((IDisposable)sender).Dispose();
                    };
                managerFormField.Launch();
            }
            else
            {
                // Make sure this is brought "upfront".
                managerFormField.Activate();
            }
        }

        /// <summary>
        /// The plugin is offered only when the document's connection is in enterprise mode.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
                var document = Document;
                return document.Connection.EnterpriseMode;
            }
        }
    }
}
