// Stand-in for the takeoff program's drawing viewer (Autodesk.Takeoff.Interop's CompositeViewer),
// the control that wraps the native DWF viewer and renderer. There is no viewer here: the control
// shows nothing, keeps the settings and legend rows it is given and ignores the commands sent to it;
// opening a file reads nothing from it (its first section counts as loaded, with no sheets known).
// Model part colours set on it are kept, and each auto takeoff instance it is asked for gets the next id.
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Interop
{
    public class CompositeViewer : UserControl
    {
        public enum ViewerCommand
        {
            FitToWindow,
            SELECT_ALL,
            Undo,
            Redo,
            CW90Degree,
            Rotate180,
            RotateLeft,
            Color,
            GrayScaleCommand,
            TOGGLE_BW,
            DeleteInstances,
            VIEWER_PRINT_CURRENT_VIEW,
            cmdShowTop,
            ViewerStandardViewBottom,
            ViewerStandardViewRight,
            E_VIEWERCOMMAND_STANDARDVIEWLEFT,
            E_VIEWERCOMMAND_STANDARDVIEWFRONTTOPRIGHT3D,
            StandardViewFrontTopLeft,
            StandardViewCommandFRONTBOTTOMLEFT,
            ViewStandardFrontBottomRight,
            cmdTakeoffRedline_DeleteAllRedline,
            cmdTakeoffRedline_StandardViewBack
        }

        private readonly AutoTakeoffMediator mAutoTakeoffMediator = new AutoTakeoffMediator();

        public AutoTakeoffMediator AutoTakeoffMediator
        {
            get { return mAutoTakeoffMediator; }
        }

        private readonly TakeoffCCPMediator mTakeoffCCPMediator = new TakeoffCCPMediator();

        public TakeoffCCPMediator TakeoffCCPMediator
        {
            get { return mTakeoffCCPMediator; }
        }

        private readonly SheetCompareMediator mSheetCompareMediator = new SheetCompareMediator();

        public SheetCompareMediator SheetCompareMediator
        {
            get { return mSheetCompareMediator; }
        }

        private readonly HierarchicalContentBrowserMediator mHierarchicalContentBrowserMediator = new HierarchicalContentBrowserMediator();

        // A sheet activated in the content browser is the one shown.
        public CompositeViewer()
        {
            mHierarchicalContentBrowserMediator.OnHierarchicalContentActivated += (sender, e) => CurrentSectionHref = e.HierarchicalContentBrowserNode.Href ?? string.Empty;
        }

        public HierarchicalContentBrowserMediator HierarchicalContentBrowserMediator
        {
            get { return mHierarchicalContentBrowserMediator; }
        }

        private readonly TakeoffToolsMediator mTakeoffToolsMediator = new TakeoffToolsMediator();

        public TakeoffToolsMediator TakeoffToolsMediator
        {
            get { return mTakeoffToolsMediator; }
        }

        private readonly TakeoffNavigatorMediator mTakeoffNavigatorMediator = new TakeoffNavigatorMediator();

        public TakeoffNavigatorMediator TakeoffNavigatorMediator
        {
            get { return mTakeoffNavigatorMediator; }
        }

        private readonly TakeoffEntityMediator mTakeoffEntityMediator = new TakeoffEntityMediator();

        public TakeoffEntityMediator TakeoffEntityMediator
        {
            get { return mTakeoffEntityMediator; }
        }

        // The viewer shows the given part of the sheet; here the last view asked for is kept.
        public double[] View { get; private set; }

        public void SetView(double left, double bottom, double right, double top, double width, double height)
        {
            View = new[] { left, bottom, right, top, width, height };
        }

        public bool IsInternalSave { get; set; }

        public bool TakeoffLabelsVisible { get; set; }

        public bool SnapToGeometry { get; set; }

        public ViewerTool CurrentViewerTool { get; set; }

        // The href of the sheet shown; none (empty) until one is activated.
        public string CurrentSectionHref { get; set; } = string.Empty;

        public ViewerTool DefaultViewerTool { get; set; }

        public string TakeoffProjectName { get; set; }

        public void EnableCommand(string command, bool enabled)
        {
        }

        public void ExecuteViewerCommand(ViewerCommand command)
        {
        }

        // The viewer runs a markup command (colour, font size, fill...) with its value; here it is ignored.
        public void ExecuteCommand(string command, object value)
        {
        }

        // The viewer's loading and UI events (the compare dialog follows them).
        public event System.EventHandler<LoadItemEventArgs> OnBeginLoadItem;

        public event System.EventHandler<LoadItemEventArgs> OnEndLoadItem;

        public event System.EventHandler<LoadItemEventArgs> OnUnloadItem;

        public event System.EventHandler<UIItemEventArgs> OnShowUiItem;

        public event System.EventHandler<UIItemEventArgs> OnUpdateUiItem;

        private string mSourcePath;

        // The file the viewer shows. Setting it closes the open file and loads the new one: here the
        // file is not read, the load events of its first section are raised and no sheet is known.
        public string SourcePath
        {
            get { return mSourcePath; }
            set
            {
                CloseFile();
                mSourcePath = value;
                OnBeginLoadItem?.Invoke(this, new LoadItemEventArgs("SECTION"));
                OnEndLoadItem?.Invoke(this, new LoadItemEventArgs("SECTION"));
            }
        }

        // The viewer opens a project's file: a project load begins with a new geometry editor, then the
        // file is shown.
        public void OpenProject(string projectPath)
        {
            mTakeoffEntityMediator.BeginProjectLoad(new TakeoffGeometryEditor());
            SourcePath = projectPath;
        }

        public void CloseFile()
        {
            if (mSourcePath != null)
            {
                mSourcePath = null;
                OnUnloadItem?.Invoke(this, new LoadItemEventArgs("DOCUMENT"));
            }
        }

        // The title of a sheet of the open file; the stand-in reads no sheets, so it has none.
        public string GetSectionTile(string href)
        {
            return string.Empty;
        }

        public void ClearCommandStack()
        {
        }

        public void PutAutoPanEnabled(bool enabled)
        {
        }

        public void SetCurrentViewerToolWithoutLaunch(ViewerTool tool)
        {
            CurrentViewerTool = tool;
        }

        public void SetLegendVisibility(bool visible)
        {
            LegendVisible = visible;
        }

        // Whether the sheet's legend is shown, and its rows (nothing is drawn here).
        public bool LegendVisible { get; private set; }

        public System.Collections.Generic.List<LegendItemData> LegendItems { get; } = new System.Collections.Generic.List<LegendItemData>();

        public void SetLegendLabelStyle(int style)
        {
        }

        public void SetLegendShowQuantities(int quantityType)
        {
        }

        // The viewer measures a markup again from its geometry and the sheet's scale; here nothing is drawn or measured.
        public void UpdateMarkupMeasurement(string sectionHref, int markupNodeId)
        {
        }

        // The viewer redraws the labels of the given markups; here nothing is drawn.
        public void UpdateLabel(System.Collections.IEnumerable markups)
        {
        }

        // The viewer places the given markups' labels and writes their label data back; here the labels keep their data.
        public void GetLabelInfo(System.Collections.IEnumerable markups)
        {
        }

        private long mLastInstanceId;
        private readonly System.Collections.Generic.Dictionary<int, string> mSegmentColors = new System.Collections.Generic.Dictionary<int, string>();

        // The viewer places an instance of a model object on the sheet for an auto takeoff markup and
        // gives its id; here nothing is drawn and each instance gets the next id.
        public bool CreateAutoTakeoffInstance(string sectionName, long nodeID, long color, bool visible, bool locked, string strLabel, string tempFileName, ref long instanceID)
        {
            instanceID = ++mLastInstanceId;
            return true;
        }

        // The viewer writes the measurements into the auto takeoff markups' labels; here nothing is drawn.
        public void UpdateTakeoffObjMeasurement(System.Collections.Generic.Dictionary<int, string> nodeIdText)
        {
        }

        // The colour of a model part (its segment); here the colours set are kept, and a part never set
        // has none.
        public string GetColorBySegmentID(int segmentID)
        {
            string color;
            return mSegmentColors.TryGetValue(segmentID, out color) ? color : string.Empty;
        }

        public void SetColorBySegmentID(int segmentID, string color, bool tint)
        {
            mSegmentColors[segmentID] = color;
        }

        public void SetColorBySegmentID(int segmentID, System.Drawing.Color color, bool tint)
        {
            mSegmentColors[segmentID] = System.Drawing.ColorTranslator.ToHtml(color);
        }

        // The viewer redraws the model; here nothing is drawn.
        public void UpdateView()
        {
        }

        // The viewer draws the legend; here the rows are kept: created rows are added, modified ones replace the
        // row of their id, deleted ones are taken out (id -1 takes out all).
        public void UpdateLegend(string command, System.Collections.Generic.IList<LegendItemData> items)
        {
            foreach (LegendItemData item in items)
            {
                if (command != "CREATELEGENDITEM")
                {
                    LegendItems.RemoveAll(row => row.Id == item.Id || (command == "DELETELEGENDITEM" && item.Id == -1));
                }
                if (command != "DELETELEGENDITEM")
                {
                    LegendItems.Add(item);
                }
            }
        }
    }
}
