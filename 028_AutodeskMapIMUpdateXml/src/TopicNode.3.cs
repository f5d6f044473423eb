/*
 * Holds the serializable, change-notifying state of a topic: a name normalized to upper case, a
 * caption created on first read, nested topics, feature classes and a parent link. Each data
 * setter hands the new value and the property's name to a base helper (ReplaceValue,
 * ReplaceResourceElement, ReplaceCollection or ReplaceParent). The collection setters attach
 * handlers that re-raise collection changes as TopicsChanged or FeatureClassesChanged. The
 * *Specified properties let XmlSerializer skip a caption that does not require serialization and
 * skip empty child lists. Two explicit interface parents expose the one stored Parent, typed as an
 * update version node or as a topic.
 */
namespace Autodesk.Map.IM.Update.Xml
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Exception;

    using JetBrains.Annotations;

    [Serializable]
    [DebuggerDisplay("Topic: Name={Name}; Op={Operation,nq}")]
    public partial class TopicNode : StructureNode, IWithParent, IWithChildren
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicNode"/> class.
        /// </summary>
        public TopicNode()
        {
            // Both child collections are created with this node passed in, so the lists exist from
            // construction and their getters do not return null.
            this.FeatureClasses = new ObservableCollection<FeatureClassNode>(this);
            this.Topics = new ObservableCollection<TopicNode>(this);
        }

        protected TopicNode(
            [NotNull] SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Raised by OnTopicsCollectionChanged with this node as sender; the Topics setter wires
        /// that handler to the assigned collection.
        /// </summary>
        public event NotifyCollectionChangedEventHandler TopicsChanged;

        public event NotifyCollectionChangedEventHandler FeatureClassesChanged;

        /// <summary>
        /// Gets or sets the name of the topic node.
        /// </summary>
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerType)]
        [CanBeNull]
        [XmlAttribute("Name")]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // NormalizeToUpper is passed to ReplaceValue along with the shared
                // NAME_ATTRIBUTE_NAME constant used as the property name.
                this.ReplaceValue(ref this.name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
            }
        }

        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        public bool CaptionSpecified
        {
            get
            {
                // XmlSerializer writes Caption only when this returns true; the setter is empty,
                // so deserializing leaves nothing to store. Reading it also reads Caption, which
                // may create the caption.
                return this.Caption.RequiresSerialization;
            }
            set
            {
            }
        }

        [XmlElement]
        [NotNull]
        public ResourceElement Caption
        {
            get
            {
                // The getter creates an empty ResourceElement on first read, so Caption never
                // returns null; it passes null as the last argument where the setter passes the
                // property name.
                if (this.caption == null)
                {
                    // Inside the accessor "get_Caption", Substring(4) drops the four-character
                    // "get_" prefix and yields "Caption"; the setters do the same with "set_".
                    string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                    this.ReplaceResourceElement(
                        ref this.caption,
                        new ResourceElement(),
                        this.Caption_PropertyChanged,
                        propertyName,
                        null);
                }

                return this.caption;
            }

            set
            {
                string propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                this.ReplaceResourceElement(
                    ref this.caption, value, this.Caption_PropertyChanged, propertyName, propertyName);
            }
        }

        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        public virtual bool TopicsSpecified
        {
            get
            {
                // Returning false for an empty list keeps XmlSerializer from writing an empty
                // Topics element.
                return this.Topics.Count > 0;
            }

            set
            {
            }
        }

        [XmlArray]
        [NotNull]
        public ObservableCollection<TopicNode> Topics
        {
            get
            {
                return this.topics;
            }

            [DelegationMethod]
            set
            {
                // Changes to the new collection are forwarded through OnTopicsCollectionChanged,
                // so subscribers to TopicsChanged follow whichever list is currently assigned.
                this.ReplaceCollection(
                    ref this.topics,
                    value,
                    (sender, args) => this.OnTopicsCollectionChanged(args),
                    MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        public virtual bool FeatureClassesSpecified
        {
            get
            {
                return this.FeatureClasses.Count > 0;
            }

            set
            {
            }
        }

        [XmlArray("FeatureClasses")]
        [NotNull]
        public ObservableCollection<FeatureClassNode> FeatureClasses
        {
            get
            {
                return this.featureClasses;
            }

            [DelegationMethod]
            set
            {
                // The element-name constant is passed instead of a name derived from the accessor.
                this.ReplaceCollection(
                    ref this.featureClasses,
                    value,
                    (sender, args) => this.OnFeatureClassesCollectionChanged(args),
                    FEATURE_CLASSES_ELEMENT_NAME);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public IWithChildren Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.ReplaceParent(ref this.parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        UpdateVersionNode IWithParent<UpdateVersionNode>.Parent
        {
            get
            {
                return this.Parent as UpdateVersionNode;
            }

            set
            {
                // Assigning through the general Parent keeps ReplaceParent in the path. The getter
                // returns null when the parent is not an update version node.
                this.Parent = value;
            }
        }

        TopicNode IWithParent<TopicNode>.Parent
        {
            get
            {
                return this.Parent as TopicNode;
            }

            set
            {
                this.Parent = value;
            }
        }

        private void Caption_PropertyChanged(
            [NotNull] object sender,
            [NotNull] PropertyChangedEventArgs e)
        {
            // Any change inside the caption is reported as a change of "Caption" on this node.
            this.OnPropertyChanged("Caption");
        }

        private void OnFeatureClassesCollectionChanged(
            [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave a null to invoke.
            var changingEvent = this.FeatureClassesChanged;
            if (changingEvent != null)
            {
                changingEvent(this, e);
            }
        }

        private void OnTopicsCollectionChanged(
            [NotNull] NotifyCollectionChangedEventArgs e)
        {
            var changingEvent = this.TopicsChanged;
            if (changingEvent != null)
            {
                changingEvent(this, e);
            }
        }
    }
}
