using System;
using System.Globalization;
using System.IO;
using JetBrains.Annotations;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Display.Settings;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
namespace Autodesk.Map.IM.Modules.Electric.Common.Forms.OptionsPage
{
    /// <summary>
    /// Settings page of Electric Structure Internal Tab Page
    /// </summary>
    public class StructureInternalTabPage : ElectricExplorerTabPage
    {
        /// <summary>
        /// Snapshot of the display model name as loaded. SaveModelFileName compares against it to
        /// detect a change.
        /// </summary>
        private string DisplayModelPosition = "";

        private IElectricHelper helper;

        private GroupBox grpDisplayModel;
        private RadioButton rdbOuterResource;
        private RadioButton rdbMainMap;
        private Label lbFileName;
        private TextBox txtFileName;
        private GroupBox grpSize;
        private Label lbSize;
        private TextBox txtSize;
        private Button btnBrowse;
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureInternalTabPage"/> class.
        /// </summary>
        /// <param name="optionPage">The document option page.</param>
        public StructureInternalTabPage(DocumentOptionPage optionPage)
            : base(optionPage)
        {
            InitializeComponent();
            Load += StructureInternalTabPage_Load;
        }

        protected StructureInternalTabPage()
        {
        }

        #endregion

        /// <summary>
        /// Gets the structure internal settings.
        /// </summary>
        /// <value>The structure internal settings.</value>
        public StructureInternalSettings StructureInternalSettings
        {
            // This page keeps no reference; the instance is fetched from the connection on every
            // access.
            get { return StructureInternalSettings.GetInstance(OptionPage.Document.Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers); }
        }

        /// <summary>
        /// Gets the Electric helper.
        /// </summary>
        /// <value>The Electric helper.</value>
        [NotNull]
        private IElectricHelper ElectricHelper
        {
            get
            {
                if (helper == null)
                {
                    // Cached after the first lookup. It is used only to pass the custom exception
                    // handler in SaveCellWidth.
                    helper = OptionPage.Document.Connection.GetElectricHelper();
                }

                return helper;
            }
        }

        /// <summary>
        /// loads the settings.
        /// </summary>
        protected override void LoadSettings()
        {
            base.LoadSettings();
            // The tab title is set here, so it is applied only when the option page loads.
            Text = Resources.OptionPageTabTitle_StructureInternal;
            if (StructureInternalSettings.UseCurrentDisplayModel)
            {
                this.rdbMainMap.Checked = true;
            }
            else
            {
                this.rdbOuterResource.Checked = true;
            }
            // Must stay in step with txtFileName. Otherwise an unchanged name would be seen as
            // edited and validated again.
            this.DisplayModelPosition = this.StructureInternalSettings.OutDisplayModel;
            this.txtFileName.Text = this.StructureInternalSettings.OutDisplayModel;
            // Written with the current culture, and read back by int.TryParse, which also uses the
            // current culture.
            this.txtSize.Text = StructureInternalSettings.CellWidth.ToString(CultureInfo.CurrentCulture);
            // Disabling the group disables its child controls as well, whatever state
            // rdbMainMap_CheckedChanged gives them.
            if (Product.ACE == ProductInfo.CurrentlyRunning || !OptionPage.Document.Connection.EnterpriseMode)
            {
                // For ACE or not EnterpriseMode,don't need to support the model file switch function,so disable it
                this.grpDisplayModel.Enabled = false;
            }

        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        protected override void SaveSettings()
        {
            base.SaveSettings();

            // && short-circuits. A failed cell width skips the display model check, and Save runs
            // only when both return true.
            if (this.SaveCellWidth() && this.SaveModelFileName())
            {
                this.StructureInternalSettings.Save(Autodesk.Map.IM.Settings.Dependency.AllUsers);
            }
        }

        /// <summary>
        /// Saves the cell width.
        /// </summary>
        /// <returns><c>true</c> if saved, otherwise <c>false</c>.</returns>
        private bool SaveCellWidth()
        {
            try
            {
                //The value cannot be saved in the setting file yet because the changes can be discarded.
                var newCellWidth = ConvertToInt(txtSize.Text, true);
                // An unchanged width returns early, so no resize runs and no container is cleared.
                if (StructureInternalSettings.CellWidth == newCellWidth)
                {
                    //nothing to do
                    return true;
                }

                //changes CellWidth for all structural node features.
                StructuralNode.ResizeInternalCells(OptionPage.Document.Connection, newCellWidth);

                // Assigned only after ResizeInternalCells returns. If the resize throws, the
                // stored width keeps its old value.
                this.StructureInternalSettings.CellWidth = newCellWidth;

                //Removed all structure containers.
                if (ElectricExplorer != null)
                {
                    // Runs only after a real width change, and clears every container the explorer
                    // holds.
                    foreach (IFeatureContainer container in ElectricExplorer.Containers.Values)
                    {

                        container.Clear();
                    }
                }

                return true;
            }
            catch (FormatException ex)
            {
                OptionPage.Document.ApplicationObject.MessageBox(ex.Message, Resources.ModuleName);
            }
            catch (InvalidOperationException ex)
            {
                OptionPage.Document.ApplicationObject.MessageBox(ex.Message, Resources.ModuleName);
            }
            catch (System.Exception ex)
            {
                // If HandleException reports the exception as handled, the method falls through
                // and returns false. Otherwise the exception is rethrown with its original stack.
                if (!ex.HandleException(OptionPage.Document, Resources.ModuleName, ElectricHelper.CustomExceptionHandler))
                {
                    throw;
                }
            }

            return false;
        }

        private bool SaveModelFileName()
        {
            // Assigned before the unchanged-name check, so switching only the radio button is
            // still kept. It is also assigned when the file check below fails.
            this.StructureInternalSettings.UseCurrentDisplayModel = this.rdbMainMap.Checked;

            string newFileName = this.txtFileName.Text ?? string.Empty;

            // The comparison ignores case, so "C:\M.tbdm" against a loaded "c:\m.tbdm" counts as
            // unchanged. An empty name skips the existence check and is stored as empty.
            if (String.Equals(newFileName, DisplayModelPosition, StringComparison.InvariantCultureIgnoreCase))
            {
                //no changes 
                return true;
            }

            // Called outside the try, so its exceptions are not caught by the ArgumentException
            // handler.
            string reposPath = GetRepositoryBase();

            try
            {
                // Base: Check if the display model file is exist
                if (!String.IsNullOrEmpty(newFileName)
                    && !File.Exists(newFileName)
                    && !File.Exists(Path.Combine(reposPath, newFileName.TrimStart(new[] { '/', '\\' }))))
                {
                    // A name counts as existing either as given or under the repository. Leading
                    // slashes are trimmed because Path.Combine drops the first path when the
                    // second is rooted. For example, "/sub/m.tbdm" with repository "C:\Repo" is
                    // checked as "C:\Repo\sub/m.tbdm".
                    OptionPage.Document.ApplicationObject.MessageBox(
                        string.Format(Resources.exception_DisplayModelFileNotExist, newFileName), Resources.ModuleName);
                    return false;
                }

                // update repository path if needed
                if (!String.IsNullOrEmpty(newFileName))
                {
                    // A path under the repository is stored relative to it, in the same form the
                    // browse button produces.
                    newFileName = MatchDisplayModelToRepositoryPath(reposPath, newFileName);
                }

                this.StructureInternalSettings.OutDisplayModel = newFileName;

                return true;
            }
            catch (ArgumentException ex)
            {
                OptionPage.Document.ApplicationObject.MessageBox(ex.Message, Resources.ModuleName);
            }

            return false;
        }

        private string GetRepositoryBase()
        {
            // Sources are tried in order: the graphics generator's repository while the map is
            // connected, then the configured RepositoryPath if that directory exists, then the
            // ApplicationData folder.
            if (ElectricExplorer.Document.Map.IsConnected(false))
            {
                // Get the current repository directory 
                IGraphicsGenerator graphicsGenerator = ElectricExplorer.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
                if (graphicsGenerator != null)
                {
                    return graphicsGenerator.DisplayModelRepository.RepositoryDirectory.FullName;
                }
            }

            // Get the configure directory of the application
            var settins = ElectricExplorer.Document.ApplicationObject.Services.GetService<Autodesk.Map.IM.Display.Settings.ISettings>();
            if (settins != null
                && !String.IsNullOrEmpty(settins.RepositoryPath)
                && Directory.Exists(settins.RepositoryPath))
            {
                return settins.RepositoryPath;
            }

            // if  no repository path configured , the Environment.ApplicationData will be used.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// Converts a string that to an integer.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <param name="greaterThanZero">if set to <c>true</c> the value of the string to be converted have to be greater than null.</param>
        /// <returns>
        /// The integer based on the string
        /// </returns>
        private int ConvertToInt(string s, bool greaterThanZero)
        {
            int iVal;
            if (!int.TryParse(s, out iVal))
            {
                throw new FormatException(string.Format(Resources.Exception_InvalidValue0, s));
            }

            // Unlike ConvertToLong on the General tab, zero is rejected here. "0" and "-5" throw
            // InvalidOperationException, and "x" throws FormatException.
            if (greaterThanZero && iVal <= 0)
            {
                throw new InvalidOperationException(Resources.exception_ValueMustBeGreaterThan0);
            }

            return iVal;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rdbMainMap control.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> instance containing the event data.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void rdbMainMap_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons are wired to this handler. The file name box and browse button
            // are editable only while rdbOuterResource is checked.
            if (this.rdbOuterResource.Checked)
            {
                this.txtFileName.Enabled = true;
                this.btnBrowse.Enabled = true;
            }
            else
            {
                this.txtFileName.Enabled = false;
                this.btnBrowse.Enabled = false;
            }
        }

        public void UnenableDisplayModelSetting()
        {
            // Covers ACE only. LoadSettings also disables the whole group for non-enterprise
            // connections.
            if (Product.ACE == ProductInfo.CurrentlyRunning)
            {
                // For ACE ,don't need to support the model file switch function,so disable it
                this.rdbMainMap.Enabled = false;
                this.rdbOuterResource.Enabled = false;
                this.txtFileName.Enabled = false;
                this.btnBrowse.Enabled = false;
            }
        }

        /// <summary>
        /// If the given display model Path is under the given repository path,
        /// then remove the repository path partially. 
        /// Otherwise the same displayModelPath is passed.
        /// </summary>
        /// <param name="repositoryPath">The repository path.</param>
        /// <param name="displayModelPath">The display model path.</param>
        /// <returns>The Managed display model path.</returns>
        private static String MatchDisplayModelToRepositoryPath(String repositoryPath, String displayModelPath)
        {
            // With no repository, the path is returned unchanged. The only case that throws is
            // when both arguments are null.
            if (repositoryPath == null)
            {
                if (displayModelPath == null)
                {
                    throw new ArgumentNullException("displayModelPath");
                }
                else
                {
                    return displayModelPath;
                }
            }

            //if target repository path is the default ,do not match
            if (String.Equals(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), repositoryPath))
            {
                // The ApplicationData fallback is compared with a case-sensitive ordinal match.
                // Paths under that folder are kept absolute.
                return displayModelPath;
            }

            //If repository path is valid and in the display model path
            //the repository part should remove
            if (repositoryPath.Length > 0 &&
                displayModelPath.StartsWith(repositoryPath, StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the prefix is cut, so the leading separator stays. For example, repository
                // "C:\Repo" and "c:\repo\sub\m.tbdm" give "/sub/m.tbdm", which is the form the
                // existence check trims.
                return displayModelPath.Substring(repositoryPath.Length).Replace("\\", "/");
            }

            //if no matches found
            return displayModelPath;
        }


        private void btnBrowse_Click(object sender, EventArgs e)
        {
            //choose the dispaly model repository dir
            string reposPath = GetRepositoryBase();

            //Set the file dialog to filter for display model files.
            System.Windows.Forms.OpenFileDialog dlgOpen = new System.Windows.Forms.OpenFileDialog();
            dlgOpen.Title = Resources.DialogTitleSelectTheDisplayModelForTheStructuralInternal;

            dlgOpen.InitialDirectory = reposPath;
            // ".tbdm" fills the placeholder in the resource's filter format.
            dlgOpen.Filter = String.Format(Resources.txt_DisplayModelFileExtension, (".tbdm"));
            dlgOpen.CheckFileExists = true;
            dlgOpen.Multiselect = false;

            // CheckFileExists already limits the result to existing files. Cancelling the dialog
            // leaves txtFileName unchanged.
            if (dlgOpen.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dlgOpen.FileName))
            {
                //Set view to the selected open file.
                this.txtFileName.Text = MatchDisplayModelToRepositoryPath(reposPath, dlgOpen.FileName);
            }
        }

        private void StructureInternalTabPage_Load(object sender, EventArgs args)
        {
            //DPI Aware start
            this.ReLayoutUnderHiPPI();
            //DPI Aware end
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureInternalTabPage));
            this.grpDisplayModel = new GroupBox();
            this.rdbOuterResource = new RadioButton();
            this.rdbMainMap = new RadioButton();
            this.lbFileName = new Label();
            this.txtFileName = new TextBox();
            this.btnBrowse = new Button();
            this.grpSize = new GroupBox();
            this.lbSize = new Label();
            this.txtSize = new TextBox();
            // 
            // grpDisplayModel
            // 
            this.grpDisplayModel.Controls.Add(this.rdbOuterResource);
            this.grpDisplayModel.Controls.Add(this.rdbMainMap);
            this.grpDisplayModel.Controls.Add(this.lbFileName);
            this.grpDisplayModel.Controls.Add(this.txtFileName);
            this.grpDisplayModel.Controls.Add(this.btnBrowse);
            resources.ApplyResources(this.grpDisplayModel, "grpDisplayModel");
            this.grpDisplayModel.TabIndex = 3;
            // 
            // rdbOuterResource
            // 
            this.rdbOuterResource.AllowCheckedChangedEvent = true;
            this.rdbOuterResource.AllowClickEvent = null;
            resources.ApplyResources(this.rdbOuterResource, "rdbOuterResource");
            this.rdbOuterResource.CheckedChanged += new EventHandler(this.rdbMainMap_CheckedChanged);
            // 
            // rdbMainMap
            // 
            this.rdbMainMap.AllowCheckedChangedEvent = true;
            this.rdbMainMap.AllowClickEvent = null;
            resources.ApplyResources(this.rdbMainMap, "rdbMainMap");
            this.rdbMainMap.CheckedChanged += new EventHandler(this.rdbMainMap_CheckedChanged);
            // 
            // lbFileName
            // 
            resources.ApplyResources(this.lbFileName, "lbFileName");
            // 
            // txtFileName
            // 
            this.txtFileName.AllowDoubleClickEvent = null;
            this.txtFileName.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.MaxLength = 32767;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // grpSize
            // 
            this.grpSize.Controls.Add(this.lbSize);
            this.grpSize.Controls.Add(this.txtSize);
            resources.ApplyResources(this.grpSize, "grpSize");
            // 
            // lbSize
            // 
            resources.ApplyResources(this.lbSize, "lbSize");
            // 
            // txtSize
            // 
            this.txtSize.AllowDoubleClickEvent = null;
            this.txtSize.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.txtSize, "txtSize");
            this.txtSize.MaxLength = 32767;
            this.txtSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // StructureInternalTabPage
            // 
            this.ContainerName = "structureInternalContainer";
            this.Controls.Add(this.grpDisplayModel);
            this.Controls.Add(this.grpSize);
            resources.ApplyResources(this, "$this");
        }
    }
}
