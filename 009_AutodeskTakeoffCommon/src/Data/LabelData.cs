/*
 * Holds the display settings for one node's label: the node id, the label text, an ARGB color, the
 * font size, the position and the style. Identity rests only on the node id, so two instances for
 * the same node are equal whatever their formatting. Clone and AssignTo both pass on formatting
 * but not the label text.
 */
using System;
using System.Drawing;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Common.Data
{
    [System.Serializable]
    public class LabelData
    {
        #region private members
        private int mNodeId;
        private string mLabelContent;
        private int mColor;
        private int mFontSize;
        private eLabelPositionType mPosition;
        private LabelStyle mStyle;
        #endregion

        #region constructor

        /// <summary>
        /// Defaults: node id -1 (no node), empty text, opaque red as an ARGB int, font size 4,
        /// centered, style WBSAndQuantity2.
        /// </summary>
        public LabelData()
            : this(-1, string.Empty, System.Drawing.Color.Red.ToArgb(), 4, eLabelPositionType.Center, LabelStyle.WBSAndQuantity2)
        {
        }

        public LabelData(int nodeId, string label, int color, int fontsize, eLabelPositionType position, LabelStyle style)
        {
            mNodeId = nodeId;
            mLabelContent = label;
            mColor = color;
            mFontSize = fontsize;
            mPosition = position;
            mStyle = style;
        }

        #endregion

        #region public member
        public int NodeID
        {
            get { return mNodeId; }
            set { mNodeId = value; }
        }

        public string LabelContent
        {
            get { return mLabelContent; }
            set { mLabelContent = value; }
        }

        public int Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public int FontSize
        {
            get { return mFontSize; }
            set { mFontSize = value; }
        }

        public eLabelPositionType Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        public LabelStyle Style
        {
            get { return mStyle; }
            set { mStyle = value; }
        }
        #endregion

        #region public method

        /// <summary>
        /// Overwrites only the target's color, font size, position and style. Its NodeID and
        /// LabelContent stay as they were. A null target is ignored.
        /// </summary>
        public void AssignTo(LabelData data)
        {
            if (data == null)
            {
                return;
            }
            data.Color = mColor;
            data.FontSize = mFontSize;
            data.Position = mPosition;
            data.Style = mStyle;
        }

        /// <summary>
        /// Keeps the node id and formatting but starts with empty text. The copy therefore still
        /// Equals this instance.
        /// </summary>
        public LabelData Clone()
        {
            return new LabelData(mNodeId, string.Empty, mColor, mFontSize, mPosition, mStyle);
        }

        #region Overrides

        /// <summary>
        /// Compares node ids only, matching GetHashCode. Changing NodeID while an instance sits in
        /// a hashed collection makes it impossible to find there.
        /// </summary>
        public override bool Equals(object obj)
        {
            LabelData data = obj as LabelData;
            if (data == null)
            {
                return false;
            }

            return data.NodeID == this.mNodeId;
        }
        public override int GetHashCode()
        {
            return mNodeId.GetHashCode();
        }
        public override string ToString()
        {
            // A null label text yields string.Empty here, so ToString never returns null.
            if (string.IsNullOrEmpty(mLabelContent))
            {
                return string.Empty;
            }
            return mLabelContent;
        }

        #endregion

        #endregion
    }
}
