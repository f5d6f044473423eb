/*
 * Image cell for a TBGridView that reads and writes its value through a property of a row item
 * instead of storing the value itself. The row item is fetched from the grid's Items list by
 * RowIndex and cached, and the property is found by the owning column's Name; GetValue, SetValue
 * and GetFormattedValue all go through that lookup. Cells whose item has no such property are
 * shown with the theme's disabled background and made read-only. Writes are wrapped in performance
 * logging, and a failure becomes the cell's error text plus a grid DataError.
 */
#pragma warning disable 1591
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using log4net;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// TBDataGrid image cell RallaDex client.
    /// </summary>
    public class TBImageCell : DataGridViewImageCell
    {
        /// <summary>
        /// Cached on the first successful lookup and never reset, so the cell keeps the item it
        /// found then.
        /// </summary>
        private DynamicPropertyItem dataBoundItem;
        
        /// <summary>
        /// Null when the cell is not in a grid, or when the grid is a DataGridView of another type.
        /// </summary>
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
                // RowIndex is -1 for shared rows and for cells not in a grid, so no lookup happens
                // then; otherwise row i maps directly to Items[i].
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
        protected override object GetFormattedValue(object value, int rowIndex,
            ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // for those Properties not exists,like the ReadOnly mark, simple set the cell to
            // readonly and set the backcolor to disabled color.
            PropertyDescriptor pd = PropertyDescriptor;
            // The value is returned unformatted in both branches; only the style and ReadOnly
            // change.
            if (pd == null)
            {
                cellStyle.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewDisabledBackgroundColor;
                ReadOnly = true;
                return value;
            }
            return value;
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
                        // The id links the begin and end log lines. When debug logging is off it
                        // stays Guid.Empty, and the end call in finally logs nothing.
                        id = Guid.NewGuid();
                        logger.DebugFormat(PerformanceStrings.BeginOperation, 
                            id, String.Format("Grid set value \"{0}\"", this.PropertyName));
                        if (PerformanceStrings.LogStackTrace)
                        {
                            logger.DebugFormat(PerformanceStrings.StackTraceOutput, 
                                new System.Diagnostics.StackTrace());
                        }
                    }

                    ErrorText = null;
                    // A missing descriptor also throws here, and it is reported through the catch
                    // like any other setter failure.
                    PropertyDescriptor.SetValue(DataBoundItem, value);
                }
                catch (System.Exception x)
                {
                    // The message becomes the cell's error text, and the grid's DataError is
                    // raised with the parsing, current-cell-change and commit contexts.
                    ErrorText = x.Message;
                    RaiseDataError(new DataGridViewDataErrorEventArgs(x, 
                        ColumnIndex, RowIndex,
                        DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.CurrentCellChange | 
                        DataGridViewDataErrorContexts.Commit));
                }
                finally
                {
                    logger.DebugFormat(PerformanceStrings.EndOperation, id);
                }

                // Returns true whether or not the setter threw; a failure shows only through
                // ErrorText and DataError.
                return true;
            }
            return false;
        }

        /// <summary>
        /// rowIndex is not used; the cached item decides which object is read, and null comes back
        /// when either the item or the property is missing.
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
    }
}
