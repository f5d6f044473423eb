namespace Autodesk.Takeoff.Core.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Formula;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Utilities.Controls;
    using Autodesk.Takeoff.Utilities.UOM;
    /// <summary>
    /// A helper class used to assist in modifying quantities, costs and values.
    /// </summary>
    public class QuantityModifyHelper
    {
        #region Constants and Fields

        /// <summary>
        /// The constant of formula prefix.
        /// </summary>
        private const string FORMULA_PREFIX = "=";

        #endregion

        #region Methods

        #region public methods

        /// <summary>
        /// Create a new quantity by giving a unit.
        /// </summary>
        /// <param name="entity">The instance of ITakeoffEntity</param>
        /// <param name="qtType">The takeoff quantity type.</param>
        /// <param name="newUnit">A new unit value.</param>
        /// <param name="newQuantity">A new quantity instance.</param>
        /// <returns>true if the process is successful, or false otherwise.</returns>
        public static bool GetUnitChangedQuantity(ITakeoffEntity entity, TakeoffQuantityType qtType, object newUnit, out IQuantity newQuantity)
        {
            newQuantity = null;
            if (entity == null)
            {
                return false;
            }

            IQuantity quantity = GetQuantity(entity, qtType);
            if (quantity == null)
            {
                return false;
            }

            string[] allUnits = ProjectUOMManager.GetAllUnits();

            if (!ValidateUnit(newUnit, allUnits))
            {
                return false;
            }

            // ValidateUnit has already confirmed this is a string matching a project unit, so the
            // cast cannot give null here.
            string newUOMString = newUnit as string;

            UnitType unitType = UnitType.Underfinded;
            UnitOfMeasurement newUOM = UOMStringConverter.ConvertStringToUOM(newUOMString, out unitType);

            // The quantity is cloned so the entity's own quantity stays unchanged until the caller
            // applies the result.
            newQuantity = quantity.Clone() as IQuantity;

            // Set new unit to the new quantity.
            SetQuantityUnit(newQuantity, newUOM, unitType);

            return true;
        }


        /// <summary>
        /// Create a new quantity by giving a formula.
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        /// <param name="entity">The instance of ITakeoffEntity.</param>
        /// <param name="qtType">The takeoff quantity type.</param>
        /// <param name="newFormula">A new formula.</param>
        /// <param name="newQuantity">The new quantity instance.</param>
        /// <param name="errors">The errors.When invalid calling, add the error message to it.</param>
        /// <returns>True if the process is successful, or false otherwise.</returns>
        public static bool GetFormulaChangedQuantity(
                                                     ITakeoffInstance takeoffInstance,
                                                     ITakeoffEntity entity,
                                                     TakeoffQuantityType qtType,
                                                     object newFormula,
                                                     out IQuantity newQuantity,
                                                     ref Collection<string> errors)
        {
            newQuantity = null;
            if (entity == null)
            {
                return false;
            }

            IQuantity quantity = GetQuantity(entity, qtType);
            if (quantity == null)
            {
                return false;
            }

            // Get the old formula.
            string oldFormula = GetQuatityFormula(entity, qtType);
            if (!ValidateFormula(newFormula, entity, oldFormula, takeoffInstance, ref errors))
            {
                return false;
            }

            // Get the new formula, based on the old formula
            string uomAblbreviation = quantity.UomAbbreviation;
            // A UOM of 0 means the quantity has no unit yet. The project default for the entity's
            // unit type is used instead, so SetQuantityUnit below always receives a real unit.
            if (quantity.UOM == 0)
            {
                uomAblbreviation = GetDefaultUnit(GetUnitType(entity));
            }

            UnitType unitype = UnitType.Underfinded;
            UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOM(uomAblbreviation, out unitype);

            newQuantity = quantity.Clone() as IQuantity;
            // Set unit to the new quantity.
            SetQuantityUnit(newQuantity, uom, unitype);

            // Set formula and override to the new quantity.
            string formula = string.Empty;

            if (newFormula != null)
            {
                formula = newFormula.ToString();
                // TrimStart removes every leading '=', so "==A+1" becomes "A+1". This matches the
                // trimming in ValidateFormula, so the stored formula is the one that was checked.
                formula = formula.TrimStart(FORMULA_PREFIX.ToCharArray());
            }

            // item and component use defaultformula
            if (entity is ITakeoffComponent)
            {
                newQuantity.DefaultFormula = formula;
            }
            else
            {
                newQuantity.OveriddenFormula = formula;   
            }

            #region Set the formula to the entity's Quantity object properties.

            // save the new formula in the entity's Quantity object properties. The formula may
            // involve in the object properties.

            string q1Formula = entity.Quantity1.Formula;
            string q2Formula = entity.Quantity2.Formula;

            if (qtType == TakeoffQuantityType.Quantity1)
            {
                // The quantity's resolved Formula is read back rather than the raw input, so the
                // object property scan sees what the quantity will actually use. The other
                // quantity keeps the entity's current formula.
                q1Formula = newQuantity.Formula;
            }
            else
            {
                if (qtType == TakeoffQuantityType.Quantity2)
                {
                    q2Formula = newQuantity.Formula;
                }
            }

            // The object properties are recalculated from both formulas, so properties no longer
            // referenced are dropped.
            SetFormulaObjectProperties(entity, q1Formula, q2Formula);

            #endregion

            return true;
        }


        /// <summary>
        /// Gets a quantity's formula.
        /// </summary>
        /// <param name="entity">The instance of ITakeoffEntity.</param>
        /// <param name="type">The takeoff quantity type.</param>
        /// <returns>The formula, or an empty string if there is no formula.</returns>
        public static string GetQuatityFormula(ITakeoffEntity entity, TakeoffQuantityType type)
        {
            string formula = string.Empty;
            if (entity == null)
            {
                return formula;
            }

            // Any type other than Quantity1 or Quantity2 falls back to Quantity1.
            IQuantity quantity = entity.Quantity1;
            if (type == TakeoffQuantityType.Quantity1)
            {
                quantity = entity.Quantity1;
            }
            else if (type == TakeoffQuantityType.Quantity2)
            {
                quantity = entity.Quantity2;
            }

            if (quantity == null)
            {
                return formula;
            }

            // the item's formula is same as the value
            if ((entity is ITakeoffItem) && (!(entity is ITakeoffComponent)) && (!quantity.IsOverridden))
            {
                if (!double.IsNaN(quantity.Value) && !double.IsInfinity(quantity.Value))
                {
                    formula = quantity.Value.ToString();
                }
            }
            else
            {
                formula = quantity.Formula;
            }

            return formula;
        }
        
        /// <summary>
        /// Gets the specified quantity from the given entity
        /// </summary>
        /// <param name="entity">The instance of ITakeoffEntity.</param>
        /// <param name="type">The takeoff quantity type.</param>
        /// <returns>The quantity.</returns>
        public static IQuantity GetQuantity(ITakeoffEntity entity, TakeoffQuantityType type)
        {
            // Unit, NotEstimated and any other type return null, so callers must check the result.
            // A null entity is not checked here.
            switch (type)
            {
                case TakeoffQuantityType.Quantity1:
                    return entity.Quantity1;
                case TakeoffQuantityType.Quantity2:
                    return entity.Quantity2;
                default:
                    return null;
            }
        }       

        /// <summary>
        /// Set the unit on the given quantity.
        /// </summary>
        /// <param name="quantity">The given quantity.</param>
        /// <param name="uom">The given unit of measurement.</param>
        /// <param name="type">The unit type.</param>
        public static void SetQuantityUnit(IQuantity quantity, UnitOfMeasurement uom, UnitType type)
        {
            if (quantity == null)
            {
                return;
            }

            // transform value only when their unit type are identical  
            if (quantity.UnitType == type)
            {
                quantity.Transform(uom);
            }
            else
            {
                quantity.UOM = uom;
                quantity.UpdateUnitType(type);
            }
        }

        /// <summary>
        /// Validate a give formula.
        /// </summary>
        /// <param name="formulaObject">A formula object.</param>
        /// <param name="entity">The ITakeoffEntity instance.</param>
        /// <param name="oldFormula">The current formula of the quantity.</param>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        /// <param name="errors">The errors. Add the error message to it if the method call is not valid.</param>
        /// <returns>True if the formula is valid, or false otherwise.</returns>
        public static bool ValidateFormula(object formulaObject, ITakeoffEntity entity, string oldFormula, ITakeoffInstance takeoffInstance, ref Collection<string> errors)
        {
            if (formulaObject == null)
            {
                return false;
            }

            string newFormula = formulaObject.ToString();
            if (newFormula == null)
            {
                return false;
            }

            // Remove the prefix, if there's
            newFormula = newFormula.TrimStart(FORMULA_PREFIX.ToCharArray());

            // If the formulas are the same, no need to check again
            if (string.Equals(newFormula, oldFormula))
            {
                // An unchanged formula counts as a failure here, so GetFormulaChangedQuantity
                // returns false without adding anything to errors. Callers must treat false with
                // an empty errors list as "nothing to do".
                return false;
            }

            // If the formula is empty, it is valid and return.
            if (newFormula == string.Empty)
            {
                // An empty formula is accepted without parsing, so a quantity's formula can be
                // cleared.
                return true; // Valid formula
            }

            Collection<string> strErrors = new Collection<string>();
            Autodesk.Takeoff.Formula.Formula formula = new Autodesk.Takeoff.Formula.Formula();
            ReadOnlyCollection<string> objectPropNames =
                new ReadOnlyCollection<string>(GetAllObjectPropertyNames(entity, takeoffInstance));

            // The parser sees only the takeoff value names and the entity's object property names.
            // Any other identifier fails validation.
            if (!formula.SetExpression(newFormula, GetQTOValues().AsReadOnly(), objectPropNames, ref strErrors))
            {
                // Only the first parser message is passed on, which is also the only one
                // ShowFormulaMsgBox displays.
                errors.Add(strErrors[0]);
                return false;
            }            

            return true; // Valid formula
        }
        
        /// <summary>
        /// Shows error messages.
        /// </summary>
        /// <param name="errors">The error messages.</param>
        public static void ShowFormulaMsgBox(Collection<string> errors)
        {
            // Only the first message is shown. A null or empty list shows nothing.
            if (errors == null || errors.Count == 0)
            {
                return;
            }

            ErrMsgReporter.ShowExcliamMsgBox(errors[0]);
        }

        /// <summary>
        /// Gets a cost from the ITakeoffItem instance.
        /// </summary>
        /// <param name="item">A ITakeoffItem instance.</param>
        /// <param name="type">The cost type.</param>
        /// <returns>A cost object.</returns>
        public static ICost GetCost(ITakeoffItem item, CostType type)
        {
            // Any other cost type returns null.
            switch (type)
            {
                case CostType.Equipment:
                    return item.EquipmentCost;
                case CostType.Labor:
                    return item.LaborCost;
                case CostType.Material:
                    return item.MaterialCost;
                case CostType.Subcontractor:
                    return item.SubcontractorCost;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Update the doller value of a cost, and it's quantity type.
        /// </summary>
        /// <param name="cost">A cost type.</param>
        /// <param name="newVal">A new value to be set.</param>
        /// <param name="type">The cost type.</param>
        public static void UpdateUnitCost(ICost cost, double newVal, CostType type)
        {
            cost.UnitCost = newVal;
            // A cost that is not yet estimated gets a quantity type the first time a unit cost is
            // set. Labour and material take Quantity1, equipment and subcontractor take Unit. An
            // existing quantity type is never changed.
            if (cost.QuantityType == TakeoffQuantityType.Undefined)
            {
                if (type == CostType.Labor || type == CostType.Material)
                {
                    cost.QuantityType = TakeoffQuantityType.Quantity1;
                }
                else 
                {
                    cost.QuantityType = TakeoffQuantityType.One;
                }
            }
        }
        
        /// <summary>
        /// Indicates if a dimension value changed(precision is not taken into account)
        /// </summary>
        /// <param name="oldValue">Dimension value before change</param>
        /// <param name="newValue">Dimension value after change</param>
        /// <returns>True if changed, otherwise false</returns>
        public static bool IsDimensionValueChanged(
            IOverridableValue oldValue,
            IOverridableValue newValue)
        {
            // The comparison uses the new value's precision for both values, so a difference below
            // that precision does not count as a change.
            if (0 != MathUtilities.CompareDoubleWithPrecision(
                oldValue.OriginalValue,
                newValue.OriginalValue,
                newValue.Precision))
            {
                return true;
            }

            if (newValue.IsOverridden != oldValue.IsOverridden)
            {
                return true;
            }

            // Changing only the unit counts as a change even when the numbers are equal.
            if (newValue.UOM != oldValue.UOM)
            {
                return true;
            }

            // Override values are compared only when both values are overridden. When just one is,
            // the override check above has already returned true.
            if (oldValue.IsOverridden && newValue.IsOverridden)
            {
                if (0 != MathUtilities.CompareDoubleWithPrecision(
                    oldValue.OverrideValue,
                    newValue.OverrideValue,
                    newValue.Precision))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Convert an Object to double value.
        /// </summary>
        /// <param name="srcValue">Source string value.</param>
        /// <param name="destValue">Target double value.</param>
        /// <param name="useUSlocale">If useUSlocale is true, this method will use US locale to parse string. If false, current locale will bu used.</param>
        /// <returns>true if converting successfully. false if it failed.</returns>
        public static bool ParseToDouble(object srcValue, out double destValue, bool useUSlocale)
        {
            if (srcValue != null)
            {
                try
                {
                    // Parse string value to double value.
                    if (srcValue.GetType() == typeof(string))
                    {
                        CultureInfo ci = CultureInfo.CurrentCulture;
                        if (useUSlocale)
                        {
                            ci = GetUSLocale();
                        }

                        // Under the US locale "1,234.5" parses as 1234.5. Under a culture that
                        // uses a comma for decimals the same text gives a different result or a
                        // FormatException.
                        destValue = double.Parse(srcValue.ToString(), ci);
                    }
                    else
                    {
                        destValue = Convert.ToDouble(srcValue);
                    }

                    // Parse failures of these four kinds are caught and reported as false with
                    // destValue 0. A null source also gives false and 0.
                    return true;
                }
                catch (FormatException fe)
                {
                    // Catch the exception and write log here.
                    Console.WriteLine(fe.Message);
                }
                catch (OverflowException ofe)
                {
                    // Catch the exception and write log here.
                    Console.WriteLine(ofe.Message);
                }
                catch (InvalidCastException ice)
                {
                    // Catch the exception and write log here.
                    Console.WriteLine(ice.Message);
                }
                catch (ArgumentException ae)
                {
                    // Catch the exception and write log here.
                    Console.WriteLine(ae.Message);
                }
            }

            // Return 0 if fail to parse
            destValue = 0;
            return false;
        }
        /// <summary>
        /// Get US locale.
        /// </summary>
        /// <returns>Instance of CultureInfo</returns>
        public static CultureInfo GetUSLocale()
        {
            // The separators are set explicitly so that "." is always the decimal mark and ","
            // always the group mark, whatever the user has configured for en-US.
            return new CultureInfo("en-US")
            {
                NumberFormat = 
                        { 
                            NumberDecimalSeparator = ".", 
                            NumberGroupSeparator = ",",
                            CurrencyDecimalSeparator = ".",
                            CurrencyGroupSeparator = ","
                        }
            };
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Validate a given unit.
        /// </summary>
        /// <param name="unit">Unit is a string.</param>
        /// <param name="units">All available units in the current project.</param>
        /// <returns>True if the given unit is valid. False otherwise.</returns>
        internal static bool ValidateUnit(object unit, ICollection<string> units)
        {
            string newUnit = unit as string;
            if (newUnit == null)
            {
                return false;
            }
            
            // An empty unit collection makes every unit invalid.
            foreach (string str in units)
            {
                // The match ignores case under the current culture, so "FT" is accepted when the
                // project lists "ft".
                if (string.Equals(newUnit, str, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Gets the takeoff unit type from the given takeoff item type.
        /// </summary>
        /// <param name="entity">Takeoff entity type.</param>
        /// <returns>Converted takeoff item type.</returns>
        private static UnitType GetUnitType(ITakeoffEntity entity)
        {
            if (entity != null)
            {
                switch (entity.Type)
                {
                    case TakeoffEntityType.Area:
                        return UnitType.Area;
                    case TakeoffEntityType.Volume:
                        return UnitType.Volume;
                    case TakeoffEntityType.Linear:
                        return UnitType.Linear;
                    case TakeoffEntityType.Count:
                        return UnitType.Each;
                    default:
                        break;
                }
            }

            // Any other entity type, or a null entity, has no unit type.
            return UnitType.Underfinded;
        }

        /// <summary>
        /// Gets the default unit in the given unit type.
        /// </summary>
        /// <param name="type">The unit type.</param>
        /// <returns>The default unit, or null if there is no default unit.</returns>
        private static string GetDefaultUnit(UnitType type)
        {
            UnitOfMeasurement uom = ProjectUOMManager.GetDefaultUOM(type);

            // The default unit is returned as an abbreviation string so that it can go back
            // through ConvertStringToUOM.
            return UOMStringConverter.ConvertUOMToString(uom, type, Quantifier.Singular);
        }


        /// <summary>
        /// Get all the value types string list.
        /// </summary>
        /// <returns>an collection of variables key value pair,such as total_count:Total_Distance....
        /// NOTE: This is used to add variable to formula parser. 
        ///       If there is any changes in formula engine, this should be updated accordingly.
        /// </returns>
        public static List<string> GetQTOValues()
        {
            List<string> listOfTakeoffValueString = new List<string>();
            // None is skipped. The names follow the enum's declaration order and form the variable
            // list the formula parser accepts.
            foreach (TakeoffValueType valueType in Enum.GetValues(typeof(TakeoffValueType)))
            {
                if (valueType == TakeoffValueType.Undefined)
                {
                    continue;
                }

                listOfTakeoffValueString.Add(TakeoffValueConverter.ValueTypeToString(valueType));
            }

            return listOfTakeoffValueString;
        }


        public static IList<string> GetAllObjectPropertyNames(ITakeoffEntity entity, ITakeoffInstance takeoffInstance)
        {
            if (entity == null)
            {
                return new List<string>();
            }

            if (takeoffInstance == null)
            {
                // Without a takeoff instance, all object property names are used.
                return entity.GetAllObjectPropertyNames();
            }

            // In a sheet-only workbook, the property names come from the current section when its
            // href is known. Otherwise all of the entity's object properties are used.
            if (takeoffInstance.TakeoffForm.WorkbookProcessor.SheetOnly)
            {
                string pageHref = takeoffInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                if (!string.IsNullOrEmpty(pageHref))
                {
                    return entity.GetAllObjectPropertyNames(pageHref);
                }
            }

            return entity.GetAllObjectPropertyNames();
        }

        private static void SetFormulaObjectProperties(ITakeoffEntity entity, string q1Formula, string q2Formula)
        {
            // First, consider the general takeoff object.
            ITakeoffObject takeoffObject = entity as ITakeoffObject;
            // A takeoff object stores only the properties its own formulas and its parent item's
            // formulas reference. Its own formulas are not added again because q1Formula and
            // q2Formula already represent it.
            if (takeoffObject != null)
            {
                IList<string> formulas = GetFormulaList(takeoffObject, q1Formula, q2Formula, false);
                IDictionary<string, InstanceDwfProperty> usedObjectProperties = GetUsedObjectProperties(
                    formulas,
                    entity.GetAllObjectProperties());

                takeoffObject.ObjectProperties = usedObjectProperties;

                return;
            }

            // This should be either item or component.
            ITakeoffItem item = entity as ITakeoffItem;
            ITakeoffComponent component = entity as ITakeoffComponent;
            if (component != null)
            {
                // A component's properties live on its owner item's children, so the work moves to
                // the owner.
                item = component.Owner;
            }

            if (item == null)
            {
                return;
            }

            IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> objInstanceDwfPropertiesMap = item.GetAllMappedObjectProperties();
            foreach (ITakeoffEntity child in item.Children)
            {
                ITakeoffObject childTO = child as ITakeoffObject;
                if (childTO != null)
                {
                    // Each child also contributes its own formulas, because a property is kept if
                    // any formula in the item, its assembly or the child references it.
                    IList<string> formulas = GetFormulaList(childTO, q1Formula, q2Formula, true);
                    IList<InstanceDwfProperty> instDwfProps = null;
                    // A child with no entry in the mapped properties keeps its current
                    // ObjectProperties unchanged.
                    if (objInstanceDwfPropertiesMap.TryGetValue(childTO, out instDwfProps))
                    {                      
                        IDictionary<string, InstanceDwfProperty> usedObjectProperties = GetUsedObjectProperties(
                            formulas,
                            instDwfProps);

                        childTO.ObjectProperties = usedObjectProperties;
                    }
                }
            }
        }

        private static string GetSpecifiedObjectPropertyFormula(string propName, bool hasQuotes)
        {
            string formula = FormulaCalculator.Instance.ObjectPropertiesPrefix + propName;

            // With hasQuotes set, the prefixed name is wrapped in the object property quote on
            // both sides, which is the form formulas use to reference a property.
            return hasQuotes ? FormulaCalculator.Instance.ObjectPropertiesQuote + formula + FormulaCalculator.Instance.ObjectPropertiesQuote : formula;
        }

        private static bool IsMatch(string formula, string pattern)
        {
            if (Regex.IsMatch(formula, pattern, RegexOptions.IgnoreCase))
            {
                return true;
            }

            return false;
        }

        private static IDictionary<string, InstanceDwfProperty> GetUsedObjectProperties(
            IList<string> formulas,
            ICollection<InstanceDwfProperty> allObjectProperties)
        {
            IDictionary<string, InstanceDwfProperty> usedObjectProperties = new Dictionary<string, InstanceDwfProperty>();
            
            foreach (InstanceDwfProperty instDwfProp in allObjectProperties)
            {
                // The pattern is the quoted, prefixed property name, escaped so that characters in
                // the name match literally. It matches anywhere in a formula and ignores case.
                string objectPropertyFormula = Regex.Escape(GetSpecifiedObjectPropertyFormula(instDwfProp.Name, true));
                
                foreach (string formula in formulas)
                {
                    if (IsMatch(formula, objectPropertyFormula))
                    {
                        // A property is added once, on its first matching formula. Two properties
                        // with the same Name would make Add throw.
                        usedObjectProperties.Add(instDwfProp.Name, instDwfProp);
                        break;
                    }
                }
            }

            return usedObjectProperties;
        }

        private static IList<string> GetFormulaList(
            ITakeoffObject entity,
            string q1Formula,
            string q2Formula,
            bool selfNeeded)
        {
            List<string> formulas = new List<string>();

            // Empty formulas are skipped and duplicates are added only once, so each distinct
            // formula is scanned once.
            if (!string.IsNullOrEmpty(q1Formula) && !formulas.Contains(q1Formula))
            {
                formulas.Add(q1Formula);
            }

            if (!string.IsNullOrEmpty(q2Formula) && !formulas.Contains(q2Formula))
            {
                formulas.Add(q2Formula);
            }

            if (entity == null)
            {
                return formulas;
            }
            
            if (selfNeeded)
            {
                SetFormula(entity, ref formulas);
            }

            ITakeoffItem item = entity.Parent as ITakeoffItem;
            if (item != null)
            {
                SetFormula(item, ref formulas);

                // For assembly, other items are same
                if (item.IsAssembly)
                {
                    foreach (ITakeoffComponent component in item.Assembly.Components)
                    {
                        SetFormula(component, ref formulas);
                    }
                }
            }

            return formulas;
        }

        private static bool SetFormula(ITakeoffEntity entity, ref List<string> formulas)
        {
            // A null entity or list adds nothing and returns false.
            if ((entity == null) || (formulas == null))
            {
                return false;
            }

            IQuantity q1 = entity.Quantity1;
            string formula;
            if (q1 != null)
            {
                formula = q1.Formula;
                if (!string.IsNullOrEmpty(formula) && !formulas.Contains(formula))
                {
                    formulas.Add(formula);
                }
            }

            IQuantity q2 = entity.Quantity2;
            if (q2 != null)
            {
                string f = q2.Formula;
                if (!string.IsNullOrEmpty(f) && !formulas.Contains(f))
                {
                    formulas.Add(f);
                }
            }

            return true;
        }

        #endregion

        #endregion
    }
}
