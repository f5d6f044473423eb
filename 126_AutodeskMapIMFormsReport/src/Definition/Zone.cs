/*
 * Represents one zone of a report section: its properties are validated against TB_RPT_ZONE
 * columns, its Controls collection holds the placed items, and at design time it creates a
 * ZoneControl and a Splitter. Callers see heights in tenths of a millimetre, while the zone holds
 * them in display units, in the control at design time or in mHeight otherwise. Activate clears
 * the report's selection, makes this the active zone and raises Activated. Dragging the splitter
 * resizes the section container panel and flags the report as changed.
 */
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report.Definition;

[Obfuscation(Exclude = true)]
public class Zone : PropertyItem, IExposeConnection
{
	private const string TB_RPT_ZONE = "TB_RPT_ZONE";

	/// <summary>
	/// Vertical DPI scale read once per instance; TextAreaHeight divides the panel's pixel height
	/// by it and Splitter_Move scales the extra container height by it.
	/// </summary>
	private readonly double mDpiYScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);

	private long mId;

	private string mName;

	private Controls mControls;

	private Section mParentSection;

	private ZoneControl mControl;

	[AccessedThroughProperty("mSplitter")]
	private Splitter _mSplitter;

	private bool mAutoSize;

	private bool mPageBreakBefore;

	private bool mPageBreakAfter;

	private string mSuppress = "";

	/// <summary>
	/// The getters treat this value, including the 200 default, as display units.
	/// </summary>
	private int mHeight = 200;

	/// <summary>
	/// Lowest bottom edge over all controls, in display units once RefreshControlsMaxHeight has
	/// run; 0 before then.
	/// </summary>
	private int mControlsMaxHeight;

	private EventHandler ActivatedEvent;

	private EventHandler DeActivatedEvent;

	/// <summary>
	/// Reassigning moves the Move subscription from the old splitter to the new one.
	/// </summary>
	private Splitter mSplitter
	{
		get
		{
			return _mSplitter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = Splitter_Move;
			Splitter splitter = _mSplitter;
			if (splitter != null)
			{
				splitter.Move -= handler;
			}
			_mSplitter = value;
			splitter = _mSplitter;
			if (splitter != null)
			{
				splitter.Move += handler;
			}
		}
	}

	/// <summary>
	/// Handlers are combined in a compare-and-swap retry loop so concurrent subscriptions are not
	/// lost.
	/// </summary>
	internal event EventHandler Activated
	{
		add
		{
			EventHandler eventHandler = ActivatedEvent;
			EventHandler oldEvent;
			do
			{
				oldEvent = eventHandler;
				EventHandler newEvent = (EventHandler)Delegate.Combine(oldEvent, value);
				eventHandler = Interlocked.CompareExchange(ref ActivatedEvent, newEvent, oldEvent);
			}
			while (eventHandler != oldEvent);
		}
		remove
		{
			EventHandler eventHandler = ActivatedEvent;
			EventHandler oldEvent;
			do
			{
				oldEvent = eventHandler;
				EventHandler newEvent = (EventHandler)Delegate.Remove(oldEvent, value);
				eventHandler = Interlocked.CompareExchange(ref ActivatedEvent, newEvent, oldEvent);
			}
			while (eventHandler != oldEvent);
		}
	}

	internal event EventHandler DeActivated
	{
		add
		{
			EventHandler eventHandler = DeActivatedEvent;
			EventHandler oldEvent;
			do
			{
				oldEvent = eventHandler;
				EventHandler newEvent = (EventHandler)Delegate.Combine(oldEvent, value);
				eventHandler = Interlocked.CompareExchange(ref DeActivatedEvent, newEvent, oldEvent);
			}
			while (eventHandler != oldEvent);
		}
		remove
		{
			EventHandler eventHandler = DeActivatedEvent;
			EventHandler oldEvent;
			do
			{
				oldEvent = eventHandler;
				EventHandler newEvent = (EventHandler)Delegate.Remove(oldEvent, value);
				eventHandler = Interlocked.CompareExchange(ref DeActivatedEvent, newEvent, oldEvent);
			}
			while (eventHandler != oldEvent);
		}
	}

	Connection IExposeConnection.Connection => Connection;

	internal Connection Connection => mParentSection.Connection;

	[Browsable(false)]
	internal Splitter Splitter => mSplitter;

	[Browsable(false)]
	internal Report Report => ParentSection.Report;

	[Browsable(false)]
	internal Section ParentSection => mParentSection;

	[Browsable(false)]
	[DbSerializable("Id")]
	public long Id
	{
		get
		{
			return mId;
		}
		set
		{
			// Writes are ignored while the report is in API mode.
			if (!Report.IsApiMode)
			{
				mId = value;
			}
		}
	}

	[Browsable(false)]
	[DbSerializable("Name")]
	[AttributeValidationRule("TB_RPT_ZONE", "NAME")]
	public string Name
	{
		get
		{
			return mName;
		}
		set
		{
			mName = value;
		}
	}

	/// <summary>
	/// Set in tenths of a millimetre. At design time it is held by the control in display units.
	/// Otherwise mHeight keeps the converted display value, and the getter converts it back to
	/// tenths of a millimetre.
	/// </summary>
	[DbSerializable("Height")]
	[AttributeValidationRule("TB_RPT_ZONE", "HEIGHT")]
	public int Height
	{
		get
		{
			if (IsDesignTime())
			{
				return checked((int)Math.Round(PrinterUnitConvert.Convert(Control.Height, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter)));
			}
			return PrinterUnitConvert.Convert(mHeight, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
		}
		set
		{
			if (IsDesignTime())
			{
				double height = PrinterUnitConvert.Convert((double)value, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
				// HasChanged is set only when the converted height differs; 254 tenths of a
				// millimetre becomes 100 display units.
				if (Control.Height != height)
				{
					Report.HasChanged = true;
				}
				Control.Height = height;
			}
			else
			{
				// PrinterUnitConvert's integer overload rounds to a whole display unit here.
				mHeight = PrinterUnitConvert.Convert(value, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
			}
		}
	}

	[Browsable(false)]
	internal int TextAreaHeight
	{
		get
		{
			// A zone with no controls has no text area, whatever its height or AutoSize setting.
			if (Controls.Count == 0)
			{
				return 0;
			}
			if (AutoSize)
			{
				return PrinterUnitConvert.Convert(ControlsMaxHeight, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
			}
			// The panel's pixel height is divided by the DPI scale to get display units, so 150
			// pixels at scale 1.5 give 100, i.e. 254 tenths of a millimetre.
			if (IsDesignTime())
			{
				return checked((int)Math.Round(PrinterUnitConvert.Convert((double)((System.Windows.Forms.Control)Control.PanelInner).Height / mDpiYScale, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter)));
			}
			return PrinterUnitConvert.Convert(mHeight, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
		}
	}

	[DbSerializable("AutoSize")]
	[AttributeValidationRule("TB_RPT_ZONE", "AUTOSIZE")]
	public bool AutoSize
	{
		get
		{
			return mAutoSize;
		}
		set
		{
			mAutoSize = value;
		}
	}

	[DbSerializable("PageBreakBefore")]
	[AttributeValidationRule("TB_RPT_ZONE", "PAGEBREAKBEFORE")]
	public bool PageBreakBefore
	{
		get
		{
			return mPageBreakBefore;
		}
		set
		{
			mPageBreakBefore = value;
		}
	}

	[DbSerializable("Suppress")]
	[AttributeValidationRule("TB_RPT_ZONE", "SUPPRESS")]
	public string Suppress
	{
		get
		{
			return mSuppress;
		}
		set
		{
			mSuppress = value;
		}
	}

	[Browsable(false)]
	public Controls Controls => mControls;

	[Browsable(false)]
	internal ZoneControl Control => mControl;

	internal int ControlsMaxHeight => mControlsMaxHeight;

	internal Zone(Section parentSection)
	{
		mParentSection = parentSection;
		mControls = new Controls(this);
		// The mSplitter setter hooks Splitter_Move onto the new splitter; outside design time
		// neither the control nor the splitter exists.
		if (IsDesignTime())
		{
			mControl = new ZoneControl();
			mSplitter = new Splitter();
			mControl.ZoneControlDef = this;
		}
	}

	internal bool IsDesignTime()
	{
		return mParentSection.Report.IsDesignTime;
	}

	internal void Activate()
	{
		// The selection is cleared and the zone made active before handlers run, so they already
		// see the new ActiveZone; they receive null event args.
		Report.SelectedObject = null;
		Report.ActiveZone = this;
		EventHandler activatedEvent = ActivatedEvent;
		if (activatedEvent != null)
		{
			activatedEvent(this, null);
		}
	}

	internal void DeActivate()
	{
		EventHandler deActivatedEvent = DeActivatedEvent;
		if (deActivatedEvent != null)
		{
			deActivatedEvent(this, null);
		}
	}

	/// <summary>
	/// Sums the heights of every child of the section container panel and sets the panel to that
	/// sum plus 1000 pixels scaled by DPI.
	/// </summary>
	private void Splitter_Move(object sender, EventArgs e)
	{
		int totalHeight = 0;
		checked
		{
			foreach (System.Windows.Forms.Control control in ((System.Windows.Forms.Control)mParentSection.Group.Page.SectionContainer.PanelInner).Controls)
			{
				totalHeight += control.Height;
			}
			((System.Windows.Forms.Control)mParentSection.Group.Page.SectionContainer.PanelInner).Height = (int)Math.Round((double)totalHeight + 1000.0 * mDpiYScale);
			Report.HasChanged = true;
		}
	}

	/// <summary>
	/// Takes the largest Top + Height over all controls as tenths of a millimetre and converts it
	/// to display units, so a control at Top 100 with Height 154 gives 254, stored as 100; with no
	/// controls the result stays 0.
	/// </summary>
	internal void RefreshControlsMaxHeight()
	{
		mControlsMaxHeight = 0;
		checked
		{
			foreach (Control control in Controls)
			{
				if (control.Top + control.Height > mControlsMaxHeight)
				{
					mControlsMaxHeight = control.Top + control.Height;
				}
			}
			mControlsMaxHeight = PrinterUnitConvert.Convert(mControlsMaxHeight, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
		}
	}
}
