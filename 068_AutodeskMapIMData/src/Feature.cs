using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents a feature within a feature class. Each feature has storage location for
    /// attribute values of attributes from parent feature class and feature geometry.
    /// </summary>
    /// <example>
    /// This sample shows how to use a filter expression with a FeatureClass object.
    /// <code>
    /// DataParameter param0 = new DataParameter("area", DbDataType.Double, 100000, ParameterDirection.Input);
    /// string conditions = @"area >= :area and IsValid = true";
    /// Console.WriteLine("Selecting features using condition string: {0}", conditions);
    /// foreach (Feature feature in streetsFC.GetFeatures(conditions, new[] { param0 }))
    /// {
    ///   Console.WriteLine("FID: {0} - NAME: {1}", feature.FID, feature.Attributes["NAME"].Value);
    /// }
    /// </code>
    /// </example>
	[System.Diagnostics.DebuggerDisplay("FID: {FID}, FC: {FeatureClass.Name}")]
    public partial class Feature : Row, IFormattable, IEquatable<Feature>
    {
        /// <summary>
        /// Column identifying the unique feature identifier (fid)
        /// </summary>
        public const string FIDColumn = "FID";

        /// <summary>
        /// Column with the parent feature identifier (fid).
        /// Used to identify the parent feature for compound feature classes.
        /// </summary>
        public const string FIDParentColumn = "FID_PARENT";

        /// <summary>
        /// Column with the label definition id.
        /// Used to identify the label type for compound label feature classes.
        /// </summary>
        public const string LabelDefIdColumn = "LABEL_DEF_ID";

        /// <summary>
        /// Cached FID attribute, looked up on the first FID read.
        /// </summary>
        [CanBeNull]
        private Attribute _fid;

        [CanBeNull]
        private JobFeatureInfo _jobFeatureInfo;

		/// <summary>
		/// Creates <see cref="Feature"/> instance.
		/// </summary>
		/// <param name="featureClass">parent feature class</param>
		/// <param name="fid">feature ID</param>
		public Feature([NotNull] FeatureClass featureClass, long fid)
			: base(featureClass, fid)
		{ }
		/// <summary>
		/// Creates <see cref="Feature"/> instance.
		/// </summary>
		/// <param name="featureClass">parent feature class</param>
		/// <param name="fid">feature ID</param>
		public Feature([NotNull] FeatureClass featureClass, long fid, bool useReferenceRows)
			: base(featureClass, fid, featureClass.Attributes, useReferenceRows)
		{ }
		/// <summary>
		/// Creates <see cref="Feature"/> instance.
		/// </summary>
		/// <param name="featureClass">parent feature class</param>
		/// <remarks>In order to avoid problems when the created feature contained a geometry we create the attributes query with the dummy value <see cref="DBNull.Value"/>.
		/// As the result we will get an empty geometry (if FC has a geomtry field) and create a a new feature. Each feature created from a feature class will have a proper
		/// geometry type assigned to it.</remarks>
		public Feature([NotNull] FeatureClass featureClass)
			: base(featureClass, featureClass.Attributes, DBNull.Value)
		{ }

		/// <summary>
		/// Create <see cref="Feature"/> instance.
		/// </summary>
		/// <param name="row">source row</param>
		public Feature([NotNull] Row row)
			: base(row)
		{ }

		/// <summary>
        /// Gets identifier of the feature. You cannot set the identifier; it is assigned automatically
        /// every time you add a feature into a feature class.
        /// </summary>
        public long FID
        {
			get
			{
				// When the class has no FID column, _fid stays null, so the lookup is retried on
				// every read and -1 is returned. A negative FID also turns on
				// UseServerSidePrimaryKey.
				if (_fid == null)
				{
					_fid = Attributes[FIDColumn];
					if (_fid == null)
						return -1;
				}
				return Convert.ToInt64(_fid.Value);
			}
			set
			{
				// The setter looks the attribute up again rather than using the cache, and it
				// throws when the class has no FID column.
				Attribute attribute = Attributes[FIDColumn];
				if (attribute == null)
					throw new InvalidFeatureClassDefinitionException();
				attribute.Value = value;
			}
        }

        /// <summary>
        /// Gets parent feature class of this feature. You cannot set the parent feature class; it is
        /// assigned implicitly at the time when you create a new feature. Each feature is owned by
        /// its parent feature class.
        /// </summary>
        public FeatureClass FeatureClass
        {
            get { return myTable as FeatureClass; }
        }

        public override Geometry Geometry
        {
            get
            {
                Attribute attribute = Attributes.Geometry;
                if (attribute != null)
                {
                    // Lazy load: selects only the geometry column for this FID the first time the
                    // geometry is read.
                    if (!GeometryRead)
                    {
                        ILog log = LogManager.GetLogger(GetType());
                        log.DebugFormat("Lazy read of the feature geometry (FID = {0}) for feature class ({1}) from the database!", FID, FeatureClass.Name);

                        ISqlBuilder converter = Factory.GetInstance(FeatureClass.Connection).CreateSqlBuilder(FeatureClass.Connection);
                        DataParameter featureIDParameter;
                        string condition = converter.BuildSingleCondition(FIDColumn, DbDataType.Int64, FID, "fid", 
                            new Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute>(() => Attributes.PrimaryKey.IAttribute), out featureIDParameter);
                        var values = FeatureClass.ITable.Select(new[] { new KeyValuePair<IAttribute, Type>(attribute.IAttribute, typeof(Geometry)) }, condition, new[] { featureIDParameter });
                        // If no row matches, the value is left as it was, but GeometryRead is
                        // still set, so the load is not retried.
                        foreach (object[] values1 in values)
                        {
                            attribute.Value = values1[0];
                            // Keeps the loaded geometry from counting as a user edit.
                            attribute.Modified = false; //just do not triger the database refresh
                        }
                        GeometryRead = true;
                    }
                    return attribute.Value as Geometry;
                }
                return null;
            }
            set
            {
                // Attribute tables never take a geometry.
                if (FeatureClass.IsAttributeTable)
                    throw new WrongFeatureClassTypeException();
                Attribute attribute = Attributes.Geometry;
                if (attribute == null)
                {
                    // A guest without COORD_WRITE gets the privilege error instead of the
                    // class-type error. All other callers get WrongFeatureClassTypeException.
                    if ((FeatureClass.Connection).IsGuestUser)   // Guest has no Write privilege
                    {
                        if (!FeatureClass.IsDatabaseOperationAllowed(new[] { PrivilegeType.Update }))
                        {
                            throw new FeatureClassInsufficientPrivilegesException(FeatureClass, new[] { PrivilegeType.Update });
                        }
                    }

                    throw new WrongFeatureClassTypeException();
                }
                // Null clears the geometry for any class type and marks it read, so a later get
                // does not reload the old value from the database.
                if (value == null) //it handles also the DBNull case
                {
                    attribute.Value = value;
                    isGeometryRead = true;
                    return;
                }

                // Label, Point and Centroid classes accept only a Point.
                if (FeatureClass.Type == FeatureClassType.Label || FeatureClass.Type == FeatureClassType.Point || FeatureClass.Type == FeatureClassType.Centroid)
                {
                    var geom = value as Point;
                    if (geom != null)
                    {
                        attribute.Value = geom;
                        isGeometryRead = true;
                        return;
                    }
                    else
                        throw new WrongGeometryTypeException();
                }
                if (FeatureClass.Type == FeatureClassType.CompoundLineString || FeatureClass.Type == FeatureClassType.LineString)
                {
                    var geom = value as LineString;
                    // A Polygon that passes the LineString cast is still rejected for line
                    // classes.
                    if (geom != null && !(geom is Polygon))
                    {
                        attribute.Value = geom;
                        isGeometryRead = true;
                        return;
                    }
                    else
                        throw new WrongGeometryTypeException();
                }
                if (FeatureClass.Type == FeatureClassType.CompoundPolygon || FeatureClass.Type == FeatureClassType.Polygon)
                {
                    // Polygon classes accept a Polygon or a MultiPolygon and store the value as
                    // given.
                    var polygon = value as Polygon;
                    if(polygon == null)
                    {
                        //accept a multipolygon also
                        var multiPoly = value as MultiPolygon;
                        if (multiPoly == null)
                            throw new WrongGeometryTypeException();
                    }

                    attribute.Value = value;
                    isGeometryRead = true;
                    return;
                }
                // Collection and Dimension classes accept any geometry type.
                if (FeatureClass.Type == FeatureClassType.Collection || FeatureClass.Type == FeatureClassType.Dimension)
                {
                    attribute.Value = value;
                    isGeometryRead = true;
                    return;
                }
                if (FeatureClass.Type == FeatureClassType.Attribute)
                    throw new WrongFeatureClassTypeException();

                // Any class type not listed above is rejected.
                throw new NotImplementedException("FeatureClassType not supported");
            }
        }

        /// <summary>
        /// Gets list of features of parent feature class. The list contains features of all
        /// parent feature classes defined by relations connected with this feature class, and only those 
        /// feature of the parent feature class of specified relation, the 
        /// relation's child key of which is referenced by this feature.
        /// </summary>
        /// <returns>A collection of parent features in a feature list.</returns>
        [NotNull]
        public FeatureList ParentFeatures
        {
            get
            {
                FeatureList features = new FeatureList();
                // Only active relations with a parent class are followed. A null child key yields
                // no parent for that relation.
                foreach (var relation in FeatureClass.Connection.Relations[FeatureClass.Name, false, true])
                {
                    if ((relation.ParentFeatureClass != null) && relation.Active)
                    {
                        Attribute childKeyAttribute = Attributes[relation.ChildColumnName];
                        if (null == childKeyAttribute)
                        {
                            // A relation whose child column is absent from this feature is a
                            // schema error and aborts the whole lookup.
                            throw new RelationInvalidException(FeatureClass.Connection, string.Format(Resources.RelationChildAttributeClassDoesNotExist, FeatureClass.Name, relation.ChildColumnName));
                        }
                        if (!childKeyAttribute.IsDBNull)
                        {
                            Attribute parentKeyAttribute = relation.ParentFeatureClass.Attributes.Get(relation.ParentColumnName);

                            // If the parent column is the primary key, there is at most one parent
                            // and a missing one is skipped. Otherwise a query by the parent column
                            // may add several features.
                            if (parentKeyAttribute.IsPrimaryKey)
                            {
                                long parentID = childKeyAttribute.ValueLong;
                                Feature parentFeature = relation.ParentFeatureClass.GetFeature(parentID);
                                if (parentFeature != null)
                                    features.Add(parentFeature);
                                continue;
                            }
                            else
                            {
                                DataParameter referenceKeyParameter;
                                string conditions = relation.ParentFeatureClass.Connection.BuildSingleCondition(childKeyAttribute.Value, parentKeyAttribute,
                                    out referenceKeyParameter);
                                features.AddRange(relation.ParentFeatureClass.GetFeatures(conditions, new[] { referenceKeyParameter }));
                            }


                        }
                    }
                }

                return features;
            }
        }

        /// <summary>
        /// Get the compound parent feature if this FC is compound
        /// </summary>
        [CanBeNull]
        public Feature CompoundParentFeature
        {
            get
            {
                // Returns null unless this class is the child of its compound.
                var compound = FeatureClass.Connection.Compounds[FeatureClass];
                if (compound == null)
                    return null;
                if (compound.ChildFeatureClassID != FeatureClass.ID)
                    return null;
                // The first parent relation that points at the compound's parent class decides the
                // result. Its child column holds the parent FID.
                foreach (var relation in FeatureClass.ParentRelations)
                {
                    var parentFc = relation.ParentFeatureClass;
                    if (parentFc == null || parentFc.ID != compound.ParentFeatureClassID)
                        continue;

                    long parentID = Attributes.Get(relation.ChildColumnName).ValueLong;
                    return parentFc.GetFeature(parentID);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets list of child features. The list contains features of all child feature class defined
        /// by relations connected with this feature class and only those feature of the Child feature 
        /// class of specified relation, the relation's parent key of which is referenced by this feature
        /// </summary>
        /// <returns>A collection of child features in a feature list.</returns>
        [NotNull]
        public FeatureList ChildFeatures
        {
            get { return GetChildFeatures(false,false); }
        }


        /// <summary>
        /// Gets list of child compound features.
        /// </summary>
        /// <returns>A collection of child features in a feature list.</returns>
        [NotNull]
        public FeatureList CompoundChildFeatures
        {
            get { return GetChildFeatures(true,false); }
        }

        /// <summary>
        /// Gets list of child label features for this feature.
        /// </summary>
        /// <returns>A collection of child features in a feature list.</returns>
        [NotNull]
        public FeatureList LabelChildFeatures
        {
            get { return GetChildFeatures(false,true); }
        }


        /// <summary>
        /// True if any attribute is modified. Setting it forces the same flag on every attribute.
        /// </summary>
        public bool Modified {
            get
            {
                foreach (Attribute attribute in myAttributes)
                {
                    if (attribute.Modified)
                        return true;
                }
                return false;
            }
            set
            {
                foreach (Attribute attribute in myAttributes)
                {
                    attribute.Modified = value;
                }
            }
        }


        /// <summary>
        /// Gets information (i.e. if the <see cref="Feature"/> is inserted, updated, deleted ...) for the current <see cref="Job"/>.
        /// </summary>
        [NotNull]
        public JobFeatureInfo JobInfo
        {
            get
            {
                // Created once and reused, so the cached job operation survives across calls.
                if (_jobFeatureInfo == null)
                    _jobFeatureInfo = new JobFeatureInfo(this, this.FeatureClass.Connection);
                return _jobFeatureInfo;
            }
        }

        /// <summary>
        /// Gets a flag if the <see cref="Feature"/> is Locked by a Job.
        /// </summary>
        public bool Locked
        {
            // False when jobs are disabled. Otherwise the lock is checked against the selected
            // job.
            get { return FeatureClass.Connection.IsJobEnabled && IsLocked(FeatureClass.Connection.Jobs.Selected.ID, out _); }
        }

        public bool IsLocked(long jobId, out long? lockedJobId)
        {
            var fid = FID;
            // Locked only when the check succeeds and returns an entry for this FID. lockedJobId
            // then holds the locking job.
            if (FeatureClass.CheckFeaturesLocked(jobId, new []{fid}, out var lockStatuses)
                && lockStatuses != null
                && lockStatuses.TryGetValue(fid, out var lockedJob))
            {
                lockedJobId = lockedJob;
                return true;
            }

            lockedJobId = null;
            return false;
        }

        [NotNull]
        public FeatureList GetLabelFeatures([NotNull] LabelDef labelDef)
        {
            return GetLabelFeatures(labelDef, false);
        }

        [NotNull]
        public FeatureList GetLabelFeatures([NotNull] LabelDef labelDef, bool withGeometries) {
            if (labelDef == null)
                throw new ArgumentNullException("labelDef");

            // Returns an empty list, never null, when the class has no label class.
            FeatureList list = null;
            FeatureClass labelFC = FeatureClass.LabelFeatureClass;
            if (labelFC != null) {
                // Matches labels whose FID_PARENT is this FID and whose LABEL_DEF_ID is the
                // definition's ID, both bound as parameters.
                string conditions = String.Format("{0}= :parentFID AND {1}= :labelDef", FIDParentColumn, LabelDefIdColumn);

                var dpList = new System.Collections.Generic.List<DataParameter>();
                dpList.Add(new DataParameter("parentFID", DbDataType.Int64, FID, System.Data.ParameterDirection.Input));
                dpList.Add(new DataParameter("labelDef", DbDataType.Int64, labelDef.ID, System.Data.ParameterDirection.Input));

                list = labelFC.GetFeatures(withGeometries, conditions, dpList);
            }
            else {
                list = new FeatureList();
            }
            return list;
        }

        public override bool Equals(object obj)
        {
			if (obj == null || !(obj is Feature))
				return false;
			Feature fet = obj as Feature;
            // Features from different classes are never equal, even when the row comparison would
            // match.
            if (this.FeatureClass != fet.FeatureClass)
                return false;
            return base.Equals(fet);
        }

        public override int GetHashCode()
        {
			// Hashing only the FID means equal FIDs in different classes share a bucket but still
			// compare unequal.
			return FID.GetHashCode();
        }

        /// <summary>
        /// Apply the content of a feature in the model feature class to this copy
        /// </summary>
        /// <param name="modelFid">a feature ID from the model feature class for this feature class</param>
        public void ApplyModel(long modelFid)
        {
            // Throws InvalidOperationException when this class has no model class, and
            // ArgumentOutOfRangeException when the model FID does not exist.
            var modelFc = FeatureClass.ModelFeatureClass;
            if (modelFc == null)
                throw new InvalidOperationException();

            var modelFeature = modelFc.GetFeature(modelFid);
            if (modelFeature == null)
                throw new ArgumentOutOfRangeException("fid");

            ApplyModel(modelFeature);
        }

        /// <summary>
        /// Apply the content of a feature in the model feature class to this copy
        /// </summary>
        /// <param name="modelFeature">A feature in this FC's model FC to apply to this feature</param>
        public void ApplyModel([NotNull] Feature modelFeature) {
            var modelFc = FeatureClass.ModelFeatureClass;
            if (modelFc == null)
                throw new InvalidOperationException();

            if (modelFeature == null)
                throw new ArgumentNullException("modelFeature");
            // The model feature must belong to this class's own model class.
            if (!modelFc.Equals(modelFeature.FeatureClass))
                throw new ArgumentOutOfRangeException("modelFeature");

            // Only non-system attributes that exist in both classes are copied. System attributes
            // on either side are never overwritten.
            foreach (var modelAttr in modelFeature.Attributes)
            {
                if (modelAttr.IsSystemAttribute)
                    continue;

                var attr = Attributes[modelAttr.Name];
                if (attr == null || attr.IsSystemAttribute)
                    continue;

                // Assigns only when the target is null or differs from the model value. Equal
                // non-null values are left untouched.
                if (attr.IsDBNull || !Equals(attr.Value, modelAttr.Value))
                    attr.Value = modelAttr.Value;
            }
        }

        /// <summary>
        /// true if the primary key in ITable should be replaced by a unique server-side sequence value when calling
        /// the base methods <see cref="Row.Save"/> and <see cref="Row.Save(bool)"/>
        /// </summary>
        internal override bool UseServerSidePrimaryKey {
            // Any negative FID, including the -1 returned when the FID column is missing, makes
            // Save take the key from a server-side sequence.
            get { return FID < 0; }
        }

        [NotNull]
        private FeatureList GetChildFeatures(bool onlyCompoundChildren, bool onlyLabelChildren)
        {
            // The compound and label flags only take effect when the matching child class exists.
            // Otherwise the call falls through to all active child relations, so
            // CompoundChildFeatures and LabelChildFeatures can return ordinary relation children.
            if (onlyCompoundChildren && FeatureClass.CompoundChildFeatureClass != null)
            {
                var attr = FeatureClass.CompoundChildFeatureClass.Attributes.Get(FIDParentColumn);
                DataParameter dp;
                var condition = FeatureClass.Connection.BuildSingleCondition(FID, attr, out dp);

                return FeatureClass.CompoundChildFeatureClass.GetFeatures(false, condition, new[] { dp });

            }
            if (onlyLabelChildren && FeatureClass.LabelFeatureClass != null)
            {
                var attr = FeatureClass.LabelFeatureClass.Attributes.Get(FIDParentColumn);
                DataParameter dp;
                var condition = FeatureClass.Connection.BuildSingleCondition(FID, attr, out dp);

                return FeatureClass.LabelFeatureClass.GetFeatures(false, condition, new[] { dp });

            }
            var features = new FeatureList();
            foreach (var relation in FeatureClass.Connection.Relations[FeatureClass.Name, true, false])
            {
                if ((relation.ChildFeatureClass != null) && relation.Active)
                {
                    // Each active child relation is queried by this feature's parent-key value,
                    // and the results of all relations are concatenated.
                    var parentKeyAttribute = Attributes.Get(relation.ParentColumnName);
                    var childKeyAttribute = relation.ChildFeatureClass.Attributes.Get(relation.ChildColumnName);
                    DataParameter childKeyParameter;
                    string conditions = FeatureClass.Connection.BuildSingleCondition(parentKeyAttribute.Value, childKeyAttribute, out childKeyParameter);
                    FeatureList childFeatures = relation.ChildFeatureClass.GetFeatures(false, conditions, new[] { childKeyParameter });
                    features.AddRange(childFeatures);
                }
            }
            return features;
        }

        [CanBeNull]
        public string GetStringForUser()
        {
            // Uses the class's representation template. When that template is empty or cannot be
            // applied, the default representation is used, and the result can still be null.
            var frh = FeatureRepresentationHelper.Create(this);

            string result;
            var representationFormat = FeatureClass.Representation;
            if (string.IsNullOrEmpty(representationFormat) ||
                !frh.GetStringForUser(representationFormat, out result))
            {
                frh.GetStringForUser(FeatureClass.DefaultRepresentation, out result);
            }

            return result;
        }

        public bool GetStringForUser([NotNull] string template, [CanBeNull] out string representation)
        {
            var frh = FeatureRepresentationHelper.Create(this);

            return frh.GetStringForUser(template, out representation);
        }

		[NotNull]
		public string ToString([CanBeNull]string format, [CanBeNull]IFormatProvider formatProvider)
		{
			// An empty format returns the FID alone.
			if (string.IsNullOrEmpty(format))
				return FID.ToString(formatProvider);

			// The format has the form "ATTRIBUTE|net-format", for example "LENGTH|F2" gives
			// "12.50" for 12.5. Empty parts are removed, so "|F2" makes "F2" the attribute name.
			var args = format.Split(new[] { '|' }, 2, StringSplitOptions.RemoveEmptyEntries);
			var attr = Attributes[args[0]];
			if (attr == null)
                throw new FormatException(String.Format(Resources.FormatExceptionTextAttrNotFound, format));

            // A null value returns the localized null text and ignores any format part.
            if (attr.IsDBNull)
				return Resources.FormatedNullValue;

			format = args.Length > 1 ? args[1] : null;

			if (attr.Type == DataType.Date || attr.Type == DataType.TimeStamp)
				return attr.ValueDateTime.ToString( format, formatProvider);
				
            if (attr.Type == DataType.Number)
			{
				// Number attributes with scale 0 are formatted as long values, and all others as
				// double values.
				if (attr.Scale == 0)
					return attr.ValueLong.ToString(format, formatProvider);
				return attr.ValueDouble.ToString(format, formatProvider);
            }

            // Any other type ignores the format part and uses only the provider.
            return attr.ValueString.ToString(formatProvider);
		}

        public bool Equals([CanBeNull] Feature other)
        {
            // Unlike Equals(object), this compares rows only, without the FeatureClass check.
            return base.Equals((Row) other);
        }
    }
}
