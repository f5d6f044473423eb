using System;
using Autodesk.Map.IM.Data;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Class that represents the <see cref="FeatureItem"/> of the connectivity table
    /// </summary>
    public class TopologyConnnectivityFeatureItem : FeatureItem
    {
        #region ATTRIBUTE_FID_FROM
        /// <summary>
        /// Name of FID_FROM
        /// </summary>
        public const string ATTRIBUTE_FID_FROM = "FID_FROM";
        #endregion

        #region fromFeature
        private Feature fromFeature;
        #endregion

        #region fromUtilityFeature
        private UtilityFeature fromUtilityFeature;
        #endregion

        #region ATTRIBUTE_F_CLASS_ID_FROM
        /// <summary>
        /// Name of F_CLASS_ID_FROM
        /// </summary>
        public const string ATTRIBUTE_F_CLASS_ID_FROM = "F_CLASS_ID_FROM";
        #endregion

        #region ATTRIBUTE_FID_TO
        /// <summary>
        /// Name of FID_TO
        /// </summary>
        public const string ATTRIBUTE_FID_TO = "FID_TO";
        #endregion

        #region toFeature
        private Feature toFeature;
        #endregion

        #region toUtilityFeature
        private UtilityFeature toUtilityFeature;
        #endregion

        #region ATTRIBUTE_F_CLASS_ID_TO
        /// <summary>
        /// Name of F_CLASS_ID_TO
        /// </summary>
        public const string ATTRIBUTE_F_CLASS_ID_TO = "F_CLASS_ID_TO";
        #endregion

        #region ATTRIBUTE_FLOW
        /// <summary>
        /// Name of FLOW
        /// </summary>
        public const string ATTRIBUTE_FLOW = "FLOW";
        #endregion
        
        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="FeatureItem"/>
        /// </summary>
        /// <param name="feature"></param>
        public TopologyConnnectivityFeatureItem(Feature feature) : base(feature)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the From FID
        /// </summary>
        public long FromFID
        {
            // Reads the FID_FROM column on every call; nothing is cached, so a change to the
            // underlying feature is picked up at once.
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_FROM).ValueLong; }
        }

        /// <summary>
        /// Gets the From Feature
        /// </summary>
        [CanBeNull]
        public Feature FromFeature
        {
            get
            {
                // The cached from feature is not cleared if FID_FROM or F_CLASS_ID_FROM later
                // changes on this record.
                if (fromFeature == null)
                {
                    // The lookup runs only until a non-null feature is found; a missing feature
                    // yields null and is looked up again on the next access.
                    fromFeature = FromFeatureClass.GetFeature(FromFID);
                }
                return fromFeature;
            }
        }
        /// <summary>
        /// Gets the From Attribute Feature of this connectivity feature.
        /// If the From Feature class is the table GPIPELINE it returns the feature from GPIPE
        /// else it return the From Feature
        /// </summary>
        /// <returns>a feature, GPIPE or another utility</returns>
        [CanBeNull]
        public Feature FromAttributeFeature
        {
            get
            {
                // Once a utility feature has been resolved, later calls return its attribute
                // feature directly and skip the factory lookup.
                if (fromUtilityFeature == null)
                {
                    if (FromFeature == null)
                    {
                        return null;
                    }
                  
                    // A null factory result means the from class is not a utility class; the plain
                    // feature then serves as its own attribute feature and nothing is cached.
                    UtilityFeatureClass utilityInstance = UtilityFeatureClassFactory.GetInstance(FromFeature);
                    if (utilityInstance == null)
                    {
                        return FromFeature;
                    }

                    fromUtilityFeature = utilityInstance.GetUtilityFeature(FromFeature);
                    // Only the utility case is cached, so a non-utility from feature goes through
                    // the factory again on every access.
                    return fromUtilityFeature.AttrFeature;
                }
                else
                {
                    return fromUtilityFeature.AttrFeature;
                }
                
            }
        }
        /// <summary>
        /// Gets the From Attribute Fid, the Fid of the pipe.
        /// </summary>
        public long FromAttributeFID
        {
            get
            {
                // Falls back to the raw FID_FROM when the from feature cannot be resolved, so the
                // result is never missing even for a dangling reference.
                return FromAttributeFeature != null ? FromAttributeFeature.FID : FromFID;
            }
        }
        
        /// <summary>
        /// Gets the From Feature Class ID
        /// </summary>
        public long FromFeatureClassID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_FROM).ValueLong; }
        }

        /// <summary>
        /// Gets the From Feature Class
        /// </summary>
        [NotNull]
        public FeatureClass FromFeatureClass
        {
            // Resolves the class from F_CLASS_ID_FROM on every call; the FID alone cannot identify
            // a feature without its class.
            get { return Connection.FeatureClasses.Get(FromFeatureClassID); }
        }

         /// <summary>
        /// Gets the To FID
        /// </summary>
        public long ToFID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_FID_TO).ValueLong; }
        }

       /// <summary>
        /// Gets the To Feature
        /// </summary>
        [CanBeNull]
        public Feature ToFeature
        {
            get
            {
                if (toFeature == null)
                {
                    // Mirrors FromFeature: a null result is not cached and is looked up again on
                    // each access.
                    toFeature = ToFeatureClass.GetFeature(ToFID);
                }
                return toFeature;
            }
        }
        /// <summary>
        /// Gets the To Attribute Feature of this connectivity feature.
        /// If the To Feature class is the table GPIPELINE it returns the feature from GPIPE
        /// else it return the To Feature
        /// </summary>
        /// <returns>a feature, GPIPE or another utility</returns>
        [CanBeNull]
      
        public Feature ToAttributeFeature
        {
            get
            {
                if (toUtilityFeature == null)
                {
                    if (ToFeature == null)
                    {
                        return null;
                    }

                    // Same resolution as the from end: non-utility classes return the plain
                    // feature uncached, utility classes cache the utility feature.
                    UtilityFeatureClass utilityInstance = UtilityFeatureClassFactory.GetInstance(ToFeature);
                    if (utilityInstance == null)
                    {
                        return ToFeature;
                    }

                    toUtilityFeature = utilityInstance.GetUtilityFeature(ToFeature);
                    return toUtilityFeature.AttrFeature;
                }
                else
                {
                    return toUtilityFeature.AttrFeature;
                }

            }
        }
        /// <summary>
        /// To Attribute Fid, the Fid of the pipe.
        /// </summary>
        public long ToAttributeFID
        {
            get
            {
                // Falls back to FID_TO when the to feature cannot be resolved.
                return ToAttributeFeature != null ? ToAttributeFeature.FID : ToFID;
            }
        }
        /// <summary>
        /// Gets the To Feature Class ID
        /// </summary>
        public long ToFeatureClassID
        {
            get { return Feature.Attributes.Get(ATTRIBUTE_F_CLASS_ID_TO).ValueLong; }
        }

        /// <summary>
        /// Gets the To Feature Class
        /// </summary>
        [NotNull]
        public FeatureClass ToFeatureClass
        {
            get { return Connection.FeatureClasses.Get(ToFeatureClassID); }
        }

        /// <summary>
        /// Gets the flow direction
        /// </summary>
        public Flow Flow
        {
            // Casts the stored long straight to Flow with no range check, so an unexpected column
            // value gives an undefined enum value rather than an error.
            get { return (Flow)Feature.Attributes.Get(ATTRIBUTE_FLOW).ValueLong; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Validates if <see cref="FeatureClass"/> is in which <see cref="ValidateFeatureClass"/> should be used.
        /// </summary>
        /// <param name="featureClass"><see cref="FeatureClass"/></param>
        /// <returns><value>True</value> if it is valid, otherwise <value>false</value>.</returns>
        protected override bool IsValidFeatureClass([NotNull]FeatureClass featureClass)
        {
            return ValidateFeatureClass(featureClass);
        }

        /// <summary>
        /// Validates a <see cref="FeatureClass"/> for the <see cref="TopologyConnnectivityFeatureItem"/>
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        protected static bool ValidateFeatureClass([NotNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }
            // A class qualifies only when all five connectivity columns exist; any one missing
            // makes Get return null instead of throwing.
            return featureClass.Attributes.Contains(ATTRIBUTE_FID_TO)
           && featureClass.Attributes.Contains(ATTRIBUTE_FID_FROM)
           && featureClass.Attributes.Contains(ATTRIBUTE_F_CLASS_ID_TO)
           && featureClass.Attributes.Contains(ATTRIBUTE_F_CLASS_ID_FROM)
           && featureClass.Attributes.Contains(ATTRIBUTE_FLOW);
        }

        /// <summary>
        /// Creates <see cref="TopologyConnnectivityFeatureItem"/> out of <see cref="Feature"/>. In case the feature is null, then <value>null</value> is returned.
        /// </summary>
        /// <param name="feature">The <see cref="Feature"/></param>
        /// <returns>the <see cref="TopologyConnnectivityFeatureItem"/> that represents <see cref="Feature"/></returns>
        [CanBeNull]
        public static TopologyConnnectivityFeatureItem Get([CanBeNull]Feature feature)
        {
            if (feature == null)
            {
                return null;
            }
            // Checks the columns before wrapping, so the accessors above can assume the attributes
            // exist.
            if (ValidateFeatureClass(feature.FeatureClass))
            {
                return new TopologyConnnectivityFeatureItem(feature);
            }
            else
            {
                return null;
            }
        }        
        #endregion
    }
}
