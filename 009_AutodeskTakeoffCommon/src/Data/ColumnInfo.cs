using System;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// Layout settings for one grid column. A column is identified either by Index, for common
    /// columns, or by Name; the unused one stays -1 or empty.
    /// </summary>
    public class ColumnInfo
    {
        #region Construct

        /// <summary>
        /// Default ColumnInfo constructor.
        /// </summary>
        public ColumnInfo() : this(-1, -1, 32)
        { }
        

        /// <summary>
        /// The ColumnInfo constructor for common column.
        /// </summary>
        /// <param name="index">The index of column.</param>
        /// <param name="visibleIndex">The visible index of column</param>
        /// <param name="width">The width of column</param>
        public ColumnInfo(int index, int visibleIndex, int width)
            : this(index, -1, visibleIndex, width)
        { }


        /// <summary>
        /// The ColumnInfo constructor for none-common column.
        /// </summary>
        /// <param name="name">The identify name of column, e;g. Quantity Type Column's name can be set to one of the value in MarkupProperties.COUNTQUANTITY, 
        /// MarkupProperties.PERIMETERQUANTITY, MarkupProperties.AREAQUANTITY, MarkupProperties.VOLUMEQUANTITY, MarkupProperties.LENGTHVALUE,
        /// so as the Value Type Column's name. e;g. value of property MarkupProperties.PERIMETERVALUE </param>
        /// <param name="visibleIndex">The visible index of column</param>
        /// <param name="width">The width of column</param>
        public ColumnInfo(string name, int visibleIndex, int width)
            : this(name, -1, visibleIndex, width)
        { }

        public ColumnInfo(int index, int entityID, int visibleIndex, int width)
            : this(index, string.Empty, entityID, visibleIndex, width)
        { }

        public ColumnInfo(string name, int entityID, int visibleIndex, int width)
            : this(-1, name, entityID, visibleIndex, width)
        { }

        /// <summary>
        /// Level always starts at 0 and Parent at null; Caption is not set here and stays null
        /// until assigned.
        /// </summary>
        public ColumnInfo(int index, string name, int entityID, 
                            int visibleIndex, int width)
        {
            mIndex = index;
            mName = name;
            mEntityID = entityID;
            mLevel = 0;//default
            mVisibleIndex = visibleIndex;
            mWidth = width;
            mParent = null; //default value
        }
        #endregion//Construct

        #region Data Member

        /// <summary>
        /// The index of column
        /// </summary>
        private int mIndex;
        public int Index
        {
            get { return mIndex; }
            set { mIndex = value; }
        }

        /// <summary>
        /// The name of column.
        /// </summary>
        private string mName;
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// The takoff entity ID.
        /// </summary>
        private int mEntityID;
        public int EntityID
        {
            get { return mEntityID; }
            set { mEntityID = value; }
        }

        /// <summary>
        /// The level of the column header.
        /// </summary>
        private int mLevel;
        public int Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }

        /// <summary>
        /// The visible index of the column.
        /// </summary>
        private int mVisibleIndex;
        public int VisibleIndex
        {
            get { return mVisibleIndex; }
            set { mVisibleIndex = value; }
        }
        /// <summary>
        /// The width of the column
        /// </summary>
        private int mWidth;
        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        /// <summary>
        /// The column caption.
        /// </summary>
        private string mCaption; //some properties may have same column name
        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; }
        }


        /// <summary>
        /// The parent column.
        /// </summary>
        private ColumnInfo mParent;
        public ColumnInfo Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        #endregion//Data Member

        /// <summary>
        /// Overwrite the euqal function.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            ColumnInfo colInfo = obj as ColumnInfo;

            // Two columns count as equal when their EntityID matches and both the Index and the
            // Name match. Otherwise the check falls back to reference equality.
            if (colInfo != null && colInfo.EntityID == this.EntityID)
            {
                if (colInfo.Index == this.Index && colInfo.Name == this.Name)
                    return true;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return mEntityID ^ mIndex ^ (mName == null ? 0 : mName.GetHashCode());
        }
    }
}
