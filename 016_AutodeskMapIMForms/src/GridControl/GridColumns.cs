/*
 * Keeps an ordered list of GridColumn objects in an ArrayList, with indexed access, a count,
 * clearing and enumeration in insertion order. Add changes each column before storing it: the name
 * is upper-cased and trimmed, and a zero width is replaced by a default scaled for high DPI.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;

namespace Autodesk.Map.IM.Forms.GridControl
{
    internal class GridColumns : IEnumerable
    {
        private ArrayList vmob_Items;

        public GridColumns()
        {
            vmob_Items = new ArrayList();
        }

        public void Clear()
        {
            vmob_Items.Clear();
        }

        public int Count
        {
            get
            {
                int count = vmob_Items.Count;
                return count;
            }
        }

        public GridColumn this[int index]
        {
            get
            {
                GridColumn column = (GridColumn) vmob_Items[index];
                return column;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the list is empty, so callers must check the
        /// result.
        /// </summary>
        public GridColumn LastItem
        {
            get
            {
                GridColumn column;
                if (vmob_Items.Count > 0)
                {
                    column = (GridColumn) vmob_Items[this.vmob_Items.Count - 1];
                }
                else
                {
                    column = null;
                }
                return column;
            }
        }

        public void Add(GridColumn GridColumn)
        {
            // The column passed in is changed in place, and its Name must not be null here or
            // ToUpper throws.
            GridColumn.Name = GridColumn.Name.ToUpper().Trim();
            // Only an exact zero gets the scaled default; any other width, negative ones included,
            // is kept as given.
            if (GridColumn.Width == 0)
            {
                GridColumn.Width = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(100);
            }
            vmob_Items.Add(GridColumn);
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator enumerator = vmob_Items.GetEnumerator();
            return enumerator;
        }

    }

}
