/*
 * Wraps one map feature, identified by its FID and feature class, for display in the feature
 * explorer with a caption, tooltip and optional description attribute name. One constructor family
 * takes an FID and a FeatureClass and leaves the feature unloaded. The other takes a Feature and
 * copies its FID and class from it. In both families, shorter overloads pass null for missing
 * strings and true for includeFidWithCaption. Reading Feature fetches the feature from its class
 * and caches it, and FeatureIsLoaded reports whether that cache is filled.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
    public class FeatureContainer
    {
        #region Data Members

        private Int64 _fid;
        /// <summary>
        /// Stays null after an FID-based constructor until the Feature getter fills it.
        /// </summary>
        private Feature _feature;
        private FeatureClass _featureClass;
        private String _toolTipText;
        private String _descriptionAttrName;
        private String _caption;
        /// <summary>
        /// Every shorter overload sets this to true, so only the longest constructors can turn it
        /// off.
        /// </summary>
        private Boolean _includeFidWithCaption;

        #endregion

        #region Constructors

        public FeatureContainer(Int64 fid, FeatureClass featureClass, String caption)
            : this(fid, featureClass, null, caption)
        {
        }

        public FeatureContainer(Int64 fid, FeatureClass featureClass, String toolTipText, String caption)
            : this(fid, featureClass, toolTipText, caption, true)
        {
        }

        /// <summary>
        /// On this path caption must be non-null, unlike the Feature-based constructors, and
        /// _feature is left null so the feature is fetched only when needed.
        /// </summary>
        public FeatureContainer(Int64 fid, FeatureClass featureClass, String toolTipText, String caption, Boolean includeFidWithCaption)
        {
            if (featureClass == null)
                throw new ArgumentNullException("featureClass");
            if (caption == null)
                throw new ArgumentNullException("caption");
            _fid = fid;
            _featureClass = featureClass;
            _toolTipText = toolTipText;
            _caption = caption;
            _includeFidWithCaption = includeFidWithCaption;
        }

        public FeatureContainer(Feature feature)
            : this(feature, null)
        {
        }

        public FeatureContainer(Feature feature, String toolTipText)
            : this(feature, toolTipText, null)
        {
        }

        public FeatureContainer(Feature feature, String toolTipText, String descriptionAttrName)
            : this(feature, toolTipText, descriptionAttrName, null)
        {
        }

        public FeatureContainer(Feature feature, String toolTipText, String descriptionAttrName, String caption)
            : this(feature, toolTipText, descriptionAttrName, caption, true)
        {
        }

        public FeatureContainer(Feature feature, String toolTipText, String descriptionAttrName, String caption, Boolean includeFidWithCaption)
        {
            if (feature == null)
                throw new ArgumentNullException("feature");
            // Taking FID and class from the feature makes FID and FeatureClass read the same way
            // on both constructor paths.
            _fid = feature.FID;
            _featureClass = feature.FeatureClass;
            _feature = feature;
            _toolTipText = toolTipText;
            _descriptionAttrName = descriptionAttrName;
            // Caption may be null here, since the shorter Feature overloads pass null.
            _caption = caption;
            _includeFidWithCaption = includeFidWithCaption;
        }

        #endregion

        #region Public Properties

        public Int64 FID
        {
            get { return _fid; }
        }

        public FeatureClass FeatureClass
        {
            get { return _featureClass; }
        }

        /// <summary>
        /// True after a Feature-based constructor, or after Feature has been read and the fetch
        /// returned a non-null feature.
        /// </summary>
        public Boolean FeatureIsLoaded
        {
            get { return (_feature != null); }
        }

        public Feature Feature
        {
            get
            {
                // The feature is fetched by FID from the stored class only on first read. If
                // GetFeature returns null, the field stays null and the next read fetches again.
                if (_feature == null)
                    _feature = _featureClass.GetFeature(_fid);
                return _feature;
            }
        }

        public String ToolTipText
        {
            get{ return _toolTipText;}
            set{ _toolTipText = value;}
        }

        public String DescriptionAttrName
        {
            get{ return _descriptionAttrName;}
        }

        public String Caption
        {
            get { return _caption; }
        }

        public Boolean IncludeFidWithCaption
        {
            get { return _includeFidWithCaption; }
        }

        #endregion
    }
}
