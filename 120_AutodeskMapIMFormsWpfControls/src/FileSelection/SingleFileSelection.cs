/*
 * Lets the user pick one file path through a WinForms open or save dialog and holds it in the
 * SelectedFile dependency property. The visuals come from a theme style keyed by this type.
 * Executing AddingFileCommand reaches OnBrowse through a class-level binding. OnBrowse raises the
 * bubbling AddingFile event, and if no handler marks it Handled, BrowseFile shows a dialog chosen
 * by Mode. The dialog starts in the nearest existing folder of the current file. On OK,
 * SelectedFile and FilterIndex are written back and FileSelected is raised. Cancelling leaves both
 * properties untouched.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Properties;

namespace Autodesk.Map.IM.Forms.WpfControls.FileSelection
{
    /// <summary>
    /// A fileselection consist of a label, a textbox and a button which opens the Savedialog or Opendialog
    /// </summary>
    public class SingleFileSelection : System.Windows.Controls.Control
    {
        #region Dependencyproperties

        /// <summary>
        /// The defaults for the prompt, button content, filter and title all come from the resource
        /// file, so they follow the UI culture.
        /// </summary>
        public static readonly DependencyProperty PromptProperty = DependencyProperty.Register("Prompt", typeof(string), typeof(SingleFileSelection),
            new PropertyMetadata(Properties.Resources.SingleFileSelectionDefaultPrompt));

        public static readonly DependencyProperty PromptVisibilityProperty = DependencyProperty.Register("PromptVisibility", typeof(Visibility), typeof(SingleFileSelection),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Defaults to Open. GetFileDialog builds a dialog only for Open and Save and throws for
        /// any other value.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(SelectionMode), typeof(SingleFileSelection),
            new UIPropertyMetadata(SelectionMode.Open));

        /// <summary>
        /// Has no default, so it stays null until a file is chosen or bound. BrowseFile reads it to
        /// pick the starting folder.
        /// </summary>
        public static readonly DependencyProperty SelectedFileProperty = DependencyProperty.Register("SelectedFile", typeof(FileInfo), typeof(SingleFileSelection));

        public static readonly DependencyProperty BrowseButtonContentProperty = DependencyProperty.Register("BrowseButtonContent", typeof(object), typeof(SingleFileSelection),
            new PropertyMetadata(Properties.Resources.BrowseButtonDefaultContent));

        /// <summary>
        /// The default filter has one entry pairing the resource description with *.*, so every
        /// file is listed.
        /// </summary>
        public static readonly DependencyProperty FileBrowseFilterProperty = DependencyProperty.Register("FileBrowseFilter", typeof(string), typeof(SingleFileSelection),
            new UIPropertyMetadata(string.Format("{0}|*.*", Properties.Resources.SingleFileSelectionAllFilesDescription)));

        public static readonly DependencyProperty FileBrowseTitleProperty = DependencyProperty.Register("FileBrowseTitle", typeof(string), typeof(SingleFileSelection),
            new UIPropertyMetadata(Properties.Resources.SingleFileSelectionBrowseTitle));

        /// <summary>
        /// WinForms filter indices are one-based, so 1 selects the first filter pair. After a
        /// successful browse this holds the filter the user last picked.
        /// </summary>
        public static readonly DependencyProperty FilterIndexProperty = DependencyProperty.Register("FilterIndex", typeof(int), typeof(SingleFileSelection),
            new UIPropertyMetadata(1));

        public static readonly DependencyProperty TextBoxIsEnabledProperty = DependencyProperty.Register("TextBoxIsEnabled", typeof(bool), typeof(SingleFileSelection),
            new UIPropertyMetadata(true));

        /// <summary>
        /// Only read when a Save dialog is built. Open dialogs ignore it.
        /// </summary>
        public static readonly DependencyProperty OverwritePromptProperty =  DependencyProperty.Register("OverwritePrompt", typeof(bool), typeof(SingleFileSelection),
            new UIPropertyMetadata(true));
        #endregion

        #region Routed Events

        /// <summary>
        /// Raised before any dialog opens. A handler that sets Handled stops the dialog, which lets
        /// the host supply its own selection.
        /// </summary>
        public static readonly RoutedEvent AddingFileEvent = EventManager.RegisterRoutedEvent("AddingFile", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SingleFileSelection));
		public static readonly RoutedEvent FileSelectedEvent = EventManager.RegisterRoutedEvent("FileSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SingleFileSelection));

		#endregion

		private static readonly RoutedCommand addingFileCommand = new RoutedCommand("AddingFileCommand", typeof(SingleFileSelection));
		private static readonly RoutedCommand fileSelectedCommand = new RoutedCommand("FileSelectedCommand", typeof(SingleFileSelection));

		/// <summary>
		/// The style key override makes the control look up a default style for this type. The
		/// command binding is registered once, for all instances.
		/// </summary>
		static SingleFileSelection()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SingleFileSelection), new FrameworkPropertyMetadata(typeof(SingleFileSelection)));
            InitializeCommands();
        }

        #region Public Properties

        /// <summary>
        /// Text shown before the textbox
        /// </summary>
        public string Prompt
        {
            get { return (string)GetValue(PromptProperty); }
            set { SetValue(PromptProperty, value); }
        }

        /// <summary>
        /// Prompt Visibility
        /// </summary>
        public Visibility PromptVisibility
        {
            get { return (Visibility)GetValue(PromptVisibilityProperty); }
            set { SetValue(PromptVisibilityProperty, value); }
        }

        /// <summary>
        /// The Mode the Control is in, e.g Openmode or Savemode
        /// </summary>
        public SelectionMode Mode 
        {
            get { return (SelectionMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// The currently selected file
        /// </summary>
        public FileInfo SelectedFile
        {
            get { return (FileInfo)GetValue(SelectedFileProperty); }
            set { SetValue(SelectedFileProperty, value); }
        }

        /// <summary>
        /// This content is what you can see on the default Buttontemplate, to change the label, 
        /// you only have to change this value not the Buttontemplate!
        /// </summary>
        public object BrowseButtonContent
        {
            get { return GetValue(BrowseButtonContentProperty); }
            set { SetValue(BrowseButtonContentProperty, value); }
        }

        /// <summary>
        /// A filterstring like you can use in a WINFORMS.FileDialog
        /// </summary>
        public string FileBrowseFilter
        {
            get { return (string)GetValue(FileBrowseFilterProperty); }
            set { SetValue(FileBrowseFilterProperty, value); }
        }

        /// <summary>
        /// Caption of the Openfiledialog/ Savefiledialog
        /// </summary>
        public string FileBrowseTitle
        {
            get { return (string)GetValue(FileBrowseTitleProperty); }
            set { SetValue(FileBrowseTitleProperty, value); }
        }

        /// <summary>
        /// The Index of a filter in the FileBrowseFilter-String, in wich files should be displayed
        /// </summary>
        public int FilterIndex
        {
            get { return (int)GetValue(FilterIndexProperty); }
            set { SetValue(FilterIndexProperty, value); }
        }

        /// <summary>
        /// Defines whether the textbox is enabled, by default true
        /// </summary>
        public bool TextBoxIsEnabled
        {
            get { return (bool)GetValue(TextBoxIsEnabledProperty); }
            set { SetValue(TextBoxIsEnabledProperty, value); }
        }

        /// <summary>
        /// Determines whether a prompt for overwriting becomes shown when setting to true, default is true
        /// </summary>
       public bool OverwritePrompt
        {
            get { return (bool)GetValue(OverwritePromptProperty); }
            set { SetValue(OverwritePromptProperty, value); }
        }

		#endregion

		#region EventHandling

		/// <summary>
		/// Occurs when a file has to be selected by a file selection dialog.
		/// </summary>
		public event RoutedEventHandler AddingFile
		{
		    add { AddHandler(AddingFileEvent, value); }
			remove { RemoveHandler(AddingFileEvent, value); }
		}
		/// <summary>
		/// The args are returned so that OnBrowse can read Handled after all handlers have run.
		/// </summary>
		private RoutedEventArgs RaiseAddingFileEvent()
		{
			var addingFileEventArgs = new RoutedEventArgs(AddingFileEvent);
			RaiseEvent(addingFileEventArgs);

			return addingFileEventArgs;
		}

		/// <summary>
		/// Occurs after a new file has been selected.
		/// </summary>
		public event RoutedEventHandler FileSelected
		{
		    add { AddHandler(FileSelectedEvent, value); }
			remove { RemoveHandler(FileSelectedEvent, value); }
		}
		private RoutedEventArgs RaiseFileSelectedEvent()
		{
			var fileSelectedEventArgs = new RoutedEventArgs(FileSelectedEvent);
			RaiseEvent(fileSelectedEventArgs);

			return fileSelectedEventArgs;
		}
		#endregion

		#region Commands

		public static RoutedCommand AddingFileCommand
		{
			get { return addingFileCommand; }
		}

		public static RoutedCommand FileSelectedCommand
		{
			get { return fileSelectedCommand; }
		}

		/// <summary>
		/// With a class binding, the sender is the SingleFileSelection instance the command was
		/// routed to. The type check guards against any other sender.
		/// </summary>
		static void OnBrowse(object sender, ExecutedRoutedEventArgs args)
		{
			var control = sender as SingleFileSelection;

			if (control == null)
				return;

			var addingFileEventArgs = control.RaiseAddingFileEvent();
			
            //if not cancelled by eventhandler, continue processing
			if (!addingFileEventArgs.Handled)
				control.BrowseFile();

			// The command is marked handled even when the dialog was skipped, so routing stops
			// here in both cases.
			args.Handled = true;
		}

		static void InitializeCommands()
		{
			// A class-level binding applies to every instance without per-instance setup.
			// Executing AddingFileCommand on or inside the control therefore reaches OnBrowse.
			CommandManager.RegisterClassCommandBinding(typeof(SingleFileSelection), new CommandBinding(addingFileCommand, OnBrowse));
		}

		#endregion

		#region Methods

		void BrowseFile()
		{
			// Stays null when no file is selected, so the dialog keeps its default folder.
			DirectoryInfo initialDirectory = null;
			if (SelectedFile != null)
			{
				// The file path is treated as a folder that does not exist, so the loop climbs to
				// the nearest existing ancestor. Example: C:\data\out\a.txt, then C:\data\out,
				// which exists and is used. If no ancestor exists, the loop ends at null.
				initialDirectory = new DirectoryInfo(SelectedFile.FullName);
				while (initialDirectory != null && !initialDirectory.Exists)
					initialDirectory = initialDirectory.Parent;
			}

			int filterIndex;
			FileInfo selectedFile = BrowseFile(initialDirectory, out filterIndex);

			// A null result means the dialog was cancelled, so nothing changes and no event is
			// raised.
			if (selectedFile != null)
			{
				SelectedFile = selectedFile;
				FilterIndex = filterIndex;

				// Raised after both properties are set, so handlers see the new file and filter.
				RaiseFileSelectedEvent();
			}
		}

		FileInfo BrowseFile(DirectoryInfo initialDirectory, out int filterIndex)
		{
			// The dialog is disposed when the using block ends, on every path including cancel.
			using (var dialog = GetFileDialog())
			{
				dialog.Title = FileBrowseTitle;
				dialog.Filter = FileBrowseFilter;
				dialog.FilterIndex = FilterIndex;
				dialog.CheckPathExists = true;

				// InitialDirectory is set only when an existing folder was found. Otherwise the
				// dialog chooses its own start folder.
				if (initialDirectory != null)
					dialog.InitialDirectory = initialDirectory.FullName;

				// ShowDialog is modal and blocks here until the user closes the dialog.
				DialogResult result = dialog.ShowDialog();
				if (result != DialogResult.OK)
				{
					// The out parameter must be assigned on every return, so cancel hands back the
					// current value unchanged.
					filterIndex = FilterIndex;
					return null;
				}

				// Keeping the user's filter means the next browse reopens on the same filter.
				filterIndex = dialog.FilterIndex;
				return new FileInfo(dialog.FileName);
			}
		}

		FileDialog GetFileDialog()
		{
			if (Mode == SelectionMode.Open)
			{
				// Open mode accepts exactly one file, and that file must already exist.
				var openDialog = new OpenFileDialog
				                 	{
				                 		Multiselect = false,
				                 		ReadOnlyChecked = true,
				                 		CheckFileExists = true,
                                        CheckPathExists = true
				                 	};
				return openDialog;
			}

			if (Mode == SelectionMode.Save)
			{
				// Save mode allows a new file name. Whether replacing an existing file asks for
				// confirmation follows the OverwritePrompt property.
				var saveDialog = new SaveFileDialog
				                 	{
				                 		CheckFileExists = false,
				                 		OverwritePrompt = OverwritePrompt
				                 	};
				return saveDialog;
			}

			throw new NotImplementedException("SelectionMode " + Mode + " not implemented");
		}

		/// <summary>
		/// Gives focus to a TextBox found in the template, assuming a Border whose child is a Grid.
		/// It returns true only when focus was actually moved. It returns false if the template has
		/// another shape, holds no TextBox, or every TextBox already has focus.
		/// </summary>
		public bool FocusToTextBox()
		{
			var border = GetVisualChild(0) as Border;

			if (border != null)
			{
				var grid = border.Child as Grid;

				if (grid != null)
				{
					bool textBoxFound = false;

					foreach (UIElement rawElement in grid.Children)
					{
						// This is an exact type match, so a control derived from TextBox is
						// skipped.
						if (rawElement.GetType().Equals(typeof(System.Windows.Controls.TextBox)))
						{
							textBoxFound = true;

							// An already focused box is passed over, and the search goes on to
							// later children.
							if (!rawElement.IsFocused)
							{
								rawElement.Focus();
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		#endregion

		#region Enums

		/// <summary>
		/// Indicates in which Mode the Fileselection is in
		/// </summary>
		public enum SelectionMode
		{
			//whether you want to select an existing file			
			Open,
			//whether you want to select where to save a file
			Save
		}

		#endregion
	}
}
