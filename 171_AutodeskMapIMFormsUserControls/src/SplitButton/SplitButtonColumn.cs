/*
 * A DataGridView column whose cell template is a SplitButtonCell, and whose CellTemplate setter
 * rejects templates of types that do not fit that cell.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.SplitButton
{
    public class SplitButtonColumn : DataGridViewColumn
    {
        public SplitButtonColumn()
            : base(new SplitButtonCell())
        {
        }


        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Null passes through. Otherwise the value is accepted only when a SplitButtonCell
                // is assignable to the value's runtime type, and any other type throws
                // InvalidCastException.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(SplitButtonCell)))
                {
                    throw (new InvalidCastException("SplitButtonCell"));
                }
                base.CellTemplate = value;
            }
        }
    }
}
