/*
 * Holds the state behind the create-from-database dialog: SetInitialConnectionDetails opens a
 * connection, the form binds to the properties, GetConverter builds the converter, and Dispose
 * releases what was opened. The two fields connection and sysConnection are the shared state, and
 * which of them is set decides the mode: a sysConnection with no connection shows the industry
 * model selector, while a set connection uses that connection directly. SelectedTableFilter and
 * SelectedTableFilterExpression keep each other in step through their change callbacks. The chosen
 * expression is saved to the user settings under the same key that the constructor and
 * GetConverter read.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;
using System.Windows.Controls;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Sys;
using log4net;
using Autodesk.IndustryModelEditor.Properties;
using System.Reflection;
using System.Collections.ObjectModel;
using User = Autodesk.Map.IM.Config.User;

#endregion

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// Provides dependency properties for data binding in the <see cref="CreateFromDbForm"/>.
    /// </summary>
    internal class CreateFromDbData : DependencyObject, IDisposable
    {
        /// <summary>
        /// The logger is created on the first access to Value; SetInitialConnectionDetails uses it
        /// to record successful enterprise logins.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> log = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="SelectedIndustryModel"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndustryModelProperty =
            DependencyProperty.Register("SelectedIndustryModel", typeof(ComboBoxItem), typeof(CreateFromDbData));
        #endregion

        #region Fields
        /// <summary>
        /// Set either to an enterprise system connection whose user and meta tables are loaded, or
        /// to the shared local system connection in TB mode. Dispose only closes it itself in
        /// enterprise mode, because the local one is released through LocalSysConnectionManager.
        /// </summary>
        [CanBeNull]
        private Map.IM.Data.Sys.SysConnection sysConnection;
        /// <summary>
        /// A null value means the selector is shown. GetConverter can later replace it with the
        /// selected document's TBConnection, after which Dispose disposes that connection too.
        /// </summary>
        [CanBeNull]
        private Map.IM.Data.Provider.Connection connection;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateFromDbData"/> class.
        /// </summary>
        public CreateFromDbData()
        {
            // Restores the last saved filter expression. Assigning it runs
            // SelectedTableFilterExpression_Changed, which writes the value back to the settings
            // and selects the matching entry in AvailableTableFilters.
            SelectedTableFilterExpression = new StandaloneSettingManager<User>().Get("CreateFromDatabaseTableFilter").ToString();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Disposes the direct connection first, then nulls it, so a repeated call skips it.
            if (null != connection)
            {
                connection.Dispose();
                connection = null;
            }

            if (null != sysConnection)
            {
                // In TB mode sysConnection is the local singleton's connection, so only enterprise
                // connections are disposed here; the singleton is released below.
                if (sysConnection.Identifier.EnterpriseMode)
                    sysConnection.Dispose();
                sysConnection = null;
            }

            LocalSysConnectionManager.DisposeSingleton();
        }

        /// <summary>
        /// Gets a value which shows if the industry model selector control should be displayed.
        /// </summary>
        public bool ShowIndustryModelSelector
        {
            get
            {
                // This is true for an enterprise system-user login, where documents are chosen
                // from a list. It becomes false once GetConverter stores the document's
                // TBConnection in connection.
                return connection == null;
            }
        }

        /// <summary>
        /// Gets the preset the connection string text box with.
        /// </summary>
        [NotNull]
        public string PreselectedConnectionString
        {
            get
            {
                // When no direct connection exists, there is no connection string to show.
                if (ShowIndustryModelSelector)
                    return string.Empty;

                Debug.Assert(connection != null, "connection != null");
                return connection.Identifier.SafeConnectionString;
            }
        }

        /// <summary>
        /// Gets the available industry models.
        /// </summary>
        [NotNull]
        public IEnumerable<ComboBoxItem> AvailableIndustryModels
        {
            get
            {
                // Returns an empty list before a system connection has been opened.
                if (null == sysConnection)
                    return new ComboBoxItem[] {};

                Documents allDocuments = sysConnection.Documents;

                // In TB mode both fields are set, so this check leaves the list empty even though
                // sysConnection is not null.
                if (ShowIndustryModelSelector)
                    if (null != allDocuments)
                        return allDocuments.Cast<Document>().Select(
                            d =>
                            {
                                // Each item shows the document name and carries the Document in
                                // Tag, which GetConverter casts back. Select is deferred, so every
                                // enumeration builds new items.
                                var r = new ComboBoxItem();
                                r.Content = d.Name;
                                r.Tag = d;
                                return r;
                            });

                return new ComboBoxItem[] { };
            }
        }

        /// <summary>
        /// Gets or sets the industry model selected for the selection controlls.
        /// </summary>
        [CanBeNull]
        public ComboBoxItem SelectedIndustryModel
        {
            // GetConverter requires this to be non-null whenever it reaches the sysConnection
            // branch.
            get
            {
                return (ComboBoxItem)GetValue(SelectedIndustryModelProperty);
            }
            set
            {
                SetValue(SelectedIndustryModelProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="AvailableTableFilters"/> property.
        /// </summary>
        public static readonly DependencyProperty AvailableTableFiltersProperty =
            DependencyProperty.Register("AvailableTableFilters", typeof(System.Collections.ObjectModel.ObservableCollection<TableFilter>), typeof(CreateFromDbData), new PropertyMetadata(GetAvailableTableFilters()));

        /// <summary>
        /// Called once, when the property is registered, so this collection is the default value of
        /// every instance that does not assign its own list.
        /// </summary>
        [NotNull]
        private static System.Collections.ObjectModel.ObservableCollection<TableFilter> GetAvailableTableFilters()
        {
            return new System.Collections.ObjectModel.ObservableCollection<TableFilter>
                       {
                           new TableFilter
                               {
                            // The two default entries split tables by prefix. For example,
                            // "^(?!TB_).*" matches "ROAD" but not "TB_USER", and "^TB_.*" matches
                            // the reverse. The third, non-default entry holds whatever custom
                            // expression the user types; "MY_.*" is only its starting value.
                            Caption = Resources.TableFilter_AllTablesNotStartingWithTB,
                                    IsDefault = true,
                                    RegexFilter = "^(?!TB_).*"
                               },
                           new TableFilter
                               {
                                Caption = Resources.TableFilter_AllTablesStartingWithTB,
                                    IsDefault = true,
                                    RegexFilter = "^TB_.*"
                               },
                           new TableFilter
                               {
                            Caption = Resources.TableFilter_SpecifyCustomRegularExpression,
                                    IsDefault = false,
                                    RegexFilter = "MY_.*"
                               },
                       };
        }

        /// <summary>
        /// Gets or sets the table filters the user is able to choose from.
        /// </summary>
        [NotNull]
        public System.Collections.ObjectModel.ObservableCollection<TableFilter> AvailableTableFilters
        {
            get
            {
                return (System.Collections.ObjectModel.ObservableCollection<TableFilter>)GetValue(AvailableTableFiltersProperty);
            }
            set
            {
                SetValue(AvailableTableFiltersProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedTableFilter"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedTableFilterProperty =
            DependencyProperty.Register("SelectedTableFilter", typeof(TableFilter), typeof(CreateFromDbData), new PropertyMetadata(SelectedTableFilter_Changed));

        private static void SelectedTableFilter_Changed([NotNull] DependencyObject dependencyObject, [NotNull] DependencyPropertyChangedEventArgs e)
        {
            // Runs when the user picks a filter, and copies that filter's regex into the
            // expression.
            var sender = (TableFilter)e.NewValue;
            var recipient = (CreateFromDbData)dependencyObject;

            // The ordinal comparison stops the ping-pong between the two callbacks. For example,
            // picking the "^TB_.*" entry sets the expression, whose callback selects the same
            // entry again. Because the value is unchanged, no further change event follows.
            if (!string.Equals(recipient.SelectedTableFilterExpression, sender.RegexFilter, System.StringComparison.Ordinal))
                recipient.SelectedTableFilterExpression = sender.RegexFilter;
        }

        /// <summary>
        /// Gets or sets the table filter the user selected from <see cref="AvailableTableFilters"/>.
        /// </summary>
        [CanBeNull]
        public TableFilter SelectedTableFilter
        {
            get
            {
                return (TableFilter)GetValue(SelectedTableFilterProperty);
            }
            set
            {
                SetValue(SelectedTableFilterProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedTableFilterExpression"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedTableFilterExpressionProperty =
            DependencyProperty.Register("SelectedTableFilterExpression", typeof(string), typeof(CreateFromDbData), new PropertyMetadata(SelectedTableFilterExpression_Changed));

        private static void SelectedTableFilterExpression_Changed([NotNull] DependencyObject dependencyObject, [NotNull] DependencyPropertyChangedEventArgs e)
        {
            // Every new expression, whether picked or typed, is persisted at once. GetConverter
            // reads the persisted value, not this property.
            var sender = (string)e.NewValue;

            // save selected filter to settings
            new StandaloneSettingManager<User>().Set("CreateFromDatabaseTableFilter", sender);

            var recipient = (CreateFromDbData)dependencyObject;
            TableFilter nonDefaultFilter = null;
            // The first filter whose regex equals the expression ordinally is selected, ending the
            // method. The last non-default filter met along the way is remembered for custom
            // input.
            foreach (TableFilter tableFilter in recipient.AvailableTableFilters)
            {
                if (string.Equals(tableFilter.RegexFilter, sender, System.StringComparison.Ordinal))
                {
                    recipient.SelectedTableFilter = tableFilter;
                    return;
                }
                if (!tableFilter.IsDefault)
                    nonDefaultFilter = tableFilter;
            }

            // user entered a custom expression:
            if (nonDefaultFilter != null)
            {
                // Custom input overwrites the non-default entry. For example, typing "XY_.*"
                // matches no entry, so the third filter's RegexFilter becomes "XY_.*" and it is
                // selected; its own callback then sees an equal expression and stops. If no
                // non-default entry exists, the selection stays as it was.
                nonDefaultFilter.RegexFilter = sender;
                recipient.SelectedTableFilter = nonDefaultFilter;
            }
        }

        /// <summary>
        /// Gets or sets the regular expression that defines which tables to read from the database.
        /// </summary>
        [CanBeNull]
        public string SelectedTableFilterExpression
        {
            get
            {
                return (string)GetValue(SelectedTableFilterExpressionProperty);
            }
            set
            {
                SetValue(SelectedTableFilterExpressionProperty, value);
            }
        }

        /// <summary>
        /// Sets the provided connection details initially and checks its validity.
        /// </summary>
        /// <param name="connectionIdentifier"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="errorMessage"></param>
        /// <returns>true if the connection was successful. If false, then <paramref name="errorMessage"/></returns> contains the operation result.
        internal bool SetInitialConnectionDetails([NotNull] ConnectionIdentifier connectionIdentifier, [CanBeNull] string username, [CanBeNull] string password, [CanBeNull] out string errorMessage)
        {
            // Opens the connection described by the identifier and fills connection and/or
            // sysConnection. A field is assigned only after its Open succeeds.
            // IndustryModelException is turned into a false result with its message; other
            // exceptions propagate.
            try
            {
                if (connectionIdentifier.EnterpriseMode)
                {
                    // connect to specified enterprise db
                    SysConnection newSysConnection = null;
                    try
                    {
                        newSysConnection = new SysConnection(connectionIdentifier);
                        newSysConnection.Open();
                        // A system user with a user name gets the document selector, but only if
                        // the structure version needs no update. Otherwise false is returned, with
                        // the message that CheckStructureVersion wrote into errorMessage.
                        if (newSysConnection.IsTopobaseSystemUser && !string.IsNullOrEmpty(username))
                        {
                            if (newSysConnection.CheckStructureVersion(out errorMessage) == (int)StructureVersionNumberError.NoUpdate)
                            {
                                log.Value.InfoFormat(Resources.LogInfoConnect0, newSysConnection.Identifier.SafeConnectionString);
                                // The user is selected before the meta tables are loaded, and only
                                // then is the connection kept.
                                newSysConnection.SetSelectedUser(username, password);
                                newSysConnection.LoadMetaTables();
                                sysConnection = newSysConnection;
                            }
                            else
                                return false;
                        }
                        else
                        {
                            // Any other enterprise login works on a plain provider connection; the
                            // system connection was only needed to open and test the database and
                            // is disposed.
                            Map.IM.Data.Provider.Connection newConnection = null;
                            try
                            {
                                newConnection = new Map.IM.Data.Provider.Connection(connectionIdentifier);
                                newConnection.Open();
                                connection = newConnection;
                                newSysConnection.Dispose();
                                newSysConnection = null;
                            }
                            catch
                            {
                                if (newConnection != null)
                                    newConnection.Dispose();
                                // Each inner catch disposes only what it created itself and
                                // rethrows, so the outer handlers still see the original
                                // exception.
                                throw;
                            }
                        }
                    }
                    catch
                    {
                        if (newSysConnection != null)
                            newSysConnection.Dispose();
                        throw;
                    }
                }
                else
                {
                    // connect to specified tb db
                    SysConnection currentLocalSysConnection = LocalSysConnectionManager.Instance.LocalSysConnection;
                    // TB mode reuses the shared local system connection, so sysConnection is never
                    // disposed by Dispose in this mode.
                    TBConnection newConnection = null;
                    try
                    {
                        newConnection = new TBConnection(connectionIdentifier, currentLocalSysConnection);
                        newConnection.Open();
                        sysConnection = currentLocalSysConnection;
                        connection = newConnection;
                    }
                    catch
                    {
                        if (null != newConnection)
                            newConnection.Dispose();
                        throw;
                    }
                }
                // Reached only after one of the branches has stored an open connection.
                errorMessage = null;
                return true;
            }
            catch (IndustryModelException ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Gets the converter for the connection and version node selected either via <see cref="PreselectedConnectionString"/> and <see cref="AvailableIndustryModels"/>.
        /// </summary>
        /// <param name="converter">The converter for the connection and version node.</param>
        /// <param name="errorMessage">An error message if the result is false.</param>
        /// <returns></returns>
        internal bool GetConverter([CanBeNull] out ConnectionToUpdateVersionNode converter, [CanBeNull] out string errorMessage)
        {
            // Precondition: SetInitialConnectionDetails has succeeded. A stored connection must
            // still be open.
            if (null != connection && !connection.IsOpen)
                throw new InvalidOperationException("connection is set but not open.");

            ConnectionToUpdateVersionNode newConverter;

            // Checked before sysConnection, because TB mode sets both fields. This branch also
            // handles any later call after the selector branch has stored a TBConnection.
            var tbConnection = connection as TBConnection;
            if (null != tbConnection)
            {
                // Guest users are refused with a message rather than an exception.
                if (tbConnection.IsGuestUser)
                {
                    converter = null;
                    errorMessage = string.Format(Resources.MessageNotPossibleWithGuestUser, tbConnection.Identifier.SafeConnectionString);
                    return false;
                }

                newConverter = new TBConnectionToUpdateVersionNode(tbConnection);
            }
            else if (null != sysConnection)
            {
                if (SelectedIndustryModel == null)
                    throw new InvalidOperationException("No industry model is selected. Do not call this method.");
                // The Tag holds the Document placed there by AvailableIndustryModels.
                var doc = (Document)SelectedIndustryModel.Tag;

                try
                {
                    tbConnection = doc.TBConnection;
                    if (!tbConnection.IsOpen)
                        tbConnection.Open();
                }
                catch (OpenTBConnectionFailedException ex)
                {
                    converter = null;
                    errorMessage = ex.Message;
                    return false;
                }

                // Storing the document's connection makes Dispose close it, hides the selector,
                // and sends later calls through the TBConnection branch.
                connection = tbConnection;
                newConverter = new TBConnectionToUpdateVersionNode(tbConnection);
            }
            else
            {
                // Reached only when neither field is set, or when a non-TB connection is set
                // without a system connection.
                if (connection == null)
                    throw new InvalidOperationException("No connection is set. Do not call this method.");
                newConverter = new ConnectionToUpdateVersionNode(connection);
            }

            // By default, "^$" matches only an empty table name, so no tables are read and no rows
            // are loaded.
            newConverter.TableFilterPattern = "^$";
            newConverter.LoadTableData = false;

            // With filtering enabled, the saved expression replaces "^$". Row data is loaded only
            // when both settings are on.
            if (new StandaloneSettingManager<User>().Get("CreateFromDatabaseEnableTableFiltering").ToBoolean())
            {
                newConverter.TableFilterPattern = new StandaloneSettingManager<User>().Get("CreateFromDatabaseTableFilter").ToString();

                if (new StandaloneSettingManager<User>().Get("CreateFromDatabaseLoadTableData").ToBoolean())
                    newConverter.LoadTableData = true;
            }

            converter = newConverter;
            errorMessage = null;
            return true;
        }
    }

    /// <summary>
    /// Encapsulates a single table filter option with a descriptive caption, and regular expressions.
    /// </summary>
    [DebuggerDisplay("Filter: {Caption}, Default: {IsDefault}, Regex = {RegexFilter}")]
    internal class TableFilter : DependencyObject
    {
        /// <summary>
        /// Dependency property for <see cref="Caption"/>
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(TableFilter));
        /// <summary>
        /// Dependency property for <see cref="IsDefault"/>
        /// </summary>
        public static readonly DependencyProperty IsDefaultProperty = DependencyProperty.Register("IsDefault", typeof(bool), typeof(TableFilter));
        /// <summary>
        /// Dependency property for <see cref="RegexFilter"/>
        /// </summary>
        public static readonly DependencyProperty RegexFilterProperty = DependencyProperty.Register("RegexFilter", typeof(string), typeof(TableFilter));

        /// <summary>
        /// Gets or sets the user displayable string to represent the table filter.
        /// </summary>
        [CanBeNull]
        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether this filter is one of the pre-defined options (i.e. a default).
        /// </summary>
        [CanBeNull]
        public bool IsDefault
        {
            // A false value marks the entry whose regex SelectedTableFilterExpression_Changed
            // overwrites with custom input.
            get
            {
                return (bool)GetValue(IsDefaultProperty);
            }
            set
            {
                SetValue(IsDefaultProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the regular expression used to filter the tables.
        /// </summary>
        [CanBeNull]
        public string RegexFilter
        {
            // Compared ordinally with SelectedTableFilterExpression to find which entry to select.
            get
            {
                return (string)GetValue(RegexFilterProperty);
            }
            set
            {
                SetValue(RegexFilterProperty, value);
            }
        }
    }
}
