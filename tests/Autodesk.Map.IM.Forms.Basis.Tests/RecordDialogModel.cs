/*
 * Builds the setup the form tests share: an application whose login sits on one SQLite file, and a
 * TBConnection on another holding the form tables and PIPE. It also builds a
 * DocumentImplementation whose private fields are filled by reflection rather than by opening. The
 * constructor loads the chosen plug-in kinds from the given tbp files into the application's
 * plug-in list, sorted by priority. Open builds a form from these, cloning each listed plug-in
 * onto it and raising its events in order. SwitchMode and Raise drive later events, Execute and
 * Scalar run SQL on the document connection, and Dispose deletes both files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.TbpReader;
using User = Autodesk.Map.IM.Data.Sys.User;

namespace Autodesk.Map.IM.Forms.Basis.Tests
{
    /// <summary>
    /// A document of an SQLite model holding the form tables and one form, PIPE, over a table of
    /// three rows; the application's dialog plug-ins are read from the given shipped tbp files, as
    /// the application loads them, and the form is opened through the document's forms.
    /// </summary>
    public sealed class RecordDialogModel : IDisposable
    {
        /// <summary>
        /// The constructor fills the user and login fields. Logging out does nothing, so the login
        /// stays open until Dispose.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            public User LoggedIn;
            public SysConnection Login;
            public override User User => LoggedIn;
            public override SysConnection Connection => Login;
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
            // a form that fails to build tells the test why
            public override void ShowErrorMessage(System.Exception ex, string title, string message) => throw new InvalidOperationException(message, ex);
        }

        /// <summary>The drawing of the CAD host; only what it implements is asked.</summary>
        private sealed class HostMap : MapInterface
        {
            /// <summary>
            /// The drawing declares none of its members as implemented.
            /// </summary>
            public override ImplementedMask ImplementedMembers => ImplementedMask.None;
            public override string DisplayName => "drawing";
            public override bool CanWrite => false;
        }

        /// <summary>
        /// Document data and login each get a new SQLite file, and Dispose deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly SysConnection sysConnection;
        private readonly TestApplication application = new TestApplication();
        /// <summary>
        /// Public so tests can add tables and rows before opening a form.
        /// </summary>
        public readonly TBConnection Connection;
        public readonly DocumentImplementation Document;

        /// <summary>
        /// Sets IMEditor as the product only if none is set, and points default tbp lookups at the
        /// test assembly's directory.
        /// </summary>
        static RecordDialogModel()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// By default, both dialog plug-ins and fly-ins are read from the given files.
        /// </summary>
        public RecordDialogModel(params string[] tbpFiles) : this(new[] { PlugInType.DialogPlugIn, PlugInType.DialogFlyIn }, tbpFiles)
        {
        }

        /// <summary>Only the given kinds of the tbp files' entries are loaded.</summary>
        public RecordDialogModel(PlugInType[] types, params string[] tbpFiles)
        {
            sysConnection = new SysConnection(sysFile);
            application.Login = sysConnection;
            // A new GUID identifies the user on each model.
            application.LoggedIn = new User(sysConnection, Guid.NewGuid(), "EDITOR", null, true, null);
            // The application's map interface is the HostMap stub, written into its private field.
            typeof(ApplicationImpl).GetField("mMapInterfaceInstance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, new HostMap());
            Connection = new TBConnection(file, sysConnection);
            Connection.OpenSimple();
            // the user's groups, which the fly-ins' group filter asks for (none here)
            using (var command = new Command("create table TB_USER_USERGROUP (ID integer primary key, USER_ID varchar(100), USERGROUP_ID varchar(100), PRIORITY integer)", sysConnection))
                command.ExecuteNonQuery();
            // The tables and the PIPE form row exist before the form list and the document are set
            // up below.
            CreateTables();
            // what loading the meta tables gives the connection: the form list, the topics and feature classes (none: PIPE is a plain table)
            typeof(TBConnection).GetField("_dialogList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Connection, new Data.Doc.Forms.DialogList(Connection));
            // Topics and FeatureClasses are each built with their constructor over this connection
            // and stored in the connection's private fields.
            SetConnection("_topics", typeof(Topics));
            SetConnection("_featureClasses", typeof(FeatureClasses));
            // Reflection builds the document through its non-public constructor taking the
            // application's document collection.
            Document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            Set("mConnection", Connection);
            Set("mConnectionTools", new Data.Tools.ConnectionTools(Connection));
            Set("mMap", MapLogicService.GetInstance().CreateMapLogic(null, Connection));
            Set("mSettings", new Settings.Database((Connection)Connection, "user"));
            // the dialog plug-ins and fly-ins of the shipped tbp files, in the order the application sorts them (priority, then load order)
            var definitions = tbpFiles.Select(f => new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f))))
                .SelectMany(t => types.SelectMany(type => t.GetPlugInDefinitions(type)));
            // OrderBy is a stable sort, so entries of equal Priority keep their file and kind
            // order. For example, a DialogPlugIn and a DialogFlyIn of the same priority from one
            // file stay plug-in first, as the types array lists them.
            foreach (PlugInDefinition definition in definitions.OrderBy(d => d.Priority))
                application.AllPlugIns.Add(new PlugIn(definition));
        }

        /// <summary>
        /// Creates the type with its constructor taking the connection, public or not, and stores
        /// it in the named private TBConnection field. A wrong field name makes GetField return
        /// null and SetValue throw.
        /// </summary>
        private void SetConnection(string field, Type type)
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { Connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Connection, value);
        }

        /// <summary>
        /// Stores a value in a named private field of the document, with the same failure on a
        /// wrong name.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Document, value);
        }

        /// <summary>
        /// The form PIPE built as Dialog.InitDialog builds it, but for its controls: under Mono the
        /// dialog controls' type does not load (one of its fields is a WPF type), so the steps that
        /// touch them are left out. Its definition and record, then the application's dialog
        /// plug-ins, then the form's events in InitDialog's order.
        /// </summary>
        public Dialog Open() => Open("PIPE");

        public Dialog Open(string name)
        {
            var dialog = new Dialog(Document.Dialogs);
            SetDialog(dialog, "mName", name);
            // Single expects exactly one definition per form name, and a second TB_GN_DIALOG row
            // with the same name makes it throw.
            SetDialog(dialog, "mDefinition", Connection.DialogList[name].Single());
            typeof(Record).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog.Record, null);
            // The form gets its own Clone of each application plug-in, in the order the
            // constructor sorted them.
            foreach (PlugIn plugIn in application.AllPlugIns)
                dialog.PlugIns.Add(plugIn.Clone());
            dialog.PlugIns.Init();
            Raise(dialog, "InitMenu", new Events.MenuEventArgs { Menu = dialog.Menu });
            Raise(dialog, "InitContextMenu", new Events.MenuEventArgs { Menu = dialog.ContextMenu });
            Raise(dialog, "InitToolbar", new Events.ToolBarEventArgs { ToolBar = dialog.ToolBar });
            // The mode comes from DefaultMode before PreLoad, which is how a stored filter default
            // opens the form in filter mode.
            SetDialog(dialog, "mMode", (DialogMode)dialog.DefaultMode);
            Raise(dialog, "PreLoad", EventArgs.Empty);
            Raise(dialog, "Load", EventArgs.Empty);
            return dialog;
        }

        /// <summary>The form changes its mode as Dialog.Mode does, but for telling its controls.</summary>
        public static void SwitchMode(Dialog dialog, DialogMode mode)
        {
            // ModeChanging is raised while the old mode is still set, and ModeChanged after the
            // new one is stored.
            Raise(dialog, "ModeChanging", EventArgs.Empty);
            SetDialog(dialog, "mMode", mode);
            Raise(dialog, "ModeChanged", EventArgs.Empty);
        }

        private static void SetDialog(Dialog dialog, string field, object value)
        {
            typeof(Dialog).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, value);
        }

        /// <summary>Raises the form's event to whoever registered for it, its plug-ins among them.</summary>
        public static void Raise(Dialog dialog, string eventName, EventArgs args)
        {
            // Reads the event's delegate from the private field of the same name. It is null when
            // nothing subscribed, and then nothing is raised. DynamicInvoke calls each subscriber
            // in turn and wraps a handler's exception in TargetInvocationException.
            var handler = (Delegate)typeof(Dialog).GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            handler?.DynamicInvoke(dialog, args);
        }

        /// <summary>
        /// The topic and dictionary tables are written as raw SQL, and the rest go through the
        /// schema API with an ID key.
        /// </summary>
        private void CreateTables()
        {
            foreach (var sql in new[]
            {
                "create table TB_TOPIC (ID integer primary key, NAME varchar(100), CAPTION varchar(100), TOPIC_ID integer)",
                "create table TB_DICTIONARY (F_CLASS_ID integer primary key, F_CLASS_NAME varchar(100), CAPTION varchar(100), F_CLASS_TYPE varchar(100), SPATIAL_RELATE varchar(100), FEATURE_REPRESENTATION varchar(100), READ_ONLY integer, ACTIVE integer, TABLE_DOES_NOT_EXIST integer, TOPIC_ID integer, PARENT_F_CLASS_ID integer, MIN_X real, MIN_Y real, MIN_Z real, MAX_X real, MAX_Y real, MAX_Z real, TOLERANCE real, DIMENSION integer, SRID integer, USER_DEFINED_ORIENTATION integer, USER_DEFINED_ELEVATION integer, MODEL_F_CLASS_ID integer)",
            })
                Execute(sql);
            ISchemaInfo schema = Connection.GetSchemaInfo();
            Table(schema, "TB_SETTINGS", new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }, new string[0]);
            Table(schema, "TB_GN_DIALOG", new[] { "DIALOGNAME", "TABLENAME", "KEYCOLUMNNAME", "CAPTION", "REGISTERNAMES", "TABGROUPSUSPEND", "MASTER_FIELDNAME", "DETAIL_FIELDNAME", "DEFAULTORDERBY", "HELPFILENAME", "HELPCONTEXT", "HELPURL", "LANGUAGE_GROUP", "CAPTION_LID", "DIALOGLAYOUTNAME" },
                new[] { "TOOLBAR_ID", "DEFAULTHEIGHT", "DEFAULTWIDTH", "DEFAULTLEFT", "DEFAULTTOP", "DEFAULTTAB", "DEFAULTISDOCKED", "DETAILHEIGHT", "AUTOTABORDER", "AUTOGRIDORDER", "DEFAULTMODE", "DEFAULTTABSVISIBLE", "STARTMODE" });
            Table(schema, "TB_GN_CONTROL", new[] { "NAME", "SCRIPT_ID" }, new[] { "DIALOG_ID" });
            Table(schema, "TB_GN_DIALOG_DETAIL", new[] { "DETAIL_DIALOG_NAME" }, new[] { "MASTER_DIALOG_ID", "TABORDER" });
            Table(schema, "TB_GN_DIALOG_USER", new[] { "COLWIDTHS", "ACTIVEREFRECORD", "USER_ID" }, new[] { "DIALOG_ID", "STARTMODE", "DEFAULTMODE", "ISDOCKED", "DETAILHEIGHT", "TABSVISIBLE", "ACTIVETAB" });
            Table(schema, "TB_GN_DIALOG_MACHINE_USER", new[] { "USER_ID", "CLIENT_IDENTITY" }, new[] { "DIALOG_ID", "WIDTH", "HEIGHT", "TOP", "LEFT" });
            Table(schema, "TB_GN_FLYIN_FILTER", new[] { "NAME", "USERGROUP_ID" }, new string[0]);
            Table(schema, "PIPE", new[] { "NAME" }, new string[0]);
            var structure = Factory.GetInstance(Connection).CreateStructureSupport(Connection);
            structure.CreateSequence("TB_SETTINGS_S1", 1);
            structure.CreateSequence("TB_GN_DIALOG_USER_S1", 1);
            structure.CreateSequence("TB_GN_DIALOG_MACHINE_USER_S1", 1);
            // Form 5 is PIPE, keyed by ID and with DEFAULTMODE 0, and BasisDialogTests reads its
            // rows back by that ID.
            Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, KEYCOLUMNNAME, CAPTION, DEFAULTMODE) values (5, 'PIPE', 'PIPE', 'ID', 'Pipe', 0)");
            // Three rows with IDs 1 to 3.
            Execute("insert into PIPE (ID, NAME) values (1, 'main')");
            Execute("insert into PIPE (ID, NAME) values (2, 'branch')");
            Execute("insert into PIPE (ID, NAME) values (3, 'service')");
        }

        /// <summary>
        /// Public so tests can add tables with their own key column name, such as FID.
        /// </summary>
        public void Table(string name, string[] textColumns, string[] numberColumns, string key) => Table(Connection.GetSchemaInfo(), name, textColumns, numberColumns, key);

        /// <summary>
        /// Adds the key, then the text columns, then the number columns, with the key as primary
        /// key named after the table. For example, PIPE gets ID and NAME with primary key PIPE_PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        public void Execute(string sql)
        {
            using (var command = new Command(sql, Connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the single value the command yields, and BasisDialogTests converts it with
        /// Convert.ToInt64 before comparing.
        /// </summary>
        public object Scalar(string sql)
        {
            using (var command = new Command(sql, Connection))
                return command.ExecuteScalar();
        }

        /// <summary>
        /// Connections are closed and SQLite pools cleared before the files are deleted, so no open
        /// handle holds them.
        /// </summary>
        public void Dispose()
        {
            Connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }
    }
}
