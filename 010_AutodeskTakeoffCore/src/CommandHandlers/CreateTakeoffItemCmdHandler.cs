using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Utilities.Color;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using System.Globalization;
using Autodesk.Takeoff.Core.CommandHandlers.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
	/// <summary>
	/// Builds a new takeoff item, places it under the group found for it, and records the creation
	/// as an undoable command.
	/// </summary>
	public class CreateTakeoffItemCmdHandler : CmdHandler
	{
		private const double mDefaultValue = 0d;
		private const TakeoffQuantityType mDefaultQuantityType = (TakeoffQuantityType)(-1);

		public CreateTakeoffItemCmdHandler(ITakeoffInstance takeoffInstance)
			: base(takeoffInstance) {}

		/// <summary>
		/// Creates a new takeoff item under the proper group item
		/// and pushes the creation command into the command history
		/// </summary>
		/// <param name="context">The command context</param>
		public override void OnCommand(CmdContext context)
		{
			// create the item
			ITakeoffItem takeoffItem = TakeoffEntityBuilder.CreateTakeoffItem(TakeoffInstance, TakeoffEntityType.Undefined, Properties.Resources.STR_ITEM_DESCRIPTION);
			
			// find the parent for the item
			ITakeoffEntity groupItem = NewGroupItemPositionFinder.FindParent(TakeoffInstance, takeoffItem);
			// With no parent group the new item is dropped: no command is pushed and no events
			// fire.
			if (groupItem == null)
				return;

			SetColor(takeoffItem);

			CreateTakeoffItemCmd createTakeoffItemCmd = new CreateTakeoffItemCmd(TakeoffInstance, takeoffItem, groupItem, false);
			PushCommand(createTakeoffItemCmd);

			// fire an event to expand the the group item's parent.
			// this event should be handled also in WbTree but the order of the event handling
			// is critical so here we make another fire of this event.
			TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntityExpandedEventArgs>(Common.Events.EventIdentifier.EntityExpanded,
				new EntityExpandedEventArgs(groupItem));

			// this event handler notifies its sub-observor to switch to the default tab when adding newly a takoeff item
			TakeoffInstance.TakeoffCore.TakeoffEventManager.Notify<EntityEditingEventArgs>(EventIdentifier.EntityEditing,
				new EntityEditingEventArgs(takeoffItem));
		}

		/// <summary>
		/// Keeps the RGB of the colour wheel's current colour and replaces its alpha with the
		/// default alpha from the UI settings.
		/// </summary>
		public void SetColor(ITakeoffItem takeoffItem)
		{
			Color c = ColorWheel.CurrentColor;

			takeoffItem.Color = Color.FromArgb(TakeoffUISettings.Colors.DefaultAlpha, c);
		}

		/// <summary>
		/// Copies only the fields that carry a value. A value of -1 for line width, symbol or
		/// symbol size leaves the item's current value. A null item or null data does nothing.
		/// </summary>
		public static void SetItemDrawingProperties(ITakeoffItem takeoffItem, ITakeoffItemGeneralData generalData)
		{
			if (takeoffItem == null || generalData == null)
				return;

			//set transparency
			if (!string.IsNullOrEmpty(generalData.Opacity))
			{
				byte transparency = 0;
				// Opacity is percentage text, and byte.Parse throws on non-numeric text or numbers
				// over 255. The percentage is then scaled to the alpha range: 50 gives 50*255/100.
				transparency = byte.Parse(generalData.Opacity, CultureInfo.CurrentCulture);
				transparency = (byte) ValueParser.Divise(transparency*255, 100);
				takeoffItem.Color = Color.FromArgb(transparency, generalData.Color);
			}

			//set line width
			if (generalData.LineWidth != -1d)
				takeoffItem.LineWidth = generalData.LineWidth;

			//set symbol
			if (generalData.Symbol != -1)
				takeoffItem.Symbol = generalData.Symbol;

			//set symbol size
			if (generalData.SymbolSize != -1)
				takeoffItem.SymbolSize = generalData.SymbolSize;

			//special for area type item
			IAreaTakeoffItem areaItem = takeoffItem as IAreaTakeoffItem;
			// Hatch angle and scale are applied only together with hatch data, and only to area
			// items.
			if (areaItem != null && generalData.HatchData != null)
			{
				//set hatch data
				areaItem.Hatch.Data = generalData.HatchData;
				//set hatch angle
				areaItem.Hatch.Angle = generalData.HatchAngle;
				//set hatch scale
				areaItem.Hatch.Scale = generalData.HatchScale;
			}
		}

		/// <summary>
		/// Each dimension is set only when both its number text and its unit text are present. The
		/// number is parsed with the current culture, so empty or malformed text throws.
		/// </summary>
		public static void SetItemGeneralProperties(ITakeoffItem takeoffItem, ITakeoffItemGeneralData generalData)
		{
			if (takeoffItem == null || generalData == null)
				return;

			//set height value
			if (generalData.HeightValue != null && generalData.HeighUOM != null)
			{
				IOverridableValue height = DataModel.Values.ValueFactory.CreateLinearValue(
					double.Parse(generalData.HeightValue, CultureInfo.CurrentCulture),
					UOMStringConverter.ConvertStringToUOM(generalData.HeighUOM));
				takeoffItem.SetValue(TakeoffValueType.Height, height);
			}

			//set width value
			if (generalData.WidthValue != null && generalData.WidthUOM != null)
			{
				IOverridableValue width = DataModel.Values.ValueFactory.CreateLinearValue(
					double.Parse(generalData.WidthValue, CultureInfo.CurrentCulture),
					UOMStringConverter.ConvertStringToUOM(generalData.WidthUOM));
				takeoffItem.SetValue(TakeoffValueType.Width, width);
			}

			//set thickness value
			if (generalData.ThicknessValue != null && generalData.ThicknessUOM != null)
			{
				IOverridableValue thickness = DataModel.Values.ValueFactory.CreateLinearValue(
					double.Parse(generalData.ThicknessValue, CultureInfo.CurrentCulture),
					UOMStringConverter.ConvertStringToUOM(generalData.ThicknessUOM));
				takeoffItem.SetValue(TakeoffValueType.Thickness, thickness);
			}
		}
	}
}
