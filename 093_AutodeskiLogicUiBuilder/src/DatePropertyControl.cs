/*
 * Edits a date property with a DateEdit that offers Today and Clear buttons. UpdateValue caches
 * the connector's undefined-date value. It shows an empty editor for overridden, null, non-date or
 * undefined values. ValueForProperty turns a cleared editor (null) back into that cached value, so
 * it depends on UpdateValue having run with a connector first.
 */
using DevExpress.XtraEditors;
using Autodesk.iLogic.UiBuilderCore.Data;
using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    public class DatePropertyControl : iPropertyControl
    {
        private readonly DatePropertyControlSpec datePropertyControlSpec;
        /// <summary>
        /// Stays default(DateTime) until UpdateValue runs with a non-null connector.
        /// </summary>
        DateTime undefinedValue;

        public DatePropertyControl(DatePropertyControlSpec datePropertyControlSpec) : base(datePropertyControlSpec)
        {
            this.datePropertyControlSpec = datePropertyControlSpec;
        }

        public DatePropertyControl() : this(new DatePropertyControlSpec()) { }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            var control = new DateEdit();
            control.Properties.ShowToday = true;
            control.Properties.ShowClear = true;

            // The handlers may be null here, in which case no edit handlers are attached.
            controlHandlers?.AddBaseEditHandlers(control);

            // A read-only editor is left out of the Tab order.
            if (ReadOnly) control.TabStop = false;

            SetControlProperties(control, controlName);

            return control;
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            if (connector == null) return;

            undefinedValue = connector.InventorConnector.UndefinedDateValue;
            var editControl = Control as DateEdit;

            if (editControl != null)
            {
                var property = connector.InventorConnector.GetPropertyValue(PropertySetName, PropertyName);
                var value = property.Value;
                var dateTime = value as DateTime?;

                // Every case that has no usable date shows an empty editor instead of a
                // placeholder date.
                if (property.IsOverridden || value == null || !dateTime.HasValue || dateTime.Value == undefinedValue)
                    editControl.EditValue = null;
                else
                    editControl.DateTime = dateTime.Value;
            }
        }

        public override object ValueForProperty(object value)
        {
            // A cleared editor yields null, which is written back as the connector's undefined
            // date.
            if (value == null) return undefinedValue;

            return value;
        }
    }
}
