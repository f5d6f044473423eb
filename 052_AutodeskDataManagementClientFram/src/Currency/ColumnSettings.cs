using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using System;
using System.Drawing;
using PC = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
	/// <summary>
	/// Settings to control how a column is displayed.
	/// </summary>
	public class ColumnSettings
	{
		/// <summary>
		/// Specifies the alignment for the column
		/// </summary>
		public enum HAlignment
		{
			Left,
			Center,
			Right,
		}

		/// <summary>
		/// Creates a new ColumnSettings instance.
		/// </summary>
		public ColumnSettings()
		{
			FixedWidth = -1;
			InitialWidth = -1;
			MinimumWidth = -1;
			CanBeGrouped = true;
			CanBeMoved = true;
			CanBeGrouped = true;
			CanBeFiltered = true;
			CanBeSorted = true;
			ShowMultipleLines = false;
			Alignment = HAlignment.Left;
			ShowLinkOverlay = false;
		}

		/// <summary>
		/// Copy constructor, makes a exact copy of the source settings.
		/// </summary>
		/// <param name="src">Column settings to copy.</param>
		public ColumnSettings(ColumnSettings src)
		{
			// This is a shallow copy. ImageList, FormatProvider and GetToolTip are shared with the
			// source, so changing the copy's ImageList also changes the source's.
			HeaderImage = src.HeaderImage;
			Alignment = src.Alignment;
			FormatString = src.FormatString;
			Caption = src.Caption;
			FixedWidth = src.FixedWidth;
			InitialWidth = src.InitialWidth;
			MinimumWidth = src.MinimumWidth;
			CanBeFiltered = src.CanBeFiltered;
			CanBeSorted = src.CanBeSorted;
			CanBeMoved = src.CanBeMoved;
			CanBeGrouped = src.CanBeGrouped;
			ShowMultipleLines = src.ShowMultipleLines;
			ImageList = src.ImageList;
			ShowLinkOverlay = src.ShowLinkOverlay;
			FormatProvider = src.FormatProvider;
			GetToolTip = src.GetToolTip;
		}

		/// <summary>
		/// Settings derived from a property definition. Other data types keep the defaults.
		/// </summary>
		public ColumnSettings(PC propDef) : this()
		{
			if (propDef.DataType == PC.PropertyDataType.DateTime)
			{
				// System dates use "g" (date and short time) and user dates use "d" (short date).
				// Both kinds start with the wider date width.
				if (propDef.IsSystem)
				{
					FormatString = "g";
				}
				else
				{
					FormatString = "d";
				}
				InitialWidth = DateFormatWidth;
			}
			else if (propDef.DataType == PC.PropertyDataType.Bool
				&& propDef.IsSystem)
			{
				Alignment = HAlignment.Center;
				ImageList = new ColumnImageList();
				ImageList.AssignImage(() => VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Check), true, null, false);
				ImageList.AssignImage(() => VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.BlankImage), false, null, false);
			}
		}

		/// <summary>
		/// Format string to use to display (i.e. F2 for 2 decimal places)
		/// </summary>
		public String FormatString
		{
			get;
			set;
		}
		/// <summary>
		/// Format provider to use to display
		/// </summary>
		public IFormatProvider FormatProvider
		{
			get;
			set;
		}

		/// <summary>
		/// Image displayed in the grid header for this column
		/// </summary>
		public Image HeaderImage
		{
			get
			{
				// While a function is set, it overrides the stored image. Assigning HeaderImage
				// then has no visible effect until the function is cleared.
				if (GettingHeaderImageFunction == null)
				{
					return headerImage;
				}
				return GettingHeaderImageFunction.Invoke();
			}
			set
			{
				headerImage = value;
			}
		}

		private Image headerImage;

		/// <summary>
		/// Function that will be invoked in the getter for HeaderImage
		/// </summary>
		public Func<Image> GettingHeaderImageFunction
		{
			get;
			set;
		}

		/// <summary>
		/// Horizontal Alignment
		/// </summary>
		public HAlignment Alignment
		{
			get;
			set;
		}

		/// <summary>
		/// This width is applied only by the property-definition constructor, to DateTime columns.
		/// </summary>
		private const int DateFormatWidth = 135;

		/// <summary>
		/// Displayed caption of column
		/// </summary>
		public String Caption
		{
			get;
			set;
		}

		/// <summary>
		/// Sets the FixedWidth for the column, this will override the automated width setting.
		/// </summary>
		public Int32 FixedWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Sets the Initial column width, the grid may shrink or expand this until all visible columns are displayed.
		/// </summary>
		public Int32 InitialWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies the minimum width of the column.
		/// </summary>
		public Int32 MinimumWidth
		{
			get;
			set;
		}

		/// <summary>
		/// Permit filtering of column.
		/// </summary>
		public bool CanBeFiltered
		{
			get;
			set;
		}

		/// <summary>
		/// Permit column to be sorted.
		/// </summary>
		public bool CanBeSorted
		{
			get;
			set;
		}

		/// <summary>
		/// Some columns contain multiple values separated by a newline.
		/// Normally the column is displayed on just one line.
		/// Set this true if you want the column to be displayed on multiple lines.  This will increase the row height.
		/// </summary>
		public bool ShowMultipleLines
		{
			get;
			set;
		}

		/// <summary>
		/// Allow user to move column in grid.
		/// </summary>
		public bool CanBeMoved
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates whether the column can be grouped on.  If not, then it will not be listed in the group field menu.
		/// </summary>
		public bool CanBeGrouped
		{
			get;
			set;
		}

		/// <summary>
		/// If this column has images instead of text, then provide the image list and shown image
		/// for corresponding values.  The cell value must be convertible to a string representation
		/// for key lookup.  The default is to automatically handle the checkbox system property columns.
		/// </summary>
		public ColumnImageList ImageList
		{
			get;
			set;
		}

		/// <summary>
		/// If the column is a linking column, then optionally overlay an image 
		/// indicating that the cell value is for a file that is a member of some link nodes (parents).
		/// </summary>
		public bool ShowLinkOverlay
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies a callback to compute a tool tip when hovering over a cell.
		/// </summary>
		public Func<IEntity, object, String, String> GetToolTip
		{
			get;
			set;
		}
	}
}
