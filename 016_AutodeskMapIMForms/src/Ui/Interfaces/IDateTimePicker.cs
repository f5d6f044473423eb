using System;
namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// Interface Definition for basic UI Control element Date/Time Picker
    /// in IM Forms Desktop
    /// </summary>
    internal interface IDateTimePicker
    {
        /// <summary>
        /// Gets or sets the Value property
        /// </summary>
        DateTime Value { get; set; }

        /// <summary>
        /// Gets or sets the Format property, defining how the date and time values 
        /// show up within the control.
        /// </summary>
        DateTimePickerFormat Format { get; set; }
    }
}
