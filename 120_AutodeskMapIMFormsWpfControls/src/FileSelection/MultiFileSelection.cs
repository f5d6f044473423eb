/*
 * A WPF control that lets the user build a list of files through three routed commands: add files,
 * remove the selected files and remove all files. Each command handler first raises a bubbling
 * routed event, and only if no handler marks it handled does the control do its default work on
 * the bound ItemsSource list. Adding opens a Windows Forms open-file dialog, wraps the chosen
 * files in FilesAddedEventArgs, raises FilesAdded, then adds whatever the handlers leave in
 * ObjectToAdd. Removing the selected files reads the selection from the list view found in the
 * template, so OnApplyTemplate must have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Autodesk.Map.IM.Forms.WpfControls.Properties;
using Autodesk.Map.IM.Forms.WpfControls.SortableListView;
using FileInfo = System.IO.FileInfo;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace Autodesk.Map.IM.Forms.WpfControls.FileSelection
{
  public class MultiFileSelection : System.Windows.Controls.Control
  {
    /// <summary>
    /// Handlers receive the browsed files and may replace or clear FilesAddedEventArgs.ObjectToAdd
    /// before the control adds it.
    /// </summary>
    public delegate void FileAddedEventHandler(object sender, FilesAddedEventArgs e);

    /// <summary>
    /// Set in OnApplyTemplate from the template part named PART_ListViewPart and null until then;
    /// SelectedItems reads through it.
    /// </summary>
    private SortableListView.SortableListView listViewPart;

    public static readonly DependencyProperty PromptProperty;
    public static readonly DependencyProperty MultiSelectProperty;
    public static readonly DependencyProperty PromptVisibilityProperty;
    public static readonly DependencyProperty AddFilesButtonContentProperty;
    public static readonly DependencyProperty RemoveFilesButtonContentProperty;
    public static readonly DependencyProperty RemoveAllFilesButtonContentProperty;
    public static readonly DependencyProperty FileBrowseFilterProperty;
    public static readonly DependencyProperty FileBrowseTitleProperty;
    /// <summary>
    /// Registered without metadata, so the value is null until bound, and while it is null the
    /// default add and remove actions change nothing.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty;
    /// <summary>
    /// Shares ListView.ViewProperty through AddOwner, so it has the same default value and metadata
    /// as a ListView's View.
    /// </summary>
    public static readonly DependencyProperty ViewProperty;

    public static readonly RoutedEvent AddingFilesEvent;
    public static readonly RoutedEvent FileAddedEvent;
    public static readonly RoutedEvent RemoveFilesEvent;
    public static readonly RoutedEvent RemoveAllFilesEvent;

    /// <summary>
    /// Static, so all instances share these commands; the class bindings registered in
    /// InitializeCommands route them to whichever instance received them.
    /// </summary>
    private static readonly RoutedCommand addFileCommand;
    private static readonly RoutedCommand removeFilesCommand;
    private static readonly RoutedCommand removeAllFilesCommand;

    static MultiFileSelection()
    {
      PromptProperty = DependencyProperty.Register("Prompt", typeof(string), typeof(MultiFileSelection), new PropertyMetadata(WpfControls.Properties.Resources.SingleFileSelectionDefaultPrompt));
      // Defaults to true and is copied to the dialog's Multiselect each time it opens.
      MultiSelectProperty = DependencyProperty.Register("MultiSelect", typeof(bool), typeof(MultiFileSelection), new UIPropertyMetadata(true));
      PromptVisibilityProperty = DependencyProperty.Register("PromptVisibility", typeof(Visibility), typeof(MultiFileSelection), new PropertyMetadata(Visibility.Visible));

      AddFilesButtonContentProperty = DependencyProperty.Register("AddFilesButtonContent", typeof(object), typeof(MultiFileSelection), new PropertyMetadata(WpfControls.Properties.Resources.AddFileButtonDefaultContent));
      RemoveFilesButtonContentProperty = DependencyProperty.Register("RemoveFilesButtonContent", typeof(object), typeof(MultiFileSelection), new PropertyMetadata(WpfControls.Properties.Resources.RemoveFilesButtonDefaultContent));
      RemoveAllFilesButtonContentProperty = DependencyProperty.Register("RemoveAllFilesButtonContent", typeof(object), typeof(MultiFileSelection), new PropertyMetadata(WpfControls.Properties.Resources.RemoveAllFilesButtonDefaultContent));

      // The default filter is one description|pattern pair whose pattern, *.*, matches any file
      // name.
      FileBrowseFilterProperty = DependencyProperty.Register("FileBrowseFilter", typeof(string), typeof(MultiFileSelection), new UIPropertyMetadata(String.Format("{0}|*.*", WpfControls.Properties.Resources.SingleFileSelectionAllFilesDescription)));
      FileBrowseTitleProperty = DependencyProperty.Register("FileBrowseTitle", typeof(string), typeof(MultiFileSelection), new UIPropertyMetadata(WpfControls.Properties.Resources.SingleFileSelectionBrowseTitle));

      ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IList), typeof(MultiFileSelection));

      ViewProperty = System.Windows.Controls.ListView.ViewProperty.AddOwner(typeof(MultiFileSelection));

      // All four events bubble, so handlers on ancestor elements also see them; setting Handled
      // there suppresses the control's default action.
      AddingFilesEvent = EventManager.RegisterRoutedEvent("AddingFiles", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultiFileSelection));
      FileAddedEvent = EventManager.RegisterRoutedEvent("FileAdded", RoutingStrategy.Bubble, typeof(FileAddedEventHandler), typeof(MultiFileSelection));
      RemoveFilesEvent = EventManager.RegisterRoutedEvent("RemoveFiles", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultiFileSelection));
      RemoveAllFilesEvent = EventManager.RegisterRoutedEvent("RemoveAllFiles", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultiFileSelection));
      
      // Buttons in the template or in user markup execute these commands; the owner type ties them
      // to this control class.
      addFileCommand = new RoutedCommand("AddFilesCommand", typeof(MultiFileSelection));
      removeFilesCommand = new RoutedCommand("RemoveFilesCommand", typeof(MultiFileSelection));
      removeAllFilesCommand = new RoutedCommand("RemoveAllFilesCommand", typeof(MultiFileSelection));

      // Makes the theme style keyed by this type supply the template, which must contain the
      // PART_ListViewPart list view.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiFileSelection), new FrameworkPropertyMetadata(typeof(MultiFileSelection)));

      // Must come after the three commands are created above, because the bindings capture those
      // command instances.
      InitializeCommands();
    }
    
    public string Prompt
    {
      get { return (string)GetValue(PromptProperty); }
      set { SetValue(PromptProperty, value); }
    }

    public bool MultiSelect
    {
      get { return (bool)GetValue(MultiSelectProperty); }
      set { SetValue(MultiSelectProperty, value); }
    }

    public Visibility PromptVisibility
    {
      get { return (Visibility)GetValue(PromptVisibilityProperty); }
      set { SetValue(PromptVisibilityProperty, value); }
    }

    public object AddFilesButtonContent
    {
      get { return GetValue(AddFilesButtonContentProperty); }
      set { SetValue(AddFilesButtonContentProperty, value); }
    }

    public object RemoveFilesButtonContent
    {
      get { return GetValue(RemoveFilesButtonContentProperty); }
      set { SetValue(RemoveFilesButtonContentProperty, value); }
    }

    public object RemoveAllFilesButtonContent
    {
      get { return GetValue(RemoveAllFilesButtonContentProperty); }
      set { SetValue(RemoveAllFilesButtonContentProperty, value); }
    }
    
    public string FileBrowseFilter
    {
      get { return (string)GetValue(FileBrowseFilterProperty); }
      set { SetValue(FileBrowseFilterProperty, value); }
    }

    public string FileBrowseTitle
    {
      get { return (string)GetValue(FileBrowseTitleProperty); }
      set { SetValue(FileBrowseTitleProperty, value); }
    }

    public IList ItemsSource
    {
      get { return (System.Collections.IList) GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }

    public ViewBase View
    {

      get { return (ViewBase) GetValue(ViewProperty); }
      set { SetValue(ViewProperty, value); }
    }
    
    /// <summary>
    /// Looks up the list view part by name, then applies that part's own template at once so its
    /// elements exist before SelectedItems is used.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Template Parts.
      listViewPart = GetTemplateChild("PART_ListViewPart") as SortableListView.SortableListView;
      
      // ApplyTemplate propagation
      listViewPart.ApplyTemplate();
    }
    
    #region AddingFiles Event

    public event RoutedEventHandler AddingFiles
    {
      add
      {
        AddHandler(AddingFilesEvent, value);
      }
      remove
      {
        RemoveHandler(AddingFilesEvent, value);
      }
    }

    /// <summary>
    /// RaiseEvent runs all handlers before returning, so the caller can read Handled from the
    /// returned args to decide whether to run the default action.
    /// </summary>
    private RoutedEventArgs RaiseAddingFilesEvent()
    {
      var args = new RoutedEventArgs(MultiFileSelection.AddingFilesEvent);

      RaiseEvent(args);
      return args;
    }
    
    #endregion AddingFiles Event

    #region FilesAdded Event

    public event FileAddedEventHandler FilesAdded
    {
      add
      {
        AddHandler(FileAddedEvent, value);
      }
      remove
      {
        RemoveHandler(FileAddedEvent, value);
      }
    }

    /// <summary>
    /// The args start with ObjectToAdd equal to the file list, so handlers see the files and can
    /// change what will be added.
    /// </summary>
    private FilesAddedEventArgs RaiseFilesAddedEvent(IList<FileInfo> addedFiles)
    {

      var args = new FilesAddedEventArgs(MultiFileSelection.FileAddedEvent, addedFiles);

      RaiseEvent(args);
      return args;
    }
    
    #endregion FilesAdded Event

    #region RemoveFiles Event

    public event RoutedEventHandler RemoveFiles
    {
      add
      {
        AddHandler(MultiFileSelection.RemoveFilesEvent, value);
      }
      remove
      {
        RemoveHandler(MultiFileSelection.RemoveFilesEvent, value);
      }
    }

    private RoutedEventArgs RaiseRemoveFilesEvent()
    {
      var args = new RoutedEventArgs(MultiFileSelection.RemoveFilesEvent);

      RaiseEvent(args);
      return args;
    }
    
    #endregion RemoveFiles Event

    #region RemoveAllFiles Event

    public event RoutedEventHandler RemoveAllFiles
    {
      add
      {
        AddHandler(MultiFileSelection.RemoveAllFilesEvent, value);
      }
      remove
      {
        RemoveHandler(MultiFileSelection.RemoveAllFilesEvent, value);
      }
    }


    private RoutedEventArgs RaiseRemoveAllFilesEvent()
    {
      var args = new RoutedEventArgs(MultiFileSelection.RemoveAllFilesEvent);

      RaiseEvent(args);
      return args;
    }
    
    #endregion RemoveAllFiles Event

    #region Commands

    ///<summary>
    ///Add files to the MultiFileSelection
    ///</summary>
    public static RoutedCommand AddFilesCommand
    {
      get { return MultiFileSelection.addFileCommand; }
    }

    ///<summary>
    ///Executed when the add file command is called (OnAddFile()) -- command bindings.
    ///</summary>
    private static void OnAddFiles(object sender, ExecutedRoutedEventArgs args)
    {
      // The class binding makes sender the control that received the command; any other sender
      // returns without marking the command handled.
      var multiFileSelection = sender as MultiFileSelection;
      if (multiFileSelection == null)
      {
        return;
      }

      // A user handler that sets Handled on AddingFiles replaces the browse dialog with its own
      // behaviour.
      RoutedEventArgs eventArgs = multiFileSelection.RaiseAddingFilesEvent();

      //allow user code handling of the AddingFile event.
      if (!eventArgs.Handled)
      {
        //do the default handling, i.e. browse for a file to add
        multiFileSelection.BrowseFiles();
      }

      // Marked handled in both cases so the command does not route further up the tree.
      args.Handled = true;
    }

    ///<summary>
    ///Remove a file from the MultiFileSelection command
    ///</summary>
    public static RoutedCommand RemoveFilesCommand
    {
      get { return MultiFileSelection.removeFilesCommand; }
    }
        
        
    private static void OnRemoveFile(object sender, ExecutedRoutedEventArgs args)
    {
      var multiFileSelection = sender as MultiFileSelection;
      if (multiFileSelection == null)
      {
        return;
      }

      // Setting Handled on RemoveFiles skips the default removal of the selected items.
      RoutedEventArgs eventArgs = multiFileSelection.RaiseRemoveFilesEvent();

      //allow user code handling of the RemoveFiles event.
      if (!eventArgs.Handled)
      {
        //do the default handling, i.e. remove the selected files
        multiFileSelection.RemoveSelectedFileFromCollection();
      }
      args.Handled = true;
    }

    ///<summary>
    ///Remove all files command
    ///</summary>
    public static RoutedCommand RemoveAllFilesCommand
    {
      get { return MultiFileSelection.removeAllFilesCommand; }
    }
        
    private static void OnRemoveAllFiles(object sender, ExecutedRoutedEventArgs args)
    {
      var multiFileSelection = sender as MultiFileSelection;
      if (multiFileSelection == null)
      {
        return;
      }

      // Setting Handled on RemoveAllFiles skips the default clearing of ItemsSource.
      RoutedEventArgs eventArgs = multiFileSelection.RaiseRemoveAllFilesEvent();

      //allow user code handling of the RemoveAllFiles event.
      if (!eventArgs.Handled)
      {
        //do the default handling, i.e. remove all files
        multiFileSelection.RemoveAllFilesFromCollection();
      }

      args.Handled = true;
    }


    /// <summary>
    /// Class bindings apply to every instance of the type; this runs once, from the static
    /// constructor.
    /// </summary>
    private static void InitializeCommands()
    {
      //Register class command binding for AddFileCommand handling.
      CommandManager.RegisterClassCommandBinding(
          typeof(MultiFileSelection), new CommandBinding(addFileCommand, MultiFileSelection.OnAddFiles));

      //Register class command binding for RemoveFile handling.
      CommandManager.RegisterClassCommandBinding(
          typeof(MultiFileSelection), new CommandBinding(removeFilesCommand, MultiFileSelection.OnRemoveFile));

      //Register class command binding for removeAllFilesCommand handling.
      CommandManager.RegisterClassCommandBinding(
          typeof(MultiFileSelection), new CommandBinding(removeAllFilesCommand, MultiFileSelection.OnRemoveAllFiles));
    }

    #endregion Commands

    /// <summary>
    /// Returns the template list view's selection, so it is only usable after OnApplyTemplate has
    /// found the part.
    /// </summary>
    public IList SelectedItems
    {
      get
      {
        return listViewPart.SelectedItems;
      }
    }
   
    private void RemoveSelectedFileFromCollection()
    {
      if (ItemsSource != null)
      {
        // Copies the selection first, because removing items from the bound list can change the
        // selection while it is being enumerated.
        IList itemsToRemove = new ArrayList(SelectedItems);
        foreach (var item in itemsToRemove)
        {
          // Each selected item is passed once to IList.Remove on the bound list.
          ItemsSource.Remove(item);
        }
      }
    }
 
    private void RemoveAllFilesFromCollection()
    {
      if (ItemsSource != null)
      {
        // Empties the bound list in one call; nothing happens when no list is bound.
        ItemsSource.Clear();
      }
    }

    ///<summary>
    ///Browse files and set collection property to new FileInfos represented by selection.
    ///</summary>
    private void BrowseFiles()
    {
      // Left null so the dialog's initial directory is not set.
      DirectoryInfo initialDirectory = null;

      // The overload returns null when the dialog is not confirmed, so no FilesAdded event is
      // raised then.
      var result = BrowseFiles(initialDirectory);

      // always convert result back to list of file info if file(s) were browsed.
      if (result != null)
      {
        // wrap list of selected FileInfos in EventArgs.
        var addFilesEventArgs = RaiseFilesAddedEvent(result);

        // Example: the user picks a.txt and b.txt, so ObjectToAdd is a two-element List<FileInfo>
        // that is added as one item, and ItemsSource grows by one entry. If a handler sets
        // ObjectToAdd to null, nothing is added while AddedFiles still holds both files.
        if (addFilesEventArgs.ObjectToAdd != null && ItemsSource != null)
        {
          // add returned instance wrapped as a (generic) list of ojects 
          ItemsSource.Add(addFilesEventArgs.ObjectToAdd);
        }
      }
    }

    ///<summary>
    ///Browse files and set collection property to new FileInfos represented by selection.
    ///</summary>
    private IList<FileInfo> BrowseFiles(DirectoryInfo initialDirectory)
    {
      // The dialog is disposed when the block ends, after FileNames has been read.
      using (var openFileDialog = new OpenFileDialog())
      {
        // set title
        openFileDialog.Title = FileBrowseTitle;
        // set filter, e.g. "png files (*.png)|*.png";
        openFileDialog.Filter = FileBrowseFilter;

        // multiselect
        openFileDialog.Multiselect = MultiSelect;

        // Pre-checks the dialog's read-only check box, which appears only when ShowReadOnly is
        // set, and it is not set here.
        openFileDialog.ReadOnlyChecked = true;

        // With both checks on, the dialog itself refuses names of files or folders that do not
        // exist, so each returned path named an existing file when it was chosen.
        openFileDialog.CheckFileExists = true;
        openFileDialog.CheckPathExists = true;

        if (initialDirectory != null)
        {
          openFileDialog.InitialDirectory = initialDirectory.FullName;
        }

        // Blocks until the user closes the dialog.
        DialogResult r = openFileDialog.ShowDialog();

        // Any result other than OK, such as Cancel, yields null rather than an empty list.
        if (r != DialogResult.OK)
        {
          return null;
        }

        // convert result back to list of file info
        var fileinfos = new List<FileInfo>();

        // FileNames holds every chosen path, and just one when Multiselect is false; each becomes
        // a FileInfo in the order the dialog returns them.
        foreach (string fileName in openFileDialog.FileNames)
        {
          fileinfos.Add(new FileInfo(fileName));
        }

        return fileinfos;
      }
    }
  }

  /// <summary>
  /// Carries the browsed files from the control to FilesAdded handlers and back again; AddedFiles
  /// can only be read, while ObjectToAdd can be set by handlers.
  /// </summary>
  public class FilesAddedEventArgs : RoutedEventArgs
  {
    /// <param name="id">The associated routed event.</param>
    public FilesAddedEventArgs(RoutedEvent id, IList<FileInfo> addedFiles)
      : base(id)
    {
      this.AddedFiles = addedFiles;
      // Both properties begin as the same list reference, so by default the control adds the whole
      // browsed list as one item.
      this.ObjectToAdd = addedFiles;
    }

    public IList<FileInfo> AddedFiles { get; private set; }

    /// <summary>
    /// Writable so a handler can put its own object in place of the file list, or set null to stop
    /// the control from adding anything.
    /// </summary>
    public object ObjectToAdd
    {
        get;
        set;
    }
  }
}
