/*
 * Holds one report page's layout settings and its tree of groups. The page position, frame
 * rectangle, name and commentary are mapped to database columns by the DbSerializable attributes.
 * The database connection is borrowed from the owning report. The constructor sets default values
 * and creates a root Group whose child Groups are exposed publicly. At design time it also builds
 * a SectionContainer, which RefreshLayout then fills by asking the first group to lay itself out.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public partial class Page : Autodesk.Map.IM.Data.IExposeConnection
    {
        /// <summary>
        /// The page has no connection of its own. It always hands back the owning report's
        /// connection, so this call depends on the report having been assigned in the constructor.
        /// </summary>
        internal Autodesk.Map.IM.Data.Provider.Connection get_Connection()
        {
            return this.Report.Connection;
        }

        #region Constructors
        /// <summary>
        /// Gives the frame a default rectangle at 100,100 that is 1800 wide and 2600 high. The
        /// SectionContainer is created only when the report is in design time. Otherwise it stays
        /// unassigned, and RefreshLayout would fail on it.
        /// </summary>
        internal Page(Pages parentpages, Report report)
        {
            mMaxIntent = 0;
            mTop = 10;
            mLeft = 10;
            mFrameVisible = false;
            mFrameLeft = 100;
            mFrameTop = 100;
            mFrameHeight = 2600;
            mFrameWidth = 1800;
            mReport = report;
            mParentPages = parentpages;
            mGroup = new Group(this, null);
            if (mReport.IsDesignTime)
            {
                mSectionContainer = new SectionContainer();
            }
        }
        #endregion

        #region Internal Properties
        internal Autodesk.Map.IM.Forms.Report.Content.Group Content
        {
            get{return mContent;}
            set{  mContent = value;}
        }
        internal Pages ParentPages
        {
            get{return mParentPages;}
        }
        internal Report Report
        {
            get{return mReport;}
        }

        #endregion

        #region Public Properties
        [DbSerializable("Id")]
        public long Id
        {
            get { return mId; }
            set 
            {
                // In API mode, assignments are silently ignored and the id keeps its previous
                // value.
                if (!this.Report.IsApiMode)
                {
                    mId = value;
                }
            }
        }

        [DbSerializable("Name")]
        [AttributeValidationRule("TB_RPT_PAGE ","NAME")]
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        [DbSerializable("Commentary")]
        [AttributeValidationRule("TB_RPT_PAGE ","COMMENTARY")]
        public string Commentary
        {
            get { return mCommentary; }
            set { mCommentary = value; }
        }

        [DbSerializable("Frame_Visible")]
        [AttributeValidationRule("TB_RPT_PAGE ","FRAME_VISIBLE")]
        public bool FrameVisible
        {
            get { return mFrameVisible; }
            set { mFrameVisible = value; }
        }

        [DbSerializable("Frame_Left")]
        [AttributeValidationRule("TB_RPT_PAGE ","FRAME_LEFT")]
        public int FrameLeft
        {
            get { return mFrameLeft; }
            set { mFrameLeft = value; }
        }

        [DbSerializable("Frame_Top")]
        [AttributeValidationRule("TB_RPT_PAGE ","FRAME_TOP")]
        public int FrameTop
        {
            get { return mFrameTop; }
            set { mFrameTop = value; }
        }

        [DbSerializable("Frame_Height")]
        [AttributeValidationRule("TB_RPT_PAGE ","FRAME_HEIGHT")]
        public int FrameHeight
        {
            get { return mFrameHeight; }
            set { mFrameHeight = value; }
        }

        [DbSerializable("Frame_Width")]
        [AttributeValidationRule("TB_RPT_PAGE ","FRAME_WIDTH")]
        public int FrameWidth
        {
            get { return mFrameWidth; }
            set { mFrameWidth = value; }
        }

        /// <summary>
        /// Returns the children of the hidden root group, not the root group itself.
        /// </summary>
        public Groups Groups
        {
            get { return mGroup.Groups; }
        }
        #endregion

        #region Methods
        internal void RefreshLayout()
        {
            // The container is hidden and its layout suspended while its controls are cleared and
            // rebuilt. Both are restored at the end in reverse order.
            this.SectionContainer.Visible = false;
            this.SectionContainer.SuspendLayout();
            this.SectionContainer.PanelInner.Controls.Clear();
            // Converts the report width from hundredths of a millimetre to thousandths of an inch.
            // For example, 21000 (210 mm) becomes about 8268.
            this.SectionContainer.PanelInner.Width = PrinterUnitConvert.Convert(this.Report.Width, PrinterUnit.HundredthsOfAMillimeter, PrinterUnit.ThousandthsOfAnInch);
            // Assumes at least one group exists. Indexing Groups[0] on an empty collection would
            // throw.
            this.Groups[0].RefreshLayout();
            // If nothing is active yet, the first zone of the first group's head section is
            // activated so the designer always has a current zone.
            if(this.Report.ActiveZone==null)
                this.Groups[0].HeadSection.Zones[0].Activate();
            this.SectionContainer.ResumeLayout();
            this.SectionContainer.Visible = true;
        }
        #endregion

        #region Internal Properties
        internal int MaxIntent
        {
            get { return mMaxIntent; }
            // The value only ratchets upward from the constructor's 0. Setting 3 and then 2 leaves
            // 3.
            set { if(value > mMaxIntent)mMaxIntent = value; }
        }
        #endregion

        #region Public Properties
        [DbSerializable("Left")]
        [AttributeValidationRule("TB_RPT_PAGE ","LEFT")]
        public int Left
        {
            get { return mLeft; }
            set { mLeft = value; }
        }

        [DbSerializable("Top")]
        [AttributeValidationRule("TB_RPT_PAGE ","TOP")]
        public int Top
        {
            get { return mTop; }
            set { mTop = value; }
        }
        #endregion
        
        #region Internal Properties
        /// <summary>
        /// Is null outside design time, because the constructor only creates it then.
        /// </summary>
        [Browsable(false)]
        internal SectionContainer SectionContainer
        { get { return mSectionContainer; } }
        #endregion
    }
}
