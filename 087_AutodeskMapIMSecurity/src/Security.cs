/*
 * Runs the SQL behind the security model over an Oracle connection and reports problems and
 * progress to its callers. The constructor accepts only an Oracle connection whose user holds the
 * DBA role, creates three roles when they are missing, and only then builds the Roles object,
 * passing itself. Queries go through small helpers, and ExecuteAndLogg logs each statement and, on
 * failure, adds it to the shared Errors list instead of throwing. Progress reaches listeners
 * through UpdateStatus, and the guest-user events are raised through internal Raise methods.
 * Templates lists the .SecDef files in a data directory and writes the embedded templates there
 * when that directory has none or the stored version differs.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Reflection;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Security.Events;
using Autodesk.Map.IM.Security.Properties;
using Autodesk.Map.IM.Settings;

using log4net;

namespace Autodesk.Map.IM.Security
{
    /// <summary>
    /// Provides methods for managing the security model
    /// </summary>
    public class Security
    {
        /// <summary>
        /// Every command in this class except the one in GetItems is built on this connection, and
        /// no code in the class opens or disposes it.
        /// </summary>
        private readonly Connection connection;
        private readonly Disk _DiskSettings = new Disk();
        private readonly Roles _Roles;
        private readonly string _LogFileName;
        /// <summary>
        /// Each failed statement in ExecuteAndLogg adds two entries: the SQL, then the error
        /// message. Nothing in this class clears the list.
        /// </summary>
        private readonly List<string> _Errors = new List<string>();
        private ILog log = LogManager.GetLogger(typeof(Security));
        /// <summary>
        /// One instance is reused for every status event, so values that an overload does not set
        /// keep their earlier contents. For example, UpdateStatusBar(3, 10) after
        /// UpdateStatusBar("Copy") still raises the event with the message "Copy".
        /// </summary>
        private StatusEventArgs _UpdateStatusArgs = new StatusEventArgs();

        /// <summary>
        /// Occurs when the security administrator created a read-only guest user.
        /// 
        /// You may use this event to do the following:
        /// <list type="bullet">
        /// <item>You may suppress the automatically created defaut guest user by cancel this event</item>
        /// <item>You can do additional settings for example you want to assign menu items, panels or config sets to the guest users.</item>
        /// </list>
        /// 
        /// Note: If you cancel this event, no other initialization to this guest user is performed.
        /// </summary>
        public event GuestUserEventHandler GuestUserCreated;

        /// <summary>
        /// Occurs when the security administrator deletes a read-only guest user.                
        /// </summary>
        public event GuestUserEventHandler GuestUserDeleted;

        /// <summary>
        /// Creates a security manger instance by using the passed connection object
        /// </summary>
        public Security(Connection connection, string logFileName)
        {
            this.connection = connection;

            _LogFileName = logFileName;

            // The 'as' cast gives null for any other kind of identifier, and that leads to the
            // NotSupportedException below.
            ConnectionIdentifier.Oracle c1 = connection.Identifier as ConnectionIdentifier.Oracle;

            if (c1 == null)
                throw new NotSupportedException("Autodesk.Map.IM.Security.Security supports Oracle only.");

            //check whether we have a DBA privilege
            if (GetLongValue("select count(*) from user_role_Privs where UPPER(username)='" + c1.UserName.ToUpper().Replace("'", "''") + "' and GRANTED_ROLE='DBA'") == 0)
            {
                // Only a grant of the DBA role listed in user_role_privs passes the check. The
                // user name is upper-cased and its single quotes are doubled before it goes into
                // the literal, so AB'C becomes 'AB''C'.
                throw new Exceptions.RequiresDBAUserException();
            }

            //create the administrator role is it is not available
            if (GetLongValue("select count(*) from dba_roles where role='TOPOBASE_SECURITY'") == 0)
                this.ExecuteAndLogg("create role TOPOBASE_SECURITY");

            // Each role is created only when dba_roles lacks it, so running this on a prepared
            // database issues no CREATE ROLE. A failed CREATE is recorded in Errors and does not
            // stop construction.
            if (GetLongValue("select count(*) from dba_roles where role='TOPOBASE_SECURITY_GRANT'") == 0)
                this.ExecuteAndLogg("create role TOPOBASE_SECURITY_GRANT");

            if (GetLongValue("select count(*) from dba_roles where role='TOPOBASE_SECURITY_GUEST'") == 0)
                this.ExecuteAndLogg("create role TOPOBASE_SECURITY_GUEST"); ;

            // Created last, so a Roles instance exists only after the Oracle check and the DBA
            // check have passed.
            _Roles = new Roles(this);
        }

        [Obsolete("ConnectionTools will become obsolete in a future release, don't use it anymore.")]
        public ConnectionTools ConnectionTools
        {
            // Each read returns a new ConnectionTools around the same connection.
            get { return new ConnectionTools(this.connection); }

        }

        public Connection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Returns a list with all errors that occured during the operations
        /// </summary>
        public List<string> Errors
        {
            get { return _Errors; }
        }

        /// <summary>
        /// Logs the statement at Info level before running it and never rethrows.
        /// UngrantedPrivilegesRevokeException is ignored and is not recorded, while any other
        /// exception adds the SQL and the message to Errors, so callers must inspect Errors to
        /// learn of failures.
        /// </summary>
        internal void ExecuteAndLogg(string sql)
        {
            this.log.Info(sql);

            try
            {
                this.ExecuteSql(sql);
            }
            catch (UngrantedPrivilegesRevokeException)
            {
                //do nothing
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException ex)
            {
                this.log.Error(Resources.Error + ":" + ex.Message);
                this.Errors.Add(sql);
                this.Errors.Add(Resources.Error + ":" + ex.Message);
            }
            catch (System.Exception ex)
            {
                this.log.Error(Resources.Error + ":" + ex.Message);
                this.Errors.Add(sql);
                this.Errors.Add(Resources.Error + ":" + ex.Message);
            }
        }

        public Roles Roles
        {
            get { return _Roles; }
        }

        internal Disk DiskSettings
        {
            get { return _DiskSettings; }
        }

        public event StatusEventHandler UpdateStatus;

        /// <summary>
        /// Sets the status and max message 
        /// </summary>
        /// <param name="message"></param>
        internal void UpdateStatusBar(string message)
        {
            // Only the message changes here; the counter and maximum keep their earlier values.
            _UpdateStatusArgs.Message = message;
            UpdateStatusBar();
        }
        internal void UpdateStatusBar(int value, int maximum)
        {
            _UpdateStatusArgs.CurrentValue = value;
            _UpdateStatusArgs.MaximumValue = maximum;
            UpdateStatusBar();
        }
        internal void UpdateStatusBar(string message, int value, int maximum)
        {
            _UpdateStatusArgs.Message = message;
            _UpdateStatusArgs.CurrentValue = value;
            _UpdateStatusArgs.MaximumValue = maximum;
            UpdateStatusBar();
        }

        internal void UpdateStatusBar()
        {
            // With no subscriber the call does nothing.
            if (UpdateStatus != null)
                UpdateStatus(this, _UpdateStatusArgs);
        }

        /// <summary>
        /// Gets a list with all user and role names that must be not used when creating a schema or role.
        /// </summary>
        /// <returns></returns>
        public List<string> GetReservedNames()
        {
            List<string> results = new List<string>();

            // Returns upper-cased names. UNION removes duplicates, so a role and a user with the
            // same name appear once.
            string sql = "select upper(role) from dba_roles union select upper(username) from dba_users";

            using (Command cmd = new Command(sql, this.Connection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        results.Add(reader.GetString(0));
                }
            }

            return results;
        }

        public string BinDirectory
        {
            // The trailing backslash lets callers append a file name directly.
            get { return InstallationInfo.BinDirectory.FullName + "\\"; }
        }

        public string TemplateDirectory
        {
            get
            {

                // The directory is created on any access where it is missing. The trailing
                // separator is needed by the Substring and string concatenation in Templates.
                string dataDirectory = Path.Combine(InstallationInfo.DataDirectory, "SecurityAdministrator\\");

                if (!Directory.Exists(dataDirectory))
                    Directory.CreateDirectory(dataDirectory);

                return dataDirectory;
            }
        }

        /// <summary>
        /// Gets a list with all templates files
        /// </summary>
        public List<string> Templates
        {
            get
            {
                //check the version to see when the default templates must be written to a new directory 
                string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                string lastVersion = DiskSettings.ReadString("SecurityAdministrator", "TemplateVersion", Dependency.CurrentUser, "0");

                List<string> templates = new List<string>();

                string[] files = Directory.GetFiles(TemplateDirectory, "*.SecDef");

                foreach (string file in files)
                {
                    // Strips the directory prefix and the extension, so
                    // "...\SecurityAdministrator\Editors.SecDef" becomes "Editors". This works
                    // only because GetFiles returns paths that begin with TemplateDirectory.
                    string fileName = file.Substring(TemplateDirectory.Length);
                    fileName = fileName.Replace(".SecDef", "");
                    templates.Add(fileName);
                }

                //create new template if directory is empty or the version has changed
                if (templates.Count == 0 || lastVersion != currentVersion)
                {
                    var assembly = this.GetType().Assembly;
                    string[] resourceNames = assembly.GetManifestResourceNames();

                    foreach (string name in resourceNames)
                    {
                        if (name.EndsWith(".SecDef", StringComparison.Ordinal))
                        {
                            string templateName = "";
                            // A resource such as
                            // "Autodesk.Map.IM.Security.TemplateFiles.ReadOnly.SecDef" becomes
                            // "ReadOnly", which the switch then maps to its localized name. Names
                            // not in the switch are kept as they are.
                            templateName = name.Replace("Autodesk.Map.IM.Security.TemplateFiles.", "");
                            templateName = templateName.Replace(".SecDef", "");

                            switch (templateName)
                            {
                                case "ReadOnly":
                                    templateName = Resources.ReadOnlyTemplate;
                                    break;
                                case "FullAccess":
                                    templateName = Resources.FullAccessTemplate;
                                    break;
                                case "None":
                                    templateName = Resources.NoneTemplate;
                                    break;
                                default:
                                    break;
                            }
                        
                            // Prevents a duplicate entry when a file of that name was already
                            // found on disk.
                            if (!templates.Contains(templateName))
                                templates.Add(templateName);

                            StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(name), System.Text.Encoding.UTF8);

                            // Opens the file with append false, so an existing file of the same
                            // name is overwritten each time this branch runs, including any edits
                            // made to it.
                            StreamWriter writer = new StreamWriter(this.TemplateDirectory + templateName + ".SecDef", false, System.Text.Encoding.UTF8);

                            writer.Write(reader.ReadToEnd());
                            writer.Close();
                        }
                    }
                }

                // Names are returned without the .SecDef extension and without the directory.
                return templates;
            }
        }

        /// <summary>
        /// No-op without subscribers. The event arguments carry this Security instance together
        /// with the guest user's name and password.
        /// </summary>
        internal void RaiseGuestUserCreatedEvent(string guestUsername, string password)
        {
            if (GuestUserCreated != null)
                GuestUserCreated(this, new GuestUserEventArgs(this, guestUsername, password));
        }

        internal void RaiseGuestUserDeletedEvent(string guestUsername, string password)
        {
            if (GuestUserDeleted != null)
            {
                GuestUserDeleted(this, new GuestUserEventArgs(this, guestUsername, password));
            }
        }

        /// <summary>
        /// Reads column 0 of the first row as an Int64. If there are no rows it returns 0, which
        /// the count(*) checks in the constructor treat as "absent".
        /// </summary>
        internal long GetLongValue(string sql)
        {
            long returnValue = 0;

            using (Command cmd = new Command(sql, this.Connection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        returnValue = reader.GetInt64(0);
                    }
                }
            }

            return returnValue;
        }

        internal string GetStringValue(string sql)
        {
            // Returns null when the query yields no rows.
            string returnValue = null;

            using (Command cmd = new Command(sql, this.Connection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        returnValue = reader.GetString(0);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike ExecuteAndLogg, this lets every database exception propagate to the caller.
        /// </summary>
        internal void ExecuteSql(string sql)
        {
            using (Command command = new Command(sql, this.Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        internal string[] GetItems(string sql)
        {
            List<string> names = new List<string>();
            // Collects column 0 of every row, in the order the reader returns them. The command
            // uses the connection obtained through Roles.GetSecurity().
            using (Command cmd = new Command(sql, this.Roles.GetSecurity().Connection))
            {
                using (DataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
            }

            return names.ToArray();
        }
    }

    /// <summary>
    /// Synonym definition class
    /// </summary>
    public class SynonymDefinition
    {
        private string _UserName;
        private string _ObjectName;

        /// <summary>
        /// Both values are fixed at construction, and the internal constructor means only this
        /// assembly can create instances.
        /// </summary>
        internal SynonymDefinition(string userName, string objectName)
        {
            this._UserName = userName;
            this._ObjectName = objectName;
        }
        public string ObjectName
        {
            get { return _ObjectName; }
        }
        public string UserName
        {
            get { return _UserName; }
        }
    }
}
