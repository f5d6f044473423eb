/*
 * Carries a markup's display attributes (color, line width, symbol type and size, lock, visibility
 * and hatch) together with one changed flag per attribute. A caller can use it to pass both the
 * values and which of them were edited. Values and flags are independent: no attribute setter
 * touches a flag, so callers raise each flag themselves. The constructor clears every flag, and
 * Clone copies only the attribute values.
 */
using System;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// The Common markup attribute must be used between application and utilities when getting and setting markup properties.
    /// </summary>
    [Serializable()]
    public class MarkupProperty
    {
        #region constructor

        /// <summary>
        /// mHatch and mIsHatchChanged are not set here, so they keep their defaults of null and
        /// false.
        /// </summary>
        public MarkupProperty()
        {
            //Set markupProperty default value
            mColor = -1;
            mLineWidth = -1.0;
            mSymbolType = -1;
            mSymbolSize = -1.0;
            mLocked = false;
            mVisible = true;

            mIsColorChanged = false;
            mIsLineWidthChanged = false;
            mIsSymbolTypeChanged = false;
            mIsSymbolSizeChanged = false;
            mIsLockChanged = false;
            mIsVisibleChanged = false;
        }

        #endregion constructor

        #region Private Field

        /// <summary>
        /// Markup property attribute.
        /// </summary>
        private int mColor;
        /// <summary>
        /// Markup property attribute.
        /// </summary>
        private double mLineWidth;
        /// <summary>
        /// Markup property attribute.
        /// </summary>        
        private int mSymbolType;
        /// <summary>
        /// Markup property attribute.
        /// </summary>
        private double mSymbolSize;
        /// <summary>
        /// Markup property attribute.
        /// </summary>
        private bool mLocked;
        /// <summary>
        /// Markup property attribute.
        /// </summary>
        private bool mVisible;

        /// <summary>
        /// Hatch item
        /// </summary>
        private Interfaces.ITakeoffHatch mHatch;

        /// <summary>
        /// Flags marked NonSerialized are not written during binary serialization, so a
        /// deserialized instance reports them as false.
        /// </summary>
        [NonSerialized()]
        private bool mIsColorChanged;
        [NonSerialized()]
        private bool mIsLineWidthChanged;
        [NonSerialized()]
        private bool mIsSymbolTypeChanged;
        [NonSerialized()]
        private bool mIsSymbolSizeChanged;
        [NonSerialized()]
        private bool mIsLockChanged;
        [NonSerialized()]
        private bool mIsVisibleChanged;
        /// <summary>
        /// Unlike the other change flags, this one has no NonSerialized attribute, so its value is
        /// kept through serialization.
        /// </summary>
        private bool mIsHatchChanged;

        #endregion

        #region property

        public int Color
        {
            get { return mColor; }
            set { mColor = value; }
        }
        public double LineWidth
        {
            get { return mLineWidth; }
            set { mLineWidth = value; }
        }

        public int SymbolType
        {
            get { return mSymbolType; }
            set { mSymbolType = value; }
        }
        public double SymbolSize
        {
            get { return mSymbolSize; }
            set { mSymbolSize = value; }
        }
        public bool Locked
        {
            get { return mLocked; }
            set { mLocked = value; }
        }
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public Interfaces.ITakeoffHatch Hatch
        {
            get { return mHatch; }
            set { mHatch = value; }
        }

        /// <summary>
        /// Setting Color does not set this flag; it changes only when assigned directly.
        /// </summary>
        public bool IsColorChanged
        {
            set { mIsColorChanged = value; }
            get { return mIsColorChanged; }
        }

        public bool IsLineWidthChanged
        {
            set { mIsLineWidthChanged = value; }
            get { return mIsLineWidthChanged; }
        }

        public bool IsSymbolTypeChanged
        {
            set { mIsSymbolTypeChanged = value; }
            get { return mIsSymbolTypeChanged; }
        }

        public bool IsSymbolSizeChanged
        {
            set { mIsSymbolSizeChanged = value; }
            get { return mIsSymbolSizeChanged; }
        }

        public bool IsLockChanged
        {
            set { mIsLockChanged = value; }
            get { return mIsLockChanged; }
        }

        public bool IsVisibleChanged
        {
            set { mIsVisibleChanged = value; }
            get { return mIsVisibleChanged; }
        }

        public bool IsHatchChanged
        {
            set { mIsHatchChanged = value; }
            get { return mIsHatchChanged; }
        }

        #endregion property

        #region Public Methods

        /// <summary>
        /// The copy is built through the default constructor, so all of its change flags are false
        /// whatever this instance's flags are.
        /// </summary>
        public MarkupProperty Clone()
        {
            MarkupProperty newProperty = new MarkupProperty();
            newProperty.Color = this.Color;
            newProperty.LineWidth = this.LineWidth;
            newProperty.SymbolType = this.SymbolType;
            newProperty.SymbolSize = this.SymbolSize;
            newProperty.Locked = this.Locked;
            newProperty.Visible = this.Visible;
            // Copies the reference, so the clone and the original share one hatch object.
            newProperty.Hatch = this.Hatch;

            return newProperty;
        }

        #endregion Public Methods
    }
}
