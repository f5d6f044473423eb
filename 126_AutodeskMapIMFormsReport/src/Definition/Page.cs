/*
 * Models one report page and its layout: page offsets, a frame rectangle, an id, a name and a
 * commentary, each marked for database serialization, plus links to the owning report and page
 * collection. The constructor sets default geometry, creates a root Group whose Groups collection
 * the page exposes, and builds a SectionContainer only when the report is at design time.
 * RefreshLayout rebuilds that container from the first group, so it needs a design-time page. The
 * connection always comes from the report, and MaxIntent can only grow.
 */
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;

using System.Windows.Forms;
using System.Drawing.Printing;


namespace Autodesk.Map.IM.Forms.Report.Definition
{
	/// <summary>
	/// Represents a page of the report containing groups, sections 
	/// and zones used to display data in Impromptu format.
	/// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public partial class Page : IExposeConnection
	{
		#region Constructors
		/// <summary>
		/// Constructor called when the page is loaded from the report reading process.
		/// </summary>
		/// <param name="parentpages">The pages parent</param>
		/// <param name="report">The report parent</param>
        internal Page(Pages parentpages, Report report)
		{
            // The DPI scale is read once here, with a zero window handle, and only RefreshLayout
            // uses it, so a later change in monitor DPI does not alter the panel width.
            mDpiXScale = HiDpi.GetMonitorDpiXScale(System.IntPtr.Zero);
			// MaxIntent starts at zero, and its setter ignores smaller values, so negative values
			// can never replace it.
			mMaxIntent = 0;
			mTop = 10;
			mLeft = 10;
			mFrameVisible = false;
			// The default frame is 1800 wide and 2600 high, offset 100 from the left and top,
			// until loaded values overwrite these properties.
			mFrameLeft = 100;
			mFrameTop = 100;
			mFrameHeight = 2600;
			mFrameWidth = 1800;
			mReport = report;
			mParentPages = parentpages;

            Autodesk.Map.IM.Forms.Report.Content.Group contentGroup = null;

			// The Groups property delegates to this root group, so Groups.Item(0) in RefreshLayout
			// is the first group under it.
			mGroup = new Group (this, null);

			// Outside design time mSectionContainer stays null, and both the SectionContainer
			// property and RefreshLayout would then work on null.
			if (mReport.IsDesignTime)
			{
				mSectionContainer = new Autodesk.Map.IM.Forms.Report.SectionContainer();
			}
		}
		#endregion

		#region Public and Internal Properties
        /// <summary>
        /// The explicit interface member forwards to the internal property, which reads the
        /// report's connection on every call rather than caching it.
        /// </summary>
        Autodesk.Map.IM.Data.Provider.Connection IExposeConnection.Connection => Connection;

        internal Autodesk.Map.IM.Data.Provider.Connection Connection
		{
			get{return mReport.Connection;}
		}

        internal Autodesk.Map.IM.Forms.Report.Content.Group Content
		{
			get{return mContent;}
			set{mContent = value;}
		}

        internal Pages ParentPages
		{
			get{return mParentPages;}
		}

		internal Report Report
		{
			get{return mReport;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Id")]
		public long Id
		{
			get{return mId;}
			set
			{
				// In API mode the assignment is dropped, so the id keeps its current value, which
				// is zero on a new page.
				if(!Report.IsApiMode)
					mId = value;
			}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Name")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "NAME")]
		public string Name
		{
			get{return mName;}
			set{mName = value;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Commentary")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "COMMENTARY")]
		public string Commentary
		{
			get{return mCommentary;}
			set{mCommentary = value;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Frame_Visible")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "FRAME_VISIBLE")]
		public bool FrameVisible
		{
			get{return mFrameVisible;}
			set{mFrameVisible = value;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Frame_Left")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "FRAME_LEFT")]
		public int FrameLeft
		{
			get{return mFrameLeft;}
			set{mFrameLeft = value;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Frame_Top")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "FRAME_TOP")]
		public int FrameTop
		{
			get{return mFrameTop;}
			set{mFrameTop = value;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Frame_Height")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "FRAME_HEIGHT")]
		public int FrameHeight
		{
			get{return mFrameHeight;}
			set{mFrameHeight = value;}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Frame_Width")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "FRAME_WIDTH")]
		public int FrameWidth
		{
			get{return mFrameWidth;}
			set{mFrameWidth = value;}
		}

        public Groups Groups
        {
            get { return mGroup.Groups; }
        }
		#endregion

		#region Public and Internal Methods

        /// <summary>
        /// The container is hidden and its layout suspended while it is cleared and rebuilt, so the
        /// intermediate states are not shown. The visible state and layout are restored at the end.
        /// </summary>
        internal void RefreshLayout()
        {
            SectionContainer.Visible = false;
            SectionContainer.SuspendLayout();

            // remove previous controls
            SectionContainer.PanelInner.Controls.Clear();

            // resize the container panel width
            int width = (int)System.Math.Round(PrinterUnitConvert.Convert(Report.Width * this.mDpiXScale, PrinterUnit.HundredthsOfAMillimeter, PrinterUnit.ThousandthsOfAnInch));
            // Report.Width, scaled by DPI, is converted from hundredths of a millimeter to
            // thousandths of an inch. For example, a width of 21000 at scale 1.0 (210 mm) becomes
            // about 8267.7 and rounds to 8268.
            SectionContainer.PanelInner.Width = width;

            // now refresh the group/page layout
            Groups.Item(0).RefreshLayout();

            // The first zone of the first group's head section is activated only when no zone is
            // active, so an existing selection survives a refresh.
            if (Report.ActiveZone == null)
            {
                Groups.Item(0).HeadSection.Zones.Item(0).Activate();
            }

            SectionContainer.ResumeLayout();
            SectionContainer.Visible = true;
        }
		#endregion

		#region Internal Properties
        /// <summary>
        /// The setter keeps the running maximum: setting 3 and then 2 leaves 3.
        /// </summary>
        internal int MaxIntent
        {
            get { return this.mMaxIntent; }
            set
            {
                if (value > this.mMaxIntent)
                {
                    this.mMaxIntent = value;
                }
            }
        }
		#endregion

		#region Data Members
		private int mMaxIntent;
		#endregion


        [Autodesk.Map.IM.Data.Tools.DbSerializable("Left")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "LEFT")]
        public int Left
        {
            get { return mLeft; }
            set { mLeft = value; }
        }
        [Autodesk.Map.IM.Data.Tools.DbSerializable("Top")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_PAGE ", "TOP")]
        public int Top
        {
            get { return mTop; }
            set { mTop = value; }
        }

        /// <summary>
        /// Browsable(false) keeps the container out of property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        internal Autodesk.Map.IM.Forms.Report.SectionContainer SectionContainer
        {
            get { return mSectionContainer; }
        }

        private int mTop;
        private int mLeft;
        private long mId;
        private string mName;
        private string mCommentary;
        private bool mFrameVisible;
        private int mFrameLeft;
        private int mFrameTop;
        private int mFrameHeight;
        private int mFrameWidth;
        private Report mReport;
        private Pages mParentPages;
        private Group mGroup;
        private Autodesk.Map.IM.Forms.Report.Content.Group mContent;
        private Autodesk.Map.IM.Forms.Report.SectionContainer mSectionContainer;
        private double mDpiXScale;
    }
}
