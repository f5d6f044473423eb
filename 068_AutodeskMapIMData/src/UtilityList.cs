using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// List of <see cref="Utility"/>s for the current <see cref="TBConnection"/>
	/// 
	/// Use this list to add, load, query or delete <see cref="Utility"/>s
	/// </summary>
	public class UtilityList : MetaDataList<Utility>
	{
		internal const string TABLE_NAME = "TB_UTIL";
		private Table _table;
		private readonly TBConnection _tbConnection;

		/// <summary>
		/// The item factory captures the connection before the null check runs, but is only used
		/// when items are created later.
		/// </summary>
		internal UtilityList([NotNull]TBConnection connection)
			: base(() => new Utility(connection))
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			_tbConnection = connection;
		}

		/// <summary>
		/// The db table which stores the utility meta data records.
		/// </summary>
		[NotNull]
		protected override Table Table
		{
			get
			{
				if (_table == null)
				{
					// Created on first use and reused afterwards.
					_table = new DBTable(_tbConnection, TABLE_NAME);
				}
				return _table;
			}
		}

		/// <summary>
		/// Gets the utility at the specified position.
		/// </summary>
		/// <param name="index">The index of the item</param>
		/// <returns>The utility at the given position or null if there is no item for the given index.</returns>
		[CanBeNull]
		public Utility this[int index]
		{
			get
			{
				Utility utility;
				// The return value is ignored; a miss leaves utility at null.
				TryGetItemByIndex(index, out utility);
				return utility;
			}
		}

		/// <summary>
		/// Gets the utility with the specified id.
		/// </summary>
		/// <param name="id">The id to look for</param>
		/// <returns>The utility with the given id or null if there is no item for the given id.</returns>
		[CanBeNull]
		public Utility this[long id]
		{
			get
			{
				Utility utility;
				TryGetWithIndex("ID", id, out utility);
				return utility;
			}
		}

		/// <summary>
		/// Gets the utility which is based on the given <see cref="FeatureClass"/>
		/// </summary>
		/// <param name="geomFeatureClass">The feature class</param>
		/// <returns>The utility based on the given feature class or null if there is no item with that value</returns>
		[CanBeNull]
		public Utility GetUtility([NotNull]FeatureClass geomFeatureClass)
		{
			if (geomFeatureClass == null)
			{
				throw new ArgumentNullException("geomFeatureClass");
			}
			// Linear scan; the first utility whose point or line class matches is returned.
			foreach (Utility entn in this)
			{
				if (entn.LineFeatureClassID == geomFeatureClass.ID
					|| entn.PointFeatureClassID == geomFeatureClass.ID)
				{
					return entn;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the utility which is based on the <see cref="FeatureClass"/> with the given name.
		/// </summary>
		/// <param name="geomFeatureClassName">The name of the feature class</param>
		/// <returns>
		/// The utility based on a feature class with the given name or null if there is 
		/// no item with the given value.
		/// </returns>
		[CanBeNull]
		public Utility GetUtility([NotNull]string geomFeatureClassName)
		{
			// An empty name is rejected as well, with the same exception as null.
			if (String.IsNullOrEmpty(geomFeatureClassName))
			{
				throw new ArgumentNullException("geomFeatureClassName");
			}
            FeatureClass f = _tbConnection.FeatureClasses[geomFeatureClassName];
            if (f != null)
            {
                return GetUtility(f);
            }
            return null;
		}

		/// <summary>
		/// Gets the dictionary entry for the given attribute and geometry feature class. 
		/// </summary>
		/// <param name="attrFeatureClass">The attribute feature class of the dictionary entry.</param>
		/// <returns>The dictionary entry or null if no utility contains that link.</returns>
		[CanBeNull]
		public UtilityEntity this[[CanBeNull] FeatureClass attrFeatureClass]
		{
			get
			{
				if (attrFeatureClass == null)
				{
					return null;
				}
				foreach (Utility entn in this)
				{
					// The first utility whose dictionary holds the attribute class wins;
					// OnInserting only prevents duplicates within one utility.
					UtilityEntity entry = entn.Dictionary[attrFeatureClass];
					if (entry != null)
					{
						return entry;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the utility with the specified name.
		/// </summary>
		/// <param name="name">The name to look for</param>
		/// <returns>The utility with the given name or null if there is no item for the given name.</returns>
		[CanBeNull]
		public Utility this[[CanBeNull] String name]
		{
			get
			{
				if (name == null)
				{
					return null;
				}
				Utility utility;
				TryGetWithIndex("NAME", name, out utility);
				return utility;
			}
		}

		/// <summary>
		/// Determines whether an item exists  for a specified value.
		/// </summary>
		/// <param name="name">The value to locate.</param>
		/// <returns>True if an item with the given value exists, false otherwise</returns>
		public bool Contains([CanBeNull] string name)
		{
			return this[name] != null;
		}

		/// <summary>
		/// Adds a new utility using the given point and line feature class and topology.
		/// </summary>
		/// <param name="name">The name of the new utility</param>
		/// <param name="pointFeatureClass">The point feature class of the new utility</param>
		/// <param name="lineFeatureClass">The line feature class of the new utility</param>
		/// <param name="topology">The topology for the new utility</param>
		/// <exception cref="InvalidUtilityTopologyException">
		/// Thrown if the given topology is not valid for the two given feature classes.
		/// </exception>
		[CanBeNull]
	    public Utility Add(
	        [NotNull] string name,
	        [NotNull] FeatureClass pointFeatureClass,
	        [NotNull] FeatureClass lineFeatureClass,
	        [NotNull] LogicalTopology topology)
	    {
	        if (pointFeatureClass == null)
	        {
	            throw new ArgumentNullException("pointFeatureClass");
	        }

	        if (lineFeatureClass == null)
	        {
	            throw new ArgumentNullException("lineFeatureClass");
	        }

	        if (topology == null)
	        {
	            throw new ArgumentNullException("topology");
	        }

	        // Checked before the entity is built, so an incompatible topology never reaches Add.
	        if (!Utility.IsCompatibleTopology(topology, pointFeatureClass, lineFeatureClass))
	        {
	            throw new InvalidUtilityTopologyException();
	        }

	        var entity = new Utility(_tbConnection, name, pointFeatureClass.ID, lineFeatureClass.ID, topology.ID);
	        Add(entity);
	        return entity;
	    }
	}
}
