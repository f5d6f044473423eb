/*
 * Shows a date or time value as text in a page field and parses the user's edit back on postback.
 * The Format picks one fixed pattern through FormatString, and Render and PreRender both use that
 * pattern with the invariant culture, so the text a page shows parses back to the same value on
 * the next round trip.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the form date picker: a text field holding the value in the chosen format.
    /// </summary>
    public class DateTimePicker : Control, IDateTimePicker
    {
        private Autodesk.Map.IM.Forms.DateTimePicker mOwner;

        /// <summary>
        /// Holds the time this view was created until it is set or posted.
        /// </summary>
        private DateTime mValue = DateTime.Now;

        private DateTimePickerFormat mFormat = DateTimePickerFormat.Date;

        internal DateTimePicker(Autodesk.Map.IM.Forms.DateTimePicker owner) : base(owner)
        {
            mOwner = owner;
        }

        public DateTime Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public DateTimePickerFormat Format
        {
            get { return mFormat; }
            set { mFormat = value; }
        }

        private string FormatString
        {
            get
            {
                switch (mFormat)
                {
                    case DateTimePickerFormat.DateAndTime:
                        return "dd.MM.yyyy HH:mm:ss";
                    case DateTimePickerFormat.Time:
                        return "HH:mm:ss";
                    // Date, and any other format, fall back to the day-first date pattern.
                    default:
                        return "dd.MM.yyyy";
                }
            }
        }

        /// <summary>
        /// On a postback the submitted text replaces the value when it parses in the control's format.
        /// </summary>
        public override void PreRender(Page page)
        {
            if (page.IsPostBack && mOwner.Enabled)
            {
                DateTime value;
                // Text that does not match the pattern exactly is ignored and the old value is
                // kept. With the Time pattern the parsed value takes the current date, since the
                // text carries no date.
                if (DateTime.TryParseExact(page.get_Form(mOwner.Guid), FormatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                {
                    mValue = value;
                }
            }
        }

        public override void Render(Page page)
        {
            page.Write("<input type='text' name='" + mOwner.Guid + "' value='" + mValue.ToString(FormatString, CultureInfo.InvariantCulture) + "'");
            if (!mOwner.Enabled)
            {
                page.Write(" disabled");
            }
            if (!mOwner.Visible)
            {
                page.Write(" style='visibility:hidden'");
            }
            if (mOwner.TabIndex > 0)
            {
                page.Write(" tabindex='" + Convert.ToString(mOwner.TabIndex) + "'");
            }
            page.WriteLine(">");
        }
    }
}
