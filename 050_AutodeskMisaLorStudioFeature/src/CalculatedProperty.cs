/*
 * Holds one named calculation of an extension, built empty or copied from a schema
 * CalculatedPropertyType, and reports edits to its name or expression through the feature source
 * it is attached to. The owning Extension attaches it by calling SetFeatureSource, either when the
 * extension itself is attached or when the calculation is inserted; until then edits change the
 * fields silently.
 */
using OSGeo.MisaLor.Schema.FeatureSource;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// A property of an extension whose value an expression computes.
    /// </summary>
    public class CalculatedProperty
    {
        private FeatureSource featureSource = null;
        private string nameField;
        private string expressionField = string.Empty;

        public CalculatedProperty()
        {
        }

        /// <summary>The extension that holds this calculation; null until it is added to one.</summary>
        public Extension Extension { get; internal set; }

        public CalculatedProperty(CalculatedPropertyType cpt)
        {
            nameField = cpt.Name;
            // A schema calculation without an expression reads back as an empty string, matching
            // the default of a calculation built with the empty constructor.
            expressionField = cpt.Expression ?? string.Empty;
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
                // Assigning the value it already holds raises no CalculationUpdated event.
                if (nameField != value)
                {
                    nameField = value;
                    FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.CalculationUpdated, this));
                }
            }
        }

        public string Expression
        {
            get { return expressionField; }
            set
            {
                if (expressionField != value)
                {
                    expressionField = value;
                    FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.CalculationUpdated, this));
                }
            }
        }

        private void FireChangeEvent(FeatureSourceEventArgs arg)
        {
            if (featureSource != null)
            {
                featureSource.FireChangeEvent(this, arg);
            }
        }
    }
}
