/*
 * Drives the count takeoff tool: when the tool starts or the focused entity changes, it resolves
 * the target item and pushes that item's color, opacity, symbol and symbol size to the contextual
 * toolbar. It pushes the same color, symbol and size to the takeoff editor. When there is no item,
 * it uses the defaults from TakeoffUISettings instead. A nested factory hands out one cached
 * instance, created on the first request. Toolbar edits come back through
 * ContextualToolbarValueChanged to UpdateEntityProperty. Each synchronization sends the toolbar
 * two batches: enable states first, then visibility and values.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
namespace Autodesk.Takeoff.Core.ADRTools
{
	// ************************************************************
	//  The tool to Takeoff count
	// ************************************************************
	internal class CountTakeoffTool : Tool, ITakeoffTool
	{
		/// ************************************************************
		/// <summary>
		/// Factory to create a CountTakeoffTool.
		/// Use [Factory GetTool( )] to get a CountTakeoffTool reference.
		/// You can get only one reference of CountTakeoffTool.
		/// </summary>
		/// ************************************************************
		public class Factory : Tool.Factory
		{
			/// <summary>
			/// Cached instance shared by every GetTool caller; null until the first call creates
			/// it.
			/// </summary>
			private static Tool mTool;

			/// ************************************************************
			/// <summary>
			/// Get the tool instance.
			/// </summary>
			/// <param name="takeoffInstance">The ITakeoffInstance.</param>
			/// <param name="toolsManager">Tools Manager.</param>
			/// <returns>CountTakeoffTool.</returns>
			/// ************************************************************
			public static Tool GetTool(ITakeoffInstance takeoffInstance,
				ToolsManager toolsManager)
			{
				// Only the first call builds the tool, so the takeoffInstance and toolsManager
				// passed on later calls are ignored and the first pair stays in use.
				if (mTool == null)
				{
					mTool = new CountTakeoffTool(takeoffInstance, toolsManager);
				}
				return mTool;
			}
		}

		/// ************************************************************
		/// <summary>
		/// Construct function of Class CountTakeoffTool.
		/// </summary>
		/// <param name="takeoffInstance">The ITakeoffInstance.</param>
		/// <param name="toolsManager">Tools Manager.</param>
		/// ************************************************************
		private CountTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
		{
			// Identifier string stored in the base Tool field; it is the same for every instance
			// of this tool.
			mIdentify = "COUNTTAKEOFFTOOL";
			mTakeoffInstance = takeoffInstance;
			mToolsManager = toolsManager;
		}

		/// ************************************************************
		/// <summary>
		/// Initialize the tool.
		/// </summary>
		/// ************************************************************
		public override void init()
		{
			// Base initialization runs first; then entity change events are bound, and the toolbar
			// and editor are synchronized with whatever entity is focused at that moment.
			base.init();
			BindingEntityChangeEvents();
			UpdateToolProperties();
		}

		/// ************************************************************
		/// <summary>
		/// Synchronize UI to the focused entity.
		/// </summary>
		/// <param name="focusedEntity">The focused entity.</param>
		/// <returns>Is synchronize succeeded.</returns>
		/// ************************************************************
		public virtual bool SynchronizeToSelection(ITakeoffEntity focusedEntity)
		{
			// Both calls below accept a null item and fall back to the defaults from
			// TakeoffUISettings.
			ITakeoffItem targetItem = GetTargetItem(focusedEntity);
			UpdateContextualToolBar(targetItem);
			UpdateTool(targetItem);
			// Always reports success; no path in this method returns false.
			return true;
		}

		/// ************************************************************
		/// <summary>
		/// Update tool properties.
		/// </summary>
		/// ************************************************************
		public virtual void UpdateToolProperties()
		{
			// Reads the currently focused entity from the selection set, so callers can refresh
			// the tool without supplying an entity.
			SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
		}

		/// ************************************************************
		/// <summary>
		/// Update the entity's value/properties while the contextualtoolbar's value is changed.
		/// </summary>
		/// <param name="identify">The identify of the control, never use the index.</param>
		/// <param name="value">The parameter of the value.</param>
		/// ************************************************************
		public override void ContextualToolbarValueChanged(
			ContextualToolbarControlIdentify identify, object value)
		{
			// Every toolbar change is forwarded with its control identifier; UpdateEntityProperty
			// decides which entity property it changes.
			UpdateEntityProperty(identify, value);
		}

		/// ************************************************************
		/// <summary>
		/// The tool's target entity type.
		/// </summary>
		/// ************************************************************
		protected override TakeoffEntityType TargetEntityType
		{
			get
			{
				// Marks this tool as working on count entities.
				return TakeoffEntityType.Count;
			}
		}

		/// ************************************************************
		/// <summary>
		/// Update UI.
		/// </summary>
		/// <param name="targetItem">The target item.</param>
		/// ************************************************************
		private void UpdateContextualToolBar(ITakeoffItem targetItem)
		{
			// Collects visibility and value commands for the four count controls, sent together in
			// one FireUpdateUI call at the end.
			var format = new List<ToolbarFormat>();

			#region Must have Format
			// All four controls are made visible whether or not an item exists; only their values
			// and enabled state differ between the two branches.
			var tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.ItemColor, true);
			format.Add(tempFormat);
			tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.Opacity, true);
			format.Add(tempFormat);
			tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.CountSymbol, true);
			format.Add(tempFormat);
			tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.CountSymbolSize, true);
			format.Add(tempFormat);
			#endregion Must have Format

			if (targetItem == null)
			{
				#region Default Format
				// With no item the toolbar shows the defaults. FromArgb(255, ...) forces the shown
				// color fully opaque, because opacity is shown separately by the Opacity control
				// as a long value.
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, System.Drawing.Color.FromArgb(255, TakeoffUISettings.Colors.DefaultColor));
				format.Add(tempFormat);
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)TakeoffUISettings.Colors.DefaultOpacity);
				format.Add(tempFormat);
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbol, TakeoffUISettings.Symbols.DefaultSymbol);
				format.Add(tempFormat);
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbolSize, TakeoffUISettings.Symbols.DefaultSymbolSize);
				format.Add(tempFormat);
				#endregion Default Format

				// With no item there is nothing to edit, so the controls are disabled; this sends
				// its own update batch before the value batch below.
				EnableContextualToolBar(false);
			}
			else
			{
				#region Items's Format
				// Same four values taken from the item, with the color's alpha again replaced by
				// 255.
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.ItemColor, System.Drawing.Color.FromArgb(255, targetItem.Color));
				format.Add(tempFormat);
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.Opacity, (long)targetItem.Opacity);
				format.Add(tempFormat);
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbol, targetItem.Symbol);
				format.Add(tempFormat);
				tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, ContextualToolbarControlIdentify.CountSymbolSize, targetItem.SymbolSize);
				format.Add(tempFormat);
				#endregion Items's Format

				// Editing is enabled only if the item is unlocked and IsTargetFocused accepts it.
				// For example, a locked item keeps its values shown but all four controls are
				// disabled.
				bool enable = (!((ITakeoffEntity)targetItem).Locked) && IsTargetFocused(targetItem);
				EnableContextualToolBar(enable);
			}
			// Fired after the enable/disable batch, so the toolbar receives the states first and
			// the values second.
			mToolsManager.FireUpdateUI(format);
		}

		/// <summary>
		/// Update the tool.
		/// </summary>
		/// <param name="targetItem">The target item.</param>
		private void UpdateTool(ITakeoffItem targetItem)
		{
			// Sets up the editor with the style the next count will use: the item's style, or the
			// defaults when there is none.
			if (targetItem == null)
			{
				// Line and fill receive the same color. Unlike the toolbar values, the color is
				// passed on as is, without replacing its alpha.
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(TakeoffUISettings.Colors.DefaultColor);
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(TakeoffUISettings.Colors.DefaultColor);
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbol(TakeoffUISettings.Symbols.DefaultSymbol);
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbolSize(TakeoffUISettings.Symbols.DefaultSymbolSize);
			}
			else
			{
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineColorWithAlpha(targetItem.Color);
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetFillColorWithAlpha(targetItem.Color);
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbol(targetItem.Symbol);
				mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetCountSymbolSize(targetItem.SymbolSize);
			}
		}

		/// <summary>
		/// Let the context tool bar enable or disable.
		/// </summary>
		/// <param name="enble">Is enable or not.</param>
		private void EnableContextualToolBar(bool enble)
		{
			// Sends one SetEnable command per count control, all with the same flag, as a separate
			// FireUpdateUI batch.
			var format = new List<ToolbarFormat>();

			var tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.ItemColor, enble);
			format.Add(tempFormat);
			tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.Opacity, enble);
			format.Add(tempFormat);
			tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbol, enble);
			format.Add(tempFormat);
			tempFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.CountSymbolSize, enble);
			format.Add(tempFormat);
			mToolsManager.FireUpdateUI(format);
		}
	}
}
