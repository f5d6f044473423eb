namespace Autodesk.IndustryModelSetup.Wizard.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;

    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.DataModel;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.Exception.DbException.Connectivity;
    using Autodesk.Map.IM.Forms.WpfControls.Connection;
    using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
    using Autodesk.Map.IM.Tools;

    using BadImageFormatException = System.BadImageFormatException;
    using Oracle = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;

    /// <summary>
    /// Wizard step page of the MapSystemSetup wizard which checks the connection to the database.
    /// </summary>
    public partial class ConnectToDatabasePage
    {
        /// <summary>
        /// Name of the thema under which the user controls help entry is registered.
        /// </summary>
        public const string TOPOBASE_SERVER_ADMINISTRATOR_THEMA = "TopobaseServerAdministrator";

        /// <summary>
        /// The format of the Heading displayed in the <see cref="Containers.GroupSeparator"/>.
        /// </summary>
        private readonly string headerFormat = IndustryModelSetup.Properties.Resources.DB0SystemUserHeading;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectToDatabasePage"/> class.
        /// </summary>
        public ConnectToDatabasePage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the common data object.
        /// </summary>
        public ServerAdministratorDataObject DataObject
        {
            get
            {
                return (ServerAdministratorDataObject)this.DataContext;
            }
        }

        /// <summary>
        /// Disables the database configuration step.
        /// </summary>
        /// <remarks>
        /// This is necessary because in case of Microsoft SQL Server the MAPSYSTEM User is not required.
        /// </remarks>
        private void DisableSpatialStep()
        {
            // Disable SpatialUser Step
            this.Controller.DisableLink("ManageSpatialUserPage");
            this.Controller.EnableLink("ManageMapSystemUserPage");
            this.DataObject.NavigationPanel.ManageSpatialUserPage.Visibility = Visibility.Hidden;
            this.DataObject.NavigationPanel.ManageSpatialUserPage.IsSkipable = true;
        }

        /// <summary>
        /// Enables the database configuration step.
        /// </summary>
        /// <remarks>
        /// This is necessary because in case of Oracle the MAPSYSTEM User is required.
        /// </remarks>
        private void EnableSpatialStep()
        {
            // Enable SpatialUser Step
            this.Controller.EnableLink("ManageSpatialUserPage");
            this.DataObject.NavigationPanel.ManageSpatialUserPage.Visibility = Visibility.Visible;
            this.DataObject.NavigationPanel.ManageSpatialUserPage.IsSkipable = false;
        }

        /// <summary>
        /// Connects to the database using the current <see cref="ConnectionIdentifierControl.ConnectionIdentifier"/>.
        /// </summary>
        /// <exception cref="InvalidOperationException">In case no admin connection identifier is set.</exception>
        private void ConnectToDatabase()
        {
            var adminConIdentifier = this.DataObject.AdminConnectionIdentifier;
            if (adminConIdentifier == null)
            {
                throw new InvalidOperationException("AdminConnectionIdentifier is null");
            }

            this.DataObject.SystemConnectionIdentifier = null; // Clear SystemUser ConnectionIdentifier. He is only usable if there are two.
            this.DataObject.AvailableSystemUsers = null; // Clear SystemUsers. Get restructured on user selected on step.
            this.DataObject.FirstVisitSystemPage = true; // clear step as step gets first new visited

            var errors = new List<string>();

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                if (this.DataObject.AdminConnection != null && !this.DataObject.AdminConnection.IsDisposed)
                {
                    this.DataObject.AdminConnection.Dispose();
                }

                // Establish database connection
                this.DataObject.AdminConnection = new Connection(adminConIdentifier.Clone());
                this.DataObject.AdminConnection.Open();

                // Check if admin user has all privileges
                string missingPrivilege;

                var databaseInformation =
                    Autodesk.Map.IM.DataModel.DataModelFactory.GetInstance(this.DataObject.AdminConnection).
                        CreateDatabaseInformation();

                if (!databaseInformation.HasRequiredPrivilegesTo(
                    this.DataObject.AdminConnection,
                    AdminUserPrivilegeTo.Administrator,
                    out missingPrivilege))
                {
                    // Admin user does not have all privileges
                    var error = string.Format(
                            IndustryModelSetup.Properties.Resources.TheSpecifiedUserDoesNotHaveTheRequiredPrivilegesToLogIn, missingPrivilege);
                    this.SemanticalErrorsAndWarnings = new List<string>() { error };
                }
                else
                {
                    this.SemanticalErrorsAndWarnings = null;

                    // Data at Connection has to be persisted manually
                    this.ConnectionIdentifierControl.PersistSettings();
                }
            }
            catch (InvalidUsernamePasswordException)
            {
                // Show message: The username or password is incorrect
                errors.Add(IndustryModelSetup.Properties.Resources.InvalidUserNamePassword);
                this.SemanticalErrorsAndWarnings = errors;
            }
            catch (DatabaseException ex)
            {
                if (ex is ServiceNameInvalidException)
                {
                    // Connection specifies "system" as data source
                    errors.Add(IndustryModelSetup.Properties.Resources.ServiceNameInvalid);
                    this.SemanticalErrorsAndWarnings = errors;
                }
                else if (ex is DatabaseNotRunningException)
                {
                    // Oracle database service is not started
                    errors.Add(IndustryModelSetup.Properties.Resources.OracleServiceNotStarted);
                    this.SemanticalErrorsAndWarnings = errors;
                }
                else if (ex is ListenerNotRunningException)
                {
                    // Oracle listener is not started
                    errors.Add(IndustryModelSetup.Properties.Resources.OracleListenerNotStarted);
                    this.SemanticalErrorsAndWarnings = errors;
                }
                else if (ex is ListenerBlockingNewConnectionsException)
                {
                    // Oracle listener doesn't allow new Connections
                    errors.Add(IndustryModelSetup.Properties.Resources.OracleListenerBlockingNewConnections);
                    this.SemanticalErrorsAndWarnings = errors;
                }
                else
                {
                    // Unknown database exception => just display message
                    errors.Add(ex.Message);
                    this.SemanticalErrorsAndWarnings = errors;
                }
            }
            catch (System.InvalidOperationException ex)
            {
                // Oracle Client Package not installed
                errors.Add(ex.Message);
                this.SemanticalErrorsAndWarnings = errors;
            }
            catch (BadImageFormatException)
            {
                // System tries to open the wrong Data Adapter. Application compiled for x64 but database is 32 bit or other way
                errors.Add(IndustryModelSetup.Properties.Resources.ErrorWhileConnectingToTheDatabaseThisMightForExampleOccurWhenTheDatabaseSetupIsNotCorrectIncorrectDatabasePlatform);
                this.SemanticalErrorsAndWarnings = errors;
            }
            catch (Exception ex)
            {
                // Is another exception withing if so take it inner message (instead TargetInvocationException)
                if (ex.InnerException is BadImageFormatException)
                {
                    errors.Add(IndustryModelSetup.Properties.Resources.ErrorWhileConnectingToTheDatabaseThisMightForExampleOccurWhenTheDatabaseSetupIsNotCorrectIncorrectDatabasePlatform);
                    this.SemanticalErrorsAndWarnings = errors;
                }
                else
                {
                    // Unknown General exception => just display message
                    errors.Add(ex.Message);
                    this.SemanticalErrorsAndWarnings = errors;
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Updates the page whenever the admin connection identifier was changed.
        /// </summary>
        /// <param name="sender">The sender of the Event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> containing the event data.</param>
        private void DataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals("AdminConnectionIdentifier", e.PropertyName, StringComparison.Ordinal))
            {
                if (this.DataObject.AdminConnectionIdentifier is Oracle)
                {
                    this.EnableSpatialStep();
                }
                else
                {
                    this.DisableSpatialStep();
                }

                this.DataObject.ResetSystemConnectionIdentifier();

                // Update Heading Text
                var dbtypename = this.DataObject.AdminConnectionIdentifier.LocalizedConnectionType;
                this.mainGroupSeparator.Header = string.Format(this.headerFormat, dbtypename);
                this.SemanticalErrorsAndWarnings = null;
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the ComboBoxDatabases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        /// <exception cref="System.ArgumentException">Wrong type added to dependency property</exception>
        private void ComboBoxDatabases_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var connIdentifier = ((ComboData)e.AddedItems[0]).ConnIdentifier;
            if (connIdentifier == null)
            {
                throw new ArgumentException("Wrong type added to dependency property");
            }

            this.ConnectionIdentifierControl.ConnectionIdentifier = this.DataObject.AdminConnectionIdentifier;

            this.DataObject.NavigationPanel.ServiceTextblock.Text = this.DataObject.AdminConnectionIdentifier.SafeConnectionString;

            // Close open connections
            if (this.DataObject.AdminConnection != null && !this.DataObject.AdminConnection.IsDisposed && this.DataObject.AdminConnection.IsOpen)
            {
                this.DataObject.AdminConnection.Dispose();
                this.DataObject.AdminConnection = null;
            }
        }

        /// <summary>
        /// Saves the selection of the database in the setting file
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void ComboBoxDatabases_SelectionChangedSaveDatabaseType(object sender, SelectionChangedEventArgs e)
        {
            // Save database type in the setting file
            var settingsManager = new StandaloneSettingManager<User>();
            settingsManager.Set("LastUsedAdminDatabaseType", this.DataObject.AdminConnectionIdentifier.DatabaseType);
        }

        /// <summary>
        /// Handles the Loaded event of the ConnectionIdentifierControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ConnectionIdentifierControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only establish eventhandler when Connection Control is loaded.
            this.ComboBoxDatabases.SelectionChanged += this.ComboBoxDatabases_SelectionChangedSaveDatabaseType;
        }
        /// <summary>
        /// Initializes the UI elements of the page.
        /// </summary>
        public override void InitUI()
        {
            this.Controller.HideButton("FinishButton");

            this.DataObject.PropertyChanged += this.DataObject_PropertyChanged;

            // Not done with Event as every UserControl Field is loaded behind.
            this.ConnectionIdentifierControl.Loaded += this.ConnectionIdentifierControl_Loaded;

            // Generate name / connectionidentifier pairs for combobox display
            var comboList = new List<ComboData>(this.DataObject.AdminConnectionIdentifiers.Count);
            comboList.AddRange(
                from adminConnectionIdentifier in this.DataObject.AdminConnectionIdentifiers
                select new ComboData(adminConnectionIdentifier.LocalizedConnectionType, adminConnectionIdentifier));

            if (this.DataObject.AdminConnectionIdentifiers.Count == 1)
            {
                // One Connection available => hide combo and label
                this.ComboBoxDatabases_Label.Visibility = Visibility.Hidden;
                this.ComboBoxDatabases.Visibility = Visibility.Hidden;
                this.DataObject.AdminConnectionIdentifier = this.DataObject.AdminConnectionIdentifiers[0];

                // Save database type in the setting file
                var settingsManager = new StandaloneSettingManager<User>();
                settingsManager.Set("LastUsedAdminDatabaseType", this.DataObject.AdminConnectionIdentifier.DatabaseType);
            }
            else
            {
                // More than one connection type => display combo
                this.ComboBoxDatabases.DisplayMemberPath = ReflectionUtilities.GetPropertyName<ComboData, string>(
                    data => data.ConnTypeName);
                this.ComboBoxDatabases.SelectedValuePath = ReflectionUtilities.GetPropertyName<ComboData, ConnectionIdentifier>(
                    data => data.ConnIdentifier);

                // Check if for previous usage a database type if so select it
                var settingsManager = new StandaloneSettingManager<User>();
                var lastUsed = settingsManager.Get("LastUsedAdminDatabaseType").ToString();
                if (!string.IsNullOrEmpty(lastUsed))
                {
                    // Compare identifiers to database type 
                    foreach (var identifier in this.DataObject.AdminConnectionIdentifiers)
                    {
                        if (identifier.DatabaseType.Equals(lastUsed))
                        {
                            // Set DatabseType into UI
                            this.DataObject.AdminConnectionIdentifier = identifier;
                        }
                    }
                }

                // Bind Dataobject
                this.ComboBoxDatabases.SetBinding(Selector.SelectedValueProperty, new Binding(ReflectionUtilities.GetPropertyName<ServerAdministratorDataObject, ConnectionIdentifier>(data => data.AdminConnectionIdentifier)));
            }

            // Transfer Identifier
            this.ComboBoxDatabases.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = comboList });

            this.Controller.DisableFollowingNavigationLinks();
            this.Controller.EnableLink("ManageSpatialUserPage");
            this.Controller.EnableLink("ManageMapSystemUserPage");

            // Clear navigation prompt Text
            this.DataObject.NavigationPanel.SystemTextblock.Text = string.Empty;
        }

        /// <summary>
        /// Validates whether the page has valid semantical errors and warnings.
        /// </summary>
        /// <param name="validationErrors">The error messages of the page that occurred while validation. If <c>null</c> no error messages occurred.</param>
        /// <param name="validationWarnings">The warning messages of the page that occurred while validation. If <c>null</c> no warning messages occurred.</param>
        protected override void OnValidateSemanticalErrorsAndWarnings(
            ref IList<string> validationErrors,
            ref IList<string> validationWarnings)
        {
            // Connect at page switch
            this.ConnectToDatabase();

            if (this.SemanticalErrorsAndWarnings != null && this.SemanticalErrorsAndWarnings.Count > 0)
            {
                foreach (var error in this.SemanticalErrorsAndWarnings)
                {
                    if (validationErrors != null)
                    {
                        validationErrors.Add(error);
                    }
                }
            }
        }

        /// <summary>
        /// Tidies up the UI after users input.
        /// </summary>
        public override void CleanUpUI()
        {
            this.DataObject.NavigationPanel.ServiceTextblock.Text = this.DataObject.AdminConnectionIdentifier.SafeConnectionString;
            this.DataObject.FromConnectPage = true; // need this flag to tell Manage user page that user came from his next page and we are allowed to delete the unsaved users
            this.DataObject.PropertyChanged -= this.DataObject_PropertyChanged;

            // Unregister the handler that saves the database type; it is registered again when the control is loaded.
            this.ComboBoxDatabases.SelectionChanged -= this.ComboBoxDatabases_SelectionChangedSaveDatabaseType;
            base.CleanUpUI();
        }

        /// <summary>
        /// Class used for combo box binding.
        /// </summary>
        private class ComboData
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ComboData"/> class.
            /// </summary>
            /// <param name="name">The name of the source.</param>
            /// <param name="identifier">The associated connection identifier.</param>
            public ComboData(string name, ConnectionIdentifier identifier)
            {
                ConnTypeName = name;
                ConnIdentifier = identifier;
            }

            /// <summary>
            /// Gets or sets the name of the connection type.
            /// </summary>
            /// <value>
            /// The name of the connection type.
            /// </value>
            /// <remarks>The property is used to bind the ItemsSource property of the combo box using DataContext.</remarks>
            public string ConnTypeName { get; set; }

            /// <summary>
            /// Gets or sets the associated connection identifier.
            /// </summary>
            /// <value>
            /// The associated connection identifier.
            /// </value>
            /// <remarks>The property is used to bind the ItemsSource property of the combo box using DataContext.</remarks>
            public ConnectionIdentifier ConnIdentifier { get; set; }
        }
    }
}
