/*
 * Ordered list of ToolBarButton objects. Every Add overload ends in Add(item, index), which marks
 * the button visible and then appends or inserts it. The overloads that take picture and text set
 * those first, and AddDynamic also tags the button's internal name. Keys are matched
 * case-insensitively, returning the first match, and Dispose disposes every button but leaves them
 * in the list.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;

namespace Autodesk.Map.IM.Forms
{
    public class ToolBarButtons : IEnumerable, IDisposable
    {
        private ArrayList mItems;

        public ToolBarButtons()
        {
            this.mItems = new ArrayList();
            this.disposedValue = false;
        }

        public void Clear()
        {
            this.mItems.Clear();
        }

        public void AddDynamic(ToolBarButton item, string pictureFile, string text)
        {
            item.PictureFile = pictureFile;
            item.Text = text;
            // This marker string is what the button's Name property returns afterwards.
            item._Internal.Name = "Autodesk.Map.IM.Forms.SpecialToolBarButtonType.Dynamic";
            this.Add(item);
        }

        public void AddDynamic(ToolBarButton item)
        {
            item._Internal.Name = "Autodesk.Map.IM.Forms.SpecialToolBarButtonType.Dynamic";
            this.Add(item);
        }

        public void AddSeparator(ToolBarButton item)
        {
            // In web mode nothing is added. On desktop the empty picture name has no dot, so the
            // PictureFile setter turns it into ".ico" for an enabled button.
            if (Server.IsDesktop())
            {
                item.Text = "-";
                item.PictureFile = "";
                this.Add(item);
            }
        }

        public void Add(ToolBarButton item, string pictureFile, string text)
        {
            item.Text = text;
            item.PictureFile = pictureFile;
            this.Add(item);
        }

        public void Add(ToolBarButton item, string pictureFile, string text, int index)
        {
            item.Text = text;
            item.PictureFile = pictureFile;
            this.Add(item, index);
        }

        public void Add(ToolBarButton item)
        {
            this.Add(item, -1);
        }

        public void Add(ToolBarButton item, int index)
        {
            item._Internal.Visible = true;
            // Negative or past-the-end indexes append, and an index equal to Count inserts at the
            // end with the same effect. With 3 items, index 5 or -1 puts the button at position 3.
            // Nothing stops the same button from being added twice.
            if (index < 0 | index > this.mItems.Count)
            {
                this.mItems.Add(item);
            }
            else
            {
                this.mItems.Insert(index, item);
            }
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator result = this.mItems.GetEnumerator();
            return result;
        }

        public int Count
        {
            get
            {
                int count = this.mItems.Count;
                return count;
            }
        }

        public int IndexOf(ToolBarButton item)
        {
            int result = this.mItems.IndexOf(item);
            return result;
        }

        public ToolBarButton GetItemByKey(string key)
        {
            // Both sides are upper-cased, so "save" finds a button keyed "Save"; a null key, or a
            // button with a null key, throws.
            key = key.ToUpper();
            checked
            {
                IEnumerator enumerator = this.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ToolBarButton toolBarButton = (ToolBarButton)enumerator.Current;
                    bool keyMatches = Operators.CompareString(toolBarButton.Key.ToUpper(), key, false) == 0;
                    if (keyMatches)
                    {
                        return toolBarButton;
                    }
                }

                // Null when no button's key matches.
                return null;
            }
        }

        public bool ContainsKey(string key)
        {
            bool result = this.GetItemByKey(key) != null;
            return result;
        }


        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                // Each button unsubscribes its handlers and unregisters from Server; the list
                // itself is not cleared.
                IEnumerator enumerator = this.mItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ((ToolBarButton)enumerator.Current).Dispose();
                }
            }

            this.disposedValue = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
