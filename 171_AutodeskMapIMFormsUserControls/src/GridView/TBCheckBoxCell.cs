/*
 * Binds a checkbox cell to one property of a DynamicPropertyItem held in the owning TBGridView's
 * Items list, rather than to the grid's own data source. The row index selects the item and the
 * column name selects the property descriptor. GetValue and GetFormattedValue read through that
 * descriptor and SetValue writes through it. ParseValue normalises values of several kinds to bool
 * so the checkbox can show them.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using log4net;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Forms.UserControls.GridView {
    public class TBCheckBoxCell : DataGridViewCheckBoxCell {
        private DynamicPropertyItem dataBoundItem;
        public override object EditingCellFormattedValue {
            get {
                return base.EditingCellFormattedValue;
            }
            set {
                // Edited values that look boolean are stored as a real bool; anything else passes
                // through unchanged.
                bool? parsedValue = this.ParseValue(value);
                if (parsedValue.HasValue) {
                    base.EditingCellFormattedValue = parsedValue.GetValueOrDefault();
                    return;
                }
                base.EditingCellFormattedValue = value;
            }
        }

        public object Value {
            get { return base.Value; }
        }

        /// <summary>
        /// Accepts text that bool.TryParse understands, such as "True" or "false", and the integers
        /// 0 and 1. Inputs such as 2, "yes" or null give null, which callers treat as having no
        /// boolean value.
        /// </summary>
        private bool? ParseValue(object value) {
            if (value == null) {
                return null;
            }

            bool bValue;
            if (bool.TryParse(value.ToString(), out bValue)) {
                return bValue;
            }

            long intValue;
            if (long.TryParse(value.ToString(), out intValue)) {
                if (intValue == 0 || intValue == 1) {
                    return (intValue == 1);
                }
            }

            return null;
        }

        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context) {

            PropertyDescriptor propertyDescr = PropertyDescriptor;
            // When no matching property exists, the cell is shown greyed and made read-only, and
            // the raw value is returned unformatted.
            if (propertyDescr == null) {
                // cell is not editable
                cellStyle.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewDisabledBackgroundColor;
                this.ReadOnly = true;
                return value;
            }

            if (value == null || this.DataGridView == null)
            {
                return null; // formatting is not relevant here
            }

            // The passed value is ignored and re-read from the bound item, so the display follows
            // the item rather than the grid's stored cell value.
            return GetValue(rowIndex);
        }

        internal TBGridView TBGridView {
            get {
                return DataGridView as TBGridView;
            }
        }

        internal FeaturePropertyItemBindingList Items {
            get {
                var table = TBGridView;
                return table == null ? null : table.Items;
            }
        }

        public DynamicPropertyItem DataBoundItem {
            get {
                // The item is resolved from Items by row index on first use and then cached. A
                // shared cell with RowIndex -1, or an empty list, yields null.
                if (dataBoundItem == null && Items != null && Items.Count > 0 && RowIndex > -1) {
                    dataBoundItem = Items[RowIndex];
                }

                return dataBoundItem;
            }
        }

        public String PropertyName {
            get { return OwningColumn.Name; }
        }

        internal PropertyDescriptor PropertyDescriptor {
            get {
                var table = DataBoundItem;
                if (table == null)
                    return null;

                PropertyDescriptorCollection col = table.GetProperties();
                // The property is looked up by the column's Name; a column name that is not a
                // property of the item gives null.
                PropertyDescriptor prop = col[PropertyName];
                return prop;
            }
        }

        protected override bool SetValue(int rowIndex, object value) {
            if (Items != null) {
                Guid logGUID = Guid.Empty;
                var performanceLogger = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
                try {
                    if (performanceLogger.IsDebugEnabled) {
                        logGUID = Guid.NewGuid();
                        performanceLogger.DebugFormat(PerformanceStrings.BeginOperation,
                            logGUID, string.Format("Grid set value \"{0}\"", PropertyName));
                        if (PerformanceStrings.LogStackTrace) {
                            performanceLogger.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                        }
                    }

                    // The old error is cleared before writing, so a successful write leaves no
                    // error. A failure replaces it with the exception message and raises the
                    // grid's DataError event.
                    ErrorText = null; // remove probably set error
                    PropertyDescriptor.SetValue(DataBoundItem, value);
                }
                catch (System.Exception ex) {
                    ErrorText = ex.Message; // indicate an error for the user
                    RaiseDataError(new DataGridViewDataErrorEventArgs(ex, ColumnIndex, RowIndex,
                                       DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit));
                }
                finally {
                    performanceLogger.DebugFormat(PerformanceStrings.EndOperation, logGUID);
                }

                // Returns true once a write was attempted, even if it failed. It returns false
                // only when there is no TBGridView with an Items list.
                return true;
            }
            return false;
        }

        protected override object GetValue(int rowIndex) {

            DynamicPropertyItem item = DataBoundItem;
            if (item == null) {
                return null;
            }

            PropertyDescriptor property = PropertyDescriptor;
            if (property == null) {
                return null;
            }

            bool? bValue = ParseValue(property.GetValue(item));
            if (bValue.HasValue) {
                return bValue.Value;
            }

            return null;
        }
    }
}
