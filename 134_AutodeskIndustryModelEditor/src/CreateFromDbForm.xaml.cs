/*
 * A WPF dialog bound to a CreateFromDbData instance, where the user confirms the connection, the
 * industry model and the table options. The constructor sets DataContext before
 * InitializeComponent, fills the model list and builds the options summary text. The two option
 * properties have no fields: each get reads the user settings anew, and each set writes them,
 * rebuilds the summary and raises PropertyChanged. GetConverter in CreateFromDbData later reads
 * the same setting keys. The OK command closes the dialog with DialogResult true only while
 * validation reports no errors.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Map.IM.Config;
using JetBrains.Annotations;
using log4net;

#endregion

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// Form to specify connection settings to a structure model database to create an SDF from.
    /// </summary>
    internal partial class CreateFromDbForm : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Used by SetOptionsExpanderText to report a resource string that lacks its placeholder.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> log = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Command executed by the OK button.
        /// </summary>
        public static RoutedCommand OkButtonCommand = new RoutedCommand();

        /// <summary>
        /// The caller supplies this state and keeps it; the form never disposes it.
        /// </summary>
        private readonly CreateFromDbData data;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateFromDbForm"/> class.
        /// </summary>
        public CreateFromDbForm([NotNull] CreateFromDbData data)
        {
            if (null == data)
                throw new ArgumentNullException("data");

            // Setting DataContext before InitializeComponent lets the XAML bindings resolve
            // against the data object right away.
            DataContext = this.data = data;

            InitializeComponent();

            // AvailableIndustryModels is deferred, so every enumeration of this collection creates
            // new ComboBoxItem objects.
            cbxAvailableIMContainer.Collection = (System.Collections.IEnumerable)this.data.AvailableIndustryModels;

            SetOptionsExpanderText();
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        #region OK Button Command
        private void OkButton_CanExecute([NotNull] object sender, [NotNull] System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // The event is left unhandled until the tbTableFilter element exists.
            if (tbTableFilter != null)
            {
                e.Handled = true;
                // The model combo box's errors count only when the selector is shown; for a direct
                // connection, only the table filter text must be valid.
                e.CanExecute = !Validation.GetHasError(tbTableFilter) && (!data.ShowIndustryModelSelector || !Validation.GetHasError(cbxSelectIndustryModel));
            }
        }

        private void OkButton_Executed([NotNull] object sender, [NotNull] System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // The caller checks for a true DialogResult before going on to call GetConverter.
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// Gets or sets whether to apply filtering of tables when reading structure models.
        /// </summary>
        public bool CreateFromDatabaseEnableTableFiltering
        {
            get
            {
                return new StandaloneSettingManager<User>().Get("CreateFromDatabaseEnableTableFiltering").ToBoolean();
            }
            set
            {
                new StandaloneSettingManager<User>().Set("CreateFromDatabaseEnableTableFiltering", value);
                // Rebuilds the summary before notifying, so it already reflects the new value.
                SetOptionsExpanderText();
                NotifyPropertyChanged("CreateFromDatabaseEnableTableFiltering");
            }
        }

        /// <summary>
        /// Gets or sets whether to load row data when loading the structure model.
        /// </summary>
        public bool CreateFromDatabaseLoadTableData
        {
            get
            {
                return new StandaloneSettingManager<User>().Get("CreateFromDatabaseLoadTableData").ToBoolean();
            }
            set
            {
                new StandaloneSettingManager<User>().Set("CreateFromDatabaseLoadTableData", value);
                SetOptionsExpanderText();
                NotifyPropertyChanged("CreateFromDatabaseLoadTableData");
            }
        }
        private void SetOptionsExpanderText()
        {
            // Splits a localized template at "{0}" and puts the option summary in its place. For
            // example, "Options: {0}." gives firstPart "Options: " and secondPart ".".
            string text = Properties.Resources.ResourceManager.GetString("CreateFromDbForm_SetOptionsExpanderText_SurroundingText", Properties.Resources.Culture) ?? string.Empty;
            System.Globalization.CultureInfo culture = Properties.Resources.Culture ?? CultureInfo.CurrentCulture;

            int pos = text.IndexOf("{0}", System.StringComparison.Ordinal);
            // A missing resource yields an empty string, and so takes this path too: the error is
            // logged and the existing text is left as it is.
            if (pos < 0)
            {
                log.Value.ErrorFormat("'{{0}}' placeholder not set in resource string '{0}'.", "CreateFromDbForm_SetOptionsExpanderText_SurroundingText");
                return;
            }

            if (pos + 3 > text.Length)
                return;

            string firstPart = text.Substring(0, pos);
            string secondPart = text.Substring(pos + 3);

            expOptionsText.Inlines.Clear();

            expOptionsText.Inlines.Add(firstPart);
            // With filtering off, plain text is used. With filtering on, the text is bold, and the
            // load-rows note is appended after the culture's list separator, such as ", " under
            // en-US.
            if (!new StandaloneSettingManager<User>().Get("CreateFromDatabaseEnableTableFiltering").ToBoolean())
                expOptionsText.Inlines.Add(new System.Windows.Documents.Run(Properties.Resources.CreateFromDbForm_SetOptionsExpanderText_2ndPartOption1_ExcludeCustomTables));
            else
            {
                expOptionsText.Inlines.Add(new System.Windows.Documents.Bold(new System.Windows.Documents.Run(Properties.Resources.CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_IncludeCustomTables)));
                if (new StandaloneSettingManager<User>().Get("CreateFromDatabaseLoadTableData").ToBoolean())
                    expOptionsText.Inlines.Add(new System.Windows.Documents.Bold(new System.Windows.Documents.Run(culture.TextInfo.ListSeparator + " " + Properties.Resources.CreateFromDbForm_SetOptionsExpanderText_2ndPartOption2_LoadTableRows)));
            }
            expOptionsText.Inlines.Add(secondPart);
        }
        #endregion
    }
}
