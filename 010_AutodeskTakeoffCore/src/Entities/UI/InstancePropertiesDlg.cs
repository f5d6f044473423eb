/*
 * Builds a property dialog for one takeoff object from EntityPropertyRows. Each row is prefilled
 * from the object, and there is one extra row for each dimension the object has a value for. After
 * the dialog closes, the caller reads the properties. An unchanged text comes back as the object's
 * own value, and unparsable complexity text falls back to the object's complexity.
 * OverridableValueInfoList holds only the dimensions whose typed number differs. Each property
 * reads the object again when called, so it compares against the object's values at that moment.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// A takeoff object's name, code (WBS), remarks, complexity and the dimensions it has
    /// (height, width, thickness, in their own units). The dialog has no mapping page, so it
    /// hands out no mapping change.
    /// </summary>
    public class InstancePropertiesDlg : BaseDlg
    {
        /// <summary>
        /// The order of this array sets the order of the dimension rows, and a dimension the object
        /// lacks gets no row.
        /// </summary>
        private static readonly TakeoffValueType[] DimensionTypes =
        {
            TakeoffValueType.Height, TakeoffValueType.Width, TakeoffValueType.Thickness
        };

        private ITakeoffObject mTakeoffObject;
        private TextBox mTextBoxName = new TextBox();
        private TextBox mTextBoxWBS = new TextBox();
        private TextBox mTextBoxRemarks = new TextBox { Multiline = true, Height = 60 };
        private TextBox mTextBoxComplexity = new TextBox();
        /// <summary>
        /// Holds entries only for the dimensions that got a row, and OverridableValueInfoList walks
        /// it.
        /// </summary>
        private Dictionary<TakeoffValueType, TextBox> mDimensionBoxes = new Dictionary<TakeoffValueType, TextBox>();

        public InstancePropertiesDlg(ITakeoffObject takeoffObject, ITakeoffCore takeoffCore)
        {
            mTakeoffObject = takeoffObject;
            // ClientSize is set before any rows are added, because EntityPropertyRows sizes each
            // box from its width (360 - 112 = 248 pixels) and places the buttons from it.
            ClientSize = new Size(360, 290);
            Text = takeoffObject.Name;
            EntityPropertyRows.Add(this, "Name", mTextBoxName, 12);
            EntityPropertyRows.Add(this, "WBS", mTextBoxWBS, 40);
            EntityPropertyRows.Add(this, "Remarks", mTextBoxRemarks, 68);
            // Placed at 136 because the 60-pixel Remarks box starts at 68 and ends at 128.
            EntityPropertyRows.Add(this, "Complexity", mTextBoxComplexity, 136);
            mTextBoxName.Text = takeoffObject.Name;
            mTextBoxWBS.Text = takeoffObject.WBS;
            mTextBoxRemarks.Text = takeoffObject.Remarks;
            // Both the formatting here and the parsing in Complexity use CurrentCulture, so the
            // decimal separator is the same in both directions.
            mTextBoxComplexity.Text = takeoffObject.Complexity.ToString(CultureInfo.CurrentCulture);
            int top = 164;
            foreach (TakeoffValueType type in DimensionTypes)
            {
                IOverridableValue value = takeoffObject.GetValue(type);
                if (value != null)
                {
                    TextBox box = new TextBox { Text = value.OriginalValue.ToString(CultureInfo.CurrentCulture) };
                    EntityPropertyRows.Add(this, type + " (" + value.UomAbbreviation + ")", box, top);
                    mDimensionBoxes.Add(type, box);
                    // With all three dimensions, the rows sit at 164, 192 and 220 and top ends at
                    // 248, so the buttons go at 256. With no dimensions, they go at 172.
                    top += 28;
                }
            }
            EntityPropertyRows.AddButtons(this, top + 8);
        }

        public string ObjectName
        {
            get { return EntityPropertyRows.Edited(mTextBoxName.Text, mTakeoffObject.Name); }
        }

        public string WBS
        {
            get { return EntityPropertyRows.Edited(mTextBoxWBS.Text, mTakeoffObject.WBS); }
        }

        public string Remarks
        {
            get { return EntityPropertyRows.Edited(mTextBoxRemarks.Text, mTakeoffObject.Remarks); }
        }

        /// <summary>
        /// The complexity typed; text that is no number keeps the object's.
        /// </summary>
        public double Complexity
        {
            get
            {
                double complexity;
                // NumberStyles.Float accepts surrounding white space, a sign, a decimal point and
                // an exponent, but no thousands separators. In en-US, "1e2" gives 100, while
                // "1,000" fails and keeps the object's complexity.
                return double.TryParse(mTextBoxComplexity.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out complexity)
                    ? complexity
                    : mTakeoffObject.Complexity;
            }
        }

        /// <summary>
        /// None: the dialog has no mapping page.
        /// </summary>
        public IList<TeltaTro> TeltaTroList
        {
            get { return null; }
        }

        /// <summary>
        /// Each dimension whose typed value differs from the object's, as a copy of the object's
        /// value holding the new one.
        /// </summary>
        public IDictionary<TakeoffValueType, IOverridableValue> OverridableValueInfoList
        {
            get
            {
                Dictionary<TakeoffValueType, IOverridableValue> values = new Dictionary<TakeoffValueType, IOverridableValue>();
                foreach (KeyValuePair<TakeoffValueType, TextBox> entry in mDimensionBoxes)
                {
                    IOverridableValue current = mTakeoffObject.GetValue(entry.Key);
                    double typed;
                    // A box counts only when the object still has the dimension, its text parses,
                    // and the number differs exactly from OriginalValue. An empty or unparsable
                    // box is left out without notice.
                    if (current != null
                        && double.TryParse(entry.Value.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed)
                        && typed != current.OriginalValue)
                    {
                        // The new number is set on the Clone result, not on current, which is the
                        // value the object itself returned.
                        IOverridableValue changed = (IOverridableValue)current.Clone();
                        changed.OriginalValue = typed;
                        values.Add(entry.Key, changed);
                    }
                }
                // When nothing changed, the dictionary is empty, not null.
                return values;
            }
        }
    }
}
