using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Genuine Wrapper class to remove inherited but not AutoCAD Map usefull properties, methods and events from System.Windows.Forms.Control class.
    /// </summary>
    public abstract class ControlBase : UserControl
    {
        #region Events Hidden through Obsolete

        /// <summary>
        /// Occurs when a new control is added to the <see cref="T:System.Windows.Forms.Control.ControlCollection" />.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event ControlEventHandler ControlAdded;

        /// <summary>
        /// Occurs when a control is removed from the <see cref="T:System.Windows.Forms.Control.ControlCollection" />.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event ControlEventHandler ControlRemoved;

        /// <summary>
        /// Occurs when the mouse wheel moves while the control has focus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event MouseEventHandler MouseWheel;

        /// <summary>
        /// Occurs when the control receives focus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler GotFocus;

        /// <summary>
        /// Occurs when the input focus leaves the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler LostFocus;

        /// <summary>
        /// Occurs when the component is disposed by a call to the <see cref="M:System.ComponentModel.Component.Dispose" /> method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler Disposed;

        /// <summary>
        /// Occurs when a control's display requires redrawing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event InvalidateEventHandler Invalidated;

        /// <summary>
        /// Occurs when the control's handle is created.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler HandleCreated;

        /// <summary>
        /// Occurs when the control's handle is destroyed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler HandleDestroyed;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.ImeMode" /> property has changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler ImeModeChanged;

        /// <summary>
        /// Occurs when the focus or keyboard user interface (UI) cues change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event UICuesEventHandler ChangeUICues;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.ContextMenu" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler ContextMenuChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.BackColor" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler BackColorChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.BackgroundImage" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler BackgroundImageChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.BindingContext" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler BindingContextChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:System.Windows.Forms.Control.CausesValidation" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler CausesValidationChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:System.Windows.Forms.Control.Cursor" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler CursorChanged;

        /// <summary>
        /// Occurs when the value of the <see cref="P:System.Windows.Forms.Control.Dock" /> property changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler DockChanged;

        /// <summary>
        /// Occurs when the control is double clicked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler DoubleClick;

        /// <summary>
        /// Occurs when a drag-and-drop operation is completed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event DragEventHandler DragDrop;

        /// <summary>
        /// Occurs when an object is dragged into the control's bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event DragEventHandler DragEnter;

        /// <summary>
        /// Occurs when an object is dragged out of the control's bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler DragLeave;

        /// <summary>
        /// Occurs when an object is dragged over the control's bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event DragEventHandler DragOver;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.TabStop" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler TabStopChanged;

        /// <summary>
        /// Occurs when the control is finished validating.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler Validated;

        /// <summary>
        /// Occurs when the component is validating.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event CancelEventHandler Validating;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Visible" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler VisibleChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Enabled" /> property value has changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler EnabledChanged;

        /// <summary>
        /// Occurs when the control is entered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler Enter;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Font" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler FontChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.ForeColor" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler ForeColorChanged;

        /// <summary>
        /// Occurs during a drag operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event GiveFeedbackEventHandler GiveFeedback;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.TabIndex" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler TabIndexChanged;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Text" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler TextChanged;

        /// <summary>
        /// Occurs when the system colors change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler SystemColorsChanged;

        /// <summary>
        /// Occurs when the control style changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler StyleChanged;

        /// <summary>
        /// Occurs when the control is requesting Help. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event HelpEventHandler HelpRequested;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.RightToLeft" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler RightToLeftChanged;

        /// <summary>
        /// Occurs when a key is pressed while the control has focus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event KeyEventHandler KeyDown;

        /// <summary>
        /// Occurs during a drag-and-drop operation and enables the drag source to determine whether the drag-and-drop operation should be canceled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event QueryContinueDragEventHandler QueryContinueDrag;

        /// <summary>
        /// Occurs when a key is pressed while the control has focus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Occurs when the mouse pointer rests on the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler MouseHover;

        /// <summary>
        /// Occurs when the mouse pointer enters the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler MouseEnter;

        /// <summary>
        /// Occurs when the mouse pointer leaves the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler MouseLeave;

        /// <summary>
        /// Occurs when a key is released while the control has focus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event KeyEventHandler KeyUp;

        /// <summary>
        /// Occurs when a control should reposition its child controls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event LayoutEventHandler Layout;

        /// <summary>
        /// Occurs when the input focus leaves the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler Leave;

        /// <summary>
        /// Occurs when the mouse pointer is moved over the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event MouseEventHandler MouseMove;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Location" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler LocationChanged;

        /// <summary>
        /// Occurs when the mouse pointer is over the control and a mouse button is released.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event MouseEventHandler MouseUp;

        /// <summary>
        /// Occurs when the mouse pointer is over the control and a mouse button is pressed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event MouseEventHandler MouseDown;

        /// <summary>
        /// Occurs when the control location is moved.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler Move;

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.Parent" /> property value changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event EventHandler ParentChanged;

        /// <summary>
        /// Occurs when an application requests assistance for an accessible object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Event is not available, Application will crash if you use it anyway !", true)]
        public new event QueryAccessibilityHelpEventHandler QueryAccessibilityHelp;

        #endregion Events Hidden through Obsolete

        #region Methods Marked as Obsolete to hide it

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.CreateControl" /> method.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override void OnCreateControl()
        {
            // The framework calls this override itself while the handle is being created, so the
            // obsolete marking stops only code that names it through this type, not the call.
            // Dropping the base call would cut off the base work done here, including the Load
            // event that UserControl raises from this method.
            base.OnCreateControl();
        }

        /// <summary>
        /// Updates the form's default button.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override void UpdateDefaultButton()
        {
            // The container machinery calls this override virtually, so it must keep forwarding.
            // Leaving out the base call would stop the default button from being updated for
            // whatever the base handles here.
            base.UpdateDefaultButton();
        }

        /// <summary>
        /// Processes tab key events within the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessTabKey(bool forward)
        {
            // The framework calls this on a Tab press to move focus among the children. The result
            // tells the caller whether the key was handled. Returning the base result keeps tab
            // navigation inside the control working even though the member is hidden.
            return base.ProcessTabKey(forward);
        }

        /// <summary>
        /// Validates the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new bool Validate()
        {
            // This hides Validate only for callers holding this type. A caller holding a
            // ContainerControl or UserControl reference still reaches the base method directly.
            // The returned flag is the base result of validating the children.
            return base.Validate();
        }

        #endregion Methods Marked as Obsolete to hide it

        #region Properties Marked as Obsolete to hide it

        /// <summary>
        /// Gets or sets the <see cref="T:System.Windows.Forms.BindingContext" /> that determines the <see cref="T:System.Windows.Forms.BindingManagerBase" /> for the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override BindingContext BindingContext
        {
            // Data binding on the children resolves through this property by virtual dispatch. The
            // getter has to hand back the base context, or bound child controls look up their
            // binding managers in the wrong place.
            get { return base.BindingContext; }
            // The base setter handles the work that follows a context change. Skipping it would
            // leave existing bindings attached to the old context.
            set { base.BindingContext = value; }
        }

        /// <summary>
        /// Gets the form that the <see cref="T:System.Windows.Forms.ScrollableControl" /> is assigned to.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new Form ParentForm
        {
            // This returns null when the control is not yet placed on a form, for example during
            // construction or before it is added to a parent.
            get { return base.ParentForm; }
        }

        #endregion Properties Marked as Obsolete to hide it
        #region Methods and Properties Hidden through Obsolete

        ///<summary> 
        ///This member overrides <see cref='System.Windows.Forms.ScrollableControl.ScaleCore'/>.
        ///</summary>        
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override void ScaleCore(float dx, float dy) { base.ScaleCore(dx, dy); }

        /// <summary>
        /// Scrolls the specified child control into view.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void ScrollControlIntoView(System.Windows.Forms.Control activeControl) { base.ScrollControlIntoView(activeControl); }
        /// <summary>
        /// Sets the scroll margin.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void SetAutoScrollMargin(int x, int y) { base.SetAutoScrollMargin(x, y); }
        /// <summary>
        /// Updates the location of the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new void SetDisplayRectLocation(int x, int y) { base.SetDisplayRectLocation(x, y); }
        /// <summary>
        /// Sets a specified scroll state flag.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new void SetScrollState(int bit, bool value) { base.SetScrollState(bit, value); }
        /// <summary>
        /// Gets or sets a value indicating whether scroll bars are shown.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override bool AutoScroll
        {
            // Layout and scroll-bar handling read AutoScroll through a virtual call, so this
            // override must keep returning the base flag.
            get { return base.AutoScroll; }
            // Turning auto scrolling on or off through the base lets it show or hide the scroll
            // bars as the content requires.
            set { base.AutoScroll = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating the size of the non visible area of the Autoscroll.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Size AutoScrollMargin
        {
            // The base setter rejects a negative width or height with an exception. A margin only
            // matters when auto scrolling is on.
            get { return base.AutoScrollMargin; }
            // Setting the margin goes through the base, so the base decides whether the scroll
            // range is recalculated.
            set { base.AutoScrollMargin = value; }
        }
        /// <summary>
        /// Gets or sets the minimum size for AutoScroll.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Size AutoScrollMinSize
        {
            // With auto scrolling on, scroll bars appear once the client area is smaller than this
            // size. With a size of (0, 0) the children's own bounds decide alone.
            get { return base.AutoScrollMinSize; }
            // The base handles a new minimum size and any recalculation of the scroll range that
            // follows.
            set { base.AutoScrollMinSize = value; }
        }
        /// <summary>
        /// Gets or sets the location of the AutoScroll.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Point AutoScrollPosition
        {
            // The base getter returns negative offsets once the content has scrolled, but the
            // setter expects positive ones. After scrolling 50 pixels down the getter gives (0,
            // -50), and restoring that spot means assigning (0, 50), not the value just read.
            get { return base.AutoScrollPosition; }
            // Pass positive coordinates here, even though the getter reports negative ones after
            // scrolling.
            set { base.AutoScrollPosition = value; }
        }
        /// <summary>
        /// Gets the rectangle that represents the display area of the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override Rectangle DisplayRectangle
        {
            // Layout reads DisplayRectangle through a virtual call to place docked and anchored
            // children. This override must keep returning the base rectangle, or every child
            // moves. The base value shifts with the scroll position when auto scrolling is on.
            get { return base.DisplayRectangle; }
        }

        /// <summary>
        /// Gets the boundaries of the dock padding.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new DockPaddingEdges DockPadding
        {
            // The returned object writes through to the base Padding, so changing its edges
            // changes Padding as well.
            get { return base.DockPadding; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the horizontal scroll bar is visible.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new bool HScroll
        {
            // Being protected and marked obsolete as an error, this blocks derived classes too,
            // not just outside callers.
            get { return base.HScroll; }
            // The base records whether the horizontal scroll bar is shown.
            set { base.HScroll = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the vertical scroll bar is visible.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new bool VScroll
        {
            // Same rule as HScroll: derived code naming this through the class gets a compile
            // error.
            get { return base.VScroll; }
            // The base records whether the vertical scroll bar is shown.
            set { base.VScroll = value; }
        }
        /// <summary>
        /// Gets or sets the active control on the container control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.Control ActiveControl
        {
            // The base getter returns the focused descendant inside this container, or null when
            // none is active.
            get { return base.ActiveControl; }
            // The base setter rejects a control that is not a child of this container by throwing,
            // so the same rule holds here.
            set { base.ActiveControl = value; }
        }
        /// <summary>
        /// Activates the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Select() { }

        /// <summary>
        /// Activates a child control
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new void Select(bool directed, bool forward) { }
        /// <summary>
        /// Brings the control to the front of the z-order.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void BringToFront() { base.BringToFront(); }
        /// <summary>
        /// Forces the creation of the control, including the creation of the handle and any child controls.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void CreateControl() { base.CreateControl(); }

        /// <summary>
        /// Invalidates the entire surface of the control and causes the control to be redrawn.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Invalidate() { base.Invalidate(); }
        /// <summary>
        /// Invalidates the specified region of the control (adds it to the control's update region, which is the area that will be repainted at the next paint operation) and causes a paint message to be sent to the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Invalidate(bool invalidateChildren) { base.Invalidate(invalidateChildren); }
        /// <summary>
        /// Invalidates the specified region of the control (adds it to the control's update region, which is the area that will be repainted at the next paint operation), and causes a paint message to be sent to the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Invalidate(Rectangle rc) { base.Invalidate(rc); }
        /// <summary>
        /// Invalidates the specified region of the control (adds it to the control's update region, which is the area that will be repainted at the next paint operation) and causes a paint message to be sent to the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Invalidate(Rectangle rc, bool invalidateChildren) { base.Invalidate(rc, invalidateChildren); }
        /// <summary>
        /// Invalidates the specified region of the control (adds it to the control's update region, which is the area that will be repainted at the next paint operation) and causes a paint message to be sent to the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Invalidate(System.Drawing.Region region) { base.Invalidate(region); }
        /// <summary>
        /// Invalidates the control and causes a paint message to be sent to the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Invalidate(System.Drawing.Region region, bool invalidateChildren) { base.Invalidate(region, invalidateChildren); }

        /// <summary>
        /// Paints the specified control..
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new void InvokePaint(System.Windows.Forms.Control c, System.Windows.Forms.PaintEventArgs e) { base.InvokePaint(c, e); }

        /// <summary>
        /// Paints the background image of the specified control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new void InvokePaintBackground(System.Windows.Forms.Control c, System.Windows.Forms.PaintEventArgs e) { base.InvokePaintBackground(c, e); }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Form.ImeModeChanged" /> event.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override void OnImeModeChanged(System.EventArgs e) { base.OnImeModeChanged(e); }

        /// <summary>
        /// Sets the Text property to an empty string ("").
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override void ResetText() { base.ResetText(); }
        /// <summary>
        /// Performs scaling of the child controls by using the specified scaling ratio for the width and height.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Scale(System.Drawing.SizeF ratio) { base.Scale(ratio); }

        /// <summary>
        /// Sends the control to the back of the z-order.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void SendToBack() { base.SendToBack(); }
        /// <summary>
        /// Sets the size and location of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void SetBounds(int x, int y, int width, int height) { base.SetBounds(x, y, width, height); }
        /// <summary>
        /// Sets the specified bounds of the control to the specified location and size.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified) { base.SetBounds(x, y, width, height, specified); }
        /// <summary>
        /// Sets the control as the top-level control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new void SetTopLevel(bool value) { base.SetTopLevel(value); }
        /// <summary>
        /// Sets a value indicating whether the control is visible.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override void SetVisibleCore(bool value) { base.SetVisibleCore(value); }
        /// <summary>
        /// Conceals the control from the user.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Hide() { base.Hide(); }
        /// <summary>
        /// Displays the control to the user.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Show() { base.Show(); }
        /// <summary>
        /// Causes the control to redraw the invalidated regions within its client area.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new void Update() { base.Update(); }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override void WndProc(ref System.Windows.Forms.Message m) { base.WndProc(ref m); }
        /// <summary>
        /// Determines whether the specified control is a child of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new bool Contains(System.Windows.Forms.Control ctl) { return base.Contains(ctl); }
        /// <summary>
        /// Creates the Graphics for the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Graphics CreateGraphics() { return base.CreateGraphics(); }

        /// <summary>
        /// Begins a drag-and-drop operation.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.DragDropEffects DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects) { return base.DoDragDrop(data, allowedEffects); }

        /// <summary>
        /// Retrieves the form that the control is on.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.Form FindForm() { return base.FindForm(); }
        /// <summary>
        /// Sets input focus to the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new bool Focus() { return base.Focus(); }
        /// <summary>
        /// Retrieves the child control that is located at the specified coordinates.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.Control GetChildAtPoint(System.Drawing.Point pt) { return base.GetChildAtPoint(pt); }
        /// <summary>
        /// Retrieves the <see cref="T:System.Windows.Forms.IContainerControl" /> that represents the parent container control for this control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.IContainerControl GetContainerControl() { return base.GetContainerControl(); }
        /// <summary>
        /// Retrieves the next control forward or backward in the tab order of child controls.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.Control GetNextControl(System.Windows.Forms.Control ctl, bool forward) { return base.GetNextControl(ctl, forward); }
        /// <summary>
        /// Retrieves a value specifying whether the <see cref="F:System.Windows.Forms.Control.ControlStyles" /> bit is set to true for this control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new bool GetStyle(System.Windows.Forms.ControlStyles flag) { return base.GetStyle(flag); }
        /// <summary>
        /// Determines if the control has been defined as a top-level control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new bool GetTopLevel() { return base.GetTopLevel(); }
        /// <summary>
        /// Executes the specified delegate on the thread that the control's underlying handle was created on.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new object Invoke(System.Delegate method) { return base.Invoke(method); }
        /// <summary>
        /// Executes the specified delegate, on the thread that owns the control's underlying window handle, with the specified list of arguments.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new object Invoke(System.Delegate method, object[] args) { return base.Invoke(method, args); }
        /// <summary>
        /// Determines whether the specified character is a character.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool IsInputChar(char charCode) { return base.IsInputChar(charCode); }
        /// <summary>
        /// Determines whether a specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool IsInputKey(System.Windows.Forms.Keys keyData) { return base.IsInputKey(keyData); }
        /// <summary>
        /// Determines whether a character is intended to be treated as a dialog mnemonic character.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public static new bool IsMnemonic(char charCode, string text) { return System.Windows.Forms.Control.IsMnemonic(charCode, text); }
        /// <summary>
        /// Computes the location of the specified screen point into client coordinates.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Point PointToClient(System.Drawing.Point p) { return base.PointToClient(p); }
        /// <summary>
        /// Computes the location of the specified client point into screen coordinates.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Point PointToScreen(System.Drawing.Point p) { return base.PointToScreen(p); }

        /// <summary>
        /// Pre-processes Windows messages.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override bool PreProcessMessage(ref System.Windows.Forms.Message msg) { return base.PreProcessMessage(ref msg); }
        /// <summary>
        /// Processes a command key.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) { return base.ProcessCmdKey(ref msg, keyData); }
        /// <summary>
        /// Processes a dialog character.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessDialogChar(char charCode) { return base.ProcessDialogChar(charCode); }
        /// <summary>
        /// Processes a dialog key.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData) { return base.ProcessDialogKey(keyData); }
        /// <summary>
        /// Processes a key message and generates the appropriate control events.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessKeyEventArgs(ref System.Windows.Forms.Message m) { return base.ProcessKeyEventArgs(ref m); }
        /// <summary>
        /// Processes a key message and generates the appropriate control events.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessKeyMessage(ref System.Windows.Forms.Message m) { return base.ProcessKeyMessage(ref m); }
        /// <summary>
        /// Processes a key message and generates the appropriate control events.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message m) { return base.ProcessKeyPreview(ref m); }
        /// <summary>
        /// Processes a mnemonic character.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override bool ProcessMnemonic(char charCode) { return base.ProcessMnemonic(charCode); }

        /// <summary>
        /// Converts the specified screen rectangle to client coordinates.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Rectangle RectangleToClient(System.Drawing.Rectangle r) { return base.RectangleToClient(r); }
        /// <summary>
        /// Converts the specified client rectangle to screen coordinates.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Drawing.Rectangle RectangleToScreen(System.Drawing.Rectangle r) { return base.RectangleToScreen(r); }

        /// <summary>
        /// Selects the next available control and makes it the active control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new bool SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) { return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap); }

        /// <summary>
        /// Gets or sets a description of the control to be used by accessibility client applications.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new string AccessibleDescription
        {
            // A null description leaves accessibility clients with whatever default the base
            // accessible object provides.
            get { return base.AccessibleDescription; }
            // The value is stored by the base and read when accessibility clients ask for it.
            set { base.AccessibleDescription = value; }
        }
        /// <summary>
        /// Gets or sets the name of the control used to programmatically identify the object.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new string AccessibleName
        {
            // A null name lets the base accessible object fall back to its own default name.
            get { return base.AccessibleName; }
            // The name is stored by the base for accessibility clients.
            set { base.AccessibleName = value; }
        }
        /// <summary>
        /// Gets or sets the accessible role of the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new AccessibleRole AccessibleRole
        {
            // Default means the base picks the role itself rather than using a fixed one.
            get { return base.AccessibleRole; }
            // The role is stored by the base.
            set { base.AccessibleRole = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the control can accept data that the user drags onto it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override bool AllowDrop
        {
            // Drag events reach the control only while this is true, and the base does the drop
            // registration when the value changes.
            get { return base.AllowDrop; }
            // The base setter performs the registration or unregistration for dropping.
            set { base.AllowDrop = value; }
        }
        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override Color BackColor
        {
            // BackColor is ambient. Color.Empty makes the control take its parent's colour again
            // rather than a fixed one. Derived classes reach it through BackColorEx.
            get { return base.BackColor; }
            // The base setter raises the colour-change notification and repaints.
            set { base.BackColor = value; }
        }
        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override Image BackgroundImage
        {
            // The image is painted behind the children by the base. Null removes it.
            get { return base.BackgroundImage; }
            // The base setter raises its change notification and repaints.
            set { base.BackgroundImage = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the control causes validation to be performed on any controls that require validation when it receives focus .
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new bool CausesValidation
        {
            // When false, focus moving onto this control does not trigger validation of the
            // control that is losing focus.
            get { return base.CausesValidation; }
            // The base setter stores the flag and raises its change notification.
            set { base.CausesValidation = value; }
        }
        /// <summary>
        /// Gets or sets the shortcut menu associated with the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            // Null removes the shortcut menu. The menu belongs to the base control.
            get { return base.ContextMenuStrip; }
            // The base decides how the new menu is attached.
            set { base.ContextMenuStrip = value; }
        }
        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            // The framework reads CreateParams each time the window handle is created. A change
            // only takes effect after the handle is created again. Returning anything other than
            // the base value changes the window style of every control built on this class.
            get { return base.CreateParams; }
        }
        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override System.Windows.Forms.Cursor Cursor
        {
            // Cursor is ambient. When no cursor is set here, the base falls back to the parent's
            // cursor.
            get { return base.Cursor; }
            // The new cursor goes to the base, which decides when it takes effect.
            set { base.Cursor = value; }
        }

        /// <summary>
        /// Gets the collection of data-binding objects for this control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.ControlBindingsCollection DataBindings
        {
            // The collection is created and owned by the base. Bindings added through a Control
            // reference still land here even though the name is hidden on this type.
            get { return base.DataBindings; }
        }
        /// <summary>
        /// Gets the default background color of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new static Color DefaultBackColor
        {
            // Static members cannot be overridden, only hidden with new. The obsolete error
            // applies only when the member is named through this type, and
            // Control.DefaultBackColor stays reachable.
            get { return System.Windows.Forms.Control.DefaultBackColor; }
        }
        /// <summary>
        /// Gets the default font of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new static Font DefaultFont
        {
            // This returns the shared framework default font, the same for every control. Ambient
            // Font resolution falls back to it when no parent supplies one.
            get { return System.Windows.Forms.Control.DefaultFont; }
        }
        /// <summary>
        /// Gets the default foreground color of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new static Color DefaultForeColor
        {
            // Same rule as the other static defaults. Only the name reached through this type is
            // blocked, and the value comes from Control.
            get { return System.Windows.Forms.Control.DefaultForeColor; }
        }
        /// <summary>
        /// Gets the default Input Method Editor (IME) mode supported by the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override ImeMode DefaultImeMode
        {
            // The base falls back to this value for the IME mode when none has been set
            // explicitly. Returning the base keeps that fallback.
            get { return base.DefaultImeMode; }
        }
        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected override System.Drawing.Size DefaultSize
        {
            // The base constructor reads DefaultSize through a virtual call to set the starting
            // size, before any derived constructor body has run. Any override here or further down
            // must not rely on fields that a derived constructor assigns.
            get { return base.DefaultSize; }
        }
        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override Font Font
        {
            // Font is ambient. A null or unset font makes the base fall back to the parent's font,
            // and children without their own font follow this value.
            get { return base.Font; }
            // The base setter passes the change on to children that do not set their own font.
            set { base.Font = value; }
        }

        /// <summary>
        /// Gets or sets the height of the font of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new int FontHeight
        {
            // This is the cached height of the current font. It stays consistent only while Font
            // and this value change together.
            get { return base.FontHeight; }
            // The base stores the new height value.
            set { base.FontHeight = value; }
        }
        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override Color ForeColor
        {
            // ForeColor is ambient and falls back to the parent's colour when unset.
            get { return base.ForeColor; }
            // The base setter raises the change notification and repaints.
            set { base.ForeColor = value; }
        }
        /// <summary>
        /// Gets the window handle that the control is bound to.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.IntPtr Handle
        {
            // Reading Handle forces the window to be created if it does not exist yet. That also
            // sets off the handle creation work, so this is not a side-effect-free read. It must
            // be read on the thread that owns the control.
            get { return base.Handle; }
        }
        /// <summary>
        /// Gets or sets the Input Method Editor (IME) mode of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.ImeMode ImeMode
        {
            // An Inherit value is resolved through the parent chain by the base.
            get { return base.ImeMode; }
            // The base setter applies the new mode.
            set { base.ImeMode = value; }
        }
        /// <summary>
        /// Gets the state of the modifier keys.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new static System.Windows.Forms.Keys ModifierKeys
        {
            // This reads the keyboard state at the moment of the call, not the state when the
            // current message was queued. A handler that runs late can therefore see different
            // modifiers than the key event carried.
            get { return System.Windows.Forms.Control.ModifierKeys; }
        }
        /// <summary>
        /// Gets which mouse buttons are pressed.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new static System.Windows.Forms.MouseButtons MouseButtons
        {
            // Like ModifierKeys, this is the live button state when read, not a snapshot taken
            // with an earlier mouse message.
            get { return System.Windows.Forms.Control.MouseButtons; }
        }
        /// <summary>
        /// Gets the position of the mouse cursor in screen coordinates.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new static System.Drawing.Point MousePosition
        {
            // The position is in screen coordinates. Converting it for use inside the control
            // needs a screen-to-client conversion first.
            get { return System.Windows.Forms.Control.MousePosition; }
        }
        /// <summary>
        /// Gets or sets the parent container of the control.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public new System.Windows.Forms.Control Parent
        {
            // Setting Parent adds this control to the new parent's Controls collection and removes
            // it from the old one.
            get { return base.Parent; }
            // Assigning null detaches the control from its current parent without disposing it.
            set { base.Parent = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control redraws itself when resized.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        protected new bool ResizeRedraw
        {
            // This maps onto the ResizeRedraw control style. When true, every resize repaints the
            // whole client area instead of only the newly exposed part.
            get { return base.ResizeRedraw; }
            // The base sets or clears the control style.
            set { base.ResizeRedraw = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether control's elements are aligned to support locales using right-to-left fonts.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Member not available, Application will crash if you use it anyway !", true)]
        public override RightToLeft RightToLeft
        {
            // Inherit makes the base use the parent's setting, so the effective direction can
            // differ from the value that was assigned.
            get { return base.RightToLeft; }
            // The base setter handles any relayout that the new direction requires.
            set { base.RightToLeft = value; }
        }


        #endregion Methods and Properties Hidden through Obsolete
        /// <summary>
        /// This override has no hiding attributes, so Text stays usable through this type. It only
        /// forwards, so whatever the base does on a change still happens.
        /// </summary>
        public override string Text
        {
            // Reading returns the base value unchanged, so a null or empty text behaves exactly as
            // it does on the base control.
            get => base.Text;
            // Setting goes straight to the base, so the base decides how a null or repeated value
            // is handled and when its change notification fires.
            set => base.Text = value;
        }
        ///<summary> 
        ///This member overrides <see cref='System.Windows.Forms.UserControl.Controls'/>.
        ///</summary> 
        public new System.Windows.Forms.Control.ControlCollection Controls => base.Controls;

        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        protected Color BackColorEx
        {
            // Because every hidden member is marked obsolete with error set to true, a derived
            // class that writes BackColor through this type fails to compile. This protected pair
            // is how a subclass still reads and sets the colour. It goes to the base property, so
            // the ambient fallback to the parent's colour still applies.
            get => base.BackColor;
            set => base.BackColor = value;
        }
        /// <summary>
        /// Gets the form that the control is assigned to.
        /// </summary>
        protected Form ParentFormEx => base.ParentForm;
    }
}
