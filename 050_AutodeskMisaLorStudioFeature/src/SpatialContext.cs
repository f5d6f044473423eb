/*
 * Holds a spatial context's name and coordinate system, either set directly or copied from a
 * SpatialContextType. Each property setter that gets a different value reports
 * SpatialContextUpdated through the owning FeatureSource. The owner is attached with
 * SetFeatureSource, so changes made before that raise no event.
 */
using OSGeo.MisaLor.Schema.FeatureSource;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// A supplemental spatial context of a feature source: the coordinate system that overrides
    /// the one of the named spatial context.
    /// </summary>
    public class SpatialContext
    {
        /// <summary>
        /// Null until SetFeatureSource attaches an owner, and while it is null, FireChangeEvent
        /// does nothing.
        /// </summary>
        private FeatureSource featureSource = null;
        private string nameField;
        private string coordinateSystemField;

        public SpatialContext()
        {
        }

        /// <summary>
        /// The fields are assigned directly, not through the setters, so copying the values never
        /// raises an event.
        /// </summary>
        public SpatialContext(SpatialContextType sct)
        {
            nameField = sct.Name;
            coordinateSystemField = sct.CoordinateSystem;
        }

        public FeatureSource FeatureSource
        {
            get { return featureSource; }
        }

        internal void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
        }

        public string Name
        {
            get { return nameField; }
            set
            {
                // The string comparison is by value, so assigning an equal name raises no event.
                if (nameField != value)
                {
                    nameField = value;
                    FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated, this));
                }
            }
        }

        public string CoordinateSystem
        {
            get { return coordinateSystemField; }
            set
            {
                if (coordinateSystemField != value)
                {
                    coordinateSystemField = value;
                    FireChangeEvent(this, new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated, this));
                }
            }
        }

        /// <summary>
        /// Sends the event through the owner, which must be attached first; with no owner the event
        /// is dropped.
        /// </summary>
        internal void FireChangeEvent(object source, FeatureSourceEventArgs arg)
        {
            if (featureSource != null)
            {
                featureSource.FireChangeEvent(source, arg);
            }
        }
    }
}
