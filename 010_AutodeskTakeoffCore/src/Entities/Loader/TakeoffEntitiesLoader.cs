/*
 * Rebuilds the active project's in-memory takeoff entity tree from records read through the native
 * entity interface. Load fetches the top-level records (parent ID -1), and
 * LoadTakeoffEntitySubTree then walks each non-object entity's children depth first. Create picks
 * a builder for each record by its runtime type: group, item, component or object. It attaches the
 * result to its parent through the project's entity processor, then copies entity, cost, quantity,
 * dimension and markup data onto it. Each created entity is registered by database ID, so later
 * lookups reuse it instead of building a duplicate. Load must run first, because it sets the core
 * and instance fields that every other method reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Data.OleDb;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Core.Tools.Hatch;
using Autodesk.Takeoff.Core.EntityHelper;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.DataModel.Assignment;


namespace Autodesk.Takeoff.Core.Entities.Loader
{
    /// <summary>
    /// There is a single shared loader, reached through Instance(). The fields set by Load persist
    /// between calls, so a second Load replaces the core and instance that the loader works
    /// against.
    /// </summary>
    public class TakeoffEntitiesLoader
    {
        /// <summary>
        /// Separates the parts of a stored markup label string. GetFormatValue splits on it to tell
        /// a single-part entry from a multi-part one.
        /// </summary>
        private const string FORMAT_SEPERATOR = "|";

        /// <summary>
        /// Set by Load. The builders return null while this is still null, so nothing is created
        /// before Load has run.
        /// </summary>
        private ITakeoffCore mTakeoffCore;
        /// <summary>
        /// Set by Load from the same instance that supplies mTakeoffCore. It is passed to every
        /// TakeoffEntityBuilder call and used to attach entities to their parents.
        /// </summary>
        private ITakeoffInstance mApplicationInstance;
        private static TakeoffEntitiesLoader mTakeoffLoader;
        /// <summary>
        /// Creates the loader on the first call and returns the same object afterwards. The private
        /// constructor means no other instance can be made.
        /// </summary>
        public static TakeoffEntitiesLoader Instance()
        {
            if (mTakeoffLoader == null) { mTakeoffLoader = new TakeoffEntitiesLoader(); }
            return mTakeoffLoader;
        }

        /// <summary>
        /// Holds the href strings seen while loading markups. GetHref adds each new href and
        /// returns the stored string for repeats. Entries are kept across Load calls.
        /// </summary>
        FastList<string> mHrefList = new FastList<string>();
        #region Constructor
        private TakeoffEntitiesLoader()
        {
        }
        #endregion

        /// <summary>
        /// Returns false only when the instance is null. Otherwise it walks the whole tree and
        /// returns true, even when some records fail to convert, because a null from Create just
        /// skips that record and its children.
        /// </summary>
        public bool Load(ITakeoffInstance takeoffInstance)
        {
            if (takeoffInstance == null) { return false; }

            // Both fields must be set before any Create call, because every builder and property
            // setter reads them.
            mApplicationInstance = takeoffInstance;
            mTakeoffCore = takeoffInstance.TakeoffCore;

            //Root node will be parent node with Managed Object ID = -1
            List<InteropTakeoffEntity> childList = NativeEntityInterface.GetChildEntitiesForParentWithID(mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection, false, -1);
            // Top-level records are created with a null parent.
            foreach (InteropTakeoffEntity ite in childList)
            {
                ITakeoffEntity te = Create(ite, null);
                // A null result drops this record and its whole subtree from the load.
                if (te != null)
                {
                    //set the ManagedObject ID TakeoffEntity created
                    te.DatabaseID = ite.DatabaseID;

                    //3- Store the created list in dictionary against the respective Managed Object ID for future use
                    mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.SetTakeoffEntityByID(te);

                    // The entity is registered before recursion. Any lookup by this database ID
                    // made while loading its descendants then finds this instance rather than
                    // building another.
                    LoadTakeoffEntitySubTree(te);
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the children of te depth first, so recursion depth equals tree depth. It returns
        /// false for objects, which are leaves, and true once all children have been tried.
        /// </summary>
        private bool LoadTakeoffEntitySubTree(ITakeoffEntity te)
        {
            if ((te == null) && (mTakeoffCore == null)) { return false; }

            //if this is an object exclude it, as it doesn't have any childs
            if (te is ITakeoffObject) { return false; }

            // Children are fetched by te.DatabaseID, so the caller must set that ID first. Load
            // and the loop below both do so before recursing.
            List<InteropTakeoffEntity> childList = NativeEntityInterface.GetChildEntitiesForParentWithID(mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection, true, te.DatabaseID);
            foreach (InteropTakeoffEntity ite in childList)
            {
                // Passing te as the parent lets Create attach the child. For object records it
                // also lets the child's markups take the parent item's color, symbol and hatch.
                ITakeoffEntity cte = Create(ite, te);
                if (cte != null)
                {
                    cte.DatabaseID = ite.DatabaseID;

                    mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.SetTakeoffEntityByID(cte);
                    LoadTakeoffEntitySubTree(cte);
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the builder by the record's runtime type. Object records become items, instance
        /// records become takeoff objects, and anything else is treated as a group. Whatever the
        /// builder returns is passed back, including null.
        /// </summary>
        private ITakeoffEntity Create(InteropTakeoffEntity ite, ITakeoffEntity parent)
        {
            // The subtype picks the item builder. Any other subtype falls to the undefined
            // builder, which gets null from the as cast when the record is not an undefined one,
            // and then returns null.
            if (ite is InteropTakeoffObject)             //Create Takeoff Item
            {
                InteropTakeoffObject ito = ite as InteropTakeoffObject;
                ITakeoffItem ti = null;
                if (ite is InteropTakeoffObjectLinear){ ti = CreateLinearTakeoffItem(ite as InteropTakeoffObjectLinear); }
                else if (ite is InteropTakeoffObjectArea) { ti = CreateAreaTakeoffItem(ite as InteropTakeoffObjectArea); }
                else if (ite is InteropTakeoffObjectCount) { ti = CreateCountTakeoffItem(ite as InteropTakeoffObjectCount); }
                else if (ite is InteropTakeoffObjectVolume) { ti = CreateVolumeTakeoffItem(ite as InteropTakeoffObjectVolume); }
                else if (ite is InteropTakeoffObjectComponent)
                {
                    // Components return early, so AddEntity is not called for them.
                    // CreateTakeoffComponent adds them to the owner's assembly instead.
                    ti = CreateTakeoffComponent(ite as InteropTakeoffObjectComponent);
                    SetTakeoffItemPropertyies(ti, ito);
                    return ti;
                }
                else { ti = CreateUndefinedTakeoffItem(ito as InteropTakeoffObjectUndefined); }

                // Attaching runs before the property copy, whose SetDimensions step reads
                // entity.Parent.
                mApplicationInstance.ActiveProject.EntityProcessor.AddEntity(parent, ti);

                SetTakeoffItemPropertyies(ti, ito);

                return ti;
            }
            else if (ite is InteropTakeoffInstance)      //Create ObjectInstance
            {
                ITakeoffObject to = null;
                InteropTakeoffInstance ito = ite as InteropTakeoffInstance;
                if (ito is InteropTakeoffInstanceLinear) { to = CreateLinearTakeoffObject(ito as InteropTakeoffInstanceLinear); }
                else if (ito is InteropTakeoffInstanceArea) { to = CreateAreaTakeoffObject(ito as InteropTakeoffInstanceArea); }
                else if (ito is InteropTakeoffInstanceCount) { to = CreateCountTakeoffObject(ito as InteropTakeoffInstanceCount); }
                else if (ito is InteropTakeoffInstanceVolume) { to = CreateVolumeTakeoffObject(ito as InteropTakeoffInstanceVolume); }
                else { to = CreateUndefinedTakeoffObject(ito as InteropTakeoffInstanceUndefined); }

                // Attaching runs before SetTakeoffObjectProperties, whose dimension step reads the
                // object's parent.
                mApplicationInstance.ActiveProject.EntityProcessor.AddEntity(parent, to);

                // The parent is passed on so the object's markups can take the parent item's
                // drawing style.
                SetTakeoffObjectProperties(to, ito,parent);

                return to;
            }
            else //Group
            {
                // Any other record is cast to a group. If the cast fails, CreateTakeoffGroup
                // returns null and the record is skipped.
                return CreateTakeoffGroup(ite as InteropTakeoffGroup, parent);
            }
        }

        /// <summary>
        /// Groups are always built new and never looked up by database ID. They get the shared
        /// entity fields plus user-defined fields and catalog parameters, but no cost, quantity or
        /// dimensions.
        /// </summary>
        private ITakeoffEntity CreateTakeoffGroup(InteropTakeoffGroup interopGroup, ITakeoffEntity parent)
        {
            if ((mTakeoffCore == null) || (interopGroup == null)) { return null; }

            //create a takeoff entity
            ITakeoffGroup tg = TakeoffEntityBuilder.CreateGroup(mApplicationInstance, interopGroup.DisplayName);
            mApplicationInstance.ActiveProject.EntityProcessor.AddEntity(parent, tg);
            SetTakeoffEntityProperties(tg, interopGroup);
            SetExtraProperties(tg, interopGroup);
            return tg;
        }

        private ITakeoffItem CreateAreaTakeoffItem(InteropTakeoffObjectArea interopObject)
        {
            if ((mTakeoffCore == null) || (interopObject == null)) { return null; }

            ITakeoffItem ti = null;
            // Reuses an item already registered under this database ID, such as one made earlier
            // by GetOrCreateItem for an assignment. A new item is built only when none is found.
            ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopObject.DatabaseID) as ITakeoffItem;

            //Throw away this test, if we want to crearte a brand new object everytime wwe reload the file.
            if (ti == null)
            {
                ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Area, interopObject.DisplayName);
                if (ti == null) { return null; };
            }

            //set the project unit of the thickness value got from the database
            IOverridableValue thickness = ValueFactory.CreateLinearValue(interopObject.Thickness, interopObject.ThicknessUOM);
            ti.SetValue(TakeoffValueType.Thickness, thickness);
            // A fresh value is requested for the base dimension instead of passing the same
            // reference to both slots.
            thickness = ValueFactory.CreateLinearValue(interopObject.Thickness, interopObject.ThicknessUOM);
            ti.SetBaseDimensionValue(TakeoffValueType.Thickness, thickness);

            IAreaTakeoffItem ati = ti as IAreaTakeoffItem;
            if (ati != null)
            {
                // A new hatch replaces any hatch on a reused item. Angle and scale come straight
                // from the record, while the pattern data is looked up by hatch name.
                ati.Hatch = new TakeoffHatch();
                ati.Hatch.Angle = interopObject.HatchAngle;
                ati.Hatch.Scale = interopObject.HatchScale;

                ati.Hatch.Data = AutoCADHatchDataReader.GetTakeoffHatchData(interopObject.HatchName);
            }
            return ti;
        }

        private ITakeoffItem CreateCountTakeoffItem(InteropTakeoffObjectCount interopObject)
        {
            if ((mTakeoffCore == null) || (interopObject == null)) { return null; }

            ITakeoffItem ti = null;
            // Follows the same reuse-or-build rule as the area item, keyed by the record's
            // database ID.
            ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopObject.DatabaseID) as ITakeoffItem;

            //Throw away this test, if we want to crearte a brand new object everytime wwe reload the file.
            if (ti == null)
            {
                ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Count, interopObject.DisplayName);
                if (ti == null) { return null; }
            }


            // Thickness, height and width are each set twice: first as current values, then as
            // base dimensions from separate factory calls.
            IOverridableValue thickness = ValueFactory.CreateLinearValue(interopObject.Thickness, interopObject.ThicknessUOM);
            ti.SetValue(TakeoffValueType.Thickness, thickness);
            IOverridableValue height = ValueFactory.CreateLinearValue(interopObject.Height, interopObject.HeightUOM);
            ti.SetValue(TakeoffValueType.Height, height);
            IOverridableValue width = ValueFactory.CreateLinearValue(interopObject.Width, interopObject.WidthUOM);
            ti.SetValue(TakeoffValueType.Width, width);

            thickness = ValueFactory.CreateLinearValue(interopObject.Thickness, interopObject.ThicknessUOM);
            ti.SetBaseDimensionValue(TakeoffValueType.Thickness, thickness);
            height = ValueFactory.CreateLinearValue(interopObject.Height, interopObject.HeightUOM);
            ti.SetBaseDimensionValue(TakeoffValueType.Height, height);
            width = ValueFactory.CreateLinearValue(interopObject.Width, interopObject.WidthUOM);
            ti.SetBaseDimensionValue(TakeoffValueType.Width, width);

            // Symbol and symbol size stored here are copied later onto the markups of this item's
            // objects.
            ti.Symbol = interopObject.Symbol;
            ti.SymbolSize = interopObject.SymbolSize;
            return ti;
        }

        private ITakeoffItem CreateLinearTakeoffItem(InteropTakeoffObjectLinear interopObject)
        {
            if ((mTakeoffCore == null) || (interopObject == null)) { return null; }

            ITakeoffItem ti = null;
            // Follows the same reuse-or-build rule as the other item builders.
            ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopObject.DatabaseID) as ITakeoffItem;

            //Throw away this test, if we want to crearte a brand new object everytime wwe reload the file.
            if (ti == null)
            {
                ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Linear, interopObject.DisplayName);
                if (ti == null) { return null; }
            }

            IOverridableValue thickness = ValueFactory.CreateLinearValue(interopObject.Thickness, interopObject.ThicknessUOM);
            IOverridableValue height = ValueFactory.CreateLinearValue(interopObject.Height, interopObject.HeightUOM);
            thickness = ValueFactory.CreateLinearValue(interopObject.Thickness, interopObject.ThicknessUOM);
            // Thickness and height are set only as base dimensions here. Unlike the area and count
            // builders, no current-value SetValue call is made.
            ti.SetBaseDimensionValue(TakeoffValueType.Thickness, thickness);
            height = ValueFactory.CreateLinearValue(interopObject.Height, interopObject.HeightUOM);
            ti.SetBaseDimensionValue(TakeoffValueType.Height, height);

            // This width is stored on the item only. Markup line width is read per markup from its
            // own LineWeight string.
            ti.LineWidth = interopObject.LineWidth;
            return ti;
        }

        private ITakeoffItem CreateUndefinedTakeoffItem(InteropTakeoffObjectUndefined interopObject)
        {
            if ((mTakeoffCore == null) || (interopObject == null)) { return null; }

            ITakeoffItem ti = null;
            // Only makes sure an item exists. No values are set here, so all its data comes from
            // SetTakeoffItemPropertyies afterwards.
            ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopObject.DatabaseID) as ITakeoffItem;

            //Throw away this test, if we want to crearte a brand new object everytime wwe reload the file.
            if (ti == null)
            {
                ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Undefined, interopObject.DisplayName);
                if (ti == null) { return null; }
            }
            return ti;
        }

        private ITakeoffItem CreateVolumeTakeoffItem(InteropTakeoffObjectVolume interopObject)
        {
            if ((mTakeoffCore == null) || (interopObject == null)) { return null; }

            ITakeoffItem ti = null;
            // Same as the undefined item: it only finds or builds the item, and dimensions arrive
            // later through SetDimensions.
            ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopObject.DatabaseID) as ITakeoffItem;
            //Throw away this test, if we want to crearte a brand new object everytime wwe reload the file.
            if (ti == null)
            {
                ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Volume, interopObject.DisplayName);
                if (ti == null) { return null; }
            }
            return ti;
        }

        private ITakeoffObject CreateAreaTakeoffObject(InteropTakeoffInstanceArea interopInstance)
        {
            // Objects are always built new and never looked up by database ID, unlike items. The
            // last builder argument is always an empty string.
            if ((mTakeoffCore == null) || (interopInstance == null)) { return null; }

            // The stored integer source is cast straight to EntitySource.
            ITakeoffObject ti = TakeoffEntityBuilder.CreateTakeoffObject(mApplicationInstance, TakeoffEntityType.Area, (EntitySource)interopInstance.Source, interopInstance.DisplayName, string.Empty);
            if (ti == null) { return null; }

            ti.Guid = interopInstance.GUID;

            // Area and perimeter each carry their own unit. Perimeter is built as a linear value.
            IOverridableValue area = ValueFactory.CreateAreaValue(interopInstance.Area, interopInstance.AreaUOM);
            ti.SetValue(TakeoffValueType.Area, area);
            IOverridableValue perimeter = ValueFactory.CreateLinearValue(interopInstance.Perimeter, interopInstance.PerimeterUOM);
            ti.SetValue(TakeoffValueType.Perimeter, perimeter);

            return ti;
        }

        private ITakeoffObject CreateCountTakeoffObject(InteropTakeoffInstanceCount interopInstance)
        {
            if ((mTakeoffCore == null) || (interopInstance == null)) { return null; }

            ITakeoffObject ti = TakeoffEntityBuilder.CreateTakeoffObject(mApplicationInstance,
                                                                        TakeoffEntityType.Count,
                                                                        (EntitySource)interopInstance.Source,
                                                                        interopInstance.DisplayName,
                                                                        string.Empty);

            if (ti == null) { return null; }

            //Don't need the double value we stored in these objects. We already have the string values.
            IOverridableValue count = ValueFactory.CreateCountValue(interopInstance.NumItems, interopInstance.NumItemsUOM);
            // The count is built by the count factory with its own unit field.
            ti.SetValue(TakeoffValueType.Count, count);

            return ti;
        }

        private ITakeoffObject CreateLinearTakeoffObject(InteropTakeoffInstanceLinear interopInstance)
        {
            if ((mTakeoffCore == null) || (interopInstance == null)) { return null; }

            ITakeoffObject ti = TakeoffEntityBuilder.CreateTakeoffObject(mApplicationInstance,
                                                                        TakeoffEntityType.Linear,
                                                                        (EntitySource)interopInstance.Source,
                                                                        interopInstance.DisplayName,
                                                                        string.Empty);

            if (ti == null) { return null; }


            //Don't need the double value we stored in these objects. We already have the string values.
            IOverridableValue length = ValueFactory.CreateLinearValue(interopInstance.Length, interopInstance.LengthUOM);
            // Only the length is set here. Any other dimensions come later through SetDimensions.
            ti.SetValue(TakeoffValueType.Length, length);

            return ti;
        }

        private ITakeoffObject CreateUndefinedTakeoffObject(InteropTakeoffInstanceUndefined interopInstance)
        {
            if ((mTakeoffCore == null) || (interopInstance == null)) { return null; }

            ITakeoffObject ti = TakeoffEntityBuilder.CreateTakeoffObject(mApplicationInstance,
                                                                        TakeoffEntityType.Undefined,
                                                                        (EntitySource)interopInstance.Source,
                                                                        interopInstance.DisplayName,
                                                                        string.Empty);

            // A null from the builder and a built object take the same return. No measured value
            // is set for undefined objects.
            if (ti == null) { return null; }

            return ti;
        }

        private ITakeoffObject CreateVolumeTakeoffObject(InteropTakeoffInstanceVolume interopInstance)
        {
            if (mTakeoffCore == null) { return null; }

            ITakeoffObject ti = TakeoffEntityBuilder.CreateTakeoffObject(mApplicationInstance, TakeoffEntityType.Volume, (EntitySource)interopInstance.Source, interopInstance.DisplayName, string.Empty);
            if (ti == null) { return ti; }

            // Only the volume is set here, with its unit. Further dimensions come later through
            // SetDimensions.
            IOverridableValue volume = ValueFactory.CreateVolumeValue(interopInstance.Volume, interopInstance.VolumeUOM);
            ti.SetValue(TakeoffValueType.Volume, volume);

            return ti;
        }

        /// <summary>
        /// Copies the fields shared by every entity kind, so groups, items and objects all pass
        /// through here. It also sets DatabaseID, which Load and LoadTakeoffEntitySubTree set again
        /// after Create returns.
        /// </summary>
        private void SetTakeoffEntityProperties(ITakeoffEntity te, InteropTakeoffEntity ite)
        {
            if ((te == null) || (ite == null)) { return; }

            te.WBS = ite.WBS;
            te.Name = ite.DisplayName;
            te.Remarks = ite.Remarks;
            te.Visible = ite.Visible;
            te.Locked = ite.Locked;
            te.Source = (EntitySource)ite.Source;
            te.DatabaseID = ite.DatabaseID;
            te.ID = ite.ID;
            te.AutoTakeoffPath = ite.AutoTakeoffPath;
            te.TemplatePath = ite.TemplatePath;
            // A null or empty LastModified becomes the current local time, so such an entity shows
            // the load time. Any other string is handed to LastModifiedTime to parse.
            if (string.IsNullOrEmpty(ite.LastModified))
            {
                te.LastModifiedTime = new LastModifiedTime(DateTime.Now);
            }
            else
            {
                LastModifiedTime time = new LastModifiedTime(ite.LastModified);
                te.LastModifiedTime = time;
            }
        }

        private void SetExtraProperties(ITakeoffEntity te, InteropTakeoffEntity ite)
        {
            // A null list from the database helper leaves the entity's current list in place. An
            // empty list does replace it.
            List<UserDefinedField> uds = mApplicationInstance.TakeoffCore.TakeoffEntityDbHelper.GetUserDefinedProperty(ite.DatabaseID);
            if (uds != null)
            {
                te.UserDefinedList = uds;
            }

            List<CatalogParameter> cps = mApplicationInstance.TakeoffCore.TakeoffEntityDbHelper.GetCatalogParameters(ite.DatabaseID);
            if (cps != null)
            {
                te.CatalogParameters = cps;
            }
        }

        private void SetTakeoffItemPropertyies(ITakeoffItem takeoffItem, InteropTakeoffObject interobj)
        {
            // Items and components both come through here. Components are the only route where the
            // item is not attached to a parent first.
            if ((takeoffItem == null) || (interobj == null)) { return; }

            //Entity Properties
            SetTakeoffEntityProperties(takeoffItem, interobj);

            //Cost Properties
            SetCost(takeoffItem.MaterialCost, interobj.MaterialCost);
            // SetCost skips any slot where either side is null, so one missing cost does not stop
            // the others.
            SetCost(takeoffItem.LaborCost, interobj.LaborCost);
            SetCost(takeoffItem.SubcontractorCost, interobj.SubcontractorCost);
            SetCost(takeoffItem.EquipmentCost, interobj.EquipmentCost);

            //Quantity
            SetQuantity(takeoffItem.Quantity1, interobj.Quantity1);
            SetQuantity(takeoffItem.Quantity2, interobj.Quantity2);

            // Markups of this item's objects copy this color later, in SetTakeoffObjectProperties.
            takeoffItem.Color = interobj.Color;

            SetExtraProperties(takeoffItem, interobj);
            
            //Assignment
            takeoffItem.EmptyByAssignment = interobj.EmtpyByAssignment;
            // Assigned items are rebuilt from the stored ID list. Clearing first means an item
            // reused on reload does not end up with duplicate entries.
            if (takeoffItem.AssignedItem != null)
            {
                takeoffItem.AssignedItem.Clear();
            }

            // Each ID resolves through GetOrCreateItem. An item assigned before its own record
            // loads is created as a registered placeholder, and Create finds and fills it when it
            // reaches that record.
            foreach (int dbid in interobj.AssignedItemList)
            {
                takeoffItem.AssignedItem.Add(GetOrCreateItem(dbid));
            }

            //Item Time
            if (interobj.ItemTime != null)
            {
                takeoffItem.Time.UnitTime = interobj.ItemTime.unitValue;
                takeoffItem.Time.UOM = interobj.ItemTime.UOM;
                takeoffItem.Time.QuantityType = interobj.ItemTime.quantityType;
                // The override is applied only when flagged, so an unflagged record leaves any
                // override already on the item.
                if (interobj.ItemTime.isOverridden)
                {
                    takeoffItem.Time.OverrideValue = interobj.ItemTime.overriddenValue;
                }
            }

            //Dimensions
            SetDimensions(takeoffItem, interobj);

        }

        /// <summary>
        /// Builds a component that links an owner item and a component item, both looked up by
        /// database ID. It returns null if either cannot be found or built.
        /// </summary>
        private ITakeoffItem CreateTakeoffComponent(InteropTakeoffObjectComponent interopComponent)
        {
            if (interopComponent == null) { return null; }

            ITakeoffItem owner = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopComponent.OwnerID) as ITakeoffItem;
            ITakeoffItem comp = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(interopComponent.ComponentID) as ITakeoffItem;

            // A missing component item is created as a nameless placeholder of the matching kind
            // and registered under its ID, so its own record later fills it. A component type
            // outside the four measured kinds leaves comp null.
            if (comp == null)
            {
                if (interopComponent.ComponentType == eEntityType.EntityType_TAKEOFF_OBJECT_COUNT)
                {
                    comp = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Count, string.Empty);
                }
                else if (interopComponent.ComponentType == eEntityType.EntityType_TAKEOFF_OBJECT_LINEAR)
                {
                    comp = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Linear, string.Empty);
                }
                else if (interopComponent.ComponentType == eEntityType.EntityType_TAKEOFF_OBJECT_AREA)
                {
                    comp = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Area, string.Empty);
                }
                else if(interopComponent.ComponentType == eEntityType.EntityType_TAKEOFF_OBJECT_VOLUME)
                {
                    comp = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Volume, string.Empty);
                }
                if (comp != null)
                {
                    comp.DatabaseID = interopComponent.ComponentID;
                    mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.SetTakeoffEntityByID(comp);
                }
            }
            // The owner is never created here. If it has not been loaded yet, the component is
            // dropped.
            if ((comp != null) && (owner != null))
            {
                ITakeoffComponent ret = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.CreateComponent(owner, comp);

                if (ret != null)
                {
                    ret.EntityHelper = new TakeoffComponentHelper(mApplicationInstance);
                    // The owner's assembly is made on its first component and reused afterwards,
                    // so all of one owner's components share it.
                    if (owner.Assembly == null)
                    {
                        ITakeoffAssembly assembly = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.CreateAssembly();
                        owner.Assembly = assembly;
                    }
                    owner.Assembly.AddComponent(ret);
                    return ret;
                }

            }

            return null;
        }

        private void SetTakeoffObjectProperties(ITakeoffObject takeoffObject, InteropTakeoffInstance interInstance, ITakeoffEntity parent)
        {
            if ((takeoffObject == null) || (interInstance == null)) { return; }

            // The shared entity fields go first, so the raw-property step below sees the
            // already-set auto-takeoff data when it reads IsAutoTakeoff.
            SetTakeoffEntityProperties(takeoffObject, interInstance);

            SetRawTakeoffObjectProperties(takeoffObject, interInstance);

            SetQuantity(takeoffObject.Quantity1, interInstance.Quantity1);
            SetQuantity(takeoffObject.Quantity2, interInstance.Quantity2);

            SetDimensions(takeoffObject, interInstance);

            //Set the Quantity Formula Properties, If they are the Formula Objects
            IEntityHelper helper = takeoffObject.EntityHelper;
            if (helper != null)
            {
                helper.SetFormulaObjectProperties(takeoffObject, takeoffObject.Quantity1.Formula, takeoffObject.Quantity2.Formula);
            }

            #region Set the Markups
            //Need a takeoff item parent because we need to set the parent's properties to newly created markups
            ITakeoffItem ti = parent as ITakeoffItem;
            // Objects whose parent is not an item get no markups at all, because the method
            // returns before the markup loop.
            if (ti == null) { return; }

            // Null unless the parent is an area item. Only then is the hatch copied onto the
            // markups.
            IAreaTakeoffItem ati = ti as IAreaTakeoffItem;
            foreach (InteropInstanceMarkup item in interInstance.Markup)
            {

                //Load all the instance markup
                Markup mk = mTakeoffCore.TakeoffInstanceEditor.CreateMarkup(takeoffObject,
                                                                           GetHref(item.SectionHREF),
                                                                           item.NodeID,
                                                                           item.DWFObjectID);
                // A markup the editor cannot create is skipped, and the remaining markups still
                // load.
                if (mk == null) { continue; }

                mk.DataBaseId = item.DatabaseID;
                // Lock and visibility are copied from the object before the markup is added, so a
                // hidden object's markups start hidden.
                mk.IsAutoTakeoff = takeoffObject.IsAutoTakeoff;

                //Take off items are visible after binding,Reason:when Markup items are added when Object/item visiblity is false it wont get reflected
                //Fix: Assigning Object/item visiblity by order of load mark ups
                mk.Property.Locked = takeoffObject.Locked;
                mk.Property.Visible = takeoffObject.Visible;
                if (parent != null)
                {
                    //Properties
                    mk.Property.Color = ti.Color.ToArgb();
                    // An empty LineWeight gives width 0. An unparsable or out-of-range value also
                    // leaves 0, because both parse exceptions are caught and the default stays.
                    // For example "2.5" gives 2.5, parsed with the current culture.
                    if (string.IsNullOrEmpty(item.LineWeight))
                    {
                        mk.Property.LineWidth = 0;
                    }
                    else
                    {
                        double LineWidth = 0.0;
                        try
                        {
                            LineWidth = double.Parse(item.LineWeight);
                        }
                        catch (FormatException)
                        {
                        }
                        catch (OverflowException)
                        {
                        }
                        mk.Property.LineWidth = LineWidth;
                    }
                    mk.Property.SymbolType = ti.Symbol;
                    mk.Property.SymbolSize = ti.SymbolSize;
                    if (ati != null)
                    {
                        if (mk.Property.Hatch == null)
                        {
                            mk.Property.Hatch = new TakeoffHatch();
                        }
                        // The hatch of the parent area item was built in CreateAreaTakeoffItem, so
                        // its data, angle and scale are copied as loaded.
                        mk.Property.Hatch.Data = ati.Hatch.Data;
                        mk.Property.Hatch.Angle = ati.Hatch.Angle;
                        mk.Property.Hatch.Scale = ati.Hatch.Scale;
                    }
                    #region Set Label Properties
                    // A conversion error stops the remaining label fields but keeps the ones
                    // already set. The markup is still added afterwards.
                    try
                    {
                        string formatValue = string.Empty;
                        bool isOldFormat = false;
                        if (GetFormatValue(item.TextColor, ref formatValue, ref isOldFormat))
                        {
                            // Each GetFormatValue call resets isOldFormat, but only the color
                            // reads it.
                            mk.LabelData.Color = (int)Convert.ToInt64(formatValue);
                            if (isOldFormat)
                            {
                                long tmp = mk.LabelData.Color;
                                // Old-format colors are rotated right by one byte within 32 bits:
                                // the low byte moves to the top and the rest shift down. For
                                // example 0x11223344 becomes 0x44112233.
                                mk.LabelData.Color = (int)(((tmp >> 8) & 0X00FFFFFF) | ((tmp << 24) & 0XFF000000));
                            }
                        }
                        if (GetFormatValue(item.FontSize, ref formatValue, ref isOldFormat))
                        {
                            // Font size, position and style ignore the old-format flag and take
                            // whichever part GetFormatValue picks.
                            mk.LabelData.FontSize = Convert.ToInt32(formatValue);
                        }
                        if (GetFormatValue(item.LabelPosition, ref formatValue, ref isOldFormat))
                        {
                            mk.LabelData.Position = (eLabelPositionType)(Convert.ToInt32(formatValue));
                        }
                        if (GetFormatValue(item.LabelStyle, ref formatValue, ref isOldFormat))
                        {
                            mk.LabelData.Style = (LabelStyle)(Convert.ToInt32(formatValue));
                        }
                    }
                    catch (Exception )
                    {
                    }
                    #endregion Set Label Properties
                }
                // Every markup that was created is added, whether or not the label fields were
                // set.
                mTakeoffCore.TakeoffInstanceEditor.AddMarkup(takeoffObject, mk);
            }
            #endregion
        }

        /// <summary>
        /// Gets the value from markup format string
        /// </summary>
        bool GetFormatValue(string strFormat, ref string val, ref bool oldVersion)
        {
            // The outputs are reset first, so a false return leaves an empty value and a cleared
            // flag rather than the previous call's results.
            oldVersion = false;
            val = string.Empty;
            if (string.IsNullOrEmpty(strFormat))
            {
                return false;
            }
            // Empty parts are dropped. "|5" is one part, giving "5" with the flag clear. "a|5" has
            // two parts, giving the second part "5" with the old-format flag set, and three or
            // more parts still take the second. A string made only of separators yields no parts
            // and returns false.
            string[] values = strFormat.Split(new string[] {FORMAT_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
            if (values.Length == 1)
            {
                val = values[0];
                return true;
            }
            else if (values.Length >= 2)
            {
                val = values[1];
                oldVersion = true;
                return true;
            }
            return false;
        }

        private void SetTakeoffItemCalculationProperties()
        {

        }

        private void SetRawTakeoffObjectProperties(ITakeoffObject takeoffObject, InteropTakeoffInstance interInstance)
        {
            // Copies raw fields from the instance record. Unlike the builders, it has no null
            // checks, so callers must pass non-null arguments, as SetTakeoffObjectProperties does.
            takeoffObject.Guid = interInstance.GUID;
            takeoffObject.Complexity = interInstance.Complexity;

            takeoffObject.MapLength = interInstance.MapLength;
            takeoffObject.MapArea = interInstance.MapArea;
            takeoffObject.MapVolume = interInstance.MapVolume;
            takeoffObject.MapHeight = interInstance.MapHeight;
            takeoffObject.MapThickness = interInstance.MapThickness;
            // Only the perimeter mapping gets a fallback. When it is empty, auto-takeoff objects
            // get the undefined-mapping marker and others get the no-value resource string. The
            // other mappings are copied even when empty.
            takeoffObject.MapPerimeter = string.IsNullOrEmpty(interInstance.MapPerimeter) ? (takeoffObject.IsAutoTakeoff) ? UndefinedMapping.Mapping : Properties.Resources.STR_NOVALUE : interInstance.MapPerimeter;

            // The history is copied into the object's existing history instead of assigning a new
            // instance to the property.
            takeoffObject.AssignmentHistory.CopyFrom(new AssignmentHistory(interInstance.AssignHistory));
        }

        private void SetCost(ICost destCost, Autodesk.Takeoff.DbService.Cost sourCost)
        {
            if ((destCost == null) || (sourCost == null)) { return; }
           
            destCost.UnitCost = sourCost.unitCost;
            destCost.QuantityType = sourCost.quantityType;
            // The override is copied only when flagged. Otherwise any override already on the
            // destination stays.
            if (sourCost.isOverridden)
            {
                destCost.OverrideValue = sourCost.overriddenCost;
            }
        }

        private void SetQuantity(IQuantity destQty, Autodesk.Takeoff.DbService.Quantity sourQty)
        {
            if ((destQty == null) || (sourQty == null)) { return; }
            destQty.UOM = sourQty.quantityUOM;
            // The unit type goes through UpdateUnitType rather than a setter. The default formula
            // always comes from the stored original, and the overridden formula is copied only
            // when flagged.
            destQty.UpdateUnitType(sourQty.unitType);
            destQty.DefaultFormula = sourQty.originalFormula;
            if (sourQty.isOverridden)
            {
                destQty.OveriddenFormula = sourQty.overriddenFormula;
            }
        }

        private void SetDimensions(ITakeoffEntity entity, InteropTakeoffEntity interEntity)
        {
            if ((entity == null) || (interEntity == null)) { return; }

            // Visits every value type and acts only on those for which the record holds a non-null
            // dimension. The entity gets a value of that type, a parent item is given one if it
            // lacks it, and then unit, original value and override are copied.
            foreach (TakeoffValueType type in System.Enum.GetValues(typeof(TakeoffValueType)))
            {
                Dimension dim = null;
                if (interEntity.Dimensions.TryGetValue(type, out dim))
                {
                    if (dim == null) { continue; }
                    IOverridableValue value = entity.GetValue(type);
                    // A missing value is created through the factory and set on the entity. If the
                    // factory gives null for this type, nothing is set.
                    if (value == null)
                    {
                       
                            value = ValueFactory.CreateValue(type);
                            if (value != null)
                            {
                                entity.SetValue(type, value);
                            }
                        
                    }
                    // A parent item that lacks this type gets a new value carrying only this
                    // dimension's unit. An existing parent value is left untouched.
                    if (entity.Parent != null && entity.Parent is ITakeoffItem)
                    {
                        ITakeoffItem ti = entity.Parent as ITakeoffItem;
                        IOverridableValue parentValue = ti.GetValue(type);
                        if (parentValue == null)
                        {
                            parentValue = ValueFactory.CreateValue(type);
                            if (parentValue != null)
                            {
                                parentValue.UOM = dim.valueUOM;
                                ti.SetValue(type, parentValue);
                            }
                        }
                    }
                    // Skipped when the factory could not create a value for this type. Otherwise
                    // the override is applied only when the dimension is flagged.
                    if (value != null)
                    {
                        value.UOM = dim.valueUOM;
                        value.OriginalValue = dim.originalValue;
                        if (dim.isOverridden)
                        {
                            value.OverrideValue = dim.overriddenValue;
                        }

                    }
                }
            }
        }

        #region Helper Functions
        /// <summary>
        /// Takes the kind from a caller-supplied type. Only the four measured kinds create a
        /// placeholder, and any other type with no registered item returns null.
        /// </summary>
        private ITakeoffItem GetOrCreateItem(int databaseID, eEntityType type)
        {
            ITakeoffItem ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(databaseID) as ITakeoffItem;

            if (ti == null)
            {
                if (type == eEntityType.EntityType_TAKEOFF_OBJECT_COUNT)
                {
                    ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Count, string.Empty);
                }
                else if (type == eEntityType.EntityType_TAKEOFF_OBJECT_LINEAR)
                {
                    ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Linear, string.Empty);
                }
                else if (type == eEntityType.EntityType_TAKEOFF_OBJECT_AREA)
                {
                    ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Area, string.Empty);
                }
                else if (type == eEntityType.EntityType_TAKEOFF_OBJECT_VOLUME)
                {
                    ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, TakeoffEntityType.Volume, string.Empty);
                }

                // The placeholder is registered at once, so a later record with this database ID
                // reuses it instead of building another.
                if (ti != null)
                {
                    ti.DatabaseID = databaseID;
                    mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.SetTakeoffEntityByID(ti);
                }
            }
            return ti;
        }

        /// <summary>
        /// Asks the database for the entity's kind, so any kind the builder supports can become a
        /// placeholder. The placeholder has an empty name until its own record fills it.
        /// </summary>
        private ITakeoffItem GetOrCreateItem(int databaseID)
        {
            ITakeoffItem ti = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(databaseID) as ITakeoffItem;

            if (ti == null)
            {
                TakeoffEntityType type = NativeEntityInterface.GetEntityTypeFromEntityID(mTakeoffCore.TakeoffInstance.ActiveProject.ActiveDbConnection, databaseID);
                ti = TakeoffEntityBuilder.CreateTakeoffItem(mApplicationInstance, type, string.Empty);

                if (ti != null)
                {
                    ti.DatabaseID = databaseID;
                    mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.SetTakeoffEntityByID(ti);
                }
            }
            return ti;
        }

        /// <summary>
        /// Compare the href paths and return unique string
        /// </summary>
        private string GetHref(string href)
        {
            string uniqueHref;
            // For an href already seen, returns the stored equal string, so repeated hrefs across
            // markups share one string instance. A new href is stored and returned as given.
            if (mHrefList.Contains(href))
            {
                foreach (string hr in mHrefList)
                {
                    if (hr == href)
                    {
                        uniqueHref = hr;
                        return uniqueHref;
                    }
                }
            }
            mHrefList.Add(href);
            return href;

        }
        #endregion
    }
}
