/*
 * Creates, updates, deletes and unlocks database users (system, main and document users) for a
 * database type, with the database-specific work left to abstract or virtual delegation methods.
 * Each public operation first checks its arguments and replaces a missing status display or logger
 * with a no-op one. It then checks for cancellation and asks DatabaseUserExists whether the user
 * is already there, and splits progress into weighted phases with a StatusDisplaySequence. After
 * that it calls the delegation method for the database work and, for system and document users,
 * opens a connection as the new user and runs the data model updates. The only shared state is the
 * static log4net logger, which receives connection-open warnings while the caller's ILogger gets
 * the other messages. Updates require the user to exist, and creating a system user deletes that
 * user again if cancellation is seen after the user is created or if the updates throw.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel.DocumentUser;
using Autodesk.Map.IM.DataModel.SystemUser;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Logging;
using ILog = log4net.ILog;
using LogManager = log4net.LogManager;
using Version = System.Version;

namespace Autodesk.Map.IM.DataModel
{
    /// <summary>
    /// This class contains a default implementation of the <see cref="IDataModelHandler"/> interface.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Data model handler implementations shouldn't be added to the handler service directly but implement and register a data model factory instead.
    /// See the documentation of <see cref="DataModelFactory"/> for more information.
    /// </para>
    /// <para>
    /// Data model handler implementations that use the common database structure don't need to (but may) derive from this class.<br/>
    /// The following abstract and delegation methods must be implemented by the data model handler implementation:
    /// <list type="bullet">
    ///     <item>
    ///         <description><see cref="CreateDatabaseSystemUser"/></description>
    ///     </item>
    ///     <item>
    ///         <description><see cref="DeleteDatabaseSystemUser"/></description>
    ///     </item>
    ///     <item>
    ///         <description><see cref="CreateDatabaseMainUser"/></description>
    ///     </item>
    ///     <item>
    ///         <description><see cref="UnlockDatabaseUser"/></description>
    ///     </item>
    /// </list>
    /// </para>
    /// </remarks>
    public abstract class CommonDataModelHandler : IDataModelHandler
    {
        #region Connection creation

        /// <summary><inheritdoc cref="IDataModelHandler.CreateSystemUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.DAL.Sys.IDatabaseSettings,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        public bool CreateSystemUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier newSystemUserIdentifier, [NotNull]IDatabaseSettings databaseTypeSpecificSettings, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log)
        {
            // Only the identifier and settings are required; adminConnection may be null and is
            // passed through as is to the existence check and the delegation methods.
            if (newSystemUserIdentifier == null) throw new ArgumentNullException("newSystemUserIdentifier");
            if (databaseTypeSpecificSettings == null) throw new ArgumentNullException("databaseTypeSpecificSettings");
            // A missing status or logger is replaced by a no-op instance, so the rest of the
            // method can call them without null checks.
            if (status == null) status = new DummyStatusDisplay();
            if (log == null) log = new NullLogger();

            // A cancellation seen before any database work returns false with nothing created.
            if (status.CancelRequested)
            {
                return false;
            }

            // already exist?
            if (DatabaseUserExists(adminConnection, newSystemUserIdentifier))
            {
                // An existing user is reported to the caller's logger and answered with false
                // rather than an exception, so a duplicate create leaves the existing user
                // untouched.
                log.Log(LogLevel.Error, String.Format(
                    Properties.Resources.CannotCreateASystemUserThatAlreadyExists,
                    newSystemUserIdentifier.SafeConnectionString));
                return false;
            }


            // 95% of the task is done in updates, but we don't want it to take 20% of the status bar
            const double createDatabaseUserPhase = 1;
            // These are relative phase weights passed in the order of the three NextTask calls
            // below: database user creation, schema item structure, then updates; changing the
            // number of NextTask calls requires changing this list to match.
            const double createSchemaItemStructurePhase = 0.2;
            const double updatePhase = 5;

            // The sequence wraps the caller's status display, and its range is set to 0..100 so
            // the final assignment of Maximum marks the whole operation as done.
            StatusDisplaySequence statusSequence = new StatusDisplaySequence(status, createDatabaseUserPhase, createSchemaItemStructurePhase, updatePhase) { Maximum = 100 };

            if (statusSequence.CancelRequested)
            {
                return false;
            }

            // Enters the first phase (creating the database user) before the delegation call
            // reports any progress.
            statusSequence.NextTask();

            // The sequence, not the raw status, is handed to the derived implementation, so its
            // progress and cancellation checks go through the same sequence; a false result
            // returns at once without rollback work here.
            if (!CreateDatabaseSystemUser(adminConnection, newSystemUserIdentifier, databaseTypeSpecificSettings, statusSequence, log))
            {
                return false;
            }

            // From this point on the database user exists, so a cancellation deletes it again; the
            // deletion's error message is discarded because false is returned either way.
            if (statusSequence.CancelRequested)
            {
                string dummy;
                DeleteDatabaseSystemUser(adminConnection, newSystemUserIdentifier, out dummy);
                return false;
            }

            // Enters the schema item structure phase.
            statusSequence.NextTask();

            // A connection made with the new user's own identifier confirms that the user can log
            // on; the using block disposes it on every exit path, including the rethrow below.
            using (SysConnection connection = new SysConnection(newSystemUserIdentifier))
            {
                try
                {
                    // Only DatabaseException is caught here; it is logged as a warning to the
                    // static logger and turned into a false result, while other exception types
                    // propagate.
                    connection.Open();
                }
                catch (DatabaseException e)
                {
                    logger.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Unable to connect to the newly created system database user '{0}'",
                        newSystemUserIdentifier.SafeConnectionString), e);
                    return false;
                }
                // Open can return without throwing yet leave the connection closed, which is also
                // treated as failure.
                if (!connection.IsOpen)
                {
                    return false;
                }

                // The connection is disposed before deleting the user, so this process holds no
                // open session as the new user during the deletion.
                if (statusSequence.CancelRequested)
                {
                    connection.Dispose();
                    string dummy;
                    DeleteDatabaseSystemUser(adminConnection, newSystemUserIdentifier, out dummy);
                    return false;
                }

                // Enters the update phase, the heaviest of the three weights.
                statusSequence.NextTask();

                try
                {
                    // The data model comes from the overridable factory method; updates start at
                    // version 0.0.0, the baseline for a freshly created user, whereas
                    // UpdateSystemUser starts at the connection's current version.
                    using (SystemUserDataModel structureUpdate = CreateSystemUserDataModelInstance(adminConnection, connection, log))
                    {
                        structureUpdate.RunUpdates(new Version(0, 0, 0), statusSequence);
                    }
                }
                catch (System.Exception ex)
                {
                    // Database type specific Create methods should handle any exceptions.
                    statusSequence.Status = String.Format(
                        Properties.Resources.ErrorOccurredRollingBackUser0,
                        newSystemUserIdentifier.SafeConnectionString);
                    // The status text announces the rollback and the caller's log receives the
                    // exception message before any deletion is attempted.
                    log.Log(LogLevel.Error, String.Format(
                        Properties.Resources.AnExceptionOccurredWhenRunningUpdatesOnUser01,
                        newSystemUserIdentifier.SafeConnectionString, ex.Message));

                    // The rollback runs in its own try block so a failing deletion cannot replace
                    // the original exception; the connection is disposed first for the same reason
                    // as in the cancellation branch.
                    try
                    {
                        connection.Dispose();
                        log.Log(LogLevel.Info, String.Format(
                            Properties.Resources.NowTryingToRollBackUser0,
                            newSystemUserIdentifier.SafeConnectionString));
                        string dummy;
                        DeleteDatabaseSystemUser(adminConnection, newSystemUserIdentifier, out dummy);
                        log.Log(LogLevel.Info, String.Format(
                            Properties.Resources.SuccessfullyRolledBackUser0,
                            newSystemUserIdentifier.SafeConnectionString));
                    }
                    catch
                    {
                        // Any rollback failure is only logged, because the user may remain in the
                        // database and the caller needs to know that.
                        log.Log(LogLevel.Error, String.Format(Properties.Resources.AnExceptionOccurredWhileRollingBackUser0TheUserMightStillPersistOnTheDatabase, newSystemUserIdentifier.SafeConnectionString));
                    }

                    // The bare throw rethrows the update exception with its original stack trace,
                    // so callers see an exception here, not a false result.
                    throw;
                } // catch
            } // using

            // Pretend this task has completed.
            statusSequence.Value = statusSequence.Maximum;

            // True is reached only after the user was created, could log on and every update ran.
            return true;
        } // CreateSystemUser

        #region Wrappers (?)

        /// <summary><inheritdoc cref="IDataModelHandler.UpdateSystemUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Sys.ISysConnection,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        public virtual bool UpdateSystemUser([CanBeNull] Connection adminConnection, [NotNull] SysConnection systemConnection, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log)
        {
            // Unlike creation, the existence check here uses the system connection itself as the
            // privileged connection, not adminConnection.
            if (systemConnection == null) throw new ArgumentNullException("systemConnection");
            if (log == null) log = new NullLogger();

            // A missing user is logged and answered with false before any status display is set
            // up.
            if (!DatabaseUserExists(systemConnection, systemConnection.Identifier))
            {
                log.Log(LogLevel.Error, String.Format(
                        Properties.Resources.CannotUpdateUserThatDoesNotExist,
                        systemConnection.Identifier.SafeConnectionString));
                return false;
            }

            if (status == null) status = new DummyStatusDisplay();

            // The starting version is the data model version currently recorded for the
            // connection, cast to System.Version, so only updates newer than it are expected to
            // run.
            Version engineVersion = (Version)systemConnection.CurrentDataModelVersion;
            try
            {
                using (SystemUserDataModel structureUpdate = CreateSystemUserDataModelInstance(adminConnection, systemConnection, log))
                {
                    // The caller's status display is used directly, with no phase split, since
                    // updating is the only step.
                    structureUpdate.RunUpdates(engineVersion, status);
                }
            }
            catch (System.Exception e)
            {
                // Database type specific Create methods should handle any exceptions.
                status.Status = String.Format(
                    Properties.Resources.AnExceptionOccurredWhenRunningUpdatesOnUser0SeeLogForDetails,
                    systemConnection.Identifier.SafeConnectionString);
                log.Log(LogLevel.Error, String.Format(
                    Properties.Resources.AnExceptionOccurredWhenRunningUpdatesOnUser01,
                    systemConnection.Identifier.SafeConnectionString, e.Message));
                // No rollback here: the user existed before the call, so it is left as it is and
                // the exception is rethrown after being logged.
                throw;
            }

            return true;
        }

        /// <summary>
        /// Default factory for the system data model; derived handlers can override it to supply a
        /// specialized model used by both create and update.
        /// </summary>
        [NotNull]
        [DelegationMethod]
        protected virtual SystemUserDataModel CreateSystemUserDataModelInstance(
            [CanBeNull] Connection adminConnection, [NotNull] SysConnection systemConnection, [NotNull] ILogger log)
        {
            return new SystemUserDataModel(adminConnection, systemConnection, log);
        }

        /// <summary><inheritdoc cref="IDataModelHandler.DeleteSystemUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.Util.IStatusDisplay,out System.String)" path="/summary" /></summary>
        /// <remarks>Note that this call will NOT drop the tablespace, dataindexspace or store of the system user! This should be done in a prior or next step by the administrator performing this operation, through the correct database tools.</remarks>
        public bool DeleteSystemUser([CanBeNull] Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier, [CanBeNull]IStatusDisplay status, out string errorMessage)
        {
            // Only the identifier is required; adminConnection may be null and status defaults to
            // a no-op display.
            if (systemUserIdentifier == null) throw new ArgumentNullException("systemUserIdentifier");
            if (status == null) status = new DummyStatusDisplay();

            // The out message is set to empty first, so an early return on cancellation yields
            // false with an empty message.
            errorMessage = String.Empty;
            if (status.CancelRequested)
            {
                return false;
            }

            // already exist?
            if (!DatabaseUserExists(adminConnection, systemUserIdentifier))
            {
                // A missing user yields false with a resource message rather than an exception.
                errorMessage = Properties.Resources.UserNotExists;
                return false;
            }

            // in this call, we only have to additionally delete the user; 100% OK
            StatusDisplaySequence statusSequence = new StatusDisplaySequence(status, new double[] { 1 }) { Maximum = 100 };

            if (statusSequence.CancelRequested)
            {
                return false;
            }

            statusSequence.NextTask();

            // The derived implementation sets errorMessage, replacing the empty default, and its
            // false result is passed straight through.
            if (!DeleteDatabaseSystemUser(adminConnection, systemUserIdentifier, out errorMessage))
            {
                return false;
            }

            // Pretend this task has completed.
            statusSequence.Value = statusSequence.Maximum;

            return true;
        } // DeleteSystemUser

        /// <summary><inheritdoc cref="IDataModelHandler.CreateMainUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.DAL.Sys.IDatabaseSettings,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        public bool CreateMainUser([CanBeNull] Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier, [NotNull]ConnectionIdentifier newMainUserIdentifier, [NotNull]IDatabaseSettings databaseTypeSpecificSettings, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log)
        {
            if (systemUserIdentifier == null) throw new ArgumentNullException("systemUserIdentifier");
            if (newMainUserIdentifier == null) throw new ArgumentNullException("newMainUserIdentifier");
            if (databaseTypeSpecificSettings == null) throw new ArgumentNullException("databaseTypeSpecificSettings");
            // Support is checked after the null checks but before any status or database work, so
            // unsupported handlers throw even if cancellation was already requested.
            if (!MainUserSupported) throw new NotSupportedException("Creating a main user is not supported for this database.");
            if (status == null) status = new DummyStatusDisplay();
            if (log == null) log = new NullLogger();

            if (status.CancelRequested)
            {
                return false;
            }

            // already exist?
            if (DatabaseUserExists(adminConnection, newMainUserIdentifier))
            {
                log.Log(LogLevel.Error, String.Format(
                    Properties.Resources.CannotCreateAMainUserThatAlreadyExists,
                    newMainUserIdentifier.SafeConnectionString));
                return false;
            }

            // 99% of the task is in creating the database user
            const double createDatabaseUserPhase = 1;
            // Two weights for the two NextTask calls: user creation, then the connection test
            // below.
            const double createSchemaItemStructurePhase = 0.5;

            StatusDisplaySequence statusSequence = new StatusDisplaySequence(status, createDatabaseUserPhase, createSchemaItemStructurePhase) { Maximum = 100 };

            if (statusSequence.CancelRequested)
            {
                return false;
            }

            statusSequence.NextTask();

            // The delegation call receives both identifiers, since a main user is created in
            // relation to an existing system user.
            if (!CreateDatabaseMainUser(adminConnection, systemUserIdentifier, newMainUserIdentifier, databaseTypeSpecificSettings, statusSequence, log))
            {
                return false;
            }

            if (statusSequence.CancelRequested)
            {
                return false;
            }

            statusSequence.NextTask();

            // A plain Connection, not a SysConnection, is opened as the new main user only to
            // confirm it can log on; no data model updates run for main users.
            using (Connection connection = new Connection(newMainUserIdentifier))
            {
                try
                {
                    connection.Open();
                }
                catch (DatabaseException e)
                {
                    // As with the system user, only DatabaseException is turned into a warning and
                    // a false result.
                    logger.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Unable to connect to the newly created main database user '{0}'",
                        newMainUserIdentifier.SafeConnectionString), e);
                    return false;
                }
                if (!connection.IsOpen)
                {
                    return false;
                }
            } // using

            return true;
        } // CreateMainUser

        /// <summary><inheritdoc cref="IDataModelHandler.CreateDocumentUser(Autodesk.Map.IM.Data.Sys.SysConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.DAL.Sys.IDocumentSettings,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        public bool CreateDocumentUser([NotNull] SysConnection systemConnection, [NotNull]ConnectionIdentifier newDocumentUserIdentifier, [NotNull]IDocumentSettings documentSettings, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log)
        {
            // The shorter overload passes a null admin connection, which the full overload
            // replaces with the system connection.
            return CreateDocumentUser(adminConnection: null, systemConnection: systemConnection, newDocumentUserIdentifier: newDocumentUserIdentifier, documentSettings: documentSettings, status: status, log: log);
        }

        /// <summary><inheritdoc cref="IDataModelHandler.CreateDocumentUser(Autodesk.Map.IM.Data.Sys.SysConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.DAL.Sys.IDocumentSettings,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        public bool CreateDocumentUser([CanBeNull] Connection adminConnection, [NotNull] SysConnection systemConnection, [NotNull]ConnectionIdentifier newDocumentUserIdentifier, [NotNull]IDocumentSettings documentSettings, [CanBeNull]IStatusDisplay status, [CanBeNull]ILogger log)
        {
            // This substitution happens before the null check, so a null systemConnection leaves
            // adminConnection null and then fails with ArgumentNullException on the next line.
            adminConnection = adminConnection ?? systemConnection;
            if (systemConnection == null) throw new ArgumentNullException("systemConnection");
            if (newDocumentUserIdentifier == null) throw new ArgumentNullException("newDocumentUserIdentifier");
            if (documentSettings == null) throw new ArgumentNullException("documentSettings");
            if (status == null) status = new DummyStatusDisplay();
            if (log == null) log = new NullLogger();

            if (status.CancelRequested)
            {
                return false;
            }

            // Existence is checked once and drives both the progress weights and the branch below,
            // and an existing document user is not an error here.
            bool userExists = DatabaseUserExists(adminConnection, newDocumentUserIdentifier);

            const double createDatabaseUserPhase = 1;
            const double createSchemaItemStructurePhase = 0.2;
            const double updatePhase = 5;

            // For an existing user the creation phase weight becomes 0, so with weights 0, 0.2 and
            // 5 the whole bar is spent on the structure and update phases.
            StatusDisplaySequence statusSequence = new StatusDisplaySequence(status, userExists ? 0 : createDatabaseUserPhase, createSchemaItemStructurePhase, updatePhase) {Maximum = 100};

            if (statusSequence.CancelRequested)
            {
                return false;
            }

            // Enters the creation phase, which is empty in weight when the user already exists.
            statusSequence.NextTask();


            //CREATE LIKE1

            if (userExists)
            {
                // An existing user is reused: only the grants are created through the admin
                // connection, using a document connection bound to the system connection.
                using (TBConnection connection = new TBConnection(newDocumentUserIdentifier, systemConnection))
                {
                    connection.CreateGrants(adminConnection);
                } // using
            }
            else if (!CreateDatabaseDocumentUser(adminConnection, systemConnection, newDocumentUserIdentifier, documentSettings))
            {
                log.Log(LogLevel.Error, String.Format(Properties.Resources.FailedCreatingDocumentUser, newDocumentUserIdentifier.SafeConnectionString));
                return false;
            }
            
            
            if (statusSequence.CancelRequested)
            {
                return false;
            }

            statusSequence.NextTask();

            // The caller's document settings are attached before opening, so the connection works
            // with these settings rather than any read from the database; the third argument's
            // effect is not visible here.
            using (TBConnection connection = new TBConnection(newDocumentUserIdentifier, systemConnection))
            {
                connection.AttachData(typeof(IDocumentSettings), documentSettings, true); //   Because of LIKE1
                try
                {
                    // OpenSimple is used here, whereas the system and main user paths call Open.
                    connection.OpenSimple();
                }
                catch (DatabaseException e)
                {
                    // As in the other create methods, a DatabaseException on open is a warning to
                    // the static logger and a false result; the user is not deleted.
                    logger.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Unable to connect to the newly created document database user '{0}'",
                        newDocumentUserIdentifier.SafeConnectionString), e);
                    return false;
                }
                // A connection that stays closed without an exception is logged to the caller's
                // logger as a failed creation.
                if (!connection.IsOpen)
                {
                    log.Log(LogLevel.Error, String.Format(Properties.Resources.FailedCreatingDocumentUser, newDocumentUserIdentifier.SafeConnectionString));
                    return false;
                }

                if (statusSequence.CancelRequested)
                {
                    return false;
                }

                statusSequence.NextTask();

                // The explicit documentSettings are passed to the data model, and updates start at
                // 0.0.0 even when the user already existed, so the whole update chain runs in both
                // branches; exceptions from the updates propagate without rollback.
                using (DocumentUserDataModel structureUpdate = CreateDocumentUserDataModelInstance(connection, documentSettings, log))
                {
                    structureUpdate.RunUpdates(new Version(0, 0, 0), statusSequence);
                } // using
            } // using

            // Pretend this task has completed.
            statusSequence.Value = statusSequence.Maximum;

            return true;
        } // CreateDocumentUser

        [Obsolete("Call the version with admin connection instead.", false)]
        [DelegationMethod]
        protected virtual bool CreateDatabaseDocumentUser([NotNull] SysConnection systemConnection, [NotNull]ConnectionIdentifier userIdentifier, [NotNull]IDocumentSettings documentSettings)
        {
            // The obsolete overload forwards with the system connection doubling as the admin
            // connection.
            return CreateDatabaseDocumentUser(systemConnection, systemConnection, userIdentifier, documentSettings);
        }

        [DelegationMethod]
        protected virtual bool CreateDatabaseDocumentUser([CanBeNull] Connection adminConnection, [NotNull] SysConnection systemConnection, [NotNull]ConnectionIdentifier userIdentifier, [NotNull]IDocumentSettings documentSettings)
        {
            // The user is created through a document connection bound to the system connection,
            // using the database settings carried by the document settings and the given admin
            // connection, which may be null.
            using (TBConnection connection = new TBConnection(userIdentifier, systemConnection))
            {
                connection.CreateUser(adminConnection, documentSettings.DatabaseSettings);
            }

            // This default always reports true once CreateUser returns, so failures surface only
            // as exceptions from CreateUser.
            return true;
        }

        /// <summary><inheritdoc cref="IDataModelHandler.UpdateDocumentUser(Autodesk.Map.IM.Data.TBConnection,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        public virtual bool UpdateDocumentUser(TBConnection documentConnection, IStatusDisplay status, ILogger log)
        {
            if (status == null) status = new DummyStatusDisplay();
            if (log == null) log = new NullLogger();

            // The document connection itself serves as the privileged connection for the existence
            // check.
            if (!DatabaseUserExists(documentConnection, documentConnection.Identifier))
            {
                log.Log(LogLevel.Error, String.Format(
                        Properties.Resources.CannotUpdateUserThatDoesNotExist,
                        documentConnection.Identifier.SafeConnectionString));
                return false;
            }

            // As for system users, updating starts from the data model version currently recorded
            // for the connection.
            Version engineVersion = (Version)documentConnection.CurrentDataModelVersion;
            // Null settings are passed so the data model falls back to the connection's own
            // document settings, as the documentation of the factory method describes.
            using (DocumentUserDataModel structureUpdate = CreateDocumentUserDataModelInstance(documentConnection, null, log))
            {
                structureUpdate.RunUpdates(engineVersion, status);
            }

            return true;
        } // UpdateDocumentUser

        /// <summary>
        /// This method instantiates a new document user data model instance using a connection instance from the specified connection and settings objects.
        /// </summary>
        /// <param name="documentConnection">The connection to retrieve database connection information from, to use for this data model update.</param>
        /// <param name="documentSettings">
        /// The document settings to use for updating this data model. If this parameter is null the document settings of the specified connection object are used.
        /// However, if the current updating version (older than the latest) doesn't know the document settings an exception will be thrown. So in that case, you should consider specifying some document settings.
        /// </param>
        /// <param name="log">The logger to log any update related messages to.</param>
        [NotNull]
        [DelegationMethod]
        protected virtual DocumentUserDataModel CreateDocumentUserDataModelInstance([NotNull] TBConnection documentConnection, [CanBeNull] IDocumentSettings documentSettings, [NotNull] ILogger log)
        {
            // Default factory for the document data model; derived handlers can override it, and
            // both create and update paths go through it.
            return new DocumentUserDataModel(documentConnection, documentSettings, log);
        }

        #endregion

        #region Unlocking

        /// <summary><inheritdoc cref="IDataModelHandler.UnlockSpatialUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.Util.IStatusDisplay,out System.String)" path="/summary" /></summary>
        public bool UnlockSpatialUser([NotNull]Connection adminConnection, [NotNull]ConnectionIdentifier userIdentifier, [CanBeNull]IStatusDisplay status, out string errorMessage)
        {
            // Unlike UnlockUser, the spatial variant requires a non-null admin connection.
            if (adminConnection == null) throw new ArgumentNullException("adminConnection");
            if (userIdentifier == null) throw new ArgumentNullException("userIdentifier");

            // Spatial support is checked first, then unlock support, so a handler lacking both
            // reports the spatial reason; UnlockUser checks unlock support again.
            if (!SpatialUserSupported)
            {
                throw new NotSupportedException("The data model implementation doesn't support a spatial user.");
            }

            if (!UnlockUserSupported)
            {
                throw new NotSupportedException("The data model implementation doesn't support to unlock a user.");
            }

            return UnlockUser(adminConnection, userIdentifier, status, out errorMessage);
        }

        /// <summary><inheritdoc cref="IDataModelHandler.UnlockUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.Util.IStatusDisplay,out System.String)" path="/summary" /></summary>
        public bool UnlockUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier userIdentifier, [CanBeNull]IStatusDisplay status, out string errorMessage)
        {
            if (userIdentifier == null) throw new ArgumentNullException("userIdentifier");

            // Support is checked before status defaulting and before errorMessage is assigned, so
            // an unsupported handler throws instead of returning false.
            if (!UnlockUserSupported)
            {
                throw new NotSupportedException("The data model implementation doesn't support to unlock a user.");
            }

            if (status == null) status = new DummyStatusDisplay();

            // The out message is empty on a cancelled call.
            errorMessage = String.Empty;
            if (status.CancelRequested)
            {
                return false;
            }

            // already exist?
            if (!DatabaseUserExists(adminConnection, userIdentifier))
            {
                // This message uses the short connection string of the identifier, while the other
                // methods log the safe connection string.
                errorMessage = String.Format(Properties.Resources.DatabaseUser0DoesNotExist, userIdentifier.ShortConnectionString);
                return false;
            }

            // in this call, we only have to additionally unlock the user; 100% OK
            StatusDisplaySequence statusSequence = new StatusDisplaySequence(status, new double[] { 1 }) { Maximum = 100 };

            if (statusSequence.CancelRequested)
            {
                return false;
            }

            statusSequence.NextTask();

            // The derived implementation replaces the empty message and its result is passed
            // straight through to the caller.
            if (!UnlockDatabaseUser(adminConnection, userIdentifier, out errorMessage))
            {
                return false;
            }

            // Pretend this task has completed.
            statusSequence.Value = statusSequence.Maximum;

            return true;
        } // UnlockUser

        #region Wrappers

        /// <summary>
        /// This method must be implement by any data model handler should support to unlock a user.
        /// </summary>
        /// <param name="adminConnection">The privileged connection, this connection user must have all privliges to execute the underlying database statement to unlock the specified user.</param>
        /// <param name="userIdentifier">The user to unlock.</param>
        /// <param name="errorMessage">If the method returns <c>false</c> this out parameter contains the error message.</param>
        /// <returns><c>True</c> if the method has succeeded in unlocking the specified user; otherwise, <c>false</c>.</returns>
        [DelegationMethod]
        protected abstract bool UnlockDatabaseUser([CanBeNull]Connection adminConnection, [NotNull]ConnectionIdentifier userIdentifier, [CanBeNull] out string errorMessage);

        #endregion

        #endregion

        #endregion

        #region IDataModelHandler Members, Definitions by deriving types

        /// <inheritdoc cref="IDataModelHandler.MainUserSupported"/>
        public abstract bool MainUserSupported { get; }

        /// <summary><inheritdoc cref="IDataModelHandler.CreateSystemUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.DAL.Sys.IDatabaseSettings,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        [DelegationMethod]
        protected abstract bool CreateDatabaseSystemUser([CanBeNull] Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier, [NotNull]IDatabaseSettings databaseSettings, [NotNull]IStatusDisplay status, [NotNull]ILogger log);

        /// <summary><inheritdoc cref="IDataModelHandler.DeleteSystemUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.Util.IStatusDisplay,out System.String)" path="/summary" /></summary>
        [DelegationMethod]
        protected abstract bool DeleteDatabaseSystemUser([CanBeNull] Connection adminConnection, [NotNull] ConnectionIdentifier identifier, [CanBeNull] out string errorMessage);

        /// <summary><inheritdoc cref="IDataModelHandler.CreateMainUser(Autodesk.Map.IM.Data.Provider.IConnection,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.Provider.IConnectionIdentifier,Autodesk.Map.IM.Data.DAL.Sys.IDatabaseSettings,Autodesk.Map.IM.Data.Util.IStatusDisplay,Autodesk.Map.IM.Tools.Logging.ILogger)" path="/summary" /></summary>
        [DelegationMethod]
        protected abstract bool CreateDatabaseMainUser([CanBeNull] Connection adminConnection, [NotNull]ConnectionIdentifier systemUserIdentifier, [NotNull]ConnectionIdentifier newMainUserIdentifier, [NotNull]IDatabaseSettings databaseTypeSpecificSettings, [NotNull]IStatusDisplay status, [NotNull]ILogger log);

        /// <inheritdoc cref="IDataModelHandler.SpatialUserSupported"/>
        public abstract bool SpatialUserSupported { get; }

        /// <inheritdoc cref="IDataModelHandler.UnlockUserSupported"/>
        public abstract bool UnlockUserSupported { get; }

        #endregion

        #region Private convenience methods

        /// <summary>
        /// The DAL factory is chosen by the database type of the user being tested, and the
        /// privileged connection, which may be null, is only handed to that factory's database
        /// info.
        /// </summary>
        private static bool DatabaseUserExists([CanBeNull] Connection privilegedConnection, [NotNull] ConnectionIdentifier userToTest)
        {
            IDatabaseInfo info = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(userToTest).CreateDatabaseInfo(privilegedConnection);
            return info.UserExists(userToTest);
        } // DatabaseUserExists

        /// <summary>
        /// Logger named after the declaring type through reflection; only the connection-open
        /// warnings in the create methods use it, while other messages go to the caller's ILogger.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    } // CommonDataModelHandler
}
