/*
 * Holds one join pair, the feature class property and the attribute class property, copied from a
 * schema RelatePropertyType or set later. The owning Relate sets its back link and passes down the
 * feature source; from then on each change of either name raises RelatePropertyUpdated with this
 * pair, and before that changes are stored without any event.
 */
using OSGeo.MisaLor.Schema.FeatureSource;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// A pair of properties that joins a feature class to an attribute class.
    /// </summary>
    public class RelateProperty
    {
        /// <summary>
        /// Null until the owning Relate calls SetFeatureSource.
        /// </summary>
        private FeatureSource featureSource = null;
        private string featureClassPropertyField;
        private string attributeClassPropertyField;

        public RelateProperty()
        {
        }

        /// <summary>The relate that holds this pair; null until it is added to one.</summary>
        public Relate Relate { get; internal set; }

        public RelateProperty(RelatePropertyType rpt)
        {
            featureClassPropertyField = rpt.FeatureClassProperty;
            attributeClassPropertyField = rpt.AttributeClassProperty;
        }

        internal void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
        }

        public string FeatureClassProperty
        {
            get { return featureClassPropertyField; }
            set
            {
                // Assigning the same text again raises nothing; a different text, null included,
                // raises one RelatePropertyUpdated.
                if (featureClassPropertyField != value)
                {
                    featureClassPropertyField = value;
                    FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyUpdated, this));
                }
            }
        }

        public string AttributeClassProperty
        {
            get { return attributeClassPropertyField; }
            set
            {
                if (attributeClassPropertyField != value)
                {
                    attributeClassPropertyField = value;
                    FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyUpdated, this));
                }
            }
        }

        /// <summary>
        /// The pair itself is the sender; the event arguments carry it as well.
        /// </summary>
        private void FireChangeEvent(FeatureSourceEventArgs arg)
        {
            if (featureSource != null)
            {
                featureSource.FireChangeEvent(this, arg);
            }
        }
    }
}
