/*
 * Draws eight small square handles around a control placed on a DesignerView and lets the user
 * resize that control by dragging them. The constructor creates the handles, adds them to the host
 * and places them with RefreshMarkers, which runs again each time the control fires Move or
 * SizeChanged, so the handles follow the control. A MouseDown on a handle stores the press point,
 * each left-button MouseMove shifts the control's edges by the offset from that point, and MouseUp
 * snaps the control's bounds to an 8-pixel grid. Dispose detaches the control's events and the
 * handles' MouseDown handlers, then disposes the handles.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DesignTime;
/// <summary>
/// Holds the resize handles for one control; one instance exists per control it is created with.
/// </summary>
internal class SelectionItem: IDisposable
{
    #region Variables
    /// <summary>
    /// The control being resized; it is written through the mControl property so that its Move and
    /// SizeChanged subscriptions stay in step.
    /// </summary>
    private System.Windows.Forms.Control _mControl;
    private DesignerView _mHost;
    private System.Windows.Forms.Panel _mMarkerLeftTop;
    private System.Windows.Forms.Panel _mMarkerMiddleTop;
    private System.Windows.Forms.Panel _mMarkerRightTop;
    private System.Windows.Forms.Panel _mMarkerLeftBottom;
    private System.Windows.Forms.Panel _mMarkerMiddleBottom;
    private System.Windows.Forms.Panel _mMarkerRightBottom;
    private System.Windows.Forms.Panel _mMarkerLeftMiddle;
    private System.Windows.Forms.Panel _mMarkerRightMiddle;
    /// <summary>
    /// Side length in pixels of each square handle, also used as the offset that puts the handles
    /// just outside the control's edges.
    /// </summary>
    private int mWidth;
    /// <summary>
    /// Grid spacing in pixels that RefreshControl(true) rounds the control's position and size to.
    /// </summary>
    private int mGridWidth;
    /// <summary>
    /// Press point in the handle's own client coordinates, stored on MouseDown; because the handle
    /// moves with the control, each MouseMove compared against this unchanged point yields only the
    /// motion since the previous event.
    /// </summary>
    private int mMouseX;
    private int mMouseY;

    /// <summary>
    /// Setter unsubscribes from the old control before subscribing to the new one, so only the
    /// current control triggers RefreshMarkers.
    /// </summary>
    private System.Windows.Forms.Control mControl
    {
      get
      {
        return _mControl;
      }
      set
      {
        if (_mControl != null)
        {
          _mControl.SizeChanged -= new EventHandler(mControl_SizeChanged);
          _mControl.Move -= new EventHandler(mControl_Move);
        }
        _mControl = value;
        if (_mControl != null)
        {
          _mControl.SizeChanged += new EventHandler(mControl_SizeChanged);
          _mControl.Move += new EventHandler(mControl_Move);
        }
      }
    }

    private DesignerView mHost
    {
      get
      {
        return _mHost;
      }
      set
      {
        _mHost = value;
      }
    }

    private System.Windows.Forms.Panel mMarkerLeftTop
    {
      get
      {
        return _mMarkerLeftTop;
      }
      set
      {
        SetMarker(ref _mMarkerLeftTop, value, new MouseEventHandler(mMarkerLeftTop_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerMiddleTop
    {
      get
      {
        return _mMarkerMiddleTop;
      }
      set
      {
        SetMarker(ref _mMarkerMiddleTop, value, new MouseEventHandler(mMarkerMiddleTop_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerRightTop
    {
      get
      {
        return _mMarkerRightTop;
      }
      set
      {
        SetMarker(ref _mMarkerRightTop, value, new MouseEventHandler(mMarkerRightTop_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerLeftBottom
    {
      get
      {
        return _mMarkerLeftBottom;
      }
      set
      {
        SetMarker(ref _mMarkerLeftBottom, value, new MouseEventHandler(mMarkerLeftBottom_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerMiddleBottom
    {
      get
      {
        return _mMarkerMiddleBottom;
      }
      set
      {
        SetMarker(ref _mMarkerMiddleBottom, value, new MouseEventHandler(mMarkerMiddleBottom_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerRightBottom
    {
      get
      {
        return _mMarkerRightBottom;
      }
      set
      {
        SetMarker(ref _mMarkerRightBottom, value, new MouseEventHandler(mMarkerRightBottom_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerLeftMiddle
    {
      get
      {
        return _mMarkerLeftMiddle;
      }
      set
      {
        SetMarker(ref _mMarkerLeftMiddle, value, new MouseEventHandler(mMarkerLeftMiddle_MouseMove));
      }
    }

    private System.Windows.Forms.Panel mMarkerRightMiddle
    {
      get
      {
        return _mMarkerRightMiddle;
      }
      set
      {
        SetMarker(ref _mMarkerRightMiddle, value, new MouseEventHandler(mMarkerRightMiddle_MouseMove));
      }
    }

    /// <summary>
    /// Order matters here: mWidth must be set before InitMarker sizes the handles, mHost before
    /// InitMarker adds them to its Controls, and mControl before RefreshMarkers reads its bounds.
    /// </summary>
    public SelectionItem(DesignerView host, System.Windows.Forms.Control control)
    {
      mMarkerLeftTop = new System.Windows.Forms.Panel();
      mMarkerMiddleTop = new System.Windows.Forms.Panel();
      mMarkerRightTop = new System.Windows.Forms.Panel();

      mMarkerLeftBottom = new System.Windows.Forms.Panel();
      mMarkerMiddleBottom = new System.Windows.Forms.Panel();
      mMarkerRightBottom = new System.Windows.Forms.Panel();

      mMarkerLeftMiddle = new System.Windows.Forms.Panel();
      mMarkerRightMiddle = new System.Windows.Forms.Panel();

      mWidth = 7;
      mGridWidth = 8;

      // Assigning through the property also subscribes to the control's SizeChanged and Move.
      mControl = control;
      mHost = host;

      // Setting MouseCursor for the markers of the control
      mMarkerLeftTop.Cursor = Cursors.SizeNWSE;
      // Corners get diagonal resize cursors matching the direction they drag, edge midpoints get
      // vertical or horizontal ones.
      mMarkerRightTop.Cursor = Cursors.SizeNESW;

      mMarkerLeftBottom.Cursor = Cursors.SizeNESW;
      mMarkerRightBottom.Cursor = Cursors.SizeNWSE;

      mMarkerMiddleTop.Cursor = Cursors.SizeNS;
      mMarkerMiddleBottom.Cursor = Cursors.SizeNS;

      mMarkerLeftMiddle.Cursor = Cursors.SizeWE;
      mMarkerRightMiddle.Cursor = Cursors.SizeWE;

      // MouseDown event of the markers
      mMarkerLeftTop.MouseDown += new MouseEventHandler(mMarker_MouseDown);
      mMarkerRightTop.MouseDown += new MouseEventHandler(mMarker_MouseDown);

      mMarkerLeftBottom.MouseDown += new MouseEventHandler(mMarker_MouseDown);
      mMarkerRightBottom.MouseDown += new MouseEventHandler(mMarker_MouseDown);

      mMarkerMiddleTop.MouseDown += new MouseEventHandler(mMarker_MouseDown);
      mMarkerMiddleBottom.MouseDown += new MouseEventHandler(mMarker_MouseDown);

      mMarkerLeftMiddle.MouseDown += new MouseEventHandler(mMarker_MouseDown);
      mMarkerRightMiddle.MouseDown += new MouseEventHandler(mMarker_MouseDown);

      // MouseUp event of the markers
      mMarkerLeftTop.MouseUp += new MouseEventHandler(mMarker_MouseUp);
      mMarkerRightTop.MouseUp += new MouseEventHandler(mMarker_MouseUp);

      mMarkerLeftBottom.MouseUp += new MouseEventHandler(mMarker_MouseUp);
      mMarkerRightBottom.MouseUp += new MouseEventHandler(mMarker_MouseUp);

      mMarkerMiddleTop.MouseUp += new MouseEventHandler(mMarker_MouseUp);
      mMarkerMiddleBottom.MouseUp += new MouseEventHandler(mMarker_MouseUp);

      mMarkerLeftMiddle.MouseUp += new MouseEventHandler(mMarker_MouseUp);
      mMarkerRightMiddle.MouseUp += new MouseEventHandler(mMarker_MouseUp);

      // Initializing of the markers
      InitMarker(mMarkerLeftTop);
      InitMarker(mMarkerRightTop);

      InitMarker(mMarkerLeftBottom);
      InitMarker(mMarkerRightBottom);

      InitMarker(mMarkerMiddleTop);
      InitMarker(mMarkerMiddleBottom);

      InitMarker(mMarkerLeftMiddle);
      InitMarker(mMarkerRightMiddle);

      // All eight handles share one fill colour and have a single-line border from InitMarker.
      SetMarkerColor(System.Drawing.Color.White);

      // Places the handles for the control's current bounds, or hides them if the control does not
      // sit inside the host.
      RefreshMarkers();
    }

    #endregion

    #region privates

    /// <summary>
    /// Replaces a marker and moves its MouseMove handler to the new one
    /// </summary>
    private static void SetMarker(ref System.Windows.Forms.Panel field, System.Windows.Forms.Panel value, MouseEventHandler handler)
    {
      // Removing with a freshly created delegate works because delegates compare equal when target
      // and method match.
      if (field != null)
      {
        field.MouseMove -= handler;
      }
      field = value;
      if (field != null)
      {
        field.MouseMove += handler;
      }
    }

    /// <summary>
    /// Initialize the marker
    /// </summary>
    private void InitMarker(System.Windows.Forms.Panel marker)
    {
      // Each handle is a square of mWidth by mWidth pixels, 7 by 7 as set in the constructor.
      marker.Height = mWidth;
      marker.Width = mWidth;

      // Handles live in the host's Controls, not the control's parent, so their positions are in
      // host coordinates and RefreshMarkers has to convert the control's location.
      mHost.Controls.Add(marker);
      marker.BringToFront();

      marker.BorderStyle = BorderStyle.FixedSingle;
    }

    /// <summary>
    /// sets the Markercolor
    /// </summary>
    private void SetMarkerColor(System.Drawing.Color color)
    {
      mMarkerLeftTop.BackColor = color;
      mMarkerRightTop.BackColor = color;

      mMarkerLeftBottom.BackColor = color;
      mMarkerRightBottom.BackColor = color;

      mMarkerMiddleTop.BackColor = color;
      mMarkerMiddleBottom.BackColor = color;

      mMarkerLeftMiddle.BackColor = color;
      mMarkerRightMiddle.BackColor = color;
    }
    #endregion

    #region Properties
    /// <summary>
    /// The control these handles resize.
    /// </summary>
    public System.Windows.Forms.Control Control
    {
      get
      {
        return mControl;
      }
    }

    /// <summary>
    /// Reset the position of the layout markers
    /// </summary>
    private void RefreshMarkers()
    {
      //Bring the markers to front
      mMarkerLeftTop.BringToFront();
      mMarkerRightTop.BringToFront();
      mMarkerMiddleTop.BringToFront();

      mMarkerLeftBottom.BringToFront();
      mMarkerRightBottom.BringToFront();
      mMarkerMiddleBottom.BringToFront();

      mMarkerLeftMiddle.BringToFront();
      mMarkerRightMiddle.BringToFront();

      // Starts from the control's location relative to its direct parent and adds each ancestor's
      // offset until the host is reached; e.g. a control at (10,20) inside a panel at (100,50) on
      // the host ends at (110,70).
      int controlLeft = mControl.Left;
      int controlTop = mControl.Top;
      System.Windows.Forms.Control controlParent = mControl.Parent;
      while (true)
      {
        // The parent chain ended without meeting the host, so the control is not on this designer
        // surface; every handle is hidden and no position is computed.
        if (controlParent == null)
        {
          mMarkerLeftTop.Visible = false;
          mMarkerRightTop.Visible = false;
          mMarkerMiddleTop.Visible = false;

          mMarkerLeftBottom.Visible = false;
          mMarkerRightBottom.Visible = false;
          mMarkerMiddleBottom.Visible = false;

          mMarkerLeftMiddle.Visible = false;
          mMarkerRightMiddle.Visible = false;
          return;
        }
        // The host's own Left and Top are not added, since the handles are positioned inside the
        // host.
        if (controlParent == mHost)
        {
          break;
        }
        controlLeft += controlParent.Left;
        controlTop += controlParent.Top;

        controlParent = controlParent.Parent;
      }
      // Calculate the Positions
      mMarkerLeftTop.Left = controlLeft - mWidth;
      mMarkerLeftTop.Top = controlTop - mWidth;

      mMarkerRightTop.Left = controlLeft + mControl.Width;
      mMarkerRightTop.Top = controlTop - mWidth;

      // Centres the handle on the top edge; with the numbers above 110 + 40 - 3.5 = 146.5, which
      // Math.Round's default round-half-to-even turns into 146.
      mMarkerMiddleTop.Left = (int)Math.Round(controlLeft + mControl.Width / 2.0 - mWidth / 2.0);
      mMarkerMiddleTop.Top = controlTop - mWidth;

      mMarkerLeftBottom.Left = controlLeft - mWidth;
      mMarkerLeftBottom.Top = controlTop + mControl.Height;

      mMarkerRightBottom.Left = controlLeft + mControl.Width;
      mMarkerRightBottom.Top = controlTop + mControl.Height;

      mMarkerMiddleBottom.Left = (int)Math.Round(controlLeft + mControl.Width / 2.0 - mWidth / 2.0);
      mMarkerMiddleBottom.Top = controlTop + mControl.Height;

      mMarkerLeftMiddle.Left = controlLeft - mWidth;
      // Centres the handle on the left edge vertically; for top 70 and height 40 this gives 70 +
      // 20 - 3.5 = 86.5, rounded to 86.
      mMarkerLeftMiddle.Top = (int)Math.Round(controlTop + mControl.Height / 2.0 - mWidth / 2.0);

      mMarkerRightMiddle.Left = controlLeft + mControl.Width;
      mMarkerRightMiddle.Top = (int)Math.Round(controlTop + mControl.Height / 2.0 - mWidth / 2.0);
    }

    #endregion

    #region Events

    /// <summary>
    /// Recalculate the positions of the markers as soon as the control is resized
    /// </summary>
    private void mControl_SizeChanged(object sender, EventArgs e)
    {
      // Keeps the handles attached to the control's edges while its size changes, including
      // changes made by the MouseMove handlers.
      RefreshMarkers();
    }

    /// <summary>
    /// Recalculate the positions of the markers as soon as the control is moved
    /// </summary>
    private void mControl_Move(object sender, EventArgs e)
    {
      // Keeps the handles attached to the control while it moves, including moves made by the
      // MouseMove handlers.
      RefreshMarkers();
    }

    /// <summary>
    /// MouseDown event of the markers
    /// </summary>
    private void mMarker_MouseDown(object? sender, MouseEventArgs e)
    {
      // Stored for all handles alike, since every handle is pressed from its own client area of
      // the same size.
      mMouseX = e.X;
      mMouseY = e.Y;
    }

    /// <summary>
    /// MouseUp event of the markers
    /// </summary>
    private void mMarker_MouseUp(object? sender, MouseEventArgs e)
    {
      // Releasing any handle snaps the control's bounds to the grid and repaints it; during the
      // drag itself no snapping happens.
      RefreshControl(true);
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerLeftBottom_MouseMove(object? sender, MouseEventArgs e)
    {
      // Only drags with the left button resize; plain hovering with no button pressed changes
      // nothing.
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // The bottom edge follows the mouse vertically, while Left moves by the horizontal offset
        // and Width changes by its negative so the right edge stays where it was.
        mControl.Height = mControl.Height + e.Y - mMouseY;
        mControl.Left = mControl.Left + e.X - mMouseX;
        mControl.Width = mControl.Width + mMouseX - e.X;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerLeftMiddle_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Dragging 4 pixels left gives e.X - mMouseX = -4, so Left drops by 4 and Width grows by
        // 4, keeping the right edge fixed.
        mControl.Left = mControl.Left + e.X - mMouseX;
        mControl.Width = mControl.Width + mMouseX - e.X;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerLeftTop_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Top and left edges both follow the mouse, and Height and Width change by the opposite
        // amounts so the bottom-right corner stays fixed.
        mControl.Top = mControl.Top + e.Y - mMouseY;
        mControl.Height = mControl.Height + mMouseY - e.Y;
        mControl.Left = mControl.Left + e.X - mMouseX;
        mControl.Width = mControl.Width + mMouseX - e.X;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerMiddleBottom_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Only the bottom edge moves; Top is unchanged, so the height grows or shrinks by the
        // vertical offset.
        mControl.Height = mControl.Height + e.Y - mMouseY;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerMiddleTop_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Moving the top edge up by 3 pixels gives e.Y - mMouseY = -3, so Top drops by 3 and
        // Height grows by 3, keeping the bottom edge fixed.
        mControl.Top = mControl.Top + e.Y - mMouseY;
        mControl.Height = mControl.Height + mMouseY - e.Y;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerRightBottom_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Bottom and right edges follow the mouse; Left and Top stay, so only the size changes.
        mControl.Height = mControl.Height + e.Y - mMouseY;
        mControl.Width = mControl.Width + e.X - mMouseX;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerRightMiddle_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // Only the right edge moves, so Width changes by the horizontal offset and Left stays.
        mControl.Width = mControl.Width + e.X - mMouseX;
        RefreshControl(false);
      }
    }

    /// <summary>
    /// illustrate the resizing of the control while holding the respective marker 
    /// </summary>
    private void mMarkerRightTop_MouseMove(object? sender, MouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        // The top edge follows the mouse with the bottom edge held, while the right edge follows
        // horizontally with Left unchanged.
        mControl.Top = mControl.Top + e.Y - mMouseY;
        mControl.Height = mControl.Height + mMouseY - e.Y;
        mControl.Width = mControl.Width + e.X - mMouseX;
        RefreshControl(false);
      }
    }
    /// <summary>
    /// align the control to the grid overlay
    /// </summary>
    private void RefreshControl(bool useGrid)
    {
      // Snap the control instances to the grid if wanted 
      if (useGrid)
      {
        // Each value is rounded to the nearest multiple of mGridWidth, with halves going to the
        // even multiple; e.g. Left 37 gives 4.625, rounded to 5, giving 40, while 36 gives 4.5,
        // rounded to 4, giving 32, and a Height below 4 becomes 0.
        mControl.Left = (int)Math.Round(mControl.Left / (double)mGridWidth) * mGridWidth;
        mControl.Top = (int)Math.Round(mControl.Top / (double)mGridWidth) * mGridWidth;
        mControl.Height = (int)Math.Round(mControl.Height / (double)mGridWidth) * mGridWidth;
        mControl.Width = (int)Math.Round(mControl.Width / (double)mGridWidth) * mGridWidth;
      }
      // Repaints the control so the new bounds show right away during the drag and after snapping.
      mControl.Refresh();
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      // Detaches the control's events so that later moves or resizes of the control no longer run
      // RefreshMarkers on handles disposed below.
      mControl.SizeChanged -= new EventHandler(mControl_SizeChanged);
      mControl.Move -= new EventHandler(mControl_Move);

      mMarkerLeftTop.MouseDown -= new MouseEventHandler(mMarker_MouseDown);
      mMarkerRightTop.MouseDown -= new MouseEventHandler(mMarker_MouseDown);

      mMarkerLeftBottom.MouseDown -= new MouseEventHandler(mMarker_MouseDown);
      mMarkerRightBottom.MouseDown -= new MouseEventHandler(mMarker_MouseDown);

      mMarkerMiddleTop.MouseDown -= new MouseEventHandler(mMarker_MouseDown);
      mMarkerMiddleBottom.MouseDown -= new MouseEventHandler(mMarker_MouseDown);

      mMarkerLeftMiddle.MouseDown -= new MouseEventHandler(mMarker_MouseDown);
      mMarkerRightMiddle.MouseDown -= new MouseEventHandler(mMarker_MouseDown);


      // Each of the eight handle panels is disposed here; the control itself is left to whoever
      // owns it.
      mMarkerLeftTop.Dispose();
      mMarkerRightTop.Dispose();

      mMarkerLeftBottom.Dispose();
      mMarkerRightBottom.Dispose();

      mMarkerMiddleTop.Dispose();
      mMarkerMiddleBottom.Dispose();

      mMarkerLeftMiddle.Dispose();
      mMarkerRightMiddle.Dispose();
    }
    #endregion
}
