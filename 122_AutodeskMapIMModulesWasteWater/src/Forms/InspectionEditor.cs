/*
 * Plays a section's inspection video in an embedded Windows Media Player and keeps it in step with
 * the side view, observation view, position tracker, description text and optional map
 * highlighting. It also shows observation pictures in extra tabs next to the video tab. When the
 * owner raises SectionChanged, the section's grouped inspections fill two date combo boxes, and
 * choosing one raises InspectionChanged, which loads that inspection's video and frame range.
 * While the player runs, a thread-pool timer calls SyncUI every 500 ms; it turns player time into
 * a distance along the section and raises PositionChanged, which may raise
 * SectionObservationChanged. Every public event is marshalled to the UI thread and dropped while
 * the parent form is hidden. Two semaphores limit overlapping reload and sync work, and ApiControl
 * must be set before any inspection is shown because the handlers use its dialog.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Linq;
using Autodesk.Map.IM.Util.Help;
using JetBrains.Annotations;
using System.Threading;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Tools.Com;
using AxWMPLib;
using WMPLib;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Util;
using System.Runtime.InteropServices;
using Autodesk.Map.IM.Tools;
using log4net;
using log4net.Util;
using SharedResources = Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using UserControl = System.Windows.Forms.UserControl;
using TabPage = System.Windows.Forms.TabPage;
using PictureBox = System.Windows.Forms.PictureBox;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public partial class InspectionEditor : UserControl, IInspectionEditor, IControl
    {
        /// <summary>
        /// Set only through the ApiControl property, which also takes the dialog from it.
        /// </summary>
        ApiControl apiControl;
        private InspectionEditorDesktop host;
        InspectionEditorControl owner;
        private InspectionEditorHelper helper;
        /// <summary>
        /// Dialog of the API control; supplies the record, the document, the detail dialogs and the
        /// database connection that the handlers use.
        /// </summary>
        private Dialog dialog;
        Section section;
        /// <summary>
        /// Created when playing starts and disposed when playing stops or the dialog closes; while
        /// it exists it calls SyncUI every 500 ms on a thread-pool thread.
        /// </summary>
        System.Threading.Timer timer;
        /// <summary>
        /// Main inspection being shown; its GroupInspection, if any, is the second video of the
        /// same sequence.
        /// </summary>
        SectionInspection currentInspection;
        /// <summary>
        /// Inspection chosen in the second combo box; it is kept only so that a reload can clear
        /// its feature cache.
        /// </summary>
        private SectionInspection secondInspection;
        /// <summary>
        /// Inspections of the section as returned by GetInspectionsByGroup, including undated ones;
        /// the combo boxes list only the dated ones in the same order.
        /// </summary>
        List<SectionInspection> inspectionList;
        /// <summary>
        /// Together with originalPosition, records the observation block OnPositionChanged last
        /// reported, so that an event is raised only when the position enters a new block or
        /// switches video.
        /// </summary>
        private bool originalIsGroup;
        /// <summary>
        /// double.MinValue means that no observation position has been reported yet.
        /// </summary>
        private double originalPosition = double.MinValue;
        /// <summary>
        /// Floating window that holds the editor while it is undocked; it is created lazily and
        /// reused until it is disposed.
        /// </summary>
        Form dockForm;
        bool isDockedOut;
        /// <summary>
        /// Splitter distance to restore when the information panel is expanded again.
        /// </summary>
        int videoSpliter;
        /// <summary>
        /// Splitter distance of the tools panel saved before it collapses to the narrow strip.
        /// </summary>
        int toolsSpliter;
        /// <summary>
        /// True when the video splitter is near enough to the bottom edge that the information
        /// panel counts as collapsed.
        /// </summary>
        bool bCollapsed;
        LeftCollapsePanel leftCollapsePanel = new LeftCollapsePanel();
        /// <summary>
        /// Auto highlight and auto zoom flags, each mirrored between a tools-panel button and a
        /// menu item; ShowObservationInMap is called only if at least one is set.
        /// </summary>
        bool isAutoHighlight;
        bool isAutoZoom;
        const int step = 10;
        /// <summary>
        /// Distance window passed to GetObservationsAtPosition when collecting the observations
        /// around a position.
        /// </summary>
        const double tolerance = 2;
        /// <summary>
        /// FID of the last main inspection the user picked, used to select it again when the combo
        /// box is refilled for the same section.
        /// </summary>
        private long lastSelectedInspectionFid;
        /// <summary>
        /// Last reported distance and encoded time code; new damage observations are created at
        /// this spot.
        /// </summary>
        private double currentPosition;
        /// <summary>
        /// Stays "00000000" when the inspection has no film frame data to encode a time from.
        /// </summary>
        private string currentTimeCode;
        /// <summary>
        /// Set when a section is loaded and cleared by OnInspectionChanged; if the change event was
        /// dropped because the form was hidden, VisibleChanged sees the flag and raises
        /// InspectionChanged again.
        /// </summary>
        private bool refreshInspectionEditor;
        /// <summary>
        /// Tab index before the current selection change, used to tell when the user leaves the
        /// video tab.
        /// </summary>
        private int currentSelectedTabIndex;
        /// <summary>
        /// Frame range of the loaded video in player seconds, from CalculateFrameRange; both are 0
        /// when the inspection has no film.
        /// </summary>
        private double startTime;
        private double endTime;
        /// <summary>
        /// True while the player shows the group inspection's video instead of the main
        /// inspection's video.
        /// </summary>
        private bool isGroup;
        /// <summary>
        /// Both semaphores start with two free slots out of two, so at most two callers are inside
        /// at once; callers that find no free slot give up at once instead of queuing.
        /// </summary>
        private readonly Semaphore inspectionEditorReloadSemaphore = new Semaphore(2, 2);
        private readonly Semaphore syncUISemaphore = new Semaphore(2, 2);

        /// <summary>
        /// Registration of the COM message filter for the player's interfaces; disposing it removes
        /// the filter.
        /// </summary>
        private IDisposable messageFilterDisposable;

        /// <param name="owner"></param>
        /// <param name="host"></param>
        /// <param name="helper"></param>
        public InspectionEditor(InspectionEditorControl owner, InspectionEditorDesktop host, InspectionEditorHelper helper)
        {
            // Must come first, because every step below uses controls that it creates.
            InitializeComponent();

            // Every exported WMPLib interface GUID is mapped to ServerCall.IsHandled and handed to the
            // COM message filter. Distinct is needed because ToDictionary throws on a duplicate
            // key.
            var playerGuids = typeof(WindowsMediaPlayer).Assembly.GetExportedTypes()
                .Where(type => type.IsInterface && type.GUID != Guid.Empty)
                .Select(type => type.GUID)
                .Distinct()
                .ToDictionary(guid => guid, guid => ServerCall.IsHandled);
            // The returned handle is kept so that Dispose can remove the filter again.
            this.messageFilterDisposable = MessageFilter.AddComMessageFilter(playerGuids);

            InitButtonImages();

            this.owner = owner;
            this.helper = helper;
            this.host = host;

            // The editor handles its own events too, so each Fire method drives the internal
            // updates as well as any outside listeners, always through InvokeEvent.
            owner.SectionObservationMoved += OnSectionObservationMoved;
            StartPlaying += OnStartPlaying;
            StopPlaying += OnStopPlaying;
            InspectionChanged += OnInspectionChanged;
            PositionChanged += OnPositionChanged;
            SectionObservationChanged += OnSectionObservationChanged;

            inspectionMenuBar.ButtonPin.Click += OnInspectionMenuBarPinClick;
            // Gives the child views a back reference so they can read the current inspection and
            // call the Fire methods.
            panelTools.observationViewControl.InspectionEditor = this;
            panelTools.sideViewControl.InspectionEditor = this;
            playerTracker.InspectionEditor = this;

            owner.SectionChanged += OnSectionChanged;

            // Scales the designer's distance for high DPI and stores it as the restore value for
            // the information-panel toggle.
            splitContainerVideo.SplitterDistance = ControlHiPPIHelper.ReCalcValueUnderHiPPI(splitContainerVideo.SplitterDistance);
            videoSpliter = splitContainerVideo.SplitterDistance;

            panelInfo.panelHeader.btnCollpase.Click += OnCollapse;
            panelTools.header.btnCollpase.Click += OnPanelToolsCollapseClick;
            leftCollapsePanel.btnExpand.Click += OnLeftCollapseExpandClick;

            playerTracker.VideoTimeOut += OnVideoTimeOut;
            videoPicsTab.SelectedIndexChanged += OnVideoPicsTabSelectedIndexChanged;
            panelTools.sideViewControl.ArrowMoved += OnSideViewArrowMoved;
            panelTools.sideViewControl.ObservationWithPictureSelected += OnSideViewObservationWithPictureSelected;

            panelTools.btnAutoHighlight.Click += btnAutoHighlight_Click;
            panelTools.btnAutoZoom.Click += btnAutoZoom_Click;
            panelTools.btnOpenReport.Click += btnOpenReport_Click;
            inspectionMenuBar.miOpenReport.Click += miOpenReport_Click;

            inspectionMenuBar.miCreatePointDamage.Click += miCreatePointDamage_Click;
            inspectionMenuBar.miCreateLateralDamage.Click += miCreateLateralDamage_Click;
            inspectionMenuBar.miCreateLongitudinalDamage.Click += miCreateLongitudinalDamage_Click;
            inspectionMenuBar.miAutoHighlight.Click += miAutoHighlight_Click;
            inspectionMenuBar.miAutoZoom.Click += miAutoZoom_Click;

            // The menu reuses the button handlers, so menu and buttons control the player in the
            // same way.
            inspectionMenuBar.miPlayPause.Click += btnPlay_Click;
            inspectionMenuBar.miStop.Click += btnStop_Click;
            inspectionMenuBar.miFastForward.Click += btnForward_Click;
            inspectionMenuBar.miRewind.Click += btnRewind_Click;
            inspectionMenuBar.miNext.Click += btnNext_Click;
            inspectionMenuBar.miPrevious.Click += btnPrevious_Click;
            inspectionMenuBar.helpToolStripMenuItem.Click += helpToolStripMenuItem_Click;
        }

        /// <summary>
        /// Removes the message filter, then, on an explicit dispose, releases the components and
        /// both semaphores before the base class disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second call from disposing the semaphores again.
            if (!IsDisposed)
            {
                // The filter is removed whether or not disposing is true; the field is cleared
                // before the call so it is disposed only once.
                var messageFilter = this.messageFilterDisposable;
                if (messageFilter != null)
                {
                    this.messageFilterDisposable = null;
                    messageFilter.Dispose();
                }

                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }

                    syncUISemaphore.Dispose();
                    inspectionEditorReloadSemaphore.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Main inspection set by the last handled InspectionChanged or by OnSectionChanged; it may
        /// be null.
        /// </summary>
        public SectionInspection GetCurrentInspection()
        {
            return currentInspection;
        }

        public event EventHandler<InspectionChangedEventArgs> InspectionChanged;
        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler<InspectionChangedEventArgs> SecondInspectionChanged;
        public event EventHandler<EventArgs> InspectionReloaded;
        public event EventHandler<EventArgs> StartPlaying;
        public event EventHandler<EventArgs> StopPlaying;
        public event EventHandler<SectionObservationChangedEventArgs> SectionObservationChanged;

        /// <summary>
        /// Raised by the player state handler and by the child views to start or stop the sync
        /// timer.
        /// </summary>
        public void FireStartPlaying([NotNull] object sender)
        {
            InvokeEvent(StartPlaying, sender, EventArgs.Empty);
        }

        public void FireStopPlaying([NotNull] object sender)
        {
            InvokeEvent(StopPlaying, sender, EventArgs.Empty);
        }

        public void FirePositionChanged([NotNull] object sender, [NotNull] PositionChangedEventArgs e)
        {
            InvokeEvent(PositionChanged, sender, e);
        }

        /// <summary>
        /// Takes a reload slot without waiting, so at most two reloads can be pending at once and
        /// any further requests are dropped. The slot is released in
        /// FireInspectionReloadedInMainThread, including when that method returns early.
        /// </summary>
        public void FireInspectionReloaded([NotNull] object sender)
        {
            // No slot is taken when nobody listens, so this early return needs no release.
            if (InspectionReloaded == null)
            {
                return;
            }

            if (!inspectionEditorReloadSemaphore.WaitOne(0))
            {
                // wait for pending InspectionEditorReloaded UI synchronizations [TFS#76376]
                return;
            }

            if (InvokeRequired)
            {
                // The slot stays taken until the queued call runs on the UI thread.
                BeginInvoke(new GenericDelegate(() => FireInspectionReloadedInMainThread(sender)));
                return;
            }

            FireInspectionReloadedInMainThread(sender);
        }

        /// <summary>
        /// Clears the feature caches of the shown inspections and then calls the listeners, so that
        /// they read fresh observations; the finally block frees the slot taken by
        /// FireInspectionReloaded.
        /// </summary>
        private void FireInspectionReloadedInMainThread([NotNull] object sender)
        {
            try
            {
                var eventHandler = InspectionReloaded;
                // A hidden form skips the refresh, but the finally block still frees the slot.
                if (eventHandler == null
                    || !ParentFormVisible)
                {
                    return;
                }

                // TFS#77895: Filter and sort of list of inspections of section doesn't work correctly.
                // force refresh of inspection observations and filters.
                if (currentInspection != null)
                {
                    // damage points defined by current inspection
                    currentInspection.ClearFeatureCache();

                    // The group inspection holds the observations of the main inspection within
                    // the sequence, so its cache is cleared too.
                    if (currentInspection.GroupInspection != null)
                    {
                        // observations of main inspection in the context of inspection sequence
                        currentInspection.GroupInspection.ClearFeatureCache();
                    }
                }

                if (secondInspection != null)
                {
                    secondInspection.ClearFeatureCache();
                }

                eventHandler(sender, EventArgs.Empty);
            }
            finally
            {
                inspectionEditorReloadSemaphore.Release();
            }
        }

        /// <summary>
        /// These three raisers are internal, unlike the public ones above, and the child views call
        /// them.
        /// </summary>
        internal void FireInspectionChanged([NotNull] object sender, [NotNull] InspectionChangedEventArgs e)
        {
            InvokeEvent(InspectionChanged, sender, e);
        }

        internal void FireSecondInspectionChanged([NotNull] object sender, [NotNull] InspectionChangedEventArgs e)
        {
            InvokeEvent(SecondInspectionChanged, sender, e);
        }

        internal void FireSectionObservationChanged([NotNull] object sender, [NotNull] SectionObservationChangedEventArgs e)
        {
            InvokeEvent(SectionObservationChanged, sender, e);
        }

        /// <summary>
        /// Calls the handler on the UI thread; from another thread the call is queued with
        /// BeginInvoke and does not block. Visibility is checked when the handler is about to run,
        /// so events raised while the form is hidden are dropped, not held back.
        /// </summary>
        private void InvokeEvent<T>([CanBeNull] EventHandler<T> eventHandler, [NotNull] object sender, [NotNull] T eventArgs) where T : EventArgs
        {
            if (eventHandler == null)
            {
                return;
            }

            if (InvokeRequired)
            {
                // The visibility check sits inside the queued action so that it uses the form's
                // state when the action runs, not when it was queued.
                Action action = () =>
                {
                    if (ParentFormVisible)
                    {
                        eventHandler(sender, eventArgs);
                    }
                };

                BeginInvoke(action);
            }
            else
            {
                if (ParentFormVisible)
                {
                    eventHandler(sender, eventArgs);
                }
            }
        }

        /// <summary>
        /// Инициализация содержимого ApiControl.
        /// </summary>
        public ApiControl ApiControl
        {
            get
            {
                return apiControl;
            }

            // Rejects null, then takes the dialog and subscribes to its Closing event and to the
            // observation feature class, so that database changes refresh the editor.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                apiControl = value;
                this.dialog = apiControl.Dialog;
                dialog.Closing += dialog_Closing;

                ////Подписываемся на события, связанные с изменением наблюдения
                FeatureClass sectionObservationFeatureClass = dialog.Connection.FeatureClasses["WW_SECTION_OBSERVE"];
                // If the connection has no such feature class, no change events are wired and the
                // editor only refreshes through its own actions.
                if (sectionObservationFeatureClass != null)
                {
                    sectionObservationFeatureClass.Inserted += SectionObservation_Inserted;
                    sectionObservationFeatureClass.Deleted += SectionObservation_Deleted;
                    sectionObservationFeatureClass.Updated += SectionObservation_Updated;
                }
            }
        }

        /// <summary>
        /// Stops playback and the timer, then waits up to five seconds for each of the two sync
        /// slots, up to ten seconds in all, so that a SyncUI run still in progress can finish
        /// before the dialog closes. The slots taken are released at once, since they only serve to
        /// wait for running syncs.
        /// </summary>
        void dialog_Closing([NotNull] object sender, [NotNull] EventArgs e)
        {
            axWMP.Ctlcontrols.stop();

            // The timer is read into a local and the field is cleared before disposing, so the
            // same timer is not disposed twice.
            var refTimer = timer;
            if (refTimer != null)
            {
                timer = null;
                refTimer.Dispose();
            }

            var waitTime = TimeSpan.FromSeconds(5);

            var occupiedSlotCountByInspectionEditor = 0;

            if (syncUISemaphore.WaitOne(waitTime))
            {
                occupiedSlotCountByInspectionEditor++;
            }

            if (syncUISemaphore.WaitOne(waitTime))
            {
                occupiedSlotCountByInspectionEditor++;
            }

            if (occupiedSlotCountByInspectionEditor > 0)
            {
                // Releases exactly as many slots as were taken: zero, one or two.
                syncUISemaphore.Release(occupiedSlotCountByInspectionEditor);
            }

            if (occupiedSlotCountByInspectionEditor != 2)
            {
                LogManager.GetLogger(GetType()).Debug("Not all syncUISemaphore semaphores could be get.");
            }
        }

        public Autodesk.Map.IM.Forms.Control  Owner
        {
            get
            {
                return  owner;
            }
        }

        public Section Section
        {
            get
            {
                return section;
            }
        }

        public InspectionEditorHelper InspectionEditorHelper
        {
            get
            {
                return helper;
            }
        }

        /// <summary>
        /// False when the control has no parent form or that form is hidden; InvokeEvent and the
        /// reload method use it to drop events.
        /// </summary>
        internal bool ParentFormVisible
        {
            get
            {
                var form = ParentForm;
                return form != null && form.Visible;
            }
        }

        #region Обработчики событий элеметов панели
        /// <summary>
        /// //Обработка событий выбора секции
        /// </summary>
        /// <param name="e"></param>
        void OnSectionChanged(object sender, SectionChangedEventArgs e)
        {
            // Runs for every section change; a null section clears the description text only and
            // leaves the inspection list and combo boxes as they were.
            section = e.newSection;
            panelTools.richTextBox.Text = "";
            if (section != null)
            {
                inspectionList = section.GetInspectionsByGroup();
                var inspectionsPresent = inspectionList.Count > 0;
                // The three damage commands need an inspection to attach to, so they are enabled
                // only when the section has one.
                inspectionMenuBar.miCreateLateralDamage.Enabled = inspectionsPresent;
                inspectionMenuBar.miCreateLongitudinalDamage.Enabled = inspectionsPresent;
                inspectionMenuBar.miCreatePointDamage.Enabled = inspectionsPresent;

                // FillInspectionComboBox normally selects an entry, which raises InspectionChanged
                // and clears this flag. If that event was dropped because the form is hidden, the
                // flag stays set and the first inspection is stored directly, to be announced when
                // the control becomes visible.
                refreshInspectionEditor = true;
                FillInspectionComboBox();
                if (refreshInspectionEditor)
                {
                    currentInspection = inspectionList.FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// //Обработка событий выбора инспекции вручную
        /// </summary>
        /// <param name="e"></param>
        //当用户选择主inspection时，会通过 InspectionChanged(e) 触发页面刷新这个函数
        void OnInspectionChanged(object sender, InspectionChangedEventArgs e)
        {
            // Stops the sync timer first so that no tick reports a position for the inspection
            // being replaced.
            FireStopPlaying(this);
            currentInspection = e.newSectionInspection;
            bool fEnabled = currentInspection != null;

            inspectionMenuBar.miCreateLateralDamage.Enabled = fEnabled;
            inspectionMenuBar.miCreateLongitudinalDamage.Enabled = fEnabled;
            inspectionMenuBar.miCreatePointDamage.Enabled = fEnabled;

            // Resets the observation tracking, so the next position reported in an observation
            // block raises SectionObservationChanged again for the new inspection.
            originalIsGroup = false;
            originalPosition = double.MinValue;

            FillInformationPanel(currentInspection);
            // Loads the video URL and frame range for the new inspection, or clears the player if
            // there is no film.
            SetStartTimeAndEndTime(currentInspection);

            //Покажем только подходящие дефекты
            if (dialog.DetailDialogs.Active != null && string.Compare(dialog.DetailDialogs.Active.FeatureClass.Name, "WW_SECTION_OBSERVE", StringComparison.OrdinalIgnoreCase) == 0)
            {
                string sqlFilter = "";
                if (currentInspection != null)
                {
                    // For inspection FID 12 with group inspection FID 7, the filter becomes
                    // "FID_INSPECTION = 12 or FID_INSPECTION = 7 "; with no inspection it stays
                    // empty.
                    sqlFilter += string.Format("{0} = {1} ", "FID_INSPECTION", currentInspection.FID);
                    if (currentInspection.GroupInspection != null)
                    {
                        sqlFilter += string.Format("or {0} = {1} ", "FID_INSPECTION", currentInspection.GroupInspection.FID);
                    }
                }

                dialog.DetailDialogs.Active.Filter = sqlFilter;
            }

            refreshInspectionEditor = false;
        }

        private void cbxMainInspection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens while no listener exists or the combo box has no selection, such as
            // during Items.Clear.
            if (this.InspectionChanged != null
                    && cbxMainInspection.SelectedIndex >= 0)
            {
                var eventArg = new InspectionChangedEventArgs();
                eventArg.oldSectionInspection = null;

                if (inspectionList != null && inspectionList.Count > 0 && cbxMainInspection.SelectedIndex >= 0)
                {
                    // The combo box holds only dated inspections, in list order, so the index
                    // counts through the same filtered sequence. For a list [A dated, B undated, C
                    // dated], index 1 picks C.
                    eventArg.newSectionInspection = inspectionList.Where(item => item.DateInspection != null).ElementAt(cbxMainInspection.SelectedIndex);
                    // Stored so that refilling the combo box for this section selects the same
                    // inspection again.
                    lastSelectedInspectionFid = ((FeatureItem) eventArg.newSectionInspection).FID;
                }
                else
                {
                    eventArg.newSectionInspection = null;
                }
                
                FireInspectionChanged(this, eventArg);
            }
        }

        private void cbxSecondInspection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SecondInspectionChanged != null
                    && cbxSecondInspection.SelectedIndex >= 0)
            {
                var eventArg = new InspectionChangedEventArgs();
                eventArg.oldSectionInspection = null;

                // Entry 0 is "None", so choosing it reports a null second inspection.
                if (cbxSecondInspection.SelectedIndex == 0 || inspectionList == null || inspectionList.Count == 0)
                {
                    eventArg.newSectionInspection = null;
                }
                else
                {
                    // Entry 0 is the "None" item that FillInspectionComboBox adds, so combo index
                    // n refers to dated inspection n - 1.
                    eventArg.newSectionInspection = inspectionList.Where(item => item.DateInspection != null).ElementAt(cbxSecondInspection.SelectedIndex - 1);
                    // The chosen inspection is kept for FireInspectionReloadedInMainThread, which
                    // clears its cache.
                    secondInspection = eventArg.newSectionInspection;
                }
                
                FireSecondInspectionChanged(this, eventArg);
            }
        }

        /// <summary>
        /// Creates the sync timer only once per playing period; the first tick is due at once and
        /// the next come every 500 ms.
        /// </summary>
        void OnStartPlaying(object sender, EventArgs e)
        {
            if (timer == null)
            {
                timer = new System.Threading.Timer(SyncUI, this, 0, 500);
            }

            // When the event comes from this editor, the player is already playing; another
            // sender, such as a child view, needs the player started.
            if (sender as InspectionEditor != this)
            {
                axWMP.Ctlcontrols.play();
            }
        }

        /// <summary>
        /// Stops the timer, and pauses the player unless the event came from the editor's own
        /// player state change.
        /// </summary>
        void OnStopPlaying(object sender, EventArgs e)
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }

            if (sender as InspectionEditor != this)
            {
                axWMP.Ctlcontrols.pause();
            }
        }

        /// <summary>
        /// Called when playback reaches the end of the frame range; the player is stopped and sent
        /// back to the start of the range.
        /// </summary>
        void OnVideoTimeOut(object sender, EventArgs e)
        {
            axWMP.Ctlcontrols.stop();

            axWMP.Ctlcontrols.currentPosition = startTime;

            //询问是否播放第二段视频
            if (currentInspection != null && currentInspection.GroupInspection != null)
            {
                if (!isGroup)
                {
                    if (MessageBox.Show(Resources.PlaySecondVideo, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        isGroup = true;

                        SetStartTimeAndEndTime(currentInspection.GroupInspection);
                        axWMP.Ctlcontrols.pause();
                    }
                }
                else
                {
                    if (MessageBox.Show(Resources.PlayMainVideo, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        isGroup = false;

                        SetStartTimeAndEndTime(currentInspection);
                        axWMP.Ctlcontrols.pause();
                    }
                }
            }
        }

        /// <summary>
        /// Shows each picture of the selected observation in its own tab after the video tab, which
        /// stays at index 0; picture number n therefore sits at tab index n. Tab pages come from
        /// picTabPages, a pool that grows as needed and is reused from one observation to the next.
        /// </summary>
        void OnSideViewObservationWithPictureSelected(object sender, SectionObservationPictureEventArgs sectionObservationPicArg)
        {
            IDictionary<int, string> observationPictures = sectionObservationPicArg.PictureIndiciesToPaths;
            int numberOfPics = 0;
            if (observationPictures != null)
            {
                //Increase the size of the pictags list if necessary.
                while (picTabPages.Count < observationPictures.Count)
                {
                    TabPage tmpTab = new TabPage();
                    picTabPages.Add(tmpTab);
                }

                // Each step takes the next pooled tab and adds it to the control only if it is not
                // shown yet.
                foreach (var picturePath in observationPictures)
                {
                    numberOfPics++;
                    TabPage curTab = picTabPages[numberOfPics - 1];

                    // With three pictures and only the video tab shown, tabs 1 to 3 are added. If
                    // the next observation has one picture, tab 1 is reused and tabs 3 and 2 are
                    // removed by the loop below.
                    if (numberOfPics > (videoPicsTab.TabPages.Count - 1))
                    {
                        videoPicsTab.TabPages.Add(curTab);
                    }

                    curTab.Text = string.Format(Resources.InspectionEditorPictureTabText, picturePath.Key);
                    SetPictureTabImage(curTab, picturePath.Value);
                }

                //Remove any excess old pictags if we have switched from photo to photo.
                for (int index = videoPicsTab.TabPages.Count - 1; index > numberOfPics; index--)
                {
                    videoPicsTab.TabPages.RemoveAt(index);
                }
            }

            //If there is at least one picture open it (the one for the observation the user just clicked on)
            if (numberOfPics > 0)
            {
                // Selects the first picture tab so that the user sees the picture of the
                // observation just clicked.
                videoPicsTab.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// Leaving the video tab pauses the player and disables its controls; coming back to tab 0
        /// enables them again. Then, if the newly chosen tab failed to load its picture earlier,
        /// loading is tried again.
        /// </summary>
        private void OnVideoPicsTabSelectedIndexChanged(object sender, EventArgs e)
        {
            if (currentSelectedTabIndex == 0)
            {
                //seted axWMP pause
                axWMP.Ctlcontrols.pause();
                btnForward.Enabled = false;
                btnNext.Enabled = false;
                btnPlay.Enabled = false;
                btnPrevious.Enabled = false;
                btnRewind.Enabled = false;
                playerTracker.Enabled = false;
            }
            if (videoPicsTab.SelectedIndex == 0)
            {
                btnForward.Enabled = true;
                btnNext.Enabled = true;
                btnPlay.Enabled = true;
                btnPrevious.Enabled = true;
                btnRewind.Enabled = true;
                playerTracker.Enabled = true;

            }

            currentSelectedTabIndex = videoPicsTab.SelectedIndex;
            // -1 means that no tab is selected, so there is no picture to load.
            if (currentSelectedTabIndex == -1)
            {
                return;
            }

            // SetPictureTabImage leaves the path in Tag only when loading failed; after a
            // successful load Tag is empty, so this retry is skipped.
            string imageURL = videoPicsTab.SelectedTab.Tag as string;
            if (!string.IsNullOrEmpty(imageURL) && this.InspectionEditorHelper.CheckMediaURLValid(ref imageURL, true))
            {
                SetPictureTabImage(videoPicsTab.SelectedTab, imageURL);
            }
        }

        /// <summary>
        /// Moves the player to the time that matches the distance the user dragged to in the side
        /// view. The video is switched first if the arrow belongs to the other inspection of the
        /// group.
        /// </summary>
        void OnSideViewArrowMoved(object sender, SideViewArrowMovedEventArgs e)
        {
            SectionInspection inspection = e.isGroupInspection ? currentInspection.GroupInspection : currentInspection;
            if (isGroup != e.isGroupInspection)
            {
                isGroup = e.isGroupInspection;
                SetStartTimeAndEndTime(inspection);
            }

            // The time is clamped to the media length, so dragging beyond the recorded video shows
            // the last frame.
            double time = helper.GetTimeByPosition(inspection, e.newPosition);
            if (axWMP.Ctlcontrols.currentItem != null)
            {
                if (time <= axWMP.Ctlcontrols.currentItem.duration)
                {
                    axWMP.Ctlcontrols.currentPosition = time;
                }
                else
                {
                    axWMP.Ctlcontrols.currentPosition = axWMP.Ctlcontrols.currentItem.duration;
                }
            }

            // While playing, the next timer tick reports the position, so the event is raised here
            // only when the player is not playing.
            if (axWMP.playState != WMPLib.WMPPlayState.wmppsPlaying)
            {
                PositionChangedEventArgs positionChangedEventArgs = new PositionChangedEventArgs();
                positionChangedEventArgs.isGroupInspection = e.isGroupInspection;
                positionChangedEventArgs.newPosition = e.newPosition;
                positionChangedEventArgs.oldPosition = e.oldPosition;
                FirePositionChanged(this, positionChangedEventArgs);
            }
        }

        /// <summary>
        /// Updates the stored position and time code, then raises SectionObservationChanged only
        /// when the position switches video or leaves the observation block reported last.
        /// </summary>
        void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            SectionInspection inspection = e.isGroupInspection ? currentInspection.GroupInspection : currentInspection;
            if (inspection == null)
            {
                return;
            }
            currentPosition = e.newPosition;
            currentTimeCode = "00000000";
            if (inspection.Film != null && inspection.Film.FilmFrame != null)
            {
                double time = helper.GetTimeByPosition(inspection, e.newPosition);
                // A missing video reference is treated as TimeCode and a missing frame rate as 0.
                currentTimeCode = helper.EncodeTime(time, inspection.VideoReference ?? VideoReference.TimeCode, inspection.Film.FilmFrame.Fps ?? 0L);
            }
            // On a switch between the main and the group video, the observations near the new
            // position are reported at once, and the first one's position becomes the remembered
            // block.
            if (e.isGroupInspection != originalIsGroup)
            {
                SectionObservationChangedEventArgs args = new SectionObservationChangedEventArgs();
                args.obsList = helper.GetObservationsAtPosition(inspection, e.newPosition, tolerance);
                originalIsGroup = e.isGroupInspection;
                if (args.obsList != null && args.obsList.Count > 0)
                {
                    this.originalPosition = args.obsList[0].Position ?? double.MinValue;
                }
                else
                {
                    originalPosition = double.MinValue;
                }
                FireSectionObservationChanged(this, args);
                return;
            }
            // Walks the observations in list order; with positions in ascending order, currentObs
            // becomes the last one at or before the new position and nextObs the first one after
            // it. An observation without a position counts as being at or before any position.
            SectionObservation currentObs = null;
            SectionObservation nextObs = null;
            foreach (SectionObservation obs in inspection.SortedSectionObservations)
            {
                if (e.newPosition >= (obs.Position ?? double.MinValue))
                {
                    currentObs = obs;
                    continue;
                }
                else if (e.newPosition <= (obs.Position ?? double.MaxValue))
                {
                    nextObs = obs;
                    break;
                }
            }
            // A NaN position, which SyncUI reports outside the frame range, matches neither branch
            // above, so start and end stay at their extremes and no event follows.
            double start = (currentObs == null) ? double.MinValue : (currentObs.Position ?? double.MinValue);
            double end = (nextObs == null) ? double.MaxValue : (nextObs.Position ?? double.MaxValue);
            // With observations at 2.0 m and 5.5 m and a remembered position of 2.0, a move to 3.1
            // m stays inside [2.0, 5.5) and raises nothing; a move to 6.0 m starts the block at
            // 5.5, which is reported.
            if (originalPosition < start || originalPosition >= end)
            {
                originalPosition = start;
                SectionObservationChangedEventArgs args = new SectionObservationChangedEventArgs();
                args.obsList = helper.GetObservationsAtPosition(inspection, this.originalPosition, tolerance);
                FireSectionObservationChanged(this, args);
            }
        }

        /// <summary>
        /// Shows the observations as text and, if auto highlight or auto zoom is on, passes them to
        /// the map with the two flags.
        /// </summary>
        void OnSectionObservationChanged(object sender, SectionObservationChangedEventArgs e)
        {
            FillDescriptionPanel(e.obsList);
            if (isAutoHighlight || isAutoZoom)
            {
                //自动上图
                helper.ShowObservationInMap(e.obsList, isAutoHighlight, isAutoZoom);
            }
        }

        /// <summary>
        /// The button and the menu item each copy their state to the other, so both stay in step.
        /// </summary>
        void btnAutoZoom_Click(object sender, EventArgs e)
        {
            isAutoZoom = panelTools.btnAutoZoom.Checked;
            inspectionMenuBar.miAutoZoom.Checked = isAutoZoom;
        }

        void btnAutoHighlight_Click(object sender, EventArgs e)
        {
            isAutoHighlight = panelTools.btnAutoHighlight.Checked;
            inspectionMenuBar.miAutoHighlight.Checked = isAutoHighlight;
        }

        void btnOpenReport_Click(object sender, EventArgs e)
        {
            helper.OpenInspectionReport();
        }

        //定位观测到的位置
        void OnSectionObservationMoved(object sender, SectionObservationMovedEventArgs e)
        {
            // Seeks the player to an observation selected elsewhere. Observations without a
            // position are ignored.
            if (e.observation != null)
            {
                if (e.observation.Position.HasValue)
                {
                    SectionInspection inspection = e.isGroupInspection ? currentInspection.GroupInspection : currentInspection;
                    if (isGroup != e.isGroupInspection)
                    {
                        isGroup = e.isGroupInspection;
                        SetStartTimeAndEndTime(inspection);
                    }

                    // If the film has no frame rate, 25 frames per second is used; a missing video
                    // reference is read as Frame here.
                    long fps = 25;
                    if (inspection.Film != null && inspection.Film.FilmFrame != null)
                    {
                        fps = inspection.Film.FilmFrame.Fps ?? 25L;
                    }

                    var time = helper.DecodeTime(e.observation, inspection.VideoReference ?? VideoReference.Frame, fps);
                    axWMP.Ctlcontrols.currentPosition = time;

                    // As in OnSideViewArrowMoved, a paused or stopped player gets the position
                    // reported directly, because no timer tick will do it.
                    if (axWMP.playState != WMPLib.WMPPlayState.wmppsPlaying)
                    {
                        PositionChangedEventArgs positionChangedEventArgs = new PositionChangedEventArgs();
                        positionChangedEventArgs.isGroupInspection = e.isGroupInspection;
                        positionChangedEventArgs.newPosition = e.observation.Position.Value;
                        FirePositionChanged(this, positionChangedEventArgs);
                    }
                }
            }
        }
        #endregion

        #region 对界面事件的响应

        ///Visible属性发生改变时，刷新界面
        private void InspectionEditor_VisibleChanged(object sender, EventArgs e)
        {
            // Refreshes the editor each time it becomes visible, and raises InspectionChanged for
            // a section change that arrived while it was hidden.
            if (Visible)
            {
                FireInspectionReloaded(this);
                if (refreshInspectionEditor)
                {
                    var eventArg = new InspectionChangedEventArgs();
                    eventArg.oldSectionInspection = null;
                    eventArg.newSectionInspection = currentInspection;
                    FireInspectionChanged(this, eventArg);
                }
            }
        }

        void btnStop_Click(object sender, EventArgs e)
        {
            axWMP.Ctlcontrols.stop();
            FireStopPlaying(this);
        }

        /// <summary>
        /// Toggles between playing and paused; the player's state change event then updates the
        /// timer and the icon.
        /// </summary>
        void btnPlay_Click(object sender, EventArgs e)
        {
            if (axWMP.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                axWMP.Ctlcontrols.pause();
            }
            else
            {
                axWMP.Ctlcontrols.play();
            }
        }

        /// <summary>
        /// Steps back by ten frames and syncs the views at once; the player is paused first, so the
        /// timer does not move the position again.
        /// </summary>
        void btnPrevious_Click(object sender, EventArgs e)
        {
            SectionInspection inspection = isGroup ? currentInspection.GroupInspection : currentInspection;
            if (inspection != null && axWMP.currentMedia != null)
            {
                double steptime = GetSteptime(inspection);
                axWMP.Ctlcontrols.pause();
                axWMP.Ctlcontrols.currentPosition -= steptime;
                // Called directly on the UI thread; it takes one of the two sync slots, as the
                // timer does.
                SyncUI(this);
            }
        }

        void btnNext_Click(object sender, EventArgs e)
        {
            SectionInspection inspection = isGroup ? currentInspection.GroupInspection : currentInspection;
            if (inspection != null && axWMP.currentMedia != null)
            {
                double steptime = GetSteptime(inspection);
                axWMP.Ctlcontrols.pause();
                axWMP.Ctlcontrols.currentPosition += steptime;
                SyncUI(this);
            }
        }

        /// <summary>
        /// Returns the length of ten frames in seconds: at the default 25 fps this is 10 / 25 = 0.4
        /// s, and at 30 fps it is about 0.333 s.
        /// </summary>
        static double GetSteptime([NotNull] SectionInspection inspection)
        {
            double fps = 25;
            if (inspection.Film != null)
            {
                var filmFrame = inspection.Film.FilmFrame;
                if (filmFrame != null)
                {
                    if (filmFrame.Fps != null)
                    {
                        fps = filmFrame.Fps.Value;
                    }
                }
            }

            var steptime = 10 / fps;
            return steptime;
        }

        /// <summary>
        /// Menu commands only; the buttons scan while held down through the MouseDown and MouseUp
        /// handlers below.
        /// </summary>
        void btnRewind_Click(object sender, EventArgs e)
        {
            if (axWMP.Ctlcontrols.isAvailable["fastReverse"])
            {
                axWMP.Ctlcontrols.fastReverse();
            }
        }

        void btnForward_Click(object sender, EventArgs e)
        {
            if (axWMP.Ctlcontrols.isAvailable["fastForward"])
            {
                axWMP.Ctlcontrols.fastForward();
            }
        }

        /// <summary>
        /// Pressing starts fast forward and releasing goes back to normal play, so the button works
        /// as press and hold.
        /// </summary>
        void btnForward_MouseDown(object sender, MouseEventArgs e)
        {
            if (axWMP.Ctlcontrols.isAvailable["fastForward"])
            {
                axWMP.Ctlcontrols.fastForward();
            }
        }

        void btnForward_MouseUp(object sender, MouseEventArgs e)
        {
            if (axWMP.Ctlcontrols.isAvailable["fastForward"])
            {
                axWMP.Ctlcontrols.play();
            }
        }

        void btnRewind_MouseDown(object sender, MouseEventArgs e)
        {
            if (axWMP.Ctlcontrols.isAvailable["fastReverse"])
            {
                axWMP.Ctlcontrols.fastReverse();
            }
        }

        void btnRewind_MouseUp(object sender, MouseEventArgs e)
        {
            if (axWMP.Ctlcontrols.isAvailable["fastReverse"])
            {
                axWMP.Ctlcontrols.play();
            }
        }

        /// <summary>
        /// The state numbers follow the player's state codes, as marked in each case. Stopped and
        /// Paused stop the sync timer, and Playing and ScanForward start it. The play button shows
        /// the ButtonClose icon only while playing.
        /// </summary>
        private void axWMP_PlayStateChange(object sender, _WMPOCXEvents_PlayStateChangeEvent e)
        {
            switch (e.newState)
            {
                case 1:
                    ///Stopped
                    FireStopPlaying(this);
                    btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
                    // A stopped player goes back to the start of the frame range, not to the start
                    // of the file.
                    axWMP.Ctlcontrols.currentPosition = startTime;
                    break;
                case 2:
                    ///Paused
                    FireStopPlaying(this);
                    btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
                    break;
                case 3:
                    ///Playing
                    FireStartPlaying(this);
                    btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.ButtonClose);
                    break;
                case 4:
                    ///ScanForward
                    FireStartPlaying(this);
                    btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
                    break;
                default:
                    btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
                    break;
            }
        }

        /// <summary>
        /// When media has opened, the rewind and fast-forward controls are enabled only if the
        /// loaded media supports scanning that way.
        /// </summary>
        private void axWMP_OpenStateChange(object sender, _WMPOCXEvents_OpenStateChangeEvent e)
        {
            switch (e.newState)
            {
                case 13:
                    //Media opened
                    if (axWMP.Ctlcontrols.isAvailable["fastReverse"])
                    {
                        btnRewind.Enabled = true;
                        inspectionMenuBar.miRewind.Enabled = true;
                    }
                    else
                    {
                        btnRewind.Enabled = false;
                        inspectionMenuBar.miRewind.Enabled = false;
                    }
                    if (axWMP.Ctlcontrols.isAvailable["fastForward"])
                    {
                        btnForward.Enabled = true;
                        inspectionMenuBar.miFastForward.Enabled = true;

                    }
                    else
                    {
                        btnForward.Enabled = false;
                        inspectionMenuBar.miFastForward.Enabled = false;
                    }
                    break;
                default:
                    break;
            }
        }

        private void btnPlay_MouseMove(object sender, MouseEventArgs e)
        {
            if (axWMP.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.ButtonClose);
            }
            else
            {
                btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
            }
        }

        private void btnPlay_MouseEnter(object sender, EventArgs e)
        {
            if (axWMP.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.ButtonClose);
                toolTipWMP.SetToolTip(btnPlay, Resources.TooltipStop);
            }
            else
            {
                btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
                toolTipWMP.SetToolTip(btnPlay, Resources.TooltipPlay);
            }
        }

        private void btnPlay_MouseLeave(object sender, EventArgs e)
        {
            if (axWMP.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.ButtonClose);
            }
            else
            {
                btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
            }
        }

        private void btnNext_MouseEnter(object sender, EventArgs e)
        {
            btnNext.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveNext);
            toolTipWMP.SetToolTip(btnNext, Resources.TooltipNext);
        }

        private void btnNext_MouseLeave(object sender, EventArgs e)
        {
            btnNext.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveNext);
        }

        private void btnForward_MouseLeave(object sender, EventArgs e)
        {
            btnForward.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveLast);
        }

        private void btnForward_MouseEnter(object sender, EventArgs e)
        {
            btnForward.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveLast);
            toolTipWMP.SetToolTip(btnForward, Resources.TooltipForward);
        }
        private void btnPrevious_MouseEnter(object sender, EventArgs e)
        {
            btnPrevious.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MovePrevious);
            toolTipWMP.SetToolTip(btnPrevious, Resources.TooltipPrevious);
        }

        private void btnPrevious_MouseLeave(object sender, EventArgs e)
        {
            btnPrevious.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MovePrevious);
        }

        private void btnRewind_MouseEnter(object sender, EventArgs e)
        {
            btnRewind.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveFirst);
            toolTipWMP.SetToolTip(btnRewind, Resources.TooltipRewind);
        }

        private void btnRewind_MouseLeave(object sender, EventArgs e)
        {
            btnRewind.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveFirst);
        }
        #endregion

        #region Dock或Undock
        /// <summary>
        /// dock或undock
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInspectionMenuBarPinClick(object sender, EventArgs e)
        {
            // Moves the editor into a floating form if it is docked in its host; otherwise it goes
            // back into the host and the form is hidden for later reuse.
            if (!isDockedOut && this.Parent is InspectionEditorDesktop)
            {
                host.Controls.Remove(this);

                // A disposed form cannot be shown again, so a new one is built with the editor's
                // current size.
                if (dockForm == null || dockForm.IsDisposed)
                {
                    dockForm = new Form();
                    dockForm.Width = this.Width;
                    dockForm.Height = this.Height;
                    dockForm.Icon = SharedResources.Icons.GetWindowIcon(SharedResources.IconNames.Dialog);
                    dockForm.Text = Resources.InspectionEditorFormName;
                    dockForm.LocationChanged += OndockFormLocationChanged;
                    dockForm.FormClosing += OndockFormClosing;

                    var document = dialog.Document;
                    // Closes the floating form when the document unloads; the handler is removed
                    // once the form has closed, so the document keeps no reference to the closed
                    // form.
                    EventHandler closeDockForm = (object snd, EventArgs ev) =>
                    {
                        dockForm.Close();
                    };

                    document.Unload += closeDockForm;

                    dockForm.FormClosed += (object snd, FormClosedEventArgs ev) =>
                    {
                        document.Unload -= closeDockForm;
                    };
                }

                // Docking Fill lets the editor follow the floating form's size.
                dockForm.Controls.Add(this);
                this.Dock = DockStyle.Fill;
                dockForm.Show();
                inspectionMenuBar.ButtonPin.Checked = true;
                isDockedOut = true;
            }
            else
            {
                // Re-docking hides the floating form instead of closing it, so the next undock can
                // reuse it.
                dockForm.Controls.Remove(this);
                isDockedOut = false;
                this.Dock = DockStyle.Fill;
                host.Controls.Add(this);
                inspectionMenuBar.ButtonPin.Checked = true;
                dockForm.Hide();
            }
        }

        /// <summary>
        /// Repaints the player when the floating form moves.
        /// </summary>
        private void OndockFormLocationChanged(object sender, EventArgs e)
        {
            if (isDockedOut)
            {
                axWMP.Invalidate();
            }
        }

        /// <summary>
        /// 关闭非模态窗口，dock回去
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OndockFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (isDockedOut)
            {
                dockForm.Controls.Remove(this);
                isDockedOut = false;
                this.Dock = DockStyle.Fill;
                host.Controls.Add(this);
                inspectionMenuBar.ButtonPin.Checked = true;
            }
        }
        #endregion

        #region 收缩和展开观测面板

        /// <summary>
        /// 上拉或下拉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitContainerVideo_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            int borderOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(splitContainerVideo.Panel2MinSize) + splitContainerVideo.SplitterWidth;
            if (splitContainerVideo.SplitterDistance < splitContainerVideo.Height - borderOffset)
            {
                videoSpliter = splitContainerVideo.SplitterDistance;
                bCollapsed = false;
                panelInfo.panelHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.ExpanderCollapse);
            }
            else
            {
                bCollapsed = true;
                panelInfo.panelHeader.btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.ExpanderExpand);
            }
        }

        /// <summary>
        /// 展开或收缩观测面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCollapse(object sender, EventArgs e)
        {
            if (!bCollapsed)
            {
                int tmp = splitContainerVideo.SplitterDistance;
                splitContainerVideo.SplitterDistance = splitContainerVideo.Height - ControlHiPPIHelper.ReCalcValueUnderHiPPI(splitContainerVideo.Panel2MinSize) - splitContainerVideo.SplitterWidth;
                // Saved after the assignment so that it holds the distance from before the
                // collapse.
                videoSpliter = tmp;
            }
            else
            {
                splitContainerVideo.SplitterDistance = videoSpliter;
            }
        }
        #endregion

        #region 收缩和展开panelTools
        /// <summary>
        /// 可视化面板过渡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLeftCollapseExpandClick(object sender, EventArgs e)
        {
            splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();

            splitContainerMain.SplitterDistance = toolsSpliter;

            splitContainerMain.Panel1.Controls.Remove(leftCollapsePanel);
            panelTools.Dock = DockStyle.Fill;
            splitContainerMain.Panel1.Controls.Add(panelTools);
            panelTools.Invalidate();

            splitContainerMain.IsSplitterFixed = false;
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 可视化面板收缩
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPanelToolsCollapseClick(object sender, EventArgs e)
        {
            splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();

            toolsSpliter = splitContainerMain.SplitterDistance;

            splitContainerMain.Panel1.Controls.Remove(panelTools);
            splitContainerMain.Panel1.Controls.Add(leftCollapsePanel);
            leftCollapsePanel.Dock = DockStyle.Fill;
            splitContainerMain.SplitterDistance =ControlHiPPIHelper.ReCalcValueUnderHiPPI( splitContainerMain.Panel1MinSize) ;
            splitContainerMain.IsSplitterFixed = true;
            
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region 对视频播放控制面板的响应

        /// <summary>
        /// Pauses the player so that the stored position and time code match what the user sees,
        /// then asks for the damage length, offering 0 to the inspection length (0 if unknown).
        /// </summary>
        void miCreateLongitudinalDamage_Click(object sender, EventArgs e)
        {
            axWMP.Ctlcontrols.pause();

            CreateLongitudinalObservationForm form = new CreateLongitudinalObservationForm(0, currentInspection.LengthOfInspection??0);
            DialogResult result = form.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // The observation is created at the last reported position and time code; a reload
                // follows so that all views show it.
                helper.CreateObservation(section.FID, currentTimeCode, currentInspection.FID, ObservationType.LongitudinalDamageStart, currentPosition, 0L, 0L, form.Length);
                FireInspectionReloaded(this);
            }
        }

        void miCreateLateralDamage_Click(object sender, EventArgs e)
        {
            axWMP.Ctlcontrols.pause();

            // Lateral and point damages are created at once, with length 0 and no dialog.
            helper.CreateObservation(section.FID, currentTimeCode, currentInspection.FID, ObservationType.LateralDamage, currentPosition, 0L, 0L, 0.0);
            FireInspectionReloaded(this);
        }

        void miCreatePointDamage_Click(object sender, EventArgs e)
        {
            axWMP.Ctlcontrols.pause();

            helper.CreateObservation(section.FID, currentTimeCode, currentInspection.FID, ObservationType.PointDamage, currentPosition, 0L, 0L, 0.0);
            FireInspectionReloaded(this);
        }

        void miAutoZoom_Click(object sender, EventArgs e)
        {
            isAutoZoom = inspectionMenuBar.miAutoZoom.Checked;
            panelTools.btnAutoZoom.Checked = isAutoZoom;
        }

        void miAutoHighlight_Click(object sender, EventArgs e)
        {
            isAutoHighlight = inspectionMenuBar.miAutoHighlight.Checked;
            panelTools.btnAutoHighlight.Checked = isAutoHighlight;
        }

        void miOpenReport_Click(object sender, EventArgs e)
        {
            helper.OpenInspectionReport();
        }

        /// <summary>
        /// Opens the desktop help topic for this form.
        /// </summary>
        void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(Resources.help_InspectionEditorForm);
        }

        #endregion

        #region 对底层数据改变的响应
        /// <summary>
        /// Inserts and updates pass the changed feature; a delete gives only its FID, so null is
        /// passed and the section check below is skipped.
        /// </summary>
        private void SectionObservation_Inserted(object sender,Autodesk.Map.IM.Events.FeatureEventArgs e)
        {
            SectionObservationFeatureChanged(new SectionObservation(e.Feature), sender);
        }

        private void SectionObservation_Updated(object sender, FeatureEventArgs e)
        {
            SectionObservationFeatureChanged(new SectionObservation(e.Feature), sender);
        }

        private void SectionObservation_Deleted(object sender, FidEventArgs e)
        {
            SectionObservationFeatureChanged(null, sender);
        }

        private void SectionObservationFeatureChanged(SectionObservation observation, object sender)
        {
            // Nothing is refreshed when the dialog has no current record or the editor is hidden.
            if (!dialog.Record.Available || !Visible)
            {
                return;
            }
            // Changes to observations of other sections are ignored; deletions always lead to a
            // reload here, because their section is not known.
            if (observation != null && !(observation.SectionFID == dialog.Record.Fid()))
            {
                return;
            }

            FireInspectionReloaded(sender);
        }
        #endregion

        /// <summary>
        /// Sets the starting icon of each player button, scaled for high DPI.
        /// </summary>
        private void InitButtonImages()
        {
            btnForward.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveLast);
            btnRewind.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveFirst);
            btnNext.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MoveNext);
            btnPlay.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.Right);
            btnPrevious.BackgroundImage = ControlHiPPIHelper.ReSizeImageUnderHiPPI(SharedResources.IconAsImage.MovePrevious);
        }

        /// <summary>
        /// Refills both combo boxes from the dated inspections of the section; clearing the items
        /// resets their selection. The second combo box gets "None" first, so its index is one
        /// ahead of the main one.
        /// </summary>
        private void FillInspectionComboBox()
        {
            cbxMainInspection.Items.Clear();
            cbxSecondInspection.Items.Clear();
            cbxMainInspection.Text = "";
            cbxSecondInspection.Text = "";
            cbxSecondInspection.Items.Add(Resources.None);

            if (section != null && inspectionList != null && inspectionList.Count > 0)
            {
                foreach (SectionInspection item in inspectionList)
                {
                    if (item.DateInspection != null)
                    {
                        cbxMainInspection.Items.Add(item.DateInspection.Value.ToShortDateString());
                        cbxSecondInspection.Items.Add(item.DateInspection.Value.ToShortDateString());
                        // Selecting the previously chosen inspection raises SelectedIndexChanged
                        // at once, which announces that inspection.
                        if (lastSelectedInspectionFid == ((FeatureItem) item).FID)
                        {
                            cbxMainInspection.SelectedItem = item.DateInspection.Value.ToShortDateString();
                        }
                    }
                }
            }

            if (cbxMainInspection.Items.Count > 0)
            {
                // If nothing was restored, the first date is selected; when the restored entry is
                // already index 0, the assignment changes nothing and raises no second event.
                if (cbxMainInspection.SelectedIndex <= 0)
                {
                    cbxMainInspection.SelectedIndex = 0;
                }
            }
            else
            {
                //没有观测
                InspectionChangedEventArgs e = new InspectionChangedEventArgs();
                e.newSectionInspection = null;
                e.oldSectionInspection = null;
                FireInspectionChanged(this, e);
            }

            // Resetting to "None" reports a null second inspection to listeners.
            cbxSecondInspection.SelectedIndex = 0;
        }

        /// <summary>
        /// Loads the video of the given inspection and its frame range, then seeks to the start;
        /// with no film or an invalid URL the player is cleared, the controls are disabled and the
        /// message bar is shown.
        /// </summary>
        private void SetStartTimeAndEndTime(SectionInspection inspection)
        {
            if (inspection != null && inspection.Film != null)
            {
                // CalculateFrameRange fills startTime and endTime even when the video URL turns
                // out to be invalid, so the tracker still shows that range.
                this.InspectionEditorHelper.CalculateFrameRange(inspection, out startTime, out endTime);

                string url;
                if (helper.CheckVideoUrlValid(inspection, out url, true))
                {
                    axWMP.URL = url;
                    SetVideoControlButtonState(true);
                    HideMessageBar();
                }
                else
                {
                    axWMP.URL = "";
                    axWMP.currentPlaylist.clear();
                    SetVideoControlButtonState(false);
                    ShowMessageBar(Resources.NoVideoFound);
                }
                axWMP.Ctlcontrols.currentPosition = startTime;
            }
            else
            {
                axWMP.URL = "";
                axWMP.currentPlaylist.clear();
                // Without a film the range collapses to 0..0, which makes SyncUI report NaN for
                // any player time other than 0.
                startTime = endTime = 0;
                SetVideoControlButtonState(false);
                ShowMessageBar(Resources.NoVideoFound);
            }
            // The tracker receives the range in every case, so its scale always matches the loaded
            // video.
            playerTracker.StartTime = startTime;
            playerTracker.EndTime = endTime;
        }

        /// <summary>
        /// Timer callback, also called directly by the frame-step buttons. If both slots are busy,
        /// the call is skipped instead of queued, so slow UI work cannot pile up ticks.
        /// </summary>
        void SyncUI([NotNull] object state)
        {
            if (!syncUISemaphore.WaitOne(0))
            {
                // synchronization ongoing
                return;
            }

            try
            {
                if (InvokeRequired)
                {
                    // BeginInvoke followed by EndInvoke blocks the timer thread until the UI work
                    // is done, so the slot stays taken for the whole sync and dialog_Closing can
                    // wait for it.
                    var asyncResult = BeginInvoke(new Action(this.SyncUIMainThread));
                    this.EndInvoke(asyncResult);
                }
                else
                {
                    this.SyncUIMainThread();
                }
            }
            finally
            {
                syncUISemaphore.Release();
            }
        }

        /// <summary>
        /// Turns the player time into a distance along the section in three stages: correct the
        /// player time to a reference time, find the observations around that time, and interpolate
        /// between their positions.
        /// </summary>
        private void SyncUIMainThread()
        {
            if (InvokeRequired)
            {
                throw new InvalidOperationException("Do not call SyncUIMainThread from another thread than the main UI thread.");
            }

            // Uses the group video when isGroup is set, and stops if there is no such inspection
            // or no loaded media.
            SectionInspection inspection = isGroup ? currentInspection.GroupInspection : currentInspection;
            if (inspection == null)
            {
                return;
            }

            if (axWMP.currentMedia == null)
            {
                return;
            }

            var videoRef = inspection.VideoReference ?? VideoReference.TimeCode;

            long fps = 25;
            if (inspection.Film != null && inspection.Film.FilmFrame != null)
            {
                fps = inspection.Film.FilmFrame.Fps ?? 25L;
            }

            PositionChangedEventArgs eventArg = new PositionChangedEventArgs();
            eventArg.isGroupInspection = isGroup;
            var currentTime = axWMP.Ctlcontrols.currentPosition;
            var lastTime = currentTime;
            // Outside the frame range the position is reported as NaN.
            if (currentTime < startTime || currentTime > endTime)
            {
                eventArg.newPosition = double.NaN;
            }
            else
            {
                // With NoVideoReference the player time is used as it is; otherwise it is
                // corrected by the first method that has enough data.
                if (inspection.VideoReference == null || inspection.VideoReference.Value != VideoReference.NoVideoReference)
                {
                    // Film offsets map player frames to time-code frames piecewise linearly. At 25
                    // fps, a time of 10 s is frame 250; between offsets (200, 1200) and (300,
                    // 1310) it becomes 1200 + 110 * 50 / 100 = 1255, which is 50.2 s.
                    if (inspection.Film != null && inspection.Film.SortedFilmOffsets.Count > 1)
                    {
                        double lastMpegTime = 0;
                        double nextMpegTime = 0;
                        double lastTcTime = 0;
                        double nextTcTime = 0;
                        foreach (FilmOffset offset in inspection.Film.SortedFilmOffsets)
                        {
                            if (offset.MpegFrameNo != null && offset.TcFrameNo != null)
                            {
                                if (currentTime * fps > offset.MpegFrameNo.Value)
                                {
                                    lastMpegTime = offset.MpegFrameNo.Value;
                                    lastTcTime = offset.TcFrameNo.Value;
                                }
                                else
                                {
                                    nextMpegTime = offset.MpegFrameNo.Value;
                                    nextTcTime = offset.TcFrameNo.Value;
                                    break;
                                }
                            }
                        }
                        lastTime = (lastTcTime + (nextTcTime - lastTcTime) * (currentTime * fps - lastMpegTime) / (nextMpegTime - lastMpegTime)) / fps;
                    }
                    else if (inspection.SortedSectionObservations.Count > 1)
                    {
                        // Without offsets, the frame range is stretched linearly onto the span
                        // from the first to the last observation time. With range 5..105 s,
                        // observations at 20 s and 220 s and a player time of 55 s, the result is
                        // 20 + 200 * 50 / 100 = 120 s.
                        var firstTime = helper.DecodeTime(inspection.SortedSectionObservations[0], videoRef, fps);
                        var lastTime2 = helper.DecodeTime(inspection.SortedSectionObservations[inspection.SortedSectionObservations.Count - 1], videoRef, fps);
                        lastTime = firstTime + (lastTime2 - firstTime) * (currentTime - startTime) / (endTime - startTime);
                    }
                    else if (inspection.SortedSectionObservations.Count > 0)
                    {
                        // With a single observation, the player time is only shifted so that the
                        // start of the range lines up with that observation's time.
                        var observation = inspection.SortedSectionObservations[0];
                        lastTime = helper.DecodeTime(observation, videoRef, fps) + currentTime - startTime;
                    }
                }

                SectionObservation currentObs = null;
                SectionObservation nextObs = null;
                // Finds the last observation at or before the corrected time and the first one
                // after it, using the decoded observation times.
                foreach (var obs in inspection.SortedSectionObservations)
                {
                    double time = helper.DecodeTime(obs, videoRef, fps);
                    if (time <= lastTime)
                    {
                        currentObs = obs;
                    }
                    else if (time > lastTime)
                    {
                        nextObs = obs;
                        break;
                    }
                }

                // Without an earlier observation, interpolation starts at 0 m at startTime;
                // without a later one, it ends at the inspection length (0 if unknown) at endTime.
                double lastPos = currentObs == null ? 0 : (currentObs.Position ?? double.NaN);
                var lastVideo = currentObs == null ? startTime : helper.DecodeTime(currentObs, videoRef, fps);
                double nextPos = nextObs == null ? inspection.LengthOfInspection ?? 0 : (nextObs.Position ?? double.NaN);
                double nextVideo = nextObs == null ? endTime : helper.DecodeTime(nextObs, videoRef, fps);

                // Between an observation at 10 m and 100 s and one at 30 m and 200 s, a time of
                // 150 s gives 10 + 0.5 * 20 = 20 m.
                eventArg.newPosition = lastPos + (lastTime - lastVideo) / (nextVideo - lastVideo) * (nextPos - lastPos);
            }
            FirePositionChanged(this, eventArg);
        }

        /// <summary>
        /// Fills the date, remarks, dimension and material labels; missing values become empty
        /// text, and a null inspection clears all four labels.
        /// </summary>
        private void FillInformationPanel(SectionInspection inspection)
        {
            if (inspection != null)
            {
                panelInfo.lblDate.Text = inspection.DateInspection?.ToShortDateString() ?? string.Empty;
                panelInfo.lblDescription.Text = inspection.Remarks;
                if (section != null)
                {
                    panelInfo.lblDimension.Text = section.Dimension1?.ToString() ?? string.Empty;
                    if (section.MaterialID != null)
                    {
                        // The material ID is looked up in the material domain of the connection to
                        // show its text.
                        Domain domain = dialog.Document.Connection.Domains["WW_MATERIAL_TBD"];
                        panelInfo.lblMaterial.Text = domain.Entries[section.MaterialID.Value].Value;
                    }
                    else
                    {
                        panelInfo.lblMaterial.Text = "";
                    }
                }
                else
                {
                    panelInfo.lblDimension.Text = panelInfo.lblMaterial.Text = "";
                }
            }
            else
            {
                panelInfo.lblDate.Text = panelInfo.lblDescription.Text = panelInfo.lblDimension.Text = panelInfo.lblMaterial.Text = "";
            }
        }

        /// <summary>
        /// Writes one line per observation, such as "12.35m" followed by its code and two
        /// characterizations; a missing position prints as 0.00, and an empty or null list clears
        /// the text.
        /// </summary>
        private void FillDescriptionPanel(List<SectionObservation> obsList)
        {
            if (obsList != null && obsList.Count > 0)
            {
                string tmp = "";
                foreach (SectionObservation observation in obsList)
                {
                    string newText = string.Format("{0:F2}m {1} {2} {3}\n", observation.Position ?? 0, observation.ObservationCode, observation.Characterization1, observation.Characterization2);
                    tmp += newText;
                }
                panelTools.richTextBox.Text = tmp;
            }
            else
            {
                panelTools.richTextBox.Text = "";
            }

        }

        /// <summary>
        /// Replaces the tab's contents with a zoomed picture box if the path checks valid, or with
        /// an error label if it does not. The original path is kept first because
        /// CheckMediaURLValid may change imageURL through ref.
        /// </summary>
        private void SetPictureTabImage(TabPage picTab, string imageURL)
        {
            picTab.Controls.Clear();

            string tmpName = imageURL;
            if (this.InspectionEditorHelper.CheckMediaURLValid(ref imageURL, false))
            {

                PictureBox box = new PictureBox();
                box.Dock = DockStyle.Fill;
                box.SizeMode = PictureBoxSizeMode.Zoom;
                box.ImageLocation = imageURL;

                picTab.Controls.Add(box);

                // An empty Tag marks the picture as loaded, so OnVideoPicsTabSelectedIndexChanged
                // does not retry it.
                picTab.Tag = string.Empty;

                picTab.ToolTipText = tmpName;
            }
            else
            {
                Label label = new Label();
                label.Margin = new Padding(20);
                label.Dock = DockStyle.Top;
                label.Text = string.Format(Resources.ObservationImageNotFoundErrorText, tmpName);

                picTab.Controls.Add(label);

                // The failed path stays in Tag, so the load is tried again the next time the user
                // selects this tab.
                picTab.Tag = tmpName;
            }
        }

        /// <summary>
        /// Opens the observation dialog filtered to this observation's FID; nothing happens if the
        /// document has no such dialog.
        /// </summary>
        internal void ShowSectionObservationForm(SectionObservation observation)
        {
            Dialog sectionObservationDialog = dialog.Document.Dialogs.Item("WW_SECTION_OBSERVE");
            if (sectionObservationDialog != null)
            {
                sectionObservationDialog.Show($"FID = {observation.FID}");
            }
        }

        internal void ShowSectionObservationForm(string filter)
        {
            Dialog sectionObservationDialog = dialog.Document.Dialogs.Item("WW_SECTION_OBSERVE");
            if (sectionObservationDialog != null)
            {
                sectionObservationDialog.Show(filter);
            }
        }

        /// <summary>
        /// Enables or disables the five player buttons only; the menu items and the tracker are set
        /// elsewhere.
        /// </summary>
        internal void SetVideoControlButtonState(bool state)
        {
            btnNext.Enabled = state;
            btnPlay.Enabled = state;
            btnPrevious.Enabled = state;
            btnForward.Enabled = state;
            btnRewind.Enabled = state;
        }

        internal void ShowMessageBar(string message)
        {
            lblMsg.Text = message;
            panelMsg.Show();
        }

        internal void HideMessageBar()
        {
            lblMsg.Text = "";
            panelMsg.Hide();
        }

        /// <summary>
        /// Removes all picture tabs and puts back only the video page, selected. The pooled pages
        /// stay in picTabPages for reuse.
        /// </summary>
        internal void ClearPicTabs()
        {
            videoPicsTab.TabPages.Clear();
            videoPicsTab.TabPages.Add(videoPage);
            videoPicsTab.SelectedIndex = 0;
        }
    }
}
