using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Autodesk.Gis.UI.WizardFramework.Wizard.Pages
{
    /// <summary>
    /// Base wizard page class that runs an automatic task in the background
    /// and displays its progress and log messages.
    /// </summary>
    [TemplatePart(Name = "PART_LogMessagesTbx", Type = typeof(RichTextBox))]
    [TemplatePart(Name = "PART_ViewLogButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_ViewReportButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_CustomActionButton", Type = typeof(Button))]
    abstract public class AutomaticWizardPage : BasePage, IAutomaticWizardPage
    {
		#region Public Methods
        /// <summary>
        /// Runs InitializeCommands after the static field initializers, so requestCancelCommand
        /// already exists when it is bound.
        /// </summary>
        static AutomaticWizardPage()
        {
            InitializeCommands();
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutomaticWizardPage), new FrameworkPropertyMetadata(typeof(AutomaticWizardPage)));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AutomaticWizardPage()
        {
            // Captures this page's Dispatcher. Progress set from the task thread is then reported
            // on the UI thread.
            this.StatusDisplay = new StatusDisplayData(Dispatcher);

            // Template parts can only be found once the template is applied, which has happened by
            // Loaded.
            this.Loaded += new RoutedEventHandler(AutomaticWizardPage_Loaded);
        }

        /// <summary>
        /// Initializes the instances of <see cref="RichTextBox" /> and <see cref="Button" /> declared in the XAML control template.
        /// </summary>
        void AutomaticWizardPage_Loaded(object sender, RoutedEventArgs e)
        {
            // A part that is missing or has another type leaves its field null.
            this.logMessagesTbx = this.Template.FindName("PART_LogMessagesTbx", this) as RichTextBox;
            this.viewLogButton = this.Template.FindName("PART_ViewLogButton", this) as Button;
            this.viewReportButton = this.Template.FindName("PART_ViewReportButton", this) as Button;
            this.invokeDelegateButton = this.Template.FindName("PART_CustomActionButton", this) as Button;
        }

        /// <summary>
        /// Looked up again while still null, so the log box is found even when a message is handled
        /// before Loaded has run.
        /// </summary>
        private RichTextBox LogMessagesTbx
        {
            get
            {
                if (this.logMessagesTbx == null)
                {
                    this.logMessagesTbx = this.Template.FindName("PART_LogMessagesTbx", this) as RichTextBox;
                }

                return this.logMessagesTbx;
            }
        }

        /// <summary>
        /// Does the actual work.
        /// </summary>
        public abstract TaskResult PerformAutomaticTask(Object dataContext, IStatusDisplay status);

        /// <summary>
        /// Initializes the page's interface.
        /// </summary>
        public override void InitUI()
        {
            // Links after this page are disabled before the task is queued, so the user cannot
            // jump ahead while it runs. The start time is recorded first so it precedes any task
            // output.
            base.InitUI();

            // Disable the following navigation links
            Controller.DisableFollowingNavigationLinks();

            this.StartTime = DateTime.Now;
            SetLogFilePlaceholderValue(LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_START_TIME, this.StartTime.ToLongTimeString());
            // DataContext is the only parameter. AutomaticTaskThread reads it back as
            // parameters[0].
            Controller.BeginExecuteInBackground<Object>(AutomaticTaskThread, this.StatusDisplay, this.DataContext);
        }

        /// <summary>
        /// Thread enty point for automatic task thread.
        /// </summary>
        private void AutomaticTaskThread(IStatusDisplay status, params Object[] parameters)
        {
            // Runs on the background thread. It must not touch elements or dependency properties,
            // so the result is posted back through the Dispatcher.
            Object dataContext = parameters[0];

            // If this throws, OnAutomaticTaskFinished is never queued. IsAutomaticTaskFinished
            // then stays false and the page never completes.
            TaskResult result = PerformAutomaticTask(dataContext, status);

            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new GenericDelegate(delegate
                {
                    OnAutomaticTaskFinished(result);
                }));
        }

        /// <summary>
        /// Determines if the page is complete.
        /// </summary>
        public override bool IsPageComplete()
        {
            // While the task runs the page is incomplete, whatever the base checks would say.
            if (!this.IsAutomaticTaskFinished)
            {
                return false;
            }

            return base.IsPageComplete();
        }

        /// <summary>
        /// Add log message
        /// </summary>
        protected virtual void AddLogMessage(string text, LogMessageType type)
        {
            // May be called from the task thread. Runs are queued at one priority, so messages
            // appear in call order, some time after this call returns.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new GenericDelegate(delegate
                {
                    AddLogMessageForeground(text, type);
                })
            );
        }

        private void AddLogMessageForeground(string text, LogMessageType type)
        {
            // Without a log box in the template, messages are dropped.
            if (LogMessagesTbx == null)
            {
                return;
            }

            Paragraph paragraph = null;

            // Messages are added as Runs to the last Paragraph. If the last block is not a
            // Paragraph, a new one is started.
            if (LogMessagesTbx.Document.Blocks.Count != 0)
            {
                paragraph = LogMessagesTbx.Document.Blocks.LastBlock as Paragraph;
            }

            if (paragraph == null)
            {
                paragraph = new Paragraph();
                LogMessagesTbx.Document.Blocks.Add(paragraph);
            }

            // Limits each paragraph to 1001 runs. For example, 2500 messages give paragraphs of
            // 1001, 1001 and 498 runs.
            if (paragraph.Inlines.Count > 1000)
            {
                paragraph = new Paragraph();
                LogMessagesTbx.Document.Blocks.Add(paragraph);
            }

            // Runs inside a paragraph are inline, so without the newline consecutive messages
            // would join on one line.
            Run run = new Run(text + Environment.NewLine);

            // Any other message type keeps the box's default weight and colour.
            switch (type)
            {
                case LogMessageType.Title:
                    run.FontWeight = FontWeights.Bold;
                    break;
                case LogMessageType.Warning:
                    run.Foreground = new SolidColorBrush(Color.FromRgb(255, 143, 0));
                    break;
                case LogMessageType.Error:
                    run.Foreground = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                    break;
            }

            paragraph.Inlines.Add(run);

            // Keeps the newest message in view.
            LogMessagesTbx.ScrollToEnd();
        }

        /// <summary>
        /// Queued like AddLogMessage, so a clear and later adds from the task thread keep their
        /// order.
        /// </summary>
        protected void ClearLogMessages()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new GenericDelegate(delegate
                {
                    ClearLogMessagesForeground();
                })
            );
        }

        private void ClearLogMessagesForeground()
        {
            if (LogMessagesTbx == null)
            {
                return;
            }

            LogMessagesTbx.Document.Blocks.Clear();
        }

		/// <summary>
		/// Does the actual work
		/// </summary>
        [Obsolete("This function is no longer used. Use PerformAutomaticTask(Object, IStatusDisplay) instead. The AutomaticTask can use AddLogMessage(string, LogMessageType) to log.")]
		public virtual bool PerformAutomaticTask(Object dataContext, IStatusDisplay status, ref String successMessage, ref String logMessages)
		{
			// The page never calls this overload, and it always returns false.
			return false;
		}

        /// <summary>
        /// Fires when the automatic task is finished.
        /// </summary>
        public event EventHandler<AutomaticTaskFinishedEventArgs> AutomaticTaskFinished;

		/// <summary>
		/// Runs on the UI thread. IsAutomaticTaskFinished is set first so IsPageComplete is already
		/// true inside event handlers. Result is set only after the event, so handlers must read
		/// the result from the event args.
		/// </summary>
		protected void OnAutomaticTaskFinished(TaskResult taskResult)
        {
			this.IsAutomaticTaskFinished = true;

			// Next is re-enabled only on success or success with warning. Any other result leaves
			// the following links disabled.
			if (taskResult == TaskResult.Succeed || taskResult == TaskResult.SucceedWithWarning)
			{
				Controller.BackgroundExecutionFinished += new EventHandler<EventArgs>(Controller_BackgroundExecutionFinished);
			}

            this.EndTime = DateTime.Now;
            SetLogFilePlaceholderValue(LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_END_TIME, this.EndTime.ToLongTimeString());
            // Duration is EndTime minus StartTime in TimeSpan's default format. For example,
            // 10:00:00 to 10:02:30.5 gives "00:02:30.5000000".
            SetLogFilePlaceholderValue(LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_DURATION, this.Duration.ToString());

            // Null means no temporary placeholder values for this log file.
            InitializeLogFile(null);

            // Fire event
            if (AutomaticTaskFinished != null)
            {
				AutomaticTaskFinished(this, new AutomaticTaskFinishedEventArgs(taskResult));
            }

            this.Result = taskResult;
        }

		/// <summary>
		/// Called when automatic task finished and background execution of the controller finished.
		/// </summary>
        void Controller_BackgroundExecutionFinished(object sender, EventArgs e)
        {
			// One-shot handler: it unsubscribes itself so that later background runs do not enable
			// Next again. A new delegate instance still removes it, because delegates compare by
			// target and method.
			Controller.BackgroundExecutionFinished -= new EventHandler<EventArgs>(Controller_BackgroundExecutionFinished);

			Controller.EnableNextLink();
        }
        #endregion

		#region Public Properties
		
		/// <summary>
		/// Gets/sets whether the automatic task is finished.
		/// </summary>
		public bool IsAutomaticTaskFinished
		{
			get
			{
				return (bool)GetValue(IsAutomaticTaskFinishedProperty);
			}
			set
			{
				SetValue(IsAutomaticTaskFinishedProperty, value);
			}
		}

		/// <summary>
        /// Gets/sets the result of the automatic task.
        /// </summary>
        public TaskResult Result
        {
            get
            {
                return (TaskResult)GetValue(ResultProperty);
            }
            set
            {
                SetValue(ResultProperty, value);
            }
        }


        /// <summary>
        /// Gets/sets status display data
        /// </summary>
        public StatusDisplayData StatusDisplay
        {
            get
            {
                return (StatusDisplayData)GetValue(StatusDisplayProperty);
            }
            set
            {
                SetValue(StatusDisplayProperty, value);
            }
        }

		/// <summary>
        /// Gets/sets the success message displayed when automatic task was completed successfully.
		/// </summary>
		[Obsolete("Use AddLogMessage(string, LogMessageType) instead.", true)]
		public String SuccessMessage
		{
			// Obsolete with error set, so any compiled use fails. The getter always returns an
			// empty string and the setter ignores its value.
			get { return String.Empty; }
			set { ; }
		}

		/// <summary>
        /// Gets/sets the log messages. This property is bound to the view log button data.
		/// </summary>
		[Obsolete("Use AddLogMessage(string, LogMessageType) instead.", true)]
		public String LogMessages
		{
			get { return String.Empty; }
			set { ; }
		}

        /// <summary>
        /// Gets the start time of the automatic task.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets the end time of the automatic task.
        /// </summary>
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Gets the time duration of automatic task.
        /// </summary>
        public TimeSpan Duration
        {
            // Only meaningful after the task has finished. Before that, EndTime is still
            // DateTime.MinValue, or the previous run's end, and the span can be negative.
            get
            {
                return EndTime.Subtract(StartTime);
            }
        }
        
        #region Cancel action

        /// <summary>
        /// Gets/Sets whether the task can be aborted.
        /// </summary>
        public bool IsCancelSupported
        {
            get
            {
                return (bool)GetValue(IsCancelSupportedProperty);
            }
            set
            {
                SetValue(IsCancelSupportedProperty, value);
            }
        }

        #endregion

        #region Log action

        /// <summary>
        /// Gets/Sets which log button should be displayed when the automatic task is finished.
        /// </summary>
        public LogActionType LogAction
        {
            get
            {
                return (LogActionType)GetValue(LogActionProperty);
            }
            set
            {
                SetValue(LogActionProperty, value);
            }
        }

        /// <summary>
        /// Gets/Sets custom action button content. Set this property only if LogAction is equal LogActionType.CustomAction.
        /// </summary>
        public Object CustomActionButtonContent
        {
            get
            {
                return (Object)GetValue(CustomActionButtonContentProperty);
            }
            set
            {
                SetValue(CustomActionButtonContentProperty, value);
            }
        }

        #endregion

        #region Log action

        /// <summary>
        /// The base log file is only initialized for ViewLog. For every action, the button matching
        /// LogAction is still shown.
        /// </summary>
        protected override void InitializeLogFile(Dictionary<String, String> temporaryPlaceholderValues)
        {
            if (LogAction == LogActionType.ViewLog)
            {
                base.InitializeLogFile(temporaryPlaceholderValues);
            }

            this.ViewLogButtonVisible = true;
        }

        #endregion

        #endregion

        #region Private properties

        /// <summary>
        /// Write-only. It changes only the button chosen by LogAction, and LogActionType.None, the
        /// default, changes nothing. The button fields come from Loaded, so this needs the page to
        /// be loaded.
        /// </summary>
        private bool ViewLogButtonVisible
        {
            set
            {
                switch (LogAction)
                {
                    case LogActionType.ViewReport:
                        // Hidden rather than Collapsed, so the layout keeps the button's space.
                        this.viewReportButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                        break;

                    case LogActionType.CustomAction:
                        this.invokeDelegateButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                        break;

                    case LogActionType.ViewLog:
                        this.viewLogButton.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                        break;
                }
            }
        }

        #endregion

        #region Private methods

        protected void EnableViewLogButton()
        {
            this.ViewLogButtonVisible = true;
        }

        protected void DisableViewLogButton()
        {
            this.ViewLogButtonVisible = false;
        }

        protected void ShowLogMessagesTbx()
        {
            this.LogMessagesTbx.Visibility = Visibility.Visible;
        }

        protected void HideLogMessagesTbx()
        {
            // Collapsed, so the log box gives up its layout space.
            this.LogMessagesTbx.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region Custom dependency properties
        #region Texts

        /// <summary>
        /// Identifies the dependency property for the Title Failed.
        /// </summary>
		public static readonly DependencyProperty TitleFailedProperty =
            DependencyProperty.Register("TitleFailed", typeof(String), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(Properties.Resources.TitleFailed));

        /// <summary>
        /// Gets/sets the Title for the Failed case.
        /// </summary>
        public String TitleFailed
        {
            get
            {
                return (String)GetValue(TitleFailedProperty);
            }
            set
            {
                SetValue(TitleFailedProperty, value);
            }
        }

        /// <summary>
        /// Identifies the dependency property for the Title Warning.
        /// </summary>
        public static readonly DependencyProperty TitleWarningProperty =
            DependencyProperty.Register("TitleWarning", typeof(String), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(Properties.Resources.TitleWarning));

        /// <summary>
        /// Gets/sets the Title for the Warning case.
        /// </summary>
        public String TitleWarning
        {
            get
            {
                return (String)GetValue(TitleWarningProperty);
            }
            set
            {
                SetValue(TitleWarningProperty, value);
            }
        }

        /// <summary>
        /// Identifies the dependency property for the Title Cancelled.
        /// </summary>
        public static readonly DependencyProperty TitleCancelledProperty =
            DependencyProperty.Register("TitleCancelled", typeof(String), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(Properties.Resources.TitleCancelled));

        /// <summary>
        /// Gets/sets the Title for the Cancel case.
        /// </summary>
        public String TitleCancelled
        {
            get
            {
                return (String)GetValue(TitleCancelledProperty);
            }
            set
            {
                SetValue(TitleCancelledProperty, value);
            }
        }

        /// <summary>
        /// Identifies the dependency property for the Description Failed.
        /// </summary>
        public static readonly DependencyProperty DescriptionFailedProperty =
            DependencyProperty.Register("DescriptionFailed", typeof(String), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(Properties.Resources.DescriptionFailed));

        /// <summary>
        /// Gets/sets the Description for the Failed case.
        /// </summary>
        public String DescriptionFailed
        {
            get
            {
                return (String)GetValue(DescriptionFailedProperty);
            }
            set
            {
                SetValue(DescriptionFailedProperty, value);
            }
        }

        /// <summary>
        /// Identifies the dependency property for the Description Warning.
        /// </summary>
        public static readonly DependencyProperty DescriptionWarningProperty =
            DependencyProperty.Register("DescriptionWarning", typeof(String), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(Properties.Resources.DescriptionWarning));

        /// <summary>
        /// Gets/sets the Description for the Warning case.
        /// </summary>
        public String DescriptionWarning
        {
            get
            {
                return (String)GetValue(DescriptionWarningProperty);
            }
            set
            {
                SetValue(DescriptionWarningProperty, value);
            }
        }

        /// <summary>
        /// Identifies the dependency property for the Description Cancelled.
        /// </summary>
        public static readonly DependencyProperty DescriptionCancelledProperty =
            DependencyProperty.Register("DescriptionCancelled", typeof(String), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(Properties.Resources.DescriptionCancelled));

        /// <summary>
        /// Gets/sets the Description for the Cancel case.
        /// </summary>
        public String DescriptionCancelled
        {
            get
            {
                return (String)GetValue(DescriptionCancelledProperty);
            }
            set
            {
                SetValue(DescriptionCancelledProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// Identifies the dependency property for the automatic task finished.
        /// </summary>
        public static readonly DependencyProperty IsAutomaticTaskFinishedProperty =
            DependencyProperty.Register("IsAutomaticTaskFinished", typeof(bool), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(false));

		/// <summary>
        /// Identifies the result property.
		/// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register("Result", typeof(TaskResult), typeof(AutomaticWizardPage));

		/// <summary>
		/// The Status objecht to communicate with the progress control.
		/// </summary>
		public static readonly DependencyProperty StatusDisplayProperty =
			DependencyProperty.Register("StatusDisplay", typeof(IStatusDisplay), typeof(AutomaticWizardPage));

        /// <summary>
        /// Identifies the dependency property for the ContentHeight
        /// </summary>
        public static readonly DependencyProperty ContentHeightProperty =
            DependencyProperty.Register("ContentHeight", typeof(GridLength), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(GridLength.Auto));

        /// <summary>
        /// Gets/sets height of the content area.
        /// </summary>
        public GridLength ContentHeight
        {
            get
            {
                return (GridLength)GetValue(ContentHeightProperty);
            }
            set
            {
                SetValue(ContentHeightProperty, value);
            }
        }

        /// <summary>
        /// Identifies the dependency property for whether the task can be aborted.
        /// </summary>
        public static readonly DependencyProperty IsCancelSupportedProperty =
            DependencyProperty.Register("IsCancelSupported", typeof(bool), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(true));

        /// <summary>
        /// Identifies the dependency property for the log action.
        /// </summary>
        public static readonly DependencyProperty LogActionProperty =
            DependencyProperty.Register("LogAction", typeof(LogActionType), typeof(AutomaticWizardPage),
            new UIPropertyMetadata(LogActionType.None));

        /// <summary>
        /// The custom action button content.
        /// </summary>
        public static readonly DependencyProperty CustomActionButtonContentProperty =
            DependencyProperty.Register("CustomActionButtonContent", typeof(Object), typeof(AutomaticWizardPage),
            new UIPropertyMetadata("Custom Action"));
        #endregion

        #region Commands
        #region Cancel
        private static void InitializeCommands()
        {
            // A class-level binding applies to every AutomaticWizardPage and subclass. Any element
            // in the page's template that issues RequestCancelCommand reaches OnRequestCancel
            // without a binding per instance.
            CommandManager.RegisterClassCommandBinding(typeof(AutomaticWizardPage), new CommandBinding(requestCancelCommand, OnRequestCancel));
        }

        /// <summary>
        /// This command cancels the task.
        /// </summary>
        public static RoutedCommand RequestCancelCommand
        {
            get { return requestCancelCommand; }
        }

        private static void OnRequestCancel(object sender, ExecutedRoutedEventArgs e)
        {
            var wizard = sender as AutomaticWizardPage;
            // Only requests the cancel, subject to confirmation. The task stops only if it checks
            // IsCancelRequested.
            if (wizard != null) wizard.StatusDisplay.RequestCancel();
        }
        #endregion
        #endregion

        #region Class Variabled

        /// <summary>
        /// Static field initializers run before the static constructor body, so this is non-null
        /// when InitializeCommands binds it.
        /// </summary>
        private readonly static RoutedCommand requestCancelCommand = new RoutedCommand("RequestCancelCommand", typeof(AutomaticWizardPage));
        private RichTextBox logMessagesTbx;
        private Button viewLogButton;
        private Button viewReportButton;
        private Button invokeDelegateButton;

        /// <summary>
        /// Placeholder keys for the log file. Start time is set in InitUI; end time and duration
        /// are set when the task finishes.
        /// </summary>
        protected const String LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_START_TIME = "AUTOMATIC_TASK_START_TIME";
        protected const String LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_END_TIME = "AUTOMATIC_TASK_END_TIME";
        protected const String LOG_FILE_PLACEHOLDER_AUTOMATIC_TASK_DURATION = "AUTOMATIC_TASK_DURATION";

        #endregion
    }

    /// <summary>
    /// This class is the event argument for AutomaticTaskFinished event.
    /// </summary>
	public class AutomaticTaskFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
		public AutomaticTaskFinishedEventArgs(TaskResult taskResult)
        {
            this.taskResult = taskResult;
        }

        public TaskResult TaskResult
        {
            get 
            {
                return this.taskResult;
            }
        }

		private TaskResult taskResult;
    }
}
