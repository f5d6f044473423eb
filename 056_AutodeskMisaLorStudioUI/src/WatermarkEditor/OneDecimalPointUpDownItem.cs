using System;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Holds a value cut to one decimal place, and equality compares the stored tenths count.
    /// </summary>
    public class OneDecimalPointUpDownItem
    {
        private int mValue; //We store it multipled by 10, so that we store only the first decimal point.

        public Double Value 
        { 
            get
            {
                return mValue / 10.0;
            }
            // Floor rounds toward negative infinity, so 1.29 becomes 12 tenths (1.2) and -1.21
            // becomes -13 tenths (-1.3).
            private set
            {
                //If there are more decimal points, they will be automatically removed.
                mValue = (int)Math.Floor(value * 10);
            }
        }

        public OneDecimalPointUpDownItem(double value)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value.ToString("0.0");
        }

        public override bool Equals(object obj)
        {
            OneDecimalPointUpDownItem other = obj as OneDecimalPointUpDownItem;

            return other != null && this.mValue == other.mValue;
        }

        public override int GetHashCode()
        {
            // Value depends only on mValue, so items that are equal hash alike.
            return Value.GetHashCode();
        }
    }
}
