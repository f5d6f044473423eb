/*
 * Keeps the ordered child list of one wrapper Control and mirrors changes into the real control
 * tree. Add sets the child's parent, stores it, raises ControlAdded, then attaches either the
 * child's desktop component or its designer control, depending on whether the child is sited.
 * Remove and Clear detach only on the desktop side. Name lookups search this list first and then
 * descend depth-first through each child's own collection.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Forms.DesignTime;

namespace Autodesk.Map.IM.Forms;
public class ControlCollection : IList
{
    public class ControlAddedEventArgs : System.EventArgs
    {
        private Control controlField;

        public Control Control
        {
            get
            {
                return controlField;
            }
        }

        public ControlAddedEventArgs(Control control)
        {
            controlField = control;
        }
    }

    internal delegate void ControlAddedEventHandler(object sender, ControlAddedEventArgs args);

    private Control mParent;

    private ArrayList mItems;

    internal event ControlAddedEventHandler ControlAdded;

    public int Count => this.mItems.Count;

    public ControlCollection(Control parent)
    {
        mItems = new ArrayList();
        mParent = parent;
    }

    public void Clear()
    {
        mItems.Clear();
        // Desktop children are cleared only when the component's collection is not read-only; the
        // wrapper list is emptied either way.
        if (mParent.IsDesktop && !mParent.Component.Controls.IsReadOnly)
        {
            mParent.Component.Controls.Clear();
        }
    }

    public int Add(Control control)
    {
        control.SetParent = mParent;
        int result = mItems.Add(control);
        ControlAdded?.Invoke(this, new ControlAddedEventArgs(control));
        // Unsited children on the desktop join the parent's component. Sited children go to the
        // designer view when the parent's designer control has no Tag, and otherwise into that
        // designer control.
        if (control.Site == null)
        {
            if (mParent.IsDesktop)
            {
                mParent.Component.Controls.Add(control.Component);
            }
        }
        else if (mParent.DesignerControl.Tag == null)
        {
            ((System.Windows.Forms.Control)mParent.Designer.DesignerView).Controls.Add(control.DesignerControl);
        }
        else
        {
            mParent.DesignerControl.Controls.Add(control.DesignerControl);
        }

        return result;
    }

    [Obsolete("Never use this Function", true)]
    public int Add(object value)
    {
        int result = Add((Control)value);
        return result;
    }

    /// <summary>
    /// Casts and forwards to Add(Control), giving internal code an object-typed entry point that
    /// compiles, unlike the obsolete Add(object).
    /// </summary>
    internal int AddEx(object value)
    {
        int result = Add((Control)value);
        return result;
    }

    public void Remove(Control control)
    {
        mItems.Remove(control);
        if (mParent.IsDesktop)
        {
            mParent.Component.Controls.Remove(control.Component);
        }
    }

    [Obsolete("Never use this Function", true)]
    public void Remove(object value)
    {
        mItems.Remove(value);
    }

    [Obsolete("Never use this Function", true)]
    public void RemoveAt(int index)
    {
        mItems.RemoveAt(index);
    }

    public int IndexOf(Control control)
    {
        int result = mItems.IndexOf(control);
        return result;
    }

    public object this[int index]
    {
        get
        {
            object result = mItems[index];
            return result;
        }
        set
        {
            // Replaces the entry without reparenting it or touching the desktop or designer
            // controls.
            mItems[index] = value;
        }
    }

    private Control GetItemByName(string name)
    {
        // Both sides are trimmed or upper-cased, so the lookup ignores case and surrounding
        // spaces: " okButton " becomes "OKBUTTON" and matches a control named "OkButton".
        name = name.Trim().ToUpper();
        foreach (Control item in mItems)
        {
            if (string.CompareOrdinal(item.Name.ToUpper(), name) == 0)
            {
                Control found = item;
                return found;
            }
        }

        Control result = GetChild(name);
        return result;
    }

    /// <summary>
    /// Pre-order depth-first: the first item's whole subtree is searched before the second item is
    /// tested, so a deep match under an earlier item wins over a later top-level one. Returns null
    /// when nothing matches.
    /// </summary>
    internal Control GetChild(string name)
    {
        name = name.Trim().ToUpper();
        Control child = null;
        foreach (Control item in mItems)
        {
            if (string.Compare(item.Name.ToUpper(), name, ignoreCase: false) == 0)
            {
                child = item;
                break;
            }

            if (item.Controls.Count <= 0)
            {
                continue;
            }

            child = item.Controls.GetChild(name);
            if (child != null)
            {
                break;
            }
        }

        Control result = child;
        return result;
    }

    public IEnumerator GetEnumerator()
    {
        IEnumerator enumerator = mItems.GetEnumerator();
        return enumerator;
    }

    [Obsolete("This Function is only Compatibility Dummy with no functionality", true)]
    public void SetChildIndex(Control child, int newIndex)
    {
    }

    public bool Contains(object value)
    {
        bool result = mItems.Contains(value);
        return result;
    }

    [Obsolete("Never use this function", true)]
    public void CopyTo(Array array, int index)
    {
        mItems.CopyTo(array, index);
    }

    public int IndexOf(object value)
    {
        int result = mItems.IndexOf(value);
        return result;
    }

    [Obsolete("Never use this function", true)]
    public void Insert(int index, object value)
    {
        mItems.Insert(index, value);
    }

    public bool IsFixedSize => false;

    public bool IsReadOnly => false;

    public bool IsSynchronized => false;

    public object SyncRoot => this;

    /// <summary>
    /// Index 0 counts as the front and the end of the list as the back; only the wrapper order
    /// changes.
    /// </summary>
    internal void BringToFont(Control value)
    {
        mItems.Remove(value);
        mItems.Insert(0, value);
    }

    internal void SendToBack(Control value)
    {
        mItems.Remove(value);
        mItems.Add(value);
    }
}
