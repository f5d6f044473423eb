using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception.DbException.Spatial;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.Workflows;

/// <summary>
/// Loads workflow classes from add-on assemblies and caches one instance per class name. Errors
/// from workflows go through ExceptionHandler into message boxes or the exception dialog.
/// </summary>
public class WorkflowSupport
{
  private readonly string mModuleName;
  private readonly Document mDocument;
  /// <summary>
  /// Starts as a do-nothing fly-in so WorkflowExplorerFlyIn never returns null. It is replaced by
  /// the real fly-in on the first lookup that finds one.
  /// </summary>
  private IWorkflowExplorerFlyIn mWorkflowFlyIn = (IWorkflowExplorerFlyIn) new WorkflowSupport.DummyWorkflowExplorerFlyIn();
  /// <summary>
  /// Keyed by class name only, so the cache does not depend on which assembly a class came from.
  /// </summary>
  private readonly Dictionary<string, IWorkflowClass> mWorkflowInstances = new Dictionary<string, IWorkflowClass>();
  private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

  [DelegationMethod]
  public WorkflowSupport([NotNull] Document document)
    : this(document, (string) null)
  {
  }

  /// <summary>
  /// A null document throws ArgumentNullException. A null or empty module name falls back to the
  /// current product name, which then becomes the default message box caption.
  /// </summary>
  public WorkflowSupport([NotNull] Document document, [CanBeNull] string moduleName)
  {
    if (document == null)
      throw new ArgumentNullException(nameof (document));
    if (string.IsNullOrEmpty(moduleName))
      moduleName = ProductInfo.CurrentProductName;
    this.ExceptionHandler = new WorkflowSupport.WorkflowExceptionDelegate(this.DefaultWorkflowExceptionHandler);
    this.mModuleName = moduleName;
    this.mDocument = document;
    // Cached workflow instances are dropped whenever the meta tables reload, so the next run
    // creates fresh ones.
    this.mDocument.Connection.MetaTablesLoaded += new EventHandler(this.ConnectionMetaTablesLoaded);
  }

  [NotNull]
  public Document Document => this.mDocument;

  [NotNull]
  public Autodesk.Map.IM.Forms.Application Application => this.mDocument.ApplicationObject;

  [CanBeNull]
  public string ModuleName => this.mModuleName;

  [NotNull]
  public IWorkflowExplorerFlyIn WorkflowExplorerFlyIn
  {
    get
    {
      // The lookup is retried on every access until a real fly-in is found. If GetInstance returns
      // null, the dummy is kept and calls to it do nothing.
      if (this.mWorkflowFlyIn is WorkflowSupport.DummyWorkflowExplorerFlyIn)
      {
        IWorkflowExplorerFlyIn workflowExplorerFlyIn;
        if (Product.Web != ProductInfo.CurrentlyRunning)
          workflowExplorerFlyIn = (IWorkflowExplorerFlyIn) WorkflowExplorerDesktopFlyIn.GetInstance(this.Document);
        else
#if WEB_CONTROLS // the web fly-in is written against another version of 016's web controls and stays out of the build
          workflowExplorerFlyIn = (IWorkflowExplorerFlyIn) WorkflowExplorerWebFlyIn.GetInstance(this.Document);
#else
          workflowExplorerFlyIn = null;
#endif
        if (workflowExplorerFlyIn != null)
          this.mWorkflowFlyIn = workflowExplorerFlyIn;
      }
      return this.mWorkflowFlyIn;
    }
  }

  [CanBeNull]
  public WorkflowSupport.WorkflowExceptionDelegate ExceptionHandler { get; set; }

  private void ConnectionMetaTablesLoaded([NotNull] object sender, [NotNull] EventArgs e)
  {
    this.mWorkflowInstances.Clear();
  }

  public void ShowMessageBox([NotNull] string text, MessageBoxIcon messageBoxIcon, [CanBeNull] params object[] formatArguments)
  {
    this.ShowMessageBox(text, this.mModuleName, messageBoxIcon, formatArguments);
  }

  /// <summary>
  /// Formatting with the current culture happens only when at least one argument is given, so text
  /// containing braces is otherwise shown unchanged. In the web product the application's message
  /// box is used and the icon is ignored.
  /// </summary>
  public void ShowMessageBox([NotNull] string text, [NotNull] string caption, MessageBoxIcon messageBoxIcon, [CanBeNull] params object[] formatArguments)
  {
    if (formatArguments != null && formatArguments.Length != 0)
      text = string.Format((IFormatProvider) CultureInfo.CurrentCulture, text, formatArguments);
    if (Product.Web != ProductInfo.CurrentlyRunning)
      MessageBox.Show(text, caption, MessageBoxButtons.OK, messageBoxIcon);
    else
      this.Application.MessageBox(text, caption);
  }

  public void ShowExceptionMessageBox([NotNull] string text)
  {
    this.ShowExceptionMessageBox(text, this.mModuleName);
  }

  public void ShowExceptionMessageBox([NotNull] string text, [NotNull] string caption)
  {
    this.ShowMessageBox(text, caption, MessageBoxIcon.Hand);
  }

  /// <summary>
  /// Returns a screen point for a progress form, 150 px below the fly-in's top. X is 10 px right of
  /// its left edge, unless a form of that width would reach the working area's right edge; then the
  /// form is aligned 30 px inside the fly-in's right edge. Example: fly-in at X 1500, form width
  /// 300, working area 1920: 1500+10+300=1810 &lt; 1920, so X is 1510.
  /// </summary>
  public Point CalculateDesktopProgressBarLocationNearWorkflowFlyIn()
  {
    DocumentFlyIn workflowExplorerFlyIn = this.WorkflowExplorerFlyIn as DocumentFlyIn;
    // A hidden fly-in is docked first so that its screen position is meaningful.
    if (workflowExplorerFlyIn != null && workflowExplorerFlyIn.FlyInMode == FlyInMode.Hidden)
      workflowExplorerFlyIn.FlyInMode = FlyInMode.FlyIn;

    Control control = this.WorkflowExplorerFlyIn as Control;
    if (control == null)
      return Point.Empty;
    Point location1 = control.PointToScreen(control.Location);
    // The continuous form is created only to read its width.
    StatusForm<object> instance = StatusForm<object>.CreateContinuousForm((BackgroundJob<object>) ((status, parameters) => { }));
    int width1 = ((Control) instance).Width;
    instance.Dispose();
    int width2;

    if ((double) Screen.GetWorkingArea(control).Width <= (double) (location1.X + 10 + width1))
      width2 = location1.X + control.Width - ((Control) instance).Width - 30;
    else
      width2 = location1.X + 10;
    return new Point(width2, location1.Y + 150);
  }

  /// <summary>
  /// Uses DefaultWorkflowExceptionHandler, not the ExceptionHandler property.
  /// </summary>
  public bool HandleException([NotNull] System.Exception ex)
  {
    return this.HandleException(ex, new WorkflowSupport.WorkflowExceptionDelegate(this.DefaultWorkflowExceptionHandler));
  }

  /// <summary>
  /// Returns true when the handler set handled. Otherwise the desktop product shows the exception
  /// dialog and returns false, while the web product throws InvalidOperationException wrapping ex.
  /// </summary>
  public bool HandleException([NotNull] System.Exception ex, [NotNull] WorkflowSupport.WorkflowExceptionDelegate exceptionHandler)
  {
    if (ex == null)
      throw new ArgumentNullException(nameof (ex));
    if (exceptionHandler == null)
      throw new ArgumentNullException(nameof (exceptionHandler));
    bool handled = false;
    exceptionHandler(ex, ref handled);
    if (handled)
      return true;
    if (Product.Web != ProductInfo.CurrentlyRunning)
    {
      Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      return false;
    }
    throw new InvalidOperationException(Resources.ExceptionTextUnhandledExceptionOccuredInWorkflow, ex);
  }

  public void DefaultWorkflowExceptionHandler([NotNull] System.Exception ex, ref bool handled)
  {
    // Wrapper exceptions are unwrapped recursively so that the inner cause is reported instead of
    // the wrapper.
    if (ex is Autodesk.Map.IM.Forms.Desktop.StatusFormException || ex is DbWriterException || ex is TargetInvocationException && ex.InnerException != null)
    {
      this.DefaultWorkflowExceptionHandler(ex.InnerException, ref handled);
    }
    else
    {
      // Set before the checks so every branch that shows a message counts as handled; the
      // unmatched paths reset it to false.
      handled = true;
      // The forms-level handler gets the first chance; when it returns true nothing more is shown
      // here.
      if (Autodesk.Map.IM.Forms.Extensions.HandleException(ex, this.Document, this.ModuleName))
        return;
      if (ex is MissingLabelTextException)
      {
        this.ShowExceptionMessageBox(ex.Message);
        return;
      }
      if (ex is InvalidParameterCountException)
      {
        this.ShowExceptionMessageBox(ex.Message);
        return;
      }
      if (Autodesk.Map.IM.Exception.IndustryModelException.IsDatabaseOperationException(ex))
      {
        this.ShowExceptionMessageBox(ex.Message);
        return;
      }
      if (ex is LinksLockedException)
      {
        this.ShowExceptionMessageBox(ex.Message);
        return;
      }
      if (ex is Autodesk.Map.IM.Exception.DbException.DatabaseException databaseException)
      {
        // Every database exception other than UnspecificDbException is logged at Info level,
        // including subtypes with no case below.
        if (!(databaseException is UnspecificDbException))
          logger.Info((object) "There exist a more specific exception to be caught.", ex);
        switch (databaseException)
        {
          case TableViewNotExistsException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextFeatureClassDoesNotExist);
            return;
          case NotNullException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextInsertFeatureWithAttributeNotNull);
            return;
          case HistoricalViewIsReadOnlyException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextNotPossibleToModifyInHistoricalView);
            return;
          case FeatureClassNotModifiableInJobException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextJobTopicOfJobNotEditable);
            return;
          case FeatureIsInvalidException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextInvalidGeometryOfFeature);
            return;
          case ArcsNotSupportedInGeodeticCsException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextArcsNotSupportedInGeodeticCS);
            return;
          case SpatialObjectConstructionException _:
            this.ShowExceptionMessageBox(Resources.ExceptionTextCantConstructSpatialObject);
            return;
          // Unknown database exceptions stay unhandled so HandleException or RunMethod can still
          // report them.
          default:
            handled = false;
            return;
        }
      }
      handled = false;
    }
  }

  public void ExecuteRunnableClass([NotNull] string assemblyName, [NotNull] string className)
  {
    this.RunMethod(assemblyName, className, (string) null);
  }

  /// <summary>
  /// Creates and caches the workflow class on first use. With no functionName it runs the class;
  /// otherwise it invokes the named public instance method. Outside the default location, code runs
  /// only when the class or method allows alternative locations.
  /// </summary>
  public void RunMethod([NotNull] string assemblyName, [NotNull] string className, [CanBeNull] string functionName, [CanBeNull] params object[] args)
  {
    if (assemblyName == null)
      throw new ArgumentNullException(nameof (assemblyName));
    if (className == null)
      throw new ArgumentNullException(nameof (className));
    IWorkflowClass instance;
    // A cached class never reloads its assembly, even if a different assemblyName is passed.
    if (!this.mWorkflowInstances.TryGetValue(className, out instance))
    {
      try
      {
        Assembly assembly = Assembly.LoadFrom(this.Application.BinDirectory + assemblyName);
        // The type name is matched case-insensitively; a missing type throws TypeLoadException,
        // which is reported below.
        System.Type type = assembly.GetType(className, true, true);
        // A type that does not implement IWorkflowClass is neither cached nor run, and no message
        // is shown.
        instance = System.Activator.CreateInstance(type) as IWorkflowClass;
        if (instance != null)
        {
          instance.WorkflowSupport = this;
          this.mWorkflowInstances.Add(className, instance);
        }
        else
        {
          return;
        }
      }
      catch (FileNotFoundException ex)
      {
        // The missing file's name selects the message. A file listed in the dictionary gets a
        // "module not installed" text, and any other file the generic reference-not-found text
        // naming it. If no file name can be read, assemblyName is named instead.
        string missingFileName;
        try
        {
          missingFileName = Path.GetFileName(ex.FileName) ?? string.Empty;
        }
        catch (ArgumentException)
        {
          missingFileName = string.Empty;
        }
        string message = null;
        if (missingFileName.Length > 0)
        {
          Dictionary<string, string> outsourcedModules = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
          {
            {
              "Autodesk.Map.IM.Modules.LandCH.dll",
              Autodesk.Map.IM.Workflows.Properties.Resources.OutsourcedModuleNameSwissLandManagement
            }
          };
          string moduleName;
          if (outsourcedModules.TryGetValue(missingFileName, out moduleName))
            message = string.Format(Autodesk.Map.IM.Workflows.Properties.Resources.OutsourcedModuleNotInstalled, moduleName);
        }
        if (message == null)
        {
          if (missingFileName.Length == 0)
            missingFileName = assemblyName;
          message = string.Format(Autodesk.Map.IM.Workflows.Properties.Resources.ErrorTextWorkflowFileReferenceNotFound, missingFileName);
        }
        this.Application.MessageBox(message, Autodesk.Map.IM.Workflows.Properties.Resources.ErrorMessageTitleExecuteWorkflowFileNotFound);
        return;
      }
      catch (System.Exception ex)
      {
        // Load, reflection and COM failures are shown with their full text; any other exception
        // propagates to the caller.
        switch (ex)
        {
          case FileLoadException _:
          case BadImageFormatException _:
          case SecurityException _:
          case ReflectionTypeLoadException _:
          case TypeLoadException _:
          case NotSupportedException _:
          case TargetInvocationException _:
          case MethodAccessException _:
          case MissingMethodException _:
          case MemberAccessException _:
          case InvalidComObjectException _:
          case COMException _:
            this.Application.MessageBox(ex.ToString(), Autodesk.Map.IM.Workflows.Properties.Resources.MessageBoxTitle);
            return;
          default:
            throw;
        }
      }
    }
    System.Type instanceType = instance.GetType();
    try
    {
      if (string.IsNullOrEmpty(functionName))
      {
        // Without a function name only IRunnableWorkflowClass instances can run; other types
        // return silently.
        if (!(instance is IRunnableWorkflowClass runnableWorkflowClass))
          return;
        if (this.Document.Connection.LocationDefs.Selected == this.Document.Connection.LocationDefs.DefaultLocationDef || runnableWorkflowClass.IsEnabledForAlternativeLocation)
          runnableWorkflowClass.Run();
        else
          this.ShowMessageBox(Autodesk.Map.IM.Workflows.Properties.Resources.WorkflowNotExecutableInAlternativeLocation, Autodesk.Map.IM.Workflows.Properties.Resources.MessageBoxTitle, MessageBoxIcon.Exclamation);
      }
      else
      {
        // Parameter types come from the runtime types of the arguments, with null looked up as
        // object. A null argument therefore matches only a parameter that accepts object.
        System.Type[] types = (System.Type[]) null;
        if (args != null)
        {
          List<System.Type> typeList = new List<System.Type>(args.Length);
          foreach (object obj in args)
          {
            if (obj != null)
              typeList.Add(obj.GetType());
            else
              typeList.Add(typeof (object));
          }
          types = typeList.ToArray();
        }
        MethodInfo method = instanceType.GetMethod(functionName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, (Binder) null, types, (ParameterModifier[]) null);
        if ((MethodInfo) null == method)
        {
          ((IWorkflowExplorerFlyIn) this.WorkflowExplorerFlyIn).HideUserControls();
          string text = string.Format((IFormatProvider) CultureInfo.CurrentCulture, Autodesk.Map.IM.Workflows.Properties.Resources.CannotFindSpecifiedWorkflowMethod, (object) string.Join(".", new string[2]
          {
            className,
            functionName
          }), (object) ProductInfo.CurrentProductName);
          this.Application.MessageBox(text, Autodesk.Map.IM.Workflows.Properties.Resources.MessageBoxTitle);
          return;
        }
        // Without the attribute the method runs only in the default location; with it, one
        // attribute instance allowing alternative locations is enough.
        object[] customAttributes = method.GetCustomAttributes(typeof (WorkflowAlternativeLocationAttribute), false);
        if (customAttributes.Length == 0)
        {
          if (this.Document.Connection.LocationDefs.Selected == this.Document.Connection.LocationDefs.DefaultLocationDef)
          {
            method.Invoke((object) instance, args);
            return;
          }
        }
        else
        {
          foreach (WorkflowAlternativeLocationAttribute locationAttribute in customAttributes)
          {
            if (this.Document.Connection.LocationDefs.Selected == this.Document.Connection.LocationDefs.DefaultLocationDef || locationAttribute.IsEnabledForAlternativeLocation)
            {
              method.Invoke((object) instance, args);
              return;
            }
          }
        }
        // Reached whenever no branch above invoked the method.
        this.ShowMessageBox(Autodesk.Map.IM.Workflows.Properties.Resources.WorkflowNotExecutableInAlternativeLocation, Autodesk.Map.IM.Workflows.Properties.Resources.MessageBoxTitle, MessageBoxIcon.Exclamation);
      }
    }
    catch (System.Exception ex)
    {
      ((IWorkflowExplorerFlyIn) this.WorkflowExplorerFlyIn).HideUserControls();
      // The ExceptionHandler property gets the first chance when it is set.
      if (this.ExceptionHandler != null)
      {
        bool handled = false;
        this.ExceptionHandler(ex, ref handled);
        if (handled)
          return;
      }

      // Exceptions from classes in assemblies marked with GenuineAssemblyAttribute are rethrown to
      // the caller. All others end in a message about fixing the workflow in the administrator.
      if (instanceType.Assembly.GetCustomAttributes(typeof (GenuineAssemblyAttribute), false).Length != 0)
        throw;
      this.Application.MessageBox(Autodesk.Map.IM.Workflows.Properties.Resources.CompileFailedFixInAdminInfo, Autodesk.Map.IM.Workflows.Properties.Resources.MessageBoxTitle);
    }
  }

    /// <summary>
    /// Null object used until a real fly-in exists; every member does nothing.
    /// </summary>
    private class DummyWorkflowExplorerFlyIn : IWorkflowExplorerFlyIn
    {
      public void ShowWorkflowContainer(IWorkflowContainer container)
      {
      }

      public void ShowWorkflowContainer(IWorkflowContainer container, bool restoreOldContainerAfterClose)
      {
      }

      public void ShowControl(Control control)
      {
      }

      public void ShowControl(Control control, bool restoreOldControlAfterClose)
      {
      }

      public void ShowControl(Autodesk.Map.IM.Forms.Control control)
      {
      }

      public void ShowControl(Autodesk.Map.IM.Forms.Control control, bool restoreOldControlAfterClose)
      {
      }

      public void ShowMessage(string message)
      {
      }

      public void ShowMessage(string message, bool restoreOldControlAfterClose)
      {
      }

      public void HideUserControls()
      {
      }

      public void HideUserControls(bool hideAlsoOldContainers)
      {
      }

      public void RegisterFeatureForLaterDisplay(Feature feature)
      {
      }

      public void ShowRegisteredFeature(bool clearRegisteredFeature)
      {
      }

      public void ClearFeatureRegister()
      {
      }

      public void Refresh()
      {
      }

      public void SetWorkflowTitle(string title)
      {
      }
    }

    /// <summary>
    /// Handlers set handled to true when they have reported ex; leaving it false passes ex back to
    /// the caller.
    /// </summary>
    public delegate void WorkflowExceptionDelegate(System.Exception ex, ref bool handled);
}
