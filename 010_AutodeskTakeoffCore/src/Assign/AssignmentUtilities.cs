using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Assign
{
	/// <summary>
	/// Static helpers only; the private constructor keeps it from being instantiated.
	/// </summary>
	internal class AssignmentUtilities
	{
		private AssignmentUtilities()
		{
		}

		/// <summary>
		/// Check if there is any catalog item assigned to the entity.
		/// </summary>
		/// <param name="entity"></param>
		/// <returns>true if there is any catalog item assigned to the entity; otherwise, return false.</returns>
		internal static bool HasAssignedCatalogItem(ITakeoffEntity entity)
		{
			// Null and takeoff objects always give false; an item reports its own Assigned flag; a
			// group is true if any descendant item is assigned, stopping at the first one found.
			bool hasAssignedCatalog = false;

			if (null == entity || entity is ITakeoffObject){
				return hasAssignedCatalog;
			}

			ITakeoffItem takeoffItem = entity as ITakeoffItem;
			if (null != takeoffItem)
			{
				if (takeoffItem.Assigned)
				{
					hasAssignedCatalog = true;
					return hasAssignedCatalog;
				}

				return hasAssignedCatalog;
			}
			
			if (entity is ITakeoffGroup)
			{
				foreach (ITakeoffEntity childEntity in entity.Children)
				{
					hasAssignedCatalog = HasAssignedCatalogItem(childEntity);
					if (hasAssignedCatalog){
						return hasAssignedCatalog;
					}
				}
			}

			return hasAssignedCatalog;
		}
	}
}
