using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.WpfControls.Properties;
using Autodesk.Map.IM.Forms.WpfControls.Validation;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    // The WPF button: without this, Button names the forms framework's (016) Autodesk.Map.IM.Forms.Button of the enclosing namespace.
    using Button = System.Windows.Controls.Button;

    /// <summary>
    /// Base class for wizard pages: runs control-level and semantic validation, shows errors or
    /// warnings in a shared region, writes a log file from a template and routes the task, log,
    /// report and custom action commands.
    /// </summary>
    public abstract class BasePage : Page, IWizardPage
    {
        /// <summary>
        /// Holds all validation warnings, which are currently displayed.
        /// </summary>
        private readonly List<string> currentValidationWarnings = new List<string>();
       
        private ValidationRuleMediator valRuleMediator;

        public IWizardController Controller { get; set; }

        protected Button taskButton;

        private bool propertyChangedValidateSemanticHandlerExists;

        static BasePage()
        {
            // Makes the page pick up the default style keyed to BasePage, whose template must
            // contain the parts looked up in BasePage_Loaded.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BasePage), new FrameworkPropertyMetadata(typeof(BasePage)));
            // Class command bindings are registered once per type here, so every page instance
            // handles the four routed commands without per-instance bindings.
            InitializeCommands();
        }

        protected BasePage()
        {
            Loaded += BasePage_Loaded;
            Unloaded += BasePage_Unloaded;
        }

        void BasePage_Loaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            // The mediator is optional: when the template has no element of that name it stays
            // null and IsPageComplete skips control validation.
            valRuleMediator = Template.FindName("valRuleMediator", this) as ValidationRuleMediator;

            PageHeader pageHeader = Template.FindName("BasePageHeader", this) as PageHeader;
            // Assumes the template contains a PageHeader named "BasePageHeader"; without it
            // pageHeader is null and this line throws.
            taskButton = pageHeader.Template.FindName("PART_TaskBtn", pageHeader) as Button;
        }

        private void BasePage_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #region DependencyProperties

        #region DescriptionProperty

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(BasePage));

        [CanBeNull]
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        #endregion

        #region TitleProperty

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(BasePage));

        [CanBeNull]
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion

        #region VerticalScrollBarVisibilityProperty

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(BasePage),
                new PropertyMetadata(ScrollBarVisibility.Auto));

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        #endregion

        #region TaskButtonContentProperty

        public static readonly DependencyProperty TaskButtonContentProperty =
            DependencyProperty.Register("TaskButtonContent", typeof(string), typeof(BasePage),
                new FrameworkPropertyMetadata(null));

        [CanBeNull]
        public string TaskButtonContent
        {
            get { return (string)GetValue(TaskButtonContentProperty); }
            set { SetValue(TaskButtonContentProperty, value); }
        }

        #endregion

        #region ValidationHeaderProperty

        public static readonly DependencyProperty ValidationHeaderProperty =
            DependencyProperty.Register("ValidationHeader", typeof(string), typeof(BasePage),
                new UIPropertyMetadata(Properties.Resources.BasePageValidationHeaderError));

        /// <summary>
        /// Header for semanticalErrorsAndWarnings region.
        /// To make this work, RegisterPropertyChangedHandler() must be called after changing the ValidationHeader (<see cref="OnValidateSemanticalErrorsAndWarnings"/> does that)
        /// </summary>                
        [CanBeNull]
        public string ValidationHeader
        {
            get { return (string)GetValue(ValidationHeaderProperty); }
            set { SetValue(ValidationHeaderProperty, value); }
        }

        #endregion

        #region ValidationHeaderWarningProperty

        public static readonly DependencyProperty ValidationHeaderWarningProperty =
            DependencyProperty.Register("ValidationHeaderWarning", typeof(string), typeof(BasePage),
                new UIPropertyMetadata(
                    Properties.Resources.BasePageValidationHeaderWarning));

        /// <summary>
        /// Header for semanticalErrorsAndWarnings region.
        /// To make this work, RegisterPropertyChangedHandler() must be called after changing the ValidationHeaderWarning (<see cref="OnValidateSemanticalErrorsAndWarnings"/> does that)
        /// </summary>
        [CanBeNull]
        public string ValidationHeaderWarning
        {
            get { return (string)GetValue(ValidationHeaderWarningProperty); }
            set { SetValue(ValidationHeaderWarningProperty, value); }
        }

        #endregion

        #region ValidationHeaderErrorProperty

        public static readonly DependencyProperty ValidationHeaderErrorProperty =
            DependencyProperty.Register("ValidationHeaderError", typeof(string), typeof(BasePage),
                new UIPropertyMetadata(
                    Properties.Resources.BasePageValidationHeaderError));

        /// <summary>
        /// Header for semanticalErrorsAndWarnings region.
        /// To make this work, RegisterPropertyChangedHandler() must be called after changing the ValidationHeaderError (<see cref="OnValidateSemanticalErrorsAndWarnings"/> does that)
        /// </summary>
        [CanBeNull]
        public string ValidationHeaderError
        {
            get { return (string)GetValue(ValidationHeaderErrorProperty); }
            set { SetValue(ValidationHeaderErrorProperty, value); }
        }

        #endregion

        #region SemanticalErrorsAndWarningsProperty

        public static readonly DependencyProperty SemanticalErrorsAndWarningsProperty =
            DependencyProperty.Register("SemanticalErrorsAndWarnings", typeof(ICollection<string>),
                                        typeof(BasePage),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Collection of semantical errors and warnings, invisible in case the collection is empty.
        /// To make sure the revalidation and color changes are invoked after setting this property,
        /// call RegisterPropertyChangedHandler(). <see cref="OnValidateSemanticalErrorsAndWarnings"/> does that.
        /// </summary>
        [CanBeNull]
        public ICollection<string> SemanticalErrorsAndWarnings
        {
            get { return (ICollection<string>)GetValue(SemanticalErrorsAndWarningsProperty); }
            set { SetValue(SemanticalErrorsAndWarningsProperty, value); }
        }

        #endregion

        #region SemanticalErrorsAndWarningsImageProperty

        public static readonly DependencyProperty SemanticalErrorsAndWarningsImageProperty =
            DependencyProperty.Register("SemanticalErrorsAndWarningsImage", typeof(ImageSource), typeof(BasePage),
                                        new FrameworkPropertyMetadata(null));

        [CanBeNull]
        public ImageSource SemanticalErrorsAndWarningsImage
        {
            get { return (ImageSource)GetValue(SemanticalErrorsAndWarningsImageProperty); }
            set { SetValue(SemanticalErrorsAndWarningsImageProperty, value); }
        }

        #endregion

        #endregion

        #region Validation

        protected virtual void OnTaskBtnClicked([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
        }

        protected virtual void TaskBtnFinished()
        {
        }

        protected virtual bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Runs control validation first and semantic validation always, so the error or warning
        /// region is refreshed even when controls are already invalid.
        /// </summary>
        public virtual bool IsPageComplete()
        {
            bool valid = true;

            if (valRuleMediator != null)
            {
                valid = valRuleMediator.ValidateObservedControls();                
            }

            IList<string> errors = new List<string>();
            IList<string> warnings = new List<string>();

            OnValidateSemanticalErrorsAndWarnings(ref errors, ref warnings);
            // The && short-circuits, so when control validation fails SetValidationResults is not
            // called and the semantic messages from this pass are not shown.
            valid = valid && SetValidationResults(errors, warnings);

            return valid;
        }

        /// <summary>
        /// Sets the validation results by setting UI properties. Warnings are only shown once to the user and
        /// thus will be hidden automatically in case they get displayed a second time.
        /// </summary>
        /// <param name="validationErrors">Validation errors like "blank does not exist".
        /// If this list is not null and also has items, it is identified as error - the warnings are showed then on.
        /// See <see cref="SetValidationResults(IList{string}, IList{string}, bool)"/> for different behavior of warnings.</param>
        /// <param name="validationWarnings">Validation warnings like "Blank does not yet exist", which are shown until a different set of warnings is displayed.</param>
        /// <returns>true, if the page is complete, otherwise false.</returns>
        [DelegationMethod]
        protected bool SetValidationResults(
            [CanBeNull] IList<string> validationErrors,
            [CanBeNull] IList<string> validationWarnings)
        {
            return SetValidationResults(validationErrors, validationWarnings, true);
        }

        /// <summary>
        /// Sets the validation results by setting UI properties.
        /// </summary>
        /// <param name="validationErrors">Validation errors like "blank does not exist".
        /// If this list is not null and also has items, it is identified as error - the warnings are showed then on.</param>
        /// <param name="validationWarnings">Validation warnings like "Blank does not yet exist".</param>
        /// <param name="showWarningsOnlyOnce">If true, the warnings, only simple strings are checked, are only shown once and
        /// thus will be hidden automatically in case they get displayed a second time.
        /// If false, the warnings and errors are treated equally, thus they will be countinuously displayed as long or until a new
        /// set of warnings is displayed.
        /// Even setting <paramref name="showWarningsOnlyOnce"/> to true does not prevent the warnings from being shown a second time,
        /// when the page was reopened, for example after choosing a new file.</param>
        /// <returns>true, if the page is complete, otherwise false.</returns>
        protected bool SetValidationResults(
            [CanBeNull] IList<string> validationErrors,
            [CanBeNull] IList<string> validationWarnings, bool showWarningsOnlyOnce)
        {
            bool pageIsComplete;
            // Errors take priority over warnings: with any error the warnings are not shown and
            // the remembered warnings are reset, so they will be shown again once the errors are
            // gone.
            if (validationErrors != null && validationErrors.Count > 0)
            {
                ValidationHeader = ValidationHeaderError;
                SemanticalErrorsAndWarningsImage = WPFIcons.Error32;
                SemanticalErrorsAndWarnings = validationErrors;
                currentValidationWarnings.Clear();
                pageIsComplete = false;
            }
            else if (validationWarnings != null && validationWarnings.Count > 0)
            {
                if (showWarningsOnlyOnce)
                {
                    pageIsComplete = true; // assume the warnings are shown already

                    // Warnings count as already shown only if the same strings appear in the same
                    // order. For example, ["a","b"] after ["a","b"] completes the page, while
                    // ["b","a"] or ["a"] shows them again.
                    if (currentValidationWarnings.Count != validationWarnings.Count) // check, if the warnings are shown already
                    {
                        pageIsComplete = false;                        
                    }
                    else
                    {
                        for (int index = 0; index < validationWarnings.Count; index++) // iterate too all warnings
                        {
                            // Culture-invariant comparison, so the same warning text always
                            // compares equal regardless of the current UI culture.
                            if (!validationWarnings[index].Equals(currentValidationWarnings[index], StringComparison.InvariantCulture))
                            {
                                pageIsComplete = false;                                
                                break;
                            }
                        }
                    }
                }
                else
                {
                    pageIsComplete = false; // do not show warnings only once                    
                }

                if (!pageIsComplete)
                {
                    ValidationHeader = ValidationHeaderWarning;
                    SemanticalErrorsAndWarningsImage = WPFIcons.Warning32;
                    SemanticalErrorsAndWarnings = validationWarnings;
                    currentValidationWarnings.Clear();
                    currentValidationWarnings.AddRange(validationWarnings);
                }
                else
                {
                    // The second identical showing lets the user proceed and hides the region, and
                    // clearing the list means the same warnings would block once more on the next
                    // pass.
                    SemanticalErrorsAndWarnings = null;
                    currentValidationWarnings.Clear();
                }
            }
            else
            {
                pageIsComplete = true;
                SemanticalErrorsAndWarnings = null;
                currentValidationWarnings.Clear();                
            }
            // Runs after SemanticalErrorsAndWarnings is set, because the handler is attached or
            // detached depending on whether that collection is now empty.
            RegisterPropertyChangedHandler();
            return pageIsComplete;
        }

        private void RegisterPropertyChangedHandler()
        {
            // Revalidation on data change only works when the controller's data object implements
            // INotifyPropertyChanged, and otherwise messages stay until the next IsPageComplete.
            if (Controller != null && Controller.DataObject != null)
            {
                var pchDataObj = Controller.DataObject as INotifyPropertyChanged;
                if (pchDataObj != null)
                {
                    if (SemanticalErrorsAndWarnings != null && SemanticalErrorsAndWarnings.Count > 0)
                    {
                        // The flag keeps the handler from being added twice, which would run
                        // revalidation twice per property change.
                        if (!propertyChangedValidateSemanticHandlerExists)
                        {
                            pchDataObj.PropertyChanged += OnPropertyChangedValidateSemantic;
                            propertyChangedValidateSemanticHandlerExists = true;
                        }
                    }
                    else
                    {
                        UnregisterPropertyChangedHandler(pchDataObj);
                    }
                }
            }
        }

        public void UnregisterPropertyChangedHandler()
        {
            // Requires a non-null Controller, unlike the private overload, which tolerates a null
            // notifier.
            UnregisterPropertyChangedHandler(Controller.DataObject as INotifyPropertyChanged);
        }

        private void UnregisterPropertyChangedHandler([CanBeNull] INotifyPropertyChanged propertyChangedNotifier)
        {
            if (propertyChangedNotifier != null)
            {
                propertyChangedNotifier.PropertyChanged -= OnPropertyChangedValidateSemantic;
                propertyChangedValidateSemanticHandlerExists = false;
            }
        }

        /// <summary>
        /// Override to add semantic messages to the supplied lists. Both start as empty lists, and
        /// a null or empty list means none.
        /// </summary>
        protected virtual void OnValidateSemanticalErrorsAndWarnings(
            [CanBeNull] ref IList<string> validationErrors,
            [CanBeNull] ref IList<string> validationWarnings)
        {
            // empty implementation
        }

        protected void OnPropertyChangedValidateSemantic([NotNull] object sender, [NotNull] PropertyChangedEventArgs args)
        {
            IList<string> errors = new List<string>();
            IList<string> warnings = new List<string>();

            // Clearing before revalidation means any warning still present is treated as new and
            // shown again, so a data change never completes the page silently.
            currentValidationWarnings.Clear(); // the OnValidateSemanticalErrorsAndWarnings can decide which warnings to show, thus the old warning list will be cleared in any case

            OnValidateSemanticalErrorsAndWarnings(ref errors, ref warnings);
            SetValidationResults(errors, warnings);            
        }

        #endregion

        #region CommandBindings

        [NotNull]
        public static RoutedCommand StartTaskCommand
        {
            get { return startTaskCommand; }
        }

        private static readonly RoutedCommand startTaskCommand = new RoutedCommand("StartTaskCommand", typeof(BasePage));

        private static void OnStartTask([NotNull] object sender, [NotNull] ExecutedRoutedEventArgs args)
        {
            var page = sender as BasePage;
            if (page == null)
            {
                return;
            }

            // Runs the task and then the finish hook synchronously on the UI thread, and marks the
            // command handled so it does not route further.
            page.OnTaskBtnClicked(sender, args);
            page.TaskBtnFinished();
            args.Handled = true;
        }

        private static void OnCanStartTask([NotNull] object sender, [NotNull] CanExecuteRoutedEventArgs args)
        {
            var page = sender as BasePage;
            if (page == null)
            {
                return;
            }

            args.CanExecute = page.CanExecute();
        }

        public static RoutedCommand ViewLogCommand
        {
            get { return viewLogCommand; }
        }

        private static readonly RoutedCommand viewLogCommand = new RoutedCommand("ViewLogCommand", typeof(BasePage));
        private FileInfo logFile;
        private string logFileTemplate;
        private StreamWriter logFileWriter;
        private readonly IDictionary<string, IEnumerator> logFilePlaceholderEnumeratorMap = new Dictionary<string, IEnumerator>();

        private static void OnViewLog(object sender, ExecutedRoutedEventArgs e)
        {
            var basePage = sender as BasePage;
            if (basePage != null)
            {
                // Reports a missing log as a message in the validation region instead of throwing.
                // This appends to the current collection, which must not be read-only.
                if (basePage.logFile == null || !basePage.logFile.Exists)
                {
                    ICollection<string> semanticalErrorsAndWarnings = basePage.SemanticalErrorsAndWarnings ?? new List<string>();
                    semanticalErrorsAndWarnings.Add(Properties.Resources.LogFileNotFound);
                    basePage.SemanticalErrorsAndWarnings = semanticalErrorsAndWarnings;
                }
                else
                {
                    using (var proc = new Process())
                    {
                        proc.StartInfo.FileName = basePage.logFile.FullName;
                        // Shell execute opens the file with the application associated with its
                        // extension. The Process object is disposed right after start, and this
                        // does not end the launched program.
                        proc.StartInfo.UseShellExecute = true;
                        proc.Start();
                    }
                }
            }
        }

        /// <summary>
        /// The name of the log file to be created. You get the full file name as parameter in OnInitLogFile.
        /// </summary>
        /// <value>The name of the log file.</value>
        public virtual string LogFileName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Should contain the template for the log file with placeholders in format [Placeholder name].
        /// You can fill these placeholders by calling SetLogFilePlaceholderValue methods.
        /// </summary>
        /// <value>The log file template.</value>
        public virtual string LogFileTemplate
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Initializes the log file template for later use in InitializeLogFile().
        /// This method should be called when the page gets displayed.
        /// </summary>
        protected void InitializeLogFileTemplate()
        {
            // An empty template leaves any earlier template in place, and InitializeLogFile then
            // writes nothing when the stored template is null or empty.
            if (!string.IsNullOrEmpty(LogFileTemplate))
            {
                logFileTemplate = LogFileTemplate;
            }
        }

        /// <summary>
        /// Replaces a single placeholder of the log file template.
        /// </summary>
        /// <param name="placeholderName">Name of the placeholder.</param>
        /// <param name="value">The new value for the placeholder.</param>
        protected virtual void SetLogFilePlaceholderValue([NotNull] string placeholderName, [NotNull] string value)
        {
            if (placeholderName == null)
            {
                throw new ArgumentNullException("placeholderName");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (logFileTemplate != null)
            {
                // Replaces every occurrence in the stored template, and the change is permanent
                // until InitializeLogFileTemplate reloads it.
                logFileTemplate = logFileTemplate.Replace(ConvertPlaceholderNameToPlaceholder(placeholderName), value);
            }
        }

        /// <summary>
        /// Converts the name of a placeholder to its visible string representation in the template
        /// </summary>
        /// <param name="placeholderName">Name of the placeholder.</param>
        /// <returns>The placeholder in the format "[name]"</returns>
        private string ConvertPlaceholderNameToPlaceholder(string placeholderName)
        {
            return string.Format("[{0}]", placeholderName);
        }

        /// <summary>
        /// Replaces a group of placeholders of the log file with values of an enumerator.
        /// Preferable you take this method for log file outputs with an undetermined length of lines.
        /// </summary>
        /// <param name="placeholderName">Name of the placeholder.</param>
        /// <param name="enumerator">The enumerator of string lines.
        /// Line breaks will be inserted after each string.</param>
        protected virtual void SetLogFilePlaceholderValue([NotNull] string placeholderName, [NotNull] IEnumerator enumerator)
        {
            // This overload also rejects an empty name.
            if (string.IsNullOrEmpty(placeholderName))
            {
                throw new ArgumentNullException("placeholderName");
            }
            if (enumerator == null)
            {
                throw new ArgumentNullException("enumerator");
            }

            if (logFileTemplate != null)
            {
                // Registering the same placeholder name again replaces the earlier enumerator. The
                // map is never cleared here, so entries persist across log initializations.
                logFilePlaceholderEnumeratorMap[placeholderName] = enumerator;
            }
        }

        /// <summary>
        /// Initializes the log file.
        /// </summary>
        /// <param name="temporaryPlaceholderValues">Temporary placeholder values
        /// (placeholder values, that are available spontaneously like the number of processed files in a file service).</param>
        protected virtual void InitializeLogFile([CanBeNull] Dictionary<string, string> temporaryPlaceholderValues)
        {
            if (!string.IsNullOrEmpty(LogFileName)
                && !string.IsNullOrEmpty(logFileTemplate))
            {
                // Log file name is the log directory, a timestamp and LogFileName, for example
                // "<logdir>\20240131153000_Import.log". Two calls within one second with the same
                // LogFileName overwrite each other.
                var fileName = string.Format(
                    @"{0}\{1}_{2}",
                    InstallationInfo.LogDirectory,
                    DateTime.Now.ToString("yyyyMMddHHmmss"),
                    LogFileName);

                logFile = new FileInfo(fileName);
                logFileWriter = new StreamWriter(logFile.FullName, false, Encoding.UTF8);

                // prepare template
                string template = logFileTemplate;
                if (temporaryPlaceholderValues != null)
                {
                    foreach (var item in temporaryPlaceholderValues)
                    {
                        // Temporary values are applied to a copy only, so the stored template
                        // keeps its placeholders for the next log.
                        template = template.Replace(string.Format("[{0}]", item.Key), item.Value);
                    }
                }

                if (logFilePlaceholderEnumeratorMap.Count > 0)
                {
                    var positionEnumeratorMap = new SortedDictionary<int, KeyValuePair<string, IEnumerator>>();

                    // find and map placeholders by their position in the template
                    foreach (var item in logFilePlaceholderEnumeratorMap)
                    {
                        // Only the first occurrence of each enumerator placeholder is expanded.
                        // Later occurrences stay as literal text.
                        int position = template.IndexOf(ConvertPlaceholderNameToPlaceholder(item.Key), StringComparison.Ordinal);
                        if (position >= 0)
                        {
                            // Keying by position orders the output by where placeholders appear,
                            // so the template can be written in one forward pass.
                            positionEnumeratorMap.Add(position, item);
                        }
                    }

                    // write the rest of the template with replaced enumerator values inserted
                    int startIndex = 0;
                    foreach (var item in positionEnumeratorMap)
                    {
                        string fillter = template.Substring(startIndex, item.Key - startIndex);
                        // Skips past the placeholder text itself. For example, "[Files]" at
                        // position 10 makes the next chunk start at 17.
                        startIndex = item.Key + ConvertPlaceholderNameToPlaceholder(item.Value.Key).Length;
                        logFileWriter.Write(fillter);

                        // Each enumerator is consumed and disposed here, so a second
                        // InitializeLogFile call gets no lines from an already used enumerator.
                        while (item.Value.Value.MoveNext())
                        {
                            logFileWriter.WriteLine(item.Value.Value.Current);
                        }

                        if (item.Value.Value is IDisposable)
                        {
                            ((IDisposable)item.Value.Value).Dispose();
                        }
                    }

                    string lastFillter = template.Substring(startIndex, template.Length - startIndex);
                    logFileWriter.WriteLine(lastFillter);
                }
                else
                {
                    logFileWriter.WriteLine(template);
                }

                logFileWriter.Flush();
                // The writer is closed once the whole file is written, and an exception before
                // this point leaves the file open.
                logFileWriter.Close();
            }
        }

        public virtual void InitUI()
        {
            // Reloads the template each time the page is shown, discarding replacements made by
            // the string overload of SetLogFilePlaceholderValue.
            InitializeLogFileTemplate();
        }

        public virtual void CleanUpUI()
        {
            // we clear the list so that old warnings are (shown and) taken into account after closing the wizard and showing it again
            currentValidationWarnings.Clear();
        }

        public static RoutedCommand ViewReportCommand
        {
            get { return viewReportCommand; }
        }

        private static readonly RoutedCommand viewReportCommand = new RoutedCommand("ViewReportCommand", typeof(BasePage));

        private static void OnViewReport(object sender, ExecutedRoutedEventArgs e)
        {
            var basePage = sender as BasePage;
            if (basePage != null)
            {
                Report.Report report = basePage.PrepareReport();

                if (report == null)
                {
                    // Same approach as a missing log: a null report adds a message to the current
                    // validation collection.
                    ICollection<string> semanticalErrorsAndWarnings = basePage.SemanticalErrorsAndWarnings ?? new List<string>();
                    semanticalErrorsAndWarnings.Add(Properties.Resources.ReportNotFound);
                    basePage.SemanticalErrorsAndWarnings = semanticalErrorsAndWarnings;
                }
                else
                {
                    report.PreView(true);
                }
            }
        }

        /// <summary>
        /// Prepares the report using the stylesheet for fulfilling the template.
        /// </summary>
        /// <returns>The prepared report or null</returns>
        public virtual Report.Report PrepareReport()
        {
            return null;
        }

        public static RoutedCommand CustomActionCommand
        {
            get { return customActionCommand; }
        }

        /// <summary>
        /// Command for triggering a view specific action
        /// </summary>
        private static readonly RoutedCommand customActionCommand = new RoutedCommand("CustomActionCommand", typeof(BasePage));

        private static void OnCustomAction(object sender, ExecutedRoutedEventArgs e)
        {
            var basePage = sender as BasePage;
            if (basePage != null)
            {
               basePage.CustomAction();
            }
        }

        /// <summary>
        /// Executes a specific page action(e.g. from a button on the view).
        /// </summary>
        public virtual void CustomAction()
        {
        }

        private static void InitializeCommands()
        {
            // Only StartTask has a CanExecute handler, so the other three commands are always
            // enabled on a BasePage.
            CommandManager.RegisterClassCommandBinding(typeof(BasePage), new CommandBinding(startTaskCommand, OnStartTask, OnCanStartTask));
            CommandManager.RegisterClassCommandBinding(typeof(BasePage), new CommandBinding(viewLogCommand, OnViewLog));
            CommandManager.RegisterClassCommandBinding(typeof(BasePage), new CommandBinding(viewReportCommand, OnViewReport));
            CommandManager.RegisterClassCommandBinding(typeof(BasePage), new CommandBinding(customActionCommand, OnCustomAction));
        }
        #endregion
    }

    /// <summary>
    /// Carries the result of a task that finished automatically, and the result is fixed at
    /// construction.
    /// </summary>
    public class AutomaticTaskFinishedEventArgs : EventArgs
    {
        public AutomaticTaskFinishedEventArgs(TaskResult taskResult)
        {
            Result = taskResult;
        }

        public TaskResult Result { get; private set; }
    }
}
