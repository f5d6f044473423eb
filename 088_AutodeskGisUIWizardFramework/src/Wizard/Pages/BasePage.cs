using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Gis.UI.WizardFramework.Wizard.Pages
{
    /// <summary>
    /// Base class of the wizard pages: validates the page before the wizard moves on and writes
    /// the page's log file from a template.
    /// </summary>
    public abstract class BasePage : Page, IWizardPage
    {
        private readonly List<string> currentValidationWarnings = new List<string>();
        private bool propertyChangedValidateSemanticHandlerExists;
        private string logFileTemplate;

        public IWizardController Controller { get; set; }

        public static readonly DependencyProperty SemanticalErrorsAndWarningsProperty =
            DependencyProperty.Register("SemanticalErrorsAndWarnings", typeof(ICollection<string>), typeof(BasePage),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The errors, or else the warnings, found by the last validation; null when there are none.
        /// </summary>
        public ICollection<string> SemanticalErrorsAndWarnings
        {
            get { return (ICollection<string>)GetValue(SemanticalErrorsAndWarningsProperty); }
            set { SetValue(SemanticalErrorsAndWarningsProperty, value); }
        }

        public virtual void InitUI()
        {
            InitializeLogFileTemplate();
        }

        public virtual void CleanUpUI()
        {
            // old warnings are shown again when the page is shown again
            currentValidationWarnings.Clear();
        }

        public virtual bool IsPageComplete()
        {
            IList<string> errors = new List<string>();
            IList<string> warnings = new List<string>();
            OnValidateSemanticalErrorsAndWarnings(ref errors, ref warnings);
            return SetValidationResults(errors, warnings);
        }

        protected virtual void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
        }

        /// <summary>
        /// Shows the errors, or else the warnings. A page with errors is not complete; one with
        /// warnings is complete once the same warnings have been shown.
        /// </summary>
        protected bool SetValidationResults(IList<string> validationErrors, IList<string> validationWarnings)
        {
            bool pageIsComplete;
            if (validationErrors != null && validationErrors.Count > 0)
            {
                SemanticalErrorsAndWarnings = validationErrors;
                currentValidationWarnings.Clear();
                pageIsComplete = false;
            }
            else if (validationWarnings != null && validationWarnings.Count > 0)
            {
                pageIsComplete = currentValidationWarnings.Count == validationWarnings.Count;
                for (int index = 0; pageIsComplete && index < validationWarnings.Count; index++)
                {
                    pageIsComplete = validationWarnings[index].Equals(currentValidationWarnings[index], StringComparison.InvariantCulture);
                }

                currentValidationWarnings.Clear();
                if (pageIsComplete)
                {
                    SemanticalErrorsAndWarnings = null;
                }
                else
                {
                    SemanticalErrorsAndWarnings = validationWarnings;
                    currentValidationWarnings.AddRange(validationWarnings);
                }
            }
            else
            {
                pageIsComplete = true;
                SemanticalErrorsAndWarnings = null;
                currentValidationWarnings.Clear();
            }

            RegisterPropertyChangedHandler();
            return pageIsComplete;
        }

        /// <summary>
        /// While messages are shown, a change of the wizard's data validates the page again.
        /// </summary>
        private void RegisterPropertyChangedHandler()
        {
            var notifier = Controller == null ? null : Controller.DataObject as INotifyPropertyChanged;
            if (notifier == null)
            {
                return;
            }

            if (SemanticalErrorsAndWarnings != null && SemanticalErrorsAndWarnings.Count > 0)
            {
                if (!propertyChangedValidateSemanticHandlerExists)
                {
                    notifier.PropertyChanged += OnPropertyChangedValidateSemantic;
                    propertyChangedValidateSemanticHandlerExists = true;
                }
            }
            else
            {
                UnregisterPropertyChangedHandler(notifier);
            }
        }

        public void UnregisterPropertyChangedHandler()
        {
            UnregisterPropertyChangedHandler(Controller.DataObject as INotifyPropertyChanged);
        }

        private void UnregisterPropertyChangedHandler(INotifyPropertyChanged notifier)
        {
            if (notifier != null)
            {
                notifier.PropertyChanged -= OnPropertyChangedValidateSemantic;
                propertyChangedValidateSemanticHandlerExists = false;
            }
        }

        private void OnPropertyChangedValidateSemantic(object sender, PropertyChangedEventArgs args)
        {
            IList<string> errors = new List<string>();
            IList<string> warnings = new List<string>();
            currentValidationWarnings.Clear();
            OnValidateSemanticalErrorsAndWarnings(ref errors, ref warnings);
            SetValidationResults(errors, warnings);
        }

        /// <summary>
        /// The name of the page's log file; none is written while it is empty.
        /// </summary>
        public virtual string LogFileName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The text of the log file, with placeholders in the form [Name].
        /// </summary>
        public virtual string LogFileTemplate
        {
            get { return string.Empty; }
        }

        protected void InitializeLogFileTemplate()
        {
            if (!string.IsNullOrEmpty(LogFileTemplate))
            {
                logFileTemplate = LogFileTemplate;
            }
        }

        protected virtual void SetLogFilePlaceholderValue(string placeholderName, string value)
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
                logFileTemplate = logFileTemplate.Replace(string.Format("[{0}]", placeholderName), value);
            }
        }

        /// <summary>
        /// Writes the log file in the temporary folder, the placeholders given here replaced for
        /// this file only.
        /// </summary>
        protected virtual void InitializeLogFile(Dictionary<string, string> temporaryPlaceholderValues)
        {
            if (string.IsNullOrEmpty(LogFileName) || string.IsNullOrEmpty(logFileTemplate))
            {
                return;
            }

            string template = logFileTemplate;
            if (temporaryPlaceholderValues != null)
            {
                foreach (var item in temporaryPlaceholderValues)
                {
                    template = template.Replace(string.Format("[{0}]", item.Key), item.Value);
                }
            }

            File.WriteAllText(Path.Combine(Path.GetTempPath(), DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + LogFileName), template, Encoding.UTF8);
        }
    }
}
