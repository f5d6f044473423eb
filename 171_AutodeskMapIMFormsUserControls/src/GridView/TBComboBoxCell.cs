/*
 * Displays a coded choice value in a grid cell as readable text, and hands editing to
 * TBComboBoxEditingControl. The cell finds its row object lazily, through DataBoundItem, from the
 * owning TBGridView's Items list. The first time that succeeds, it also decides whether the cell
 * is read-only, based on the property descriptor and on whether any choices exist. GetValue and
 * SetValue read and write the value live through the row item's PropertyDescriptor.
 * GetFormattedValue turns the stored key into display text. ParseFormattedValue passes the key
 * coming back from the editing control straight to SetValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    public class TBComboBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Null means not yet decided. The ReadOnly setter or the first successful DataBoundItem
        /// resolution fills it in. Once it has a value, DataBoundItem no longer recomputes it.
        /// </summary>
        private bool? isReadOnly = null;
        /// <summary>
        /// Row item cached by DataBoundItem. It is assigned only once and never cleared here.
        /// </summary>
        private DynamicPropertyItem dataBoundItem = null;
        public TBComboBoxCell()
        {
        }

        
        public override Type EditType
        {
            get
            {
                // A null EditType gives the grid no editing control to host, so a read-only cell
                // can never open the dropdown.
                if (isReadOnly.HasValue && isReadOnly.Value)
                {
                    return null;
                }
                return typeof(TBComboBoxEditingControl);
            }
        }
        
        /// <summary>
        /// The getter reports false (editable) if neither the setter nor DataBoundItem has set it
        /// yet.
        /// </summary>
        public override bool ReadOnly
        {
            get
            {
                return isReadOnly.HasValue && isReadOnly.Value;
            }
            set
            {
                isReadOnly = value;
            }
        }

        protected override Object GetFormattedValue(Object value,
                                            int rowIndex, ref DataGridViewCellStyle cellStyle,
                                            TypeConverter valueTypeConverter,
                                            TypeConverter formattedValueTypeConverter,
                                            DataGridViewDataErrorContexts context)
        {
            var descriptor = PropertyDescriptor;
            // There is no descriptor when no row item is found or the item does not know the
            // column's property. The raw value is then shown on the theme's disabled background.
            if(descriptor == null)
            {
                cellStyle.BackColor = AcMapCurrentTheme.ListViewDisabledBackgroundColor;
                return value;
            }
            if (DataBoundItem == null)
            {
                return value;
            }
            if (value == null || DBNull.Value.Equals(value))
            {
                return null;
            }
            DynamicPropertyItem item = DataBoundItem;
            string formattedValue = null;
            // Feature items take their display text from the parent record's value. Other items
            // ask the descriptor, if it implements IDynamicChoice, to format the key.
            if (item is FeaturePropertyItem)
            {
                FeaturePropertyItem feature = (item as FeaturePropertyItem);
                formattedValue = feature.GetParentValue(PropertyName);
            }
            else if (PropertyDescriptor is IDynamicChoice)
            {
                object formattedValueObject = ((IDynamicChoice)PropertyDescriptor).GetFormattedValue(value, item);
                if (formattedValueObject != null)
                {
                    formattedValue = formattedValueObject.ToString();
                }
            }

            // A key with no text is still shown, but set apart. For example, key 42 with no match
            // is shown as "(42)" in gray italics.
            if (String.IsNullOrEmpty(formattedValue))
            {
                formattedValue = String.Format("({0})", value);
                cellStyle.ForeColor = SystemColors.GrayText;
                cellStyle.Font = new Font(cellStyle.Font, FontStyle.Italic);
            }

			return formattedValue;
        }

        public override Object ParseFormattedValue(Object formattedValue,
                                                   DataGridViewCellStyle cellStyle,
                                                   TypeConverter formattedValueTypeConverter,
                                                   TypeConverter valueTypeConverter)
        {
			// The editing control already returns the selected key rather than text, so the value
			// passes through unchanged.
			return formattedValue;
        }

		internal TBGridView TBGridView
		{
			// This is null while the cell is not in a TBGridView, which makes Items null as well.
			get { return DataGridView as TBGridView;}
		}

		internal FeaturePropertyItemBindingList  Items
		{
			get
			{
				if (TBGridView == null)
					return null;

				return TBGridView.Items;
			}
		}

		public DynamicPropertyItem DataBoundItem
		{
			get
			{
                // The item is resolved only when the grid has items and the cell belongs to a real
                // row. Shared or template cells report RowIndex -1.
                if (dataBoundItem == null && Items != null && Items.Count > 0 && RowIndex > -1)
				{
                    // The field must be set before PropertyDescriptor is read below.
                    // PropertyDescriptor calls back into DataBoundItem, and with the field still
                    // null that call would recurse.
                    dataBoundItem = Items[RowIndex];
                    if (isReadOnly == null)
                    {
                        var descriptor = PropertyDescriptor;
                        // The cell is read-only if the descriptor is missing or read-only, or if a
                        // feature item has no parent values, or if IDynamicChoice gives no
                        // choices. Otherwise it is editable.
                        if(descriptor == null)
                        {
                            isReadOnly = true;
                        } else if(descriptor.IsReadOnly)
                        {
                            isReadOnly = true;
                        } else
                        {
                            DynamicPropertyItem item = dataBoundItem;
                            if (item is FeaturePropertyItem)
                            {
                                FeaturePropertyItem feature = (item as FeaturePropertyItem);
                                isReadOnly = feature.GetParentValues(PropertyName) == null;
                            }
                            else if (PropertyDescriptor is IDynamicChoice)
                            {
                                IDynamicChoice dynamicChoice = (IDynamicChoice)PropertyDescriptor;
                                var choice = dynamicChoice.GetChoices(item);
                                // With no list of choices there is nothing to pick, so the cell
                                // is read-only.
                                isReadOnly = choice == null;
                            }
                            else
                            {
                                isReadOnly = false;
                            }
                        }
                        // READONLY
                        base.ReadOnly = isReadOnly.Value;
                    }
				}

                return this.dataBoundItem;
			}
		}

		public String PropertyName
		{
			// The column name doubles as the property key, so each column must be named after the
			// property it shows.
			get { return OwningColumn.Name; }
		}
		
		internal PropertyDescriptor PropertyDescriptor
		{
			get
			{
				var item = DataBoundItem;
				if (item == null) return null;
				return item.GetPropertyDescriptor(PropertyName);
			}
		}

		protected override bool SetValue(int rowIndex, Object value)
		{
            if (DataBoundItem != null)
            {
                // Before comparing, DBNull is turned into null and a long.MinValue key is treated
                // as null. Choosing "no value" therefore writes null.
                Object currentData = PropertyDescriptor.GetValue(DataBoundItem);

                if (currentData == DBNull.Value)
                {
                    currentData = null;
                }

                // The editing control uses long.MinValue as the key that means no current data.
                if (value != null && (long)value == long.MinValue)
                {
                    value = null;
                }

                bool shouldSetValue = true;
                // An unchanged value skips the write and the logging entirely, for example current
                // 7 and new 7, or both null.
                if (currentData != null && currentData.Equals(value))
                {
                    shouldSetValue = false;
                }
                else if (currentData == null && value == null)
                {
                    shouldSetValue = false;
                }

                if (shouldSetValue)
                {
                    Guid operationGuid = Guid.Empty;
                    // An operation id is created only when debug logging is on. Otherwise
                    // EndOperation in the finally block receives Guid.Empty.
                    ILog performanceLogger = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);

                    try
                    {
                        if (performanceLogger.IsDebugEnabled)
                        {
                            operationGuid = Guid.NewGuid();
                            performanceLogger.DebugFormat(PerformanceStrings.BeginOperation, operationGuid, String.Format("Grid set value \"{0}\"", PropertyName));
                            if (PerformanceStrings.LogStackTrace)
                            {
                                performanceLogger.DebugFormat(PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                            }
                        }

                        // Clearing the text first removes a message left by an earlier failure
                        // once this write succeeds.
                        ErrorText = null;
                        PropertyDescriptor.SetValue(DataBoundItem, value);
                    }
                    catch (System.Exception e)
                    {
                        // A failing write is not rethrown. Its message becomes the cell's error
                        // text and is raised as a Parsing data error.
                        ErrorText = e.Message;
                        RaiseDataError(new DataGridViewDataErrorEventArgs(e, ColumnIndex, RowIndex,
                                                                          DataGridViewDataErrorContexts.Parsing));

                    }
                    finally
                    {
                        performanceLogger.DebugFormat(PerformanceStrings.EndOperation, operationGuid);
                    }
                }

                // always return true, error message will display if error otherwise cell will contain same value.
                return true;
            }

            // False means there was no row item to write to.
            return false;
		}

		
		protected override Object GetValue(int rowIndex)
		{
            // The value is read live from the descriptor on every call. It is null when there is
            // no row item or no descriptor.
            DynamicPropertyItem item = DataBoundItem;

            if (item != null)
            {
                PropertyDescriptor descriptor = PropertyDescriptor;
                if (descriptor != null)
                {
                    return descriptor.GetValue(item);
                }
                return null;
            }

            return null;
		}
		
    }
}
