using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using System.Data;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Services;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Utilities
{
	/// <summary>
	/// A class representing a united view on geometry and attribute feature classes.
	/// </summary>
	public sealed class UtilityFeatureClass : IEquatable<UtilityFeatureClass>
	{
		/// <summary>
		/// Holds the corresponding utility entity.
		/// </summary>
		[NotNull]
		private readonly UtilityEntity entity;

		/// <summary>
		/// Initializes a new instance of the UtilityFeatureClass class.
		/// </summary>
		/// <param name="anEntity">Describes the entity.</param>
		internal UtilityFeatureClass([NotNull] UtilityEntity anEntity)
		{
			if (anEntity == null)
				throw new ArgumentNullException("anEntity");

			entity = anEntity;
		}

		/// <summary>
		/// Gets the information which feature class described by the entity.
		/// </summary>
		[NotNull]
		public UtilityEntity Entity
		{
			get { return entity; }
		}

		/// <summary>
		/// Gets the geometry type.
		/// </summary>
		public FeatureClassType GeometryType
		{
			get { return Entity.GeometryType; }
		}

		/// <summary>
		/// Gets a value if the geometry type of utility feature class is the
		/// FeatureClassType.Point.
		/// </summary>
		public bool IsPoint
		{
			get { return GeometryType == FeatureClassType.Point; }
		}

		/// <summary>
		/// Gets a value if the geometry type of utility feature class is the
		/// FeatureClassType.LineString.
		/// </summary>
		public bool IsLine
		{
			get { return GeometryType == FeatureClassType.LineString; }
		}

		/// <summary>
		/// Gets the geometry feature class.
		/// </summary>
		[NotNull]
		public FeatureClass GeomFeatureClass
		{
			get { return Entity.GeomFeatureClass; }
		}

		/// <summary>
		/// Gets the attribute feature class.
		/// </summary>
		[NotNull]
		public FeatureClass AttrFeatureClass
		{
			get { return Entity.AttrFeatureClass; }
		}

		/// <summary>
		/// Gets an array of feature classes.
		/// </summary>
		[NotNull]
		public FeatureClass[] FeatureClasses
		{
			get
			{
				return new[]
				{
					Entity.GeomFeatureClass, Entity.AttrFeatureClass
				};
			}
		}

		/// <summary>
		/// Gets the utility.
		/// </summary>
		[NotNull]
		public Utility Utility
		{
			get { return Entity.Utility; }
		}

		/// <summary>
		/// Gets the connection.
		/// </summary>
		[NotNull]
		public TBConnection Connection
		{
			get { return Entity.TBConnection; }
		}

		/// <summary>
		/// Gets or sets the LOCATION feature class.
		/// </summary>
		/// <remarks>
		/// This property is used for internal purposes only and may be removed or structurally changed in the future.
		/// </remarks>
		internal FeatureClass LocationFeatureClass { get; set; }

		/// <summary>
		/// Gets a utility feature that wraps a corresponding attribute feature for a
		/// given geometry feature.
		/// </summary>
		/// <param name="geomFeature">The geometry feature for the utility feature.</param>
		/// <returns>Returns a utility feature.</returns>
		/// <exception cref="System.ArgumentNullException">geomFeature is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// geomFeature is not part of the geometry class of this utility feature class
		/// or its attribute id doesn't match the attribute class which belongs to this utility feature class.
		/// </exception>
		[NotNull]
		public UtilityFeature GetUtilityFeature([NotNull] Feature geomFeature)
		{
			if (geomFeature == null)
				throw new ArgumentNullException("geomFeature");

			if (geomFeature.FeatureClass != Entity.GeomFeatureClass)
			{
				throw new WrongFeatureClassException(Entity.GeomFeatureClass, geomFeature.FeatureClass);
			}

			// A null class id is accepted; only a non-null id that names another attribute class
			// is rejected.
			Attribute attr = geomFeature.Attributes.Get("F_CLASS_ID_ATTR");
			if (!attr.IsDBNull && attr.ValueLong != Entity.AttrFeatureClass.ID)
			{
				throw new WrongFeatureClassException(Entity.AttrFeatureClass.ID, attr.ValueLong);
			}

			Attribute fidAttr = geomFeature.Attributes.Get("FID_ATTR");
			if (fidAttr.IsDBNull)
			{
				return GetUtilityFeature(geomFeature, null);
			}

			long attrFid = fidAttr.ValueLong;
			Feature attrFeature = Entity.AttrFeatureClass.GetFeature(attrFid);

			// A dangling reference still gives a utility feature, only without attribute feature,
			// rather than an error.
			if (attrFeature == null)
			{
				// Refers to a non existing attribute feature.
				return GetUtilityFeature(geomFeature, null);
			}
			// Else return with the attribute feature.

			return GetUtilityFeature(geomFeature, attrFeature);
		}

		/// <summary>
		/// Gets the utility features that wraps a corresponding attribute feature for a
		/// given geometry feature.
		/// </summary>
		/// <param name="geometryFeatures">The geometry features for the utility features.</param>
		/// <returns>
		/// Returns an utility feature array that contains the same count of elements as the geomFeatures, and they are
		/// in a same order, that means the i-th element of this array corresponds the i-th element of geomFeatures.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">geometryFeatures is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// geometryFeatures contains one or more feature which is not part of the geometry class of
		/// this utility feature class or its attribute id doesn't match the attribute class which belongs to this utility feature class.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// geometryFeatures contains a null reference which is not allowed.
		/// </exception>
		[NotNull]
		[DelegationMethod]
		public UtilityFeature[] GetUtilityFeaturesFromGeomFeatures([NotNull] ICollection geometryFeatures)
		{
			if (geometryFeatures == null)
				throw new ArgumentNullException("geometryFeatures");

			var geomFeatures = new List<Feature>(geometryFeatures.Count);
			foreach (Feature feature in geometryFeatures)
			{
				geomFeatures.Add(feature);
			}

			return GetUtilityFeaturesFromGeomFeatures((ICollection<Feature>)geomFeatures);
		}

		/// <summary>
		/// Gets the utility features that wraps a corresponding attribute feature for a
		/// given geometry feature.
		/// </summary>
		/// <param name="geometryFeatures">The geometry features for the utility features.</param>
		/// <returns>
		/// Returns an utility feature array that contains the same count of elements as the geomFeatures, and they are
		/// in a same order, that means the i-th element of this array corresponds the i-th element of geomFeatures.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">geometryFeatures is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// geometryFeatures contains one or more feature which is not part of the geometry class of
		/// this utility feature class or its attribute id doesn't match the attribute class which belongs to this utility feature class.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// geometryFeatures contains a null reference which is not allowed.
		/// </exception>
		[NotNull]
		[DelegationMethod]
		public UtilityFeature[] GetUtilityFeaturesFromGeomFeatures([NotNull] FeatureList geometryFeatures)
		{
			return GetUtilityFeaturesFromGeomFeatures((ICollection<Feature>)geometryFeatures);
		}

		/// <summary>
		/// Gets the utility features that wraps a corresponding attribute feature for a
		/// given geometry feature.
		/// </summary>
		/// <param name="geometryFeatures">The geometry features for the utility features.</param>
		/// <returns>
		/// Returns an utility feature array that contains the same count of elements as the geomFeatures, and they are
		/// in a same order, that means the i-th element of this array corresponds the i-th element of geomFeatures.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">geometryFeatures is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// geometryFeatures contains one or more feature which is not part of the geometry class of
		/// this utility feature class or its attribute id doesn't match the attribute class which belongs to
		/// this utility feature class.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// geometryFeatures contains a null reference which is not allowed.
		/// </exception>
		[NotNull]
		public UtilityFeature[] GetUtilityFeaturesFromGeomFeatures([NotNull] ICollection<Feature> geometryFeatures)
		{
			if (geometryFeatures == null)
				throw new ArgumentNullException("geometryFeatures");

			if (geometryFeatures.Count == 0)
				return new UtilityFeature[0];

			// Everything is validated before any query, so a bad element fails before database
			// work is done.
			var fids = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

			foreach (Feature feature in geometryFeatures)
			{
				if (feature == null)
					throw new ArgumentException("Contains a null reference which is not allowed.", "geometryFeatures");

				if (feature.FeatureClass != Entity.GeomFeatureClass)
				{
					throw new WrongFeatureClassException(Entity.GeomFeatureClass, feature.FeatureClass);
				}

				Attribute attr = feature.Attributes.Get("F_CLASS_ID_ATTR");
				if (!attr.IsDBNull && attr.ValueLong != Entity.AttrFeatureClass.ID)
				{
					throw new WrongFeatureClassException(Entity.AttrFeatureClass.ID, attr.ValueLong);
				}

				Attribute fidAttr = feature.Attributes.Get("FID_ATTR");
				if (!fidAttr.IsDBNull)
				{
					fids.Put(fidAttr.ValueLong);
				}
			}

			// One query fetches every referenced attribute feature, instead of one lookup per
			// geometry feature; duplicate FIDs collapse in the set.
			var attrFeatures = new HashMap<long, Feature>(fids.Count, EqualityComparers.Int64EqualityComparer.Instance);
			foreach (Feature attrFeature in AttrFeatureClass.GetFeatures(true, fids))
			{
				attrFeatures.Add(attrFeature.FID, attrFeature);
			}

			UtilityFeature[] utilityFeatures;
			// The array's element type follows the class geometry, so a caller may cast the result
			// to UtilityPoint[] or UtilityLine[].
			if (IsPoint)
				utilityFeatures = new UtilityPoint[geometryFeatures.Count];
			else if (IsLine)
				utilityFeatures = new UtilityLine[geometryFeatures.Count];
			else
				throw new InvalidFeatureClassTypeException(GeometryType);

			int i = 0;
			// Second pass over the same collection, so the i-th result corresponds to the i-th
			// input; this relies on the collection enumerating in the same order both times.
			foreach (Feature geometryFeature in geometryFeatures)
			{
				Attribute fidAttr = geometryFeature.Attributes.Get("FID_ATTR");
				Feature attrFeature = null;
				if (!fidAttr.IsDBNull)
				{
					// A dangling FID_ATTR, with no matching attribute row, leaves attrFeature null
					// and gives a geometry-only feature, matching the single-feature overload.
					attrFeatures.TryGetValue(fidAttr.ValueLong, out attrFeature);
				}
				utilityFeatures[i++] = GetUtilityFeature(geometryFeature, attrFeature);
			}
			return utilityFeatures;
		}

		/// <summary>
		/// Gets the utility features that wraps a corresponding geometry feature for a
		/// given attribute feature.
		/// </summary>
		/// <param name="attrFeatures">The attribute features for the utility features.</param>
		/// <returns>
		/// Returns a list of utility features.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">attrFeatures is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// attrFeatures contains one or more feature which is not part of the attribute class of
		/// this utility feature class.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// attrFeatures contains a null reference which is not allowed.
		/// </exception>
		[NotNull]
		public List<UtilityFeature> GetUtilityFeaturesFromAttrFeatures([NotNull] ICollection<Feature> attrFeatures)
		{
			if (attrFeatures == null)
				throw new ArgumentNullException("attrFeatures");

			var result = new List<UtilityFeature>(attrFeatures.Count);
			if (attrFeatures.Count == 0)
				return result;

			var attrs = new HashMap<long, Feature>(attrFeatures.Count, EqualityComparers.Int64EqualityComparer.Instance);
			var rest = new Collections.Generic.HashSet<long>(attrFeatures.Count, EqualityComparers.Int64EqualityComparer.Instance);
			foreach (Feature feature in attrFeatures)
			{
				if (feature == null)
					throw new ArgumentException("Contains a null reference which is not allowed.", "attrFeatures");

				if (feature.FeatureClass != Entity.AttrFeatureClass)
				{
					throw new WrongFeatureClassException(feature.FeatureClass, Entity.AttrFeatureClass);
				}

				long fid = feature.FID;
				attrs.Put(fid, feature);
				rest.Put(fid);
			}

			// Search only for objects for attrs and rest.
			foreach (var kvp in Connection.BuildMultipleInConditionsEnumerable(attrs.Keys, GeomFeatureClass.Attributes.Get("FID_ATTR")))
			{
				foreach (Feature geomFeature in GeomFeatureClass.GetFeatures(kvp.Key, kvp.Value))
				{
					Attribute classIdAttr = geomFeature.Attributes.Get("F_CLASS_ID_ATTR");
					if (!classIdAttr.IsDBNull && classIdAttr.ValueLong != AttrFeatureClass.ID)
						continue;

					long fidAttr = geomFeature.Attributes.Get("FID_ATTR").ValueLong;

					// One attribute feature can be referenced by several geometries, so the result
					// may hold more entries than the input; input order is not kept.
					result.Add(GetUtilityFeature(geomFeature, attrs[fidAttr]));
					// Whatever is left in rest has no geometry and is added next as an
					// attribute-only feature.
					rest.Remove(fidAttr);
				}
			}

			// create utility features without geometry objects
			foreach (long fid in rest)
				result.Add(GetUtilityFeature(null, attrs[fid]));

			return result;
		}


		/// <summary>
		/// Gets a utility feature describing the given feature.
		/// </summary>
		/// <param name="geomFID">The geometry feature id for the utility feature.</param>
		/// <param name="attrFeature">The attribute feature for the utility feature.</param>
		/// <returns>Returns a utility feature.</returns>
		/// <exception cref="System.ArgumentNullException">attrFeature is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// attrFeature is not part of the attribute class of this utility feature class.
		/// </exception>
		[NotNull]
		public UtilityFeature GetUtilityFeature(long geomFID, [NotNull] Feature attrFeature)
		{
			if (attrFeature == null)
				throw new ArgumentNullException("attrFeature");

			if (attrFeature.FeatureClass != Entity.AttrFeatureClass)
			{
				throw new WrongFeatureClassException(Entity.AttrFeatureClass, attrFeature.FeatureClass);
			}

			Feature geomFeature = Entity.GeomFeatureClass.GetFeature(geomFID);
			return GetUtilityFeature(geomFeature, attrFeature);
		}

		/// <summary>
		/// Gets the utility features that refers to the given attribute feature.
		/// </summary>
		/// <param name="attrFeature">The attribute feature for which utility features should be
		/// obtained.</param>
		/// <returns>Returns an array of utility features which refers to the given attribute object.
		/// Never returns null, but the array might be empty.</returns>
		/// <exception cref="System.ArgumentNullException">attrFeature is a null reference.</exception>
		[NotNull]
		[DelegationMethod]
		public UtilityFeature[] GetUtilityFeatures([NotNull] Feature attrFeature)
		{
			return GetUtilityFeatures(attrFeature, false);
		}

		/// <summary>
		/// Gets the utility features that refers to the given attribute feature.
		/// </summary>
		/// <param name="attrFeature">The attribute feature for which utility features should be
		/// obtained.</param>
		/// <param name="ordered">Sets the return array in geometicaly order.</param>
		/// <returns>Returns an array of utility features which refers to the given attribute object.
		/// Never returns null, but the array might be empty.</returns>
		/// <exception cref="System.ArgumentNullException">attrFeature is a null reference.</exception>
		[NotNull]
		public UtilityFeature[] GetUtilityFeatures([NotNull] Feature attrFeature, bool ordered)
		{
			if ((attrFeature) == null)
				throw new ArgumentNullException("attrFeature");

			// The class id is checked too, because FID_ATTR values of different attribute classes
			// can coincide in one geometry table.
			string condition = string.Format(
				"{0} = :fcIdAttr and {1} = :fidAttr",
				"F_CLASS_ID_ATTR",
				"FID_ATTR");

			var parameters = new[]
			{
				new DataParameter("fcIdAttr", DbDataType.Int32, Entity.AttrFeatureClassID, ParameterDirection.Input),
				new DataParameter("fidAttr", DbDataType.Int32, attrFeature.FID, ParameterDirection.Input)
			};

			FeatureList geometryFeatures = Entity.GeomFeatureClass.GetFeatures(condition, parameters);

			UtilityFeature[] utilityFeatures;
			// With no referring geometry, one attribute-only feature is returned, so the array is
			// never empty here despite the documentation.
			if (geometryFeatures.Count == 0)
			{
				utilityFeatures = new UtilityFeature[1];
				utilityFeatures[0] = GetUtilityFeature(null, attrFeature);
			}
			else
			{
				utilityFeatures = new UtilityFeature[geometryFeatures.Count];
				for (int i = 0; i < geometryFeatures.Count; i++)
				{
					utilityFeatures[i] = GetUtilityFeature(geometryFeatures[i], attrFeature);
				}

				// Ordering is done through the line helper regardless of geometry type; it is
				// skipped for a single element.
				if (ordered && utilityFeatures.Length > 1)
				{
					utilityFeatures = UtilityLine.OrderLinesGeometrically(utilityFeatures);
				}
			}
			return utilityFeatures;
		}

		/// <summary>
		/// Gets a utility feature which either wraps an existing geometry feature and
		/// attribute feature.
		/// </summary>
		/// <param name="geomFeature">The geometry feature of the utility feature.</param>
		/// <param name="attrFeature">The attribute feature of the utility feature.</param>
		/// <returns>Returns a utility feature.</returns>
		/// <exception cref="System.ArgumentNullException">geomFeature and attrFeature is a null reference.</exception>
		/// <exception cref="WrongFeatureClassException">
		/// geomFeature is not a part of the geometry feature class and attrFeature is not a part
		/// of the attribute feature class of this utility feature class.
		/// </exception>
		[NotNull]
		public UtilityFeature GetUtilityFeature([CanBeNull] Feature geomFeature, [CanBeNull] Feature attrFeature)
		{
			// One of the two may be null, giving a geometry-only or attribute-only utility
			// feature; both null is rejected.
			if (geomFeature == null && attrFeature == null)
				throw new ArgumentNullException("geomFeature", "Either geomFeature or attrFeature shouldn't be a null reference.");

			if (geomFeature != null && Entity.GeomFeatureClass != geomFeature.FeatureClass)
			{
				throw new WrongFeatureClassException(Entity.GeomFeatureClass, geomFeature.FeatureClass);
			}

			if (attrFeature != null && Entity.AttrFeatureClass != attrFeature.FeatureClass)
			{
				throw new WrongFeatureClassException(Entity.AttrFeatureClass, attrFeature.FeatureClass);
			}

			if (Entity.GeometryType == FeatureClassType.Point)
			{
				return new UtilityPoint(this, geomFeature, attrFeature);
			}

			if (Entity.GeometryType == FeatureClassType.LineString)
			{
				return new UtilityLine(this, geomFeature, attrFeature);
			}

			throw new InvalidFeatureClassTypeException(Entity.GeometryType);
		}

		/// <summary>
		/// Creates a corresponding utility feature for the given one.
		/// </summary>
		/// <param name="utilityFeature">The utility feature for which a new one should be created.</param>
		/// <returns>Returns a new utility feature describing a newly created geometry and attribute feature.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		/// <remarks>
		/// Regarding the given utility feature, either the geometry and the attribute feature may be
		/// set.
		/// The returning utility feature once is connected to its geometry- and/or its attribute
		/// feature.
		/// </remarks>
		[NotNull]
		[DelegationMethod]
		public UtilityFeature CreateUtilityFeature([NotNull] UtilityFeature utilityFeature)
		{
			#region Check input parameter
			CheckUtilityFeature(utilityFeature, out var geomFeature, out var attrFeature);
			#endregion

			// New features copy the given ones; nothing is inserted into the database here.
			Feature newGeomFeature = geomFeature != null ? GeomFeatureClass.CreateFeature(geomFeature) : null;
			Feature newAttrFeature = attrFeature != null ? AttrFeatureClass.CreateFeature(attrFeature) : null;

			if (newGeomFeature != null)
			{
				newGeomFeature.Attributes.Get("F_CLASS_ID_ATTR").Value = AttrFeatureClass.ID;
				// With no attribute feature the reference is cleared to null, while the class id
				// is still set.
				newGeomFeature.Attributes.Get("FID_ATTR").Value = newAttrFeature?.FID;
			}

			// The result type follows the given utility feature's type, not GeometryType, which is
			// used only in the error.
			if (utilityFeature is UtilityPoint)
			{
				return new UtilityPoint(this, newGeomFeature, newAttrFeature);
			}
			else if (utilityFeature is UtilityLine)
			{
				return new UtilityLine(this, newGeomFeature, newAttrFeature);
			}

			throw new InvalidFeatureClassTypeException(GeometryType);
		}

		/// <summary>
		/// Creates a new utility feature pair (uninserted geometry and attribute features).
		/// </summary>
		/// <returns>Returns an utility feature pair.</returns>
		/// <exception cref="ObjectNotFoundException">Next feature id can not be calculated.</exception>
		[NotNull]
		public UtilityFeature Create()
		{
			// Both FIDs are reserved up front so the geometry can refer to its attribute FID
			// before either is inserted.
			long geomFeatureFID = Entity.GeomFeatureClass.GetNextFID();
			long attrFeatureFID = Entity.AttrFeatureClass.GetNextFID();
			return Create(geomFeatureFID, attrFeatureFID);
		}

		/// <summary>
		/// Creates a new utility feature pair (uninserted geometry and attribute features).
		/// </summary>
		/// <param name="geomFeatureFID">The feature id of the new geometry feature.</param>
		/// <param name="attrFeatureFID">The feature id of the new attribute feature.</param>
		/// <returns>Returns an utility feature pair.</returns>
		[NotNull]
		public UtilityFeature Create(long geomFeatureFID, long attrFeatureFID)
		{
			Feature geomFeature = Entity.GeomFeatureClass.CreateFeature(geomFeatureFID);
			Feature attrFeature = Entity.AttrFeatureClass.CreateFeature(attrFeatureFID);

			// The link from geometry to attribute is set before returning, so Insert can store
			// both consistently.
			geomFeature.Attributes.Get("F_CLASS_ID_ATTR").Value = attrFeature.FeatureClass.ID;
			geomFeature.Attributes.Get("FID_ATTR").Value = attrFeatureFID;

			return GetUtilityFeature(geomFeature, attrFeature);
		}

		/// <summary>
		/// Inserts the features into database.
		/// </summary>
		/// <param name="utilityFeature">The utility feature to insert.</param>
		/// <returns>Returns a value indicating if operation was successful.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		/// <remarks>
		/// The method also sets the correct feature identifiers for the geometry and attribute feature.
		/// </remarks>
		[DelegationMethod]
		public bool InsertFeature([NotNull] UtilityFeature utilityFeature)
		{
			return InsertFeature(utilityFeature, false);
		}

		/// <summary>
		/// Inserts the features into database.
		/// </summary>
		/// <param name="utilityFeature">The utility feature to insert.</param>
		/// <param name="skipAttrFeature">True, if the attribute feature should be skipped.</param>
		/// <returns>Returns a value indicating if operation was successful.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		/// <remarks>
		/// The method also sets the correct feature identifiers for the geometry and attribute feature.
		/// </remarks>
		[DelegationMethod]
		internal bool InsertFeature([NotNull] UtilityFeature utilityFeature, bool skipAttrFeature)
		{
			#region Check input parameter
			CheckUtilityFeature(utilityFeature, out var geomFeature, out var attrFeature);
			#endregion

			if (geomFeature != null)
			{
				// A geometry stored with an attribute partner must carry the link to it, or the
				// pair could not be found again.
				if (attrFeature != null && geomFeature.Attributes.Get("F_CLASS_ID_ATTR").IsDBNull)
				{
					throw new ArgumentException("F_CLASS_ID_ATTR in the given parameter must not be a null value.", "utilityFeature");
				}

				if (attrFeature != null && geomFeature.Attributes.Get("FID_ATTR").IsDBNull)
				{
					throw new ArgumentException("FID_ATTR in the given parameter must not be a null value.", "utilityFeature");
				}

				// The geometry is inserted first; InsertFeature may replace the instance passed by
				// reference, hence the write-back.
				if (!Entity.GeomFeatureClass.InsertFeature(ref geomFeature))
				{
					return false;
				}
				utilityFeature.GeomFeature = geomFeature;
			}

			// When skipAttrFeature is set, the attribute feature is assumed to exist already.
			if (!skipAttrFeature && attrFeature != null)
			{
				if (!Entity.AttrFeatureClass.InsertFeature(ref attrFeature))
				{
					// On attribute failure the geometry just inserted is deleted, so no geometry
					// stays behind pointing at a missing attribute row.
					if (geomFeature != null)
						Entity.GeomFeatureClass.DeleteFeature(geomFeature.FID);
					return false;
				}
				utilityFeature.AttrFeature = attrFeature;
			}

			return true;
		}

		/// <summary>
		/// Updates the features into the database.
		/// </summary>
		/// <param name="utilityFeature">The utility feature to update.</param>
		/// <returns>Returns a value indicating if operation was successful.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		[DelegationMethod]
		public bool UpdateFeature([NotNull] UtilityFeature utilityFeature)
		{
			return UpdateFeature(utilityFeature, false);
		}

		/// <summary>
		/// Updates the features into the database.
		/// </summary>
		/// <param name="utilityFeature">The utility feature to update.</param>
		/// <param name="skipAttrFeature">True, if the attribute feature should be skipped.</param>
		/// <returns>Returns a value indicating if operation was successful.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		[DelegationMethod]
		internal bool UpdateFeature([NotNull] UtilityFeature utilityFeature, bool skipAttrFeature)
		{
			#region Check input parameter
			CheckUtilityFeature(utilityFeature, out var geomFeature, out var attrFeature);
			#endregion

			if (geomFeature != null)
			{
				// Unlike insert, a failed attribute update does not undo the geometry update
				// already done.
				if (!Entity.GeomFeatureClass.UpdateFeature(ref geomFeature))
				{
					return false;
				}
				utilityFeature.GeomFeature = geomFeature;
			}

			if (!skipAttrFeature && attrFeature != null)
			{
				if (!Entity.AttrFeatureClass.UpdateFeature(ref attrFeature))
				{
					return false;
				}
				utilityFeature.AttrFeature = attrFeature;
			}

			return true;
		}

		/// <summary>
		/// Update multiple <c>UtilityFeature</c> objects.
		/// </summary>
		/// <param name="utilityFeatures">The utility features which will be updated.</param>
		/// <param name="skipAttrFeature">True, if the attribute features should be skipped.</param>
		/// <param name="skipUnmodified">True, if unmodified features should be skipped.</param>
		/// <returns>Always true.</returns>
		[DelegationMethod]
		internal bool UpdateFeatures([NotNull] IEnumerable<UtilityFeature> utilityFeatures, bool skipAttrFeature = false, bool skipUnmodified = false)
		{
			if (utilityFeatures == null)
			{
				throw new ArgumentNullException(nameof(utilityFeatures));
			}

			// Check input collection and split the objects by their classes.
			var lookUpByGeometryFid = new Dictionary<long, UtilityFeature>();
			var lookUpByAttributeFid = new MultiHashMap<long, UtilityFeature, List<UtilityFeature>>(ContainerManipulators.CollectingListManipulator<UtilityFeature>.Instance);
			List<Feature> geometryFeatures = new List<Feature>();
			List<Feature> attributeFeatures = new List<Feature>();
			foreach (var utilityFeature in utilityFeatures)
			{
				#region Check input parameter
				CheckUtilityFeature(utilityFeature, out var geomFeature, out var attrFeature);
				#endregion

				// A geometry FID seen twice is updated once; only the first utility feature gets
				// the refreshed instance.
				if (geomFeature != null && !lookUpByGeometryFid.ContainsKey(geomFeature.FID))
				{
					lookUpByGeometryFid.Add(geomFeature.FID, utilityFeature);
					// With skipUnmodified, the lookup is still filled so that only changed
					// features are written.
					if (!skipUnmodified || geomFeature.Modified)
					{
						geometryFeatures.Add(geomFeature);
					}
				}

				if (!skipAttrFeature && attrFeature != null)
				{
					// Several utility features may share one attribute feature; it is updated
					// once, but every sharer receives the refreshed instance below.
					if (!lookUpByAttributeFid.ContainsKey(attrFeature.FID))
					{
						if (!skipUnmodified || attrFeature.Modified)
						{
							attributeFeatures.Add(attrFeature);
						}
					}
					lookUpByAttributeFid.PutValue(attrFeature.FID, utilityFeature);
				}
			}

			// Update the features, store the returned collections.
			ICollection<Feature> newGeomFeatures = Entity.GeomFeatureClass.UpdateFeatures(geometryFeatures, true, true);
			// Geometry and attribute classes are updated with different flag values; their meaning
			// lies in FeatureClass.UpdateFeatures.
			ICollection<Feature> newAttrFeatures = Entity.AttrFeatureClass.UpdateFeatures(attributeFeatures, false, false);

			// Set the new instance of the geometry features.
			foreach (var newGeomFeature in newGeomFeatures)
			{
				// Returned features are matched back by FID, so a returned FID absent from the
				// input is ignored.
				if (lookUpByGeometryFid.TryGetValue(newGeomFeature.FID, out var result))
				{
					result.GeomFeature = newGeomFeature;
				}
			}

			// Set the new instance of the attribute features.
			foreach (var newAttrFeature in newAttrFeatures)
			{
				if (lookUpByAttributeFid.TryGetValue(newAttrFeature.FID, out var result))
				{
					foreach (UtilityFeature utilityFeature in result)
					{
						utilityFeature.AttrFeature = newAttrFeature;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Updates only modified properties of the features into the database.
		/// </summary>
		/// <param name="utilityFeature">The utility feature to update.</param>
		/// <returns>Returns a value indicating if operation was successful.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		[DelegationMethod]
		public bool UpdateModified([NotNull] UtilityFeature utilityFeature)
		{
			#region Check input parameter
			CheckUtilityFeature(utilityFeature, out var geomFeature, out var attrFeature);
			#endregion

			// Features whose attributes are unchanged cause no database call.
			if (geomFeature != null && geomFeature.Attributes.Modified)
			{
				if (!Entity.GeomFeatureClass.UpdateFeature(ref geomFeature))
				{
					return false;
				}
				utilityFeature.GeomFeature = geomFeature;
			}

			if (attrFeature != null && attrFeature.Attributes.Modified)
			{
				if (!Entity.AttrFeatureClass.UpdateFeature(ref attrFeature))
				{
					return false;
				}
				utilityFeature.AttrFeature = attrFeature;
			}

			return true;
		}

		/// <summary>
		///Permanently removes features from the database.
		/// </summary>
		/// <param name="utilityFeature">The utility feature to delete.</param>
		/// <returns>Returns a value indicating if operation was successful.</returns>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		[DelegationMethod]
		public bool DeleteFeature([NotNull] UtilityFeature utilityFeature)
		{
			#region Check input parameter
			CheckUtilityFeature(utilityFeature, out var geomFeature, out var attrFeature);
			#endregion

			// Only one class is deleted; with a geometry present the attribute feature is not
			// deleted here.
			if (geomFeature == null)
			{
				return Entity.AttrFeatureClass.DeleteFeature(attrFeature.FID);
			}

			return Entity.GeomFeatureClass.DeleteFeature(geomFeature.FID);
		}

		/// <summary>
		/// Gets an array of all utility features of this feature class interacting with a given circle.
		/// </summary>
		/// <param name="center">The center of the circle.</param>
		/// <param name="radius">The radius of the circle.</param>
		/// <returns>An array of all utility features of this feature class interacting with the given circle.</returns>
		/// <exception cref="System.InvalidOperationException"><para>
		/// Feature class does not contain a geometry column.</para>
		/// <para>-or-</para>
		/// <para>No Spatial Query Service can not be found.</para>
		/// </exception>
		[NotNull]
		public UtilityFeature[] GetInteractingFeatures([CanBeNull] Point center, double radius)
		{
			// A null center gives an empty result instead of an error.
			if (center == null)
				return new UtilityFeature[0];

			FeatureClass fc = GeomFeatureClass;

			double tolerance = fc.Tolerance;
			// Checked before querying, since both query paths need the geometry column.
			if (fc.Attributes.Geometry == null)
			{
				throw new InvalidOperationException(String.Format("The feature class '{0}' doesn't contain a geometry column.", fc.Name));
			}
			FeatureList features;
			// Two-dimensional classes use a plain within-distance condition; others go through the
			// spatial query service.
			if (fc.Dimensions == 2)
			{
				var condition = Condition.WithinDistance(new QField(fc.Attributes.Geometry), center, radius);
				features = fc.GetFeatures(condition).ToFeatureList();
			}
			else
			{
				var spatialService = (ISpatialQueryService)ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService));
				if (spatialService == null)
					throw new InvalidOperationException("No ISpatialQueryService service can be found.");
				var sms = new Data.Spatial_Mask.Struct
				{
					AnyInteract = true
				};
				var relateParam = new SdoRelateParameter(sms, Double.NaN, Double.NaN, "window");
				// A radius within tolerance is treated as a point query without a distance.
				if (radius > tolerance)
					features = spatialService.GetFeatures(fc, center, radius, relateParam);
				else
					features = spatialService.GetFeatures(fc, center, relateParam);
			}

			if (features == null || features.Count == 0)
				return new UtilityFeature[0];

			//Here, all utility features exist in the memory.
			return CreateUtilityFeaturesFromMixedGeomFeatures(features).ToArray();
		}

		/// <summary>
		/// Gets all utility features for a given condition.
		/// </summary>
		/// <param name="geometryFeatureCondition">The condition to use for the geometry feature.</param>
		/// <param name="attributeFeatureCondition">The condition to use for the attribute feature.</param>
		/// <returns>Returns utility features which a fit a given condition.</returns>
		[NotNull]
		public IEnumerable<UtilityFeature> GetFeatures(Condition geometryFeatureCondition, Condition attributeFeatureCondition)
		{
			var attrClass = new QTable(AttrFeatureClass.Name, "f");
			var attrField = new QField(attrClass, "FID");

			List<AbstractQueryTable> joins = null;

			Condition condition = null;
			// The attribute condition alone filters the attribute table; the geometry table is
			// joined only when a geometry condition exists.
			if (attributeFeatureCondition != null)
			{
				condition = attributeFeatureCondition;
			}

			if (geometryFeatureCondition != null)
			{
				var geomClass = new QTable(GeomFeatureClass.Name, "g");
				var geomFeatureField = new QField(geomClass, "FID_ATTR");
				var fcIdField = new QField(geomClass, "F_CLASS_ID_ATTR");

				joins = new List<AbstractQueryTable>(1) { geomClass };

				if (condition == null)
				{
					// Join on FID_ATTR and the class id, so geometries of other attribute classes
					// in the same table do not match.
					condition = Condition.Equals(geomFeatureField, attrField)
						& Condition.Equals(fcIdField, AttrFeatureClass.ID);
				}
				else
				{
					condition = condition
						& Condition.Equals(geomFeatureField, attrField)
						& Condition.Equals(fcIdField, AttrFeatureClass.ID);
				}

				condition &= geometryFeatureCondition;
			}

			ICollection<Feature> attrFeatures = AttrFeatureClass.GetFeatures(attrClass, joins, condition, null).ToFeatureList();
			// With neither condition, every attribute feature of the class is read.
			if (attrFeatures == null || attrFeatures.Count == 0)
				return new List<UtilityFeature>(0);

			return CreateUtilityFeaturesFromMixedAttrFeatures(attrFeatures);
		}

		/// <summary>
		/// Gets a spatial condition on this feature class by interacting a given bounding circuit.
		/// </summary>
		/// <remarks>
		/// The bounding cube must be an area.
		/// </remarks>
		/// <param name="boundingCube">The bounding cube.</param>
		/// <param name="sms">The struct to obtain the spatial mask.</param>
		/// <returns>Returns a spatial condition for interacting a given cube. Null is returned if an error occur or
		/// the given cube is not valid.</returns>
		[CanBeNull]
		public Condition GetSpatialCondition(BoundingCube boundingCube, Data.Spatial_Mask.Struct sms)
		{
			// An invalid cube yields null, as does a geometry class without geometry column.
			if (!boundingCube.ValidateGeometry(GeomFeatureClass.SDOTolerance))
				return null;

			Condition condition = null;
			if (GeomFeatureClass.Attributes.Geometry != null)
			{
				var qField = new QField(GeomFeatureClass.Attributes.Geometry);
				condition = Condition.SpatialRelates(qField, boundingCube, sms);
			}
			return condition;
		}

		/// <summary>
		/// Inserts the features into database.
		/// </summary>
		/// <param name="utilityFeatures">The utility features to insert.</param>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		/// <remarks>
		/// The method also sets the correct feature identifiers for the geometry and attribute feature.
		/// </remarks>
		public void InsertFeatures([NotNull] IEnumerable<UtilityFeature> utilityFeatures)
		{
			if (utilityFeatures == null)
				throw new ArgumentNullException("utilityFeatures");

			// Both passes enumerate the input separately, so a lazy sequence is evaluated twice;
			// null geometry or attribute features are passed on as they are.
			GeomFeatureClass.InsertFeatures(utilityFeatures.Select(utilityFeature => utilityFeature.GeomFeature), true);
			AttrFeatureClass.InsertFeatures(utilityFeatures.Select(utilityFeature => utilityFeature.AttrFeature), false);
		}

		/// <summary>
		/// Collects the regarding <see cref="FeatureClass">feature classes</see> of the given <see cref="UtilityFeature">utility features.</see>
		/// </summary>
		/// <param name="utilityFeatures">The utility features.</param>
		/// <returns>
		/// Returns a unique array of <see cref="FeatureClass">feature classes</see>.
		/// The returning array is never null but it might be empty.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">utilityFeatures is a null reference.</exception>
		[NotNull]
		public static ICollection<FeatureClass> CollectFeatureClasses([NotNull] ICollection utilityFeatures)
		{
			if (utilityFeatures == null)
				throw new ArgumentNullException("utilityFeatures");

			var featureClasses = new Collections.Generic.HashSet<FeatureClass>();
			foreach (UtilityFeature utilityFeature in utilityFeatures)
			{
				// Both classes of each utility class are added; the set removes repeats.
				FeatureClass[] fcs = utilityFeature.UtilityFeatureClass.FeatureClasses;
				foreach (FeatureClass featureClass in fcs)
				{
					featureClasses.Put(featureClass);
				}
			}
			return featureClasses;
		}

		/// <summary>
		/// Creates utility features from geometric features. Geometric features with an invalid utility feature class identifier are ignored.
		/// </summary>
		/// <param name="geomFeatures">A list of geometric features.</param>
		/// <returns>Returns a list of created utility features.</returns>
		[NotNull]
		public static List<UtilityFeature> CreateUtilityFeaturesFromMixedGeomFeatures([NotNull] ICollection<Feature> geomFeatures)
		{
			if (geomFeatures == null)
				throw new ArgumentNullException("geomFeatures");

			var geomClasses = new Collections.Generic.HashSet<FeatureClass>();
			foreach (Feature geomFeature in geomFeatures)
			{
				// Check the feature class
				var geomClass = geomFeature.FeatureClass;
				// A class is dropped when it lacks F_CLASS_ID_ATTR or FID_ATTR; Put
				// returns true only on first sight, so each class is checked once and a dropped
				// class is never re-added by later features of the same class.
				if (geomClasses.Put(geomClass) && (!geomClass.Attributes.Contains("F_CLASS_ID_ATTR") || !geomClass.Attributes.Contains("FID_ATTR")))
					geomClasses.Delete(geomClass); //This is not an utility feature class.
			}

			//1. Get utility feature classes.
			var utilityFeatureClasses = new HashMap<long, UtilityFeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (FeatureClass geomClass in geomClasses)
			{
				foreach (UtilityFeatureClass utilityFeatureClass in UtilityFeatureClassFactory.GetInstances(geomClass))
				{
					// Keyed by attribute class id, so if two utility feature classes share one
					// attribute class, the later one replaces the earlier.
					utilityFeatureClasses.Put(utilityFeatureClass.AttrFeatureClass.ID, utilityFeatureClass);
				}
			}

			//2. Get and create utility features.
			var filterMap = new MultiHashMap<long, Feature, List<Feature>>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<Feature>.Instance);
			foreach (Feature geomFeature in geomFeatures)
			{
				// Ignore the feature if the feature class is not supported.
				if (!geomClasses.Contains(geomFeature.FeatureClass))
					continue;

				// Check the utility feature class identifier
				var attrClassIdAttrValue = geomFeature.Attributes.Get("F_CLASS_ID_ATTR");
				if (!attrClassIdAttrValue.IsDBNull)
				{
					// Features with a null F_CLASS_ID_ATTR never reach any group, so they produce
					// no utility feature at all, unlike the single-class lookups, which accept a
					// null class id.
					filterMap.AddValue(attrClassIdAttrValue.ValueLong, geomFeature);
				}
			}

			// Create the utility features from the valid geometric features.
			var result = new List<UtilityFeature>();

			foreach (var kvp in filterMap)
			{
				// Groups whose attribute class id matches none of the found utility feature
				// classes are dropped without error; the result follows group order, not input
				// order.
				if (utilityFeatureClasses.TryGetValue(kvp.Key, out UtilityFeatureClass utilityFeatureClass))
				{
					result.AddRange(utilityFeatureClass.GetUtilityFeaturesFromGeomFeatures(kvp.Value));
				}
			}

			return result;
		}

		/// <summary>
		/// Builds utility features from attribute features of any classes; one attribute feature
		/// yields one result per referring geometry, or one without geometry if none refers to it.
		/// </summary>
		[NotNull]
		public static List<UtilityFeature> CreateUtilityFeaturesFromMixedAttrFeatures([NotNull] ICollection<Feature> attrFeatures)
		{
			if (attrFeatures == null)
				throw new ArgumentNullException("attrFeatures");

			// Attribute features are grouped by geometry class and sorted by FID within a group; a
			// repeated FID keeps one entry, so duplicates in the input give one result each, not
			// two.
			var sst = new HashMap<FeatureClass, BTree<long, Feature>>(EqualityComparers.EquatableEqualityComparer<FeatureClass>.Instance);
			foreach (var attrFeature in attrFeatures)
			{
				var fc = attrFeature.FeatureClass;
				UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);

				// Attribute features whose class has no utility feature class are dropped without
				// error.
				if (utilityFeatureClass != null)
				{
					//This is an utility feature class.
					if (!sst.TryGetValue(utilityFeatureClass.GeomFeatureClass, out BTree<long, Feature> lst))
					{
						lst = new BTree<long, Feature>(Comparers.Int64Comparer.Instance);
						sst.Add(utilityFeatureClass.GeomFeatureClass, lst);
					}
					lst.Put(attrFeature.FID, attrFeature);
				}
			}

			var result = new List<UtilityFeature>();

			foreach (var kvp in sst)
			{
				FeatureClass geomClass = kvp.Key;
				BTree<long, Feature> attrs = kvp.Value;

				var checkupMap = new Collections.Generic.HashSet<long>();

				// The FID list is split into several IN conditions, presumably to stay within a
				// per-statement limit; each pair is a condition and its parameters.
				foreach (var v in kvp.Key.Connection.BuildMultipleInConditionsEnumerable(attrs.Keys, geomClass.Attributes.Get("FID_ATTR")))
				{
					foreach (Feature geomFeature in geomClass.GetFeatures(v.Key, v.Value))
					{
						// attrs holds only the requested FIDs, and each returned geometry matched
						// one of them through the IN condition, so this lookup finds its attribute
						// feature.
						long attrFID = geomFeature.Attributes.Get("FID_ATTR").ValueLong;
						Feature attrFeature = attrs[attrFID];
						Attribute classIdAttr = geomFeature.Attributes.Get("F_CLASS_ID_ATTR");
						if (!classIdAttr.IsDBNull && classIdAttr.ValueLong != attrFeature.FeatureClass.ID)
							continue;

						// Looked up per feature from the attribute class; every attribute class in
						// this group maps to the same geometry class, but not necessarily to the
						// same utility feature class.
						UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attrFeature.FeatureClass);
						result.Add(utilityFeatureClass.GetUtilityFeature(geomFeature, attrFeature));
						// Attribute FIDs that some geometry refers to are recorded here; the rest
						// are emitted below as features without geometry.
						checkupMap.Put(attrFID);
					}
				}
				//Create utility features with a missing geometry feature.

				foreach (Feature value in attrs.Values)
				{
					if (!checkupMap.Contains(value.FID))
					{
						UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(value.FeatureClass);
						result.Add(utilityFeatureClass.GetUtilityFeature(null, value));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>Returns the hash code.</returns>
		public override int GetHashCode()
		{
			// Both IDs count, matching Equals; XOR gives the same hash for swapped IDs, which only
			// causes collisions.
			return AttrFeatureClass.ID.GetHashCode() ^ GeomFeatureClass.ID.GetHashCode();
		}

		/// <summary>
		/// Gets a value indicating whether the specified object is equal to this instance.
		/// </summary>
		/// <returns>Returns true, if the given object is equal to this instance. Otherwise false.</returns>
		public override bool Equals([CanBeNull] object obj)
		{
			return Equals(obj as UtilityFeatureClass);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>Returns true, if the given object is equal to this instance. Otherwise false.</returns>
		public bool Equals([CanBeNull] UtilityFeatureClass other)
		{
			if (other == null)
				return false;

			// Two instances are equal when both class IDs match, whether or not they are the same
			// object.
			return EqualityComparers.Int64EqualityComparer.Instance.Equals(AttrFeatureClass.ID, other.AttrFeatureClass.ID)
				&& EqualityComparers.Int64EqualityComparer.Instance.Equals(GeomFeatureClass.ID, other.GeomFeatureClass.ID);
		}

		/// <summary>
		/// Check the input UtilityFeature.
		/// </summary>
		/// <param name="utilityFeature">An input UtilityFeature.</param>
		/// <param name="geomFeature">An output Geometry Feature of the UtilityFeature.</param>
		/// <param name="attrFeature">An output Attribution Feature of the UtilityFeature.</param>
		/// <exception cref="System.ArgumentNullException">utilityFeature is a null reference.</exception>
		private void CheckUtilityFeature([NotNull] UtilityFeature utilityFeature, [CanBeNull] out Feature geomFeature, [CanBeNull] out Feature attrFeature)
		{
			if (utilityFeature == null)
				throw new ArgumentNullException("utilityFeature");

			attrFeature = utilityFeature.AttrFeature;
			geomFeature = utilityFeature.GeomFeature;
			// At least one feature must be present; each present one must belong to this class.
			if ((attrFeature == null) && (geomFeature == null))
			{
				throw new ArgumentException("Either the geometry or the attribute feature of the utility feature needs to be set.", "utilityFeature");
			}
			if ((geomFeature != null) && this.GeomFeatureClass != geomFeature.FeatureClass)
			{
				throw new WrongFeatureClassException(this.GeomFeatureClass, geomFeature.FeatureClass);
			}
			if ((attrFeature != null) && (this.AttrFeatureClass != attrFeature.FeatureClass))
			{
				throw new WrongFeatureClassException(this.AttrFeatureClass, attrFeature.FeatureClass);
			}
		}
	}
}
