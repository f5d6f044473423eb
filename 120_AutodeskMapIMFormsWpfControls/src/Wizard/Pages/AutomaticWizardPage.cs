using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.WpfControls.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Represents a page in a wizard that performs an automatic task.
    /// </summary>
    [TemplatePart(Name = "PART_LogMessagesTbx", Type = typeof(RichTextBox))]
    [TemplatePart(Name = "PART_ViewLogButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "PART_ViewReportButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "PART_CustomActionButton", Type = typeof(System.Windows.Controls.Button))]
    public abstract class AutomaticWizardPage : BasePage, IAutomaticWizardPage
    {
        #region Private Members

        /// <summary>
        /// TextBox that displays the messages.
        /// </summary>
        private RichTextBox logMessagesTbx;

        /// <summary>
        /// View log button.
        /// </summary>
        private System.Windows.Controls.Button viewLogButton;

        /// <summary>
        /// View report button.
        /// </summary>
        private System.Windows.Controls.Button viewReportButton;

        /// <summary>
        /// Invoke Delegate Button.
        /// </summary>
        private System.Windows.Controls.Button invokeDelegateButton;

        #endregion Private Members

        #region Protected Members

        /// <summary>
        /// "AUTOMATIC_TASK_START_TIME"
        /// </summary>
        protected const string LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_START_TIME = "AUTOMATIC_TASK_START_TIME";

        /// <summary>
        /// "AUTOMATIC_TASK_END_TIME"
        /// </summary>
        protected const string LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_END_TIME = "AUTOMATIC_TASK_END_TIME";

        /// <summary>
        /// "AUTOMATIC_TASK_DURATION"
        /// </summary>
        protected const string LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_DURATION = "AUTOMATIC_TASK_DURATION";

        #endregion Protected Members

        #region Public Dependency Properties

        /// <summary>
        /// Gets or sets the title for failed state.
        /// </summary>
        /// <value>
        /// The title for failed state.
        /// </value>
        public static readonly DependencyProperty TitleFailedProperty = DependencyProperty.Register("TitleFailed", typeof(string), typeof(AutomaticWizardPage), new UIPropertyMetadata(Properties.Resources.TitleFailed));

        /// <summary>
        /// Gets or sets the title for warning state.
        /// </summary>
        /// <value>
        /// The title for warning state.
        /// </value>
        public static readonly DependencyProperty TitleWarningProperty = DependencyProperty.Register("TitleWarning", typeof(string), typeof(AutomaticWizardPage), new UIPropertyMetadata(Properties.Resources.TitleWarning));

        /// <summary>
        /// Gets or sets the title for canceled state.
        /// </summary>
        /// <value>
        /// The title for canceled state.
        /// </value>
        public static readonly DependencyProperty TitleCancelledProperty = DependencyProperty.Register("TitleCancelled", typeof(string), typeof(AutomaticWizardPage), new UIPropertyMetadata(Properties.Resources.TitleCancelled));

        /// <summary>
        /// Gets or sets the description for failed state.
        /// </summary>
        /// <value>
        /// The description for failed state.
        /// </value>
        public static readonly DependencyProperty DescriptionFailedProperty = DependencyProperty.Register("DescriptionFailed", typeof(string), typeof(AutomaticWizardPage), new UIPropertyMetadata(Properties.Resources.DescriptionFailed));

        /// <summary>
        /// Gets or sets the description for warning state.
        /// </summary>
        /// <value>
        /// The description for warning state.
        /// </value>
        public static readonly DependencyProperty DescriptionWarningProperty = DependencyProperty.Register("DescriptionWarning", typeof(string), typeof(AutomaticWizardPage), new UIPropertyMetadata(Properties.Resources.DescriptionWarning));

        /// <summary>
        /// Gets or sets the description for canceled state.
        /// </summary>
        /// <value>
        /// The description for canceled state.
        /// </value>
        public static readonly DependencyProperty DescriptionCancelledProperty = DependencyProperty.Register("DescriptionCancelled", typeof(string), typeof(AutomaticWizardPage), new UIPropertyMetadata(Properties.Resources.DescriptionCancelled));

        /// <summary>
        /// Gets or sets the height of the content-area.
        /// </summary>
        /// <value>
        /// The height of the content-area.
        /// </value>
        public static readonly DependencyProperty ContentHeightProperty = DependencyProperty.Register("ContentHeight", typeof(GridLength), typeof(AutomaticWizardPage), new UIPropertyMetadata(GridLength.Auto));

        /// <summary>
        /// Gets or sets a value indicating whether the automatic task is finished.
        /// </summary>
        /// <value><c>true</c> if the automatic task is finished; otherwise, <c>false</c>.</value>
        public static readonly DependencyProperty IsAutomaticTaskFinishedProperty = DependencyProperty.Register("IsAutomaticTaskFinished", typeof(bool), typeof(AutomaticWizardPage), new UIPropertyMetadata(false));

        /// <summary>
        /// Gets or sets the result of the task.
        /// </summary>
        /// <value>The result of the task.</value>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(TaskResult), typeof(AutomaticWizardPage));

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The infomation about the status.</value>
        public static readonly DependencyProperty StatusDisplayProperty = DependencyProperty.Register("StatusDisplay", typeof(IStatusDisplay), typeof(AutomaticWizardPage));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cancel supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cancel supported; otherwise, <c>false</c>.
        /// </value>
        public static readonly DependencyProperty IsCancelSupportedProperty = DependencyProperty.Register("IsCancelSupported", typeof(bool), typeof(AutomaticWizardPage), new UIPropertyMetadata(true));

        /// <summary>
        /// Gets or sets the log action.
        /// </summary>
        /// <value>The log action.</value>
        public static readonly DependencyProperty LogActionProperty = DependencyProperty.Register("LogAction", typeof(LogActionType), typeof(AutomaticWizardPage), new UIPropertyMetadata(LogActionType.None));

        /// <summary>
        /// Gets or sets the content of the CustomActionButton.
        /// </summary>
        /// <value>The content of the CustomActionButton.</value>
        public static readonly DependencyProperty CustomActionButtonContentProperty = DependencyProperty.Register(
   "CustomActionButtonContent", typeof(object), typeof(AutomaticWizardPage), new UIPropertyMetadata("Custom Action"));

        #endregion Public Dependency Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AutomaticWizardPage"/> class.
        /// </summary>
        protected AutomaticWizardPage()
        {
            // Passing the page's Dispatcher lets the background task update progress and status
            // while PropertyChanged is still raised on the UI thread. The StatusDisplay getter
            // casts to StatusDisplayData, so any value stored in this property must be of that
            // type.
            StatusDisplay = new StatusDisplayData(Dispatcher);
            // Template parts can only be looked up once the control template is applied, so the
            // lookup waits for Loaded. A part that is missing, or has the wrong type, leaves its
            // field null because of the as-casts.
            Loaded += AutomaticWizardPage_Loaded;
        }

        /// <summary>
        /// Looks up the template parts once the page is loaded.
        /// </summary>
        /// <param name="sender">The event's sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void AutomaticWizardPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The log box is looked up again lazily by LogMessagesTbx, so a message logged before
            // Loaded still reaches it once the template exists.
            logMessagesTbx = Template.FindName("PART_LogMessagesTbx", this) as RichTextBox;
            viewLogButton = Template.FindName("PART_ViewLogButton", this) as System.Windows.Controls.Button;
            viewReportButton = Template.FindName("PART_ViewReportButton", this) as System.Windows.Controls.Button;
            invokeDelegateButton = Template.FindName("PART_CustomActionButton", this) as System.Windows.Controls.Button;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Gets or sets the title for failed state.
        /// </summary>
        /// <value>
        /// The title for failed state.
        /// </value>
        public string TitleFailed
        {
            get { return (string)GetValue(TitleFailedProperty); }
            set { SetValue(TitleFailedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title for warning state.
        /// </summary>
        /// <value>
        /// The title for warning state.
        /// </value>
        public string TitleWarning
        {
            get { return (string)GetValue(TitleWarningProperty); }
            set { SetValue(TitleWarningProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title for canceled state.
        /// </summary>
        /// <value>
        /// The title for canceled state.
        /// </value>
        public string TitleCancelled
        {
            get { return (string)GetValue(TitleCancelledProperty); }
            set { SetValue(TitleCancelledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the description for failed state.
        /// </summary>
        /// <value>
        /// The description for failed state.
        /// </value>
        public string DescriptionFailed
        {
            get { return (string)GetValue(DescriptionFailedProperty); }
            set { SetValue(DescriptionFailedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the description for warning state.
        /// </summary>
        /// <value>
        /// The description for warning state.
        /// </value>
        public string DescriptionWarning
        {
            get { return (string)GetValue(DescriptionWarningProperty); }
            set { SetValue(DescriptionWarningProperty, value); }
        }

        /// <summary>
        /// Gets or sets the description for canceled state.
        /// </summary>
        /// <value>
        /// The description for canceled state.
        /// </value>
        public string DescriptionCancelled
        {
            get { return (string)GetValue(DescriptionCancelledProperty); }
            set { SetValue(DescriptionCancelledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the content-area.
        /// </summary>
        /// <value>
        /// The height of the content-area.
        /// </value>
        public GridLength ContentHeight
        {
            get { return (GridLength)GetValue(ContentHeightProperty); }
            set { SetValue(ContentHeightProperty, value); }
        }

        /// <summary>
        /// Performs the page initialization and starts the automatic task in the background.
        /// </summary>
        public override void InitUI()
        {
            base.InitUI();

            // Following links stay disabled for the whole run. Only
            // Controller_BackgroundExecutionFinished re-enables Next, and only after a successful
            // result.
            Controller.DisableFollowingNavigationLinks();

            StartTime = DateTime.Now;
            // ToLongTimeString gives the time of day only, with no date. A run that passes
            // midnight therefore shows an end time earlier than its start, but Duration is still
            // correct.
            SetLogFilePlaceholderValue(LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_START_TIME, StartTime.ToLongTimeString());

            // DataContext is read here on the UI thread and handed over as the only parameter.
            // AutomaticTaskThread expects it at index 0.
            Controller.BeginExecuteInBackground<object>(AutomaticTaskThread, StatusDisplay, DataContext);
        }

        /// <summary>
        /// Represents a thread that executes an automatic task.
        /// </summary>
        /// <param name="status">The infomation about the status.</param>
        /// <param name="parameters">The parameters that are passed to the method.</param>
        private void AutomaticTaskThread(IStatusDisplay status, params object[] parameters)
        {
            // The data context comes in as a parameter because a WPF dependency property cannot be
            // read from this background thread.
            object data = parameters[0];

            // perform the single steps
            TaskResult result = PerformAutomaticTask(data, status);

            // finish the automatic task
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                   (GenericDelegate)delegate
                                       {
                                           // Finishing sets dependency properties and button
                                           // visibility, which needs the UI thread. BeginInvoke
                                           // only queues the call, so the background thread ends
                                           // without waiting.
                                           OnAutomaticTaskFinished(result);
                                       });
        }

        /// <summary>
        /// Gets a value indicating whether the Page is complete. Returns true when the Automatic Task is finished.
        /// </summary>
        /// <returns><c>true</c> if Page is complete; otherwise, <c>false</c>.</returns>
        public override bool IsPageComplete()
        {
            // The flag is set for every result, including failure and cancel. After that,
            // completeness depends only on the base check.
            if (!IsAutomaticTaskFinished)
            {
                return false;
            }

            return base.IsPageComplete();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Performs the automatic task.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        /// <param name="status">The infomation about the status.</param>
        /// <returns>task result</returns>
        public abstract TaskResult PerformAutomaticTask(object dataContext, IStatusDisplay status);

        /// <summary>
        /// Adds the log message.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        protected virtual void AddLogMessage(string text, LogMessageType type)
        {
            // Callable from any thread, including inside PerformAutomaticTask. Calls from one
            // thread keep their order, because the dispatcher runs items of the same priority
            // first in, first out.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                   (GenericDelegate)delegate
                                       {
                                           AddLogMessageForeground(text, type);
                                       });
        }

        /// <summary>
        /// Adds the log message. This method has to be called from the UI thread.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="type">The type.</param>
        private void AddLogMessageForeground(string text, LogMessageType type)
        {
            // With no log box in the template, the message is dropped, not buffered.
            if (LogMessagesTbx == null)
            {
                return;
            }

            // get last paragraph in order to prevent operation to take forever (see task 712864)
            Paragraph paragraph = null;
            // Only the last block is reused. If it is not a Paragraph, a new one is started below.
            if (LogMessagesTbx.Document.Blocks.Count != 0)
            {
                paragraph = LogMessagesTbx.Document.Blocks.LastBlock as Paragraph;
            }

            // no paragraph created yet -> create new one
            if (paragraph == null)
            {
                paragraph = new Paragraph();
                LogMessagesTbx.Document.Blocks.Add(paragraph);
            }

            // if paragraph contains too many entries, create a new one
            // (see task 712864)
            if (paragraph.Inlines.Count > 1000)
            {
                // The check runs before the add, so a paragraph ends with at most 1001 runs. With
                // one run per message, message 1002 starts the second paragraph.
                paragraph = new Paragraph();
                LogMessagesTbx.Document.Blocks.Add(paragraph);
            }

            // add new line
            Run run = new Run(text + Environment.NewLine);

            // Message types not listed keep the box's default weight and colour.
            switch (type)
            {
                // title
                case LogMessageType.Title:
                    run.FontWeight = FontWeights.Bold;
                    break;

                // warning
                case LogMessageType.Warning:
                    run.Foreground = new SolidColorBrush(Color.FromRgb(255, 143, 0));
                    break;

                // error
                case LogMessageType.Error:
                    run.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    break;
            }

            // Each message is one Run that ends in a newline. That is what puts messages on
            // separate lines inside a single paragraph.
            paragraph.Inlines.Add(run);

            // Keeps the newest message visible after every append.
            LogMessagesTbx.ScrollToEnd();
        }

        /// <summary>
        /// Clears the log messages.
        /// </summary>
        protected void ClearLogMessages()
        {
            // This is queued at the same Normal priority as AddLogMessage. A clear issued after
            // messages from the same thread therefore runs after they are shown.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (GenericDelegate)ClearLogMessagesForeground);
        }

        /// <summary>
        /// Clears the log messages. This method has to be called from the UI thread.
        /// </summary>
        private void ClearLogMessagesForeground()
        {
            if (LogMessagesTbx == null)
            {
                return;
            }

            // All paragraphs are removed, so the next message creates a fresh one.
            LogMessagesTbx.Document.Blocks.Clear();
        }

        #endregion Protected Methods

        #region Public Events

        /// <summary>
        /// Occurs when the automatic task of the page is finished.
        /// </summary>
        public event EventHandler<AutomaticTaskFinishedEventArgs> AutomaticTaskFinished;

        /// <summary>
        /// Raises the <see cref="E:AutomaticTaskFinished"/> event.
        /// </summary>
        /// <param name="taskResult">The result information.</param>
        protected void OnAutomaticTaskFinished(TaskResult taskResult)
        {
            // This is set before the event is raised, so handlers already see the page as
            // complete. Result is assigned only at the end of this method. Handlers must therefore
            // read the result from the event args, not from Result.
            IsAutomaticTaskFinished = true;

            // activate and automatically continue when op succeeded
            if (taskResult == TaskResult.Success || taskResult == TaskResult.SucceedWithWarning)
            {
                // Next is enabled only when the controller reports that background execution has
                // finished, and only for Success or SucceedWithWarning. Any other result leaves
                // following links disabled.
                Controller.BackgroundExecutionFinished += Controller_BackgroundExecutionFinished;
            }

            EndTime = DateTime.Now;
            SetLogFilePlaceholderValue(LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_END_TIME, EndTime.ToLongTimeString());
            // Example: started 10:00:00 and ended 10:02:30.5 gives "00:02:30.5000000", in the
            // TimeSpan default format.
            SetLogFilePlaceholderValue(LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_DURATION, Duration.ToString());

            // The placeholders are set first so the log written here can use them. Null means no
            // temporary placeholder values.
            InitializeLogFile(null);

            if (AutomaticTaskFinished != null)
            {
                // Raised on the UI thread, because this method is reached through the dispatcher.
                AutomaticTaskFinished(this, new AutomaticTaskFinishedEventArgs(taskResult));
            }

            Result = taskResult;
        }

        /// <summary>
        /// Called when the background execution is finished.
        /// </summary>
        /// <param name="sender">The event's sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Controller_BackgroundExecutionFinished(object sender, EventArgs e)
        {
            // The handler unsubscribes itself first. Later background executions by the controller
            // then do not enable Next again, and each successful run enables it once.
            Controller.BackgroundExecutionFinished -= Controller_BackgroundExecutionFinished;
            Controller.EnableNextLink();
        }

        #endregion Public Events

        #region Public Dependency Properties

        /// <summary>
        /// Gets or sets a value indicating whether the automatic task is finished.
        /// </summary>
        /// <value><c>true</c> if the automatic task is finished; otherwise, <c>false</c>.</value>
        public bool IsAutomaticTaskFinished
        {
            get { return (bool)GetValue(IsAutomaticTaskFinishedProperty); }
            set { SetValue(IsAutomaticTaskFinishedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the result of the task.
        /// </summary>
        /// <value>The result of the task.</value>
        public TaskResult Result
        {
            get { return (TaskResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// Gets the infomation about the status.
        /// </summary>
        public StatusDisplayData StatusDisplay
        {
            get { return (StatusDisplayData)GetValue(StatusDisplayProperty); }
            set { SetValue(StatusDisplayProperty, value); }
        }

        #endregion Public Dependency Properties

        #region Public Properties

        /// <summary>
        /// Gets the start time of the task.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets the finishing time of the task.
        /// </summary>
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Gets the duration of the task.
        /// </summary>
        public TimeSpan Duration
        {
            // Both times are local DateTime.Now values. Before InitUI the duration is zero.
            // Between start and finish EndTime is still default, so the value is negative.
            get { return EndTime.Subtract(StartTime); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cancel supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cancel supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsCancelSupported
        {
            get { return (bool)GetValue(IsCancelSupportedProperty); }
            set { SetValue(IsCancelSupportedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the log action type.
        /// </summary>
        /// <value>The log action.</value>
        public LogActionType LogAction
        {
            get { return (LogActionType)GetValue(LogActionProperty); }
            set { SetValue(LogActionProperty, value); }
        }

        /// <summary>
        /// Gets and sets the custom actions button content.
        /// </summary>
        public object CustomActionButtonContent
        {
            get { return (object)GetValue(CustomActionButtonContentProperty); }
            set { SetValue(CustomActionButtonContentProperty, value); }
        }

        #endregion Public Properties

        #region Private Members

        /// <summary>
        /// Gets the log messages TBX.
        /// </summary>
        private RichTextBox LogMessagesTbx
        {
            get
            {
                if (logMessagesTbx == null)
                {
                    // This covers use before Loaded has run, and cases where the lookup in Loaded
                    // found nothing. It can still return null, and ShowLogMessagesTbx and
                    // HideLogMessagesTbx use the result without a check.
                    logMessagesTbx = Template.FindName("PART_LogMessagesTbx", this) as RichTextBox;
                }

                return logMessagesTbx;
            }
        }

        #endregion Private Members

        #region Commands

        /// <summary>
        /// The request cancel command.
        /// </summary>
        private static readonly RoutedCommand requestCancelCommand = new RoutedCommand("RequestCancelCommand", typeof(AutomaticWizardPage));

        /// <summary>
        /// Initializes the static members of the <see cref="AutomaticWizardPage"/> class.
        /// </summary>
        static AutomaticWizardPage()
        {
            // Runs once per type. The class binding then applies to every instance, including
            // subclasses.
            InitializeCommands();

            // The template comes from the theme style keyed by this type. The PART_ names above
            // must exist in it for logging and the buttons to work.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutomaticWizardPage), new FrameworkPropertyMetadata(typeof(AutomaticWizardPage)));
        }

        /// <summary>
        /// Inits the commands.
        /// </summary>
        private static void InitializeCommands()
        {
            // A class binding handles RequestCancelCommand wherever it is raised inside or routed
            // to a page, with no per-instance binding needed.
            CommandManager.RegisterClassCommandBinding(typeof(AutomaticWizardPage), new CommandBinding(requestCancelCommand, OnRequestCancel));
        }

        /// <summary>
        /// Gets the request cancel command.
        /// </summary>
        /// <value>The request cancel command.</value>
        public static RoutedCommand RequestCancelCommand
        {
            get { return requestCancelCommand; }
        }

        /// <summary>
        /// Called when [request cancel].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private static void OnRequestCancel(object sender, ExecutedRoutedEventArgs e)
        {
            // Senders that are not pages are ignored.
            AutomaticWizardPage page = sender as AutomaticWizardPage;
            if (page != null)
            {
                // This only records the request. Cancellation takes effect only if
                // PerformAutomaticTask polls IsCancelRequested on its status.
                page.StatusDisplay.RequestCancel();
            }
        }

        #endregion Commands

        /// <summary>
        /// Initializes the log file (if specified).
        /// </summary>
        /// <param name="temporaryPlaceholderValues">A list of placeholders and there temporary values.</param>
        protected override void InitializeLogFile([CanBeNull] Dictionary<string, string> temporaryPlaceholderValues)
        {
            // if the log file has been specified -> write out log
            if (LogAction == LogActionType.ViewLog)
            {
                // The log file is written only for ViewLog, but the matching button is still shown
                // for every action type.
                base.InitializeLogFile(temporaryPlaceholderValues);
            }

            // Set the Buttons visible
            ViewLogButtonVisible = true;
        }

        /// <summary>
        /// Makes the ViewLogButton visible
        /// </summary>
        protected void EnableViewLogButton()
        {
            ViewLogButtonVisible = true;
        }

        /// <summary>
        /// Makes the ViewLogButton invisible
        /// </summary>
        protected void DisableViewLogButton()
        {
            ViewLogButtonVisible = false;
        }

        /// <summary>
        /// Make Log window visible.
        /// </summary>
        protected void ShowLogMessagesTbx()
        {
            LogMessagesTbx.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Make Log window invisible.
        /// </summary>
        protected void HideLogMessagesTbx()
        {
            // Collapsed frees the space of the log box. ShowLogMessagesTbx restores it.
            LogMessagesTbx.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Control the Visibility of the Button
        /// </summary>
        private bool ViewLogButtonVisible
        {
            set
            {
                // Only the button that matches LogAction is touched. With LogActionType.None
                // nothing changes. Hidden, unlike Collapsed, keeps the button's space in the
                // layout.
                switch (LogAction)
                {
                    case LogActionType.ViewReport:
                        viewReportButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                        break;
                    case LogActionType.CustomAction:
                        invokeDelegateButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                        break;
                    case LogActionType.ViewLog:
                        viewLogButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                        break;
                }
            }
        }
    }
}
