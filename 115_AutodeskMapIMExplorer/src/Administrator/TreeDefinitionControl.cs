/*
 * Shows one TreeDefinition's ID, name and priority in a panel and writes each user edit back into
 * that object. As with the category editor, MainForm is set first to get the name length limit and
 * the Application used for warnings, then Definition fills the controls while the init flag stops
 * the handlers. A name already present in the owning TreeDefinitions list is not applied, and a
 * priority must parse as an integer from 0 to 99. Otherwise the box is reset to the stored value
 * after a warning.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using PictureBox = System.Windows.Forms.PictureBox;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Tools;
using Application = Autodesk.Map.IM.Forms.Application;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class TreeDefinitionControl : UserControl
    {
        private TreeDefinition definition;
        private Label lblDesktopIconName;
        private Label lblWebIconName;
        private Label lblPriority;
        private TextBox tbxPriority;
        /// <summary>
        /// True only while the Definition setter fills the controls; the handlers check it so that
        /// loading does not count as an edit.
        /// </summary>
        private bool init;
        private MainForm mainForm;
        private Label lblName;
        private TextBox tbxName;
        private Label lblID;
        private TextBox tbxID;
        private Label lblDesktopIcon;
        private PictureBox pbxDesktopIcon;
        private Label lblWecIbon;
        private PictureBox pbxWebIcon;
        private System.ComponentModel.Container components;

        public TreeDefinitionControl()
        {
            InitializeComponent();
        }

        private void SetControlChanged(Control control)
        {
            if (!init) control.BackColor = MainForm.ControlChangedColor;
        }

        private void tbxName_TextChanged(object sender, EventArgs e)
        {
            if (!init) {
                // When the definition sits in a TreeDefinitions collection that already contains
                // the typed text, the edit is dropped with no tint. The box keeps the text while
                // the object keeps its old name, and typing the definition's own current name back
                // in is also dropped.
                var definitionList = this.definition.Collection as TreeDefinitions;
                if (definitionList != null && definitionList.Contains(this.tbxName.Text)) return;
                SetControlChanged(this.tbxName);
                definition.Name = this.tbxName.Text;
            }
        }

        private void tbxPriority_TextChanged(object sender, EventArgs e)
        {
            if (!init) {
                try
                {
                    // Convert.ToInt32 throws FormatException for text such as "" or "abc" and
                    // OverflowException for values beyond the Int32 range; both land in the catch
                    // below.
                    var priority = Convert.ToInt32(this.tbxPriority.Text);
                    // Valid range is 0 to 99: "42" is accepted, while "100" and "-1" take the
                    // warning branch.
                    if (priority >= 0 && priority < 100)
                    {
                        // Only a real change is written and tinted, so the handler's own re-entry
                        // when the text is reset does nothing.
                        if (this.definition.Priority != priority)
                        {
                            this.definition.Priority = priority;
                            SetControlChanged(this.tbxPriority);
                        }
                    }
                    else
                    {
                        // The colour is captured and reapplied so the reset leaves the box's tint
                        // as it was before the warning.
                        var color = this.tbxPriority.BackColor;
                        this.Application.MessageBox(Resources.InvalidPriority, Resources.Warning);
                        // Restoring the text fires this handler again with the stored value, which
                        // passes the range check and equals Priority, so nothing more happens.
                        this.tbxPriority.Text = this.definition.Priority.ToString();
                        this.tbxPriority.BackColor = color;
                    }
                }
                catch (System.Exception)
                {
                    var color = this.tbxPriority.BackColor;
                    this.Application.MessageBox(Resources.InvalidIntegerFormat, Resources.Warning);
                    this.tbxPriority.Text = this.definition.Priority.ToString();
                    this.tbxPriority.BackColor = color;
                }
            }
        }

        private void SetNameMaxLength()
        {
            if (MainForm != null) {
                // Same lookup as for categories, for TreeDefinition.Name; a missing limit becomes
                // 0, the TextBox default maximum.
                tbxName.MaxLength = Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(MainForm.Document.Connection, typeof(TreeDefinition), ReflectionUtilities.GetPropertyName<TreeDefinition, string>(lengthTreeDefinition => lengthTreeDefinition.Name))) ?? 0;
            }
        }
                
        public TreeDefinition Definition
        {
            get { return definition; }
            set
            {
                definition = value;
                if (definition != null)
                {
                    // Raised before the text boxes are filled, because each assignment fires
                    // TextChanged; cleared once all three fields are loaded.
                    init = true;
                    this.tbxName.BackColor = SystemColors.Window;
                    // Clears any change tints left from the definition shown before.
                    this.tbxPriority.BackColor = SystemColors.Window;
                    this.pbxDesktopIcon.BackColor = SystemColors.Window;
                    this.pbxWebIcon.BackColor = SystemColors.Window;
                    this.tbxID.Text = definition.ID.ToString();
                    this.tbxName.Text = definition.Name;
                    this.tbxPriority.Text = definition.Priority.ToString();
                    init = false;
                }
            }
        }

        public MainForm MainForm
        {
            get { return mainForm; }
            set
            {
                // Setting the form recomputes the name length limit, so it should be set before
                // editing starts.
                mainForm = value;
                SetNameMaxLength();
            }
        }

        public Application Application
        {
            // Null until MainForm is set; the priority warnings are shown through it.
            get { return MainForm != null ? MainForm.Document.ApplicationObject : null; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeDefinitionControl));
            this.lblName = new System.Windows.Forms.Label();
            this.tbxName = new System.Windows.Forms.TextBox();
            this.lblID = new System.Windows.Forms.Label();
            this.tbxID = new System.Windows.Forms.TextBox();
            this.lblDesktopIcon = new System.Windows.Forms.Label();
            this.pbxDesktopIcon = new System.Windows.Forms.PictureBox();
            this.lblWecIbon = new System.Windows.Forms.Label();
            this.pbxWebIcon = new System.Windows.Forms.PictureBox();
            this.lblDesktopIconName = new System.Windows.Forms.Label();
            this.lblWebIconName = new System.Windows.Forms.Label();
            this.lblPriority = new System.Windows.Forms.Label();
            this.tbxPriority = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDesktopIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxWebIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbxName
            // 
            resources.ApplyResources(this.tbxName, "tbxName");
            this.tbxName.Name = "tbxName";
            this.tbxName.TextChanged += new System.EventHandler(this.tbxName_TextChanged);
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // tbxID
            // 
            this.tbxID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbxID, "tbxID");
            this.tbxID.Name = "tbxID";
            this.tbxID.ReadOnly = true;
            this.tbxID.TabStop = false;
            // 
            // lblDesktopIcon
            // 
            resources.ApplyResources(this.lblDesktopIcon, "lblDesktopIcon");
            this.lblDesktopIcon.Name = "lblDesktopIcon";
            // 
            // pbxDesktopIcon
            // 
            this.pbxDesktopIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbxDesktopIcon, "pbxDesktopIcon");
            this.pbxDesktopIcon.Name = "pbxDesktopIcon";
            this.pbxDesktopIcon.TabStop = false;
            // 
            // lblWecIbon
            // 
            resources.ApplyResources(this.lblWecIbon, "lblWecIbon");
            this.lblWecIbon.Name = "lblWecIbon";
            // 
            // pbxWebIcon
            // 
            this.pbxWebIcon.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbxWebIcon, "pbxWebIcon");
            this.pbxWebIcon.Name = "pbxWebIcon";
            this.pbxWebIcon.TabStop = false;
            // 
            // lblDesktopIconName
            // 
            resources.ApplyResources(this.lblDesktopIconName, "lblDesktopIconName");
            this.lblDesktopIconName.Name = "lblDesktopIconName";
            // 
            // lblWebIconName
            // 
            resources.ApplyResources(this.lblWebIconName, "lblWebIconName");
            this.lblWebIconName.Name = "lblWebIconName";
            // 
            // lblPriority
            // 
            resources.ApplyResources(this.lblPriority, "lblPriority");
            this.lblPriority.Name = "lblPriority";
            // 
            // tbxPriority
            // 
            resources.ApplyResources(this.tbxPriority, "tbxPriority");
            this.tbxPriority.Name = "tbxPriority";
            this.tbxPriority.TextChanged += new System.EventHandler(this.tbxPriority_TextChanged);
            // 
            // TreeDefinitionControl
            // 
            this.Controls.Add(this.lblPriority);
            this.Controls.Add(this.tbxPriority);
            this.Controls.Add(this.lblWebIconName);
            this.Controls.Add(this.lblDesktopIconName);
            this.Controls.Add(this.lblDesktopIcon);
            this.Controls.Add(this.pbxDesktopIcon);
            this.Controls.Add(this.lblWecIbon);
            this.Controls.Add(this.pbxWebIcon);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.tbxID);
            this.Name = "TreeDefinitionControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pbxDesktopIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxWebIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
