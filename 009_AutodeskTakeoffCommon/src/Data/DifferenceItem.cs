/*
 * Holds one sheet-compare difference as an IMarkup, so it can be handled like other markups. The
 * difference type and number are fixed at construction, and the item also has a visibility flag, a
 * location, a scale and a color kept in its own MarkupProperty. IMarkup members that have no
 * meaning here return constants: MarkupType is always SheetCompare, the auto-takeoff and
 * model-section flags are always false, and LabelData is null.
 */
#region

using System;
using Autodesk.Takeoff.Common.Interfaces.Data;

#endregion

namespace Autodesk.Takeoff.Common.Data
{
    public class DifferenceItem : IMarkup, IComparable
    {
        #region Fields

        private DifferenceType mType;
        private int mDifferenceNumber;
        private bool mVisible;
        private MarkupProperty mMarkupProperties;
        private string mHref;
        /// <summary>
        /// Serves as the IMarkup NodeID; it is set by the constructor and can be changed through
        /// NodeID.
        /// </summary>
        private int mMarkupInstanceId;
        /// <summary>
        /// Stays -1 from the constructor until a caller assigns DataBaseId.
        /// </summary>
        private int mDatabaseId;
        /// <summary>
        /// Location and scale are not set by the constructor and read 0 until they are assigned.
        /// </summary>
        private double mLocationX;
        private double mLocationY;
        private double mScale;
        private string mResourceGUID;

        #endregion

        #region Constructor & Destructor

        public DifferenceItem(DifferenceType type, int markupInstanceId, int differenceNumber)
        {
            mType = type;
            mDifferenceNumber = differenceNumber;
            mVisible = true;
            mMarkupInstanceId = markupInstanceId;
            mDatabaseId = -1;
            // Created here so that Color and Property never reach a null MarkupProperty.
            mMarkupProperties = new MarkupProperty();
        }

        #endregion

        public DifferenceType Type
        {
            get { return mType; }
        }

        public int DifferenceNumber
        {
            get { return mDifferenceNumber; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public int Color
        {
            get { return mMarkupProperties.Color; }
            set { mMarkupProperties.Color = value; }
        }

        public double LocationX
        {
            get { return mLocationX; }
            set { mLocationX = value; }
        }

        public double LocationY
        {
            get { return mLocationY; }
            set { mLocationY = value; }
        }

        public double Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        public string ResourceGUID
        {
            get { return mResourceGUID; }
            set { mResourceGUID = value; }
        }

        #region IMarkup Members

        public string URI
        {
            get { return mHref; }
            set { mHref = value; }
        }

        public int NodeID
        {
            get { return mMarkupInstanceId; }
            set { mMarkupInstanceId = value; }
        }

        public bool IsAutoTakeoff
        {
            get { return false; }
            // The setter discards the value, so this item cannot become an auto-takeoff markup;
            // IsOnModelSection behaves the same way.
            set { }
        }

        public bool IsOnModelSection
        {
            get { return false; }
            set { }
        }

        public int DataBaseId
        {
            get { return mDatabaseId; }
            set { mDatabaseId = value; }
        }

        public MarkupProperty Property
        {
            get { return mMarkupProperties; }
        }

        public MarkupType MarkupType
        {
            get { return MarkupType.SheetCompare; }
        }

        public LabelData LabelData
        {
            // Callers working through IMarkup must allow a null label here.
            get { return null; }
        }

        #endregion

        #region IComparable members

        public int CompareTo(object obj)
        {
            // Every pair compares equal and no argument is inspected, so sorting difference items
            // gives no defined order among them and never throws on null or other types.
            return 0;
        }

        #endregion    
    }
}
