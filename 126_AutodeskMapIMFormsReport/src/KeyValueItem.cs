/*
 * Holds a serializable pair of a key string and a display string, plus an untyped Tag for caller
 * data; ReportHelper.GetSortedReportCaptions fills Key with a report id and Value with its
 * caption.
 */
using System;

namespace Autodesk.Map.IM.Forms.Report
{
    [Serializable()]
    internal class KeyValueItem
    {
        // Constructors
        public KeyValueItem()
        {
        }

        public KeyValueItem(string key, string value)
        {
            mKey = key;
            mValue = value;
        }

        // Properties

        public string Key
        {
            get
            {
                return mKey;
            }

            set
            {
                mKey = value;
            }
        }

        public string Value
        {
            get
            {
                return mValue;
            }

            set
            {
                mValue = value;
            }
        }

        public object Tag
        {
            get
            {
                return mTag;
            }

            set
            {
                mTag = value;
            }
        }

        // ToString
        public override string ToString()
        {
            // Returns Value rather than Key, so a list control showing these items displays the
            // caption text; a null Value gives null.
            return mValue;
        }

        // field declarations
        private string mKey;
        private string mValue;
        private object mTag;

    }
}
