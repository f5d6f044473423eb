/*
 * WinForms date-time picker used as the desktop GUI of the form DateTimePicker. It stores the
 * form-level DateTimePickerFormat and maps each known value onto the native format, the custom
 * format string and the up-down setting. Value passes straight through to the base control.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;


namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class DateTimePicker : global::System.Windows.Forms.DateTimePicker, IControl, IDateTimePicker
    {
        private new Autodesk.Map.IM.Forms.DateTimePicker mOwner;

        private Autodesk.Map.IM.Forms.DateTimePickerFormat mFormat;

        internal DateTimePicker(Autodesk.Map.IM.Forms.DateTimePicker owner)
        {
            // Only the field is set here. The native Format and ShowUpDown keep their own defaults
            // until the Format setter runs.
            mFormat = DateTimePickerFormat.Date;
            mOwner = owner;
        }

        public Control Owner
        {
            get
            {
                Control Owner = mOwner;
                return Owner;
            }
        }

        [Browsable(false)]
        public new DateTime Value
        {
            get
            {
                DateTime Value = base.Value;
                return Value;
            }
            set
            {
                base.Value = value;
            }
        }

        public new Autodesk.Map.IM.Forms.DateTimePickerFormat Format
        {
            get
            {
                DateTimePickerFormat Format = mFormat;
                return Format;
            }
            set
            {
                mFormat = value;
                // Date uses the culture's short date pattern with a calendar drop-down.
                // DateAndTime uses a fixed day.month.year pattern with 24-hour time. Time shows
                // only the time, with up-down arrows instead of a calendar. Any other value is
                // stored in mFormat but leaves the native control unchanged.
                switch (mFormat)
                {
                    case DateTimePickerFormat.Date:
                        base.Format = global::System.Windows.Forms.DateTimePickerFormat.Short;
                        base.ShowUpDown = false;
                        break;
                    case DateTimePickerFormat.DateAndTime:
                        base.Format = global::System.Windows.Forms.DateTimePickerFormat.Custom;
                        base.CustomFormat = "dd.MM.yyyy HH:mm:ss";
                        base.ShowUpDown = false;
                        break;
                    case DateTimePickerFormat.Time:
                        base.Format = global::System.Windows.Forms.DateTimePickerFormat.Time;
                        base.ShowUpDown = true;
                        break;
                }
            }
        }
    }
}
