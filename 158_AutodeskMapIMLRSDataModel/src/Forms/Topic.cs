/*
 * Tree node for topics in the feature class picker, built from an XML TopicNode or a live
 * Data.Topic. Each topic loads its child topics first and then its feature classes, passing the
 * same filter down so the whole subtree is filtered the same way. The Topics and FeatureClasses
 * lists are filled during construction. Equality compares names ignoring case.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using System;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    [DebuggerDisplay("{Name}: {Caption}, Topics: {Topics.Count}, FeatureClasses: {FeatureClasses.Count}")]
    public class Topic : IEquatable<Topic>
    {
        /// <summary>
        /// Only a null name throws here, unlike FeatureClass, which also rejects an empty one. An
        /// empty caption falls back to the name.
        /// </summary>
        private Topic([CanBeNull] Topic parent, [CanBeNull] string caption, [NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (String.IsNullOrEmpty(caption))
            {
                caption = name;
            }
            
            Parent = parent;
            Caption = caption;
            Name = name;
            Topics = new List<Topic>();
            FeatureClasses = new List<FeatureClass>();
        }

        /// <summary>
        /// Builds the topic from the XML model, loading child topics before feature classes. A null
        /// filter becomes one that accepts everything.
        /// </summary>
        public Topic([CanBeNull] Topic parent, [NotNull] TopicNode topic, [CanBeNull] Func<object, bool> filter)
            : this(parent, topic.Caption.Text, topic.Name)
        {
            if (filter == null)
            {
                filter = f => true;
            }

            LoadChildTopics(topic.Topics, filter);
            LoadFeatureClasses(topic.FeatureClasses, filter);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Topic"/> class.
        /// </summary>
        /// <param name="parent">The parent <see cref="Topic"/>.</param>
        public Topic([CanBeNull] Topic parent, [NotNull] Data.Topic topic, [CanBeNull] Func<object, bool> filter)
            : this(parent, topic.Caption, topic.Name)
        {
            if (filter == null)
            {
                filter = f => true;
            }
            // OfType keeps only the Data.Topic entries of ChildTopics and skips any other element
            // type.
            LoadChildTopics(topic.ChildTopics.OfType<Data.Topic>(), filter);
            LoadFeatureClasses(topic.FeatureClasses, filter);
        }

        private void LoadChildTopics([NotNull] IEnumerable<Data.Topic> childTopics, [NotNull] Func<object, bool> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            if (childTopics == null)
            {
                throw new ArgumentNullException("childTopics");
            }

            // Each child topic is filtered as a raw Data.Topic, then wrapped (which loads its
            // whole subtree), then filtered again as a Topic. The filter therefore has to accept
            // both forms, as well as the feature class kinds it meets further down.
            childTopics.Where(t => filter(t)).Select(t => new Topic(this, t, filter)).Where(t => filter(t)).ForEach(t => Topics.Add(t));
        }

        private void LoadFeatureClasses([NotNull] IEnumerable<Data.FeatureClass> featureClasses, [NotNull] Func<object, bool> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            if (featureClasses == null)
            {
                throw new ArgumentNullException("featureClasses");
            }

            // Children are wrapped with this topic as their parent. The raw and wrapped checks
            // work as in the topic loaders.
            featureClasses.Where(fc => filter(fc)).Select(fc => new FeatureClass(this, fc, filter)).Where(fc => filter(fc)).ForEach(fc => FeatureClasses.Add(fc));
        }

        private void LoadChildTopics([NotNull] IEnumerable<TopicNode> childTopics, [NotNull] Func<object, bool> filter)
        {
            if (childTopics == null)
            {
                throw new ArgumentNullException("childTopics");
            }

            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // XML counterpart of the Data.Topic loader, with the same two filter checks per child.
            childTopics.Where(t => filter(t)).Select(t => new Topic(this, t, filter)).Where(t => filter(t)).ForEach(t => Topics.Add(t));
        }

        private void LoadFeatureClasses([NotNull] IEnumerable<FeatureClassNode> featureClasses, [NotNull] Func<object, bool> filter)
        {
            if (featureClasses == null)
            {
                throw new ArgumentNullException("featureClasses");
            }

            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            // Feature class nodes from the XML model become FeatureClass wrappers parented to this
            // topic.
            featureClasses.Where(fc => filter(fc)).Select(fc => new FeatureClass(this, fc, filter)).Where(fc => filter(fc)).ForEach(fc => FeatureClasses.Add(fc));
        }

        /// <summary>
        /// Gets the list of <see cref="FeatureClass"/> which are part of that topic.
        /// </summary>
        [NotNull]
        public IList<FeatureClass> FeatureClasses { get; private set; }

        /// <summary>
        /// Gets a list which contains the child <see cref="Topic"/>.
        /// </summary>
        [NotNull]
        public IList<Topic> Topics { get; private set; }

        /// <summary>
        /// Null for a top-level topic; otherwise the topic that loaded this one.
        /// </summary>
        [CanBeNull]
        public Topic Parent { get; private set; }

        [NotNull]
        public string Caption { get; private set; }

        [NotNull]
        public string Name { get; private set; }

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(Topic other)
        {
            if (other == null)
            {
                return false;
            }

            // Only the name counts, ignoring case. Caption, parent and children are not compared.
            return String.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
