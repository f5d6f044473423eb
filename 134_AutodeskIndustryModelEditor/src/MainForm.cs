/*
 * Main window of a desktop editor for versioned data models. A model is a version graph that comes
 * from a file, from the new-model dialog or from reading a database schema. The graph sits behind
 * the VersionGraphHelper property, whose setter unhooks and disposes the old helper, clears the
 * template factory, the property grid and the search, and rebuilds the tree. EditingVersion is
 * recomputed from that helper on every read and feeds the tree, the title, resource export and
 * code generation. Application_Idle recomputes which controls are enabled from this state.
 * Code-generation commands first call LoadFactoryIfNecessary, which lazily finds or creates the
 * template factory next to the model file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.IDM.Embedded;
using Autodesk.IndustryModelEditor.ObjectToStringTemplate;
using Autodesk.IndustryModelEditor.ObjectToStringTemplate.Forms;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.IndustryModelEditor.Representation.Versioning;
using Autodesk.IndustryModelEditor.Utils;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Forms.WpfControls;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;
using log4net.Appender;
using log4net.Config;
using Version = System.Version;
using Application = System.Windows.Forms.Application;
using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;
using IWithParent = Autodesk.Map.IM.Update.Xml.IWithParent;
using Autodesk.IndustryModelEditor.ObjectToStringTemplate.Extensions;
using TreeNode = Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode.CustomTreeNode;

namespace Autodesk.IndustryModelEditor
{
  public partial class MainForm : Form, INodeFilterProvider
  {
    /// <summary>
    /// Accepts every object, deleted items included; the read-only version history and the graph
    /// property dialog use it so nothing is hidden there.
    /// </summary>
    [NotNull]
    internal static readonly Func<object, bool> FilterShowAllChildren = (x) => true;

    /// <summary>
    /// Rejects only objects that implement IOperation and whose Operation is Delete; anything else,
    /// including objects without IOperation, passes. The main tree, ShowInDialog and the
    /// INodeFilterProvider implementation use it, so deleted items disappear from those views.
    /// </summary>
    [NotNull]
    internal static readonly Func<object, bool> FilterHideDeletedChildren =
      (x) => !(x is IOperation) || (((IOperation) x).Operation != StructureOperation.Delete);

    /// <summary>
    /// MainForm_Load attaches appenders for the status label and the log box, so every Info, Warn
    /// and Error written here is also shown to the user.
    /// </summary>
    [NotNull]
    private static readonly ILog log = LogManager.GetLogger(typeof (MainForm));

    /// <summary>
    /// Wraps treeStructure and is the single source of the current selection for the property grid,
    /// the context menu, file generation for selected items and the search list.
    /// </summary>
    [NotNull]
    private readonly TreeViewMultiSelect multiSelect;

    /// <summary>
    /// Backing field only; assign through XmlFileName so the title follows. It stays null until a
    /// file is opened or saved, and a null value makes Save ask for a file name.
    /// </summary>
    [CanBeNull]
    private FileInfo xmlFileName;

    /// <summary>
    /// Backing field only; always assign through VersionGraphHelper so the PropertyChanging
    /// subscription and the disposal of the old helper stay balanced.
    /// </summary>
    [CanBeNull]
    private VersionGraphHelper versionGraphHelper;

    /// <summary>
    /// At most one editor is open at a time; its Closed handler sets this back to null, and
    /// ShowTemplateException reads it right after opening it through mnuTemplateEditorTool_Click.
    /// </summary>
    [CanBeNull]
    private TemplateEditor templateEditor;

    /// <summary>CustomTreeNodeFactory. </summary>
    [CanBeNull]
    private CustomTreeNodeFactory customTreeNodeFactory;

    /// <summary>
    /// VersionGraph_PropertyChanging looks up the rules for the sender's type and the changing
    /// property here through GetValidationRules.
    /// </summary>
    [NotNull]
    private readonly Dictionary<UserTagKey, IList<IValidationAttribute>> validationRules =
      new Dictionary<UserTagKey, IList<IValidationAttribute>>();

    /// <summary>
    ///   Used in the PropertyGrid to disable / enable property grid update.
    /// </summary>
    [CanBeNull]
    private IDisposable treeViewSuspender;

    /// <summary>
    ///   The button preferred size.
    /// </summary>
    private readonly Size preferredSize = new Size(
      ControlHiPPIHelper.ReCalcValueUnderHiPPI(16),
      ControlHiPPIHelper.ReCalcValueUnderHiPPI(16));

    /// <summary>
    /// The true off image.
    /// </summary>
    private readonly Bitmap emptyImage = new Bitmap(
      ControlHiPPIHelper.ReCalcValueUnderHiPPI(16),
      ControlHiPPIHelper.ReCalcValueUnderHiPPI(16));

    /// <summary>
    /// Field initializers such as emptyImage and preferredSize run before this body, so they
    /// already exist when InitializeComponent hands them to the menu items.
    /// </summary>
    public MainForm()
    {
      InitializeComponent();

      // The integer arithmetic finishes before the conversion: a form 900 pixels high gets a
      // splitter at 600, so the log panel takes the bottom third.
      this.splitMainLog.SplitterDistance = Convert.ToInt32(this.Height * 2 / 3);

      this.treeStructure.ImageList = ImageListProvider.Imagelist;
      // The tree and the search list share one image list, so AddToFilter can copy a node's
      // ImageIndex straight onto its list item.
      this.lstItemFilter.LargeImageList = this.lstItemFilter.SmallImageList = ImageListProvider.Imagelist;

      this.multiSelect = new TreeViewMultiSelect(this.treeStructure);
      // Lets nodes from different branches be selected together; lstItemFilter_MouseClick adds
      // search hits from anywhere in the tree in one range.
      this.multiSelect.AllowDifferentParent = true;
      this.multiSelect.SelectionChanged += this.MultiSelect_SelectionChanged;

      this.Icon = Icons.GetWindowIcon(IconNames.AppICON);

      this.btnSearch.Image = IconAsImage.PositionFinder;
      this.btnClearSearch.Image = IconAsImage.Delete;
      this.btnNewVersion.Image = IconAsImage.NewRecord;

      // Registers the UI service on the property grid under the application title resource.
      PropertyGridUIService.AttachService(
        this.prgInfo,
        Resources.ApplicationTitleTopobaseStructureEditor);
    }
#region Properties   ------------------------------------------------------------------------

    /// <summary>
    /// The setter refreshes the window title, so the title shows the file as soon as the name
    /// changes.
    /// </summary>
    [CanBeNull]
    private FileInfo XmlFileName
    {
      get { return this.xmlFileName; }
      set
      {
        this.xmlFileName = value;
        this.UpdateTitle();
      }
    }

    /// <summary>
    /// Cleared each time a different helper is assigned and filled lazily by
    /// LoadFactoryIfNecessary, so a factory never outlives the model it was loaded for.
    /// </summary>
    [CanBeNull]
    private TemplateFactory TemplateFactory { get; set; }

    /// <summary>
    /// Central state switch. Assigning the same instance returns at once without refreshing.
    /// Otherwise the old graph's PropertyChanging handler is removed before the helper is disposed,
    /// so changes on the old graph can no longer mark the new model modified or run its validation.
    /// Then the new graph is hooked, and the dependent UI state is reset. Assigning null is how
    /// mnuNew, closing and Dispose tear the model down.
    /// </summary>
    [CanBeNull]
    private VersionGraphHelper VersionGraphHelper
    {
      get { return this.versionGraphHelper; }
      set
      {
        if (value == this.versionGraphHelper) return;

        if (this.versionGraphHelper != null)
        {
          this.versionGraphHelper.GetVersionGraph().PropertyChanging -= this.VersionGraph_PropertyChanging;
          this.versionGraphHelper.Dispose();
        }

        this.versionGraphHelper = value;
        this.TemplateFactory = null;

        if (this.versionGraphHelper != null)
        {
          VersionGraph graph = this.versionGraphHelper.GetVersionGraph();

          graph.PropertyChanging += this.VersionGraph_PropertyChanging;
        }

        // Clearing the grid raises prgInfo_SelectedObjectsChanged, which disposes the change
        // suspender still attached to objects of the old graph.
        this.prgInfo.SelectedObjects = null;

        // The clear handler ignores its arguments, so nulls are enough; stale search hits would
        // still point at tree nodes of the old model.
        this.btnClearSearch_Click(null, null);

        this.UpdateTitle();
        this.RefreshTree();
      }
    }

    /// <summary>
    /// Not cached: every read calls GetEditingVersion again, and any validation problems are only
    /// logged, never thrown. A caller that reads it several times logs the same errors again, which
    /// is why CreateNewUpdateVersion and GenerateFilesForAllItems copy it into a local once.
    /// </summary>
    [CanBeNull]
    private UpdateVersionNode EditingVersion
    {
      get
      {
        if (this.VersionGraphHelper != null)
        {
          IList<ValidationResult> validationResults;
          UpdateVersionNode result = this.VersionGraphHelper.GetEditingVersion(true, out validationResults);

          if (validationResults.Count > 0)
          {
            log.Error(Resources.LogError_DataValidationFoundTheFollowingErrors);

            foreach (ValidationResult validationResult in validationResults)
              log.Error(validationResult);
          }

          return result;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Explicit implementation, so the filter is reached only through the interface; tree nodes
    /// that ask their provider get the filter that hides deleted items.
    /// </summary>
    Func<object, bool> INodeFilterProvider.NodeFilter
    {
      get { return FilterHideDeletedChildren; }
    }
#endregion Properties

    /// <summary>
    /// Start-up order: hook the application events, route logging into the UI, restore the menu
    /// check states and the search history from user settings, build the tree, register custom tree
    /// node providers, and finally run the idle logic once under suspended layout so every control
    /// has its right state before the first idle event.
    /// </summary>
    private void MainForm_Load([NotNull] object sender, [NotNull] EventArgs e)
    {
      Application.Idle += this.Application_Idle;
      Application.ThreadExit += this.Application_ThreadExit;

      ControlAppender bca = new ControlAppender(this.lblInfo);
      // Configure is called twice, once per appender, so each log message reaches both the status
      // label and the log box.
      BasicConfigurator.Configure(bca);

      ControlAppender ca = new ControlAppender(this.rtbLog);
      BasicConfigurator.Configure(ca);

      // Setting Checked raises mnuShowLog_CheckedChanged, which applies the saved visibility to
      // the log group at once.
      this.mnuShowLog.Checked = new StandaloneSettingManager<User>().Get("MenuShowLogCheckState").ToBoolean();
      this.mnuShowProperties.Checked = new StandaloneSettingManager<User>().Get("MenuShowPropertiesCheckState").ToBoolean();

      // the history as texts, as the search and the closing form read it
      this.cmbTextFilter.Items.AddRange(new StandaloneSettingManager<User>().Get("FilterHistory").ToList().Select(entry => (object)entry.ToString()).ToArray());

      // Title
      this.UpdateTitle();

      // With no helper assigned yet this only empties the tree, because EditingVersion is null.
      this.RefreshTree();

      // Custom Tree Node
      this.customTreeNodeFactory = new CustomTreeNodeFactory();
      this.customTreeNodeFactory.RegisterCustomTreeNodeProvider(this.GetType().Assembly);

      log.Info(Resources.LogInfo_Ready);

      // hide the property bag and the help buttons
      PropertyGridExtensions.HidePropertyBag(this.prgInfo);
      this.SuspendLayout();
      this.Application_Idle(null, null);
      this.ResumeLayout(true);
    }

    /// <summary>
    /// Idle and ThreadExit are static events that hold this form; both handlers are removed here so
    /// the application stops calling into the form once its thread ends.
    /// </summary>
    private void Application_ThreadExit([NotNull] object sender, [NotNull] EventArgs e)
    {
      Application.Idle -= this.Application_Idle;
      Application.ThreadExit -= this.Application_ThreadExit;
    }

    /// <summary>
    /// Runs whenever the message queue goes idle and derives every enabled and visible flag from
    /// the current state rather than updating them at each change. Most model commands need a
    /// loaded helper. The developer-only items follow the app setting read by ExtendedMenuItems.
    /// </summary>
    private void Application_Idle([CanBeNull] object sender, [CanBeNull] EventArgs e)
    {
      this.toolsToolStripMenuItem.Visible = this.mnuExportAsSingleVersion.Visible = this.ExtendedMenuItems();

      this.mnuSave.Enabled =
        this.mnuSaveAs.Enabled =
        this.grpVersions.Enabled =
        this.pnlItems.Enabled =
        this.mnuShowUpdateVersionTreeToolStripMenuItem.Enabled =
        this.mnuEditStructureInfo.Enabled =
        this.mnuTemplateEditor.Enabled = this.VersionGraphHelper != null;

      this.mnuDiffAgainst.Enabled =
        this.mnuSaveTheResources.Enabled =
        this.mnuGenerateAPICode.Enabled =
        this.mnuFillNamesToMapping.Enabled = this.VersionGraphHelper != null;

      // This later assignment decides mnuSave: it is enabled only once a file name is known, so a
      // new model is first stored through Save As.
      this.mnuSave.Enabled = this.XmlFileName != null;

      this.mnuExportAsSingleVersion.Enabled = this.VersionGraphHelper != null;

      this.btnSearch.Enabled = !string.IsNullOrEmpty(this.cmbTextFilter.Text);
      // Clear stays enabled while there is text or any result left, so results from an earlier
      // search can be removed after the text is emptied.
      this.btnClearSearch.Enabled = !string.IsNullOrEmpty(this.cmbTextFilter.Text) || this.lstItemFilter.Items.Count > 0;

      // edit groupbox
      this.grpEditor.Enabled = CanEdit();

      // logging
      this.splitMainLog.Panel2Collapsed = !this.mnuShowLog.Checked;

      // property window
      this.splitTreeProperties.Panel2Collapsed = !this.mnuShowProperties.Checked;

      // search delete
      this.mnuSearchDeleteSelected.Enabled = this.lstItemFilter.SelectedItems.Count > 0;
    }

#region Menu -------------------------------------------------------------------
    /// <summary>
    /// Asks before discarding unsaved changes; any answer but Yes keeps the current model. On OK
    /// the old helper and file name are cleared first, so the old graph is unhooked and disposed,
    /// and then the new helper is installed.
    /// </summary>
    private void mnuNew_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        if (this.VersionGraphHelper != null && this.VersionGraphHelper.DataModified)
        {
          TaskDialogResult result = ShowMessage(
            this,
            Resources.MsgBoxTitleNewDataModelFile,
            null,
            TaskDialogButtons.YesNo,
            Resources.MsgBoxTextOverwriteCurrentChangesOfTheCurrentDataModel);

          if (result != TaskDialogResult.Yes)
            return;
        }

        using (CreateNewDataModelForm form = new CreateNewDataModelForm())
        {
          if (form.ShowDialog(this) != DialogResult.OK)
            return;

          this.VersionGraphHelper = null;
          this.XmlFileName = null;
          this.VersionGraphHelper = form.GetNewVersionGraphHelper();
          // Set after the assignment, because the new model has no file yet and closing must still
          // offer to save it.
          this.VersionGraphHelper.DataModified = true;
        }

        // RefreshTree puts at most one root node into the tree, so this selects the version root.
        if (this.treeStructure.Nodes.Count > 0)
        {
          this.treeStructure.SelectedNode = this.treeStructure.Nodes[0];
        }

        this.treeStructure.Focus();
      }
      catch (System.Exception ex)
      {
        log.Error(ex.Message, ex);
        ShowException(this, Resources.MsgBoxTitleNewDataModelFile, ex);
      }
    }

    /// <summary>
    /// Shows the save dialog only when no file name is known yet; otherwise it writes to the
    /// current file.
    /// </summary>
    private void mnuSave_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.VersionGraphHelper != null)
      {
        this.SaveEditingVersion(this.XmlFileName == null, true);
      }
    }

    private void mnuSaveAs_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.VersionGraphHelper != null)
      {
        // Always asks for a file name, even when one is known.
        this.SaveEditingVersion(true, true);
      }
    }

    /// <summary>
    /// Asks before discarding unsaved changes, starts the file dialog in the last folder used
    /// (setting dlg_OpenFolder) when that folder still exists, and stores the chosen folder before
    /// LoadFile. LoadFile shows its own errors, so this catch covers the dialog and the settings.
    /// </summary>
    private void mnuOpen_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        if (this.VersionGraphHelper != null && this.VersionGraphHelper.DataModified)
        {
          TaskDialogResult result = ShowMessage(
            this,
            Resources.MsgBoxTitleOpenDataModelFile,
            null,
            TaskDialogButtons.YesNo,
            Resources.MsgBoxTextOverwriteCurrentChangesOfTheCurrentDataModel);

          if (result != TaskDialogResult.Yes)
            return;
        }

        using (OpenFileDialog dialog = new OpenFileDialog())
        {
          dialog.Title = Resources.DlgTitle_CodeGeneration_configuration_file;
          dialog.DefaultExt = VersionGraph.DefaultFileExtension;
          dialog.Filter = string.Format(
            "{0} (*.{1})|*.{1}",
            Resources.FileFilter_CodeGenerationFile,
            VersionGraph.DefaultFileExtension);
          dialog.CheckFileExists = true;

          string lastFolderName = new StandaloneSettingManager<User>().Get("dlg_OpenFolder").ToString();
          if (!string.IsNullOrEmpty(lastFolderName)
              && Directory.Exists(lastFolderName))
            dialog.InitialDirectory = lastFolderName;

          if (dialog.ShowDialog() == DialogResult.Cancel)
          {
            return;
          }

          FileInfo fileName = new FileInfo(dialog.FileName);

          new StandaloneSettingManager<User>().Set("dlg_OpenFolder", fileName.DirectoryName);

          this.LoadFile(fileName);
        }
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.MsgBoxTitleOpenDataModelFile, ex);
      }
    }

    private void mnuExit_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Flow: log in, pick objects in the selection form, build a converter, then load in the
    /// background through LoadSelectedDbIntoVersionGraph. Exceptions are rethrown unless the
    /// CanHandleException extension reports a response or the local CanHandleException recognises
    /// the type. A handled exception shows the extension's message when there is one, else the
    /// exception text.
    /// </summary>
    private void mnuCreateVersionFromDB_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        using (CreateFromDbData createFromDb = new CreateFromDbData())
        {
          // Open the connection dialog
          if (!this.LoginToDatabase(createFromDb))
            return;

          CreateFromDbForm form = new CreateFromDbForm(createFromDb);

          // This dialog returns a nullable bool; GetValueOrDefault turns null into false, so a
          // dialog closed without a result counts as cancelled.
          if (!form.ShowDialog(this).GetValueOrDefault())
            return;

          string errorMessage;
          ConnectionToUpdateVersionNode converter;
          if (!createFromDb.GetConverter(out converter, out errorMessage))
          {
            ShowErrorMessage(
              this,
              Resources.ExceptionTitleCreateFromDatabaseSchema,
              errorMessage,
              Resources.ErrorMainInstruction_FailedToCreateFromIndustryModel);

            return;
          }

          this.LoadSelectedDbIntoVersionGraph(converter);
        }
      }
      catch (Exception ex)
      {
        CanHandleExceptionResult canHandleException = ex.CanHandleException();
        if (canHandleException.Response == Response.None &&
            !CanHandleException(ex))
        {
          // A bare throw keeps the original stack trace for exceptions this handler does not
          // recognise.
          throw;
        }

        string error = canHandleException.GetMessageFor(canHandleException.Response);
        if (string.IsNullOrEmpty(error))
        {
          ShowException(this, Resources.ExceptionTitleCreateFromDatabaseSchema, ex);
        }
        else
        {
          ShowErrorMessage(
            this,
            Resources.ExceptionTitleCreateFromDatabaseSchema,
            error,
            Resources.ErrorMainInstruction_FailedToCreateFromIndustryModel);
        }
      }
    }

    /// <summary>
    /// Shows the login dialog again after every rejected set of connection details, with the error
    /// in between. It returns true only after SetInitialConnectionDetails accepts the details and
    /// false as soon as the user cancels.
    /// </summary>
    private bool LoginToDatabase([NotNull] CreateFromDbData createFromDbData)
    {
      using (IndustryModelLoginDialog dialog = new IndustryModelLoginDialog(false))
      {
        dialog.ExpandSystemUserSelection();

        while (true)
        {
          if (dialog.ShowDialog(this) == DialogResult.Cancel)
          {
            return false;
          }

          string errorMessage;
          if (createFromDbData.SetInitialConnectionDetails(dialog.ConnectionIdentifier, dialog.Username, dialog.Password, out errorMessage))
          {
            return true;
          }

          ShowErrorMessage(
            this,
            Resources.ExceptionTitleCreateFromDatabaseSchema,
            errorMessage,
            Resources.ErrorMainInstruction_FailedToCreateFromIndustryModel);
        }
      }
    }

    /// <summary>
    /// The current edits are stored in the graph first, so GetNewGraphFromReverseEngineeredNode
    /// compares the database against the latest state. The schema read runs in
    /// CreateFromSchemaBackgroundJob under a status form whose cancel button is shown but disabled.
    /// A StatusFormException wrapping an IndustryModelException is reported and ends the load; any
    /// other is rethrown.
    /// </summary>
    [CanBeNull]
    private void LoadSelectedDbIntoVersionGraph([NotNull] ConnectionToUpdateVersionNode converter)
    {
      if (this.VersionGraphHelper != null)
      {
        this.VersionGraphHelper.StoreEditingVersionInGraph();
      }

      log.Info(Resources.LogInfo_load_database_to_version);

      StatusForm<object> statusForm = new StatusForm<object>(CreateFromSchemaBackgroundJob);
      statusForm.Status = Resources.LogInfo_load_database_to_version;
      statusForm.AbortThreadOnCancel = false;
      statusForm.CancelButtonEnabled = false;
      statusForm.CancelButtonVisible = true;
      // Slot 0 carries the converter in; the background job writes its result into slot 1 of this
      // same array, which is read after the dialog closes.
      statusForm.Parameters = new object[] {converter, null};

      try
      {
        if (DialogResult.OK != statusForm.ShowDialog(this))
        {
          return;
        }
      }
      // SPL-33187
      catch (StatusFormException ex)
      {
        if (ex.InnerException is IndustryModelException)
        {
          ShowException(this, Resources.ExceptionTitleCreateFromDatabaseSchema, ex.InnerException);
          return;
        }

        throw;
      }

      // Only reached after the status form returned OK, so the job has filled slot 1.
      UpdateVersionNode reverseEngineeredVersionNode = (UpdateVersionNode) statusForm.Parameters[1];

      // create a new version graph with a starting version number
      VersionGraph updatedGraphHelper = this.GetNewGraphFromReverseEngineeredNode(reverseEngineeredVersionNode);
      // When a model was already loaded, the graph returned is the one the old helper held; the
      // setter still disposes the old helper and installs a new one around that graph.
      this.VersionGraphHelper = new VersionGraphHelper(updatedGraphHelper);
    }

    /// <summary>
    /// With a model loaded, the existing graph is reused: the reverse-engineered node gets the next
    /// build number and is replaced by the diff against the full current version, so only the
    /// changes become a new update version. Example: full version 2.3.4 gives 2.3.5. Without a
    /// model, a fresh graph is created with data model code 100.0.0 and version 1.0.0.
    /// </summary>
    [NotNull]
    private VersionGraph GetNewGraphFromReverseEngineeredNode([NotNull] UpdateVersionNode reverseEngineeredVersionNode)
    {
      // This default stays when the existing graph yields no full version; the whole
      // reverse-engineered node is then added as 1.0.0.
      reverseEngineeredVersionNode.Version = new Version(1, 0, 0);

      VersionGraph resultGraph;

      if (this.VersionGraphHelper != null)
      {
        resultGraph = this.VersionGraphHelper.GetVersionGraph();

        UpdateVersionNode editingVersion = resultGraph.GetFullVersion(false, false, false);
        if (editingVersion != null)
        {
          Version oldVersion = editingVersion.Version;
          reverseEngineeredVersionNode.Version = new Version(oldVersion.Major, oldVersion.Minor, oldVersion.Build + 1);
          reverseEngineeredVersionNode = (UpdateVersionNode) editingVersion.Diff(reverseEngineeredVersionNode);
        }
      }
      else
      {
        resultGraph = new VersionGraph(true);
        resultGraph.DataModelCode = new DMCodeNumber(100, 0, 0);
        resultGraph.Description.Text = Resources.VersionGraphVersionInfoText;
        reverseEngineeredVersionNode.Version = new Version(1, 0, 0);
      }

      // A null diff adds nothing, so the graph is returned unchanged.
      if (reverseEngineeredVersionNode != null)
        resultGraph.UpdateVersions.Add(reverseEngineeredVersionNode);
      return resultGraph;
    }

    /// <summary>
    /// Runs under the status form with a progress range of 0 to 100 that the converter reports
    /// into. Its result goes back through parameters[1], because the job has no return value.
    /// </summary>
    private static void CreateFromSchemaBackgroundJob([NotNull] IStatusDisplay status, [NotNull] params object[] parameters)
    {
      if (status == null)
        throw new ArgumentNullException("status");

      if (parameters == null)
        throw new ArgumentNullException("parameters");

      if (parameters.Length < 2)
        throw new ArgumentOutOfRangeException("parameters", parameters.Length, "This method needs at least two parameters in order to work.");

      status.Minimum = 0;
      status.Value = 0;
      status.Maximum = 100;

      ConnectionToUpdateVersionNode converter = (ConnectionToUpdateVersionNode) parameters[0];

      UpdateVersionNode reverseEngineeredVersionNode = converter.GetUpdateVersionNode(status);
      parameters[1] = reverseEngineeredVersionNode;
    }

    /// <summary>
    /// True for missing tables or attributes, invalid user names and any DatabaseException subtype;
    /// mnuCreateVersionFromDB_Click uses it to pick the errors it reports instead of rethrowing.
    /// </summary>
    private static bool CanHandleException([NotNull] System.Exception ex)
    {
      // IM exceptions that occur
      // TableNotFoundException
      // AttributeNotFoundException
      // InvalidUserNameException -- if user does not have privileges on the db
      // DatabaseException -- base class that includes FDO Exceptions

      if (ex is TableNotFoundException
          || ex is AttributeNotFoundException
          || ex is InvalidUsernameException)
        return true;

      if (ex is DatabaseException)
        return true;

      return false;
    }

    /// <summary>
    /// Keeps the log group's visibility in step with the menu check box; Application_Idle
    /// separately collapses the splitter panel for the same flag.
    /// </summary>
    private void mnuShowLog_CheckedChanged([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        this.grpLog.Visible = this.mnuShowLog.Checked;
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleShowLog, ex);
      }
    }

    /// <summary>
    /// Opens a modeless, read-only view of all update versions with nothing filtered out, sharing
    /// the tree's image list so the icons match.
    /// </summary>
    private void mnuShowUpdateVersionTreeToolStripMenuItem_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.VersionGraphHelper == null)
        throw new InvalidOperationException("UI control should be disabled");

      try
      {
        ItemEditorDialog dialog = new ItemEditorDialog(FilterShowAllChildren);
        dialog.Text = Resources.title_ViewVersionHistory;
        dialog.SelectedCollection = this.VersionGraphHelper.GetVersionGraph().UpdateVersions;
        dialog.ShowSubItems = true;
        dialog.ImageList = this.treeStructure.ImageList;
        dialog.DisableEdit = true;
        dialog.Show(this);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleShowUpdateVersion, ex);
      }
    }

    /// <summary>
    /// Application_Idle disables this item without a helper, so reaching it without one is a state
    /// error. The form is disabled during the export and restored in finally even when the export
    /// fails.
    /// </summary>
    private void mnuSaveTheResources_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      ToolStripMenuItem item = (ToolStripMenuItem)sender;

      if (this.VersionGraphHelper == null || this.EditingVersion == null)
      {
        throw new InvalidOperationException(string.Format(
          "The menu item {0} shouldn't be enabled when there is no VersionGraph available.",
          item.Name));
      }

      try
      {
        this.Cursor = Cursors.WaitCursor;
        this.Enabled = false;

        this.ExportResources(true);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleExportResourceFile, ex);
      }
      finally
      {
        this.Cursor = Cursors.Default;
        this.Enabled = true;
      }
    }

    /// <summary>
    /// Resolves the .resx target from the graph's LocalizationResourceFileName relative to the
    /// model file's folder. Example: model in folder models with resource name Strings.resx gives
    /// models\Strings.resx. Without a model file or a configured name, it asks for a path only when
    /// showFileSelectionDialog is true. An existing target is deleted, the resources are collected,
    /// invalid keys are logged and reported, and the file is written.
    /// </summary>
    private void ExportResources(bool showFileSelectionDialog)
    {
      if (this.VersionGraphHelper == null || this.EditingVersion == null)
        return;

      string resourceFile = this.VersionGraphHelper.GetVersionGraph().LocalizationResourceFileName;
      if (this.XmlFileName != null && !string.IsNullOrEmpty(resourceFile))
        resourceFile = Path.Combine(this.XmlFileName.DirectoryName, resourceFile);
      else
        resourceFile = null;

      if (string.IsNullOrEmpty(resourceFile))
      {
        // SaveEditingVersion calls this with false, so saving the model silently skips the export
        // when no resource file is set up.
        if (!showFileSelectionDialog)
          return;

        using (SaveFileDialog dialog = new SaveFileDialog())
        {
          dialog.Title = Resources.title_ResourceFile;
          dialog.Filter = string.Format("{0} (*.resx)|*.resx", Resources.fileFilter_ResourceFile);
          dialog.OverwritePrompt = true;

          if (dialog.ShowDialog(this) == DialogResult.Cancel)
          {
            return;
          }

          resourceFile = dialog.FileName;

          if (this.XmlFileName != null)
          {
            // Stored relative to the model file, matching how the path is resolved above; without
            // a model file the chosen path is used once and not remembered.
            this.VersionGraphHelper.GetVersionGraph().LocalizationResourceFileName = this.XmlFileName.GetRelativePath(new FileInfo(resourceFile));
          }
        }
      }

      if (File.Exists(resourceFile))
      {
        File.Delete(resourceFile);
      }

      ResourceExtractor extractor = new ResourceExtractor(this.EditingVersion);

      VersionGraph graph = this.VersionGraphHelper.GetVersionGraph();

      log.InfoFormat(Resources.LogInfoExtractTheResourcesOf0, graph.Description.Text);
      extractor.Resources.AddRange(this.VersionGraphHelper.GetResources());

      log.Info(Resources.LogInfo_ValidateTheResources);
      // Invalid keys do not stop the export: they are logged, shown in a warning, and the file is
      // still written.
      ICollection<string> list = extractor.ValidateResources();
      if (list.Count > 0)
      {
        log.Warn(Resources.LogTextInvalidResourceKeysFound);

        foreach (string key in list)
        {
          log.Warn("- " + key);
        }

        // Lets the log box paint the warnings before the modal dialog blocks the message loop.
        Application.DoEvents();
        this.rtbLog.Refresh();

        ShowMessage(
          this,
          Resources.ExceptionTitleExportResourceFile,
          Resources.TaskDetailsInvalidResourceKeysFound,
          TaskDialogButtons.Ok,
          TaskDialogIcons.Warning,
          Resources.TaskMessageInvalidResourceKeysFound);
      }

      log.InfoFormat(Resources.LogInfoSaveTheResourcesTo0, resourceFile);
      int duplicates = extractor.SaveToResourceFile(resourceFile);

      // SaveToResourceFile returns the number of duplicates; the second count logged is the total
      // minus those duplicates, e.g. 120 resources with 5 duplicates logs 5 and 115.
      log.InfoFormat(Resources.LogInfoExported0Duplicates1, duplicates, extractor.Resources.Count - duplicates);
    }

    /// <summary>
    /// Writes the current editing version as a standalone file. The version is cloned, numbered
    /// 1.0.0, given a fixed description, and stripped of every node marked Delete. It is then
    /// placed alone in a copy of the graph properties without a resource file name. The loaded
    /// model, its file name and its modified flag stay untouched.
    /// </summary>
    private void mnuExportAsSingleVersion_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.VersionGraphHelper == null || this.EditingVersion == null)
        return;

      string fileName;
      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        dialog.Title = Resources.DialogTitleExportAsSingleVersion;
        dialog.DefaultExt = VersionGraph.DefaultFileExtension;
        dialog.Filter = string.Format(
          "{0} (*.{1})|*.{1}|{2} (*.{3})|*.{3}",
          Resources.FileFilter_CodeGenerationFile,
          VersionGraph.DefaultFileExtension,
          Resources.FileFilterXmlFile,
          "xml");
        dialog.OverwritePrompt = true;

        if (this.XmlFileName != null)
        {
          dialog.InitialDirectory = this.XmlFileName.DirectoryName;
        }
        else
        {
          string lastFolderName = new StandaloneSettingManager<User>().Get("dlg_SaveFolder").ToString();
          if (!string.IsNullOrEmpty(lastFolderName)
              && Directory.Exists(lastFolderName))
            dialog.InitialDirectory = lastFolderName;
        }

        if (dialog.ShowDialog(this) != DialogResult.OK)
          return;

        fileName = dialog.FileName;
      }

      UpdateVersionNode updateNode = (UpdateVersionNode)this.EditingVersion.Clone();
      updateNode.Version = new Version(1, 0, 0);
      updateNode.Description = new ResourceElement
                               {
                                 Text = Resources.VersionDescriptionOfExportAsSingleVersion
                               };

      // Deleted nodes are collected first and removed afterwards, so the tree being walked does
      // not change under the enumeration.
      List<IWithParent> toDeleteNodes = new List<IWithParent>();
      RecursiveHelper.EnumerateOverItem<IOperation>(updateNode, delegate(IOperation item, object[] parameters)
      {
        if (item.Operation == StructureOperation.Delete && item is IWithParent)
        {
          toDeleteNodes.Add((IWithParent)item);
        }
      });

      foreach (IWithParent node in toDeleteNodes)
      {
        // Nodes without a parent are left where they are.
        if (node.Parent != null)
        {
          node.Parent.DeleteChild(node);
        }
      }

      // CloneProperties supplies the graph settings; only the single prepared version is added to
      // its UpdateVersions here.
      VersionGraph graph = this.VersionGraphHelper.GetVersionGraph().CloneProperties();
      graph.LocalizationResourceFileName = null;
      graph.UpdateVersions.Add(updateNode);

      try
      {
        graph.Save(fileName);
      }
      catch (System.Data.ReadOnlyException)
      {
        ShowErrorMessage(this, Resources.MsgBoxTitleSaveDataModelFile, null, Resources.ErrorMessageTheFile0IsReadOnlySaveTheFileToADifferentLocation, fileName);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.MsgBoxTitleSaveDataModelFile, ex);
      }
    }

    /// <summary>
    /// Disables the whole form with a wait cursor while files are generated and restores both in
    /// finally.
    /// </summary>
    private void mnuGenerateApiCode_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        this.Enabled = false;

        this.GenerateFilesForAllItems();
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitle_GenerateAPICode, ex);
      }
      finally
      {
        this.Cursor = Cursors.Default;
        this.Enabled = true;
      }
    }

    /// <summary>
    /// Keeps one editor: an open one is focused. Otherwise the factory is loaded, since the editor
    /// edits it, and the editor is offered every type in the assembly of UpdateVersionNode that
    /// derives from StructureNode, plus AdditionalFileItem for the extra files.
    /// </summary>
    private void mnuTemplateEditorTool_Click([CanBeNull] object sender, [CanBeNull] EventArgs e)
    {
      try
      {
        // Check, if the form is already open
        if (this.templateEditor != null && !this.templateEditor.IsDisposed)
        {
          this.templateEditor.Focus();
          return;
        }

        if (!this.LoadFactoryIfNecessary())
          return;

        // Open the editor
        this.templateEditor = new TemplateEditor();

        // Generate a list of possible input properties
        List<Type> availableTypes = new List<Type>(typeof(UpdateVersionNode).Assembly.GetTypes());
        // Walks backwards so RemoveAt does not shift the items still to be checked.
        for (int i = availableTypes.Count - 1; i >= 0; i--)
        {
          Type t = availableTypes[i];
          Type baseList = t.BaseType;
          // Climbs the base type chain; baseList ends as null when StructureNode is never reached.
          // StructureNode itself is dropped as well, because its own chain never contains it, so
          // only strict subclasses stay.
          while (baseList != null)
          {
            if (baseList == typeof(StructureNode))
              break;

            baseList = baseList.BaseType;
          }

          if (baseList == null)
            availableTypes.RemoveAt(i);
        }

        availableTypes.Add(typeof(AdditionalFileItem));

        this.templateEditor.AvailableTypes = availableTypes.ToArray();

        this.templateEditor.Factory = this.TemplateFactory;
        // Clears the field once the window closes, so the next call opens a new editor instead of
        // focusing a closed one.
        this.templateEditor.Closed += (o, args) => this.templateEditor = null;

        this.templateEditor.Show();
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitle_OpenTemplateEditor, ex);
      }
    }

    /// <summary>
    /// Adds default template mappings for feature classes, tables and topics of the editing
    /// version, skipping nodes from external data models. Keys already present are never
    /// overwritten; each attempt counts as added or skipped, and the factory is saved at the end.
    /// Example for feature class PIPE: PIPE to its class name, PIPE_Collection_Relation,
    /// PIPE_Collection_FeatureClass, PIPE_Baseclass to the class type plus FeatureItem, and
    /// PIPE.FID to FID.
    /// </summary>
    [Localizable(false)]
    private void mnuFillNamesToMapping_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.EditingVersion == null)
        throw new InvalidOperationException("UI control should be disabled");

      try
      {
        // Returns silently when no model file is known or the user cancels the template dialog.
        if (!this.LoadFactoryIfNecessary())
          return;

        List<KeyValuePair<string, StructureNode>> nodes = new List<KeyValuePair<string, StructureNode>>();

        int count = 0;
        int skipped = 0;

        // Classes
        List<FeatureClassNode> fcNodes = this.EditingVersion.GetAllFeatureClassNodes();
        nodes.AddRange(fcNodes.ConvertAll(
                         tmpFcNode => new KeyValuePair<string, StructureNode>(
                                        tmpFcNode.Name,
                                        tmpFcNode)));

        // Tables
        foreach (TableNode tableNode in this.EditingVersion.Tables)
        {
          nodes.Add(new KeyValuePair<string, StructureNode>(
                      tableNode.Name,
                      tableNode));
        }

        // Topics
        foreach (TopicNode topicNode in this.EditingVersion.GetAllTopicNodes())
        {
          nodes.Add(new KeyValuePair<string, StructureNode>(
                      topicNode.Name,
                      topicNode));
        }

        foreach (KeyValuePair<string, StructureNode> pair in nodes)
        {
          if (pair.Value.BelongsToExternalDataModel)
            continue;

          ICollection<TableAttributeNode> list;
          string all;

          // Classes and tables get a class-name mapping; topics do not.
          if (pair.Value is FeatureClassNode || pair.Value is TableNode)
          {
            if (!this.TemplateFactory.Mappings.ContainsKey(pair.Key))
            {
              ++count;

              // a single string
              string @class = pair.Key.ToClassName();
              // ToClassName turns the node name into the mapped class name.
              this.TemplateFactory.Mappings.Add(pair.Key, @class);
            }
            else
            {
              ++skipped;
            }
          }

          // special handling for Feature Classes
          if (pair.Value is FeatureClassNode)
          {
            all = pair.Key + "_Collection_Relation";
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              this.TemplateFactory.Mappings.Add(
                all,
                "FeatureItemCollection<[factory.Mappings.\"this.ChildTable\"]>");
            }
            else
            {
              ++skipped;
            }

            all = pair.Key + "_Collection_FeatureClass";
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              this.TemplateFactory.Mappings.Add(
                all,
                "FeatureItemCollection<[factory.Mappings.\"this.Name\"]>");
            }
            else
            {
              ++skipped;
            }

            list = ((FeatureClassNode) pair.Value).Attributes;

            all = pair.Key + "_Baseclass";
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              string baseClass = ((FeatureClassNode)pair.Value).Type + "FeatureItem";
              this.TemplateFactory.Mappings.Add(
                all,
                baseClass);
            }
            else
            {
              ++skipped;
            }

            all = pair.Key + ".FID";
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              this.TemplateFactory.Mappings.Add(all, "FID");
            }
            else
            {
              ++skipped;
            }
          }
            // special handling for Tables
          else if (pair.Value is TableNode)
          {
            TableNode tableNode = (TableNode)pair.Value;

            all = pair.Key + "_Collection_Relation";
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              this.TemplateFactory.Mappings.Add(
                all,
                "List<[factory.Mappings.\"this.ChildTable\"]>");
            }
            else
            {
              ++skipped;
            }

            all = pair.Key + "_Collection_Tables";
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              this.TemplateFactory.Mappings.Add(
                all,
                "List<[factory.Mappings.\"this.Name\"]>");
            }
            else
            {
              ++skipped;
            }

            list = tableNode.Attributes;

            IEnumerable<TableAttributeNode> primaryKeyNodes = tableNode.GetPrimaryKeyNodes();
            // An .ID mapping is added only for tables without primary key nodes.
            if (primaryKeyNodes.Count() == 0)
            {
              all = pair.Key + ".ID";
              if (!this.TemplateFactory.Mappings.ContainsKey(all))
              {
                ++count;
                // a single string
                this.TemplateFactory.Mappings.Add(all, "ID");
              }
              else
              {
                ++skipped;
              }
            }
          }
          else if (pair.Value is TopicNode)
          {
            // no attributes here
            list = null;

            all = string.Format("{0}_Topic", pair.Key);
            if (!this.TemplateFactory.Mappings.ContainsKey(all))
            {
              ++count;
              // a single string
              this.TemplateFactory.Mappings.Add(all, pair.Key.Replace(' ', '_'));
            }
            else
            {
              ++skipped;
            }
          }
          else
          {
            // Unreachable for the node list built above, which holds only feature classes, tables
            // and topics.
            throw new NotSupportedException();
          }


          if (list != null)
          {
            // Every attribute gets a property-name mapping and a public modifier. Each relation on
            // it gets parent and child relation names, each with a public modifier. The value
            // lambdas run only when their key is missing.
            foreach (TableAttributeNode attributeNode in list)
            {
              all = attributeNode.GetFullName();
              this.TryAddMappingPair(all, () => attributeNode.Name.ToPropertyName(), ref count, ref skipped);

              string mods = all + "_Modifiers";
              this.TryAddMappingPair(mods, () => "public", ref count, ref skipped);

              foreach (RelationNode relationNode in attributeNode.Relations)
              {
                string key = relationNode.GetFullName() + "_ParentRelation_Name";
                this.TryAddMappingPair(key, () => relationNode.ParentTable.ToClassName(), ref count, ref skipped);

                mods = relationNode.GetFullName() + "_ParentRelation_Modifiers";
                this.TryAddMappingPair(mods, () => "public", ref count, ref skipped);

                key = relationNode.GetFullName() + "_ChildRelation_Name";
                // The child relation name is the owning class name plus s: PIPE's class name
                // followed by s.
                this.TryAddMappingPair(key, () => pair.Key.ToClassName() + "s", ref count, ref skipped);

                mods = relationNode.GetFullName() + "_ChildRelation_Modifiers";
                this.TryAddMappingPair(mods, () => "public", ref count, ref skipped);
              }
            }
          }
        }


        log.InfoFormat(Resources.LogInfo_Added0EntriesSkipped1, count, skipped);
        log.Info(Resources.LogInfo_SaveChanges);

        this.TemplateFactory.SaveToFile();
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitle_FillNamesToTemplateMapping, ex);
      }
    }

    /// <summary>
    /// Adds key and value only when the key is missing and counts the outcome through the ref
    /// counters. The value factory runs only on add, so existing entries cost nothing. It throws
    /// when no factory is loaded, so callers load it first.
    /// </summary>
    private void TryAddMappingPair(
      [NotNull] string key,
      [NotNull] Func<string> valueFunc,
      ref int counter,
      ref int skipped)
    {
      if (this.TemplateFactory == null)
        throw new InvalidOperationException("The TemplateFactory has to be set before calling this method.");

      if (!this.TemplateFactory.Mappings.ContainsKey(key))
      {
        ++counter;

        // a single string
        string @class = valueFunc();
        this.TemplateFactory.Mappings.Add(key, @class);
      }
      else
      {
        ++skipped;
      }
    }

    /// <summary>
    /// Opens a modal editor on the graph object itself with the tree and sub items hidden, so only
    /// graph-level properties such as the data model code are edited.
    /// </summary>
    private void mnuEditStructureInfo_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.VersionGraphHelper == null)
        throw new InvalidOperationException("UI control should be disabled");

      try
      {
        using (ItemEditorDialog dialog = new ItemEditorDialog(FilterShowAllChildren))
        {
          VersionGraph graph = this.VersionGraphHelper.GetVersionGraph();
          dialog.Text = string.Format(Resources.title_EditDataModelProperties0, graph.DataModelCode);
          dialog.SelectedObject = graph;
          dialog.ShowTreeView = dialog.ShowSubItems = false;
          dialog.ShowDialog(this);
        }
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTextEditStructureInfo, ex);
      }
    }

    /// <summary>
    /// Each list item's Tag is a tree node whose Tag is the StructureNode, so deletion goes through
    /// the model object and the hit is then removed from the list.
    /// </summary>
    private void mnuSearchDeleteSelected_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        // delete the structure nodes of the items,
        // which are selected in the listview
        IEnumerable<ListViewItem> selected = this.lstItemFilter.SelectedItems.OfType<ListViewItem>();
        foreach (ListViewItem item in selected)
        {
          System.Windows.Forms.TreeNode node = (System.Windows.Forms.TreeNode) item.Tag;
          StructureNode structureNode = (StructureNode) node.Tag;

          structureNode.Delete();

          this.lstItemFilter.Items.Remove(item);
        }
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.Task_DeleteItems, ex);
      }
    }
#endregion menu

    /// <summary>
    /// Pressing on a node that is already part of the multi-selection keeps the whole selection, so
    /// a context menu opened there applies to all selected nodes. Any other node becomes the single
    /// selection, and empty space clears it.
    /// </summary>
    private void treeStructure_MouseDown([NotNull] object sender, [NotNull] MouseEventArgs e)
    {
      TreeViewHitTestInfo info = this.treeStructure.HitTest(e.X, e.Y);

      if (info.Node != null)
      {
        if (this.multiSelect.SelectedNodes.Contains(info.Node))
          return;

        this.treeStructure.SelectedNode = info.Node;
      }
      else
      {
        this.multiSelect.Clear();
      }
    }


    /// <summary>
    /// Before a domain table expands, each entry node gets an Active change notification so it
    /// shows its current state when it appears.
    /// </summary>
    private void treeStructure_BeforeExpand([NotNull] object sender, TreeViewCancelEventArgs e)
    {
      DomainTableTreeNode node = e.Node as DomainTableTreeNode;
      if (node == null)
        return;

      foreach (DomainEntryTreeNode child in node.Nodes)
      {
        child.NotifyPropertyChanged(new PropertyChangedEventArgs("Active"));
      }
    }

    /// <summary>
    /// Collects one object per selected node, the wrapped object for custom nodes and the Tag
    /// otherwise. Nulls are skipped, and a collection with a parent is replaced by its parent.
    /// Property attributes decide whether the grid shows its toolbar (categories) and help pane
    /// (descriptions). The context menu is rebuilt, and the grid gets the objects last.
    /// </summary>
    private void MultiSelect_SelectionChanged([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        this.prgInfo.ToolbarVisible = this.prgInfo.HelpVisible = false;
        bool hasPropertyDescriptionHelp = false;
        bool hasPropertyCategoryHelp = false;

        List<object> properties = new List<object>();
        foreach (System.Windows.Forms.TreeNode treeNode in this.multiSelect.SelectedNodes)
        {
          object currentProperty;
          if (treeNode is TreeNode)
          {
            currentProperty = ((TreeNode)treeNode).Object;
          }
          else
          {
            currentProperty = treeNode.Tag;
          }

          // SPL-31122 Do not show LRS Lists in Property Bag.
          if (currentProperty is IEnumerable && currentProperty is IWithParent)
            currentProperty = ((IWithParent)currentProperty).Parent;

          if (currentProperty == null)
            continue;

          properties.Add(currentProperty);

          PropertyInfo[] propertyInfos = currentProperty.GetType().GetProperties();
          foreach (PropertyInfo propInfo in propertyInfos)
          {
            // The scan stops as soon as both kinds of attribute have been found on any selected
            // object.
            if(!hasPropertyCategoryHelp && propInfo.IsDefinedCached(typeof(CategoryAttribute), true))
            {
              hasPropertyCategoryHelp = true;
            }

            if(!hasPropertyDescriptionHelp && propInfo.IsDefinedCached(typeof(DescriptionAttribute), true))
            {
              hasPropertyDescriptionHelp = true;
            }

            if(hasPropertyDescriptionHelp && hasPropertyCategoryHelp)
              break;
          }

        }

        object[] parameters;
        // The menu gets the node and this form only for a single selection; with several nodes the
        // empty array is passed instead.
        if (!CanEdit() || this.multiSelect.SelectedNodes.Count != 1)
          parameters = new object[0];
        else
          parameters = new object[] {this.multiSelect.SelectedNodes[0], this};

        // Allocate context menu strip
        MenuItemAttribute.FillMenu<MenuItemAttribute>(this.cmnuTree, this.HandleTreeContextMenuException, parameters);

        this.prgInfo.ToolbarVisible = hasPropertyCategoryHelp;
        this.prgInfo.HelpVisible = hasPropertyDescriptionHelp;
        this.prgInfo.SelectedObjects = properties.ToArray();
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitle_SelectingItems, ex);
      }
    }

    /// <summary>
    /// Shows a ValidationException as a warning titled with the menu item's caption and reports it
    /// handled; for any other exception it returns false.
    /// </summary>
    private bool HandleTreeContextMenuException([NotNull] object sender, [NotNull] Exception ex)
    {
      if (ex is ValidationException)
      {
        MenuItemAttribute item = (MenuItemAttribute)sender;
        ShowMessage(
          this,
          item.Caption,
          null,
          TaskDialogButtons.Ok,
          TaskDialogIcons.Warning,
          ex.Message);

        return true;
      }

      return false;
    }

    /// <summary>
    /// Proposes the next build number: 1.2.3 suggests 1.2.4. The entry must parse as a Version and
    /// be strictly greater than the current one, so 1.2.3 is rejected as equal and 1.2 as lower,
    /// because a missing build compares as less. Parse errors of the three listed kinds are shown;
    /// any other is rethrown.
    /// </summary>
    private void btnNewVersion_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.EditingVersion == null)
        throw new InvalidOperationException("UI control should be disabled");

      Version oldVersion = this.EditingVersion.Version;

      Version newVersion = new Version(oldVersion.Major, oldVersion.Minor, oldVersion.Build + 1);

      InputBoxResult result = InputBox.Show(
        this,
        Resources.MessageText_EnterANewVersionNumber,
        Resources.MessageTitle_VersionNumberRequired,
        newVersion.ToString(3));
      if (result.ReturnCode != DialogResult.OK)
      {
        return;
      }

      Version inputVersion;
      try
      {
        inputVersion = new Version(result.Text);
      }
      catch (Exception ex)
      {
        if ( ex is ArgumentException || ex is FormatException || ex is OverflowException)
        {
          ShowErrorMessage(
            this,
            Resources.ExceptionTitleCreateNewVersion,
            ex.Message,
            Resources.ExceptionTextInvalidVersionNumber);

          return;
        }

        // Only ArgumentException, FormatException and OverflowException count as bad input;
        // anything else propagates.
        throw;
      }

      if (inputVersion <= oldVersion)
      {
        ShowErrorMessage(
          this,
          Resources.ExceptionTitleCreateNewVersion,
          null,
          Resources.ExceptionTextInvalidVersionNumberTheEnteredVersionNumberIsLessThan);

        return;
      }

      // The previous cursor and enabled state are saved and restored, not reset to defaults, so
      // nesting inside another busy state is kept.
      Cursor oldCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      bool oldEnabled = this.Enabled;
      this.Enabled = false;
      try
      {
        if (this.VersionGraphHelper != null)
        {
          this.CreateNewUpdateVersion(inputVersion);
        }
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleCreateNewVersion, ex);
      }
      finally
      {
        this.Cursor = oldCursor;
        this.Enabled = oldEnabled;
      }
    }

    /// <summary>
    /// Empties both the filter text and the result list; the VersionGraphHelper setter and saving
    /// call it with null arguments.
    /// </summary>
    private void btnClearSearch_Click([CanBeNull] object sender, [CanBeNull] EventArgs e)
    {
      this.cmbTextFilter.Text = null;

      this.lstItemFilter.BeginUpdate();
      this.lstItemFilter.Items.Clear();
      this.lstItemFilter.EndUpdate();
    }

    /// <summary>
    /// Runs the filter as a case-insensitive regular expression over the tree, collecting matching
    /// nodes into the result list and the text into the search history. A filter that starts with
    /// &lt; is rewritten into named groups: &lt;name&gt;abc&lt;type&gt;def becomes
    /// (?&lt;name&gt;abc)|(?&lt;type&gt;def). Empty text clears the results; finally restores the
    /// UI even on that early return.
    /// </summary>
    private void btnSearch_Click([NotNull] object sender, [NotNull] EventArgs e)
    {
      Cursor oldCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      bool oldEnabled = this.Enabled;
      this.Enabled = false;

      try
      {
        this.lstItemFilter.BeginUpdate();
        this.lstItemFilter.Items.Clear();
        this.pnlItems.Enabled = false;

        string filterText = this.cmbTextFilter.Text;
        if (string.IsNullOrEmpty(filterText))
        {
          this.lstItemFilter.Items.Clear();
          this.multiSelect.Clear();
          return;
        }

        // Save the string to the Tag object, that it is defined that
        // it was used for search
        this.btnSearch.Tag = filterText;

        if (filterText.IndexOf("<", StringComparison.Ordinal) == 0)
        {
          // Each < becomes )|(?<; trimming the leading )| and closing the last group finishes the
          // alternation shown above.
          filterText = filterText.Replace("<", ")|(?<");
          filterText = filterText.TrimStart(')', '|') + ")";
        }

        // Execute the search
        this.prgStatus.Visible = true;
        this.prgStatus.Maximum = this.treeStructure.GetNodeCount(true);

        Regex regExpression = new Regex(
          filterText,
          RegexOptions.IgnoreCase | RegexOptions.Compiled);

        // GetGroupNames always includes group 0, so more than one name means the pattern has named
        // or numbered groups.
        bool hasCapturingGroups = regExpression.GetGroupNames().Length > 1;

        System.Collections.ObjectModel.ObservableCollection<object> itemTags = new System.Collections.ObjectModel.ObservableCollection<object>();
        // sometimes the Tag item is changed or removed so the ListViewItem
        // can't be created.
        // at the moment (v1.1.2.0) this is the case with PropertyNode items of a SchemaTableTreeNode
        itemTags.CollectionChanged += this.Items_CollectionChanged;

        // Only the roots and their direct children are visited here; each child that implements
        // IMatch tests itself and adds its own deeper matches through GetMatches.
        foreach (System.Windows.Forms.TreeNode treeNode in this.treeStructure.Nodes)
        {
          foreach (System.Windows.Forms.TreeNode sub in treeNode.Nodes)
          {
            if (!(sub is IMatch))
              continue;

            IMatch match = (IMatch)sub;
            // The and/or radio buttons are passed on as the matching mode.
            if (match.Matches(regExpression, hasCapturingGroups, this.radioAndFilter.Checked))
            {
              itemTags.Add(sub);
            }

            match.GetMatches(
              regExpression,
              hasCapturingGroups,
              this.radioAndFilter.Checked,
              itemTags);
          }
        }

        log.InfoFormat(Resources.LogInfoFilter0Applied, this.cmbTextFilter.Text);

        // add new history entry if filter was successful
        string textFilter = this.cmbTextFilter.Text;
        // Earlier copies of the same text are removed first, so the entry moves to the top instead
        // of appearing twice.
        for (int i = this.cmbTextFilter.Items.Count - 1; i >= 0; i--)
        {
          string item = (string)this.cmbTextFilter.Items[i];
          if (string.Equals(item, textFilter))
          {
            this.cmbTextFilter.Items.RemoveAt(i);
          }
        }

        this.cmbTextFilter.Items.Insert(0, textFilter);
        // The history is cut to the user setting FilterHistoryCount: with a limit of 10 and 11
        // entries, the oldest one is dropped.
        while (this.cmbTextFilter.Items.Count > new StandaloneSettingManager<User>().Get("FilterHistoryCount").ToInt32())
        {
          this.cmbTextFilter.Items.RemoveAt(this.cmbTextFilter.Items.Count - 1);
        }

        this.cmbTextFilter.SelectedIndex = 0;
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitle_SearchItems, ex);
      }
      finally
      {
        this.Enabled = oldEnabled;
        this.Cursor = oldCursor;

        this.lstItemFilter.EndUpdate();
        this.pnlItems.Enabled = true;
        this.prgStatus.Value = 0;
        this.prgStatus.Visible = false;
      }
    }

    /// <summary>
    /// Receives the hits added during a search and turns each into a list item through AddToFilter,
    /// leaving out nodes whose Tag is a collection.
    /// </summary>
    private void Items_CollectionChanged(
      [NotNull] object sender,
      [NotNull] NotifyCollectionChangedEventArgs e)
    {
      // Only additions are handled; the search never removes from this collection.
      if (0 < e.NewItems.Count)
        foreach (System.Windows.Forms.TreeNode node in e.NewItems)
        {
          // HACK:
          // ignore tags with list items as more or less random crashes are caused.
          // the exact cause is not yet determined, but it occures with SchemaTableTreeNode properties;
          // knowing that nodes take care of the referenced Property list changes is one part
          // related to the TreeView rendering inconsistancy - which is the next part (next 'if' to watch for)
          if (node.Tag is IEnumerable)
            continue;

          this.AddToFilter(node);
        }
    }

    /// <summary>
    /// On unsaved changes: Yes saves the template factory and then the model, and cancels closing
    /// if the factory has no file name or the model save fails or is cancelled; No discards; Cancel
    /// keeps the form open. The helper is then released and the view settings and search history
    /// are stored. Failures while storing are only logged at debug level.
    /// </summary>
    private void MainForm_FormClosing([NotNull] object sender, [NotNull] FormClosingEventArgs e)
    {
      if (this.VersionGraphHelper != null && this.VersionGraphHelper.DataModified)
      {
        TaskDialogResult result = ShowMessage(this, Resources.MessageTitleCloseApplication, null, TaskDialogButtons.YesNoCancel, Resources.MessageDoYouWantToSaveTheChangesBeforeLeaving);

        if (result == TaskDialogResult.Yes)
        {
          if (this.TemplateFactory != null)
          {
            if (this.TemplateFactory.FileName == null)
            {
              ShowMessage(
                this,
                Resources.MessageTitleNoFileNameAvailable,
                null,
                TaskDialogButtons.Ok,
                TaskDialogIcons.Information,
                Resources.MessagePleaseSaveTheTemplateFactoryToAFile);
              e.Cancel = true;
              return;
            }

            // The factory is saved before the model, so a failed model save after this leaves the
            // factory file already written.
            this.TemplateFactory.SaveToFile();
          }

          if (!this.SaveEditingVersion(this.XmlFileName == null, false))
          {
            e.Cancel = true;
            return;
          }
        }
        else if (result == TaskDialogResult.Cancel)
        {
          e.Cancel = true;
          return;
        }
      }

      // Runs the teardown in the setter: unhooks and disposes the helper before the form goes
      // away.
      this.VersionGraphHelper = null;

      try
      {
        new StandaloneSettingManager<User>().Set("MenuShowLogCheckState", this.mnuShowLog.Checked);
        new StandaloneSettingManager<User>().Set("MenuShowPropertiesCheckState", this.mnuShowProperties.Checked);

        // Stored as a string array and read back in MainForm_Load through ToList and ToString.
        new StandaloneSettingManager<User>().Set("FilterHistory", this.cmbTextFilter.Items.Cast<string>().ToArray());
      }
      catch (Exception ex)
      {
        log.Debug("Can't save the settings", ex);
      }
    }

#region Filter Listview
    /// <summary>
    /// Keeps the single column as wide as the list's client area so the item text uses the full
    /// width.
    /// </summary>
    private void lstItemFilter_Resize([NotNull] object sender, [NotNull] EventArgs e)
    {
      try
      {
        // stop the following error which occures eventually:
        // System.IndexOutOfRangeException: Кол онка с и.ндексом 0 не сущ.ествует. Параметр sender
        this.colFilterItem.Width = this.lstItemFilter.ClientSize.Width;
      }
      catch (Exception ex)
      {
        log.Debug("Can't modify the width of UI element", ex);
      }
    }

    /// <summary>
    /// Replaces the tree selection with the nodes of all selected hits; EnsureVisible expands their
    /// parents, and BeginUpdate keeps the tree from repainting for each node.
    /// </summary>
    private void lstItemFilter_MouseClick([NotNull] object sender, [NotNull] MouseEventArgs e)
    {
      try
      {
        this.treeStructure.BeginUpdate();
        try
        {
          this.multiSelect.Clear();

          List<System.Windows.Forms.TreeNode> treeNodes = new List<System.Windows.Forms.TreeNode>(this.lstItemFilter.SelectedItems.Count);
          foreach (ListViewItem item in this.lstItemFilter.SelectedItems)
          {
            System.Windows.Forms.TreeNode node = (System.Windows.Forms.TreeNode)item.Tag;

            treeNodes.Add(node);

            node.EnsureVisible();
          }

          this.multiSelect.AddRange(treeNodes);
        }
        finally
        {
          this.treeStructure.EndUpdate();
        }
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleChangeSelection, ex);
      }
    }

    /// <summary>
    /// After Up or Down the list selection is reduced to one item, the first selected for Up and
    /// the last for Down: with items 3 to 5 selected, Down keeps item 5. Its tree node becomes the
    /// only tree selection. Other keys and an empty selection leave everything as is.
    /// </summary>
    private void lstItemFilter_KeyUp([NotNull] object sender, [NotNull] KeyEventArgs e)
    {
      try
      {
        this.treeStructure.BeginUpdate();
        try
        {
          if (this.lstItemFilter.SelectedIndices.Count == 0)
            return;

          int idx;
          switch (e.KeyCode)
          {
            case Keys.Up:
              idx = this.lstItemFilter.SelectedIndices[0];
              break;
            case Keys.Down:
              idx = this.lstItemFilter.SelectedIndices[this.lstItemFilter.SelectedIndices.Count - 1];
              break;
            default:
              return;
          }

          // selection is lost, if down is keyed a lot
          this.lstItemFilter.SelectedIndices.Clear();
          this.lstItemFilter.Items[idx].Selected = true;

          this.multiSelect.Clear();
          this.multiSelect.Add((System.Windows.Forms.TreeNode)this.lstItemFilter.Items[idx].Tag);
        }
        finally
        {
          this.treeStructure.EndUpdate();
        }
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleChangeSelection, ex);
      }
    }
#endregion Filter Listview

    /// <summary>
    /// Each new set of objects replaces the previous change suspender. The group title gets a count
    /// when several objects are selected, formatted count first: three objects give 3 followed by
    /// the prefix in parentheses. The label shows a DisplayName or type name for one type, a fixed
    /// text for mixed types and nothing for none.
    /// </summary>
    private void prgInfo_SelectedObjectsChanged([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.treeViewSuspender != null)
        this.treeViewSuspender.Dispose();

      string text = Resources.DialogTitlePrefixProperties;
      PropertyGrid pgSender = (PropertyGrid)sender;

      this.treeViewSuspender = this.GetTreeViewSuspender(pgSender.SelectedObjects);

      if (pgSender.SelectedObjects.Length > 1)
      {
        text = string.Format("{1} ({0})", text, pgSender.SelectedObjects.Length);
      }

      this.grpEditor.Text = text;

      List<Type> types = new List<Type>(pgSender.SelectedObjects.Length);
      foreach (object obj in pgSender.SelectedObjects)
      {
        if (!types.Contains(obj.GetType()))
        {
          types.Add(obj.GetType());
        }
      }

      if (types.Count == 0)
      {
        this.lblSelectedObjectTypeInfo.Text = null;
      }
      else if (types.Count == 1)
      {
        if (types[0].IsDefinedCached(typeof(DisplayNameAttribute), true))
        {
          DisplayNameAttribute[] atts = (DisplayNameAttribute[])types[0].GetCustomAttributes(typeof(DisplayNameAttribute), true);
          this.lblSelectedObjectTypeInfo.Text = atts[0].DisplayName;
        }
        else
        {
          this.lblSelectedObjectTypeInfo.Text = types[0].Name;
        }
      }
      else
      {
        this.lblSelectedObjectTypeInfo.Text = Resources.DialogInfoTextDifferentTypes;
      }
    }

    /// <summary>
    /// For each selected object that raises both property changing and changed events, a handler is
    /// attached. On changing it records the tree's expanded nodes and suspends painting. On changed
    /// it restores that expansion and resumes painting. Objects without both events yield null and
    /// are dropped by OfType. The returned object disposes all the handlers together.
    /// </summary>
    [NotNull]
    private IDisposable GetTreeViewSuspender([NotNull] IEnumerable<object> items)
    {
      // Shared by all handlers in this call, so the state saved by the last changing event is the
      // one restored.
      IList<string> expandedState = null;

      List<IDisposable> handler =
        items.Select<object, NotifyPropertyChangesHandler>(i => NotifyPropertyChangesHandler.Get(i, (a, e) =>
        {
          expandedState = this.treeStructure.Nodes.OfType<System.Windows.Forms.TreeNode>().GetExpandedState();
          this.treeStructure.BeginUpdate();
        }, (a, e) =>
        {
          if (expandedState != null)
            this.treeStructure.Nodes.OfType<System.Windows.Forms.TreeNode>().RestoreExpandedState(expandedState);

          this.treeStructure.EndUpdate();
        })).OfType<IDisposable>().ToList();

      return CustomDisposable<IList<IDisposable>>.Get(handler, e=>e.ForEach(x=>x.Dispose()));
    }

    /// <summary>
    /// Enter in the filter box runs the same code as the search button.
    /// </summary>
    private void cmbTextFilter_KeyUp([NotNull] object sender, [NotNull] KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter)
      {
        this.btnSearch.PerformClick();
      }
    }

    /// <summary>
    /// Sets the column width again when the search tab is shown, as the resize handler does.
    /// </summary>
    private void tabControl1_SelectedIndexChanged([NotNull] object sender, [NotNull] EventArgs e)
    {
      if (this.tabControl1.SelectedTab == this.tabPage2)
      {
        // stop the following error which occures eventually:
        // System.IndexOutOfRangeException: Кол онка с и.ндексом 0 не сущ.ествует. Параметр sender
        this.colFilterItem.Width = this.lstItemFilter.ClientSize.Width;
      }
    }

    /// <summary>
    /// Runs before a graph property changes. Every validation rule for the sender type and property
    /// checks the new value, and the first failure throws a ValidationException. Only when all
    /// rules pass is the model marked modified. SaveEditingVersion unhooks this handler around the
    /// save, so changes made while saving neither validate nor mark the model modified.
    /// </summary>
    private void VersionGraph_PropertyChanging(
      [NotNull] object sender,
      [NotNull] PropertyChangingExtendedEventArgs e)
    {
      IList<IValidationAttribute> validationAttributes =
        this.validationRules.GetValidationRules(sender.GetType(), e.PropertyName);

      foreach (IValidationAttribute attribute in validationAttributes)
      {
        ValidationResult result = attribute.Validate(e.PropertyName, sender, e.NewValue);

        if (result.ValidationFailed)
        {
          throw new ValidationException(result);
        }
      }

      this.VersionGraphHelper.DataModified = true;
    }

    /// <summary>
    /// Loads a version graph from disk and makes it the current model. A missing file is only
    /// logged. The stream allows other readers, reports progress into the status bar, and the graph
    /// gets automatic updates enabled. A graph without versions gets a starting 1.0.0 version.
    /// Required base models are loaded before the helper is installed, so a failure anywhere leaves
    /// the previous model in place.
    /// </summary>
    internal void LoadFile([NotNull] FileInfo structureUpdateFile)
    {
      if (structureUpdateFile == null)
        throw new ArgumentNullException("structureUpdateFile");

      if (!structureUpdateFile.Exists)
      {
        log.ErrorFormat(Resources.LogErrorFile0NotFound, structureUpdateFile);
        return;
      }

      Cursor oldCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      bool oldEnabled = this.Enabled;
      this.Enabled = false;

      try
      {
        log.InfoFormat(Resources.LogInfoOpenFile0, structureUpdateFile);

        VersionGraph graph;
        using (Utils.FileStream fs = new Utils.FileStream(structureUpdateFile.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          using (new FileLoadProgress(fs, this.prgStatus))
          {
            graph = VersionGraph.Load(fs);
          }

          graph.AutomaticUpdateEnabled = true;

          if (graph.UpdateVersions.Count == 0)
          {
            UpdateVersionNode updateVersion = new UpdateVersionNode();
            updateVersion.Version = new Version(1, 0, 0);
            graph.UpdateVersions.Add(updateVersion);
          }
        }

        VersionGraphHelper helper = new VersionGraphHelper(graph);
        helper.LoadRequiredBaseDataModels();

        // The helper is set before the file name; each setter updates the title, and the second
        // one adds the path.
        this.VersionGraphHelper = helper;
        this.XmlFileName = structureUpdateFile;

        log.Info(Resources.LogInfoLoaded);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.MsgBoxTitleOpenDataModelFile, ex);
      }
      finally
      {
        this.Cursor = oldCursor;
        this.Enabled = oldEnabled;

        this.prgStatus.Value = 0;
        this.prgStatus.Visible = false;
      }
    }

    /// <summary>
    /// Stores the current edits in the graph, then reads EditingVersion again and gives the node
    /// returned the new number and a description built from NewVersionTemplate with three parts,
    /// e.g. 1.2.4. Title and tree are rebuilt to show it.
    /// </summary>
    private void CreateNewUpdateVersion([NotNull] Version newVersion)
    {
      if (this.VersionGraphHelper == null || this.EditingVersion == null)
        throw new InvalidOperationException("UI control should be disabled");

      this.VersionGraphHelper.StoreEditingVersionInGraph();

      UpdateVersionNode editingVersion = this.EditingVersion;
      editingVersion.Version = newVersion;
      editingVersion.Description = new ResourceElement
                                   {
                                     Text = string.Format(CultureInfo.CurrentCulture, Resources.NewVersionTemplate,
                                                          newVersion.ToString(3))
                                   };

      this.UpdateTitle();
      this.RefreshTree();
    }

    /// <summary>
    /// Returns true only when the model was written. It asks for a file when asked to or when none
    /// is known (false on cancel) and remembers the folder in dlg_SaveFolder. The resource file is
    /// exported without a dialog. Selection and search are always cleared afterwards, while title
    /// and tree are rebuilt only when refreshUi is true or the save failed.
    /// </summary>
    private bool SaveEditingVersion(bool showSaveAsDialog, bool refreshUi)
    {
      if (this.VersionGraphHelper == null)
        throw new InvalidOperationException("UI control should be disabled");

      Cursor oldCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      bool oldEnabled = this.Enabled;
      this.Enabled = false;

      try
      {
        if (showSaveAsDialog || this.XmlFileName == null)
        {
          using (SaveFileDialog dialog = new SaveFileDialog())
          {
            dialog.Title = Resources.DlgTitle_Filename_to_save_the_configuration;
            dialog.DefaultExt = VersionGraph.DefaultFileExtension;
            dialog.Filter = string.Format(
              "{0} (*.{1})|*.{1}",
              Resources.FileFilter_CodeGenerationFile,
              VersionGraph.DefaultFileExtension);
            dialog.OverwritePrompt = true;

            string lastFolderName = new StandaloneSettingManager<User>().Get("dlg_SaveFolder").ToString();
            if (!string.IsNullOrEmpty(lastFolderName)
                && Directory.Exists(lastFolderName))
              dialog.InitialDirectory = lastFolderName;

            if (dialog.ShowDialog() == DialogResult.Cancel)
            {
              return false;
            }

            this.XmlFileName = new FileInfo(dialog.FileName);

            new StandaloneSettingManager<User>().Set("dlg_SaveFolder", this.XmlFileName.DirectoryName);
          }
        }

        log.InfoFormat(Resources.LogInfoSaveDataModelToFile0, this.XmlFileName);

        bool success;
        try
        {
          // The validation and modified handler is detached during the write and reattached in
          // finally, so a failed save still leaves it hooked.
          this.versionGraphHelper.GetVersionGraph().PropertyChanging -= this.VersionGraph_PropertyChanging;
          try
          {
            this.VersionGraphHelper.SaveDataModel(this.XmlFileName, true);
          }
          finally
          {
            this.versionGraphHelper.GetVersionGraph().PropertyChanging += this.VersionGraph_PropertyChanging;
          }
          log.InfoFormat(Resources.LogInfoSavedToFile0, this.XmlFileName);

          // Runs only after a successful model save; any failure of the export lands in the
          // catches below and counts as a failed save.
          this.ExportResources(false);

          success = true;
        }
        catch (System.Data.ReadOnlyException)
        {
          success = false;
          ShowErrorMessage(this, Resources.MsgBoxTitleSaveDataModelFile, null, Resources.ErrorMessageTheFile0IsReadOnlySaveTheFileToADifferentLocation, this.XmlFileName.FullName);
        }
        catch (Exception ex)
        {
          success = false;
          ShowException(this, Resources.MsgBoxTitleSaveDataModelFile, ex);
        }

        this.prgInfo.SelectedObjects = null;
        this.btnClearSearch_Click(null, null);

        if (refreshUi || !success)
        {
          this.UpdateTitle();
          this.RefreshTree();
        }

        return success;
      }
      finally
      {
        this.Cursor = oldCursor;
        this.Enabled = oldEnabled;
      }
    }

    /// <summary>
    /// Rebuilds the tree from scratch: a single root for the editing version with deleted items
    /// hidden, its children loaded, expanded and selected. Without a model the tree stays empty.
    /// </summary>
    private void RefreshTree()
    {
      try
      {
        this.treeStructure.BeginUpdate();

        this.treeStructure.Nodes.Clear();

        if (this.EditingVersion != null)
        {
          TreeNode result =
            CustomTreeNodeFactory.CreateCustomTreeNodeFromAnyInstance(this.EditingVersion,
                                                                      FilterHideDeletedChildren);

          if (result != null)
          {
            result.RefreshChildren();
            result.Expand();

            this.treeStructure.Nodes.Add(result);
            this.treeStructure.SelectedNode = result;
          }
        }
      }
      finally
      {
        this.treeStructure.EndUpdate();
      }
    }

    /// <summary>
    /// Depth-first, parent before children: returns the first node whose Tag is the same reference
    /// as item, or null. Custom nodes are tested through their own Tag member.
    /// </summary>
    [CanBeNull]
    private System.Windows.Forms.TreeNode GetNode([NotNull] System.Windows.Forms.TreeNodeCollection nodes, [NotNull] object item)
    {
      foreach (System.Windows.Forms.TreeNode node in nodes)
      {
        TreeNode result = node as TreeNode;

        if (result != null)
        {
          if (result.Tag == item)
            return node;
        }
        else if (node.Tag == item)
        {
          return node;
        }

        System.Windows.Forms.TreeNode found = this.GetNode(node.Nodes, item);
        if (found != null)
        {
          return found;
        }
      }

      return null;
    }

    /// <summary>
    /// Builds the title as application title, then version, then file, each joined with a dash,
    /// e.g. title - 1.2.3 - model file path. The version label shows the number or a no-version
    /// text.
    /// </summary>
    private void UpdateTitle()
    {
      StringBuilder title = new StringBuilder(Resources.ApplicationTitleTopobaseStructureEditor);
      if (this.EditingVersion != null)
      {
        title.AppendFormat(" - {0}", this.EditingVersion.Version);
        this.lblVersionInfo.Text = this.EditingVersion.Version.ToString();
      }
      else
      {
        this.lblVersionInfo.Text = Resources.ApplicationTitleSuffixNoVersion;
      }

      if (this.XmlFileName != null)
      {
        title.AppendFormat(" - {0}", this.XmlFileName);
      }

      this.Text = title.ToString();
    }

    /// <summary>
    /// Always true, so edit availability depends only on the other conditions at each call site.
    /// </summary>
    private static bool CanEdit()
    {
      return true;
    }

    /// <summary>
    /// Returns true once a factory is available. It needs a model and a model file. When the graph
    /// names a template file, that name is tried as given, then relative to the model's folder,
    /// then through a prefilled open dialog. When it names none, the user picks a file, or names a
    /// new one, which is created and saved empty, and may store it as the graph's default.
    /// </summary>
    private bool LoadFactoryIfNecessary()
    {
      if (this.VersionGraphHelper == null)
        return false;

      if (this.XmlFileName == null)
        return false;

      if (this.TemplateFactory != null)
        return true;

      if (!string.IsNullOrEmpty(this.VersionGraphHelper.GetVersionGraph().TemplateFileName))
      {
        // A relative name here resolves against the process's current directory.
        if (File.Exists(this.VersionGraphHelper.GetVersionGraph().TemplateFileName))
        {
          // find the file in the root folder
          log.InfoFormat(Resources.LoginfoLoadTemplateFile0, this.VersionGraphHelper.GetVersionGraph().TemplateFileName);
          this.TemplateFactory = TemplateFactory.LoadFile(this.VersionGraphHelper.GetVersionGraph().TemplateFileName);
          return true;
        }
        
        string templateFactoryFullPath = Path.Combine(this.XmlFileName.DirectoryName, this.VersionGraphHelper.GetVersionGraph().TemplateFileName);
        if (File.Exists(templateFactoryFullPath))
        {
          // found the file in the structure.xml relative folder
          log.InfoFormat(Resources.LoginfoLoadTemplateFile0, templateFactoryFullPath);
          this.TemplateFactory = TemplateFactory.LoadFile(templateFactoryFullPath);
          return true;
        }

        using (OpenFileDialog dialog = new OpenFileDialog())
        {
          dialog.Title = Resources.DialogTitleDefineTheTemplateFile;
          dialog.Filter = string.Format("{0} (*.{1})|*.{1}", Resources.FileFilterTemplateFile, Template.DEFAULT_FILE_EXTENSION);
          dialog.FileName = this.VersionGraphHelper.GetVersionGraph().TemplateFileName;
          dialog.CheckFileExists = true;

          if (dialog.ShowDialog(this) == DialogResult.Cancel)
          {
            return false;
          }

          log.InfoFormat(Resources.LoginfoLoadTemplateFile0, dialog.FileName);
          this.TemplateFactory = TemplateFactory.LoadFile(dialog.FileName);
          return true;
        }
      }
      else if (this.TemplateFactory == null)
      {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
          dialog.Title = Resources.DialogTitleDefineTheTemplateFile;
          dialog.Filter = string.Format("{0} (*.{1})|*.{1}", Resources.FileFilterTemplateFile, Template.DEFAULT_FILE_EXTENSION);
          dialog.CheckFileExists = false;

          if (dialog.ShowDialog(this) == DialogResult.Cancel)
          {
            return false;
          }

          if (File.Exists(dialog.FileName))
          {
            log.InfoFormat(Resources.LoginfoLoadTemplateFile0, dialog.FileName);
            this.TemplateFactory = TemplateFactory.LoadFile(dialog.FileName);
          }
          else
          {
            log.InfoFormat(Resources.LogInfoCreateNewTemplateFile0, dialog.FileName);
            this.TemplateFactory = new TemplateFactory();
            this.TemplateFactory.FileName = new FileInfo(dialog.FileName);
            this.TemplateFactory.SaveToFile();
          }

          DialogResult useAsDefault = MessageBox.Show(
            this,
            Resources.MessageTextDoYouWantToUseThisTemplateFactoryAsDefaultForTheCurrent,
            Resources.MessageTitleAsDefaultTemplateFactory,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question);

          if (useAsDefault == DialogResult.Yes)
          {
            // Only the file name is stored, so the lookup relative to the model's folder finds it
            // when the template sits beside the model file.
            this.VersionGraphHelper.GetVersionGraph().TemplateFileName = Path.GetFileName(dialog.FileName);
          }

          return true;
        }
      }
      else
      {
        return false;
      }
    }


    /// <summary>
    /// Builds one list item per hit, labelled with its path joined by arrows, leaving out the root
    /// and nodes whose Tag is a collection. Example: root, A, a collection node B, then hit N gives
    /// the label A -&gt; N. Colors, font and icon are copied from the tree node.
    /// </summary>
    private void AddToFilter([NotNull] System.Windows.Forms.TreeNode node)
    {
      ListViewItem item = new ListViewItem();
      StringBuilder sb = new StringBuilder(GetTreeNodeTextForFilter(node));

      //include parent path of this node into ListViewItem text.
      System.Windows.Forms.TreeNode parentNode = node;
      // The parent is advanced in the loop condition, so continue moves on to the next ancestor
      // rather than repeating this one.
      while ((parentNode = parentNode.Parent) != null)
      {
        // ignore the item, which shows the list 
        // as it is empty
        if (parentNode.Tag is ICollection)
          continue;
        if (parentNode.Parent != null)
        {
          // include all parent nodes except the root one
          sb.Insert(0, " -> ").Insert(0, GetTreeNodeTextForFilter(parentNode));
        }
      }

      item.Text = sb.ToString();
      item.Tag = node;
      item.Checked = node.Checked;

      // color the foreground and the background
      // by default both is the same as in the treeview
      Color foreColor, backColor;
      // When the multi-select helper has stored colors for the node, those are used; otherwise the
      // node's current colors are copied.
      if (!this.multiSelect.TryGetOriginalNodeColors(node, out foreColor, out backColor))
      {
        foreColor = node.ForeColor;
        backColor = node.BackColor;
      }

      item.ForeColor = foreColor;
      item.BackColor = backColor;

      // make the font as it is
      item.Font = node.NodeFont;

      if (node.ImageIndex > -1)
      {
        item.ImageIndex = node.ImageIndex;
      }

      this.lstItemFilter.Items.Add(item);
    }

    /// <summary>
    /// Prefers a custom node's non-empty ShortText and falls back to the node's Text.
    /// </summary>
    [CanBeNull]
    private static string GetTreeNodeTextForFilter([NotNull] System.Windows.Forms.TreeNode node)
    {
      TreeNode result = node as TreeNode;

      if (result == null || string.IsNullOrEmpty(result.ShortText))
        return node.Text;
      else
        return result.ShortText;
    }

    /// <summary>
    /// Strips every TargetInvocationException and IWrapperException layer and shows the message of
    /// the first exception that is neither.
    /// </summary>
    internal static void ShowException(
      [CanBeNull] IWin32Window parentWindow,
      [CanBeNull] string task, [NotNull] Exception ex)
    {
      while (ex is TargetInvocationException || ex is IWrapperException)
        ex = ex.InnerException;

      ShowErrorMessage(parentWindow, task, null, ex.Message);
    }

    /// <summary>
    /// Same as the overload below with no icon.
    /// </summary>
    [StringFormatMethod("args")]
    [DelegationMethod]
    internal static TaskDialogResult ShowMessage(
      [CanBeNull] IWin32Window parentWindow,
      [CanBeNull] string task,
      [CanBeNull] string additionalInfo,
      TaskDialogButtons buttons,
      [NotNull] string mainInstruction,
      [CanBeNull] params object[] args)
    {
      return ShowMessage(parentWindow, task, additionalInfo, buttons, TaskDialogIcons.None, mainInstruction, args);
    }

    /// <summary>
    /// The title is the application title, plus the task after a dash when one is given. The
    /// instruction is formatted with the current culture only when arguments are present. A format
    /// error is swallowed and the text shown unformatted, so a bad message never hides the dialog.
    /// The pressed button is returned.
    /// </summary>
    [StringFormatMethod("args")]
    internal static TaskDialogResult ShowMessage(
      [CanBeNull] IWin32Window parentWindow,
      [CanBeNull] string task,
      [CanBeNull] string additionalInfo,
      TaskDialogButtons buttons,
      TaskDialogIcons icon,
      [NotNull] string mainInstruction,
      [CanBeNull] params object[] args)
    {
      string title = Resources.ApplicationTitleTopobaseStructureEditor;
      if (!string.IsNullOrEmpty(task))
      {
        title += " - " + task;
      }

      try
      {
        if (args != null && args.Length > 0)
        {
          mainInstruction = string.Format(CultureInfo.CurrentCulture, mainInstruction, args);
        }
      }
      catch
      {
        // silently fail
      }

      return TaskDialog.Show(
        parentWindow,
        mainInstruction,
        title,
        buttons,
        icon,
        additionalInfo,
        false);
    }

    /// <summary>
    /// Logs the instruction before showing it, then shows an error dialog with only an OK button
    /// and the content text as detail; formatting failures are swallowed as in ShowMessage.
    /// </summary>
    [StringFormatMethod("args")]
    internal static void ShowErrorMessage(
      [CanBeNull] IWin32Window parentWindow,
      [CanBeNull] string task,
      [CanBeNull] string contentText,
      [NotNull] string mainInstruction,
      [CanBeNull] params object[] args)
    {
      log.ErrorFormat(mainInstruction, args);

      string title = Resources.ApplicationTitleTopobaseStructureEditor;
      if (!string.IsNullOrEmpty(task))
      {
        title += " - " + task;
      }

      try
      {
        if (args != null && args.Length > 0)
        {
          mainInstruction = string.Format(mainInstruction, args);
        }
      }
      catch
      {
        // silently fail
      }

      TaskDialog.Show(
        parentWindow,
        mainInstruction,
        title,
        contentText,
        TaskDialogButtons.Ok,
        TaskDialogIcons.Error,
        null,
        false);
    }

    /// <summary>
    /// True only when exactly one node is selected and the tree's selected node is a custom node;
    /// ShowInDialog and ShowGenerated use it as their enable state.
    /// </summary>
    [UsedImplicitly]
    [Obfuscation(Exclude = true)]
    private bool CheckShowInDialog()
    {
      TreeNode instance = this.treeStructure.SelectedNode as TreeNode;
      return instance != null && this.multiSelect.SelectedNodes.Count == 1;
    }

    /// <summary>
    /// Registered as a tree menu item with Ctrl+Shift+D. When args.DeclareEnableStatus is set, the
    /// call only reports availability and returns. Otherwise the selected node's object opens in a
    /// modeless editor with deleted items hidden and editing allowed.
    /// </summary>
    [UsedImplicitly]
    [TreeNodeMenuItem(
      "ShowInDialog",
      "MenuItemShowSelectedInDialog",
      MenuItemGroup.Menu,
      DisplayIndex = 20,
      ShortCutKeys = Keys.Control | Keys.Shift | Keys.D)]
    private void ShowInDialog([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      if (args.DeclareEnableStatus)
      {
        args.EnableMenuItem = this.CheckShowInDialog();
        return;
      }

      if (this.EditingVersion == null)
        throw new InvalidOperationException("UI control should be disabled");

      TreeNode selectedNode = this.treeStructure.SelectedNode as TreeNode;

      if (selectedNode == null)
        return;

      ItemEditorDialog dialog = new ItemEditorDialog(FilterHideDeletedChildren);
      dialog.Text = this.EditingVersion.VersionElement + " - " + this.treeStructure.SelectedNode.FullPath;
      dialog.SelectedObject = selectedNode.Object;
      dialog.ShowSubItems = true;
      dialog.ImageList = this.treeStructure.ImageList;
      dialog.DisableEdit = false;
      dialog.Show(this);
    }

    /// <summary>
    /// Developer menu item with Ctrl+Shift+G: renders the selected node through its template and
    /// shows the text in a modeless window. A template error opens the template editor at the
    /// failing text and, for a missing template, selects the component's node. A null template
    /// means nothing is shown.
    /// </summary>
    [UsedImplicitly]
    [TreeNodeMenuItem(
      "ShowGenerated",
      "MenuItemShowGenerated",
      MenuItemGroup.Menu,
      GroupName = "Code Generation",
      ShortCutKeys = Keys.Control | Keys.Shift | Keys.G)]
    private void ShowGenerated([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      if (args.DeclareEnableStatus)
      {
        args.VisibleMenuItem = this.ExtendedMenuItems();
        args.EnableMenuItem = this.CheckShowInDialog();

        return;
      }

      try
      {
        if (!this.LoadFactoryIfNecessary())
          return;

        if (this.TemplateFactory == null)
          throw new InvalidOperationException("UI control should be disabled");

        // The class table is refreshed first so the template sees the current feature classes.
        this.FillClassesToFactory(this.TemplateFactory);

        // A direct cast: the enable check already made sure the selection is a custom node.
        TreeNode selectedNode = (TreeNode)this.treeStructure.SelectedNode;

        Template currentTemplate = this.TemplateFactory.GetTemplate(selectedNode.Object, true);
        if (currentTemplate == null)
        {
          // Template is filtered or not existing
          return;
        }

        string text = currentTemplate.ToString(selectedNode.Object);

        ShowTextDialog dialog = new ShowTextDialog();
        dialog.Title = this.treeStructure.SelectedNode.Text;
        dialog.Text = text;
        dialog.Show(this);
      }
      catch (TemplateException ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateCode, ex);

        this.ShowTemplateException(ex);

        MissingTemplateException missingTemplate = ex.InnerException as MissingTemplateException;
        if (missingTemplate != null)
        {
          this.ShowMissingTemplateException(missingTemplate);
        }
      }
      catch (MissingTemplateException ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateCode, ex);
        this.ShowMissingTemplateException(ex);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateCode, ex);
      }
    }

    /// <summary>
    /// Developer menu item with Ctrl+G: generates files for the selected feature classes and tables
    /// into a chosen base folder. The folder dialog starts in the model's folder when it exists. An
    /// empty selection throws, and the general catch reports it.
    /// </summary>
    [UsedImplicitly]
    [TreeNodeMenuItem(
      "GenerateFileForSelected",
      "MenuItemGenerateFileForSelected",
      MenuItemGroup.Tools,
      GroupName = "Code Generation",
      ShortCutKeys = Keys.Control | Keys.G)]
    private void GenerateFileForSelected([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      if (args.DeclareEnableStatus)
      {
        args.VisibleMenuItem = this.ExtendedMenuItems();

        return;
      }

      try
      {
        if (!this.LoadFactoryIfNecessary())
          return;

        if (this.TemplateFactory == null)
          throw new InvalidOperationException("UI control should be disabled");

        List<FeatureClassNode> selectedClasses = this.multiSelect.GetSelectedTags<FeatureClassNode>();
        List<TableNode> selectedTables = this.multiSelect.GetSelectedTags<TableNode>();

        List<StructureNode> itemsToGenerate = new List<StructureNode>();
        selectedClasses.ForEach(itemsToGenerate.Add);
        selectedTables.ForEach(itemsToGenerate.Add);

        if (itemsToGenerate.Count == 0)
          throw new InvalidOperationException("No Classes selected");

        this.FillClassesToFactory(this.TemplateFactory);

        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
        {
          dialog.Description = Resources.MessageTextSelectBaseFolderToGenerateFiles;

          if (this.XmlFileName != null && this.XmlFileName.Directory.Exists)
          {
            dialog.SelectedPath = this.XmlFileName.DirectoryName;
          }

          if (dialog.ShowDialog() == DialogResult.Cancel)
          {
            return;
          }

          this.GenerateFiles(itemsToGenerate.ToArray(), dialog.SelectedPath, true);
        }
      }
      catch (TemplateException ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateFile, ex);
        
        // log the message incl. inner exceptions
        log.Error(ex.MessageExtended);
        
        this.ShowTemplateException(ex);

        MissingTemplateException missingTemplate = ex.InnerException as MissingTemplateException;
        if (missingTemplate != null)
        {
          this.ShowMissingTemplateException(missingTemplate);
        }
      }
      catch (MissingTemplateException ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateFile, ex);
        this.ShowMissingTemplateException(ex);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateFile, ex);
      }
    }

    /// <summary>
    /// Lists every readable, parameterless property of the selected object as [this.Name] =
    /// "value", sorted. Null becomes empty, strings and other values are quoted, and collections
    /// get a fixed suffix.
    /// </summary>
    [UsedImplicitly]
    [TreeNodeMenuItem(
      "ShowProperties",
      "MenuItemShowProperties",
      MenuItemGroup.Menu,
      GroupName = "Code Generation")]
    private void ShowProperties([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      if (args.DeclareEnableStatus)
      {
        args.VisibleMenuItem = this.ExtendedMenuItems();

        return;
      }

      try
      {
        TreeNode selectedNode = this.treeStructure.SelectedNode as TreeNode;

        if (selectedNode == null)
          return;

        object instance = selectedNode.Object;

        PropertyInfo[] properties = instance.GetType().GetProperties();

        List<KeyValueString> list = new List<KeyValueString>(properties.Length);
        foreach (PropertyInfo property in properties)
        {
          // Indexers are skipped because reading them with a null index array would fail.
          if (property.CanRead && property.GetGetMethod().GetParameters().Length == 0)
          {
            object value = property.GetValue(instance, null);
            string valueText;
            if (value == null)
            {
              valueText = string.Empty;
            }
            else if (value is string)
            {
              valueText = string.Format("\"{0}\"", value);
            }
            else if (value is IEnumerable)
            {
              valueText = Resources.MessageSuffixIsCollection;
            }
            else
            {
              valueText = string.Format("\"{0}\"", value);
            }

            valueText = string.Format("[this.{0}] = {1}", property.Name, valueText);

            list.Add(new KeyValueString(property.Name, valueText));
          }
        }

        list.Sort();

        KeyValueDialog dialog = new KeyValueDialog();
        dialog.Text = string.Format(Resources.DialogTitlePropertiesFor0, instance);
        dialog.Items = list;
        dialog.DisplayMember = "Value";
        dialog.Show(this);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleShowItemProperties, ex);
      }
    }

    /// <summary>
    /// Reads the application-wide developer setting on every call; Application_Idle and the menu
    /// items' enable checks call it often.
    /// </summary>
    [UsedImplicitly]
    private bool ExtendedMenuItems()
    {
      return new StandaloneSettingManager<App>().Get("ExtendedMenuItemsForDevelopers").ToBoolean();
    }

    /// <summary>
    /// Copies the selected node's Tag properties to the clipboard, one line per readable
    /// parameterless property in the [this.Name] = "value" form, or a collection note when the Tag
    /// itself is a collection.
    /// </summary>
    [UsedImplicitly]
    [TreeNodeMenuItem(
      "CopyPropertiesToClipboard",
      "MenuItemCopyPropertiesToClipboard",
      MenuItemGroup.ContextMenu,
      GroupName = "Code Generation")]
    private void CopyKeyValueToClipbord([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      if (args.DeclareEnableStatus)
      {
        args.VisibleMenuItem = this.ExtendedMenuItems();

        return;
      }

      try
      {
        if (this.treeStructure.SelectedNode == null || this.treeStructure.SelectedNode.Tag == null)
          return;

        object instance = this.treeStructure.SelectedNode.Tag;

        StringBuilder text = new StringBuilder();

        foreach (PropertyInfo property in instance.GetType().GetProperties())
        {
          if (property.CanRead && property.GetGetMethod().GetParameters().Length == 0)
          {
            object value = property.GetValue(instance, null);

            if (instance is IEnumerable)
            {
              text.AppendFormat("[this.{0}] = {1}", property.Name, Resources.MessageSuffixIsCollection);
            }
            else
            {
              text.AppendFormat("[this.{0}] = \"{1}\"", property.Name, value);
            }

            text.AppendLine();
          }
        }

        Clipboard.SetText(text.ToString());
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleCopyPropertyValueToClipboard, ex);
      }
    }


    /// <summary>
    /// Generates files for the editing version itself, every feature class and every table.
    /// Relation caching on the editing version is switched on only during generation and is
    /// switched off in finally. The template factory and a non-null editing version are required.
    /// </summary>
    private void GenerateFilesForAllItems()
    {
      if (!this.LoadFactoryIfNecessary())
        return;

      if (this.TemplateFactory == null)
        throw new InvalidOperationException("UI control should be disabled");

      if (this.EditingVersion == null)
        throw new InvalidOperationException("UI control should be disabled");

      this.FillClassesToFactory(this.TemplateFactory);

      UpdateVersionNode editingVersion = this.EditingVersion;

      List<FeatureClassNode> fcNodes = new List<FeatureClassNode>(editingVersion.GetAllFeatureClassNodes());

      List<XmlUpdateNode> nodesToGenerate = new List<XmlUpdateNode>();

      nodesToGenerate.Add(editingVersion);
      foreach (FeatureClassNode node in fcNodes)
      {
        nodesToGenerate.Add(node);
      }

      foreach (TableNode node in editingVersion.Tables)
      {
        nodesToGenerate.Add(node);
      }

      using (FolderBrowserDialog dialog = new FolderBrowserDialog())
      {
        dialog.Description = Resources.MessageTextSelectBaseFolderToGenerateFiles;

        if (this.XmlFileName != null && this.XmlFileName.Directory.Exists)
        {
          dialog.SelectedPath = this.XmlFileName.DirectoryName;
        }

        if (dialog.ShowDialog() == DialogResult.Cancel)
        {
          return;
        }

        try
        {
          editingVersion.TemporaryCacheRelations = true;
          this.GenerateFiles(nodesToGenerate, dialog.SelectedPath, true);
        }
        finally
        {
          editingVersion.TemporaryCacheRelations = false;
        }

      }
    }

    /// <summary>
    /// Writes one file set per node into baseFolder, creating the folder if needed. External and
    /// deleted nodes are skipped, and progress advances per node, skipped ones included. When a
    /// node fails, the user chooses to continue (Yes) or stop (No). Stopping rethrows into the
    /// catches below, which also open the template editor for template errors. Finally resets the
    /// progress bar and logs the folder even when generation stopped.
    /// </summary>
    private void GenerateFiles(
      [NotNull] ICollection<XmlUpdateNode> structureNodes,
      [NotNull] string baseFolder,
      bool overwriteReadOnlyFiles)
    {
      if (this.TemplateFactory == null)
        throw new InvalidOperationException("UI control should be disabled");

      try
      {
        if (!Directory.Exists(baseFolder))
        {
          Directory.CreateDirectory(baseFolder);
        }

        this.prgStatus.Visible = true;
        this.prgStatus.Value = 0;
        this.prgStatus.Maximum = structureNodes.Count;

        foreach (XmlUpdateNode node in structureNodes)
        {
          if (node.BelongsToExternalDataModel)
            continue;

          if (node is StructureNode && ((StructureNode)node).Operation == StructureOperation.Delete)
            continue;

          try
          {
            CreateFile(this.TemplateFactory, baseFolder, node, overwriteReadOnlyFiles, true);
          }
          catch (System.Exception ex)
          {
            log.Error(ex.Message);

            string name;
            if (node is FeatureClassNode)
              name = ((FeatureClassNode)node).Name;
            else
              name = node.ToString();

            string message = string.Format(
              Resources.ExceptionTextFailedToGenerate0DoYouWantToContinue1,
              name,
              ex.Message);

            if (TaskDialog.Show(
              this,
              message,
              Resources.ApplicationTitleTopobaseStructureEditor + " - " + Resources.ExceptionTitleSuffixGenerateFiles,
              TaskDialogButtons.YesNo,
              TaskDialogIcons.Error,
              ex.ToString(),
              false) == TaskDialogResult.No)
            {
              // Rethrowing hands the error to the outer catches, so it is reported a second time
              // there.
              throw;
            }
          }
          finally
          {
            this.prgStatus.Value++;
          }
        }
      }
      catch (TemplateException ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateFiles, ex);

        // log the message incl. inner exceptions
        log.Error(ex.MessageExtended);
        
        this.ShowTemplateException(ex);

        MissingTemplateException missingTemplate = ex.InnerException as MissingTemplateException;
        if (missingTemplate != null)
        {
          this.ShowMissingTemplateException(missingTemplate);
        }
      }
      catch (MissingTemplateException ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateFiles, ex);
        this.ShowMissingTemplateException(ex);
      }
      catch (Exception ex)
      {
        ShowException(this, Resources.ExceptionTitleGenerateFiles, ex);
      }
      finally
      {
        this.prgStatus.Value = 0;
        this.prgStatus.Visible = false;
        log.InfoFormat(Resources.LogInfoExportedTo0, baseFolder);
      }
    }

    /// <summary>
    /// Writes a node's main file and its extra files. Without a template it logs and stops; without
    /// a file name in the template it warns. Read-only targets are skipped unless overwriting is
    /// allowed. An existing target is kept as name.bak (an older .bak is deleted) or deleted when
    /// createBackUp is off. Feature classes and tables get three keyed extra files, and every node
    /// gets one extra file keyed by its type.
    /// </summary>
    private static void CreateFile(
      [NotNull] TemplateFactory factory,
      [NotNull] string baseFolder,
      [NotNull] XmlUpdateNode structureNode,
      bool overwriteReadOnlyFile,
      bool createBackUp)
    {
      Template template = factory.GetTemplate(structureNode, true);

      // display the name of the class independent on the structure type
      string name;
      
      if (structureNode is FeatureClassNode)
        name = ((FeatureClassNode)structureNode).Name;
      else if (structureNode is TableNode)
        name = ((TableNode)structureNode).Name;
      else
        name = structureNode.ToString();

      name = name ?? string.Empty;

      if (template == null)
      {
        log.InfoFormat(Resources.LogInfoNoTemplateFoundFor01, name, structureNode);
        return;
      }

      if (!template.HasFileNameDefined)
      {
        log.WarnFormat(Resources.LogWaningFilenamePropertyIsNotSetForTheTemplate0, template.GetFullPath());
        return;
      }

      string customized = template.GetTemplateAppliedFileName(structureNode);

      log.InfoFormat(Resources.LogInfoApplyTemplate0For12, template.Name, name, customized);

      customized = Path.Combine(baseFolder, customized);
      FileInfo target = new FileInfo(customized);
      // Exists is checked alongside, so the read-only test only matters for files that are
      // present.
      bool isReadOnly = (target.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
      if (target.Exists && !overwriteReadOnlyFile && isReadOnly)
      {
        log.InfoFormat(Resources.LogWarningFile0IsIsReadOnlySkipped1, name, target.FullName);
        return;
      }

      if (target.Exists && createBackUp)
      {
        log.InfoFormat(Resources.InfoTextBackupFile0To0Bak, target.FullName);
        if (File.Exists(target.FullName + ".bak"))
        {
          log.DebugFormat("Delete existing backup file \"{0}.bak\"", target.FullName);
          File.Delete(target.FullName + ".bak");
        }

        // After MoveTo this FileInfo refers to the .bak file, so the attribute reset applies to
        // the backup; target is then rebuilt for the original path.
        target.MoveTo(target.FullName + ".bak");
        target.Attributes = FileAttributes.Normal;
        target = new FileInfo(customized);
      }
      else if (target.Exists)
      {
        log.DebugFormat("Delete \"{0}\"", target.FullName);
        target.Delete();
      }

      string content = template.ToString(structureNode);
      // The \n\r alternative comes first so a reversed pair counts as one break: text with \n,
      // \r\n or \r line ends all comes out with Environment.NewLine.
      if (!string.IsNullOrEmpty(content))
        content = Regex.Replace(content, @"\n\r|\r\n|\n|\r", Environment.NewLine);

      File.WriteAllText(customized, content, Encoding.UTF8);

      log.InfoFormat(Resources.LogInfoSaved0ToFile1, name, target.FullName);

      // For feature classes and tables there are additional
      // MainPartial, PartialCollection and MainPartialCollection files.
      if(structureNode is FeatureClassNode)
      {
        // PartialCollection is always overwritten; MainPartial and MainPartialCollection are
        // written as .new when the file already exists.
        CreateAdditionalFile(factory, baseFolder, structureNode, name, overwriteReadOnlyFile, createBackUp, null, "MainPartial", false);
        CreateAdditionalFile(factory, baseFolder, structureNode, name, overwriteReadOnlyFile, createBackUp, null, "PartialCollection", true);
        CreateAdditionalFile(factory, baseFolder, structureNode, name, overwriteReadOnlyFile, createBackUp, null, "MainPartialCollection", false);
      }
      else if (structureNode is TableNode)
      {
        CreateAdditionalFile(factory, baseFolder, structureNode, name, overwriteReadOnlyFile, createBackUp, null, "MainPartial", false);
        CreateAdditionalFile(factory, baseFolder, structureNode, name, overwriteReadOnlyFile, createBackUp, null, "PartialCollection", true);
        CreateAdditionalFile(factory, baseFolder, structureNode, name, overwriteReadOnlyFile, createBackUp, null, "MainPartialCollection", false);
      }

      // Files depending on the structureNode
      CreateAdditionalFile(
        factory,
        baseFolder,
        structureNode,
        name, overwriteReadOnlyFile,
        createBackUp,
        structureNode.GetType());

    }

    /// <summary>
    /// Renders an extra file through a template found for an AdditionalFileItem that wraps the node
    /// with a key and optionally a parent type name. When overwriteExisting is null, the template's
    /// OverwriteExistingFile decides. An existing file that must not be overwritten is left alone,
    /// and the output goes to name.new instead, without backup. Example: PipeMainPartial.cs present
    /// gives PipeMainPartial.cs.new.
    /// </summary>
    private static void CreateAdditionalFile(
      [NotNull] TemplateFactory factory,
      [NotNull] string baseFolder,
      [NotNull] XmlUpdateNode structureNode,
      [NotNull] string nodeName,
      bool overwriteReadOnlyFile, bool createBackup,
      [CanBeNull] Type parentType = null,
      [CanBeNull] [Localizable(false)] string additionalFileKey = null,
      bool? overwriteExisting = null)
    {
      AdditionalFileItem fileItem = new AdditionalFileItem(structureNode);
      fileItem.Key = additionalFileKey;
      if (parentType != null)
        fileItem.ParentTypeFullName = parentType.FullName;

      Template template = factory.GetTemplate(fileItem, false);

      // no template defined
      if (template == null)
      {
        log.WarnFormat(
          Resources.LogWarningNoTemplateFoundForAdditionalFileKey0NodeName1,
          additionalFileKey,
          nodeName);
        return;
      }

      if (!template.HasFileNameDefined)
      {
        log.WarnFormat(Resources.LogWarningFileNameNotDefinedIn0For1SkipTheFile, template.Name, nodeName);
        return;
      }

      string customized = template.GetTemplateAppliedFileName(fileItem);

      log.InfoFormat(Resources.LogInfoApplyTemplate0For12, template.Name, nodeName, customized);

      customized = Path.Combine(baseFolder, customized);
      overwriteExisting = overwriteExisting ?? template.OverwriteExistingFile;
      if(File.Exists(customized) && !overwriteExisting.Value)
      {
        log.WarnFormat(Resources.LogWarningFile0AlreadyExistsNewNameIs0NewMigrateChangesIfNecessary, customized);
        
        customized += ".new";
        // A .new file is a fresh copy for manual merging, so no backup is made and a read-only
        // .new is replaced.
        createBackup = false;
        overwriteReadOnlyFile = true;
      }

      FileInfo target = new FileInfo(customized);
      bool isReadOnly = (target.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
      if (target.Exists && !overwriteReadOnlyFile && isReadOnly)
      {
        log.WarnFormat(Resources.LogWarningFile0IsIsReadOnlySkipped1, target.FullName, nodeName);
        return;
      }

      if (target.Exists && createBackup)
      {
        log.InfoFormat(Resources.InfoTextBackupFile0To0Bak, target.FullName);
        if (File.Exists(target.FullName + ".bak"))
        {
          log.DebugFormat("Delete existing backup file \"{0}.bak\"", target.FullName);
          File.Delete(target.FullName + ".bak");
        }

        target.MoveTo(target.FullName + ".bak");
        target.Attributes = FileAttributes.Normal;
        target = new FileInfo(customized);
      }
      else if (target.Exists)
      {
        log.DebugFormat("Delete \"{0}\"", target.FullName);
        target.Delete();
      }

      string content = template.ToString(fileItem);
      if (!string.IsNullOrEmpty(content))
        content = Regex.Replace(content, @"\n\r|\r\n|\n|\r", Environment.NewLine);

      File.WriteAllText(target.FullName, content, Encoding.UTF8);

      log.InfoFormat(Resources.LogInfoSaved0ToFile1, nodeName, target.FullName);
    }

    /// <summary>
    /// Gives the factory a lookup from feature class name to node for all classes not marked
    /// Delete, replacing any earlier table. Duplicate names fail with the offending key added to
    /// the message.
    /// </summary>
    private void FillClassesToFactory([NotNull] TemplateFactory factory)
    {
      if (this.EditingVersion == null)
        return;

      List<FeatureClassNode> classes = this.EditingVersion.GetAllFeatureClassNodes();
      Dictionary<string, object> hash = new Dictionary<string, object>(classes.Count);
      foreach (FeatureClassNode node in classes)
      {
        if (node.Operation != StructureOperation.Delete)
        {
          try
          {
            hash.Add(node.Name, node);
          }
          catch (ArgumentException ex)
          {
            throw new ArgumentException(string.Format("{0}\nKey: {1}", ex.Message, node.Name));
          }
        }
      }

      factory.Hash = hash;
    }

    /// <summary>
    /// Opens or focuses the template editor, then selects the failing template and the text span
    /// where the error was found.
    /// </summary>
    private void ShowTemplateException([NotNull] TemplateException ex)
    {
      this.mnuTemplateEditorTool_Click(null, null);

      this.templateEditor.SelectedTemplate = ex.Template;
      this.templateEditor.SelectedTextStart = ex.ContentIndex;
      this.templateEditor.SelectedTextLength = ex.Length;
    }

    /// <summary>
    /// Selects the tree node whose Tag is the component that lacked a template; nothing changes
    /// when no such node exists.
    /// </summary>
    private void ShowMissingTemplateException([NotNull] MissingTemplateException ex)
    {
      if (ex.Component != null)
      {
        System.Windows.Forms.TreeNode node = this.GetNode(this.treeStructure.Nodes, ex.Component);
        if (node != null)
        {
          this.treeStructure.SelectedNode = node;
        }
      }
    }

    /// <summary>
    /// Releasing the helper through its property runs the same unhook and dispose as in the setter.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.VersionGraphHelper != null)
      {
        this.VersionGraphHelper = null;
      }

      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the control tree, menus, layout and event wiring. Menu items are created with the
    /// blank, DPI-scaled emptyImage, and the menu strip scales images to preferredSize, so icons
    /// keep a fixed size.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.mnuTopMainMenu = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuNew = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.mnuSave = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuSaveTheResources = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.mnuExportAsSingleVersion = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuExit = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuCreateVersionFromDB = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuEditStructureInfo = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.customizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.mnuDiffAgainst = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.noItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuGenerateAPICode = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.mnuTemplateEditor = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.mnuFillNamesToMapping = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuShowUpdateVersionTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuShowLog = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuShowProperties = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
      this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.treeStructure = new System.Windows.Forms.TreeView();
      this.cmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.lstItemFilter = new System.Windows.Forms.ListView();
      this.colFilterItem = new System.Windows.Forms.ColumnHeader();
      this.cmnuSearchList = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.mnuSearchDeleteSelected = new System.Windows.Forms.ToolStripMenuItem(this.emptyImage);
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.radioAndFilter = new System.Windows.Forms.RadioButton();
      this.radioOrFilter = new System.Windows.Forms.RadioButton();
      this.panel3 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.cmbTextFilter = new System.Windows.Forms.ComboBox();
      this.btnClearSearch = new System.Windows.Forms.Button();
      this.btnSearch = new System.Windows.Forms.Button();
      this.splitTreeProperties = new System.Windows.Forms.SplitContainer();
      this.pnlItems = new System.Windows.Forms.Panel();
      this.grpVersions = new System.Windows.Forms.GroupBox();
      this.lblVersionInfo = new System.Windows.Forms.Label();
      this.btnNewVersion = new System.Windows.Forms.Button();
      this.grpEditor = new System.Windows.Forms.GroupBox();
      this.prgInfo = new System.Windows.Forms.PropertyGrid();
      this.lblSelectedObjectTypeInfo = new System.Windows.Forms.Label();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.lblInfo = new System.Windows.Forms.ToolStripStatusLabel();
      this.prgStatus = new System.Windows.Forms.ToolStripProgressBar();
      this.grpLog = new System.Windows.Forms.GroupBox();
      this.rtbLog = new System.Windows.Forms.RichTextBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.splitMainLog = new System.Windows.Forms.SplitContainer();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.mnuTopMainMenu.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.cmnuSearchList.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitTreeProperties)).BeginInit();
      this.splitTreeProperties.Panel1.SuspendLayout();
      this.splitTreeProperties.Panel2.SuspendLayout();
      this.splitTreeProperties.SuspendLayout();
      this.pnlItems.SuspendLayout();
      this.grpVersions.SuspendLayout();
      this.grpEditor.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.grpLog.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitMainLog)).BeginInit();
      this.splitMainLog.Panel1.SuspendLayout();
      this.splitMainLog.Panel2.SuspendLayout();
      this.splitMainLog.SuspendLayout();
      this.SuspendLayout();
      // 
      // mnuTopMainMenu
      // 
      this.mnuTopMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
      resources.ApplyResources(this.mnuTopMainMenu, "mnuTopMainMenu");
      this.mnuTopMainMenu.Name = "mnuTopMainMenu";
      this.mnuTopMainMenu.ImageScalingSize = this.preferredSize;
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNew,
            this.mnuOpen,
            this.toolStripSeparator,
            this.mnuSave,
            this.mnuSaveAs,
            this.toolStripSeparator1,
            this.mnuSaveTheResources,
            this.mnuExportAsSingleVersion,
            this.toolStripSeparator7,
            this.mnuExit});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
      // 
      // mnuNew
      // 
      resources.ApplyResources(this.mnuNew, "mnuNew");
      this.mnuNew.Name = "mnuNew";
      this.mnuNew.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
      this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
      this.mnuNew.Image = global::Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(Autodesk.Map.IM.ImageResources.Desktop.ImageNames.Menu_New, true);
      // 
      // mnuOpen
      // 
      resources.ApplyResources(this.mnuOpen, "mnuOpen");
      this.mnuOpen.Name = "mnuOpen";
      this.mnuOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
      this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
      this.mnuOpen.Image = global::Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(Autodesk.Map.IM.ImageResources.Desktop.ImageNames.Menu_Open, true);
      // 
      // toolStripSeparator
      // 
      this.toolStripSeparator.Name = "toolStripSeparator";
      resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
      // 
      // mnuSave
      // 
      resources.ApplyResources(this.mnuSave, "mnuSave");
      this.mnuSave.Name = "mnuSave";
      this.mnuSave.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
      this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
      this.mnuSave.Image = global::Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(Autodesk.Map.IM.ImageResources.Desktop.ImageNames.Menu_Save, true);
      // 
      // mnuSaveAs
      // 
      this.mnuSaveAs.Name = "mnuSaveAs";
      this.mnuSaveAs.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
      resources.ApplyResources(this.mnuSaveAs, "mnuSaveAs");
      this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // mnuSaveTheResources
      // 
      this.mnuSaveTheResources.Name = "mnuSaveTheResources";
      resources.ApplyResources(this.mnuSaveTheResources, "mnuSaveTheResources");
      this.mnuSaveTheResources.Click += new System.EventHandler(this.mnuSaveTheResources_Click);
      // 
      // mnuExportAsSingleVersion
      // 
      resources.ApplyResources(this.mnuExportAsSingleVersion, "mnuExportAsSingleVersion");
      this.mnuExportAsSingleVersion.Name = "mnuExportAsSingleVersion";
      this.mnuExportAsSingleVersion.Click += new System.EventHandler(this.mnuExportAsSingleVersion_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // mnuExit
      // 
      this.mnuExit.Name = "mnuExit";
      resources.ApplyResources(this.mnuExit, "mnuExit");
      this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
      // 
      // editToolStripMenuItem
      // 
      this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCreateVersionFromDB,
            this.toolStripSeparator6,
            this.mnuEditStructureInfo});
      this.editToolStripMenuItem.Name = "editToolStripMenuItem";
      resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
      // 
      // mnuCreateVersionFromDB
      // 
      this.mnuCreateVersionFromDB.Name = "mnuCreateVersionFromDB";
      resources.ApplyResources(this.mnuCreateVersionFromDB, "mnuCreateVersionFromDB");
      this.mnuCreateVersionFromDB.Click += new System.EventHandler(this.mnuCreateVersionFromDB_Click);
      // 
      // toolStripSeparator6
      // 
      this.toolStripSeparator6.Name = "toolStripSeparator6";
      resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
      // 
      // mnuEditStructureInfo
      // 
      this.mnuEditStructureInfo.Name = "mnuEditStructureInfo";
      resources.ApplyResources(this.mnuEditStructureInfo, "mnuEditStructureInfo");
      this.mnuEditStructureInfo.Click += new System.EventHandler(this.mnuEditStructureInfo_Click);
      // 
      // toolsToolStripMenuItem
      // 
      this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.customizeToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.mnuDiffAgainst,
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.mnuGenerateAPICode,
            this.mnuTemplateEditor,
            this.mnuFillNamesToMapping});
      this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
      resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
      // 
      // customizeToolStripMenuItem
      // 
      this.customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
      resources.ApplyResources(this.customizeToolStripMenuItem, "customizeToolStripMenuItem");
      // 
      // optionsToolStripMenuItem
      // 
      this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
      resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
      // 
      // mnuDiffAgainst
      // 
      this.mnuDiffAgainst.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noItemToolStripMenuItem});
      this.mnuDiffAgainst.Name = "mnuDiffAgainst";
      resources.ApplyResources(this.mnuDiffAgainst, "mnuDiffAgainst");
      this.mnuDiffAgainst.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mnuDiffAgainst_DropDownItemClicked);
      // 
      // noItemToolStripMenuItem
      // 
      this.noItemToolStripMenuItem.Name = "noItemToolStripMenuItem";
      resources.ApplyResources(this.noItemToolStripMenuItem, "noItemToolStripMenuItem");
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
      // 
      // mnuGenerateAPICode
      // 
      this.mnuGenerateAPICode.Name = "mnuGenerateAPICode";
      resources.ApplyResources(this.mnuGenerateAPICode, "mnuGenerateAPICode");
      this.mnuGenerateAPICode.Click += new System.EventHandler(this.mnuGenerateApiCode_Click);
      // 
      // mnuTemplateEditor
      // 
      this.mnuTemplateEditor.Name = "mnuTemplateEditor";
      resources.ApplyResources(this.mnuTemplateEditor, "mnuTemplateEditor");
      this.mnuTemplateEditor.Click += new System.EventHandler(this.mnuTemplateEditorTool_Click);
      // 
      // mnuFillNamesToMapping
      // 
      this.mnuFillNamesToMapping.Name = "mnuFillNamesToMapping";
      resources.ApplyResources(this.mnuFillNamesToMapping, "mnuFillNamesToMapping");
      this.mnuFillNamesToMapping.Click += new System.EventHandler(this.mnuFillNamesToMapping_Click);
      // 
      // viewToolStripMenuItem
      // 
      this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowUpdateVersionTreeToolStripMenuItem,
            this.toolStripMenuItem3,
            this.mnuShowLog,
            this.mnuShowProperties});
      this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
      resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
      // 
      // mnuShowUpdateVersionTreeToolStripMenuItem
      // 
      this.mnuShowUpdateVersionTreeToolStripMenuItem.Name = "mnuShowUpdateVersionTreeToolStripMenuItem";
      resources.ApplyResources(this.mnuShowUpdateVersionTreeToolStripMenuItem, "mnuShowUpdateVersionTreeToolStripMenuItem");
      this.mnuShowUpdateVersionTreeToolStripMenuItem.Click += new System.EventHandler(this.mnuShowUpdateVersionTreeToolStripMenuItem_Click);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
      // 
      // mnuShowLog
      // 
      this.mnuShowLog.Checked = true;
      this.mnuShowLog.CheckOnClick = true;
      this.mnuShowLog.CheckState = System.Windows.Forms.CheckState.Checked;
      this.mnuShowLog.Name = "mnuShowLog";
      resources.ApplyResources(this.mnuShowLog, "mnuShowLog");
      this.mnuShowLog.CheckedChanged += new System.EventHandler(this.mnuShowLog_CheckedChanged);
      // 
      // mnuShowProperties
      // 
      this.mnuShowProperties.Checked = true;
      this.mnuShowProperties.CheckOnClick = true;
      this.mnuShowProperties.CheckState = System.Windows.Forms.CheckState.Checked;
      this.mnuShowProperties.Name = "mnuShowProperties";
      resources.ApplyResources(this.mnuShowProperties, "mnuShowProperties");
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.indexToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripSeparator5,
            this.aboutToolStripMenuItem});
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
      // 
      // contentsToolStripMenuItem
      // 
      this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
      resources.ApplyResources(this.contentsToolStripMenuItem, "contentsToolStripMenuItem");
      // 
      // indexToolStripMenuItem
      // 
      this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
      resources.ApplyResources(this.indexToolStripMenuItem, "indexToolStripMenuItem");
      // 
      // searchToolStripMenuItem
      // 
      this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
      resources.ApplyResources(this.searchToolStripMenuItem, "searchToolStripMenuItem");
      // 
      // toolStripSeparator5
      // 
      this.toolStripSeparator5.Name = "toolStripSeparator5";
      resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
      // 
      // aboutToolStripMenuItem
      // 
      this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
      resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      resources.ApplyResources(this.tabControl1, "tabControl1");
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
      // 
      // tabPage1
      // 
      this.tabPage1.Controls.Add(this.treeStructure);
      resources.ApplyResources(this.tabPage1, "tabPage1");
      this.tabPage1.Name = "tabPage1";
      this.toolTip1.SetToolTip(this.tabPage1, resources.GetString("tabPage1.ToolTip"));
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // treeStructure
      // 
      this.treeStructure.ContextMenuStrip = this.cmnuTree;
      resources.ApplyResources(this.treeStructure, "treeStructure");
      this.treeStructure.FullRowSelect = true;
      this.treeStructure.HideSelection = false;
      this.treeStructure.Name = "treeStructure";
      this.treeStructure.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeStructure_MouseDown);
      this.treeStructure.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeStructure_BeforeExpand);
      // 
      // cmnuTree
      // 
      this.cmnuTree.Name = "cmnuTree";
      resources.ApplyResources(this.cmnuTree, "cmnuTree");
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.lstItemFilter);
      this.tabPage2.Controls.Add(this.tableLayoutPanel1);
      this.tabPage2.Controls.Add(this.panel3);
      resources.ApplyResources(this.tabPage2, "tabPage2");
      this.tabPage2.Name = "tabPage2";
      this.toolTip1.SetToolTip(this.tabPage2, resources.GetString("tabPage2.ToolTip"));
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // lstItemFilter
      // 
      this.lstItemFilter.Activation = System.Windows.Forms.ItemActivation.OneClick;
      this.lstItemFilter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFilterItem});
      this.lstItemFilter.ContextMenuStrip = this.cmnuSearchList;
      resources.ApplyResources(this.lstItemFilter, "lstItemFilter");
      this.lstItemFilter.FullRowSelect = true;
      this.lstItemFilter.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.lstItemFilter.HideSelection = false;
      this.lstItemFilter.Name = "lstItemFilter";
      this.lstItemFilter.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lstItemFilter.UseCompatibleStateImageBehavior = false;
      this.lstItemFilter.View = System.Windows.Forms.View.Details;
      this.lstItemFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstItemFilter_KeyUp);
      this.lstItemFilter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lstItemFilter_MouseClick);
      this.lstItemFilter.Resize += new System.EventHandler(this.lstItemFilter_Resize);
      // 
      // cmnuSearchList
      // 
      this.cmnuSearchList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSearchDeleteSelected});
      this.cmnuSearchList.Name = "cmnuSearchList";
      resources.ApplyResources(this.cmnuSearchList, "cmnuSearchList");
      // 
      // mnuSearchDeleteSelected
      // 
      this.mnuSearchDeleteSelected.Name = "mnuSearchDeleteSelected";
      this.mnuSearchDeleteSelected.ShortcutKeys = System.Windows.Forms.Keys.Delete;
      resources.ApplyResources(this.mnuSearchDeleteSelected, "mnuSearchDeleteSelected");
      this.mnuSearchDeleteSelected.Click += new System.EventHandler(this.mnuSearchDeleteSelected_Click);
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.radioAndFilter, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.radioOrFilter, 0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // radioAndFilter
      // 
      resources.ApplyResources(this.radioAndFilter, "radioAndFilter");
      this.radioAndFilter.Name = "radioAndFilter";
      this.radioAndFilter.UseVisualStyleBackColor = true;
      // 
      // radioOrFilter
      // 
      resources.ApplyResources(this.radioOrFilter, "radioOrFilter");
      this.radioOrFilter.Checked = true;
      this.radioOrFilter.Name = "radioOrFilter";
      this.radioOrFilter.TabStop = true;
      this.radioOrFilter.UseVisualStyleBackColor = true;
      // 
      // panel3
      // 
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Controls.Add(this.label1);
      this.panel3.Controls.Add(this.cmbTextFilter);
      this.panel3.Controls.Add(this.btnClearSearch);
      this.panel3.Controls.Add(this.btnSearch);
      this.panel3.Name = "panel3";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // cmbTextFilter
      // 
      resources.ApplyResources(this.cmbTextFilter, "cmbTextFilter");
      this.cmbTextFilter.FormattingEnabled = true;
      this.cmbTextFilter.Name = "cmbTextFilter";
      this.toolTip1.SetToolTip(this.cmbTextFilter, resources.GetString("cmbTextFilter.ToolTip"));
      this.cmbTextFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbTextFilter_KeyUp);
      // 
      // btnClearSearch
      // 
      resources.ApplyResources(this.btnClearSearch, "btnClearSearch");
      this.btnClearSearch.Name = "btnClearSearch";
      this.btnClearSearch.UseVisualStyleBackColor = true;
      this.btnClearSearch.Click += new System.EventHandler(this.btnClearSearch_Click);
      // 
      // btnSearch
      // 
      resources.ApplyResources(this.btnSearch, "btnSearch");
      this.btnSearch.Name = "btnSearch";
      this.btnSearch.UseVisualStyleBackColor = true;
      this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
      // 
      // splitTreeProperties
      // 
      resources.ApplyResources(this.splitTreeProperties, "splitTreeProperties");
      this.splitTreeProperties.Name = "splitTreeProperties";
      // 
      // splitTreeProperties.Panel1
      // 
      this.splitTreeProperties.Panel1.Controls.Add(this.pnlItems);
      this.splitTreeProperties.Panel1.Controls.Add(this.grpVersions);
      // 
      // splitTreeProperties.Panel2
      // 
      this.splitTreeProperties.Panel2.Controls.Add(this.grpEditor);
      // 
      // pnlItems
      // 
      this.pnlItems.Controls.Add(this.tabControl1);
      resources.ApplyResources(this.pnlItems, "pnlItems");
      this.pnlItems.Name = "pnlItems";
      // 
      // grpVersions
      // 
      resources.ApplyResources(this.grpVersions, "grpVersions");
      this.grpVersions.Controls.Add(this.lblVersionInfo);
      this.grpVersions.Controls.Add(this.btnNewVersion);
      this.grpVersions.Name = "grpVersions";
      this.grpVersions.TabStop = false;
      // 
      // lblVersionInfo
      // 
      resources.ApplyResources(this.lblVersionInfo, "lblVersionInfo");
      this.lblVersionInfo.Name = "lblVersionInfo";
      // 
      // btnNewVersion
      // 
      resources.ApplyResources(this.btnNewVersion, "btnNewVersion");
      this.btnNewVersion.Name = "btnNewVersion";
      this.toolTip1.SetToolTip(this.btnNewVersion, resources.GetString("btnNewVersion.ToolTip"));
      this.btnNewVersion.UseVisualStyleBackColor = true;
      this.btnNewVersion.Click += new System.EventHandler(this.btnNewVersion_Click);
      // 
      // grpEditor
      // 
      this.grpEditor.Controls.Add(this.prgInfo);
      this.grpEditor.Controls.Add(this.lblSelectedObjectTypeInfo);
      resources.ApplyResources(this.grpEditor, "grpEditor");
      this.grpEditor.Name = "grpEditor";
      this.grpEditor.TabStop = false;
      // 
      // prgInfo
      // 
      resources.ApplyResources(this.prgInfo, "prgInfo");
      this.prgInfo.Name = "prgInfo";
      this.prgInfo.SelectedObjectsChanged += new System.EventHandler(this.prgInfo_SelectedObjectsChanged);
      // 
      // lblSelectedObjectTypeInfo
      // 
      resources.ApplyResources(this.lblSelectedObjectTypeInfo, "lblSelectedObjectTypeInfo");
      this.lblSelectedObjectTypeInfo.Name = "lblSelectedObjectTypeInfo";
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblInfo,
            this.prgStatus});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      // 
      // lblInfo
      // 
      this.lblInfo.Name = "lblInfo";
      resources.ApplyResources(this.lblInfo, "lblInfo");
      this.lblInfo.Spring = true;
      // 
      // prgStatus
      // 
      this.prgStatus.Name = "prgStatus";
      resources.ApplyResources(this.prgStatus, "prgStatus");
      // 
      // grpLog
      // 
      this.grpLog.Controls.Add(this.rtbLog);
      resources.ApplyResources(this.grpLog, "grpLog");
      this.grpLog.Name = "grpLog";
      this.grpLog.TabStop = false;
      // 
      // rtbLog
      // 
      this.rtbLog.AutoWordSelection = true;
      resources.ApplyResources(this.rtbLog, "rtbLog");
      this.rtbLog.Name = "rtbLog";
      this.rtbLog.ReadOnly = true;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.splitMainLog);
      resources.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      // 
      // splitMainLog
      // 
      resources.ApplyResources(this.splitMainLog, "splitMainLog");
      this.splitMainLog.Name = "splitMainLog";
      // 
      // splitMainLog.Panel1
      // 
      this.splitMainLog.Panel1.Controls.Add(this.splitTreeProperties);
      // 
      // splitMainLog.Panel2
      // 
      this.splitMainLog.Panel2.Controls.Add(this.grpLog);
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.mnuTopMainMenu);
      this.MainMenuStrip = this.mnuTopMainMenu;
      this.Name = "MainForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.mnuTopMainMenu.ResumeLayout(false);
      this.mnuTopMainMenu.PerformLayout();
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.tabPage2.PerformLayout();
      this.cmnuSearchList.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.splitTreeProperties.Panel1.ResumeLayout(false);
      this.splitTreeProperties.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitTreeProperties)).EndInit();
      this.splitTreeProperties.ResumeLayout(false);
      this.pnlItems.ResumeLayout(false);
      this.grpVersions.ResumeLayout(false);
      this.grpVersions.PerformLayout();
      this.grpEditor.ResumeLayout(false);
      this.grpEditor.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.grpLog.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.splitMainLog.Panel1.ResumeLayout(false);
      this.splitMainLog.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitMainLog)).EndInit();
      this.splitMainLog.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// Container for components such as the context menus and the tooltip; disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MenuStrip mnuTopMainMenu;
    private System.Windows.Forms.SplitContainer splitTreeProperties;
    private System.Windows.Forms.TreeView treeStructure;
    private System.Windows.Forms.PropertyGrid prgInfo;
    private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem customizeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel lblInfo;
    /// <summary>
    /// Shared by LoadFile, the search and file generation; each of them hides it and resets it to
    /// zero in its finally block.
    /// </summary>
    private System.Windows.Forms.ToolStripProgressBar prgStatus;
    private System.Windows.Forms.Button btnSearch;
    private System.Windows.Forms.Button btnClearSearch;
    private System.Windows.Forms.ContextMenuStrip cmnuTree;
    private System.Windows.Forms.GroupBox grpEditor;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabPage1;
    private System.Windows.Forms.TabPage tabPage2;
    /// <summary>
    /// Every item's Tag is the tree node it stands for, which is how selection and deletion find
    /// the model object.
    /// </summary>
    private System.Windows.Forms.ListView lstItemFilter;
    private System.Windows.Forms.ColumnHeader colFilterItem;
    /// <summary>
    /// Holds the search history as plain strings; the closing handler and the search cast each item
    /// to string.
    /// </summary>
    private System.Windows.Forms.ComboBox cmbTextFilter;
    /// <summary>
    /// When checked, the search is run in and mode; the or button is checked by default.
    /// </summary>
    private System.Windows.Forms.RadioButton radioAndFilter;
    private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem mnuShowLog;
    private System.Windows.Forms.GroupBox grpLog;
    private System.Windows.Forms.RichTextBox rtbLog;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem mnuNew;
    private System.Windows.Forms.ToolStripMenuItem mnuOpen;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
    private System.Windows.Forms.ToolStripMenuItem mnuSave;
    private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem mnuExit;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem mnuCreateVersionFromDB;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.Label lblSelectedObjectTypeInfo;
    private System.Windows.Forms.GroupBox grpVersions;
    private System.Windows.Forms.Button btnNewVersion;
    private System.Windows.Forms.ToolStripMenuItem mnuShowProperties;
    private System.Windows.Forms.SplitContainer splitMainLog;
    private System.Windows.Forms.ToolStripMenuItem mnuDiffAgainst;
    private System.Windows.Forms.ToolStripMenuItem noItemToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem mnuShowUpdateVersionTreeToolStripMenuItem;
    private System.Windows.Forms.Label lblVersionInfo;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem mnuSaveTheResources;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem mnuGenerateAPICode;
    private System.Windows.Forms.ToolStripMenuItem mnuTemplateEditor;
    private System.Windows.Forms.ToolStripMenuItem mnuFillNamesToMapping;
    private System.Windows.Forms.ToolStripMenuItem mnuEditStructureInfo;
    private System.Windows.Forms.RadioButton radioOrFilter;
    private System.Windows.Forms.Panel pnlItems;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ContextMenuStrip cmnuSearchList;
    private System.Windows.Forms.ToolStripMenuItem mnuSearchDeleteSelected;
    private System.Windows.Forms.ToolStripMenuItem mnuExportAsSingleVersion;

    /// <summary>
    /// Connects one object's property changing and changed events to two callbacks. Get creates one
    /// only for objects that raise both events and returns null otherwise. Dispose detaches both
    /// handlers once and drops the callbacks, and a second Dispose does nothing.
    /// </summary>
    private class NotifyPropertyChangesHandler : IDisposable
    {
      [CanBeNull]
      private Action<NotifyPropertyChangesHandler, PropertyChangingEventArgs> changingAction;

      [CanBeNull]
      private Action<NotifyPropertyChangesHandler, PropertyChangedEventArgs> changedAction;

      [CanBeNull]
      private object Item { get; set; }

      private NotifyPropertyChangesHandler(
        [NotNull] object item,
        [CanBeNull] Action<NotifyPropertyChangesHandler, PropertyChangingEventArgs> changingAction,
        [CanBeNull] Action<NotifyPropertyChangesHandler, PropertyChangedEventArgs> changedAction)
      {
        this.changingAction = changingAction;
        this.changedAction = changedAction;
        this.Item = item;

        // There is a possibility that this object
        // is in different states. The property change
        // is handled in this control and leads to a
        // reset of property grid. It is calculated here
        // again and if diffs several items are updated.
        // We can't handle this correctly here so
        // we update the description and text part.
        INotifyPropertyChanging iPropChanging = (INotifyPropertyChanging)item;
        iPropChanging.PropertyChanging += this.OnPropertyChanging;

        INotifyPropertyChanged iPropChanged = (INotifyPropertyChanged)item;
        iPropChanged.PropertyChanged += this.OnPropertyChanged;
      }

      [CanBeNull]
      public static NotifyPropertyChangesHandler Get(
        [CanBeNull] object item,
        [CanBeNull] Action<NotifyPropertyChangesHandler, PropertyChangingEventArgs> changing,
        [CanBeNull] Action<NotifyPropertyChangesHandler, PropertyChangedEventArgs> changed)
      {
        if (item == null || (!(item is INotifyPropertyChanging) || !(item is INotifyPropertyChanged)))
        {
          return null;
        }

        return new NotifyPropertyChangesHandler(item, changing, changed);
      }

      private void OnPropertyChanging(
        [NotNull] object sender,
        [NotNull] PropertyChangingEventArgs e)
      {
        if (this.changingAction != null)
        {
          this.changingAction(this, e);
        }
      }

      private void OnPropertyChanged(
        [NotNull] object sender,
        [NotNull] PropertyChangedEventArgs e)
      {
        if (this.changedAction != null)
        {
          this.changedAction(this, e);
        }
      }

      /// <summary>
      /// Item is cleared before unsubscribing, so a repeated Dispose finds null and skips the work.
      /// </summary>
      public void Dispose()
      {
        object item = this.Item;
        if (item != null)
        {
          this.Item = null;
          ((INotifyPropertyChanging) item).PropertyChanging -= OnPropertyChanging;
          ((INotifyPropertyChanged) item).PropertyChanged -= OnPropertyChanged;

          this.changingAction = null;
          this.changedAction = null;
        }
      }
    }
  }
}
