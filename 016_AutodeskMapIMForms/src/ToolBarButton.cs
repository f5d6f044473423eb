/*
 * Holds one toolbar button's state for both desktop and web modes: text, key, picture file, style,
 * enabled flag, a click event, a child list for drop-downs, and a ToolBarButtonWeb helper built
 * around it. The constructor registers the button with Server and keeps the returned string as
 * Guid, which the web helper puts into its click script and Dispose hands back to unregister it.
 * In desktop mode a ToolStripItem is attached later through SetDesktop. From then on Enabled reads
 * and writes that item, and ActiveDropDownButton copies a child's picture and text onto it.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Web;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
    public class ToolBarButton : IDisposable
    {
        /// <summary>
        /// Filled only by the constructor from Server.AddEvent, and passed back to
        /// Server.RemoveEvent on dispose.
        /// </summary>
        private string mGuid;

        private InternalProperties mInternal;

        private string mPictureFile;

        private string mText;

        private ToolBarButtonWeb mWeb;

        private ToolBarButtons mDropDownButtons;

        /// <summary>
        /// Null until SetDesktop is called; desktop-side accesses check for null except in the
        /// ActiveDropDownButton setter.
        /// </summary>
        private ToolStripItem mDesktop;

        /// <summary>
        /// Null means no child has been chosen yet, and the getter then falls back to this button
        /// itself.
        /// </summary>
        private ToolBarButton mActiveDropDownButton;

        /// <summary>
        /// Cached enabled state, kept while no ToolStripItem is attached and pushed onto one by
        /// SetDesktop.
        /// </summary>
        private bool mEnabled = true;

        private string mKey = "";

        private string mDescription = "";

        private ToolBarButtonStyle mStyle;

        private bool mPushed;

        private EventHandler ClickEvent;

        private bool disposedValue;

        public string Name
        {
            get
            {
                // ToolBarButtons.AddDynamic sets this to a marker string, which is then what Name
                // returns.
                string name = this._Internal.Name;
                return name;
            }
        }

        public string Description
        {
            get
            {
                string result;
                // An empty description falls back to Text, so a button with only Text set reports
                // that text as its description.
                if (Operators.CompareString(this.mDescription, "", false) == 0)
                {
                    result = this.Text;
                }
                else
                {
                    result = this.mDescription;
                }

                return result;
            }
            set
            {
                this.mDescription = value;
            }
        }

        internal ToolBarButton ActiveDropDownButton
        {
            get
            {
                // Lazy default: with no child chosen, the button counts as its own active entry.
                if (this.mActiveDropDownButton == null)
                {
                    this.mActiveDropDownButton = this;
                }

                ToolBarButton result = this.mActiveDropDownButton;
                return result;
            }
            set
            {
                // The setter dereferences Desktop and the new value, so it needs an attached
                // ToolStripItem and a non-null button. It then shows the chosen child's icon
                // index, and its text as tooltip, on the parent's item.
                this.mActiveDropDownButton = value;
                this.Desktop.ImageIndex = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(this.mActiveDropDownButton.PictureFile);
                this.Desktop.ToolTipText = this.mActiveDropDownButton.Text;
            }
        }

        public ToolBarButtons DropDownButtons
        {
            get
            {
                ToolBarButtons result = this.mDropDownButtons;
                return result;
            }
        }

        internal InternalProperties _Internal
        {
            get
            {
                InternalProperties result = this.mInternal;
                return result;
            }
        }

        public ToolBarButtonWeb Web
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            get
            {
                ToolBarButtonWeb result;
                // Outside web mode Err.Raise raises a runtime error with the message below, so
                // desktop callers must check Server.IsWeb before reading this property.
                if (Server.IsWeb())
                {
                    result = this.mWeb;
                }
                else
                {
                    result = null;
                    Information.Err().Raise(-2147221503, null, "Calling Property Web is not possible in Desktop Mode", null, null);
                }

                return result;
            }
        }

        public ToolBarButtonStyle Style
        {
            get
            {
                ToolBarButtonStyle result = this.mStyle;
                return result;
            }
            set
            {
                this.mStyle = value;
            }
        }

        public bool Pushed
        {
            get
            {
                bool result = this.mPushed;
                return result;
            }
            set
            {
                this.mPushed = value;
            }
        }

        public string PictureFile
        {
            get
            {
                string result = this.mPictureFile;
                return result;
            }
            set
            {
                this.mPictureFile = value;
                // Only a name without a dot gets an extension, and which one depends on Enabled at
                // the moment of assignment. "Save" becomes "Save.ico" on an enabled desktop button
                // and "Save.gif" when disabled or in web mode, so set Enabled first if the order
                // matters. A null value throws on Contains.
                if (!this.mPictureFile.Contains("."))
                {
                    if (this.Enabled & Server.IsDesktop())
                    {
                        this.mPictureFile += ".ico";
                    }
                    else
                    {
                        this.mPictureFile += ".gif";
                    }
                }
            }
        }

        public string Text
        {
            get
            {
                string result = this.mText;
                return result;
            }
            set
            {
                this.mText = value;
            }
        }

        public string Guid
        {
            get
            {
                string result = this.mGuid;
                return result;
            }
        }

        public bool Visible
        {
            get
            {
                bool visible = this._Internal.Visible;
                return visible;
            }
        }

        public ToolBarButton()
  {
            this.mInternal = new InternalProperties();
            this.mWeb = new ToolBarButtonWeb(this);
            this.mDropDownButtons = new ToolBarButtons();
            this.mEnabled = true;
            this.mKey = "";
            this.mDescription = "";
            this.disposedValue = false;
            // Registers this instance with Server; the returned string becomes the Guid used in
            // web click scripts and for unregistering in Dispose.
            this.mGuid = Server.AddEvent(this);
            this.mStyle = ToolBarButtonStyle.PushButton;
            this.mPushed = false;
        }

        public ToolBarButton(string key)
          : this()
        {
            this.Key = key;
        }

        public void SetInvisible()
        {
            // Hides only the attached ToolStripItem; _Internal.Visible, and so the Visible
            // property, stays unchanged. In web mode or before SetDesktop nothing happens.
            if (Server.IsDesktop() && this.Desktop != null)
            {
                this.Desktop.Visible = false;
            }
        }

        public event EventHandler Click
        {
            add
            {
                var handler = ClickEvent;
                // Lock-free subscribe: combine the handler with the current delegate and retry if
                // another thread replaced ClickEvent in between.
                while (true)
                {
                    var originalValue = handler;
                    var newValue = (EventHandler)Delegate.Combine(originalValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ClickEvent, newValue, originalValue);
                    if (handler == originalValue) break;
                }
            }
            remove
            {
                var handler = ClickEvent;
                // Same retry loop for removal; removing a handler that is not subscribed leaves
                // ClickEvent unchanged.
                while (true)
                {
                    var originalValue = handler;
                    var newValue = (EventHandler)Delegate.Remove(originalValue, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ClickEvent, newValue, originalValue);
                    if (handler == originalValue) break;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnClick(object sender, EventArgs e)
        {
            // The click is raised through Server.RaiseEv rather than invoked here, passing the
            // sender on; ClickEvent is null when nobody subscribed.
            Server.RaiseEv(ClickEvent, RuntimeHelpers.GetObjectValue(sender), e);
        }

        internal EventHandler ClickEventHandler()
        {
            // Returns the combined delegate as it is, or null when no handler is attached.
            EventHandler clickEvent = this.ClickEvent;
            return clickEvent;
        }

        public bool Enabled
        {
            get
            {
                // With a ToolStripItem attached in desktop mode, the item's own Enabled wins and
                // refreshes the cache, so changes made directly on the item are seen here.
                if (Server.IsDesktop() && this.Desktop != null)
                {
                    this.mEnabled = this.Desktop.Enabled;
                }

                bool result = this.mEnabled;
                return result;
            }
            set
            {
                // Cache first so the value survives while no item is attached.
                this.mEnabled = value;
                if (Server.IsDesktop() && this.Desktop != null)
                {
                    this.Desktop.Enabled = this.mEnabled;
                }
            }
        }

        public ToolStripItem Desktop
        {
            get
            {
                ToolStripItem result = this.mDesktop;
                return result;
            }
        }

        internal void SetDesktop(ToolStripItem value)
        {
            this.mDesktop = value;
            if (this.mDesktop != null)
            {
                // Pushes the cached state so that Enabled set before attaching takes effect on the
                // new item.
                this.mDesktop.Enabled = this.mEnabled;
            }
        }

        public string Key
        {
            get
            {
                string result = this.mKey;
                return result;
            }
            set
            {
                this.mKey = value;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                // Only an explicit Dispose unsubscribes the handlers, one by one through the Click
                // accessor. The invocation list is taken first, so removal does not disturb the
                // loop.
                if (disposing && this.ClickEvent != null)
                {
                    Delegate[] invocationList = this.ClickEvent.GetInvocationList();
                    for (int i = 0; i < invocationList.Length; i = checked(i + 1))
                    {
                        Delegate @delegate = invocationList[i];
                        this.Click -= (EventHandler)@delegate;
                    }
                }

                // Runs on the first dispose whatever disposing is, so the Server registration is
                // dropped once; later calls skip the whole block.
                Server.RemoveEvent(this.Guid);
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
