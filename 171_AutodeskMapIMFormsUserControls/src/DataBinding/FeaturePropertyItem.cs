using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    /// <summary>
    /// A grid row over one feature: one property per attribute of the feature (a choice column where
    /// the attribute has relations), and the model selector where the feature class has a model
    /// feature class.
    /// </summary>
    public class FeaturePropertyItem : DynamicPropertyItem
    {
        private readonly Feature feature;
        private PropertyDescriptorCollection descriptors;

        public FeaturePropertyItem([NotNull] Feature feature)
        {
            this.feature = feature;
        }

        public Feature Feature
        {
            get { return feature; }
        }

        /// <summary>
        /// The name of the picture the web grid's image column shows for this feature (the modules set it
        /// from the feature's state).
        /// </summary>
        public string FeatureImageName { get; set; }

        /// <summary>
        /// The feature that carries the geometry; a utility item answers its geometry record.
        /// </summary>
        public virtual Feature GeomFeature
        {
            get { return feature; }
        }

        protected override PropertyDescriptorCollection Descriptors
        {
            get
            {
                if (descriptors == null)
                {
                    FeatureClass featureClass = feature.FeatureClass;
                    descriptors = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
                    foreach (Attribute attribute in feature.Attributes)
                    {
                        if (featureClass.Connection.Relations[featureClass.Name, attribute.Name].Count > 0)
                        {
                            descriptors.Add(new RelationAttributePropertyDescriptor(attribute));
                        }
                        else
                        {
                            descriptors.Add(new AttributePropertyDescriptor(attribute));
                        }
                    }
                    if (featureClass.HasModelFeatureClass)
                    {
                        descriptors.Add(new ModelFCPropertyDescriptor(featureClass.ModelFeatureClass));
                    }
                }
                return descriptors;
            }
        }

        /// <summary>
        /// Whether the attribute's values are keys of a parent table (a relation of the attribute).
        /// </summary>
        public bool hasParentTable(string attributeName)
        {
            return GetProperties()[attributeName] is RelationAttributePropertyDescriptor;
        }

        /// <summary>
        /// The parent record's display text for the attribute's value; null where the attribute has
        /// no choices or no value.
        /// </summary>
        public string GetParentValue(string attributeName)
        {
            var choice = GetProperties()[attributeName] as IDynamicChoice;
            if (choice == null || !feature.Attributes.Contains(attributeName))
            {
                return null;
            }
            object value = feature.Attributes[attributeName].Value;
            if (value == null || value == System.DBNull.Value)
            {
                return null;
            }
            object text = choice.GetFormattedValue(value, this);
            return text == null ? null : text.ToString();
        }

        /// <summary>
        /// The (key, text) pairs the attribute may take; null where it has no parent table.
        /// </summary>
        public IList<KeyValuePair<object, string>> GetParentValues(string attributeName)
        {
            var choice = GetProperties()[attributeName] as IDynamicChoice;
            return choice == null ? null : choice.GetChoices(this);
        }

        public override void Dispose()
        {
        }

        public override bool Equals(object obj)
        {
            var other = obj as FeaturePropertyItem;
            if (other == null)
            {
                return false;
            }
            return ReferenceEquals(this, other) || Equals(feature, other.feature);
        }

        public override int GetHashCode()
        {
            return feature == null ? 0 : feature.GetHashCode();
        }

        public override string ToString()
        {
            return feature == null ? base.ToString() : feature.ToString();
        }
    }
}
