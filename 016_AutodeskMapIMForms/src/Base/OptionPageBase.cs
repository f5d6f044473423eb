/*
 * Provides a base option page that hands its visible UI to a desktop or web implementation picked
 * in the constructor, and raises page lifecycle events: load, unload, closing, first activation,
 * reset and tree node click. Each On method passes its delegate to Server.RaiseEv. OnLoad then
 * calls the overridable PerformLoad, so subclass steps run after subscribers. The page also keeps
 * its tree node, tree view, menu text and a reopen-hint flag, which is stored as a string and
 * converted by the Visual Basic helpers. Text, help and Desktop/Web properties read and write the
 * base class.
 */
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;
using CancelEventHandler = Autodesk.Map.IM.Forms.Events.CancelEventHandler;

namespace Autodesk.Map.IM.Forms.Base
{
    /// <summary>
    /// DefaultEvent makes Load the event a designer double-click wires up. DesignTimeVisible and
    /// ToolboxItem keep the page off the toolbox, while the root designer lets a subclass be edited
    /// as a design surface.
    /// </summary>
    [DefaultEvent("Load")]
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [Designer(typeof(Autodesk.Map.IM.Forms.DesignTime.ControlRootDesigner), typeof(System.ComponentModel.Design.IRootDesigner))]
    public class OptionPageBase : ContainerControl, IOptionPage
    {
        /// <summary>
        /// Holds the platform-specific implementation created in the constructor.
        /// ReLayoutUnderHiPPI forwards to it.
        /// </summary>
        private IOptionPageBase mGui;
        private TreeNode mTreeNode;
        private TreeView mTree;
        /// <summary>
        /// Holds "False" or "True" as produced by Conversions.ToString, and ShowReopenHint turns it
        /// back into a bool.
        /// </summary>
        private string mShowReopenHint;

        #region Events

        /// <summary>
        /// Backing delegates for the events below. They stay null until a handler is added, and
        /// Delegate.Remove sets them back to null when the last handler goes. The accessors are
        /// Synchronized, so concurrent add/remove on one page run one at a time.
        /// </summary>
        private EventHandler LoadEvent;
        private UnloadEventHandler UnloadEvent;
        private CancelEventHandler ClosingEvent;
        private EventHandler ActivatedFirstTimeEvent;
        private EventHandler ResetEvent;
        private TreeNodeEventHandler TreeNodeClickedEvent;
        public event EventHandler Load
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                LoadEvent = (EventHandler)Delegate.Combine(LoadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                LoadEvent = (EventHandler)Delegate.Remove(LoadEvent, value);
            }
        }
        /// <summary>
        /// Subscribers run first, then PerformLoad. Reversing the order would let subclass load
        /// steps run before external handlers. GetObjectValue boxes a copy if sender is a value
        /// type.
        /// </summary>
        public void OnLoad(object sender, EventArgs e)
        {
            Server.RaiseEv(LoadEvent, RuntimeHelpers.GetObjectValue(sender), e);
            PerformLoad();
        }
        /// <summary>
        /// The page's own load steps, after the Load handlers.
        /// </summary>
        protected virtual void PerformLoad()
        {
        }
        public event UnloadEventHandler Unload
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                UnloadEvent = (UnloadEventHandler)Delegate.Combine(UnloadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                UnloadEvent = (UnloadEventHandler)Delegate.Remove(UnloadEvent, value);
            }
        }
        /// <summary>
        /// Handlers may mark e as cancelled. This method ignores the outcome, so the caller must
        /// inspect e afterwards.
        /// </summary>
        public void OnUnload(object sender, CancelEventArgs e)
        {
            Server.RaiseEv(UnloadEvent, RuntimeHelpers.GetObjectValue(sender), e);
        }
        public event CancelEventHandler Closing
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ClosingEvent = (CancelEventHandler)Delegate.Combine(ClosingEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ClosingEvent = (CancelEventHandler)Delegate.Remove(ClosingEvent, value);
            }
        }
        /// <summary>
        /// As with OnUnload, any cancel set by a handler is only visible to the caller through e.
        /// </summary>
        public void OnClosing(object sender, CancelEventArgs e)
        {
            Server.RaiseEv(ClosingEvent, RuntimeHelpers.GetObjectValue(sender), e);
        }
        public event EventHandler ActivatedFirstTime
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ActivatedFirstTimeEvent = (EventHandler)Delegate.Combine(ActivatedFirstTimeEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ActivatedFirstTimeEvent = (EventHandler)Delegate.Remove(ActivatedFirstTimeEvent, value);
            }
        }
        public void OnActivatedFirstTime(object sender, EventArgs e)
        {
            Server.RaiseEv(ActivatedFirstTimeEvent, RuntimeHelpers.GetObjectValue(sender), e);
        }
        public event EventHandler Reset
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ResetEvent = (EventHandler)Delegate.Combine(ResetEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ResetEvent = (EventHandler)Delegate.Remove(ResetEvent, value);
            }
        }
        public void OnReset(object sender, EventArgs e)
        {
            Server.RaiseEv(ResetEvent, RuntimeHelpers.GetObjectValue(sender), e);
        }

        public event TreeNodeEventHandler TreeNodeClicked
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                TreeNodeClickedEvent = (TreeNodeEventHandler)Delegate.Combine(TreeNodeClickedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                TreeNodeClickedEvent = (TreeNodeEventHandler)Delegate.Remove(TreeNodeClickedEvent, value);
            }
        }
        public void OnTreeNodeClicked(object sender, TreeNodeEventArgs e)
        {
            Server.RaiseEv(TreeNodeClickedEvent, RuntimeHelpers.GetObjectValue(sender), e);
        }

        #endregion

        /// <summary>
        /// The menu text starts empty, so MenuItemText follows Text until it is set. Gui is
        /// assigned by casting mGui to IControl, so either implementation must also implement
        /// IControl or the cast throws. Initialize runs only after Gui is set.
        /// </summary>
        public OptionPageBase()
        {
            mShowReopenHint = Conversions.ToString(false);
            mMenuItemText = "";
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.OptionPageBase(this);
            }
            else
            {
                mGui = new Ui.Web.OptionPageBase(this);
            }
            Gui = (IControl)mGui;
            base.Initialize();
        }

        /// <summary>
        /// The application whose options the page shows.
        /// </summary>
        [Browsable(false)]
        public Application Application => Application.Active;

        #region Control
        /// <summary>
        /// Hides the base member with new and returns the base value unchanged.
        /// </summary>
        public new System.Windows.Forms.Control Desktop
        {
            get
            {
                System.Windows.Forms.Control Desktop = base.Desktop;
                return Desktop;
            }
        }

        /// <summary>
        /// Casts base.Web to the web option page type. A null value passes through, but any other
        /// type throws InvalidCastException.
        /// </summary>
        [Browsable(false)]
        #region Web
        public new Ui.Web.OptionPageBase Web
        {
            get
            {
                Ui.Web.OptionPageBase Web = (Ui.Web.OptionPageBase)base.Web;
                return Web;
            }
        }
        #endregion

        public override string Text
        {
            get
            {
                string Text = base.Text;
                return Text;
            }
            set
            {
                base.Text = value;
            }
        }
        #endregion


        private string mMenuItemText;
        /// <summary>
        /// For example, a Text of "General" with no menu text gives "General". Setting "Layers"
        /// gives "Layers" whatever Text is.
        /// </summary>
        public string MenuItemText
        {
            get
            {
                // An unset menu text falls back to Text, as on the desktop option pages.
                return string.IsNullOrEmpty(mMenuItemText) ? Text : mMenuItemText;
            }
            set
            {
                mMenuItemText = value;
            }
        }

        /// <summary>
        /// Plain storage set from outside. Nothing else in this class reads it.
        /// </summary>
        [Browsable(false)]
        #region TreeNode
        public TreeNode TreeNode
        {
            get
            {
                TreeNode TreeNode = mTreeNode;
                return TreeNode;
            }
            set
            {
                mTreeNode = value;
            }
        }
        #endregion

        /// <summary>
        /// Plain storage for the tree view that holds the page's node. Like TreeNode, it is only
        /// stored here.
        /// </summary>
        [Browsable(false)]
        #region Tree
        public TreeView Tree
        {
            get
            {
                TreeView Tree = mTree;
                return Tree;
            }
            set
            {
                mTree = value;
            }
        }
        #endregion

        #region help
        /// <summary>
        /// These declare new public members that read and write the base HelpContext, HelpFilename
        /// and HelpUrl without change.
        /// </summary>
        public string HelpContext
        {
            get
            {
                string HelpContext = base.HelpContext;
                return HelpContext;
            }
            set
            {
                base.HelpContext = value;
            }
        }

        public string HelpFilename
        {
            get
            {
                string HelpFilename = base.HelpFilename;
                return HelpFilename;
            }
            set
            {
                base.HelpFilename = value;
            }
        }

        public string HelpUrl
        {
            get
            {
                string HelpUrl = base.HelpUrl;
                return HelpUrl;
            }
            set
            {
                base.HelpUrl = value;
            }
        }
        #endregion

        /// <summary>
        /// This is a one-way switch. Nothing in this class sets the flag back to false, so after
        /// this call ShowReopenHint returns true for the life of the page.
        /// </summary>
        public void ActivateReopenHint()
        {
            mShowReopenHint = Conversions.ToString(true);
        }

        /// <summary>
        /// Conversions.ToBoolean turns the stored "True" or "False" back into a bool.
        /// </summary>
        public bool ShowReopenHint
        {
            get
            {
                bool ShowReopenHint = Conversions.ToBoolean(mShowReopenHint);
                return ShowReopenHint;
            }
        }

        /// <summary>
        /// Forwards to the platform UI, so the re-layout depends on whether the desktop or web
        /// implementation was chosen. Subclasses can override this to adjust their own controls.
        /// </summary>
        protected virtual void ReLayoutUnderHiPPI()
        {
            mGui.ReLayoutUnderHiPPI();
        }

    }
}
