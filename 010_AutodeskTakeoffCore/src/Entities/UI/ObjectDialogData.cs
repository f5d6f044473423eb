/*
 * Plain data carriers that move item settings between a dialog and its callers.
 * TakeoffItemDialogData bundles the name, WBS, quantity, time and cost settings, general display
 * data, user fields and catalog parameters, and separate lists carry the components that were
 * added, deleted and modified. Structs are copied on assignment, so changing a field of a copy
 * leaves the original alone, while the IList and interface fields in both copies still point at
 * the same objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Entities.UI
{
	public struct ComponentInfo
	{
		public ITakeoffItem ReferenceItem;
		public string QuantityOneFormula;
		public string QuantityOneUOM;
		/// <summary>
		/// Each quantity keeps a formula, a unit string and an override flag, and the same three
		/// fields repeat for quantity two.
		/// </summary>
		public bool IsQuantityOneOverridden;
		public string QuantityTwoFormula;
		public string QuantityTwoUOM;
		public bool IsQuantityTwoOverridden;
	}

	public struct CostComputationInfo
	{
		/// <summary>
		/// Each unit cost is paired with the quantity type it is applied against; the same pairing
		/// repeats for labor, subcontractor and equipment.
		/// </summary>
		public double MaterialUnitCost;
		public TakeoffQuantityType MaterialCostQuantityType;
		public double LaborUnitCost;
		public TakeoffQuantityType LaborCostQuantityType;
		public double SubcontractorUnitCost;
		public TakeoffQuantityType SubcontractorCostQuantityType;
		public double EquipmentUnitCost;
		public TakeoffQuantityType EquipmentCostQuantityType;
	}

	public interface ITakeoffItemGeneralData
	{
		string HeightValue
		{
			get;
		}

		string HeighUOM
		{
			get;
		}

		string WidthValue
		{
			get;
		}

		string WidthUOM
		{
			get;
		}

		string ThicknessValue
		{
			get;
		}

		string ThicknessUOM
		{
			get;
		}

		string Opacity
		{
			get;
		}

		int Symbol
		{
			get;
		}

		int SymbolSize
		{
			get;
		}

		Color Color
		{
			get;
		}

		double LineWidth
		{
			get;
		}

		ITakeoffHatchData HatchData
		{
			get;
		}

		double HatchAngle
		{
			get;
		}

		double HatchScale
		{
			get;
		}
	}

	public struct OverridableValueInfo
	{
		public TakeoffValueType Type;
		public double OverrideValue;
		public double OriginalValue;
		public UnitOfMeasurement UOM;
		public bool IsOverride;
	}

	public struct TakeoffItemDialogData
	{
		public string WBS;
		public string Name;
		public string Remarks;
		public TakeoffEntityType ItemType;
		public QuantityGroupBoxInfo QuantityInfo;
		public TimeInfo TimeInfo;
		public CostComputationInfo CostComputationInfo;
		/// <summary>
		/// Component changes are split into three lists by kind rather than held in one list with a
		/// status on each entry.
		/// </summary>
		public IList<ComponentInfo> AddComponents;
		public IList<ComponentInfo> DeletedComponents;
		public IList<ComponentInfo> ModifiedComponents;
		public ITakeoffItemGeneralData ItemGeneralData;
		public IList<UserDefinedField> UserdefinedFields;
		public IList<CatalogParameter> CatalogParameters;
		public bool CatalogParametersChanged;
	}

	public enum TakeoffObjectType
	{
		LinearTakeoffObject,
		AreaTakeoffObject,
		VolumeTakeoffObject,
		CountTakeoffObject,
		/// <summary>
		/// UndefinedTakeoffObject comes last at value 4, after the four measured kinds at 0 to 3.
		/// </summary>
		UndefinedTakeoffObject
	}

	public struct TimeInfo
	{
		public double UnitTime;
		public string UOM;
		public TakeoffQuantityType QuantityType;
	}
}
