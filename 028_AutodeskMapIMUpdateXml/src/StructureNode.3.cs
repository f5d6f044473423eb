/*
 * Supplies reflection-driven cloning, diffing and merging for nodes of an XML update tree. It also
 * tracks each node's pending StructureOperation and any rename of its primary-key property. While
 * AutomaticUpdateEnabled is on, the constructor's PropertyChanging and PropertyChanged hooks move
 * an edited node from None to Update and record an IRenamable node's previous key;
 * renameTempValues carries that key from the changing event to the changed event. Clone, Diff and
 * MergeWith walk the runtime type's public read/write properties and handle each by type: nested
 * IDiff/IMerge values recurse, generic collections are matched item by item through a hash set
 * with a fallback map for renamed items, and simple values are compared with Equals. Diff lazily
 * builds a new node of the same type holding only the differences, while MergeWith changes this
 * node in place and reports whether anything changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml {
  [Serializable]
  public abstract partial class StructureNode : XmlUpdateNode, IDiff, IMerge, IOperation, System.ICloneable, System.IComparable {
    /// <summary>
    /// Holds the primary-key property and its old value, captured in NodeOnPropertyChanging until
    /// the matching NodeOnPropertyChanged consumes or discards it.
    /// </summary>
    [NonSerialized]
    private RenameTempValues renameTempValues;
    [NonSerialized]
    private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    ///   Initializes a new instance of the StructureNode class.
    /// </summary>
    protected StructureNode() {
      // New nodes default to Add, so a freshly built node counts as an insertion until something
      // changes its operation.
      operation = StructureOperation.Add;

      // Only IRenamable nodes need the pre-change hook, because it exists solely to capture the
      // old primary-key value for a rename.
      if (this is IRenamable) {
        PropertyChanging += NodeOnPropertyChanging;
      }

      // Every node reacts to completed changes, both to promote None to Update and to finish a
      // rename started by the pre-change hook.
      PropertyChanged += NodeOnPropertyChanged;
    }

    /// <summary>
    ///   Initializes a new instance of the StructureNode class while de-serializing.
    /// </summary>
    protected StructureNode([NotNull] SerializationInfo info, StreamingContext context)
      : base(info, context) {
      // The base constructor has already restored the stored operation; it is not reset here.
    }

    /// <summary>
    /// Runs before a property changes and remembers the current value of a primary-key property, so
    /// the changed handler can turn it into OldIdentification. For example, changing key "A" to "B"
    /// stores ("Key" property, "A") here.
    /// </summary>
    private void NodeOnPropertyChanging([NotNull] object sender, [NotNull] PropertyChangingExtendedEventArgs e) {
      if (!AutomaticUpdateEnabled) {
        return;
      }

      // Re-parenting does not count as an edit of the node's own data, so it is ignored here and
      // in NodeOnPropertyChanged.
      if (string.Equals("Parent", e.PropertyName, StringComparison.Ordinal)) {
        return;
      }

      var renamable = (IRenamable)this;

      if (renamable.OldIdentification != null) {
        // when there is an old identification, then we have a rename situation and further renamings
        // can be discarded
        renameTempValues = null;
        return;
      }

      Type runtimeType = GetType();
      // The property is looked up by the name in the event args; only public instance properties
      // qualify, so any other name ends in the error log below with nothing captured.
      PropertyInfo propertyInfo = runtimeType.GetProperty(e.PropertyName, BindingFlags.Public | BindingFlags.Instance);

      if (propertyInfo == null) {
        logger.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, runtimeType);
        return;
      }

      // Only properties marked PrimaryKeyProperty are tracked; a change to any other property
      // leaves renameTempValues untouched.
      if (propertyInfo.IsDefinedCached(typeof(PrimaryKeyPropertyAttribute), false)) {
        object oldIdentification = propertyInfo.GetValue(this, null);

        if (oldIdentification != null) {
          // Could be a rename situation, so save old value and do further actions in OnPropertieChanged
          renameTempValues = new RenameTempValues(propertyInfo, oldIdentification);
        }
        else {
          // A key that was null before is being assigned for the first time, which is not a
          // rename, so nothing is kept.
          renameTempValues = null;
        }
      }
    }

    /// <summary>
    /// Runs after a property changes: first adjusts Operation, then completes a rename captured by
    /// NodeOnPropertyChanging. With Operation None and key "A" changed to "B", Operation becomes
    /// Update and OldIdentification becomes "A".
    /// </summary>
    private void NodeOnPropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e) {
      if (!AutomaticUpdateEnabled) {
        return;
      }

      if (string.Equals("Parent", e.PropertyName, StringComparison.Ordinal)) {
        return;
      }

      // Add and Update are left as they are, so a new node edited before it is stored still reads
      // as Add.
      if (Operation == StructureOperation.None) {
        // a property has been changed without a specified operation, so Operation = Update
        Operation = StructureOperation.Update;
      }
      else if (Operation == StructureOperation.Delete) {
        // A node marked Delete must not be edited; this handler throws but does not undo the
        // change that raised the event.
        throw new InvalidOperationException("Can't update a to-be-deleted item.");
      }

      // Only a change of the same property that was captured completes the rename; change events
      // for other properties leave the capture pending.
      if (renameTempValues != null &&
          string.Equals(e.PropertyName, renameTempValues.PropertyInfo.Name, StringComparison.Ordinal)) {
        var renamable = (IRenamable)this;

        if (renamable.OldIdentification == null) {
          // if the value of renameTempValues has been unset in NodeOnPropertyChanging then a rename situation occurs
          // otherwise some kind of strange assignment occurred
          renamable.OldIdentification = renameTempValues.OldValue;
        }

        // The capture is cleared after use, so a later change of this property cannot reuse a
        // stale old value.
        renameTempValues = null;
      }
    }

    /// <summary>
    /// Follows the XmlSerializer Specified pattern: always true, so the Operation attribute is
    /// always written, and whatever the serializer assigns is ignored.
    /// </summary>
    [Obsolete("Only for XML serializer")]
    [DiffIgnore]
    [XmlIgnore]
    [Browsable(false)]
    public virtual bool OperationSpecified {
      get {
        return true;
      }
      set {
      }
    }

    /// <summary>
    /// The base setter only stores the field and raises no change notification, so setting
    /// Operation inside the change handlers does not re-enter them.
    /// </summary>
    [XmlAttribute]
    [ReadOnly(true)]
    [DiffIgnore]
    public virtual StructureOperation Operation {
      get {
        return operation;
      }
      set {
        operation = value;
      }
    }

    /// <summary>
    /// The Owner attribute is written only when it is non-empty; assignments from the serializer
    /// are ignored.
    /// </summary>
    [XmlIgnore]
    [Browsable(false)]
    [DiffIgnore]
    public virtual bool OwnerSpecified {
      get {
        return !string.IsNullOrEmpty(owner);
      }
      set {
      }
    }

    [CanBeNull]
    [XmlAttribute("Owner")]
    [ReadOnly(true)]
    public virtual string Owner {
      get {
        return owner;
      }
      set {
        ReplaceValue(ref owner, value, OWNER_ATTRIBUTE_NAME);
      }
    }

    [CanBeNull]
    [Browsable(false)]
    [XmlIgnore]
    [DiffIgnore]
    public object TopMost {
      get {
        object result = null;

        // StructureNodeCollection needs Parent, too, so IWithParent instead of StructureNode is used
        if (this is IWithParent) {
          result = ((IWithParent)this).Parent;

          // The loop stops at an ancestor that is not IWithParent, which is returned as is, or at
          // one whose Parent is null.
          while (result is IWithParent) {
            var structureNode = (IWithParent)result;

            if (structureNode.Parent == null) {
              break;
            }

            result = structureNode.Parent;
          }
        }

        return result;
      }
    }

    [CanBeNull]
    public TSearched GetTopMost<TSearched>() where TSearched : class {
      TSearched result = null;

      // StructureNodeCollection needs Parent, too, so IWithParent instead of StructureNode is used
      if (this is IWithParent) {
        object obj = ((IWithParent)this).Parent;

        while (true) {
          if (obj is TSearched) {
            result = (TSearched)obj;
          }

          if (!(obj is IWithParent)) {
            break;
          }

          var structureNode = (IWithParent)obj;

          if (structureNode.Parent == null) {
            break;
          }

          obj = structureNode.Parent;
        }
      }

      return result;
    }

    [NotNull]
    object ICloneable.Clone() {
      return Clone();
    }

    /// <summary>
    ///   Returns a copy of the inherited StructureNode object.
    /// </summary>
    [NotNull]
    public StructureNode Clone() {
      // only at the outermost call the automatic update enabled property is to be set
      return Clone(true);
    }

    [NotNull]
    private StructureNode Clone(bool outermostCall) {
      Type cloneType = GetType();
      // Activator.CreateInstance(Type) needs a public parameterless constructor on each concrete
      // subclass and throws otherwise; the new instance starts as Add, with its change handlers
      // hooked.
      var clone = (StructureNode)Activator.CreateInstance(cloneType);

      clone.BelongsToExternalDataModel = BelongsToExternalDataModel;

      PropertyInfo[] properties = cloneType.GetProperties();

      foreach (PropertyInfo propertyInfo in properties) {
        if (propertyInfo.CanWrite && propertyInfo.CanRead &&
            !propertyInfo.IsDefinedCached(typeof(XmlIgnoreAttribute), false)) {
          object value = propertyInfo.GetValue(this, null);

          if (value == null) {
            // setters rejecting null with an ArgumentNullException are skipped
            try {
              propertyInfo.SetValue(clone, null, null);
            }
            catch (TargetInvocationException ex) {
              // Any other setter failure is rethrown with its original stack.
              if (!(ex.InnerException is ArgumentNullException)) {
                throw;
              }
            }

            continue;
          }

          Type valueType = value.GetType();

          // The order of branches matters: string implements both ICloneable and IEnumerable, so
          // it is handled before them, and ICloneable is tested before IEnumerable so a cloneable
          // collection uses its own Clone.
          if (valueType.IsValueType) {
            object rebox = ReBox(value);
            propertyInfo.SetValue(clone, rebox, null);
          }
          else if (valueType == typeof(string)) {
            // Neither a IClonable nor IEnumerable, but assignable
            propertyInfo.SetValue(clone, value, null);
          }
          else if (typeof(ICloneable).IsAssignableFrom(valueType)) {
            // Nested StructureNode values go through CloneValue, which calls Clone(false) and so
            // leaves AutomaticUpdateEnabled to the outermost clone.
            propertyInfo.SetValue(clone, CloneValue(value), null);
          }
          else if (typeof(IEnumerable).IsAssignableFrom(valueType)) {
            // Only generic collections can be rebuilt, because the item type is read from the
            // first generic argument.
            if (!valueType.IsGenericType) {
              throw new NotSupportedException("Only generic enumerables are supported.");
            }

            var clonedValue = CloneEnumerables((IEnumerable)value);
            propertyInfo.SetValue(clone, clonedValue, null);
          }
          else {
            // Any other reference type cannot be copied; the message names the namespace, type and
            // property.
            throw new InvalidOperationException(string.Format("Property {0}.{1}.{2} is not cloneable", cloneType.Namespace, cloneType.Name, propertyInfo.Name));
          }
        }
      }

      // The subclass hook runs after all properties are copied and before AutomaticUpdateEnabled
      // is turned on for the clone.
      BeforeCloningFinishes(clone);

      // Only the top-level clone gets AutomaticUpdateEnabled, and only when the source has it on;
      // nested clones made with false never reach this assignment.
      if (outermostCall && AutomaticUpdateEnabled) {
        clone.AutomaticUpdateEnabled = true;
      }

      return clone;
    }

    protected virtual void BeforeCloningFinishes([NotNull] StructureNode clone) {
    }

    [NotNull]
    private static IEnumerable CloneEnumerables([NotNull] IEnumerable origEnumerable) {
      Type enumerableType = origEnumerable.GetType();
      IList cloneCollection;

      if (origEnumerable is IList) {
        cloneCollection = (IList)Activator.CreateInstance(enumerableType);
      }
      else {
        // ObservableCollection<>
        Type itemType = enumerableType.GetGenericArguments()[0];
        Type genericListType = typeof(ObservableCollection<>).MakeGenericType(itemType);
        cloneCollection = (IList)Activator.CreateInstance(genericListType);
      }

      foreach (object obj in origEnumerable) {
        // A null item reaches CloneValue, which throws ArgumentNullException.
        cloneCollection.Add(CloneValue(obj));
      }

      return cloneCollection;
    }

    /// <summary>
    ///   Returns a copy of the specified value object.
    /// </summary>
    [NotNull]
    protected static object CloneValue([NotNull] object value) {
      // Copies without touching the operation of the copy.
      return CloneValue(value, null);
    }

    /// <summary>
    ///   Returns a copy of the specified value object. If newOperation is not null it is
    ///   is set recursively to that value.
    /// </summary>
    [NotNull]
    protected static object CloneValue([NotNull] object value, StructureOperation? newOperation) {
      if (value == null) {
        throw new ArgumentNullException("value");
      }

      object result;
      var valueAsStructureNode = value as StructureNode;

      if (valueAsStructureNode != null) {
        // Private Clone(bool) instead of ICloneable's Clone(),
        // because owner automatic update is to be set only once recursively and not at any call
        result = valueAsStructureNode.Clone(false);
      }
      else if (value is ICloneable) {
        result = ((ICloneable)value).Clone();
      }
      else if (value is ValueType) {
        // A copy of a value types is created implictly
        result = value;
      }
      else {
        throw new NotImplementedException(string.Format("Unable to clone the type '{0}'", value.GetType()));
      }

      if (newOperation != null) {
        // and the operation is recursively set at once
        var operation = result as IOperation;

        if (operation != null) {
          // Add and Delete apply to the whole subtree through SetOperationRecursive, so
          // CloneValue(node, Delete) marks the node and every IOperation below it Delete. Update
          // and None change only the top object.
          switch (newOperation.Value) {
            case StructureOperation.Add:
            case StructureOperation.Delete:
              operation.SetOperationRecursive(newOperation.Value);
              break;
            default:
              operation.Operation = newOperation.Value;
              break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// A null or non-StructureNode argument yields -1, placing this node before it; otherwise the
    /// typed CompareTo decides.
    /// </summary>
    int IComparable.CompareTo([CanBeNull] object obj) {
      var other = obj as StructureNode;

      if (other == null) {
        return -1;
      }

      return CompareTo(other);
    }

    /// <summary>
    /// Requires the exact same runtime type, so a subclass instance never equals a base-class
    /// instance even when CompareTo would return 0.
    /// </summary>
    public virtual bool Equals([CanBeNull] StructureNode other) {
      if (other == null || GetType() != other.GetType()) {
        return false;
      }

      return CompareTo(other) == 0;
    }

    /// <summary>
    /// Calls to Equals(a, b) inside this class resolve to this overload. XmlNodes are compared by
    /// their OuterXml text; everything else uses object.Equals.
    /// </summary>
    protected virtual bool Equals([CanBeNull] object objA, [CanBeNull] object objB) {
      if (objA is XmlNode && objB is XmlNode) {
        return XmlNodeEqualityComparer.Instance.Equals((XmlNode)objA, (XmlNode)objB);
      }

      return object.Equals(objA, objB);
    }

    public override bool Equals([CanBeNull] object obj) {
      var other = obj as StructureNode;

      if (other == null) {
        return false;
      }

      return Equals(other);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    /// <summary>
    /// Only read/write, non-DiffIgnore properties whose declared type is a constructed
    /// ObservableCollection&lt;&gt; are handled. A non-empty collection is sorted through a
    /// reflected parameterless Sort method, and then each StructureNode item sorts its own
    /// children.
    /// </summary>
    public virtual void SortChildren() {
      var genericListDefinition = typeof(ObservableCollection<>);

      foreach (PropertyInfo propertyInfo in GetType().GetProperties()) {
        if (propertyInfo.CanWrite && propertyInfo.CanRead &&
            !propertyInfo.IsDefinedCached(typeof(DiffIgnoreAttribute), false)) {
          if (
            propertyInfo.PropertyType.IsGenericType &&
            propertyInfo.PropertyType.GetGenericTypeDefinition() == genericListDefinition) {
            var value = (IList)propertyInfo.GetValue(this, null);

            if (value != null && value.Count > 0) {
              MethodInfo sort = propertyInfo.PropertyType.GetMethod("Sort");
              sort.Invoke(value, null);

              foreach (object obj in value) {
                var nodeElement = obj as StructureNode;

                if (nodeElement != null) {
                  nodeElement.SortChildren();
                }
              }
            }
          }
        }
      }
    }

    public void SetOperationRecursive(StructureOperation newOperation) {
      // Passes newOperation to SetOperationHandler for each IOperation that RecursiveHelper visits
      // from this node.
      RecursiveHelper.EnumerateOverItem<IOperation>(this, SetOperationHandler, new object[] { newOperation });
    }

    private static void SetOperationHandler([NotNull] IOperation op, [NotNull] params object[] parameters) {
      // parameters[0] is the boxed operation supplied by SetOperationRecursive.
      op.Operation = (StructureOperation)parameters[0];
    }

    [DiffIgnore]
    [XmlIgnore]
    [Browsable(false)]
    public virtual bool AlwaysIncludeInDiffOutput {
      get {
        return false;
      }
    }

    [DelegationMethod]
    [CanBeNull]
    public IDiff Diff(IDiff other) {
      if (other == null) {
        throw new ArgumentNullException("other");
      }

      var otherNode = (object)other as StructureNode;

      if (otherNode == null) {
        throw new ArgumentException("Diff works only with another StructureNode instance.", "other");
      }

      return Diff(otherNode);
    }

    /// <summary>
    ///   Returns a typed diff instance between <c>this</c> and <c>other</c>.
    /// </summary>
    /// <exception cref="ArgumentNullException">other is null.</exception>
    [DelegationMethod]
    [CanBeNull]
    public virtual StructureNode Diff(StructureNode other) {
      if (other == null) {
        throw new ArgumentNullException("other");
      }

      // get meta information anout the properties; this helps to keep the codes simple
      var diffProperties = new List<PropertyInfo>();
      var enumerableProperties = new List<PropertyInfo>();
      var primaryKeyProperties = new List<PropertyInfo>();
      var undefinedProperties = new List<PropertyInfo>();

      // Sorts the properties into IDiff-typed, collection-typed, primary-key and simple ones;
      // primary keys also appear in one of the other lists.
      ExtractProperties<IDiff>(diffProperties, enumerableProperties, primaryKeyProperties, undefinedProperties);

      // Stays null until SetPropertyOfDiff needs a target and creates it through
      // CreateNewDiffInstance.
      StructureNode diff = null;

      // compare all diffable properties through their diff methods
      foreach (PropertyInfo diffProperty in diffProperties) {
        var value1 = (IDiff)diffProperty.GetValue(this, null);
        var value2 = (IDiff)diffProperty.GetValue(other, null);
        StructureOperation? newOperation = null;

        if (value1 != null || value2 != null) {
          IDiff newDiff;

          // A value present only on the other side is copied and marked Add, one present only on
          // this side is copied and marked Delete, and values on both sides are diffed
          // recursively; a null nested diff means they are equal and nothing is set.
          if (value1 == null) {
            newDiff = (IDiff)CloneValue(value2);
            newOperation = StructureOperation.Add;
          }
          else if (value2 == null) {
            newDiff = (IDiff)CloneValue(value1);
            newOperation = StructureOperation.Delete;
          }
          else {
            newDiff = value1.Diff(value2);
          }

          if (newDiff != null) {
            SetPropertyOfDiff(diffProperty, newDiff, ref diff, newOperation);
          }
        }
      }

      // Plain collections whose items are neither IDiff, IOperation nor XmlNode are returned whole
      // by DiffEnumerables and copied into the diff later, only if some difference exists.
      var enumerableDiffInstructions = new List<KeyValuePair<PropertyInfo, IEnumerable>>();

      // the new items are invented by their collections in diff
      foreach (PropertyInfo enumerableProperty in enumerableProperties) {
        IEnumerable newCollection;
        DiffEnumerables(enumerableProperty, other, ref diff, out newCollection);

        if (newCollection != null) {
          enumerableDiffInstructions.Add(new KeyValuePair<PropertyInfo, IEnumerable>(enumerableProperty, newCollection));
        }
      }

      var primitiveDiffInstructions = new List<KeyValuePair<PropertyInfo, object>>();

      // simple properties are just taken from the "other"
      foreach (PropertyInfo primitiveProperty in undefinedProperties) {
        object value1 = primitiveProperty.GetValue(this, null);
        object value2 = primitiveProperty.GetValue(other, null);

        if (value1 == null && value2 == null) {
          // Both are null, so no diff
          continue;
        }

        // Equal values are no change, but non-key value types, strings and Versions are kept as
        // context for the diff. An object-typed property is kept only when both runtime types
        // match and are a value type or string.
        if (Equals(value1, value2)) {
          if (!primaryKeyProperties.Contains(primitiveProperty)) {
            // no specified primary key property and only fields and strings have constraints. Normal properties can't be assumed as primary key.
            if (primitiveProperty.PropertyType.IsValueType || primitiveProperty.PropertyType == typeof(string) ||
                (primitiveProperty.PropertyType == typeof(Version))) {
              // struct has an assumed parameterless constructor
              primitiveDiffInstructions.Add(new KeyValuePair<PropertyInfo, object>(primitiveProperty, value1));
            }
            else if (primitiveProperty.PropertyType == typeof(object)) {
              Type runtimeType1 = value1.GetType();
              Type runtimeType2 = value2.GetType();

              if (runtimeType1 == runtimeType2 && (runtimeType1.IsValueType || runtimeType1 == typeof(string))) {
                primitiveDiffInstructions.Add(new KeyValuePair<PropertyInfo, object>(primitiveProperty, value1));
              }
            }
          }

          continue;
        }

        object newValue;

        // The value is copied as Add if it was null on this side and as Update if both sides
        // differ; if only the other side is null, newValue stays null and SetPropertyOfDiff leaves
        // the property on the diff at its default.
        if (value1 == null) {
          newValue = CloneValue(value2, StructureOperation.Add);
        }
        else if (value2 != null) {
          newValue = CloneValue(value2, StructureOperation.Update);
        }
        else {
          newValue = null;
        }

        StructureOperation? newOperation = null;

        // A value that is itself an IOperation carries its own operation. Otherwise the diff node
        // is marked Update, unless it already holds a non-None operation. Example: Name "A" vs "B"
        // gives a diff with Name "B" and Operation Update.
        if (!(newValue is IOperation) && (diff == null || diff.Operation == StructureOperation.None)) {
          newOperation = StructureOperation.Update;
        }

        SetPropertyOfDiff(primitiveProperty, newValue, ref diff, newOperation);

        // for onPropertyChanged event mehanism
        if (diff is IRenamable && primaryKeyProperties.Contains(primitiveProperty)) {
          var renamable = (IRenamable)diff;
          renamable.OldIdentification = value1;
        }
      }

      // Only a deletion on the other side carries over; other operation differences, such as Add
      // vs Update, do not create a diff by themselves.
      if (Operation != other.Operation) {
        if (other.Operation == StructureOperation.Delete) {
          if (diff == null) {
            diff = CreateNewDiffInstance();
          }

          diff.Operation = StructureOperation.Delete;
        }
      }

      // The saved context is added only when a difference exists, so it never creates a diff on
      // its own.
      if (diff != null) {
        // copy other instructions into the diff if there is already something/a diff exists
        foreach (KeyValuePair<PropertyInfo, object> instructionVal in primitiveDiffInstructions) {
          if (instructionVal.Value != null) {
            SetPropertyOfDiff(instructionVal.Key, CloneValue(instructionVal.Value), ref diff, null);
          }
        }
        foreach (KeyValuePair<PropertyInfo, IEnumerable> keyValuePair in enumerableDiffInstructions) {
          if (keyValuePair.Value != null) {
            SetPropertyOfDiff(keyValuePair.Key, CloneEnumerables(keyValuePair.Value), ref diff, null);
          }
        }

        // Each primary key is filled in from this side, copied as None, so the diff identifies its
        // node. This is skipped for an IRenamable diff whose key is already set by a rename.
        foreach (var primaryKeyVal in primaryKeyProperties) {
          if (diff is IRenamable) {
            object renamVal = primaryKeyVal.GetValue(diff, null);
            if (renamVal != null) {
              continue;
            }
          }
          var val = primaryKeyVal.GetValue(this, null);
          if (val != null) {
            SetPropertyOfDiff(primaryKeyVal, CloneValue(val, StructureOperation.None), ref diff, null);
          }
        }
      }

      return diff;
    }

    /// <summary>
    /// Diffs one generic collection property between this node and other. It writes the result
    /// collection into diff when needed, and hands back other's whole collection through the out
    /// parameter for plain item types.
    /// </summary>
    protected virtual void DiffEnumerables([NotNull] PropertyInfo propertyInfo, [NotNull] StructureNode other,
      [CanBeNull] ref StructureNode diff, [CanBeNull] out IEnumerable enumerableWithoutIOperationItems) {
      // The item type is the first generic argument of the declared property type.
      Type enumerableItemType = propertyInfo.PropertyType.GetGenericArguments()[0];

      // The list can only be modified if Diff is available
      var modifiableList = typeof(IDiff).IsAssignableFrom(enumerableItemType);
      var diffList = modifiableList;
      var ioperationItems = false;

      var collection1 = (IEnumerable)propertyInfo.GetValue(this, null);
      var collection2 = (IEnumerable)propertyInfo.GetValue(other, null);
      enumerableWithoutIOperationItems = null;

      // IDiff items are diffed one by one, IOperation items are compared by presence, and XmlNode
      // items use the XmlNode comparer with removals ignored. For any other item type, other's
      // whole collection is also returned through the out parameter.
      if (!modifiableList) {
        // For non-diffable types, there could be a unique instance which is better than replacing
        diffList = typeof(IOperation).IsAssignableFrom(enumerableItemType);
        ioperationItems = typeof(XmlNode).IsAssignableFrom(enumerableItemType);

        if (!diffList && !ioperationItems) {
          // and finally are the items of the other one and are assigned instead
          // for later return
          enumerableWithoutIOperationItems = collection2;
        }
      }

      IList result;

      if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType)) {
        // sometimes it's as instance created and not using the interface
        result = (IList)Activator.CreateInstance(propertyInfo.PropertyType);
      }
      else {
        // ObservableCollection<>
        Type genericListType = typeof(ObservableCollection<>).MakeGenericType(enumerableItemType);
        result = (IList)Activator.CreateInstance(genericListType);
      }

      // if nothing to compare do nothing now
      if ((collection1 == null || !collection1.Any()) && (collection2 == null || !collection2.Any())) {
        return;
      }

      // A null collection on this side makes every item of other an Add; an empty but non-null one
      // is handled by the general branch below.
      if (collection1 == null) {
        // nothing to be diffed; just copy the values
        foreach (object item2 in collection2) {
          object newItem = CloneValue(item2, StructureOperation.Add);
          result.Add(newItem);
        }
      }
      else if (collection2 == null) {
        // IDiff items missing in other become Delete copies. For other item types this call only
        // ensures a diff node exists, since a null value is never assigned.
        if (modifiableList) {
          foreach (object item1 in collection1) {
            object newItem = CloneValue(item1, StructureOperation.Delete);
            result.Add(newItem);
          }
        }
        else {
          SetPropertyOfDiff(propertyInfo, null, ref diff, null);
        }
      }
      else {
        // Indexes other's items by the type-specific comparer, and maps each renamed item's
        // OldIdentification to the item so a renamed counterpart can still be found.
        var hashSet2 = new HashSet(GetDiffEqualityComparer(enumerableItemType));
        var hashMap2 = new HashMap<object, object>();

        foreach (var item2 in collection2) {
          // A false result from Put marks a duplicate; it is only logged, and matching continues.
          if (!hashSet2.Put(item2)) {
            logger.ErrorFormat("The item {0} is found multiple times in the version.", item2);
          }

          var renamable = item2 as IRenamable;

          if (renamable != null && renamable.OldIdentification != null &&
              !hashMap2.Put(renamable.OldIdentification, renamable)) {
            logger.ErrorFormat("The renamed item {0} is found multiple times in the version.", renamable.OldIdentification);
          }
        }

        var comparePrimitivesDirect = false;

        foreach (object item1 in collection1) {
          var renamable = item1 as IRenamable;
          object item2 = null;

          // Items match first by comparer equality, then by a renamed item whose old key equals
          // this item's current key; GetAndRemove consumes the mapping, so each old key matches at
          // most once.
          if (hashSet2.Contains(item1)) {
            item2 = hashSet2.Get(item1);
          }
          else if (renamable != null && renamable.CurrentIdentification != null) {
            hashMap2.GetAndRemove(renamable.CurrentIdentification, out item2);
          }

          if (item2 != null) {
            // a more detailed comparison
            hashSet2.Remove(item2);

            if (modifiableList) {
              var xmlDiffable1 = (IDiff)item1;
              var xmlDiffable2 = (IDiff)item2;

              // Matched IDiff items are diffed recursively; an equal pair is dropped unless either
              // side has AlwaysIncludeInDiffOutput, in which case a None-marked copy is kept.
              IDiff newItem = xmlDiffable1.Diff(xmlDiffable2);

              if (newItem != null) {
                result.Add(newItem);
              }
              else if (xmlDiffable1.AlwaysIncludeInDiffOutput || xmlDiffable2.AlwaysIncludeInDiffOutput) {
                result.Add(CloneValue(item1, StructureOperation.None));
              }
            }
            else {
              // cannot be further compared
              if (!Equals(item1, item2)) {
                object newItem = CloneValue(item2, StructureOperation.Update);
                result.Add(newItem);
              }
            }
          }
          else {
            // An item found only on this side makes plain item types abandon item-wise diffing in
            // favour of a full copy of other; XmlNode items are skipped without recording a
            // removal.
            if (!diffList) {
              if (ioperationItems) {
                continue;
              }

              comparePrimitivesDirect = true;
              break;
            }

            var ioperableItem1 = item1 as IOperation;

            // Items missing in other become Delete copies, unless they are already marked Delete.
            if (ioperableItem1 == null || ioperableItem1.Operation != StructureOperation.Delete) {
              object newItem = CloneValue(item1, StructureOperation.Delete);
              result.Add(newItem);
            }
          }
        }

        // Leftover items exist only in other. Plain and XmlNode lists are then replaced by a full
        // copy of other; otherwise each leftover is added as a copy keeping its own operation.
        if (hashSet2.Count > 0 || comparePrimitivesDirect) {
          if (comparePrimitivesDirect || !diffList) {
            result.Clear();

            foreach (object item2 in collection2) {
              object newItem = CloneValue(item2);
              result.Add(newItem);
            }
          }
          else {
            foreach (IOperation rest in hashSet2) {
              object newItem = CloneValue(rest, rest.Operation);
              result.Add(newItem);
            }
          }
        }
      }

      // The result is written only if at least one item is not an IDiff with
      // AlwaysIncludeInDiffOutput set, so a collection of only always-included items does not
      // create a diff.
      if (result.Count > 0) {
        // specially for XmlMetadataCollection since the underlying ObservableCollection<T> is always be there
        var hasAlwaysIncludedInDiff = false;

        foreach (var obj in result) {
          var diffObj = obj as IDiff;

          if (diffObj == null || !diffObj.AlwaysIncludeInDiffOutput) {
            hasAlwaysIncludedInDiff = true;
            break;
          }
        }

        if (hasAlwaysIncludedInDiff) {
          StructureOperation? newOperation = null;

          // IDiff and IOperation items carry their own operations; other item types mark the diff
          // node Update, unless it is already Delete.
          if (!diffList) {
            if (diff == null || diff.Operation != StructureOperation.Delete) {
              newOperation = StructureOperation.Update;
            }
          }

          SetPropertyOfDiff(propertyInfo, result, ref diff, newOperation);
        }
      }
    }

    [NotNull]
    protected StructureNode CreateNewDiffInstance() {
      var diffs = (StructureNode)Activator.CreateInstance(GetType());
      diffs.Operation = StructureOperation.None;

      return diffs;
    }

    /// <summary>
    /// Creates the diff node on first use and assigns a non-null value; a null value leaves the
    /// property as it is. A given operation goes to the value if it is an IOperation, otherwise to
    /// the diff node.
    /// </summary>
    private void SetPropertyOfDiff([NotNull] PropertyInfo property, [CanBeNull] object value, [CanBeNull] ref StructureNode diff,
      StructureOperation? newOperation) {
      if (diff == null) {
        diff = CreateNewDiffInstance();
      }

      if (value != null) {
        property.SetValue(diff, value, null);
      }

      if (newOperation == null) {
        // Explicitly no operation change
        return;
      }

      var ioperationVal = value as IOperation ?? diff;
      ioperationVal.Operation = newOperation.Value;
    }

    /// <summary>
    ///   Merges itself with <c>other</c>. Missing structures will be replaced, the existing structures and values will be merged.
    /// </summary>
    /// <returns>true, if any change either in this instance or any of its ancestors have changed, otherwise false.</returns>
    /// <exception cref="System.ArgumentNullException">other is null.</exception>
    /// <exception cref="System.ArgumentException">MergeWith works only with the same type.</exception>
    public bool MergeWith(IMerge other) {
      if (other == null) {
        throw new ArgumentNullException("other");
      }

      var otherNode = (object)other as StructureNode;

      if (otherNode == null) {
        throw new ArgumentException("MergeWith works only with the same type.", "other");
      }

      return MergeWith(otherNode);
    }

    /// <summary>
    ///   Merges itself with <c>other</c>. Missing structures will be replaced, the existing structures and values will be merged.
    /// </summary>
    /// <returns>true, if any change either in this instance or any of its ancestors have changed, otherwise false.</returns>
    /// <exception cref="System.ArgumentNullException">other is null.</exception>
    public virtual bool MergeWith(StructureNode other) {
      if (other == null) {
        throw new ArgumentNullException("other");
      }

      // get meta information anout the properties; this helps to keep the codes simple
      var mergeProperties = new List<PropertyInfo>();
      var enumerableProperties = new List<PropertyInfo>();
      var primaryKeyProperties = new List<PropertyInfo>();
      var undefinedProperties = new List<PropertyInfo>();
      ExtractProperties<IMerge>(mergeProperties, enumerableProperties, primaryKeyProperties, undefinedProperties);

      bool hasChanged = false;

      // compare all mergeable properties through their merge methods
      foreach (PropertyInfo mergeableProperty in mergeProperties) {
        var value1 = (IMerge)mergeableProperty.GetValue(this, null);
        var value2 = (IMerge)mergeableProperty.GetValue(other, null);

        // nulls?
        if (value1 != null || value2 != null) {
          if (value1 == null) {
            // Implicit OperationStructure.Add, due to all Node types supports IOperation
            var newMerge = (IMerge)CloneValue(value2, StructureOperation.Add);
            mergeableProperty.SetValue(this, newMerge, null);
            hasChanged = true;
          }
          else if (value2 != null) {
            // copy from the "other" will be done depending on the current objects state
            hasChanged |= value1.MergeWith(value2);
          }
        }
      }

      // the new items are invented by their collections in merge
      foreach (PropertyInfo enumerableProperty in enumerableProperties) {
        hasChanged |= MergeEnumerables(enumerableProperty, other);
      }

      foreach (PropertyInfo primitiveProperty in undefinedProperties) {
        var renamable = this as IRenamable;
        object valueInstance1 = primitiveProperty.GetValue(this, null);
        object valueInstance2 = primitiveProperty.GetValue(other, null);

        // Equal primary keys settle a pending rename: OldIdentification is appended to
        // IdentificationHistory unless it is already the last entry, and is then cleared. Example:
        // history ending in "A" with OldIdentification "A" is left as is.
        if (Equals(valueInstance1, valueInstance2)) {
          if (renamable != null) {
            if (primaryKeyProperties.Contains(primitiveProperty) && renamable.OldIdentification != null) {
              if (renamable.IdentificationHistory.Count == 0 ||
                  !Equals(renamable.IdentificationHistory[renamable.IdentificationHistory.Count - 1], renamable.OldIdentification)) {
                renamable.IdentificationHistory.Add(renamable.OldIdentification);
              }

              renamable.OldIdentification = null;
            }
          }

          continue;
        }

        object oldIdentification = null;

        // The key is about to change, so the current OldIdentification is kept for the history
        // before it is replaced.
        if (renamable != null && primaryKeyProperties.Contains(primitiveProperty)) {
          // other one is newer and is about to steal the current identification
          oldIdentification = renamable.OldIdentification;
        }

        var res1 = valueInstance2 as ResourceElement;

        // A ResourceElement from other without text does not overwrite this side's value; a null
        // value from other does overwrite it.
        if (res1 == null || res1.ContainsText) {
          var newValue = valueInstance2 != null ? CloneValue(valueInstance2, StructureOperation.Update) : null;

          primitiveProperty.SetValue(this, newValue, null);

          // The node is promoted to Update only from None; Add and Delete stay as they are.
          if (!(newValue is IOperation) && Operation == StructureOperation.None) {
            Operation = StructureOperation.Update;
          }

          if (renamable != null) {
            if (primaryKeyProperties.Contains(primitiveProperty)) {
              if (oldIdentification != null) {
                renamable.IdentificationHistory.Add(oldIdentification);
              }

              // With this key "A" and other's key "B", the key becomes "B", OldIdentification
              // becomes "A", and any earlier OldIdentification moves into the history.
              renamable.OldIdentification = valueInstance1;
            }
          }

          hasChanged = true;
        }
      }

      // Only a deletion on the other side changes this node's operation.
      if (Operation != other.Operation) {
        if (other.Operation == StructureOperation.Delete) {
          Operation = StructureOperation.Delete;
          hasChanged = true;
        }
      }

      return hasChanged;
    }

    /// <summary>
    /// Rebuilds one collection property from both sides and assigns it when the result is
    /// non-empty; a node marked Delete is not touched.
    /// </summary>
    protected virtual bool MergeEnumerables([NotNull] PropertyInfo propertyInfo, [NotNull] StructureNode other) {
      if (Operation == StructureOperation.Delete) {
        // no modification of deleted collections possible
        return false;
      }

      Type enumerableItemType = propertyInfo.PropertyType.GetGenericArguments()[0];

      // The list can only be modified if Merge is available
      var mergeableList = typeof(IMerge).IsAssignableFrom(enumerableItemType);
      var mergeOperation = mergeableList;
      var unionWithRest = false;

      // IMerge items merge one by one, IOperation items are kept by presence, XmlNode items are
      // united with other's, and any other item type falls back to a full copy of other.
      if (!mergeableList) {
        mergeOperation = typeof(IOperation).IsAssignableFrom(enumerableItemType);
        unionWithRest = typeof(XmlNode).IsAssignableFrom(enumerableItemType);
      }

      var elements1 = (IEnumerable)propertyInfo.GetValue(this, null);
      var elements2 = (IEnumerable)propertyInfo.GetValue(other, null);

      IList result;

      if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType)) {
        // sometimes it's as instance created and not using the interface
        result = (IList)Activator.CreateInstance(propertyInfo.PropertyType);
      }
      else {
        // ObservableCollection<>
        Type genericListType = typeof(ObservableCollection<>).MakeGenericType(enumerableItemType);
        result = (IList)Activator.CreateInstance(genericListType);
      }

      var hasChanged = false;

      // When both sides are null or empty, the result stays empty and the property is left
      // unchanged.
      if ((elements1 != null && elements1.Any()) || (elements2 != null && elements2.Any())) {
        if (elements1 == null) {
          foreach (object item2 in elements2) {
            result.Add(CloneValue(item2, StructureOperation.Add));
          }

          hasChanged = true;
        }
        else if (elements2 == null) {
          // With nothing in other, this side's own items are kept as they are, not copied.
          foreach (object item1 in elements1) {
            result.Add(item1);
          }
        }
        else {
          // Indexes other's items the same way as DiffEnumerables, including the map of renamed
          // items by their old key.
          var hashSet2 = new HashSet(GetMergeEqualityComparer(enumerableItemType));
          var hashMap2 = new HashMap<object, object>();

          foreach (object item2 in elements2) {
            if (!hashSet2.Put(item2)) {
              logger.ErrorFormat("The item {0} is found multiple times in the version.", item2);
            }

            var renamable = item2 as IRenamable;

            if (renamable != null && renamable.OldIdentification != null &&
                !hashMap2.Put(renamable.OldIdentification, renamable)) {
              logger.ErrorFormat("The renamed item {0} is found multiple times in the version.",
                renamable.OldIdentification);
            }
          }

          var comparePrimitivesDirect = false;

          foreach (object item1 in elements1) {
            var renamable = item1 as IRenamable;
            object item2 = null;

            if (hashSet2.Contains(item1)) {
              item2 = hashSet2.Get(item1);
            }
            else if (renamable != null && renamable.CurrentIdentification != null) {
              hashMap2.GetAndRemove(renamable.CurrentIdentification, out item2);
            }

            if (item2 != null) {
              hashSet2.Remove(item2);

              if (mergeableList) {
                // The merged item1 instance itself is kept instead of a copy.
                hasChanged |= ((IMerge)item1).MergeWith((IMerge)item2);
                // Detach from its old parent and attach to a new one
                if (item1 is IWithParent)
                  ((IWithParent)item1).Parent = null;
                result.Add(item1);
              }
              else {
                if (!Equals(item1, item2)) {
                  result.Add(CloneValue(item2, StructureOperation.Update));
                  hasChanged = true;
                }
                else {
                  result.Add(item1);
                }
              }
            }
            else {
              // item1 is missing in "other"
              // if no IMerge or IOperation result is a selection of items depending on what collection "other" has
              if (!mergeOperation && !unionWithRest) {
                comparePrimitivesDirect = true;
                break;
              }

              // Detach from its old parent and attach to a new one
              if (item1 is IWithParent)
                ((IWithParent)item1).Parent = null;
              result.Add(item1);
            }
          }

          // Plain item types, or leftovers in a list without IMerge or IOperation items, replace
          // the whole result with copies of other's items.
          if (comparePrimitivesDirect || (!mergeOperation && hashSet2.Count > 0)) {
            result.Clear();

            foreach (object item2 in elements2) {
              object newItem = CloneValue(item2);
              result.Add(newItem);
            }

            hasChanged = true;
          }
          else {
            // Items that exist only in other are appended as copies, keeping their own operations.
            foreach (object rest in hashSet2) {
              object newItem = CloneValue(rest);
              result.Add(newItem);
              hasChanged = true;
            }
          }
        }
      }

      // An empty result is not assigned, so the property keeps its previous value.
      if (result.Count > 0) {
        propertyInfo.SetValue(this, result, null);
      }

      return hasChanged;
    }

    /// <summary>
    /// Sorts readable and writable, non-DiffIgnore properties. StructureOperation properties are
    /// skipped. Each property goes to the first match of TOperation-assignable, value type or
    /// string, generic enumerable, or otherwise simple; a non-generic enumerable throws.
    /// </summary>
    protected virtual void ExtractProperties<TOperation>([NotNull] List<PropertyInfo> operationSpecificProperties,
      [NotNull] List<PropertyInfo> enumerableProperties, [NotNull] List<PropertyInfo> primaryKeyProperties,
      [NotNull] List<PropertyInfo> undefinedProperties) {
      PropertyInfo[] properties = GetType().GetProperties();

      foreach (PropertyInfo prop in properties) {
        if (prop.CanRead && prop.CanWrite && !prop.IsDefinedCached(typeof(DiffIgnoreAttribute), false)) {
          // Cecking if one of these comment was made to the properties
          if (prop.IsDefinedCached(typeof(PrimaryKeyPropertyAttribute), false)) {
            primaryKeyProperties.Add(prop);
          }

          Type propertyType = prop.PropertyType;

          if (propertyType != typeof(StructureOperation)) {
            if (typeof(TOperation).IsAssignableFrom(propertyType)) {
              operationSpecificProperties.Add(prop);
            }
            else if (propertyType.IsValueType || propertyType == typeof(string)) {
              undefinedProperties.Add(prop);
            }
            else if (typeof(IEnumerable).IsAssignableFrom(propertyType)) {
              // Old interface == old Enumerable == CollectionBase
              if (!propertyType.IsGenericType) {
                throw new NotSupportedException("Only generic enumerables are supported.");
              }

              enumerableProperties.Add(prop);
            }
            else {
              undefinedProperties.Add(prop);
            }
          }
        }
      }
    }

    /// <summary>
    /// Overridable hook; by default it returns the comparer shared with merging.
    /// </summary>
    [CanBeNull]
    protected virtual IEqualityComparer GetDiffEqualityComparer([NotNull] Type type) {
      return GetDiffMergeEqualityComparer(type);
    }

    /// <summary>
    /// Overridable hook; by default it returns the comparer shared with diffing.
    /// </summary>
    [CanBeNull]
    protected virtual IEqualityComparer GetMergeEqualityComparer([NotNull] Type type) {
      return GetDiffMergeEqualityComparer(type);
    }

    [CanBeNull]
    private static IEqualityComparer GetDiffMergeEqualityComparer([NotNull] Type type) {
      if (type == typeof(RowNode)) {
        return RowNode.DiffMergeEqualityComparer.Instance;
      }

      if (typeof(XmlNode).IsAssignableFrom(type)) {
        // PERF: Yes, this is slow since the outer xml of a XmlNode needs to be serialized. This isn't cached, so it occurs always.
        return XmlNodeEqualityComparer.Instance;
      }

      return null;
    }

    [Serializable]
    [DebuggerDisplay("Renamed Property: \"{PropertyInfo.DeclaringType.Name,nq}.{PropertyInfo.Name,nq}\"; OldValue = {OldValue}")]
    private partial class RenameTempValues {
      /// <summary>
      /// Both arguments are required; NodeOnPropertyChanging creates an instance only when the old
      /// key is non-null.
      /// </summary>
      internal RenameTempValues([NotNull] PropertyInfo propertyInfo, [NotNull] object oldValue) {
        if (propertyInfo == null) {
          throw new ArgumentNullException("propertyInfo");
        }

        if (oldValue == null) {
          throw new ArgumentNullException("oldValue");
        }

        PropertyInfo = propertyInfo;
        OldValue = oldValue;
      }
    }

    private partial class XmlNodeEqualityComparer : IEqualityComparer<XmlNode>, IEqualityComparer {
      /// <summary>
      /// Created lazily on first access and then shared.
      /// </summary>
      [NotNull]
      internal static XmlNodeEqualityComparer Instance {
        get {
          if (instance == null) {
            instance = new XmlNodeEqualityComparer();
          }

          return instance;
        }
      }

      /// <summary>
      /// Two nodes are equal when their OuterXml strings match ordinally, so differences in
      /// attribute order or whitespace count as different.
      /// </summary>
      public bool Equals([CanBeNull] XmlNode x, [CanBeNull] XmlNode y) {
        if (ReferenceEquals(x, y)) {
          return true;
        }

        if (x == null || y == null) {
          return false;
        }

        return string.Equals(x.OuterXml, y.OuterXml, StringComparison.Ordinal);
      }

      /// <summary>
      /// The hash also comes from OuterXml, so it agrees with Equals.
      /// </summary>
      public int GetHashCode([NotNull] XmlNode obj) {
        if (obj == null) {
          throw new ArgumentNullException("obj");
        }

        return obj.OuterXml.GetHashCode();
      }

      /// <summary>
      /// Identical references and nulls are handled before the type check, so only two distinct
      /// non-null arguments must both be XmlNodes.
      /// </summary>
      bool IEqualityComparer.Equals([CanBeNull] object xObj, [CanBeNull] object yObj) {
        if (ReferenceEquals(xObj, yObj)) {
          return true;
        }

        if (xObj == null || yObj == null) {
          return false;
        }

        var x = xObj as XmlNode;
        var y = yObj as XmlNode;

        if (x == null) {
          throw new ArgumentException("Only XmlNode instances are comparable", "xObj");
        }

        if (y == null) {
          throw new ArgumentException("Only XmlNode instances are comparable", "yObj");
        }

        return Equals(x, y);
      }

      /// <summary>
      /// Non-XmlNode arguments are rejected, matching the untyped Equals.
      /// </summary>
      int IEqualityComparer.GetHashCode([NotNull] object obj) {
        if (obj == null) {
          throw new ArgumentNullException("obj");
        }

        var node = obj as XmlNode;

        if (node != null) {
          return GetHashCode(node);
        }

        throw new ArgumentException("Only XmlNode instances are accepted", "obj");
      }
    }
  }
}
