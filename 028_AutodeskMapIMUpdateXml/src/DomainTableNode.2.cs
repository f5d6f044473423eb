using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tracing;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
	[DebuggerDisplay("DomainTable: Name={Name}; Op={Operation,nq}")]
	[Serializable]
	public class DomainTableNode : StructureNode, IWithParent, IWithChildren, IEquatable<string>
	{
		/// <summary>
		/// Builds the entry collection with this table as owner, so entries added to it can be tied
		/// back to this node; the serialization constructor leaves the field to the serialized
		/// data.
		/// </summary>
		public DomainTableNode()
		{
			DomainEntries = new ObservableCollection<DomainEntryNode>(this);
		}


		protected DomainTableNode([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public event NotifyCollectionChangedEventHandler DomainEntriesCollectionChanged;

		/// <summary>
		/// Raised through the handler given to ReplaceCollection, so subscribers hear about changes
		/// to whichever collection is current after the setter swaps it.
		/// </summary>
		private void OnDomainEntriesCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			if (DomainEntriesCollectionChanged != null)
			{
				DomainEntriesCollectionChanged(this, e);
			}
		}


		#region properties

		#region String properties

		/// <summary>
		///   Gets or sets the keyword <c>Name</c> of this <see cref="DomainTableNode" />.
		/// </summary>
		/// <value>The name of this instance, or null if not set before.</value>
		[XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
		[CanBeNull]
		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				// The name is stored upper-cased through NormalizeToUpper, so reading it back may
				// differ in case from what was assigned.
				ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper);
			}
		}

		/// <summary>
		/// The XML serializer checks this flag and writes Caption only when the resource element
		/// reports it needs serializing; the setter is ignored.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool CaptionSpecified
		{
			get
			{
				return Caption.RequiresSerialization;
			}
			set
			{
			//ignore
			}
		}

		[XmlElement]
		[NotNull]
		public ResourceElement Caption
		{
			get
			{
				// A caption is created lazily on first read, so the getter never returns null.
				if (caption == null)
				{
					ReplaceResourceElement(ref caption, new ResourceElement(), Caption_PropertyChanged, "Caption", null);
				}
				return caption;
			}
			set
			{
				ReplaceResourceElement(ref caption, value, Caption_PropertyChanged, "Caption", "Caption");
			}
		}

		private void Caption_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Caption");
		}

		#endregion

		#region Collection properties

		/// <summary>
		/// Entries are written to XML only when there is at least one, so an empty table produces
		/// no DomainEntries element.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		[Obsolete("Only for XML serializer")]
		public bool DomainEntriesSpecified
		{
			get
			{
				return DomainEntries.Count > 0;
			}
			set
			{
			//ignore
			}
		}

		/// <summary>
		///   Gets or sets the <c>DomainEntry</c>s for this <see cref="DomainTableNode" />.
		/// </summary>
		/// <value>The list of <c>DomainEntry</c>s oder empty list, if not set before.</value>
		[NotNull]
		[XmlArray]
		public ObservableCollection<DomainEntryNode> DomainEntries
		{
			get
			{
				return domainEntries;
			}
			[Autodesk.Map.IM.Exception.DelegationMethod]
			set
			{
				// Swapping the collection re-points the change handler at the new collection.
				ReplaceCollection(ref domainEntries, value, (sender, args) => OnDomainEntriesCollectionChanged(args), "DomainEntries");
			}
		}

		#endregion

		#endregion properties

		public override bool Delete()
		{
			if (Parent == null)
			{
				return false;
			}
			return Parent.DeleteChild(this);
		}

		/// <summary>
		/// Any node that is not a DomainTableNode sorts before this one (-1), whatever its own
		/// CompareTo returns.
		/// </summary>
		public override int CompareTo(StructureNode other)
		{
			// compare the sort criterium
			DomainTableNode otherDomainTableNode = other as DomainTableNode;
			if (otherDomainTableNode == null)
			{
				return -1;
			}
			else
			{
				return CompareTo(otherDomainTableNode);
			}
		}

		// ReSharper disable once BaseObjectEqualsIsObjectEquals
		public bool Equals([CanBeNull] string other)
		{
			// Matches a bare name case-insensitively, so "abc" equals a table named ABC.
			return string.Equals(Name, other, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// An empty or missing name hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			if (string.IsNullOrEmpty(Name))
			{
				return 0;
			}
			else
			{
				// This uses the default case-sensitive hash while the comparisons ignore case.
				return Name.GetHashCode();
			}
		}

		public bool Equals([CanBeNull] DomainTableNode other)
		{
			return CompareTo(other) == 0;
		}

		/// <summary>
		/// A null table sorts after this one (-1); otherwise the order is by name, ignoring case.
		/// </summary>
		public int CompareTo([CanBeNull] DomainTableNode other)
		{
			// compare the sort criterion, which is the Name
			if (other == null)
			{
				return -1;
			}
			else
			{
				return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
			}
		}

		#region IWithChildren implementation

		public bool Contains([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return item is DomainEntryNode && Contains((DomainEntryNode) item);
		}

		[NotNull]
		public System.Collections.ICollection GetCollectionFromType([NotNull] Type itemType)
		{
			if (itemType == null)
			{
				throw new ArgumentNullException("itemType");
			}

			if (typeof (DomainEntryNode).IsAssignableFrom(itemType))
			{
				return DomainEntries;
			}
			else
			{
				// For an unknown child type this returns a fresh empty array, so callers get an
				// empty collection instead of null.
				return new IWithParent[] { };
			}
		}

		public bool DeleteChild([NotNull] IWithParent item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			
			if (item is DomainEntryNode)
			{
				return DeleteChild((DomainEntryNode) item);
			}
			
			// Only DomainEntryNode children can be removed here; any other IWithParent type
			// throws.
			throw new NotSupportedException();
		}

		#endregion IWithChildren implementation

		#region DomainTable getters and setters

		/// <summary>
		///   Whether the <see cref="DomainEntryNode" /> is contained in this node.
		/// </summary>
		/// <param name="item">The specified node to check.</param>
		/// <returns>True if the specified node is contained in this node; false otherwise.</returns>
		/// <exception cref="ArgumentNullException">item is null.</exception>
		public bool Contains([NotNull] DomainEntryNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			return DomainEntries.Contains(item);
		}

		/// <summary>
		///   Delete the <see cref="DomainEntryNode" /> node and all of its children.
		/// </summary>
		/// <param name="item">The specified node.</param>
		/// <returns>True, if the node was deleted, or false otherwise.</returns>
		/// <exception cref="ArgumentNullException">item is null.</exception>
		public bool DeleteChild([NotNull] DomainEntryNode item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			return DomainEntries.Remove(item);
		}

		#endregion

		#region IWithParent Members

		/// <summary>
		///   Gets or sets the parent of this node.
		/// </summary>
		/// <value>The parent, or null if not set.</value>
		[Browsable(false), XmlIgnore]
		public UpdateVersionNode Parent
		{
			get
			{
				return parent;
			}
			set
			{
                ReplaceParent(ref parent, value, "Parent");
			}
		}

		IWithChildren  IWithParent.Parent
		{
			get
			{
				return Parent;
			}
			set
			{
				// The explicit cast throws if the given parent is not an UpdateVersionNode.
				Parent = (UpdateVersionNode) value;
			}
		}

		#endregion

		#region validation

		public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // Nodes marked for deletion keep their existing name, because a delete has to refer to
            // a table that already exists.
            if (Operation == StructureOperation.Delete)
			{
				return;
			}
            // Produces a random name that passes ValidateName, for example DOMAIN_TABLE_4711
            // followed by the suffix.
            Name = "DOMAIN_TABLE_" + randomGeneratorForDefaultValues.Next(1, 999999) + DOMAIN_TABLE_SUFFIX;
		}

		public override ValidationResult ValidateNode([CanBeNull] object newDirectParent)
		{
			return ValidateMultiple(
				ValidateName(Name));
		}

		protected virtual ValidationResult ValidateName([CanBeNull] string value)
		{
			// An empty name fails, and so does any name that does not end with the required
			// suffix, compared ignoring case.
			if (string.IsNullOrEmpty(value) || !value.EndsWith(DOMAIN_TABLE_SUFFIX, StringComparison.OrdinalIgnoreCase))
			{
				return new ValidationResult(ValidationError.DomainNameMustEndWithTBD, null, value, NAME_ATTRIBUTE_NAME);
			}
			return ValidationResult.Empty;
		}

		#endregion
	}
}
