/*
 * Holds the detail dialogs of one parent Dialog and keeps that list in step with the parent's
 * DialogDetails records. Adding by name takes a dialog from the parent's Dialogs collection, saves
 * its master and detail field links, lists it, and appends a visible DialogDetail record. Removing
 * by name drops the dialog from the list and deletes the matching records. Name lookups first
 * normalize names to the parent-qualified form. Active tracks the selected detail and moves the
 * desktop tab when the parent is a desktop dialog.
 */
using System.Collections;

namespace Autodesk.Map.IM.Forms
{
    public class DetailDialogs : IEnumerable
    {
        // Private Members
        private ArrayList items;
        private Dialog mParentDialog;
        /// <summary>
        /// Null until it is set or first read; the getter then falls back to the first listed
        /// dialog.
        /// </summary>
        private Dialog mActive;

        // Public Methods

        public DetailDialogs(Dialog parentDialog)
        {
            items = new ArrayList();
            mParentDialog = parentDialog;
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator result;

            result = items.GetEnumerator();

            return result;
        }

        public int Count
        {
            get
            {
                int result;

                result = items.Count;

                return result;
            }
        }

        public bool Contains(string name)
        {
            bool result;

            result = Item(name) != null;

            return result;
        }

        public void Add(string name, string masterFieldName, string detailFieldName)
        {
            // The dialog must already exist in the parent's Dialogs, and its links are saved
            // before it is listed.
            Dialog tmpDialog = mParentDialog.Dialogs.Item(name);

            tmpDialog.MasterFieldName = masterFieldName;
            tmpDialog.DetailFieldName = detailFieldName;
            tmpDialog.Save();

            Add(tmpDialog);

            Autodesk.Map.IM.Data.Doc.Forms.DialogDetail dialogDetail = new Autodesk.Map.IM.Data.Doc.Forms.DialogDetail(mParentDialog.DataDocFormsDialog, name);
            // Read after the dialog has been added, so tab order starts at 1: the first detail
            // gets 1 and the second gets 2.
            dialogDetail.TabOrder = items.Count;
            dialogDetail.Visible = true;

            mParentDialog.DataDocFormsDialog.DialogDetails.Add(dialogDetail);
        }

        public void Remove(string Name)
        {
            Dialog myItem;

            myItem = Item(Name);

            if (myItem != null)
            {
                items.Remove(myItem);

                foreach (Autodesk.Map.IM.Data.Doc.Forms.DialogDetail tmpDialogDetail in mParentDialog.DataDocFormsDialog.DialogDetails)
                {
                    if (tmpDialogDetail.DetailDialogName == Name)
                    {
                        mParentDialog.DataDocFormsDialog.DialogDetails.Delete(tmpDialogDetail);
                    }
                }

                mParentDialog.DataDocFormsDialog.DialogDetails.Reset();
            }
        }

        /// <summary>
        /// Lists a dialog without touching the DialogDetails records, unlike Add and Remove by
        /// name.
        /// </summary>
        internal void Add(Dialog Item)
        {
            items.Add(Item);
        }

        internal void Remove(Dialog Item)
        {
            items.Remove(Item);
        }

        public Dialog Item(int index)
        {
            Dialog result;

            // Indexes the list directly, so an index out of range makes ArrayList throw.
            result = (Dialog)items[index];

            return result;
        }

        public int IndexOf(string name)
        {
            int result;

            // A name that resolves to no dialog passes null to IndexOf.
            result = items.IndexOf(Item(name));

            return result;
        }

        public Dialog Item(string name)
        {
            // Names are upper-cased, trimmed and, if unqualified, prefixed with the parent name
            // and '#', so " edit " under parent "Road" becomes "ROAD#EDIT". The comparison below
            // is exact, so a stored Name must already be in that form to match, and a null name
            // throws here.
            name = name.ToUpper().Trim();

            if (name.IndexOf('#') == -1)
            {
                name = mParentDialog.Name.ToUpper() + "#" + name;
            }

            foreach (Dialog result in items)
            {
                if (result.Name == name)
                {
                    return result;
                }
            }

            return null;
        }

        // Properties

        public Dialog Active
        {
            get
            {
                Dialog result;
                // Picks the first listed dialog on first read; with no items, the result stays
                // null.
                if (mActive == null)
                {
                    foreach (Dialog tmpDetail in items)
                    {
                        mActive = tmpDetail;
                        break;
                    }
                }

                result = mActive;

                return result;
            }
            set
            {
                if (mParentDialog.IsDesktop)
                {
                    // A dialog that is not in the list gives -1 as the selected tab index.
                    int index = items.IndexOf(value);
                    mParentDialog.Desktop.SelectedDetailTab = index;
                }

                // Stored whether or not the dialog is in the list.
                mActive = value;
            }
        }
    }
}
