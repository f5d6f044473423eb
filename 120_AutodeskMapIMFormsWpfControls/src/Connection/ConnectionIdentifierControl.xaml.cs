using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.WpfControls.FileSelection;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms.WpfControls.Converters;
using Autodesk.Map.IM.Forms.WpfControls.Properties;
using Autodesk.Map.IM.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Autodesk.Map.IM.Forms.WpfControls.Connection
{
    // The WPF controls: without these, the names go to the forms framework's (016) controls of the enclosing namespace Autodesk.Map.IM.Forms.
    using CheckBox = System.Windows.Controls.CheckBox;
    using ComboBox = System.Windows.Controls.ComboBox;
    using Label = System.Windows.Controls.Label;
    using TextBox = System.Windows.Controls.TextBox;

    /// <summary>
    /// This class is used to display the needed name / values pairs, needed to open a certain database connection.
    /// </summary>
    public partial class ConnectionIdentifierControl : UserControl
    {
        /// <summary>
        /// Default null; every rebuild returns early on null, leaving the mode and property panels
        /// as they were or empty.
        /// </summary>
        public static readonly DependencyProperty ConnectionIdentifierProperty =
            DependencyProperty.Register("ConnectionIdentifier", typeof(ConnectionIdentifier), typeof(ConnectionIdentifierControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Passed as the base thema on every settings read and write, so changing it switches to a
        /// separate set of stored values.
        /// </summary>
        public static readonly DependencyProperty SettingsDiskThemaProperty =
            DependencyProperty.Register("SettingsDiskThema", typeof(string), typeof(ConnectionIdentifierControl), new UIPropertyMetadata(String.Empty));

        public static readonly DependencyProperty SettingsDependencyProperty =
            DependencyProperty.Register("SettingsDependency", typeof(Dependency), typeof(ConnectionIdentifierControl), new UIPropertyMetadata(Dependency.CurrentUser));

        /// <summary>
        /// When false, encrypted properties are neither written nor read back, so secrets are not
        /// kept between sessions.
        /// </summary>
        public static readonly DependencyProperty PersistEncryptedSettingsProperty =
            DependencyProperty.Register("PersistEncryptedSettings", typeof(bool), typeof(ConnectionIdentifierControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Chooses which usage flag a property must carry to get a control; changing it at runtime
        /// rebuilds the whole panel.
        /// </summary>
        public static readonly DependencyProperty DbaUsageProperty =
            DependencyProperty.Register("DbaUsage", typeof(bool), typeof(ConnectionIdentifierControl), new UIPropertyMetadata(false));

        private const string AuthenticationModeSettingKey = "AuthenticationMode";

        /// <summary>
        /// This setting is used to store and load the settings on disk.
        /// BaseThema will be passed to the <see cref="Disk"/> class.
        /// </summary>
        private readonly Disk diskSettings = new Disk();

        /// <summary>
        /// This attribute is used to create attribute settings controls dynamically.
        /// </summary>
        /// <see cref="CreateAttributeControls"/>.
        private readonly DependencyPropertyDescriptor dpdConnectionIdentifier =
            DependencyPropertyDescriptor.FromProperty(ConnectionIdentifierProperty, typeof(ConnectionIdentifierControl));

        private readonly DependencyPropertyDescriptor dbaUsageDescriptor =
            DependencyPropertyDescriptor.FromProperty(DbaUsageProperty, typeof(ConnectionIdentifierControl));

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionIdentifierControl"/> class.
        /// </summary>
        /// <since>11.0 SP2</since>
        public ConnectionIdentifierControl()
        {
            // Handlers are attached on load rather than here, so the first build sees the
            // identifier bound by the parent form.
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Gets or sets the connection identifier.
        /// Solution)
        /// This type of the ConnectionIdentifierControl is used as layout on ConnectionForm.
        /// The ConnectionForm control has a bindable ConnectionIdentifier dependency property.
        /// ConnectionIdentifierControl also has a ConnectionIdentifier dependency property and
        /// gets an instance of a registered connectionIdentifier as value.
        /// When the ConnectionIdentifier of the form is changed it automatically sets the identifier of the child item.
        /// </summary>
        [CanBeNull]
        public ConnectionIdentifier ConnectionIdentifier
        {
            get => (ConnectionIdentifier) GetValue(ConnectionIdentifierProperty);
            set => SetValue(ConnectionIdentifierProperty, value);
        }

        /// <summary>
        /// Gets or sets the base thema used to store the settings on disk. For further available
        /// disk settings see <see cref="Disk"/> class.
        /// </summary>
        /// <see cref="Disk"/>
        [CanBeNull]
        public string SettingsDiskThema
        {
            get => (string) GetValue(SettingsDiskThemaProperty);
            set => SetValue(SettingsDiskThemaProperty, value);
        }

        /// <summary>
        /// Gets or sets the setting dependency used to store the settings on disk. For further
        /// available disk settings see <see cref="Disk"/> class.
        /// </summary>
        /// <see cref="Disk"/>
        public Dependency SettingsDependency
        {
            get => (Dependency) GetValue(SettingsDependencyProperty);
            set => SetValue(SettingsDependencyProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the settings should be persisted.
        /// </summary>
        public bool PersistEncryptedSettings
        {
            get => (bool) GetValue(PersistEncryptedSettingsProperty);
            set => SetValue(PersistEncryptedSettingsProperty, value);
        }

        public bool DbaUsage
        {
            get => (bool) GetValue(DbaUsageProperty);
            set => SetValue(DbaUsageProperty, value);
        }

        private void OnLoaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            CreateDatabaseSettings(ConnectionIdentifier);
            // Change listeners are added after the first build and removed on unload; a descriptor
            // value-changed handler otherwise keeps this control referenced.
            dpdConnectionIdentifier.AddValueChanged(this, ConnectionIdentifierPropertyChanged);
            dbaUsageDescriptor.AddValueChanged(this, DbaUsageChanged);
        }

        private void OnUnloaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            dpdConnectionIdentifier.RemoveValueChanged(this, ConnectionIdentifierPropertyChanged);
            dbaUsageDescriptor.RemoveValueChanged(this, DbaUsageChanged);
        }

        private void ConnectionIdentifierPropertyChanged([NotNull] object sender, [NotNull] EventArgs a)
        {
            CreateDatabaseSettings(ConnectionIdentifier);
        }

        /// <summary>
        /// Rebuilds the authentication selector and, through it, the property controls. Called on
        /// load, on identifier change and on DbaUsage change.
        /// </summary>
        private void CreateDatabaseSettings([CanBeNull] ConnectionIdentifier connectionIdentifier)
        {
            // the mode selector is next to the authentication caption.
            AuthentificationModePanel.Children.Clear();
            if (connectionIdentifier == null)
            {
                return;
            }

            var authenticationModes = connectionIdentifier.AuthenticationModes;
            if (authenticationModes != null && authenticationModes.Length != 0)
            {
                // The stored mode is shared by all database types because its key has no type
                // prefix; a missing value falls back to the first offered mode.
                var storedMode = ReadSetting(AuthenticationModeSettingKey);
                if (string.IsNullOrEmpty(storedMode))
                {
                    storedMode = authenticationModes[0];
                }

                // initial authentication method selection.
                connectionIdentifier.AuthenticationMode = storedMode;

                var cmb = new ComboBox
                {
                    MinWidth = 250,
                    DisplayMemberPath = ReflectionUtilities.GetPropertyName((KeyValueItem kvi) => kvi.Value),
                    SelectedValuePath = ReflectionUtilities.GetPropertyName((KeyValueItem kvi) => kvi.Key)
                };
                // Subscribed before the bindings so the initial selection already fills
                // ConnectionPropertiesPanel.
                cmb.SelectionChanged += cmbAuthenticationModes_SelectionChanged;
                cmb.HorizontalAlignment = HorizontalAlignment.Left;
                IEnumerable<KeyValuePair<string, string>> localizedModes = authenticationModes.Select(mode => new KeyValuePair<string, string>(mode, connectionIdentifier.GetLocalizedAuthenticationMode(mode)));
                cmb.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = localizedModes });
                cmb.SetBinding(Selector.SelectedValueProperty, new Binding(ReflectionUtilities.GetPropertyName((ConnectionIdentifier ci) => ci.AuthenticationMode)) { Source = connectionIdentifier });
                AuthentificationModePanel.Children.Add(CreateLabel(Properties.Resources.Authentication));
                AuthentificationModePanel.Children.Add(cmb);
            }
            else
            {
                // Without authentication modes the property controls are built directly, using a
                // null mode name.
                CreateAttributeControls(null, connectionIdentifier);
            }

            AuthentificationModePanel.UpdateLayout();
        }

        private void cmbAuthenticationModes_SelectionChanged([NotNull] object sender, [NotNull] SelectionChangedEventArgs e)
        {
            var authenticationModeName = (string) ((ComboBox) sender).SelectedValue;
            CreateAttributeControls(authenticationModeName, ConnectionIdentifier);
        }

        /// <summary>
        /// Clears and refills the property panel. A property is shown only if its usage contains
        /// the current flag, e.g. with Usage.Connect requested, a property flagged Connect|DbaConnect is shown,
        /// one flagged DbaConnect only is not.
        /// </summary>
        private void CreateAttributeControls([CanBeNull] string authenticationModeName, [NotNull] ConnectionIdentifier connectionIdentifier)
        {
            // the sub settings control are inside of the ConnectionPropertiesPanel.
            ConnectionPropertiesPanel.Children.Clear();
            var usageFlag = ConnectionProperty.Usage.Connect;
            if (DbaUsage)
            {
                usageFlag = ConnectionProperty.Usage.DbaConnect;
            }

            foreach (var attributeProperty in connectionIdentifier.GetConnectionProperties(authenticationModeName))
            {
                if ((attributeProperty.Attributes.PropertyUsage & usageFlag) == usageFlag)
                {
                    AddAttributeControl(connectionIdentifier, attributeProperty);
                }
            }
            ConnectionPropertiesPanel.UpdateLayout();
        }

        private Label CreateLabel([NotNull] ConnectionProperty attributeProperty)
        {
            return CreateLabel(attributeProperty.Attributes.Caption);
        }

        private Label CreateLabel([NotNull] string text)
        {
            var label = new Label();
            var labelString = text.Trim();
            // Ordinal check so a caption like "Server:" is kept, while "Server" becomes "Server:".
            if (!labelString.EndsWith(":", StringComparison.Ordinal))
            {
                labelString = labelString + ":";
            }
            label.Content = labelString;
            label.Margin = new Thickness(0);
            label.Padding = new Thickness(0, 11, 0, 5);
            return label;
        }
        private void AddAttributeControl([NotNull] ConnectionIdentifier connectionIdentifier, [NotNull] ConnectionProperty attributeProperty)
        {
            // Stored values only fill a property that is still empty, so values already set on the
            // identifier win over the disk.
            var storedValue = ReadSetting(connectionIdentifier, attributeProperty);
            switch (attributeProperty.Attributes.GuiRepresentation)
            {
                case ConnectionProperty.UiType.TextBox:
                    ConnectionPropertiesPanel.Children.Add(CreateLabel(attributeProperty));
                    var textBoxControl = new TextBox();

                    if (!string.IsNullOrEmpty(storedValue) && string.IsNullOrEmpty(attributeProperty.Value))
                    {
                        attributeProperty.Value = storedValue;
                    }

                    textBoxControl.SetBinding(TextBox.TextProperty, new Binding(attributeProperty.Name) { Source = connectionIdentifier });
                    ConnectionPropertiesPanel.Children.Add(textBoxControl);
                    break;
                case ConnectionProperty.UiType.PasswordTextBox:
                    ConnectionPropertiesPanel.Children.Add(CreateLabel(attributeProperty));
                    var passwordBox = new PasswordBox();
                    if (!string.IsNullOrEmpty(storedValue) && string.IsNullOrEmpty(attributeProperty.Value))
                    {
                        // ReadSetting already returns the decrypted value for encrypted properties.
                        attributeProperty.Value = storedValue;
                    }

                    passwordBox.Password = attributeProperty.Value;
                    // PasswordBox.Password cannot be bound, so the property is kept in Tag and
                    // updated by hand in passwordBox_PasswordChanged.
                    passwordBox.Tag = attributeProperty;
                    passwordBox.PasswordChanged += passwordBox_PasswordChanged;
                    ConnectionPropertiesPanel.Children.Add(passwordBox);
                    break;
                case ConnectionProperty.UiType.OpenFileDialog:
                    ConnectionPropertiesPanel.Children.Add(CreateLabel(attributeProperty));
                    var fileBrowse = new SingleFileSelection();
                    fileBrowse.Mode = SingleFileSelection.SelectionMode.Open;
                    fileBrowse.PromptVisibility = Visibility.Collapsed;

                    if (!string.IsNullOrEmpty(storedValue) && string.IsNullOrEmpty(attributeProperty.Value))
                    {
                        attributeProperty.Value = storedValue;
                    }

                    var binding = new Binding(attributeProperty.Name) { Source = connectionIdentifier };
                    binding.Mode = BindingMode.TwoWay;
                    binding.Converter = new FileInfoStringConverter();
                    fileBrowse.SetBinding(SingleFileSelection.SelectedFileProperty, binding);

                    if (!string.IsNullOrEmpty(attributeProperty.Attributes.FileExtension))
                    {
                        var fileExtension = attributeProperty.Attributes.FileExtension;
                        // Normalises the extension for the dialog filter, e.g. ".sqlite" becomes
                        // "*.sqlite"; an "All files" entry is always appended.
                        if (!fileExtension.StartsWith("*", StringComparison.Ordinal))
                        {
                            fileExtension = "*" + fileExtension;
                        }
                        fileBrowse.FileBrowseFilter = string.Format(Properties.Resources.FileFilter, fileExtension) + "|" + Properties.Resources.AllFilesFilter + "|*.*";
                    }
                    ConnectionPropertiesPanel.Children.Add(fileBrowse);
                    break;
                case ConnectionProperty.UiType.CheckBox:
                    var checkBoxControl = new CheckBox();
                    checkBoxControl.Margin = new Thickness(0, 11, 0, 0);
                    checkBoxControl.Content = attributeProperty.Attributes.Caption.Trim();
                    // Unlike the other kinds, a stored boolean overwrites the current value
                    // whenever a stored entry exists, even if it is empty.
                    if (diskSettings.Exists(SettingsDiskThema, connectionIdentifier.DatabaseType + attributeProperty.Name, SettingsDependency))
                    {
                        attributeProperty.Value = storedValue;
                    }

                    // An unparsable or empty value leaves the box unchecked.
                    bool.TryParse(attributeProperty.Value, out var value);
                    checkBoxControl.IsChecked = value;
                    checkBoxControl.Tag = attributeProperty;
                    checkBoxControl.Checked += checkBox_Checked;
                    // Both events share one handler, which writes "True" or "False" back to the
                    // property.
                    checkBoxControl.Unchecked += checkBox_Checked;

                    ConnectionPropertiesPanel.Children.Add(checkBoxControl);
                    break;
            }
        }

        private void DbaUsageChanged([CanBeNull] object sender, [CanBeNull] EventArgs e)
        {
            // A full rebuild is needed because the usage filter decides which controls exist.
            CreateDatabaseSettings(ConnectionIdentifier);
        }

        private void passwordBox_PasswordChanged([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox) sender;
            var attributeProperty = (ConnectionProperty) passwordBox.Tag;
            attributeProperty.Value = passwordBox.Password;
        }

        private void checkBox_Checked([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            var checkBoxControl = (CheckBox) sender;
            var attributeProperty = (ConnectionProperty) checkBoxControl.Tag;
            attributeProperty.Value = checkBoxControl.IsChecked.ToString();
        }

        /// <summary>
        /// Persist the changed settings. For example if someone changes the connection attribute
        /// property <see cref="ConnectionIdentifier"/> then it is not automatically persisted in a
        /// setting. As a result the settings on an older connection identifier object may have a
        /// different content as the currently active one.<br />
        /// This function takes care about this issues and can be save called after connecting to
        /// the database, for example. In this case the currently active settings part will be saved.
        /// </summary>
        public void PersistSettings()
        {
            // Nothing is written without an identifier, not even the authentication mode.
            if (ConnectionIdentifier == null)
            {
                return;
            }

            diskSettings.Write(SettingsDiskThema, AuthenticationModeSettingKey, SettingsDependency, ConnectionIdentifier.AuthenticationMode);
            foreach (var attributeProperty in ConnectionIdentifier.GetConnectionProperties(ConnectionIdentifier.AuthenticationMode))
            {
                // Only properties flagged Connect or DbaConnect are saved, independent of the current
                // DbaUsage, so values for both uses are kept.
                if (attributeProperty.Attributes.PropertyUsage.HasFlag(ConnectionProperty.Usage.Connect)
                    || attributeProperty.Attributes.PropertyUsage.HasFlag(ConnectionProperty.Usage.DbaConnect))
                {
                    PersistSetting(attributeProperty);
                }
            }
        }

        /// <summary>
        /// Persist one connection attribute property settings.
        /// </summary>
        /// <param name="attributeProperty">
        /// The currently processed attribute property.
        /// </param>
        private void PersistSetting([NotNull] ConnectionProperty attributeProperty)
        {
            // Encrypted values are skipped entirely when PersistEncryptedSettings is false, so an
            // older stored secret stays on disk unchanged.
            if (attributeProperty.Attributes.Encrypted)
            {
                if (PersistEncryptedSettings)
                {
                    var encryptedValue = Cryptography.Encrypt(attributeProperty.Value);
                    // Keys are the database type followed by the property name, so each database
                    // type has its own stored values.
                    diskSettings.Write(SettingsDiskThema, ConnectionIdentifier.DatabaseType + attributeProperty.Name, SettingsDependency, encryptedValue);
                }
            }
            else
            {
                diskSettings.Write(SettingsDiskThema, ConnectionIdentifier.DatabaseType + attributeProperty.Name, SettingsDependency, attributeProperty.Value);
            }
        }

        /// <summary>
        /// Read a setting value from ini file.
        /// </summary>
        /// <param name="key">
        /// The setting key.
        /// </param>
        /// <returns>
        /// The stored value for this key.
        /// </returns>
        [CanBeNull]
        private string ReadSetting([NotNull] string key)
        {
            return diskSettings.ReadString(SettingsDiskThema, key, SettingsDependency);
        }

        /// <summary>
        /// Read a setting value from ini file while checking if the value is encrypted.
        /// </summary>
        /// <param name="connectionIdentifier">
        /// The currently active connection identifier.
        /// </param>
        /// <param name="attributeProperty">
        /// The currently active attribute property part of the connection identifier.
        /// </param>
        /// <returns>
        /// The stored value for a specific attribute property or <see langword="null"/> in case the value is not persisted.
        /// </returns>
        [CanBeNull]
        private string ReadSetting([NotNull] ConnectionIdentifier connectionIdentifier, [NotNull] ConnectionProperty attributeProperty)
        {
            // Same key pattern as PersistSetting; both must stay in step or stored values are no
            // longer found.
            var storedValue = ReadSetting(connectionIdentifier.DatabaseType + attributeProperty.Name);
            if (attributeProperty.Attributes.Encrypted)
            {
                if (!PersistEncryptedSettings)
                {
                    // Returning null here makes the controls ignore any secret left on disk.
                    return null;
                }

                return Cryptography.Decrypt(storedValue);
            }

            return storedValue;
        }
    }
}
