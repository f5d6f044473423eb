/*
 * Holds the settings of one report template as plain get and set properties over private fields,
 * with no checks or logic of its own. The settings are a report name, header and footer image file
 * paths, integer style codes, a level, flags for grid, page breaks, page numbering and landscape,
 * and two strings for the selected columns and entities.
 */
namespace Autodesk.Takeoff.Common.Data
{
    public class TakeoffCrystalReportTemplate
    {
        #region Private Field
        private string mReportName;
        private string mHeaderImageFile;
        private string mFooterImageFile;
        /// <summary>
        /// The style fields are plain integers. Their meaning comes from whatever code reads the
        /// template, and no range is checked here.
        /// </summary>
        private int mReportStyle;
        private int mHeaderStyle;
        private int mFooterStyle;
        private int mLevel;
        private int mLabelStyle;
        /// <summary>
        /// No constructor assigns these fields, so flags start false, integers zero and strings
        /// null until they are set.
        /// </summary>
        private bool mShowGrid;
        private bool mPageBreak;
        private bool mNumberPages;
        private bool mLandscape;
        /// <summary>
        /// The selected columns and entities are each kept as one string. Any list format inside it
        /// is up to the code that writes and parses it.
        /// </summary>
        private string mSelectColumns;
        private string mSelectEntities;
        #endregion

        public string ReportName
        {
            get { return mReportName; }
            set { mReportName = value; }
        }

        public string HeaderImageFile
        {
            get { return mHeaderImageFile; }
            set { mHeaderImageFile = value; }
        }

        public string FooterImageFile
        {
            get { return mFooterImageFile; }
            set { mFooterImageFile = value; }
        }

        public int ReportStyle
        {
            get { return mReportStyle; }
            set { mReportStyle = value; }
        }

        public int HeaderStyle
        {
            get { return mHeaderStyle; }
            set { mHeaderStyle = value; }
        }

        public int FooterStyle
        {
            get { return mFooterStyle; }
            set { mFooterStyle = value; }
        }

        public int Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        public int LabelStyle
        {
            get { return mLabelStyle; }
            set { mLabelStyle = value; }
        }

        public bool ShowGrid
        {
            get { return mShowGrid; }
            set { mShowGrid = value; }
        }

        public bool PageBreak
        {
            get { return mPageBreak; }
            set { mPageBreak = value; }
        }

        public bool NumberPages
        {
            get { return mNumberPages; }
            set { mNumberPages = value; }
        }

        public bool Landscape
        {
            get { return mLandscape; }
            set { mLandscape = value; }
        }

        public string SelectColumns
        {
            get { return mSelectColumns; }
            set { mSelectColumns = value; }
        }

        public string SelectEntities
        {
            get { return mSelectEntities; }
            set { mSelectEntities = value; }
        }
    }//class TakeoffCrystalReportTemplate
}
