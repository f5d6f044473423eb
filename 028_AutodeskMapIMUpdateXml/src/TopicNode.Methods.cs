namespace Autodesk.Map.IM.Update.Xml
{
    using System;
    using System.Collections;

    using Autodesk.Map.IM.Resources;

    using JetBrains.Annotations;

    public partial class TopicNode
    {
        /// <summary>
        /// Attempts to delete this instance based on its relation to its <see cref="Parent"/> that implements <see cref="IWithChildren"/>.
        /// </summary>
        /// <returns>Returns whether or not this instance was deleted within one of its <see cref="Parent"/>'s children.</returns>
        public override bool Delete()
        {
            // A detached node cannot be removed, so false is returned without throwing.
            if (this.Parent == null)
            {
                return false;
            }

            return this.Parent.DeleteChild(this);
        }

        /// <summary>
        /// Compares the current instance to another StructureNode based on the general object string comparison.
        /// </summary>
        /// <param name="other">Any StructureNode instance.</param>
        /// <returns>Returns how this instance should be sorted relative to other.</returns>
        public override int CompareTo([CanBeNull] StructureNode other)
        {
            TopicNode otherNode = other as TopicNode;
            if (otherNode == null)
            {
                // Any node that is not a topic, including null, sorts before this one.
                return -1;
            }

            return this.CompareTo(otherNode);
        }

        /// <summary>
        /// Generates the hash code for <see cref="Name"/>.
        /// </summary>
        /// <returns>Returns the hash code for <see cref="Name"/>.</returns>
        public override int GetHashCode()
        {
            // Null and empty names hash to 0, which keeps them consistent with the comparison,
            // where both compare equal only to the same kind of value.
            if (string.IsNullOrEmpty(this.Name))
            {
                return 0;
            }

            // The hash is case-sensitive while CompareTo ignores case, so names differing only in
            // case can be equal yet hash differently; Name is upper-cased on set, which keeps
            // stored values consistent.
            return this.Name.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object using the general object string comparison on the "Name" field of this object instance.
        /// </summary>
        /// <param name="other">Any object of the correct type.</param>
        /// <returns>Returns whether or not the specified object is equal to the current object using general object string comparison.</returns>
        public bool Equals([CanBeNull] TopicNode other)
        {
            // Equality means the names match ignoring case; other properties and children are not
            // compared.
            return this.CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares the current instance to another TopicNode based on the general object string comparison of the "Name" field.
        /// </summary>
        /// <param name="other">Any TopicNode instance.</param>
        /// <returns>Returns how this instance should be sorted relative to other.</returns>
        public int CompareTo([CanBeNull] TopicNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // string.Compare sorts a null Name before any non-null name and treats two null names
            // as equal.
            int result = string.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
            return result;
        }

        /// <summary>
        /// Determines if the item is a child in any capacity.
        /// </summary>
        /// <param name="item">An <see cref="IWithParent" /> item that could be a direct or indirect child.</param>
        /// <returns>Returns whether or not the item is a child in any capacity.</returns>
        public bool Contains([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            var topicChild = item as TopicNode;
            if (topicChild != null)
            {
                // Only direct children are checked; nodes nested in sub-topics are not found.
                return this.Contains(topicChild);
            }

            var featureClassChild = item as FeatureClassNode;
            // Items of any other type are reported as not contained instead of throwing.
            return featureClassChild != null && this.Contains(featureClassChild);
        }

        /// <summary>
        /// Gets a reference to the collection with elements of type itemType.
        /// </summary>
        /// <param name="itemType">The type of item a collection stores.</param>
        /// <returns>Returns the matching <see cref="ICollection"/></returns>
        [NotNull]
        public ICollection GetCollectionFromType([NotNull] Type itemType)
        {
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }

            if (typeof(TopicNode).IsAssignableFrom(itemType))
            {
                return this.Topics;
            }

            if (typeof(FeatureClassNode).IsAssignableFrom(itemType))
            {
                return this.FeatureClasses;
            }

            // Unknown item types yield a new empty array, so callers always get a collection they
            // can enumerate.
            return new IWithParent[0];
        }

        /// <summary>
        /// Removes an <see cref="IWithParent" /> instance from the corresponding <see cref="ICollection"/> that it lies within.
        /// </summary>
        /// <param name="item">An <see cref="IWithParent" /> instance to remove from this object's children.</param>
        /// <returns>Returns whether or not the item was found within this object's corresponding <see cref="ICollection"/> and removed.</returns>
        public bool DeleteChild([NotNull] IWithParent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            var topicChild = item as TopicNode;
            if (topicChild != null)
            {
                return this.DeleteChild(topicChild);
            }

            var featureClassChild = item as FeatureClassNode;
            if (featureClassChild != null)
            {
                return this.DeleteChild(featureClassChild);
            }

            // Unlike Contains, an item of an unsupported type is an error here instead of a false
            // result.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines if the feature class is a child through the collection.
        /// </summary>
        /// <param name="item">A <see cref="FeatureClassNode" />  that could be within the direct collection.</param>
        /// <returns>Returns whether or not the feature class element is within the direct collection.</returns>
        public bool Contains([NotNull] FeatureClassNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return this.FeatureClasses.Contains(item);
        }

        /// <summary>
        /// Determines if the topic item is within the direct collection.
        /// </summary>
        /// <param name="item">A <see cref="TopicNode" /> instance that could be within the direct collection.</param>
        /// <returns>Returns whether or not the topic instance is within the direct collection.</returns>
        public bool Contains([NotNull] TopicNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            return this.Topics.Contains(item);
        }

        /// <summary>
        /// Deletes a matching <see cref="TopicNode"/> from the <see cref="Topics"/>.
        /// </summary>
        /// <param name="item">A <see cref="TopicNode" /> instance that could be within the direct collection.</param>
        /// <returns>Returns whether or not the topic instance was removed from the direct collection.</returns>
        public bool DeleteChild(TopicNode item)
        {
            // Remove matches by the collection's equality, which for topics is the
            // case-insensitive name, so a different instance with the same name can be removed.
            return this.Topics.Remove(item);
        }

        /// <summary>
        /// Deletes a matching <see cref="FeatureClassNode"/> from the <see cref="FeatureClasses"/>.
        /// </summary>
        /// <param name="item">A <see cref="FeatureClassNode" /> instance that could be within the direct collection.</param>
        /// <returns>Returns whether or not the feature class instance was removed from the direct collection.</returns>
        public bool DeleteChild(FeatureClassNode item)
        {
            return this.FeatureClasses.Remove(item);
        }

        /// <summary>
        /// Initializes the values of the node and its children while supplying any default parameter values that are required.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion need no default name, so they keep whatever name
            // identifies them.
            if (this.Operation == StructureOperation.Delete)
            {
                return;
            }

            // Always overwrites Name with a generated default, for example "TOPIC_4821"; the range
            // is 1 to 999998 because the upper bound of Next is exclusive, so two topics can get
            // the same name.
            this.Name = "TOPIC_" + XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }

        /// <summary>
        /// Validates the node using formal validation rules.
        /// </summary>
        /// <param name="newDirectParent">The potential new direct parent of the node.</param>
        /// <returns>Returns the validation result based on the variables contained in the topic node.</returns>
        public override ValidationResult ValidateNode([CanBeNull] object newDirectParent)
        {
            // The new parent is not considered; only a non-null name is required.
            return this.ValidateName(this.Name);
        }

        private ValidationResult ValidateName([CanBeNull] string value)
        {
            return ValidateNotNull(value, NAME_ATTRIBUTE_NAME);
        }
    }
}
