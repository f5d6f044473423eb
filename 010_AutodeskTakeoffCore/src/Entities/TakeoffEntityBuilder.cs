/*
 * Builds new takeoff items, objects and groups, each with its helper, starting quantity values and
 * units already set. Each public create method switches on the entity type. That picks a factory
 * entity and a matching helper built around the given takeoff instance, reads the project's
 * current unit for Quantity1 from ProjectUOMManager, and calls one of the private Add...Values
 * methods to fill starting value slots, mostly at zero. Categorized items take a colour from the
 * shared ColorWheel and advance it for the next item. Objects take value units from a parent
 * item's base dimensions when a parent is found, and otherwise from the project.
 */
using System;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.EntityHelper;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Core.Tools.Hatch;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.Color;
using Autodesk.Takeoff.Utilities.Common;
using TakeoffUISettings=Autodesk.Takeoff.Utilities.Common.TakeoffUISettings;
using Autodesk.Takeoff.Utilities.UOM;


namespace Autodesk.Takeoff.Core.Entities
{
    /// <summary>
    /// Holds only static methods and no fields. The state it touches lives elsewhere: the
    /// ColorWheel position and the project units from ProjectUOMManager. Units are read on every
    /// call, so entities built after a unit change get the new units.
    /// </summary>
    public class TakeoffEntityBuilder
    {
        /// <summary>
        /// Function which take takeoffInstance name and type of item and creates ItakeoffItem
        /// default parameter is isUncategorized = false 
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="itemType"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static ITakeoffItem CreateTakeoffItem(ITakeoffInstance takeoffInstance,
                                                     TakeoffEntityType itemType, string name)
        {
            return CreateTakeoffItem(takeoffInstance, itemType, name, false);//default parameter is not uncategorized.
        }

        /// <summary>
        /// Create a takeoff item
        /// </summary>
        /// <param name="takeoffInstance">TakeoffInstance to use</param>
        /// <param name="itemType">Type of TakeoffItem to create</param>
        /// <param name="name">Name of item part</param>
        /// <param name="isUncategorized">takeoff items must have either null or non-null wbs</param>
        /// <returns></returns>
        public static ITakeoffItem CreateTakeoffItem(ITakeoffInstance takeoffInstance,
          TakeoffEntityType itemType, string name, bool isUncategorized)
        {
            // Exactly one switch branch fills newItem and entityHelper. The default branch catches
            // Undefined and any other type value, so every itemType reaches the colour and unit
            // steps below.
            ITakeoffItem newItem = null;
            IEntityHelper entityHelper = null;
            // Keeps this value only on the default branch. That branch is also the only one that
            // adds no values, so an undefined item ends with Quantity1 in
            // UnitOfMeasurement.Undefined.
            var unitOfMeasurement = UnitOfMeasurement.Undefined;

            switch (itemType)
            {
                case TakeoffEntityType.Linear:
                    // The helper and the item are created separately and joined only at the end of
                    // the method, after the values are in place. Linear items get Height and
                    // Thickness base dimensions plus seven value slots.
                    entityHelper = new TakeoffItemLinearHelper(takeoffInstance);
                    // The entity must exist before AddLinearItemValues runs, because that method
                    // writes into it.
                    newItem = TakeoffEntityFactory.CreateLinearItemEntity(name);
                    //Length
                    unitOfMeasurement = ProjectUOMManager.GetCurrentLengthUOM();

                    //Add Base & Sum Values
                    AddLinearItemValues(takeoffInstance, newItem);

                    break;

                case TakeoffEntityType.Area:
                    // Area items get a Thickness base dimension, then Thickness, Area, Perimeter,
                    // Volume and Count values, and a default hatch when none is set.
                    entityHelper = new TakeoffItemAreaHelper(takeoffInstance);
                    newItem = TakeoffEntityFactory.CreateAreaItemEntity(name);
                    //Area
                    unitOfMeasurement = ProjectUOMManager.GetCurrentAreaUOM();

                    //Add values
                    AddAreaItemValues(takeoffInstance, newItem);

                    break;

                case TakeoffEntityType.Volume:
                    // Volume items get only Volume and Count values and no base dimensions, the
                    // fewest slots of the four measured types.
                    entityHelper = new TakeoffItemVolumnHelper(takeoffInstance);
                    newItem = TakeoffEntityFactory.CreateVolumeItemEntity(name);
                    //Volume
                    unitOfMeasurement = ProjectUOMManager.GetCurrentVolumeUOM();

                    //Add base & sum values
                    AddVolumeItemValues(newItem);

                    break;

                case TakeoffEntityType.Count:
                    entityHelper = new TakeoffItemCountHelper(takeoffInstance);
                    newItem = TakeoffEntityFactory.CreateCountItemEntity(name);
                    // Example: a Count item ends with Quantity1 in the project count unit, a zero
                    // Count value in that unit, and zero Height, Length and Thickness, each stored
                    // both as a base dimension and as a value.
                    unitOfMeasurement = ProjectUOMManager.GetCurrentCountUOM();

                    //Add values
                    AddCountItemValues(newItem);

                    break;
                default:
                    // Undefined or unmatched type: no values are added and the unit stays
                    // Undefined, but the item still gets a colour below.
                    entityHelper = new TakeoffItemUndefinedHelper(takeoffInstance);
                    newItem = TakeoffEntityFactory.CreateUndefinedItemEntity(name);
                    break;
            }//end switch(type)

            // The colour depends on the flag, not on the type. Every categorized item, including
            // undefined ones, uses up one ColorWheel colour.
            if (!isUncategorized)
            {
                // The current colour is read before the wheel moves on; swapping the two steps
                // would skip a colour. Color.FromArgb with a base colour keeps its RGB and
                // replaces its alpha with the UI default.
                newItem.Color = Color.FromArgb(TakeoffUISettings.Colors.DefaultAlpha,
                                               ColorWheel.
                                                   CurrentColor);
                //create new item with the next color in the color wheel
                ColorWheel.MoveToNextColor();
            }
            else
            {
                //only first takeoffitem will have defaultColor
                newItem.Color = TakeoffUISettings.Colors.DefaultColor;
            }

            // Set after the colour, from the unit chosen in the switch. For example, an Area item
            // gets ProjectUOMManager.GetCurrentAreaUOM().
            newItem.Quantity1.UOM = unitOfMeasurement;
            // The Add...Values calls above ran before this helper was attached to the item.
            newItem.EntityHelper = entityHelper;

            return newItem;
        }

        /// <summary>
        /// Create an uncategorized takeoff item, which is an item that is not assigned to a Bid Item
        /// </summary>
        /// <param name="instance">TakeoffInstance to use</param>
        /// <param name="type">Type of takeoff entity</param>
        /// <returns></returns>
        public static ITakeoffEntity CreateUncategorizedTakeoffItem(ITakeoffInstance instance, TakeoffEntityType type)
        {
            // A null or empty name stops creation before any item is built. The caller then gets
            // null, and no helper, values or colour are produced.
            string wbsString = UncategorizedEntityNames.GetUncategorizedItemName(type);
            if(string.IsNullOrEmpty(wbsString))
            {
                //The takeoff entity must have a non-null wbs
                return null;
            }

            // Passing true gives the item the default UI colour and leaves ColorWheel alone.
            // Creating uncategorized items therefore does not shift the colours later categorized
            // items receive. The item's name is the resource description, not the WBS string.
            ITakeoffItem item = CreateTakeoffItem(instance, type, Resources.STR_ITEM_DESCRIPTION, true);
            // WBS is set after creation to the looked-up name, which is known to be non-empty at
            // this point.
            item.WBS = wbsString;

            // Built as an ITakeoffItem but returned through the broader ITakeoffEntity type.
            return item;
        }

        /// <summary>
        /// Function which Create takeoff object
        /// default parameters are no display name and guid
        /// </summary>
        /// <param name="takeoffInstance">instance name for TakeoffObjectEntity</param>
        /// <param name="ObjType">Takeoff type : Linear, Area, Volume, Count, Undefined</param>
        /// <param name="source">sourece of takeoffobject EntityType::ModelType, EntitySource::PlanType, EntitySource::Linked, EntitySource::Manual, EntitySource::Registered</param>
        /// <returns></returns>
        public static ITakeoffObject CreateTakeoffObject(ITakeoffInstance takeoffInstance,
                                                         TakeoffEntityType ObjType, EntitySource source)
        {
            // The empty display name and GUID go straight to the entity factory in the
            // five-argument overload.
            return CreateTakeoffObject(takeoffInstance, ObjType, source, string.Empty, string.Empty);
        }

        /// <summary>
        /// Create a group takeoff entity
        /// </summary>
        /// <param name="takeoffInstance">Reference to the takeoff instance</param>
        /// <param name="name">Name of the group (basically an arbitrary string)</param>
        /// <returns></returns>
        public static ITakeoffGroup CreateGroup(ITakeoffInstance takeoffInstance, string name)
        {
            // Groups get no values, unit, colour or mapping, only the factory entity and a group
            // helper built on the instance.
            ITakeoffGroup newGroup = TakeoffEntityFactory.CreateGroupEntity(name);
            // The helper is attached before the group is returned, matching how items and objects
            // receive theirs.
            newGroup.EntityHelper = new TakeoffGroupHelper(takeoffInstance);

            return newGroup;
        }

        /// <summary>
        /// Function which create instance of takeoff object
        /// </summary>
        /// <param name="takeoffInstance">instance name for TakeoffObjectEntity</param>
        /// <param name="objType">Takeoff type : Linear, Area, Volume, Count, Undefined</param>
        /// <param name="source">sourece of takeoffobject EntityType::ModelType, EntitySource::PlanType, EntitySource::Linked, EntitySource::Manual, EntitySource::Registered</param>
        /// <param name="zDisplayName">Display name for takeoff object</param>
        /// <param name="zGUID">guid for object</param>
        /// <returns></returns>
        public static ITakeoffObject CreateTakeoffObject(ITakeoffInstance takeoffInstance,
                                                         TakeoffEntityType objType, EntitySource source,
                                                         string zDisplayName, string zGUID)
        {
            // The switch has no default, so objType must be one of the five listed types.
            // takeoffObject is dereferenced right after the switch.
            ITakeoffObject takeoffObject = null;
            TakeoffEntityHelper takeoffEntityHelper = null;
            var unitOfMeasurement = UnitOfMeasurement.Undefined;

            // Only Undefined leaves the unit as UnitOfMeasurement.Undefined, so Quantity1 of an
            // undefined object gets no project unit here.
            switch (objType)
            {
                case TakeoffEntityType.Area:
                    // Unlike items, objects pass the display name and GUID to the factory. In each
                    // case the values are added before Source and the mappings are set.
                    takeoffObject = TakeoffEntityFactory.CreateAreaObjectEntity(zDisplayName, zGUID);
                    takeoffEntityHelper = new TakeoffObjectAreaHelper(takeoffInstance);
                    unitOfMeasurement = ProjectUOMManager.GetCurrentAreaUOM();

                    //Add values
                    AddAreaObjectValues(takeoffInstance, takeoffObject);
                    break;

                case TakeoffEntityType.Linear:
                    // Linear objects get seven value slots and no base dimensions. Each slot's
                    // unit is chosen by GetCurrentUOM.
                    takeoffObject = TakeoffEntityFactory.CreateLinearObjectEntity(zDisplayName, zGUID);
                    takeoffEntityHelper = new TakeoffObjectLinearHelper(takeoffInstance);
                    unitOfMeasurement = ProjectUOMManager.GetCurrentLengthUOM();

                    //Add values
                    AddLinearObjectValues(takeoffInstance, takeoffObject);

                    break;

                case TakeoffEntityType.Count:
                    // Count objects get the same seven value types as count items but no base
                    // dimensions.
                    takeoffObject = TakeoffEntityFactory.CreateCountObjectEntity(zDisplayName, zGUID);
                    takeoffEntityHelper = new TakeoffObjectCountHelper(takeoffInstance);
                    unitOfMeasurement = ProjectUOMManager.GetCurrentCountUOM();

                    //Add values
                    AddCountObjectValues(takeoffInstance, takeoffObject);
                    break;

                case TakeoffEntityType.Volume:
                    // Volume objects get only Volume and Count slots.
                    takeoffObject = TakeoffEntityFactory.CreateVolumeObjectEntity(zDisplayName, zGUID);
                    takeoffEntityHelper = new TakeoffObjectVolumeHelper(takeoffInstance);
                    unitOfMeasurement = ProjectUOMManager.GetCurrentVolumeUOM();

                    //Add values
                    AddVolumeObjectValues(takeoffInstance, takeoffObject);
                    break;

                case TakeoffEntityType.Undefined:
                    // Undefined objects get a helper but no values, and their Quantity1 keeps the
                    // Undefined unit.
                    takeoffObject = TakeoffEntityFactory.CreateUndefinedObjectEntity(zDisplayName, zGUID);
                    takeoffEntityHelper = new TakeoffObjectUndefinedHelper(takeoffInstance);
                    break;
            }//end switch

            // The caller's source is stored unchanged, before the auto-takeoff test below reads
            // the object.
            takeoffObject.Source = source;

            // This test chooses the string written to all six map properties, so the two branches
            // never mix values.
            if (takeoffObject.IsAutoTakeoff)
            {
                // Read once, so all six mappings hold the same string.
                string defaultMapping = UndefinedMapping.Mapping;

                takeoffObject.MapArea = defaultMapping;
                takeoffObject.MapHeight = defaultMapping;
                takeoffObject.MapLength = defaultMapping;
                takeoffObject.MapThickness = defaultMapping;
                takeoffObject.MapVolume = defaultMapping;
                takeoffObject.MapPerimeter = defaultMapping;
            }
            else
            {
                // Objects that are not auto takeoff get the STR_NOVALUE resource text in every map
                // slot.
                takeoffObject.MapArea = Resources.STR_NOVALUE;
                takeoffObject.MapHeight = Resources.STR_NOVALUE;
                takeoffObject.MapLength = Resources.STR_NOVALUE;
                takeoffObject.MapThickness = Resources.STR_NOVALUE;
                takeoffObject.MapVolume = Resources.STR_NOVALUE;
                takeoffObject.MapPerimeter = Resources.STR_NOVALUE;
            }

            // Quantity1 uses the project unit picked in the switch, not GetCurrentUOM. Example: a
            // Volume object whose Volume value took a parent item's base-dimension unit still has
            // Quantity1 in the project volume unit.
            takeoffObject.Quantity1.UOM = unitOfMeasurement;
            // The helper is attached last, as for items, after values, source and mappings.
            takeoffObject.EntityHelper = takeoffEntityHelper;

            return takeoffObject;
        }


        /// <summary>
        /// Adds the linear item values.
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="takeoffItem"></param>
        private static void AddLinearItemValues(ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem)
        {
            // Each slot starts at zero in the project's current unit for it, read again for every
            // slot.
            const double zero = 0;

            // Height and Thickness are stored twice, as base dimensions and as values, each from
            // its own factory call. When this item later becomes the parent of a new object,
            // GetCurrentUOM reads these base dimensions.
            IOverridableValue overridableValue = ValueFactory.CreateLinearValue(zero,
                                                                                ProjectUOMManager.
                                                                                    GetCurrentHeightUOM());
            takeoffItem.SetBaseDimensionValue(TakeoffValueType.Height, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.GetCurrentThicknessUOM());
            takeoffItem.SetBaseDimensionValue(TakeoffValueType.Thickness, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.GetCurrentHeightUOM());
            // The value slots follow the base dimensions and use the same project units as them.
            takeoffItem.SetValue(TakeoffValueType.Height, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentThicknessUOM());
            takeoffItem.SetValue(TakeoffValueType.Thickness, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentLengthUOM());
            // Length and Perimeter both take the project length unit in item builders.
            takeoffItem.SetValue(TakeoffValueType.Length, overridableValue);


            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentLengthUOM());
            takeoffItem.SetValue(TakeoffValueType.Perimeter, overridableValue);

            // Area and Volume use their own factory methods and project units.
            overridableValue = ValueFactory.CreateAreaValue(zero,
                                                            ProjectUOMManager.GetCurrentAreaUOM());
            takeoffItem.SetValue(TakeoffValueType.Area, overridableValue);

            overridableValue = ValueFactory.CreateVolumeValue(zero,
                                                              ProjectUOMManager.GetCurrentVolumeUOM());
            takeoffItem.SetValue(TakeoffValueType.Volume, overridableValue);

            // The count value is built from a unit only, with no zero argument. The count item
            // builder passes zero explicitly.
            overridableValue =
                ValueFactory.CreateCountValue(ProjectUOMManager.GetCurrentCountUOM());
            takeoffItem.SetValue(TakeoffValueType.Count, overridableValue);
        }

        /// <summary>
        /// Adds the area item values.
        /// </summary>
        /// <param name="takeoffInstance"></param>
        /// <param name="takeoffItem"></param>
        private static void AddAreaItemValues(ITakeoffInstance takeoffInstance, ITakeoffItem takeoffItem)
        {
            const double zero = 0;

            IOverridableValue overridableValue;
            // Area items keep Thickness as both a value and a base dimension. Height and Length
            // are not set for area items.
            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentThicknessUOM());
            takeoffItem.SetValue(TakeoffValueType.Thickness, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentThicknessUOM());
            takeoffItem.SetBaseDimensionValue(TakeoffValueType.Thickness, overridableValue);

            overridableValue = ValueFactory.CreateAreaValue(zero,
                                                            ProjectUOMManager.GetCurrentAreaUOM());
            takeoffItem.SetValue(TakeoffValueType.Area, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentLengthUOM());
            // Perimeter uses the project length unit here, unlike the object builders, which ask
            // for the Perimeter unit type.
            takeoffItem.SetValue(TakeoffValueType.Perimeter, overridableValue);

            overridableValue = ValueFactory.CreateVolumeValue(zero,
                                                              ProjectUOMManager.GetCurrentVolumeUOM());
            takeoffItem.SetValue(TakeoffValueType.Volume, overridableValue);

            overridableValue =
                ValueFactory.CreateCountValue(ProjectUOMManager.GetCurrentCountUOM());
            takeoffItem.SetValue(TakeoffValueType.Count, overridableValue);

            // A hatch is added only to an IAreaTakeoffItem that has none, so any existing hatch is
            // kept. A new hatch starts at angle 0, scale 1 and no data.
            if (takeoffItem is IAreaTakeoffItem && ((IAreaTakeoffItem)takeoffItem).Hatch == null)
            {
                ((IAreaTakeoffItem)takeoffItem).Hatch = new TakeoffHatch();
                ((IAreaTakeoffItem)takeoffItem).Hatch.Angle = 0;
                ((IAreaTakeoffItem)takeoffItem).Hatch.Scale = 1;
                ((IAreaTakeoffItem)takeoffItem).Hatch.Data = null;
            }
        }

        /// <summary>
        /// addcount item values
        /// </summary>
        /// <param name="takeoffItem"></param>
        private static void AddCountItemValues(ITakeoffItem takeoffItem)
        {
            const double zero = 0;

            // Count items set base dimensions for Height, Length and Thickness, more than any
            // other item type here, and then fill all seven value slots.
            IOverridableValue overridableValue = ValueFactory.CreateLinearValue(zero,
                                                                                ProjectUOMManager.
                                                                                    GetCurrentHeightUOM());
            takeoffItem.SetBaseDimensionValue(TakeoffValueType.Height, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentLengthUOM());
            takeoffItem.SetBaseDimensionValue(TakeoffValueType.Length, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentThicknessUOM());
            takeoffItem.SetBaseDimensionValue(TakeoffValueType.Thickness, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.GetCurrentHeightUOM());
            takeoffItem.SetValue(TakeoffValueType.Height, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentLengthUOM());
            takeoffItem.SetValue(TakeoffValueType.Length, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentThicknessUOM());
            takeoffItem.SetValue(TakeoffValueType.Thickness, overridableValue);

            // The only count slot in this class built with an explicit zero as well as a unit.
            overridableValue =
                ValueFactory.CreateCountValue(zero, ProjectUOMManager.GetCurrentCountUOM());
            takeoffItem.SetValue(TakeoffValueType.Count, overridableValue);

            overridableValue = ValueFactory.CreateAreaValue(zero,
                                                            ProjectUOMManager.GetCurrentAreaUOM());
            takeoffItem.SetValue(TakeoffValueType.Area, overridableValue);

            overridableValue = ValueFactory.CreateLinearValue(zero,
                                                              ProjectUOMManager.
                                                                  GetCurrentLengthUOM());
            takeoffItem.SetValue(TakeoffValueType.Perimeter, overridableValue);

            overridableValue = ValueFactory.CreateVolumeValue(zero,
                                                              ProjectUOMManager.GetCurrentVolumeUOM());
            takeoffItem.SetValue(TakeoffValueType.Volume, overridableValue);
        }

        /// <summary>
        /// Adds the volume item values.
        /// </summary>
        /// <param name="takeoffItem"></param>
        private static void AddVolumeItemValues(ITakeoffItem takeoffItem)
        {
            const double zero = 0;

            // Only two slots, Volume and Count, and no base dimensions, so a volume item gives
            // GetCurrentUOM no base units to pass on to objects.
            IOverridableValue overridableValue = ValueFactory.CreateVolumeValue(zero,
                                                                                ProjectUOMManager.
                                                                                    GetCurrentVolumeUOM());
            takeoffItem.SetValue(TakeoffValueType.Volume, overridableValue);

            overridableValue =
                ValueFactory.CreateCountValue(ProjectUOMManager.GetCurrentCountUOM());
            takeoffItem.SetValue(TakeoffValueType.Count, overridableValue);
        }

        /// <summary>
        /// Gets the unit of measurement for a value type, taken from the parent's base dimension when it has one.
        /// </summary>
        /// <param name="potentialParent">The possible parent item.</param>
        /// <param name="type">The value type.</param>
        private static UnitOfMeasurement GetCurrentUOM(ITakeoffItem potentialParent, TakeoffValueType type)
        {
            // Starts from the project unit for the value type, so a missing parent or base
            // dimension still yields a unit.
            UnitOfMeasurement currentuom = ProjectUOMManager.GetCurrentUOM(type);

            // The parent's base dimension, when present, overrides the project unit. Example: if a
            // parent's base Thickness value is in a different unit from the project thickness
            // unit, the object's Thickness uses the parent's unit. Types the parent has no base
            // dimension for keep the project unit.
            if (potentialParent != null && potentialParent.GetBaseDimensionValue(type) != null)
            {
                currentuom = potentialParent.GetBaseDimensionValue(type).UOM;
            }
            return currentuom;
        }

        /// <summary>
        /// Adds the linear object values.
        /// </summary>
        /// <param name="toInst"></param>
        /// <param name="takeoffObject">The takeoff object.</param>
        private static void AddLinearObjectValues(ITakeoffInstance toInst, ITakeoffObject takeoffObject)
        {
            const double zero = 0;
            // The object's own Parent is used when it is an item. Otherwise the active project's
            // entity processor is asked which parent a new entity would get. If neither gives an
            // ITakeoffItem, possibleParent is null and every unit comes from the project.
            ITakeoffItem possibleParent = takeoffObject.Parent as ITakeoffItem;
            if(possibleParent == null)
            {
                // Needs toInst.ActiveProject and its EntityProcessor whenever the object has no
                // item parent.
                possibleParent = toInst.ActiveProject.EntityProcessor.GetParentFoNewEntity(takeoffObject) as ITakeoffItem;
            }

            
            // Each slot is zero, with a unit resolved by value type through GetCurrentUOM.
            IOverridableValue overrideableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Height));
                          takeoffObject.SetValue(TakeoffValueType.Height, overrideableValue);

            overrideableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Thickness));
                          takeoffObject.SetValue(TakeoffValueType.Thickness, overrideableValue);

            overrideableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Perimeter));
                          takeoffObject.SetValue(TakeoffValueType.Perimeter, overrideableValue);

            overrideableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Length));
                          takeoffObject.SetValue(TakeoffValueType.Length, overrideableValue);

            overrideableValue = ValueFactory.CreateAreaValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Area));
                          takeoffObject.SetValue(TakeoffValueType.Area, overrideableValue);

            overrideableValue = ValueFactory.CreateVolumeValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Volume));
                          takeoffObject.SetValue(TakeoffValueType.Volume, overrideableValue);

            // Count is built from a unit only, like the count slots of linear, area and volume
            // items.
            overrideableValue = ValueFactory.CreateCountValue(GetCurrentUOM(possibleParent, TakeoffValueType.Count));
                          takeoffObject.SetValue(TakeoffValueType.Count, overrideableValue);
        }

        /// <summary>
        /// Adds the area object values.
        /// </summary>
        /// <param name="toInst"></param>
        /// <param name="takeoffObject">The takeoff object.</param>
        private static void AddAreaObjectValues(ITakeoffInstance toInst, ITakeoffObject takeoffObject)
        {
            const double zero = 0;
            


            // Same parent lookup as the linear object builder, repeated per builder because each
            // resolves its own parent.
            ITakeoffItem possibleParent = takeoffObject.Parent as ITakeoffItem;
            if (possibleParent == null)
            {
                possibleParent = toInst.ActiveProject.EntityProcessor.GetParentFoNewEntity(takeoffObject) as ITakeoffItem;
            }

            // Area objects get five slots: Thickness, Area, Perimeter, Volume and Count.
            IOverridableValue overridableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Thickness));
                                takeoffObject.SetValue(TakeoffValueType.Thickness, overridableValue);
                            
                            overridableValue = ValueFactory.CreateAreaValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Area));
                                takeoffObject.SetValue(TakeoffValueType.Area, overridableValue);

                            // The unit is resolved for TakeoffValueType.Perimeter itself, so a
                            // parent's base Perimeter or the project perimeter unit applies here.
                            overridableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Perimeter));
                                takeoffObject.SetValue(TakeoffValueType.Perimeter, overridableValue);
                            
                            overridableValue = ValueFactory.CreateVolumeValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Volume));
                                takeoffObject.SetValue(TakeoffValueType.Volume, overridableValue);
                            
                            overridableValue = ValueFactory.CreateCountValue(GetCurrentUOM(possibleParent, TakeoffValueType.Count));
                                takeoffObject.SetValue(TakeoffValueType.Count, overridableValue);
        }

        /// <summary>
        /// Adds the volume object values.
        /// </summary>
        /// <param name="toInst"></param>
        /// <param name="takeoffObject">The takeoff object.</param>
        private static void AddVolumeObjectValues(ITakeoffInstance toInst, ITakeoffObject takeoffObject)
        {
            const double zero = 0;

            // Volume objects resolve a parent too, even though only two units are looked up.
            ITakeoffItem possibleParent = takeoffObject.Parent as ITakeoffItem;
            if (possibleParent == null)
            {
                possibleParent = toInst.ActiveProject.EntityProcessor.GetParentFoNewEntity(takeoffObject) as ITakeoffItem;
            }
                            
            // Only Volume and Count are set, matching the slots a volume item receives.
            IOverridableValue overridableValue = ValueFactory.CreateVolumeValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Volume));
                                takeoffObject.SetValue(TakeoffValueType.Volume, overridableValue);

                            overridableValue = ValueFactory.CreateCountValue(GetCurrentUOM(possibleParent, TakeoffValueType.Count));
                                takeoffObject.SetValue(TakeoffValueType.Count, overridableValue);
        }

        /// <summary>
        /// Adds the count object values.
        /// </summary>
        /// <param name="toInst"></param>
        /// <param name="takeoffObject">The takeoff object.</param>
        private static void AddCountObjectValues(ITakeoffInstance toInst, ITakeoffObject takeoffObject)
        {
            const double zero = 0;

            // Same parent lookup as the other object builders, and the same fallback to project
            // units when no item parent is found.
            ITakeoffItem possibleParent = takeoffObject.Parent as ITakeoffItem;
            if (possibleParent == null)
            {
                possibleParent = toInst.ActiveProject.EntityProcessor.GetParentFoNewEntity(takeoffObject) as ITakeoffItem;
            }
                
            // Count objects get all seven value types, all at zero except Count, which is built
            // from a unit alone.
            IOverridableValue overridableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Height));
                                takeoffObject.SetValue(TakeoffValueType.Height, overridableValue);
                            
                            overridableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Length));
                                takeoffObject.SetValue(TakeoffValueType.Length, overridableValue);
                            
                            overridableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Thickness));
                                takeoffObject.SetValue(TakeoffValueType.Thickness, overridableValue);
                            
                            // Count sits fourth in this sequence, while the other object builders
                            // put it last.
                            overridableValue = ValueFactory.CreateCountValue(GetCurrentUOM(possibleParent, TakeoffValueType.Count));
                                takeoffObject.SetValue(TakeoffValueType.Count, overridableValue);
                            
                            overridableValue = ValueFactory.CreateAreaValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Area));
                                takeoffObject.SetValue(TakeoffValueType.Area, overridableValue);
                            
                            overridableValue = ValueFactory.CreateLinearValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Perimeter));
                                takeoffObject.SetValue(TakeoffValueType.Perimeter, overridableValue);
                            
                            // Volume is the last slot, completing the same value set a count item
                            // gets, without base dimensions.
                            overridableValue = ValueFactory.CreateVolumeValue(zero, GetCurrentUOM(possibleParent, TakeoffValueType.Volume));
                                takeoffObject.SetValue(TakeoffValueType.Volume, overridableValue);
        }
    }
}
