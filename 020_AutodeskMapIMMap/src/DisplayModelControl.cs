/*
 * A user control for two display model settings: a repository base folder and one of three drawing
 * options chosen with radio buttons. Through the browse button, a new folder takes effect only
 * after the user answers Yes to a warning box. An accepted folder sets the PathChanged flag and
 * becomes the last valid path. DrawingOptions maps the checked button to and from a
 * DrawingOptionsTypes value, falling back to Close. InitializeWorkMode hides the Close choice
 * outside enterprise mode and relabels the other two.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Map
{
    public class DisplayModelControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label lblRepositoryBasePath;
        private System.Windows.Forms.TextBox textRepositoryBasePath;
        private System.Windows.Forms.RadioButton radioButton_ReuseDrawings;
        private System.Windows.Forms.RadioButton radioButton_KeepDrawings;
        private System.Windows.Forms.RadioButton radioButton_CloseDrawings;
        private System.Windows.Forms.Label label_KeepDrawings;
        private System.Windows.Forms.Label label_DrawingOptions;
        private System.Windows.Forms.Label label_ReuseDrawings;
        private System.Windows.Forms.Label label_CloseDrawings;
        private TableLayoutPanel tableLayoutPanel1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set when the browser applies a new path. The owning page reads it through PathChanged to
        /// decide whether the path must be written back.
        /// </summary>
        private bool pathChanged = false;
        /// <summary>
        /// Passed to the folder dialog as its description. Stays null until FileBrowserCaption is
        /// set.
        /// </summary>
        private string fileBrowserCaption;
        /// <summary>
        /// Fallback text restored when the path check fails. It is updated by the
        /// RepositoryBasePath setter and by a confirmed browse.
        /// </summary>
        private string lastValidRepositoryBasePath = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayModelControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set the ground property title.
        /// </summary>
        public string Title
        {
            set
            {
                groupBoxMain.Text = value;
            }
        }
        /// <summary>
        /// Set the dialog caption after browser button is clicked.
        /// </summary>
        public string FileBrowserCaption
        {
            set
            {
                this.fileBrowserCaption = value;
            }
        }

        /// <summary>
        /// Get or set whether the repository path has changed.
        /// </summary>
        public bool PathChanged
        {
            get
            {
                return pathChanged;
            }
            set
            {
                pathChanged = value;
            }
        }

        /// <summary>
        /// Get or set the ground repository path.
        /// </summary>
        public string RepositoryBasePath
        {
            get
            {
                return textRepositoryBasePath.Text;
            }
            set
            {
                textRepositoryBasePath.Text = value;
                // An outside assignment also becomes the fallback for the character check. This
                // setter leaves pathChanged as it is.
                lastValidRepositoryBasePath = value;
            }
        }

        /// <summary>
        /// Gets or sets Drawing Options
        /// </summary>
        public Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes DrawingOptions
        {
            get
            {
                // If no button is checked, the result falls back to Close, the same
                // default the setter uses.
                if (radioButton_CloseDrawings.Checked)
                    return Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Close;
                else if (radioButton_KeepDrawings.Checked)
                    return Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Keep;
                else if (radioButton_ReuseDrawings.Checked)
                    return Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Reuse;
                else
                    return Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Close;
            }
            set
            {
                // Values outside the three known members check Close, matching the getter's
                // fallback. Checking one button unchecks the others, since all three share the
                // same table layout parent.
                switch (value)
                {
                    case Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Close:
                        radioButton_CloseDrawings.Checked = true;
                        break;
                    case Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Keep:
                        radioButton_KeepDrawings.Checked = true;
                        break;
                    case Autodesk.Map.IM.Display.Settings.DrawingOptionsTypes.Reuse:
                        radioButton_ReuseDrawings.Checked = true;
                        break;
                    default:
                        radioButton_CloseDrawings.Checked = true;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Initialize widgets depending on EnterpriseMode.
        /// </summary>
        /// <param name="enterpriseMode">If true, eveything remains as it is. Otherelise some widgets are switched to disabled. 
        /// The Close Drawings option is not available in MisaLor desktop release due to limitation with respect of switching repositories.</param>
        public void InitializeWorkMode(bool enterpriseMode)
        {
            // In enterprise mode all three options stay as designed.
            if (enterpriseMode)
                return;
            else
            {
                // After the first call hides Close, this test fails, so a second call changes
                // nothing.
                if (radioButton_CloseDrawings.Visible)
                {
                    radioButton_CloseDrawings.Visible = false;
                    label_CloseDrawings.Visible = false;
                    int _c = radioButton_KeepDrawings.Location.Y - radioButton_CloseDrawings.Location.Y;
                    // Keep and its label take the locations that Close and its label had.
                    radioButton_KeepDrawings.Location = radioButton_CloseDrawings.Location;
                    // Keep and Reuse get their texts from the SQLite resource strings in place of
                    // the designer texts.
                    radioButton_KeepDrawings.Text = Properties.Resources.SQLiteKeepDrawingsRadioButtonText;
                    label_KeepDrawings.Location = label_CloseDrawings.Location;
                    label_KeepDrawings.Text = Properties.Resources.SQLiteKeepDrawingsLabelText;
                    radioButton_ReuseDrawings.Text = Properties.Resources.SQLiteReuseDrawingsRadioButtonText;
                    label_ReuseDrawings.Text = Properties.Resources.SQLiteReuseDrawingsLabelText;
                }
            }
        }
        
        /// <summary>
        /// Bring up folder browser dialog on browser button>
        /// </summary>
        private void buttonBrowse_Click(object sender, System.EventArgs e)
        {
            // The dialog opens at the current path. Cancel, or picking the same folder, leaves
            // text, flag and fallback untouched.
            FolderBrowserDialog fileDialog = new FolderBrowserDialog();
            fileDialog.Description = this.fileBrowserCaption;
            fileDialog.ShowNewFolderButton = true;
            fileDialog.SelectedPath = textRepositoryBasePath.Text;
            if (DialogResult.OK == fileDialog.ShowDialog())
            {
                if (textRepositoryBasePath.Text != fileDialog.SelectedPath)
                {
                    // The warning box uses the group box title as its caption. Yes applies the new
                    // path, records it as the last valid path and sets the changed flag; No
                    // discards the selection.
                    DialogResult result = MessageBox.Show(Properties.Resources.ChangeRepositoryWarningMessage,
                        this.groupBoxMain.Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (DialogResult.Yes == result)
                    {
                        pathChanged = true;
                        textRepositoryBasePath.Text = fileDialog.SelectedPath;
                        lastValidRepositoryBasePath = fileDialog.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// Check whether current dir pathname contains invalid chars?
        /// </summary>
        private void textRepositoryBasePath_TextChanged(object sender, System.EventArgs args)
        {
            if (this.pathHasInvalidChars(RepositoryBasePath))
            {
                // A path that fails the check is replaced by the last valid path.
                this.textRepositoryBasePath.Text = lastValidRepositoryBasePath;
                pathChanged = false;
            }

            this.pathChanged = true;
        }

        /// <summary>
        /// Check whether path string contains invalid chars
        /// </summary>
        /// <param name="path">dir path</param>
        /// <returns>true if path has invalid chars</returns>
        private bool pathHasInvalidChars(string path)
        {
            // A path counts as invalid when constructing a DirectoryInfo throws ArgumentException,
            // including ArgumentNullException for null, or IOException, including
            // PathTooLongException. The folder does not need to exist.
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
            }
            catch (ArgumentException)
            {
                return true;
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal. The base call then
            // disposes the child controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayModelControl));
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label_DrawingOptions = new System.Windows.Forms.Label();
            this.label_KeepDrawings = new System.Windows.Forms.Label();
            this.label_ReuseDrawings = new System.Windows.Forms.Label();
            this.radioButton_KeepDrawings = new System.Windows.Forms.RadioButton();
            this.radioButton_ReuseDrawings = new System.Windows.Forms.RadioButton();
            this.radioButton_CloseDrawings = new System.Windows.Forms.RadioButton();
            this.label_CloseDrawings = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.lblRepositoryBasePath = new System.Windows.Forms.Label();
            this.textRepositoryBasePath = new System.Windows.Forms.TextBox();
            this.groupBoxMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMain
            // 
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxMain.Controls.Add(this.buttonBrowse);
            this.groupBoxMain.Controls.Add(this.lblRepositoryBasePath);
            this.groupBoxMain.Controls.Add(this.textRepositoryBasePath);
            this.groupBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label_DrawingOptions, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_KeepDrawings, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.label_ReuseDrawings, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.radioButton_KeepDrawings, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.radioButton_ReuseDrawings, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.radioButton_CloseDrawings, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label_CloseDrawings, 0, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label_DrawingOptions
            // 
            resources.ApplyResources(this.label_DrawingOptions, "label_DrawingOptions");
            this.label_DrawingOptions.Name = "label_DrawingOptions";
            // 
            // label_KeepDrawings
            // 
            resources.ApplyResources(this.label_KeepDrawings, "label_KeepDrawings");
            this.label_KeepDrawings.Name = "label_KeepDrawings";
            // 
            // label_ReuseDrawings
            // 
            resources.ApplyResources(this.label_ReuseDrawings, "label_ReuseDrawings");
            this.label_ReuseDrawings.Name = "label_ReuseDrawings";
            // 
            // radioButton_KeepDrawings
            // 
            resources.ApplyResources(this.radioButton_KeepDrawings, "radioButton_KeepDrawings");
            this.radioButton_KeepDrawings.Name = "radioButton_KeepDrawings";
            this.radioButton_KeepDrawings.Tag = "";
            this.radioButton_KeepDrawings.UseVisualStyleBackColor = true;
            // 
            // radioButton_ReuseDrawings
            // 
            resources.ApplyResources(this.radioButton_ReuseDrawings, "radioButton_ReuseDrawings");
            this.radioButton_ReuseDrawings.Name = "radioButton_ReuseDrawings";
            this.radioButton_ReuseDrawings.Tag = "";
            this.radioButton_ReuseDrawings.UseVisualStyleBackColor = true;
            // 
            // radioButton_CloseDrawings
            // 
            resources.ApplyResources(this.radioButton_CloseDrawings, "radioButton_CloseDrawings");
            this.radioButton_CloseDrawings.Checked = true;
            this.radioButton_CloseDrawings.Name = "radioButton_CloseDrawings";
            this.radioButton_CloseDrawings.TabStop = true;
            this.radioButton_CloseDrawings.Tag = "";
            this.radioButton_CloseDrawings.UseVisualStyleBackColor = true;
            // 
            // label_CloseDrawings
            // 
            resources.ApplyResources(this.label_CloseDrawings, "label_CloseDrawings");
            this.label_CloseDrawings.Name = "label_CloseDrawings";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // lblRepositoryBasePath
            // 
            resources.ApplyResources(this.lblRepositoryBasePath, "lblRepositoryBasePath");
            this.lblRepositoryBasePath.Name = "lblRepositoryBasePath";
            // 
            // textRepositoryBasePath
            // 
            resources.ApplyResources(this.textRepositoryBasePath, "textRepositoryBasePath");
            this.textRepositoryBasePath.Name = "textRepositoryBasePath";
            this.textRepositoryBasePath.ReadOnly = true;
            // 
            // DisplayModelControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBoxMain);
            this.Name = "DisplayModelControl";
            this.groupBoxMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
