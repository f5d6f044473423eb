namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// One row of a <see cref="CheckedListBox"/>: a key, the shown value, a tag and the check
    /// state. A change made here is shown in the list the item belongs to.
    /// </summary>
    public class CheckedListBoxItem
    {
        private string mKey;

        private string mValue;

        private bool mChecked;

        private CheckedListBoxItems mOwner;

        public CheckedListBoxItem(string key, string value, object tag, bool @checked)
        {
            mKey = key;
            mValue = value;
            Tag = tag;
            mChecked = @checked;
        }

        internal CheckedListBoxItems SetOwner
        {
            set { mOwner = value; }
        }

        public string Key
        {
            get { return mKey; }
            set { mKey = value; }
        }

        public string Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                mOwner?.RefreshItem(this);
            }
        }

        public object Tag { get; set; }

        public bool Checked
        {
            get { return mChecked; }
            set
            {
                mChecked = value;
                mOwner?.RefreshCheckedState(this);
            }
        }

        /// <summary>
        /// The list shows the value.
        /// </summary>
        public override string ToString()
        {
            return mValue;
        }
    }
}
