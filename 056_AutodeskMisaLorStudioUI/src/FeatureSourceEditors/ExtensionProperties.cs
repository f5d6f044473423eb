/*
 * Shows and edits one join extension of a feature source: its name, its primary feature class and
 * the read-only feature source path. Assigning Extension unhooks the previous extension's name box
 * from the command handler and its feature source's change event, hooks up the new one, then
 * refreshes the fields through UpdateProperties, which also reruns whenever an extension is added
 * to or removed from that feature source. Name edits go through a registered SetPropertyCommand
 * with a uniqueness validator, while feature class picks add their own command and then derive a
 * fresh unique name. JoinControl must be set before either edit happens, as both use it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [ToolboxItem(false)]
    public partial class ExtensionProperties : UserControl
    {
        private Extension extension;
        private JoinControl joinControl;

        // Keeps the feature source the handler was attached to, so it can be detached later
        private FeatureSource currentFeatureSource;

        public ExtensionProperties()
        {
            InitializeComponent();

            extension = null;
            joinControl = null;

            currentFeatureSource = null;
        }

        public Extension Extension
        {
            get
            {
                return extension;
            }
            set
            {
                // Teardown runs while extension still refers to the old object, so the old name
                // box is deregistered before the field is replaced.
                if (extension != null)
                {
                    DeregisterControls();
                    currentFeatureSource.FeatureSourceChanged -= new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                    currentFeatureSource = null;
                }

                extension = value;

                // A null value just leaves the control unhooked, and UpdateProperties then blanks
                // every field.
                if (extension != null)
                {
                    RegisterControls();
                    currentFeatureSource = extension.FeatureSource;
                    currentFeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                }

                UpdateProperties();
            }
        }

        public JoinControl JoinControl
        {
            get
            {
                return this.joinControl;
            }
            set
            {
                this.joinControl = value;
            }
        }

        /// <summary>
        /// The combo list is rebuilt on every call from the editor's current feature classes, so a
        /// class added to or removed from the resource shows up after the next extension change.
        /// </summary>
        void UpdateProperties()
        {
            if (extension != null)
            {
                comboBoxPrimaryFeatureClass.Items.Clear();
                List<FeatureClass> baseFeatureClasses = FeatureSourceEditor.FindFeatureSourceEditor(this).GetCurrentResourceFeatureClasses(null, true);

                if (baseFeatureClasses != null)
                {
                    foreach (FeatureClass featureClass in baseFeatureClasses)
                    {
                        comboBoxPrimaryFeatureClass.Items.Add(featureClass.QualifiedName);
                    }
                }

                string newText = (extension.Name == null ? string.Empty : extension.Name);
                // Text is written only when it differs, so a refresh leaves a box that already
                // holds the right value alone.
                if (textBoxExtensionName.Text != newText)
                {
                    textBoxExtensionName.Text = newText;
                }

                newText = (extension.FeatureClass == null ? string.Empty : extension.FeatureClass);
                // Setting Text on this drop-down list can raise SelectedIndexChanged, but the
                // handler then finds FeatureClass equal to the text and adds no undo command.
                if (comboBoxPrimaryFeatureClass.Text != newText)
                {
                    comboBoxPrimaryFeatureClass.Text = newText;
                }

                // ResourceInfo is not available until resource is saved in site
                string newFeatureSource = string.Empty;
                {
                    ResourceInfo resourceInfo = FeatureSourceEditor.FindFeatureSourceEditor(this).ResourceInfo;
                    if (resourceInfo != null)
                    {
                        // For example a FullName of Parcels gives Parcels.FeatureSource; with no
                        // ResourceInfo the box is cleared to an empty string.
                        newFeatureSource = resourceInfo.FullName + "." + ResourceType.FeatureSource.ToString();
                    }
                    if (textBoxPrimaryFeatureSource.Text != newFeatureSource)
                    {
                        textBoxPrimaryFeatureSource.Text = newFeatureSource;
                    }
                }
            }
            else
            {
                comboBoxPrimaryFeatureClass.Items.Clear();
                textBoxExtensionName.Text = string.Empty;
                comboBoxPrimaryFeatureClass.Text = string.Empty;
                textBoxPrimaryFeatureSource.Text = string.Empty;
            }
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Other change types are ignored, so edits to the feature source that do not add or
            // remove an extension leave these fields as they are.
            if (arg.ChangeType == FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded || arg.ChangeType == FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved)
            {
                UpdateProperties();
            }
        }

        #region Property Handlers

        /// <summary>
        /// A name is rejected only if another extension already uses it; keeping the extension's
        /// own current name passes. Rejection shows a message and then throws instead of returning
        /// a value, and null is passed through.
        /// </summary>
        object ExtensionNameValidator(string text)
        {
            if (text != null &&
                !this.JoinControl.IsUniqueExtensionName(text) &&
                text != Extension.Name)
            {
                string message = string.Format(LocalizedStrings.GetString("JoinControl.NameAreadyInUse"), text);
                MessageBox.Show(this.ParentForm, message);
                throw new System.Exception();
            }
            return text;
        }

        #endregion Property Handlers

        #region Register/Deregister Controls

        void RegisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            // The validator is passed as the converter, so every typed name is checked before the
            // Name command is built.
            commandHandler.RegisterTextBoxControl(
                textBoxExtensionName,
                new SetPropertyCommand(this.extension, "Name", LocalizedStrings.GetString("Join.ExtensionProperties.UndoExtensionNameChange")),
                new CommandHandler.TextBoxConverter(ExtensionNameValidator));
        }

        void DeregisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            commandHandler.DeregisterControl(textBoxExtensionName);
        }

        #endregion Register/Deregister Controls

        #region UI Event Handlers

        private void comboBoxPrimaryFeatureClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            // The Executing check keeps a selection change made while a command runs, such as an
            // undo or redo, from adding a second command.
            if (Extension.FeatureClass != comboBoxPrimaryFeatureClass.Text &&
                !commandHandler.Executing)
            {
                commandHandler.AddCommand(new SetPropertyCommand(this.extension, "FeatureClass", comboBoxPrimaryFeatureClass.Text, LocalizedStrings.GetString("Join.ExtensionProperties.UndoFeatureClassChange")));
                UpdateExtensionName();
            }
        }

        private void ExtensionProperties_Resize(object sender, EventArgs e)
        {
            int newWidth, width;
            // The group box never gets narrower than the name box's offset plus the minimum field
            // width and right margin, so the fields keep at least their minimum width.
            newWidth = textBoxExtensionName.Location.X - groupBoxExtension.Location.X + MisaLorStudio.MinTextFieldWidth + MisaLorStudio.TextFieldRightMargin;
            groupBoxExtension.Width = Math.Max(newWidth, this.Width-5);

            // All three fields share one width, for example with a 400 wide control, a 10 margin
            // and the box at 120: the group is 395 and the fields 265, unless that exceeds
            // MaxTextFieldWidth.
            width = groupBoxExtension.Width - MisaLorStudio.TextFieldRightMargin - textBoxExtensionName.Location.X;
            if (width > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth;

            textBoxExtensionName.Width = width;
            comboBoxPrimaryFeatureClass.Width = width;
            textBoxPrimaryFeatureSource.Width = width;
        }

        void UpdateExtensionName()
        {
            // Generate a name based on FeatureClass name
            string baseName, name;

            string featureClass = Extension.FeatureClass;
            // Only the text after the first colon is kept, so Schema:Parcels gives Parcels, and a
            // name with no colon is used whole.
            int index = featureClass.IndexOf(":");
            if (index != -1)
            {
                baseName = featureClass.Substring(index + 1);
            }
            else
            {
                baseName = featureClass;
            }
            name = string.Format(LocalizedStrings.GetString("JoinControlTree.JoinName"), baseName);

            //Make sure it is unique
            name = this.JoinControl.GenerateUniqueExtensionName(name);

            // The generated name is written to both the box and the extension directly, not
            // through a command.
            textBoxExtensionName.Text = name;
            Extension.Name = name;
        }

        #endregion UI Event Handlers
    }
}
