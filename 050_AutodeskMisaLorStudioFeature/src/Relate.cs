/*
 * Holds one attribute join of an extension: the attribute class and the resource it comes from,
 * the delimiter and relate type, the one-to-one flag and an ordered list of property pairs. Each
 * edit of these values raises RelateUpdated with this relate, while adding or removing a pair
 * raises RelatePropertyAdded or RelatePropertyRemoved with the pair; all of them go through the
 * feature source the owning Extension passed in, and none while that source is null.
 * SetFeatureSource hands the same source on to every pair, so the pairs report their own edits
 * too.
 */
using System.Collections.Generic;
using OSGeo.MisaLor.Schema.FeatureSource;

namespace Autodesk.MisaLor.Studio.Feature
{
    /// <summary>
    /// A join of an extension's feature class to an attribute class of another feature source.
    /// </summary>
    public class Relate
    {
        private FeatureSource featureSource = null;
        private List<RelateProperty> relatePropertiesField = new List<RelateProperty>();
        private string nameField;
        private string attributeClassField;
        private string resourceIdField;
        private string attributeNameDelimiterField;
        private RelateTypeEnum relateTypeField;
        private bool forceOneToOneField;

        public Relate()
        {
        }

        public Relate(AttributeRelateType art)
        {
            nameField = art.Name;
            attributeClassField = art.AttributeClass;
            resourceIdField = art.ResourceId;
            attributeNameDelimiterField = art.AttributeNameDelimiter;
            relateTypeField = art.RelateType;
            forceOneToOneField = art.ForceOneToOne;
            // A schema relate without property pairs leaves the list empty.
            if (art.RelateProperty != null)
            {
                foreach (RelatePropertyType rpt in art.RelateProperty)
                {
                    RelateProperty property = new RelateProperty(rpt);
                    property.Relate = this;
                    relatePropertiesField.Add(property);
                }
            }
        }

        internal void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;
            foreach (RelateProperty property in relatePropertiesField)
            {
                property.SetFeatureSource(featureSource);
            }
        }

        public string Name
        {
            get { return nameField; }
            // Every setter compares first, so assigning the value it already holds raises no
            // RelateUpdated; the strings compare by value.
            set { if (nameField != value) { nameField = value; FireUpdated(); } }
        }

        public string AttributeClass
        {
            get { return attributeClassField; }
            set { if (attributeClassField != value) { attributeClassField = value; FireUpdated(); } }
        }

        public string ResourceId
        {
            get { return resourceIdField; }
            set { if (resourceIdField != value) { resourceIdField = value; FireUpdated(); } }
        }

        public string AttributeNameDelimiter
        {
            get { return attributeNameDelimiterField; }
            set { if (attributeNameDelimiterField != value) { attributeNameDelimiterField = value; FireUpdated(); } }
        }

        public RelateTypeEnum RelateType
        {
            get { return relateTypeField; }
            set { if (relateTypeField != value) { relateTypeField = value; FireUpdated(); } }
        }

        public bool ForceOneToOne
        {
            get { return forceOneToOneField; }
            set { if (forceOneToOneField != value) { forceOneToOneField = value; FireUpdated(); } }
        }

        public List<RelateProperty> GetRelateProperties()
        {
            // Returns a copy; pairs are added or removed only with InsertRelateProperty and
            // RemoveRelateProperty, which keep the back link and raise the events.
            return new List<RelateProperty>(relatePropertiesField);
        }

        public int GetRelatePropertiesCount()
        {
            return relatePropertiesField.Count;
        }

        /// <summary>
        /// Position ranges from 0 to the pair count; List.Insert throws outside it. The pair takes
        /// this relate's feature source and back link before it is inserted, so a pair added to a
        /// relate that is not yet attached stays silent until the extension's SetFeatureSource
        /// reaches it.
        /// </summary>
        public void InsertRelateProperty(int position, RelateProperty relateProperty)
        {
            relateProperty.SetFeatureSource(featureSource);
            relateProperty.Relate = this;
            relatePropertiesField.Insert(position, relateProperty);
            FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyAdded, relateProperty));
        }

        public void RemoveRelateProperty(RelateProperty relateProperty)
        {
            // Raises RelatePropertyRemoved only when the pair was in the list; a pair present
            // twice loses only its first entry.
            if (relatePropertiesField.Remove(relateProperty))
            {
                FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyRemoved, relateProperty));
            }
        }

        /// <summary>The extension that holds this relate; null until it is added to one.</summary>
        public Extension Extension { get; internal set; }

        private void FireUpdated()
        {
            FireChangeEvent(new FeatureSourceEventArgs(FeatureSourceEventArgs.ChangeTypeEnum.RelateUpdated, this));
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
