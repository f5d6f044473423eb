using System;
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
	/// <summary>
	/// Use this class to track data that is related to item entities. A typical usage could be
	/// to track property values while linking property definitions between servers.  In this case the
	/// Entity <see cref="IEntity"/> would be the source server property info.  The code could
	/// then track one or more item property values.
	/// You should consider using <see cref="EntityRelationshipManager"/> that allows you to correctly link related 
	/// data that is not dependent on an IEntity object.
	/// </summary>
	/// <typeparam name="T">The class type of the object that you wish to track in this manager</typeparam>
	/// <remarks>
	/// Disable browsering on this object, it was designed for internal use only.
	/// Also the generic pattern makes it difficult to document the general types.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class LinkIndependentEntityRelationshipManager<T>
	{
		/// <summary>
		/// Adds an IEntity along with a related object to the manager.
		/// As needed you can track more than one related object.
		/// </summary>
		/// <param name="entity">The IEntity data...basically the link information is removed</param>
		/// <param name="relatedObject">The data related to the given IEntity object</param>
		public void Add(IEntity entity, T relatedObject)
		{
			// Entities are keyed without their link info, so the same entity reached through a
			// link and directly shares one list. This depends on IEntity equality ignoring
			// reference identity.
			IEntity entityToUse = getLinklessEntity(entity);

			List<T> relatedObjects = null;
			if (m_entityToObjects.TryGetValue(entityToUse, out relatedObjects) == false)
			{
				// new item so create
				relatedObjects = new List<T>();
				// Duplicates are kept: adding the same object twice stores it twice.
				m_entityToObjects[entityToUse] = relatedObjects; // stash new list
			}
			relatedObjects.Add(relatedObject);
		}
		private Dictionary<IEntity, List<T>> m_entityToObjects = new Dictionary<IEntity, List<T>>();

		/// <summary>
		/// Get the related data for a given IEntity.
		/// This function will only return RelatedObjects if they had been added to this manager.
		/// </summary>
		/// <param name="entity">The IEntity type to look for</param>
		/// <returns>A list of objects that are related to the given IEntity. If the IEntity does not
		/// have any related information an empty list will be returned.</returns>
		public IEnumerable<T> GetRelatedObjects(IEntity entity)
		{
			IEntity entityToUse = getLinklessEntity(entity);

			List<T> relatedObjects = null;
			if (m_entityToObjects.TryGetValue(entityToUse, out relatedObjects) == false)
			{
				// it doesn't exist return empty list
				relatedObjects = new List<T>();
			}
			// The stored list itself is returned, not a copy, so casting it back to List<T> and
			// changing it alters the manager's contents.
			return relatedObjects;
		}

		private IEntity getLinklessEntity(IEntity entity)
		{
			// unlink the entities to ensure that linked server entity info is removed
			IEntity entityToUse = entity;

			// Strip out the link info
			if (entityToUse.LinkInfo != null && entityToUse is ICloneable)
			{
				// The entity is cloned so clearing LinkInfo does not change the caller's object.
				// If the clone is not an IEntity, null is returned and used as the dictionary key,
				// which throws.
				entityToUse = ((ICloneable)entityToUse).Clone() as IEntity;
				if (entityToUse != null)
				{
					entityToUse.LinkInfo = null; // remove the link information
				}
			}
			return entityToUse;
		}
	}
}
