using System;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// For all Non-Object type works(eg, Count, Linear, Area, Divider, etc) and for an Object.
    /// If it's for an Object(Type::Takeoff Object), Quantity1 means the performed quantity by area have been taken off by this Object,
    /// Quantity2 means the performed quantity by linear have been taken off by this Object.
    /// 
    /// 
    /// For those Non-Object type works,  TakeoffValueType::Length vs. TakeoffQuantityType::Quantity1, Take Linear: Segment as an Example:
    /// Currently ApexTakeoffImpl and AdvancedTakeoffImpl use TakeoffValueType::Length to map to TakeoffQuantityType::Quantity1.
    /// Quantity1 is showed as Months in GridView, EditProperties dialog and so on. CondensedTakeoffImpl and AEC340TakeoffImpl use 
    /// TakeoffValueType::Length to map to TakeoffQuantityType::Quantity2.  Quantity2 is showed as Feet in GridView, EditProperties dialog
    /// and so on. 
    /// In order to compatible with current existed code, four options iss ued, because mapping Quantity1 to TakeoffValueType::Length bring us less code
    /// change and less risk. The cost we introduce is this enum, confusion to the user.
    /// 
    /// Options:
    /// 
    /// 1. One-- Performance Today.  ApexTakeoffImpl and AdvancedTakeoffImpl: TakeoffValueType::Length maps to TakeoffQuantityType::Quantity1.
    /// Quantity1 is showed as Months in GridView,  EditProperties dialog and so on. CondensedTakeoffImpl and AEC340TakeoffImpl: TakeoffValueType::Length 
    /// maps to TakeoffQuantityType::Quantity2.  Quantity2 is showed Feet in GridView, EditProperties dialog and so on.
    /// 
    /// 2. Don't Change Current GridView behavior. (strongly recommended) ApexTakeoffImpl, AdvancedTakeoffImpl, CondensedTakeoffImpl and AEC340TakeoffImpl: TakeoffValueType::Length maps to 
    /// TakeoffQuantityType::Quanitity1 and TakeoffValueType::Length add an parameter, UOM::Unittype. Quantity1 cell is showed with UOM::Unittype. 
    /// 
    /// 3. Show Quantity2 and Quantity1 Rows if possible, in EditProperties dialog, ignore TakeoffValueType::Length AC340-like behavior as One option comment. Changes of GridView 
    /// and EditProperties dialog behavior will impact users and waterfall team, pre-sale team and so on.  AdvancedTakeoffImpl, CondensedTakeoffImpl
    /// and AEC340TakeoffImpl also have an AC340-like workflow.  (not recommended)
    /// 
    /// 4. Hide Quantity2 Row,  in EditProperties dialog, for TakeoffValueType::Length, only TakeoffQuantityType::Quantity1 is Displayed. AdvancedTakeoffImpl: TakeoffValueType::Length 
    /// maps to TakeoffQuantityType::Quantity1 and add an parameter, UOM::Unittype to TakeoffValueType::Linear. CondensedTakeoffImpl and AEC340TakeoffImpl  TakeoffValueType:::Length is 
    /// mapping to TakeoffQuantityType::Quantiyt2. Quantity1 (Months) will be invisible in EditProperties dialog. (not recommendeded).
    ///  
    ///  
    /// Currently for TakeoffValueType::Area, CondenseTakeoffImpl and AC340TakeoffImpl mapping to TakeoffQuantityType::Quantity2. ApexAreaImpl use 
	/// TakeoffQuantityType::Quantity2 match SquareFeet and TakeoffValueType::Length match LinearFeet.
    /// 
    ///
    /// Principally, we always dispaly formula, value and computed result; Quantity1 formula, Quantity2 formula, Quantity2 value, Quantity1 value, Quantity2 result and Quantity1 result
    /// in EditPropertiesDialog.
    /// </summary>   
    //Alwasy add a new TakeoffQuantityType as a higher number than the number above,
    //so we won't affect the data stored int database and current 
    //Apex/AEC/Astra applications.
    public enum TakeoffQuantityType
    {
        /// <summary>
        /// Undefined is -1, so a value left at zero reads as Quantity1, not as undefined.
        /// </summary>
        Undefined = -1,
        Quantity1 = 0,
        Quantity2 = 1,
        One = 2,
        Hours = 3,
        Formula = 4,
        Static = 5
    }
}
