/*
 * Base for nodes of an XML update document that can be cloned, compared, diffed and merged by
 * reflecting over their public properties. A diff treats this node as the earlier state and
 * another node as the later one, and builds a sparse node of the same type that carries only
 * changes, each marked Add, Update, Delete or None through the Operation property. Merging applies
 * such a node onto this one in place. Both walks use per-type property classifications held in
 * static copy-on-write maps, and they match child collections item by item on parallel tasks.
 * Property-change handlers attached in the constructor turn edits into Update operations and, for
 * renamable nodes, record the previous primary key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    public abstract partial class StructureNode : XmlUpdateNode, IDiff, IOperation, IMerge, ICloneable, IComparable
    {
        /// <summary>
        /// Created on first access, so no logger is resolved until the first error is logged.
        /// </summary>
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() =>
                                                           LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));
        /// <summary>
        /// Name handed to ReplaceValue for Owner changes; it matches the XML attribute name given
        /// on the Owner property.
        /// </summary>
        private const string OWNER_ATTRIBUTE_NAME = "Owner";
        /// <summary>
        /// Per-type list of cloneable properties. A published map is never changed:
        /// GetCloneProperties clones it, adds an entry and swaps the reference, so lookups read it
        /// without a lock.
        /// </summary>
        private static HashMap<Type, ClonePropertiesItem> getClonePropertiesCache;
        /// <summary>
        /// Diff and merge keep separate caches because GetDiffMergeProperties classifies properties
        /// against IDiff or IMerge, and the same type can give different lists for each.
        /// </summary>
        private static HashMap<Type, DiffMergePropertiesItem> getDiffPropertiesCache;
        private static HashMap<Type, DiffMergePropertiesItem> getMergePropertiesCache;
        /// <summary>
        /// Starts as Add, so a node built in code counts as new until a diff, a merge or a property
        /// change sets another operation.
        /// </summary>
        private StructureOperation operation = StructureOperation.Add;
        private string owner;
        /// <summary>
        /// Holds a primary key's old value between PropertyChanging and PropertyChanged; it is
        /// excluded from binary serialization, so a pending rename is not carried over.
        /// </summary>
        [NonSerialized]
        private RenameTempValues renameTempValues;
        /// <summary>
        /// Activator.CreateInstance in Clone and CreateNewDiffInstance goes through this
        /// parameterless constructor, so every clone and diff instance gets these handlers too.
        /// PropertyChanging is observed only for IRenamable nodes, because only they record old
        /// identifications.
        /// </summary>
        protected StructureNode()
        {
            operation = StructureOperation.Add;

        if (this is IRenamable)
        {
        PropertyChanging += NodeOnPropertyChanging;
        }

        PropertyChanged += NodeOnPropertyChanged;
        }
    /// <summary>
    /// Unlike the parameterless constructor, this deserialization constructor attaches no
    /// property-change handlers.
    /// </summary>
    protected StructureNode([NotNull] SerializationInfo info, StreamingContext context): base(info, context)
    {
        // The Add default is a field initializer; the base constructor has restored the stored operation.
    }

    #region Helper class for temporary rename values

    [Serializable]
    [DebuggerDisplay("Renamed Property: \"{PropertyInfo.DeclaringType.Name,nq}.{PropertyInfo.Name,nq}\"; OldValue = {OldValue}")]
    private sealed partial class RenameTempValues
    {
        /// <summary>
        /// The primary-key property whose change is pending; NodeOnPropertyChanged matches it by
        /// name.
        /// </summary>
        [NotNull]
        internal PropertyInfo PropertyInfo { get; private set; }

        /// <summary>
        /// The key value before the change; the handler creates an instance only for a non-null
        /// value, and the constructor rejects null.
        /// </summary>
        [NotNull]
        internal object OldValue { get; private set; }

        internal RenameTempValues([NotNull] PropertyInfo propertyInfo, [NotNull] object oldValue)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException("propertyInfo");
            }

            if (oldValue == null)
            {
                throw new ArgumentNullException("oldValue");
            }

            PropertyInfo = propertyInfo;
            OldValue = oldValue;
        }
    }

    #endregion

    #region NodeOnPropertyChanging

    /// <summary>
    /// Runs before a property changes, and only on IRenamable nodes. It remembers the current value
    /// of a primary-key property so that NodeOnPropertyChanged can store it as OldIdentification
    /// once the change is done. Changes to other properties leave an earlier capture in place; that
    /// capture is used only when a later change event names the same property.
    /// </summary>
    private void NodeOnPropertyChanging([NotNull] object sender, [NotNull] PropertyChangingExtendedEventArgs e)
    {
        // Nothing is tracked while AutomaticUpdateEnabled is off, and a change of Parent is not
        // treated as a content change.
        if (!AutomaticUpdateEnabled || string.Equals("Parent", e.PropertyName, StringComparison.Ordinal))
        {
            return;
        }

        // The cast holds because this handler is attached only when the node is IRenamable.
        var renamableThis = (IRenamable)this;
        // Once an old identification exists, further renames keep it, so after renaming A to B and
        // then to C the node still reports A. Any pending capture is dropped.
        if (renamableThis.OldIdentification != null)
        {
            renameTempValues = null;
            return;
        }

        var type = GetType();
        // Only public instance properties are looked up; a name that is not found is logged and
        // the change is not tracked.
        var propertyInfo = type.GetProperty(e.PropertyName, BindingFlags.Instance | BindingFlags.Public);
        if (propertyInfo == null)
        {
            logger.Value.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, type);
            return;
        }

        // Only properties marked with PrimaryKeyPropertyAttribute take part in rename tracking.
        if (propertyInfo.IsDefinedCached(typeof(PrimaryKeyPropertyAttribute), false))
        {
            var oldValue = propertyInfo.GetValue(this, null);
            // A null old key means the node had no identity yet, so setting one is not treated as
            // a rename.
            if (oldValue != null)
            {
                renameTempValues = new RenameTempValues(propertyInfo, oldValue);
            }
            else
            {
                renameTempValues = null;
            }
        }
    }

    #endregion
    #region NodeOnPropertyChanged

    /// <summary>
    /// Runs after each property change and keeps Operation in step with edits. An unchanged node
    /// (None) becomes Update, Add and Update stay as they are, and a node marked Delete rejects the
    /// change with an exception. It then completes a rename that NodeOnPropertyChanging prepared.
    /// </summary>
    private void NodeOnPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
    {
        if (!AutomaticUpdateEnabled || string.Equals("Parent", e.PropertyName, StringComparison.Ordinal))
        {
            return;
        }

        if (Operation == StructureOperation.None)
        {
            Operation = StructureOperation.Update;
        }
        else if (Operation == StructureOperation.Delete)
        {
            throw new InvalidOperationException("Can't update a to-be-deleted item.");
        }

        // Applies only when this change is for the property captured in the changing event.
        // renameTempValues is set only by NodeOnPropertyChanging, which is attached only to
        // IRenamable nodes, so the cast below holds.
        if (renameTempValues != null &&
            string.Equals(e.PropertyName, renameTempValues.PropertyInfo.Name, StringComparison.Ordinal))
        {
            var renamableThis = (IRenamable)this;
            // Example: changing the key from A to B on a node without an old identification stores
            // A.
            if (renamableThis.OldIdentification == null)
            {
                renamableThis.OldIdentification = renameTempValues.OldValue;
            }

            // Cleared in every case, so a captured value is used at most once.
            renameTempValues = null;
        }
    }

    #endregion

    #region Operation implementation

    /// <summary>
    /// Special flag for the xml serialization usage.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public virtual bool OperationSpecified
    {
        // Always true, so XmlSerializer, which checks a member's Specified property before it
        // writes the member, always writes the Operation attribute. The setter ignores whatever
        // the serializer assigns while reading.
        get
        {
            return true;
        }

        set
        {
        }
    }
    /// <summary>
    /// Gets/sets the operation that must be performed on this instance.
    /// </summary>
    [DiffIgnore]
    [ReadOnly(true)]
    [XmlAttribute]
    public virtual StructureOperation Operation
    {
        get
        {
            return operation;
        }
        // A plain field assignment with no change notification, so setting Operation does not pass
        // through the property-change handlers.
        set
        {
            operation = value;
        }
    }

    #endregion

    #region Owner implementation

    /// <summary>
    /// Special flag for the xml serialization usage.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public virtual bool OwnerSpecified
    {
        // The Owner attribute is written only when it holds a non-empty string; null and empty
        // strings are omitted.
        get
        {
            return !string.IsNullOrEmpty(owner);
        }
        set
        {
        }
    }
    [CanBeNull]
    [ReadOnly(true)]
    [XmlAttribute("Owner")]
    public virtual string Owner
    {
        get
        {
            return owner;
        }
        set
        {
            // Unlike Operation's setter, this goes through the base's ReplaceValue under the name
            // Owner instead of assigning the field directly.
            ReplaceValue(ref owner, value, OWNER_ATTRIBUTE_NAME);
        }
    }

    #endregion

    /// <summary>
    /// Walks the IWithParent chain upward and returns the last non-null parent. It returns null
    /// when this node is not IWithParent or has no parent, and the walk also stops at an ancestor
    /// that is not IWithParent. Example: a node whose parent P1 has parent P2, where P2.Parent is
    /// null, yields P2.
    /// </summary>
    [CanBeNull]
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public object TopMost
    {
        get
        {
            object topMost = null;

            if (this is IWithParent)
            {
                topMost = ((IWithParent)this).Parent;
                while (topMost is IWithParent)
                {
                    var rowTopMost = (IWithParent)topMost;
                    if (rowTopMost.Parent == null)
                    {
                        break;
                    }

                    topMost = rowTopMost.Parent;
                }
            }

            return topMost;
        }
    }

    /// <summary>
    /// Returns the outermost ancestor that is a TSearched, not the nearest one, because each match
    /// overwrites the previous one and the walk goes on to the root. Example: with ancestors A
    /// (TSearched), B and C (TSearched), from near to far, C is returned. The node itself is never
    /// tested, and null is returned when no ancestor matches.
    /// </summary>
    [CanBeNull]
    public TSearched GetTopMost<TSearched>() where TSearched : class
    {
        TSearched topMost = null;

        if (this is IWithParent)
        {
            var parent = ((IWithParent)this).Parent;
            while (true)
            {
                var searchedType = parent as TSearched;
                if (searchedType != null)
                {
                    topMost = searchedType;
                }

                var parentNode = parent as IWithParent;
                if (parentNode == null)
                {
                    break;
                }

                if (parentNode.Parent == null)
                {
                    break;
                }

                parent = parentNode.Parent;
            }
        }

        return topMost;
    }

    #region ICloneable implementation

    /// <summary>
    /// Explicit ICloneable member; it forwards to the public Clone, which starts an outermost
    /// clone.
    /// </summary>
    [NotNull]
    object ICloneable.Clone()
    {
        return Clone();
    }

    protected sealed partial class ClonePropertiesItem
    {
        public ClonePropertiesItem()
        {
            Properties = new List<PropertyInfo>();
        }

        [NotNull]
        public List<PropertyInfo> Properties { get; private set; }
    }

    /// <summary>
    /// Returns the public instance properties that Clone copies: readable, writable and not marked
    /// XmlIgnore. Flags such as OwnerSpecified are therefore skipped, while Operation and Owner are
    /// copied, so a clone carries the original's operation rather than the constructor's Add. The
    /// list is built once per runtime type and then served from getClonePropertiesCache.
    /// </summary>
    protected virtual void GetCloneProperties([NotNull] out ClonePropertiesItem properties)
    {
        var type = GetType();

        ClonePropertiesItem item;
        if (getClonePropertiesCache != null && getClonePropertiesCache.TryGetValue(type, out item))
        {
            properties = item;
            return;
        }

        item = new ClonePropertiesItem();

        var typeProperties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
        foreach (var typeProperty in typeProperties)
        {
            if (!typeProperty.CanWrite ||
                !typeProperty.CanRead ||
                typeProperty.IsDefinedCached(typeof(XmlIgnoreAttribute), false))
            {
                continue;
            }

            item.Properties.Add(typeProperty);
        }

        // Copy-on-write publication: clone the current map, add this type, and swap the new map in
        // with Interlocked.CompareExchange. The loop starts over with a fresh copy when
        // CompareExchange finds that another thread has already replaced the map.
        HashMap<Type, ClonePropertiesItem> newCache, oldCache;
        do
        {
            oldCache = getClonePropertiesCache;
            newCache = oldCache != null ? oldCache.Clone() : new HashMap<Type, ClonePropertiesItem>();
        }
        while (newCache.Put(type, item) && oldCache != Interlocked.CompareExchange(ref getClonePropertiesCache, newCache, oldCache));

        properties = item;
    }

    /// <summary>
    /// Deep copy of this node as the outermost call, so the result's AutomaticUpdateEnabled follows
    /// this node's.
    /// </summary>
    [NotNull]
    public StructureNode Clone()
    {
        return Clone(true);
    }

    /// <summary>
    /// Builds a new instance of the runtime type through its parameterless constructor and copies
    /// each property from GetCloneProperties according to the kind of value. Value types are
    /// reboxed, strings are shared, ICloneable values and nested nodes are deep-cloned through
    /// CloneValue, and generic enumerables are rebuilt item by item. Any other property type throws
    /// InvalidOperationException. Nested node clones pass outermostCall as false.
    /// </summary>
    [NotNull]
    private StructureNode Clone(bool outermostCall)
    {
        var type = GetType();
        var retValue = (StructureNode)Activator.CreateInstance(type);
        retValue.BelongsToExternalDataModel = BelongsToExternalDataModel;

        ClonePropertiesItem properties;
        GetCloneProperties(out properties);

        foreach (var typeProperty in properties.Properties)
        {
            var value = typeProperty.GetValue(this, null);

            // A null source value is copied as null; a setter that rejects null with an
            // ArgumentNullException leaves the new instance's default in place.
            if (value == null)
            {
                try
                {
                    typeProperty.SetValue(retValue, null, null);
                    continue;
                }
                catch (TargetInvocationException ex)
                {
                    if (ex.InnerException is ArgumentNullException)
                    {
                        // da Nullables nicht auf Null gesetzt werden konnten (wegen Object.Equals)
                        continue;
                    }

                    throw; // Other exeptions should be rethrown
                }
            }

            var propertyType = value.GetType();

            if (propertyType.IsValueType)
            {
                // ReBox needed, otherwise enums will be broken by PropertyInfo
                // * PropertyInfo.SetValue("EnumType.Value") is possible ("EnumType").
                // * However, PropertyInfo.SetValue((EnumType)"EnumType.Value") is impossible (string -> enum type error casting).
                // * ReBox solves this.
                var cloneValue = ReBox(value);
                typeProperty.SetValue(retValue, cloneValue, null);
            }
            else if (propertyType == typeof(string))  // workaround, because string is really bad - e.g. no implementation for ICompareable
            {
                // Strings are immutable, so the clone shares the same instance.
                typeProperty.SetValue(retValue, value, null);
            }
            else if (typeof(ICloneable).IsAssignableFrom(propertyType))
            {
                #region ICloneable

                // CloneValue also covers nested StructureNodes, which are ICloneable, by calling
                // Clone(false) on them.
                typeProperty.SetValue(retValue, CloneValue(value), null);

                #endregion
            }
            else if (typeof(IEnumerable).IsAssignableFrom(propertyType))
            {
                #region Enumerables

                // Only generic enumerables are accepted here, the same rule that
                // GetDiffMergeProperties applies.
                if (!propertyType.IsGenericType)
                {
                    throw new NotSupportedException("Only generic enumerables are supported.");
                }
                
                // deep copy of enumerables
                var enumCloneValue = CloneEnumerables((IEnumerable)value);
                typeProperty.SetValue(retValue, enumCloneValue, null);

                #endregion
            }
            else
            {
                throw new InvalidOperationException(string.Format("Property {0}.{1}.{2} is not cloneable", type.Namespace, type.Name, typeProperty.Name));
            }
        }

        // The hook runs after all properties are copied and before AutomaticUpdateEnabled is
        // switched on.
        BeforeCloningFinishes(retValue);
        
        // Only the top-level clone takes AutomaticUpdateEnabled from this node; nested clones made
        // through CloneValue keep whatever a new instance starts with. If the new instance starts
        // with the flag off, switching it on last keeps the change handlers, which return early
        // while it is off, from marking the copied values as updates.
        if (outermostCall && AutomaticUpdateEnabled)
        {
            retValue.AutomaticUpdateEnabled = true;
        }
        
        return retValue;
    }

    /// <summary>
    /// A subclass or higher level object can overwrite this method to adjust things that weren't copied
    /// automatically
    /// </summary>
    /// <param name="clone"></param>
    protected virtual void BeforeCloningFinishes([NotNull] StructureNode clone)
    {
    }

    /// <summary>
    /// Rebuilds a collection with every item deep-cloned through CloneValue, keeping the items'
    /// order. An IList is recreated as its own concrete type, which must have a parameterless
    /// constructor; any other enumerable becomes an ObservableCollection of its first generic
    /// argument. A null item makes CloneValue throw ArgumentNullException.
    /// </summary>
    [NotNull]
    private static IEnumerable CloneEnumerables([NotNull] IEnumerable origEnumerable)
    {
        var origType = origEnumerable.GetType();

        IList newEnumCloneValue;

        // maybe the enumerable is already a IList (otherwise create one)
        if (origEnumerable is IList)
        {
            newEnumCloneValue = (IList)Activator.CreateInstance(origType);
        }
        else
        {
            var genericArgType = origType.GetGenericArguments()[0];
            var genericListType = typeof(ObservableCollection<>).MakeGenericType(genericArgType);
            newEnumCloneValue = (IList)Activator.CreateInstance(genericListType);
        }

        // deep copy of every item
        foreach (var cloneValue in origEnumerable)
        {
            newEnumCloneValue.Add(CloneValue(cloneValue));
        }

        return newEnumCloneValue;
    }

    /// <summary>
    /// Clones without changing any operation.
    /// </summary>
    [NotNull]
    protected static object CloneValue([NotNull] object value)
    {
        return CloneValue(value, null);
    }

    /// <summary>
    /// Dispatches on the value's kind. StructureNodes get a nested Clone(false), other ICloneable
    /// values their own Clone, boxed value types are returned as they are because unboxing copies
    /// them, and anything else throws NotImplementedException. When newOperation is given and the
    /// clone is IOperation, Add and Delete are set on the whole subtree through
    /// SetOperationRecursive, while Update and None change only the top node. Example: cloning a
    /// node with child rows as Delete marks the rows Delete as well; cloning it as Update leaves
    /// the rows' copied operations as they were.
    /// </summary>
    [NotNull]
    protected static object CloneValue([NotNull] object value, StructureOperation? newOperation)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        object cloned;

        var structureNodeValue = value as StructureNode;
        if (structureNodeValue != null)
        {
            cloned = structureNodeValue.Clone(false);
        }
        else if (value is ICloneable)
        {
            cloned = ((ICloneable)value).Clone();
        }
        else if (value is ValueType)
        {
            cloned = value;
        }
        else
        {
            throw new NotImplementedException(string.Format("Unable to clone the type '{0}'", value.GetType()));
        }

        if (newOperation != null)
        {
            var clonedOperation = cloned as IOperation;
            if (clonedOperation != null)
            {
                var op = newOperation.Value;
                if (op == StructureOperation.Add || op == StructureOperation.Delete)
                {
                    clonedOperation.SetOperationRecursive(newOperation.Value);
                }
                else
                {
                    clonedOperation.Operation = newOperation.Value;
                }
            }
        }

        return cloned;
    }

    #endregion

    #region IOperation implementation

    /// <summary>
    /// Sets the operation in this node and all items which are operation dependent recursively.
    /// </summary>
    /// <param name="newOperation"></param>
    public void SetOperationRecursive(StructureOperation newOperation)
    {
        // RecursiveHelper.EnumerateOverItem receives SetOperationHandler together with
        // newOperation as its one extra argument, and the handler reads that value back from
        // parameters[0].
        RecursiveHelper.EnumerateOverItem<IOperation>(this, SetOperationHandler, newOperation);
    }

    private static void SetOperationHandler([NotNull] IOperation op, [NotNull] params object[] parameters)
    {
        op.Operation = (StructureOperation)parameters[0];
    }

    #endregion

    #region IComparable implementation

    /// <summary>
    /// Anything that is not a StructureNode, including null, gives -1; otherwise the abstract typed
    /// CompareTo decides.
    /// </summary>
    int IComparable.CompareTo([CanBeNull] object obj)
    {
        var concreteObj = obj as StructureNode;
        if (concreteObj == null)
        {
            return -1;
        }

        return CompareTo(concreteObj);
    }

    /// <summary>
    /// An overridden class must sortable by this method.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public abstract int CompareTo([CanBeNull] StructureNode obj);

    /// <summary>
    /// Removes this node from its parent.
    /// </summary>
    /// <returns><c>true</c> if the node was removed; otherwise, <c>false</c>.</returns>
    public abstract bool Delete();

    /// <summary>
    /// Can be used to determine which node shouldn't be serialized.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    public virtual bool StripResourcesOnSerialize { get; set; }

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// Two nodes are equal only when their runtime types match exactly and the typed CompareTo
    /// returns 0, so an instance of a subclass never equals an instance of its base class.
    /// </summary>
    public virtual bool Equals([CanBeNull] StructureNode other)
    {
        if (other == null || GetType() != other.GetType())
        {
            return false;
        }

        return CompareTo(other) == 0;
    }

    #region XmlNodeEqualityComparer helper class

    private sealed partial class XmlNodeEqualityComparer : IEqualityComparer<XmlNode>, IEqualityComparer
    {
        /// <summary>
        /// The comparer has no fields, so every instance compares alike; Instance creates one on
        /// first access.
        /// </summary>
        private static XmlNodeEqualityComparer instance;

        [NotNull]
        internal static XmlNodeEqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new XmlNodeEqualityComparer();
                }

                return instance;
            }
        }

        /// <summary>
        /// Two nodes are equal when their OuterXml strings match ordinally, so differences in
        /// attribute order or whitespace count as a difference. Two nulls are equal; a single null
        /// is not.
        /// </summary>
        public bool Equals([CanBeNull] XmlNode x, [CanBeNull] XmlNode y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return string.Equals(x.OuterXml, y.OuterXml, StringComparison.Ordinal);
        }
        /// <summary>
        /// Hashes the same OuterXml string that Equals compares, so equal nodes give equal hash
        /// codes.
        /// </summary>
        public int GetHashCode([NotNull] XmlNode obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return obj.OuterXml.GetHashCode();
        }
        /// <summary>
        /// Non-generic form, the one reached through the IEqualityComparer handed to the hash sets
        /// in DiffEnumerables and MergeEnumerables. Identical references and two nulls are equal
        /// before any type check; otherwise a non-XmlNode argument throws ArgumentException.
        /// </summary>
        bool IEqualityComparer.Equals([CanBeNull] object xObj, [CanBeNull] object yObj)
        {
            if (ReferenceEquals(xObj, yObj))
            {
                return true;
            }

            if (xObj == null || yObj == null)
            {
                return false;
            }

            var x = xObj as XmlNode;
            var y = yObj as XmlNode;
            if (x == null)
            {
                throw new ArgumentException("Only XmlNode instances are comparable", "xObj");
            }

            if (y == null)
            {
                throw new ArgumentException("Only XmlNode instances are comparable", "yObj");
            }

            return Equals(x, y);
        }
        int IEqualityComparer.GetHashCode([NotNull] object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (obj is XmlNode)
            {
                return GetHashCode((XmlNode)obj);                
            }

            throw new ArgumentException("Only XmlNode instances are accepted", "obj");
        }
    }

    #endregion

    /// <summary>
    /// Value comparison used by Diff, DiffEnumerables, MergeWith and MergeEnumerables. Inside this
    /// class, a two-argument call to Equals binds to this overload rather than to the static
    /// object.Equals. XmlNodes compare by OuterXml, floats and doubles within an absolute tolerance
    /// of 1e-5, and everything else with object.Equals.
    /// </summary>
    protected virtual bool Equals(
        [CanBeNull] object objA, 
        [CanBeNull] object objB)
    {
        if (objA is XmlNode && objB is XmlNode)
        {
            return XmlNodeEqualityComparer.Instance.Equals((XmlNode)objA, (XmlNode)objB);
        }

        if (objA is float && objB is float)
        {
            var floatA = (float)objA;
            var floatB = (float)objB;
            
            // NaN equals only NaN, because float.Equals, unlike ==, treats two NaNs as equal.
            if (float.IsNaN(floatA) || float.IsNaN(floatB))
            {
                return floatA.Equals(floatB);
            }
            
            // Example: 1.000001f and 1.000008f differ by 7e-6 and count as equal, while 1.0f and
            // 1.0001f differ by 1e-4 and do not. The tolerance is absolute, so 1e-6 and 5e-6 also
            // count as equal.
            return Math.Abs(floatA - floatB) < 1e-05f;
        }

        if (objA is double && objB is double)
        {
            var doubleA = (double)objA;
            var doubleB = (double)objB;
            
            if (double.IsNaN(doubleA) || double.IsNaN(doubleB))
            {
                return doubleA.Equals(doubleB);
            }
            
            return Math.Abs(doubleA - doubleB) < 1e-05;
        }

        // A float compared with a double ends up here and is unequal, because boxed values of
        // different types never match.
        return object.Equals(objA, objB);
    }

    /// <summary>
    /// Forwards to the virtual typed Equals; a null or a non-StructureNode is never equal.
    /// </summary>
    public override bool Equals([CanBeNull] object obj)
    {
        var other = obj as StructureNode;
        if (other == null)
        {
            return false;
        }

        return Equals(other);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    #endregion

    #region Sorting

    /// <summary>
    /// Sorts the properties which are operation specific. If a property stores items, they are sorted, too.
    /// </summary>
    public virtual void SortChildren()
    {
        // Sorts each readable, writable property of the ObservableCollection<> generic type that
        // is not marked DiffIgnore, then recurses into its StructureNode items, so the whole tree
        // ends up ordered. The collection's Sort method is found by name and called without
        // arguments, and null or empty collections are skipped.
        var observableCollectionType = typeof(ObservableCollection<>);
        var props = GetType().GetProperties();
        foreach (var prop in props)
        {
            if (!prop.CanWrite || 
                !prop.CanRead ||
                prop.IsDefinedCached(typeof(DiffIgnoreAttribute), false) ||
                !prop.PropertyType.IsGenericType ||
                prop.PropertyType.GetGenericTypeDefinition() != observableCollectionType)
            {
                continue;
            }

            var list = (IList)prop.GetValue(this, null);
            if (list == null || list.Count == 0)
            {
                continue;
            }
            
            var sortMethodInfo = prop.PropertyType.GetMethod("Sort");
            sortMethodInfo.Invoke(list, null);
            
            foreach (var item in list)
            {
                var node = item as StructureNode;
                if (node == null)
                {
                    continue;
                }

                // Each collection is sorted before its items are descended into; items that are
                // not nodes are sorted but not descended into.
                node.SortChildren();
            }
        }
    }

    #endregion

    /// <summary>
    /// Default false. DiffEnumerables keeps an unchanged matched child that returns true, cloned
    /// with operation None, and it does not write a collection diff whose every entry is an IDiff
    /// returning true.
    /// </summary>
    [XmlIgnore]
    [DiffIgnore]
    [Browsable(false)]
    public virtual bool AlwaysIncludeInDiffOutput
    {
        get { return false; }
    }

    /// <summary>
    /// Non-generic entry point; it rejects anything but a StructureNode before forwarding to the
    /// typed Diff.
    /// </summary>
    [DelegationMethod]
    [CanBeNull]
    public IDiff Diff([NotNull] IDiff other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        var structureNodeOther = other as StructureNode;
        if (structureNodeOther == null)
        {
            throw new ArgumentException("Diff works only with another StructureNode instance.", "other");
        }

        return Diff(structureNodeOther);
    }

    /// <summary>
    /// Compares this node, the earlier state, with other, the later one, and returns a new node of
    /// the same type that holds only what changed, or null when nothing did. Operation-specific
    /// children are added, deleted or diffed recursively, collections go through DiffEnumerables,
    /// and changed simple values are copied from other. Unchanged simple values and plain
    /// collections are copied in only once some difference has produced a diff, and every primary
    /// key is then filled in so that a merge can locate the target.
    /// </summary>
    [DelegationMethod]
    [CanBeNull]
    public virtual StructureNode Diff([NotNull] StructureNode other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        DiffMergePropertiesItem properties;
        // Classified against IDiff, so properties whose type implements IDiff are diffed
        // recursively.
        GetDiffMergeProperties<IDiff>(ref getDiffPropertiesCache, out properties);

        StructureNode diff = null;
        foreach (var typeProperty in properties.OperationSpecificProperties)
        {
            var thisVal = (IDiff)typeProperty.GetValue(this, null);
            var otherVal = (IDiff)typeProperty.GetValue(other, null);
            if (thisVal == null && otherVal == null)
            {
                continue;
            }

            IDiff diffVal;
            StructureOperation? modificationOperation = null;

            // A child present only in other becomes a clone of other's child marked Add. A child
            // present only here becomes a clone of this child marked Delete, applied to its whole
            // subtree.
            if (thisVal == null)
            {
                diffVal = (IDiff)CloneValue(otherVal);
                modificationOperation = StructureOperation.Add;
            }
            else if (otherVal == null)
            {
                diffVal = (IDiff)CloneValue(thisVal);
                modificationOperation = StructureOperation.Delete;
            }
            else
            {
                // When both children exist, the child computes its own diff, which is null if it
                // has not changed.
                diffVal = thisVal.Diff(otherVal);
            }

            if (diffVal == null)
            {
                continue;
            }

            SetPropertyOfDiff(typeProperty, diffVal, ref diff, modificationOperation);
        }

        // operation independent properties
        var enumerableServices = new List<KeyValuePair<PropertyInfo, IEnumerable>>();
        // Plain collections, whose items are neither IOperation nor XmlNode, come back through
        // enumerableWithoutIOperationItems and are held until it is known whether a diff exists.
        foreach (var typeProperty in properties.EnumerableProperties)
        {
            IEnumerable enumerableWithoutIOperationItems;
            DiffEnumerables(typeProperty, other, ref diff, out enumerableWithoutIOperationItems);
            if (enumerableWithoutIOperationItems != null)
            {
                enumerableServices.Add(new KeyValuePair<PropertyInfo, IEnumerable>(typeProperty, enumerableWithoutIOperationItems));
            }
        }
        var simpleServices = new List<KeyValuePair<PropertyInfo, object>>();
        // Simple values: value types, strings and any property type that no other list claimed.
        foreach (var typeProperty in properties.UndefinedProperties)
        {
            // undefined properties
            var thisVal = typeProperty.GetValue(this, null);
            var otherVal = typeProperty.GetValue(other, null);
            if (thisVal == null && otherVal == null)
            {
                continue;
            }

            // Uses this class's tolerant Equals overload. Equal non-key values of value type,
            // string or Version, and object-typed values whose runtime types match and are a value
            // type or string, are kept as context to copy into a diff if one exists. Keys are
            // skipped here because the final loop sets them.
            if (Equals(thisVal, otherVal))
            {
                // add only unchanged primary keys (to be able to identify renamed items in a later merge)
                if (!properties.PrimaryKeyProperties.Contains(typeProperty))
                {
                    if (typeProperty.PropertyType.IsValueType ||
                        typeProperty.PropertyType == typeof(string) ||
                        typeProperty.PropertyType == typeof(Version))
                    {
                        // we have just the same type, piece o' cake
                        simpleServices.Add(new KeyValuePair<PropertyInfo, object>(typeProperty, thisVal));
                    }
                    else if (typeProperty.PropertyType == typeof(object))
                    {
                        // the property is not strongly typed, so check the same types here.
                        var thisValType = thisVal.GetType();
                        var otherValType = otherVal.GetType();
                        if (thisValType == otherValType && (thisValType.IsValueType || thisValType == typeof(string)))
                        {
                            simpleServices.Add(new KeyValuePair<PropertyInfo, object>(typeProperty, thisVal));
                        }
                    }
                }

                continue;
            }
            
            object diffVal;
            // A value that is new in other is cloned as Add and a changed value as Update. A value
            // removed in other gives null, which SetPropertyOfDiff does not assign, so the diff's
            // property keeps the new instance's default. Operations only affect IOperation values;
            // strings and value types carry none.
            if (thisVal == null)
            {
                diffVal = CloneValue(otherVal, StructureOperation.Add);
            }
            else if (otherVal != null)
            {
                diffVal = CloneValue(otherVal, StructureOperation.Update);
            }
            else
            {
                diffVal = null;
            }
            
            StructureOperation? modificationOperation = null;
            // A changed plain value marks the diff node itself Update, unless the diff already
            // carries Add, Update or Delete.
            if (!(diffVal is IOperation) && (diff == null || diff.Operation == StructureOperation.None))
            {
                modificationOperation = StructureOperation.Update;
            }

            SetPropertyOfDiff(typeProperty, diffVal, ref diff, modificationOperation);

            // A changed primary key is a rename: the diff holds other's new key in the property
            // and this node's old key in OldIdentification. Example: key A here and B in other
            // gives a diff with key B and OldIdentification A.
            if (diff is IRenamable && 
                properties.PrimaryKeyProperties.Contains(typeProperty))
            {
                var renamableDiffVal = (IRenamable)diff;
                renamableDiffVal.OldIdentification = thisVal;
            }
        }

        // If other is marked Delete and this node is not, the result is a diff marked Delete, even
        // when no property differed.
        if (Operation != other.Operation && other.Operation == StructureOperation.Delete)
        {
            if (diff == null)
            {
                diff = CreateNewDiffInstance();
            }
            diff.Operation = StructureOperation.Delete;
        }

        if (diff != null)
        {
            // This loop walks simpleServices and the next one walks enumerableServices. Both copy
            // unchanged context only into an existing diff, so an unchanged node still yields
            // null.
            foreach (var enumerableService in simpleServices)
            {
                if (enumerableService.Value == null)
                {
                    continue;
                }

                SetPropertyOfDiff(enumerableService.Key, CloneValue(enumerableService.Value), ref diff, null);
            }
            foreach (var simpleService in enumerableServices)
            {
                if (simpleService.Value == null)
                {
                    continue;
                }

                SetPropertyOfDiff(simpleService.Key, CloneEnumerables(simpleService.Value), ref diff, null);
            }

            // if there is a diff, all primary key properties must be set to let MergeWith work correctly
            foreach (var primaryKeyProperty in properties.PrimaryKeyProperties)
            {
                // On a renamable diff, a key already set by the rename above is kept; otherwise
                // this node's key is cloned in with operation None.
                if (diff is IRenamable)
                {
                    var diffValue = primaryKeyProperty.GetValue(diff, null);
                    if (diffValue != null)
                    {
                        // property is already set, it's a rename operation
                        continue;
                    }
                }

                var thisValue = primaryKeyProperty.GetValue(this, null);
                if (thisValue != null)
                {
                    SetPropertyOfDiff(primaryKeyProperty, CloneValue(thisValue, StructureOperation.None), ref diff, null);
                }
            }
        }

        return diff;
    }

    /// <summary>
    /// Diffs one generic collection property of this node and other, and writes the result into
    /// diff, creating it if needed. Items are matched through a hash set of other's items built
    /// with GetDiffEqualityComparer, or else through a renamed item's old identification, and each
    /// item of this collection is examined on its own task. Matched items are diffed or compared,
    /// unmatched ones become Delete clones, and other's leftover items are added with their own
    /// operation. Collections whose items carry no operation are instead copied whole from other.
    /// </summary>
    protected virtual void DiffEnumerables(
        [NotNull] PropertyInfo propertyInfo, 
        [NotNull] StructureNode other, 
        [CanBeNull] ref StructureNode diff, 
        [CanBeNull] out IEnumerable enumerableWithoutIOperationItems)
    {
        // The first generic argument is the item type; IDiff items can be diffed and can also
        // carry an operation.
        var itemType = propertyInfo.PropertyType.GetGenericArguments()[0];
        var isDiffable = typeof(IDiff).IsAssignableFrom(itemType);
        var isOperation = isDiffable;
        var containsUnknownXmlNodes = false;
        var thisVal = (IEnumerable)propertyInfo.GetValue(this, null);
        var otherVal = (IEnumerable)propertyInfo.GetValue(other, null);

        enumerableWithoutIOperationItems = null;

        if (!isDiffable)
        {
            // isOperation is always false at this moment
            isOperation = typeof(IOperation).IsAssignableFrom(itemType);
            containsUnknownXmlNodes = typeof(XmlNode).IsAssignableFrom(itemType);
            // Items that carry no operation and are not XmlNodes cannot be marked one by one, so
            // the caller receives other's whole collection to copy into the diff.
            if (!isOperation && !containsUnknownXmlNodes)
            {
                enumerableWithoutIOperationItems = otherVal;
            }
        }

        IList enumerableDiff;
        // A property typed as the framework's ObservableCollection<T> takes this part's collection, which its setter casts to.
        if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType)
            && propertyInfo.PropertyType.GetGenericTypeDefinition() != typeof(System.Collections.ObjectModel.ObservableCollection<>))
        {
            enumerableDiff = (IList)Activator.CreateInstance(propertyInfo.PropertyType);
        }
        else
        {
            // Every other case, including enumerables that are not IList, gets an
            // ObservableCollection of the item type.
            var listType = typeof(ObservableCollection<>).MakeGenericType(itemType);
            enumerableDiff = (IList)Activator.CreateInstance(listType);
        }

        // add->delete changes will create empty lists
        if ((thisVal == null || !thisVal.Any()) &&
            (otherVal == null || !otherVal.Any()))
        {
            // When both sides are null or empty nothing is recorded, although
            // enumerableWithoutIOperationItems may already hold other's empty collection.
            return;
        }

        // A collection that exists only in other: every item is cloned as Add, recursively for
        // node items.
        if (thisVal == null)
        {
            foreach (var value in otherVal)
            {
                var otherValue = CloneValue(value, StructureOperation.Add);
                enumerableDiff.Add(otherValue);
            }
        }
        else if (otherVal == null)
        {
            // for delete statements, only the PK is required
            if (isDiffable)
            {
                // A collection that exists only here: diffable items become Delete clones. For
                // other item kinds the call below only makes sure a diff exists, and its property
                // keeps the new instance's default.
                foreach (var value in thisVal)
                {
                    var thisValue = CloneValue(value, StructureOperation.Delete);
                    enumerableDiff.Add(thisValue);
                }
            }
            else
            {
                // remove parent enumerable (or mark it for deletion)
                // xml serializer needs <{part} />, so a empty list can't be used -> "set to null"
                SetPropertyOfDiff(propertyInfo, null, ref diff, null);
            }
        }
        else
        {
            #region Same type, check values

            var thisValues = thisVal;
            // A false result from Put is logged as a duplicate item.
            var otherValues = new HashSet(GetDiffEqualityComparer(itemType));
            // Maps the old identification of each renamed item in other to that item, so this side
            // can still find it by its current identification.
            var otherRenamedValues = new HashMap<object, object>();

            foreach (var value in otherVal)
            {
                if (!otherValues.Put(value))
                {
                    logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", value);
                }

                var otherRenamableVal = value as IRenamable;
                if (otherRenamableVal != null &&
                    otherRenamableVal.OldIdentification != null &&
                    !otherRenamedValues.Put(otherRenamableVal.OldIdentification, otherRenamableVal))
                {
                    logger.Value.ErrorFormat("The renamed item {0} is found multiple times in the version.", otherRenamableVal.OldIdentification);
                }
            }

            var incompatibleIOperationItems = false;

            // One task per item of this collection; the results are read back in the same order
            // once every task has finished.
            var tasks = new List<Task<object>>();

            // The read/write lock guards otherValues, which the tasks read and shrink
            // concurrently. The renamed map has its own monitor lock because GetAndRemove changes
            // it even during a lookup.
            using (var otherValuesLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion))
            {
                foreach (var value in thisValues)
                {
                    // Once a task flags an incompatible item, no further tasks are started, and
                    // tasks already queued return null at once.
                    if (incompatibleIOperationItems)
                    {
                        break;
                    }

                    tasks.Add(Task<object>.Factory.StartNew(thisValue =>
                    {
                        if (incompatibleIOperationItems)
                        {
                            return null;
                        }

                        var thisRenamableVal = thisValue as IRenamable;
                        object theOtherValue = null;

                        try
                        {
                            otherValuesLock.EnterReadLock();

                            // Lookup by equality first; for a renamed item, lookup by its current
                            // identification in other's map of old identifications, and a match
                            // found there is removed from the map so it is paired only once.
                            if (otherValues.Contains(thisValue))
                            {
                                theOtherValue = otherValues.Get(thisValue);
                            }
                            else if (thisRenamableVal != null && thisRenamableVal.CurrentIdentification != null)
                            {
                                lock (otherRenamedValues)
                                {
                                    otherRenamedValues.GetAndRemove(thisRenamableVal.CurrentIdentification, out theOtherValue);
                                }
                            }
                        }
                        finally
                        {
                            otherValuesLock.ExitReadLock();
                        }

                        if (theOtherValue != null)
                        {
                            // ensure that no object will be recognized a second time as "unchanged".
                            try
                            {
                                otherValuesLock.EnterWriteLock();

                                // Matched items leave otherValues, so whatever remains after all
                                // tasks have run is new in other.
                                otherValues.Remove(theOtherValue);
                            }
                            finally
                            {
                                otherValuesLock.ExitWriteLock();
                            }

                            if (isDiffable)
                            {
                                // parent object is not move-needed yet, so we don't need to detach -> faster
                                var diffableValue = (IDiff)thisValue;
                                var diffableOtherValue = (IDiff)theOtherValue;
                                // Nested diff of the matched pair. A null result means the child
                                // is unchanged and it is left out, unless either side asks for it
                                // through AlwaysIncludeInDiffOutput.
                                IDiff diffValue = diffableValue.Diff(diffableOtherValue);

                                // If the method only returns null, there would be a forever-xml-diff.
                                if (diffValue != null)
                                {
                                    return diffValue;
                                }

                                if (diffableValue.AlwaysIncludeInDiffOutput || diffableOtherValue.AlwaysIncludeInDiffOutput)
                                {
                                    return CloneValue(thisValue, StructureOperation.None);
                                }
                            }
                            else if (!Equals(thisValue, theOtherValue))
                            {
                                // A non-diffable item that differs is replaced by a clone of
                                // other's item marked Update; an equal one adds nothing.
                                var copyUpdate = CloneValue(theOtherValue, StructureOperation.Update);
                                return copyUpdate;
                            }
                        }
                        else
                        {
                            // remove
                            if (!isOperation)
                            {
                                // other objects not iteratable: full copy
                                if (containsUnknownXmlNodes)
                                {
                                    // Unmatched XmlNode items are dropped from the diff.
                                    return null;
                                }

                                // An unmatched item of a kind without an operation cannot be
                                // expressed as a delete. This flag, like any leftover in other,
                                // leads to the whole collection being copied from other when other
                                // has items without a match.
                                incompatibleIOperationItems = true;

                                return null;
                            }

                            var thisOperation = thisValue as IOperation;
                            // An unmatched item becomes a Delete clone of its whole subtree,
                            // unless it is already marked Delete.
                            if (thisOperation == null || thisOperation.Operation != StructureOperation.Delete)
                            {
                                var copyDelete = CloneValue(thisValue, StructureOperation.Delete);
                                return copyDelete;
                            }
                        }

                        return null;
                    }, value));
                }

                var waitingTasks = tasks.ToArray();
                // Every task has to finish inside the using block, because the tasks use the lock
                // that leaving the block disposes.
                Task.WaitAll(waitingTasks);
            }

            // Null results mean no change and are skipped; the order follows this collection.
            foreach (var task in tasks)
            {
                var thisValue = task.Result;
                if (thisValue != null)
                {
                    enumerableDiff.Add(thisValue);
                }
            }

            // list contains items, which were not in the list before
            if (otherValues.Count > 0)
            {
                // Leftover items that cannot carry an operation force a full copy of other's
                // collection, which discards the item-level results.
                if (incompatibleIOperationItems || !isOperation)
                {
                    enumerableDiff.Clear();
                    foreach (var value in otherVal)
                    {
                        var otherValue = CloneValue(value);
                        enumerableDiff.Add(otherValue);
                    }
                }
                else
                {
                    // deleted items will be collected in an extra enumerable => add with this state
                    // operation can not be evaluated (operation specific item is removed, but has to be
                    // added again in this list)
                    foreach (IOperation otherValue0 in otherValues)
                    {
                        // Other's new items are cloned with their own operation, applied
                        // recursively when it is Add or Delete.
                        var otherValue = CloneValue(otherValue0, otherValue0.Operation);
                        enumerableDiff.Add(otherValue);
                    }
                }
            }

            #endregion
        }

        // The collection is written into the diff only if at least one entry is not an IDiff or
        // does not report AlwaysIncludeInDiffOutput. Example: if every entry is an IDiff reporting
        // true, the property is not set and this collection creates no diff.
        if (enumerableDiff.Count > 0)
        {
            var enumAlwaysIncludeInDiffOutput = false;
            foreach (var enumItem in enumerableDiff)
            {
                var diffItem = enumItem as IDiff;
                if (diffItem == null || !diffItem.AlwaysIncludeInDiffOutput)
                {
                    enumAlwaysIncludeInDiffOutput = true;
                    break;
                }
            }

            if (enumAlwaysIncludeInDiffOutput)
            {
                // collection, but not transparent
                StructureOperation? modificationOperation = null;
                // For collections without per-item operations, the change is marked Update through
                // SetPropertyOfDiff, unless the diff is already a Delete.
                if (!isOperation)
                {
                    if (diff == null || diff.Operation != StructureOperation.Delete)
                    {
                        modificationOperation = StructureOperation.Update;
                    }
                }

                SetPropertyOfDiff(propertyInfo, enumerableDiff, ref diff, modificationOperation);
            }
        }
    }

    /// <summary>
    /// Empty node of the runtime type to serve as a diff. The constructor's Add default is reset to
    /// None so the diff starts out as no change; because Operation is set without notification, the
    /// attached handlers do not run.
    /// </summary>
    [NotNull]
    protected StructureNode CreateNewDiffInstance()
    {
        var retValue = (StructureNode)Activator.CreateInstance(GetType());
        retValue.Operation = StructureOperation.None;
        return retValue;
    }

    /// <summary>
    /// Creates diff on first use, assigns the value to the property when it is not null, and
    /// applies newOperation to the value if it is IOperation, otherwise to diff itself. Example: a
    /// child node value receives Add itself, while a string value puts the operation on diff. A
    /// null value assigns nothing, so any operation goes to diff.
    /// </summary>
    private void SetPropertyOfDiff([NotNull] PropertyInfo property, [CanBeNull] object value, [CanBeNull]ref StructureNode diff, StructureOperation? newOperation)
    {
        if (diff == null)
        {
            diff = CreateNewDiffInstance();
        }

        if (value != null)
        {
            property.SetValue(diff, value, null);
        }

        if (newOperation == null)
        {
            return;
        }

        var retVal = value as IOperation ?? diff;
        retVal.Operation = newOperation.Value;
    }

    #region IMerge implementation

    /// <summary>
    /// Non-generic entry point; it rejects anything but a StructureNode.
    /// </summary>
    public bool MergeWith(IMerge other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        var structureNodeOther = other as StructureNode;
        if (structureNodeOther == null)
        {
            throw new ArgumentException("MergeWith works only with the same type.", "other");
        }

        return MergeWith(structureNodeOther);
    }

    /// <summary>
    /// Tries to find all differences and updates the current object by these informations.
    /// </summary>
    public virtual bool MergeWith([NotNull] StructureNode other)
    {
        if (other == null)
        {
            throw new ArgumentNullException("other");
        }

        // Applies other, usually a diff, to this node in place and returns true when anything here
        // changed. It uses the IMerge classification, which is cached separately from the one Diff
        // uses.
        DiffMergePropertiesItem properties;
        GetDiffMergeProperties<IMerge>(ref getMergePropertiesCache, out properties);

        // structurenodes
        var retVal = false;
        foreach (var typeProperty in properties.OperationSpecificProperties)
        {
            var thisVal = (IMerge)typeProperty.GetValue(this, null);
            var otherVal = (IMerge)typeProperty.GetValue(other, null);
            if (thisVal == null && otherVal == null)
            {
                continue;
            }

            // A child present only in other is cloned in as Add; a child present only here is kept
            // unchanged.
            if (thisVal == null)
            {
                var copyValue = (IMerge)CloneValue(otherVal, StructureOperation.Add);
                typeProperty.SetValue(this, copyValue, null);
                retVal = true;
            }
            else if (otherVal != null)
            {
                retVal |= thisVal.MergeWith(otherVal);
            }
        }

        // enumerable
        foreach (var typeProperty in properties.EnumerableProperties)
        {
            // Each collection is merged by MergeEnumerables, and any change it reports is ORed
            // into the result.
            retVal |= MergeEnumerables(typeProperty, other);
        }

        // simple properties
        foreach (var typeProperty in properties.UndefinedProperties)
        {
            var simpleThisVal = this as IRenamable;
            var thisVal = typeProperty.GetValue(this, null);
            var otherVal = typeProperty.GetValue(other, null);
            // Equal values leave the property alone. For an unchanged primary key of a renamable
            // node, a pending OldIdentification is moved into IdentificationHistory, unless it is
            // already the last entry, and then cleared; this closes a rename once both sides agree
            // on the key.
            if (Equals(thisVal, otherVal))
            {
                if (simpleThisVal != null &&
                    properties.PrimaryKeyProperties.Contains(typeProperty))
                {
                    if (simpleThisVal.OldIdentification == null)
                    {
                        // no renaming
                        continue;
                    }

                    if (simpleThisVal.IdentificationHistory.Count == 0 ||
                        !Equals(
                            simpleThisVal.IdentificationHistory[simpleThisVal.IdentificationHistory.Count - 1],
                            simpleThisVal.OldIdentification))
                    {
                        simpleThisVal.IdentificationHistory.Add(simpleThisVal.OldIdentification);
                    }
                    simpleThisVal.OldIdentification = null;
                }

                continue;
            }

            var otherResourceElement = otherVal as ResourceElement;
            // When other's value is a ResourceElement whose ContainsText is false, this node's
            // value is kept.
            if (otherResourceElement != null && !otherResourceElement.ContainsText)
            {
                continue;
            }

            object newHistoryEntry = null;
            if (simpleThisVal != null &&
                properties.PrimaryKeyProperties.Contains(typeProperty))
            {
                newHistoryEntry = simpleThisVal.OldIdentification;
            }

            // Other's value is cloned as Update and replaces this one; a null in other clears the
            // property here.
            var mergeValue = otherVal != null ? CloneValue(otherVal, StructureOperation.Update) : null;
            typeProperty.SetValue(this, mergeValue, null);

            // A changed plain value turns an unchanged node into Update; Add and Delete stay as
            // they are.
            if (!(mergeValue is IOperation) &&
                Operation == StructureOperation.None)
            {
                Operation = StructureOperation.Update;
            }

            // A changed key records the rename: the previous OldIdentification, if any, goes into
            // the history, and the key just replaced becomes OldIdentification. Example: key A
            // with OldIdentification X, merged with key B, leaves key B, OldIdentification A, and
            // X appended to the history.
            if (simpleThisVal != null &&
                properties.PrimaryKeyProperties.Contains(typeProperty))
            {
                if (newHistoryEntry != null)
                {
                    simpleThisVal.IdentificationHistory.Add(newHistoryEntry);
                }

                simpleThisVal.OldIdentification = thisVal;
            }

            retVal = true;
        }

        // If other is marked Delete and this node is not, this node becomes Delete.
        if (Operation != other.Operation &&
            other.Operation == StructureOperation.Delete)
        {
            Operation = StructureOperation.Delete;
            retVal = true;
        }

        return retVal;
    }


    /// <summary>
    /// Merges one generic collection property of other into this node's and writes the rebuilt list
    /// back when it is not empty. Matching works as in DiffEnumerables, but matched mergeable items
    /// are merged in place and kept, unmatched items on this side are kept rather than deleted, and
    /// other's leftover items are appended as clones. The list becomes a full copy of other's when
    /// an unmatched item here is neither IOperation nor XmlNode, or when other has unmatched items
    /// that carry no operation.
    /// </summary>
    protected virtual bool MergeEnumerables(
        [NotNull] PropertyInfo propertyInfo,
        [NotNull] StructureNode other)
    {
        // A node marked Delete takes no collection changes.
        if (Operation == StructureOperation.Delete)
        {
            return false;
        }

        var itemType = propertyInfo.PropertyType.GetGenericArguments()[0];
        var isMergeable = typeof(IMerge).IsAssignableFrom(itemType);
        var isOperation = isMergeable;
        var containsUnknownXmlNodes = false;
        if (!isMergeable)
        {
            // isOperation is always false at this moment
            isOperation = typeof(IOperation).IsAssignableFrom(itemType);
            containsUnknownXmlNodes = typeof(XmlNode).IsAssignableFrom(itemType);
        }

        var thisVal = (IEnumerable) propertyInfo.GetValue(this, null);
        var otherVal = (IEnumerable) propertyInfo.GetValue(other, null);

        IList enumerableMerge;
        if (typeof (IList).IsAssignableFrom(propertyInfo.PropertyType))
        {
            // The list keeps its own concrete type, as in a clone: a collection property declared with the
            // framework's type (FeatureClassNode.Attributes) holds this part's collection and its setter takes only that.
            enumerableMerge = (IList) Activator.CreateInstance((thisVal ?? otherVal)?.GetType() ?? propertyInfo.PropertyType);
        }
        else
        {
            // Enumerables that are not IList are rebuilt as an ObservableCollection of the item
            // type.
            var listType = typeof (ObservableCollection<>).MakeGenericType(itemType);
            enumerableMerge = (IList) Activator.CreateInstance(listType);
        }

        var retVal = false;

        // add->delete changes will create empty lists
        if ((thisVal != null && thisVal.Any()) ||
            (otherVal != null && otherVal.Any()))
        {
            if (thisVal == null)
            {
                // No list here, so other's items are cloned in as Add.
                foreach (var value in otherVal)
                {
                    enumerableMerge.Add(CloneValue(value, StructureOperation.Add));
                }
                retVal = true;
            }
            else if (otherVal == null)
            {
                // No list in other, so this node's items are kept as the same instances.
                foreach (var value in thisVal)
                {
                    enumerableMerge.Add(value);
                }
            }
            else
            {
                #region Same type, check values

                var thisValues = thisVal;
                // The same matching structures as in DiffEnumerables, keyed by
                // GetMergeEqualityComparer.
                var otherValues = new HashSet(GetMergeEqualityComparer(itemType));
                var otherRenamedValues = new HashMap<object, object>();
                foreach (var value in otherVal)
                {
                    if (!otherValues.Put(value))
                    {
                        logger.Value.ErrorFormat("The item {0} is found multiple times in the version.", value);
                    }

                    var otherRenamableVal = value as IRenamable;
                    if (otherRenamableVal != null &&
                        otherRenamableVal.OldIdentification != null &&
                        !otherRenamedValues.Put(otherRenamableVal.OldIdentification, otherRenamableVal))
                    {
                        logger.Value.ErrorFormat("The renamed item {0} is found multiple times in the version.", otherRenamableVal.OldIdentification);
                    }
                }

                var incompatibleIOperationItems = false;

                var tasks = new List<Task<MergeEnumerableResult>>();

                using (var otherValuesLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion))
                {
                    foreach (var value in thisValues)
                    {
                        if (incompatibleIOperationItems)
                        {
                            break;
                        }

                        tasks.Add(Task<MergeEnumerableResult>.Factory.StartNew(thisValue =>
                        {
                            if (incompatibleIOperationItems)
                            {
                                return null;
                            }

                            var thisRenamableVal = thisValue as IRenamable;
                            object theOtherValue = null;

                            try
                            {
                                otherValuesLock.EnterReadLock();

                                if (otherValues.Contains(thisValue))
                                {
                                    theOtherValue = otherValues.Get(thisValue);
                                }
                                else if (thisRenamableVal != null && thisRenamableVal.CurrentIdentification != null)
                                {
                                    lock (otherRenamedValues)
                                    {
                                        otherRenamedValues.GetAndRemove(thisRenamableVal.CurrentIdentification, out theOtherValue);
                                    }
                                }
                            }
                            finally
                            {
                                otherValuesLock.ExitReadLock();
                            }

                            if (theOtherValue != null)
                            {
                                // ensure that no object will be recognized a second time as "unchanged".
                                try
                                {
                                    otherValuesLock.EnterWriteLock();

                                    otherValues.Remove(theOtherValue);
                                }
                                finally
                                {
                                    otherValuesLock.ExitWriteLock();
                                }

                                if (isMergeable)
                                {
                                    // parent object is not move-needed yet, so we don't need to detach -> faster
                                    var innerMergeResult = ((IMerge) thisValue).MergeWith((IMerge) theOtherValue);

                                    if (thisValue is IWithParent)
                                    {
                                        ((IWithParent) thisValue).Parent = null;
                                    }

                                    return new MergeEnumerableResult(thisValue, innerMergeResult);
                                }
                                else
                                {
                                    // A non-mergeable item that differs is replaced by other's
                                    // item cloned as Update; an equal one keeps this instance.
                                    if (!Equals(thisValue, theOtherValue))
                                    {
                                        return new MergeEnumerableResult(CloneValue(theOtherValue, StructureOperation.Update), true);
                                    }
                                    return new MergeEnumerableResult(thisValue, false);
                                }
                            }
                            else
                            {
                                // ignore, parent list won't be changed
                                if (!isOperation && !containsUnknownXmlNodes)
                                {
                                    // other objects not iteratable: full copy
                                    incompatibleIOperationItems = true;
                                    return null;
                                }

                                // Unmatched items that are IOperation or XmlNode stay in the list
                                // unchanged, with their Parent cleared; only other kinds set the
                                // full-copy flag above.
                                if (thisValue is IWithParent)
                                {
                                    ((IWithParent) thisValue).Parent = null;
                                }

                                return new MergeEnumerableResult(thisValue, false);
                            }
                        },value));
                    }

                    var waitingTasks = tasks.ToArray();
                    // The tasks have to finish before leaving the block that disposes their lock.
                    Task.WaitAll(waitingTasks);
                }

                // Full copy of other's collection as plain clones, when an item here had no match
                // and carries no operation, or when other has unmatched items that cannot carry
                // one.
                if (incompatibleIOperationItems ||
                    ((otherValues.Count > 0) && !isOperation))
                {
                    enumerableMerge.Clear();
                    foreach (var value in otherVal)
                    {
                        var otherValue = CloneValue(value);
                        enumerableMerge.Add(otherValue);
                    }
                    retVal = true;
                }
                else
                {
                    // Results are appended in this collection's order; a null result comes from a
                    // task that stopped early.
                    foreach (var task in tasks)
                    {
                        var mergeResult = task.Result;
                        if (mergeResult != null)
                        {
                            retVal |= mergeResult.MergeResult;
                            if (mergeResult.MergedValue != null)
                            {
                                enumerableMerge.Add(mergeResult.MergedValue);
                            }
                        }
                    }

                    // Other's unmatched items are appended as clones that keep their own
                    // operation, and each one counts as a change.
                    foreach (var otherValue0 in otherValues)
                    {
                        var otherValue = CloneValue(otherValue0);
                        enumerableMerge.Add(otherValue);
                        retVal = true;
                    }
                }

                #endregion
            }
        }

        // An empty result leaves the property as it was, so merging two empty or missing
        // collections changes nothing.
        if (enumerableMerge.Count > 0)
        {
            propertyInfo.SetValue(this, enumerableMerge, null);
        }

        return retVal;
    }

    private sealed partial class MergeEnumerableResult
    {
        internal MergeEnumerableResult([CanBeNull] object mergedValue, bool mergeResult)
        {
            MergedValue = mergedValue;
            MergeResult = mergeResult;
        }

        /// <summary>
        /// The item to place in the rebuilt list.
        /// </summary>
        [CanBeNull]
        internal object MergedValue { get; private set; }

        /// <summary>
        /// Whether merging this item changed anything.
        /// </summary>
        internal bool MergeResult { get; private set; }
    }

    #endregion

    #region Diff / Merge logic

    protected sealed partial class DiffMergePropertiesItem
    {
        public DiffMergePropertiesItem()
        {
            OperationSpecificProperties = new List<PropertyInfo>();
            EnumerableProperties = new List<PropertyInfo>();
            PrimaryKeyProperties = new List<PropertyInfo>();
            UndefinedProperties = new List<PropertyInfo>();
        }

        /// <summary>
        /// Properties whose type implements the requested interface, IDiff or IMerge; they are
        /// handled as child nodes with their own operation.
        /// </summary>
        [NotNull]
        public List<PropertyInfo> OperationSpecificProperties { get; private set; }

        /// <summary>
        /// Generic enumerable properties, diffed or merged item by item.
        /// </summary>
        [NotNull]
        public List<PropertyInfo> EnumerableProperties { get; private set; }

        /// <summary>
        /// Properties marked with PrimaryKeyPropertyAttribute; unless typed StructureOperation,
        /// each also appears in one of the other lists.
        /// </summary>
        [NotNull]
        public List<PropertyInfo> PrimaryKeyProperties { get; private set; }

        /// <summary>
        /// Value-type, string and all remaining properties, compared as whole values.
        /// </summary>
        [NotNull]
        public List<PropertyInfo> UndefinedProperties { get; private set; }
    }

    // [CanBeNull] because the cache itself doesn't store null properties
    protected virtual void GetDiffMergeProperties<TOperation>(
        [CanBeNull] ref HashMap<Type, DiffMergePropertiesItem> cache,
        [NotNull] out DiffMergePropertiesItem properties)
    {
        // Classifies the public readable and writable properties not marked DiffIgnore for Diff or
        // MergeWith, and caches the result per runtime type in the map passed by reference, so one
        // method serves both caches. The checks run in order: value types and strings are claimed
        // before the IEnumerable test, which keeps string properties out of the enumerable list,
        // and a non-generic enumerable throws NotSupportedException.
        var type = GetType();

        if (cache != null)
        {
            DiffMergePropertiesItem item;
            if (cache.TryGetValue(type, out item))
            {
                properties = item;
                return;
            }
        }

        var newProperties = new DiffMergePropertiesItem();

        var typeProperties = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
        foreach (var typeProperty in typeProperties)
        {
            if (!typeProperty.CanRead ||
                !typeProperty.CanWrite ||
                typeProperty.IsDefinedCached(typeof(DiffIgnoreAttribute), false))
            {
                continue;
            }

            // Key detection runs before the type checks, so a key property is listed here and
            // again under its type.
            if (typeProperty.IsDefinedCached(typeof(PrimaryKeyPropertyAttribute), false))
            {
                newProperties.PrimaryKeyProperties.Add(typeProperty);
            }

            var propertyType = typeProperty.PropertyType;
            // Properties of type StructureOperation are never compared or merged as values.
            if (propertyType == typeof(StructureOperation)) // OperationProperty
            {
                continue;
            }

            if (typeof(TOperation).IsAssignableFrom(propertyType))
            {
                newProperties.OperationSpecificProperties.Add(typeProperty);
                continue;
            }
            if (propertyType.IsValueType ||
                propertyType == typeof(string))
            {
                // UndefinedProperties are usually attributes
                // Example: <xs:attribute name="DestinationTag" type="xs:anyURI" use="optional" />
                newProperties.UndefinedProperties.Add(typeProperty);
                continue;
            }
            
            if (typeof(IEnumerable).IsAssignableFrom(propertyType))
            {
                if (!propertyType.IsGenericType)
                {
                    throw new NotSupportedException("Only generic enumerables are supported.");
                }

                // EnumerableProperties are usually nodes
                // Examnple: <xs:element maxOccurs="unbounded" name="Image" type="xs:anyType" />
                newProperties.EnumerableProperties.Add(typeProperty);
                continue;
            }
                
            // Anything else, such as a Version- or object-typed property, is compared as a whole
            // value.
            newProperties.UndefinedProperties.Add(typeProperty);
        }

        // The same copy-on-write publication as in GetCloneProperties, applied to whichever cache
        // was passed in.
        HashMap<Type, DiffMergePropertiesItem> newCache, oldCache;
        do
        {
            oldCache = cache;
            newCache = oldCache != null ? oldCache.Clone() : new HashMap<Type, DiffMergePropertiesItem>();
        }
        while (newCache.Put(type, newProperties) && oldCache != Interlocked.CompareExchange(ref cache, newCache, oldCache));

        properties = newProperties;
    }

    /// <summary>
    /// Returns the comparer used in the diff-process.
    /// <para/>For special cases, create a comparer and override this method.
    /// </summary>
    /// <param name="type">The type of objects that must be compared.</param>
    /// <returns>The comparer to use, or <c>null</c> for default processing.</returns>
    [CanBeNull]
    protected virtual IEqualityComparer GetDiffEqualityComparer([NotNull] Type type)
    {
        return GetDiffMergeEqualityComparer(type);
    }

    /// <summary>
    /// Returns the comparer used in the merge-process.
    /// <para/>For special cases, create a comparer and override this method.
    /// </summary>
    /// <param name="type">The type of objects that must be compared.</param>
    /// <returns>The comparer to use, or <c>null</c> for default processing.</returns>
    [CanBeNull]
    protected virtual IEqualityComparer GetMergeEqualityComparer([NotNull] Type type)
    {
        return GetDiffMergeEqualityComparer(type);
    }

    /// <summary>
    /// Default comparers: the exact type RowNode uses its own diff/merge comparer, XmlNode and its
    /// subclasses compare by OuterXml, and every other item type gets null. A subclass of RowNode
    /// does not pass the first test.
    /// </summary>
    [CanBeNull]
    private static IEqualityComparer GetDiffMergeEqualityComparer([NotNull] Type type)
    {
        if (type == typeof(RowNode))
        {
            return RowNode.DiffMergeEqualityComparer.Instance;
        }

        if (typeof(XmlNode).IsAssignableFrom(type))
        {
            return XmlNodeEqualityComparer.Instance;
        }

        return null;
    }

    #endregion
    }
}
