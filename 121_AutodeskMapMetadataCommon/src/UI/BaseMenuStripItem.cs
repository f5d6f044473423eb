/*
 * Abstract base for menu items that an owner control draws itself. Each item keeps its bounds,
 * enabled state and tooltip text. Changing the hover or enabled state invalidates only the item's
 * rectangle on the owner, so the owner repaints that area and calls DrawGlyph. Entering an item
 * that has tooltip text starts a one-shot timer, and when it fires the tooltip appears on the
 * owner's form near the cursor; leaving hides it. Click forwards to the ItemClicked event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.Map.HiPPI;


namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// Allows providing custom menu items else we have to draw using OnPaint
    /// of the parent control. This is an abstract class
    /// </summary>
    public abstract class BaseMenuStripItem : IMenuStripItem
    {
        #region MenuStripButton Constructor

        /// <summary>
        /// The owner may be null; the setters then skip invalidation and hover skips tooltip
        /// handling. The timer starts disabled and is switched on only by a hover that begins.
        /// </summary>
        public BaseMenuStripItem( System.Windows.Forms.Control owner )
        {
            _owner = owner;

            _toolTip = new ToolTip();
            _toolTip.UseFading = true;

            _toolTipTimer = new Timer();
            // The tooltip waits 800 ms after the pointer enters before it appears, so a pointer
            // passing quickly over the item shows nothing.
            _toolTipTimer.Interval = 800;
            _toolTipTimer.Enabled = false;
            _toolTipTimer.Tick += new EventHandler( _toolTipTimer_Tick );
        }

        #endregion

        #region IMenuStripItem Members

        public bool IsMouseOver
        {
            get
            {
                return _isMouseOver;
            }

            set
            {
                // Acting only on a real change stops repeated mouse-move updates from invalidating
                // the item again and again or restarting the tooltip delay.
                if ( _isMouseOver != value )
                {
                    _isMouseOver = value;

                    if ( Owner != null )
                    {                                                
                        Owner.Invalidate( Bounds );
                        // The tooltip is attached to the containing form rather than to the owner
                        // control, so an owner that is not yet on a form gets no tooltip.
                        Form pForm = _owner.FindForm();
                        if ( value && pForm != null
                            && !string.IsNullOrEmpty( ToolTipText ) )
                        {
                            // The timer's Tick handler turns the timer off again, so each hover
                            // that begins shows the tooltip at most once.
                            _toolTipTimer.Enabled = true;
                        }
                        else
                        {
                            // This branch runs when the pointer leaves, or when the item has no
                            // tooltip text, and hides any tooltip still showing on the form.
                            if ( pForm != null )
                            {
                                _toolTip.Hide( pForm );
                            }
                        }
                    }
                }
            }
        }


        public string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                _toolTipText = value;
            }
        }

        public Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                _bounds = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;

                if ( Owner != null )
                {
                    // Unlike IsMouseOver, this invalidates on every assignment, even when the
                    // value does not change.
                    Owner.Invalidate( Bounds );
                }
            }
        }


        public Control Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        public virtual void DrawGlyph( Graphics g )
        {
            // Subclass Should Override this Method
        }

        /// <summary>
        /// The event is raised whatever the value of Enabled, so the caller decides whether a
        /// disabled item may be clicked.
        /// </summary>
        public void Click( MenuStripItemClickedEventArgs e )
        {
            if ( ItemClicked != null )
            {
                ItemClicked( this, e );
            }
        }

        #endregion

        #region Members

        protected Rectangle _bounds = Rectangle.Empty;
        protected bool _enabled = true;
        protected string _toolTipText = string.Empty;

        /// <summary>
        /// Runs once per hover. It turns the timer off first and then shows the tooltip on the
        /// owner's current form, if there is one.
        /// </summary>
        private void _toolTipTimer_Tick( object sender, EventArgs e )
        {
            _toolTipTimer.Enabled = false;

            Form pForm = _owner.FindForm();
            if ( pForm != null )
            {
                // Places the tooltip 5 px right of and 50 px below the cursor in screen
                // coordinates, converted to form client coordinates, and shows it for 1000 ms. For
                // example, a cursor at screen (100, 200) gives screen point (105, 250) before
                // conversion.
                _toolTip.Show( ToolTipText,
                               pForm,
                              (pForm).PointToClient( new Point( Cursor.Position.X + 5, Cursor.Position.Y + 50 ) ),
                               1000 );
            }
        }
        #endregion

        public event MenuStripItemClickedEventHandler ItemClicked;
        protected System.Windows.Forms.Control _owner;
        ToolTip _toolTip;
        Timer _toolTipTimer;
        protected bool _isMouseOver;
        protected static double DpiScalingValue { get { return dpiScalingValue; } }
        /// <summary>
        /// Computed once, when the type is first initialized, and shared by all items, so
        /// subclasses can scale their drawing without querying the DPI again.
        /// </summary>
        static double dpiScalingValue = HiDpi.GetDpiScalingValue();

    }
}
