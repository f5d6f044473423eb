/*
 * Declares the shared contract for nodes of the takeoff tree: name, WBS and type, cost and time
 * totals, overridable values keyed by value type, two quantities, UI flags, and tree navigation
 * through Parent, Children and sibling links. Entities also expose instance properties of their
 * takeoff objects, either across all sections or limited to one href, plus cloning and database
 * persistence. ITakeoffItem and ITakeoffObject extend it directly, and ITakeoffComponent extends
 * it through ITakeoffItem.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffEntity
    {
        /// <summary>
        /// The wbs string for this entity.
        /// </summary>
        String WBS{ get; set; }

        string Name { get; set;}

        TakeoffEntityType Type { get; set;}

        string Description { get; set; }

        LastModifiedTime LastModifiedTime { get; set;}

        string Remarks { get; set; }

		double MaterialTotalCost { get; set; }

		double LaborTotalCost { get; set; }

		double SubcontractorTotalCost { get; set; }

		double EquipmentTotalCost { get; set; }

        double TotalTime { get; set; }

		double TotalCost { get; set; }

        IList<UserDefinedField> UserDefinedList { get; set; }

        IList<CatalogParameter> CatalogParameters { get; set; }

		/// <summary>
		/// GetValue and SetValue form a store of overridable values keyed by TakeoffValueType;
		/// ITakeoffItem adds a separate base-dimension store that uses the same key type.
		/// </summary>
		IOverridableValue GetValue(TakeoffValueType type);

		void SetValue(TakeoffValueType type, IOverridableValue value);

        IQuantity Quantity1 { get; }

        IQuantity Quantity2 { get; }

        int DatabaseID { get; set; }

        bool Selected { get; set; }

        bool Locked { get; set; }

        bool Visible { get; set; }

        bool Expanded { get; set; }

        bool Filtered { get; set; }

        bool IsAutoTakeoff { get;}

		bool IsModelTakeoff { get;}

		EntitySource Source { get; set;}

		// Assembly methods
		bool IsAssembly { get; }

        /// <summary>
        /// Children, Count, GetChild and IndexOf expose one child list both as a sequence and by
        /// position.
        /// </summary>
        IEnumerable<ITakeoffEntity> Children { get; }

        ITakeoffEntity Parent { get; set; }

        ITakeoffEntity PreviousSibling { get; }

        ITakeoffEntity NextSibling { get; }

        ITakeoffEntity PreviousVisibleSibling { get; }

        ITakeoffEntity NextVisibleSibling { get; }

        int Count { get; }

        int IndexOf(ITakeoffEntity te);

        ITakeoffEntity GetChild(int index);

        bool ContainsChild(ITakeoffEntity te);

        bool IsAncestorOf(ITakeoffEntity entity);

		/// <summary>
		/// Determine whether the child element can be added under current entity
		/// </summary>
		/// <param name="child"></param>
		/// <returns></returns>
		bool CanAddChild(ITakeoffEntity child);

        /// <summary>
        /// Determine whether the child element can be added under current entity by its type.
        /// </summary>
        /// <param name="childLevel"></param>
        /// <param name="childType"></param>
        /// <returns></returns>
        bool CanAddChild(TakeoffEntityLevel childLevel , TakeoffEntityType childType, bool isAutoTakeoff);

        IEnumerable<ITakeoffEntity> GetVisibleChildren();

        /// <summary>
		/// set & get objectproperties for this item
		/// </summary>
        IList<string> GetAllObjectPropertyNames();
        /// <summary>
        /// Each object-property query comes in two forms, one across every section and one limited
        /// to a section href; the mapped forms group the properties per ITakeoffObject.
        /// </summary>
        ICollection<InstanceDwfProperty> GetAllObjectProperties();
        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties();
        IList<string> GetAllObjectPropertyNames(string href);
        ICollection<InstanceDwfProperty> GetAllObjectProperties(string href);
        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(string href);
        
        /// <summary>
        /// The flag defaults to true when Clone is called with no argument.
        /// </summary>
        ITakeoffEntity Clone(bool bCloneObjects = true);

        String NameOfType { get; }

        string TemplatePath { get; set; }

        /// <summary>
        /// ITakeoffEntityProcessor.GetEntityByPath takes a string parameter named pathFromRoot,
        /// matching this property.
        /// </summary>
        string PathFromRoot { get; }

        string PathFromRootWithWBS { get; }

        /// <summary>Path of autotakeoff tool in FDPRO settings tree.</summary>
        string AutoTakeoffPath { get; set; }

        bool FromTemplate { get; }

        /// <summary>
        /// ID is a string identifier separate from the integer DatabaseID; ITakeoffEntityProcessor
        /// looks entities up by either one, through GetEntityByID and GetTakeoffEntity.
        /// </summary>
        string ID { get; set; }

        IEntityHelper EntityHelper { get; set; }

        string ToString(EntityNameStyle entityNameStyle);

        void CopyPropertyFrom(ITakeoffEntity sourceEntity);

        /// <summary>
        /// Each persistence call reports its outcome as a bool; ITakeoffEntityDBHelper offers
        /// matching operations that take the entity as an argument.
        /// </summary>
        bool StoreInDatabase();

        bool ModifyInDatabase();

        bool DeleteFromDatabase();
    }
}
