using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.Lrs
{
    #region Attribute Documentation
    /// <summary>
    /// Represent the mapping of a feature class and a its role and behaviour used within the linear referencing system defintion
    /// </summary>
    [DebuggerDisplay("ID = {ID}, LrsRole = {LrsRole}")]
    [Field(LrsFeatureClass.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(LrsFeatureClass.ATTR_F_CLASS_ID, typeof(long), HasIndex = true)]
    [Field(LrsFeatureClass.ATTR_ID_LRS, typeof(long), IsReadOnly = true)]
    [Field(LrsFeatureClass.ATTR_LRS_BEHAVIOR, typeof(int))]
    [Field(LrsFeatureClass.ATTR_LRS_ROLE, typeof(int))]
    [Field(LrsFeatureClass.ATTR_ORIENTATION_BEHAVIOR, typeof(int))]
    [Field(LrsFeatureClass.ATTR_LOCK_GEOMETRY, typeof(bool))]
    #endregion
    public class LrsFeatureClass : MetaDataEntry
    {
        /// <summary>
        /// The owning LRS, used to check feature class IDs against its connection.
        /// </summary>
        private readonly Lrs lrs;

        #region Ctor

        /// <summary>
        /// Create a new lrsFeatureClass
        /// </summary>
        /// <param name="lrs">the lrs the feature class belongs to</param>
        public LrsFeatureClass([NotNull] Lrs lrs)
        {
            if (lrs == null) throw new ArgumentNullException("lrs");

            this.lrs = lrs;

            // The owner is fixed at creation; an LRS that is not yet saved passes its ID of -1
            // here.
            SetReadOnlyValue(ATTR_ID_LRS, lrs.ID);

            // Every enum starts as Undefined and the geometry starts unlocked, so a new mapping
            // never stores an unset column.
            LrsRole = Role.Undefined;
            Behavior = LrsBehavior.Undefined;
            OrientationBehavior = LrsOrientationBehavior.Undefined;
            LockGeometry = false;
        }

        #endregion Ctor

        #region Member Field Constants

        /// <summary>
        /// The database column name that contains the Tb_lrs_FCLASS ID.
        /// </summary>
        public const string ATTR_ID = "ID";

        /// <summary>
        /// The database column name that contains the FeatureClass ID.
        /// </summary>
        public const string ATTR_F_CLASS_ID = "F_CLASS_ID";

        /// <summary>
        /// The database column name that contains the lrs ID.
        /// </summary>
        public const string ATTR_ID_LRS = "ID_LRS";

        /// <summary>
        /// The database column name that contains the lrs behavior.
        /// </summary>
        public const string ATTR_LRS_BEHAVIOR = "LRS_BEHAVIOR";

        /// <summary>
        /// The database column name that contains the lrs role.
        /// </summary>
        public const string ATTR_LRS_ROLE = "LRS_ROLE";

        /// <summary>
        /// The database column name that contains the lrs orientation behavior.
        /// </summary>
        public const string ATTR_ORIENTATION_BEHAVIOR = "ORIENTATION_BEHAVIOR";

        /// <summary>
        /// The database column name that contains a value deciding whether the geometry of an asset is fixed during LRS update.
        /// </summary>
        public const string ATTR_LOCK_GEOMETRY = "LOCK_GEOMETRY";

        #endregion Member Field Constants

        #region Member Access

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }

        /// <summary>
        /// Gets or sets the LRS feature class definition medata entry ID.
        /// </summary>
        public long FeatureClassId
        {
            get { return GetValueType(ATTR_F_CLASS_ID, -1L); }
            set
            {
                // Rejects an ID that is unknown to the connection's feature classes before it is
                // stored, so a dangling reference cannot be written through this setter.
                if (lrs.Connection.FeatureClasses[value] == null)
                    throw new FeatureClassNotFoundException(value);
                this[ATTR_F_CLASS_ID] = value;
            }
        }

        /// <summary>
        /// Gets or sets the behavior of the lrs tables (Base or FED as a base to generate cases)
        /// </summary>
        public LrsBehavior Behavior
        {
            get
            {
                // Values outside the enum, or a missing value read as -1, return Undefined; the
                // role and orientation getters below follow the same rule.
                int result = GetValueType(ATTR_LRS_BEHAVIOR, -1);
                if (Enum.IsDefined(typeof(LrsBehavior), result))
                {
                    return (LrsBehavior)result;
                }
                return LrsBehavior.Undefined;
            }
            set { this[ATTR_LRS_BEHAVIOR] = (int)value; }
        }

        /// <summary>
        /// Gets or sets the role of the feature class in LRS context.
        /// </summary>
        public Role LrsRole
        {
            get
            {
                int result = GetValueType(ATTR_LRS_ROLE, -1);
                if (Enum.IsDefined(typeof(Role), result))
                {
                    return (Role)result;
                }
                return Role.Undefined;
            }
            set { this[ATTR_LRS_ROLE] = (int)value; }
        }

        /// <summary>
        /// Gets or sets the behavior of the orientation aspect.
        /// </summary>
        public LrsOrientationBehavior OrientationBehavior
        {
            get
            {
                int result = GetValueType(ATTR_ORIENTATION_BEHAVIOR, -1);
                if (Enum.IsDefined(typeof(LrsOrientationBehavior), result))
                {
                    return (LrsOrientationBehavior)result;
                }
                return LrsOrientationBehavior.Undefined;
            }
            set { this[ATTR_ORIENTATION_BEHAVIOR] = (int)value; }
        }

        /// <summary>
        /// Gets or sets the value which decides whether the geometry of an asset is fixed during LRS update.
        /// </summary>
        /// <remarks>This value is not interpreted here.</remarks>
        public bool LockGeometry
        {
            get { return GetValueType(ATTR_LOCK_GEOMETRY, false); }
            set { this[ATTR_LOCK_GEOMETRY] = value; }
        }

        /// <summary>
        /// Gets the assigned feature class.
        /// </summary>
        [NotNull]
        public FeatureClass FeatureClass
        {
            // Resolves the feature class on every call; while FeatureClassId is unset it is -1,
            // and the lookup result depends on what Get does with that ID.
            get { return lrs.Connection.FeatureClasses.Get(FeatureClassId); }
        }
        #endregion Member Access

        /// <summary>
        /// Gets the assigned lrs.
        /// </summary>
        [NotNull]
        public Lrs Lrs
        {
            get { return lrs; }
        }
    }
}
