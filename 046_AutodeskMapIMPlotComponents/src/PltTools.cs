#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using TransactionAborted = Autodesk.AutoCAD.Runtime.Exception;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.PlotLibrary;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;

#endregion

namespace Autodesk.Map.IM.Plot.Components
{
  using Exception = System.Exception;
  using Transaction = Autodesk.AutoCAD.DatabaseServices.Transaction;

  /// <summary>
  /// Helper and utility methods, exclusively static.
  /// </summary>
  public partial class PltTools
  {
    #region - PInvoke imports -

    /// <summary>
    /// PInvoke declaration.
    /// </summary>
    /// <param name="hWnd">Same as documented by user32::SetFocus.</param>
    /// <returns>Same as documented by user32::SetFocus.</returns>
    [DllImport("user32.dll")]
    public static extern bool SetFocus(IntPtr hWnd);

    /// <summary>
    /// PInvoke declaration.
    /// </summary>
    /// <returns>Same as documented by user32::GetForegroundWindow.</returns>
    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();

    #endregion

    #region - helpers -

    /// <summary>
    /// Uses available user interface resources to show a message box stating the cause of an
    /// exception or another error. The message box wearses an \"Ok\"-button to acknowledge the
    /// message. The method uses AutoCAD as the parent window.
    /// </summary>
    /// <param name="errorMessage">Non-empty string containing the error message to display.</param>
    public static void ShowError(string errorMessage)
    {
      // Precondition checks:
      if (null == errorMessage)
      {
        throw new ArgumentNullException("errorMessage");
      }
      if (0 == errorMessage.Length)
      {
        throw new ArgumentException("Parameter must not be an empty string", "errorMessage");
      }

      // The foreground window is taken as the owner so the box stays modal to it; without one, the
      // parameterless wrapper is used.
      IntPtr hWndAcad = GetForegroundWindow();
      System.Windows.Forms.IWin32Window windowWrap;
      if (IntPtr.Zero != hWndAcad)
      {
        windowWrap = new AutoCadWindowWrapper(hWndAcad);
      }
      else
      {
        windowWrap = new AutoCadWindowWrapper();
      }
      System.Windows.Forms.MessageBox.Show(windowWrap, errorMessage, Config.ProductInfo.CurrentProductName);

      if (IntPtr.Zero != hWndAcad)
      {
        // Focus is handed back to the captured window once the modal box has closed.
        SetFocus(hWndAcad);
      }
    }

    /// <summary>
    /// Writes the specified message to the current AutoCAD command line.
    /// </summary>
    /// <param name="message">The non-empty string message text.</param>
    public static void WriteToConsole(string message)
    {
      // Precondition checks:
      if (null == message)
      {
        throw new ArgumentNullException("message");
      }
      if (0 == message.Length)
      {
        throw new ArgumentException("Parameter must not be an empty string", "message");
      }

      Document acadDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
      // With no active drawing there is no command line, so the message is dropped without error.
      if (null == acadDoc)
      {
        return;
      }

      try
      {
        // A trailing newline is added so the next prompt or message starts on a line of its own.
        if (false == message.EndsWith("\n", StringComparison.Ordinal))
        {
          message += "\n";
        }

        acadDoc.Editor.WriteMessage(message);
      }
      catch (TransactionAborted)
      {
      }
    }

    /// <summary>
    /// Checks whether the operations stack contains any long running operation.
    /// This method should be called by Execute methods of plot operation commands
    /// to make sure that the current command is explicitely allowed to run at all.
    /// </summary>
    /// <param name="type">Type object representing the command type to check.</param>
    /// <param name="showMessage">Specifies whether an error should be shown to the user in case
    /// that long running operations are in the stack.</param>
    /// <returns><c>True</c> if the current thread is allowed to continue running, <c>false</c> otherwise.</returns>
    public static bool VerifyRunningOperations(Type type, bool showMessage)
    {
      if (null == type)
      {
        throw new ArgumentNullException("type");
      }

      // Inherited attributes are included; the loop stops at the first attribute whose
      // OverridesBase is set.
      object[] attrs = type.GetCustomAttributes(typeof(PltOperationActionAttribute), true);
      // The reflection call returns an array typed by the requested attribute, so this cast works
      // and yields null only if it does not.
      PltOperationActionAttribute[] actionAttrs = attrs as PltOperationActionAttribute[];
      if (null != actionAttrs && actionAttrs.Length > 0)
      {
        PltOperationStack operationStack = PltOperationStack.Instance;
        int runningOpsCount = operationStack.RunningOperationsCount;
        foreach (PltOperationActionAttribute actionAttr in actionAttrs)
        {
          // The caller counts as one running operation, so MaxRunningOperations = 1 lets it
          // through only when nothing else is running.
          if (runningOpsCount > actionAttr.MaxRunningOperations)
          {
            if (showMessage)
            {
              IPltOperation runningOperation = operationStack.CurrentRunningOperation;
              if (null != runningOperation)
              {
                ShowError(string.Format(Resources.MsgPlotOperationAlreadyRunningCaption, runningOperation.Caption));
              }
              else
              {
                ShowError(Resources.MsgPlotOperationAlreadyRunning);
              }
            }

            return false;
          }

          // An overriding attribute stops the search, so attributes after it, including inherited
          // ones, are not checked.
          if (actionAttr.OverridesBase)
          {
            break;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Checks whether the operations stack contains any long running operation.
    /// This method should be called by Execute methods of plot operation commands
    /// to make sure that the current command is explicitely allowed to run at all.
    /// The method will show an error to the user if any IPltOperation instance is 
    /// found that doesn't allow concurrently running operations.
    /// </summary>
    /// <param name="type">Type object representing the command type to check.</param>
    /// <returns><c>True</c> if the current thread is allowed to continue running, <c>false</c> otherwise.</returns>
    public static bool VerifyRunningOperations(Type type)
    {
      return VerifyRunningOperations(type, true);
    }

    /// <summary>
		/// Checks whether the number of operations on the operations stack is equal to
		/// or less than the allowed maximum.
		/// This method should be called by Execute methods of plot operation commands
    /// to make sure that the current command is explicitely allowed to run at all.
    /// </summary>
		/// <param name="maxNumberOfOperations">The maximum allowed number of instances; 
		/// a value of 1 would mean that just one instance, i.e. the caller itself is
		/// allowed.</param>
    /// <param name="showMessage">Specifies whether an error should be shown to the user in case
    /// that long running operations are in the stack.</param>
		/// <returns><c>True</c> if there is the acceptable number of operations running
		/// including the caller itself, <c>false</c> otherwise.</returns>
		public static bool VerifyMaxNumberOfOperations(int maxNumberOfOperations, bool showMessage)
    {
			#region - Check preconditions -

			// Zero is allowed and lets the call pass only while no operation is running.
			if (maxNumberOfOperations < 0)
			{
				throw new ArgumentOutOfRangeException();
			}

			#endregion

			PltOperationStack operationStack = PltOperationStack.Instance;
			int runningOpsCount = operationStack.RunningOperationsCount;
			// Example: a limit of 1 with 1 running operation (the caller) passes, while 2 running
			// operations fail.
			if (runningOpsCount <= maxNumberOfOperations)
			{
				return true;
			}

			// Below: The caller not allowed to continue
			if (!showMessage)
			{
				return false;
			}

      IPltOperation runningOperation = operationStack.CurrentRunningOperation;
      if (null != runningOperation)
      {
        ShowError(string.Format(Resources.MsgPlotOperationAlreadyRunningCaption, runningOperation.Caption));
      }
      else
      {
        ShowError(Resources.MsgPlotOperationIsRunning);
      }
			return false;
    }

    /// <summary>
		/// Checks whether the number of operations on the operations stack is equal to
		/// or less than the allowed maximum.
		/// This method should be called by Execute methods of plot operation commands
    /// to make sure that the current command is explicitely allowed to run at all.
    /// The method will show an error to the user if the number of long running operations
    /// found reaches or exceeds the specified number.
    /// </summary>
		/// <param name="maxNumberOfOperations">The maximum allowed number of instances; 
		/// a value of 1 would mean that just one instance, i.e. the caller itself is
		/// allowed.</param>
		/// <returns><c>True</c> if there is the acceptable number of operations running
		/// including the caller itself, <c>false</c> otherwise.</returns>
		public static bool VerifyMaxNumberOfOperations(int maxNumberOfOperations)
		{
			return VerifyMaxNumberOfOperations(maxNumberOfOperations, true);
		}

    /// <summary>
    /// Verifies various of the command prerequisites described by supported attributes.
    /// </summary>
    /// <param name="type">Type object representing the command type to check.</param>
    /// <param name="plotLibrary">The plot library being used by the command.</param>
    /// <param name="showErrorMessages">Specifies whether to show an error message to the user
    /// in case that the prerequisite checks fail. If set to <b>false</b> only the return
    /// value indicates the check result. In the process of evaluating prerequisites
    /// the callee (and therefore the implementations of the queried attribute classes) will often
    /// need to show an error in case something is missing. The
    /// new <b>PltUiPrerequisiteAttributeBase</b> uses this method with a referenced UI instance
    /// provider to show errors within the UI.</param>
    /// <returns>Generally, a value of <c>true</c> means all prerequisites are met. If, however,
    /// showing error messages is turned off, further distinction for the cause of the
    /// check failure is not possible.</returns>
    public static bool VerifyPrerequisites(Type type, PltPlotLibrary plotLibrary, bool showErrorMessages)
    {
      if (null == type)
      {
        throw new ArgumentNullException("type");
      }
      if (null == plotLibrary)
      {
        throw new ArgumentNullException("plotLibrary");
      }

      // Checks run in a fixed order and stop at the first failure, so at most one error message is
      // shown per call.
      IPlotConnection activePlotConnection = plotLibrary.Connection;

      // 1. Document prerequisites:
      if (false == VerifyOpenDocPrerequisites(type, activePlotConnection, showErrorMessages))
      {
        return false;
      }

      // 2. Selected node count:
      if (false == VerifySelectedNodeCountPrerequisite(type, plotLibrary, showErrorMessages))
      {
        return false;
      }

      // 3. Selection node type check:
      if (false == VerifyNodeTypePrerequisite(type, plotLibrary, showErrorMessages))
      {
        return false;
      }

      // 4. Check application quiescence:
      if (false == VerifyApplicationQuiescent(type, activePlotConnection, showErrorMessages))
      {
        return false;
      }

      // 5 Check permissions on all instances of all tracked table instances
      // Note about auto-management of library table columns:
      // All query methods below create a new internal DBTable instance and will
      // thus use its column auto-management mechanics.
      PltMinPermissionAttribute minPermissionInfo;
      // The out value is not used here; only the pass or fail result matters.
      if (false == VerifyPermissions(type, activePlotConnection, showErrorMessages, out minPermissionInfo))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Zooms to a mapped bounding cube.
    /// </summary>
    /// <param name="boundingCube">Bounding cube to zoom to in map units.</param>
    /// <param name="factor">The non-negative zooming ratio factor to use. A value of 1.0 specifies that the boundingCube will
    /// be escaped to exactly fit the viewport. Values greater than 1.0 represent a zoom IN, values smaller than
    /// 1.0 a zoom OUT.</param>
    /// <param name="acadDocument">Autodesk AutoCAD drawing instance to use for sending the zoom command.</param>
    /// <param name="lockAndStartTransaction">Specifies whether the zoom command will handle the document
    /// locking and the transaction handling itself. Typically this should be set to <b>true</b>, the only exception
    /// is when the caller posts a couple of execute strings and takes care of transaction and locking itself.</param>
    public static void ZoomToGeometryAsync(BoundingCube boundingCube, double factor, Document acadDocument, bool lockAndStartTransaction)
    {
      #region - Check preconditions -

      if (null == acadDocument)
      {
        throw new ArgumentNullException("acadDocument");
      }
      if (double.IsNaN(factor) || double.IsInfinity(factor))
      {
        throw new ArgumentException("Parameter has to be a valid double number", "factor");
      }
      // NaN and infinity are rejected above, so only finite values above zero get past this check.
      if (factor <= 0.0)
      {
        throw new ArgumentOutOfRangeException("factor", "The zooming factor must not be less than 0");
      }

      #endregion

      // Resolve cube height and width along the respective axes:

      string extentsCmd;
      PltDocumentLocker locker = null;
      Transaction acadTransaction = null;
      try
      {
        if (lockAndStartTransaction)
        {
          // The lock and transaction are only taken when the caller asks for them, so callers that
          // batch commands can manage both themselves.
          locker = new PltDocumentLocker(acadDocument, false, false);
          acadTransaction = acadDocument.TransactionManager.StartTransaction();
        }

        Point2d p1, p2;
        Editor editor = acadDocument.Editor;
        {
          // The view is read only to get its UCS axes and its size, which is the fallback for a
          // flat cube.
          using (ViewTableRecord viewRecord = editor.GetCurrentView())
          {
            CoordinateSystem3d viewUcs = viewRecord.Ucs;
            // Maps points from the view UCS axes onto plain X and Y so the window corners can be
            // given to ZOOM.
            Matrix2d mapToWcs =
              Matrix2d.AlignCoordinateSystem(
                Point2d.Origin, new Vector2d(viewUcs.Xaxis.X, viewUcs.Xaxis.Y), new Vector2d(viewUcs.Yaxis.X, viewUcs.Yaxis.Y),
                Point2d.Origin, Vector2d.XAxis, Vector2d.YAxis);

            double cubeWidth = Math.Abs(boundingCube.Width);
            double cubeHeight = Math.Abs(boundingCube.Height);

            // A zero extent would make an empty window, so the current view size is used instead,
            // and 1 when that is zero too.
            if (0.0 == cubeHeight)
            {
              cubeHeight = viewRecord.Height;
            }
            if (0.0 == cubeHeight)
            {
              cubeHeight = 1;
            }

            if (0.0 == cubeWidth)
            {
              cubeWidth = viewRecord.Width;
            }
            if (0.0 == cubeWidth)
            {
              cubeWidth = 1;
            }

            // Dividing by the factor makes a factor of 2 halve the window, which zooms in; a
            // factor of 0.5 doubles it and zooms out.
            cubeHeight = cubeHeight / factor;
            cubeWidth = cubeWidth / factor;

            double cX = boundingCube.CenterPoint.X;
            double cY = boundingCube.CenterPoint.Y;

            // Example: a centre of (100,50), a width of 20 and a height of 10 with factor 1 give
            // corners (90,45) and (110,55) before the transform.
            p1 = new Point2d(cX - cubeWidth / 2.0, cY - cubeHeight / 2.0).TransformBy(mapToWcs);
            p2 = new Point2d(cX + cubeWidth / 2.0, cY + cubeHeight / 2.0).TransformBy(mapToWcs);
          }
        }

        if (null != acadTransaction)
        {
          // After a commit the field is set to null so the finally block does not abort a
          // transaction that was committed.
          acadTransaction.Commit();
          acadTransaction = null;
        }

        // Invariant culture keeps the decimal point a dot; a comma decimal separator would break
        // the point syntax on the command line.
        extentsCmd = string.Format(CultureInfo.InvariantCulture, "_ZOOM _w {0},{1} {2},{3}\n", p1.X, p1.Y, p2.X, p2.Y);
      }
      finally
      {
        // The nested finally releases the document lock even when aborting the transaction throws.
        try
        {
          if (null != acadTransaction)
          {
            acadTransaction.Abort();
          }
        }
        finally
        {
          if (null != locker)
          {
            locker.Dispose();
          }
        }
      }
      
      // Async zoom:

      try
      {
        // The command is queued and runs after this method returns, outside the lock and
        // transaction released above.
        acadDocument.SendStringToExecute(extentsCmd, false, true, true);
      }
      catch (TransactionAborted)
      {
      }
    }

    /// <summary>
    /// Splits the specified library path string into its contiguous single segments,
    /// returned as an array of non-empty strings, each of which is a plot library
    /// item name.
    /// </summary>
    /// <param name="fullPath">The library path to split, delimited by single
    /// backslashes; folder path names may not contain single backslashes.</param>
    /// <param name="firstIsRoot">When the method returns this parameter will be set to <c>true</c>
    /// is the input path argument leads with two backslashes, to represent a UNC path. In
    /// such a UNC path the first path element is the server name.</param>
    /// <returns>Array of strings representing the (non-empty) contiguous parts of the
    /// specified library path. </returns>
    /// <remarks>Folder names may not contain backslashes, whereas file names may contain
    /// backslashes, if escaping them with a leading slash.</remarks>
    public static string[] SplitLibraryPath(string fullPath, out bool firstIsRoot)
    {
      #region - Check preconditions -

      if (null == fullPath)
      {
        throw new ArgumentNullException("fullPath");
      }
      if (0 == fullPath.Length)
      {
        throw new ArgumentException("Parameter must not be an empty string", "fullPath");
      }

      #endregion

      firstIsRoot = false;
      
      // A leading double backslash marks the first segment as the root and is removed before
      // splitting.
      if (fullPath.StartsWith(@"\\", StringComparison.Ordinal))
      {
        firstIsRoot = true;
        fullPath = fullPath.Substring(2);
        if (string.IsNullOrEmpty(fullPath))
        {
          throw new ArgumentException("The input string must not contain 2 backslashes only", "fullPath");
        }
      }

      // A single leading backslash would give an empty first name, so it is refused.
      if (fullPath.StartsWith(@"\", StringComparison.Ordinal))
      {
        throw new ArgumentException("The input string must not start with a backslash", "fullPath");
      }

      List<string> parts = new List<string>();
      // Require that the backslash is not preceded by a slash, as specified by the
      // plotting library path.
      Regex matcher = new Regex(@"([^/]\\)", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.Singleline);
      MatchCollection occurrences = matcher.Matches(fullPath);
      int lastSplit = 0;
      foreach (Match occurence in occurrences)
      {
        int currentSplit = occurence.Index;
        // Include the character preceding the backslash in the part that is being saved; so update the index
        currentSplit++;
        // One is added to the match index so the kept part ends with the character just before the
        // separator.
        int currentLength = currentSplit - lastSplit;
        if (currentLength <= 0)
        {
          throw new ArgumentException("The input string contains at least one empty library item name", "fullPath");
        }

        string s = fullPath.Substring(lastSplit, currentLength);
        // Turns the escaped slash-backslash back into a plain backslash in the item name.
        s = s.Replace(@"/\", @"\"); // "/" doesn't need to be escaped apparently, but "\" needs
        parts.Add(s);
        // The next part starts right after the separator backslash.
        lastSplit = currentSplit + 1; // We need to start after the detected backslash!!
      }

      // The rest after the last separator is always added, even when it is empty; for example
      // "a\b\" gives "a", "b" and "".
      string sFinal = fullPath.Substring(lastSplit);
      sFinal = sFinal.Replace(@"/\", @"\");
      parts.Add(sFinal);

      return parts.ToArray();
    }

    #endregion

    #region - (private) verification methods -

    /// <summary>
    /// Verifies system domain-related data access operations.
    /// </summary>
    /// <param name="plotConnection">Plot connection to use.</param>
    /// <param name="requiredPrivileges">Array of required privileges each at least required on
    /// the instances of the domain tables used by the PlotLibrary class.</param>
    /// <param name="showErrorMessages">A flag indicating whether error messages are to be shown.</param>
    /// <returns><b>true</b> if the list limited access is acceptable; <b>false</b> otherwise.</returns>
    private static bool VerifySystemFeatureClasses(IPlotConnection plotConnection, PrivilegeType[] requiredPrivileges, bool showErrorMessages)
    {
      // Get the array of domain instances used by the PlotLibrary class:
      IEnumerable<Autodesk.Map.IM.Data.FeatureClass> featureClasses = plotConnection.GetPlotFeatureClasses(true);

      // Check necessary privileges on the system domain INSTANCES:
      string errorString = null;
      foreach (Autodesk.Map.IM.Data.FeatureClass fc in featureClasses)
      {
        // Stops at the first feature class that lacks the privileges and shows the message it
        // reports.
        if (!fc.IsDatabaseOperationAllowed(requiredPrivileges, out errorString))
        {
          if (showErrorMessages)
          {
            ShowError(errorString);
          }

          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Verifies system domain-related data access operations.
    /// </summary>
    /// <param name="plotConnection">Plot connection to use.</param>
    /// <param name="requiredPrivileges">Array of required privileges each at least required on
    /// the instances of the domain tables used by the PlotLibrary class.</param>
    /// <param name="showErrorMessages">A flag indicating whether error messages are to be shown.</param>
    /// <returns><b>true</b> if the list limited access is acceptable; <b>false</b> otherwise.</returns>
    private static bool VerifySystemDomain(IPlotConnection plotConnection, PrivilegeType[] requiredPrivileges, bool showErrorMessages)
    {
      // Get the array of domain instances used by the PlotLibrary class:
      IEnumerable<Autodesk.Map.IM.Data.Domain> domains = plotConnection.GetPlotDomains();

      // Check necessary privileges on the system domain INSTANCES:
      Autodesk.Map.IM.Data.DBTable animationOptionsDomain;
      string errorString = null;
      foreach (Autodesk.Map.IM.Data.Domain dm in domains)
      {
        // A new table object is made for each domain, and privileges are checked against it.
        animationOptionsDomain = new Autodesk.Map.IM.Data.DBTable(plotConnection.Connection, dm.Name);
        if (false == animationOptionsDomain.IsDatabaseOperationAllowed(requiredPrivileges, out errorString))
        {
          if (showErrorMessages)
          {
            ShowError(errorString);
          }

          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Method to generically verify that the application is still quiescent in case a command
    /// requests that.
    /// </summary>
    /// <param name="type">Type of the command instance whose prerequisite check is to be done.</param>
    /// <param name="activePlotConnection">Plot connection supposed to be used.</param>
    /// <param name="showErrorMessages">Indicates whether an error message is to be shown in
    /// case of an approval failure.</param>
    /// <returns><c>true</c> if the check passes; <c>false</c> if not.</returns>
    private static bool VerifyApplicationQuiescent(Type type, IPlotConnection activePlotConnection, bool showErrorMessages)
    {
      PltPrerequisiteQuiescentAttribute[] attrs =
        type.GetCustomAttributes(typeof(PltPrerequisiteQuiescentAttribute), true) as PltPrerequisiteQuiescentAttribute[];

      if (null == attrs || attrs.Length == 0)
      {
        return true; // Documented behaviour when custom attribute not found.
      }

      // Without a connected drawing there is nothing to be busy, so the check passes.
      PltAutoCadConnector plotDwgInstance = PltAutoCadConnector.GetCurrent(activePlotConnection);
      if (null == plotDwgInstance)
      {
        return true;
      }

      Document document = plotDwgInstance.ActiveDocument;
      // A drawing that is still running a command is not quiescent, so the plot command must not
      // start.
      if (null != document && false == document.Editor.IsQuiescent)
      {
        if (showErrorMessages)
        {
          ShowError(Resources.error_DwgCommandInProgressForCapturing);
        }
        return false;
      }

      return true;
    }

    /// <summary>
    /// Method to generically verify that the selected library node type is compliant with
    /// the specified prerequisite.
    /// </summary>
    /// <param name="type">Type of the command instance whose prerequisite check is to be done.</param>
    /// <param name="plotLibrary">The plot library instance associated with the the calling
    /// workspace controller instance, carrying the selection from the command.</param>
    /// <param name="showErrorMessages">Indicates whether an error message is to be shown in
    /// case of an approval failure.</param>
    /// <returns><c>true</c> if the check passes; <c>false</c> if not.</returns>
    private static bool VerifyNodeTypePrerequisite(Type type, PltPlotLibrary plotLibrary, bool showErrorMessages)
    {
      // Check the library node type:
      PltPrerequisiteNodeType[] attrs =
        type.GetCustomAttributes(typeof(PltPrerequisiteNodeType), true) as PltPrerequisiteNodeType[];

      if (null == attrs || attrs.Length == 0)
      {
        return true; // Documented behaviour when custom attribute not found.
      }

      // Verify selection:
      ICollection<PltTreeNode> selection = plotLibrary.SelectedItems;
      // When the attribute is present, an empty selection always fails, whatever node types it
      // names.
      if (null == selection || 0 == selection.Count)
      {
        if (showErrorMessages)
        {
          ShowError(Resources.Msg_AtLeastOnePlotItemRequired);
        }

        return false;
      }

      // Once a match is found for one selected node, we're done:
      foreach (PltTreeNode tn in selection)
      {
        Type libItemType = tn.PlotLibraryItem.GetType();
        foreach (PltPrerequisiteNodeType attr in attrs)
        {
          if (attr.NodeType.IsAssignableFrom(libItemType))
          {
            // ...but the item is compatible:
            return true;
          }
        }
      }

      if (showErrorMessages)
      {
        ShowError(Resources.Msg_IncorrectPlotLibraryItemTypeSelected);
      }

      return false;
    }

    /// <summary>
    /// Method to generically verify that the number of selected library nodes matches the
    /// prerequisite.
    /// </summary>
    /// <param name="type">Type of the command instance whose prerequisite check is to be done.</param>
    /// <param name="plotLibrary">The plot library instance associated with the the calling
    /// workspace controller instance, carrying the selection from the command.</param>
    /// <param name="showErrorMessages">Indicates whether an error message is to be shown in
    /// case of an approval failure.</param>
    /// <returns><c>true</c> if the check passes; <c>false</c> if not.</returns>
    private static bool VerifySelectedNodeCountPrerequisite(Type type, PltPlotLibrary plotLibrary, bool showErrorMessages)
    {
      // Check whether exactly one library node must be selected:
      PltPrerequisiteSingleNodeSelected[] attrs =
        type.GetCustomAttributes(typeof(PltPrerequisiteSingleNodeSelected), true) as PltPrerequisiteSingleNodeSelected[];

      if (null == attrs || attrs.Length == 0)
      {
        return true; // Documented behaviour when custom attribute not found.
      }

      ICollection<PltTreeNode> selection = plotLibrary.SelectedItems;
      // Exactly one node must be selected; both none and several fail.
      bool success = (null != selection && 1 == selection.Count);
      if (false == success && showErrorMessages)
      {
        ShowError(Resources.Msg_ExactlyOneSelectedPlotItemRequired);
      }

      return success;
    }

    /// <summary>
    /// Method to generically verify the given PltCommand type's prerequisites regarding the document
    /// that the rendering plug-in is supposed to use.
    /// </summary>
    /// <param name="type">Type of the command instance whose prerequisite check is to be done.</param>
    /// <param name="activePlotConnection">Plot connection supposed to be used.</param>
    /// <param name="showErrorMessages">Indicates whether an error message is to be shown in
    /// case of an approval failure.</param>
    /// <returns><c>true</c> if the check passes; <c>false</c> if not.</returns>
    private static bool VerifyOpenDocPrerequisites(Type type, IPlotConnection activePlotConnection, bool showErrorMessages)
    {
      object[] attrs = type.GetCustomAttributes(typeof(PltPrerequisiteOpenDocAttribute), true);
      bool noAttrsFound = (null == attrs || attrs.Length == 0);
      if (noAttrsFound)
      {
        return true; // Documented behaviour when custom attribute not found.
      }

      bool requiresModelSpace = false; // Initialized to a cheaper outcome state;
      bool requiresQuiescence = false;

      // The two requirements are merged over all attributes, and the loop stops early once both
      // are set.
      foreach (PltPrerequisiteOpenDocAttribute attrObject in attrs)
      {
        if (false == requiresQuiescence && attrObject.RequiresDocQuiescent)
        {
          requiresQuiescence = true;
          if (requiresModelSpace)
          {
            break; // Both conditions are TRUE
          }
        }

        if (false == requiresModelSpace && attrObject.RequiresModelSpace)
        {
          requiresModelSpace = true;
          if (requiresQuiescence)
          {
            break; // Both conditions are TRUE
          }
        }
      }

      PltAutoCadConnector plotDwgInstance = PltAutoCadConnector.GetCurrent(activePlotConnection);
      // Without a connected drawing the open document prerequisite cannot be met.
      if (null == plotDwgInstance)
      {
        if (showErrorMessages)
        {
          ShowError(Resources.error_FunctionNotStartable);
        }
        return false;
      }
      Document document = plotDwgInstance.ActiveDocument;
      if (null != document)
      {
        if (requiresQuiescence && false == document.Editor.IsQuiescent)
        {
          if (showErrorMessages)
          {
            ShowError(Resources.error_DwgCommandInProgressForCapturing);
          }
          return false;
        }

        if (requiresModelSpace)
        {
          try
          {
            if (false == plotDwgInstance.ModelSpaceActive)
            {
              // Model space is switched to only while the editor is idle; afterwards it is checked
              // again, so a switch that did not take effect still fails.
              if (document.Editor.IsQuiescent)
              {
                plotDwgInstance.SetModelSpaceActive();
              }
              if (false == plotDwgInstance.ModelSpaceActive)
              {
                if (showErrorMessages)
                {
                  ShowError(Resources.error_CannotSetModelSpaceActive);
                }
                return false;
              }
            }
          }
          catch (Exception ex)
          {
            PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, true);

            // No diagnozing from users required, we just try to fulfill prerequisites:
            handler.DirectOutput = false;
            // Unknown exceptions are passed on; known ones are treated as failing to activate
            // model space.
            if (false == handler.Handle(ex))
            {
              throw; // Unknown exception
            }

            if (showErrorMessages)
            {
              ShowError(Resources.error_CannotSetModelSpaceActive);
            }
            return false;
          }
        }

        return true;
      }

      // No current AutoCAD Document instance available!
      if (false == plotDwgInstance.ApplicationContext)
      {
        if (showErrorMessages)
        {
          ShowError(Resources.error_FunctionNotStartable);
        }
        return false;
      }

      // AutoCAD is running out of context - just go ahead and start the UI application:
      plotDwgInstance.OpenDocument();
      return true;
    }
    #endregion

    #region - (additional static members) -

    /// <summary>
    /// Cached results are kept per connection and command type; an entry is removed when its
    /// connection is invalidated.
    /// </summary>
    private static readonly Dictionary<IPlotConnection, Dictionary<Type, KeyValuePair<bool, PltMinPermissionAttribute>>> typePermissionsCache =
      new Dictionary<IPlotConnection, Dictionary<Type, KeyValuePair<bool, PltMinPermissionAttribute>>>();

    private static readonly object permissionCacheLock = new object();

    private static void HandleConnectionInvalidated(object sender, EventArgs e)
    {
      IPlotConnection plotConnection = (IPlotConnection)sender;
      lock (permissionCacheLock)
      {
        typePermissionsCache.Remove(plotConnection);
      }
      // Unsubscribes so an invalidated connection is no longer held by this static handler.
      plotConnection.Invalidated -= HandleConnectionInvalidated;
    }

    #endregion
  }
}
