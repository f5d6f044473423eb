/*
 * Keeps a tree of XmlUpdateNode objects consistent while it is being edited. The constructor walks
 * the whole tree once, runs the per-property validation attributes, the node-specific checks and
 * the uniqueness constraints, and subscribes to the change events of every collection and node it
 * finds. After that, events guard the tree. Changing handlers veto an edit by throwing
 * ValidationException, and changed handlers register new subtrees, drop removed ones and set
 * TreeModified. Every walk first fills a throwaway ValidatorData, which is checked against the
 * single main ValidatorData owned by the validator and then joined into it or subtracted from it;
 * only that main instance subscribes to events, and disposing the validator unsubscribes them.
 */
namespace Autodesk.Map.IM.Update.Xml
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.Doc;
    using Autodesk.Map.IM.Tools.Extensions;
    using JetBrains.Annotations;
    using log4net;

    /// <summary>
    /// This class tree validates all parts for the xml update.
    /// </summary>
    public partial class XmlUpdateNodeTreeValidator : IDisposable
    {
        /// <summary>
        /// The main data holds the unique values registered for the whole tree and the objects
        /// currently observed. It is the only instance created with a validator, so it is the only
        /// one that can attach or detach event handlers.
        /// </summary>
        private ValidatorData data;
        /// <summary>
        /// Read only by the constructor, which uses it as the start of the initial walk.
        /// </summary>
        private XmlUpdateNode rootNode;

        /// <summary>
        /// Gets or sets whether the observed tree was changed since the flag was last reset.
        /// </summary>
        public bool TreeModified { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlUpdateNodeTreeValidator"/> class.
        /// </summary>
        /// <param name="rootNode">The root node to check.</param>
        /// <param name="validationResults">An out parameter with any validation results found.</param>
        /// <exception cref="ArgumentNullException">Thrown if the parameter 'rootNode' is null.</exception>
        public XmlUpdateNodeTreeValidator([NotNull] XmlUpdateNode rootNode, [NotNull] out IList<ValidationResult> validationResults)
        {
            if (rootNode == null)
            {
                throw new ArgumentNullException("rootNode");
            }

            this.rootNode = rootNode;

            // The main data must exist before the walk, so that Join can subscribe every object
            // found to this validator.
            this.data = new ValidatorData(this);

            // The initial walk fills a temporary instance. Because the main data is still empty at
            // this point, Join cannot hit a clash, and it then subscribes every observed object.
            // Validation failures do not stop construction; they are only handed back through
            // validationResults.
            using (ValidatorData newData = new ValidatorData(null))
            {
                ParseTree(this.rootNode, newData, null, out validationResults);
                this.data.Join(newData);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Unsubscribes every handler attached by the main data and clears its maps and sets.
            // Without this, the observed objects keep references to the validator's handlers.
            if (this.data != null)
            {
                this.data.Dispose();
            }
        }

        /// <summary>
        /// Parses and validates the tree.
        /// </summary>
        /// <param name="startNode">The start node.</param>
        /// <param name="validatorData">The corresponding validator data.</param>
        /// <param name="newDirectParentOfStartNode">The new parent of the startNode (only required for validation).</param>
        /// <param name="validationResults">The out parameter contain any found validation errors.</param>
        private static void ParseTree([NotNull] XmlUpdateNode startNode, [NotNull] ValidatorData validatorData, [CanBeNull] object newDirectParentOfStartNode, [NotNull] out IList<ValidationResult> validationResults)
        {
            // Full validation path: delegates with skipNodeValidation false, so the attribute
            // rules and the node's own checks run as well as the constraint checks.
            ParseTree(startNode, validatorData, newDirectParentOfStartNode, false, out validationResults);
        }

        /// <summary>
        /// Parses and validates the tree.
        /// </summary>
        /// <param name="startNode">The start node.</param>
        /// <param name="validatorData">The corresponding validator data.</param>
        /// <param name="newDirectParentOfStartNode">The new parent of the startNode (only required for validation).</param>
        /// <param name="skipNodeValidation">Indicates whether the node gets validated in this method.(internal only).</param>
        /// <param name="validationResults">The out parameter contain any found validation errors.</param>
        private static void ParseTree([NotNull] XmlUpdateNode startNode, [NotNull] ValidatorData validatorData, [CanBeNull] object newDirectParentOfStartNode, bool skipNodeValidation, [NotNull] out IList<ValidationResult> validationResults)
        {
            var results = new List<ValidationResult>();

            // The start node is validated here, with its new parent, because the callback below
            // skips it. Its result is added even when it passed; passing results are filtered out
            // at the end.
            results.Add(validatorData.ValidateStructureNode(startNode, skipNodeValidation, newDirectParentOfStartNode));

            // The order of the parameter array (data, results, start node, skip flag) must match
            // the casts in ObjectFoundCallback.
            RecursiveHelper.EnumerateOverItem<object>(startNode, ObjectFoundCallback, new object[] { validatorData, results, startNode, skipNodeValidation });

            // Only failed results are returned, so an empty list means the whole subtree passed.
            // ValidateAndAddNewNode relies on Count > 0 to detect a failure.
            validationResults = results.FindAll(result => result.ValidationFailed);
        }

        /// <summary>
        /// Gets the executed for any read object in the model.
        /// </summary>
        /// <param name="item">The read item.</param>
        /// <param name="parameters">The parameters.</param>
        private static void ObjectFoundCallback([NotNull] object item, [NotNull] params object[] parameters)
        {
            ValidatorData validatorData = (ValidatorData)parameters[0];
            List<ValidationResult> results = (List<ValidationResult>)parameters[1];
            XmlUpdateNode startNode = (XmlUpdateNode)parameters[2];
            bool skipNodeValidation = (bool)parameters[3];

            // The start node was already validated by ParseTree together with its new parent, so
            // it is not validated a second time here.
            if (!ReferenceEquals(item, startNode))
            {
                XmlUpdateNode node = item as XmlUpdateNode;
                if (node != null)
                {
                    IOperation operation = node as IOperation;
                    // Nodes marked for deletion are not validated and their unique values are not
                    // registered, so they cannot clash with live nodes. They are still collected
                    // for observation below.
                    if (operation == null || operation.Operation != StructureOperation.Delete)
                    {
                        results.Add(validatorData.ValidateStructureNode(node, skipNodeValidation, null));
                    }
                }
            }

            // Runs for every visited item, whether or not it is a node, so collections met during
            // the walk are observed too.
            GetNotifyingObjects(item, validatorData);
        }

        /// <summary>
        /// Sorts an object into the observed sets of the given data according to the change
        /// interfaces it implements. Nothing is subscribed here; that happens in
        /// AttachEventHandlers when the data is joined into the main instance. Objects that
        /// implement none of the four interfaces are ignored.
        /// </summary>
        private static void GetNotifyingObjects([NotNull] object item, [NotNull] ValidatorData data)
        {
            // Process INotifyCollectionChanging and INotifyCollectionChanged / INotifyPropertyChanging and INotifyPropertyChanged only
            // and not each of them, because double subscriptions would lead to double validation.
            bool processed = false;

            INotifyCollectionChanging observableCollectionBeforeChange = item as INotifyCollectionChanging;
            if (observableCollectionBeforeChange != null)
            {
                data.observedCollectionsBeforeChange.Add(observableCollectionBeforeChange);
                processed = true;
            }

            INotifyCollectionChanged observableCollectionAfterChange = item as INotifyCollectionChanged;
            if (observableCollectionAfterChange != null)
            {
                data.observedCollectionsAfterChange.Add(observableCollectionAfterChange);
                processed = true;
            }

            // ObservableCollections and SortableBindingLists are instances of both interface
            // -> To avoid a double subscriptions every item which was processed above will be skipped here.
            if (processed)
            {
                return;
            }

            // XmlUpdateNodes are instances of both interfaces too -> uses above if clause for all other messed types
            INotifyPropertyChanging observableBindableNodeBeforeChange = item as INotifyPropertyChanging;
            if (observableBindableNodeBeforeChange != null)
            {
                data.observedNodesBeforeChange.Add(observableBindableNodeBeforeChange);
            }

            INotifyPropertyChanged observableBindableNodeAfterChange = item as INotifyPropertyChanged;
            if (observableBindableNodeAfterChange != null)
            {
                data.observedNodesAfterChange.Add(observableBindableNodeAfterChange);
            }
        }

        /// <summary>
        /// Callback method for the event <see cref="INotifyCollectionChanging.CollectionChanging"/>.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnValidateCollectionBeforeChange([NotNull] object sender, [NotNull]  NotifyCollectionChangingEventArgs e)
        {
            // Added items are validated before they enter the collection. Removed or replaced
            // items are only checked for whether they may be removed. A move needs no check
            // because the set of items stays the same.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.BeforeAddingNewItems(sender, e);
                    break;
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    BeforeRemovingReplacingItems(e);
                    break;
                case NotifyCollectionChangedAction.Move:
                default:
                    break;
            }
        }

        /// <summary>
        /// Callback method for the event <see cref="INotifyCollectionChanged.CollectionChanged"/>.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnValdiateCollectionAfterChange([NotNull] object sender, [NotNull] System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every action except a move marks the tree modified. This includes Add and Reset,
            // which have no case of their own below.
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                this.TreeModified = true;
            }

            switch (e.Action)
            {
                // Removed subtrees give up their unique values and their subscriptions.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    this.AfterRemovingItems(e);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    // The replaced items are released first, so the new items do not clash with
                    // the values of the nodes they replace.
                    this.AfterRemovingItems(e);
                    // Replacements are validated only after the change, whereas plain additions
                    // were validated in BeforeAddingNewItems. The sender collection is passed as
                    // the new parent, so the per-parent check compares against its items.
                    foreach (object item in e.NewItems)
                    {
                        this.ValidateAndAddNewNode((XmlUpdateNode)item, sender);
                    }

                    break;
                // Add needs nothing more here, because the new items were validated and joined
                // before the change.
                default:
                    break;
            }
        }

        /// <summary>
        /// Callback for the event <see cref="INotifyCollectionChanging.CollectionChanging"/> if new notes are added.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void BeforeAddingNewItems([NotNull] object sender, [NotNull] NotifyCollectionChangingEventArgs e)
        {
            // Each new item must be an XmlUpdateNode, or the cast throws InvalidCastException. The
            // collection itself is passed as the new parent for the per-parent check.
            foreach (object item in e.NewItems)
            {
                this.ValidateAndAddNewNode((XmlUpdateNode)item, sender);
            }
        }

        /// <summary>
        /// Validates and adds any new nodes.
        /// </summary>
        /// <param name="newNode">The new node.</param>
        /// <param name="newDirectParent">The new parent of the new node.</param>
        private void ValidateAndAddNewNode([NotNull] XmlUpdateNode newNode, [CanBeNull] object newDirectParent)
        {
            IList<ValidationResult> validationResults;

            // Create new validator data instance for the new instance
            using (ValidatorData newData = new ValidatorData(null))
            {
                // The new subtree is validated on its own first, so duplicates inside the subtree
                // itself are caught before it is compared with the main data.
                ParseTree(newNode, newData, newDirectParent, out validationResults);

                if (validationResults.Count > 0)
                {
                    // Only the first failure is reported, and throwing vetoes the edit that raised
                    // the event.
                    throw new ValidationException(validationResults[0]);
                }

                ValidationResult result;
                // Next, the subtree's unique values are compared with those already registered for
                // the tree. Example: if the main data holds GlobalUniqueObjectName "Pipe" and the
                // new subtree also registers "Pipe", CanBeJoined fails and nothing is joined or
                // subscribed.
                if (this.data.CanBeJoined(newData, out result))
                {
                    // Joining registers the subtree's unique values and subscribes to each of its
                    // collections and nodes.
                    this.data.Join(newData);
                }
                else
                {
                    throw new ValidationException(result);
                }
            }
        }

        /// <summary>
        /// Callback for the event <see cref="INotifyCollectionChanging.CollectionChanging"/> if nodes are removed or replaced.
        /// </summary>
        /// <param name="e">The event args.</param>
        private static void BeforeRemovingReplacingItems([NotNull] NotifyCollectionChangingEventArgs e)
        {
            // Runs before a removal or replacement. A single offending item vetoes the whole
            // change by throwing.
            foreach (object item in e.OldItems)
            {
                XmlUpdateNode node = (XmlUpdateNode)item;

                // Nodes that belong to an external data model cannot be removed.
                if (node.BelongsToExternalDataModel)
                {
                    throw new ValidationException(new ValidationResult(ValidationError.BelongsToExternalDataModel, null, node.GetRepresentationText(null), string.Empty));
                }

                // For resource types the owner is NOT specified, because the owner information is part of the language table.
                if (item is StructureNode && ((StructureNode)item).OwnerSpecified)
                {
                    throw new ValidationException(new ValidationResult(ValidationError.LockedByOwner, null, node.GetRepresentationText(null), string.Empty));
                }
            }
        }

        /// <summary>
        /// Callback for the event <see cref="INotifyCollectionChanged.CollectionChanged"/> if nodes are removed.
        /// </summary>
        /// <param name="e">The event args.</param>
        private void AfterRemovingItems([NotNull] System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (object item in e.OldItems)
            {
                this.RemoveNode((XmlUpdateNode)item);
            }
        }

        /// <summary>
        /// Removes the specified node and it's children.
        /// </summary>
        /// <param name="oldNode">The node to remove.</param>
        private void RemoveNode([NotNull] XmlUpdateNode oldNode)
        {
            // Create new validator data instance for the new instance
            using (ValidatorData newData = new ValidatorData(null))
            {
                // With skipNodeValidation set to true, only ValidateConstraints runs, and it fills
                // newData with the subtree's unique values. Remove then deletes those keys from
                // the main data and unsubscribes the subtree's objects. The validation results are
                // not used.
                IList<ValidationResult> validationResults;

                // We don't have to validate the node here, because we have already done this while adding OR while
                // calling ObjectFoundCallback when loading the doc()
                ParseTree(oldNode, newData, null, true, out validationResults);
                // Keys are removed by value under each constraint type.
                this.data.Remove(newData);
            }
        }

        private partial class ValidatorData : IDisposable
        {
            /// <summary>
            /// Objects this instance met while walking, sorted by the interfaces they implement. In
            /// the main instance these are also the objects whose events are subscribed. All four
            /// sets use reference equality (see the constructor), so distinct but equal objects are
            /// tracked separately.
            /// </summary>
            internal Autodesk.Map.IM.Collections.Generic.HashSet<INotifyCollectionChanged> observedCollectionsAfterChange;
            internal Autodesk.Map.IM.Collections.Generic.HashSet<INotifyCollectionChanging> observedCollectionsBeforeChange;
            internal Autodesk.Map.IM.Collections.Generic.HashSet<INotifyPropertyChanged> observedNodesAfterChange;
            internal Autodesk.Map.IM.Collections.Generic.HashSet<INotifyPropertyChanging> observedNodesBeforeChange;
            /// <summary>
            /// Shared by all instances. The static constructor creates it empty, and it is only
            /// read through GetValidationRules in ValidateNewValue.
            /// </summary>
            private static Dictionary<UserTagKey, IList<IValidationAttribute>> validationRules;
            /// <summary>
            /// For each constraint type, maps a registered unique value to the node that holds it;
            /// for UniquePerType the key is the UniquePerTypeContainer. UniquePerParent values are
            /// never stored here.
            /// </summary>
            private HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>> constraints;
            private static readonly Lazy<ILog> logger;
            /// <summary>
            /// Null for temporary instances. Only the instance created in the validator's
            /// constructor has it, and AttachEventHandlers and DetachEventHandlers refuse to run
            /// without it.
            /// </summary>
            private XmlUpdateNodeTreeValidator validator;

            /// <summary>
            /// Creates empty maps and sets. Pass null to get a temporary instance that only
            /// collects unique values and observed objects.
            /// </summary>
            internal ValidatorData([CanBeNull] XmlUpdateNodeTreeValidator validator)
            {
                this.validator = validator;

                // The outer map uses the default comparer for constraint types. The inner value
                // maps are created later, without a comparer argument.
                this.constraints = new HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>>(EqualityComparers.DefaultEqualityComparer<UniqueConstraintType>.Instance);

                this.observedCollectionsBeforeChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyCollectionChanging>(EqualityComparers.ReferenceEqualityComparer<INotifyCollectionChanging>.Instance);

                this.observedCollectionsAfterChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyCollectionChanged>(EqualityComparers.ReferenceEqualityComparer<INotifyCollectionChanged>.Instance);

                this.observedNodesBeforeChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyPropertyChanging>(EqualityComparers.ReferenceEqualityComparer<INotifyPropertyChanging>.Instance);

                this.observedNodesAfterChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyPropertyChanged>(EqualityComparers.ReferenceEqualityComparer<INotifyPropertyChanged>.Instance);
            }

            static ValidatorData()
            {
                // The logger is only created the first time it is used.
                logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

                validationRules = new Dictionary<UserTagKey, IList<IValidationAttribute>>();
            }

            /// <inheritdoc />
            public void Dispose()
            {
                // Remove eventhandler from all collections, so that they can be collected by the GC.
                if (this.validator != null)
                {
                    // The collection handlers are methods of the validator, so they can only be
                    // detached when this instance knows the validator. The node handlers below are
                    // this instance's own methods.
                    foreach (var observable in this.observedCollectionsBeforeChange)
                    {
                        observable.CollectionChanging -= this.validator.OnValidateCollectionBeforeChange;
                    }

                    foreach (var observable in this.observedCollectionsAfterChange)
                    {
                        observable.CollectionChanged -= this.validator.OnValdiateCollectionAfterChange;
                    }
                }

                foreach (var observable in this.observedNodesBeforeChange)
                {
                    observable.PropertyChanging -= this.OnValidatePropertyBeforeChange;
                }

                foreach (var observable in this.observedNodesAfterChange)
                {
                    observable.PropertyChanged -= this.OnValidatePropertyAfterChange;
                }

                // Clearing after unsubscribing leaves the instance empty. Temporary instances get
                // here through their using blocks.
                this.constraints.Clear();
                this.observedCollectionsBeforeChange.Clear();
                this.observedCollectionsAfterChange.Clear();
                this.observedNodesBeforeChange.Clear();
                this.observedNodesAfterChange.Clear();
            }

            /// <summary>
            /// Reports whether the two instances share a unique value under the same constraint
            /// type, and returns the first shared value as a UniqueConstraint result. The owning
            /// nodes are not compared, so a value counts as shared even when both maps point to the
            /// same node.
            /// </summary>
            internal bool CanBeJoined([NotNull] ValidatorData otherData, out ValidationResult result)
            {
                HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>> otherConstraints = otherData.constraints;
                HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>> baseConstraints = this.constraints;

                // We can enhance the performance by iterating over the map with less count
                if (otherConstraints.Count > baseConstraints.Count)
                {
                    // The swap only changes which map is looped over. The check is symmetric, so
                    // the answer stays the same. Count here is the number of constraint types, not
                    // the number of values.
                    otherConstraints = this.constraints;
                    baseConstraints = otherData.constraints;
                }

                foreach (UniqueConstraintType constraintType in otherConstraints.Keys)
                {
                    HashMap<object, XmlUpdateNode> valueMap;
                    if (baseConstraints.TryGetValue(constraintType, out valueMap))
                    {
                        // Only constraint types present in both maps can clash.
                        foreach (object key in otherConstraints[constraintType].Keys)
                        {
                            if (valueMap.ContainsKey(key))
                            {
                                result = new ValidationResult(ValidationError.UniqueConstraint, key);
                                return false;
                            }
                        }
                    }
                }

                result = ValidationResult.Empty;
                return true;
            }

            /// <summary>
            /// Merges the other instance's unique values into this one and subscribes to the
            /// objects it observed. Call it on the main instance, and only after CanBeJoined has
            /// returned true.
            /// </summary>
            internal void Join([NotNull] ValidatorData otherData)
            {
                foreach (UniqueConstraintType constraintType in otherData.constraints.Keys)
                {
                    HashMap<object, XmlUpdateNode> valueMap;
                    // A constraint type seen for the first time gets a new value map.
                    if (!this.constraints.TryGetValue(constraintType, out valueMap))
                    {
                        valueMap = new HashMap<object, XmlUpdateNode>();
                        this.constraints.Add(constraintType, valueMap);
                    }

                    foreach (KeyValuePair<object, XmlUpdateNode> pair in otherData.constraints[constraintType])
                    {
                        // A false result from Put is treated as a key that was already registered,
                        // which CanBeJoined should have ruled out.
                        if (!valueMap.Put(pair.Key, pair.Value))
                        {
                            throw new InvalidOperationException("Before calling Join the method CanBeJoined should be called to test whether the two data objects are combinable.");
                        }
                    }
                }

                // Subscribing comes last, after all values have been added.
                this.AttachEventHandlers(otherData);
            }

            /// <summary>
            /// Reverse of Join: deletes the other instance's values from this one by key and
            /// unsubscribes the objects it observed. Constraint types missing here are skipped.
            /// </summary>
            internal void Remove([NotNull] ValidatorData otherData)
            {
                foreach (UniqueConstraintType constraintType in otherData.constraints.Keys)
                {
                    HashMap<object, XmlUpdateNode> valueMap;
                    if (this.constraints.TryGetValue(constraintType, out valueMap))
                    {
                        foreach (object key in otherData.constraints[constraintType].Keys)
                        {
                            valueMap.Remove(key);
                        }
                    }
                }

                this.DetachEventHandlers(otherData);
            }

            /// <summary>
            /// Changing handler for every observed node. It can veto a property change by throwing
            /// ValidationException, it releases the unique values the old value held, and it
            /// unregisters or registers the subtrees that leave or enter through the property.
            /// Senders that are not nodes are only logged.
            /// </summary>
            private void OnValidatePropertyBeforeChange([NotNull] object sender, [NotNull] PropertyChangingEventArgs e)
            {
                if (sender == null)
                {
                    throw new ArgumentNullException("sender");
                }

                // Parent is a back reference; changing it needs no check.
                if (e.PropertyName == "Parent")
                {
                    return;
                }

                XmlUpdateNode sourceNode = sender as XmlUpdateNode;

                if (sourceNode != null)
                {
                    Type senderType = sender.GetType();
                    // The property is looked up by the name in the event args, and only public
                    // instance properties are found.
                    PropertyInfo propertyInfo = senderType.GetProperty(e.PropertyName, BindingFlags.Instance | BindingFlags.Public);

                    if (default(PropertyInfo) == propertyInfo)
                    {
                        // A property that cannot be found is logged, and the change goes through
                        // unchecked.
                        logger.Value.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, senderType);

                        // just ignore this property
                        return;
                    }

                    // Read before the change, so this is still the old value.
                    object oldValue = propertyInfo.GetValue(sender, null);
                    Type newValueType = propertyInfo.PropertyType;

                    // Stays null unless the event args carry the new value.
                    object newValue = null;

                    // First see whether the source node belongs to the external model -> then check if we have an explicit
                    // rule for the current property set which allows us to set it, even though if it belongs to an external
                    // data type
                    if (sourceNode.BelongsToExternalDataModel)
                    {
                        Type modifyAdditionalnformationAttributeType = typeof(ModifiableByDataModelExtensionsAttribute);
                        // A type marked with the attribute may be changed freely, so the checks
                        // below are skipped for it.
                        if (!senderType.IsDefinedCached(modifyAdditionalnformationAttributeType, false))
                        {
                            // A marked property may be set, unless its current value is itself a
                            // node from the external model.
                            if (propertyInfo.IsDefinedCached(modifyAdditionalnformationAttributeType, false))
                            {
                                // For properties we take the base type, so we allow to set all properties of a type which
                                // belongs to an external source to allow overriding everything easily.
                                XmlUpdateNode propertyNode = oldValue as XmlUpdateNode;
                                if (propertyNode != null)
                                {
                                    if (propertyNode.BelongsToExternalDataModel)
                                    {
                                        throw new ValidationException(new ValidationResult(ValidationError.BelongsToExternalDataModel, null, propertyNode.GetRepresentationText(), e.PropertyName));
                                    }
                                }
                            }
                            else if (!(newValueType.IsDefinedCached(modifyAdditionalnformationAttributeType, false)))
                            {
                                // Neither the type, nor the property, nor the property's type is
                                // marked, so the change is refused.
                                throw new ValidationException(new ValidationResult(ValidationError.BelongsToExternalDataModel, null, sourceNode.GetRepresentationText(), e.PropertyName));
                            }
                        }
                    }

                    // A node with a specified owner is locked: only the owner itself may still be changed.
                    StructureNode sourceStructureNode = sender as StructureNode;
                    // Changes to Owner itself, and to properties whose type is ResourceElement,
                    // are still allowed on an owned node.
                    if (string.CompareOrdinal(e.PropertyName, "Owner") != 0 && sourceStructureNode != null && sourceStructureNode.OwnerSpecified && typeof(ResourceElement) != newValueType)
                    {
                        throw new ValidationException(new ValidationResult(ValidationError.LockedByOwner, null, sourceNode.GetRepresentationText(), propertyInfo.Name));
                    }

                    PropertyChangingExtendedEventArgs propertyChangingEventExArgs = e as PropertyChangingExtendedEventArgs;

                    if (propertyChangingEventExArgs != null)
                    {
                        newValue = propertyChangingEventExArgs.NewValue;
                    }

                    // This compares references. With plain event args newValue is null, so the
                    // early return only happens when the old value is null too. Two separately
                    // boxed equal values, such as 5 and 5, are different references and go on to
                    // validation.
                    if (oldValue == newValue)
                    {
                        // The value isn't really changed - no more validation needed
                        return;
                    }

                    // Validate new value (if needed)
                    ValidationResult result = this.ValidateNewValue(propertyInfo, newValue);
                    // ValidateNewValue stops at the first failing rule, so only that rule's result
                    // is thrown.
                    if (result.ValidationFailed)
                    {
                        throw new ValidationException(result);
                    }

                    // Strings and values that are not enumerable are single values that can take
                    // part in unique constraints. Collections are handled further down.
                    if (typeof(string).IsAssignableFrom(newValueType) || !typeof(IEnumerable).IsAssignableFrom(newValueType))
                    {
                        // Remove cross references, if any exists
                        // But first check if we have an extended property changed event args and the prop has an UniqueConstraint attribute, too
                        UniqueConstraintPropertyAttribute[] attributes = (UniqueConstraintPropertyAttribute[])propertyInfo.GetCustomAttributesCached(typeof(UniqueConstraintPropertyAttribute), true);

                        // If the attribute is no specified or the source node is IWithUniqueConstraints we can remove the constraint without further checks
                        if (attributes.Length == 0 || propertyChangingEventExArgs == null || sourceNode is IWithUniqueConstraints)
                        {
                            // Removes every unique value the node holds, not only the one for this
                            // property. They are registered again when
                            // OnValidatePropertyAfterChange revalidates the node.
                            this.RemoveConstraintValuesOfNode(sourceNode);
                        }
                        else
                        {
                            // When the new value is known, the clash is checked before the change
                            // and only the old value is released.
                            if (!this.CheckAndRemoveConstraintsOfNewPropertyValue(sourceNode, attributes[0], newValue, oldValue))
                            {
                                // Example: renaming a node to a value that another node already
                                // registered under the property's constraint type fails here.
                                throw new ValidationException(new ValidationResult(ValidationError.UniqueConstraint, newValue, newValue != null ? newValue.ToString() : null, propertyInfo.Name));
                            }
                        }
                    }

                    // Check for child collections too
                    // If value type is a collection, check whether the collection contain new nodes
                    // And of course remove ALL subtrees, no further validation needed, because
                    // the XmlUpdateNode has already been validated when adding it - no member values were changed afterwards
                    // (because of the check before)
                    if (this.validator != null)
                    {
                        // The validator is set only on the main instance, which is the only one
                        // whose handlers are subscribed.
                        if (oldValue is XmlUpdateNode)
                        {
                            // Remove any subtults of our node -> but skip node validation
                            this.validator.RemoveNode((XmlUpdateNode)oldValue);
                        }
                        else if (!(typeof(string).IsAssignableFrom(newValueType)) && typeof(IEnumerable).IsAssignableFrom(newValueType))
                        {
                            if (oldValue != null)
                            {
                                // This temporary instance is never joined. It only lists the old
                                // collection object so that its subscriptions can be detached.
                                ValidatorData oldCollectionData = new ValidatorData(null);

                                // Only the collection object itself is collected here, not its
                                // items. Each item's subtree is released by RemoveNode below.
                                GetNotifyingObjects(oldValue, oldCollectionData);

                                // Detach all events - the data won't be available anymore and shouldn't call
                                // handlers anymore - especially not, because we don't want to remove the constraints.
                                this.validator.data.DetachEventHandlers(oldCollectionData);

                                IEnumerable x = (IEnumerable)oldValue;
                                foreach (object childNode in x)
                                {
                                    XmlUpdateNode childXmlModel = childNode as XmlUpdateNode;
                                    if (childXmlModel != null)
                                    {
                                        // Each child subtree releases its unique values and its
                                        // subscriptions. Items that are not nodes are skipped.
                                        this.validator.RemoveNode(childXmlModel);
                                    }
                                }
                            }
                        }

                        // If the new value is an xml update node, we need to check it's subtree for duplicates and add all
                        // valid nodes to the model
                        if (newValue is XmlUpdateNode)
                        {
                            // The new node becomes a child of sourceNode, so sourceNode is its new
                            // parent for the per-parent check. A clash throws and vetoes the
                            // change.
                            this.validator.ValidateAndAddNewNode((XmlUpdateNode)newValue, sourceNode);
                        }
                    }
                }
                else
                {
                    logger.Value.DebugFormat("Found a type which can't be validated: {0}", sender.GetType());
                }
            }

            /// <summary>
            /// Changed handler for every observed node. It marks the tree modified and revalidates
            /// the node. For properties typed as collections, it also subscribes to the new
            /// collection and adds its node items. Because ValidateStructureNode also registers
            /// constraint values, this is where values released before the change are registered
            /// again.
            /// </summary>
            private void OnValidatePropertyAfterChange([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
            {
                if (sender == null)
                {
                    throw new ArgumentNullException("sender");
                }

                // A change of Parent alone does not count as a tree modification.
                if (this.validator != null && e.PropertyName != "Parent")
                {
                    this.validator.TreeModified = true;
                }

                XmlUpdateNode sourceNode = sender as XmlUpdateNode;

                if (sourceNode != null)
                {
                    // Tree validation should always be done already -> no further validation needed - but let's make sure
                    // that the parent is valid. We can't move the node what we have done in some cases.
                    ValidationResult result = ValidateStructureNode(sourceNode, false, null);
                    // With a null new parent, the per-parent check falls back to the node's own
                    // Parent.
                    if (result.ValidationFailed)
                    {
                        throw new ValidationException(result);
                    }

                    // Check for valid properties and constraints of node
                    if (e.PropertyName == "Parent")
                    {
                        // don't proceed with parent - Parent is only a convenient helper.
                        return;
                    }

                    Type senderType = sender.GetType();
                    PropertyInfo propertyInfo = senderType.GetProperty(e.PropertyName, BindingFlags.Instance | BindingFlags.Public);

                    if (default(PropertyInfo) == propertyInfo)
                    {
                        logger.Value.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, senderType);

                        // just ignore this property
                        return;
                    }

                    // Check for newly added XmlUpdateNode childs which must be added to the tree
                    if (!typeof(string).IsAssignableFrom(propertyInfo.PropertyType) && typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType))
                    {
                        // Create new validator data instance for the new instance
                        ValidatorData newData = new ValidatorData(null);

                        // The property now returns the new collection.
                        object newValue = propertyInfo.GetValue(sender, null);

                        // Only the change interfaces of the collection object are recorded here.
                        // Its node items are handled one by one in the loop.
                        GetNotifyingObjects(newValue, newData);

                        ValidationResult result2;

                        if (this.validator.data.CanBeJoined(newData, out result2))
                        {
                            IEnumerable x = (IEnumerable)newValue;

                            foreach (object child in x)
                            {
                                XmlUpdateNode newChildNode = child as XmlUpdateNode;
                                if (newChildNode != null)
                                {
                                    // Each node item is validated and joined on its own, with
                                    // sourceNode as its new parent. The first failure throws and
                                    // ends the loop.
                                    this.validator.ValidateAndAddNewNode(newChildNode, sourceNode);
                                }
                            }

                            // Joining this data subscribes to the new collection, so later
                            // additions to it are validated too.
                            this.validator.data.Join(newData);
                        }
                        else
                        {
                            throw new ValidationException(result2);
                        }
                    }
                }
                else
                {
                    logger.Value.DebugFormat("Found a type which can't be validated: {0}", sender.GetType());
                }
            }

            /// <summary>
            /// Checks one node and returns the first failure, or ValidationResult.Empty. With
            /// skipNodeValidation false it first runs each IValidationAttribute on the node's
            /// properties, then the node's ValidateNode with the new parent. The constraint checks
            /// run in both modes and also register the node's unique values in this instance, which
            /// is how RemoveNode learns what to delete.
            /// </summary>
            internal ValidationResult ValidateStructureNode([NotNull] XmlUpdateNode xmlUpdateNode, bool skipNodeValidation, [CanBeNull] object newDirectParent)
            {
                ValidationResult result = ValidationResult.Empty;

                if (!skipNodeValidation)
                {
                    // Check for local validation rules
                    PropertyInfo[] properties = xmlUpdateNode.GetProperties().ToArray();
                    foreach (PropertyInfo propertyInfo in properties)
                    {
                        object[] attributes = (object[])propertyInfo.GetCustomAttributesCached(typeof(IValidationAttribute), true);
                        foreach (object objAttribute in attributes)
                        {
                            IValidationAttribute attribute = (IValidationAttribute)objAttribute;
                            // Each attribute gets the property name, the node and the property's
                            // current value. The first failing attribute ends both loops.
                            result = attribute.Validate(propertyInfo.Name, xmlUpdateNode, propertyInfo.GetValue(xmlUpdateNode, null));

                            if (result.ValidationFailed)
                            {
                                break;
                            }
                        }

                        if (result.ValidationFailed)
                        {
                            break;
                        }
                    }

                    // Only check node specific validation if the local validation hasn't found any false values
                    if (!result.ValidationFailed)
                    {
                        // specific node validation
                        result = xmlUpdateNode.ValidateNode(newDirectParent);
                    }
                }

                // Constraints are only checked, and therefore only registered, when the earlier
                // checks passed.
                if (!result.ValidationFailed)
                {
                    // Check constraints of node
                    result = this.ValidateConstraints(xmlUpdateNode, newDirectParent);
                }

                return result;
            }

            /// <summary>
            /// Runs every unique constraint of the node and returns the first failure. The loop
            /// keeps going after a failure, so the remaining global and per-type values are still
            /// registered in this instance.
            /// </summary>
            private ValidationResult ValidateConstraints([NotNull] XmlUpdateNode node, [CanBeNull] object newDirectParent)
            {
                List<KeyValuePair<UniqueConstraintType, object>> constraintValuePairs;

                GetConstraintsOfNode(node, out constraintValuePairs);

                ValidationResult firstResult = ValidationResult.Empty;
                foreach (KeyValuePair<UniqueConstraintType, object> constraintValuePair in constraintValuePairs)
                {
                    ValidationResult result;
                    switch (constraintValuePair.Key)
                    {
                        case UniqueConstraintType.GlobalUniqueObjectName:
                            result = this.ValidateGlobalUniqueIdentifier(constraintValuePair.Key, constraintValuePair.Value, node);
                            break;
                        case UniqueConstraintType.UniquePerType:
                            result = this.ValidateUniquePerType(constraintValuePair.Key, constraintValuePair.Value, node);
                            break;
                        case UniqueConstraintType.UniquePerParent:
                            result = ValidateUniquePerParent(constraintValuePair.Key, constraintValuePair.Value, node, newDirectParent);
                            break;
                        // A pair of this type makes the whole check throw.
                        case UniqueConstraintType.UsedForExtendedCheck:
                            throw new NotSupportedException(string.Concat("It's not allowed to use the constraint type '", constraintValuePair.Key.ToString(), "' without implementing the interface ", typeof(IWithUniqueConstraints).Name, "."));
                        default:
                            throw new NotImplementedException(string.Concat("The constraint type '", constraintValuePair.Key.ToString(), "' is not implemented."));
                    }

                    if (result.ValidationFailed && !firstResult.ValidationFailed)
                    {
                        firstResult = result;
                    }
                }

                return firstResult;
            }

            /// <summary>
            /// Works like the global check, but the value is wrapped with the node's relevant type,
            /// so equal values only clash between nodes of the same type branch. Example: two nodes
            /// under different direct subclasses of StructureNode may both use "X", but two under
            /// the same subclass may not.
            /// </summary>
            private ValidationResult ValidateUniquePerType(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node)
            {
                object valueRepresentation = GetValueRepresentation(uniqueConstraintType, uniqueValue, node);

                return this.ValidateGlobalUniqueIdentifier(uniqueConstraintType, valueRepresentation, node);
            }

            /// <summary>
            /// Registers the value for the node if no node holds it yet, and fails only when a
            /// different node already holds it. Validating the same node again therefore passes.
            /// </summary>
            private ValidationResult ValidateGlobalUniqueIdentifier(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node)
            {
                HashMap<object, XmlUpdateNode> valueConstraints;
                if (!this.constraints.TryGetValue(uniqueConstraintType, out valueConstraints))
                {
                    valueConstraints = new HashMap<object, XmlUpdateNode>();
                    this.constraints.Add(uniqueConstraintType, valueConstraints);
                }

                XmlUpdateNode uniqueValueNode;
                if (valueConstraints.TryGetValue(uniqueValue, out uniqueValueNode))
                {
                    if (!ReferenceEquals(uniqueValueNode, node))
                    {
                        // When property has same value as another existing object
                        return new ValidationResult(ValidationError.UniqueConstraint, uniqueValue);
                    }
                }
                else
                {
                    valueConstraints.Add(uniqueValue, node);
                }

                return ValidationResult.Empty;
            }

            /// <summary>
            /// Compares the node with its siblings using Equals and fails if another object equals
            /// it; uniqueValue is only used in the result. Nothing is registered, so this
            /// constraint never appears in the constraints map.
            /// </summary>
            private static ValidationResult ValidateUniquePerParent(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node, [CanBeNull] object newDirectParent)
            {
                // Check for collisions with siblings
                IEnumerable siblings = null;
                // Siblings are taken from the first source that applies. That is the new parent
                // itself when it is a collection, otherwise the new parent's collection for the
                // node's type, otherwise the collection of the node's current parent. When none
                // applies there are no siblings, and the check passes.
                if (newDirectParent is IEnumerable)
                {
                    siblings = ((IEnumerable)newDirectParent);
                }
                else if (newDirectParent is IWithChildren)
                {
                    siblings = ((IWithChildren)newDirectParent).GetCollectionFromType(node.GetType());
                }
                else if (node is IWithParent)
                {
                    IWithChildren parent = ((IWithParent)node).Parent;
                    if (parent != null)
                    {
                        siblings = parent.GetCollectionFromType(node.GetType());
                    }
                }

                if (siblings != null)
                {
                    foreach (object child in siblings)
                    {
                        // The node may appear in its own sibling list, so a match with the same
                        // reference is not a clash.
                        if (object.Equals(child, node) && !ReferenceEquals(child, node))
                        {
                            return new ValidationResult(ValidationError.UniqueConstraint, uniqueValue);
                        }
                    }
                }

                return ValidationResult.Empty;
            }

            /// <summary>
            /// Per-type values are wrapped, so the same value under different type branches becomes
            /// different keys; every other constraint type keeps the raw value. Registration and
            /// removal both go through this method, so their keys match.
            /// </summary>
            [CanBeNull]
            private static object GetValueRepresentation(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node)
            {
                if (uniqueConstraintType == UniqueConstraintType.UniquePerType)
                {
                    return new UniquePerTypeContainer(node, uniqueValue);
                }
                else
                {
                    return uniqueValue;
                }
            }

            /// <summary>
            /// True only for null and for an empty string. Example: 0 or a string of spaces returns
            /// false, so these still count as values.
            /// </summary>
            private static bool CheckForNullOrStringEmpty([CanBeNull] object value)
            {   // Note that is seems as if this was intended for strings only, BUT other type could depend on the
                // same behaviour that nulls are not checked for!
                return value == null || (value is string ? ((string)value).Length == 0 : false);
            }

            private partial class UniquePerTypeContainer
            {
                /// <summary>
                /// The topmost type below XmlUpdateNode or StructureNode in the node's hierarchy;
                /// see GetRelevantType.
                /// </summary>
                private Type relevantType;
                private object uniqueValue;

                public UniquePerTypeContainer([NotNull] XmlUpdateNode node, [CanBeNull] object uniqueValue)
                {
                    this.relevantType = GetRelevantType(node);
                    this.uniqueValue = uniqueValue;
                }

                /// <summary>
                /// Two containers are equal when both the value and the relevant type are equal. A
                /// null value only equals another null value with the same type.
                /// </summary>
                public override bool Equals([CanBeNull] object obj)
                {
                    UniquePerTypeContainer container = obj as UniquePerTypeContainer;
                    if (container == null)
                    {
                        return false;
                    }

                    if (!object.Equals(this.uniqueValue, container.uniqueValue))
                    {
                        return false;
                    }

                    return this.relevantType.Equals(container.relevantType);
                }

                /// <summary>
                /// Consistent with Equals, because equal containers have equal types and equal
                /// values and so take the same branch. For a null value, RotateHashCode is applied
                /// to the type hash instead of combining it with a value hash.
                /// </summary>
                public override int GetHashCode()
                {
                    int retVal = this.relevantType.GetHashCode();

                    if (this.uniqueValue != null)
                    {
                        retVal ^= XmlUpdateNode.RotateHashCode(this.uniqueValue.GetHashCode(), 11);
                    }
                    else
                    {
                        retVal = XmlUpdateNode.RotateHashCode(retVal, 22);
                    }

                    return retVal;
                }

                /// <summary>
                /// Climbs the base types until it reaches the type directly below XmlUpdateNode or
                /// StructureNode. Example: for C deriving from B, which derives from StructureNode,
                /// the loop moves from C to B and returns B. A node whose type is exactly
                /// XmlUpdateNode or StructureNode returns its own type.
                /// </summary>
                [NotNull]
                private static Type GetRelevantType([NotNull] XmlUpdateNode node)
                {
                    Type retVal = node.GetType();

                    Type xmlUpdateNodeType = typeof(XmlUpdateNode);
                    Type structureNodeType = typeof(StructureNode);

                    if (retVal == xmlUpdateNodeType || retVal == structureNodeType)
                    {
                        return retVal;
                    }

                    while (retVal.BaseType != xmlUpdateNodeType && retVal.BaseType != structureNodeType)
                    {
                        retVal = retVal.BaseType;
                    }

                    return retVal;
                }
            }

            /// <summary>
            /// Runs the rules found for the property's declaring type and name against the new
            /// value before it is set, and returns the first failure. Unlike ValidateStructureNode,
            /// it passes this instance, not the node, as the second argument to the rules.
            /// </summary>
            private ValidationResult ValidateNewValue([NotNull] PropertyInfo propertyInfo, [CanBeNull] object newValue)
            {
                IList<IValidationAttribute> rules = validationRules.GetValidationRules<IValidationAttribute>(propertyInfo.DeclaringType, propertyInfo.Name);

                foreach (IValidationAttribute rule in rules)
                {
                    ValidationResult result = rule.Validate(propertyInfo.Name, this, newValue);

                    if (result.ValidationFailed)
                    {
                        return result;
                    }
                }

                return ValidationResult.Empty;
            }

            /// <summary>
            /// Subscribes the main instance to every object the other instance observed. An object
            /// is only subscribed when Put returns true for this instance's set, so an object that
            /// is already observed is not subscribed a second time.
            /// </summary>
            private void AttachEventHandlers([NotNull] ValidatorData otherData)
            {
                if (this.validator == null)
                {
                    throw new InvalidOperationException("Join can only be called on the 'main' data instance.");
                }

                foreach (INotifyCollectionChanging observable in otherData.observedCollectionsBeforeChange)
                {
                    if (this.observedCollectionsBeforeChange.Put(observable))
                    {
                        // The collection handlers belong to the validator; the node handlers below
                        // belong to this instance.
                        observable.CollectionChanging += this.validator.OnValidateCollectionBeforeChange;
                    }
                }

                foreach (var observable in otherData.observedCollectionsAfterChange)
                {
                    if (this.observedCollectionsAfterChange.Put(observable))
                    {
                        observable.CollectionChanged += this.validator.OnValdiateCollectionAfterChange;
                    }
                }

                foreach (var observable in otherData.observedNodesBeforeChange)
                {
                    if (this.observedNodesBeforeChange.Put(observable))
                    {
                        observable.PropertyChanging += this.OnValidatePropertyBeforeChange;
                    }
                }

                foreach (var observable in otherData.observedNodesAfterChange)
                {
                    if (this.observedNodesAfterChange.Put(observable))
                    {
                        observable.PropertyChanged += this.OnValidatePropertyAfterChange;
                    }
                }
            }

            /// <summary>
            /// Mirror of AttachEventHandlers. An object is only unsubscribed when Remove returns
            /// true for this instance's set, so objects this instance never observed are left
            /// alone.
            /// </summary>
            private void DetachEventHandlers([NotNull] ValidatorData otherData)
            {
                if (this.validator == null)
                {
                    throw new InvalidOperationException("Remove can only be called on the 'main' data instance.");
                }

                foreach (INotifyCollectionChanging observable in otherData.observedCollectionsBeforeChange)
                {
                    if (this.observedCollectionsBeforeChange.Remove(observable))
                    {
                        observable.CollectionChanging -= this.validator.OnValidateCollectionBeforeChange;
                    }
                }

                foreach (var observable in otherData.observedCollectionsAfterChange)
                {
                    if (this.observedCollectionsAfterChange.Remove(observable))
                    {
                        observable.CollectionChanged -= this.validator.OnValdiateCollectionAfterChange;
                    }
                }

                foreach (var observable in otherData.observedNodesBeforeChange)
                {
                    if (this.observedNodesBeforeChange.Remove(observable))
                    {
                        observable.PropertyChanging -= this.OnValidatePropertyBeforeChange;
                    }
                }

                foreach (var observable in otherData.observedNodesAfterChange)
                {
                    if (this.observedNodesAfterChange.Remove(observable))
                    {
                        observable.PropertyChanged -= this.OnValidatePropertyAfterChange;
                    }
                }
            }

            /// <summary>
            /// Releases all unique values the node holds, computed from its current property
            /// values. UniquePerParent has no map, so TryGetValue skips it.
            /// </summary>
            private void RemoveConstraintValuesOfNode([NotNull] XmlUpdateNode node)
            {
                List<KeyValuePair<UniqueConstraintType, object>> constraintValuePairs;

                GetConstraintsOfNode(node, out constraintValuePairs);

                foreach (KeyValuePair<UniqueConstraintType, object> constraintValuePair in constraintValuePairs)
                {
                    HashMap<object, XmlUpdateNode> valueConstraints;
                    if (this.constraints.TryGetValue(constraintValuePair.Key, out valueConstraints))
                    {
                        object valueRepresentation = GetValueRepresentation(constraintValuePair.Key, constraintValuePair.Value, node);
                        // The value is passed together with the node for removal, not on its own.
                        valueConstraints.Remove(new KeyValuePair<object, XmlUpdateNode>(valueRepresentation, node));
                    }
                }
            }

            /// <summary>
            /// Used before a single unique property changes. It returns false if the new value is
            /// already registered under the property's constraint type, and otherwise releases the
            /// old value. The new value is not registered here; the changed handler does that.
            /// Example: changing "A" to "B" while another node holds "B" returns false, while
            /// changing it to "C" frees "A" and returns true.
            /// </summary>
            private bool CheckAndRemoveConstraintsOfNewPropertyValue([NotNull] XmlUpdateNode node, [NotNull] UniqueConstraintPropertyAttribute attribute, [CanBeNull] object newValue, [CanBeNull] object oldValue)
            {
                if (object.Equals(oldValue, newValue))
                {
                    return true;
                }

                HashMap<object, XmlUpdateNode> valueConstraints;
                // With no map for the type, nothing is registered yet and nothing can clash. This
                // is always the case for UniquePerParent.
                if (this.constraints.TryGetValue(attribute.Type, out valueConstraints))
                {
                    // Check for uniqueness
                    bool newValueIsNullOrStringEmpty = CheckForNullOrStringEmpty(newValue);
                    object newValueRep = GetValueRepresentation(attribute.Type, newValue, node);
                    // Null or empty new values are only checked when the attribute asks for it,
                    // matching how GetConstraintsOfNode leaves them out.
                    if (!newValueIsNullOrStringEmpty || attribute.CheckNullForUniqueness)
                    {
                        if (valueConstraints.ContainsKey(newValueRep))
                        {
                            return false;
                        }
                    }

                    // Remove old value
                    bool oldValueIsNullOrStringEmpty = CheckForNullOrStringEmpty(oldValue);
                    object oldValueRep = GetValueRepresentation(attribute.Type, oldValue, node);
                    // Null or empty old values were only registered when the attribute asks for
                    // it, so they are only removed in that case.
                    if (!oldValueIsNullOrStringEmpty || attribute.CheckNullForUniqueness)
                    {
                        valueConstraints.Remove(new KeyValuePair<object, XmlUpdateNode>(oldValueRep, node));
                    }
                }

                return true;
            }

            /// <summary>
            /// Lists a node's pairs of constraint type and value. Nodes implementing
            /// IWithUniqueConstraints supply the pairs themselves, and empty values are not
            /// filtered out. Other nodes are scanned for public instance properties carrying
            /// UniqueConstraintPropertyAttribute.
            /// </summary>
            private static void GetConstraintsOfNode([NotNull] XmlUpdateNode node, [NotNull] out List<KeyValuePair<UniqueConstraintType, object>> constraintValuePairs)
            {
                IWithUniqueConstraints nodeWithUniqueConstraints = node as IWithUniqueConstraints;
                constraintValuePairs = new List<KeyValuePair<UniqueConstraintType, object>>();

                if (nodeWithUniqueConstraints != null)
                {
                    foreach (UniqueConstraint constraint in nodeWithUniqueConstraints.Constraints)
                    {
                        // Each value comes from the constraint's GetUniqueValue, and null values
                        // are kept.
                        constraintValuePairs.Add(new KeyValuePair<UniqueConstraintType, object>(constraint.Type, constraint.GetUniqueValue()));
                    }
                }
                else
                {
                    Type nodeType = node.GetType();
                    PropertyInfo[] properties = nodeType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                    foreach (PropertyInfo propertyInfo in properties)
                    {
                        UniqueConstraintPropertyAttribute[] attributes = (UniqueConstraintPropertyAttribute[])propertyInfo.GetCustomAttributesCached(typeof(UniqueConstraintPropertyAttribute), true);
                        if (attributes.Length > 0)
                        {
                            // Only the first attribute on a property is used.
                            UniqueConstraintType constraintType = attributes[0].Type;
                            object value = propertyInfo.GetValue(node, null);
                            bool valueIsNullOrStringEmpty = CheckForNullOrStringEmpty(value);

                            // Example: a Name property whose value is null or "" is left out
                            // unless CheckNullForUniqueness is set. With it set, under a global or
                            // per-type constraint all nodes with an empty Name share one value, so
                            // the second such node clashes.
                            if (!valueIsNullOrStringEmpty || attributes[0].CheckNullForUniqueness)
                            {
                                constraintValuePairs.Add(new KeyValuePair<UniqueConstraintType, object>(constraintType, value));
                            }
                        }
                    }
                }
            }
        }
    }
}
