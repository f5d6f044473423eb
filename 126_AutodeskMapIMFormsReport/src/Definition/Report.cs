using Interaction = Microsoft.VisualBasic.Interaction;
using Label = System.Windows.Forms.Label;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Content;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Report.My.Resources;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class Report
    {
        #region Public Fields
        /// <summary>
            ///     Angabe des Datenbank Schemas fï¿½r Reportdaten
            /// </summary>
        internal const string TB_RPT_REPORT = "TB_RPT_REPORT";
        /// <summary>
        ///     Tabelle : Report Index
        /// </summary>
        internal const string TB_RPT_REPORT_ID = "ID";
        /// <summary>
        ///     Tabelle : Report Index
        /// </summary>
        internal const string TB_RPT_REPORT_NAME = "NAME";
        /// <summary>
        ///     Tabelle : Report Index
        /// </summary>
        internal const string TB_RPT_REPORT_CAPTION = "CAPTION";
        /// <summary>
        ///     Tabelle : Report Kommentar
        /// </summary>
        internal const string TB_RPT_REPORT_COMMENTARY = "COMMENTARY";
        /// <summary>
        ///     Tabelle : Report Hï¿½he
        /// </summary>
        internal const string TB_RPT_REPORT_HEIGHT = "HEIGHT";
        /// <summary>
        ///     Tabelle : Report Weite
        /// </summary>
        internal const string TB_RPT_REPORT_WIDTH = "WIDTH";
        /// <summary>
        ///     Tabelle : Report Modul Name
        /// </summary>
        internal const string TB_RPT_REPORT_MODULNAME = "MODULNAME";
        /// <summary>
        ///     Tabelle : Report HTML Title
        /// </summary>
        internal const string TB_RPT_REPORT_HTMLTITLE = "HTMLTITLE";
        /// <summary>
        ///     Tabelle : Report Papierformat
        /// </summary>
        internal const string TB_RPT_REPORT_PAPERKIND = "PAPERKIND";
        /// <summary>
        ///     Tabelle : Report Landscape
        /// </summary>
        internal const string TB_RPT_REPORT_LANDSCAPE = "LANDSCAPE";
        /// <summary>
        ///     Tabelle : Report ist nicht ï¿½ffentlich
        /// </summary>
        internal const string TB_RPT_REPORT_ISPRIVATE = "ISPRIVATE";
        #endregion

        #region Private Fields
        /// <summary>
        ///     Report ID
        /// </summary>
        private long mId = 0;
        /// <summary>
        ///     Report Name
        /// </summary>
        private string mName = "";
        /// <summary>
        ///     Report Caption
        /// </summary>
        private string mCaption = "";
        /// <summary>
        ///     Report Kommentar
        /// </summary>
        private string mCommentary = "";
        /// <summary>
        ///     Alle Seiten
        /// </summary>
        private Pages mPages;
        /// <summary>
        ///     Session Connection fï¿½r die Read/Write Funktionen des Controls
        /// </summary>
        private Autodesk.Map.IM.Data.Provider.Connection mConnection;
        /// <summary>
        ///     ConnectionTools immer transient, wird fï¿½r WRITE benï¿½tigt
        /// </summary>
        private ConnectionTools mConnectionTools;
        /// <summary>
        ///     Data DatenbankConnection
        /// </summary>
        private Autodesk.Map.IM.Data.Provider.Connection mDataConnection;
        /// <summary>
        ///     Data ConnectionTools immer transient, wird fï¿½r WRITE benï¿½tigt
        /// </summary>
        private ConnectionTools mDataConnectionTools;
        /// <summary>
        ///     Angesammelte Update Informationen
        /// </summary>
        private ArrayList mUpdateMemory;

        /// <summary>
        ///     Panel rechts des TreeView fï¿½r die Eigenschaften der Gruppe
        /// </summary>
        private PropertyGrid _mPropertyGridGroup;
        /// <summary>
        ///     Label fï¿½r die PropertyGridGroup
        /// </summary>
        private Label mPropertyGridGroupLabel;
        /// <summary>
        ///     Panel rechts des TreeView fï¿½r die Eigenschaften des Bereiches
        /// </summary>
        private PropertyGrid _mPropertyGridSection;
        /// <summary>
        ///     Label fï¿½r die PropertyGridSection
        /// </summary>
        private Label mPropertyGridSectionLabel;
        /// <summary>
        ///     Panel rechts des TreeView fï¿½r die Eigenschaften des Abschnittes
        /// </summary>
        private PropertyGrid _mPropertyGridZone;
        /// <summary>
        ///     Label fï¿½r die PropertyGridZone
        /// </summary>
        private Label mPropertyGridZoneLabel;
        /// <summary>
        ///     Panel rechts des TreeView fï¿½r die Eigenschaften der Control
        /// </summary>
        private PropertyGrid _mPropertyGridControl;
        /// <summary>
        ///     Label fï¿½r die PropertyGridControl
        /// </summary>
        private Label mPropertyGridControlLabel;
        /// <summary>
        ///     Activiere Zone, die von einem TreeView kommt
        /// </summary>
        private Zone mActiveZone;
        /// <summary>
        ///     Inhalt eines Reports
        /// </summary>
        private Autodesk.Map.IM.Forms.Report.Content.Groups mContent;
        /// <summary>
        ///     Aktuelle Seitennummer
        /// </summary>
        private int mCurrentPageIndex;
        /// <summary>
        ///     Inhalt einer Seite
        /// </summary>
        private Autodesk.Map.IM.Forms.Report.Content.Pages mPagesContent;
        /// <summary>
        ///     Parameterliste
        /// </summary>
        private Parameters mParameters;
        /// <summary>
        ///     SqlExpression Liste
        /// </summary>
        private SqlExpressions mSqlExpressions;
        /// <summary>
        ///     FunctionCodes Liste
        /// </summary>
        private FunctionCodes mFunctionCodes;
        /// <summary>
        ///     PlugInFunction Liste
        /// </summary>
        private PlugInFunctions mPlugInFunctions;
        /// <summary>
        ///     Hï¿½he
        /// </summary>
        private int mHeight = 2800;
        /// <summary>
        ///     Breite
        /// </summary>
        private int mWidth = 2100;
        /// <summary>
        ///     Papierformat
        /// </summary>
        private int mPaperKind = (int)System.Drawing.Printing.PaperKind.A4;
        /// <summary>
        ///     Landscape
        /// </summary>
        private bool mLandscape = false;
        /// <summary>
        ///     Ist der Report ï¿½ffentlich
        /// </summary>
        private bool mIsPrivate = false;
        /// <summary>
        ///     Modul, in dem der Report eingesetzt werden soll
        /// </summary>
        private string mModulName = "";
        /// <summary>
        ///     Ist der Report bereits mit TreeView konstruiert
        /// </summary>
        private bool mIsLoaded = false;
        /// <summary>
        ///     Assemblys, die von Excel benutzt werden
        /// </summary>
        private Hashtable mExternalAssemblies;
        /// <summary>
        ///     Wird die Klasse innerhalb des Designers benutzt
        /// </summary>
        /// <remarks></remarks>
        private bool mDesignTime = false;
        /// <summary>
        ///     Cancel Flag
        /// </summary>
        /// <remarks></remarks>
        private bool mCancel;
        /// <summary>
        ///     HTML Titel
        /// </summary>
        private string mHtmlTitle = "";
        /// <summary>
        ///     pdf Encoding
        /// </summary>
        /// <remarks></remarks>
        private string mPdfEncoding = "";
        /// <summary>
        ///     Dirty Flag
        /// </summary>
        /// <remarks></remarks>
        private bool mHasChanged = false;
        /// <summary>
        ///     Hinweis bei Ã„nderung der Prioritï¿½t nur einmal anzeigen
        /// </summary>
        private bool mPriorityAlarm = true;
        /// <summary>
        ///     Host
        /// </summary>
        /// <remarks></remarks>
        private Host mHost;
        private System.Drawing.Printing.PaperSize selectedPaperSize = null;

        private ReportEngineBase mReportEngine;
        private bool mIsApiMode = false;
        private Hashtable mProperties = new Hashtable();
        /// <summary>
        ///     List der Fehler im Ablauf eines Reports, wenn nï¿½tig
        /// </summary>
        private System.Collections.Generic.List<string> mAllErrors = new System.Collections.Generic.List<string>();
        /// <summary>
        ///     List der Fehler im Ablauf eines Reports, jedesmal neu
        /// </summary>
        private System.Collections.Generic.List<string> mErrorList = new System.Collections.Generic.List<string>();
        private EventHandler ReportChangedEvent;

        /// <summary>
        ///     PropertyGrid der Gruppe mit Ereignisbindung
        /// </summary>
        private PropertyGrid mPropertyGridGroup
        {
            get { return _mPropertyGridGroup; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Unhooks the handler from the previous grid before replacing it, so an old grid
                // can no longer mark the report dirty.
                if (_mPropertyGridGroup != null)
                {
                    _mPropertyGridGroup.PropertyValueChanged -= mPropertyGridGroup_PropertyValueChanged;
                }
                _mPropertyGridGroup = value;
                if (_mPropertyGridGroup != null)
                {
                    _mPropertyGridGroup.PropertyValueChanged += mPropertyGridGroup_PropertyValueChanged;
                }
            }
        }

        /// <summary>
        ///     PropertyGrid des Bereiches mit Ereignisbindung
        /// </summary>
        private PropertyGrid mPropertyGridSection
        {
            get { return _mPropertyGridSection; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_mPropertyGridSection != null)
                {
                    _mPropertyGridSection.PropertyValueChanged -= mPropertyGridSection_PropertyValueChanged;
                }
                _mPropertyGridSection = value;
                if (_mPropertyGridSection != null)
                {
                    _mPropertyGridSection.PropertyValueChanged += mPropertyGridSection_PropertyValueChanged;
                }
            }
        }

        /// <summary>
        ///     PropertyGrid des Abschnittes mit Ereignisbindung
        /// </summary>
        private PropertyGrid mPropertyGridZone
        {
            get { return _mPropertyGridZone; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_mPropertyGridZone != null)
                {
                    _mPropertyGridZone.PropertyValueChanged -= mPropertyGridZone_PropertyValueChanged;
                }
                _mPropertyGridZone = value;
                if (_mPropertyGridZone != null)
                {
                    _mPropertyGridZone.PropertyValueChanged += mPropertyGridZone_PropertyValueChanged;
                }
            }
        }

        /// <summary>
        ///     PropertyGrid der Controls mit Ereignisbindung
        /// </summary>
        private PropertyGrid mPropertyGridControl
        {
            get { return _mPropertyGridControl; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (_mPropertyGridControl != null)
                {
                    _mPropertyGridControl.PropertyValueChanged -= mPropertyGridControl_PropertyValueChanged;
                }
                _mPropertyGridControl = value;
                if (_mPropertyGridControl != null)
                {
                    _mPropertyGridControl.PropertyValueChanged += mPropertyGridControl_PropertyValueChanged;
                }
            }
        }
        #endregion

        #region Internal Constructors

        #region Internal Events
        /// <summary>
        ///     Diese Events werden vom Designer zurï¿½ckgeschickt
        /// </summary>
        /// <remarks></remarks>
        internal event EventHandler ReportChanged
        {
            // Lock-free subscribe: combines the delegate and retries with CompareExchange until no
            // other thread replaced the field in between, so concurrent add/remove calls never
            // lose a handler.
            add
            {
                EventHandler handler = this.ReportChangedEvent;
                EventHandler oldEvent;
                do
                {
                    oldEvent = handler;
                    EventHandler newEvent = (EventHandler)Delegate.Combine(oldEvent, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.ReportChangedEvent, newEvent, oldEvent);
                }
                while (handler != oldEvent);
            }

            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the list unchanged.
            remove
            {
                EventHandler handler = this.ReportChangedEvent;
                EventHandler oldEvent;
                do
                {
                    oldEvent = handler;
                    EventHandler newEvent = (EventHandler)Delegate.Remove(oldEvent, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.ReportChangedEvent, newEvent, oldEvent);
                }
                while (handler != oldEvent);
            }
        }
        #endregion

        /// <summary>
            ///     Initialisiert eine Instanz der <see cref="Report" /> Klasse.
            /// </summary>
            /// <param name="reportEngine">Die zu Grunde liegende ReportEngine</param>
            /// <param name="id">Index des Reports</param>
            /// <param name="designTime">wird die Klasse innerhalb des Designers benutzt</param>
            /// <remarks></remarks>
        internal Report(ReportEngineBase reportEngine, long id, bool designTime)
        {
            mContent = new Autodesk.Map.IM.Forms.Report.Content.Groups(null);
            mPagesContent = new Autodesk.Map.IM.Forms.Report.Content.Pages();
            mParameters = new Parameters(this);
            mSqlExpressions = new SqlExpressions(this);
            mFunctionCodes = new FunctionCodes(this);
            mPlugInFunctions = new PlugInFunctions(this);
            mIsLoaded = false;
            mDesignTime = false;
            mCancel = false;
            mPages = new Pages(this);
            mExternalAssemblies = new Hashtable();
            mHost = reportEngine.Host;
            mConnection = mHost.SystemConnection;
            mDataConnection = mHost.DataConnection;
            mConnectionTools = new Autodesk.Map.IM.Data.Tools.ConnectionTools(mConnection);
            mDataConnectionTools = new Autodesk.Map.IM.Data.Tools.ConnectionTools(mDataConnection);
            mId = id;
            mDesignTime = designTime;
            mUpdateMemory = new ArrayList();
            mReportEngine = reportEngine;
            /// <summary>
            /// Init PropertyGrid Selected Event
            /// </summary>
            /// <remarks></remarks>
            if (IsDesignTime)
            {
                // The grids are created only at design time; the setters hook PropertyValueChanged
                // so edits mark the report dirty.
                mPropertyGridGroup = new PropertyGrid();
                mPropertyGridGroupLabel = new Label();
                mPropertyGridSection = new PropertyGrid();
                mPropertyGridSectionLabel = new Label();
                mPropertyGridZone = new PropertyGrid();
                mPropertyGridZoneLabel = new Label();
                mPropertyGridControl = new PropertyGrid();
                mPropertyGridControlLabel = new Label();
                mPropertyGridGroupLabel.Dock = DockStyle.Top;
                mPropertyGridGroupLabel.AutoSize = true;
                mPropertyGridGroup.Dock = DockStyle.Top;

                mPropertyGridSectionLabel.Dock = DockStyle.Top;
                mPropertyGridSectionLabel.AutoSize = true;
                mPropertyGridSection.Dock = DockStyle.Top;

                mPropertyGridZoneLabel.Dock = DockStyle.Top;
                mPropertyGridZoneLabel.AutoSize = true;
                mPropertyGridZone.Dock = DockStyle.Top;

                mPropertyGridControlLabel.Dock = DockStyle.Top;
                mPropertyGridControlLabel.AutoSize = true;
                // The control grid fills the rest of the panel while the other grids and labels
                // stack at the top.
                mPropertyGridControl.Dock = DockStyle.Fill;
            };
            mCurrentPageIndex = 0;
        }

        /// <summary>
        ///     Rï¿½ckgabe des ReportEngine, Abkï¿½rzung fï¿½r ReportEngine
        /// </summary>
        /// <remarks></remarks>
        internal ReportEngineBase ReportEngine
        {
            get { return mReportEngine; }
        }

        /// <summary>
        ///     Rï¿½ckgabe des Host
        /// </summary>
        internal Host Host
        {
            get { return mHost; }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        ///     Properties
        /// </summary>
        /// <remarks></remarks>
        internal bool IsApiMode
        { get { return mIsApiMode; } set { mIsApiMode = value; } }
        /// <summary>
        ///     Properties
        /// </summary>
        /// <remarks></remarks>
        internal bool IsDesignTime
        { get { return mDesignTime; } set { mDesignTime = value; } }
        #endregion

        #region Collection handling routines
        /// <summary>
        ///     Parameterliste
        /// </summary>
        public Parameters Parameters { get { return mParameters; } }
        /// <summary>
        ///     Filterliste
        /// </summary>
        public SqlExpressions SqlExpressions { get { return mSqlExpressions; } }
        /// <summary>
        ///     Funktionen, Maildefinition
        /// </summary>
        public FunctionCodes FunctionCodes { get { return mFunctionCodes; } }
        /// <summary>
        ///     PlugIn Funktionen
        /// </summary>
        public PlugInFunctions PlugInFunctions { get { return mPlugInFunctions; } }
        #endregion

        #region Functions for printing
        /// <summary>
        ///     Alles auf Startvorgabe setzen
        /// </summary>
        /// <remarks></remarks>
        internal void ResetPrintData()
        {
            /// <summary>
            /// PageIndex fï¿½r alle Controls + Pages fï¿½r Summe
            /// </summary>
            /// <remarks></remarks>
            mCurrentPageIndex = 0;
            // Clears the group page counters as well, since page numbering depends on them at the
            // start of each print.
            PagesContent.GroupPageIndex = 0;
            PagesContent.GroupPageIndexList.Clear();
            PagesContent.UseGroupPageCounter = false;
        }

        /// <summary>
        ///     Aktuelle Seitenummer
        /// </summary>
        internal int CurrentPageIndex
        {
            get { return mCurrentPageIndex; }
            set { mCurrentPageIndex = value; }
        }

        #endregion

        #region Public Create/Remove/Load/Save
        /// <summary>
        ///     Erstelle einen Report
        /// </summary>
        /// <remarks></remarks>
        internal void Create()
        {
            /// <summary>
            /// Seite hinzufï¿½gen
            /// </summary>
            /// <remarks></remarks>
            Pages.Add();

            /// <summary>
            /// FILTER Parameter hinzufï¿½gen
            /// </summary>
            /// <remarks></remarks>
            Parameters.Add("FILTER", "(1=1)");
            RefreshLayout();
        }

        /// <summary>
        ///     Entferne einen Report
        /// </summary>
        /// <remarks></remarks>
        internal void Remove()
        {
            /// <summary>
            /// Report (Schema) lï¿½schen
            /// </summary>
            /// <remarks></remarks>
            UpdateMemory("delete from tb_rpt_report where id=" + Id.ToString());

            /// <summary>
            /// PlugIn lï¿½schen
            /// </summary>
            /// <remarks></remarks>
            UpdateMemory("delete from TB_RPT_FUNCTION where report_id=" + Id.ToString());
            UpdateMemory("delete from TB_RPT_PLUGIN where report_id=" + Id.ToString());

            /// <summary>
            /// Parameter lï¿½schen
            /// </summary>
            /// <remarks></remarks>
            UpdateMemory("delete from TB_RPT_PARAMETER where report_id=" + Id.ToString());

            /// <summary>
            /// Filter lï¿½schen
            /// </summary>
            /// <remarks></remarks>
            UpdateMemory("delete from TB_RPT_SQL where report_id=" + Id.ToString());
            UpdateMemory("delete from TB_RPT_SQL_CODE where report_id=" + Id.ToString());

            /// <summary>
            /// Alle Seiten lï¿½schen
            /// </summary>
            /// <remarks></remarks>
            Pages.Clear();
            ExecuteUpdateMemory();
        }

        /// <summary>
        ///     Lade die Reportdefinition von der Datenbank
        /// </summary>
        /// <remarks></remarks>
        internal void Load()
        {
            /// <summary>
            /// Als ungeschrieben definieren
            /// </summary>
            /// <remarks></remarks>
            mIsLoaded = false;
            Pages.Clear();
            // Drops queued deletes from earlier edits, since the definition is replaced by the
            // stored one.
            mUpdateMemory.Clear();
            /// <summary>
            ///     Lese Satz immer Transient, besser fï¿½r Hintergrundvorgang
            /// </summary>
            Autodesk.Map.IM.Data.Tools.RecordReader reader = new RecordReader(Connection);
            reader.Open(
                          "select * from tb_rpt_report" + " where id=:p1",
                          new object[]{
                          Id});
            // If no row has this Id, the defaults of the fields stay in place and the child
            // collections still load.
            if (reader.Read())
            {
                reader.ReadProperties(this);
            }
            reader.Close();
            /// <summary>
            /// Parameter lesen
            /// </summary>
            /// <remarks></remarks>
            Parameters.Load();

            /// <summary>
            /// Filter lesen
            /// </summary>
            /// <remarks></remarks>
            SqlExpressions.Load();
            FunctionCodes.Load();
            PlugInFunctions.Load();

            /// <summary>
            /// Alle Seiten lesen
            /// </summary>
            /// <remarks></remarks>
            Pages.Load();

            /// <summary>
            /// Layout setzen
            /// </summary>
            /// <remarks></remarks>
            RefreshLayout();
            /// <summary>
            /// Jetzt wird als geschrieben markiert
            /// </summary>
            /// <remarks></remarks>
            HasChanged = false;
        }

        /// <summary>
        ///     Sichere eine Reportdefinition in der Datenbank
        /// </summary>
        public void Save()
        {
            /// <summary>
            /// Wenn im API Modus nicht sichern
            /// </summary>
            /// <remarks></remarks>
            bool api = IsApiMode;
            IsApiMode = false;

            /// <summary>
            /// Wenn noch kein Key vorhanden ist, hole einen
            /// </summary>
            /// <remarks></remarks>
            if (Id == 0)
            {
                Id = mConnectionTools.NextValue(TB_RPT_REPORT, TB_RPT_REPORT_ID);
            }

            /// <summary>
            /// Update Memory ausfï¿½hren
            /// </summary>
            /// <remarks></remarks>
            ExecuteUpdateMemory();

            /// <summary>
            /// Reportkopf in Satzbuffer schreiben
            /// </summary>
            /// <remarks></remarks>
            var writer = new RecordWriter(Connection, "tb_rpt_report");
            writer.Clear();
            // The key is written explicitly and then again through WriteProperties, since Id also
            // carries DbSerializable.
            writer.WriteKey(TB_RPT_REPORT_ID, Id);
            writer.WriteProperties(this);
            writer.UpdateOrInsert();

            /// <summary>
            /// Parameter schreiben
            /// </summary>
            /// <remarks></remarks>
            Parameters.Save();

            /// <summary>
            /// Filter schreiben
            /// </summary>
            /// <remarks></remarks>
            SqlExpressions.Save();
            FunctionCodes.Save();
            PlugInFunctions.Save();
            /// <summary>
            /// Alle Seiten sichern
            /// </summary>
            /// <remarks></remarks>
            Pages.Save();

            /// <summary>
            /// Jetzt wird als geschrieben markiert
            /// </summary>
            /// <remarks></remarks>
            HasChanged = false;
            IsApiMode = api;
        }
        #endregion

        #region Public Properties
        /// <summary>
        ///     Index des Reports
        /// </summary>
        [Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_ID)]
        public long Id
        {
            get { return mId; }
            set
            {
                /// <summary>
                /// Id im API Modus nicht setzen
                /// </summary>
                /// <remarks></remarks>
                if (!IsApiMode)
                {
                    mId = value;
                }
            }
        }

        /// <summary>
        ///     Name des Reports
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_NAME),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_NAME)
        ]
        public string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                HasChanged = true;
            }
        }

        /// <summary>
        ///     Caption des Reports
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_CAPTION),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_CAPTION)
        ]
        public string Caption
        {
            get { return mCaption; }
            set
            {
                mCaption = value;
                HasChanged = true;
            }
        }

        /// <summary>
        ///     Kommentar des Reports
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_COMMENTARY),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_COMMENTARY)
        ]
        public string Commentary
        {
            get { return mCommentary; }
            set { mCommentary = value; }
        }

        /// <summary>
        ///     Hï¿½he
        /// </summary>

        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_HEIGHT),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_HEIGHT)
        ]
        public int Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        /// <summary>
        ///     Breite
        /// </summary>
        /// <value>The width</value>
        /// <returns></returns>
        /// <remarks></remarks>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_WIDTH),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_WIDTH)
        ]
        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }
        /// <summary>
        ///     Modulname
        /// </summary>
        /// <value>The name</value>
        /// <returns></returns>
        /// <remarks></remarks>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_MODULNAME),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_MODULNAME)
        ]
        public string ModulName
        {
            get { return mModulName; }
            set { mModulName = value; }
        }

        /// <summary>
        ///     HTML Titel
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_HTMLTITLE),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_HTMLTITLE)
        ]
        public string HtmlTitle
        {
            get { return mHtmlTitle; }
            set
            {
                mHtmlTitle = value;
                // Null or empty titles are replaced by the default resource title, so the getter
                // never returns empty.
                if (string.IsNullOrEmpty(mHtmlTitle))
                {
                    mHtmlTitle = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.DefaultReportHtmlTitle;
                }
            }
        }

        /// <summary>
        ///     PaperKind
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_PAPERKIND),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_PAPERKIND)
        ]
        public int PaperKind
        {
            get { return mPaperKind; }
            set
            {
                if (mPaperKind != value)
                {
                    HasChanged = true;
                }
                mPaperKind = value;
                // Zero is not a valid paper kind and falls back to A4; the dirty check happens
                // before this, so setting 0 on an A4 report still marks it changed.
                if (mPaperKind == 0)
                {
                    mPaperKind = (int)System.Drawing.Printing.PaperKind.A4;
                }
            }
        }
        /// <summary>
        ///     Landscape
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_LANDSCAPE),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_LANDSCAPE)
        ]
        public bool Landscape
        {
            get { return mLandscape; }
            set
            {
                if (mLandscape != value)
                {
                    HasChanged = true;
                }
                mLandscape = value;
            }
        }

        /// <summary>
        ///     Ist der Report ï¿½ffentlich
        /// </summary>
        [
            Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule(TB_RPT_REPORT,
                                                                        TB_RPT_REPORT_ISPRIVATE),
            Autodesk.Map.IM.Data.Tools.DbSerializable(TB_RPT_REPORT_ISPRIVATE)
        ]
        public bool IsPrivate
        {
            get { return mIsPrivate; }
            set
            {
                mIsPrivate = value;
                HasChanged = true;
            }
        }

        /// <summary>
        ///     pdf Encoding
        /// </summary>
        internal string PdfEncoding
        {
            get { return mPdfEncoding; }
            set { mPdfEncoding = value; }
        }

        /// <summary>
        ///     Alle Seiten abfragen
        /// </summary>
        public Pages Pages { get { return mPages; } }

        /// <summary>
        ///     ConnectionTools wird immer transient erzeugt
        /// </summary>
        internal ConnectionTools ConnectionTools { get { return mConnectionTools; } }

        /// <summary>
        ///     Datenbank Session Connection
        /// </summary>
        internal Connection Connection { get { return mConnection; } }

        /// <summary>
        ///     Datenbank Session Connection
        /// </summary>
        internal Connection DataConnection { get { return mDataConnection; } }

        /// <summary>
        ///     ConnectionTools wird immer transient erzeugt
        /// </summary>
        internal ConnectionTools DataConnectionTools { get { return mDataConnectionTools; } }
        #endregion



        #region Internal Read/Write Functions
        /// <summary>
        ///     Einen Aufruf in die Liste schreiben
        /// </summary>
        /// <param name="sql">Aufruf</param>
        /// <remarks></remarks>
        internal void UpdateMemory(string sql)
        {
            mUpdateMemory.Add(sql);
        }

        /// <summary>
        ///     Bearbeitung der Update Liste
        /// </summary>
        /// <remarks></remarks>
        private void ExecuteUpdateMemory()
        {
            string sql;
            foreach (string sql_loopVariable in mUpdateMemory)
            {
                sql = sql_loopVariable;
                ConnectionTools.Execute(sql);
            };
        }
        #endregion

        #region Internal Helper Functions
        /// <summary>
        /// ï¿½ndere Layout nur, wenn bereits einmal Hï¿½he/Breite gesetzt
        /// </summary>
        /// <remarks></remarks>
        internal void ResetLayout()
        {
            // Only relayouts after RefreshLayout has run once at design time, so calls during
            // construction or loading do nothing.
            if (mIsLoaded)
            {
                RefreshLayout();
            }
        }

        /// <summary>
        ///     ï¿½ndere Layout falls nï¿½tig
        /// </summary>
        /// <remarks></remarks>
        internal void RefreshLayout()
        {
            // Outside design time this does nothing, not even set mIsLoaded.
            if (IsDesignTime)
            {
                /// <summary>
                /// Vorher aufrufen wegen Endlosschleifen
                /// </summary>
                /// <remarks></remarks>
                mIsLoaded = true;
                foreach (Page page in Pages)
                {
                    page.RefreshLayout();
                };
            };
        }


        /// <summary>
        /// Activiere Zone, die von einer TreeView kommt (keine Controls)
        /// </summary>
        /// <remarks></remarks>
        internal Zone ActiveZone
        {
            get { return mActiveZone; }
            set
            {
                /// <summary>
                /// Alle Controls bereits im Layout deaktivieren
                /// </summary>
                /// <remarks></remarks>
                DeActivateAll();

                /// <summary>
                /// Setze ActiveZone
                /// </summary>
                /// <remarks></remarks>
                mActiveZone = value;

                // Outside design time the property grids and labels are never created, so only the
                // zone is stored.
                if (IsDesignTime)
                {
                    /// <summary>
                    /// 1. Setze SelectedObject fï¿½r PropertyGrid
                    /// </summary>
                    /// <remarks></remarks>
                    mPropertyGridGroup.SelectedObject = mActiveZone.ParentSection.Group;
                    mPropertyGridZone.SelectedObject = mActiveZone;
                    mPropertyGridSection.SelectedObject = mActiveZone.ParentSection;

                    /// <summary>
                    /// 2. Setze Labels fï¿½r PropertyGrids
                    /// </summary>
                    /// <remarks></remarks>
                    mPropertyGridGroupLabel.Text = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ReportGroup  + "  " + mActiveZone.ParentSection.Group.Caption();
                    // Zone number in the label is one-based: the first zone of a section shows
                    // "(1)".
                    mPropertyGridZoneLabel.Text = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ReportZone + " " + mActiveZone.ParentSection.Caption() + " (" + (mActiveZone.ParentSection.Zones.IndexOf(mActiveZone) + 1).ToString() + ")";
                    mPropertyGridSectionLabel.Text =  Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ReportSection + " " + mActiveZone.ParentSection.Caption();

                    /// <summary>
                    /// 3. Aktiviere den Eintrag im TreeView
                    /// </summary>
                    /// <remarks></remarks>
                    mActiveZone.ParentSection.Control.ActivateSection();
                }
            }
        }

        /// <summary>
        ///     Deaktiviere alle Sections
        /// </summary>
        /// <remarks></remarks>
        internal void DeActivateAll()
        {
            foreach (Page mPage in Pages)
            {
                mPage.Groups.Deactivate();
            };
        }

        /// <summary>
        ///     ï¿½ï¿½ï¿½Fï¿½ï¿½gt einen Unterbereich an
        /// </summary>
        /// <remarks></remarks>
        internal void AddChildGroup()
        {
            Group groupDesign = ActiveZone.ParentSection.Group.Groups.Add();
            groupDesign.Name = "Detail";
            RefreshLayout();
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt einen Abschnitt an
        /// </summary>
        /// <remarks></remarks>
        internal void AddZone()
        {
            Zone zone = ActiveZone.ParentSection.Zones.Add();
            // The section grows by the new zone's height so the existing zones keep their size.
            ActiveZone.ParentSection.Height += zone.Height;
            RefreshLayout();
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt eine Seite an
        /// </summary>
        /// <remarks></remarks>
        internal void AddPage()
        {
            Pages.Add();
        }

        /// <summary>
        ///     Entfernt eine Seite
        /// </summary>
        /// <remarks></remarks>
        internal void RemovePage(int index)
        {
            Pages.Remove(index);
        }

        /// <summary>
        ///     Entferne Control
        /// </summary>
        /// <remarks></remarks>
        internal void RemoveControl()
        {          
            if (mPropertyGridControl.SelectedObject is Control)
            {
                var design = (Control) mPropertyGridControl.SelectedObject;
                design.Controls.Remove(design);
                // Clears the grid after removal so the removed control is no longer edited.
                mPropertyGridControl.SelectedObject = null;
            }
            else
            {
                Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.PleaseSelectAControlFirst,
                                   MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
            }
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein Text Control an
        /// </summary>
        /// <remarks></remarks>
        internal void AddTextControl(string text)
        {
            var control =
                ((Definition.Ctrls.Text) ActiveZone.Controls.Add(ContentType.Text));
            control.Content = text;
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein Text Control an
        /// </summary>
        /// <remarks></remarks>
        internal void AddTextControl()
        {
            var text = Interaction.InputBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.TextToInsert,
                                            Autodesk.Map.IM.Forms.Report.My.Resources.Resources.AddTextControl, 
                                            Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Text);
            // InputBox returns an empty string on cancel, so no control is added then.
            if (text != string.Empty)
            {
                var control =
                    ((Definition.Ctrls.Text)ActiveZone.Controls.Add(ContentType.Text));
                control.Content = text;
            }
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein Linien Control an
        /// </summary>
        /// <remarks></remarks>
        internal void AddLineControl()
        {
            Definition.Ctrls.Line control =
                (Definition.Ctrls.Line) ActiveZone.Controls.Add(ContentType.Line);
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein Bild Control an
        /// </summary>
        /// <remarks></remarks>
        internal void AddPictureControl()
        {
            Definition.Ctrls.Picture control =
                (Definition.Ctrls.Picture) ActiveZone.Controls.Add(ContentType.Picture);

            /// <summary>
            /// Bild setzen
            /// </summary>
            /// <remarks></remarks>
            control.PictureFile = "DamageCreation.ico";
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein Diagramm Control an
        /// </summary>
        /// <remarks></remarks>
        internal void AddChartControl()
        {
            Definition.Ctrls.Chart control =
                (Definition.Ctrls.Chart) ActiveZone.Controls.Add(ContentType.Chart);

            /// <summary>
            /// Mit dem EditorAssistenten
            /// </summary>
            /// <remarks></remarks>
            control.ShowWizzard();
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein DB/BW Tabellen Schaltflï¿½che an
        /// </summary>
        /// <remarks></remarks>
        internal void AddDbControl()
        {
            var dialog = new AddDBControlDialog();
            dialog.Init(ActiveZone);
        }

        /// <summary>
        ///     Fï¿½ï¿½ï¿½gt ein TB Tabellen  Schaltflï¿½che an
        /// </summary>
        /// <remarks></remarks>
        internal void AddTbControl()
        {
            var dialog = new AddDBControlDialog();
            dialog.Init(ActiveZone);
        }
        #endregion

        #region Internal Properties PropertyGrids
        /// <summary>
        ///     Zugriff auf PropertyGridGroup
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal PropertyGrid PropertyGridGroup { get { return mPropertyGridGroup; } }

        /// <summary>
        ///     Zugriff auf PropertyGridControl
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal PropertyGrid PropertyGridControl { get { return mPropertyGridControl; } }

        /// <summary>
        ///     Zugriff auf PropertyGridSection
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal PropertyGrid PropertyGridSection { get { return mPropertyGridSection; } }

        /// <summary>
        ///     Zugriff auf PropertyGridZone
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal PropertyGrid PropertyGridZone { get { return mPropertyGridZone; } }

        /// <summary>
        ///     Zugriff auf PropertyGridGroupLabel
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal Label PropertyGridGroupLabel { get { return mPropertyGridGroupLabel; } }

        /// <summary>
        ///     Zugriff auf PropertyGridSectionLabel
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal Label PropertyGridSectionLabel { get { return mPropertyGridSectionLabel; } }

        /// <summary>
        ///     Zugriff auf PropertyGridZoneLabel
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal Label PropertyGridZoneLabel { get { return mPropertyGridZoneLabel; } }

        /// <summary>
        ///     Zugriff auf PropertyGridControlLabel
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal Label PropertyGridControlLabel { get { return mPropertyGridControlLabel; } }

        /// <summary>
        ///     Ist ein Design-Object aktiv
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal object SelectedObject
        {
            get { return PropertyGridControl.SelectedObject; }
            set
            {
                PropertyGridControl.SelectedObject = value;

                if (value is Control)
                {
                    /// <summary>
                    /// Setze Labels fï¿½r PropertyGrids
                    /// </summary>
                    Control design = (Control)value;
                    PropertyGridControlLabel.Text = "Control"; 
                }
                else
                {
                    PropertyGridControlLabel.Text = "";
                }
            }
        }


        /// <summary>
        /// Werden mehrere Controls angezeigt
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        internal object[] SelectedObjects
        {
            get { return PropertyGridControl.SelectedObjects; }
            set
            {
                // Needs a non-null array; one item shows "Control", any other count, including
                // zero, shows the number.
                if (value.Length == 1)
                {
                    PropertyGridControlLabel.Text = "Control";
                }
                else
                {
                    PropertyGridControlLabel.Text = value.Length + " Controls";
                }
                PropertyGridControl.SelectedObjects = value;
            }
        }
        #endregion

        #region Functions for reading the content for print, in the used connection

        /// <summary>
        ///     Lese die Gruppeninhalte in die Content Ablage des Sessionconnections
        /// </summary>
        /// <remarks></remarks>
        internal void ReadContent()
        {
            /// <summary>
            /// Funktionscode prï¿½fen
            /// </summary>
            /// <remarks></remarks>
            FunctionCodes.Compile(false, null);

            /// <summary>
            /// Die Inhalte werden fï¿½r Web und Thick in der Session Connection gespeichert
            /// </summary>
            /// <remarks></remarks>
            foreach (Page page in Pages)
            {
                // Pages without groups get no content; only group 0 is read for each page.
                if (page.Groups.Count > 0)
                {
                    Group group = page.Groups.Item(0);
                    Autodesk.Map.IM.Forms.Report.Content.Group content = new Content.Group(null, group);
                    page.Content = content;
                    content.ReadContent();
                };
            };
        }

        /// <summary>
        ///     Alle Seiten erzeugen
        /// </summary>
        /// <remarks></remarks>
        internal void CreatePages()
        {
            /// <summary>
            /// Seitenliste leeren
            /// </summary>
            /// <remarks></remarks>
            mPagesContent.Clear();

            /// <summary>
            /// Alle Seiten erzeugen
            /// </summary>
            /// <remarks></remarks>
            foreach (Page page in Pages)
            {
                Content.Group content = page.Content;

                /// <summary>
                /// Jeden einzelnen Datensatz der Datenbank erzeugen
                /// </summary>
                /// <remarks></remarks>
                foreach (Content.Record record in content.BodySection.Records)
                {
                    // Exposes the record being expanded to other code during page creation.
                    BodyRecord = record;

                    /// <summary>
                    /// Reportkopf in Seitenliste schreiben
                    /// </summary>
                    /// <remarks></remarks>
                    content.CreateBodyPage(page);

                    /// <summary>
                    /// Breite/Hï¿½he auf Hauptdatensatz zurï¿½cksetzen
                    /// </summary>
                    /// <remarks></remarks>
                    record.Groups.CreatePages();
                    ;
                }
                ;
            }
        }

        internal Content.Record BodyRecord
        {
            get { return mBodyRecord; }
            set { mBodyRecord = value; }
        }

        Content.Record mBodyRecord = null;
        /// <summary>
        ///     Alle Seiten
        /// </summary>
        /// <remarks></remarks>
        public Autodesk.Map.IM.Forms.Report.Content.Pages PagesContent { get { return mPagesContent; } }
        #endregion

        #region Web/Thick Helper Functions
        /// <summary>
        ///     Lï¿½uft der Report ohne Benutzeroberflï¿½che
        /// </summary>
        /// <returns></returns>
        internal bool IsWeb()
        {
            // A non-interactive process, such as a service, is treated as running on the web.
            if (!System.Environment.UserInteractive)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Internal TDD Functions
        /// <summary>
        ///     Bewege Abschnitt nach oben
        /// </summary>
        /// <remarks></remarks>
        internal void MoveGroupUp()
        {
            Group group = ActiveZone.ParentSection.Group;
            group.ParentGroup.Groups.MoveUp(group);
            RefreshLayout();
        }

        /// <summary>
        ///     Bewege Abschnitt nach unten
        /// </summary>
        /// <remarks></remarks>
        internal void MoveGroupDown()
        {
            Group group = ActiveZone.ParentSection.Group;
            group.ParentGroup.Groups.MoveDown(group);
            RefreshLayout();
        }

        /// <summary>
        ///     Entferne Abschnitt
        /// </summary>
        /// <remarks></remarks>
        internal void RemoveGroup()
        {
            /// <summary>
            /// Top Gruppe 0 darf nicht entfernt werden
            /// </summary>
            /// <remarks></remarks>
            Group group = ActiveZone.ParentSection.Group;
            // A group with Intend 1 is treated as the top group and is kept; the message is shown
            // instead.
            if (group.Intend == 1)
            {
                Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.GroupCanNotBeRemoved,
                                   MsgBoxStyle.Information,  Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                return;
            }

            /// <summary>
            /// Entferne Abschnitt
            /// </summary>
            /// <remarks></remarks>
            group.ParentGroup.Groups.Remove(group);
            // Activates the first zone of the head section of the first group on the current page.
            ActiveZone = Pages.Item(CurrentPageIndex).Groups.Item(0).HeadSection.Zones.Item(0);
            RefreshLayout();
        }

        /// <summary>
        ///     Bewege Abschnitt nach oben
        /// </summary>
        /// <remarks></remarks>
        internal void MoveZoneUp()
        {
            ActiveZone.ParentSection.Zones.MoveUp(ActiveZone);
            RefreshLayout();
        }

        /// <summary>
        ///     Bewege Abschnitt nach unten
        /// </summary>
        /// <remarks></remarks>
        internal void MoveZoneDown()
        {
            ActiveZone.ParentSection.Zones.MoveDown(ActiveZone);
            RefreshLayout();
        }

        /// <summary>
        ///     Entferne Abschnitt
        /// </summary>
        /// <remarks></remarks>
        internal void RemoveZone()
        {
            Zone zone = ActiveZone;
            Section section = zone.ParentSection;

            /// <summary>
            /// Checke Anzahl, darf nicht entfernt werden
            /// </summary>
            /// <remarks></remarks>
            if (section.Zones.Count == 1)
            {
                Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.YouCanNotRemoveThisZone, MsgBoxStyle.Information,  Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                return;
            }

            /// <summary>
            /// Entferne Abschnitt
            /// </summary>
            /// <remarks></remarks>
            int height = zone.Height;
            section.Zones.Remove(zone);

            /// <summary>
            /// 1. Abschnitt muss am Ende aktiv sein
            /// </summary>
            /// <remarks></remarks>
            ActiveZone = section.Zones.Item(0);
            section.Height -= height;
            RefreshLayout();
        }

        #endregion

        #region Internal Print Functions
        /// <summary>
        ///     Drucke als pdf Datei
        /// </summary>
        /// <remarks></remarks>
        internal void PrintPdf(PreViewControl previewControl, string filename)
        {
            if (filename == string.Empty)
            {
                // An empty file name means a fixed Report.pdf in the temp directory, so each run
                // overwrites the last one.
                filename = Path.Combine(Host.TempDirectory,"Report.pdf");
            }

            /// <summary>
            /// Alte Datei lï¿½schen wegen Designer
            /// </summary>
            /// <remarks></remarks>
            if (File.Exists(filename))
            {
                try
                {
                    File.Delete(filename);
                }
                catch (System.Exception e)
                {
                    Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.PleaseCloseThePdfViewer + "\r\n\r\n" +

                        e.Message, MsgBoxStyle.Critical,  Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                    return;
                }
            }

            /// <summary>
            /// Und drucken
            /// </summary>
            /// <remarks></remarks>
            try
            {
                MSPDFPrinter.Print(previewControl, filename);
                if (File.Exists(filename))
                {
                    // The file is opened in the shell's default viewer only if printing produced
                    // it.
                    Process.Start(new ProcessStartInfo(filename) { UseShellExecute = true });
                }
            }
            catch (System.Exception e)
            {
                // Check if MS PDF printer exists or not
                bool printerExists = false;
                using (PrintServer server = new PrintServer())
                {
                    System.Printing.PrintQueueCollection queues = server.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local });

                    foreach (PrintQueue queue in queues)
                    {
                        if (queue.Name.Equals("Microsoft Print to PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            printerExists = true;
                            break;
                        }
                    }
                }

                if (!printerExists)
                {
                    // The message defines the issue and the suggested resolution.
                    Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.PDFPrinterNotExist, MsgBoxStyle.ApplicationModal, "AutoCAD Map 3D - " + Autodesk.Map.IM.Forms.Report.My.Resources.Resources.PDFPrinterNotExistTitle);
                    return;
                }

                // Processes other exceptions.
                Interaction.MsgBox( e.Message, MsgBoxStyle.Information,  Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
            }
        }

        /// <summary>
        ///     Drucke als html Datei
        /// </summary>
        /// <remarks></remarks>
        internal void PrintHtml(string filename)
        {
            if (filename == string.Empty)
            {
                // The temp directory is joined by plain concatenation here, so it has to end with
                // a separator; PrintPdf uses Path.Combine instead.
                filename = Host.TempDirectory+ "Report.html";
            }

            /// <summary>
            /// Alte Datei lï¿½schen wegen Designer
            /// </summary>
            /// <remarks></remarks>
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            /// <summary>
            /// Und Drucken
            /// </summary>
            /// <remarks></remarks>
            var preparation = new Preparation();
            var printHtml = new PrintHtml(this);
            // Preparation runs before the output writer prints; the writer is only created
            // earlier.
            preparation.Execute(this);
            printHtml.Print(filename, true, false);
        }

        /// <summary>
        ///     Drucke als ascii-Text Datei
        /// </summary>
        /// <remarks></remarks>
        internal void PrintAscii(string filename)
        {
            if (filename == string.Empty)
            {
                filename = Host.TempDirectory + ("Report.txt");
            }

            /// <summary>
            /// Alte Datei lï¿½schen wegen Designer
            /// </summary>
            /// <remarks></remarks>
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            /// <summary>
            /// Und Drucken
            /// </summary>
            /// <remarks></remarks>
            var preparation = new Preparation();
            var printAscii = new PrintAscii(this);
            preparation.Execute(this);
            printAscii.Print(filename, true);
        }

        /// <summary>
        ///     Drucke als custom Datei
        /// </summary>
        /// <remarks></remarks>
        internal void PrintCustom(ReportGeneratorPlugIn plugIn)
        {
            /// <summary>
            /// Referenz auf den Report kopieren
            /// </summary>
            /// <remarks></remarks>
            plugIn.Report = this;

            /// <summary>
            /// Preparation ohne Ausgabe programmieren
            /// </summary>
            /// <remarks></remarks>
            var preparation = new Preparation();
            preparation.Execute(this);

            /// <summary>
            /// Und starten
            /// </summary>
            /// <remarks></remarks>
            plugIn.Print();
        }


        #endregion

        #region ErrorList
        /// <summary>
        ///     Liste des Ablaufs eines Reports
        /// </summary>
        /// <remarks></remarks>
        internal System.Collections.Generic.List<string> ErrorList
        {
            // Emptied by ShowErrors after each display, while AllErrors keeps every error of the
            // report's lifetime.
            get { return mErrorList; }
        }
        /// <summary>
        ///     Alle Fehler im Ablauf eines Reports
        /// </summary>
        internal System.Collections.Generic.List<string> AllErrors
        {
            get { return mAllErrors; }
        }
        /// <summary>
        ///     Weiteren Fehler hinzufï¿½gen
        /// </summary>
        /// <param name="text">Text</param>
        /// <remarks></remarks>
        internal void AddError(string text)
        {
            // Empty or null texts are ignored; each text is kept once per list, in first-seen
            // order.
            if (!string.IsNullOrEmpty(text))
            {
                if (!mErrorList.Contains(text))
                {
                    mErrorList.Add(text);
                }
                if (!mAllErrors.Contains(text))
                {
                    mAllErrors.Add(text);
                }
            };
        }

        /// <summary>
        ///     Lade ein Bild in den Speicher
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal MemoryStream UrlToMemoryStream(string url)
        {
            try
            {
                System.Net.WebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream reader = response.GetResponseStream();

                MemoryStream stream = new MemoryStream();

                // Copies the response in 1024-byte blocks until Read returns 0; the returned
                // stream is positioned at its end, so readers must seek to 0 first.
                byte[] buf = new byte[1024];
                int count;
                do
                {
                    count = reader.Read(buf, 0, buf.Length);

                    if (count > 0)
                    {
                        stream.Write(buf, 0, count);
                    }

                }
                while (count > 0);

                reader.Close();

                return stream;

            }
            catch (System.Exception ex)
            {
                AddError("Error in ImageUrl, Url=" + url);
                AddError("Error = " + ex.Message);
                // On failure the error is recorded and null is returned instead of throwing.
                return null;
            }
        }

        /// <summary>
        ///     Lade ein Bild aus der Nutzerlandschaft in den Filesystem
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal string UrlToFile(string url)
        {
            string imgType = "jpeg";
            string sFile;
            try
            {
                System.Net.WebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                System.Net.WebResponse response = request.GetResponse();
                System.IO.Stream reader = response.GetResponseStream();

                // A random GUID without dashes gives a unique name; the extension is always .jpeg,
                // whatever the content.
                sFile = System.Guid.NewGuid().ToString().Replace("-", "") + "." + imgType;

                System.IO.Stream outputStream = System.IO.File.Create(Host.TempDirectory + sFile);
                byte[] buf = new byte[1024];
                int count;
                do
                {
                    // The last Read returns 0, and writing 0 bytes is harmless, so no count check
                    // is needed.
                    count = reader.Read(buf, 0, buf.Length);
                    outputStream.Write(buf, 0, count);
                }
                while (count > 0);
                reader.Close();
                outputStream.Close();

            }
            catch (System.Exception ex)
            {
                AddError("Error in ImageUrl, Url=" + url);
                AddError("Error = " + ex.Message);
                // An empty string tells the caller that the download failed; the reason is in the
                // error lists.
                sFile = "";
            }
            return sFile;
        }


        /// <summary>
        ///     Alle Fehler ausgeben
        /// </summary>
        /// <remarks></remarks>
        internal void ShowErrors()
        {
            if (ErrorList.Count > 0)
            {
                // Interactive runs show a dialog; otherwise each error line is written to a new
                // uniquely named file under Log in the root directory.
                if (System.Environment.UserInteractive)
                {
                    var dialog = new ErrorListDialog();
                    dialog.ShowErrors(this);
                }
                else
                {
                    string path = RootDirectory();

                    StreamWriter writer = new StreamWriter(path + ("Log\\ReportError_" + System.Guid.NewGuid().ToString().Replace("-", "") + ".log"));
                    foreach (string error in ErrorList)
                    {
                        writer.WriteLine(error);
                    }

                    writer.Close();
                }
                // Only the per-run list is cleared; AllErrors keeps the entries.
                ErrorList.Clear();
            }
        }
        #endregion

        #region Excel Handling
        /// <summary>
        ///     Verwaltung einer externen Assembly ï¿½ber eine Control ï¿½bergreifende Liste
        /// </summary>
        /// <remarks></remarks>
        internal Hashtable ExternalAssemblies
        {
            get { return mExternalAssemblies; }
        }
        #endregion

        #region Internal Read/Write Flag from/to Parent
        /// <summary>
        ///     Als schmutzig markieren
        /// </summary>
        internal bool HasChanged
        {
            get { return mHasChanged; }
            set { 
                // Raises ReportChanged only on the transition from clean to dirty, so repeated
                // edits fire it once until Save or Load sets the flag back to false; setting false
                // never raises it.
                if (!mHasChanged && value == true) {
                    if (ReportChangedEvent != null)
                    {
                        // immer zurï¿½ckgeben, vom Designer auszuwerten
                        ReportChangedEvent(this, null);
                    }
                    
                }
                mHasChanged = value; 
            }
        }

        /// <summary>
        ///     Cancel setzen oder abfragen
        /// </summary>
        internal bool Cancel
        {
            get { return mCancel; }
            set { mCancel = value; }
        }
        #endregion

        #region Copy/Cut/Paste
        /// <summary>
        /// Internal copy buffer for control on report level
        /// </summary>
        ArrayList mCopyBufferControls = new ArrayList();

        /// <summary>
        ///     Kopiere ausgewï¿½hlte Controls auf eine Temporï¿½re Ablage
        /// </summary>
        /// <remarks></remarks>
        internal void CopyControls()
        {
            mCopyBufferControls.Clear();
            Control control;
            // Keeps references to the selected controls, not copies; later edits before paste show
            // in the pasted result.
            foreach (Control controlLoopVariable in mPropertyGridControl.SelectedObjects)
            {
                control = controlLoopVariable;
                mCopyBufferControls.Add(control);
            };
        }

        /// <summary>
        ///     Paste Controls on this zone
        /// </summary>
        internal void PasteControls()
        {
            foreach (Control ctrl in mCopyBufferControls)
            {
                // Adds a new control of the same content type to the active zone and copies the
                // properties, so pasted controls are new objects, not the buffered ones.
                this.ActiveZone.Controls.Add(ctrl.ContentType).CopyProperties(ctrl);
            }
            HasChanged = true;
        }


        /// <summary>
        ///     Entferne Control
        /// </summary>
        /// <remarks></remarks>
        internal void RemoveControls()
        {

            Control control;
            // Die Anzahl darf sich nicht ï¿½ndern
            ArrayList selectedControls = new ArrayList();
            foreach (Control controlLoopVariable in mPropertyGridControl.SelectedObjects)
            {
                control = controlLoopVariable;
                selectedControls.Add(control);
            }
            ;
            foreach (Control d in selectedControls)
            {
                control = d;
                control.Controls.Remove(control);
            };


            mPropertyGridControl.SelectedObject = null;
            HasChanged = true;
        }
        #endregion



        #region PropertyGrid Events
        /// <summary>
        ///     Geï¿½ndert - Eigenschaft in den Reports
        /// </summary>
        /// <remarks></remarks>
        private void mPropertyGridControl_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (mPriorityAlarm)
            {
                try
                {
                    // The priority notice is shown at most once per report instance; exceptions
                    // while reading the changed item are ignored so the dirty flag is still set.
                    if ((e.ChangedItem.Label == "Priority"))
                    {
                        Interaction.MsgBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.PriorityChangeAlarm,
                                           MsgBoxStyle.Information,  Autodesk.Map.IM.Forms.Report.My.Resources.Resources.Information);
                        mPriorityAlarm = false;
                    }
                }
                catch
                {

                }
            }
            HasChanged = true;
        }

        /// <summary>
        ///     Geï¿½ndert - Eigenschaft in den Bereichen
        /// </summary>
        /// <remarks></remarks>
        private void mPropertyGridGroup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            HasChanged = true;
        }

        /// <summary>
        ///     Geï¿½ndert - Eigenschaft in den Bereichen
        /// </summary>
        /// <remarks></remarks>
        private void mPropertyGridSection_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            HasChanged = true;
        }

        /// <summary>
        ///     Geï¿½ndert - Eigenschaft in den Abschnitten
        /// </summary>
        /// <remarks></remarks>
        private void mPropertyGridZone_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            HasChanged = true;
        }
        #endregion

        #region Life Cycle
        internal System.Drawing.Printing.PaperSize PaperSize
        {
            get { return selectedPaperSize; }
            set { selectedPaperSize = value; }
        }

        /// <summary>
        ///     Pfad zum Bindirectory
        /// </summary>
        internal string BinDirectory()
        {
            return this.Host.BinDirectory();
        }

        /// <summary>
        ///     Pfad zum IMExport RootDirectory
        /// </summary>
        internal string RootDirectory()
        {
            return this.Host.RootDirectory();
        }
        public void SetProperty(string name, object value)
        {
            // Keys are trimmed and upper-cased, so names differing only in case or surrounding
            // spaces hit the same entry; a null name throws here.
            name = name.Trim().ToUpper();
            if (mProperties.ContainsKey(name))
            {
                mProperties[name] = value;
            }
            else
            {
                mProperties.Add(name, value);
            }
        }
        public object GetProperty(string name)
        {
            object result;
            if (name != null)
            {
                name = name.Trim().ToUpper();
            }
            // A null name reaches ContainsKey unchanged, and Hashtable throws on a null key.
            if (mProperties.ContainsKey(name))
            {
                result = mProperties[name];
            }
            else
            {
                // Unknown names give null, the same as a property stored with a null value.
                result = null;
            }
            return result;
        }
        #endregion
    }
}
