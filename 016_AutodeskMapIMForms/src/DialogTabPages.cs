/*
 * Keeps the ordered, 1-based list of tab pages for a Dialog, with a table page that SetData
 * appends and that Add and Remove keep at the end. SetData builds the pages from a ';'-separated
 * name list and a '|'-separated group-suspend list. GetNames and GetGroupSuspends give back the
 * same formats without that last page, so Remove can rebuild the list by passing them to SetData.
 * SelectedIndex picks a page not suspended for the current user, then notifies the dialog's
 * controls and TabPageChanged subscribers. When not running under AutoCAD, selection and
 * visibility changes are also pushed to the dialog's desktop.
 */
using System;

namespace Autodesk.Map.IM.Forms
{
    public class DialogTabPages : System.Collections.IEnumerable
    {
        private Dialog mDialog;

        internal DialogTabPages(Dialog dialog)
        {
            mDialog = dialog;
        }

        /// <summary>
        /// Holds DialogTabPage objects in display order; each page's Index is its list position
        /// plus one.
        /// </summary>
        private System.Collections.ArrayList mItems = new System.Collections.ArrayList();
        private bool mVisible;
        private DialogTabPage? mSelected;
        /// <summary>
        /// Starts at 1 because page indexes are 1-based.
        /// </summary>
        private int mDefaultIndex = 1;
        private event EventHandler? TabPageChangedEvent;

        public event EventHandler TabPageChanged
        {
            // Uses a lock-free loop: the combined delegate is stored only if the field still holds
            // the handler that was read, otherwise it reads again and retries, so concurrent
            // subscribers are not lost.
            add
            {
                EventHandler? handler;
                EventHandler? newHandler;
                do
                {
                    handler = TabPageChangedEvent;
                    newHandler = (EventHandler)Delegate.Combine(handler, value)!;
                }
                while (System.Threading.Interlocked.CompareExchange(ref TabPageChangedEvent, newHandler, handler) != handler);
            }
            remove
            {
                EventHandler? handler;
                EventHandler? newHandler;
                do
                {
                    handler = TabPageChangedEvent;
                    newHandler = (EventHandler)Delegate.Remove(handler, value)!;
                }
                while (System.Threading.Interlocked.CompareExchange(ref TabPageChangedEvent, newHandler, handler) != handler);
            }
        }

        /// <summary>
        /// Returns the tab page index which shall be displayed when the dialog
        /// is first opened (depending on authorization)
        /// </summary>
        public int DefaultIndex
        {
            // Index values match Item(int) and SelectedIndex, where 1 is the first page.
            get { return mDefaultIndex; }
            set
            {
                mDefaultIndex = value;
            }
        }

        /// <summary>
        /// Same as Visible, but doesn't trigger desktop visibility set
        /// </summary>
        internal bool SetVisibility
        {
            set
            {
                // Only stores the flag; Visible also asks the desktop to redraw tab visibility.
                mVisible = value;
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                // Under AutoCAD the desktop is not updated; only the field changes.
                if (Autodesk.Map.IM.Config.Product.AutoCAD != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    mDialog.Desktop.SetTabPageVisibility();
                }
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        public int Count
        {
            // Includes the trailing table page.
            get { return mItems.Count; }
        }

        internal string GetGroupSuspends
        {
            get
            {
                System.Text.StringBuilder oSB = new System.Text.StringBuilder();
                int viCount = 0;
                foreach(DialogTabPage oTab in mItems)
                {
                    viCount++;
                    // Skips the last page (the table page), and puts a '|' after every other
                    // value, so pages A, B and T give "a|b|".
                    if(viCount < mItems.Count)
                    {
                        oSB.Append(oTab.GroupSuspend);
                        oSB.Append("|");
                    }
                }
                return oSB.ToString();
            }
        }

        public string GetNames
        {
            get
            {
                System.Text.StringBuilder oSB = new System.Text.StringBuilder();
                int viCount = 0;
                foreach(DialogTabPage oTab in mItems)
                {
                    viCount++;
                    // Leaves out the table page and ends every name with ';', e.g. pages A, B and
                    // T give "A;B;". This is the form SetData expects.
                    if(viCount < mItems.Count)
                    {
                        oSB.Append(oTab.Text);
                        oSB.Append(";");
                    }
                }
                return oSB.ToString();
            }
        }

        public DialogTabPage? Item(string? name)
        {
            // A null name becomes empty, so it matches a page whose text trims to empty.
            if (name == null) name = "";
            name = name.Trim().ToUpper();
            foreach (DialogTabPage page in mItems)
            {
                // The match ignores case and surrounding spaces on both sides.
                if (System.String.CompareOrdinal(name, page.Text.ToUpper().Trim()) == 0)
                {
                    return page;
                }
            }
            return null;
        }

        public DialogTabPage? Item(int index)
        {
            // The index is 1-based, so Item(1) is mItems[0].
            return (DialogTabPage)mItems[index - 1];
        }

        internal void SetData(string names, string groupSuspend)
        {
            // names should end with ';' (or be empty) so the table name stays a separate entry:
            // "A;B;" becomes "A;B;T;", which splits into A, B, T and a trailing empty string that
            // the loop below leaves out.
            names = names + Autodesk.Map.IM.Forms.My.Resources.Resources.sTable + ";";
            mItems.Clear();
            string[] viNames = names.Split(";".ToCharArray());
            string[] viSuspends = (groupSuspend ?? "").Split("|".ToCharArray());
            // Only values before the last '|' are used: "x|y|" sets GroupSuspend on pages 1 and 2,
            // and later pages keep their default.
            int viSuspend = viSuspends.Length - 1;
            for (int i = 1; i <= viNames.Length - 1; ++i)
            {
                DialogTabPage tp = new DialogTabPage();
                tp.Index = i;
                tp.Text = viNames[i - 1];
                if (i <= viSuspend)
                {
                    tp.GroupSuspend = viSuspends[i - 1];
                }
                mItems.Add(tp);
            }
        }

        public DialogTabPage? Selected
        {
            get { return mSelected; }
            set
            {
                mSelected = value;
                if (Autodesk.Map.IM.Config.Product.AutoCAD != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    // The value must not be null here, because its Index is passed to the desktop.
                    mDialog.Desktop.ActivateTab(mSelected!.Index);
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Returns 0 when nothing is selected.
                if (mSelected == null) return 0;
                return mSelected.Index;
            }
            set
            {
                foreach (DialogTabPage page in mItems)
                {
                    // First looks for the page with exactly this index that the current user may
                    // open.
                    if (page.Index == value && !page.IsSuspendedForCurrentUser)
                    {
                        // During dialog initialisation the field is set directly, so the desktop
                        // tab is not activated.
                        if (mDialog.InitMode)
                        {
                            mSelected = page;
                        }
                        else
                        {
                            Selected = page;
                        }
                        mDialog.Controls.OnTabPageChanged();
                        EventHandler? tabPageChangedEvent = TabPageChangedEvent;
                        // The event is read into a local first, so a handler removed at the same
                        // moment cannot leave a null call.
                        tabPageChangedEvent?.Invoke(mDialog, null!);
                        return;
                    }
                }
                // Falls back to the first page the user may open. For example, if page 1 is
                // suspended and page 2 is not, setting 1 selects page 2.
                foreach (DialogTabPage page in mItems)
                {
                    if (!page.IsSuspendedForCurrentUser)
                    {
                        if (mDialog.InitMode)
                        {
                            mSelected = page;
                        }
                        else
                        {
                            Selected = page;
                        }
                        mDialog.Controls.OnTabPageChanged();
                        EventHandler? tabPageChangedEvent = TabPageChangedEvent;
                        tabPageChangedEvent?.Invoke(mDialog, null!);
                        return;
                    }
                }
                // If every page is suspended, the selection stays as it was, but listeners are
                // still notified.
                mDialog.Controls.OnTabPageChanged();
                EventHandler? changedHandler = TabPageChangedEvent;
                changedHandler?.Invoke(mDialog, null!);
            }
        }


        public DialogTabPage Add(string caption)
        {
            // Takes the table page off the end so the new page goes before it. The list must not
            // be empty. For example, [A1, B2, T3] becomes [A1, B2, N3, T4].
            DialogTabPage oDefault = (DialogTabPage)mItems[mItems.Count - 1];
            mItems.Remove(oDefault);
            DialogTabPage oNewTP = new DialogTabPage();
            oNewTP.Index = mItems.Count + 1;
            oNewTP.Text = caption;
            oNewTP.GroupSuspend = "";
            mItems.Add(oNewTP);
            mItems.Add(oDefault);
            oDefault.Index = mItems.Count;
            return oNewTP;
        }

        public void Remove(int index)
        {
            // index is 0-based here, unlike Item(int). Removing the last position, the table page,
            // is ignored.
            if (index != mItems.Count - 1)
            {
                mItems.RemoveAt(index);
                // Rebuilds every page as a new object with renumbered indexes. Earlier page
                // references, including Selected, are therefore no longer items of the list.
                SetData(GetNames, GetGroupSuspends);
            }

            return;
        }
    }
}
