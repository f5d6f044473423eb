/*
 * Exposes a combo box control whose actual widget is a desktop or web implementation, picked once
 * in the constructor from IsDesktop. The same GUI object also backs a ComboBoxItems wrapper, and
 * all item, key, value and selection access goes through that wrapper. Selection and draw
 * notifications reach subscribers through the internal Perform methods.
 * PerformSelectionChangedEvent stays silent while the items wrapper is in init mode or when
 * AllowSelectionChangedEvent and the subscriber list together say no. Designer support is a
 * separate design-time control that is created lazily.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Ui.Web;
using Autodesk.Map.IM.Forms.Ui.Desktop;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms
{
    [DefaultEvent("SelectionChanged")]
    [ToolboxBitmap(typeof(Application), "ComboBox.bmp")]
    [ToolboxItem(true)]
    public class ComboBox : Control
    {
        /// <summary>
        /// The desktop or web widget chosen in the constructor; it is also handed to the items
        /// wrapper, so both see one item list and selection.
        /// </summary>
        private IComboBox mGui;

        private ComboBoxItems mItems;

        private bool mColorBoxStyle;

        /// <summary>
        /// Tri-state override for raising SelectionChanged; null leaves the decision to whether
        /// anyone has subscribed.
        /// </summary>
        private bool? mAllowSelectionChangedEvent;

        public ComboBox()
        {
            mColorBoxStyle = false;
            mAllowSelectionChangedEvent = null;
            // The GUI must exist before the items wrapper is built, because the wrapper holds it
            // as its owner.
            if (IsDesktop)
                this.mGui = new Autodesk.Map.IM.Forms.Ui.Desktop.ComboBox(this);
            else
                this.mGui = new Autodesk.Map.IM.Forms.Ui.Web.ComboBox(this);
            Gui = mGui;
            mItems = new ComboBoxItems(mGui);
        }

        /// <exclude />
        [Browsable(false)]
        new public Autodesk.Map.IM.Forms.Ui.Web.ComboBox Web
        {
            get
            {
                // The cast throws InvalidCastException if the base property holds any other type,
                // so read this only when the web GUI is in use.
                return (Autodesk.Map.IM.Forms.Ui.Web.ComboBox)base.Web;
            }
        }

        [Browsable(false)]
        new public Autodesk.Map.IM.Forms.Ui.Desktop.ComboBox Desktop
        {
            get
            {
                // The cast throws InvalidCastException if the base property holds a different
                // type, so use this only for the desktop GUI.
                return (Autodesk.Map.IM.Forms.Ui.Desktop.ComboBox)base.Desktop;
            }
        }

        private ComboBoxEventHandler SelectionChangedEvent;
        /// <summary>
        /// Subscription uses a lock-free retry loop: it combines against a snapshot and
        /// CompareExchange stores the result only if the field still holds that snapshot, otherwise
        /// it retries with the newer value.
        /// </summary>
        public event ComboBoxEventHandler SelectionChanged
        {
            add
            {
                ComboBoxEventHandler handler = SelectionChangedEvent;
                ComboBoxEventHandler comparand;
                do
                {
                    comparand = handler;
                    ComboBoxEventHandler combined = (ComboBoxEventHandler)System.Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.SelectionChangedEvent, combined, comparand);
                }
                while ((object)handler != (object)comparand);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the list unchanged.
            remove
            {
                ComboBoxEventHandler handler = SelectionChangedEvent;
                ComboBoxEventHandler comparand;
                do
                {
                    comparand = handler;
                    ComboBoxEventHandler remaining = (ComboBoxEventHandler)System.Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.SelectionChangedEvent, remaining, comparand);
                }
                while ((object)handler != (object)comparand);
            }
        }

        /// <summary>
        /// Fires with the current key and value, but not during Add or MoveUp/MoveDown, which set
        /// InitMode so that programmatic list changes stay silent.
        /// </summary>
        internal void PerformSelectionChangedEvent()
        {
            if (SupportsSelectionChangedEvent && !mItems.InitMode)
            {
                var args = new ComboBoxEventArgs();
                args.Key = mItems.SelectedKey;
                args.Value = mItems.SelectedValue;
                Server.RaiseEv(SelectionChangedEvent, this, args);
            }
        }

        private ComboBoxEventHandler DrawItemEvent;
        public event ComboBoxEventHandler DrawItem
        {
            add
            {
                ComboBoxEventHandler handler = DrawItemEvent;
                ComboBoxEventHandler comparand;
                do
                {
                    comparand = handler;
                    ComboBoxEventHandler combined = (ComboBoxEventHandler)System.Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.DrawItemEvent, combined, comparand);
                }
                while ((object)handler != (object)comparand);
            }
            remove
            {
                ComboBoxEventHandler handler = DrawItemEvent;
                ComboBoxEventHandler comparand;
                do
                {
                    comparand = handler;
                    ComboBoxEventHandler remaining = (ComboBoxEventHandler)System.Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.DrawItemEvent, remaining, comparand);
                }
                while ((object)handler != (object)comparand);
            }
        }

        /// <summary>
        /// Raised only for the desktop GUI and always with empty arguments; the delegate is copied
        /// to a local so an unsubscribe between the null check and the call cannot cause a null
        /// invocation.
        /// </summary>
        internal void PerformDrawItemEvent()
        {
            if (IsDesktop)
            {
                var args = new ComboBoxEventArgs();
                ComboBoxEventHandler SubRaiseEventVar = DrawItemEvent;
                if (SubRaiseEventVar != null)
                    SubRaiseEventVar(this, args);
            }
        }

        [Browsable(false)]
        public ComboBoxItems Items
        {
            get
            {
                return mItems;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedKey
        {
            get
            {
                return Items.SelectedKey;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string SelectedValue
        {
            get
            {
                return Items.SelectedValue;
            }
        }

        [DefaultValue(false)]
        public bool ColorBoxStyle
        {
            get
            {
                return mColorBoxStyle;
            }

            set
            {
                mColorBoxStyle = value;
            }
        }

        public bool? AllowSelectionChangedEvent
        {
            get
            {
                return mAllowSelectionChangedEvent;
            }

            set
            {
                mAllowSelectionChangedEvent = value;
            }
        }

        /// <summary>
        /// An explicit true or false wins over everything else; for example,
        /// AllowSelectionChangedEvent = false suppresses the event even with handlers attached, and
        /// null with no handlers also suppresses it.
        /// </summary>
        internal bool SupportsSelectionChangedEvent
        {
            get
            {
                if (AllowSelectionChangedEvent.HasValue)
                    return AllowSelectionChangedEvent.Value;
                else
                    return SelectionChangedEvent != null;
            }
        }

        [DefaultValue("")]
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }

            // Besides storing the text, this selects the first item whose value equals it; if
            // nothing matches, the current selection stays as it was.
            set
            {
                base.Text = value;
                Items.SelectedValue = value;
            }
        }

        [DefaultValue("")]
        public string ToolTipText
        {
            get
            {
                return mGui.ToolTipText;
            }

            set
            {
                mGui.ToolTipText = value;
            }
        }

        public bool ThemeSupportable
        {
            get
            {
                return mGui.ThemeSupportable;
            }

            set
            {
                mGui.ThemeSupportable = value;
            }
        }

        private Autodesk.Map.IM.Forms.DesignTime.Controls.ComboBox mDesignerControl;

        /// <summary>
        /// Built on first access and registered once through SetDesignerControl; later reads return
        /// the cached instance.
        /// </summary>
        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                if ((object)mDesignerControl == null)
                {
                    this.mDesignerControl = new Autodesk.Map.IM.Forms.DesignTime.Controls.ComboBox(this);
                    SetDesignerControl = mDesignerControl;
                }

                return mDesignerControl;
            }
        }
    }
}
