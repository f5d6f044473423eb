using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls;
using Autodesk.Map.IM.Forms.WpfControls.Converters;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tools.Extensions;
using log4net;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;
using ValidationRule = System.Windows.Controls.ValidationRule;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using Label = System.Windows.Controls.Label;
using System;
using Autodesk.Map.IM.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.IO;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Tools;

using ComboBox = System.Windows.Controls.ComboBox;
using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
    using Exception = System.Exception;
  /// <summary>
  /// Interaction logic for ImportDataSpecifyImportFilePage.xaml
  /// </summary>
  public partial class ImportDataSpecifyImportFilePage : WasteWaterImportBasePage
  {
    /// <summary>Trace instance to log messages, warnings and errors.</summary>
    private static readonly ILog logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

    /// <summary>Media files that are currently displayed in the page.</summary>
    private FileInfo[] mediaFiles;

    /// <summary>Result of the last validation.</summary>
    private ValidateResult result;

    private string lastPath = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImportDataSpecifyImportFilePage"/> class.
    /// </summary>
    public ImportDataSpecifyImportFilePage()
    {
      InitializeComponent();
      // The page registers itself under a name so XAML bindings can refer to it.
      RegisterName("_this", this);
      
      ValidationErrorTbx.Document.Blocks.Clear();

      // sort importers ascending
      CbxImportFormat.Items.SortDescriptions.Add(new SortDescription
      {
        Direction = ListSortDirection.Ascending
      });
    }

    /// <inheritdoc />
    [NotNull]
    public override string LogFileName => WasteWater.Properties.Resources.FileValidationLogFileName;

    /// <inheritdoc />
    [NotNull]
    public override string LogFileTemplate => WasteWater.Properties.Resources.FileValidationLogTemplate;

    #region Overrides of WizardPage
    /// <inheritdoc />
    protected override void InitUIWasteWaterImportBasePage()
    {
      try
      {
        BtnAdd.Click += BtnAdd_Click;
        BtnRemove.Click += BtnRemove_Click;
        BtnView.Click += BtnView_Click;
        BtnViewLog.Click += BtnViewLog_Click;
        BtnAllServerLocation.Click += BtnAllServerLocationClick;
        CbxImportFormat.SelectionChanged += CbxImportFormat_SelectionChanged;
        LbxSelectedFiles.SelectionChanged += LbxSelectedFiles_SelectionChanged;
        InitImportInformationGrid();

        UpdateUiAfterChange();
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <inheritdoc />
    protected override void CleanUpUIWasteWaterImportBasePage()
    {
      BtnAdd.Click -= BtnAdd_Click;
      BtnRemove.Click -= BtnRemove_Click;
      BtnView.Click -= BtnView_Click;
      BtnViewLog.Click -= BtnViewLog_Click;
      BtnAllServerLocation.Click -= BtnAllServerLocationClick;
      CbxImportFormat.SelectionChanged -= CbxImportFormat_SelectionChanged;
      LbxSelectedFiles.SelectionChanged -= LbxSelectedFiles_SelectionChanged;
    }

    /// <inheritdoc />
    protected override void OnValidateSemanticalErrorsAndWarnings(
      ref IList<string> validationErrors,
      ref IList<string> validationWarnings )
    {
      validationErrors = null;
      validationWarnings = null;

      if( DataObject.SelectedImporter == null )
      {
        validationErrors = new[]
        {
          WasteWater.Properties.Resources.WizardErrorTextNoImporterSelected
        };
        return;
      }

      bool serverLocationsValid = CheckServerLocations();
      if( !serverLocationsValid )
      {
        // This uses a List rather than an array, so the file error below can still be added to it.
        // The array branches are never added to.
        validationErrors = new List<string>
        {
          WasteWater.Properties.Resources.WizardErrorTextServerLocationsInvalidOrWriteProtected
        };
      }

      // The result field comes from ValidateSelectedFiles. It is only set when an importer is
      // selected, which the null check above guarantees here.
      if( result.ContainsErrors )
      {
        string resultString = WasteWater.Properties.Resources.WizardErrorTextSelectedFilesNotValid;
        if( validationErrors == null )
        {
          validationErrors = new[]
          {
            resultString
          };
        }
        else
        {
          validationErrors.Add( resultString );
        }
      }
      else if( result.ContainsWarnings )
      {
        validationWarnings = new[]
        {
          WasteWater.Properties.Resources.WizardWarningTextSelectedFilesContainWarnings
        };
      }
    }
    #endregion

    /// <summary>
    ///   Handles the <see cref="ButtonBase.Click"/> event of the <see cref="BtnAdd"/>
    ///   control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">
    ///   The <see cref="RoutedEventArgs"/> instance containing the event data.
    /// </param>
    private void BtnAdd_Click( [NotNull] object sender, [NotNull] RoutedEventArgs e )
    {
      try
      {
        IImporter importer = DataObject.SelectedImporter;
        if( importer == null )
        {
          return;
        }

        OpenFileDialog dlg = new OpenFileDialog {
          CheckFileExists = true,
          CheckPathExists = true,
          ValidateNames = true,
          Multiselect = importer.MaxNumberOfFiles > 1
        };

        // append all files option to filter's end
        var filter = importer.FileOpenDialogFilter;
        // An "all files" entry is added unless the importer's filter already ends with one. A null
        // filter is left unchanged.
        if( filter != null && ! filter.EndsWith( "|*.*" ) )
        {
          filter += "|" + WasteWater.Properties.Resources.FileDialogAllFilesFilter;
        }

        dlg.Filter = filter;
        dlg.Title = WasteWater.Properties.Resources.ModuleName;

        bool? dlgResult = dlg.ShowDialog();

        if( dlgResult.HasValue && dlgResult.Value )
        {
          // create a copy of the selected files for a fast lookup (case insensitive)
          Autodesk.Map.IM.Collections.Generic.HashSet<string> alreadySelectedFiles = new Autodesk.Map.IM.Collections.Generic.HashSet<string>( StringComparer.CurrentCultureIgnoreCase );
          foreach( FileInfo file in DataObject.SelectedFiles )
          {
            alreadySelectedFiles.Put( file.FullName );
          }

          // add the new ones at the end of the display list
          foreach( string filename in dlg.FileNames )
          {
            // The limit is checked before each file, so extra picks beyond MaxNumberOfFiles are
            // dropped after one message. Files that were already selected still count toward the
            // limit.
            if( DataObject.SelectedFiles.Count >= importer.MaxNumberOfFiles )
            {
              MessageBox.Show(
                              string.Format(
                                            CultureInfo.CurrentCulture, WasteWater.Properties.Resources.WarningMoreThanMaxNumofFilesForImporterSelected,
                                            importer.MaxNumberOfFiles ), WasteWater.Properties.Resources.ModuleName,
                              MessageBoxButton.OK,
                              MessageBoxImage.Information );
              break;
            }

            // Duplicates are skipped with a case-insensitive match on the full path.
            if( !alreadySelectedFiles.Contains( filename ) )
            {
              FileInfo filenameInfo = new FileInfo( filename );
              DataObject.SelectedFiles.Add( filenameInfo );
            }            
          }
          // The file-level validation must run before the semantic check, because that check reads
          // the result field.
          UpdateUiAfterChange();

          IList<string> validationErrors = null;
          IList<string> validationWarnings = null;
          OnValidateSemanticalErrorsAndWarnings(ref validationErrors, ref validationWarnings);

          SetValidationResults(validationErrors, validationWarnings, false);
        }
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }
    /// <summary>
    /// Handles the <see cref="ButtonBase.Click"/> event of the <see cref="BtnRemove"/>
    /// control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void BtnRemove_Click( [NotNull] object sender, [NotNull] RoutedEventArgs e )
    {
      try
      {
        IList selectedItems = LbxSelectedFiles.SelectedItems;
        // The list is walked backwards because removing from the bound collection also changes
        // SelectedItems.
        for( int index = selectedItems.Count - 1; index >= 0; --index )
        {
          DataObject.SelectedFiles.Remove( (FileInfo)selectedItems[index] );
        }
        UpdateUiAfterChange();
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <summary>
    ///   Handles the <see cref="ButtonBase.Click"/> event of the <see cref="BtnView"/>
    ///   control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void BtnView_Click( [NotNull] object sender, [NotNull] RoutedEventArgs e )
    {
      try
      {
        // open all selected files in the list
        IList selectedItems = LbxSelectedFiles.SelectedItems;
        foreach( FileInfo file in selectedItems )
        {
          if( !file.Exists )
          {
            MessageBoxResult mbResult = MessageBox.Show(
              string.Format( CultureInfo.CurrentCulture, WasteWater.Properties.Resources.FileDoesntExistInImportDialog, file.FullName ),
              WasteWater.Properties.Resources.ModuleName,
              MessageBoxButton.OKCancel,
              MessageBoxImage.Error,
              MessageBoxResult.OK );
            if( mbResult == MessageBoxResult.Cancel )
            {
              return;
            }
            continue;
          }

          try
          {
            Process.Start( new ProcessStartInfo( file.FullName ) { UseShellExecute = true } );
          }
          catch( Win32Exception )
          {
            MessageBox.Show(
              string.Format( CultureInfo.CurrentCulture, WasteWater.Properties.Resources.MessageBoxErrorNoAssociatedApplicationForFileExtension, file.Extension ),
              WasteWater.Properties.Resources.ModuleName,
              MessageBoxButton.OK,
              MessageBoxImage.Error,
              MessageBoxResult.OK );
          }
        }
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <summary>
    ///   Handles the <see cref="ButtonBase.Click"/> event of the <see cref="BtnViewLog"/>
    ///   control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
    private void BtnViewLog_Click( [NotNull] object sender, [NotNull] RoutedEventArgs e )
    {
      try
      {
        InitializeLogFileTemplate();

        SetLogFilePlaceholders( DataObject );

        InitializeLogFile(null);

        BasePage.ViewLogCommand.Execute( null, this );
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <summary>
    ///   Handles the <see cref="Selector.SelectionChanged"/> event of the <see
    ///   cref="CbxImportFormat"/> control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">
    ///   The <see cref="SelectionChangedEventArgs"/> instance containing the event data.
    /// </param>
    private void CbxImportFormat_SelectionChanged( [NotNull] object sender, [NotNull] SelectionChangedEventArgs e )
    {
      try
      {
        UpdateUiAfterChange();
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <summary>
    ///   Handles the <see cref="Selector.SelectionChanged"/> event of the <see
    ///   cref="LbxSelectedFiles"/> control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">
    ///   The <see cref="SelectionChangedEventArgs"/> instance containing the event data.
    /// </param>
    private void LbxSelectedFiles_SelectionChanged( [NotNull] object sender, [NotNull] SelectionChangedEventArgs e )
    {
      try
      {
        SetButtonState();
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <summary>
    ///   Updates the UI elements of this page to reflect new properties of the importer, i.e., a new importer has
    ///   been selected, or the list of files has changed.
    /// </summary>
    private void UpdateUiAfterChange()
    {
      // Validation must run first: the info grid reads SelectedFilesValid, and the media list
      // reads the importer's MediaFiles that Validate fills.
      ValidateSelectedFiles();
      ReadImporterInformationAndSetIsEnabledOfGrid();
      CreateMediaFilesList();
      SetButtonState();
      SetFileNumberWarningLabelsVisibility();
    }

    /// <summary>
    /// Sets the state of the buttons based on the selection made.
    /// </summary>
    private void SetButtonState()
    {
      IImporter importer = DataObject.SelectedImporter;
      
      if (importer == null)
      {
        BtnAdd.IsEnabled = BtnRemove.IsEnabled = BtnView.IsEnabled = false;
      }
      else
      {
        BtnAdd.IsEnabled = DataObject.SelectedFiles.Count < importer.MaxNumberOfFiles;
        BtnRemove.IsEnabled = BtnView.IsEnabled = LbxSelectedFiles.SelectedItem != null;
      }
    }

    /// <summary>
    /// Sets files number warning labels visibility
    /// </summary>
    private void SetFileNumberWarningLabelsVisibility()
    {
      IImporter importer = DataObject.SelectedImporter;
      if (importer == null || importer.MaxNumberOfFiles > 1)
      {
        LbFileNumberWarning.Visibility = Visibility.Collapsed;
      }
      else
      {
        LbFileNumberWarning.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    ///   Sets the placeholders for the log file.
    /// </summary>
    /// <param name="dataObject">
    ///   The data object containing the information required for the import.
    /// </param>
    private void SetLogFilePlaceholders( [NotNull] WasteWaterImportDataObject dataObject )
    {
      SetLogFilePlaceholderValue( "IMPORT_NAME",
                                  dataObject.Import.Name );
      SetLogFilePlaceholderValue( "IMPORT_TYPE",
                                  dataObject.SelectedImporterName );

      // set list of validated files
      string validatedFiles = string.Empty;
      bool first = true;
      foreach( FileInfo file in dataObject.SelectedFiles )
      {
        if( first )
        {
          first = false;
        }
        else
        {
          validatedFiles += ", ";
        }
        validatedFiles += file.Name;
      }

      SetLogFilePlaceholderValue( "VALIDATED_FILES",
                                  validatedFiles );

      TaskResult validationResult;
      if ( result.ContainsErrors )
      {
        validationResult = TaskResult.Failed;
      }
      else if( result.ContainsWarnings )
      {
        validationResult = TaskResult.SucceedWithWarning;
      }
      else
      {
        validationResult = TaskResult.Success;
      }
      SetLogFilePlaceholderValue( "FILE_VALIDATION_RESULT",
                                  EnumLocalize.GetEnumDescription( validationResult ) );

      var filesWithWarnings = result.Errors.Where( error => error.OnlyWarning ).GroupBy( error => error.FileName ).Select( g => new {FileName = g.Key, Warnings = g} ).ToList();
      var filesWithErrors = result.Errors.Where( error => !error.OnlyWarning ).GroupBy( error => error.FileName ).Select( g => new {FileName = g.Key, Errors = g} ).ToList();

      SetLogFilePlaceholderValue( "NOF_PASS_FILES",
                                  ( dataObject.SelectedFiles.Count - filesWithWarnings.Count - filesWithErrors.Count ).ToString());
      SetLogFilePlaceholderValue( "NOF_WARN_FILES",
                                  filesWithWarnings.Count.ToString() );
      SetLogFilePlaceholderValue( "NOF_FAIL_FILES",
                                  filesWithErrors.Count.ToString() );

      List<string> failFileNames = new List<string>();
      List<string> warnFileNames = new List<string>();
      List<string> validationWarningList = new List<string>();
      List<string> validationErrorList = new List<string>();

      foreach( var file in filesWithWarnings )
      {
        warnFileNames.Add( file.FileName );
        foreach( var validationWarning in file.Warnings )
        {
          validationWarningList.Add( validationWarning.Description );
        }
      }

      foreach( var file in filesWithErrors )
      {
        failFileNames.Add( file.FileName );
        foreach( var validationError in file.Errors )
        {
          validationErrorList.Add( validationError.Description );
        }
      }

      // With a single file, the reported name is replaced by that file's own Name. Error file
      // names from the importer may not match FileInfo.Name, and the pass-file filter below
      // compares by Name.
      if( dataObject.SelectedFiles.Count == 1 && warnFileNames.Count > 0 )
      {
        warnFileNames = new List<string>() { dataObject.SelectedFiles[ 0 ].Name };
      }

      if( dataObject.SelectedFiles.Count == 1 && failFileNames.Count > 0 )
      {
        failFileNames = new List<string>() { dataObject.SelectedFiles[ 0 ].Name };
      }

      // Files are matched by Name only, so two selected files with the same name in different
      // folders are treated alike.
      List<string> passFileNames = dataObject.SelectedFiles.Where( file => ( !warnFileNames.Contains( file.Name ) && !failFileNames.Contains( file.Name ) ) ).Select( file => file.Name ).ToList();

      SetLogFilePlaceholderValue( "VALIDATION_PASS_FILES",
                                  WasteWaterImportDataObject.CheckForNullOrEmpty( ComposeMultiLineStrings( passFileNames ) ) );

      SetLogFilePlaceholderValue( "VALIDATION_WARN_FILES",
                                  WasteWaterImportDataObject.CheckForNullOrEmpty( ComposeMultiLineStrings( warnFileNames ) ) );

      SetLogFilePlaceholderValue( "VALIDATION_FAIL_FILES",
                                  WasteWaterImportDataObject.CheckForNullOrEmpty( ComposeMultiLineStrings( failFileNames ) ) );

      SetLogFilePlaceholderValue( "FILE_VALIDATION_WARNINGS_DETAILS",
                                  WasteWaterImportDataObject.CheckForNullOrEmpty( ComposeMultiLineStrings( validationWarningList ) ) );

      SetLogFilePlaceholderValue( "FILE_VALIDATION_ERRORS_DETAILS",
                                  WasteWaterImportDataObject.CheckForNullOrEmpty( ComposeMultiLineStrings( validationErrorList ) ) );
    }

    /// <summary>
    /// Concatenates entries of <param name="stringList"/>
    /// </summary>
    /// <param name="stringList"> The list with entries</param>
    /// <returns> Concatenated entries in a single string</returns>
    [NotNull]
    private static string ComposeMultiLineStrings( [NotNull] IEnumerable<string> stringList )
    {
      string validatedFiles = string.Empty;

      bool first = true;
      foreach( string validatedFile in stringList )
      {
        if ( first )
        {
          first = false;
        }
        else
        {
          validatedFiles += Environment.NewLine;
        }

        validatedFiles += $"- {validatedFile}";
      }

      return validatedFiles;
    }
    /// <summary>
    /// Initializes the import information grid.
    /// </summary>
    private void InitImportInformationGrid()
    {
      FeatureClass importFc = DataObject.ImportDocument.Connection.FeatureClasses.Get( "WW_IMPORT" );
      List<string> attrNames = GetImportInformationAttributeNames( importFc );

      int rowCount = -1;
      foreach( string attrName in attrNames )
      {
        // Make sure that the attribute exists. This might fail in odd scenarios where field schemas 
        // are created manually using SQL (e.g., in test code) but not all expected fields are part of the schema.
        Autodesk.Map.IM.Data.Attribute attrWithMediaInformation = importFc.Attributes[ attrName ];
        // Missing attributes are skipped without using up a grid row, so rowCount stays equal to
        // the number of rows added.
        if( null == attrWithMediaInformation )
        {
          logger.InfoFormat( CultureInfo.InvariantCulture,
                             "Unable to display the attribute '{0}' of feature class '{1}' because it can't be found.",
                             attrName, importFc.Name );
          continue;
        }

        rowCount++;

        // Add a new row in the grid.
        RowDefinition rowDef = new RowDefinition();
        ImportInfoGrid.RowDefinitions.Add( rowDef );

        // Add a label to the grid
        System.Windows.Controls.Label valueLabel = new System.Windows.Controls.Label { Margin = new Thickness( 0, 0, 5, 5 ) };
        valueLabel.SetValue( Grid.RowProperty, rowCount );
        valueLabel.SetValue( Grid.ColumnProperty, 0 );
        valueLabel.Content = string.Format( CultureInfo.CurrentCulture, WasteWater.Properties.Resources.CaptionControlSeparation, attrWithMediaInformation.Caption );
        ImportInfoGrid.Children.Add( valueLabel );

        // Add a value control such as enum combo boxes or text boxes depending of the kind of attribute.
        FrameworkElement valueControl = CreateInformationGridControlForAttribute(attrName);
        valueControl.Margin = new Thickness( 0, 0, 0, 5 );
        valueControl.SetValue( Grid.RowProperty, rowCount );
        valueControl.SetValue( Grid.ColumnProperty, 1 );
        ImportInfoGrid.Children.Add( valueControl );
      }
    }

    /// <summary>
    /// Returns the attribute names that should be displayed in the import information grid.
    /// </summary>
    /// <param name="importFc">Feature class of the WW_IMPORT table.</param>
    /// <returns>List of attribute names that should be displayed.</returns>
    [NotNull]
    private static List<string> GetImportInformationAttributeNames( [NotNull] FeatureClass importFc )
    {
      List<string> result = new List<string>();
      // Let's define some fields we want to see at the top of the grid. 
      result.Add( "NAME" );
      result.Add( "DATE_CREATION" );
      result.Add( "COMMENTS" );
      result.Add( "VERSION" );

      StringComparer cmp = StringComparer.CurrentCultureIgnoreCase;

      // Fill a temporary list with all possible names we want to display on the grid, which is the list of all 
      // non system attributes of the WW_IMPORT feature class.
      // This list then is sorted and extends the list of default fields.
      List<string> rest = new List<string>();
      foreach( Autodesk.Map.IM.Data.Attribute attr in importFc.Attributes )
      {
        if( attr.IsSystemAttribute )
          continue;

        if( cmp.Equals( attr.Name, "FILENAME" ) )
          continue;

        if( cmp.Equals( attr.Name, "STEPS_COMPLETED" ) )
          continue;

        // Don't display those attributes that already are part of the result list.
        if( result.Exists( delegate( string val ) { return cmp.Equals( attr.Name, val ); } ) )
          continue;

        rest.Add( attr.Name );
      }
      rest.Sort( delegate( string name1, string name2 )
                 {
                   Autodesk.Map.IM.Data.Attribute attr1 = importFc.Attributes[ name1 ];
                   Autodesk.Map.IM.Data.Attribute attr2 = importFc.Attributes[ name2 ];
                   // Names missing from the attributes sort first, so the comparison never
                   // dereferences a null attribute.
                   if( null == attr1 ) return -1;
                   if( null == attr2 ) return 1;
                   return cmp.Compare( attr1.Caption, attr2.Caption );
                 } );
      result.AddRange( rest );

      return result;
    }

    /// <summary>
    /// Creates an editing control suitable for the given attribute and adds it to the import information grid.
    /// </summary>
    /// <param name="attrName">Name of the attribute.</param>
    [NotNull]
    private FrameworkElement CreateInformationGridControlForAttribute([ NotNull] string attrName)
    {
      Autodesk.Map.IM.Data.Attribute attr = DataObject.Import.Feature.Attributes[attrName];
      TBConnection connection = DataObject.ImportDocument.Connection;

      Hashtable parents = new Hashtable();
      // A drop-down is built only when the attribute has relations to exactly one parent table.
      // With none or several, it falls back to a text box.
      List<Relation> relations = connection.Relations[ attr.Table.Name, attr.Name ];
      foreach( Relation rel in relations )
      {
        if( !parents.ContainsKey( rel.ParentTableName ) ) parents.Add( rel.ParentTableName, rel.ParentColumnName );
      }

      if( parents.Count == 1 )
      {
        ComboBox parentsCombo = new ComboBox();
        foreach( string parent in parents.Keys )
        {
          // Check if parent is a domain.
          Domain dom = connection.Domains[parent];
          if( dom != null )
          {
            // This is an enum.
            Binding msEnumBinding = new Binding
                                    {
                                      Mode = BindingMode.OneTime,
                                      Path = new PropertyPath( string.Format( CultureInfo.CurrentCulture, "ImportDocument.Connection.Domains[{0}].Entries", parent ) )
                                    };
            parentsCombo.SetBinding( ItemsControl.ItemsSourceProperty, msEnumBinding );
            parentsCombo.DisplayMemberPath = "Value";

            Binding itemToEnumConverterBinding = new Binding
                                                 {
                                                   Mode = BindingMode.TwoWay,
                                                   Converter = DomainEntryFromLongConverter.Instance,
                                                   ConverterParameter = dom,
                                                   Path = new PropertyPath( string.Format( CultureInfo.CurrentCulture, "Import.Feature.Attributes[{0}].Value", attrName ) )
                                                 };
            parentsCombo.SetBinding( Selector.SelectedItemProperty, itemToEnumConverterBinding );
            return parentsCombo;
          }

          // Check if parent is a feature class.
          FeatureClass fc = connection.FeatureClasses[parent];
          if( fc != null )
          {
            // This is an attribute of a feature class.
            ITbDictionary<long, string> fids = fc.GetStringForUser( fc.GetFeatureIDs( null ) );
            parentsCombo.ItemsSource = fids;
            parentsCombo.DisplayMemberPath = "Value";
            parentsCombo.SelectedValuePath = "Key";

            Binding binding = new Binding
                              {
                                Mode = BindingMode.TwoWay,
                                Path = new PropertyPath( string.Format( CultureInfo.CurrentCulture, "Import.Feature.Attributes[{0}].Value", attrName ) )
                              };
            parentsCombo.SetBinding( Selector.SelectedValueProperty, binding );
            return parentsCombo;
          }
        }
      }

      TextBox valueTb = new TextBox();
      Binding valueBinding = new Binding
                             {
                               Mode = BindingMode.TwoWay,
                               ValidatesOnExceptions = true,
                               ValidatesOnDataErrors = true,
                               Path = new PropertyPath( string.Format( CultureInfo.CurrentCulture, "Import.Feature.Attributes[{0}].Value", attrName ) )
                             };
      if( attr.Type == DataType.Text
          || attr.Type == DataType.Clob
          || attr.Type == DataType.CLObLink
          || attr.Type == DataType.Blob )
      {
        // Text-like types are limited to the attribute's stored length.
        valueTb.MaxLength = attr.Length;
      }
      else if( attr.Type == DataType.DateTime )
      {
        valueBinding.Converter = DateTimeStringValueConverter.Instance;
        valueBinding.ValidationRules.Add( Autodesk.Map.IM.Forms.WpfControls.Validation.Rule.StringIsDateTimeValidationRule.Instance );
      }

      //special case: name attribute has to be identical with the name of the page to prevent 
      //NoImporter page from loosing the name after navigation.
      if( attrName.Equals( "NAME" ) )
      {
        // NAME edits are pushed straight into Import.Name, and the navigation panel text is
        // refreshed so the two stay the same.
        valueTb.TextChanged += valueTb_TextChanged;
      }

      valueTb.SetBinding( TextBox.TextProperty, valueBinding );
      return valueTb;
    }

    private void valueTb_TextChanged( object sender, TextChangedEventArgs e )
    {
      TextBox tb = sender as TextBox;
      if (sender != null && DataObject.Import != null)
      {
        DataObject.Import.Name = tb.Text;

        BindingExpression expression = Controller.NavigationPanel.ImportNameTextBlock.GetBindingExpression( TextBlock.TextProperty );
        expression.UpdateTarget();
      }
    }

    /// <summary>
    ///   Reads the importer dependant information from the <see cref="DataObject.SelectedImporter"/>
    ///   instance and sets all kind of properties.
    /// </summary>
    private void ReadImporterInformationAndSetIsEnabledOfGrid()
    {
      IImporter importer = DataObject.SelectedImporter;

      if( DataObject.SelectedFilesValid && importer != null )
      {
        // create a new temporary feature because Importer.FillImportData might use existing field values of the feature.
        Autodesk.Map.IM.Data.Feature feature = DataObject.Import.FeatureClass.CreateFeature( DataObject.Import.FID );
        API.Import currentImport = new API.Import( feature );
        currentImport.Name = DataObject.Import.Name;

        bool enabled = importer.FillImportData( currentImport );
        ImportInfoGrid.IsEnabled = enabled;

        if( enabled )
        {
          // The FID must stay the same, because the replacement import stands in for the same
          // stored record.
          if( DataObject.Import.FID != currentImport.FID )
          {
            throw new InvalidOperationException( "IImporter.FillImportData() modified the FID of the given import. This is not allowed." );
          }

          DataObject.Import = currentImport;
        }
      }
      else
      {
        ImportInfoGrid.IsEnabled = false;
      }
    }

    /// <summary>
    ///   Validates the selected files (if any are selected) and visualizes the result.
    /// </summary>
    private void ValidateSelectedFiles()
    {
      // Validate the selected files
      IImporter importer = DataObject.SelectedImporter;
      if( importer == null )
      {
        DataObject.SelectedFilesValid = false;
      }
      else
      {
        // The importer's file list is rebuilt from the page selection before each validation.
        // Media files are cleared too, so CreateMediaFilesList then shows only what this
        // validation found.
        importer.Files.Clear();
        importer.MediaFiles.Clear();
        foreach( FileInfo file in DataObject.SelectedFiles )
        {
          importer.Files.Add( file );
        }

        result = importer.Validate();

        ValidationErrorTbx.Document.Blocks.Clear();
        bool ok = true;
        // With no files selected, the result is ignored for display, but SelectedFilesValid stays
        // true because ok is only set to false inside the file loop.
        if( result.ContainsErrors || result.ContainsWarnings )
        {
          if( DataObject.SelectedFiles.Count > 0 )
          {
            foreach( ValidateError error in result.Errors )
            {
              LogMessageType type = LogMessageType.Error;
              if( error.OnlyWarning )
              {
                type = LogMessageType.Warning;
              }
              else
              {
                // Only non-warning errors make the selection invalid. Warnings are shown but still
                // allow the import to go ahead.
                ok = false;
              }
              AddLogMessageForeground( error.Description, type );
            }
            ErrorAndWarningsBorder.Visibility = Visibility.Visible;
          }
          else
          {
            ErrorAndWarningsBorder.Visibility = Visibility.Collapsed;
          }
        }
        else
        {
          ErrorAndWarningsBorder.Visibility = Visibility.Collapsed;
        }

        DataObject.SelectedFilesValid = ok;
      }
    }

    /// <summary>
    /// Adds a message to the log windows.
    /// </summary>
    /// <param name="text">Text which should be displayed.</param>
    /// <param name="type">Type of the message which should be displayed.</param>
    private void AddLogMessageForeground( [NotNull] string text, LogMessageType type )
    {
      Paragraph actPara = null;
      if ( ValidationErrorTbx.Document.Blocks.Count != 0 )
      {
        actPara = ValidationErrorTbx.Document.Blocks.LastBlock as Paragraph;
      }
      if ( actPara == null )
      {
        actPara = new Paragraph();
        ValidationErrorTbx.Document.Blocks.Add( actPara );
      }
      // A new paragraph is started after 1000 runs, which limits the size of a single paragraph.
      if( actPara.Inlines.Count > 1000 )
      {
        actPara = new Paragraph();
        ValidationErrorTbx.Document.Blocks.Add( actPara );
      }
      Run run = new Run( text + Environment.NewLine );
      switch( type )
      {
        case LogMessageType.Log:
          run.FontWeight = FontWeights.Bold;
          break;
        case LogMessageType.Warning:
          run.Foreground = new SolidColorBrush( Color.FromRgb( 255, 143, 0 ) );
          break;
        case LogMessageType.Error:
          run.Foreground = new SolidColorBrush( Color.FromRgb( 255, 0, 0 ) );
          break;
      }
      actPara.Inlines.Add( run );
    }

    /// <summary>
    /// Creates a list of internal media filenames set in the importer.
    /// The list is presented in a data grid with settings for the server location of these media files.
    /// </summary>
    private void CreateMediaFilesList()
    {
      FileInfo[] files;
      if( DataObject.SelectedImporter != null )
      {
        IDictionary<FileInfo, string> mediaFilesTemp = DataObject.SelectedImporter.MediaFiles;
        files = new FileInfo[ mediaFilesTemp.Count ];
        mediaFilesTemp.Keys.CopyTo( files, 0 );
        Array.Sort( files, CompareFiles );
      }
      else
      {
        files = new FileInfo[ 0 ];
      }
      this.mediaFiles = files;

      // hide copy media paths button, if there aren't enough media files in the list
      Button copyMediaButton = GridMediaSettings.Children[ 4 ] as Button;
      if( copyMediaButton != null ) copyMediaButton.Visibility = files.Length > 1 ? Visibility.Visible : Visibility.Hidden;

      // how many child controls should be in the grid
      int children = files.Length * 5 + 6;

      // remove unnecessary controls from the grid
      while( GridMediaSettings.Children.Count > children )
      {
        // The media grid keeps 6 fixed children: 5 header cells plus the underline border. Each
        // file adds 5 children in order name, extension, directory, server location, browse
        // button, so the last child is always a button. Example: 3 files give 3 * 5 + 6 = 21
        // children.
        int child = GridMediaSettings.Children.Count - 1;
        Button browseButton = (Button)GridMediaSettings.Children[ child ];
        browseButton.Click -= ButtonMediaFileName_Click;
        // Children are removed from the end backwards, so each RemoveAt takes the next element of
        // the same row. The click handler is detached first so the dropped button is not left
        // subscribed.
        GridMediaSettings.Children.RemoveAt( child-- );
        GridMediaSettings.Children.RemoveAt( child-- );
        GridMediaSettings.Children.RemoveAt( child-- );
        GridMediaSettings.Children.RemoveAt( child-- );
        GridMediaSettings.Children.RemoveAt( child-- );
        // Exactly one row definition belongs to each file row. Removing five children must remove
        // one row to keep the counts in step.
        GridMediaSettings.RowDefinitions.RemoveAt( GridMediaSettings.RowDefinitions.Count - 1 );
      }

      // then add additional rows if necessary
      while( GridMediaSettings.Children.Count < children )
      {
        // Row 0 is the header row, so the new row index equals the current row count. Example:
        // with 2 file rows there are 3 definitions and the new row is 3.
        int row = GridMediaSettings.RowDefinitions.Count;

        // add row to the grid
        RowDefinition rd = new RowDefinition();
        rd.Height = GridMediaSettings.RowDefinitions[ 0 ].Height;
        GridMediaSettings.RowDefinitions.Add( rd );

        for( int i = 0; i < 4; i++ )
        {
          // Children 0 to 3 are the header text boxes. New cells copy their layout so the columns
          // stay aligned with the headers.
          TextBox original = (TextBox)GridMediaSettings.Children[ i ];
          TextBox tb = new TextBox();
          tb.VerticalAlignment = original.VerticalAlignment;
          tb.TextWrapping = original.TextWrapping;
          tb.Background = original.Background;
          tb.Margin = original.Margin;
          // Column 3 is the only editable cell, the server location. The other cells only display
          // file details.
          if( i == 3 )
          {
            tb.IsReadOnly = false;
            tb.IsTabStop = false;
            tb.BorderThickness = new Thickness( 1, 1, 1, 1 );
          }
          else
          {
            tb.IsReadOnly = true;
            tb.IsTabStop = true;
            tb.BorderThickness = new Thickness( 0, 0, 0, 0 );
          }
          tb.SetValue( Grid.ColumnProperty, original.GetValue( Grid.ColumnProperty ) );
          tb.SetValue( Grid.RowProperty, row );
          GridMediaSettings.Children.Add( tb );
        }

        // finally add the button for browing/opening the internal medi file name
        Button originalButton = (Button)GridMediaSettings.Children[ 4 ];
        Button button = new Button();
        button.HorizontalAlignment = originalButton.HorizontalAlignment;
        button.VerticalAlignment = originalButton.VerticalAlignment;
        button.Content = originalButton.Content;
        button.MinHeight = originalButton.MinHeight;
        button.MinWidth = originalButton.MinWidth;
        button.SetValue( Grid.ColumnProperty, originalButton.GetValue( Grid.ColumnProperty ) );
        button.SetValue( Grid.RowProperty, row );
        button.Click += ButtonMediaFileName_Click;
        GridMediaSettings.Children.Add( button );
      }

      // now fill in the missing information into the lists
      int index = 6;
      for( int i = 0; i < files.Length; i++ )
      {
        FileInfo file = files[ i ];
        string name = file.Name;
        string ext = file.Extension;
        // The name is cut at the last occurrence of the extension. Example: "pipe.v1.jpg" with
        // extension ".jpg" shows name "pipe.v1" and extension "jpg".
        int pos = name.LastIndexOf( file.Extension, StringComparison.Ordinal );
        if( pos >= 0 )
        {
          name = name.Substring( 0, pos );
        }

        if( ext.StartsWith( ".", StringComparison.Ordinal ) )
        {
          ext = ext.Substring( 1 );
        }

        TextBox box;
        box = (TextBox)GridMediaSettings.Children[ index++ ];
        box.Text = name;
        box = (TextBox)GridMediaSettings.Children[ index++ ];
        box.Text = ext;
        box = (TextBox)GridMediaSettings.Children[ index++ ];
        box.Text = file.DirectoryName;
        box = (TextBox)GridMediaSettings.Children[ index++ ];
        box.Text = string.Empty;
        index++;
      }

      // Expand the media settings if the grid has more than 1 row.
      ExpanderMediaSettings.IsExpanded = ( GridMediaSettings.RowDefinitions.Count > 1 );
    }

    /// <summary>
    /// Handles the Click event of the ButtonMediaFileName control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void ButtonMediaFileName_Click( [NotNull] object sender, [NotNull] RoutedEventArgs e )
    {
      if ( sender == null )
      {
        throw new ArgumentNullException("sender");
      }
      try
      {
        Button clickedButton = (Button)sender;
        int pos = (int)clickedButton.GetValue( Grid.RowProperty );
        // Grid row 1 holds media file 0. This relies on mediaFiles being sorted in the same order
        // that was used to fill the rows.
        pos--; // the first row is just a normal row.
        FileInfo file = mediaFiles[pos];
        // The server location box of file row pos is at 6 + pos * 5 + 3, which equals 9 + pos * 5.
        TextBox destTextBox = (TextBox)GridMediaSettings.Children[9 + pos * 5];
        ChoosePath( string.Format( WasteWater.Properties.Resources.ImportSelectMediaPath, file.FullName), destTextBox );
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }

    /// <summary>
    /// Displays the exception dialog.
    /// </summary>
    /// <param name="ex">Exception that has to be displayed</param>
    private void HandleException( System.Exception ex )
    {     
      string hlpTitle = Title;
    
      // The page title, if any, is appended to the module import title for the dialog caption.
      hlpTitle = string.IsNullOrEmpty(hlpTitle) ? WasteWater.Properties.Resources.WasteWaterImportTitle : WasteWater.Properties.Resources.WasteWaterImportTitle + " - " + hlpTitle;

      bool success = ex.HandleException(Controller.DataObject.ImportDocument, hlpTitle);
    
      if( !success )
      {
        Dialog.ShowExceptionDialog( ex, true, false );
        // If the shared handler could not deal with the exception, it is shown and then rethrown
        // to the caller. Rethrowing with "throw ex" resets the stack trace.
        throw ex;
      }
    }

    /// <summary>
    /// Opens a window for choosing a path and insert it into the given text box.
    /// </summary>
    /// <param name="pathText">Title of the path dialog</param>
    /// <param name="box">Text box to be edited</param>
    private void ChoosePath( string pathText, [NotNull] TextBox box )
    {
      if ( box == null )
      {
        throw new ArgumentNullException( "box" );
      }

      System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
      dialog.Description = pathText;
      dialog.SelectedPath = lastPath;
      dialog.ShowNewFolderButton = false;

      // A transparent background is set only for boxes that passed CheckServerLocations. Only then
      // is the box text trusted as the start folder; otherwise the last chosen folder is used.
      if( box.Background == System.Windows.Media.Brushes.Transparent )
      {
        dialog.SelectedPath = box.Text;
        lastPath = box.Text;
      }
      System.Windows.Forms.DialogResult showDialog = dialog.ShowDialog();

      if( showDialog == System.Windows.Forms.DialogResult.OK )
      {
        box.Text = dialog.SelectedPath;
        lastPath = dialog.SelectedPath;
      }
    }

    /// <summary>
    /// Checks if the server locations are all valid and writeable.
    /// </summary>
    /// <returns>Returns <b>true</b>, if the server locations are valid, <b>false</b>
    /// otherwise.</returns>
    private bool CheckServerLocations()
    {
      // Check if the server locations are okay.
      bool ok = true;
      int max = GridMediaSettings.RowDefinitions.Count;
      for( int i = 0; i < max - 1; i++ )
      {
        // Child 9 + i * 5 is the server location box of file i, the same layout
        // CreateMediaFilesList builds. max - 1 skips the header row.
        TextBox box = (TextBox)GridMediaSettings.Children[ 9 + i * 5 ];
        string dir = box.Text;
        // An empty location is neither flagged nor stored. Only a non-empty path is checked, and
        // it must be rooted and writeable.
        if( !string.IsNullOrEmpty( dir ) )
        {
          bool isLocationValid;
          try
          {
            DirectoryInfo diri = new DirectoryInfo( dir );
            isLocationValid = Path.IsPathRooted( dir ) && diri.IsWriteable();
          }
          catch( Exception )
          {
            isLocationValid = false;
          }

          // Every row is checked even after one fails, so each bad box gets highlighted.
          ok &= isLocationValid;

          if( !isLocationValid )
          {
            box.Background = new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromArgb( 128, 255, 64, 0 ) );
          }
          else
          {
            // A transparent background marks a box that passed validation. ChoosePath uses this to
            // start the folder dialog from that path.
            box.Background = System.Windows.Media.Brushes.Transparent;
            FileInfo file = mediaFiles[ i ];
            // Only validated paths are written into the importer's media mapping. Invalid entries
            // keep whatever value the importer already had.
            DataObject.SelectedImporter.MediaFiles[ file ] = box.Text;
          }
        }
      }
      return ok;
    }

    /// <summary>
    /// Compares two instances of <see cref="FileInfo"/>. The extensions
    /// are compared first. If the extension is equal, then the names are
    /// compared, and if the names are equal as well, the instances are
    /// compared using the <b>FullName</b> property.
    /// </summary>
    /// <param name="x">x parameter for comparison</param>
    /// <param name="y">y parameter for comparison</param>
    /// <returns>Returns a negative value, if <i>first</i> should be placed before
    /// <i>second</i>. Returns a positive value, if <i>second</i> should be placed
    /// before <i>first</i>. Returns zero if both instances are considered equal.</returns>
    private static int CompareFiles( [CanBeNull] FileInfo x, [CanBeNull] FileInfo y )
    {
      // Reference equality covers both being null. Otherwise null sorts first, then the order is
      // by extension, then name, then exact full path.
      if( x == y ) return 0;
      if( x == null ) return -1;
      if( y == null ) return 1;

      int result = string.Compare( x.Extension, y.Extension, StringComparison.CurrentCultureIgnoreCase );
      if( result == 0 ) result = string.Compare( x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase );
      if( result == 0 ) result = string.Compare( x.FullName, y.FullName, StringComparison.Ordinal );

      return result;
    }

    /// <summary>
    /// Inserts a directory name in all rows of the media file list.
    /// </summary>
    private void BtnAllServerLocationClick( [NotNull] object sender, [NotNull] RoutedEventArgs e )
    {
      try
      {
        // A throwaway text box is passed in. It receives the chosen folder only when the dialog is
        // confirmed, so after a cancel it stays empty and no row is changed.
        TextBox allBox = new TextBox();
        ChoosePath( WasteWater.Properties.Resources.ImportSelectAllMediaPath, allBox );

        if( string.IsNullOrEmpty( allBox.Text ) )
        {
          return;
        }

        // Find all other text boxes and set them to the same value as this one.
        int max = GridMediaSettings.RowDefinitions.Count;
        // This fills every server location box, at the same position that CheckServerLocations
        // reads.
        for( int i = 0; i < max - 1; i++ )
        {
          TextBox box = (TextBox)GridMediaSettings.Children[ 9 + i * 5 ];
          box.Text = lastPath;
        }
      }
      catch( Exception ex )
      {
        HandleException( ex );
      }
    }
  }
}
