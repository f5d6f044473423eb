/*
 * Keeps the ordered list of zones that belong to one report section, copies that list to and from
 * the tb_rpt_zone and tb_rpt_control tables, and lays out the zone controls in the section's
 * panel. Load fills the list in order_index order and loads each zone's controls. Save writes the
 * zones back with order_index numbered from list position and then saves each zone's controls.
 * Add, Remove, Clear, MoveUp and MoveDown all set Report.HasChanged. Remove and Clear also pass
 * delete statements to Report.UpdateMemory at once, not at Save.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
	public class Zones : IEnumerable
	{
		/// <summary>
		/// Zones in display order; a zone's position here becomes its order_index on Save.
		/// </summary>
		private ArrayList mItems;
		private Section mParentSection;

		internal Zones(Section parentSection)
		{
			mItems = new ArrayList();
			mParentSection = parentSection;
		}

		internal Section ParentSection
		{
			get
			{
				return mParentSection;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		/// <summary>
		/// Adds an existing zone as it is, while the public overload below creates a new zone bound
		/// to the parent section.
		/// </summary>
		internal Zone Add(Zone zone)
		{
			mItems.Add(zone);
			Report.HasChanged = true;
			return zone;
		}

		public Zone Add()
		{
			var zone = new Zone(ParentSection);
			mItems.Add(zone);
			Report.HasChanged = true;
			return zone;
		}

		public Zone Item(int index)
		{
			return ((Zone)mItems[index]);
		}

		public int IndexOf(Zone value)
		{
			return mItems.IndexOf(value);
		}

		internal Report Report
		{
			get
			{
				return ParentSection.Report;
			}
		}

		internal void Remove(Zone zone)
		{
			// Both the zone row and the rows of its controls are deleted by zone Id before the
			// zone leaves the list.
			Report.UpdateMemory("delete from tb_rpt_zone where id=" + zone.Id);
			Report.UpdateMemory("delete from tb_rpt_control where zone_id=" + zone.Id);
			mItems.Remove(zone);
			Report.HasChanged = true;
		}

		internal void Clear()
		{
			// One statement removes every zone row of the section by section_id, but control rows
			// are keyed by zone_id, so the loop deletes each zone's controls one zone at a time.
			Report.UpdateMemory("delete from tb_rpt_zone where section_id=" + ParentSection.Id);
			Zone zone;
			IEnumerator enumerator = default;
			try
			{
				enumerator = mItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					zone = (Zone)enumerator.Current;
					Report.UpdateMemory("delete from tb_rpt_control where zone_id=" + zone.Id);
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable)?.Dispose();
				}
			}

			mItems.Clear();
			Report.HasChanged = true;
		}

		internal void Load()
		{
			var reader = new RecordReader(Report.Connection);
			// Reading in order_index order makes the list order match the saved order, which Save
			// then renumbers from.
			reader.Open("select * from tb_rpt_zone where section_id=:p1 order by order_index", ParentSection.Id);
			while (reader.Read())
			{
				var zone = new Zone(ParentSection);
				// The zone is in the list before its properties and controls are read.
				mItems.Add(zone);
				reader.ReadProperties(zone);
				zone.Controls.Load();
			}

			reader.Close();
		}

		internal void Save()
		{
			var writer = new RecordWriter(Report.Connection, "tb_rpt_zone");
			Zone zone;
			var orderNo = 0;
			IEnumerator enumerator = default;
			try
			{
				enumerator = mItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					zone = (Zone)enumerator.Current;
					// Numbering starts at 1, so three zones get order_index 1, 2 and 3 whatever
					// values they had before.
					orderNo = checked(orderNo + 1);
					// An Id of 0 marks a zone that has no row yet, so it gets the next ID before
					// the key is written.
					if (zone.Id == 0L)
					{
						zone.Id = Report.ConnectionTools.NextValue("tb_rpt_zone", "ID");
					}

					// The same writer is reused for every zone, so it is cleared before each row
					// is built.
					writer.Clear();
					writer.WriteKey("ID", zone.Id);
					writer.WriteProperties(zone);
					writer.Write("order_index", orderNo);
					writer.Write("section_id", ParentSection.Id);
					writer.UpdateOrInsert();
					zone.Controls.Save();
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable)?.Dispose();
				}
			}
		}

		internal int TextAreaHeight
		{
			get
			{
				// Sum of every zone's text area height; checked arithmetic throws
				// OverflowException instead of wrapping, and an empty list gives 0.
				var totalHeight = 0;
				Zone zone;
				IEnumerator enumerator = default;
				try
				{
					enumerator = mItems.GetEnumerator();
					while (enumerator.MoveNext())
					{
						zone = (Zone)enumerator.Current;
						totalHeight = checked(totalHeight + zone.TextAreaHeight);
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable)?.Dispose();
					}
				}

				return totalHeight;
			}
		}

		internal void RefreshControlsMaxHeight()
		{
			IEnumerator enumerator = default;
			try
			{
				enumerator = mItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					((Zone)enumerator.Current).RefreshControlsMaxHeight();
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable)?.Dispose();
				}
			}
		}

		internal void RefreshLayout()
		{
			Zone zone;
			// The last zone is taken before the loop; with no zones, Count - 1 is -1 and the
			// indexer throws ArgumentOutOfRangeException.
			var lastZone = (Zone)mItems[checked(mItems.Count - 1)];
			// The panel is emptied and refilled in list order.
			ParentSection.Control.PanelInner.Controls.Clear();
			IEnumerator enumerator = default;
			try
			{
				enumerator = mItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					zone = (Zone)enumerator.Current;
					ParentSection.Control.PanelInner.Controls.Add(zone.Control);
					// WinForms docks controls from the back of the z-order to the front, so
					// bringing each one to the front as it is added stacks them top to bottom in
					// list order. The last zone is docked last with Fill and takes the rest of the
					// space, with no splitter after it.
					if (zone == lastZone)
					{
						zone.Control.Dock = System.Windows.Forms.DockStyle.Fill;
						zone.Control.BringToFront();
						continue;
					}

					// Each other zone is docked at the top with a 5-pixel splitter right under it.
					zone.Control.Dock = System.Windows.Forms.DockStyle.Top;
					zone.Control.BringToFront();
					ParentSection.Control.PanelInner.Controls.Add(zone.Splitter);
					zone.Splitter.Dock = System.Windows.Forms.DockStyle.Top;
					zone.Splitter.BackColor = System.Drawing.SystemColors.Control;
					zone.Splitter.Height = 5;
					zone.Splitter.BringToFront();
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable)?.Dispose();
				}
			}
		}

		internal void Deactivate()
		{
			IEnumerator enumerator = default;
			try
			{
				enumerator = mItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					((Zone)enumerator.Current).DeActivate();
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable)?.Dispose();
				}
			}
		}

		internal void MoveUp(Zone zone)
		{
			// Reverse on a two-item range swaps the zone with the one before it, so MoveUp(C) on
			// [A, B, C] gives [A, C, B]; the first zone stays put.
			var index = mItems.IndexOf(zone);
			if (index != 0)
			{
				mItems.Reverse(checked(index - 1), 2);
				Report.HasChanged = true;
			}
		}

		internal void MoveDown(Zone zone)
		{
			var index = mItems.IndexOf(zone);
			// The last zone stays put; any other zone swaps with the one after it.
			if (index < checked(mItems.Count - 1))
			{
				mItems.Reverse(index, 2);
				Report.HasChanged = true;
			}
		}

		public int Count
		{
			get
			{
				return mItems.Count;
			}
		}

		internal void Reset()
		{
			IEnumerator enumerator = default;
			// Only at design time are the zone panels scrolled back to the origin.
			if (!mParentSection.Report.IsDesignTime)
			{
				return;
			}

			try
			{
				enumerator = mItems.GetEnumerator();
				while (enumerator.MoveNext())
				{
					((Zone)enumerator.Current).Control.PanelInner.AutoScrollPosition = new(0, 0);
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable)?.Dispose();
				}
			}
		}
	}
}
