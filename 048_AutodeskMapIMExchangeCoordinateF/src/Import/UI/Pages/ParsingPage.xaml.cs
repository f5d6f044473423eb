/*
 * Parses the coordinate files, checks that the points can be distributed and shows the parsed
 * points in a sortable list. PerformAutomaticTask forwards the importer's Log event into the
 * page's log while parsing. It turns parse and definition errors into a Failed result, and queues
 * the point list onto the dispatcher only when parsing and the distribution check succeed. The
 * semantic validation blocks the wizard when no point can be distributed. The refresh button
 * resets the cancel request and reruns the same task. Column sorting works the same way as on the
 * importing page, keeping the last header and direction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI.Pages
{
    using Exception = System.Exception;
  /// <summary>
  /// Interaction logic for ParsingPage.xaml
  /// </summary>
  public partial class ParsingPage
  {
    public ParsingPage()
    {
      InitializeComponent();
      Unloaded += ParsingPage_Unloaded;
    }

    void ParsingPage_Unloaded(object sender, RoutedEventArgs e)
    {
      try
      {
        // If page was left by cancel
        if (IsCancelSupported && !IsAutomaticTaskFinished)
        {
          // Exceptions here are shown in a dialog rather than thrown out of the Unloaded event.
          StatusDisplay.RequestCancel();
        }

        // Detaching the list drops the view's reference to the parsed points when the page is
        // left.
        lvParsedPoints.ItemsSource = null;
      }
      catch (Exception ex)
      {
        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }
    }

    #region AutomaticPage

    public override void InitUI()
    {
      base.InitUI();
      IsCancelSupported = true;
    }

    /// <summary>
    /// Checks for semantical errors. The following checks are done:
    /// - At least one point could be distributed. If no point can be distributed, the next steps make no sense.
    /// </summary>
    /// <param name="validationErrors">List of errors.</param>
    /// <param name="validationWarnings">List of warnings.</param>
    protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
    {
      // Check for distributable points
      if (!ImportDataObject.Importer.HasDistributablePoints)
      {
        // A run in which not a single point could be distributed becomes a validation error, not a
        // warning.
        validationErrors.Add(Properties.Resources.NoDistributablePoints);
      }
    }

    public override TaskResult PerformAutomaticTask(object dataContext, IStatusDisplay status)
    {
      ImportDataObject importDataObject = dataContext as ImportDataObject;

      if (importDataObject == null)
      {
        // A data context of any other type fails before anything is parsed.
        return TaskResult.Failed;
      }

      status.Value = status.Minimum;
      // One step per file plus one, and one step is taken before parsing begins; three files give
      // a maximum of four.
      status.Maximum = importDataObject.Importer.Files.Count + 1;
      status.PerformStep();

      // Clears the page's log, not the importer's messages.
      ClearLogMessages();

      try
      {
        // Forward the Log event of the exchange to the local Logging mechnaism.
        importDataObject.Importer.Log += AddLogMessage;

        // Parse files and distribute points
        var nrParsedPoints = importDataObject.Importer.Parse(status);

        // If the distribution check fails, the points are not shown and the step is Failed.
        if (!importDataObject.Importer.CheckDistribution(status))
        {
          AddLogMessage(Properties.Resources.LogTextDistributionConfigurationError, LogMessageType.Error);
          return TaskResult.Failed;
        }

        // Output line with number of points that have been added
        if (nrParsedPoints < importDataObject.Importer.Writer.Points.Count)
        {
          AddLogMessage(string.Format(System.Globalization.CultureInfo.CurrentCulture,
            Properties.Resources.LogTextNPointsHaveBeenAdded,
            importDataObject.Importer.Writer.Points.Count - nrParsedPoints),
            LogMessageType.Log);
        }
      }
      catch (Exception ex)
      {
        // Only ParseException and FormatDefinitionException are logged and turned into Failed; any
        // other exception is rethrown with its stack intact.
        if (!HandleException(ex))
        {
          throw;
        }
        return TaskResult.Failed;
      }
      finally
      {
        importDataObject.Importer.Log -= AddLogMessage;
      }

      // Reached only when parsing and the distribution check both succeeded.
      ShowPointsAsync(importDataObject.Importer.Writer.Points);

      // Undistributable points do not stop the wizard; they give SucceedWithWarning and their
      // count is logged.
      if (importDataObject.Importer.HasNotDistributablePoints)
      {
        status.Status = Properties.Resources.ProgressTextParsingFilesStepFinishedWithWarnings;
        AddLogMessage(
          string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.LogTextNPointsCanNotBeDistributed,
          importDataObject.Importer.NotDistributablePoints.Count),
          LogMessageType.Warning);
        return TaskResult.SucceedWithWarning;
      }
      else
      {
        status.Status = Properties.Resources.ProgressTextParsingFilesStepFinished;
        AddLogMessage(Properties.Resources.ProgressTextParsingFilesStepFinished, LogMessageType.Log);
        return TaskResult.Success;
      }
    }

    #endregion
    #region Private Console Output

    public ImportDataObject ImportDataObject
    {
      get
      {
        return ((ImportDataObject)DataContext);
      }
    }

    /// <summary>
    /// Returns true when the exception was recognised and logged, and false for the caller to
    /// rethrow.
    /// </summary>
    private bool HandleException(System.Exception ex)
    {
      if (ex is ParseException)
      {
        var pe = ex as ParseException;
        AddLogMessage(Properties.Resources.ProgressTextParsingFilesStepFailed, LogMessageType.Error);
        AddLogMessage(pe.Message, LogMessageType.Error);
      }
      else if (ex is FormatDefinitionException)
      {
        AddLogMessage(Properties.Resources.ProgressTextParsingDefinitionStepFailed, LogMessageType.Error);
      }
      else
      {
        return false;
      }
      return true;
    }

    private void ShowPointsAsync(List<Common.Point> points)
    {
      Dispatcher.BeginInvoke(DispatcherPriority.Normal,
        (GenericDelegate)(() =>
                          {
                            lvParsedPoints.ItemsSource = points;
                            var dataView = CollectionViewSource.GetDefaultView(lvParsedPoints.ItemsSource);

                            if (dataView == null)
                            {
                              return;
                            }

                            // List<T> raises no change notifications, so Refresh rebuilds the view
                            // when a rerun assigns a list whose contents have changed.
                            dataView.Refresh();

                          }));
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

    private void btnRefresh_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // A cancel left over from an earlier run would otherwise apply to the rerun.
        StatusDisplay.ResetCancelRequest();

        // The result is discarded; the rerun shows its outcome only through the status display,
        // the log and the point list.
        PerformAutomaticTask(DataContext, StatusDisplay);
      }
      catch (Exception ex)
      {
        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }
    }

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

      if (headerClicked.Role == GridViewColumnHeaderRole.Padding)
      {
        return;
      }

      ListSortDirection direction;
      // A newly clicked header starts Ascending; clicking the same header again flips the last
      // direction.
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
        // GetDefaultView gives null while ItemsSource is null, for example after the page was
        // unloaded.
        ICollectionView dataView = CollectionViewSource.GetDefaultView(lvParsedPoints.ItemsSource);

        if (dataView == null)
        {
            return;
        }

      // Cleared first, so only one column drives the sort at a time.
      dataView.SortDescriptions.Clear();
      var sortDescription = new SortDescription(sortBy, direction);
      dataView.SortDescriptions.Add(sortDescription);
      dataView.Refresh();
    }
    #endregion
  }
}
