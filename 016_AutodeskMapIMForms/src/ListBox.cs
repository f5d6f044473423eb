using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical list box: a list of rows with single or multiple selection that raises Click,
    /// DoubleClick and SelectionChanged to its form.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultEvent("SelectionChanged")]
    public class ListBox : Control
    {
        private readonly IListBox mGui;

        private readonly ListBoxItems mItems;

        private bool? mAllowClickEvent;

        private bool? mAllowDoubleClickEvent;

        private bool? mAllowSelectionChangedEvent;

        public event EventHandler Click;

        public event EventHandler DoubleClick;

        public event ListEventHandler SelectionChanged;

        public ListBox()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.ListBox(this);
            }
            Gui = (IControl)mGui;
            mItems = new ListBoxItems(Desktop);
        }

        [Browsable(false)]
        public new Ui.Desktop.ListBox Desktop => (Ui.Desktop.ListBox)base.Desktop;

        [Browsable(false)]
        public ListBoxItems Items => mItems;

        [Browsable(false)]
        public string SelectedKey => mItems.SelectedKey;

        [Browsable(false)]
        public string SelectedValue => mItems.SelectedValue;

        /// <summary>
        /// Lets the user select several rows with Ctrl and Shift.
        /// </summary>
        [DefaultValue(false)]
        public bool MultiSelection
        {
            get { return Desktop.SelectionMode != SelectionMode.One; }
            set { Desktop.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        public void SetSelected(int index, bool value)
        {
            mGui.SetSelected(index, value);
        }

        /// <summary>
        /// Null raises Click only while a handler is attached; true or false force it on or off.
        /// </summary>
        public bool? AllowClickEvent
        {
            get { return mAllowClickEvent; }
            set { mAllowClickEvent = value; }
        }

        public bool? AllowDoubleClickEvent
        {
            get { return mAllowDoubleClickEvent; }
            set { mAllowDoubleClickEvent = value; }
        }

        public bool? AllowSelectionChangedEvent
        {
            get { return mAllowSelectionChangedEvent; }
            set { mAllowSelectionChangedEvent = value; }
        }

        internal void PerformClick()
        {
            if (mAllowClickEvent ?? Click != null)
            {
                RaiseEv(Click, this, EventArgs.Empty);
            }
        }

        internal void PerformDoubleClick()
        {
            if (mAllowDoubleClickEvent ?? DoubleClick != null)
            {
                RaiseEv(DoubleClick, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Carries the selected row's key and value; adding rows raises nothing.
        /// </summary>
        internal void PerformSelectionChanged()
        {
            if ((mAllowSelectionChangedEvent ?? SelectionChanged != null) && !mItems.InitMode)
            {
                ListEventArgs args = new ListEventArgs();
                args.Key = mItems.SelectedKey;
                args.Value = mItems.SelectedValue;
                RaiseEv(SelectionChanged, this, args);
            }
        }
    }
}
