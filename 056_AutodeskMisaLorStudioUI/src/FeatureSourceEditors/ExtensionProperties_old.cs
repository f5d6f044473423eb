/*
 * Edits an extension of a feature source: its name, its primary feature class chosen from the
 * current resource's classes, and a read-only path of the primary feature source. Assigning
 * Extension swaps the event subscription and the name-box registration, then refreshes every
 * field, and ExtensionUpdated events refresh them again. Name edits go through the command handler
 * with a validator that asks the JoinControl_old for uniqueness. Picking a feature class adds an
 * undoable command and then derives a fresh unique name from that class. Both paths call into
 * JoinControl, so it has to be set before the user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ExtensionProperties_old : System.Windows.Forms.UserControl
    {
        Extension extension;
        JoinControl_old joinControl;
        /// <summary>
        /// The source the handler was attached to, kept so the setter unsubscribes from that same
        /// object.
        /// </summary>
        FeatureSource currentFeatureSource;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxExtension;
        private System.Windows.Forms.ComboBox comboBoxPrimaryFeatureClass;
        private System.Windows.Forms.Label labelPrimaryFeatureClass;
        private System.Windows.Forms.TextBox textBoxExtensionName;
        private System.Windows.Forms.Label labelExtensionName;
        private System.Windows.Forms.TextBox textBoxPrimaryFeatureSource;
        private System.Windows.Forms.Label labelPrimaryFeatureSource;
        private System.Windows.Forms.Label label1;

        public ExtensionProperties_old()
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
                // The name box is unregistered and the handler removed while the previous
                // extension is still set, before the field is replaced.
                if (extension != null)
                {
                    DeregisterControls();
                    currentFeatureSource.FeatureSourceChanged -= new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                    currentFeatureSource = null;
                }
                extension = value;
                if (extension != null)
                {
                    RegisterControls();
                    currentFeatureSource = extension.FeatureSource;
                    currentFeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                }
                
                UpdateProperties();
            }
        }

        public JoinControl_old JoinControl
        {
            get
            {
                return joinControl;
            }
            set
            {
                joinControl = value;
            }
        }

        private void UpdateProperties()
        {
            if (extension != null)
            {
                // The class list is rebuilt on every refresh from the enclosing editor's current
                // resource, so an enclosing FeatureSourceEditor is needed whenever an extension is
                // set.
                this.comboBoxPrimaryFeatureClass.Items.Clear();
                
                List<FeatureClass> primaryFCs = FeatureSourceEditor.FindFeatureSourceEditor(
                    this).GetCurrentResourceFeatureClasses(null, true);
                if (primaryFCs != null)
                {
                    foreach (FeatureClass fc in primaryFCs)
                    {
                        comboBoxPrimaryFeatureClass.Items.Add(fc.QualifiedName);
                    }
                }

                // A null name or class shows as empty. Each box is written only when its text
                // differs, so an unchanged value raises no change event.
                string name = extension.Name == null ? string.Empty
                                                   : extension.Name;

                if (this.textBoxExtensionName.Text != name)
                    this.textBoxExtensionName.Text = name;

                string featClass = extension.FeatureClass == null ? string.Empty
                                                 : extension.FeatureClass;

                // Setting Text on this drop-down list selects the matching item and can raise
                // SelectedIndexChanged. Its handler then finds the class unchanged and adds no
                // command.
                if (this.comboBoxPrimaryFeatureClass.Text != featClass)
                    this.comboBoxPrimaryFeatureClass.Text = featClass;

                string resPath = string.Empty;
                ResourceInfo fsresinfo =
                    FeatureSourceEditor.FindFeatureSourceEditor(this).ResourceInfo;

                if (fsresinfo != null)
                {
                    // For example, a FullName of Roads gives Roads.FeatureSource; without resource
                    // info the box is blank.
                    resPath = (fsresinfo.FullName + "." + ResourceType.FeatureSource.ToString());
                }

                if (this.textBoxPrimaryFeatureSource.Text != resPath)
                    this.textBoxPrimaryFeatureSource.Text = resPath;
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
            switch (arg.ChangeType)
            {
                // Other change types, including calculation changes, leave these fields alone.
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated:
                    UpdateProperties();
                    break;
            }
        }

        private object ExtensionNameValidator(string text)
        {
            // Null passes through. A name already used by another extension is refused with a
            // message box and an exception, while the extension's own current name is accepted.
            if (text != null)
            {
                if (!joinControl.IsUniqueExtensionName(text) && (text != Extension.Name))
                {
                    string strInfo = string.Format(LocalizedStrings.GetString("JoinControl.NameAreadyInUse"), text);
                    MessageBox.Show(ParentForm, strInfo);
                    throw new Exception();
                }
            }
            return text;
        }

        private void RegisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            // Name edits become undoable SetPropertyCommand calls, each first passed through
            // ExtensionNameValidator.
            ch.RegisterTextBoxControl(textBoxExtensionName, 
            new SetPropertyCommand(extension, "Name", LocalizedStrings.GetString("Join.ExtensionProperties.UndoExtensionNameChange")),
            ExtensionNameValidator);
        }

        private void DeregisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ch.DeregisterControl(this.textBoxExtensionName);
        }

        private void comboBoxPrimaryFeatureClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            // Skips when the class is unchanged or while the command handler is executing a
            // command, so a change the handler makes itself adds no second command and no rename.
            if ((this.Extension.FeatureClass != comboBoxPrimaryFeatureClass.Text) && (!ch.Executing))
            {
                ch.AddCommand(new SetPropertyCommand(extension, "FeatureClass", comboBoxPrimaryFeatureClass.Text, LocalizedStrings.GetString("Join.ExtensionProperties.UndoFeatureClassChange")));
                UpdateExtensionName();
            }
        }

        private void ExtensionProperties_Resize(object sender, EventArgs e)
        {
            int width;
            int textFieldWidth;

            // Size the group box to the width of the scrollable client area
            //
            Point labelLoc = textBoxExtensionName.Location;
            width = labelLoc.X - groupBoxExtension.Location.X
                + MisaLorStudio.MinTextFieldWidth
                + MisaLorStudio.TextFieldRightMargin;

            // Same rule as the name field's minimum: for example, with this control 400 wide the
            // group box gets at least 395.
            groupBoxExtension.Width = Math.Max(width, Width - 5);

            // Size the text boxes so that they align
            //
            textFieldWidth = groupBoxExtension.Width - MisaLorStudio.TextFieldRightMargin - textBoxExtensionName.Location.X;

            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;

            // All three fields share one width so their right edges line up.
            textBoxExtensionName.Width = textFieldWidth;
            comboBoxPrimaryFeatureClass.Width = textFieldWidth;
            textBoxPrimaryFeatureSource.Width = textFieldWidth;
        }

        private void UpdateExtensionName()
        {
            string Name;
            string FeatureClass = Extension.FeatureClass;
            // Drops everything up to the first colon: a class of Schema:Parcels yields Parcels,
            // and a class without a colon is used whole. The result fills the localized join-name
            // template and is then made unique by the join control.
            int i = FeatureClass.IndexOf(":");
            if (i != -1)
            {
                Name = FeatureClass.Substring(i + 1);
            }
            else
            {
                Name = FeatureClass;
            }
            Name = string.Format(LocalizedStrings.GetString("JoinControlTree.JoinName"), Name);

            Name = joinControl.GenerateUniqueExtensionName(Name);
            // The box and the extension both get the name directly, outside the command handler.
            textBoxExtensionName.Text = Name;
            Extension.Name = Name;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtensionProperties_old));
            this.groupBoxExtension = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelPrimaryFeatureSource = new System.Windows.Forms.Label();
            this.textBoxPrimaryFeatureSource = new System.Windows.Forms.TextBox();
            this.textBoxExtensionName = new System.Windows.Forms.TextBox();
            this.labelExtensionName = new System.Windows.Forms.Label();
            this.comboBoxPrimaryFeatureClass = new System.Windows.Forms.ComboBox();
            this.labelPrimaryFeatureClass = new System.Windows.Forms.Label();
            this.groupBoxExtension.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxExtension
            // 
            this.groupBoxExtension.Controls.Add(this.label1);
            this.groupBoxExtension.Controls.Add(this.labelPrimaryFeatureSource);
            this.groupBoxExtension.Controls.Add(this.textBoxPrimaryFeatureSource);
            this.groupBoxExtension.Controls.Add(this.textBoxExtensionName);
            this.groupBoxExtension.Controls.Add(this.labelExtensionName);
            this.groupBoxExtension.Controls.Add(this.comboBoxPrimaryFeatureClass);
            this.groupBoxExtension.Controls.Add(this.labelPrimaryFeatureClass);
            resources.ApplyResources(this.groupBoxExtension, "groupBoxExtension");
            this.groupBoxExtension.Name = "groupBoxExtension";
            this.groupBoxExtension.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Name = "label1";
            // 
            // labelPrimaryFeatureSource
            // 
            resources.ApplyResources(this.labelPrimaryFeatureSource, "labelPrimaryFeatureSource");
            this.labelPrimaryFeatureSource.Name = "labelPrimaryFeatureSource";
            // 
            // textBoxPrimaryFeatureSource
            // 
            resources.ApplyResources(this.textBoxPrimaryFeatureSource, "textBoxPrimaryFeatureSource");
            this.textBoxPrimaryFeatureSource.Name = "textBoxPrimaryFeatureSource";
            this.textBoxPrimaryFeatureSource.ReadOnly = true;
            // 
            // textBoxExtensionName
            // 
            resources.ApplyResources(this.textBoxExtensionName, "textBoxExtensionName");
            this.textBoxExtensionName.Name = "textBoxExtensionName";
            // 
            // labelExtensionName
            // 
            resources.ApplyResources(this.labelExtensionName, "labelExtensionName");
            this.labelExtensionName.Name = "labelExtensionName";
            // 
            // comboBoxPrimaryFeatureClass
            // 
            resources.ApplyResources(this.comboBoxPrimaryFeatureClass, "comboBoxPrimaryFeatureClass");
            this.comboBoxPrimaryFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrimaryFeatureClass.FormattingEnabled = true;
            this.comboBoxPrimaryFeatureClass.Name = "comboBoxPrimaryFeatureClass";
            this.comboBoxPrimaryFeatureClass.Sorted = true;
            this.comboBoxPrimaryFeatureClass.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrimaryFeatureClass_SelectedIndexChanged);
            // 
            // labelPrimaryFeatureClass
            // 
            resources.ApplyResources(this.labelPrimaryFeatureClass, "labelPrimaryFeatureClass");
            this.labelPrimaryFeatureClass.Name = "labelPrimaryFeatureClass";
            // 
            // ExtensionProperties_old
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxExtension);
            this.Name = "ExtensionProperties_old";
            this.Resize += new System.EventHandler(this.ExtensionProperties_Resize);
            this.groupBoxExtension.ResumeLayout(false);
            this.groupBoxExtension.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
