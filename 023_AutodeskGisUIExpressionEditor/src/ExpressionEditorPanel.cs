/*
 * Hosts the expression text box, an error log and the OK, Cancel and Help buttons, and checks text
 * against the evaluator context given to SetEvaluatorContext. Each check reloads the single shared
 * parser with the definitions of a given class, or of the context when no class is given, then
 * parses and type-checks the text. Only if no errors remain does it ask the context to validate.
 * Warnings are written straight to the log, while errors are returned to the caller, which logs
 * them. Clicks are raised as ButtonClicked, and OK is raised only after a passing check unless a
 * host supplies active classes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor.Controls;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The editing panel shared by the expression, calculation and search dialogs: the expression
    /// text, the error log and the OK, Cancel and Help buttons. An expression is parsed against the
    /// properties, functions, operators and constants of the context's classes, checked against
    /// the expected result type and then handed to the context's own validation.
    /// </summary>
    internal class ExpressionEditorPanel : UserControl
    {
        public delegate void ButtonClickedEventHandler(object sender, ButtonClickedEventArgs e);
        public delegate void VerifyResultEventHandler(object sender, VerifyResultEventArgs e);
        public delegate void GetActiveClassesEventHandler(object sender, ActiveClassesEventArgs e);

        public event ButtonClickedEventHandler ButtonClicked;
        public event VerifyResultEventHandler VerifyResult;
        public event GetActiveClassesEventHandler GetActiveClasses;

        private TextBox txtExpression;
        private ErrorLogTextBox errorLog;
        private Button btnOk;
        private Button btnCancel;
        private Button btnHelp;
        /// <summary>
        /// One parser is reused by every check; SetupSplitter overwrites its definitions each time,
        /// so its state matches the last class checked.
        /// </summary>
        private ExpressionParser splitter = new ExpressionParser();
        private EvaluatorContextHolder evaluatorContext;
        private bool enableEvents;

        public ExpressionEditorPanel()
        {
            InitializeComponent();
        }

        public void SetEvaluatorContext(EvaluatorContextBase context)
        {
            // Constants are pushed to the parser now; functions, properties and operators are
            // pushed only when a check runs.
            evaluatorContext = new EvaluatorContextHolder(context);
            splitter.SetConstants(evaluatorContext.ConstantDefinitions);
            UpdateControlsText();
        }

        public void SetEvaluatorContext(EvaluatorContextBase context, string expressionValue)
        {
            SetEvaluatorContext(context);
            ExpressionValue = expressionValue;
        }

        public EvaluatorContextHolder EvaluatorContext
        {
            get { return evaluatorContext; }
        }

        public ExpressionParser Splitter
        {
            get { return splitter; }
        }

        public string ExpressionValue
        {
            get { return txtExpression.Text; }
            // Null is shown as empty text.
            set { txtExpression.Text = value ?? ""; }
        }

        public bool EnableEvents
        {
            get { return enableEvents; }
            set { enableEvents = value; }
        }

        /// <summary>
        /// Parses the expression and checks it; the errors go to the error log. True when the
        /// expression is valid.
        /// </summary>
        public bool ValidateExpression()
        {
            // The log is cleared first, so it shows only this check: warnings logged during
            // CheckExpression, followed by the errors.
            errorLog.ClearControl();
            // A null class means the text is checked against the context's own properties,
            // functions and operators.
            ArrayList errors = CheckExpression(ExpressionValue, null);
            foreach (DetailedException error in errors)
                errorLog.AddTextLine(error.Type, error.Message);
            return errors.Count == 0;
        }

        /// <summary>
        /// Checks the filter of every active class (the ones the host lists, else the context's
        /// own) and keeps each valid one as the class's ValidFilterValue. The first failing class
        /// is reported through VerifyResult.
        /// </summary>
        public bool ValidateExpressionClasses(bool silent)
        {
            // Writes the text box into the active class first, so that class is checked with what
            // the user typed.
            UpdateActiveClassExpressionNoValidate();
            ActiveClassesEventArgs args = new ActiveClassesEventArgs();
            // The host's list takes precedence; if its handler adds nothing, nothing is checked
            // and the result is true.
            if (GetActiveClasses != null)
                GetActiveClasses(this, args);
            else if (evaluatorContext != null)
                args.ActiveClasses.AddRange(evaluatorContext.ExtendedFdoClasses);

            ArrayList failed = new ArrayList();
            // Cleared once, so the log collects every class; warnings still appear in silent mode
            // because CheckExpression writes them directly.
            errorLog.ClearControl();
            foreach (ExtendedFdoClass xClass in args.ActiveClasses)
            {
                ArrayList errors = CheckExpression(xClass.FilterValue, xClass);
                if (errors.Count == 0)
                {
                    // Only a passing class gets its ValidFilterValue updated; a failing class
                    // keeps its earlier one.
                    xClass.ValidFilterValue = xClass.FilterValue;
                    continue;
                }
                failed.Add(xClass);
                if (!silent)
                {
                    errorLog.AddTitleLine(ExceptionType.Error, xClass.ToString());
                    foreach (DetailedException error in errors)
                        errorLog.AddTextLine(error.Type, error.Message);
                }
            }
            if (VerifyResult != null)
                VerifyResult(this, new VerifyResultEventArgs(failed.Count != 0, failed));
            return failed.Count == 0;
        }

        public void UpdateActiveClassExpressionNoValidate()
        {
            // With no active class, nothing is written; CommonFilterValue is not updated here.
            if (evaluatorContext != null && evaluatorContext.ActiveClass != null)
                evaluatorContext.ActiveClass.FilterValue = ExpressionValue;
        }

        public void UpdateExpressionFromActiveClass()
        {
            // Takes the active class's filter, else the common filter; with no context the text is
            // left unchanged.
            if (evaluatorContext != null && evaluatorContext.ActiveClass != null)
                ExpressionValue = evaluatorContext.ActiveClass.FilterValue;
            else if (evaluatorContext != null)
                ExpressionValue = evaluatorContext.CommonFilterValue;
        }

        /// <summary>
        /// Replaces the geometry literals of a class's expression by their short aliases.
        /// </summary>
        public string ConvertExpressionToShortText(string expression, ExtendedFdoClass xClass)
        {
            // Null or empty text is returned as it is, without touching the parser.
            if (string.IsNullOrEmpty(expression))
                return expression;
            SetupSplitter(xClass);
            splitter.GetSplitExpression(expression, true);
            string text = expression;
            // Rewrites the copy using the geometric items that the split just collected.
            ExpressionParser.ApplyActionList(ref text, splitter.GeometricItems);
            return text;
        }

        public void BeforeClose()
        {
            UpdateActiveClassExpressionNoValidate();
        }

        public void ReleaseResources()
        {
            // New delegates for the same methods compare equal, so this removes the handlers
            // attached in InitializeComponent.
            btnOk.Click -= new EventHandler(btnOk_Click);
            btnCancel.Click -= new EventHandler(btnCancel_Click);
            btnHelp.Click -= new EventHandler(btnHelp_Click);
        }

        private void SetupSplitter(ExtendedFdoClass xClass)
        {
            if (evaluatorContext == null)
                return;
            // Aggregates are hidden unless UIOptions has the ShowAggregateInterface bit; e.g. with
            // that bit clear, HideAggregates is true.
            splitter.HideAggregates = ((evaluatorContext.UIOptions & OptionsInterfaceType.ShowAggregateInterface) == 0);
            splitter.SetConstants(evaluatorContext.ConstantDefinitions);
            if (xClass != null)
            {
                splitter.SetFunctions(xClass.Functions);
                splitter.SetProperties(xClass.Properties);
                splitter.SetOperators(xClass.Operators.Values);
            }
            else
            {
                splitter.SetFunctions(evaluatorContext.Functions);
                splitter.SetProperties(evaluatorContext.Properties);
                splitter.SetOperators(evaluatorContext.Operators.Values);
            }
        }

        private ArrayList CheckExpression(string expression, ExtendedFdoClass xClass)
        {
            ArrayList errors = new ArrayList();
            // Without a context the list is empty, so any expression counts as valid.
            if (evaluatorContext == null)
                return errors;
            SetupSplitter(xClass);
            try
            {
                splitter.ParseExpression(expression);
            }
            catch (DetailedException)
            {
                // A critical error ends the parse; it is already in the error list.
            }
            // The type check runs even after a failed parse; the loop below then reads everything
            // in ErrorList.
            splitter.CheckForMismatches(evaluatorContext.ExpectedResultType, evaluatorContext.AllowEmptyExpressionResult, evaluatorContext.ProviderName);
            // Warnings, such as a function the provider does not list, are shown but do not
            // stop the expression.
            foreach (DetailedException error in splitter.ErrorList)
            {
                if (error.Type == ExceptionType.Warning)
                    errorLog.AddTextLine(error.Type, error.Message);
                else
                    errors.Add(error);
            }
            // The context validates only text that is non-empty and free of parser errors; whether
            // empty text passes rests on AllowEmptyExpressionResult.
            if (errors.Count == 0 && !string.IsNullOrEmpty(expression))
            {
                ValidateDetails details = evaluatorContext.ValidateExpression(expression);
                if (details != null && details.State != ValidateReturnType.NoError)
                {
                    // ValidWithWarning becomes a logged warning; any other state except NoError
                    // becomes an error carrying the context's position.
                    ExceptionType type = details.State == ValidateReturnType.ValidWithWarning ? ExceptionType.Warning : ExceptionType.Error;
                    DetailedException error = new DetailedException(details.Message, type, details.ErrorPosition);
                    if (type == ExceptionType.Warning)
                        errorLog.AddTextLine(type, details.Message);
                    else
                        errors.Add(error);
                }
            }
            return errors;
        }

        private void OnButtonClicked(ButtonClickedType type)
        {
            // With no subscriber, a click does nothing.
            if (ButtonClicked != null)
                ButtonClicked(this, new ButtonClickedEventArgs(type));
        }

        /// <summary>
        /// A failed check raises nothing, so the dialog stays open with the errors in the log.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The calculation and expression dialogs close on OK, so the expression is checked
            // here; the search dialog checks its classes itself.
            if (GetActiveClasses != null || ValidateExpression())
                OnButtonClicked(ButtonClickedType.Ok);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OnButtonClicked(ButtonClickedType.Cancel);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            OnButtonClicked(ButtonClickedType.Help);
        }

        private void UpdateControlsText()
        {
            // Captions are reloaded from resources each time a context is set, replacing the
            // English defaults from InitializeComponent.
            btnOk.Text = LocalizedStrings.GetString("OK");
            btnCancel.Text = LocalizedStrings.GetString("Cancel");
            btnHelp.Text = LocalizedStrings.GetString("Help");
        }

        private void InitializeComponent()
        {
            this.txtExpression = new TextBox();
            this.errorLog = new ErrorLogTextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnHelp = new Button();
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            this.SuspendLayout();
            this.txtExpression.Multiline = true;
            this.txtExpression.ScrollBars = ScrollBars.Vertical;
            this.txtExpression.Dock = DockStyle.Fill;
            this.txtExpression.Name = "txtExpression";
            this.errorLog.Dock = DockStyle.Bottom;
            this.errorLog.Height = 80;
            this.errorLog.Name = "errorLog";
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 32;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new EventHandler(btnHelp_Click);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(btnOk_Click);
            buttons.Controls.AddRange(new Control[] { this.btnHelp, this.btnCancel, this.btnOk });
            this.Controls.Add(this.txtExpression);
            this.Controls.Add(this.errorLog);
            this.Controls.Add(buttons);
            this.Name = "ExpressionEditorPanel";
            this.Size = new Size(739, 476);
            this.ResumeLayout(false);
        }
    }
}
