/*
 * Declares the in-memory manager of the entity tree under RootEntity: adding, moving and removing
 * entities, creating and removing assembly components, lookups by database id, string id or path,
 * and gathering the takeoff objects, markups and views tied to entities or sections. A child's
 * name and WBS are derived from its parent through ResetNameForChild, ResetWBSForChild and
 * GetNameForChild.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffEntityProcessor
    {
        ITakeoffRoot RootEntity { get;}

		ITakeoffComponent CreateComponent(ITakeoffItem owner, ITakeoffItem item);

		/// <summary>
		/// Both removal calls take the same owner and component pair, so pick the one that matches
		/// what must be removed.
		/// </summary>
		bool RemoveComponent(ITakeoffItem owner, ITakeoffComponent component);

		bool RemoveComponentFromMap( ITakeoffItem owner, ITakeoffComponent component);

		ITakeoffAssembly CreateAssembly();

        void RemoveAll();

        void RemoveEntity(ITakeoffEntity entity);

        void MoveEntity(ITakeoffEntity entity, ITakeoffEntity newParent);

        void RemoveEntity(ICollection<ITakeoffEntity> entities);

        /// <summary>
        /// The bool tells whether newEntity was added under parent; GetParentFoNewEntity offers a
        /// parent to pass when the caller has none.
        /// </summary>
        bool AddEntity(ITakeoffEntity parent, ITakeoffEntity newEntity);

        ITakeoffEntity GetParentFoNewEntity(ITakeoffEntity newEntity);

        void ResetNameForChild(ITakeoffEntity child,ITakeoffEntity parentEntity);

        void ResetWBSForChild(ITakeoffEntity child, ITakeoffEntity parentEntity);

        IUncategorizedEntityManager UncategorizedEntityManager { get; }

        string GetNameForChild(string sourceName, ITakeoffEntity parentEntity);

		IEnumerable<ITakeoffComponent> GetCompnents(ITakeoffItem item);

		ITakeoffComponent GetComponent(ITakeoffItem owner, ITakeoffItem refrence);

		/// <summary>
		/// This takes the integer database id, while GetEntityByID takes the string ID; AllID lists
		/// the string ids.
		/// </summary>
		ITakeoffEntity GetTakeoffEntity(int databaseId);

		void SetTakeoffEntityByID(ITakeoffEntity entity);

		void FillTakeoffEntityMaps(ITakeoffEntity entity);

		void FillTakeoffComponentMap(ITakeoffComponent component);

        /// <summary>
        /// CanAsComponent and CanAddComponent are yes-or-no checks on an item, separate from
        /// CreateComponent.
        /// </summary>
        bool CanAsComponent(ITakeoffItem item);

        bool CanAddComponent(ITakeoffItem item);

        IList<ITakeoffObject> GetTakeoffObjects(ITakeoffEntity entity);

        IList<ITakeoffObject> GetTakeoffObjects(IList<ITakeoffEntity > entities);

        IList<ITakeoffObject> GetLockedAndHiddenTakeoffObjects(ITakeoffEntity entity);

		IList<IMarkup> GetMarkups(string href);

        /// <summary>
        /// Results come back through the two ref parameters: a dictionary of section hrefs to names
        /// and the selected href, both of which the caller must initialise first.
        /// </summary>
        void GetViews(ITakeoffEntity takeoffEntity, ref Dictionary<string, string> sectionHrefNameDic, ref string hrefSelected);

        void PickView(ITakeoffEntity entity, string sectionHref);

        bool CheckRootEntityVisibleState();

        bool CheckRootEntityLockedState();

        // For getting TakeoffEntities.
        void GetTakeoffEntitiesFromSections(IList<string> href, ref IList<ITakeoffEntity> takeoffEntities);

        bool HasDefinedObject();

        bool HasObject(ITakeoffEntity entity);

        ITakeoffEntity GetEntityByPath(string pathFromRoot);

        IList<ITakeoffItem> GetAllAssignedItems();

        ITakeoffEntity GetEntityByID(string id);

        ICollection<string> AllID { get; }

        /// <summary>
        /// IsForTimberline
        /// </summary>
        /// <param name="entity"></param>
        /// <returns>databasePath string, such as "X:\\Project\\TakeOffDB\\Project.f2k" "</returns>
        string GetTimberlineDatabasePath(ITakeoffEntity entity);
    }
}
