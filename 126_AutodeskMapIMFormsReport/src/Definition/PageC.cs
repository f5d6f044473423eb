/*
 * Holds one report page's definition: stored properties such as name, position and frame
 * rectangle, marked for database serialization and validation, plus design-time layout. The
 * constructor sets defaults, links the page to its report and parent pages, and creates a root
 * group whose child groups the Groups property exposes. It builds a section container only at
 * design time, which RefreshLayout then rebuilds from the first group.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Report.Content;
using System;
using System.Drawing.Printing;

namespace Autodesk.Map.IM.Forms.Report.Definition
{
	[System.Reflection.Obfuscation(Exclude=true)]
	public partial class Page : IExposeConnection
	{
		internal Autodesk.Map.IM.Forms.Report.Content.Group Content
		{
			get
			{
				return this.mContent;
			}
			set
			{
				this.mContent = value;
			}
		}

		/// <summary>
		/// Not stored on the page; each read goes through the owning report.
		/// </summary>
		internal Connection Connection
		{
			get
			{
				return this.mReport.Connection;
			}
		}

		internal Pages ParentPages
		{
			get
			{
				return this.mParentPages;
			}
		}

		internal Report Report
		{
			get
			{
				return this.mReport;
			}
		}

		[DbSerializable("Id")]
		public long Id
		{
			get
			{
				return this.mId;
			}
			// In API mode the assignment is silently ignored and the getter keeps returning the
			// earlier value.
			set
			{
				if (!this.Report.IsApiMode)
				{
					this.mId = value;
				}
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "NAME"), DbSerializable("Name")]
		public string Name
		{
			get
			{
				return this.mName;
			}
			set
			{
				this.mName = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "COMMENTARY"), DbSerializable("Commentary")]
		public string Commentary
		{
			get
			{
				return this.mCommentary;
			}
			set
			{
				this.mCommentary = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "FRAME_VISIBLE"), DbSerializable("Frame_Visible")]
		public bool FrameVisible
		{
			get
			{
				return this.mFrameVisible;
			}
			set
			{
				this.mFrameVisible = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "FRAME_LEFT"), DbSerializable("Frame_Left")]
		public int FrameLeft
		{
			get
			{
				return this.mFrameLeft;
			}
			set
			{
				this.mFrameLeft = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "FRAME_TOP"), DbSerializable("Frame_Top")]
		public int FrameTop
		{
			get
			{
				return this.mFrameTop;
			}
			set
			{
				this.mFrameTop = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "FRAME_HEIGHT"), DbSerializable("Frame_Height")]
		public int FrameHeight
		{
			get
			{
				return this.mFrameHeight;
			}
			set
			{
				this.mFrameHeight = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "FRAME_WIDTH"), DbSerializable("Frame_Width")]
		public int FrameWidth
		{
			get
			{
				return this.mFrameWidth;
			}
			set
			{
				this.mFrameWidth = value;
			}
		}

		/// <summary>
		/// Returns the child groups of the root group built in the constructor, not the root
		/// itself; RefreshLayout uses the first entry.
		/// </summary>
		public Groups Groups
		{
			get
			{
				return this.mGroup.Groups;
			}
		}

		internal void RefreshLayout()
		{
			// The container is hidden and suspended while its panel is cleared and rebuilt; both
			// are restored at the end.
			this.SectionContainer.Visible = false;
			this.SectionContainer.SuspendLayout();
			this.SectionContainer.PanelInner.Controls.Clear();
            // Report width is in hundredths of a millimetre and the panel needs thousandths of an
            // inch, e.g. 21000 (210 mm) becomes about 8268.
            this.SectionContainer.PanelInner.Width = PrinterUnitConvert.Convert((int)this.Report.Width, PrinterUnit.HundredthsOfAMillimeter, PrinterUnit.ThousandthsOfAnInch);
			this.Groups.Item(0).RefreshLayout();
			// If no zone is active yet, the first zone of the first group's head section is
			// activated.
			if (this.Report.ActiveZone == null)
			{
				this.Groups.Item(0).HeadSection.Zones.Item(0).Activate();
			}
			this.SectionContainer.ResumeLayout();
			this.SectionContainer.Visible = true;
		}

		internal int MaxIntent
		{
			get
			{
				return this.mMaxIntent;
			}
			// Only raises the value: setting 5 then 3 leaves 5, so callers can report each level
			// without tracking the maximum.
			set
			{
				if (value > this.mMaxIntent)
				{
					this.mMaxIntent = value;
				}
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "LEFT"), DbSerializable("Left")]
		public int Left
		{
			get
			{
				return this.mLeft;
			}
			set
			{
				this.mLeft = value;
			}
		}

		[AttributeValidationRule("TB_RPT_PAGE ", "TOP"), DbSerializable("Top")]
		public int Top
		{
			get
			{
				return this.mTop;
			}
			set
			{
				this.mTop = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		internal Autodesk.Map.IM.Forms.Report.Definition.SectionContainer SectionContainer
		{
			get
			{
				return this.mSectionContainer;
			}
		}

		internal Page(Pages parentpages, Autodesk.Map.IM.Forms.Report.Definition.Report report)
		{
			this.mMaxIntent = 0;
			this.mTop = 10;
			this.mLeft = 10;
			this.mFrameVisible = false;
			this.mFrameLeft = 100;
			this.mFrameTop = 100;
			this.mFrameHeight = 2600;
			this.mFrameWidth = 1800;
			this.mReport = report;
			this.mParentPages = parentpages;
			this.mGroup = new Autodesk.Map.IM.Forms.Report.Definition.Group(this, null);
			// Outside design time no container is created, so SectionContainer stays null and
			// RefreshLayout relies on design-time construction.
			if (this.mReport.IsDesignTime)
			{
				this.mSectionContainer = new Autodesk.Map.IM.Forms.Report.Definition.SectionContainer();
			}
		}
	}
}
