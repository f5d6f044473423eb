/*
 * Describes a custom tab in the detail pane: its id, label, the selection type it appears for and
 * the user control type to create. It also passes selection-change notices on to subscribers
 * through SelectionChanged.
 */
using System;

using AXCF = Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.Connectivity.Explorer.Extensibility
{
	/// <summary>Summary description for DetailPaneTab.</summary>
	public class DetailPaneTab
	{
		#region Properties
		public string Replaces { get; set; }

		#endregion

		#region Constructors
		public DetailPaneTab(string tabExtensionId, string label, 
			SelectionTypeId selectionTypeId, Type userControlType)
		{
			// Selection types without tab-view support, such as FileVersion, Bom or Other, are
			// refused with an ExtensionException.
			if (!selectionTypeId.SupportsTabViews)
			{
				throw new AXCF.ExtensionException(AXCF.ErrorCodes.UnsupportedTabSelection, 
					"Custom tabs not supported for that selection type");
			}

			this.Id = tabExtensionId;
			this.Label = label;
			this.SelectionTypeId = selectionTypeId;
			this.UserControlType = userControlType;
		}

		#endregion

		#region Events
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		[CLSCompliant(false)]
		public void SendSelectionChanged(IDetailTabContext context)
		{
			// The args are built before the subscriber check, so a null context throws
			// ArgumentNullException even when nobody listens.
			SelectionChangedEventArgs ns = new SelectionChangedEventArgs(context);

			if(this.SelectionChanged != null)
			{
				this.SelectionChanged(this, ns);
			}
		}

		#endregion Events

		#region Properties
		/// <summary>The ID of the detail tab.</summary>
		public string Id { get; private set; }

		public string Label { get; private set; }

		public SelectionTypeId SelectionTypeId { get; private set; }

		/// <summary>The type of the UserControl to be instantiated when the tab is selected.</summary>
		public Type UserControlType { get; private set; }
		#endregion
	}
}
