/*
 * Mutable holder for one markup format setting: a name, a type, an enabled flag and an untyped
 * value, each freely readable and writable.
 */
namespace Autodesk.Takeoff.Common.Data
{
    using System;

    public class MarkupFormatProperty
    {
        private bool mEnabled;
        private string mName;
        private MarkupFormatPropertyType mType;
        private object mValue;

        /// <summary>
        /// A new instance starts disabled, typed FormatProperty_None and named "NONE"; Value stays
        /// null until set.
        /// </summary>
        public MarkupFormatProperty()
        {
            this.mType = MarkupFormatPropertyType.FormatProperty_None;
            this.mName = "NONE";
            this.mEnabled = false;
        }

        public bool IsEnabled
        {
            get
            {
                return this.mEnabled;
            }
            set
            {
                this.mEnabled = value;
            }
        }

        public string Name
        {
            get
            {
                return this.mName;
            }
            set
            {
                this.mName = value;
            }
        }

        public MarkupFormatPropertyType Type
        {
            get
            {
                return this.mType;
            }
            set
            {
                this.mType = value;
            }
        }

        /// <summary>
        /// Value is stored as object with no check against Type, so readers must cast it to
        /// whatever the type implies.
        /// </summary>
        public object Value
        {
            get
            {
                return this.mValue;
            }
            set
            {
                this.mValue = value;
            }
        }
    }
}
