/*
 * Text cell for a TBGridView that reads and writes values through the row item's property named
 * after the owning column, in the same pattern as TBImageCell: a cached item, a descriptor lookup
 * by name, and a logged write that reports errors. Formatting takes one of three paths depending
 * on the descriptor found. Painting adds a themed border around selected, editable, non-empty
 * cells after the normal drawing.
 */
#pragma warning disable 1591
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using log4net;
using System.ComponentModel;
using Autodesk.Map.IM.Collections;
using AcMapThemeUtilMgd;
using System.Drawing;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// TBDataGrid textbox column RallaDex client.
    /// </summary>
    public class TBTextBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Border width for the selection rectangle, computed once per cell by passing 1 to
        /// ControlHiPPIHelper.ReCalcValueUnderHiPPI.
        /// </summary>
        readonly int borderSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
        /// <summary>
        /// Cached row item, set on the first lookup and never cleared.
        /// </summary>
        private DynamicPropertyItem dataBoundItem;

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, 
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // for those Properties not exists,like the ReadOnly mark, simple set the cell to
            // readonly and set the backcolor to disabled color.
            PropertyDescriptor pd = this.PropertyDescriptor;
            // With no property, the cell gets the disabled background, becomes read-only, and the
            // raw value is returned.
            if (pd == null)
            {
                cellStyle.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewDisabledBackgroundColor;
                this.ReadOnly = true;
                return value;
            }
            else if (pd is DynamicPropertyDescriptor)
            {
                DynamicPropertyDescriptor dpd = pd as DynamicPropertyDescriptor;
                return dpd.GetFormattedValue(value);
            }
            else
            {
                return this.GetValue(rowIndex);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, 
            DataGridViewElementStates cellState, 
            object value, object formattedValue, 
            string errorText, DataGridViewCellStyle cellStyle, 
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The normal drawing runs first so the border is drawn on top of it.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            // Value reads through GetValue, so a bound value that is not a string counts as empty
            // and gets no border.
            string strValue = this.Value as string;
            if (string.IsNullOrEmpty(strValue) || base.ReadOnly || base.IsInEditMode)
            {
                return;
            }

            if (this.Selected)
            {
		        // Example with a port of 1 and a cell at (10, 20) sized 100 by 22: the rectangle
		        // starts at (11, 21) and is 97 by 19, moved in by one port and shrunk by three
		        // ports in each direction.
		        int port = borderSize;
		        using (Pen p = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.ListBoxBorderColor, port))
                {
                    Rectangle newBound = new Rectangle(
                        cellBounds.X + port, cellBounds.Y + port, cellBounds.Width - 3*port, cellBounds.Height- 3*port);
                    graphics.DrawRectangle(p, newBound);
                }
            }
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            // Outside a TBGridView nothing is written and false is returned.
            if (Items != null)
            {
                Guid id = Guid.Empty;
                var logger = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
                try
                {
                    if (logger.IsDebugEnabled)
                    {
                        id = Guid.NewGuid();
                        logger.DebugFormat(PerformanceStrings.BeginOperation, 
                            id, String.Format("Grid set value \"{0}\"", PropertyName));
                        if (PerformanceStrings.LogStackTrace)
                        {
                            logger.DebugFormat(PerformanceStrings.StackTraceOutput, 
                                new System.Diagnostics.StackTrace());
                        }
                    }

                    ErrorText = null;
                    // A missing descriptor throws here too, and it is reported through the catch
                    // like any other setter failure.
                    PropertyDescriptor.SetValue(DataBoundItem, value);
                }
                catch (System.Exception x)
                {
                    // The message becomes the cell's error text, and the grid's DataError is
                    // raised with the parsing, current-cell-change and commit contexts.
                    ErrorText = x.Message;
                    RaiseDataError(new DataGridViewDataErrorEventArgs(x, ColumnIndex, RowIndex,
                        DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.CurrentCellChange |
                        DataGridViewDataErrorContexts.Commit));
                }
                finally
                {
                    // we must in the finally to ensure the End Operation performance log.
                    logger.DebugFormat(PerformanceStrings.EndOperation, id);
                }

                // Returns true whether or not the setter threw; a failure shows only through
                // ErrorText and DataError.
                return true;
            }
            return false;
        }

        /// <summary>
        /// rowIndex is ignored; the cached item is read, and null is returned when the item or the
        /// property is missing.
        /// </summary>
        protected override object GetValue(int rowIndex)
        {
            DynamicPropertyItem item = DataBoundItem;

            if (item != null)
            {
                PropertyDescriptor pd = PropertyDescriptor;
                if (pd != null)
                {
                    return pd.GetValue(item);
                }
                return null;
            }
            return null;
        }
        internal TBGridView TBGridView
        {
            get
            {
                TBGridView grid = DataGridView as TBGridView;
                return grid;
            }
        }

        internal FeaturePropertyItemBindingList Items
        {
            get
            {
                if (TBGridView == null)
                {
                    return null;
                }

                return TBGridView.Items;
            }
        }
        public DynamicPropertyItem DataBoundItem
        {
            get
            {
                // RowIndex is -1 for shared or detached cells, so no lookup happens then;
                // otherwise row i maps directly to Items[i].
                if (dataBoundItem == null && Items != null && Items.Count > 0
                    && RowIndex > -1)
                {
                    dataBoundItem = Items[RowIndex];
                }
                return dataBoundItem;
            }
        }
        public string PropertyName
        {
            get
            {
                // The column's Name, not its header text, selects the property.
                return OwningColumn.Name;
            }
        }
        internal PropertyDescriptor PropertyDescriptor
        {
            get
            {
                DynamicPropertyItem item = DataBoundItem;
                if (item == null)
                {
                    return null;
                }

                PropertyDescriptorCollection pdc = item.GetProperties();
                // Null when the item has no property by that name; GetFormattedValue turns that
                // into a disabled, read-only cell.
                PropertyDescriptor pd = pdc[PropertyName];
                return pd;
            }
        }
        
    }
}
