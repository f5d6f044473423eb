/*
 * Defines one report section that belongs to a group, with its stored properties and its Zones,
 * and at design time a SectionControl plus a Splitter stacked into the page's section container.
 * Load fills the DbSerializable properties from tb_rpt_section through
 * RecordReader.ReadProperties, and Save writes them back through RecordWriter.WriteProperties.
 * Both locate the row by group id and section type. Height is exposed in tenths of a millimetre,
 * held by the control at design time and by mHeight otherwise.
 */
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Tools.DataValidation;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report.Definition;

[Obfuscation(Exclude = true)]
public class Section : PropertyItem, IExposeConnection
{
	private const string TB_RPT_SECTION = "TB_RPT_SECTION";

	/// <summary>
	/// Vertical DPI scale read once per instance; it scales the splitter height and the extra
	/// container height set in Splitter_Move.
	/// </summary>
	private readonly double mDpiYScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);

	private long mId;

	private string mName;

	private string mCommentary;

	private Zones mZones;

	private Group mGroup;

	private SectionControl mControl;

	[AccessedThroughProperty("Splitter")]
	private Splitter _Splitter;

	private EventHandler ActivatedEvent;

	private EventHandler DeActivatedEvent;

	private SectionType mSectionType;

	private bool mGlue;

	/// <summary>
	/// Used only outside design time, holding the tenths-of-a-millimetre value exactly as passed to
	/// the setter.
	/// </summary>
	private int mHeight = 200;

	/// <summary>
	/// Reassigning moves the Move subscription from the old splitter to the new one, so
	/// Splitter_Move stays attached only to the splitter currently held.
	/// </summary>
	private Splitter Splitter
	{
		get
		{
			return _Splitter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = Splitter_Move;
			Splitter splitter = _Splitter;
			if (splitter != null)
			{
				splitter.Move -= handler;
			}
			_Splitter = value;
			splitter = _Splitter;
			if (splitter != null)
			{
				splitter.Move += handler;
			}
		}
	}

	/// <summary>
	/// Handlers are combined in a compare-and-swap retry loop, so concurrent add or remove calls
	/// cannot overwrite each other's result; DeActivated uses the same pattern.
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

	internal Connection Connection => mGroup.Connection;

	[Browsable(false)]
	internal SectionType SectionType => mSectionType;

	[Browsable(false)]
	internal Report Report => Group.Report;

	[Browsable(false)]
	internal Group Group => mGroup;

	[Browsable(false)]
	[DbSerializable("Id")]
	public long Id
	{
		get
		{
			return mId;
		}
		// Writes are ignored while the report is in API mode, so Id keeps its previous value
		// there.
		set
		{
			if (!Report.IsApiMode)
			{
				mId = value;
			}
		}
	}

	[Browsable(false)]
	[DbSerializable("Name")]
	[AttributeValidationRule("TB_RPT_SECTION", "NAME")]
	public string Name
	{
		get
		{
			return mName;
		}
		set
		{
			mName = value;
			if (IsDesignTime())
			{
				Control.LabelHead.Text = Group.Name + " (" + value + ")";
			}
		}
	}

	[Browsable(false)]
	[DbSerializable("Commentary")]
	[AttributeValidationRule("TB_RPT_SECTION", "COMMENTARY")]
	public string Commentary
	{
		get
		{
			return mCommentary;
		}
		set
		{
			mCommentary = value;
		}
	}

	[DbSerializable("Glue")]
	[AttributeValidationRule("TB_RPT_SECTION", "GLUE")]
	public bool Glue
	{
		get
		{
			return mGlue;
		}
		set
		{
			mGlue = value;
		}
	}

	[DbSerializable("Height")]
	[AttributeValidationRule("TB_RPT_SECTION", "HEIGHT")]
	[RangeIntValidationRule(0, 10000)]
	public int Height
	{
		get
		{
			if (IsDesignTime())
			{
				// Converts the control's height from display units (hundredths of an inch), e.g.
				// 100 becomes 254 tenths of a millimetre.
				return checked((int)Math.Round(PrinterUnitConvert.Convert(Control.Height, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter)));
			}
			return mHeight;
		}
		set
		{
			if (IsDesignTime())
			{
				double height = PrinterUnitConvert.Convert((double)value, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
				// Changed runs only when the converted height differs, so setting the same value
				// again leaves HasChanged as it was.
				if (Control.Height != height)
				{
					Changed();
				}
				Control.Height = height;
			}
			else
			{
				mHeight = value;
			}
		}
	}

	[Browsable(false)]
	internal int TextAreaHeight => Zones.TextAreaHeight;

	[Browsable(false)]
	public Zones Zones => mZones;

	[Browsable(false)]
	internal SectionControl Control => mControl;

	internal Section(Group group, SectionType sectionType)
	{
		mGroup = group;
		mSectionType = sectionType;
		mZones = new Zones(this);
		// The control must exist before the switch below, because the Name setter writes to
		// Control.LabelHead at design time.
		if (IsDesignTime())
		{
			mControl = new SectionControl();
			mControl.SectionDefinition = this;
			Splitter = new Splitter();
		}
		switch (sectionType)
		{
		// Any other section type leaves Name null until it is set.
		default:
			return;
		case SectionType.Body:
			Name = "Body";
			return;
		case SectionType.Foot:
			Name = "Foot";
			return;
		case SectionType.Head:
			Name = "Head";
			return;
		}
	}

	internal bool IsDesignTime()
	{
		return Group.Report.IsDesignTime;
	}

	/// <summary>
	/// Adds the section control and then its splitter, each docked to the top and brought to the
	/// front; top-docked controls nearer the front sit lower, so repeated calls stack sections in
	/// call order with each splitter directly under its section.
	/// </summary>
	internal void RefreshLayout()
	{
		RefreshLabelText();
		Group.Page.SectionContainer.PanelInner.Controls.Add(mControl);
		((System.Windows.Forms.Control)mControl).Dock = DockStyle.Top;
		mControl.Intend = checked(Group.Intend - 1);
		mControl.MaxIntend = checked(Group.Page.MaxIntent - 1);
		((System.Windows.Forms.Control)mControl).BringToFront();
		// The splitter is 5 pixels scaled by DPI, e.g. 8 at a scale of 1.5, since Convert.ToInt32
		// rounds 7.5 to the even 8.
		Group.Page.SectionContainer.PanelInner.Controls.Add(Splitter);
		((System.Windows.Forms.Control)Splitter).Dock = DockStyle.Top;
		((System.Windows.Forms.Control)Splitter).BackColor = System.Drawing.Color.LightGray;
		((System.Windows.Forms.Control)Splitter).Height = Convert.ToInt32(5.0 * mDpiYScale);
		((System.Windows.Forms.Control)Splitter).BringToFront();
		Zones.RefreshLayout();
	}

	/// <summary>
	/// Joins the group caption, the section caption and a 1-based index path of the group below the
	/// top level. The loop stops at a group whose parent has no parent. For a third child of the
	/// second child of a top-level group it builds "2.3.", giving "2.3". A top-level group gets no
	/// number.
	/// </summary>
	internal string LabelText
	{
		get
		{
			string groupNumber = "";
			for (Group group = Group; group.ParentGroup.ParentGroup != null; group = group.ParentGroup)
			{
				groupNumber = checked(group.ParentGroup.Groups.IndexOf(group) + 1) + "." + groupNumber;
			}
			// A non-empty groupNumber ends in a dot, which is trimmed to give "1.2".
			if (Operators.CompareString(groupNumber, "", TextCompare: false) > 0)
			{
				groupNumber = groupNumber.Substring(0, checked(groupNumber.Length - 1));
			}
			return Group.Caption() + " " + Caption() + " " + groupNumber;
		}
	}

	internal void RefreshLabelText()
	{
		if (IsDesignTime())
		{
			if (SectionType == SectionType.Body)
			{
				Control.LabelHead.Text = LabelText + " - " + Group.Sql;
			}
			else
			{
				Control.LabelHead.Text = LabelText;
			}
		}
	}

	/// <summary>
	/// Maps the built-in names to localized resource text; any other name is returned unchanged.
	/// </summary>
	internal string Caption()
	{
		switch (Name)
		{
		case "Head":
			return Resources.ReportHead;
		case "Body":
			return Resources.ReportBody;
		case "Foot":
			return Resources.ReportFoot;
		case "Detail":
			return Resources.ReportDetail;
		case "Page":
			return Resources.ReportPage;
		default:
			return Name;
		}
	}

	/// <summary>
	/// Sets the container's height to the sum of all its children's heights plus 1000 pixels scaled
	/// by DPI; children of 300, 5 and 400 at scale 1.0 give 1705.
	/// </summary>
	private void Splitter_Move(object sender, EventArgs e)
	{
		int totalHeight = 0;
		checked
		{
			foreach (System.Windows.Forms.Control control in ((System.Windows.Forms.Control)Group.Page.SectionContainer.PanelInner).Controls)
			{
				totalHeight += control.Height;
			}
			((System.Windows.Forms.Control)Group.Page.SectionContainer.PanelInner).Height = (int)Math.Round((double)totalHeight + 1000.0 * mDpiYScale);
			Report.HasChanged = true;
		}
	}

	internal void Clear()
	{
		// Removes this section's row by Id through Report.UpdateMemory before clearing its zones.
		Report.UpdateMemory("delete from tb_rpt_section where id=" + Conversions.ToString(Id));
		Zones.Clear();
	}

	internal void Load()
	{
		RecordReader recordReader = new RecordReader(Report.Connection);
		// Only the first row in order_index order is read; if none matches, the section keeps its
		// defaults and its zones are not loaded.
		recordReader.Open("select * from tb_rpt_section where group_id=:p1 and section_Type=:p2 order by order_index", new object[2] { Group.Id, (long)SectionType });
		if (recordReader.Read())
		{
			recordReader.ReadProperties(this);
			Zones.Load();
		}
		recordReader.Close();
	}

	internal void Save()
	{
		RecordWriter recordWriter = new RecordWriter(Report.Connection, "tb_rpt_section");
		// An Id of 0 marks a section never saved and takes the next ID value of tb_rpt_section; in
		// API mode the Id setter ignores that value, so Id stays 0.
		if (Id == 0L)
		{
			Id = Report.ConnectionTools.NextValue("tb_rpt_section", "ID");
		}
		recordWriter.Clear();
		recordWriter.WriteKey("ID", Id);
		recordWriter.WriteProperties(this);
		// order_index is always 1, and the group id and section type written here are the keys
		// Load selects by.
		recordWriter.Write("order_index", 1);
		recordWriter.Write("group_id", Group.Id);
		recordWriter.Write("section_type", (long)SectionType);
		recordWriter.UpdateOrInsert();
		Zones.Save();
	}

	internal void Deactivate()
	{
		Control.DeActivateSection();
		Zones.Deactivate();
	}

	internal void Changed()
	{
		Report.HasChanged = true;
	}
}
