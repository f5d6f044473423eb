/*
 * Wraps one feature of the WW_ANODE_TEST_STATION class as a typed point item whose properties read
 * and write named attributes of the wrapped Feature. Nullable numeric and date properties map null
 * to a null attribute value. The string properties return an empty string for a database null and
 * store an empty string for null or empty input. Contact properties turn the FID_* attributes into
 * Contact items on each read. Maintenances and Markers load child collections once and keep them
 * in fields. A static check and an instance override both accept a feature class only when its
 * name matches FEATURE_CLASS_NAME exactly.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;


namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// The class name in this FeatureItem attribute is the same text as FEATURE_CLASS_NAME, which
    /// is what IsValidFeatureClass and IsValidFeature compare against, so the two must be changed
    /// together.
    /// </summary>
    [FeatureItem("WW_ANODE_TEST_STATION")]
    public class AnodeTestStation : PointFeatureItem
    {
        #region Constants
        
        /// <summary>
        /// The name is compared with StringComparison.Ordinal in both class checks, so case and
        /// spelling must match the stored feature class name exactly. It is also the first argument
        /// of every AttributeValidationRule on this class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_ANODE_TEST_STATION";
        /// <summary>
        /// Each attribute constant serves three roles for its property: the key passed to
        /// Feature.Attributes.Get in both accessors, the FeatureAttribute name and the
        /// AttributeValidationRule name. Renaming a column therefore means changing only its
        /// constant.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";
        public const string ATTRIBUTE_ID_INSULATION_TYPE = "ID_INSULATION_TYPE";
        public const string ATTRIBUTE_ID_TYPE = "ID_TYPE";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        public const string ATTRIBUTE_NO_TERMINAL = "NO_TERMINAL";
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        public const string ATTRIBUTE_WIRE_SIZE = "WIRE_SIZE";
        public const string ATTRIBUTE_WIRE_TYPE = "WIRE_TYPE";

        #endregion Constants

        #region Static Fields

        /// <summary>
        /// The only caller in this class is IsValidFeature, which writes debug messages through it.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(AnodeTestStation));        
        
        #endregion Static Fields
        
        #region Private Fields

        /// <summary>
        /// This field stays null until Maintenances is first read. After that the getter returns
        /// the same instance, so the load runs at most once while the field stays set.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;
        /// <summary>
        /// This field follows the same lazy rule as collectionMaintenances, but it is filled by the
        /// Markers getter from WW_MARKER.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<Marker> collectionMarkers;

        #endregion Private Fields

        #region Constructors

        /// <exclude />
        public AnodeTestStation([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion Constructors

        #region Properties
        
        //Feature class Attributes

        /// <summary>
        /// Gets or sets the date creation.
        /// </summary>
        /// <value>
        /// The date creation.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            // The getter returns the attribute's nullable DateTime accessor, so an unset date
            // reaches callers as null rather than as a default date.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                
                // When the value is present, the plain DateTime is stored. Clearing the property
                // writes null to the attribute, so the date becomes unset rather than being
                // replaced by a placeholder date.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the concessionaire fid.
        /// </summary>
        /// <value>
        /// The concessionaire fid.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_CONCESSIONAIRE)]
        public long? ConcessionaireFID
        {
            // This value is the FID that ConcessionaireContact uses to look up a WW_CONTACT row.
            // Because that getter reads this property on every call, a change here affects the
            // next contact read at once.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                
                // When a value is present, the plain long is stored. Setting null clears the
                // attribute, and ConcessionaireContact then returns null.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the installer fid.
        /// </summary>
        /// <value>
        /// The installer fid.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_INSTALLER)]
        public long? InstallerFID
        {
            // This value is the key that InstallerContact resolves in WW_CONTACT. When it is null,
            // that property returns null without a lookup.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maintenance fid.
        /// </summary>
        /// <value>
        /// The maintenance fid.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MAINTENANCE)]
        public long? MaintenanceFID
        {
            // This value is the key that MaintenanceContact resolves. It is a single attribute on
            // this feature and is separate from the Maintenances child collection, which is
            // queried through FID_FEATURE.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the operator fid.
        /// </summary>
        /// <value>
        /// The operator fid.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OPERATOR)]
        public long? OperatorFID
        {
            // This value is the key that OperatorContact resolves in WW_CONTACT. When it is null,
            // that property returns null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the owner fid.
        /// </summary>
        /// <value>
        /// The owner fid.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_FID_OWNER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OWNER)]
        public long? OwnerFID
        {
            // This value is the key that OwnerContact resolves in WW_CONTACT. When it is null,
            // that property returns null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        
        
        /// <summary>
        /// Gets or sets the insulation type ID.
        /// </summary>
        /// <value>
        /// The insulation type ID.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_ID_INSULATION_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSULATION_TYPE)]
        public long? InsulationTypeID
        {
            // This id is read and written as a nullable long with the same null handling as the
            // FID properties. No lookup in this class resolves it to another item.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSULATION_TYPE);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_INSULATION_TYPE);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the type ID.
        /// </summary>
        /// <value>
        /// The type ID.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_ID_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TYPE)]
        public long? TypeID
        {
            // This id uses the same nullable long pattern as InsulationTypeID. Nothing in this
            // class reads it back or turns it into an item.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name number.
        /// </summary>
        /// <value>
        /// The name number.
        /// </value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // For a database null, the getter returns string.Empty, so in practice callers of
                // this getter never receive null despite the CanBeNull marker.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Both null and "" store string.Empty. The setter therefore never writes a null
                // value; a round trip of null reads back as "".
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the narrative.
        /// </summary>
        /// <value>
        /// The narrative.
        /// </value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // As with NameNumber, a database null comes back as an empty string rather than
                // null.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null or empty input is stored as string.Empty. Any other text, including
                // whitespace only, is stored unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the no terminal.
        /// </summary>
        /// <value>
        /// The no terminal.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_NO_TERMINAL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NO_TERMINAL)]
        public long? NoTerminal
        {
            // Unlike the string properties, this is a nullable long, so null here does clear the
            // attribute rather than writing an empty value.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NO_TERMINAL);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NO_TERMINAL);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the user flag.
        /// </summary>
        /// <value>
        /// The user flag.
        /// </value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        public string UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A database null is mapped to string.Empty, in the same way as the other string
                // properties.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null or empty input becomes string.Empty, so this flag can be blanked but not
                // set back to a null value through this property.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the wire.
        /// </summary>
        /// <value>
        /// The size of the wire.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_WIRE_SIZE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WIRE_SIZE)]
        public double? WireSize
        {
            // This is the only property on the class that uses the nullable double accessor.
            // Fractional sizes are kept as written; for example, 2.5 is stored and read back as
            // 2.5.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WIRE_SIZE);
                return attribute.ValueNullableDouble;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WIRE_SIZE);
                
                // A present double is stored as is, and null clears the attribute.
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the type of the wire.
        /// </summary>
        /// <value>
        /// The type of the wire.
        /// </value>
        [FeatureAttribute(ATTRIBUTE_WIRE_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_WIRE_TYPE)]
        public long? WireType
        {
            // Despite its name, this property is a nullable long rather than text. It follows the
            // same null handling as the id properties.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WIRE_TYPE);
                return attribute.ValueNullableLong;
            }
            
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_WIRE_TYPE);
                
                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        
        
        //Parent Relations
        
        /// <summary>
        /// Gets the concessionaire contact.
        /// </summary>
        /// <value>
        /// The concessionaire contact.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // When the FID is unset, the getter returns null before any lookup runs. Otherwise
                // it fetches the Contact from WW_CONTACT by that FID on this item's Connection.
                if (!ConcessionaireFID.HasValue)
                {
                    return null;
                }
                // This getter keeps no copy of the result, so each read calls FeatureItem.Get
                // again with the FID as it stands at that moment.
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", ConcessionaireFID.Value);
            }
        }

        /// <summary>
        /// Gets the installer contact.
        /// </summary>
        /// <value>
        /// The installer contact.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                // The getter resolves InstallerFID in the same way: it returns null when the FID
                // is unset and otherwise calls a fresh FeatureItem.Get on WW_CONTACT.
                if (!InstallerFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", InstallerFID.Value);
            }
        }

        /// <summary>
        /// Gets the maintenance contact.
        /// </summary>
        /// <value>
        /// The maintenance contact.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                // The getter resolves MaintenanceFID through WW_CONTACT and returns null when that
                // FID is unset.
                if (!MaintenanceFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", MaintenanceFID.Value);
            }
        }

        /// <summary>
        /// Gets the operator contact.
        /// </summary>
        /// <value>
        /// The operator contact.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                // The getter resolves OperatorFID through WW_CONTACT and returns null when that
                // FID is unset.
                if (!OperatorFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OperatorFID.Value);
            }
        }

        /// <summary>
        /// Gets the owner contact.
        /// </summary>
        /// <value>
        /// The owner contact.
        /// </value>
        [CanBeNull]
        [ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                // The getter resolves OwnerFID through WW_CONTACT and returns null when that FID
                // is unset.
                if (!OwnerFID.HasValue)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", OwnerFID.Value);
            }
        }
        
        
        //Child Relations
        
        /// <summary>
        /// Gets the maintenances.
        /// </summary>
        /// <value>
        /// The maintenances.
        /// </value>
        [NotNull]
        [ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Maintenance> Maintenances
        {
            get
            {
                // The collection is built only on the first read. Later reads return the cached
                // field even if the stored maintenance rows have changed since then.
                if (collectionMaintenances == null)
                {
                    // In memory mode, no query is made. The getter creates an empty collection
                    // bound to Connection, which callers can fill.
                    if (IsMemoryMode)
                    {
                        collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
                    }
                    else
                    {
                        // Otherwise the getter loads the WW_MAINTENANCE items whose FID_FEATURE
                        // equals this station's FID. A station with no maintenance rows gets a
                        // collection without items rather than null.
                        collectionMaintenances = Maintenance.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                    }
                }

                return collectionMaintenances;
            }
        }
        
        /// <summary>
        /// Gets the markers.
        /// </summary>
        /// <value>
        /// The markers.
        /// </value>
        [NotNull]
        [ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // The marker collection uses the same lazy rule as Maintenances, keyed on
                // collectionMarkers being null.
                if (collectionMarkers == null)
                {
                    // In memory mode, the getter starts with an empty marker collection on
                    // Connection instead of querying WW_MARKER.
                    if (IsMemoryMode)
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                    else
                    {
                        // The getter loads the WW_MARKER items whose FID_FEATURE equals this FID.
                        // The collection is loaded only once, on this first read.
                        collectionMarkers = Marker.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                }

                return collectionMarkers;
            }
        }
        #endregion Properties
        #region Methods

        /// <exclude />
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal and case-sensitive. For example, a class named
            // "ww_anode_test_station" is rejected even though only its case differs.
            return String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether feature is valid.
        /// </summary>
        /// <param name="feature">Feature to be check.</param>
        /// <returns>Returns true when feature is valid.</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is logged and rejected by returning false instead of throwing, so
            // callers can pass a possibly missing feature directly.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // The debug line records the FID and the feature class before the comparison, which
            // helps trace why a feature was rejected.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // This is the same ordinal name test as IsValidFeatureClass, applied to
            // feature.FeatureClass. Because the method is static, it can check a feature before an
            // AnodeTestStation is constructed around it.
            return String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
        #endregion Methods
    }
    #region ValidationRules
    #endregion ValidationRules
}
