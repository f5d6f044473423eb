namespace Autodesk.Map.IM.Update.Xml {
    // * Usings *
    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    // NON-API PUBLIC INTERFACE

    /// <summary>
    /// Resource string definition for a specific field.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Resource: Key: {Key}; Text: {Text}; Comment: {Comment}")]
    public sealed partial class ResourceElement: XmlUpdateNode, IComparable, ICloneable {
        // * Methods *
        [NotNull]
        private static IDictionary<Type, string[]> InitRequiresKeyGenerationDict() {
            // Maps each parent type to the parent property names whose change must regenerate the
            // key; Parent_PropertyChanged looks up the sender's exact runtime type, so subclasses
            // not listed here never trigger regeneration.
            IDictionary<Type, string[]> result = new Dictionary<Type, string[]>();
            result.Add(typeof(AreaTopologyNode), new[] { "Name" });
            // A domain entry's key also depends on its owning table, so a change of the entry's
            // Parent regenerates the key as well as a change of its Id.
            result.Add(typeof(DomainEntryNode), new[] { "Parent", "Id" });
            result.Add(typeof(DomainTableNode), new[] { "Name" });
            result.Add(typeof(FeatureClassNode), new[] { "Name" });
            result.Add(typeof(FeatureClassViewNode), new[] { "Name" });
            result.Add(typeof(LogicalTopologyNode), new[] { "Name" });
            result.Add(typeof(TableAttributeNode), new[] { "Name" });
            result.Add(typeof(TopicNode), new[] { "Name" });
            result.Add(typeof(UpdateVersionNode), new[] { "Version" });
            result.Add(typeof(UtilityModelNode), new[] { "Name" });
            result.Add(typeof(VersionGraph), new[] { "DataModelCode" });
            result.Add(typeof(CellNode), new[] { "Value" });
            return result;
        }

        // * Constructors *

        public ResourceElement() {}

        /// <summary>
        /// Deserialization constructor; fields are restored by the base, so no key is regenerated
        /// here.
        /// </summary>
        private ResourceElement([NotNull] SerializationInfo info, StreamingContext context): base(info, context) {}

        // * Properties *
        [DiffIgnore]
        [Browsable(false)]
        [XmlIgnore]
        public override bool AutomaticUpdateEnabled {
            get { return base.AutomaticUpdateEnabled; }
            set {
                // Switching automatic update back on regenerates the key at once, so edits to the
                // parent made while it was off are caught up.
                base.AutomaticUpdateEnabled = value;
                if (value) {
                    UpdateKey();
                }
            }
        }

        /// <summary>
        /// Gets or sets the resource key.
        /// </summary>
        [CanBeNull]
        [XmlAttribute("Key")]
        public string Key { // Key should always be valid because we perform normalization on write access
            get { return key; }
            set {
                // The first assignment passes no property name, so setting the initial key is not
                // reported as a change of the Key attribute; later assignments are.
                bool keyAlreadySpecified = null != key;
                string propertyName = keyAlreadySpecified ? KEY_ATTRIBUTE_NAME : null;
                // Every assigned key, including user-defined ones, goes through character
                // replacement, so the stored key never starts with a digit and holds only letters,
                // digits and underscores.
                ReplaceValue(ref key, value, propertyName, ReplaceInvalidResourceKeyCharacters);
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <remarks>
        /// Setting <see cref="Text"/> will set <see cref="BelongsToExternalDataModel"/> to false if the value was changed.
        /// </remarks>
        [CanBeNull]
        [XmlText]
        public string Text {
            get { return text; }
            set {
                // Only a real change of the text while automatic update is on detaches the element
                // from the external data model; loading or cloning with updates off keeps the
                // flag.
                if (ReplaceValue(ref text, value, TEXT_PROPERTY_NAME) && AutomaticUpdateEnabled) {
                    BelongsToExternalDataModel = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the comment is required for serialization.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is for XML Serializer.
        /// </para>
        /// </remarks>
        [DiffIgnore]
        [Obsolete("Only for XML serializer")]
        [Browsable(false)]
        [XmlIgnore]
        public bool CommentSpecified {
            get { return !string.IsNullOrEmpty(Comment); }
            set {} // Ignore; see above
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [XmlAttribute("Comment")]
        [CanBeNull]
        public string Comment {
            get { return comment; }
            set { ReplaceValue(ref comment, value, COMMENT_ATTRIBUTE_NAME); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ResourceElement"/> contains text.
        /// </summary>
        /// <value>
        /// 	<see langword="true"/> if this instance contains text; otherwise, <see langword="false"/>.
        /// </value>
        internal bool ContainsText {
            get { return !string.IsNullOrEmpty(Text); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ResourceElement"/> requires serialization.
        /// </summary>
        /// <value>
        ///		<see langword="true"/> if this instance requires serialization; otherwise, <see langword="false"/>.
        /// </value>
        internal bool RequiresSerialization {
            // An element with no text and no comment is still written if its key is user defined,
            // because that key cannot be regenerated on load.
            get { return ContainsText || UserDefinedKey || !string.IsNullOrEmpty(Comment); }
        }

        /// <summary>
        /// Gets the maximum text length of resource entry.
        /// </summary>
        /// <remarks>
        /// <para>
        ///		This property is deprecated because of the following reasons:
        ///		<list type="bullet">
        ///			<item>The length is only read but not written to the file. It can only overriden by modifying the IM's resource file.</item>
        ///			<item>The maximum text length is duplicated here and in the SDE table's definition.</item>
        ///		</list>
        /// </para>
        /// </remarks>
        [XmlIgnore]
        [ReadOnly(true)]
        [Obsolete(
            "This property is obsolete, please use the [MaxValueValidation] attribute instead", true)]
        [DiffIgnore]
        public int? MaxTextLength {
            get { return maxTextLength; }
            // Substring(4) strips the "set_" prefix of the accessor name, so the reported property
            // name is "MaxTextLength".
            set { ReplaceValue(ref maxTextLength, value, MethodInfo.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the resource key is user defined.
        /// </summary>
        [XmlIgnore]
        public bool UserDefinedKey {
            get { return userDefinedKey; }
            set {
                // The property name comes from the accessor name "set_UserDefinedKey" minus its
                // four-character prefix.
                if (ReplaceValue(ref userDefinedKey, value, MethodInfo.GetCurrentMethod().Name.Substring(4))) {
                    // Returning to a generated key replaces whatever key the user set with one
                    // derived from the parent.
                    if (!userDefinedKey) {
                        UpdateKey();
                    }
                    if (AutomaticUpdateEnabled) {
                        BelongsToExternalDataModel = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the resource key is user defined.
        /// </summary>
        /// <remarks>
        /// <para>
        ///		This property has only to be public because of the XML serialization. Otherwise, the <see cref="UserDefinedKey"/> property would be sufficient.
        /// </para>
        /// </remarks>
        [Browsable(false)]
        [XmlAttribute("UserDefinedKey")]
        [CanBeNull]
        [DiffIgnore]
        public string UserDefinedKeyElement {
            get {
                if (UserDefinedKey) {
                    // Only true is ever written; false yields null, which omits the attribute, and
                    // a missing attribute reads back as false.
                    return XmlConvert.ToString(true);
                }

                return null;
            }
            set {
                if (value != null) {
                    UserDefinedKey = XmlConvert.ToBoolean(value);
                } else {
                    UserDefinedKey = false;
                }
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <remarks>
        /// Setting <see cref="Parent"/> will call <see cref="UpdateKey"/>.
        /// </remarks>
        [XmlIgnore]
        [CanBeNull]
        [Browsable(false)]
        [DiffIgnore]
        public object Parent {
            get { return parent; }
            set {
                // ReplaceParent moves the event subscriptions and copies the new parent's
                // automation state before the key is regenerated, so UpdateKey sees the right
                // AutomaticUpdateEnabled.
                if (ReplaceParent(ref parent, value)) {
                    UpdateKey();
                    OnPropertyChanged(new PropertyChangedEventArgs(MethodInfo.GetCurrentMethod().Name.Substring(4)));
                }
            }
        }

        /// <summary>
        /// Gets or sets the resource key addition.
        /// </summary>
        /// <remarks>
        /// Setting the value will call <see cref="UpdateKey"/>.
        /// </remarks>
        [CanBeNull]
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public string ResourceKeyAddition {
            get { return resourceKeyAddition; }
            set {
                if (ReplaceValue(ref resourceKeyAddition, value, MethodInfo.GetCurrentMethod().Name.Substring(4))) {
                    UpdateKey();
                }
            }
        }
        [NotNull]
        private static IDictionary<Type, string[]> RequiresKeyGenerationDict {
            get {
                // Lazy, unsynchronized initialization; concurrent first access may build the
                // dictionary twice, but each build has identical content.
                if (requiresKeyGenerationDict == null) {
                    requiresKeyGenerationDict = InitRequiresKeyGenerationDict();
                }
                return requiresKeyGenerationDict;
            }
        }

        // * Methods *

        public override bool Equals([CanBeNull] object obj) {
            ResourceElement other = obj as ResourceElement;

            if (other == null) {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode() {
            int hashCode;

            // Null and empty text hash alike, matching CompareTo, which treats null as empty.
            if (!string.IsNullOrEmpty(Text)) {
                hashCode = Text.GetHashCode();
            } else {
                hashCode = 0;
            }

            // The comment takes part in the hash as it does in CompareTo. The key does not: CompareTo
            // compares keys when either side has a user-defined one, so hashing it on one side only
            // would give equal elements different hashes.
            if (!string.IsNullOrEmpty(Comment)) {
                hashCode ^= Comment.GetHashCode();
            } else {
                RotateHashCode(hashCode, 21);
            }

            return hashCode;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        [NotNull]
        public override string ToString() {
            return Text ?? string.Empty;
        }

        public override void InitWithValidatingValues() {}

        /// <summary>
        /// Generates a resource key.
        /// </summary>
        /// <remarks>
        /// This method will do nothing if <see cref="AutomaticUpdateEnabled"/> is <see langword="false"/>,
        /// if there is no parent or if the key was explicitly set by setting <see cref="UserDefinedKey"/> to <see langword="true"/>.
        /// Generation is based on the parent's properties:
        /// <list type="table">
        /// 	<listheader>
        /// 		<term>type</term>
        /// 		<description>key syntax</description>
        /// 	</listheader>
        /// 	<item>
        /// 		<term><see cref="TopicNode"/></term>
        /// 		<description>topic{<see cref="TopicNode.Name"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="FeatureClassNode"/></term>
        /// 		<description>fc{<see cref="FeatureClassNode.Name"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="TableAttributeNode"/></term>
        /// 		<description>attr{<see cref="TableAttributeNode.Name"/>}{<see cref="ResourceKeyAddition"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="DomainTableNode"/></term>
        /// 		<description>domain{<see cref="DomainTableNode.Name"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="DomainEntryNode"/></term>
        /// 		<description>domainValue{Parent.Name}_{Id}{<see cref="ResourceKeyAddition"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="VersionGraph"/></term>
        /// 		<description>versionGraph{<see cref="VersionGraph.DataModelCode"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="UpdateVersionNode"/></term>
        /// 		<description>updateVersion{<see cref="UpdateVersionNode.Version"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="TopologyNode"/></term>
        /// 		<description>topology{Name}{<see cref="ResourceKeyAddition"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="UtilityModelNode"/></term>
        /// 		<description>utilityModel{Name}{<see cref="ResourceKeyAddition"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="CellNode"/></term>
        /// 		<description>cellValue{<see cref="CellNode.AttributeName"/>}_{<see cref="CellNode.Value"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="IntersectionNode"/></term>
        /// 		<description>intersection{Name}{<see cref="ResourceKeyAddition"/>}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="LabelDefNode"/></term>
        /// 		<description>lblDef{Id}Name</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><see cref="LinearReferenceSystemNode"/></term>
        /// 		<description>lrs{Name}</description>
        /// 	</item>
        /// 	<item>
        /// 		<term><b>All others</b></term>
        /// 		<description>Random <see cref="Guid"/></description>
        /// 	</item>
        /// </list>
        /// </remarks>
        public void UpdateKey() {
            // A user-defined key is never overwritten, and without a parent or with updates off
            // the current key is kept.
            if (UserDefinedKey || Parent == null || !AutomaticUpdateEnabled) {
                return;
            }

            string oldKey = Key;
            string newKey = GetKey();

            // Assigning only on a real change avoids a spurious Key change notification.
            if (!string.Equals(newKey, oldKey, StringComparison.InvariantCulture)) {
                Key = newKey;
            }
        }

        [CanBeNull]
        private string GetKey() {
            if (Parent == null) {
                return null;
            }

            string theKey;

            if (Parent is TopicNode) {
                theKey = "topic" + ((TopicNode) Parent).Name;
            } else if (Parent is FeatureClassNode) {
                theKey = "fc" + ((FeatureClassNode) Parent).Name;
            } else if (Parent is TableAttributeNode) {
                // Attribute, topology and utility model keys need an addition to distinguish
                // several resources of one parent; without it no key is produced and UpdateKey
                // sets the key to null.
                if (string.IsNullOrEmpty(ResourceKeyAddition)) {
                    return null;
                }
                theKey = "attr" + ((TableAttributeNode) Parent).Name + ResourceKeyAddition;
            } else if (Parent is DomainTableNode) {
                theKey = "domain" + ((DomainTableNode) Parent).Name;
            } else if (Parent is DomainEntryNode) {
                // A domain entry not yet in a table has no key; once attached, e.g. table
                // "ROAD_TBD" and Id 5 with no addition give "domainValueROAD_TBD_5".
                if (((DomainEntryNode) Parent).Parent == null) {
                    return null;
                }
                theKey = "domainValue" + ((DomainEntryNode) Parent).Parent.Name + "_" + ((DomainEntryNode) Parent).Id +
                         ResourceKeyAddition;
            } else if (Parent is TopologyNode) {
                if (string.IsNullOrEmpty(ResourceKeyAddition)) {
                    return null;
                }
                theKey = "topology" + ((TopologyNode) Parent).Name + ResourceKeyAddition;
            } else if (Parent is UtilityModelNode) {
                if (string.IsNullOrEmpty(ResourceKeyAddition)) {
                    return null;
                }
                theKey = "utilityModel" + ((UtilityModelNode) Parent).Name + ResourceKeyAddition;
            } else if (Parent is UpdateVersionNode) {
                // Dots become underscores so the version stays readable after character
                // replacement, e.g. version 1.2 gives "updateVersion1_2".
                theKey = "updateVersion" + ((UpdateVersionNode) Parent).Version.ToString().Replace(".", "_");
            } else if (Parent is VersionGraph) {
                if (((VersionGraph) Parent).DataModelCode == null) {
                    return null;
                }
                theKey = "versionGraph" + ((VersionGraph) Parent).DataModelCode.ToString().Replace(".", "_");
            } else if (Parent is CellNode) {
                CellNode thisNode = (CellNode) Parent;

                string attribut = thisNode.AttributeName;

                if (string.IsNullOrEmpty(attribut)) {
                    return null;
                }

                // The invariant culture keeps numeric cell values formatted the same on every
                // machine, so keys do not vary with locale.
                theKey = "cellValue" + attribut + '_' + Convert.ToString(thisNode.Value, CultureInfo.InvariantCulture);
            } else if (Parent is IntersectionNode) {
                theKey = "intersection" + ((IntersectionNode) Parent).Name + ResourceKeyAddition;
            } else if (Parent is LabelDefNode) {
                theKey = "lblDef" + ((LabelDefNode) Parent).Id + "Name";
            } else if (Parent is LinearReferenceSystemNode) {
                theKey = "lrs" + ((LinearReferenceSystemNode) Parent).Name;
            } else {
                // Unknown parent types get a new random GUID on every call, so each regeneration
                // changes the key; the GUID also bypasses character replacement and keeps its
                // hyphens.
                return Guid.NewGuid().ToString();
            }

            return ReplaceInvalidResourceKeyCharacters(theKey);
        }

        [CanBeNull]
        private static string ReplaceInvalidResourceKeyCharacters([CanBeNull] string key) {
            if (key == null) {
                return null;
            }

            StringBuilder result = new StringBuilder(key.Length);

            foreach (Char c in key) {
                // Letters pass unchanged in any case; every character other than a letter or digit
                // becomes an underscore.
                if (char.IsLetter(c)) { // Resource keys are not case sensitive, so no replacement neccessary here
                    result.Append(c);
                } else if (char.IsDigit(c) && result.Length > 0) {
                    result.Append(c);
                } else {
                    // Resource keys may not begin with a digit, underscore, etc.
                    result.Append('_');
                }
            }

            return result.ToString();
        }

        private bool ReplaceParent<TParent>([CanBeNull] ref TParent parentField, [CanBeNull] TParent newParent) {
            // Reassigning the same parent does nothing, so no duplicate handlers are attached and
            // no key is regenerated.
            if (ReferenceEquals(parentField, newParent)) {
                return false;
            }

            INotifyPropertyChanged oldChanged = parentField as INotifyPropertyChanged;
            if (oldChanged != null) {
                oldChanged.PropertyChanged -= Parent_PropertyChanged;
            }

            IUpdateAutomation oldAutomationIndicator = parentField as IUpdateAutomation;
            if (oldAutomationIndicator != null) {
                oldAutomationIndicator.AutomaticUpdateChanged -= Parent_AutomaticUpdateChanged;
            }

            parentField = newParent;

            IUpdateAutomation newAutomationIndicator = parentField as IUpdateAutomation;
            if (newAutomationIndicator != null) {
                newAutomationIndicator.AutomaticUpdateChanged += Parent_AutomaticUpdateChanged;
                // The element takes over the new parent's automation state; with updates on this
                // also regenerates the key through the AutomaticUpdateEnabled setter.
                AutomaticUpdateEnabled = newAutomationIndicator.AutomaticUpdateEnabled;
            }

            INotifyPropertyChanged newChanged = parentField as INotifyPropertyChanged;
            if (newChanged != null) {
                newChanged.PropertyChanged += Parent_PropertyChanged;
            }

            return true;
        }

        private void Parent_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e) {
            // A parent property named like the current key addition is ignored.
            if (!AutomaticUpdateEnabled ||
                string.Equals(ResourceKeyAddition, e.PropertyName, StringComparison.OrdinalIgnoreCase)) {
                return;
            }

            IOperation operationIndicator = Parent as IOperation;

            // A parent marked for deletion keeps its current key even if its properties change.
            if (operationIndicator != null && operationIndicator.Operation == StructureOperation.Delete) {
                return;
            }

            string[] requiredKeyPropertyNames;
            if (RequiresKeyGenerationDict.TryGetValue(sender.GetType(), out requiredKeyPropertyNames)) {
                foreach (var propertyName in requiredKeyPropertyNames) {
                    if (string.Equals(propertyName, e.PropertyName, StringComparison.OrdinalIgnoreCase)) {
                        UpdateKey();
                        break;
                    }
                }
            }
        }

        private void Parent_AutomaticUpdateChanged([NotNull] object sender, [NotNull] EventArgs e) {
            // Only subscribed to IUpdateAutomation parents in ReplaceParent, so the cast cannot
            // fail for events raised by them.
            IUpdateAutomation siblingIndicator = (IUpdateAutomation) sender;

            AutomaticUpdateEnabled = siblingIndicator.AutomaticUpdateEnabled;
        }

        #region IComparable Members

        int IComparable.CompareTo([CanBeNull] object obj) {
            return CompareTo(obj as ResourceElement);
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public int CompareTo([CanBeNull] ResourceElement other) {
            if (ReferenceEquals(this, other)) {
                return 0;
            }
            if (other == null) {
                // Null sorts after every element, so non-null elements come first.
                return -1;
            }
            int result = string.Compare(Text ?? string.Empty, other.Text ?? string.Empty, StringComparison.Ordinal);
            if (result == 0) {
                result = string.Compare(Comment ?? string.Empty, other.Comment ?? string.Empty, StringComparison.Ordinal);
            }
            if (result == 0) {
                // Generated keys are ignored, so two elements with equal text and comment compare
                // equal even if their parents differ.
                if (UserDefinedKey || other.UserDefinedKey) {
                    result = string.Compare(Key ?? string.Empty, other.Key ?? string.Empty, StringComparison.Ordinal);
                }
            }
            return result;
        }

        #endregion

        #region ICloneable Members

        [NotNull]
        object ICloneable.Clone() {
            return Clone();
        }

        /// <summary>
        /// Creates a new deep copy of the <see cref="ResourceElement"/>.
        /// </summary>
        /// <returns>A <see cref="ResourceElement"/> that is a copy of this instance.</returns>
        [NotNull]
        public ResourceElement Clone() {
            // Parent and ResourceKeyAddition are not copied, so the clone keeps the copied key
            // until it is given a parent.
            return new ResourceElement {
                Key = Key,
                Text = Text,
                Comment = Comment,
                UserDefinedKey = UserDefinedKey,
                UnknownAttributes = CloneCollection<List<XmlAttribute>, XmlAttribute>(UnknownAttributes),
                UnknownElements = CloneCollection<List<XmlElement>, XmlElement>(UnknownElements),
                BelongsToExternalDataModel = BelongsToExternalDataModel,
                AutomaticUpdateEnabled = AutomaticUpdateEnabled
            };
        }
        #endregion

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the current object is equal to the <paramref name="other"/> parameter; otherwise, <see langword="false"/>.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals([CanBeNull] ResourceElement other) {
            // Equality is defined by CompareTo, so it matches the ordering and the hash rules
            // above.
            return CompareTo(other) == 0;
        }
    }
}
