/*
 * Mirrors a logical combo box in a page's select element and reads the user's choice back on
 * postback. The item list and the selected index live here; each option's value is its index and
 * its text comes from the owner's Items.Value. PreRender turns a posted index into SelectedIndex,
 * which raises the owner's selection change, and Render then writes the current state, so
 * PreRender has to run before Render for the page to show the new choice.
 */
using System.Collections;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web UI of the combo box: a select element named after the owner's Guid, whose options are
    /// the items' keys and values.
    /// </summary>
    public class ComboBox : Control, IComboBox, IComboBoxItems
    {
        private Autodesk.Map.IM.Forms.ComboBox mOwner;

        private readonly ArrayList mItems = new ArrayList();

        private int mSelectedIndex = -1;

        private string mToolTipText = "";

        private bool mThemeSupportable;

        internal ComboBox(Autodesk.Map.IM.Forms.ComboBox owner) : base(owner)
        {
            mOwner = owner;
        }

        public IList Items => mItems;

        /// <summary>
        /// A change of the index is the owner's selection change.
        /// </summary>
        public int SelectedIndex
        {
            // An index left beyond the list, as after items were removed, reads as -1: with 3
            // items and index 2 stored, removing 2 items makes the getter give -1.
            get { return mSelectedIndex < mItems.Count ? mSelectedIndex : -1; }
            set
            {
                // Compared with the stored index, not the clamped getter, so setting -1 over such
                // a stale index still raises the event.
                if (value != mSelectedIndex)
                {
                    mSelectedIndex = value;
                    mOwner.PerformSelectionChangedEvent();
                }
            }
        }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 ? mItems[SelectedIndex] : null; }
            // IndexOf gives -1 for an item not in the list, which clears the selection.
            set { SelectedIndex = mItems.IndexOf(value); }
        }

        public string ToolTipText
        {
            get { return mToolTipText; }
            set { mToolTipText = value; }
        }

        public bool ThemeSupportable
        {
            get { return mThemeSupportable; }
            set { mThemeSupportable = value; }
        }

        /// <summary>
        /// On a postback the submitted option becomes the selection. Browsers do not submit
        /// disabled fields.
        /// </summary>
        public override void PreRender(Page page)
        {
            if (page.IsPostBack && mOwner.Enabled)
            {
                string submitted = page.get_Form(mOwner.Guid);
                // A missing or non-numeric field fails to parse and leaves the selection as it is;
                // -1 is accepted and means nothing selected.
                if (int.TryParse(submitted, out int index) && index >= -1 && index < mItems.Count)
                {
                    SelectedIndex = index;
                }
            }
        }

        public override void Render(Page page)
        {
            page.Write("<select name='" + mOwner.Guid + "'");
            if (!mOwner.Enabled)
            {
                page.Write(" disabled");
            }
            if (!mOwner.Visible)
            {
                page.Write(" style='visibility:hidden'");
            }
            if (mToolTipText.Length > 0)
            {
                page.Write(" title='" + System.Net.WebUtility.HtmlEncode(mToolTipText) + "'");
            }
            page.WriteLine(">");
            for (int i = 0; i < mItems.Count; i++)
            {
                page.Write("<option value='" + i + "'");
                if (i == SelectedIndex)
                {
                    page.Write(" selected");
                }
                page.WriteLine(">" + System.Net.WebUtility.HtmlEncode(mOwner.Items.Value(i)) + "</option>");
            }
            page.WriteLine("</select>");
        }
    }
}
