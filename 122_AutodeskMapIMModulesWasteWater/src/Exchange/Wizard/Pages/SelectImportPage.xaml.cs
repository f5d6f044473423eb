using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
  public partial class SelectImportPage : WasteWaterImportBasePage
  {
    private bool selectedJobComboboxUpdating;

    /// <summary>
    /// Create a new instance
    /// </summary>
    public SelectImportPage()
    {
      InitializeComponent();

      Loaded += SelectImportPage_Loaded;
      Unloaded += SelectImportPage_Unloaded;
    }

    protected override void InitUIWasteWaterImportBasePage()
    {
      base.InitUIWasteWaterImportBasePage();

      // The page's forward navigation depends on this handler, so a wizard without a NextButton
      // fails at UI init instead of navigating unchecked.
      if (Controller.GetButton("NextButton") is Autodesk.Map.IM.Forms.WpfControls.Navigation.NavigationButton nextButton)
      {
        nextButton.Click += NextButton_Click;
      }
      else
      {
        throw new InvalidOperationException("No next button defined in the wastewater import wizard");
      }

    }

    protected override void CleanUpUIWasteWaterImportBasePage()
    {
      // This detaches the same handler that was attached in InitUIWasteWaterImportBasePage.
      if (Controller.GetButton("NextButton") is Autodesk.Map.IM.Forms.WpfControls.Navigation.NavigationButton nextButton)
      {
        nextButton.Click -= NextButton_Click;
      }
      else
      {
        throw new InvalidOperationException("No next button defined in the wastewater import wizard");
      }

      base.CleanUpUIWasteWaterImportBasePage();
    }

    protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
    {
      if (DataObject.Import == null)
      {
        // The page is complete only once an import has been created or chosen.
        validationErrors = new[] { Properties.Resources.WizardErrorTextSelectOrCreateImport };
      }
      else
      {
        validationErrors = null;
      }
      validationWarnings = null;
    }
    

    private void SelectImportPage_Unloaded(object sender, RoutedEventArgs e)
    {
      DataObject.MainDocument.Connection.JobSelected -= MainConnection_JobSelected;
    }

    private void SelectImportPage_Loaded(object sender, RoutedEventArgs e)
    {
      DataObject.MainDocument.Connection.JobSelected += MainConnection_JobSelected;
      // The initial sync runs before the SelectionChanged handlers are attached, so it cannot call
      // SetSelectedJob back.
      SetJobInComboBox(DataObject.MainDocument.Connection.Jobs.Selected);

      CbxSelectExistingJob.SelectionChanged += CbxSelectExistingJob_SelectionChanged;
      CbxSelectOldImport.SelectionChanged += CbxSelectOldImport_SelectionChanged;
    }

    private void MainConnection_JobSelected(object sender, JobEventArgs e)
    {
      SetJobInComboBox(e.Job);
    }

    private void BtnCreateNewImport_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
    {
      // Create a new import
      Import newImport = FeatureItem.CreateNew<Import>(DataObject.ImportDocument.Connection, "WW_IMPORT");
      // The name embeds the FID, so the feature must be created before it is named.
      newImport.Name = string.Format(CultureInfo.CurrentCulture, Properties.Resources.NewImportNameTemplate, newImport.FID);
      DataObject.Import = newImport;
    }

    private void BtnContinue_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
    {
      var import = (Import)CbxSelectOldImport.SelectedItem;
      if (import == null)
      {
        return;
      }

      Controller.NavigateToImportState();
    }
     
    private void NextButton_Click([NotNull] object sender, [NotNull] RoutedEventArgs args)
    {
      // trigger page completion validation. only let the user continue if the page is finished
      if (!IsPageComplete())
      {
        // Marking the click handled blocks the wizard's default navigation while the page is
        // incomplete.
        args.Handled = true;
        return;
      }

      // With no link from the import state, the click stays unhandled and the default navigation
      // proceeds.
      var nextLink = Controller.GetNextNavigationLinkOfImportState();
      if (nextLink != null)
      {
        Controller.NavigateToLink(nextLink.Name);
        args.Handled = true;
      }
    }

    private void CbxSelectExistingJob_SelectionChanged([NotNull] object sender, [NotNull] SelectionChangedEventArgs e)
    {
      // Prevent loopback when the selected job has been changed programmatically by this method
      if (selectedJobComboboxUpdating)
      {
        return;
      }

      Job newJob = (e.AddedItems.Count > 0) ? (Job)e.AddedItems[0] : null;
      Job oldJob = (e.RemovedItems.Count > 0) ? (Job)e.RemovedItems[0] : null;

      if (newJob != null)
      {
        // Re-selecting the same job ID is ignored, so SetSelectedJob is not called again.
        if ((oldJob != null) && (newJob.ID == oldJob.ID))
        {
          // Both jobs are the same, since unselecting a selected job is not possible
          return;
        }

        // SetSelectedJob can refuse the job, for example when another application prevents
        // selecting it. The user is then told by a message box.
        if (!DataObject.MainDocument.Connection.Jobs.SetSelectedJob(newJob))
        {
          MessageBox.Show(
            string.Format(CultureInfo.CurrentCulture,
                          WasteWater.Properties.Resources.MessageBoxTextAnotherApplicationPreventsSelectingJob,
                          newJob.Name), 
            WasteWater.Properties.Resources.ModuleName,
            MessageBoxButton.OK,
            MessageBoxImage.Error);
        }
      }  
    }

    private void CbxSelectOldImport_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var import = (Import)CbxSelectOldImport.SelectedItem;
      if (import != null)
      {
        ParseImportFileNames(import.FileName);
      }
    }

    private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
    {
      // Only show job 0 and all jobs that are not in a final state and can be selected by the current user
      var job = (Job)e.Item;
      // ID 1 is what this page treats as job zero. It is always listed so that SetJobInComboBox
      // has a fallback.
      if (job.ID == 1L)
      {
        e.Accepted = true;
      }
      else if ((job != null) && (!job.IsInFinalState) && job.CanBeSelectedByCurrentUser)
      {
        e.Accepted = true;
      }
      else
      {
        e.Accepted = false;
      }
    }

    /// <summary>
    /// Selects the specified job in the combobox. If it is not found, the zero job is selected.
    /// </summary>
    /// <param name="job">The job to select</param>
    /// <remarks>Called when the page is loaded and by the JobSelected event of the main connection</remarks>
    private void SetJobInComboBox(Job job)
    {
      try
      {
        // The flag is set inside try and cleared in finally, so an exception cannot leave the
        // selection handler permanently muted.
        selectedJobComboboxUpdating = true;

        // Items is the filtered view. Jobs that are final or not selectable by the user are absent
        // and fall back to job ID 1.
        if (CbxSelectExistingJob.Items.Contains(job))
        {
          // Don't unnecessarily set the combo box if the job is already the selected one
          var currentSelectionInCombobox = (Job)CbxSelectExistingJob.SelectedItem;
          // Jobs are compared by ID, so an equal job from a different object does not reassign the
          // selection.
          if ((currentSelectionInCombobox == null) || (job.ID != currentSelectionInCombobox.ID))
          {
            CbxSelectExistingJob.SelectedItem = job;
          }
        }
        else
        {
          // Job not found, display Job Zero
          var jobZero = DataObject.MainDocument.Connection.Jobs[1L];
          CbxSelectExistingJob.SelectedItem = jobZero;
        }
      }
      finally
      {
        selectedJobComboboxUpdating = false;
      }
    }

    private void ParseImportFileNames(string fileNameString)
    {
      if (fileNameString == null)
      {
        return;
      }

      fileNameString = fileNameString.Trim();
      if (string.IsNullOrEmpty(fileNameString))
      {
        return;
      }

      // The '|' separator lets an entry without a directory separator inherit the directory of the
      // previous absolute entry. For example, "C:\a\x.dat|y.dat|D:\b\z.dat|w.dat" gives
      // C:\a\x.dat, C:\a\y.dat, D:\b\z.dat and D:\b\w.dat.
      string[] fileNames = fileNameString.Split('|');
      if (fileNames.Length == 0)
      {
        return;
      }

      try
      {
        // Previous selections are discarded first. If a path exception stops parsing, the files
        // added up to that point remain selected.
        DataObject.SelectedFiles.Clear();

        // The first entry is always taken as a full path and sets the starting directory.
        string directory = Path.GetDirectoryName(fileNames[0]);
        string fileName = fileNames[0];
        var file = new FileInfo(fileName);
        DataObject.SelectedFiles.Add(file);

        for (int i = 1; i < fileNames.Length; i++)
        {
          if (!fileNames[i].Contains(Path.DirectorySeparatorChar.ToString()))
          {
            // Relative path, add the same directory
            fileName = Path.Combine(directory, fileNames[i]);
            file = new FileInfo(fileName);
          }
          else
          {
            // Absolute path
            fileName = fileNames[i];
            // Later relative entries resolve against the most recent absolute entry, not the first
            // one.
            directory = Path.GetDirectoryName(fileName);
            file = new FileInfo(fileName);
          }

          DataObject.SelectedFiles.Add(file);
        }
      }
      catch (ArgumentException)
      {
        //  Ignore exception //  "String is empty or null or contains only white spaces"
      }
      catch (PathTooLongException)
      {
        // Ignore exception //"File name too long"
      }
    }
  }
}
