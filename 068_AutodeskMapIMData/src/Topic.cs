using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
    /// <summary>This class represents a <see cref="TBConnection">Topicbase connection</see>'s internal data structure of a topic. </summary>
    /// <remarks>A topic is a <see cref="Node">node</see> in the hierarchy tree. It is possible to store metadata at the <see cref="MetaData">topic</see> level.</remarks>
    [DebuggerDisplay("ID: {ID}, Name: {Name}")]
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("CAPTION", typeof(string))]
    [Field("NAME", typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field("TOPIC_ID", typeof(long))]
    public class Topic : MetaDataEntry
    {
        internal const string ATTR_ID = "ID";
        internal const string ATTR_CAPTION = "CAPTION";
        internal const string ATTR_NAME = "NAME";
        internal const string ATTR_TOPIC_ID = "TOPIC_ID";

        private readonly TBConnection _tbConnection;
        private readonly ITopic iTopic;

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        public Topic([NotNull] TBConnection tbConnection)
        {
            _tbConnection = tbConnection;
            // The back end topic object is created once per instance and holds this topic, so Drop
            // and Create below work on this instance's current field values.
            iTopic = Factory.GetInstance(_tbConnection).CreateTopic(_tbConnection, this);
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="name">The name.</param>
        public Topic([NotNull] TBConnection tbConnection, [NotNull] string name) : this(tbConnection, -1, name, name)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        public Topic([NotNull] TBConnection tbConnection, [NotNull] string name, [CanBeNull] string caption) : this(tbConnection, -1, name, caption, -1)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="name">The name.</param>
        /// <param name="parentTopicID">The parent topic ID.</param>
        public Topic([NotNull] TBConnection tbConnection, [NotNull] string name, long parentTopicID) : this(tbConnection, -1, name, name, parentTopicID)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parentTopicID">The parent topic ID.</param>
        public Topic([NotNull] TBConnection tbConnection, [NotNull] string name, [CanBeNull] string caption, long parentTopicID) : this(tbConnection, -1, name, caption, parentTopicID)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="id">The ID.</param>
        /// <param name="name">The name.</param>
        public Topic([NotNull] TBConnection tbConnection, long id, [NotNull] string name) : this(tbConnection, id, name, name)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="id">The ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        public Topic([NotNull] TBConnection tbConnection, long id, [NotNull] string name, [CanBeNull] string caption) : this(tbConnection, id, name, caption, -1)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="id">The ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="parentTopicID">The parentTopicID.</param>
        public Topic([NotNull] TBConnection tbConnection, long id, [NotNull] string name, long parentTopicID) : this(tbConnection, id, name, name, parentTopicID)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Topic" /> class.</summary>
        /// <param name="tbConnection">The connection.</param>
        /// <param name="id">The ID.</param>
        /// <param name="name">The name.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parentTopicID">The parentTopicID.</param>
        public Topic([NotNull] TBConnection tbConnection, long id, [NotNull] string name, [CanBeNull] string caption, long parentTopicID) : this(tbConnection)
        {
            if (string.IsNullOrEmpty(name))
            {
                // An empty name is rejected along with null, and both report as
                // ArgumentNullException, so callers cannot tell the two cases apart by exception
                // type.
                throw new ArgumentNullException("name");
            }
            // The ID is written through SetReadOnlyValue because the field is declared read-only;
            // the ordinary indexer used for the other fields is not used for it.
            SetReadOnlyValue(ATTR_ID, id);
            Name = name;
            Caption = caption;
            ParentTopicID = parentTopicID;
        }


        /// <summary>Gets the ID.</summary>
        /// <value>The ID.</value>
        public long ID
        {
            get
            {
                // Minus one is returned when no ID has been stored, which is how an unsaved topic
                // is told apart.
                return GetValueType(ATTR_ID, -1L);
            }
            internal set
            {
                SetReadOnlyValue(ATTR_ID, value);
            }
        }

        /// <summary>Gets the name.</summary>
        /// <value>The name.</value>
        [NotNull]
        [AttributeValidationRule("TB_TOPIC", "NAME")]
        public string Name
        {
            get
            {
                return GetObject<string>(ATTR_NAME);
            }
            set
            {
                this[ATTR_NAME] = value;
            }
        }

        /// <summary>Gets the caption.</summary>
        /// <value>The caption.</value>
        [CanBeNull]
        [AttributeValidationRule("TB_TOPIC", "CAPTION")]
        public string Caption
        {
            get
            {
                return GetObject<string>(ATTR_CAPTION);
            }
            set
            {
                this[ATTR_CAPTION] = value;
            }
        }

        /// <summary>Gets the parent topic ID.</summary>
        /// <value>The parent topic ID.</value>
        [AttributeValidationRule("TB_TOPIC", "TOPIC_ID")]
        public long ParentTopicID
        {
            get
            {
                // Minus one means no parent; the convenience constructors pass minus one when no
                // parent is given.
                return GetValueType(ATTR_TOPIC_ID, -1L);
            }
            set
            {
                this[ATTR_TOPIC_ID] = value;
            }
        }

        /// <summary>Gets the parent topic.</summary>
        /// <value>The parent topic.</value>
        [CanBeNull]
        public Topic ParentTopic
        {
            get
            {
                long parentTopicID = ParentTopicID;
                // Only a strictly positive ID is looked up, so an ID of zero yields no parent
                // topic here, while HasParentTopic below still reports true for it.
                if (parentTopicID > 0)
                {
                    return _tbConnection.Topics[ParentTopicID];
                }
                return null;
            }
        }

        /// <summary>Gets a value indicating whether this instance has parent topic.</summary>
        /// <value>
        /// <c>true</c> if this instance has parent topic; otherwise, <c>false</c>.</value>
        public bool HasParentTopic
        {
            get
            {
                // Unlike ParentTopic, zero counts as having a parent here; only negative values
                // mean a root topic.
                return (ParentTopicID >= 0);
            }
        }

        /// <summary>Gets the child topics.</summary>
        /// <value>The child topics.</value>
        [NotNull]
        public ICollection<Topic> ChildTopics
        {
            get
            {
                ICollection<Topic> childTopics = new List<Topic>();
                // This scans every topic of the connection on each call, so the cost grows with
                // the total topic count, and a new list is built each time.
                foreach (Topic topic in _tbConnection.Topics)
                {
                    // A topic whose parent ID equals its own ID would be listed as its own child.
                    if (topic.HasParentTopic && topic.ParentTopicID == ID)
                    {
                        childTopics.Add(topic);
                    }
                }

                return childTopics;
            }
        }

        /// <summary>Gets all child topics.</summary>
        /// <value>All child topics.</value>
        [NotNull]
        public ICollection<Topic> AllChildTopics
        {
            get
            {
                ICollection<Topic> childTopics = new List<Topic>();
                // Descendants are collected depth first: each child is followed at once by its own
                // subtree, before its next sibling.
                GetChildTopics(this, childTopics);
                return childTopics;
            }
        }

        private static void GetChildTopics([NotNull] Topic parentTopic, [NotNull] ICollection<Topic> childTopics)
        {
            if (parentTopic == null)
            {
                throw new ArgumentNullException("parentTopic");
            }
            if (childTopics == null)
            {
                throw new ArgumentNullException("childTopics");
            }
            foreach (Topic currentTopic in parentTopic.ChildTopics)
            {
                childTopics.Add(currentTopic);
                // The recursion has no guard against cycles, so parent IDs that form a loop
                // recurse until the stack overflows.
                GetChildTopics(currentTopic, childTopics);
            }
        }

        /// <summary>Gets the feature classes.</summary>
        /// <value>The feature classes.</value>
        [NotNull]
        public IList<FeatureClass> FeatureClasses
        {
            get
            {
                return _tbConnection.FeatureClasses[this];
            }
        }

        /// <summary>Gets a value indicating whether this instance has feature classes.</summary>
        /// <value>
        /// <c>true</c> if this instance has feature classes; otherwise, <c>false</c>.</value>
        public bool HasFeatureClasses
        {
            get
            {
                foreach (FeatureClass fClass in _tbConnection.FeatureClasses)
                {
                    // Matching is by parent ID rather than by reference, so feature classes
                    // holding a different Topic instance with the same ID still count.
                    if (fClass.ParentTopic != null && fClass.ParentTopic.ID == ID)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be dropped.
        /// </summary>
        public bool IsAllowedToBeDropped
        {
            get
            {
                // A topic may be dropped only when neither it, nor any descendant topic, nor any
                // of their feature classes reports an owned item.
                return !OwnedBy().Any();
            }
        }

        /// <summary>
        /// Gets all item this instance owns.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<OwnedItemInfo> OwnedBy()
        {
            // The iterator is lazy: nothing is queried until enumeration starts, and Any stops at
            // the first owned item it finds.
            var childTopics = ChildTopics;

            foreach (Topic childTopic in childTopics)
            {
                // Child topics are walked before this topic's own feature classes, so items from
                // deeper topics come first.
                foreach (var info in childTopic.OwnedBy())
                    yield return info;
            }

            foreach (FeatureClass fc in FeatureClasses)
            {
                foreach (var info in fc.OwnedBy(false))
                    yield return info;
            }
        }

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.</returns>
        [CanBeNull]
        public override string ToString()
        {
            // May return null, because the caption may be null.
            return Caption;
        }

        /// <summary>Drops this instance.</summary>
        /// <remarks>Please use <see cref="Topics.Delete(Topic)"/></remarks>
        [Obsolete("Use Topics.Delete(Topic) instead.")]
        public void Drop()
        {
            // The dependent caches are reset after the drop so relations, feature classes and
            // topics are read fresh from the database instead of keeping stale entries.
            iTopic.Drop();
            _tbConnection.Relations.Reset();
            _tbConnection.FeatureClasses.Reset();
            _tbConnection.Topics.Reset();
        }

        /// <summary>Creates this instance.</summary>
        /// <returns>True if topicbase returned a unique ID for this entry.</returns>
        /// <remarks>Please use <see cref="Topics.Add(Topic)"/></remarks>
        [Obsolete("Use Topics.Add(Topic) instead.")]
        internal bool Create()
        {
            // The ID returned by the back end is stored before checking it; minus one signals that
            // no unique ID was assigned.
            SetReadOnlyValue(ATTR_ID, iTopic.Create());
            if (-1 == ID)
            {
                return false;
            }
            return true;
        }

        /// <summary>Empties all feature classes.</summary>
        public void Empty()
        {
            // Guest users are refused before anything is emptied.
            if (_tbConnection.IsGuestUser)
            {
                throw new GuestUserInsufficientPrivilegesException(Resources.EmptyTopic);
            }

            // The list is copied so that adding descendant feature classes does not alter the
            // collection returned by FeatureClasses.
            var fcList = new List<FeatureClass>(FeatureClasses);
            foreach (Topic currentTopic in AllChildTopics)
            {
                fcList.AddRange(currentTopic.FeatureClasses);
            }
            // Feature classes of this topic and of every descendant topic are emptied in a single
            // call.
            _tbConnection.EmptyFeatureClasses(fcList, null);
        }

        /// <summary>
        /// Updates the label texts which represent this topic.
        /// The server instance will be triggered.
        /// </summary>
        public void UpdateLabelTexts()
        {
            iTopic.UpdateLabelTexts();
        }

        /// <summary>Topic comparer by caption.</summary>

        public class TopicByCaptionComparer : IComparer<Topic>
        {
            private static TopicByCaptionComparer comparer;

            /// <summary>Gets the instance.</summary>
            /// <value>The instance.</value>
            [NotNull]
            public static TopicByCaptionComparer Instance
            {
                get
                {
                    // Lazy creation without locking; concurrent first access can create two
                    // comparers, which is harmless because the comparer has no state.
                    if (comparer == null)
                    {
                        comparer = new TopicByCaptionComparer();
                    }
                    return comparer;
                }
            }

            /// <summary>Initializes a new instance of the <see cref="TopicByCaptionComparer" /> class.</summary>
            private TopicByCaptionComparer()
            {
            }

            /// <summary>Compares the specified topics.</summary>
            /// <param name="x">The tp 1.</param>
            /// <param name="y">The tp 2.</param>
            /// <returns>The result of comparing the captions, or the names where a caption is empty.</returns>
            public int Compare([CanBeNull] Topic x, [CanBeNull] Topic y)
            {
                if (x == null)
                {
                    // Null sorts before any topic, and two nulls compare equal.
                    return y == null ? 0 : -1;
                }
                if (y == null)
                {
                    return 1;
                }

                // An empty or null caption falls back to the name, matching ToString only when a
                // caption is set.
                string capX = string.IsNullOrEmpty(x.Caption) ? x.Name : x.Caption;
                string capY = string.IsNullOrEmpty(y.Caption) ? y.Name : y.Caption;
                // Ordering follows the current culture, so the sort order can vary with the
                // thread's culture.
                return string.Compare(capX, capY, StringComparison.CurrentCulture);
            }
        }
    }
}
