/*
 * Menu handlers on the administrator main form that update label texts, empty feature data,
 * optimize database statistics, and clear, drop or initialize topologies. Most handlers read the
 * selected tree node's Tag, ask for Yes/No confirmation, and wrap the work in StateWorking and
 * StateReady. The work runs as the background job of a StatusForm, either through
 * GenericBackgroundJob or through a method taking an IStatusDisplay. Failures go to
 * HandleException with the menu item's text, and the exception dialog is shown only if that
 * returns false. Topology jobs pass the topology, a TopologyJob and an extra parameter through
 * SetParameters to PerformTopologyJob, which picks a routine by topology type and detaches the
 * MetaTablesLoaded handler while the job runs.
 */
namespace Autodesk.Map.IM.Administrator
{
  using System;
  using System.Diagnostics;
  using System.Globalization;
  using System.IO;
  using System.Windows.Forms;
  using log4net;

  using Autodesk.Map.IM.Data.Doc.Topologies;
  using Autodesk.Map.IM.Data.MetaData;
  using Autodesk.Map.IM.Data.Util;
  using Autodesk.Map.IM.Data;
  using SchematicsBO = Autodesk.Map.IM.Schematics.Core.BusinessObjects;
  using Autodesk.Map.IM.Config;
  using Autodesk.Map.IM.Forms.Desktop;
  using Autodesk.Map.IM.LogicalTopology.FeatureRules;
  using Autodesk.Map.IM.LRS.DataModel;
  using Autodesk.Map.IM.Forms;
using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;

  public partial class MainForm : TBTreeForm
  {
    #region Events

    #region Menu

    /// <summary>
    /// Runs UpdateLabelTexts on the selected feature class as a continuous-progress job after
    /// confirmation; if the node does not hold a FeatureClass, nothing happens.
    /// </summary>
    private void miUpdateLabelTextsInFeatureClass_Click(object sender, EventArgs e)
    {
      var metaFeatureClass = TbtTreeView.SelectedNode.Tag as FeatureClass;
      if (metaFeatureClass == null)
        return;
      // Any answer other than Yes, including closing the box, returns before StateWorking is
      // called, so no StateReady is needed on that path.
      if (MessageBox.Show(
        String.Format(Properties.Resources.MainFormUpdateAllTextsInFeatureClass, metaFeatureClass.Caption),
        ProductInfo.CurrentProductName,
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      try
      {
        StateWorking();
        // GenericBackgroundJob wraps the parameterless method so the status form can run it as its
        // job; the continuous form is used because no step count is set.
        var statusForm = StatusForm<object>.CreateContinuousForm(
          new GenericBackgroundJob(metaFeatureClass.UpdateLabelTexts, this).BackgroundJob);
        statusForm.Status = String.Format(Properties.Resources.MainFormUpdatingLabelTexts);
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        // HandleException gets the first chance, with the menu item's text as context; the generic
        // exception dialog appears only when it returns false.
        if (!ex.HandleException(Application, miUpdateLabelTextsInFeatureClass.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        // Sits in finally, so the working state set at the start of the try is ended on success
        // and on failure alike.
        StateReady();
      }
    }

    /// <summary>
    /// Like the other actions, an exception from emptying the topic is reported by this handler,
    /// and StateReady runs afterwards.
    /// </summary>
    private void miEmptyTopic_Click(object sender, EventArgs e)
    {
      // Empties the selected topic of its features after confirmation; the status line names the
      // topic.
      var metaTopic = TbtTreeView.SelectedNode.Tag as Topic;
      if (metaTopic == null)
        return;
      if (MessageBox.Show(
        String.Format(Properties.Resources.MainFormReallyClearTopicFromFeatures, metaTopic.Caption),
        ProductInfo.CurrentProductName,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      try
      {
        StateWorking();
        var statusForm = StatusForm<object>.CreateContinuousForm(
          new GenericBackgroundJob(metaTopic.Empty, this).BackgroundJob);
        statusForm.Status = String.Format(Properties.Resources.MainFormEmptyingTopic, metaTopic.Caption);
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miEmptyTopic.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Updates label texts for the selected topic only; miUpdateLabelTexts_Click does the same for
    /// every topic.
    /// </summary>
    private void miUpdateLabelTextsInTopic_Click(object sender, EventArgs e)
    {
      var metaTopic = TbtTreeView.SelectedNode.Tag as Topic;
      if (metaTopic == null)
        return;
      if (MessageBox.Show(
        String.Format(Properties.Resources.MainFormReallyUpdateAllLabelTextsInTopic, metaTopic.Caption),
        ProductInfo.CurrentProductName,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      try
      {
        StateWorking();
        var statusForm = StatusForm<object>.CreateContinuousForm(
          new GenericBackgroundJob(metaTopic.UpdateLabelTexts, this).BackgroundJob);
        statusForm.Status = String.Format(Properties.Resources.MainFormUpdatingLabelTextsInTopic, metaTopic.Caption);
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miUpdateLabelTextsInTopic.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Updates label texts for the whole document, one topic at a time, with a stepped progress bar
    /// driven by UpdateLabelTextsBackground.
    /// </summary>
    private void miUpdateLabelTexts_Click(object sender, EventArgs e)
    {

      if (MessageBox.Show(
            String.Format(Properties.Resources.MainFormReallyUpdateAllLabelTextsInTopobase, _document.Name),
            ProductInfo.CurrentProductName,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      // Called outside the try and after confirmation, so the finally block always pairs with it.
      StateWorking();
      try
      {
        var statusForm = new StatusForm<object>(UpdateLabelTextsBackground);
        // With the cancel button disabled and thread abort off, the loop ends by finishing, by the
        // user answering No after a database error, or by CancelRequested.
        statusForm.CancelButtonEnabled = false;
        statusForm.AbortThreadOnCancel = false;
        // One step per topic: with 4 topics, UpdateLabelTextsBackground calls PerformStep 4 times,
        // and the bar reaches 4 of 4 when the loop completes.
        statusForm.Maximum = Connection.Topics.Count;
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miUpdateLabelTexts.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Runs as the status form's job, walking Connection.Topics and updating each topic's label
    /// texts in turn.
    /// </summary>
    private void UpdateLabelTextsBackground(IStatusDisplay form, params object[] parameters)
    {
      foreach (var metaTopic in Connection.Topics)
      {
        try
        {
          form.Status = String.Format(Properties.Resources.MainFormUpdatingLabelTextsInTopic, metaTopic.Caption);
          metaTopic.UpdateLabelTexts();
        }
        catch (Autodesk.Map.IM.Exception.DbException.DatabaseException ex)
        {
          // A DatabaseException in one topic asks the user whether to go on, and only No ends the
          // run; exceptions of other types are not caught here.
          var dlgResult = MessageBox.Show(String.Format(Properties.Resources.ContinueAfterTopicFailureQuestion, metaTopic.Caption, ex.Message),
                 ProductInfo.CurrentProductName,
                 MessageBoxButtons.YesNo,
                 MessageBoxIcon.Warning);
          if (DialogResult.No == dlgResult)
            return;
        }
        finally
        {
          // Because this is in finally, a failed topic still counts as a step, and the bar steps
          // even before returning after No.
          form.PerformStep();
        }
        // Cancellation is checked only between topics, never in the middle of one.
        if (form.CancelRequested)
          return;
      }
    }

    /// <summary>
    /// Optimizes database statistics for the selected feature class; a view is refused with a
    /// message before any confirmation is asked.
    /// </summary>
    private void miAnalyzeTableAndComputeStatistics_Click(object sender, EventArgs e)
    {
      var metaTable = TbtTreeView.SelectedNode.Tag as FeatureClass;
      if (metaTable == null)
        return;
      if (metaTable.IsView())
      {
        MessageBox.Show(this, Properties.Resources.CannotOptimizeView, ProductInfo.CurrentProductName, MessageBoxButtons.OK);
        return;
      }
      string message = string.Format(Properties.Resources.MainFormReallyOptimizeDatabaseForFeatureClass, metaTable.Name);
      if (MessageBox.Show(this, message, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      try
      {
        StateWorking();
        var statusForm = StatusForm<object>.CreateContinuousForm(
          new GenericBackgroundJob(metaTable.OptimizeDatabase, this).BackgroundJob);
        statusForm.Status = String.Format(Properties.Resources.MainFormAnalyzingFeatureClass, metaTable.Caption);
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miAnalyzeTableAndComputeStatistics.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Whole-document variant that walks every feature class with a stepped bar sized to
    /// Connection.FeatureClasses.Count.
    /// </summary>
    private void miAnalyzeTableAndComputeStatisticsInTB_Click(object sender, EventArgs e)
    {
      string message = Properties.Resources.MainFormReallyOptimizeDatabaseForAllFeatureClasses;
      if (MessageBox.Show(this, message, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        return;

      StateWorking();
      try
      {
        var statusForm = new StatusForm<object>(AnalyzeTableAndComputeStatsInTbBackground);
        statusForm.CancelButtonEnabled = false;
        statusForm.AbortThreadOnCancel = false;
        statusForm.Maximum = Connection.FeatureClasses.Count;
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miAnalyzeTableAndComputeStatistics.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Same loop shape as UpdateLabelTextsBackground, but over feature classes and calling
    /// OptimizeDatabase.
    /// </summary>
    private void AnalyzeTableAndComputeStatsInTbBackground(IStatusDisplay status, params object[] parameters)
    {
      foreach (var metaTable in Connection.FeatureClasses)
      {
        status.Status = String.Format(CultureInfo.CurrentCulture, Properties.Resources.MainFormOptimizing, metaTable.Caption); 

        try
        {
          // A feature class whose table does not exist is skipped, yet PerformStep still counts
          // it, so the bar stays in line with Maximum.
          if (!metaTable.TableDoesNotExist)
            metaTable.OptimizeDatabase();
        }
        catch (Autodesk.Map.IM.Exception.DbException.DatabaseException ex)
        {
          var dlgResult = MessageBox.Show(String.Format(Properties.Resources.ContinueAfterFeatureClassFailureQuestion, metaTable.Caption, ex.Message),
                 ProductInfo.CurrentProductName,
                 MessageBoxButtons.YesNo,
                 MessageBoxIcon.Warning);
          if (DialogResult.No == dlgResult)
            return;
        }
        finally
        {
          status.PerformStep();
        }
        if (status.CancelRequested)
          return;
      }
    }

    /// <summary>
    /// Runs Connection.OptimizeDatabaseForImportantSystemTables; the confirmation text receives two
    /// newlines as its format arguments.
    /// </summary>
    private void miAnalyzeSystemTableAndComputeStatisticsInTB_Click(object sender, EventArgs e)
    {
      string message = String.Format(Properties.Resources.MainFormReallyOptimizeMostImportantTables, Environment.NewLine, Environment.NewLine);
      if (MessageBox.Show(this, message, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      StateWorking();
      try
      {
        // The cast picks the Create overload for a delegate taking an IStatusDisplay, so the
        // called method gets the status display and can report its own progress.
        var job = GenericBackgroundJob.Create((Action<IStatusDisplay>)Connection.OptimizeDatabaseForImportantSystemTables, this);

        // The using block disposes the status form once its dialog closes.
        using (StatusForm<object> statusForm = new StatusForm<object>(job))
          statusForm.ShowDialog(this);
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miAnalyzeSystemTableAndComputeStatisticsInTB.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Optimizes the whole database through Connection.OptimizeDatabase as one continuous job, with
    /// the document name in the status line.
    /// </summary>
    private void miGatherStatsForTopobase_Click(object sender, EventArgs e)
    {
      string message = String.Format(Properties.Resources.MainFormReallyOptimizeDatabaseForTopobase, _document.Name);
      if (MessageBox.Show(this, message, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      try
      {
        StateWorking();
        var statusForm = StatusForm<object>.CreateContinuousForm(
          new GenericBackgroundJob(Connection.OptimizeDatabase, this).BackgroundJob);
        statusForm.Status = String.Format(Properties.Resources.MainFormOptimizing, _document.Name);
        statusForm.ShowDialog();
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miGatherStatsForTopobase.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Removes all features from the document; as with the system-table job, Connection.Empty
    /// receives the status display through the cast delegate.
    /// </summary>
    private void miEmptyTB_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show(
        String.Format(Properties.Resources.MainFormReallyClearAllFeaturesFromTopobase, _document.Name),
        ProductInfo.CurrentProductName,
        MessageBoxButtons.YesNo,
        MessageBoxIcon.Warning) != DialogResult.Yes)
        return;
      try
      {
        StateWorking();
        using (var statusForm = StatusForm<object>.CreateContinuousForm(GenericBackgroundJob.Create((Action<IStatusDisplay>)Connection.Empty, this)))
        {
          statusForm.Status = Properties.Resources.MainFormEmptyingTopobase;
          statusForm.ShowDialog();
        }
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miEmptyTB.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Drops the selected topology. Any utility or schematics schema plan that uses it blocks the
    /// drop with an information message before confirmation is asked.
    /// </summary>
    private void miDropTopology_Click(object sender, EventArgs e)
    {
      try
      {
        // This is a direct cast, so a Tag of another type throws InvalidCastException, which the
        // outer catch handles.
        var topology = (Topology)TbtTreeView.SelectedNode.Tag;
        if (topology != null)
        {
          MetaDataList<Data.Utility> metaUtilities = topology.Connection.Utilities;
          foreach(var item in metaUtilities)
          {
            var value = item as Data.Utility;
            // Utilities are matched by topology ID, while schema plans below are matched with
            // Equals.
            if (value.Topology.ID == topology.ID)
            {
              MessageBox.Show(string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormUnableToDeleteTopology, value.Name), Autodesk.Map.IM.Administrator.Properties.Resources.DlgTitleDeleteTopology, MessageBoxButtons.OK, MessageBoxIcon.Information);
              return;
            }
          }

          var tSchemas = new SchematicsBO.SchemaPlanList<SchematicsBO.SchemaPlan>(topology.Connection);
          foreach (SchematicsBO.SchemaPlan tSchema in tSchemas)
          {
            if (tSchema.Topology.Equals(topology))
            {
              MessageBox.Show(string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormUnableToDeleteTopoSchema, tSchema.Name), Autodesk.Map.IM.Administrator.Properties.Resources.DlgTitleDeleteTopology, MessageBoxButtons.OK, MessageBoxIcon.Information);
              return;
            }
          }

          if (MessageBox.Show(
            String.Format(Properties.Resources.MainFormReallyDropTopology, topology.Name),
            ProductInfo.CurrentProductName,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning) != DialogResult.Yes)
            return;
          StateWorking();
          try
          {
            // The first pass clears the topology with a stepped, cancellable bar; the drop runs
            // afterwards in either case.
            var statusForm = new StatusForm<object>(PerformTopologyJob);
            statusForm.Type = ProgressBarType.ProgressBar;
            statusForm.CancelButtonEnabled = true;
            statusForm.SetParameters(topology, TopologyJob.Clear, null);
            try
            {
              statusForm.ShowDialog();
            }
            catch (StatusFormException sfEx)
            {
              // Only StatusFormException is swallowed here; any other exception from the clear
              // step skips the drop and reaches the outer catch.
              logger.Error("Error while clearing topology before dropping, will continue.", sfEx);
              // if clearing fails still drop topology
            }
            // This is a new form, so the parameters are set again, this time with
            // TopologyJob.Drop.
            statusForm = StatusForm<object>.CreateContinuousForm(new Forms.Desktop.BackgroundJob<object>(PerformTopologyJob));
            statusForm.SetParameters(topology, TopologyJob.Drop, null);
            statusForm.Status = String.Format(Properties.Resources.MainFormDroppingTopology, topology.Name);
            statusForm.ShowDialog();
          }
          finally
          {
            // Whether the drop succeeds or fails, the metadata handler runs and the tree is
            // rebuilt from current metadata.
            StateReady();
            MetaTablesLoaded(this, EventArgs.Empty);
            UpdateTBTree(true);
          }
        }
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miDropTology.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
    }

    /// <summary>
    /// Clears, but does not drop, the selected topology with a continuous progress bar, then
    /// selects its node again in the rebuilt tree.
    /// </summary>
    private void miDeleteTopology_Click(object sender, EventArgs e)
    {
      try
      {
        // StateWorking is called here and again after confirmation. If the user declines, the
        // outer finally block still calls StateReady.
        StateWorking();
        var topology = (Topology)TbtTreeView.SelectedNode.Tag;
        if (topology != null)
        {
          if (MessageBox.Show(
            String.Format(Properties.Resources.MainFormReallyClearTopology, topology.Name),
            ProductInfo.CurrentProductName,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Warning) != DialogResult.Yes)
            return;
          StateWorking();
          try
          {
            var statusForm = new StatusForm<object>(PerformTopologyJob);
            statusForm.Type = ProgressBarType.ContinuousProgressBar;
            statusForm.SetParameters(topology, TopologyJob.Clear, null);
            statusForm.ShowDialog();
          }
          finally
          {
            StateReady();
            MetaTablesLoaded(this, EventArgs.Empty);
            UpdateTBTree(true);
            // Re-locate this node after UpdateTBTree
            FindObject(TopologiesNode, topology);
          }
        }
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miDeleteTopology.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
      finally
      {
        StateReady();
      }
    }

    /// <summary>
    /// Initializes the selected topology; an area topology gets an options dialog whose instance
    /// goes to the job, and other types get a Yes/No confirmation.
    /// </summary>
    private void miInitTopology_Click(object sender, EventArgs e)
    {
      try
      {
        var topology = (Topology)TbtTreeView.SelectedNode.Tag;
        if (topology != null)
        {
          bool doIt;
          // Int32.MinValue marks that no centroid count was taken; only a real count, zero or
          // more, enables the centroid message later.
          long countBeforeCentroidation = Int32.MinValue;
          object additionalParameter;
          switch (topology.Type)
          {
            case TopologyType.Area:
              var areaTopology = (AreaTopology)topology;
              var dlg = new InitAreaTopologyForm(areaTopology);
              doIt = (dlg.ShowDialog() == DialogResult.OK);
              // The dialog object itself is the extra parameter, and PerformAreaTopologyJob casts
              // it back to read the chosen options.
              additionalParameter = dlg;
              if (doIt && dlg.CreateCentroidsAutomatically)
                  countBeforeCentroidation = areaTopology.CentroidClass.GetFeatureCount();
              break;
            default:
              doIt = MessageBox.Show(
                          String.Format(Properties.Resources.MainFormReallyInitializeTopology, topology.Name),
                          ProductInfo.CurrentProductName,
                          MessageBoxButtons.YesNo,
                          MessageBoxIcon.Warning) == DialogResult.Yes;
              additionalParameter = null;
              break;
          }
          if (doIt)
          {
            StateWorking();
            bool abortedByUser;
            try
            {
              var statusForm = new StatusForm<object>(PerformTopologyJob);
              statusForm.Type = ProgressBarType.ProgressBar;
              statusForm.SetParameters(topology, TopologyJob.Init, additionalParameter);
              statusForm.CancelButtonEnabled = false; // We don't want the initialization to be aborted!
              // Only a DialogResult of Abort counts as a user abort; any other result goes on to
              // report success or failure.
              abortedByUser = (statusForm.ShowDialog() == DialogResult.Abort);
            }
            finally
            {
              StateReady();
              MetaTablesLoaded(this, EventArgs.Empty);
              UpdateTBTree(true);
              // Re-locate this node after UpdateTBTree
              FindObject(TopologiesNode, topology);
            }
            if (!abortedByUser)
            {
              string text;
              // Example: 120 centroids before and 150 after produce a message that 30 centroids
              // were created. This line is added only for an area topology that counted centroids
              // and is now initialized.
              if (topology.Type == TopologyType.Area && countBeforeCentroidation >= 0 && topology.Initialized)
              {
                  long countAfterCentroidation = ((AreaTopology)topology).CentroidClass.GetFeatureCount();
                  text = String.Format(Properties.Resources.TopologyInitialized, topology.Name) + Environment.NewLine + String.Format(NumberFormatInfo.CurrentInfo, Properties.Resources.XCentroidsHaveBeenCreated, countAfterCentroidation - countBeforeCentroidation);
              }
              else
              {
                  // Otherwise the message depends on topology.Initialized alone.
                  text = topology.Initialized ? String.Format(Properties.Resources.TopologyInitialized, topology.Name) : String.Format(Properties.Resources.TopologyInitializationFailed, topology.Name);
              }
              MessageBox.Show(text, ProductInfo.CurrentProductName);
            }
            else
              MessageBox.Show(Properties.Resources.InitAbortedByUser, String.Format(Properties.Resources.MainFormInitialization, topology.Name));
          }
        }
      }
      catch (Exception ex)
      {
        if (!ex.HandleException(Application, miInitTopology.Text))
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
      }
    }

    /// <summary>
    /// Job entry point for every topology status form; parameters must arrive as topology,
    /// TopologyJob and extra parameter, in the order SetParameters gives them.
    /// </summary>
    internal void PerformTopologyJob(Autodesk.Map.IM.Data.Util.IStatusDisplay form, params object[] parameters)
    {
      var topology = (Topology)parameters[0];
      var job = (TopologyJob)parameters[1];
      var additionalParameter = parameters[2];
      try
      {
        // The handler is detached during the job and reattached in finally, then called once
        // directly; metadata reloads during the job do not trigger it, and the refresh happens
        // once afterwards.
        Connection.MetaTablesLoaded -= MetaTablesLoaded;
        switch (topology.Type)
        {
          case TopologyType.Area:
            PerformAreaTopologyJob((AreaTopology)topology, job, additionalParameter, form);
            break;
          case TopologyType.Logical:
            PerformLogicalTopologyJob((LogicalTopology)topology, job, additionalParameter, form);
            break;
          default:
            // Topology types other than Area and Logical throw NotImplementedException.
            throw new NotImplementedException();
        }
      }
      finally
      {
        Connection.MetaTablesLoaded += MetaTablesLoaded;
        MetaTablesLoaded(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Runs Clear, Drop or Init against an AreaTopology.Maintainance instance, which the using
    /// block disposes after the job.
    /// </summary>
    private void PerformAreaTopologyJob(AreaTopology topology, TopologyJob job, object additionalParameter, IStatusDisplay status)
    {
      using (var analysis = new Autodesk.Map.IM.AreaTopology.Maintainance(Connection))
      {
        switch (job)
        {
          case TopologyJob.Clear: analysis .ClearTopology(topology, status); break;
          // Drop is given no status display, which matches the continuous form used for it.
          case TopologyJob.Drop: analysis.DropTopology(topology); break;
          case TopologyJob.Init:
            var dlg = (InitAreaTopologyForm)additionalParameter;
            // The dialog's options are passed straight through; a non-null error log means there
            // is output to save.
            var errorLog = analysis.InitializeTopology(topology, dlg.CreateCentroidsAutomatically, dlg.UseSqlLoader, dlg.WriteErrorLog, status);
            if (errorLog != null)
            {
                // Example: a topology named Parcels writes Parcels.log in
                // Application.LogDirectory, and File.WriteAllText overwrites any earlier file of
                // that name.
                string logFileName = topology.Name + ".log";
                string file = Path.Combine(Application.LogDirectory, logFileName);
                file = Path.GetFullPath(file);
                File.WriteAllText(file, errorLog.ToString());
                // UseShellExecute opens the log with the program the shell associates with the
                // file, and ErrorDialog shows an error dialog if it cannot be opened.
                var psi = new ProcessStartInfo(file);
                psi.UseShellExecute = true;
                psi.ErrorDialog = true;
                Process.Start(psi);
            }
            break;
          // Job values other than Clear, Drop and Init throw NotSupportedException.
          default: throw new NotSupportedException();
        }
      }
    }

    #endregion
    #endregion
  }
}
