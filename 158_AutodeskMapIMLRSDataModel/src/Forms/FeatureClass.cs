/*
 * Tree node for the feature class picker, built either from an XML FeatureClassNode or from a live
 * Data.FeatureClass. Child feature classes are loaded recursively through the same filter. Each
 * node records its parent, its caption (falling back to the name), its type and whether it is a
 * view. Nodes sort by caption and are equal when their names match ignoring case.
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
    /// <summary>
    /// This class is a wrapper for the <see cref="FeatureClassNode"/> class and its children to use LrsFeatureClassWizard with selection of asset and segment feature classes.
    /// </summary>
    [DebuggerDisplay("{Name}: {Caption}, {Type}, FeatureClasses: {FeatureClasses.Count}")]
    public class FeatureClass : IComparable<FeatureClass>,
                                IEquatable<FeatureClass>
    {
        /// <summary>
        /// Shared by both public constructors. A null or empty name throws, and an empty caption is
        /// replaced by the name, so Caption is never empty afterwards.
        /// </summary>
        private FeatureClass([NotNull] object parent, [CanBeNull] string caption, [NotNull] string name, FeatureClassType type)
        {
            if (String.IsNullOrEmpty(name))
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
            Type = type;
            FeatureClasses = new List<FeatureClass>();
        }

        /// <summary>
        /// Builds a node from the XML model and then its whole subtree. A null filter is replaced
        /// by one that accepts everything.
        /// </summary>
        public FeatureClass([NotNull] object parent, [NotNull] FeatureClassNode featureClass, [CanBeNull] Func<object, bool> filter)
            : this(parent, featureClass.Caption.Text, featureClass.Name, featureClass.Type)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            // Counts as a view when the node's runtime type is any subclass of FeatureClassNode
            // rather than that exact class.
            IsView = !featureClass.GetType().Equals(typeof(FeatureClassNode));
            if (filter == null)
            {
                filter = x => true;
            }

            LoadChildFeatureClasses(featureClass.FeatureClasses, filter);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureClass" /> class.
        /// </summary>
        /// <param name="featureClass">The <see cref="FeatureClass"/> instance to initialize the <see cref="FeatureClass"/> instance.</param>
        public FeatureClass([NotNull] object parent, [NotNull] Data.FeatureClass featureClass, [CanBeNull] Func<object, bool> filter)
            : this(parent, featureClass.Caption, featureClass.Name, featureClass.Type)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            IsView = featureClass.IsView();

            if (filter == null)
            {
                filter = x => true;
            }

            LoadChildFeatureClasses(featureClass.ChildFeatureClasses, filter);
        }

        public FeatureClassType Type { get; private set; }

        public bool IsView { get; set; }

        [NotNull]
        public IList<FeatureClass> FeatureClasses { get; private set; }

        /// <summary>
        /// Either the Topic or the FeatureClass that created this node, depending on where it sits
        /// in the tree.
        /// </summary>
        [NotNull]
        public object Parent { get; internal set; }

        [NotNull]
        public string Caption { get; private set; }

        [NotNull]
        public string Name { get; private set; }

        public string DisplayText
        {
            get
            {
                if (!String.IsNullOrEmpty(Caption))
                {
                    return Caption;
                }
                return Name;
            }
        }

        private void LoadChildFeatureClasses([NotNull] IList<Data.FeatureClass> childFeatureClasses, [NotNull] Func<object, bool> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            if (childFeatureClasses == null)
            {
                throw new ArgumentNullException("childFeatureClasses");
            }

            // The filter runs twice per child: first on the raw Data.FeatureClass, then on the
            // wrapped FeatureClass, whose subtree has already been built by then. A filter must
            // therefore accept both kinds of object; for example, one that lets only
            // Data.FeatureClass through rejects every wrapper and leaves the list empty.
            childFeatureClasses.Where(fc => filter(fc)).Select(fc => new FeatureClass(this, fc, filter)).Where(fc => filter(fc)).ForEach(fc => FeatureClasses.Add(fc));
        }

        private void LoadChildFeatureClasses([NotNull] IEnumerable<FeatureClassNode> childFeatureClasses, [NotNull] Func<object, bool> filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            if (childFeatureClasses == null)
            {
                throw new ArgumentNullException("childFeatureClasses");
            }

            // Same two-stage filtering as the Data.FeatureClass overload, with FeatureClassNode as
            // the raw object.
            childFeatureClasses.Where(fc => filter(fc)).Select(fc => new FeatureClass(this, fc, filter)).Where(fc => filter(fc)).ForEach(fc => FeatureClasses.Add(fc));
        }

        #region IComparable

        public int CompareTo([CanBeNull] FeatureClass other)
        {
            if (other == null)
            {
                // A null other returns -1, so non-null nodes sort before null. Otherwise ordering
                // is by ordinal caption, e.g. "Zone" comes before "road" because uppercase letters
                // have lower code points.
                return -1;
            }

            return String.Compare(Caption, other.Caption, StringComparison.Ordinal);
        }

        #endregion

        #region IEquatable

        public bool Equals([CanBeNull] FeatureClass other)
        {
            if (other == null)
            {
                return false;
            }

            // Equality uses only the name, ignoring case, so "Road" and "ROAD" are equal even with
            // different captions or parents.
            return String.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
