/*
 * Owns the per-document takeoff state: one wrapper for each takeoff table, the current selection,
 * and two flags. One flag records whether the takeoff schema has been set up; the other records
 * whether the internal tables are initialized. The constructor subscribes to the document
 * database's Loaded and Unloading events, and Destruct removes those two subscriptions.
 * OnDatabaseLoaded asks LcTkConfigManager whether the schema is set up and, only when it is, makes
 * the config tables undoable and initializes every table. OnDatabaseUnloading tears the tables
 * down and releases the manager, while InitializeDatabase and DestructorInternalTables do similar
 * work on demand.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;

using System.Runtime.CompilerServices;
using System.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    /// <summary>
    /// Derives from IDocumentTakeoff and provides an extension point for derived classes.
    /// </summary>
    public class DocumentTakeoff : IDocumentTakeoff
    {
        /// <summary>
        /// Casts the document's Takeoff to this class; the cast throws InvalidCastException when
        /// Takeoff holds some other type, and returns null when Takeoff is null.
        /// </summary>
        public static DocumentTakeoff TakeoffInstance(Document doc)
        {
            return (DocumentTakeoff)doc.Takeoff;
        }

        /// <summary>
        /// Builds a fresh instance without registering it on the document; the constructor already
        /// subscribes to the database events, so the instance stays subscribed until Destruct is
        /// called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static DocumentTakeoff CreateInstance(Document doc)
        {
            return new DocumentTakeoff(doc);
        }

        /// <summary>
        /// Gets the current Document database.
        /// </summary>
        public DocumentDatabase Database
        {
            get
            {
                // GC.KeepAlive keeps this object reachable until the database reference has been
                // read; the same pattern recurs throughout the class.
                DocumentDatabase __ret_val = m_document.Database;
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the current Takeoff selection.
        /// </summary>
        public TakeoffSelection CurrentSelection
        {
            get { return m_current_selection; }
        }

        /// <summary>
        /// Gets the Resource Group table, which stores the takeoff resource groups.
        /// </summary>
        public ResourceGroupTable ResourceGroups
        {
            // Each table wrapper is created once in the constructor and reused across database
            // loads; its internal table is set up by InitializeInternalTable and torn down by
            // DestructorInternalTable on each load/unload cycle.
            get { return m_resource_groups; }
        }

        /// <summary>
        /// Gets the Resource table, which stores takeoff resources.
        /// </summary>
        public ResourceTable Resources
        {
            get { return m_resources; }
        }

        /// <summary>
        /// Gets the Item Group table, which stores task groups corresponding to the selection sets in the project.
        /// </summary>
        public ItemGroupTable ItemGroups
        {
            get { return m_item_groups; }
        }

        /// <summary>
        /// Gets the Item table, which stores the task names and locations.
        /// </summary>
        public ItemTable Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// Gets the Step table, which stores part of the linkage between task items and resources.
        /// </summary>
        public StepTable Steps
        {
            get { return m_steps; }
        }

        /// <summary>
        /// Gets the Step Resources table, which stores the linkage between task items and resources.
        /// </summary>
        public StepResourceTable StepResources
        {
            get { return m_step_resources; }
        }

        /// <summary>
        /// Gets the Object table, which stores takeoff objets.
        /// </summary>
        public ObjectTable Objects
        {
            get { return m_objects; }
        }

        /// <summary>
        /// Gets the Object Step table, which stores the linkage between takeoffs objects and task item and resources.
        /// </summary>
        public ObjectStepTable ObjectSteps
        {
            get { return m_object_steps; }
        }

        /// <summary>
        /// Gets the Object Resource table, which stores the linkage between takeoffs objects and resources.
        /// </summary>
        public ObjectResourceTable ObjectResources
        {
            get { return m_object_resources; }
        }

        /// <summary>
        /// Gets the Project Settings.
        /// </summary>
        public TakeoffProjectSettings ProjectSetting
        {
            get
            {
                // Returns null until the internal tables are initialized, for example before a
                // load that finds the schema set up, or after an unload; once initialized, the
                // settings come from the LcTkConfigManager singleton.
                TakeoffProjectSettings __ret_val =
                    (m_has_database_initialized == false) ? null : LcTkConfigManager.Instance.GetProjectSettings();
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the Takeoff Sheet IDs.
        /// </summary>
        public TakeoffSheetIds SheetIds
        {
            get
            {
                // Follows the same null-before-initialization rule as ProjectSetting.
                TakeoffSheetIds __ret_val 
                    = (m_has_database_initialized == false) ? null : LcTkConfigManager.Instance.GetSheetId();
                GC.KeepAlive(this);
                return __ret_val;
            }
        }

        /// <summary>
        /// Gets the flag that indicates if the Database tables have been initialized.
        /// </summary>
        public bool HasDatabaseInitialized
        {
            // Marshals the bool as a single byte for native interop. The flag is true from a
            // successful InitializeDatabase or a set-up database load until the next unload or
            // DestructorInternalTables.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_has_database_initialized; }
        }

        /// <summary>
        /// Occurs when document database are about to be unloaded.
        /// </summary>
        public event EventHandler<EventArgs> Unloading;

        /// <summary>
        /// Publicly exposes the event, so that it can be raised in managed code.
        /// </summary>
        [SpecialName]
        protected void raise_Unloading(Object value0, EventArgs value1)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            EventHandler<EventArgs> __delegate = Unloading;
            if (null != __delegate) __delegate(value0, value1);
        }

        /// <summary>
        /// 当Takeoff完全初始化完毕后触发
        /// </summary>
        public event EventHandler<EventArgs> Loaded;

        /// <summary>
        /// Publicly exposes the event, so that it can be raised in managed code.
        /// </summary>
        [SpecialName]
        protected void raise_Loaded(Object value0, EventArgs value1)
        {
            // Loaded is raised only after all twelve internal tables are initialized, either by
            // InitializeDatabase or by a load that found the schema set up.
            EventHandler<EventArgs> __delegate = Loaded;
            if (null != __delegate) __delegate(value0, value1);
        }

        internal DocumentTakeoff(Document doc)
        {
            // Tables are created here, but their internal tables are only initialized later, so
            // both flags start false.
            m_document = doc;
            m_current_selection = new TakeoffSelection();
            m_resource_groups = new ResourceGroupTable();
            m_resources = new ResourceTable();
            m_item_groups = new ItemGroupTable();
            m_items = new ItemTable();
            m_steps = new StepTable();
            m_step_resources = new StepResourceTable();
            m_objects = new ObjectTable();
            m_object_steps = new ObjectStepTable();
            m_object_resources = new ObjectResourceTable();
            m_column_visibility = new ColumnVisiblityTable();
            m_settings = new SettingsTable();
            m_sheet_id = new SheetIdTable();
            m_has_database_initialized = false;
            m_has_setup = false;

            {
                // Subscribes to the database lifecycle; the delegates reference this instance, so
                // the database keeps it reachable until Destruct removes them.
                DocumentDatabase __0 = m_document.Database;
                GC.KeepAlive(this);
                __0.Loaded += new EventHandler<System.EventArgs>(OnDatabaseLoaded);
            }
            {
                DocumentDatabase __0 = m_document.Database;
                GC.KeepAlive(this);
                __0.Unloading += new EventHandler<System.EventArgs>(OnDatabaseUnloading);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The column visibility, settings and sheet ID tables are initialized and torn down
        /// together with the public tables, but they are only exposed inside the assembly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ColumnVisiblityTable ColumnVisibilities
        {
            get { return m_column_visibility; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SettingsTable Settings
        {
            get { return m_settings; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SheetIdTable SheetId
        {
            get { return m_sheet_id; }
        }

        /// <summary>
        /// Mirrors the answer LcTkConfigManager gave on the last database load about whether the
        /// takeoff schema exists.
        /// </summary>
        internal bool HasSetUp
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_has_setup; }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // Only a real change raises HasSetUpChanged, so setting the same value twice
                // notifies once.
                if (value != m_has_setup)
                {
                    m_has_setup = value;

                    EventHandler<EventArgs> __delegate = HasSetUpChanged;
                    if (null != __delegate) __delegate(this, new EventArgs());
                }
            }
        }

        internal void InitializeDatabase()
        {
            // A second call does nothing once the tables are initialized.
            if (!m_has_database_initialized)
            {
                // Undo tracking is enabled only when the connection is open or connecting; the
                // internal tables below are initialized whatever the connection state.
                if (m_document.Database.Value.State == ConnectionState.Open ||
                    m_document.Database.Value.State == ConnectionState.Connecting)
                {
                    int i = 0;
                    // The guarded do/while walks indices 0 to ConfigTableNum-1; with 3 config
                    // tables it enables undo for indices 0, 1 and 2, and with a count of 0 it does
                    // nothing.
                    if (0 < LcTkConfigManager.Instance.ConfigTableNum)
                        do
                        {
                            {
                                DocumentDatabase ____0 = m_document.Database;
                                GC.KeepAlive(this);
                                ____0.EnableTableUndoable(LcTkConfigManager.Instance.GetConfigTableDef(i).DatabaseTableName);
                            }

                            i = i + 1;
                        } while (i < LcTkConfigManager.Instance.ConfigTableNum);
                    
                    {
                        // Besides the config tables, four fixed tables are made undoable: column
                        // visibility, markup, item map rule and global map rule.
                        DocumentDatabase ____0 = m_document.Database;
                        GC.KeepAlive(this);
                        ____0.EnableTableUndoable(
                            LcTkUtility.GetDatabaseTableName(
                                LcTkUtility.ColumnVisibilityTableName));
                    }
                    {
                        DocumentDatabase ____0 = m_document.Database;
                        GC.KeepAlive(this);
                        ____0.EnableTableUndoable(
                            LcTkUtility.GetDatabaseTableName(
                                LcTkUtility.MarkupTableName));
                    }
                    {
                        DocumentDatabase ____0 = m_document.Database;
                        GC.KeepAlive(this);
                        ____0.EnableTableUndoable(
                            LcTkUtility.GetDatabaseTableName(
                                LcTkUtility.ItemMapRuleTableName));
                    }
                    {
                        DocumentDatabase ____0 = m_document.Database;
                        GC.KeepAlive(this);
                        ____0.EnableTableUndoable(
                            LcTkUtility.GetDatabaseTableName(
                                LcTkUtility.GlobalMapRuleTableName));
                    }
                }

                // Initializes all twelve wrappers before setting the flag, so Loaded handlers run
                // with every table initialized and HasDatabaseInitialized already true.
                m_resource_groups.InitializeInternalTable();
                m_resources.InitializeInternalTable();
                m_item_groups.InitializeInternalTable();
                m_items.InitializeInternalTable();
                m_steps.InitializeInternalTable();
                m_step_resources.InitializeInternalTable();
                m_objects.InitializeInternalTable();
                m_object_steps.InitializeInternalTable();
                m_object_resources.InitializeInternalTable();
                m_column_visibility.InitializeInternalTable();
                m_settings.InitializeInternalTable();
                m_sheet_id.InitializeInternalTable();
                m_has_database_initialized = true;

                // Raised only on the transition to initialized; this path raises neither
                // DatabaseLoaded nor HasSetUpChanged.
                EventHandler<EventArgs> __delegate = Loaded;
                if (null != __delegate) __delegate(this, new System.EventArgs());
            }
        }

        internal void DestructorInternalTables()
        {
            {
                // Unloading fires before any table is torn down, so its handlers run while the
                // tables are still initialized.
                EventHandler<EventArgs> __delegate = Unloading;
                if (null != __delegate) __delegate(this, new System.EventArgs());
            }

            // Unlike OnDatabaseUnloading, this path neither raises DatabaseUnloading nor releases
            // LcTkConfigManager.
            m_resource_groups.DestructorInternalTable();
            m_resources.DestructorInternalTable();
            m_item_groups.DestructorInternalTable();
            m_items.DestructorInternalTable();
            m_steps.DestructorInternalTable();
            m_step_resources.DestructorInternalTable();
            m_objects.DestructorInternalTable();
            m_object_steps.DestructorInternalTable();
            m_object_resources.DestructorInternalTable();
            m_column_visibility.DestructorInternalTable();
            m_settings.DestructorInternalTable();
            m_sheet_id.DestructorInternalTable();
            m_has_database_initialized = false;
            // The setter raises HasSetUpChanged only if the value was true; the explicit raise
            // below fires regardless, so handlers may get two notifications, or one with no
            // change.
            HasSetUp = false;

            {
                EventHandler<EventArgs> __delegate = HasSetUpChanged;
                if (null != __delegate) __delegate(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Occurs when document database are about to be unloaded.
        /// </summary>
        internal event EventHandler<EventArgs> DatabaseUnloading;

        /// <summary>
        /// Raises the event.
        /// </summary>
        [SpecialName]
        private protected void raise_DatabaseUnloading(Object value0, EventArgs value1)
        {
            EventHandler<EventArgs> __delegate = DatabaseUnloading;
            if (null != __delegate) __delegate(value0, value1);
        }

        /// <summary>
        /// Occurs when document database are loaded.
        /// </summary>
        internal event EventHandler<EventArgs> DatabaseLoaded;

        /// <summary>
        /// Raises the event.
        /// </summary>
        [SpecialName]
        private protected void raise_DatabaseLoaded(Object value0, EventArgs value1)
        {
            EventHandler<EventArgs> __delegate = DatabaseLoaded;
            if (null != __delegate) __delegate(value0, value1);
        }

        /// <summary>
        /// Occurs when the set-up state changes.
        /// </summary>
        internal event EventHandler<EventArgs> HasSetUpChanged;

        /// <summary>
        /// Raises the event.
        /// </summary>
        [SpecialName]
        private protected void raise_HasSetUpChanged(Object value0, EventArgs value1)
        {
            EventHandler<EventArgs> __delegate = HasSetUpChanged;
            if (null != __delegate) __delegate(value0, value1);
        }

        /// <summary>
        /// Removes the two handlers added by the constructor; newly built delegates match the
        /// originals because delegate equality compares target and method.
        /// </summary>
        internal void Destruct()
        {
            {
                DocumentDatabase __0 = m_document.Database;
                GC.KeepAlive(this);
                __0.Loaded -= new EventHandler<System.EventArgs>(OnDatabaseLoaded);
            }
            {
                DocumentDatabase __0 = m_document.Database;
                GC.KeepAlive(this);
                __0.Unloading -= new EventHandler<System.EventArgs>(OnDatabaseUnloading);
            }
            GC.KeepAlive(this);
        }

        private Document Doc
        {
            get { return m_document; }
        }

        /// <summary>
        /// Handles the database Loaded event, doing the schema check and undo setup inside a
        /// LoadDatabase transaction.
        /// </summary>
        private void OnDatabaseLoaded(Object sender, EventArgs args)
        {
            NavisworksTransaction __transaction =
                m_document.Database.BeginTransaction(DatabaseChangedAction.LoadDatabase);
            {
                // On an open or connecting connection, LcTkConfigManager reports through the ref
                // argument whether the takeoff schema exists; the result goes through the HasSetUp
                // setter, so HasSetUpChanged fires on a change.
                if (__transaction.Connection.State == ConnectionState.Open ||
                        __transaction.Connection.State == ConnectionState.Connecting)
                {
                    bool __has_setup = false;
                    LcTkConfigManager.Instance.OnDatabaseLoaded(__transaction.Connection.InternalGetConnection(),
                        ref __has_setup);
                    HasSetUp = __has_setup;

                    // Undo tracking for the config and fixed tables is enabled only when the
                    // schema is set up, using the same index walk as InitializeDatabase.
                    if (m_has_setup)
                    {
                        int i = 0;
                        if (0 < LcTkConfigManager.Instance.ConfigTableNum)
                            do
                            {
                                {
                                    DocumentDatabase ____0 = m_document.Database;
                                    GC.KeepAlive(this);
                                    ____0.EnableTableUndoable(
                                        LcTkConfigManager.Instance.GetConfigTableDef(i).DatabaseTableName);
                                }

                                i = i + 1;
                            } while (i < LcTkConfigManager.Instance.ConfigTableNum);

                        {
                            DocumentDatabase ____0 = m_document.Database;
                            GC.KeepAlive(this);
                            ____0.EnableTableUndoable(
                                LcTkUtility.GetDatabaseTableName(LcTkUtility.ColumnVisibilityTableName));
                        }
                        {
                            DocumentDatabase ____0 = m_document.Database;
                            GC.KeepAlive(this);
                            ____0.EnableTableUndoable(
                                LcTkUtility.GetDatabaseTableName(LcTkUtility.MarkupTableName));
                        }
                        {
                            DocumentDatabase ____0 = m_document.Database;
                            GC.KeepAlive(this);
                            ____0.EnableTableUndoable(
                                LcTkUtility.GetDatabaseTableName(LcTkUtility.ItemMapRuleTableName));
                        }
                        {
                            DocumentDatabase ____0 = m_document.Database;
                            GC.KeepAlive(this);
                            ____0.EnableTableUndoable(
                                LcTkUtility.GetDatabaseTableName(LcTkUtility.GlobalMapRuleTableName));
                        }
                    }
                    __transaction.Commit();
                }

                // Runs whatever the connection state or set-up result.
                LcTkConfigManager.Instance.DisableReferenceConstraints();

                // When the connection branch above was skipped, m_has_setup keeps its earlier
                // value, which is false after construction or an unload; tables are initialized
                // and Loaded raised only when it is true.
                if (m_has_setup)
                {
                    m_resource_groups.InitializeInternalTable();
                    m_resources.InitializeInternalTable();
                    m_item_groups.InitializeInternalTable();
                    m_items.InitializeInternalTable();
                    m_steps.InitializeInternalTable();
                    m_step_resources.InitializeInternalTable();
                    m_objects.InitializeInternalTable();
                    m_object_steps.InitializeInternalTable();
                    m_object_resources.InitializeInternalTable();
                    m_column_visibility.InitializeInternalTable();
                    m_settings.InitializeInternalTable();
                    m_sheet_id.InitializeInternalTable();
                    m_has_database_initialized = true;

                    EventHandler<EventArgs> __delegate = Loaded;
                    if (null != __delegate) __delegate(this, new System.EventArgs());
                }

                {
                    // DatabaseLoaded and HasSetUpChanged are raised on every load, after Loaded
                    // when that fires, so these listeners see the final set-up state.
                    EventHandler<EventArgs> __delegate = DatabaseLoaded;
                    if (null != __delegate) __delegate(this, new System.EventArgs());
                }
                {
                    EventHandler<EventArgs> __delegate = HasSetUpChanged;
                    if (null != __delegate) __delegate(this, new System.EventArgs());
                }
            }
        }

        /// <summary>
        /// Notifies internal DatabaseUnloading listeners first, then public Unloading listeners,
        /// before any table is torn down.
        /// </summary>
        private void OnDatabaseUnloading(Object sender, System.EventArgs args)
        {
            {
                EventHandler<EventArgs> __delegate = DatabaseUnloading;
                if (null != __delegate) __delegate(this, new System.EventArgs());
            }

            {
                EventHandler<EventArgs> __delegate = Unloading;
                if (null != __delegate) __delegate(this, new System.EventArgs());
            }

            m_resource_groups.DestructorInternalTable();
            m_resources.DestructorInternalTable();
            m_item_groups.DestructorInternalTable();
            m_items.DestructorInternalTable();
            m_steps.DestructorInternalTable();
            m_step_resources.DestructorInternalTable();
            m_objects.DestructorInternalTable();
            m_object_steps.DestructorInternalTable();
            m_object_resources.DestructorInternalTable();
            m_column_visibility.DestructorInternalTable();
            m_settings.DestructorInternalTable();
            m_sheet_id.DestructorInternalTable();

            // Releases the LcTkConfigManager singleton only after all twelve tables have been torn
            // down.
            LcTkConfigManager.Release();

            m_has_database_initialized = false;
            // Clearing HasSetUp raises HasSetUpChanged only if it was true; the explicit raise
            // below fires unconditionally.
            HasSetUp = false;

            {
                EventHandler<EventArgs> __delegate = HasSetUpChanged;
                if (null != __delegate) __delegate(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// The document whose database Loaded and Unloading events drive this object's lifecycle.
        /// </summary>
        private Document m_document;
        private TakeoffSelection m_current_selection;
        private ResourceGroupTable m_resource_groups;
        private ResourceTable m_resources;
        private ItemGroupTable m_item_groups;
        private ItemTable m_items;
        private StepTable m_steps;
        private StepResourceTable m_step_resources;
        private ObjectTable m_objects;
        private ObjectStepTable m_object_steps;
        private ObjectResourceTable m_object_resources;
        private ColumnVisiblityTable m_column_visibility;
        private SettingsTable m_settings;
        private SheetIdTable m_sheet_id;
        /// <summary>
        /// m_has_database_initialized gates ProjectSetting, SheetIds and repeat calls to
        /// InitializeDatabase; m_has_setup gates table initialization on load.
        /// </summary>
        private bool m_has_database_initialized;
        private bool m_has_setup;
    }

    /// <summary>
    /// Defines extensions to generate an instance of DocumentTakeoff from Document.
    /// </summary>
    public static class DocumentExtensions
    {
        /// <summary>
        /// Performs the same cast as TakeoffInstance, offered as an extension method on Document.
        /// </summary>
        public static DocumentTakeoff GetTakeoff(this Document doc)
        {
            return (DocumentTakeoff)doc.Takeoff;
        }
    }
}
