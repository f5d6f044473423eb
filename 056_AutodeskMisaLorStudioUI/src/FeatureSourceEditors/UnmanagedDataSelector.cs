/*
 * User control that edits one feature source parameter holding a data path. The path can be typed,
 * chosen from a server-side file or folder dialog, or checked with a test connection. SetContext
 * must be called before use: it stores the owning editor and the parameter name, loads the current
 * value and subscribes to model changes. Typed or chosen text becomes an undoable
 * SpecifyUdiPathCommand. Model updates flow back through UpdateUI, where the ignoreEvents flag
 * stops them from issuing commands again. When FileOnly is set before loading, the folder button
 * is hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class UnmanagedDataSelector : UserControl
    {
        private IContainer components;
        private Panel panelTextField;
        private TextBox textBoxDataId;
        private ImageList imageList1;
        private Button buttonSelectFile;

        /// <summary>
        /// File type filter passed to the file selection dialog.
        /// </summary>
        private string filter;
        /// <summary>
        /// Parameter key in the feature source that this control reads and writes; null until
        /// SetContext.
        /// </summary>
        private string pathParamName;
        private CustomEditorBase customEditorBase;
        /// <summary>
        /// True only while UpdateUI writes the text box, so the resulting TextChanged does not
        /// create a command.
        /// </summary>
        private bool ignoreEvents;

        /// <summary>
        /// Saved by StartWaitCursor and restored by EndWaitCursor. The calls must not nest, or the
        /// wait cursor itself would be saved and restored.
        /// </summary>
        private Cursor activeCursor;
        /// <summary>
        /// Read only in the Load handler, so it has to be set before the control loads.
        /// </summary>
        private bool fileOnly = false;
        private Button buttonSelectFolder;
        private Label labelPathConnectSubtext1;
        private Label labelPathConnect;
        private TextBox textBoxTestConnection;
        private PictureBox pictureBoxTestConnectionSuccessIcon;
        private Button buttonTestConnection;
        private PictureBox pictureBoxTestConnectionWarningIcon;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnmanagedDataSelector));
            this.panelTextField = new System.Windows.Forms.Panel();
            this.textBoxDataId = new System.Windows.Forms.TextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonSelectFile = new System.Windows.Forms.Button();
            this.buttonSelectFolder = new System.Windows.Forms.Button();
            this.labelPathConnectSubtext1 = new System.Windows.Forms.Label();
            this.labelPathConnect = new System.Windows.Forms.Label();
            this.textBoxTestConnection = new System.Windows.Forms.TextBox();
            this.pictureBoxTestConnectionSuccessIcon = new System.Windows.Forms.PictureBox();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.pictureBoxTestConnectionWarningIcon = new System.Windows.Forms.PictureBox();
            this.panelTextField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionSuccessIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionWarningIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTextField
            // 
            this.panelTextField.Controls.Add(this.textBoxDataId);
            resources.ApplyResources(this.panelTextField, "panelTextField");
            this.panelTextField.Name = "panelTextField";
            // 
            // textBoxDataId
            // 
            this.textBoxDataId.AllowDrop = true;
            resources.ApplyResources(this.textBoxDataId, "textBoxDataId");
            this.textBoxDataId.Name = "textBoxDataId";
            this.textBoxDataId.TextChanged += new System.EventHandler(this.textBoxDataId_TextChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "file.png");
            this.imageList1.Images.SetKeyName(1, "folder_alias.png");
            // 
            // buttonSelectFile
            // 
            resources.ApplyResources(this.buttonSelectFile, "buttonSelectFile");
            this.buttonSelectFile.ImageList = this.imageList1;
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.UseVisualStyleBackColor = true;
            this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
            // 
            // buttonSelectFolder
            // 
            resources.ApplyResources(this.buttonSelectFolder, "buttonSelectFolder");
            this.buttonSelectFolder.ImageList = this.imageList1;
            this.buttonSelectFolder.Name = "buttonSelectFolder";
            this.buttonSelectFolder.UseVisualStyleBackColor = true;
            this.buttonSelectFolder.Click += new System.EventHandler(this.buttonSelectFolder_Click);
            // 
            // labelPathConnectSubtext1
            // 
            this.labelPathConnectSubtext1.BackColor = System.Drawing.SystemColors.Control;
            this.labelPathConnectSubtext1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.labelPathConnectSubtext1, "labelPathConnectSubtext1");
            this.labelPathConnectSubtext1.Name = "labelPathConnectSubtext1";
            // 
            // labelPathConnect
            // 
            resources.ApplyResources(this.labelPathConnect, "labelPathConnect");
            this.labelPathConnect.Name = "labelPathConnect";
            // 
            // textBoxTestConnection
            // 
            resources.ApplyResources(this.textBoxTestConnection, "textBoxTestConnection");
            this.textBoxTestConnection.HideSelection = false;
            this.textBoxTestConnection.Name = "textBoxTestConnection";
            this.textBoxTestConnection.ReadOnly = true;
            this.textBoxTestConnection.TabStop = false;
            // 
            // pictureBoxTestConnectionSuccessIcon
            // 
            resources.ApplyResources(this.pictureBoxTestConnectionSuccessIcon, "pictureBoxTestConnectionSuccessIcon");
            this.pictureBoxTestConnectionSuccessIcon.Name = "pictureBoxTestConnectionSuccessIcon";
            this.pictureBoxTestConnectionSuccessIcon.TabStop = false;
            // 
            // buttonTestConnection
            // 
            resources.ApplyResources(this.buttonTestConnection, "buttonTestConnection");
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
            // 
            // pictureBoxTestConnectionWarningIcon
            // 
            resources.ApplyResources(this.pictureBoxTestConnectionWarningIcon, "pictureBoxTestConnectionWarningIcon");
            this.pictureBoxTestConnectionWarningIcon.Name = "pictureBoxTestConnectionWarningIcon";
            this.pictureBoxTestConnectionWarningIcon.TabStop = false;
            // 
            // UnmanagedDataSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pictureBoxTestConnectionWarningIcon);
            this.Controls.Add(this.textBoxTestConnection);
            this.Controls.Add(this.pictureBoxTestConnectionSuccessIcon);
            this.Controls.Add(this.buttonTestConnection);
            this.Controls.Add(this.labelPathConnectSubtext1);
            this.Controls.Add(this.labelPathConnect);
            this.Controls.Add(this.buttonSelectFolder);
            this.Controls.Add(this.buttonSelectFile);
            this.Controls.Add(this.panelTextField);
            this.Name = "UnmanagedDataSelector";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.UnmanagedDataSelector_Load);
            this.panelTextField.ResumeLayout(false);
            this.panelTextField.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionSuccessIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionWarningIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        public UnmanagedDataSelector()
        {
            InitializeComponent();
            pathParamName = null;
            customEditorBase = null;
        }

        /// <summary>
        /// Uses TopLevelControl, so the control must already be placed inside a form when a button
        /// is clicked.
        /// </summary>
        private void StartWaitCursor()
        {
            activeCursor = this.TopLevelControl.Cursor;
            this.TopLevelControl.Cursor = Cursors.WaitCursor;
        }

        private void EndWaitCursor()
        {
            this.TopLevelControl.Cursor = activeCursor;
        }

        /// <summary>
        /// Opens the folder selector with an empty starting path and writes the result, converted
        /// by GetFeatureSourceUnmanagedDataPathForm, into the text box. That text change issues the
        /// command. Errors go to the site explorer, and the finally block always restores the
        /// cursor.
        /// </summary>
        private void buttonSelectFolder_Click(object sender, EventArgs e)
        {
            if (MisaLorStudio.IsConnectedToPre2008Server())
            {
                ShowUnsupportedVersionMessage();
                return;
            }

            StartWaitCursor();

            try
            {
                string path = "";
                UnmanagedDataFolderSelector dlg = new UnmanagedDataFolderSelector(
                    MisaLorStudio.GetInstance().SiteExplorer, path, "");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxDataId.Text = UnmanagedDataPath.GetFeatureSourceUnmanagedDataPathForm(dlg.FolderPath);
                }
                dlg.Dispose();
            }
            catch (Exception error)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, error);
            }
            finally
            {
                EndWaitCursor();
            }
        }

        /// <summary>
        /// Same flow as the folder button, but opens the file selector with FileFilter.
        /// </summary>
        private void buttonSelectFile_Click(object sender, EventArgs e)
        {
            if (MisaLorStudio.IsConnectedToPre2008Server())
            {
                ShowUnsupportedVersionMessage();
                return;
            }

            StartWaitCursor();

            try
            {
                UnmanagedDataFileSelector dlg = new UnmanagedDataFileSelector(
                    MisaLorStudio.GetInstance().SiteExplorer, filter, "");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxDataId.Text = UnmanagedDataPath.GetFeatureSourceUnmanagedDataPathForm(dlg.FileName);
                }
                dlg.Dispose();
            }
            catch (Exception error)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, error);
            }
            finally
            {
                EndWaitCursor();
            }
        }

        public string FileFilter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// The editor must be stored before UpdateUI, which reads the parameter through it.
        /// </summary>
        public void SetContext(CustomEditorBase ceb,
                               string pathParamName
                               )
        {
            this.customEditorBase = ceb;
            this.pathParamName = pathParamName;
            UpdateUI();
            customEditorBase.FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
        }


        /// <summary>
        /// Refreshes on any parameter update, not just this control's parameter; UpdateUI simply
        /// re-reads the value.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(
            object source,
            FeatureSourceEventArgs arg)
        {
            if (
                (customEditorBase.IgnoreModelEvents == false) &&
                (arg.ChangeType == FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated)
                )
            {
                UpdateUI();
            }
        }



        /// <summary>
        /// The flag brackets the write so textBoxDataId_TextChanged returns early instead of
        /// pushing the model's own value back as a command.
        /// </summary>
        private void UpdateUI()
        {
            ignoreEvents = true;
            {
                textBoxDataId.Text = customEditorBase.FeatureSource[pathParamName];
            }
            ignoreEvents = false;
        }

        /// <summary>
        /// Each user text change, including each keystroke, hands one SpecifyUdiPathCommand to the
        /// command handler found for this control.
        /// </summary>
        private void textBoxDataId_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
            {
                return;
            }

            TextBox tb = (TextBox)sender;
            string path = tb.Text;

            CommandHandler ch = CommandHandler.FindCommandHandler(this);

            ch.AddCommand(new SpecifyUdiPathCommand(
                customEditorBase.FeatureSource,
                pathParamName,
                path)
                );
        }

        /// <summary>
        /// Undoable change of one string parameter. If the stored value was "A" and the user enters
        /// "B", Execute sets "B" and Undo sets "A" again.
        /// </summary>
        private class SpecifyUdiPathCommand : Command.Command
        {
            Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource;
            string parmName;
            string udiPath;
            string origUdiPath;

            public SpecifyUdiPathCommand(Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource,
                string parmName, string udiPath)
                : base(LocalizedStrings.GetString("UnmanagedFilePathControl.UndoSpecifyUdiPath"))
            {
                this.featureSource = featureSource;
                this.parmName = parmName;
                this.udiPath = udiPath;
                // Captured at construction, so it holds the value from before Execute writes the
                // new path.
                this.origUdiPath = featureSource[parmName];
            }


            public override void Execute()
            {
                base.Execute();

                featureSource[parmName] = udiPath;
            }


            public override void Undo()
            {
                base.Undo();
            
                featureSource[parmName] = origUdiPath;
            }
        }

        public bool FileOnly
        {
            get { return fileOnly; }
            set { fileOnly = value; }
        }

        /// <summary>
        /// In file-only mode, dif is the gap between the two buttons. With the folder button at X
        /// 400 and the file button at 370, dif is 30: the file button moves to 400 and the text
        /// panel widens by 30 to fill the freed space.
        /// </summary>
        private void UnmanagedDataSelector_Load(object sender, EventArgs e)
        {
            if (fileOnly)
            {
                this.SuspendLayout();

                int dif = buttonSelectFolder.Location.X - buttonSelectFile.Location.X;
                buttonSelectFolder.Hide();
                buttonSelectFile.Location = new Point(buttonSelectFile.Location.X + dif, buttonSelectFile.Location.Y);
                panelTextField.Size = new Size(panelTextField.Size.Width + dif, panelTextField.Size.Height);

                labelPathConnect.Text = LocalizedStrings.GetString("UnmanagedDataSelector.labelPathConnect.fileOnly");
                labelPathConnectSubtext1.Text = LocalizedStrings.GetString("UnmanagedDataSelector.labelPathConnectSubtext1.fileOnly");
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Tests with the editor's session feature source info when one exists, otherwise with its
        /// resource info. A WebException shows the message taken from the response; any other
        /// exception shows its full text. The result box is then shown with exactly one of the two
        /// icons.
        /// </summary>
        private void buttonTestConnection_Click(object sender, EventArgs e)
        {
            bool success;
            string errMessage = "";

            FeatureSourceInfo fsi = customEditorBase.FeatureSourceEditor.GetSessionFeatureSourceInfo();
            if (fsi == null)
            {
                fsi = customEditorBase.FeatureSourceEditor.ResourceInfo as FeatureSourceInfo;
            }
            try
            {
                success = fsi.TestConnection();
            }
            catch (WebException ex)
            {
                success = false;
                errMessage = SiteExplorer.ExtractMessageFromException(ex);
            }
            catch (Exception ex)
            {
                success = false;
                errMessage = ex.ToString();
            }
            if (success)
            {
                textBoxTestConnection.Visible = true;
                textBoxTestConnection.Text = LocalizedStrings.GetString("TestConnectionControl.SuccessfulConnection");
                pictureBoxTestConnectionSuccessIcon.Visible = true;
                pictureBoxTestConnectionWarningIcon.Visible = false;
            }
            else
            {
                textBoxTestConnection.Visible = true;
                textBoxTestConnection.Text = errMessage;
                pictureBoxTestConnectionSuccessIcon.Visible = false;
                pictureBoxTestConnectionWarningIcon.Visible = true;
            }
        }

        private void ShowUnsupportedVersionMessage()
        {
            MessageBox.Show(this, LocalizedStrings.GetString("UnmanagedDataSelector.UnsupportedVersion.Message"),
                            LocalizedStrings.GetString("UnmanagedDataSelector.UnsupportedVersion.Caption"));
        }
    }
}
