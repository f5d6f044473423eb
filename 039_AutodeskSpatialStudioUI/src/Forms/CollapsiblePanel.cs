using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{

	#region CollapsiblePanel

	/// <summary>
	/// A panel with a caption bar for a caption and a toggle.
	/// </summary>
	public class CollapsiblePanel : Panel
	{

		#region private members
	
		/// <summary> Toggle button height. </summary>
		private const int TOGGLE_HEIGHT = 13;
		/// <summary> Toggle button width. </summary>
		private const int TOGGLE_WIDTH  = 13;
		/// <summary> Help button height. </summary>
		private const int HELP_HEIGHT   = 16;
		/// <summary> Help button width. </summary>
		private const int HELP_WIDTH    = 16;
		/// <summary> EditPreview button height. </summary>
		private const int EDITPREVIEW_HEIGHT   = 18;
		/// <summary> EditPreview button width. </summary>
		private const int EDITPREVIEW_WIDTH	= 18;

		/// <summary>For our ExpandedChanged event.</summary>
		private EventHandler expandedChanged;

		private bool      toggleValue         = true;
		private bool	  checkValue          = false;
		private bool      ruleVisible         = true;

		private Size	  toggleSize;
		private Size	  helpSize;
		private Size	  editPreviewSize;
		private Size collapsedSize;
		private Size uncollapsedSize;
		
		private int       mouseDownRegion     = 0;

		private string    title               = null;

		private string    helpKeyword         = null;

		/// <summary> Whether to draw the caption with a swirled background. </summary>
		private bool      fancyCaptionBackground = true;

		/// <summary> The type of header to use. </summary>
		private Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap headerType = 
			Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Toggle;
		#endregion
	
  		#region public

  		///
		/// Constructor for CollapsiblePanel
  		///
		public CollapsiblePanel() : base()
		{
			AllowDrop = false;
			TabStop = false;
			// The control is not opaque, so the background is painted before OwnerDraw runs.
			SetStyle(ControlStyles.Opaque, false);

			Paint += new PaintEventHandler(OwnerDraw);
			MouseDown += new MouseEventHandler(MouseDownHandler);
			MouseUp += new MouseEventHandler(MouseUpHandler);
			DoubleClick += new EventHandler(DoubleClickHandler);
			Resize += new EventHandler(ResizeHandler);
			
			toggleSize = new Size(TOGGLE_WIDTH, TOGGLE_HEIGHT);
			helpSize = new Size(HELP_WIDTH, HELP_HEIGHT);
			editPreviewSize = new Size(EDITPREVIEW_WIDTH, EDITPREVIEW_HEIGHT);

			// The collapsed height is the caption height only, so a collapsed panel shows just the
			// caption bar. The top padding adds 4 pixels to it so docked children start below the
			// caption.
			collapsedSize = new Size(Width, Autodesk.Gis.Forms.CollapsiblePanelRenderer.Instance.HeaderHeight(toggleSize, helpSize));
			uncollapsedSize = new Size(Width, Height);
			
			DockPadding.Top     = collapsedSize.Height + 4;
			DockPadding.Left    = Autodesk.Gis.Forms.CollapsiblePanelRenderer.Instance.LeftSidebarWidth(toggleSize, Width, Height, collapsedSize.Height);
			DockPadding.Bottom  = 4;
			DockPadding.Right   = 0;
		}

		/// <summary>
		/// Variable stores whether to draw the caption with a swirled background.
		/// </summary>
		[Description("Whether to draw the caption with a swirled background.")]
		[DefaultValue(true), Browsable(true)]
		public bool FancyCaptionBackground
		{
			get
			{
				return fancyCaptionBackground;
			}
			set
			{
				fancyCaptionBackground = value;
			}
		}

		/// <summary>
		/// Sets the type of header.
		/// </summary>
		[DefaultValue(Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Toggle),
		 Description("The type of header"), Browsable(true)]
		public Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap HeaderType
		{
			get
			{
				return headerType;
			}
			set
			{
				headerType = value;
			}
		}

		/// <summary>
		/// Which is the collapsible panel's title.
		/// </summary>
		[Description("The caption bar string."),
		Localizable(true)]
		public string Title
		{
			get
			{
				return title;
			}
	
			set
			{
				title = value;
				Invalidate(false);
			}
		}
	
		/// <summary>
		/// Variable stores the help keyword which is associated
		/// with this CollapsiblePanel's Help button.
		/// </summary>
		[Description("Stores the help keyword which is associated "
		+ "with this CollapsiblePanel's Help button")]
		[DefaultValue(false), Browsable(true)]
		public string HelpKeyword
		{
			get
			{
				return helpKeyword;
			}
	
			set
			{
				helpKeyword = value;
			}
		}

		/// <summary> Whether to show the vertical line to the left. </summary>
		[Description("The visibility of the vertical line on the left.")]
		[DefaultValue(true)]
		public bool VerticalRuleVisible
		{
			get
			{
				return ruleVisible;
			}
	
			set
			{
				ruleVisible = value;
				Invalidate(false);
			}
		}
	
		/// <summary>
		/// Which is true if the panel is expanded. Setting this property,
		/// expands or collapses the panel.
		/// </summary>
		[Description("Indicates if the panel is expanded."),
		 DefaultValue(true)]
		public bool Expanded
		{
			get
			{
				return toggleValue;
			}
	
			set
			{
				// Assigning the current value does nothing and raises no ExpandedChanged.
				if (value != toggleValue)
				{
					Toggle();
					Invalidate(false);
				}
			}
		}
		
		/// <summary> The event for when the panel is expanded or collapsed. </summary>
		[Description("Occurs when the panel is expanded or collapsed.")]
		public event EventHandler ExpandedChanged
		{
			add
			{   lock (this) { expandedChanged += value; } }

			remove
			{   lock (this) { expandedChanged -= value; } }
		}

		/// <summary>
		/// Hides the base member, so it only runs when called through a CollapsiblePanel reference.
		/// Calls through Control are caught by ResizeHandler instead.
		/// </summary>
		new public int Width
		{
			get { return base.Width; }
			set
			{
				base.Width = value;
				collapsedSize.Width = value;
				uncollapsedSize.Width = value;
				Invalidate(false);
			}
		}
		new public int Height
		{
			get { return base.Height; }
			set
			{
				// While collapsed, the value is discarded. It is neither applied nor stored for
				// the next expand.
				if (Expanded)
				{
					base.Height = value;
					uncollapsedSize.Height = value;
				}
				Invalidate(false);
			}
		}
		new public Size Size
		{
			get { return base.Size; }
			set
			{
				base.Width = value.Width;
				collapsedSize.Width = value.Width;
				uncollapsedSize.Width = value.Width;
				if (Expanded)
				{
					base.Height = value.Height;
					uncollapsedSize.Height = value.Height;
				}
				Invalidate(false);
			}
		}
		public Size CollapsedSize
		{
			get { return collapsedSize; }
			set
			{
				base.Width = value.Width;
				collapsedSize.Width = value.Width;
				uncollapsedSize.Width = value.Width;
				Invalidate(false);
			}
		}
		public Size UncollapsedSize
		{
			get { return uncollapsedSize; }
			set
			{
				base.Width = value.Width;
				uncollapsedSize.Width = value.Width;
				collapsedSize.Width = value.Width;
				// Unlike Height and Size, the expanded height is stored even while collapsed and
				// is applied on the next expand.
				if (Expanded)
					base.Height = value.Height;
				uncollapsedSize.Height = value.Height;
				Invalidate(false);
			}
		}

  		#endregion

  		#region private

		/// <summary>
		/// Draws the panel's caption and background.
		/// </summary>
		private void OwnerDraw(object sender, PaintEventArgs args)
		{
			// Region 2 is drawn pressed from mouse down until mouse up.
			Autodesk.Gis.Forms.CollapsiblePanelRenderer.Instance.Render(args.Graphics, title,
				!toggleValue, checkValue, ruleVisible, toggleSize, helpSize, editPreviewSize,
				mouseDownRegion == 2,
				Height,
				collapsedSize.Width, headerType == Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Toggle ? FormsUtilities.SubheadingColor : SystemColors.Menu, SystemColors.ControlText, headerType, fancyCaptionBackground);
		}
	
		/// <summary>
		/// Toggles the panel (expands if collapsed, collapses if expanded)
		/// </summary>
		private void Toggle()
		{
			// The flag is flipped before the height changes. Setting base.Height raises Resize,
			// and ResizeHandler must already see the new state. Otherwise collapsing would save
			// the caption height as the expanded height.
			toggleValue = !toggleValue;

			if (toggleValue)
			{
				base.Height = uncollapsedSize.Height;
			}
			else
			{
				base.Height = collapsedSize.Height;
			}

			// Raised after the height is applied, so handlers see the final size.
			if (expandedChanged != null) expandedChanged(this, EventArgs.Empty);
		}
		
		/// <summary>
		/// Special behavior for CollapsiblePanel's response to a
		/// double click event.
		/// </summary>
		private void DoubleClickHandler(object sender, EventArgs args)
		{
			// This uses the region recorded by the mouse down that began the double click.
			if (mouseDownRegion == 3 && headerType == Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Toggle)
				Toggle();
		}

		/// <summary>
		/// Special behavior for CollapsiblePanel's response to a
		/// mouse down event.
		/// </summary>
		private void MouseDownHandler(object sender, MouseEventArgs args)
		{
			if (args.Button != MouseButtons.Left) return;
			// The region is kept until mouse up, which compares it with the release point.
			mouseDownRegion = Autodesk.Gis.Forms.CollapsiblePanelRenderer.Instance.CheckRegion(args.X, args.Y,
				collapsedSize.Width, toggleSize, helpSize);
			// Region 1 toggles on the press itself, and only for the Toggle header type.
			if (mouseDownRegion == 1 && headerType == Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Toggle)
				Toggle();
		}

		/// <summary>
		/// Special behavior for CollapsiblePanel's response to a
		/// mouse up event.
		/// </summary>
		private void MouseUpHandler(object sender, MouseEventArgs args)
		{
			if (args.Button != MouseButtons.Left) return;
			int region = Autodesk.Gis.Forms.CollapsiblePanelRenderer.Instance.CheckRegion(args.X, args.Y,
				uncollapsedSize.Width, toggleSize, helpSize);
			// Region 2 counts only when both press and release land in it. Releasing elsewhere
			// cancels it and repaints to clear the pressed look.
			if (mouseDownRegion == 2 && region == 2)
			{
				mouseDownRegion = 0;
				if (helpKeyword != null && helpKeyword != "")
				{
				}
			}
			else if (mouseDownRegion == 2)
			{
				mouseDownRegion = 0;
				this.Invalidate(false);
			}
			else
				mouseDownRegion = 0;
		}

		/// <summary>
		/// Special behavior for CollapsiblePanel's response to a
		/// resize event.
		/// </summary>
		private void ResizeHandler(object source, EventArgs args)
		{
			if (Width != collapsedSize.Width)
			{
				collapsedSize.Width = Width;
				uncollapsedSize.Width = Width;
			}
			// Resizing while expanded records the new height, so the next expand restores it.
			if (Expanded && Height != uncollapsedSize.Height)
			{
				uncollapsedSize.Height = Height;
			}
			else if (!Expanded && Height != collapsedSize.Height)
			{
				// While collapsed, any height change snaps back to the caption height. This raises
				// Resize again, but the heights then match, so it stops there.
				base.Height = collapsedSize.Height;
			}
			Invalidate(false);
		}

		#endregion
	}
	#endregion

}
