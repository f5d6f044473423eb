/*
 * Wraps a Feature of the EL_FIBER feature class and exposes its database attributes as typed
 * properties. Each property looks up its attribute by name on every access. On read, it turns a
 * database null into a C# null; on write, it puts the value straight back on the feature's
 * attribute. The static factories get the feature class from a connection and wrap either a newly
 * created feature or one loaded by FID. The array overload hands off to the generic loader in the
 * base class. GetConductor follows the stored conductor FID to load the related conductor.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using System.Linq;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    [FeatureItem("EL_FIBER")]
    public class Fiber : FeatureItem, IFiber
    {
        /// <summary>
        /// The name of the underlying featureclass
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_FIBER";

        /// <summary>
        /// Column names of EL_FIBER attributes. Each property passes its constant both to its
        /// validation attribute and to Feature.Attributes.Get, so the rule and the stored value
        /// always refer to the same column.
        /// </summary>
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";
        public const string ATTRIBUTE_FID_CONDUCTOR = "FID_CONDUCTOR";
        public const string ATTRIBUTE_FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_DATE_INSTALLATION = "DATE_INSTALLATION";
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ATTRIBUTE_FIBER_NUMBER = "FIBER_NUMBER";
        public const string ATTRIBUTE_ID_FIBER_TYPE = "ID_FIBER_TYPE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Initializes a new instance of the <see cref="Fiber" /> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public Fiber([NotNull] Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// One logger shared by all instances. It is used only by the two validation methods, for
        /// debug messages.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Fiber));

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_CADASTRAL_INFO)]
        [CanBeNull]
        public string CadastralInfo
        {
            // IsDBNull is checked first, so a database null comes back as null rather than as
            // whatever ValueString would yield for it.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                return attribute.IsDBNull ? null : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // A null string is assigned directly, so clearing the property writes a null into
                // the attribute without any branching.
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONDUCTOR)]
        public long? ConductorFID
        {
            // The cast to long? is needed so that both branches of the conditional share a type
            // that can hold null. For example, a stored 42 returns 42, and a database null returns
            // null.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                return attribute.IsDBNull ? null : (long?)attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                // A set value is unwrapped to a plain long before storing, and null clears the
                // attribute. For example, setting 42 writes 42L, and setting null writes null.
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONTACT_OWNER)]
        public long? ContactOwnerFID
        {
            // Same nullable-long mapping as ConductorFID, applied to the contact owner column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
                return attribute.IsDBNull ? null : (long?)attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONTACT_OWNER);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            // Same nullable-long mapping as ConductorFID, applied to the disposition state column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.IsDBNull ? null : (long?)attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FIBER_NUMBER)]
        public long? FiberNumber
        {
            // Same nullable-long mapping as ConductorFID. A null fiber number is kept distinct
            // from zero.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FIBER_NUMBER);
                return attribute.IsDBNull ? null : (long?)attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FIBER_NUMBER);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_FIBER_TYPE)]
        public long? FiberTypeID
        {
            // Same nullable-long mapping as ConductorFID, applied to the fiber type column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FIBER_TYPE);
                return attribute.IsDBNull ? null : (long?)attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_ID_FIBER_TYPE);
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            // Same null handling as CadastralInfo, applied to the name number column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                return attribute.IsDBNull ? null : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            // Same null handling as CadastralInfo, applied to the narrative column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                return attribute.IsDBNull ? null : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SERIAL_NUMBER)]
        [CanBeNull]
        public string SerialNumber
        {
            // Same null handling as CadastralInfo, applied to the serial number column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                return attribute.IsDBNull ? null : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                attribute.Value = value;
            }
        }

        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            // Same null handling as CadastralInfo, applied to the user flag column.
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                return attribute.IsDBNull ? null : attribute.ValueString;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                attribute.Value = value;
            }
        }

        [CanBeNull]
        public IConductor GetConductor()
        {
            // ConductorFID is read twice, and each read looks the attribute up again. When no FID
            // is stored, null is returned without touching the database; otherwise the FID is
            // passed to Conductor.Get along with this item's connection.
            return ConductorFID != null ? Conductor.Get(Connection, ConductorFID.Value) : null;
        }

        /// <summary>
        /// A null feature class is logged and reported as not valid instead of throwing.
        /// </summary>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }
            // The IsDebugEnabled guard skips building the formatted message when debug logging is
            // off.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
            // The name comparison ignores case, so a class named el_fiber also counts as a fiber
            // class.
            return string.Equals(Fiber.FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Determines if the specified feature is valid featureclass for this type.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>True if the feature is a valid featureclass</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            // Static form of the check, taking a whole feature; the instance check takes only a
            // feature class. A null feature returns false after a debug message.
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }
            // Uses the same case-insensitive comparison against FEATURE_CLASS_NAME as the instance
            // check, here applied to the feature's own class.
            return String.Equals(Fiber.FEATURE_CLASS_NAME, feature.FeatureClass.Name,
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="IFiber" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>New fiber.</returns>
        [NotNull]
        public static IFiber CreateNew([CanBeNull] TBConnection connection)
        {
            // A missing connection is reported right away, before any feature class lookup.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            FeatureClass featureClass = connection.FeatureClasses.Get(Fiber.FEATURE_CLASS_NAME);
            // No attribute is set here, so the returned fiber starts with whatever values the
            // created feature holds. Callers fill in the properties afterwards.
            Feature feature = featureClass.CreateFeature();
            return new Fiber(feature);
        }

        /// <summary>
        /// Retrieves a <see cref="IFiber" /> from the database.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fid">The FID.</param>
        /// <returns>The item</returns>
        /// <exception cref="FeatureNotFoundException">The feature could not be found.</exception>
        [NotNull]
        public static IFiber Get(
            [NotNull] TBConnection connection,
            long fid)
        {
            FeatureClass featureClass = connection.FeatureClasses.Get(Fiber.FEATURE_CLASS_NAME);
            Feature feature = featureClass.GetFeature(fid);
            // A FID with no matching feature becomes a FeatureNotFoundException carrying that FID,
            // so this method never returns null.
            if (feature == null)
            {
                throw new FeatureNotFoundException(fid);
            }
            return new Fiber(feature);
        }

        /// <summary>
        /// Retrieves a collection <see cref="IFiber" /> from the database.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fids">The FIDs.</param>
        /// <returns>Collection of items.</returns>
        [NotNull]
        public static FeatureItemCollection<IFiber> Get(
            [NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            // Hands the interface type, the concrete wrapper type and the collection type to the
            // base class loader, together with this class's feature class name and the requested
            // FIDs.
            return Get<IFiber, Fiber, FeatureItemCollection<IFiber>>(connection, FEATURE_CLASS_NAME, fids);
        }
    }
}
