/*
 * Hosts a picture combo box from the Autodesk.Map.IM.Forms namespace inside a UserControl and
 * re-raises its SelectionChanged event with this wrapper as the sender. Assigning the private
 * mComboBox property moves the internal subscription from the old inner control to the new one.
 * The constructor performs that assignment, docks the inner control's Desktop, and turns on
 * AllowSelectionChangedEvent. Items, ItemHeight and ItemWidth forward to the same inner instance,
 * which the Control property also exposes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Desktop.Controls;

[ToolboxBitmap(typeof(PictureComboBox), "PictureComboBox.bmp")]
public class PictureComboBox : UserControl
{
    [AccessedThroughProperty("mComboBox")]
    private Autodesk.Map.IM.Forms.PictureComboBox _mComboBox;

    private PictureComboBoxEventHandler SelectionChangedEvent;

    private IContainer components;

    /// <summary>
    /// Assigning detaches mComboBox_SelectionChanged from the previous inner control and then
    /// attaches it to the new one, so a replaced control stops reaching this wrapper; a null old or
    /// new value skips that side.
    /// </summary>
    private Autodesk.Map.IM.Forms.PictureComboBox mComboBox
    {
        get
        {
            return _mComboBox;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // Two delegates for the same method and target compare equal, so this new delegate
            // still removes the one attached earlier.
            PictureComboBoxEventHandler handler = mComboBox_SelectionChanged;
            if (_mComboBox != null)
            {
                _mComboBox.SelectionChanged -= handler;
            }
            _mComboBox = value;
            if (_mComboBox != null)
            {
                _mComboBox.SelectionChanged += handler;
            }
        }
    }

    /// <summary>
    /// Add and remove read the current handler list, build the new list, and store it only if the
    /// field still holds what was read; if another thread changed it meanwhile, the loop retries
    /// with that newer value.
    /// </summary>
    public event PictureComboBoxEventHandler SelectionChanged
    {
        add
        {
            PictureComboBoxEventHandler pictureComboBoxEventHandler = this.SelectionChangedEvent;
            PictureComboBoxEventHandler oldEvent;
            do
            {
                oldEvent = pictureComboBoxEventHandler;
                PictureComboBoxEventHandler newEvent = (PictureComboBoxEventHandler)Delegate.Combine(oldEvent, value);
                pictureComboBoxEventHandler = Interlocked.CompareExchange(ref this.SelectionChangedEvent, newEvent, oldEvent);
            }
            while (pictureComboBoxEventHandler != oldEvent);
        }
        remove
        {
            PictureComboBoxEventHandler pictureComboBoxEventHandler = this.SelectionChangedEvent;
            PictureComboBoxEventHandler oldEvent;
            do
            {
                oldEvent = pictureComboBoxEventHandler;
                // Removing a handler that is not in the list leaves the list unchanged, and
                // removing the last handler leaves null.
                PictureComboBoxEventHandler newEvent = (PictureComboBoxEventHandler)Delegate.Remove(oldEvent, value);
                pictureComboBoxEventHandler = Interlocked.CompareExchange(ref this.SelectionChangedEvent, newEvent, oldEvent);
            }
            while (pictureComboBoxEventHandler != oldEvent);
        }
    }

    public PictureComboBox()
    {
        mComboBox = new Autodesk.Map.IM.Forms.PictureComboBox();
        InitializeComponent();
        base.Controls.Add(mComboBox.Desktop);
        mComboBox.Desktop.Dock = DockStyle.Fill;
        // This is set only after the setter above has subscribed to the inner control's
        // SelectionChanged event.
        mComboBox.AllowSelectionChangedEvent = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }

    public Autodesk.Map.IM.Forms.PictureComboBox Control
    {
        get
        {
            Autodesk.Map.IM.Forms.PictureComboBox result = mComboBox;
            return result;
        }
    }

    [Browsable(false)]
    public PictureComboBoxItems Items
    {
        get
        {
            PictureComboBoxItems result = mComboBox.Items;
            return result;
        }
    }

    /// <summary>
    /// The field is copied before the null check so a concurrent remove cannot clear it between
    /// check and call; the sender is replaced by this wrapper, and the event args pass through
    /// unchanged.
    /// </summary>
    private void mComboBox_SelectionChanged(object sender, PictureComboBoxEventArgs e)
    {
        PictureComboBoxEventHandler selectionChangedEvent = this.SelectionChangedEvent;
        selectionChangedEvent?.Invoke(this, e);
    }

    public int ItemHeight
    {
        get
        {
            // Control returns the same inner combo box as mComboBox, so both item sizes live
            // entirely on the inner control.
            int itemHeight = Control.ItemHeight;
            return itemHeight;
        }
        set
        {
            Control.ItemHeight = value;
        }
    }

    public int ItemWidth
    {
        get
        {
            int itemWidth = Control.ItemWidth;
            return itemWidth;
        }
        set
        {
            Control.ItemWidth = value;
        }
    }
}
