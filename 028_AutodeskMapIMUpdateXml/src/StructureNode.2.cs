/*
 * Tracks and combines changes on a tree of structure nodes. Property-change events keep each
 * node's operation and rename state current. The rest covers reflection-based deep cloning, value
 * equality with a tolerance, recursive sorting and operation assignment, and the diff and merge
 * algorithms. Diff and MergeWith both start from GetDiffMergeProperties, which sorts a type's
 * public read/write properties into operation-specific, enumerable, primary-key and undefined
 * groups and caches them per type in a copy-on-write map swapped in with
 * Interlocked.CompareExchange. Diff builds a sparse node of the same type only when a difference
 * is found, while MergeWith changes this node in place and reports whether anything changed. For
 * list properties, both start one task per item of this node's list and look up its counterpart in
 * a comparer-backed set guarded by a reader/writer lock.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Update.Xml
{
    using Autodesk.Map.IM.Collections;
    using Autodesk.Map.IM.Collections.Generic;
    using Exception;
    using JetBrains.Annotations;
    using log4net;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Threading.Tasks;
    using Tools.Extensions;

    /// <summary>
    /// Base class for structural node with knowledge about operation and name.
    /// </summary>
    [Serializable]
    public abstract partial class StructureNode : XmlUpdateNode, IDiff, IMerge, IOperation, ICloneable, IComparable
    {
        #region Constructors
        /// <summary>
        /// Wraps the logger in Lazy so the log4net lookup happens on first use; the category is the
        /// type that declares this static constructor, which is StructureNode itself, not the
        /// concrete subtype.
        /// </summary>
        static StructureNode()
        {
            logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));
        }

        /// <summary>
        /// Default initializer for parameterless constructor of non-abstract subtypes.
        /// </summary>
        protected StructureNode()
        {
            // A node built through this constructor starts as an addition; CreateNewDiffInstance
            // resets this to None for diff results, and Clone overwrites it because Operation is
            // one of the copied properties.
            operation = StructureOperation.Add;

            // Only renamable nodes get the changing hook, because it captures the primary key
            // value before it changes; every node gets the changed hook, which moves None to
            // Update. Both handlers do nothing while AutomaticUpdateEnabled is false.
            if (this is IRenamable)
                PropertyChanging += NodeOnPropertyChanging;
            PropertyChanged += NodeOnPropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo" /> holding the serialized data.
        /// </param>
        /// <param name="context">
        /// The object that defines the source and destination of a serialized stream.
        /// </param>
        protected StructureNode([NotNull] SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            // The base constructor has already set the operation from the serialized attribute,
            // so it is not reset to Add here.
        }
        #endregion

        #region AutomaticUpdate Events
        /// <summary>
        /// Runs before a property of a renamable node changes. When the property carries
        /// PrimaryKeyPropertyAttribute, it stores the PropertyInfo and the current key in
        /// renameTempValues, and NodeOnPropertyChanged moves that key into OldIdentification once
        /// the change has happened.
        /// </summary>
        private void NodeOnPropertyChanging([NotNull] object sender, [NotNull] PropertyChangingExtendedEventArgs e)
        {
            // Parent changes only move the node within the tree, so they neither record rename
            // state nor mark the node as updated.
            if (!AutomaticUpdateEnabled || string.Equals("Parent", e.PropertyName, StringComparison.Ordinal))
                return;

            var renamable = (IRenamable)this;
            // Once OldIdentification holds the first key, later renames keep it. For example,
            // renaming A to B and then B to C leaves OldIdentification at A, so the pending temp
            // value is dropped here.
            if (renamable.OldIdentification != null)
            {
                //renaming an already renamed node
                renameTempValues = null;
                return;
            }

            var thisType = GetType();
            // Only public instance properties are looked up by name; an unknown or non-public
            // property is logged and ignored rather than thrown.
            var propertyInfo = thisType.GetProperty(e.PropertyName, BindingFlags.Instance | BindingFlags.Public);

            if (null == propertyInfo)
            {
                logger.Value.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, thisType);
                return;
            }

            // Only primary key properties count as renames; a change to any other property leaves
            // renameTempValues as it was.
            if (propertyInfo.IsDefinedCached(typeof(PrimaryKeyPropertyAttribute), false))
            {
                //renaming
                var origValue = propertyInfo.GetValue(this, null);
                // A null key before the change gives nothing to remember, so any pending value is
                // cleared instead.
                if (origValue != null)
                    renameTempValues = new RenameTempValues(propertyInfo, origValue);
                else
                    renameTempValues = null;
            }
        }

        [DebuggerDisplay("Renamed Property: \"{PropertyInfo.DeclaringType.Name,nq}.{PropertyInfo.Name,nq}\"; OldValue = {OldValue}")]
        [Serializable]
        private sealed partial class RenameTempValues
        {
            /// <summary>
            /// Pairs the primary key property with its value before the change; both arguments must
            /// be non-null, so a null original key never reaches this constructor from
            /// NodeOnPropertyChanging.
            /// </summary>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This object hasn't any virtual members")]
            internal RenameTempValues([NotNull] PropertyInfo propertyInfo, [NotNull] object oldValue)
            {
                if (propertyInfo == null)
                    throw new ArgumentNullException("propertyInfo");
                if (oldValue == null)
                    throw new ArgumentNullException("oldValue");

                PropertyInfo = propertyInfo;
                OldValue = oldValue;
            }
        }

        /// <summary>
        /// After any non-Parent property change with automatic updates on, a node in None becomes
        /// Update, Add and Update stay as they are, and a node marked Delete makes the handler
        /// throw InvalidOperationException.
        /// </summary>
        private void NodeOnPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            if (!AutomaticUpdateEnabled || string.Equals("Parent", e.PropertyName, StringComparison.Ordinal))
                return;

            if (Operation == StructureOperation.None)
                Operation = StructureOperation.Update;
            else if (Operation == StructureOperation.Delete)
                throw new InvalidOperationException("Can't update a to-be-deleted item.");

            // The pending rename is applied only when the changed property is the same one
            // captured in NodeOnPropertyChanging; the names are compared ordinally.
            if (renameTempValues != null && string.Equals(e.PropertyName, renameTempValues.PropertyInfo.Name, StringComparison.Ordinal))
            {
                var renamable = (IRenamable)this;
                if (renamable.OldIdentification == null)
                {
                    //this is the first time the identification is changing
                    //set the old value
                    renamable.OldIdentification = renameTempValues.OldValue;
                }
                // Cleared whether or not OldIdentification was set, so a later, unrelated change
                // cannot pick up a stale key.
                renameTempValues = null;
            }
        }
        #endregion

        #region Diff / Merge

        /// <summary>
        /// Clone properties which are not ignored.
        /// </summary>
        protected sealed partial class ClonePropertiesItem
        {
            /// <summary>
            /// Starts with an empty list, which GetCloneProperties fills with the properties Clone
            /// copies.
            /// </summary>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This object hasn't any virtual members")]
            public ClonePropertiesItem()
            {
                Properties = new List<PropertyInfo>();
            }
        }

        /// <summary>
        /// Helps to distinguish the properties in diff and merge actions.
        /// </summary>
        protected sealed partial class DiffMergePropertiesItem
        {
            /// <summary>
            /// Each list holds one category chosen by GetDiffMergeProperties. A primary key
            /// property is also listed in one of the other categories, except when its type is
            /// StructureOperation.
            /// </summary>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "This object hasn't any virtual members")]
            public DiffMergePropertiesItem()
            {
                OperationSpecificProperties = new List<PropertyInfo>();
                EnumerableProperties = new List<PropertyInfo>();
                PrimaryKeyProperties = new List<PropertyInfo>();
                UndefinedProperties = new List<PropertyInfo>();
            }
        }
        #endregion

        #region Helperclasses

        private sealed partial class XmlNodeEqualityComparer : IEqualityComparer<XmlNode>, IEqualityComparer
        {
            /// <summary>
            /// Created lazily on first access without a lock, so concurrent first calls may each
            /// construct an instance before one is stored.
            /// </summary>
            [NotNull]
            internal static XmlNodeEqualityComparer Instance
            {
                get
                { return instance ?? (instance = new XmlNodeEqualityComparer()); }
            }

            #region Implementation of IEqualityComparer<in XmlNode>
            /// <summary>
            /// Two nodes are equal when their OuterXml strings match ordinally, so differences in
            /// attribute order or whitespace make otherwise equivalent nodes unequal; two null
            /// references are equal through ReferenceEquals.
            /// </summary>
            public bool Equals([CanBeNull] XmlNode x, [CanBeNull] XmlNode y)
            {
                if (ReferenceEquals(x, y))
                    return true;

                if (x == null || y == null)
                    return false;

                return string.Equals(x.OuterXml, y.OuterXml, StringComparison.Ordinal);
            }

            /// <summary>
            /// The hash comes from the same OuterXml string as Equals, so equal nodes hash alike; a
            /// null node is rejected instead of hashed.
            /// </summary>
            public int GetHashCode([NotNull] XmlNode obj)
            {
                if (obj == null)
                    throw new ArgumentNullException("obj");

                return obj.OuterXml.GetHashCode();
            }
            #endregion

            #region Implementation of IEqualityComparer

            /// <summary>
            /// Unlike the generic overload, a non-XmlNode argument throws ArgumentException instead
            /// of returning false, so this comparer can only back collections that hold XmlNode
            /// items.
            /// </summary>
            bool IEqualityComparer.Equals([CanBeNull] object xObj, [CanBeNull] object yObj)
            {
                if (ReferenceEquals(xObj, yObj))
                    return true;

                if (xObj == null || yObj == null)
                    return false;

                var x = xObj as XmlNode;
                var y = yObj as XmlNode;

                if (x == null)
                    throw new ArgumentException("Only XmlNode instances are comparable", "xObj");
                if (y == null)
                    throw new ArgumentException("Only XmlNode instances are comparable", "yObj");

                return Equals(x, y);
            }

            /// <summary>
            /// Accepts only XmlNode instances and delegates to the typed GetHashCode so that both
            /// interfaces hash the same way.
            /// </summary>
            int IEqualityComparer.GetHashCode([NotNull] object obj)
            {
                if (obj == null)
                    throw new ArgumentNullException("obj");

                var node = obj as XmlNode;
                if (node != null)
                    return GetHashCode(node);

                throw new ArgumentException("Only XmlNode instances are accepted", "obj");
            }
            #endregion

        }

        private sealed partial class MergeEnumerableResult
        {
            /// <summary>
            /// Carries one list item's result out of a MergeEnumerables task: the value to place in
            /// the rebuilt list and whether merging changed anything.
            /// </summary>
            internal MergeEnumerableResult([CanBeNull] object mergedValue, bool mergeResult)
            {
                MergedValue = mergedValue;
                MergeResult = mergeResult;
            }
        }
        #endregion

        /// <summary>
        /// Can be used to determine which node shouldn't be serialized.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual bool StripResourcesOnSerialize { get; set; }

        #region OperationSerializeAsAttribute
        /// <inheritdoc/>
        [XmlIgnore]
        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        public virtual bool OperationSpecified
        {
            // Always true, so the XML serializer's Specified pattern always writes the Operation
            // attribute, even for the enum's default value; assignments are ignored.
            get
            { return true; }
            set
            { }
        }

        /// <inheritdoc/>
        [XmlAttribute]
        [ReadOnly(true)]
        public virtual StructureOperation Operation
        {
            // The base getter and setter only touch the field and raise no change notification.
            get
            { return operation; }
            set
            { operation = value; }
        }
        #endregion

        #region Owner
        /// <summary>
        /// Gets or sets the owner's identification.
        /// </summary>
        [ReadOnly(true)]
        [XmlAttribute("Owner")]
        [CanBeNull]
        public virtual string Owner
        {
            get
            { return owner; }
            // Unlike Operation, the setter goes through ReplaceValue, passing the field by
            // reference together with OWNER_ATTRIBUTE_NAME.
            set
            { ReplaceValue(ref owner, value, OWNER_ATTRIBUTE_NAME); }
        }

        /// <summary>
        /// Returns <see langword="true"/> when <see cref="Owner"/> has a value;
        /// otherwise returns <see langword="false"/>.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual bool OwnerSpecified
        {
            get
            {
                // Both null and empty count as unspecified, so an empty owner is left out of the
                // serialized attributes.
                return !String.IsNullOrEmpty(owner);
            }
            set
            {
                //do nothing
            }
        }
        #endregion

        /// <summary>
        /// Finds the <see cref="IWithParent"/> element which has a null reference as parent.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [CanBeNull]
        public object TopMost
        {
            // Walks Parent links upward and returns the last non-null one. For example, with row →
            // table → root and root.Parent null, it returns root. It returns null, never this
            // node, when the node isn't IWithParent or has no parent, and it stops at the first
            // ancestor that isn't IWithParent.
            get
            {
                object result = null;
                if (this is IWithParent)
                {
                    result = ((IWithParent)this).Parent;
                    while (result is IWithParent)
                    {
                        var thisAsWithParentResult = (IWithParent)result;
                        if (thisAsWithParentResult.Parent != null)
                            result = thisAsWithParentResult.Parent;
                        else
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Finds the <typeparamref name="TSearched"/> at the same or above height.
        /// </summary>
        [CanBeNull]
        public TSearched GetTopMost<TSearched>() where TSearched : class
        {
            // The search starts at the parent, so this node itself is never a candidate. It keeps
            // climbing past matches and remembers the last one, returning the highest matching
            // ancestor. For example, with the chain A(TSearched) → B → C(TSearched) → null, it
            // returns C. It stops at a null parent or at an ancestor that isn't IWithParent.
            TSearched result = null;
            if (this is IWithParent)
            {
                object parentValue = ((IWithParent)this).Parent;
                while (true)
                {
                    if (parentValue is TSearched)
                        result = (TSearched)parentValue;
                    var thisAsWithParentResult = parentValue as IWithParent;
                    if (thisAsWithParentResult != null && thisAsWithParentResult.Parent != null)
                        parentValue = thisAsWithParentResult.Parent;
                    else
                        break;
                }
            }
            return result;
        }

        #region Clone
        /// <summary>
        /// Get ignored properties in clone method.
        /// </summary>
        protected virtual void GetCloneProperties([NotNull] out ClonePropertiesItem properties)
        {
            // Lists, per runtime type, the public instance properties that are readable, writable
            // and not marked XmlIgnore; Clone copies exactly these and nothing else.
            var thisType = GetType();

            // The cache-hit path reads the current map without locking; the update loop below
            // always replaces the map with a modified copy instead of writing into the shared one.
            if (getClonePropertiesCache != null &&
                getClonePropertiesCache.TryGetValue(thisType, out properties))
                return;

            properties = new ClonePropertiesItem();

            foreach (var propertyInfo in thisType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                //we are need writable and readable properties
                if (propertyInfo.CanWrite && propertyInfo.CanRead &&
                    //only process properties which aren't ignored
                    //by default only the properties with the same name as xml element.
                    !propertyInfo.IsDefinedCached(typeof(XmlIgnoreAttribute), false))
                {
                    properties.Properties.Add(propertyInfo);
                }
            }

            // Copy-on-write publish: copy the current map, add this type, and swap the copy in
            // only if no other thread replaced the map in the meantime; otherwise retry on the
            // newer map. The loop also ends without publishing when Put returns false.
            while (true)
            {
                var snapshot = getClonePropertiesCache;
                var tmp = snapshot == null ? new HashMap<Type, ClonePropertiesItem>() : snapshot.Clone();
                if (!tmp.Put(thisType, properties) || ReferenceEquals(snapshot, Interlocked.CompareExchange(ref getClonePropertiesCache, tmp, snapshot)))
                    break;
            }
        }

        /// <inheritdoc/>
        [NotNull]
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <inheritdoc/>
        [NotNull]
        public StructureNode Clone()
        {
            return Clone(true);
        }

        [NotNull]
        private StructureNode Clone(bool outermostCall)
        {
            // Creates the copy through the type's public parameterless constructor, so every
            // cloneable subtype needs one; the Add operation set by that constructor is then
            // overwritten by the copied Operation value.
            var thisType = GetType();
            var result = (StructureNode)Activator.CreateInstance(thisType);
            // Copied explicitly here because it is handled outside the reflected property list.
            result.BelongsToExternalDataModel = BelongsToExternalDataModel;

            ClonePropertiesItem properties;
            GetCloneProperties(out properties);

            foreach (var propertyInfo in properties.Properties)
            {
                // A null source value is written as null. A setter that rejects null with
                // ArgumentNullException, which reflection wraps in TargetInvocationException, is
                // tolerated and leaves the constructor's default in place; any other setter
                // failure propagates.
                var origValue = propertyInfo.GetValue(this, null);
                if (origValue == null)
                {
                    //value shouldn't be cloned, because it is null
                    //the remaining question is
                    //if we found a non ignored property in a xml element subtype
                    //which isn't defined by xsd

                    //-> Microsoft has written:
                    //    This is unlikely to happen because the schema 
                    //    executable is built assuming the schema for library code is complete.

                    try
                    {
                        propertyInfo.SetValue(result, null, null);
                    }
                    catch (TargetInvocationException exCatch)
                    {
                        //because we can't know that this is safe,
                        //we only allow null references is this is optional on the original type

                        if (!(exCatch.InnerException is ArgumentNullException))
                            throw;
                    }
                    continue;
                }

                var propertyType = origValue.GetType();
                // Value types, including enum values such as Operation, are passed through ReBox
                // before being assigned.
                if (propertyType.IsValueType)
                {
                    var newValue = ReBox(origValue);
                    propertyInfo.SetValue(result, newValue, null);
                }
                else if (propertyType == typeof(string))
                {
                    //it is save to share a value of an immutable type
                    propertyInfo.SetValue(result, origValue, null);
                }
                else if (typeof(ICloneable).IsAssignableFrom(propertyType))
                {
                    // ICloneable values are cloned through CloneValue, which handles nested
                    // StructureNodes with Clone(false). That check comes before the enumerable
                    // branch, so a collection that is itself ICloneable uses its own Clone.
                    propertyInfo.SetValue(result, CloneValue(origValue), null);
                }
                else if (typeof(IEnumerable).IsAssignableFrom(propertyType))
                {
                    //in MapFileManagement only observalbe collections are used
                    if (!propertyType.IsGenericType)
                        throw new NotSupportedException("Only generic enumerables are supported.");

                    var clonedEnumerable = CloneEnumerables((IEnumerable)origValue);
                    propertyInfo.SetValue(result, clonedEnumerable, null);
                }
                else
                {
                    //nothing else is supported
                    throw new InvalidOperationException(
                        String.Format(
                            "Property {0}.{1}.{2} is not cloneable", thisType.Namespace, thisType.Name, propertyInfo.Name));
                }
            }

            // The hook runs after every property has been copied but before AutomaticUpdateEnabled
            // is set on the clone.
            BeforeCloningFinishes(result);

            // Only the top-level clone inherits AutomaticUpdateEnabled; nested nodes cloned
            // through CloneValue pass false and are left without it here.
            if (outermostCall && AutomaticUpdateEnabled)
            {
                result.AutomaticUpdateEnabled = true;
            }

            return result;
        }

        /// <summary>
        /// Runs before the cloning is finished
        /// </summary>
        protected virtual void BeforeCloningFinishes([NotNull] StructureNode clone)
        { }

        [NotNull]
        private static IEnumerable CloneEnumerables([NotNull] IEnumerable origEnumerable)
        {
            // A source that is an IList is recreated as the same concrete type through its
            // parameterless constructor; any other enumerable becomes an ObservableCollection of
            // its first generic argument. Each item is copied with CloneValue, so items must be
            // nodes, ICloneable or value types, and a null item throws ArgumentNullException.
            var enumerableType = origEnumerable.GetType();

            IList newList;
            if (origEnumerable is IList)
                newList = (IList)Activator.CreateInstance(enumerableType);
            else
            {
                var tP = enumerableType.GetGenericArguments()[0];
                var targetType = typeof(ObservableCollection<>).MakeGenericType(tP);
                newList = (IList)Activator.CreateInstance(targetType);
            }

            foreach (var item in origEnumerable)
            {
                newList.Add(CloneValue(item));
            }
            return newList;
        }

        /// <summary>
        /// Clone an <paramref name="value"/> which implements <see cref="ICloneable"/>
        /// and is not a primitive type.
        /// </summary>
        [NotNull]
        protected static object CloneValue([NotNull] object value)
        {
            return CloneValue(value, null);
        }

        /// <summary>
        /// Clone an <paramref name="value"/> which implements <see cref="ICloneable"/>
        /// and is not a primitive type.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="newOperation">New operation which is assigned on clone.</param>
        [NotNull]
        protected static object CloneValue([NotNull] object value, StructureOperation? newOperation)
        {
            // Strings are ICloneable and go through the second branch, while nodes are recognised
            // first so they get the StructureNode-aware Clone(false) instead of ICloneable.Clone.
            if (value == null)
                throw new ArgumentNullException("value");

            object rawResult;
            var asStructureNode = value as StructureNode;
            if (asStructureNode != null)
            {
                // Nested nodes are cloned with outermostCall false, so they don't have
                // AutomaticUpdateEnabled switched on.
                rawResult = asStructureNode.Clone(false);
            }
            else if (value is ICloneable)
            {
                rawResult = ((ICloneable)value).Clone();
            }
            else if (value is ValueType)
            {
                //nothing to do -- .NET automatically boxes directly in caller
                rawResult = value;
            }
            else
            {
                //nothing else is supported
                throw new NotImplementedException(String.Format("Unable to clone the type '{0}'", value.GetType()));
            }

            // The new operation is applied only when the clone implements IOperation, and is
            // ignored otherwise. Add and Delete are pushed down the clone's whole subtree through
            // SetOperationRecursive, while None and Update are set on the clone alone. For
            // example, a node cloned as Delete marks all its nested operational children Delete,
            // but one cloned as Update leaves its children's operations unchanged.
            if (newOperation != null)
            {
                var op = rawResult as IOperation;
                if (op != null)
                {
                    switch (newOperation.Value)
                    {
                        case StructureOperation.Add:
                        case StructureOperation.Delete:
                            op.SetOperationRecursive(newOperation.Value);
                            break;
                        default:
                            op.Operation = newOperation.Value;
                            break;
                    }
                }
            }

            return rawResult;
        }
        #endregion

        #region IComparable / IEquals
        /// <summary>
        /// Any argument that isn't a StructureNode, including null, makes this node compare as less
        /// than it.
        /// </summary>
        int IComparable.CompareTo([CanBeNull] object obj)
        {
            var thisObj = obj as StructureNode;
            if (thisObj == null)
            {
                return -1;
            }
            return CompareTo(thisObj);
        }

        /// <summary>
        /// Indicates whether the current structure node is defined as the same type and has the same value equal to the name.
        /// </summary>
        /// <param name="other">An node to compare to this structure node.</param>
        /// <returns>
        /// true if the current structure node is defined as the same type and has the same value equal to the name; otherwise, false.
        /// </returns>
        public virtual bool Equals([CanBeNull] StructureNode other)
        {
            // Requires the exact same runtime type, so an instance of a subtype never equals an
            // instance of its base type, even when the typed CompareTo would return 0.
            if (other == null || GetType() != other.GetType())
                return false;

            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares two values.
        /// </summary>
        protected virtual bool Equals([CanBeNull] object objA, [CanBeNull] object objB)
        {
            // XML nodes compare by OuterXml text, floats and doubles compare within an absolute
            // tolerance, and everything else uses object.Equals. Mixing a float with a double
            // therefore falls through to object.Equals and returns false.
            if (objA is XmlNode && objB is XmlNode)
            {
                return XmlNodeEqualityComparer.Instance.Equals((XmlNode)objA, (XmlNode)objB);
            }
            if (objA is float && objB is float)
            {
                var floatA = (float)objA;
                var floatB = (float)objB;
                if (float.IsNaN(floatA) || float.IsNaN(floatB))
                {
                    // if any is NaN return true if both are NaN or false if only one is NaN.
                    return floatA.Equals(floatB);
                }
                // The tolerance is absolute. 1.000001 and 1.000009 differ by 0.000008 and are
                // equal, while 1.0 and 1.0001 are not. Near 100000 the spacing between floats is
                // about 0.0078, so only identical values match there.
                var tolerance = Math.Abs(floatA - floatB);
                return (tolerance < 0.00001f);
            }
            if (objA is double && objB is double)
            {
                var doubleA = (double)objA;
                var doubleB = (double)objB;
                if (double.IsNaN(doubleA) || double.IsNaN(doubleB))
                {
                    // if any is NaN return true if both are NaN or false if only one is NaN.
                    return doubleA.Equals(doubleB);
                }
                var tolerance = Math.Abs(doubleA - doubleB);
                // Same absolute tolerance as for float. For example, 0.5 and 0.500005 are equal
                // because they differ by 0.000005.
                return (tolerance < 0.00001);
            }
            return object.Equals(objA, objB);
        }

        /// <summary>
        /// Determines if the current object equals the value of the 'other' parameter.
        /// </summary>
        public override bool Equals([CanBeNull] object obj)
        {
            var other = obj as StructureNode;
            if (other == null)
                return false;
            return Equals(other);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Extend ObservableCollection<T>
        /// <summary>
        /// Recursively sorts the children of this node.
        /// </summary>
        public virtual void SortChildren()
        {
            // For each public read/write property not marked DiffIgnore whose declared type is
            // exactly the ObservableCollection<> generic definition, it calls the Sort method
            // found by name with no arguments and then recurses into StructureNode items. Declared
            // types that merely derive from that collection are skipped.
            var openableCollection = typeof(ObservableCollection<>);

            // get all IList properties
            foreach (var propertyInfo in GetType().GetProperties())
            {
                if (!propertyInfo.CanWrite || !propertyInfo.CanRead ||
                    !propertyInfo.CanWrite || propertyInfo.IsDefinedCached(typeof(DiffIgnoreAttribute), false))
                    continue;

                if (!propertyInfo.PropertyType.IsGenericType ||
                    propertyInfo.PropertyType.GetGenericTypeDefinition() != openableCollection)
                    continue;

                // Null or empty lists are skipped, so Sort is only looked up for lists that have
                // items.
                var asList = (IList)propertyInfo.GetValue(this, null);
                if (asList == null || asList.Count == 0)
                    continue;

                var methodInfoSort = propertyInfo.PropertyType.GetMethod("Sort");
                methodInfoSort.Invoke(asList, null);

                // Each list is sorted before its items are visited, so every child node then sorts
                // its own lists in the same way.
                foreach (object listItem in asList)
                {
                    var asStructureNode = listItem as StructureNode;
                    if (asStructureNode != null)
                        asStructureNode.SortChildren();
                }
            }

        }
        #endregion

        #region IOperationSetter Members
        /// <summary>
        /// Sets the <paramref name="newOperation"/> for all <see cref="IOperation"/>
        /// objects in the object tree.
        /// </summary>
        public void SetOperationRecursive(StructureOperation newOperation)
        {
            // Passes this node and SetOperationHandler to RecursiveHelper, with newOperation as
            // the only extra argument; the handler reads it back as parameters[0].
            RecursiveHelper.EnumerateOverItem<IOperation>(this, SetOperationHandler, newOperation);
        }

        /// <summary>
        /// parameters[0] must be a boxed StructureOperation, as supplied by SetOperationRecursive;
        /// the handler sets it on whichever IOperation it receives.
        /// </summary>
        private static void SetOperationHandler([NotNull] IOperation op, [NotNull] params object[] parameters)
        {
            op.Operation = (StructureOperation)parameters[0];
        }
        #endregion

        #region Diffable Members
        /// <summary>
        /// Gets a value indicating whether the object should always be serialized by the diff operation.
        /// To serialize it by the diff method, it is needed to be referenced by a another node,
        /// which isn't marked with attribute <see cref="DiffIgnoreAttribute"/>.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [always include in diff output]; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public virtual bool AlwaysIncludeInDiffOutput
        {
            // In DiffEnumerables, a matched item with no differences is still emitted, cloned with
            // operation None, when either side returns true here.
            get { return false; }
        }

        /// <inheritdoc/>
        [CanBeNull]
        [DelegationMethod]
        public IDiff Diff(IDiff other)
        {
            // Non-node arguments are rejected so the typed overload can rely on reflected
            // properties of a StructureNode.
            if (other == null)
                throw new ArgumentNullException("other");

            var asStructureNode = other as StructureNode;
            if (asStructureNode == null)
                throw new ArgumentException("Diff works only with another StructureNode instance.", "other");

            return Diff(asStructureNode);
        }

        /// <summary>
        /// Diff with another <paramref name="other"/> <see cref="StructureNode"/>.
        /// </summary>
        [CanBeNull]
        [DelegationMethod]
        public virtual StructureNode Diff([NotNull] StructureNode other)
        {
            // Treats this node as the old state and other as the new one. It returns a sparse node
            // of the same type holding only what differs, or null when nothing does.
            // SetPropertyOfDiff creates the result with operation None on the first difference, so
            // an unchanged node never allocates a result. Nested IDiff properties recurse,
            // enumerables go through DiffEnumerables, and simple values use the tolerant Equals.
            if (other == null)
                throw new ArgumentNullException("other");

            DiffMergePropertiesItem properties;
            // The cache field is passed by ref, so the categorisation for each runtime type is
            // built once and shared by all Diff calls; merge keeps a separate cache because its
            // grouping uses IMerge.
            GetDiffMergeProperties<IDiff>(ref getDiffPropertiesCache, out properties);

            StructureNode result = null;

            foreach (var propertyInfo in properties.OperationSpecificProperties)
            {
                var origValue = (IDiff)propertyInfo.GetValue(this, null);
                var otherValue = (IDiff)propertyInfo.GetValue(other, null);

                StructureOperation? newOperation = null;
                if (origValue == null && otherValue == null)
                {
                    //if they are same create no newValue
                    continue;
                }

                IDiff newValue;
                // If the value is present only in other, its clone is marked Add; if present only
                // here, the clone is marked Delete. SetPropertyOfDiff sets that operation on the
                // clone itself, not its subtree. When both sides have a value, the nested Diff
                // decides.
                if (origValue == null)
                {
                    newValue = (IDiff)CloneValue(otherValue);
                    newOperation = StructureOperation.Add;
                }
                else if (otherValue == null)
                {
                    //if there is no other value with same name, clone remove
                    newValue = (IDiff)CloneValue(origValue);
                    newOperation = StructureOperation.Delete;
                }
                else
                {
                    newValue = origValue.Diff(otherValue);
                }

                // A null nested diff means both values are equivalent, so nothing is written and
                // no result is created for this property.
                if (newValue != null)
                {
                    SetPropertyOfDiff(propertyInfo, newValue, ref result, newOperation);
                }
            }

            // Lists of plain items are held here and only copied into the result if some other
            // difference created it, so an unchanged plain list does not produce a diff by itself.
            var diffedEnumerables = new List<KeyValuePair<PropertyInfo, IEnumerable>>();

            foreach (var propertyInfo in properties.EnumerableProperties)
            {
                IEnumerable diffedEnumerable;
                DiffEnumerables(propertyInfo, other, ref result, out diffedEnumerable);

                if (diffedEnumerable != null)
                    diffedEnumerables.Add(
                        new KeyValuePair<PropertyInfo, IEnumerable>(propertyInfo, diffedEnumerable));

            }

            // Equal simple values are collected as well; if the node ends up in the diff, they are
            // copied over so the result carries these unchanged values next to the changed ones.
            var copyValues = new List<KeyValuePair<PropertyInfo, object>>();

            foreach (var propertyInfo in properties.UndefinedProperties)
            {
                var origValue = propertyInfo.GetValue(this, null);
                var otherValue = propertyInfo.GetValue(other, null);

                if (origValue == null && otherValue == null)
                    continue;

                // Equal primary keys are left out of copyValues because the loop at the end copies
                // keys separately.
                if (Equals(origValue, otherValue))
                {
                    //if only primary key differs than take old value
                    if (!properties.PrimaryKeyProperties.Contains(propertyInfo))
                    {
                        if (
                            propertyInfo.PropertyType.IsValueType ||
                            propertyInfo.PropertyType == typeof(string) ||
                            propertyInfo.PropertyType == typeof(Version)
                            )
                        {
                            copyValues.Add(new KeyValuePair<PropertyInfo, object>(propertyInfo, origValue));
                        }
                        else if (propertyInfo.PropertyType == typeof(object))
                        {
                            //if the value is not value type, check if it is identified as value type.

                            var origType = origValue.GetType();
                            var otherType = otherValue.GetType();

                            if (origType == otherType && (origType.IsValueType || origType == typeof(string)))
                            {
                                copyValues.Add(new KeyValuePair<PropertyInfo, object>(propertyInfo, origValue));
                            }
                        }
                    }
                    continue;
                }

                // A value added in other is cloned as Add and one changed in other is cloned as
                // Update. A value removed in other becomes null, which SetPropertyOfDiff does not
                // write, so the property keeps the new instance's default.
                object newValue;
                if (origValue == null)
                    newValue = CloneValue(otherValue, StructureOperation.Add);
                else if (otherValue != null)
                    newValue = CloneValue(otherValue, StructureOperation.Update);
                else
                    newValue = null;

                // A plain value change marks the diff node itself Update, unless the node already
                // has a different operation that must not be overwritten; a value that is
                // IOperation carries its own operation instead.
                StructureOperation? newOperation = null;
                if (!(newValue is IOperation) && (result == null || result.Operation == StructureOperation.None))
                {
                    newOperation = StructureOperation.Update;
                }
                SetPropertyOfDiff(propertyInfo, newValue, ref result, newOperation);

                //if the key has been changed, save the old value
                if (result is IRenamable && properties.PrimaryKeyProperties.Contains(propertyInfo))
                {
                    var renamable = (IRenamable)result;
                    renamable.OldIdentification = origValue;
                }
            }


            //if this element has been deleted, we don't need to add a delete anymore
            if (Operation != other.Operation && other.Operation == StructureOperation.Delete)
            {
                // A Delete in other that this node doesn't already have forces a result marked
                // Delete, even when no property differed.
                if (result == null)
                    result = CreateNewDiffInstance();
                result.Operation = StructureOperation.Delete;
            }

            //copy all "changed" properties
            if (result != null)
            {
                // Held-back values are copied only once the result exists, so a node without real
                // differences still returns null.
                foreach (var copyValue in copyValues)
                {
                    if (copyValue.Value != null)
                        SetPropertyOfDiff(copyValue.Key,
                                          CloneValue(copyValue.Value),
                                          ref result, null);
                }

                foreach (var diffedEnumerable in diffedEnumerables)
                {
                    // Plain lists are copied again through CloneEnumerables, so the result does
                    // not share the list instance of other.
                    if (diffedEnumerable.Value != null)
                        SetPropertyOfDiff(diffedEnumerable.Key,
                            CloneEnumerables(diffedEnumerable.Value),
                            ref result, null);
                }

                //copy the identification if not correctly set
                foreach (var propertyInfo in properties.PrimaryKeyProperties)
                {
                    //if a renamable object is provided, the identification (name) is in its OldIdentification not behind
                    if (result is IRenamable)
                    {
                        // A renamable result that already received the new key during the loop
                        // over simple values keeps that key instead of the old one.
                        var existingName = propertyInfo.GetValue(result, null);
                        if (existingName != null)
                            continue; //a correct name is already set
                    }

                    //also: in case the delete-operation an Id/Name should be set to the result
                    //oterwise the merge/unmerge can't deal with the object to delete.
                    var idValue = propertyInfo.GetValue(this, null);
                    // The key comes from this node, the old state, and is cloned with operation
                    // None so that only the key is set and the result's operation is left
                    // unchanged.
                    if (idValue != null)
                        SetPropertyOfDiff(propertyInfo, CloneValue(idValue, StructureOperation.None), ref result, null);
                }
            }

            return result;
        }

        /// <summary>
        /// Diffs the enumerable properties.
        /// </summary>
        /// <param name="propertyInfo">The property info.</param>
        /// <param name="other">The other.</param>
        /// <param name="diff">The diff.</param>
        /// <param name="enumerableWithoutIOperationItems">The diffed enumerable without any <see cref="IOperation"/> objects.</param>
        protected virtual void DiffEnumerables([NotNull] PropertyInfo propertyInfo, [NotNull] StructureNode other,
            [CanBeNull] ref StructureNode diff, [CanBeNull] out IEnumerable enumerableWithoutIOperationItems)
        {
            //in MapFileManagement only observable collections are used
            var genericType = propertyInfo.PropertyType.GetGenericArguments()[0];
            // Diffs one list property of this (old) and other (new), building a list of added,
            // changed and deleted items and storing it in diff through SetPropertyOfDiff. The
            // property's first generic argument decides the mode. IDiff items diff recursively,
            // other IOperation items compare with Equals and become Update, XmlNode items match by
            // OuterXml, and any other item type forms a plain list replaced as a whole.
            bool isDiffable = typeof(IDiff).IsAssignableFrom(genericType);

            //only if containing type of enumerable is diffable, we are able to set the operation
            bool isOperation = isDiffable;

            bool containsUnknownXmlNodes = false;

            var enum1 = (IEnumerable)propertyInfo.GetValue(this, null);
            var enum2 = (IEnumerable)propertyInfo.GetValue(other, null);

            // Set before the early return, so the out value stays null for diffable, operational
            // and XmlNode item types and is other's list only for plain lists.
            enumerableWithoutIOperationItems = null;

            if (!isDiffable)
            {
                isOperation = typeof(IOperation).IsAssignableFrom(genericType);
                containsUnknownXmlNodes = typeof(XmlNode).IsAssignableFrom(genericType);
                if (!isOperation && !containsUnknownXmlNodes)
                {
                    // set enumerableWithoutIOperationItems to enum2.
                    enumerableWithoutIOperationItems = enum2;
                }
            }


            // Same construction rule as CloneEnumerables: the declared type itself when it is an
            // IList, otherwise an ObservableCollection of the item type.
            IList newList;
            if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
            {
                newList = (IList)Activator.CreateInstance(propertyInfo.PropertyType);
            }
            else
            {
                var targetType = typeof(ObservableCollection<>).MakeGenericType(genericType);
                newList = (IList)Activator.CreateInstance(targetType);
            }

            // Both sides null or empty means there is nothing to diff, and diff is left untouched.
            if (
                (enum1 == null || !enum1.Any()) &&
                (enum2 == null || !enum2.Any())
            )
            {
                return;
            }
            // With no old list, every new item is cloned as Add, which marks whole subtrees for
            // IOperation clones.
            if (enum1 == null)
            {
                foreach (var item2 in enum2)
                {
                    var newItem2 = CloneValue(item2, StructureOperation.Add);

                    newList.Add(newItem2);
                }
            }
            else if (enum2 == null)
            {
                // With no new list, diffable items are each cloned as Delete. For any other item
                // type, diff is created without setting this property, which leaves it at the new
                // instance's default.
                if (isDiffable)
                {
                    foreach (var item1 in enum1)
                    {
                        //nothing in other list, clone all values as removed values
                        var delItem = CloneValue(item1, StructureOperation.Delete);

                        newList.Add(delItem);
                    }
                }
                else
                {
                    SetPropertyOfDiff(propertyInfo, null, ref diff, null);
                }
            }
            else
            {
                //compare items
                //prepare key indexed lists to speed up search
                //each list can contain one non-renameable object multiple times.
                var otherValues = new HashSet(GetDiffEqualityComparer(genericType));

                // otherValues indexes the new list with the item comparer, which is non-null only
                // for RowNode and XmlNode items. renamedOtherValues maps each renamed new item's
                // OldIdentification to that item, so an old item can still be matched under its
                // previous key.
                var renamedOtherValues = new HashMap<object, object>();
                foreach (var otherValue in enum2)
                {
                    // A false return from Put is logged as a duplicate; matching then continues
                    // with whatever the set holds.
                    if (!otherValues.Put(otherValue))
                        logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", otherValue);

                    //although it is practically impossible,
                    //a renamable object can occur multiple times
                    var renamableValue = otherValue as IRenamable;
                    if (renamableValue != null &&
                        renamableValue.OldIdentification != null &&
                        !renamedOtherValues.Put(renamableValue.OldIdentification, renamableValue))
                    {
                        logger.Value.ErrorFormat("The renamed item {0} is found multiple times in the version.", renamableValue.OldIdentification);
                    }
                }

                // Shared by all tasks: an unmatched plain item sets it, after which the remaining
                // tasks return null and the loop stops starting new ones, because the whole new
                // list is copied instead.
                var copyOtherEnumerable = false;
                var updateTasks = new List<Task<object>>();

                // The lambda is created once and reused for every task, with the current old item
                // passed as the task's state argument.
                Func<object, object> updateEnumerables = null;

                // One task per old item does the matching in parallel. The reader/writer lock
                // guards otherValues, which tasks read when looking up and write when removing a
                // match. Task.WaitAll runs inside the using block so the lock is not disposed
                // while tasks still use it.
                using (var otherValuesLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion))
                {
                    foreach (var currentValue in enum1)
                    {
                        if (copyOtherEnumerable)
                            break;

                        updateTasks.Add(Task<object>.Factory.StartNew(
                            updateEnumerables ?? (updateEnumerables =
                                thisValueParameter =>
                                {
                                    if (copyOtherEnumerable)
                                        return null;

                                    var thisValue = thisValueParameter;
                                    var thisValueAsRenamable = thisValue as IRenamable;

                                    object thisValueOtherValue = null;
                                    try
                                    {
                                        otherValuesLock.EnterReadLock();

                                        // Matches first through the comparer. If that fails, a
                                        // renamable item is looked up by its current
                                        // identification among the old keys of renamed new items,
                                        // under a separate lock on that map, and GetAndRemove
                                        // takes the entry out.
                                        if (otherValues.Contains(thisValue))
                                        {
                                            thisValueOtherValue = otherValues.Get(thisValue);
                                        }
                                        else if (thisValueAsRenamable != null &&
                                                    thisValueAsRenamable.CurrentIdentification != null)
                                        {
                                            lock (renamedOtherValues)
                                                renamedOtherValues.GetAndRemove(thisValueAsRenamable.CurrentIdentification, out thisValueOtherValue);
                                        }
                                    }
                                    finally
                                    {
                                        otherValuesLock.ExitReadLock();
                                    }

                                    // A matched counterpart is removed from otherValues, so
                                    // whatever remains after all tasks finish is exactly the new
                                    // items with no old partner.
                                    if (thisValueOtherValue != null)
                                    {
                                        try
                                        {
                                            otherValuesLock.EnterWriteLock();
                                            otherValues.Remove(thisValueOtherValue);
                                        }
                                        finally
                                        {
                                            otherValuesLock.ExitWriteLock();
                                        }

                                        // Diffable pairs return their nested diff. An unchanged
                                        // pair is still emitted, cloned with operation None, when
                                        // either side asks to be always included; otherwise
                                        // nothing is returned.
                                        if (isDiffable)
                                        {
                                            var thisValueAsIDiff = (IDiff)thisValue;
                                            var thisValueOtherValueAsIDiff = (IDiff)thisValueOtherValue;

                                            var resultValue = thisValueAsIDiff.Diff(thisValueOtherValueAsIDiff);

                                            if (resultValue != null)
                                            {
                                                return resultValue;
                                            }
                                            if (thisValueAsIDiff.AlwaysIncludeInDiffOutput ||
                                                thisValueOtherValueAsIDiff.AlwaysIncludeInDiffOutput)
                                            {
                                                return CloneValue(thisValue, StructureOperation.None);
                                            }
                                        }
                                        else if (!Equals(thisValue, thisValueOtherValue))
                                        {
                                            var newValue =
                                                CloneValue(
                                                    thisValueOtherValue, StructureOperation.Update);

                                            return newValue;
                                        }
                                    }
                                    else
                                    {
                                        //if all items of this list are deleted, then shouldn't be serialized at all
                                        if (!isOperation)
                                        {
                                            // Unmatched XmlNode items are dropped, while an
                                            // unmatched plain item raises the shared flag so the
                                            // whole new list is copied below.
                                            if (containsUnknownXmlNodes)
                                                return null;

                                            //we have a list of all possible primitive (reference) types, which isn't identified well
                                            copyOtherEnumerable = true;
                                            return null;
                                        }

                                        // An unmatched operational item is gone from the new
                                        // version and is cloned as Delete, unless it is already
                                        // marked Delete, in which case it is left out.
                                        var thisValueAsIOperation = thisValue as IOperation;
                                        if (thisValueAsIOperation == null ||
                                            thisValueAsIOperation.Operation != StructureOperation.Delete)
                                        {
                                            var newValue = CloneValue(thisValue, StructureOperation.Delete);
                                            return newValue;
                                        }
                                    }

                                    return null;
                                })
                        , currentValue));
                    }

                    Task.WaitAll(updateTasks.ToArray());
                }

                // Results are read in task order, which follows the order of the old list, so the
                // output order does not depend on which task finished first.
                foreach (var updateTask in updateTasks)
                {
                    var result = updateTask.Result;
                    if (result != null)
                        newList.Add(result);
                }

                //if the other enumeration contains items, which aren't in this enumeration
                //clone those items in the diffed newList either

                if (otherValues.Count > 0)
                {
                    // When new items remain unmatched and the list is plain or XmlNode-based, or
                    // the flag was raised, the per-item results are discarded and the whole new
                    // list is cloned instead.
                    if (copyOtherEnumerable || !isOperation)
                    {
                        //it is saver to serialize the whole enumeration
                        //instead of possible wrong specially identified items
                        newList.Clear();

                        foreach (var otherValue in enum2)
                        {
                            var newValue = CloneValue(otherValue);

                            newList.Add(newValue);
                        }
                    }
                    else
                    {
                        // Leftover operational items are cloned with their own current operation.
                        // For example, a new item marked Add stays Add and its subtree is marked
                        // Add too.
                        foreach (IOperation otherValue in otherValues)
                        {
                            var newValue = CloneValue(
                                otherValue,
                                otherValue.Operation
                                );

                            newList.Add(newValue);
                        }
                    }
                }
            }

            if (newList.Count > 0)
            {
                // Becomes true as soon as one item is not an IDiff or does not request
                // AlwaysIncludeInDiffOutput, so a list consisting only of always-included items is
                // not written to diff by itself.
                var onlyIDiffsWithAlwaysInclude = false;
                foreach (var item in newList)
                {
                    var asDiff = item as IDiff;
                    if (asDiff == null || !asDiff.AlwaysIncludeInDiffOutput)
                    {
                        onlyIDiffsWithAlwaysInclude = true;
                        break;
                    }
                }

                if (onlyIDiffsWithAlwaysInclude)
                {
                    //The operation of the diffed enumeration is necessary to serialize it
                    //because the parent can contain only an empty list.
                    StructureOperation? newOperation = null;
                    // For lists whose items carry no operation, the diff node itself is marked
                    // Update so the changed list is written, unless the node is already marked
                    // Delete.
                    if (!isOperation)
                    {
                        if (diff == null || diff.Operation != StructureOperation.Delete)
                        {
                            newOperation = StructureOperation.Update;
                        }
                    }

                    SetPropertyOfDiff(propertyInfo, newList, ref diff, newOperation);
                }
            }
        }

        /// <summary>
        /// Creates a new instance for a diff result.
        /// </summary>
        [NotNull]
        protected StructureNode CreateNewDiffInstance()
        {
            // Same runtime type as this node, with Operation reset from the constructor's Add to
            // None so an otherwise empty diff result does not read as an addition.
            var result = (StructureNode)Activator.CreateInstance(GetType());
            result.Operation = StructureOperation.None;
            return result;
        }

        /// <summary>
        /// Creates diff on first use and sets the property only when value is non-null. It applies
        /// newOperation to value when value is an IOperation, otherwise to diff itself. For
        /// example, a changed string passed with Update marks the diff node Update, while a nested
        /// node passed with Delete marks only that nested node.
        /// </summary>
        private void SetPropertyOfDiff([NotNull] PropertyInfo property, [CanBeNull] object value,
                [CanBeNull] ref StructureNode diff, StructureOperation? newOperation)
        {
            if (diff == null)
            {
                diff = CreateNewDiffInstance();
            }

            if (value != null)
                property.SetValue(diff, value, null);

            if (newOperation == null)
                return;

            var valueOperation = value as IOperation ?? diff;
            valueOperation.Operation = newOperation.Value;
        }

        /// <inheritdoc/>
        public bool MergeWith(IMerge other)
        {
            // Non-node arguments are rejected so the typed overload can read the same reflected
            // properties from both nodes.
            if (other == null)
                throw new ArgumentNullException("other");

            var asStructureNode = other as StructureNode;
            if (asStructureNode == null)
                throw new ArgumentException("MergeWith works only with the same type.", "other");

            return MergeWith(asStructureNode);
        }

        /// <summary>
        /// Merge with another equal node
        /// </summary>
        /// <returns><see langword="true"/> if this node changes its state.</returns>
        public virtual bool MergeWith([NotNull] StructureNode other)
        {
            // Applies other onto this node in place, using the same property categories as Diff
            // but cached separately under IMerge. Nested mergeable properties either take a clone
            // marked Add or merge recursively, lists go through MergeEnumerables, simple values
            // are overwritten with clones of other's values, and a Delete in other is carried
            // over. The return value ORs together every change.
            if (other == null)
                throw new ArgumentNullException("other");

            var result = false;

            DiffMergePropertiesItem properties;
            GetDiffMergeProperties<IMerge>(ref getMergePropertiesCache, out properties);

            foreach (var propertyInfo in properties.OperationSpecificProperties)
            {
                var thisValue = (IMerge)propertyInfo.GetValue(this, null);
                var otherValue = (IMerge)propertyInfo.GetValue(other, null);

                if (thisValue == null && otherValue == null)
                    //if they are same nothing to change
                    continue;

                // If a value is missing only here, a clone marked Add is adopted. If it is missing
                // only in other, this value is kept, because an absent value in other is not
                // treated as a removal.
                if (thisValue == null)
                {
                    var triggerUpdate =
                        (IMerge)CloneValue(otherValue, StructureOperation.Add);
                    propertyInfo.SetValue(this, triggerUpdate, null);
                    result = true;
                }
                else if (otherValue != null)
                {
                    result |= thisValue.MergeWith(otherValue);
                }
            }

            // Every list property is merged, and any change reported by MergeEnumerables makes the
            // whole merge report a change.
            foreach (var propertyInfo in properties.EnumerableProperties)
            {
                result |= MergeEnumerables(propertyInfo, other);
            }

            foreach (var propertyInfo in properties.UndefinedProperties)
            {
                var thisAsRenamable = this as IRenamable;

                var origValue = propertyInfo.GetValue(this, null);
                var otherValue = propertyInfo.GetValue(other, null);

                // Equal values change nothing, except on a renamable node whose key already
                // matches while OldIdentification is still set. There, OldIdentification is
                // appended to IdentificationHistory unless it is already the last entry, then
                // cleared. For example, with history [X, A] and OldIdentification A, the history
                // stays [X, A].
                if (Equals(origValue, otherValue))
                {
                    //if only the primary key is changed, then we have to handle the renaming
                    if (thisAsRenamable != null &&
                        properties.PrimaryKeyProperties.Contains(propertyInfo) &&
                        thisAsRenamable.OldIdentification != null)
                    {
                        if (thisAsRenamable.IdentificationHistory.Count == 0
                                || !Equals(thisAsRenamable.IdentificationHistory[thisAsRenamable.IdentificationHistory.Count - 1], thisAsRenamable.OldIdentification))
                        {
                            thisAsRenamable.IdentificationHistory.Add(thisAsRenamable.OldIdentification);
                        }
                        thisAsRenamable.OldIdentification = null;
                    }

                    continue;
                }

                // A ResourceElement in other whose ContainsText is false does not overwrite this
                // node's value.
                var asResourceElementOther = otherValue as ResourceElement;
                if (asResourceElementOther != null && !asResourceElementOther.ContainsText)
                    continue;

                //handle renaming of features, layer, grouplayers etc.
                //if the primary key is changed, save the old value in IdentificationHistory
                object oldIdValue = null;
                // Before a key is overwritten, the previous OldIdentification is saved and later
                // pushed into IdentificationHistory, and the pre-merge key becomes the new
                // OldIdentification. For example, key A with OldIdentification Z merged with key B
                // gives key B, OldIdentification A and a history ending in Z.
                if (thisAsRenamable != null &&
                    properties.PrimaryKeyProperties.Contains(propertyInfo))
                {
                    oldIdValue = thisAsRenamable.OldIdentification;
                }

                // A null in other clears the property here, unlike Diff, where a null value is
                // never written.
                var newValue = otherValue != null ? CloneValue(otherValue, StructureOperation.Update) : null;
                propertyInfo.SetValue(this, newValue, null);
                result = true;

                // Only a node still in None is moved to Update, so an existing Add, Update or
                // Delete is kept; values that are IOperation carry their own Update from
                // CloneValue instead.
                if (!(newValue is IOperation) && Operation == StructureOperation.None)
                    //if nothing is set, update this node
                    Operation = StructureOperation.Update;

                if (thisAsRenamable != null && properties.PrimaryKeyProperties.Contains(propertyInfo))
                {
                    if (oldIdValue != null)
                        thisAsRenamable.IdentificationHistory.Add(oldIdValue);
                    thisAsRenamable.OldIdentification = origValue;
                }
            }

            //maintain changes of this node
            if (Operation != other.Operation && other.Operation == StructureOperation.Delete)
            {
                // A Delete in other overrides this node's own operation and counts as a change.
                Operation = StructureOperation.Delete;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Merges one list property of other into this node's list, writes the rebuilt list back
        /// when it is non-empty, and reports whether anything changed. A node already marked Delete
        /// keeps its lists untouched. Matching works as in DiffEnumerables, except that
        /// GetMergeEqualityComparer and IMerge decide the mode and unmatched local items are kept,
        /// not deleted.
        /// </summary>
        protected virtual bool MergeEnumerables([NotNull] PropertyInfo propertyInfo, [NotNull] StructureNode other)
        {
            if (Operation == StructureOperation.Delete)
                //if this object need to be deleted, don't merge the sub-enumerable
                return false;

            //in MapFileManagement, enumerables are lists of objects
            var genericType = propertyInfo.PropertyType.GetGenericArguments()[0];

            bool isMergeable = typeof(IMerge).IsAssignableFrom(genericType);
            bool isOperation = isMergeable;

            bool containsUnknownXmlNodes = false;

            if (!isMergeable)
            {
                isOperation = typeof(IOperation).IsAssignableFrom(genericType);
                containsUnknownXmlNodes = typeof(XmlNode).IsAssignableFrom(genericType);
            }

            var enum1 = (IEnumerable)propertyInfo.GetValue(this, null);
            var enum2 = (IEnumerable)propertyInfo.GetValue(other, null);

            IList newList;
            if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType))
            {
                newList = (IList)Activator.CreateInstance(propertyInfo.PropertyType);
            }
            else
            {
                var targetType = typeof(ObservableCollection<>).MakeGenericType(genericType);
                newList = (IList)Activator.CreateInstance(targetType);
            }

            var mergeResult = false;

            // Nothing happens when both sides are null or empty, and the result stays false.
            if (!(enum1 == null || !enum1.Any()) || !(enum2 == null || !enum2.Any()))
            {
                // With no local list, every new item is cloned as Add and the merge counts as a
                // change.
                if (enum1 == null)
                {
                    foreach (var item2 in enum2)
                    {
                        newList.Add(CloneValue(item2, StructureOperation.Add));
                    }
                    mergeResult = true;
                }
                else if (enum2 == null)
                {
                    // With no list in other, the local items move unchanged into the rebuilt list,
                    // so the result stays false.
                    foreach (var item1 in enum1)
                    {
                        //if the other list is empty there is nothing to update
                        newList.Add(item1);
                    }
                }
                else
                {
                    //compare items
                    //prepare key indexed lists to speed up search
                    //each list can contain one non-renameable object multiple times.
                    var otherValues = new HashSet(GetMergeEqualityComparer(genericType));
                    // Same indexing as in DiffEnumerables: comparer-based lookup of new items,
                    // plus a map from each renamed new item's old key to the item.
                    var renamedOtherValues = new HashMap<object, object>();
                    foreach (var otherValue in enum2)
                    {
                        if (!otherValues.Put(otherValue))
                            logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", otherValue);

                        //although it is practically impossible,
                        //a renamable object can occur multiple times
                        var renamableValue = otherValue as IRenamable;
                        if (renamableValue != null &&
                            renamableValue.OldIdentification != null &&
                            !renamedOtherValues.Put(renamableValue.OldIdentification, renamableValue))
                        {
                            logger.Value.ErrorFormat("The renamed item {0} is found multiple times in the version.", renamableValue.OldIdentification);
                        }
                    }

                    var copyOtherEnumerable = false;
                    var updateTasks = new List<Task<MergeEnumerableResult>>();

                    Func<object, MergeEnumerableResult> updateEnumerables = null;

                    // One task per local item, with the reader/writer lock guarding lookups and
                    // removals in otherValues; WaitAll inside the using block keeps the lock alive
                    // until every task finishes.
                    using (var otherValuesLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion))
                    {
                        foreach (var currentValue in enum1)
                        {
                            if (copyOtherEnumerable)
                                break;

                            updateTasks.Add(Task<MergeEnumerableResult>.Factory.StartNew(
                                updateEnumerables ?? (updateEnumerables =
                                    thisValueParameter =>
                                    {
                                        if (copyOtherEnumerable)
                                            return null;

                                        var thisValue = thisValueParameter;
                                        var thisValueAsRenamable = thisValue as IRenamable;

                                        object thisValueOtherValue = null;
                                        try
                                        {
                                            otherValuesLock.EnterReadLock();

                                            if (otherValues.Contains(thisValue))
                                            {
                                                thisValueOtherValue = otherValues.Get(thisValue);
                                            }
                                            else if (thisValueAsRenamable != null &&
                                                        thisValueAsRenamable.CurrentIdentification != null)
                                            {
                                                lock (renamedOtherValues)
                                                    renamedOtherValues.GetAndRemove(thisValueAsRenamable.CurrentIdentification,
                                                                                   out thisValueOtherValue);
                                            }
                                        }
                                        finally
                                        {
                                            otherValuesLock.ExitReadLock();
                                        }

                                        if (thisValueOtherValue != null)
                                        {
                                            try
                                            {
                                                otherValuesLock.EnterWriteLock();
                                                otherValues.Remove(thisValueOtherValue);
                                            }
                                            finally
                                            {
                                                otherValuesLock.ExitWriteLock();
                                            }

                                            // Mergeable items are merged in place and kept as the
                                            // same instance; their Parent is set to null before
                                            // they move into the rebuilt list.
                                            if (isMergeable)
                                            {
                                                var itemMergeResult = ((IMerge)thisValue).MergeWith((IMerge)thisValueOtherValue);
                                                if (thisValue is IWithParent)
                                                    ((IWithParent)thisValue).Parent = null;
                                                return new MergeEnumerableResult(thisValue, itemMergeResult);
                                            }

                                            // A non-mergeable matched item is replaced by other's
                                            // value cloned as Update when the two differ, and kept
                                            // unchanged otherwise.
                                            if (!Equals(thisValue, thisValueOtherValue))
                                            {
                                                return new MergeEnumerableResult(CloneValue(thisValueOtherValue, StructureOperation.Update), true);
                                            }
                                            return new MergeEnumerableResult(thisValue, false);
                                        }
                                        //if all items of this list are deleted, then shouldn't be serialized at all
                                        if (!containsUnknownXmlNodes && !isOperation)
                                        {
                                            //we have a list of all possible primitive (reference) types, or we can't identify well
                                            copyOtherEnumerable = true;
                                            // An unmatched plain item raises the shared flag so
                                            // the whole other list is copied; other unmatched
                                            // items are kept below with Parent cleared.
                                            return null;
                                        }

                                        if (thisValue is IWithParent)
                                            ((IWithParent)thisValue).Parent = null;
                                        return new MergeEnumerableResult(thisValue, false);
                                    })
                            , currentValue));
                        }

                        Task.WaitAll(updateTasks.ToArray());
                    }

                    //if the other enumeration contains items, which aren't in this enumeration, add them
                    if (copyOtherEnumerable || (!isOperation && otherValues.Count > 0))
                    {
                        //it is saver to serialize the whole enumeration
                        //instead of possible wrong specially identified items
                        newList.Clear();

                        // For plain lists with leftover new items, or once the flag is raised, the
                        // per-item results are discarded and the rebuilt list becomes clones of
                        // the whole other list.
                        foreach (var otherValue in enum2)
                        {
                            var newValue = CloneValue(otherValue);

                            newList.Add(newValue);
                        }
                        mergeResult = true;
                    }
                    else
                    {
                        // Otherwise the results are kept in local-list order, and each leftover
                        // new item is appended as a clone that keeps its own operation; every such
                        // addition counts as a change.
                        foreach (var updateTask in updateTasks)
                        {
                            var result = updateTask.Result;
                            if (result != null)
                            {
                                mergeResult |= result.MergeResult;
                                if (result.MergedValue != null)
                                    newList.Add(result.MergedValue);
                            }
                        }

                        foreach (var otherValue in otherValues)
                        {
                            var newValue = CloneValue(otherValue);

                            newList.Add(newValue);
                            mergeResult = true;
                        }
                    }

                }
            }

            // An empty rebuilt list is not written, so this method never replaces a property with
            // an empty list.
            if (newList.Count > 0)
                propertyInfo.SetValue(this, newList, null);

            return mergeResult;
        }

        /// <summary>
        /// Get ignored properties in diff/merge methods.
        /// </summary>
        /// <param name="cache">The specified cached attributes.</param>
        /// <param name="properties">Ignored <see cref="PropertyInfo"/>s.</param>
        protected virtual void GetDiffMergeProperties<TOperation>([CanBeNull] ref HashMap<Type, DiffMergePropertiesItem> cache, [NotNull] out DiffMergePropertiesItem properties)
        {
            // Sorts public instance read/write properties not marked DiffIgnore into groups.
            // StructureOperation-typed ones are skipped, but still listed as keys when marked.
            // Types assignable to TOperation are operation-specific, and value types and strings
            // are undefined values. Other generic enumerables are enumerable properties, and
            // anything else is also undefined. The TOperation check comes first, and strings are
            // caught before the enumerable check.
            var thisType = GetType();

            if (cache != null && cache.TryGetValue(thisType, out properties))
                return;

            properties = new DiffMergePropertiesItem();

            foreach (var propertyInfo in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                //we are need writable and readable properties
                if (!propertyInfo.CanRead || !propertyInfo.CanWrite ||
                    //only process properties which aren't ignored
                    propertyInfo.IsDefinedCached(typeof(DiffIgnoreAttribute), false))
                    continue;

                if (propertyInfo.IsDefinedCached(typeof(PrimaryKeyPropertyAttribute), false))
                    properties.PrimaryKeyProperties.Add(propertyInfo);

                var propertyType = propertyInfo.PropertyType;

                if (propertyType == typeof(StructureOperation)) continue;
                if (typeof(TOperation).IsAssignableFrom(propertyType))
                    properties.OperationSpecificProperties.Add(propertyInfo);
                else if (propertyType.IsValueType || propertyType == typeof(string))
                    //properties which aren't implementing IDiffable nor IMerge, can't be diffed or merged
                    //In MapFileManagement, no other simple values exist.
                    properties.UndefinedProperties.Add(propertyInfo);
                else if (typeof(IEnumerable).IsAssignableFrom(propertyType))
                {
                    // A non-generic enumerable property type throws, because list handling needs
                    // the first generic argument as the item type.
                    if (!propertyType.IsGenericType)
                        throw new NotSupportedException("Only generic enumerables are supported.");

                    properties.EnumerableProperties.Add(propertyInfo);
                }
                else
                {
                    properties.UndefinedProperties.Add(propertyInfo);
                }
            }

            // Same copy-on-write publish as in GetCloneProperties, applied to whichever cache
            // field the caller passed by ref.
            while (true)
            {
                var snapshot = cache;
                var tmp = snapshot == null ? new HashMap<Type, DiffMergePropertiesItem>() : snapshot.Clone();
                if (!tmp.Put(thisType, properties) || ReferenceEquals(snapshot, Interlocked.CompareExchange(ref cache, tmp, snapshot)))
                    break;
            }
        }

        /// <summary>
        /// Gets the <see cref="IEqualityComparer"/> from <paramref name="type"/>
        /// </summary>
        /// <returns>
        /// <see cref="IEqualityComparer"/> to compare two objects of type <paramref name="type"/>
        /// </returns>
        [CanBeNull]
        protected virtual IEqualityComparer GetDiffEqualityComparer([NotNull] Type type)
        {
            // Subclasses can override this to change how list items are matched during Diff only.
            return GetDiffMergeEqualityComparer(type);
        }

        /// <summary>
        /// Gets the <see cref="IEqualityComparer"/> from <paramref name="type"/>
        /// </summary>
        /// <returns>
        /// <see cref="IEqualityComparer"/> to compare two objects of type <paramref name="type"/>
        /// </returns>
        [CanBeNull]
        protected virtual IEqualityComparer GetMergeEqualityComparer([NotNull] Type type)
        {
            // Subclasses can override this to change how list items are matched during MergeWith
            // only.
            return GetDiffMergeEqualityComparer(type);
        }

        [CanBeNull]
        private static IEqualityComparer GetDiffMergeEqualityComparer([NotNull] Type type)
        {
            // Only exactly RowNode gets its own comparer, so subtypes of RowNode fall through;
            // XmlNode types compare by OuterXml, and any other type gets null.
            if (type == typeof(RowNode))
                return RowNode.DiffMergeEqualityComparer.Instance;
            if (typeof(XmlNode).IsAssignableFrom(type))
                return XmlNodeEqualityComparer.Instance;

            return null;
        }
        #endregion

    }
}
