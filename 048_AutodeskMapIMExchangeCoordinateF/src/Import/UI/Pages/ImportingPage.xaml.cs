/*
 * Writes the parsed coordinate points into the database inside one transaction, then lets the user
 * save the points that could not be distributed and a log of the run. PerformAutomaticTask
 * forwards the importer's Log event into the page's log for the length of the write. It commits or
 * rolls back, then queues an update of the error list and save buttons onto the dispatcher. Both
 * save handlers use getSaveFileDialog, which proposes a name built from the first imported file,
 * and then try to open the file they wrote. Clicking a column header sorts the error list; the
 * last header and direction are kept so a repeated click flips the order.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Windows;
using System.Windows.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI.Pages
{
    using Exception = System.Exception;
  /// <summary>
  /// Interaction logic for ImportingPage.xaml
  /// </summary>
  public partial class ImportingPage
  {
    public ImportingPage()
    {
      InitializeComponent();
      // Subscribed so that leaving the page while the write is still running asks it to stop.
      Unloaded += ImportingPage_Unloaded;
    }

    void ImportingPage_Unloaded(object sender, RoutedEventArgs e)
    {
      try
      {
        //if page was left by cancel
        if (IsCancelSupported && !IsAutomaticTaskFinished)
        {
          // Exceptions here are shown in a dialog rather than thrown out of the Unloaded event.
          StatusDisplay.RequestCancel();
        }
      }
      catch (Exception ex)
      {
        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }
    }

    public ImportDataObject ImportDataObject
    {
      get
      {
        // A DataContext of another type makes this cast throw; a null DataContext gives null,
        // which the save handlers check for.
        return ((ImportDataObject)DataContext);
      }
    }

    #region AutomaticPage

    public override void InitUI()
    {
      base.InitUI();
      IsCancelSupported = true;

      // The Cancel button reads Close while this page is shown; CleanUpUI puts the Cancel label
      // back.
      Controller.RenameButton("CancelButton", Properties.Resources.ButtonClose);
    }

    public override void CleanUpUI()
    {
      base.CleanUpUI();
      Controller.RenameButton("CancelButton", Properties.Resources.ButtonCancel);
    }

    public override TaskResult PerformAutomaticTask(object dataContext, IStatusDisplay status)
    {
      ImportDataObject importDataObject = dataContext as ImportDataObject;
      if (importDataObject == null)
      {
        // A data context of any other type fails at once, before any transaction is opened.
        return TaskResult.Failed;
      }

      status.Value = status.Minimum;
      // The progress range is sized to the number of points the writer holds.
      status.Maximum = importDataObject.Importer.Writer.Points.Count;
      // Messages already held by the importer are cleared before the write, so the saved log file
      // reflects this run.
      importDataObject.Importer.ClearLogMessages();

      try
      {
        // forward the Log event of the exchange to the local Logging mechnaism.
        importDataObject.Importer.Log += AddLogMessage;

        // Unlimit draw for this map during transaction
        using (var burst = importDataObject.Importer.Document.Map.InitiateDrawBurst())
        {
          Autodesk.Map.IM.Data.Provider.Transaction transaction = null;
          // These two flags drive the finally block. The transaction is committed only once
          // WriteToDB has returned and is rolled back otherwise. An error from Commit or Rollback
          // is swallowed only while an exception from the write is already propagating, so the
          // original exception is not hidden.
          bool succeeded = false;
          bool failed = false;
          try
          {
            transaction = importDataObject.Importer.Document.Connection.BeginTransaction();
            importDataObject.Importer.WriteToDB(status);
            succeeded = true;
          }
          catch
          {
            // Set before rethrowing so the finally block knows an exception is already in flight.
            failed = true;
            throw;
          }
          finally
          {
            // Stays null if BeginTransaction itself threw; then there is nothing to end.
            if (transaction != null)
            {
              try
              {
                if (succeeded)
                {
                  transaction.Commit();
                }
                else
                {
                  transaction.Rollback();
                }
                // Dispose is reached only if Commit or Rollback did not throw.
                transaction.Dispose();
              }
              catch
              {
                // A Commit or Rollback failure after a successful write is rethrown; after a
                // failed write it is dropped in favour of the write's exception.
                if (!failed)
                {
                  throw;
                }
              }
            }
          }
        }

        // Runs after the draw burst and the transaction have ended, whether or not a cancel was
        // requested.
        ShowErrorPointsAsync(importDataObject.Importer);
        // A cancel is checked only after the transaction has ended, so if WriteToDB returned
        // normally its work has already been committed.
        if (!status.CancelRequested)
        {
          // Any point left undistributed makes the step Failed, even though the transaction was
          // committed.
          if (importDataObject.Importer.NotDistributedPoints.Count > 0)
          {
            status.Status = Properties.Resources.ProgressTextImportingFilesStepFinishedWithErrors;
            AddLogMessage(Properties.Resources.ProgressTextImportingFilesStepFinishedWithErrors, LogMessageType.Log);
            return TaskResult.Failed;
          }
          status.Status = Properties.Resources.ProgressTextImportingFilesStepFinished;
          AddLogMessage(Properties.Resources.ProgressTextImportingFilesStepFinished, LogMessageType.Log);
          return TaskResult.Success;
        }
        status.Status = Properties.Resources.ProgressTextImportingFilesStepCancelled;
        AddLogMessage(Properties.Resources.ProgressTextImportingFilesStepCancelled, LogMessageType.Log);
        return TaskResult.Cancelled;
      }
      finally
      {
        // Unsubscribing in finally keeps repeated runs from stacking handlers on the importer's
        // event.
        importDataObject.Importer.Log -= AddLogMessage;
      }
    }

    private void ShowErrorPointsAsync(Importer importer)
    {
      // The UI update is queued on the page's dispatcher, so the controls are touched only on
      // their own thread; this call does not wait for it.
      Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
        (GenericDelegate)(() =>
                          {
                            lvErrorLines.ItemsSource = importer.NotDistributedPoints;
                            btnSaveErrFile.IsEnabled = importer.HasNotDistributedPoints;
                            // The log button becomes usable only after a write that finished
                            // without an exception.
                            btnSaveLogFile.IsEnabled = true;
                          }));
    }

    #endregion

    #region dialog fixes
    /// <summary>
    /// Writes each distinct source line of the undistributed points once, in first-seen order; two
    /// points from the same line produce one output line.
    /// </summary>
    private void btnSaveErrFile_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (ImportDataObject == null)
        {
          return;
        }
        var dialog = getSaveFileDialog(ImportDataObject.Importer.Files, Properties.Resources.FileSaveDialogErrFilter, Properties.Resources.FileSaveDialogErrExtension);

        var result = dialog.ShowDialog();
        // ShowDialog returns a nullable bool, and only an explicit true goes on to write.
        if (result.HasValue && result.Value)
        {
          var fileInfo = new FileInfo(dialog.FileName);
          try
          {

            using (var file = fileInfo.CreateText())
            {
              var exportedLine=new System.Collections.Generic.List<string>();
              foreach (Common.Point point in ImportDataObject.Importer.NotDistributedPoints)
              {
                  // Duplicates are detected by exact string equality.
                  if (!exportedLine.Contains(point.Line))
                  {
                      file.WriteLine(point.Line);
                      exportedLine.Add(point.Line);
                    }
              }
            }

            // Open the file
            try
            {
              // Tries the application associated with the extension first, then the TextEditor
              // resource program, then reports that neither could open it.
              System.Diagnostics.Process.Start(fileInfo.FullName);
            }
            catch (System.ComponentModel.Win32Exception)
            {
              //if there is no application associated with the file extension -> open the file using the text editor
              try
              {
                System.Diagnostics.Process.Start(Properties.Resources.TextEditor, fileInfo.FullName);
              }
              catch (System.ComponentModel.Win32Exception)
              {
                MessageBox.Show(
                  string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.NoAssociatedApplicationForFileExtension, fileInfo.Extension),
                  Properties.Resources.Title, MessageBoxButton.OK,
                  MessageBoxImage.Error, MessageBoxResult.OK);
              }
            }
          }
          catch (IOException ex)
          {
            // Only IOException from creating or writing the file is shown here; anything else
            // reaches the outer handler.
            MessageBox.Show(ex.Message, Properties.Resources.Title, MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }

    }

    /// <summary>
    /// The log file contains, in order, the current time, the imported file paths, the definition
    /// file path and one line per key of the importer's LogMessages.
    /// </summary>
    private void btnSaveLogFile_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        if (ImportDataObject == null)
        {
          return;
        }
        var dialog = getSaveFileDialog(ImportDataObject.Importer.Files, Properties.Resources.FileSaveDialogLogFilter, Properties.Resources.FileSaveDialogLogExtension);

        var result = dialog.ShowDialog();
        if (result.HasValue && result.Value)
        {
          var fileInfo  = new FileInfo(dialog.FileName);
          try
          {

            using (var file = fileInfo.CreateText())
            {
              // DateTime.Now is written with current-culture formatting.
              file.WriteLine(DateTime.Now);
              file.WriteLine();
              file.WriteLine(Properties.Resources.LogFileCoordinateFilesImported);
              foreach (var file2Import in ImportDataObject.Importer.Files)
              {
                file.WriteLine(file2Import.FullName);
              }
              file.WriteLine();
              file.WriteLine(Properties.Resources.LogFileDefinitionFileUsed);
              file.WriteLine(ImportDataObject.Importer.DefinitionFile.FullName);
              file.WriteLine();

              foreach (string message in ImportDataObject.Importer.LogMessages.Keys)
              {
                file.WriteLine(message);
              }
            }

            // Open the file
            try
            {
              System.Diagnostics.Process.Start(fileInfo.FullName);
            }
            catch (System.ComponentModel.Win32Exception)
            {
              //if there is no application associated with the file extension -> open the file using the text editor
              try
              {
                System.Diagnostics.Process.Start(Properties.Resources.TextEditor, fileInfo.FullName);
              }
              catch (System.ComponentModel.Win32Exception)
              {
                MessageBox.Show(
                  string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.NoAssociatedApplicationForFileExtension, fileInfo.Extension),
                  Properties.Resources.Title, MessageBoxButton.OK,
                  MessageBoxImage.Error, MessageBoxResult.OK);
              }
            }
          }
          catch (IOException ex)
          {
            MessageBox.Show(ex.Message, Properties.Resources.Title, MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }

    }

    private static Microsoft.Win32.SaveFileDialog getSaveFileDialog(System.Collections.Generic.IList<FileInfo> files, string filter, string extension)
    {
      var dialog = new Microsoft.Win32.SaveFileDialog { Title = Properties.Resources.Title };

      dialog.Filter = filter;

      FileInfo firstFile;

      if (files.Count == 0)
      {
        // With no imported files there is no name to propose, and null is returned instead of a
        // dialog.
        return null;
      }

      firstFile = files[0];

      // Only the trailing extension of the name is swapped; a name without one gets the new extension.
      string newFileName = System.IO.Path.ChangeExtension(firstFile.Name, extension);
      // For example, a first file "survey.csv" with extension "err" gives "survey.err".
      dialog.FileName = newFileName;
      // InitialDirectory is set only when the first file's directory is available.
      if (firstFile.Directory != null)
      {
        dialog.InitialDirectory = firstFile.Directory.FullName;
      }
      return dialog;
    }
    #endregion

    #region listview sorting
    /// <summary>
    /// Last direction
    /// </summary>
    private ListSortDirection _lastDirection = ListSortDirection.Ascending;

    /// <summary>
    /// Last header clicked
    /// </summary>
    private GridViewColumnHeader _lastHeaderClicked;

    /// <summary>
    /// Column sorting
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
    {
      // Clicks whose OriginalSource is not a column header are ignored.
      GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
      if (headerClicked == null)
      {
        return;
      }

      // The padding header fills the space to the right of the last column and has no column to
      // sort.
      if (headerClicked.Role == GridViewColumnHeaderRole.Padding)
      {
        return;
      }

      ListSortDirection direction;
      // A newly clicked header starts Ascending; clicking the same header again flips the last
      // direction, so Ascending then Descending then Ascending.
      if (headerClicked != _lastHeaderClicked)
      {
        direction = ListSortDirection.Ascending;
      }
      else
      {
        direction = _lastDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
      }

      // Only columns with a DisplayMemberBinding path are sorted; other columns still get the
      // arrow template.
      var columnBinding = headerClicked.Column.DisplayMemberBinding as Binding;

      if (columnBinding != null && columnBinding.Path != null && columnBinding.Path.Path != null)
      {
        string sortBy = columnBinding.Path.Path;

        Sort(sortBy, direction);
      }
      if (direction == ListSortDirection.Ascending)
      {
        headerClicked.Column.HeaderTemplate =
            Resources["HeaderTemplateArrowUp"] as DataTemplate;
      }
      else
      {
        headerClicked.Column.HeaderTemplate =
            Resources["HeaderTemplateArrowDown"] as DataTemplate;
      }

      // Remove arrow from previously sorted header
      if (_lastHeaderClicked != null && !ReferenceEquals(_lastHeaderClicked, headerClicked))
      {
          _lastHeaderClicked.Column.HeaderTemplate = null;
      }

      _lastHeaderClicked = headerClicked;
      _lastDirection = direction;
    }

    private void Sort(string sortBy, ListSortDirection direction)
    {
        // GetDefaultView gives null while ItemsSource is still null, before any error points have
        // been shown.
        ICollectionView dataView = CollectionViewSource.GetDefaultView(lvErrorLines.ItemsSource);

        if (dataView == null)
        {
            return;
        }

      // Cleared first, so only one column drives the sort at a time.
      dataView.SortDescriptions.Clear();
      var sd = new SortDescription(sortBy, direction);
      dataView.SortDescriptions.Add(sd);
      dataView.Refresh();
    }
    #endregion

  }
}
