/*
 * Stores the report elements that belong to one zone, and the collection that loads, saves, adds
 * and removes them in the tb_rpt_control table. A Control holds its position and size in its own
 * millimetre fields. While the report is in design time it holds them in an attached
 * design-surface control instead, so each geometry property reads and writes whichever store is
 * active. Controls.Load reads the zone's rows ordered by Priority and builds a subclass for each
 * row from Content_Type. It then fills the DbSerializable properties and calls PropertyDataLoad.
 * Save gives any item whose Id is 0 a new Id before it inserts or updates the row. Setters and
 * collection edits set the owning report's HasChanged flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Validators;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
	[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "<Pending>")]
	[System.Reflection.Obfuscation(Exclude = true)]
	public class Control : PropertyItem, IExposeConnection
	{

		/// <summary>
		/// The DPI scale factors are read once, at construction, for the IntPtr.Zero handle.
		/// InitDesignControl uses them to scale the design control's pixel size.
		/// </summary>
		private readonly double mDpiXScale;
		private readonly double mDpiYScale;

		internal Control(Controls controls)
		{
			mDpiXScale = HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
			mDpiYScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);
			mControls = controls;
		}

		/// <summary>
		/// Decides which store the Left, Top, Height and Width accessors use.
		/// </summary>
		internal bool IsDesignTime()
		{
			return mControls.Report.IsDesignTime;
		}

		/// <summary>
		/// Walks the source's type chain from its runtime type up to the root type. It copies each
		/// public property marked DbSerializable by a late-bound get on the source and a set on
		/// this object.
		/// </summary>
		internal void CopyProperties(Control ctrl)
		{
			PropertyInfo oProp;
			Type oType;
			var aLoaded = new ArrayList();
			aLoaded.Clear();
			oType = ctrl.GetType();
			while (true)
			{
				PropertyInfo[] oProps = oType.GetProperties();
				for (int i = 0; i < oProps.Length; i++)
				{
					oProp = oProps[i];
					object[] oAttributes = oProp.GetCustomAttributes(typeof(DbSerializable), false);
					for (int j = 0; j < oAttributes.Length; j++)
					{
						var oAttr = (DbSerializable)oAttributes[j];
						// A name already copied is skipped. GetProperties on a derived type
						// already returns inherited properties, so the base-type passes would
						// otherwise copy them again.
						if (aLoaded.Contains(oProp.Name))
						{
							break;
						}
						var x = Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(ctrl, oProp.Name, Microsoft.VisualBasic.CallType.Get);
						Microsoft.VisualBasic.CompilerServices.Versioned.CallByName(this, oProp.Name, Microsoft.VisualBasic.CallType.Set, x);
						aLoaded.Add(oProp.Name);
						break;
					}
				}
				if (oType.BaseType == null)
				{
					break;
				}
				oType = oType.BaseType;
			}
			// The copy is treated as a new row: Save assigns a fresh Id when it is 0. In API mode
			// the Id setter ignores this assignment.
			Id = 0;
		}

		private long mId;
		private Controls mControls;
		private ContentType mContentType = ContentType.Text;
		private string mSuppress = "";
		private global::Autodesk.Map.IM.Forms.Report.Control mDesignControl;
		private bool mLocked = false;
		private int mLeftMm = 0;
		private int mTopMm = 0;
		/// <summary>
		/// These defaults apply only to the non-design-time fields, until Load or a setter replaces
		/// them.
		/// </summary>
		private int mHeightMm = 50;
		private int mWidthMm = 500;
		private int mPriority = 0;

		[System.ComponentModel.Browsable(false)]
		internal global::Autodesk.Map.IM.Forms.Report.Control DesignControl { get { return mDesignControl; } }

		/// <summary>
		/// Links the design-surface control back to this definition and adds it to the zone's inner
		/// panel. It also sends its mouse and key events to the zone control's handlers.
		/// </summary>
		internal void InitDesignControl(global::Autodesk.Map.IM.Forms.Report.Control designControl)
		{
			mDesignControl = designControl;
			mDesignControl.ControlDefinition = this;
			mDesignControl.BorderStyle = BorderStyle.FixedSingle;
			mDesignControl.BackColor = System.Drawing.Color.White;
			mDesignControl.Text = "{New}";
			mDesignControl.Cursor = Cursors.SizeAll;
			Zone.Control.PanelInner.Controls.Add(mDesignControl);
			// The pixel size is scaled by the monitor DPI. For example, a width of 100 at scale
			// 1.5 becomes 150.
			mDesignControl.Width = Convert.ToInt32(mDesignControl.Width * mDpiXScale);
			mDesignControl.Height = Convert.ToInt32(mDesignControl.Height * mDpiYScale);
			mDesignControl.BringToFront();
			mDesignControl.MouseDown += Zone.Control.Control_MouseDown;
			mDesignControl.MouseUp += Zone.Control.Control_MouseUp;
			mDesignControl.MouseMove += Zone.Control.Control_MouseMove;
			mDesignControl.KeyDown += Zone.Control.Control_KeyDown;
		}

		/// <summary>
		/// Hides the zone's bottom and right markers and detaches the design control from the
		/// panel. This does not change the collection or the database.
		/// </summary>
		internal void Remove()
		{
			Zone.Control.ctl_MarkerBottom.Visible = false;
			Zone.Control.ctl_MarkerRight.Visible = false;
			Zone.Control.PanelInner.Controls.Remove(mDesignControl);
		}

		[System.ComponentModel.Browsable(false)]
		internal Zone Zone => mControls.Zone;

		[System.ComponentModel.Browsable(false)]
		internal Controls Controls => mControls;

		[System.ComponentModel.Browsable(false)]
		[DbSerializable("ID")]
		public long Id
		{
			get => mId;

            set
			{
				// In API mode, assignments are ignored and the current Id is kept.
				if (!Zone.Report.IsApiMode)
				{
					mId = value;
				}
			}
		}

		[DbSerializable("Suppress")]
		[AttributeValidationRule("TB_RPT_CONTROL", "SUPPRESS")]
		public string Suppress { get => mSuppress; set => mSuppress = value; }

		[DbSerializable("Priority")]
		[AttributeValidationRule("TB_RPT_CONTROL", "PRIORITY")]
		public int Priority { get => mPriority; set => mPriority = value; }

		[DbSerializable("Locked")]
		[AttributeValidationRule("TB_RPT_CONTROL", "LOCKED")]
		public bool Locked { get => mLocked; set => mLocked = value; }

		[DbSerializable("Left")]
		[TypeConverter(typeof(PositionValidator))]
		[AttributeValidationRule("TB_RPT_CONTROL", "LEFT")]
		public int Left
		{
			// In design time the value comes from the design control, otherwise from the field. A
			// value set in one mode is not seen in the other.
			get => IsDesignTime() ? mDesignControl.LeftMm : mLeftMm;

			set
			{
				// Only an upper clamp is applied here. For example, 45000 becomes 40000, while
				// negative values pass through unchanged.
				if (value > 40000)
				{
					value = 40000;
				}

				if (IsDesignTime())
				{
					// The report is marked changed only when the value differs, and only in design
					// time. Field writes outside design time set no flag.
					if (mDesignControl.LeftMm != value)
					{
						Changed();
					}

					mDesignControl.LeftMm = value;
				}
				else
				{
					mLeftMm = value;
				}
			}
		}

		[DbSerializable("Top")]
		[TypeConverter(typeof(PositionValidator))]
		[AttributeValidationRule("TB_RPT_CONTROL", "TOP")]
		public int Top
		{
			get => IsDesignTime() ? mDesignControl.TopMm : mTopMm;

			// Top uses the same clamp and design-time routing as Left.
			set
			{
				if (value > 40000)
				{
					value = 40000;
				}

				if (IsDesignTime())
				{
					if (mDesignControl.TopMm != value)
					{
						Changed();
					}

					mDesignControl.TopMm = value;
				}
				else
				{
					mTopMm = value;
				}
			}
		}

		[DbSerializable("Height")]
		[TypeConverter(typeof(PositionValidator))]
		[AttributeValidationRule("TB_RPT_CONTROL", "HEIGHT")]
		public int Height {
			get => IsDesignTime() ? mDesignControl.HeightMm : mHeightMm;

			// Height uses the same clamp and design-time routing as Left.
			set
			{
				if (value > 40000)
				{
					value = 40000;
				}

				if (IsDesignTime())
				{
					if (mDesignControl.HeightMm != value)
					{
						Changed();
					}

					mDesignControl.HeightMm = value;
				}
				else
				{
					mHeightMm = value;
				}
			}
		}

		[DbSerializable("Width")]
		[TypeConverter(typeof(PositionValidator))]
		[AttributeValidationRule("TB_RPT_CONTROL", "WIDTH")]
		public int Width
		{
			get => IsDesignTime() ? mDesignControl.WidthMm : mWidthMm;

			// Width uses the same clamp and design-time routing as Left.
			set
			{
				if (value > 40000)
				{
					value = 40000;
				}

				if (IsDesignTime())
				{
					if (mDesignControl.WidthMm != value)
					{
						Changed();
					}

					mDesignControl.WidthMm = value;
				}
				else
				{
					mWidthMm = value;
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.ReadOnly(true)]
		[DbSerializable("Content_Type")]
		[AttributeValidationRule("TB_RPT_CONTROL", "CONTENT_TYPE")]
		public ContentType ContentType { get => mContentType; set => mContentType = value; }

		/// <summary>
		/// Sets the owning report's HasChanged flag.
		/// </summary>
		internal void Changed()
		{
			Zone.Report.HasChanged = true;
		}

		/// <summary>
		/// These are hooks for subclasses that keep extra data. They are called after the row is
		/// written, after it is read, and when the item is removed. The base class does nothing.
		/// </summary>
		internal virtual void PropertyDataSave()
		{
		}

		internal virtual void PropertyDataLoad()
		{
		}

		internal virtual void PropertyDataRemove()
		{
		}

		public Connection Connection => mControls.Report.Connection;
	}

	public class Controls : IEnumerable
	{
		private readonly ArrayList mItems;
		private readonly Zone mZone;

		internal Controls(Zone zone)
		{
			mItems = new ArrayList();
			mZone = zone;
		}

		public int Count => mItems.Count;

		internal Zone Zone => mZone;

		internal Report Report => Zone.Report;

		internal void Load()
		{
			var oSel = new RecordReader(Report.Connection);
			// Ordering by Priority fixes the list order, and Save later writes rows in that same
			// order.
			oSel.Open("select * from tb_rpt_control where zone_id=:p1 order by Priority", [Zone.Id]);
			while (oSel.Read())
			{
				Control oItem;
				// The stored Content_Type value selects which subclass is built for the row.
				switch ((ContentType)oSel.LngValue("Content_Type"))
				{
					case ContentType.Line:
						{
							oItem = new Line(this);
							break;
						}

					case ContentType.Picture:
						{
							oItem = new Picture(this);
							break;
						}

					case ContentType.Text:
						{
							oItem = new Text(this);
							break;
						}

					case ContentType.Chart:
						{
							oItem = new Ctrls.Chart(this);
							break;
						}

					default:
						{
							oItem = null;
							System.Diagnostics.Debugger.Break();
							break;
						}
				}

				// After the item is added, ReadProperties fills its DbSerializable properties from
				// the current row. PropertyDataLoad runs last so that subclass data can rely on
				// those values.
				mItems.Add(oItem);
				oSel.ReadProperties(oItem);
				oItem.PropertyDataLoad();
			}
			oSel.Close();
		}

		internal void Save()
		{
			var oIns = new RecordWriter(Report.Connection, "tb_rpt_control");
			int i = 0;
			foreach (Control oItem in mItems)
			{
				i++;
				// An Id of 0 marks an item that was never stored. It gets the next value of the
				// table's ID sequence before the write.
				if (oItem.Id == 0)
				{
					oItem.Id = Report.ConnectionTools.NextValue("tb_rpt_control", "ID");
				}
				// The writer is reused across items, so it is reset before each row. Then the key,
				// the properties and the zone link are written before the upsert.
				oIns.Clear();
				oIns.WriteKey("ID", oItem.Id);
				oIns.WriteProperties(oItem);
				oIns.Write("zone_id", Zone.Id);
				oIns.UpdateOrInsert();
				oItem.PropertyDataSave();
			}
		}

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		/// <summary>
		/// ContentType is set explicitly because its default is Text. An unrecognised type returns
		/// null and adds nothing.
		/// </summary>
		public Control Add(ContentType type)
		{
			switch (type)
			{
				case ContentType.Text:
					{
						var oItem = new Text(this);
						oItem.ContentType = ContentType.Text;
						return Add(oItem);
					}

				case ContentType.Line:
					{
						var oItem = new Line(this);
						oItem.ContentType = ContentType.Line;
						return Add(oItem);
					}

				case ContentType.Picture:
					{
						var oItem = new Picture(this);
						oItem.ContentType = ContentType.Picture;
						return Add(oItem);
					}

				case ContentType.Chart:
					{
						var oItem = new Ctrls.Chart(this);
						oItem.ContentType = ContentType.Chart;
						return Add(oItem);
					}

				default:
					{
						return null;
					}
			}
		}
        
		/// <summary>
		/// Appends the item and marks the report changed. This does not create or attach a design
		/// control.
		/// </summary>
		internal Control Add(Control control)
		{
			mItems.Add(control);
			Report.HasChanged = true;
			return control;
		}

		/// <summary>
		/// Order of steps: the row deletion is queued through UpdateMemory by Id, then subclass
		/// data is removed, then the design control is detached, and finally the item leaves the
		/// list.
		/// </summary>
		internal void Remove(Control control)
		{
			Report.HasChanged = true;
			Report.UpdateMemory("delete from tb_rpt_control where id=" + control.Id);
			control.PropertyDataRemove();
			control.Remove();
			mItems.Remove(control);
		}

		/// <summary>
		/// Each item's row is deleted and its design control detached inside the loop. The list is
		/// emptied only afterwards, because an ArrayList cannot be changed while it is being
		/// enumerated.
		/// </summary>
		internal void Clear()
		{
			Report.HasChanged = true;
			foreach (Control oItem in mItems)
			{
				Report.UpdateMemory("delete from tb_rpt_control where id=" + oItem.Id);
				oItem.Remove();
				oItem.PropertyDataRemove();
			}

			mItems.Clear();
		}

	}
}
