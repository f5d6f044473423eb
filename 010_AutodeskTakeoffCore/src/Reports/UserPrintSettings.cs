/*
 * Holds the print options for one print job and remembers the page layout choices between jobs.
 * The constructor picks where the four layout values (fit to page, scale, alignment, page type)
 * come from: the takeoff instance's stored report values or its stored workbook values, or fixed
 * defaults for other sources or when no instance is given. Orientation, print-to-file, collate and
 * paper size are reset on every construction and only live in this object. Setting any layout
 * property writes the new value back to the matching stored settings, so the next object built for
 * the same source starts from it.
 */
namespace Autodesk.Takeoff.Core.Reports
{
    /// <summary>
    /// Represents user defined settings for the print.
    /// </summary>
    public class UserPrintSettings
    {
        #region Private Data Members

        /// <summary>
        /// Source and destination of the remembered layout values; when null, the layout properties
        /// are neither loaded from nor saved anywhere.
        /// </summary>
        private Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance mTakeoffInstance;

        private bool mLandScape;
        private bool mPrintToFile;
        private bool mCollate;
        private bool mReverseOrder;
        private int mPaperSizeIndex;

        /// <summary>
        /// Fixed at construction; it decides whether the Report or the Workbook set of stored
        /// values is read and written, and nothing is stored for any other source.
        /// </summary>
        private PrintSource mPrintSource;
        private bool mFitToPage;
        private int mScaleValue;
        private int mAlignmentIndex;
        private int mPageTypeIndex;

        #endregion

        #region Constructor

        /// <summary>
        /// The layout fields must be filled before any property is read, so every branch here ends
        /// with either loaded or default values.
        /// </summary>
        public UserPrintSettings(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance, PrintSource printSource)
        {
            mTakeoffInstance = takeoffInstance;
            mPrintSource = printSource;

            if (mPrintSource == PrintSource.Others)
            {
                LoadDefaultSettings();
            }
            else
            {
                // Stays false for any source other than Report or Workbook, which therefore also
                // gets the defaults.
                bool isSettingsLoaded = false;

                if (mPrintSource == PrintSource.Report)
                {
                    isSettingsLoaded = this.LoadReportSettings();
                }
                else if (mPrintSource == PrintSource.Workbook)
                {
                    isSettingsLoaded = this.LoadWorkbookSettings();
                }

                if (!isSettingsLoaded)
                {
                    LoadDefaultSettings();
                }
            }

            // These are set after the loading step and never come from stored settings, so each
            // new object starts in portrait, not printing to file, uncollated and with paper size
            // index -1.
            mLandScape = false;
            mPrintToFile = false;
            mCollate = false;
            mPaperSizeIndex = -1;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false only when there is no takeoff instance, which makes the constructor fall
        /// back to the defaults.
        /// </summary>
        private bool LoadReportSettings()
        {
            if (mTakeoffInstance == null)
            {
                return false;
            }

            mFitToPage = mTakeoffInstance.TakeoffSettings.LastReportFitToPage;
            mScaleValue = mTakeoffInstance.TakeoffSettings.LastReportScaleValue;
            mAlignmentIndex = mTakeoffInstance.TakeoffSettings.LastReportAlignmentIndex;
            mPageTypeIndex = mTakeoffInstance.TakeoffSettings.LastReportPageTypeIndex;

            return true;
        }

        private bool LoadWorkbookSettings()
        {
            if (mTakeoffInstance == null)
            {
                return false;
            }

            mFitToPage = mTakeoffInstance.TakeoffSettings.LastWorkbookFitToPage;
            mScaleValue = mTakeoffInstance.TakeoffSettings.LastWorkbookScaleValue;
            mAlignmentIndex = mTakeoffInstance.TakeoffSettings.LastWorkbookAlignmentIndex;
            mPageTypeIndex = mTakeoffInstance.TakeoffSettings.LastWorkbookPageTypeIndex;

            return true;
        }

        /// <summary>
        /// For example, a workbook print built without an instance ends up with fit to page on,
        /// scale 100, alignment index 0 and page type index 0.
        /// </summary>
        private void LoadDefaultSettings()
        {
            mFitToPage = true;
            mScaleValue = 100;
            mAlignmentIndex = 0;
            mPageTypeIndex = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept only in this object; it is not saved to the takeoff settings.
        /// </summary>
        public bool IsLandscape
        {
            get
            {
                return mLandScape;
            }
            set
            {
                mLandScape = value;
            }
        }

        public bool PrintToFile
        {
            get
            {
                return mPrintToFile;
            }
            set
            {
                mPrintToFile = value;
            }
        }

        public bool Collate
        {
            get
            {
                return mCollate;
            }
            set
            {
                mCollate = value;
            }
        }

        public bool ReverseOrder
        {
            get
            {
                return mReverseOrder;
            }
            set
            {
                mReverseOrder = value;
            }
        }

        /// <summary>
        /// Holds -1 right after construction until a caller sets it; it is kept only in this
        /// object.
        /// </summary>
        public int PaperSizeIndex
        {
            get
            {
                return mPaperSizeIndex;
            }
            set
            {
                mPaperSizeIndex = value;
            }
        }

        /// <summary>
        /// Represents the Fit to page option
        /// </summary>
        public bool FitToPage
        {
            get
            {
                return mFitToPage;
            }
            // The local field is always updated, and the value is also saved to the report or
            // workbook stored setting when an instance exists, so the choice carries over to later
            // prints from the same source.
            set
            {
                mFitToPage = value;

                if (mTakeoffInstance != null)
                {
                    if (mPrintSource == PrintSource.Report)
                    {
                        mTakeoffInstance.TakeoffSettings.LastReportFitToPage = value;
                    }
                    else if (mPrintSource == PrintSource.Workbook)
                    {
                        mTakeoffInstance.TakeoffSettings.LastWorkbookFitToPage = value;
                    }
                }
            }
        }

        /// <summary>
        /// The value of the scale percentage ex. 90% and 100%
        /// </summary>
        public int ScaleValue
        {
            get
            {
                return mScaleValue;
            }
            // The value is stored and saved as given, with no range check, so a later print from
            // the same source loads exactly this number.
            set
            {
                mScaleValue = value;

                if (mTakeoffInstance != null)
                {
                    if (mPrintSource == PrintSource.Report)
                    {
                        mTakeoffInstance.TakeoffSettings.LastReportScaleValue = value;
                    }
                    else if (mPrintSource == PrintSource.Workbook)
                    {
                        mTakeoffInstance.TakeoffSettings.LastWorkbookScaleValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// The index of the selected alignment option
        /// </summary>
        public int AlignmentIndex
        {
            get
            {
                return mAlignmentIndex;
            }
            // Saved the same way as the other layout values: only for Report or Workbook sources
            // and only when an instance exists.
            set
            {
                mAlignmentIndex = value;

                if (mTakeoffInstance != null)
                {
                    if (mPrintSource == PrintSource.Report)
                    {
                        mTakeoffInstance.TakeoffSettings.LastReportAlignmentIndex = value;
                    }
                    else if (mPrintSource == PrintSource.Workbook)
                    {
                        mTakeoffInstance.TakeoffSettings.LastWorkbookAlignmentIndex = value;
                    }
                }
            }
        }

        /// <summary>
        /// Selects among page type options by index; like the other layout values it is restored
        /// from and saved to the source's stored setting.
        /// </summary>
        public int PageTypeIndex
        {
            get
            {
                return mPageTypeIndex;
            }
            set
            {
                mPageTypeIndex = value;

                if (mTakeoffInstance != null)
                {
                    if (mPrintSource == PrintSource.Report)
                    {
                        mTakeoffInstance.TakeoffSettings.LastReportPageTypeIndex = value;
                    }
                    else if (mPrintSource == PrintSource.Workbook)
                    {
                        mTakeoffInstance.TakeoffSettings.LastWorkbookPageTypeIndex = value;
                    }
                }
            }
        }

        #endregion
    }
}
