using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Object representation of 'resource' element.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Resource: Key: {Key}; Text: {Text}; Comment: {Comment}")]
	public sealed partial class ResourceElement : XmlUpdateNode, IComparable, ICloneable
	{
		private static IDictionary<Type, string[]> requiresKeyGenerationDict;
		private bool userDefinedKey;
		private const string COMMENT_ATTRIBUTE_NAME = "Comment";
		private const string KEY_ATTRIBUTE_NAME = "Key";
		private const string TEXT_PROPERTY_NAME = "Text";
		private const string USER_DEFINED_KEY_ATTRIBUTE_NAME = "UserDefinedKey";
		private int? maxTextLength;
		private object parent;
		private string comment;
		private string key;
		private string resourceKeyAddition;
		private string text;

		[NotNull]
		private static IDictionary<Type, string[]> InitRequiresKeyGenerationDict()
		{
			// Maps each parent node type to the property names whose change alters the generated
			// key; Parent_PropertyChanged regenerates the key only for these names, matched
			// case-insensitively.
			IDictionary<Type, string[]> requiresKeyGeneration = new Dictionary<Type, string[]>();
			requiresKeyGeneration.Add(typeof(AreaTopologyNode), new[] { "Name" });
			// A domain entry key uses both the owning domain table and the entry id, so a change
			// to either one must refresh it.
			requiresKeyGeneration.Add(typeof(DomainEntryNode), new[] { "Parent", "Id" });
			requiresKeyGeneration.Add(typeof(DomainTableNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(FeatureClassNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(FeatureClassViewNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(LogicalTopologyNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(TableAttributeNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(TopicNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(UpdateVersionNode), new[] { "Version" });
			requiresKeyGeneration.Add(typeof(UtilityModelNode), new[] { "Name" });
			requiresKeyGeneration.Add(typeof(VersionGraph), new[] { "DataModelCode" });
			requiresKeyGeneration.Add(typeof(CellNode), new[] { "Value" });
			return requiresKeyGeneration;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceElement" /> class.
		/// </summary>
		public ResourceElement()
		{
		}

		/// <summary>
		/// Serialization constructor; only the base state is restored here.
		/// </summary>
		private ResourceElement([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Determines whether automatic updates are enabled.
		/// </summary>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public override bool AutomaticUpdateEnabled
		{
			get
			{
				return base.AutomaticUpdateEnabled;
			}
			set
			{
				// The base flag is set first because UpdateKey returns early while automatic
				// updates are disabled.
				base.AutomaticUpdateEnabled = value;
				if (value)
					UpdateKey();
			}
		}

		/// <summary>
		/// Attribute 'Key' of element resource.
		/// </summary>
		[XmlAttribute("Key")]
		[CanBeNull]
		public string Key
		{
			get { return key; }
			set
			{
				// Passing no property name while the key is still null keeps the first assignment,
				// such as during deserialization, from raising a change notification.
				bool hasOldValue = key != null;
				string propertyName = hasOldValue ? KEY_ATTRIBUTE_NAME : null;
				// Every stored key goes through the same character filter, so a key set by the
				// user follows the same letters-and-digits rule as a generated one.
				ReplaceValue(ref key, value, propertyName, ReplaceInvalidResourceKeyCharacters);
			}
		}

		/// <summary>
		/// Text of element 'resource'.
		/// </summary>
		[XmlText]
		[CanBeNull]
		public string Text
		{
			get { return text; }
			set
			{
				// Only a real change to the text marks the element as no longer belonging to the
				// external data model.
				if (ReplaceValue(ref text, value, TEXT_PROPERTY_NAME))
				{
					if (AutomaticUpdateEnabled)
					{
						// Set BelongsToExternalDataModel to false automatically as soon
						// as the user changes the text in the graphical editor.
						BelongsToExternalDataModel = false;
					}
				}
			}
		}

		/// <summary>
		/// Attribute 'comment' of element 'resource'.
		/// </summary>
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CommentSpecified
		{
			// The XML serializer writes the Comment attribute only when this is true, so an empty
			// comment is left out of the file.
			get { return !string.IsNullOrEmpty(Comment); }
			set
			{ /* Required for XML serialization */ }
		}

		/// <summary>
		/// Attribute comment of element resource.
		/// </summary>
		[XmlAttribute("Comment")]
		[CanBeNull]
		public string Comment
		{
			get { return comment; }
			set { ReplaceValue(ref comment, value, COMMENT_ATTRIBUTE_NAME); }
		}

		internal bool ContainsText
		{
			get { return !string.IsNullOrEmpty(Text); }
		}

		/// <summary>
		/// An element with no text, no user-defined key and no comment carries nothing worth
		/// writing.
		/// </summary>
		internal bool RequiresSerialization
		{
			get { return ContainsText || UserDefinedKey || !string.IsNullOrEmpty(Comment); }
		}

		[XmlIgnore]
		[DiffIgnore]
		[ReadOnly(true)]
		[System.Obsolete("This property is obsolete, please use the [MaxValueValidation] attribute instead", true)]
		public int? MaxTextLength
		{
			get { return maxTextLength; }
			set { ReplaceValue(ref maxTextLength, value, "MaxTextLength"); }
		}

		[XmlIgnore]
		public bool UserDefinedKey
		{
			get { return userDefinedKey; }
			set
			{
				if (ReplaceValue(ref userDefinedKey, value, USER_DEFINED_KEY_ATTRIBUTE_NAME))
				{
					// Leaving user-defined mode hands the key back to generation, so it is rebuilt
					// from the parent at once.
					if (!userDefinedKey) // The key must be set as soon as UserDefinedKey is set from true to false.
						UpdateKey();
					if (AutomaticUpdateEnabled)
					{
						BelongsToExternalDataModel = false;
					}
				}
			}
		}

		/// <summary>
		/// Maps UserDefinedKey to an XML attribute that appears only when true; a missing attribute
		/// reads back as false.
		/// </summary>
		[CanBeNull]
		[DiffIgnore]
		[Browsable(false)]
		[XmlAttribute("UserDefinedKey")]
		public string UserDefinedKeyElement
		{
			get
			{
				return UserDefinedKey
						 ? XmlConvert.ToString(true)
						 : null;
			}
			set
			{
				// XmlConvert.ToBoolean accepts only the XML boolean forms and throws on other
				// text.
				if (value != null)
					UserDefinedKey = XmlConvert.ToBoolean(value);
				else
					UserDefinedKey = false;
			}
		}

		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public object Parent
		{
			get { return parent; }
			set
			{
				// The key is rebuilt only when the parent reference actually changes, and before
				// listeners are told about it.
				if (ReplaceParent(ref parent, value))
				{
					UpdateKey();
					OnPropertyChanged(new PropertyChangedEventArgs("Parent"));
				}
			}
		}

		/// <summary>
		/// Contains additional data which should be added to the key of this resource element.
		/// </summary>
		[CanBeNull]
		[XmlIgnore]
		[DiffIgnore]
		[Browsable(false)]
		public string ResourceKeyAddition
		{
			get { return resourceKeyAddition; }
			set
			{
				if (ReplaceValue(ref resourceKeyAddition, value, "ResourceKeyAddition"))
					UpdateKey();
			}
		}

		/// <summary>
		/// Built on first access and then reused for every element.
		/// </summary>
		[NotNull]
		private static IDictionary<Type, string[]> RequiresKeyGenerationDict
		{
			get
			{
				if (requiresKeyGenerationDict == null)
					requiresKeyGenerationDict = InitRequiresKeyGenerationDict();
				return requiresKeyGenerationDict;
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals([CanBeNull] object obj)
		{
			var res = obj as ResourceElement;
			// Equality is defined by CompareTo, so it compares text, comment and, when either side
			// has a user-defined key, the key.
			return res != null ? Equals(res) : false;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			int hashCode = !string.IsNullOrEmpty(Text) ? Text.GetHashCode() : 0;
			if (!string.IsNullOrEmpty(Comment))
				hashCode = hashCode ^ Comment.GetHashCode();
			else
				RotateHashCode(hashCode, 21);
			return hashCode;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		[NotNull]
		public override string ToString()
		{
			return Text ?? string.Empty;
		}

		/// <summary>
		/// Inits with validating values.
		/// </summary>
		public override void InitWithValidatingValues()
		{
		}

		/// <summary>
		/// Should be called only for elements which are created by the application, since this method regenerates the 'Key' attribute.
		/// </summary>
		public void UpdateKey()
		{
			// A user-defined key is never overwritten, and without a parent or with automatic
			// updates off there is nothing to derive it from.
			if (UserDefinedKey || Parent == null || !AutomaticUpdateEnabled)
				return;

			var oldKey = Key;
			var key = GetKey();
			// Assigning only on a real change avoids a change notification for an identical key.
			if (!string.Equals(key, oldKey, StringComparison.InvariantCulture))
				Key = key;
		}

		[CanBeNull]
		private string GetKey()
		{
			// Each branch below builds a prefix from the parent type plus that node's identifying
			// values; a null result means the key cannot be built yet.
			if (Parent == null)
				return null;

			string key;
			if (Parent is TopicNode)
				key = "topic" + ((TopicNode)Parent).Name;
			else if (Parent is FeatureClassNode)
				key = "fc" + ((FeatureClassNode)Parent).Name;
			else if (Parent is TableAttributeNode)
			{
				// An attribute can own several resources, so the addition is what tells them
				// apart; without it no key is produced.
				if (string.IsNullOrEmpty(ResourceKeyAddition))
					return null;

				key = "attr" + ((TableAttributeNode)Parent).Name + ResourceKeyAddition;
			}
			else if (Parent is DomainTableNode)
				key = "domain" + ((DomainTableNode)Parent).Name;
			else if (Parent is DomainEntryNode)
			{
				if (((DomainEntryNode)Parent).Parent == null)
					return null;

				// For a domain table "Roads" and entry id 5 this gives "domainValueRoads_5"
				// followed by the addition.
				key = "domainValue" + ((DomainEntryNode)Parent).Parent.Name + "_" + ((DomainEntryNode)Parent).Id + ResourceKeyAddition;
			}
			else if (Parent is TopologyNode)
			{
				if (string.IsNullOrEmpty(ResourceKeyAddition))
					return null;

				key = "topology" + ((TopologyNode)Parent).Name + ResourceKeyAddition;
			}
			else if (Parent is UtilityModelNode)
			{
				if (string.IsNullOrEmpty(ResourceKeyAddition))
					return null;

				key = "utilityModel" + ((UtilityModelNode)Parent).Name + ResourceKeyAddition;
			}
			else if (Parent is UpdateVersionNode)
				key = "updateVersion" + ((UpdateVersionNode)Parent).Version.ToString().Replace(".", "_");
			else if (Parent is VersionGraph)
			{
				if (((VersionGraph)Parent).DataModelCode == null)
					return null;

				key = "versionGraph" + ((VersionGraph)Parent).DataModelCode.ToString().Replace(".", "_");
			}
			else if (Parent is CellNode)
			{
				var cell = ((CellNode)Parent);
				var attributeName = cell.AttributeName;

				if (string.IsNullOrEmpty(attributeName))
					return null;

				// The invariant culture keeps a cell value's key the same whatever the local
				// culture; a value of 1.5 gives "cellValue" plus the attribute name plus "_1.5"
				// before filtering.
				key = "cellValue" + attributeName + '_' + Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
			}
			else if (Parent is IntersectionNode)
				key = "intersection" + ((IntersectionNode)Parent).Name + ResourceKeyAddition;
			else if (Parent is LabelDefNode)
				key = "lblDef" + ((LabelDefNode)Parent).Id + "Name";
			else if (Parent is LinearReferenceSystemNode)
				key = "lrs" + ((LinearReferenceSystemNode)Parent).Name;
			else
			{
				// No special key required for unknown types
				return Guid.NewGuid().ToString();
			}

			// The same filter runs again in the Key setter, which leaves an already filtered key
			// unchanged.
			return ReplaceInvalidResourceKeyCharacters(key);
		}

		/// <summary>
		/// Replaces the invalid resource key characters. Only letters and digits (no digit at first position) are allowed.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		[CanBeNull]
		private static string ReplaceInvalidResourceKeyCharacters([CanBeNull] string key)
		{
			// A null key stays null instead of becoming an empty string.
			if (key == null)
				return null;

			var builder = new StringBuilder(key.Length);
			foreach (char c in key)
			{
				// Each character is kept or turned into a single underscore, so the length never
				// changes; for example "1a.b" becomes "_a_b" because a leading digit is not
				// allowed.
				if (char.IsLetter(c))
					builder.Append(c);
				else if (char.IsDigit(c) && builder.Length > 0)
					builder.Append(c);
				else
					builder.Append('_');
			}
			return builder.ToString();
		}

		private bool ReplaceParent<TParent>([CanBeNull] ref TParent parentField, [CanBeNull] TParent newParent)
		{
			// Assigning the same parent again must not subscribe the handlers a second time.
			if (ReferenceEquals(parentField, newParent))
				return false;

			// Handlers are removed from the old parent first so it no longer drives this element's
			// key.
			if (parentField is INotifyPropertyChanged)
				((INotifyPropertyChanged)parentField).PropertyChanged -= Parent_PropertyChanged;
			if (parentField is IUpdateAutomation)
				((IUpdateAutomation)parentField).AutomaticUpdateChanged -= Parent_AutomaticUpdateChanged;

			parentField = newParent;

			if (parentField is IUpdateAutomation)
			{
				((IUpdateAutomation)parentField).AutomaticUpdateChanged += Parent_AutomaticUpdateChanged;
				// The element follows the new parent's automatic-update state, which may trigger
				// UpdateKey before the Parent setter calls it.
				AutomaticUpdateEnabled = ((IUpdateAutomation)parentField).AutomaticUpdateEnabled;
			}
			if (parentField is INotifyPropertyChanged)
				((INotifyPropertyChanged)parentField).PropertyChanged += Parent_PropertyChanged;

			return true;
		}

		private void Parent_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			if (!AutomaticUpdateEnabled || string.Equals(ResourceKeyAddition, e.PropertyName, StringComparison.OrdinalIgnoreCase))
				return;

			// No key is regenerated while the parent is marked for deletion.
			if (Parent is IOperation && ((IOperation)Parent).Operation == StructureOperation.Delete)
				return;

			string[] propertyNames;
			// Only types listed in the dictionary regenerate the key, and the lookup uses the
			// exact runtime type, so a derived type has no entry of its own.
			if (RequiresKeyGenerationDict.TryGetValue(sender.GetType(), out propertyNames))
			{
				foreach (string propertyName in propertyNames)
				{
					if (string.Equals(propertyName, e.PropertyName, StringComparison.OrdinalIgnoreCase))
					{
						UpdateKey();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the element's automatic-update state in step with its parent.
		/// </summary>
		private void Parent_AutomaticUpdateChanged([NotNull] object sender, [NotNull] EventArgs e)
		{
			var updateAutomation = (IUpdateAutomation)sender;
			AutomaticUpdateEnabled = updateAutomation.AutomaticUpdateEnabled;
		}

		int IComparable.CompareTo([CanBeNull] object obj)
		{
			return CompareTo(obj as ResourceElement);
		}

		/// <summary>
		/// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return value has the following meanings:
		/// Less than zero - This instance precedes <paramref name="other" /> in the sort order.
		/// Zero - This instance occurs in the same position in the sort order as <paramref name="other" />.
		/// Greater than zero - This instance follows <paramref name="other" /> in the sort order.
		/// </returns>
		public int CompareTo([CanBeNull] ResourceElement other)
		{
			if (ReferenceEquals(this, other))
				return 0;
			// A null other sorts after this element.
			if (other == null)
				return -1;

			var result = string.Compare(Text ?? string.Empty, other.Text ?? string.Empty, StringComparison.Ordinal);
			if (result == 0)
				result = string.Compare(Comment ?? string.Empty, other.Comment ?? string.Empty, StringComparison.Ordinal);
			if (result == 0)
			{
				// Keys are compared only when one side holds a user-defined key, because a
				// generated key depends on the parent and not on the content.
				if (UserDefinedKey || other.UserDefinedKey)
					result = string.Compare(Key ?? string.Empty, other.Key ?? string.Empty, StringComparison.Ordinal);
			}
			return result;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		/// <filterpriority>2</filterpriority>
		[NotNull]
		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		/// <filterpriority>2</filterpriority>
		[NotNull]
		public ResourceElement Clone()
		{
			// Fields are copied directly to skip the setters' notifications and key regeneration;
			// the parent is not copied, so the clone starts unattached.
			var result = new ResourceElement();
			result.key = Key;
			result.text = Text;
			result.comment = Comment;
			result.userDefinedKey = UserDefinedKey;
			result.UnknownAttributes = CloneCollection<List<XmlAttribute>, XmlAttribute>(UnknownAttributes);
			result.UnknownElements = CloneCollection<List<XmlElement>, XmlElement>(UnknownElements);
			result.BelongsToExternalDataModel = BelongsToExternalDataModel;
			// Set last, since enabling it calls UpdateKey, which does nothing without a parent.
			result.AutomaticUpdateEnabled = AutomaticUpdateEnabled;
			return result;
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
		/// </returns>
		public bool Equals([CanBeNull] ResourceElement other)
		{
			return CompareTo(other) == 0;
		}
	}
}
