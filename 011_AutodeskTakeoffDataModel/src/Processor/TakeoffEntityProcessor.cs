using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.UncategorizedEntity;
using Autodesk.Takeoff.DataModel.Properties;

using at = Autodesk.Takeoff.Common;
using ati = Autodesk.Takeoff.Common.Interfaces;
using atid = Autodesk.Takeoff.Common.Interfaces.Data;
using ate = Autodesk.Takeoff.DataModel.Entities;
using atue = Autodesk.Takeoff.DataModel.UncategorizedEntity;
using atp = Autodesk.Takeoff.DataModel.Properties;
using Autodesk.Takeoff.Utilities.Common;


namespace Autodesk.Takeoff.DataModel.Processor
{
    /// <summary>
    /// Tool set of the ITakeoffEntity
    /// </summary>
    public class TakeoffEntityProcessor : ati.ITakeoffEntityProcessor
    {
        private ati.ITakeoffRoot mRootEntity;
        private ati.ITakeoffInstance mApplicationInstance;
        /// <summary>
        /// The key is the item a component refers to, and the value holds that item's components,
        /// one per owning item.
        /// </summary>
        private IDictionary<ati.ITakeoffItem, IList<ati.ITakeoffComponent>> mComponentDictionary;
        /// <summary>
        /// Keyed by database key and seeded with the root; entities with negative keys are never
        /// added.
        /// </summary>
        private IDictionary<int, ati.ITakeoffEntity> mEntityDictionary;
        private ati.IUncategorizedEntityManager mUncategorizedEntityManager;

        private FastList<string> mAllID = new FastList<string>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public TakeoffEntityProcessor( ati.ITakeoffInstance takeoffInstance )
        {
            mApplicationInstance = takeoffInstance;
            mUncategorizedEntityManager = new UncategorizedEntityManager(mApplicationInstance);

            //Create the root entity.
            mRootEntity = new TakeoffRoot();
            mComponentDictionary = new Dictionary<ati.ITakeoffItem, IList<ati.ITakeoffComponent>>();
            mEntityDictionary = new Dictionary<int, ati.ITakeoffEntity>();
            mEntityDictionary.Add(((ati.ITakeoffEntity)mRootEntity).DatabaseID, (ati.ITakeoffEntity)mRootEntity);
        }

        /// <summary>
        /// Creates a component.
        /// </summary>
        /// <param name="owner">
        /// The Assemly owner of this component.
        /// </param>
        /// <param name="referenceItem">
        /// The referance item for this component.
        /// </param>
        /// <returns>
        /// The created component.
        /// </returns>
        public ati.ITakeoffComponent CreateComponent(ati.ITakeoffItem owner, ati.ITakeoffItem referenceItem)
        {
            // An item cannot reference itself, and an item that already has components cannot
            // become a component, which keeps assemblies one level deep.
            if (owner == referenceItem || !CanAsComponent(referenceItem))
            {
                return null;
            }

            //Create the component.
            ati.ITakeoffComponent component = TakeoffEntityFactory.CreateComponent(owner, referenceItem);

            //Append this component to the owner's entity.
            if (component != null)
            {
                IInternalTakeoffEntity entity = component as IInternalTakeoffEntity;
                if (entity != null)
                {
                    entity.SetParent(owner);
                }

                // The new component is registered under its referenced item so GetCompnents and
                // GetComponent can find it later.
                FillTakeoffComponentMap(component);
            }

            return component;
        }

        /// <summary>
        /// Removes a component.
        /// </summary>
        /// <param name="owner">
        /// The owner of the component.
        /// </param>
        /// <param name="component">
        /// The component to remove.
        /// </param>
        /// <returns>
        /// Whether or not the operation succeeded.
        /// </returns>
        public bool RemoveComponent(ati.ITakeoffItem owner, ati.ITakeoffComponent component)
        {
            if (owner == null || component == null)
                return false;

            // The map is only updated when the assembly really removed the component; if the
            // assembly refuses, the map and the assembly stay in step and false is returned.
            if (owner.Assembly != null
                && owner.Assembly.RemoveComponent(component))
            {
                IList<ati.ITakeoffComponent> components = null;
                // The component map is keyed by the referenced item, not by the owner, so the list
                // found here holds every component that points to that item, one per owning
                // assembly.
                if (mComponentDictionary.TryGetValue(component.Reference, out components))
                {
                    // At most one component per owner is kept in a list (FillTakeoffComponentMap
                    // enforces this), so the first match is the only one and returning right after
                    // Remove keeps the foreach from touching the changed list.
                    foreach (ati.ITakeoffComponent item in components)
                    {
                        if (item.Owner != null
                            && item.Owner == owner)
                        {
                            components.Remove(item);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes a component from TakeoffComponent maps.
        /// </summary>
        /// <param name="owner">
        /// The owner of the component.
        /// </param>
        /// <param name="component">
        /// The component to remove.
        /// </param>
        /// <returns>
        /// Whether or not the operation succeeded.
        /// </returns>
        public bool RemoveComponentFromMap(ati.ITakeoffItem owner, ati.ITakeoffComponent component)
        {
            if (owner == null || component == null)
                return false;

            // Unlike RemoveComponent, the assembly is left untouched; only the map entry is
            // dropped, so the caller is responsible for the assembly side.
            if (owner.Assembly != null)
            {
                IList<ati.ITakeoffComponent> components = null;
                if (mComponentDictionary.TryGetValue(component.Reference, out components))
                {
                    foreach (ati.ITakeoffComponent item in components)
                    {
                        if (item.Owner != null
                            && item.Owner == owner)
                        {
                            components.Remove(item);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates an assembly.
        /// </summary>
        /// <returns>
        /// The created assembly.
        /// </returns>
        public ati.ITakeoffAssembly CreateAssembly()
        {
            return TakeoffEntityFactory.CreateAssembly();
        }

        /// <summary>
        /// Gets an ITakeoffEntity by identifier.
        /// </summary>
        /// <param name="id">
        /// The unique identifier for the entity.
        /// </param>
        /// <returns>
        /// The entity if the identifier exists; otherwise, it returns null.
        /// </returns>
        public ati.ITakeoffEntity GetEntityByID(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;

            return GetEntityByID(RootEntity, id);
        }

        /// <summary>
        /// Gets the root entity.
        /// </summary>
        public ati.ITakeoffRoot RootEntity
        {
            get { return mRootEntity; }
        }

        /// <summary>
        /// Get the entity under the specified path.
        /// </summary>
        /// <param name="pathFromRoot">
        /// The path from the root entity.
        /// The name is used to finding an entity.
        /// </param>
        /// <returns>
        /// The entity if found; otherwise, Null is returned.
        /// </returns>
        public ati.ITakeoffEntity GetEntityByPath(string pathFromRoot)
        {
            if (string.IsNullOrEmpty(pathFromRoot))
                return null;

            // The path is split on backslashes and matched by name one level at a time from the
            // root's children; the root's own name is not part of the path.
            string[] pathArray = pathFromRoot.Split('\\');
            Queue<string> pathQueue = new Queue<string>();
            foreach(string item in pathArray)
            {
                pathQueue.Enqueue(item);
            }

            return GetEntityByPath(pathQueue, RootEntity);
        }

        /// <summary>
        /// Adds an entity to the runtime.
        /// </summary>
        /// <param name="parent">
        /// The parent of the new entity.
        /// </param>
        /// <param name="newEntity">
        /// The new entity.
        /// </param>
        /// <returns>
        /// Whether or not the operation succeeded.
        /// </returns>
        public bool AddEntity(ati.ITakeoffEntity parent, ati.ITakeoffEntity newEntity)
        {
            if (newEntity == null)
            {
                return false;
            }
            if (parent == null)
            {
                parent = RootEntity;
            }

            IInternalTakeoffEntity entity = parent as IInternalTakeoffEntity;
            if (entity != null && entity.AppendChild(newEntity))
            {
                // Entities with a negative database key are attached to the tree but left out of
                // both the key map and the ID list.
                if (newEntity.DatabaseID >= 0)
                {
                    mEntityDictionary[newEntity.DatabaseID] = newEntity;
                    // IDs are kept unique in the list, so re-adding an entity with a known ID does
                    // not duplicate it.
                    if (!mAllID.Contains(newEntity.ID))
                    {
                        mAllID.Add(newEntity.ID);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets all ID.
        /// </summary>
        public ICollection<string> AllID
        {
            get
            {
                return mAllID.ToIList();
            }
        }

        /// <summary>
        /// Removes entities and all their children.
        /// </summary>
        /// <param name="entities">
        /// The entities to remove.
        /// </param>
        public void RemoveEntity(ICollection<ati.ITakeoffEntity> entities)
        {
            if (entities == null)
                return;

            foreach (ati.ITakeoffEntity entity in entities)
            {
                RemoveEntity(entity);
            }
        }

        /// <summary>
        /// Removes an entity and all its children.
        /// </summary>
        /// <param name="entity">
        /// The entity to remove.
        /// </param>
        public void RemoveEntity(ati.ITakeoffEntity entity)
        {
            if (entity == null)
                return;

            ati.ITakeoffEntity parent = entity.Parent;
            IInternalTakeoffEntity parentEntity = parent as IInternalTakeoffEntity;
            if (parent != null 
                && parent.ContainsChild(entity)
                && parentEntity != null)
            {
                parentEntity.RemoveChild(entity);
            }

            RemoveEntityInMap(entity);
        }

        /// <summary>
        /// Moves an entity to a new parent.
        /// </summary>
        /// <param name="movedEntity">
        /// The entity to move.
        /// </param>
        /// <param name="newParent">
        /// The new parent.
        /// </param>
        public void MoveEntity(ati.ITakeoffEntity movedEntity, ati.ITakeoffEntity newParent)
        {
            // Neither the key map nor the ID list changes on a move, because the entity keeps its
            // identity and only its place in the tree changes.
            ati.ITakeoffEntity parent = movedEntity.Parent;
            IInternalTakeoffEntity parentEntity = parent as IInternalTakeoffEntity;
            if (parent != null
                && parent.ContainsChild(movedEntity)
                && parentEntity != null)
            {
                //Remove the entity from old parent.
                parentEntity.RemoveChild(movedEntity);
            }
            //Append to new parent.
            IInternalTakeoffEntity newParentEntity = newParent as IInternalTakeoffEntity;
            // If the new parent cannot hold children, the entity has already been taken from its
            // old parent and is left with no parent in the tree.
            if (newParentEntity != null)
            {
                newParentEntity.AppendChild(movedEntity);
            }
        }

        /// <summary>
        /// Removes all entities.
        /// </summary>
        public void RemoveAll()
        {
            // The maps are cleared along with the tree; the root itself stays in the tree but is
            // no longer in the key map, so GetTakeoffEntity cannot find it after this.
            mEntityDictionary.Clear();
            mAllID.Clear();
            //Delete the root entity's children.
            IInternalTakeoffEntity entity = mRootEntity as IInternalTakeoffEntity;
            entity.RemoveAll();

            mComponentDictionary.Clear();
        }

        /// <summary>
        /// Gets the entity which its children can add the new entity
        /// </summary>
        /// <param name="newEntity">New entity</param>
        /// <returns>Parent entity.</returns>
        public ati.ITakeoffEntity GetParentFoNewEntity(ati.ITakeoffEntity newEntity)
        {
            // Starting from the focused entity, the search climbs through the ancestors until one
            // accepts the child; null is returned if even the root refuses it.
            ati.ITakeoffEntity parent = mApplicationInstance.TakeoffCore.SelectionSet.Focused as ati.ITakeoffEntity;
            if (parent == null)
            {
                parent = mRootEntity;
            }

            bool CanAdd = false;
            do
            {
                CanAdd = parent.CanAddChild(newEntity);
                if (CanAdd)
                {
                    break;
                }

                parent = parent.Parent;
            }
            while (parent != null);

            return parent;
        }

        /// <summary>
        /// Checks whether the new entity has conflicted object name.
        /// </summary>
        /// <param name="newEntity">New entity.</param>
        /// <returns>True if conflict, false otherwise.</returns>
        public bool IsConflict(ati.ITakeoffEntity newEntity)
        {
            if (newEntity == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reset child object's WBS attribute, if child object's current WBS same as otherone conflict, child object will delete the old WBS.
        /// </summary>
        /// <param name="child">Takeoff entity child.</param>
        /// <param name="parentEntity">Target entity has the WBS.</param>
        public void ResetWBSForChild(ati.ITakeoffEntity child, ati.ITakeoffEntity parentEntity)
        {
            if (child == null)
            {
                return;
            }

            if (parentEntity == null)
            {
                parentEntity = RootEntity;
            }

            child.WBS = GetNameForChild(child, parentEntity);
        }

        /// <summary>
        /// Reset child object's name attribute, if child object's current name same as otherone conflict, child object will delete the old name.
        /// </summary>
        /// <param name="child">Takeoff entity child.</param>
        /// <param name="parentEntity">Target entity has the name.</param>
        public void ResetNameForChild(ati.ITakeoffEntity child, ati.ITakeoffEntity parentEntity)
        {
            if (child == null)
            {
                return;
            }

            if (parentEntity == null)
            {
                parentEntity = RootEntity;
            }

            // A nameless group or item gets the default new-group or new-item text before the
            // clash check runs.
            if (string.IsNullOrEmpty(child.WBS))
            {
                if (child is ati.ITakeoffGroup)
                {
                    child.WBS = atp.Resources.STR_NEWGROUP;
                }
                if (child is ati.ITakeoffItem)
                {
                    child.WBS = atp.Resources.STR_NEWITEM;
                }
            }
            child.WBS = GetNameForChild(child.WBS, parentEntity);
        }

        /// <summary>
        /// Get a name for the child entity, if child object's current WBS same as the otherone conflict,
        /// child object will get a hybrid WBS.
        /// Example: "Scope 1" => "Scope 1_2".
        /// </summary>
        /// <param name="entity">Takeoff entity child.</param>
        /// <param name="parent">Target entity has the WBS.</param>
        /// <returns>New WBS string.</returns>
        private string GetNameForChild(ati.ITakeoffEntity entity, ati.ITakeoffEntity parent)
        {
            if (entity == null || parent == null)
            {
                return null;
            }

            string sourceName = string.Copy(entity.WBS);
            string targetName = sourceName;

            // A measured object takes its name from the parent's name with a numeric suffix,
            // starting at "_1"; for example, a parent "Walls" whose children already use "Walls_1"
            // gives "Walls_2".
            if (entity is TakeoffObject)
            {
                sourceName = parent.WBS;
                targetName = sourceName + "_" + 1.ToString(CultureInfo.CurrentCulture);
            }
            Dictionary<string, bool> nameMaps = new Dictionary<string, bool>();
            int number = 2;

            // Move fastlist names to dictionary.
            foreach (TakeoffEntity item in parent.Children)
            {
                // The entity's own current name is skipped, so renaming an entity to the name it
                // already has is not treated as a clash.
                if (entity == item)
                    continue;

                if (!nameMaps.ContainsKey(item.WBS))
                {
                    nameMaps.Add(item.WBS, true);
                }
            }
            // The suffix counts up from 2 until the name is free; for example, with "Scope 1" and
            // "Scope 1_2" taken, the result is "Scope 1_3".
            while (nameMaps.ContainsKey(targetName) == true)
            {
                targetName = sourceName + "_" + number.ToString(CultureInfo.CurrentCulture);
                number++;
            }
            return targetName;
        }

        /// <summary>
        /// Gets a name hybrid with a exist name, if conflict, it will generate a special name
        /// for the new entity.
        /// Example: "Scope 1" => "Scope 1_2".
        /// </summary>
        /// <param name="sourceName">The new name.</param>
        /// <param name="parent">The parent entity to hybrid the new name to avoid
        /// naming conflict.</param>
        /// <returns>Unconflicted new name.</returns>
        public string GetNameForChild(string sourceName, ati.ITakeoffEntity parent)
        {
            if (sourceName == null || parent == null)
                return sourceName;

            string name = string.Copy(sourceName);
            Dictionary<string, bool> nameMaps = new Dictionary<string, bool>();
            int number = 2;

            // Move fastlist names to dictionary.
            foreach (TakeoffEntity item in parent.Children)
            {
                if (!nameMaps.ContainsKey(item.WBS))
                {
                    nameMaps.Add(item.WBS, true);
                }
            }
            // Here the entity's own name is not excluded, so a child already under this parent
            // with the same name forces a suffix.
            while (nameMaps.ContainsKey(name) == true)
            {
                name = sourceName + "_" + number.ToString(CultureInfo.CurrentCulture);
                number++;
            }
            return name;
        }

        /// <summary>
        /// Gets the components.
        /// </summary>
        /// <param name="referenceItem">
        /// which components' reference should be.
        /// </param>
        public IEnumerable<ati.ITakeoffComponent> GetCompnents(ati.ITakeoffItem referenceItem)
        {
            IList<ati.ITakeoffComponent> components = null;
            if (referenceItem != null && mComponentDictionary.TryGetValue(referenceItem, out components))
            {
                return components;
            }

            return new List<ati.ITakeoffComponent>();
        }

        /// <summary>
        /// Gets a component by owner and refrence.
        /// </summary>
        /// <param name="owner">
        /// Indicating the component's owner.
        /// </param>
        /// <param name="refrence">
        /// The component's refrence.
        /// </param>
        /// <returns></returns>
        public ati.ITakeoffComponent GetComponent(ati.ITakeoffItem owner, ati.ITakeoffItem refrence)
        {
            if (refrence == null)
            {
                return null;
            }

            IList<ati.ITakeoffComponent> components = null;
            if (mComponentDictionary.TryGetValue(refrence, out components))
            {
                foreach (ati.ITakeoffComponent item in components)
                {
                    if (owner == item.Owner)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        public ati.ITakeoffEntity GetTakeoffEntity(int databaseId)
        {
            ati.ITakeoffEntity entity = null;
            if(mEntityDictionary != null)
                mEntityDictionary.TryGetValue(databaseId, out entity);
            return entity;
        }

        /// <summary>
        /// Reset information of the ITakeoffEntity in cache
        /// </summary>
        /// <param name="entity">The updated entity</param>
        public void SetTakeoffEntityByID(ati.ITakeoffEntity entity)
        {
            if (entity == null)
                return;

            if (mEntityDictionary != null)
                mEntityDictionary[entity.DatabaseID] = entity;

            // Unlike AddEntity, the ID is added without checking, so calling this twice for one
            // entity leaves the ID in the list twice.
            mAllID.Add(entity.ID);
        }

        /// <summary>
        /// New and Update the entites and components dictionary
        /// </summary>
        /// <param name="entity">The root entity</param>
        public void FillTakeoffEntityMaps(ati.ITakeoffEntity entity)
        {
            if (entity == null)
                return;

            // A component is only recorded in the component map; it is neither put in the key map
            // nor walked for children.
            ati.ITakeoffComponent component = entity as ati.ITakeoffComponent;
            if (component != null)
            {
                FillTakeoffComponentMap(component);
                return;
            }
            else
            {
                SetTakeoffEntityByID(entity);
                ati.ITakeoffItem item = entity as ati.ITakeoffItem;
                if ((item != null) && (item.Assembly != null))
                {
                    // Components of an item's assembly are registered here as well as through the
                    // child walk below, and FillTakeoffComponentMap ignores the repeat for the
                    // same owner.
                    foreach (ati.ITakeoffComponent componentItem in item.Assembly.Components)
                    {
                        FillTakeoffComponentMap(componentItem);
                    }
                }
            }

            foreach (ati.ITakeoffEntity item in entity.Children)
            {
                FillTakeoffEntityMaps(item);
            }
        }

        /// <summary>
        /// New and Update the components dictionary
        /// </summary>
        /// <param name="component">The TakeoffComponent</param>
        public void FillTakeoffComponentMap(ati.ITakeoffComponent component)
        {
            IList<ati.ITakeoffComponent> mapComponent = null;
            // A second component for the same owner and reference is ignored, so each reference
            // list holds at most one component per owner.
            if (mComponentDictionary.TryGetValue(component.Reference, out mapComponent))
            {
                foreach (ati.ITakeoffComponent item in mapComponent)
                {
                    if (item.Owner != null && (item.Owner == component.Owner))
                    {
                        return;
                    }
                }
                mapComponent.Add(component);
            }
            else
            {
                mapComponent = new List<ati.ITakeoffComponent>();
                mapComponent.Add(component);
                // The first component for a reference creates that reference's list.
                mComponentDictionary[component.Reference] = mapComponent;
            }
        }

        /// <summary>
        /// Indicate whether an item can as component to another one
        /// </summary>
        /// <param name="item">item an takeoff item</param>
        /// <returns>True if the item can as component to another one. False otherwise</returns>
        public bool CanAsComponent(ati.ITakeoffItem item)
        {
            if (item == null)
            {
                return false;
            }

            // Avoid loop reference.
            if ((item.Assembly != null) && (item.Assembly.ComponentCount != 0))
            {
                return false;
            }

            return true;
        }

        public bool CanAddComponent(ati.ITakeoffItem item)
        {
            if (item == null)
            {
                return false;
            }

            IList<ati.ITakeoffComponent> mapComponent = null;
            // An item that is already referenced by some component cannot get an assembly of its
            // own, the counterpart of the check in CanAsComponent.
            if (mComponentDictionary.TryGetValue(item, out mapComponent) && (mapComponent.Count > 0))
            {
                // Here we don't support nested assemblies, so the item can't have both an Assembly and at least one ComponentMap
                // reference at the same time. 
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the TakeoffObject list form the entity.
        /// </summary>
        /// <param name="entity">A TakeoffEntity.</param>
        /// <returns>The TakeoffObject list.</returns>
        public IList<ati.ITakeoffObject> GetTakeoffObjects(ati.ITakeoffEntity entity)
        {
            IList<ati.ITakeoffObject> takeoffObjects = new List<ati.ITakeoffObject>();
            GetTakeoffObjects(entity, takeoffObjects);
            return takeoffObjects;
        }

        /// <summary>
        /// Gets the TakeoffObject list form the entity list.
        /// </summary>
        /// <param name="entities">The TakeoffEntity List.</param>
        /// <returns>The TakeoffObject list.</returns>
        public IList<ati.ITakeoffObject> GetTakeoffObjects(IList<ati.ITakeoffEntity> entities)
        {
            IList<ati.ITakeoffObject> takeoffObjects = new List<ati.ITakeoffObject>();
            foreach (ati.ITakeoffEntity entity in entities)
            {
                GetTakeoffObjects(entity, takeoffObjects);
            }
            return takeoffObjects;
        }

        /// <summary>
        /// Get Timberline data base's path, if Takeoff entity link a Timberline Assembly or component.
        /// </summary>        
        /// <param name="entity">ITakeoffEntity.</param>
        /// <returns>Timberline Data base path.</returns>
        public string GetTimberlineDatabasePath(ati.ITakeoffEntity entity)
        {
            //Only group or Item can linking a PEE.
            if (entity is ati.ITakeoffObject)
            {
                return string.Empty;
            }
            if (entity is ati.ITakeoffItem)
            {
                ati.ITakeoffItem item = entity as ati.ITakeoffItem;
                string templatePath = item.TemplatePath;
                string extension = System.IO.Path.GetExtension(templatePath);
                // The extension test ignores case, so ".pee" and ".Dat" match too; the first match
                // found depth-first wins.
                if (string.Equals(extension, ".PEE", StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(extension, ".DAT", StringComparison.CurrentCultureIgnoreCase))
                {
                    return templatePath;
                }
            }
            if (entity.Children != null)
            {
                foreach (ati.ITakeoffEntity child in entity.Children)
                {
                    string childPath = GetTimberlineDatabasePath(child);

                    if (!string.IsNullOrEmpty(childPath))
                        return childPath;
                }
            }
            return string.Empty;

        }

        /// <summary>
        /// Gets the TakeoffObject list which is hidden or locked form the entity.
        /// </summary>
        /// <param name="entity">A TakeoffEntity.</param>
        /// <returns>The TakeoffObject list.</returns>
        public IList<ati.ITakeoffObject> GetLockedAndHiddenTakeoffObjects(ati.ITakeoffEntity entity)
        {
            IList<ati.ITakeoffObject> takeoffObjects = new List<ati.ITakeoffObject>();
            GetLockedAndHiddenTakeoffObjects(entity, takeoffObjects);
            return takeoffObjects;
        }

        /// <summary>
        /// Get A section result which is contains the takeoff entity
        /// </summary>
        /// <param name="sectionHrefNameDic"></param>
        /// <param name="hrefSelected"></param>
        public void GetViews(ati.ITakeoffEntity takeoffEntity, ref Dictionary<string, string> sectionHrefNameDic, ref string hrefSelected)
        {
            // Now Markups only work on TakeoffObject Entity
            TakeoffObject takeoffObject = takeoffEntity as TakeoffObject;
            // With no markups, the dictionary reference is set to null, so callers must check it
            // before use.
            if (takeoffObject == null || takeoffObject.MarkupInstanceBrokerList.Count == 0)
            {
                sectionHrefNameDic = null;
                hrefSelected = string.Empty;
                return;
            }

            foreach (Markup ms in takeoffObject.MarkupInstanceBrokerList)
            {
                string href = ms.URI;
                string name = mApplicationInstance.TakeoffCore.TakeoffInstanceEditor.GetSectionTitleByHref(href);

                if (!string.IsNullOrEmpty(href) && !string.IsNullOrEmpty(name) && !sectionHrefNameDic.ContainsKey(href))
                {
                    sectionHrefNameDic.Add(href, name);
                }
            }
            string selectHrefName = null;

            // A current section is reported as selected only when this entity has a markup there
            // and that section has a title.
            if (sectionHrefNameDic.ContainsKey(mApplicationInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref))
            {
                selectHrefName = sectionHrefNameDic[mApplicationInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref];
            }
            if (selectHrefName != null && selectHrefName != String.Empty)
            {
                hrefSelected = mApplicationInstance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
            }
            else
            {
                hrefSelected = string.Empty;
            }
        }

        /// <summary>
        ///  Pick Section
        /// </summary>
        /// <param name="sectionHref"></param>
        public void PickView(ati.ITakeoffEntity entity, string sectionHref)
        {
           mApplicationInstance.TakeoffCore.TakeoffInstanceEditor.NavigateAndPick(entity, sectionHref);
        }

        /// <summary>
        /// Check whether the TakeoffRoot children entity visible state is false.
        /// </summary>
        public bool CheckRootEntityVisibleState()
        {
            IEnumerable<ati.ITakeoffEntity> takeoffEntityList = RootEntity.Children;
            if (takeoffEntityList == null)
                return true;

            bool bRet = true;
            CheckChildrenEntityVisibleState(takeoffEntityList, ref bRet);

            return bRet;

        }

        /// <summary>
        /// Check whether the TakeoffRoot children entity locked state is false.
        /// </summary>
        public bool CheckRootEntityLockedState()
        {
            IEnumerable<ati.ITakeoffEntity> takeoffEntityList = RootEntity.Children;
            if (takeoffEntityList == null)
                return true;

            bool bRet = true;
            CheckChildrenEntityLockState(takeoffEntityList, ref bRet);

            return bRet;
        }

        /// <summary>
        /// Get the takeoff entity list by section
        /// </summary>
        /// <param name="href">A section href</param>
        /// <param name="takeoffEntities">A takeoff entity List</param>
        public void GetTakeoffEntitiesFromSections(IList<string> href, ref IList<ati.ITakeoffEntity> takeoffEntities)
        {
            GetSectionEntity(RootEntity, href, ref takeoffEntities);
        }

        /// <summary>
        /// Get the markup list by Section
        /// </summary>
        /// <param name="href">A section href</param>
        /// <returns>The list contains markups of all takeoffobjects.</returns>
        public IList<atid::IMarkup> GetMarkups(string href)
        {
            List<ati.ITakeoffObject> entityList = new List<ati.ITakeoffObject>();
            GetTakeoffObjects(mRootEntity, entityList);

            List<atid::IMarkup> markups = new List<atid::IMarkup>();
            foreach (ati.ITakeoffObject item in entityList)
            {
                IList<Markup> msList = item.MarkupInstanceBrokerList;
                foreach (Markup ms in msList)
                {
                    // Only one markup per object is added, the first one on this section that is
                    // not on a model section.
                    if (!ms.IsOnModelSection && ms.URI == href)
                    {
                        markups.Add(ms);
                        break;
                    }
                }
            }
            return markups;
        }

        /// <summary>
        /// Gets the uncategorized entity manager.
        /// </summary>
        public ati.IUncategorizedEntityManager UncategorizedEntityManager
        {
            get { return mUncategorizedEntityManager; }
        }

        /// <summary>
        /// Checks if this document contains any defined object (object with quantities).
        /// </summary>
        /// <returns>
        /// TRUE if this document contains an defined object.
        /// FALSE if not.
        /// </returns>
        public bool HasDefinedObject()
        {
            return HasObject(mRootEntity, true);
        }

        /// <summary>
        /// Gets all the assigned items in the name space.
        /// </summary>
        /// <returns>All the assigned items.</returns>
        public IList<ati.ITakeoffItem> GetAllAssignedItems()
        {
            IList<ati.ITakeoffItem> items = new List<ati.ITakeoffItem>();

            GetAllAssignedItems(RootEntity, items);

            return items;
        }

        /// <summary>
        /// Checks if there is any non-empty(with quantity) objects in the list the contains a list of
        /// entities, or start with an entity.
        /// </summary>
        /// <param name="entity">The entity to check if it has an object in it.</param>
        /// <returns>True if this list contains one or more non-empty(with quantity) objects.</returns>
        public bool HasObject(ati.ITakeoffEntity entity)
        {
            return HasObject(entity, false);
        }

        private bool HasObject(ati.ITakeoffEntity entity, bool ignoreUndefined)
        {
            if (entity == null)
                return false;

            // When undefined items are ignored, the check also skips the rest of the type tests
            // for items, so an item is searched through its children whatever it is.
            if (ignoreUndefined && entity is ati.ITakeoffItem)
            {
                ati.IUndefinedTakeoffItem undefinedItem = entity as ati.IUndefinedTakeoffItem;
                if (undefinedItem != null)
                    return false;
            }
            else if (entity is ati.ITakeoffObject)
                return true;

            foreach (ati.ITakeoffEntity child in entity.Children)
            {
                if (HasObject(child, ignoreUndefined))
                    return true;
            }
            return false;
        }

        // Find all the assigned item.
        private void GetAllAssignedItems(ati.ITakeoffEntity parent, IList<ati.ITakeoffItem> items)
        {
            if (parent == null)
                return;

            // The walk stops at items, so items nested below another item are never looked at.
            ati.ITakeoffItem item = parent as ati.ITakeoffItem;
            if (item != null)
            {
                if (item.Assigned)
                {
                    items.Add(item);
                }

                return;
            }

            foreach (ati.ITakeoffEntity child in parent.Children)
            {
                GetAllAssignedItems(child, items);
            }
        }

        // Get the entity by queue.
        private ati.ITakeoffEntity GetEntityByPath(Queue<string> pathQueue, ati.ITakeoffEntity parent)
        {
            string name = string.Empty;
           
            if (pathQueue.Count > 0)
            {
               name = pathQueue.Dequeue();
            }
            else
            {
                return null;
            }

            foreach (ati.ITakeoffEntity child in parent.Children)
            {
                // Only the first child with a matching name is followed, so paths through siblings
                // that share a name can miss a deeper match.
                if (child.Name == name)
                {
                    if (pathQueue.Count == 0)
                        return child;
                    return GetEntityByPath(pathQueue, child);
                }
            }
            return null;
        }

        // From specified entity to get the TakeoffObject list (ignored the TakeoffComponent).
        private void GetTakeoffObjects(ati.ITakeoffEntity entity
            , IList<ati.ITakeoffObject> takeoffObjects)
        {
            if (entity == null || takeoffObjects == null)
            {
                return;
            }

            // Components are skipped, so objects reached only through an assembly are not
            // collected.
            if (entity is ati.ITakeoffComponent)
            {
                return;
            }

            ati.ITakeoffRoot root = entity as ati.ITakeoffRoot;
            if (root != null)
            {
                foreach (ati.ITakeoffEntity child in root.Children)
                {
                    GetTakeoffObjects(child, takeoffObjects);
                }
            }

            ati.ITakeoffGroup group = entity as ati.ITakeoffGroup;
            if (group != null)
            {
                foreach (ati.ITakeoffEntity child in group.Children)
                {
                    GetTakeoffObjects(child, takeoffObjects);
                }
            }

            ati.ITakeoffItem item = entity as ati.ITakeoffItem;
            if (item != null)
            {
                // An item's object children are added here, and each child is not walked any
                // further.
                foreach (ati.ITakeoffEntity component in item.Children)
                {
                    ati.ITakeoffObject assemblyComponent = component as ati.ITakeoffObject;
                    if (assemblyComponent != null)
                    {
                        takeoffObjects.Add(assemblyComponent);
                    }
                }
            }

            ati.ITakeoffObject temp = entity as ati.ITakeoffObject;
            if (temp != null)
            {
                takeoffObjects.Add(temp);
            }
        }

        // From specified entity to get the TakeoffObject list which is hidden or locked (ignored the TakeoffComponent).
        private void GetLockedAndHiddenTakeoffObjects(ati.ITakeoffEntity entity
            , IList<ati.ITakeoffObject> takeoffObjects)
        {
            if (entity == null || takeoffObjects == null)
            {
                return;
            }

            if (entity is ati.ITakeoffComponent)
            {
                return;
            }

            ati.ITakeoffRoot root = entity as ati.ITakeoffRoot;
            if (root != null)
            {
                foreach (ati.ITakeoffEntity child in root.Children)
                {
                    GetLockedAndHiddenTakeoffObjects(child, takeoffObjects);
                }
            }

            ati.ITakeoffGroup group = entity as ati.ITakeoffGroup;
            if (group != null)
            {
                foreach (ati.ITakeoffEntity child in group.Children)
                {
                    GetLockedAndHiddenTakeoffObjects(child, takeoffObjects);
                }
            }

            ati.ITakeoffItem item = entity as ati.ITakeoffItem;
            if (item != null)
            {
                foreach (ati.ITakeoffEntity component in item.Children)
                {
                    ati.ITakeoffObject assemblyComponent = component as ati.ITakeoffObject;
                    if (assemblyComponent != null)
                    {
                        if (assemblyComponent.Locked || !assemblyComponent.Visible)
                        {
                            takeoffObjects.Add(assemblyComponent);
                        }
                    }
                }
            }

            ati.ITakeoffObject temp = entity as ati.ITakeoffObject;
            if (temp != null)
            {
                if (temp.Locked || !temp.Visible)
                {
                    takeoffObjects.Add(temp);
                }
            }
        }

        //Distinguish visibile Is false, and show the dialog or not show.
        private void CheckChildrenEntityVisibleState(IEnumerable<ati.ITakeoffEntity> children, ref bool bRet)
        {
            foreach (ati.ITakeoffEntity newEntity in children)
            {

                // The walk stops at the first hidden entity, so the result is true only when every
                // entity under the root is visible.
                if (!newEntity.Visible)
                {
                    bRet = false;

                    break;
                }
                else
                {
                    IEnumerable<ati.ITakeoffEntity> lstEntity = newEntity.Children;

                    if (newEntity != null)
                    {
                        CheckChildrenEntityVisibleState(lstEntity, ref bRet);
                        if (!bRet)
                        {
                            return;
                        }
                    }
                }
            }
        }

        //Distinguish Locked Is false, and show the dialog or not show.
        private void CheckChildrenEntityLockState(IEnumerable<ati.ITakeoffEntity> children, ref bool bRet)
        {

            foreach (ati.ITakeoffEntity newEntity in children)
            {

                // The result is true only when every entity is locked; the first unlocked entity
                // stops the walk and sets false.
                if (!newEntity.Locked)
                {
                    bRet = false;

                    break;
                }
                else
                {
                    IEnumerable<ati.ITakeoffEntity> lstEntity = newEntity.Children;

                    CheckChildrenEntityLockState(lstEntity, ref bRet);
                    if (!bRet)
                    {
                        return;
                    }


                }
            }

        }

        // find the matched markup entity in the root entity
        private void GetSectionEntity(ati.ITakeoffEntity rootEntity, IList<string> href, ref IList<ati.ITakeoffEntity> entities)
        {
            // Only leaf entities are matched against markups, and each leaf is added at most once
            // even when several of its markups match.
            if (rootEntity.Count == 0)
            {
                ati.ITakeoffObject entity = rootEntity as ati.ITakeoffObject;
                if (entity == null)
                    return;

                foreach (Markup ms in entity.MarkupInstanceBrokerList)
                {
                    if (href.Contains(ms.URI))
                    {
                        if (!entities.Contains(rootEntity))
                        {
                            entities.Add(rootEntity);
                        }

                        return;
                    }
                }
            }

            foreach (ati.ITakeoffEntity childEntity in rootEntity.Children)
            {
                GetSectionEntity(childEntity, href, ref entities);
            }

            return;
        }

        //Iterates all the entities to find the takeoff entity with the specified identifier.
        private ati.ITakeoffEntity GetEntityByID(ati.ITakeoffEntity entity, string id)
        {
            if (entity == null)
                return null;

            // This is a full depth-first walk of the tree, not a lookup in the key map, so its
            // cost grows with the size of the tree.
            if (entity.ID == id)
                return entity;

            foreach (ati.ITakeoffEntity child in entity.Children)
            {
                ati.ITakeoffEntity temp = GetEntityByID(child, id);
                if (temp != null)
                    return temp;
            }
            return null;
        }

        // Find the matched entity from the entity tree and remove.
        private void RemoveEntityInMap(ati.ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return;
            }


            // Children are cleared from the maps before the entity itself, so the whole subtree
            // leaves both indexes even though only the top entity is detached from its parent.
            foreach (ati.ITakeoffEntity child in entity.Children)
            {
                RemoveEntityInMap(child);
            }


            // Entries are keyed by database key, so an entity whose key was never added (a
            // negative key is skipped by AddEntity) is simply not found here.
            if (mEntityDictionary.ContainsKey(entity.DatabaseID))
            {
                mEntityDictionary.Remove(entity.DatabaseID);
            }

            if (mAllID.Contains(entity.ID))
            {
                mAllID.Remove(entity.ID);
            }
        
            ati.ITakeoffItem item = entity as ati.ITakeoffItem;
            if (item == null)
            {
                return;
            }

            IList<ati.ITakeoffComponent> mapComponent = null;
            if (mComponentDictionary.TryGetValue(item, out mapComponent))
            {
                foreach (ati.ITakeoffComponent component in mapComponent)
                {
                    if (component.Owner != null && component.Owner.Assembly != null)
                    {
                        component.Owner.Assembly.RemoveComponent(component);
                    }

                }
            }
            // The map entry is dropped even when no list was found; the loop above removed each
            // component from its owner's assembly but left the list itself in place, so this
            // removal is what clears it.
            mComponentDictionary.Remove(item);
            // An item being removed may also own an assembly, so its own components must be pulled
            // out of the reference lists they sit in, keyed by the item each one points to.
            if (item.Assembly != null)
            {
                foreach (ati.ITakeoffComponent component in item.Assembly.Components)
                {
                    IList<ati.ITakeoffComponent> mapComponent2 = null;
                    if (mComponentDictionary.TryGetValue(component.Reference, out mapComponent2) && mapComponent2.Contains(component))
                    {
                        mapComponent2.Remove(component);
                    }
                }
            }
        }
    }
}
