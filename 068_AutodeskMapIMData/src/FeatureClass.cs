using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Doc.Internal;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// <para>Describes a feature class: its name, type, geometry settings and its relations to other feature classes.</para>
    /// </summary>
    [DebuggerDisplay("ID: {ID}, Name: {Name}, Type: {Type}")]
    public sealed partial class FeatureClass : Table, Jobs3.IJobTable, IEquatable<FeatureClass>, IEnumerable<Feature>
    {
        /// <summary>
        /// The maximum length of the <see cref="FeatureClass.Name"/> property
        /// </summary>
        [Obsolete("Please use the validation framework to check whether the length is valid", true)]
        public const int MAX_NAME_LENGTH = 25;

        /// <summary>
        /// The default value for the <see cref="FeatureClass.Tolerance"/> property
        /// </summary>
        public const double DefaultBuffer = 0;


        /// <summary>
        /// The default value for the <see cref="FeatureClass.Tolerance"/> property at the time of potential Job creation
        /// </summary>
        public const double DefaultJobBuffer = 0.005;

        /// <summary>
        /// Rule Definition ID for FeatureClass
        /// </summary>
        private const long RULE_DEF_ID_ROUND_GEOMETRY = 25;

        /// <summary>
        /// The spatial processing mask of the feature class
        /// </summary>
        public const string DefaultSpatialMask = "anyinteract";

        // nasty const expressions ...
        private const bool defaultReadOnly = false;
        /// <summary>
        /// These defaults match the literal false values the constructors pass for readOnly and
        /// tableDoesNotExist.
        /// </summary>
        private const bool defaultTableDoesNotExists = false;
        private const bool defaultObjectAlreadyExists = false;

        private Doc.Internal.TbDictionary entry;

        /// <summary>
        /// Used to prevent the feature from sending events when events interfere with certain operations
        /// </summary>
        private readonly ConditionalValidator<long, bool> suppressEvents = new ConditionalValidator<long, bool>(false);

        private FeatureClass labelFC;
        /// <summary>
        /// Set once the label lookup has run, so a null label class is cached as well as a found
        /// one.
        /// </summary>
        private bool labelFcRead;

        [NotNull] private readonly IFeatureClass iFeatureClass;

        #region Attribute Table Point Number Column and its related properties
        private const string TB_POINTNUMBER = "TB_POINTNUMBER";
        #endregion

        #region Attribute Table Accuracy and Reliability column constants and properties
        private const string TB_ACCURACY_POSITION = "TB_ACCURACY_POSITION";
        private const string TB_ACCURACY_HEIGHT = "TB_ACCURACY_HEIGHT";
        private const string TB_RELIABILITY_POSITION = "TB_RELIABILITY_POSITION";
        private const string TB_POSITION_RELIABLE = "TB_POSITION_RELIABLE";
        private const string TB_RELIABILITY_HEIGHT = "TB_RELIABILITY_HEIGHT";
        private const string TB_HEIGHT_RELIABLE = "TB_HEIGHT_RELIABLE";
        #endregion
        

        #region CTOR's...

        internal FeatureClass([NotNull] TBConnection connection, [NotNull] Doc.Internal.TbDictionary entry)
            : base(connection, entry.Name)
        {
            // This check runs after the base constructor has already read entry.Name, so a null
            // entry fails there first with a NullReferenceException.
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }
            this.entry = entry;

            // As in the public constructors, the provider object is created only after the entry
            // is set.
            iFeatureClass = DAL.Factory.GetInstance(connection).CreateFeatureClass(connection, this);
        }

        /// <summary>
        /// Creates a new feature class with a name, feature type and parent topic
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        public FeatureClass([NotNull] TBConnection connection, string name, FeatureClassType type,
                            Topic parentTopic)
            : this(connection, name, name, type, parentTopic, long.MinValue, connection.DefaultDimension,
                   connection.DefaultSpatialTolerance, connection.DefaultCoordinateSystem, false, false,
                   DefaultSpatialMask, connection.DefaultMinX, connection.DefaultMaxX, connection.DefaultMinY, connection.DefaultMaxY, connection.DefaultMinZ, connection.DefaultMaxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, caption, feature type and parent topic
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        public FeatureClass([NotNull] TBConnection connection, string name, string caption,
                            FeatureClassType type, Topic parentTopic)
            : this(connection, name, caption, type, parentTopic, long.MinValue, connection.DefaultDimension,
                   connection.DefaultSpatialTolerance, connection.DefaultCoordinateSystem, false, false,
                   DefaultSpatialMask, connection.DefaultMinX, connection.DefaultMaxX, connection.DefaultMinY, connection.DefaultMaxY, connection.DefaultMinZ, connection.DefaultMaxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, feature type, parent topic and parent feature class ID
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="parentFeatureClassID"></param>
        public FeatureClass([NotNull] TBConnection connection, string name, FeatureClassType type,
                            Topic parentTopic, long parentFeatureClassID)
            : this(connection, name, name, type, parentTopic, parentFeatureClassID, connection.DefaultDimension,
                   connection.DefaultSpatialTolerance, connection.DefaultCoordinateSystem, false, false,
                   DefaultSpatialMask, connection.DefaultMinX, connection.DefaultMaxX, connection.DefaultMinY, connection.DefaultMaxY, connection.DefaultMinZ, connection.DefaultMaxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, caption, feature type, parent topic and parent feature class ID
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="parentFeatureClassID"></param>
        public FeatureClass([NotNull] TBConnection connection, string name, string caption,
                            FeatureClassType type, Topic parentTopic, long parentFeatureClassID)
            : this(connection, name, caption, type, parentTopic, parentFeatureClassID, connection.DefaultDimension,
                   connection.DefaultSpatialTolerance, connection.DefaultCoordinateSystem, false, false,
                   DefaultSpatialMask, connection.DefaultMinX, connection.DefaultMaxX, connection.DefaultMinY, connection.DefaultMaxY, connection.DefaultMinZ, connection.DefaultMaxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, caption, feature type, parent topic and parent feature class ID
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="parentFeatureClassID"></param>
        /// <param name="readOnly">If set to true the feature class is not changeable when the document is saved.</param>
        public FeatureClass([NotNull] TBConnection connection, string name, string caption,
                            FeatureClassType type, Topic parentTopic, long parentFeatureClassID, bool readOnly)
            : this(connection, name, caption, type, parentTopic, parentFeatureClassID, connection.DefaultDimension,
                   connection.DefaultSpatialTolerance, connection.DefaultCoordinateSystem, readOnly, false,
                   DefaultSpatialMask, connection.DefaultMinX, connection.DefaultMaxX, connection.DefaultMinY, connection.DefaultMaxY, connection.DefaultMinZ, connection.DefaultMaxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, feature type and parent topic
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="dimensions">Active dimensionality of geometries in the feature class</param>
        /// <param name="tolerance"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="spatialMask"></param>
        /// <param name="minX">Minimum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxX">Maximum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minY">Minimum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxY">Maximum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minZ">Minimum z-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxZ">Maximum z-coordinate of rectangular window containing all geometries in the feature class</param>
        public FeatureClass([NotNull] TBConnection connection, string name,
                                                        FeatureClassType type, Topic parentTopic, int dimensions,
                                                        double tolerance, ICsDescription coordinateSystem,
                                                        string spatialMask, double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
            : this(connection, name, name, type, parentTopic, long.MinValue, dimensions, tolerance, coordinateSystem, false,
                   false, spatialMask, minX, maxX, minY, maxY, minZ, maxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, caption, feature type and parent topic
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="dimensions">Active dimensionality of geometries in the feature class</param>
        /// <param name="tolerance"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="spatialMask"></param>
        /// <param name="minX">Minimum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxX">Maximum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minY">Minimum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxY">Maximum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minZ">Minimum z-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxZ">Maximum z-coordinate of rectangular window containing all geometries in the feature class</param>
        public FeatureClass([NotNull] TBConnection connection, string name,
                                                        string caption, FeatureClassType type, Topic parentTopic,
                                                        int dimensions, double tolerance,
                                                        ICsDescription coordinateSystem, string spatialMask,
                                                        double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
            : this(connection, name, caption, type, parentTopic, long.MinValue, dimensions, tolerance, coordinateSystem,
                   false,
                   false, spatialMask, minX, maxX, minY, maxY, minZ, maxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, feature type, parent topic and parent feature class ID
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="parentFeatureClassID"></param>
        /// <param name="dimensions">Active dimensionality of geometries in the feature class</param>
        /// <param name="tolerance"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="spatialMask"></param>
        /// <param name="minX">Minimum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxX">Maximum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minY">Minimum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxY">Maximum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minZ">Minimum z-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxZ">Maximum z-coordinate of rectangular window containing all geometries in the feature class</param>
        public FeatureClass([NotNull] TBConnection connection, string name,
                                                        FeatureClassType type, Topic parentTopic,
                                                        long parentFeatureClassID, int dimensions, double tolerance,
                                                        ICsDescription coordinateSystem, string spatialMask,
                                                        double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
            : this(connection, name, name, type, parentTopic, parentFeatureClassID, dimensions, tolerance,
                   coordinateSystem,
                   false, false, spatialMask, minX, maxX, minY, maxY, minZ, maxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, caption, feature type, parent topic and parent feature class ID
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="parentFeatureClassID"></param>
        /// <param name="dimensions">Active dimensionality of geometries in the feature class</param>
        /// <param name="tolerance"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="spatialMask"></param>
        /// <param name="minX">Minimum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxX">Maximum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minY">Minimum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxY">Maximum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minZ">Minimum z-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxZ">Maximum z-coordinate of rectangular window containing all geometries in the feature class</param>
        public FeatureClass([NotNull] TBConnection connection, string name,
                                                        string caption, FeatureClassType type, Topic parentTopic,
                                                        long parentFeatureClassID, int dimensions, double tolerance,
                                                        ICsDescription coordinateSystem, string spatialMask,
                                                        double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
            : this(connection, name, caption, type, parentTopic, parentFeatureClassID, dimensions, tolerance,
                   coordinateSystem, false, false, spatialMask, minX, maxX, minY, maxY, minZ, maxZ)
        {
        }

        /// <summary>
        /// Creates a new feature class with a name, caption, feature type, parent topic and parent feature class ID
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <param name="parentTopic"></param>
        /// <param name="parentFeatureClassID"></param>
        /// <param name="dimensions">Active dimensionality of geometries in the feature class</param>
        /// <param name="tolerance"></param>
        /// <param name="coordinateSystem"></param>
        /// <param name="spatialMask"></param>
        /// <param name="minX">Minimum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxX">Maximum x-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minY">Minimum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxY">Maximum y-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="minZ">Minimum z-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="maxZ">Maximum z-coordinate of rectangular window containing all geometries in the feature class</param>
        /// <param name="readOnly">If set to true the feature class is not changeable when the document is saved.</param>
        public FeatureClass([NotNull] TBConnection connection, string name,
                                                        string caption, FeatureClassType type, Topic parentTopic,
                                                        long parentFeatureClassID, int dimensions, double tolerance,
                                                        ICsDescription coordinateSystem, string spatialMask, double minX, double maxX,
                                                        double minY, double maxY, double minZ, double maxZ, bool readOnly)
            : this(connection, name, caption, type, parentTopic, parentFeatureClassID, dimensions, tolerance,
                   coordinateSystem, readOnly, false, spatialMask, minX, maxX, minY, maxY, minZ, maxZ)
        {
        }

        private FeatureClass([NotNull] TBConnection connection, string name, string caption, FeatureClassType type, Topic parentTopic, long parentFeatureClassId, int dimensions, double tolerance, ICsDescription coordinateSystem, bool readOnly, bool tableDoesNotExist, string spatialMask, double minX, double maxX, double minY, double maxY, double minZ, double maxZ) : base(connection, name)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            ValidationExceptions errors;
            // The name is checked before any entry is built, so an invalid name leaves nothing
            // half-created.
            if (!ValidationFactory.Instance.Validate(name, ValidationTarget.FeatureClass, out errors))
            {
                throw new IllegalTableNameException(name);
            }

            //make default TB_DICTIONARY entry        
            entry = new Doc.Internal.TbDictionary(Name);

            entry.Active = true;
            entry.Caption = caption;
            entry.Dimensions = dimensions;
            entry.MaxX = maxX;
            entry.MaxY = maxY;
            entry.MaxZ = maxZ;
            entry.MinX = minX;
            entry.MinY = minY;
            entry.MinZ = minZ;
            // A negative parent ID, including the long.MinValue the public constructors pass for
            // "no parent", is stored as null so the entry has no parent.
            entry.ParentID = parentFeatureClassId < 0 ? null : (long?)parentFeatureClassId;
            entry.ReadOnly = readOnly;
            entry.Representation = null;
            entry.SpatialMask = spatialMask;
            // A null coordinate system is stored as SRID 0; any other value is turned into an SRID
            // by the provider's structure support.
            if (coordinateSystem == null)
            {
                entry.SRID = 0;
            }
            else
            {
                var structure = DAL.Factory.GetInstance(connection).CreateStructureSupport(connection);
                entry.SRID = structure.GetSrid(coordinateSystem);    
            }
            entry.TableDoesNotExist = tableDoesNotExist;
            entry.Tolerance = tolerance;
            // The parent topic is dereferenced here, so a null topic throws a
            // NullReferenceException rather than an argument exception.
            entry.TopicID = parentTopic.ID;
            entry.Type = type;
            entry.UserDefinedOrientation = false;

            // The provider object is created last because it receives this instance, which should
            // already hold its filled entry.
            iFeatureClass = DAL.Factory.GetInstance(connection).CreateFeatureClass(connection, this);
        }

        /// <summary>
        /// Once set, the next read of Entry triggers a reload of all feature classes for the
        /// connection.
        /// </summary>
        private bool IsStale { get; set; }

        internal TbDictionary Entry
        {
            get
            {
                // A stale entry is refreshed by reloading all feature classes, which is expected
                // to assign a fresh entry through the setter and clear the flag; a deleted class
                // keeps its last entry because reloading would not find it.
                if (IsStale && !IsDeleted)
                {
                    Connection.FeatureClasses.Load();
                }
                return entry;
            }
            set
            {
                // The entry and the stale flag are replaced together under the lock so a reader
                // never sees a new entry still marked stale.
                lock (lockObject)
                {
                    entry = value;
                    IsStale = false;
                }
            }
        }

        #endregion CTOR's...

        /// <summary>
        /// Gets and sets whether the feature class's underlying table has been deleted.
        /// </summary>
        public bool IsDeleted { get; internal set; }

        #region Properties...

        /// <summary>
        /// The database ID assigned when saving the feature class
        /// </summary>
        public long ID
        {
            get
            {
                return Entry.ID;
            }
        }

        /// <summary>
        /// The name of the feature class
        /// </summary>
        /// <remarks>
        /// <para>This name must be unique among the tables</para>
        /// </remarks>
        [ValidationFactory(ValidationTarget.FeatureClass), UnderlyingLayerValidationRule(typeof(Doc.Internal.TbDictionary), "Name")]
        public new string Name
        {
            get
            {
                return base.Name;
            }
        }

        /// <summary>
        /// The caption of the feature class
        /// </summary>
        /// <remarks>
        /// The caption is not as important as the name for identifying the feature class.
        /// </remarks>
        [NotNull, UnderlyingLayerValidationRule(typeof(Doc.Internal.TbDictionary), "Caption")]
        public string Caption
        {
            get
            {
                return Entry.Caption;
            }
            set
            {
                Entry.Caption = value;
            }
        }

        /// <summary>
        /// The database ID of the feature class's parent topic
        /// </summary>
        /// <remarks>
        /// <para>To retrieve the actual parent topic use <seealso cref="Connection.Topics"/></para>
        /// </remarks>
        [UnderlyingLayerValidationRule(typeof(Doc.Internal.TbDictionary), "ParentTopicID")]
        public long ParentTopicID
        {
            get
            {
                return Entry.TopicID;
            }
            set
            {
                Entry.TopicID = value;
            }
        }

        /// <summary>
        /// The <see cref="FeatureClassType"/> that defines what type of features the feature class holds
        /// </summary>
        public FeatureClassType Type
        {
            get
            {
                return Entry.Type;
            }
            set
            {
                Entry.Type = value;
            }
        }

        /// <summary>
        /// The database ID of the feature class's parent feature class
        /// </summary>
        /// <remarks>
        /// <para>To retrieve the actual parent feature class use <seealso cref="FeatureClasses"/></para>
        /// </remarks>
        [UnderlyingLayerValidationRule(typeof(Doc.Internal.TbDictionary), "ParentID")]
        public long ParentFeatureClassID
        {
            get
            {
                // A missing parent is reported as long.MinValue, so callers test for a negative
                // value rather than null; the setter maps any negative value back to null.
                return !Entry.ParentID.HasValue ? long.MinValue : Entry.ParentID.Value;
            }
            set
            {
                // Any negative value clears the parent, so -1 and long.MinValue both mean "no
                // parent" and read back as long.MinValue.
                Entry.ParentID = value < 0 ? null : (long?)value;
            }
        }

        /// <summary>
        /// Gets the ID of the feature class that defines the <see cref="Caption"/>.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "ModelID")]
        public long? ModelFeatureClassID
        {
            get
            {
                return Entry.ModelID;
            }
            set
            {
                // Only a direct self-reference is rejected; longer model chains through other
                // classes are not checked. Before the class is saved its ID may not be final, so
                // this check compares against whatever ID the entry holds.
                if (value.HasValue && value.Value == ID)
                {
                    throw new ArgumentOutOfRangeException("value", "cannot be model of itself");
                }
                Entry.ModelID = value;
            }
        }

        /// <summary>
        /// Gets whether or not this feature class has a reference to a model feature class
        /// </summary>
        public bool HasModelFeatureClass { get { return ModelFeatureClass != null; } }

        /// <summary>
        /// Gets whether or not others feature classes define the <see cref="Caption"/> using this feature class.
        /// </summary>
        public bool IsModelFeatureClass
        {
            get
            {
                // An entry not held in a TbDictionaryList cannot be searched for dependants and is
                // treated as having none.
                var collection = Entry.Collection as TbDictionaryList;
                return collection != null && collection.FindEntriesWithModel(Entry).Count != 0;
            }
        }

        /// <summary>
        /// Gets the feature classes that define the <see cref="Caption"/> using this feature class.
        /// </summary>
        [NotNull]
        public ICollection<FeatureClass> FeatureClassesWithThisModel
        {
            get
            {
                var collection = Entry.Collection as TbDictionaryList;
                if (collection != null)
                {
                    ICollection<TbDictionary> entries = collection.FindEntriesWithModel(Entry);
                    if (entries.Count > 0)
                    {
                        List<FeatureClass> list = new List<FeatureClass>(entries.Count);
                        foreach (var entry in entries)
                        {
                            // The indexer may return null for an ID that is not loaded, and such a
                            // null would be added to the list.
                            list.Add(Connection.FeatureClasses[entry.ID]);
                        }

                        return list;
                    }
                }

                // An empty array is returned instead of null so the NotNull contract holds when
                // nothing uses this class as model.
                return new FeatureClass[0];
            }
        }

        /// <summary>
        /// Gets the feature class that defines the <see cref="Caption"/>.
        /// </summary>
        [CanBeNull]
        public FeatureClass ModelFeatureClass
        {
            get
            {
                // The model ID is looked up on every call, so a change to ModelFeatureClassID is
                // seen at once.
                return ModelFeatureClassID.HasValue ? Connection.FeatureClasses[ModelFeatureClassID.Value] : null;
            }
            set
            {
                if (value != null)
                {
                    ModelFeatureClassID = value.ID;
                }
                else
                {
                    ModelFeatureClassID = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the feature class is active.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "Active")]
        public bool Active
        {
            get
            {
                return Entry.Active;
            }
            set
            {
                Entry.Active = value;
            }
        }

        /// <summary>
        /// Gets/Sets whether the base table of this feature class does not exist.
        /// Always true for guest users.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "TableDoesNotExist")]
        public bool TableDoesNotExist
        {
            get
            {
                // Guest users are always told the base table is missing, whatever the stored flag
                // says; the setter still writes the stored flag.
                return Connection.IsGuestUser || Entry.TableDoesNotExist;
            }
            set
            {
                Entry.TableDoesNotExist = value;
            }
        }

        /// <inheritdoc/>
        public override bool IsDatabaseOperationAllowed(PrivilegeType[] operations, out string message, out DatabaseOperationNotAllowedReason reason)
        {
            // A non-null but empty array is rejected with the same null-argument exception as
            // null.
            if (operations == null || operations.Length == 0)
            {
                throw new ArgumentNullException("operations");
            }

            // A read-only class allows exactly one operation, a single Select; any other list,
            // including Select repeated, is refused before privileges are checked.
            if (ReadOnly && (operations.Length != 1 || operations[0] != PrivilegeType.Select))
            {
                // The caption is preferred in the message and the name is used when the caption is
                // null or empty.
                message = string.Format(Resources.Msg_FeatureClassReadOnly, string.IsNullOrEmpty(Caption) ? Name : Caption);
                reason = DatabaseOperationNotAllowedReason.TableReadOnly;
                return false;
            }

            // Privilege failures from the base check are reworded, so the base message and reason
            // are always replaced here.
            if (!base.IsDatabaseOperationAllowed(operations, out message, out reason))
            {
                message = string.Format(Resources.Msg_FeatureClassInsufficientPrivileges, string.IsNullOrEmpty(Caption) ? Name : Caption);
                reason = DatabaseOperationNotAllowedReason.InsufficientPrivileges;
                return false;
            }


            return true;
        }

        /// <summary>
        /// Determines if the feature class is read only
        /// </summary>
        /// <remarks>
        /// <para>Read only makes sense only for certain providers. For example for AutoCAD read only means saving into a file
        /// will request a new filename. (Save as)</para>
        /// </remarks>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "ReadOnly")]
        public bool ReadOnly
        {
            get
            {
                return Entry.ReadOnly;
            }
            set
            {
                Entry.ReadOnly = value;
            }
        }

        /// <summary>
        /// Gets or sets the logic to determine whether feature lies within a region, crosses its boundaries etc. To perform this check.
        /// This is used when feature class has a related region class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "SpatialMask")]
        public string SpatialMask
        {
            get
            {
                return Entry.SpatialMask;
            }
            set
            {
                Entry.SpatialMask = value;
            }
        }

        /// <summary>
        /// Determines if the feature geometries are static o dynamic.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "UserDefinedOrientation")]
        public bool UserDefinedOrientation
        {
            get
            {
                return Entry.UserDefinedOrientation;
            }
            set
            {
                Entry.UserDefinedOrientation = value;
            }
        }

        /// <summary>
        /// Determines if the user can change the elevations in the feature geometries.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "UserDefinedElevation")]
        public bool UserDefinedElevation
        {
            get { return Entry.UserDefinedElevation; }
            set { Entry.UserDefinedElevation = value; }
        }
        /// <summary>
        /// An indication of whether the geometries in the feature class are modifiable in the current project version.
        /// </summary>
        /// <returns><c>true</c> if all features within this feature class are modifiable in the current project version, <c>false</c> otherwise.</returns>
        public bool ModifiableInSelectedJob
        {
            // Without job support on the connection every class counts as editable, and no
            // selected job is needed.
            get { return !Connection.IsJobEnabled || ModifiableInJob(Connection.Jobs.Selected); }
        }

        /// <summary>
        /// An indication of whether the geometries in the feature class are modifiable in the supplied project version.
        /// </summary>
        /// <param name="job">The project version to test modifiability in.</param>
        /// <returns><c>true</c> if all features within this feature class are modifiable in the current project version, <c>false</c> otherwise.</returns>
        public bool ModifiableInJob([NotNull] Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            // When this class is not job-enabled it is editable, unless it is a view without a
            // base table; then every view target that is a known feature class must itself be
            // editable in the job.
            if (!IsJobEnabled)
            {
                if (TableDoesNotExist && ITable != null && ITable.IsView)
                {
                    foreach (var target in ITable.ViewTargets)
                    {
                        // View targets that are not feature classes on this connection are skipped
                        // and do not block editing.
                        var tf = Connection.FeatureClasses[target.Name];
                        if ((tf != null) && !tf.ModifiableInJob(job))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            // The first job topic that contains this class decides; later topics are not
            // consulted.
            foreach (var jobTopic in job.JobTopics)
            {
                if (jobTopic.ContainsFeatureClass(this))
                {
                    return jobTopic.CurrentJobState.FeaturesEditable;
                }
            }
            // A job-enabled class that belongs to no topic of the job is not editable in it.
            return false;
        }

        /// <summary>
        /// Gets or sets the name of a liking style.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "Representation")]
        public string Representation
        {
            get
            {
                return Entry.Representation;
            }
            set
            {
                Entry.Representation = value;
            }
        }

        #endregion Properties...

        #region Feature class type specific properties...

        /// <summary>
        /// Get/Set the dimensionality of the feature geometries contained in the feature class
        /// </summary>
        /// <returns>See also <see cref="Autodesk.Map.IM.Graphic.GcDim"/> for accepted values: GcDim.gcNIv1d to GcDim.gcVIv1d inclusive</returns>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "Dimensions")]
        public override int Dimensions
        {
            get
            {
                return Entry.Dimensions;
            }
            set
            {
                Entry.Dimensions = value;
            }
        }

        /// <summary>
        /// Gets the dimensionality from the SDO_GEOMETRY metadata.
        /// </summary>
        public int SDODimensions
        {
            get
            {
                // Attribute and dimension tables carry no geometry metadata, so reading it throws
                // instead of returning a default.
                if (IsAttributeTable) throw new WrongFeatureClassTypeException();
                return GetDimensions();
            }
        }

        /// <summary>
        /// Gets/Sets the coordinate system of feature geometries contained in the feature class.
        /// </summary>
        [CanBeNull]
        public override ICsDescription CoordinateSystem
        {
            get
            {
                var structure = DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                // The coordinate system is not stored; it is rebuilt from the SRID through the
                // provider on every read.
                return structure.GetCoordinateSystem(Entry.SRID);
            }
            set
            {
                var structure = DAL.Factory.GetInstance(Connection).CreateStructureSupport(Connection);
                // Only the SRID is kept, so a description that maps to the same SRID as another
                // reads back as that one.
                Entry.SRID = structure.GetSrid(value);
            }
        }

        /// <summary>
        /// Gets the coordinate system from the SDO_GEOMETRY metadata.
        /// </summary>
        public ICsDescription SDOCoordinateSystem
        {
            get
            {
                if (IsAttributeTable) throw new WrongFeatureClassTypeException();
                return base.CoordinateSystem;
            }
        }

        /// <summary>
        /// Get/set spatial tolerance used during geometry insertion and editing.
        /// Any consecutive geometry vertices not more than tolerance apart are
        /// treated as the same 'point' during self-intersection tests, buffer
        /// generation and similar vector operations.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "Tolerance")]
        public override double Tolerance
        {
            get
            {
                return Entry.Tolerance;
            }
            set
            {
                Entry.Tolerance = value;
            }
        }

        /// <summary>
        /// Gets the effective tolerance from the SDO_GEOMETRY metadata.
        /// </summary>
        public double SDOTolerance
        {
            get
            {
                if (IsAttributeTable) throw new WrongFeatureClassTypeException();
                return GetTolerance();
            }
        }

        /// <summary>
        /// Get/set minimum X coordinate of a rectangular window containing all feature geometries in the feature class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "MinX")]
        public double MinX
        {
            get
            {
                return Entry.MinX;
            }
            set
            {
                Entry.MinX = value;
            }
        }

        /// <summary>
        /// Get/set minimum Y coordinate of a rectangular window containing all feature geometries in the feature class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "MinY")]
        public double MinY
        {
            get
            {
                return Entry.MinY;
            }
            set
            {
                Entry.MinY = value;
            }
        }

        /// <summary>
        /// Get/set minimum Z coordinate of a rectangular window containing all feature geometries in the feature class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "MinZ")]
        public double MinZ
        {
            get
            {
                return Entry.MinZ;
            }
            set
            {
                Entry.MinZ = value;
            }
        }

        /// <summary>
        /// Get/set maximum X coordinate of a rectangular window containing all feature geometries in the feature class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "MaxX")]
        public double MaxX
        {
            get
            {
                return Entry.MaxX;
            }
            set
            {
                Entry.MaxX = value;
            }
        }

        /// <summary>
        /// Get/set maximum Y coordinate of a rectangular window containing all feature geometries in the feature class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "MaxY")]
        public double MaxY
        {
            get
            {
                return Entry.MaxY;
            }
            set
            {
                Entry.MaxY = value;
            }
        }

        /// <summary>
        /// Get/set maximum Z coordinate of a rectangular window containing all feature geometries in the feature class.
        /// </summary>
        [UnderlyingLayerValidationRule(typeof(TbDictionary), "MaxZ")]
        public double MaxZ
        {
            get
            {
                return Entry.MaxZ;
            }
            set
            {
                Entry.MaxZ = value;
            }
        }
        #endregion Feature class type specific properties...

        #region Helper functions...
        
        /// <summary>
        /// Gets the label definitions for this feature class
        /// </summary>
        [NotNull]
        public ICollection<LabelDef> LabelDefinitions
        {
            get { return Connection.LabelDefs.GetAll(LabelID); }
        }

        /// <summary>
        /// Gets the ID of the label feature class for this feature class
        /// </summary>
        public long LabelID
        {
            get
            {
                var label = Connection.Labels[this];
                
                if (label != null)
                {
                    return label.ID;
                }

                // -1 marks a class without a label; it is passed on unchanged to the label
                // definition lookup.
                return -1;
            }
        }

        /// <summary>
        /// Gets the label feature class for this feature class
        /// </summary>
        [CanBeNull]
        public FeatureClass LabelFeatureClass
        {
            get
            {
                // The label feature class is looked up once and cached, including a null result;
                // later label changes are not seen by this instance.
                if (!labelFcRead)
                {
                    labelFC = Connection.Labels.GetLabelFeatureClass(this);
                    labelFcRead = true;
                }

                return labelFC;
            }
        }

        /// <summary>
        /// Gets the child feature class used for compound text for this feature class, if any
        /// </summary>
        [CanBeNull]
        public FeatureClass CompoundChildFeatureClass
        {
            get
            {
                return Connection.Compounds.GetChildFeatureClass(this);
            }
        }

        /// <summary>
        /// Determines if this feature class is a compound text child feature class
        /// </summary>
        public bool IsCompoundChildFeatureClass
        {
            get
            {
                // A class is a compound child only when its own parent names it as the compound
                // child, compared by ID.
                return HasParentFeatureClass && ParentFeatureClass.CompoundChildFeatureClass != null && ParentFeatureClass.CompoundChildFeatureClass.ID == ID;
            }
        }

        /// <summary>
        /// Gets the child feature classes for this feature class
        /// </summary>
        [NotNull]
        public IList<FeatureClass> ChildFeatureClasses
        {
            get { return Connection.FeatureClasses.GetChildFeatureClasses(this); }
        }

        /// <summary>
        /// Determines if this feature class has a parent feature class
        /// </summary>
        public bool HasParentFeatureClass
        {
            get
            {
                return ParentFeatureClass != null;
            }
        }

        /// <summary>
        /// Gets the parent feature class for this feature class
        /// </summary>
        [CanBeNull]
        public FeatureClass ParentFeatureClass
        {
            get
            {
                var id = ParentFeatureClassID;
                // Zero and negative IDs are treated as no parent, so a parent ID of 0 also yields
                // null here.
                if (id > 0)
                {
                    return Connection.FeatureClasses[id];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the relations that this feature class is a parent to, if any
        /// </summary>
        [NotNull]
        public List<Relation> ParentRelations
        {
            get
            {
                return Connection.Relations[Name, false, true];
            }
        }

        /// <summary>
        /// Gets the relations that this feature class is a child to, if any
        /// </summary>
        [NotNull]
        public List<Relation> ChildRelations
        {
            get
            {
                return Connection.Relations[Name, true, false];
            }
        }

        /// <summary>
        /// Gets the parent topic for this feature class
        /// </summary>
        [CanBeNull]
        public Topic ParentTopic
        {
            get
            {
                return Connection.Topics[ParentTopicID];
            }
        }

        /// <summary>
        /// Gets whether or not this feature is an attribute table, otherwise a spatial table
        /// </summary>
        public override bool IsAttributeTable
        {
            get
            {
                // Dimension tables count as attribute tables, so the SDO metadata properties throw
                // for them as well.
                return Type == FeatureClassType.Attribute || Type == FeatureClassType.Dimension;
            }
        }

        /// <summary>
        /// Gets the connection
        /// </summary>
        public TBConnection Connection
        {
            get
            {
                return myConnection as TBConnection;
            }
        }

        /// <summary>
        /// Determines if there are unsaved changes
        /// </summary>
        public bool Modified
        {
            get
            {
                return Entry.IsModified;
            }
        }

        #endregion Helper functions...

        #region Rules

        /// <summary>
        /// Gets the rules that this feature class is using
        /// </summary>
        [NotNull]
        public RuleBaseList RuleBases
        {
            get
            {
                return Connection.RuleBases[this];
            }
        }

        #endregion Rules

        #region  Dependent Entity Check

        /// <summary>
        /// Indicates whether this feature class will have any of its dependant entities dropped if this feature class is dropped.
        /// </summary>
        public bool IsAllowedToBeDropped
        {
            get
            {
                bool allowed = true;
                // Dropping is allowed only when every reference comes from a child feature class
                // whose parent is this class; any other kind of reference, or an empty reference
                // item, blocks it. With no references at all the result is true.
                foreach (var info in OwnedBy(true))
                {
                    var info2 = info as OwnedItemInfo<FeatureClass>;
                    if (info2 == null)
                    {
                        allowed = false;
                        break;
                    }

                    var fc = info2.Item;
                    if (fc == null || fc.ParentFeatureClass == null || !fc.ParentFeatureClass.Equals(this))
                    {
                        allowed = false;
                        break;
                    }
                }
                return allowed;
            }
        }

        /// <summary>
        /// Gets an enumerable over the other entities which reference this feature class.
        /// </summary>
        /// <returns>Returns an enumerable which contains the referencing entities and the reason they reference this feature class.</returns>
        public IEnumerable<OwnedItemInfo> OwnedBy()
        {
            return OwnedBy(true);
        }

        /// <summary>
        /// Gets an enumerable over the other entities which reference this feature class.
        /// </summary>
        /// <param name="checkSubClasses">Whether to include references from child feature classes of this feature class.</param>
        /// <returns>Returns an enumerable which contains the referencing entities and the reason they reference this feature class.</returns>
        internal IEnumerable<OwnedItemInfo> OwnedBy(bool checkSubClasses)
        {
            //check schematics
            foreach (var feature in Connection.LocationDefs)
            {
                if (feature.LineFeatureClassID == ID || feature.PointFeatureClassID == ID || feature.PolygonFeatureClassID == ID || feature.CollectionFeatureClassID == ID)
                {
                    yield return new SchematicOwnedFeatureClassInfo(this, feature);
                }
            }

            //check topologies
            foreach (Topology topology in Connection.Topologies)
            {
                // A topology that lists this class more than once yields one item per listing.
                foreach (FeatureClass fc in topology.FeatureClasses)
                {
                    if (Equals(fc))
                    {
                        yield return new TopologyOwnedFeatureClassInfo(this, topology);
                    }
                }
            }

            //check utilities
            foreach (var utility in Connection.Utilities)
            {
                // The line and point checks are separate, so a utility using this class for both
                // yields two items.
                if (Equals(utility.LineFeatureClass))
                {
                    yield return new UtilityOwnedFeatureClassInfo(this, utility);
                }
                if (Equals(utility.PointFeatureClass))
                {
                    yield return new UtilityOwnedFeatureClassInfo(this, utility);
                }
            }

            //check utility dictionary
            foreach (var utility in Connection.UtilityDictionary)
            {
                if (utility.AttrFeatureClassID == ID)
                {
                    yield return new UtilityEntityOwnedFeatureClassInfo(this, utility);
                }
            }

            //check intersection theme
            foreach (var intersection in Connection.Intersections)
            {
                if (Equals(intersection.IntersectionErrorFeatureClass) ||
                    Equals(intersection.IntersectionFeatureClass) ||
                    Equals(intersection.PrimaryFeatureClass) ||
                    Equals(intersection.SecondaryFeatureClass))
                {
                    yield return new IntersectionOwnedFeatureClassInfo(this, intersection);
                }
            }

            //check dimension bases
            var parentFC = this.ParentFeatureClass;
            // The dimension-base item is yielded for this class when its parent is a dimension
            // table, not when this class is referenced by one.
            if (parentFC != null && parentFC.Type == FeatureClassType.Dimension)
            {
                yield return new DimensionOwnedFeatureClassInfo(this, parentFC);
            }

            //check Perimeter Feature Classes
            foreach (FeatureClass fc in Connection.FeatureClasses)
            {
                // Only job-enabled classes are checked for a perimeter reference; a perimeter set
                // on a class that is not job-enabled is ignored here.
                if (fc.IsJobEnabled && fc.PerimeterFeatureClass != null)
                {
                    if (Equals(fc.PerimeterFeatureClass))
                    {
                        // One item is yielded for each class that uses this one as its perimeter,
                        // so several users give several items.
                        yield return new PerimeterOwnedFeatureClassInfo(this);
                    }
                }
            }

            //check LRS master
            foreach (var lrs in Connection.LrsDefinitions.GetWithFC(this, null))
            {
                yield return new LrsOwnedFeatureClassInfo(this, lrs);
            }

            //check LRS asset
            foreach (var lrs in Connection.LrsDefinitions.GetWithFC(this, Role.Asset))
            {
                yield return new LrsOwnedAssetFeatureClassInfo(this, lrs);
            }

            //check LRS segments
            foreach (var lrs in Connection.LrsDefinitions.GetWithFC(this, Role.Segment))
            {
                yield return new LrsOwnedSegmentFeatureClassInfo(this, lrs);
            }

            //check the dependencies on feature classes
            //do a deep scan if we have to
            if (checkSubClasses)
            {
                // Child classes are scanned through the public overload, which passes true again,
                // so the scan recurses down the whole subtree. A parent cycle among feature
                // classes would make this recursion endless.
                foreach (var childfc in ChildFeatureClasses)
                {
                    // References found on children are reported as they are, so callers see
                    // dependencies of the whole subtree as if they were on this class.
                    foreach (var info in childfc.OwnedBy())
                    {
                        yield return info;
                    }
                }
            }
        }

        #endregion DependentEntityCheck

        #region Standard Attribute Tables

        /// <summary>
        /// Convenience property to determine if the attribute table has the point number column defined.
        /// </summary>
        public bool DefaultPointNumberAttributeDefined
        {
            get
            {
                if (Type != FeatureClassType.Attribute) // only applicable for Standard Attribute Tables.
                {
                    return false;
                }

                // The point number column is looked for only on standard attribute tables;
                // dimension tables return false even though they count as attribute tables.
                return Attributes.Contains(TB_POINTNUMBER);
            }
        }

        /// <summary>
        /// Convenience property to determine if the attribute table has the default reliability and accuracy columns.
        /// </summary>
        public bool DefaultReliabilityAndAccuracyAttributesDefined
        {
            get
            {
                if (Type != FeatureClassType.Attribute) // only applicable for Standard Attribute Tables.
                {
                    return false;
                }

                // All six accuracy and reliability columns must exist; any one missing gives
                // false.
                if (Attributes.Contains(TB_ACCURACY_POSITION) && 
                    Attributes.Contains(TB_ACCURACY_HEIGHT) && 
                    Attributes.Contains(TB_RELIABILITY_POSITION) && 
                    Attributes.Contains(TB_POSITION_RELIABLE) && 
                    Attributes.Contains(TB_RELIABILITY_HEIGHT) && 
                    Attributes.Contains(TB_HEIGHT_RELIABLE))
                {
                    return true;
                }

                return false;
            }
        }

        #endregion
    }
}
