/*
 * Keeps a tree of XmlUpdateNode objects valid while it is being edited, by validating it once up
 * front and then checking every later change through change events. Each tree or subtree is parsed
 * into a ValidatorData: structure nodes are validated, their unique constraint values are recorded
 * in per-type maps, and objects that raise change events are collected. Each temporary
 * ValidatorData is then merged into the main instance held in data, which subscribes to those
 * objects. Before-change handlers reject forbidden edits by throwing ValidationException, while
 * after-change handlers revalidate, register added subtrees and unregister removed ones. Disposing
 * the validator unsubscribes all handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary> Class that handles the validation of an XmlUpdateNode tree. </summary>
    public partial class XmlUpdateNodeTreeValidator : IDisposable
    {
        /// <summary> Creates a new instance of this class and parses the given XmlUpdateNode tree. </summary>
        /// <param name="rootNode"> The root node of a tree that should be handled. </param>
        /// <param name="validationResults"> The out parameter where all the validation results will be stored in. </param>
        /// <exception cref="ArgumentNullException"> Gets thrown when <code>null</code> is used for the <code>rootNode</code> parameter. </exception>
        public XmlUpdateNodeTreeValidator([NotNull] XmlUpdateNode rootNode, [NotNull] out IList<ValidationResult> validationResults)
        {
            // The root is checked before anything else, so a null tree fails before any
            // ValidatorData is created.
            if (rootNode == null)
                throw new ArgumentNullException("rootNode");

            this.rootNode = rootNode;

            // This is the only ValidatorData built with a back reference to the validator. Join,
            // Remove and the collection handlers all depend on that reference, so every temporary
            // instance in this file must be merged into this one.
            this.data = new ValidatorData(this);
            // Parsing goes into a separate temporary instance rather than straight into data,
            // following the same parse-then-join path used for subtrees added later. Disposing
            // rootData clears only its own sets, because Join copies the entries it needs into
            // data.
            using (var rootData = new ValidatorData(null))
            {
                // The root has no new direct parent, so null is passed and the unique-per-parent
                // check falls back to the node's own Parent.
                ParseTree(this.rootNode, rootData, null, out validationResults);
                // Merging the root data subscribes the main instance to every collected object.
                // CanBeJoined is not needed here because data is still empty at this point.
                data.Join(rootData);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing the main data detaches all of its handlers. After that, edits to the tree
            // are no longer validated.
            if (data != null)
                data.Dispose();
        }

        /// <summary>
        /// This overload always performs full node validation. RemoveNode uses the other overload
        /// to skip it.
        /// </summary>
        private static void ParseTree([NotNull] XmlUpdateNode startNode, [NotNull] ValidatorData validatorData, [CanBeNull] object newDirectParentOfStartNode, [NotNull] out IList<ValidationResult> validationResults)
        {
            ParseTree(startNode, validatorData, newDirectParentOfStartNode, false, out validationResults);
        }

        /// <summary>
        /// Validates startNode and everything reached from it, recording constraint values and
        /// notifying objects in validatorData as a side effect. Only failed results are returned,
        /// so an empty list means the subtree passed.
        /// </summary>
        private static void ParseTree([NotNull] XmlUpdateNode startNode, [NotNull] ValidatorData validatorData, [CanBeNull] object newDirectParentOfStartNode, bool skipNodeValidation, [NotNull] out IList<ValidationResult> validationResults)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            // The start node is validated here with the caller's newDirectParent. This is the only
            // node checked against a new parent; descendants are checked against their own current
            // parents.
            results.Add(validatorData.ValidateStructureNode(startNode, skipNodeValidation, newDirectParentOfStartNode));

            // The trailing arguments reach ObjectFoundCallback as its params array, in this exact
            // order, and are unpacked there by index. Reordering them here would break the casts
            // in that callback.
            RecursiveHelper.EnumerateOverItem<object>(startNode, ObjectFoundCallback, validatorData, results, startNode, skipNodeValidation);

            // Passing checks are dropped, so callers can test Count > 0 or take the first entry as
            // the first failure.
            validationResults = results.FindAll(result => result.ValidationFailed);
        }

        /// <summary>
        /// Invoked for each object the enumeration yields. It validates nested nodes and collects
        /// objects that raise change events.
        /// </summary>
        private static void ObjectFoundCallback([NotNull] object item, [NotNull] params object[] parameters)
        {
            // The indices match the argument order given in ParseTree: data, result list, start
            // node, skip flag.
            var validationData = (ValidatorData)parameters[0];
            var results = (List<ValidationResult>)parameters[1];
            var startNode = (XmlUpdateNode)parameters[2];
            bool skipNodeValidation = (bool)parameters[3];

            // The start node was already validated in ParseTree with its new parent, so skipping
            // it here avoids checking it a second time against a null parent.
            if (!ReferenceEquals(item, startNode))
            {
                var node = item as XmlUpdateNode;
                if (node != null)
                {
                    // Nodes marked for deletion are not validated, although their notifying
                    // objects are still collected below.
                    var operation = node as IOperation;
                    if (operation == null || operation.Operation != StructureOperation.Delete)
                        results.Add(validationData.ValidateStructureNode(node, skipNodeValidation, null));
                }
            }

            // This runs for every yielded item, including the start node and items that are not
            // nodes, such as collections.
            GetNotifyingObjects(item, validationData);
        }

        /// <summary> Reads the notifying objects out of a given object. The notifying objects will be stored in the given validatorData instance. </summary>
        /// <param name="item"> The object where the notifying objects are read from. </param>
        /// <param name="data"> The ValidatorData instance in which the notifying objects are stored. </param>
        /// <remarks>Collections will be prior to anything, because a collection is comprehensive for themselves.</remarks>
        private static void GetNotifyingObjects([NotNull] object item, [NotNull] ValidatorData data)
        {
            // An item that raises collection events is registered only as a collection. Its
            // property events are deliberately left unobserved.
            bool isCollection = false;
            if (item is INotifyCollectionChanging)
            {
                data.observedCollectionsBeforeChange.Add((INotifyCollectionChanging)item);
                isCollection = true;
            }
            if (item is INotifyCollectionChanged)
            {
                data.observedCollectionsAfterChange.Add((INotifyCollectionChanged)item);
                isCollection = true;
            }

            // Returning here means a collection that also implements INotifyPropertyChanged is
            // never added to the property sets.
            if (isCollection)
                return;

            if (item is INotifyPropertyChanging)
                data.observedNodesBeforeChange.Add((INotifyPropertyChanging)item);
            if (item is INotifyPropertyChanged)
                data.observedNodesAfterChange.Add((INotifyPropertyChanged)item);
        }

        /// <summary>
        /// Runs before a watched collection changes. A ValidationException thrown from here
        /// propagates to whoever raised the event.
        /// </summary>
        private void OnValidateCollectionBeforeChange([NotNull] object sender, [NotNull] NotifyCollectionChangingEventArgs e)
        {
            switch (e.Action)
            {
                // Added items are fully validated and registered before they enter the collection,
                // so the after-change handler has nothing left to do for Add.
                case NotifyCollectionChangedAction.Add:
                    BeforeAddingNewItems(sender, e);
                    break;
                // Remove and Replace share a check that refuses to take out nodes the tree does
                // not own outright.
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    BeforeRemovingReplacingItems(e);
                    break;
                // A Move keeps the same items in the same collection, so it affects neither the
                // constraint maps nor the observed sets.
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs after a watched collection changed. Removed and replaced nodes are unregistered
        /// here, once the change has actually happened.
        /// </summary>
        private void OnValdiateCollectionAfterChange([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // A Move only reorders items, so it is the one action that does not mark the tree as
            // modified.
            if (e.Action != NotifyCollectionChangedAction.Move)
                TreeModified = true;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    AfterRemovingItems(e);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // The replaced items are released first, so the new items do not clash with
                    // the values of the nodes they replace.
                    AfterRemovingItems(e);
                    // Each replacing node is parsed with the collection as its new direct parent,
                    // just as for an Add.
                    foreach (XmlUpdateNode node in e.NewItems)
                        ValidateAndAddNewNode(node, sender);
                    break;
            }
        }

        private void BeforeAddingNewItems([NotNull] object sender, [NotNull] NotifyCollectionChangingEventArgs e)
        {
            // Passes the collection itself as the new parent, so ValidateUniquePerParent compares
            // the node against the items already in that collection.
            foreach (XmlUpdateNode node in e.NewItems)
                ValidateAndAddNewNode(node, sender);
        }

        /// <summary>
        /// Parses newNode into a fresh ValidatorData, rejects it on its first failed check, then
        /// joins it to data only if none of its constraint values clash with values already
        /// recorded.
        /// </summary>
        private void ValidateAndAddNewNode([NotNull] XmlUpdateNode newNode, [CanBeNull] object newDirectParent)
        {
            IList<ValidationResult> validationResults;
            // The temporary data has no validator reference, so it never subscribes to anything
            // itself. All subscriptions happen through data.Join.
            var newData = new ValidatorData(null);
            try
            {
                ParseTree(newNode, newData, newDirectParent, out validationResults);
                // Only the first failure is reported. Nothing has been joined yet, so the main
                // data is unchanged when this throws.
                if (validationResults.Count > 0)
                    throw new ValidationException(validationResults[0]);

                ValidationResult constraintValidation;
                // The subtree was checked for duplicates only within itself while parsing. This
                // step compares its constraint values against the rest of the tree. For example, a
                // new node named "X" fails here if another node already holds "X" under the same
                // constraint type.
                if (data.CanBeJoined(newData, out constraintValidation))
                    data.Join(newData);
                else
                    throw new ValidationException(constraintValidation);
            }
            finally
            {
                // The finally block disposes the temporary data even when validation throws,
                // clearing its maps and sets.
                if (newData != null)
                    newData.Dispose();
            }
        }

        /// <summary>
        /// Refuses to remove or replace a node that belongs to the external data model, or a
        /// structure node that has an owner. The check runs before the collection changes.
        /// </summary>
        private static void BeforeRemovingReplacingItems([NotNull] NotifyCollectionChangingEventArgs e)
        {
            foreach (XmlUpdateNode oldNode in e.OldItems)
            {
                if (oldNode.BelongsToExternalDataModel)
                    throw new ValidationException(new ValidationResult(ValidationError.BelongsToExternalDataModel, null, oldNode.GetRepresentationText(null), String.Empty));

                // The first offending node aborts the whole change, so no item of this batch is
                // removed.
                if (oldNode is StructureNode && ((StructureNode)oldNode).OwnerSpecified)
                    throw new ValidationException(new ValidationResult(ValidationError.LockedByOwner, null, oldNode.GetRepresentationText(null), String.Empty));
            }
        }

        private void AfterRemovingItems([NotNull] NotifyCollectionChangedEventArgs e)
        {
            foreach (XmlUpdateNode oldNode in e.OldItems)
                RemoveNode(oldNode);
        }

        /// <summary>
        /// Unregisters a removed subtree. Its constraint values are recomputed in a scratch
        /// instance, then those keys and observed objects are subtracted from data.
        /// </summary>
        private void RemoveNode([NotNull] XmlUpdateNode oldNode)
        {
            using (ValidatorData oldData = new ValidatorData(null))
            {
                IList<ValidationResult> validationResults;
                // Node validation is skipped, but ValidateStructureNode still runs
                // ValidateConstraints, which records the subtree's current constraint values in
                // oldData. The returned results are ignored.
                ParseTree(oldNode, oldData, null, true, out validationResults);
                // Every recorded key is removed from the main maps, whichever node data maps it
                // to. Handlers are detached only for objects found in the removed subtree.
                data.Remove(oldData);
            }
        }

        #region Nested type: ValidatorData

        private partial class ValidatorData : IDisposable
        {
            /// <summary>
            /// A null validator marks a temporary instance, which only gathers data. The single
            /// instance created with the validator is the one that subscribes to events.
            /// </summary>
            internal ValidatorData([CanBeNull] XmlUpdateNodeTreeValidator validator)
            {
                this.validator = validator;

                // The outer map is keyed by constraint type. Each inner map links a constraint
                // value to the node that holds it, which is how duplicates are found across the
                // tree.
                constraints = new HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>>(EqualityComparers.DefaultEqualityComparer<UniqueConstraintType>.Instance);
                // The observed sets compare by reference, so two distinct objects that are equal
                // by Equals are both observed.
                observedCollectionsBeforeChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyCollectionChanging>(EqualityComparers.ReferenceEqualityComparer<INotifyCollectionChanging>.Instance);
                observedCollectionsAfterChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyCollectionChanged>(EqualityComparers.ReferenceEqualityComparer<INotifyCollectionChanged>.Instance);
                observedNodesBeforeChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyPropertyChanging>(EqualityComparers.ReferenceEqualityComparer<INotifyPropertyChanging>.Instance);
                observedNodesAfterChange = new Autodesk.Map.IM.Collections.Generic.HashSet<INotifyPropertyChanged>(EqualityComparers.ReferenceEqualityComparer<INotifyPropertyChanged>.Instance);
            }

            /// <inheritdoc />
            public void Dispose()
            {
                // Collection handlers belong to the validator, so they can only have been attached
                // when a validator is present.
                if (validator != null)
                {
                    foreach (var collection in observedCollectionsBeforeChange)
                        collection.CollectionChanging -= validator.OnValidateCollectionBeforeChange;
                    foreach (var collection in observedCollectionsAfterChange)
                        collection.CollectionChanged -= validator.OnValdiateCollectionAfterChange;
                }
                // Removing property handlers from objects that were never subscribed changes
                // nothing, which lets temporary instances run this loop harmlessly.
                foreach (var node in observedNodesBeforeChange)
                    node.PropertyChanging -= OnValidatePropertyBeforeChange;
                foreach (var node in observedNodesAfterChange)
                    node.PropertyChanged -= OnValidatePropertyAfterChange;

                // After the sets are cleared the instance holds no references to tree objects, so
                // it is left empty rather than unusable.
                constraints.Clear();
                observedCollectionsBeforeChange.Clear();
                observedCollectionsAfterChange.Clear();
                observedNodesBeforeChange.Clear();
                observedNodesAfterChange.Clear();
            }

            /// <summary>
            /// Reports whether merging otherData would put the same constraint value twice under
            /// one constraint type. Only the first clash found is returned.
            /// </summary>
            internal bool CanBeJoined([NotNull] ValidatorData otherData, out ValidationResult result)
            {
                HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>> map1 = otherData.constraints;
                HashMap<UniqueConstraintType, HashMap<object, XmlUpdateNode>> map2 = constraints;

                // The outer loop runs over whichever map has fewer constraint types. For example,
                // with 3 types in data and 1 in otherData, only that 1 type is looked up.
                if (map1.Count > map2.Count)
                {
                    map1 = constraints;
                    map2 = otherData.constraints;
                }

                foreach (UniqueConstraintType uniqueConstraintType in map1.Keys)
                {
                    HashMap<object, XmlUpdateNode> hashMap;
                    if (map2.TryGetValue(uniqueConstraintType, out hashMap))
                    {
                        // The values of map1 for the shared type are looked up in map2's inner
                        // map. Any hit means two nodes would hold the same unique value.
                        foreach (object constraintValue in map1[uniqueConstraintType].Keys)
                        {
                            if (hashMap.ContainsKey(constraintValue))
                            {
                                result = new ValidationResult(ValidationError.UniqueConstraint, constraintValue);
                                return false;
                            }
                        }
                    }
                }

                result = ValidationResult.Empty;
                return true;
            }

            internal void Join([NotNull] ValidatorData otherData)
            {
                HashMap<object, XmlUpdateNode> hashMap;

                // Copies every constraint entry into the main maps, creating a missing inner map
                // on the first value of its type.
                foreach (var uniqueConstraintType in otherData.constraints.Keys)
                {
                    if (!constraints.TryGetValue(uniqueConstraintType, out hashMap))
                    {
                        hashMap = new HashMap<object, XmlUpdateNode>();
                        constraints.Add(uniqueConstraintType, hashMap);
                    }

                    foreach (var constraint in otherData.constraints[uniqueConstraintType])
                    {
                        // A false result from Put is treated as a duplicate key. Join expects
                        // CanBeJoined to have ruled that out first.
                        if (!hashMap.Put(constraint.Key, constraint.Value))
                            throw new InvalidOperationException("Before calling Join the method CanBeJoined should be called to test whether the two data objects are combinable.");
                    }
                }

                // Handlers are attached only after the constraints are merged. On the
                // temporary-instance path AttachEventHandlers throws, but by then the maps have
                // already been changed.
                AttachEventHandlers(otherData);
            }

            /// <summary>
            /// Reverses a Join. Constraint types missing from this instance are skipped, and values
            /// that are not present are simply not removed.
            /// </summary>
            internal void Remove([NotNull] ValidatorData otherData)
            {
                HashMap<object, XmlUpdateNode> hashMap;
                foreach (UniqueConstraintType uniqueConstraintType in otherData.constraints.Keys)
                {
                    if (constraints.TryGetValue(uniqueConstraintType, out hashMap))
                    {
                        foreach (object constraintValue in otherData.constraints[uniqueConstraintType].Keys)
                            hashMap.Remove(constraintValue);
                    }
                }

                DetachEventHandlers(otherData);
            }

            /// <summary>
            /// Runs before a property of an observed object changes. It enforces external-model and
            /// ownership locks and unique constraints, and swaps the registration of node-valued
            /// and collection-valued properties.
            /// </summary>
            private void OnValidatePropertyBeforeChange([NotNull] object sender, [NotNull] PropertyChangingEventArgs e)
            {

                if (sender == null)
                    throw new ArgumentNullException("sender");

                // Parent changes are ignored here. The node's position is checked after the
                // change, when ValidateStructureNode runs with the new parent in place.
                if (e.PropertyName == "Parent")
                    return;

                XmlUpdateNode senderNode = sender as XmlUpdateNode;
                if (senderNode != null)
                {
                    // The property is looked up by its reported name through reflection, because
                    // the event supplies only the name and not the member.
                    Type type = sender.GetType();
                    PropertyInfo propertyInfo = type.GetProperty(e.PropertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                    
                    // An unknown or non-public property is logged and the change is allowed, not
                    // rejected.
                    if (null == propertyInfo)
                    {
                        logger.Value.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, type);
                        return;
                    }

                    // The value is read before the change, so it is the old value.
                    object oldValue = propertyInfo.GetValue(sender, null);
                    Type propType = propertyInfo.PropertyType;
                    object newValue = null;

                    // For a node from the external data model, edits are allowed only where the
                    // marker attribute permits them. Marking the whole type allows everything.
                    // Marking the property allows it unless an external node would be overwritten.
                    // Marking the property's type allows it. Anything else is rejected.
                    if (senderNode.BelongsToExternalDataModel)
                    {
                        var attributeType = typeof(ModifiableByDataModelExtensionsAttribute);
                        if (!type.IsDefinedCached(attributeType, false))
                        {
                            if (propertyInfo.IsDefinedCached(attributeType, false))
                            {
                                XmlUpdateNode oldValueNode = oldValue as XmlUpdateNode;
                                if (oldValueNode != null && oldValueNode.BelongsToExternalDataModel)
                                {
                                    // property would be overwritten with another external node
                                    throw new ValidationException(new ValidationResult(ValidationError.BelongsToExternalDataModel, null, oldValueNode.GetRepresentationText(), e.PropertyName));
                                }
                            }
                            else if (!propType.IsDefinedCached(attributeType, false))
                            {
                                throw new ValidationException(new ValidationResult(ValidationError.BelongsToExternalDataModel, null, senderNode.GetRepresentationText(), e.PropertyName));
                            }
                        }
                    }

                    var transactionObject = sender as StructureNode;
                    // An owned structure node may still change its Owner and any property of type
                    // ResourceElement. Every other property change throws.
                    if (String.CompareOrdinal(e.PropertyName, "Owner") != 0 && (!ReferenceEquals(null, transactionObject)) && transactionObject.OwnerSpecified && typeof(ResourceElement) != propType)
                    {
                        // property would be overwritten although this object is already owned by an owner object
                        throw new ValidationException(new ValidationResult(ValidationError.LockedByOwner, null, senderNode.GetRepresentationText(), propertyInfo.Name));
                    }

                    // Only the extended event args carry the new value. With plain args newValue
                    // stays null, so a null old value ends processing at the next check.
                    var extendedArgs = e as PropertyChangingExtendedEventArgs;
                    if (null != extendedArgs)
                        newValue = extendedArgs.NewValue;

                    if (ReferenceEquals(oldValue, newValue))
                        return;

                    // Runs the registered rules for this declaring type and property name against
                    // the proposed value.
                    ValidationResult validationResult = ValidateNewValue(propertyInfo, newValue);
                    if (validationResult.ValidationFailed)
                        throw new ValidationException(validationResult);

                    // This applies to strings and other non-enumerable values. Collection-valued
                    // properties are handled through the node-removal path below instead.
                    if (typeof(string).IsAssignableFrom(propType) || !typeof(IEnumerable).IsAssignableFrom(propType))
                    {
                        UniqueConstraintPropertyAttribute[] constraintAttributes = (UniqueConstraintPropertyAttribute[])propertyInfo.GetCustomAttributesCached(typeof(UniqueConstraintPropertyAttribute), true);

                        // When the new value is unknown, or the node computes its own constraints,
                        // all of the node's current constraint values are released. The
                        // after-change revalidation then records the node's values again.
                        if (constraintAttributes.Length < 1 || null == extendedArgs || senderNode is IWithUniqueConstraints)
                        {
                            RemoveConstraintValuesOfNode(senderNode);
                        }
                        else
                        {
                            // Otherwise only this property's value is checked and swapped. For
                            // example, renaming from "A" to "B" fails if "B" is already recorded,
                            // and otherwise releases "A".
                            if (!CheckAndRemoveConstraintsOfNewPropertyValue(senderNode, constraintAttributes[0], newValue, oldValue))
                                throw new ValidationException(new ValidationResult(ValidationError.UniqueConstraint, newValue, newValue != null ? newValue.ToString() : null, propertyInfo.Name));
                        }
                    }

                    // Only the main instance restructures registrations. A temporary instance
                    // never has handlers attached, so it never reaches this point.
                    if (validator != null)
                    {
                        if (oldValue is XmlUpdateNode)
                        {
                            // A node being replaced as a property value is unregistered together
                            // with its subtree.
                            validator.RemoveNode((XmlUpdateNode)oldValue);
                        }
                        else if (!typeof(string).IsAssignableFrom(propType) && typeof(IEnumerable).IsAssignableFrom(propType) && !ReferenceEquals(null, oldValue))
                        {
                            // detach event handlers and Remove Nodes
                            ValidatorData newValidatorData = new ValidatorData(null);
                            // Collects the notifying objects of the old collection so the main
                            // data can detach from them before its child nodes are removed.
                            GetNotifyingObjects(oldValue, newValidatorData);
                            validator.data.DetachEventHandlers(newValidatorData);

                            // Remove Nodes
                            IEnumerable enumerable = (IEnumerable)oldValue;
                            foreach (object child in enumerable)
                            {
                                XmlUpdateNode childNode = child as XmlUpdateNode;
                                if (!ReferenceEquals(null, childNode))
                                    validator.RemoveNode(childNode);
                            }
                        }


                        // A node assigned as the new value is validated with the sender as its new
                        // direct parent, before the assignment happens.
                        if (newValue is XmlUpdateNode)
                        {
                            validator.ValidateAndAddNewNode((XmlUpdateNode)newValue, senderNode);
                        }
                    }
                }
                else
                {
                    logger.Value.DebugFormat("Found a type which can't be validated: {0}", sender.GetType());
                }
            }

            /// <summary>
            /// Runs after a property changed. It marks the tree modified, revalidates the sender,
            /// and registers the contents of a newly assigned collection.
            /// </summary>
            private void OnValidatePropertyAfterChange([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
            {
                if (sender == null)
                    throw new ArgumentNullException("sender");

                // Parent changes are excluded from the modified flag, but the node is still
                // revalidated below.
                if (validator != null && e.PropertyName != "Parent")
                        validator.TreeModified = true;

                XmlUpdateNode xmlUpdateNode = sender as XmlUpdateNode;
                if (xmlUpdateNode != null)
                {
                    // This full revalidation also records the node's current constraint values
                    // again, filling in what the before-change handler released.
                    var structureNodeValidationResult = ValidateStructureNode(xmlUpdateNode, false, null);
                    if (structureNodeValidationResult.ValidationFailed)
                        throw new ValidationException(structureNodeValidationResult);

                    if (e.PropertyName == "Parent")
                        return;

                    Type type = sender.GetType();
                    PropertyInfo propertyInfo = type.GetProperty(e.PropertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                    
                    if (null == propertyInfo)
                    {
                        logger.Value.ErrorFormat("The property '{0}' can't be found or is not public available in type '{1}'.", e.PropertyName, type);
                        return;
                    }

                    // Only collection-valued properties, strings excluded, need further work after
                    // the change, because their new contents must be registered.
                    if (!typeof(string).IsAssignableFrom(propertyInfo.PropertyType) && typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType))
                    {
                        ValidatorData newValidatorData = new ValidatorData(null);
                        object value = propertyInfo.GetValue(sender, null);
                        // Only the notifying objects are gathered here. No constraint values are
                        // recorded in newValidatorData.
                        GetNotifyingObjects(value, newValidatorData);
                        ValidationResult validationResult;
                        if (validator.data.CanBeJoined(newValidatorData, out validationResult))
                        {
                            // Add Nodes
                            IEnumerable enumerable = (IEnumerable)value;
                            // Each child node is validated and joined with the sender as its new
                            // direct parent.
                            foreach (object child in enumerable)
                            {
                                XmlUpdateNode childNode = child as XmlUpdateNode;
                                if (!ReferenceEquals(null, childNode))
                                    validator.ValidateAndAddNewNode(childNode, xmlUpdateNode);
                            }
                            // This join attaches handlers to the newly assigned collection itself.
                            validator.data.Join(newValidatorData);
                        }
                        else
                        {
                            throw new ValidationException(validationResult);
                        }
                    }
                }
                else
                {
                    logger.Value.DebugFormat("Found a type which can't be validated: {0}", sender.GetType());
                }
            }

            /// <summary>
            /// Returns the first failure found, or the empty result. Property attribute rules come
            /// first, then the node's own check, then the unique constraints. The constraint check
            /// runs even when skipNodeValidation is set, because it also records the node's values
            /// in this instance's maps.
            /// </summary>
            internal ValidationResult ValidateStructureNode([NotNull] XmlUpdateNode xmlUpdateNode, bool skipNodeValidation, [CanBeNull] object newDirectParent)
            {
                ValidationResult result = ValidationResult.Empty;
                if (!skipNodeValidation)
                {
                    PropertyInfo[] propertyInfos = xmlUpdateNode.GetProperties();
                    foreach (PropertyInfo propertyInfo in propertyInfos)
                    {
                        // Rules come from attributes implementing IValidationAttribute, including
                        // inherited ones. The first failing rule ends both loops.
                        IValidationAttribute[] validationAttributes = (IValidationAttribute[])propertyInfo.GetCustomAttributesCached(typeof(IValidationAttribute), true);
                        foreach (IValidationAttribute validationAttribute in validationAttributes)
                        {
                            result = validationAttribute.Validate(propertyInfo.Name, xmlUpdateNode, propertyInfo.GetValue(xmlUpdateNode, null));
                            if (result.ValidationFailed)
                                break;
                        }
                        if (result.ValidationFailed)
                            break;
                    }
                    // The node's own validation sees the new parent, so it can judge a position
                    // the node does not yet hold.
                    if (!result.ValidationFailed)
                        result = xmlUpdateNode.ValidateNode(newDirectParent);
                }
                if (!result.ValidationFailed)
                    result = ValidateConstraints(xmlUpdateNode, newDirectParent);

                return result;
            }

            /// <summary>
            /// Checks every constraint value of the node and returns the first failure. All pairs
            /// are still processed after a failure, so each passing value is recorded in the maps.
            /// </summary>
            private ValidationResult ValidateConstraints([NotNull] XmlUpdateNode node, [CanBeNull] object newDirectParent)
            {
                List<KeyValuePair<UniqueConstraintType, object>> constraintValuePairs;
                GetConstraintsOfNode(node, out constraintValuePairs);

                ValidationResult validationResult = ValidationResult.Empty;
                foreach (var constraintValuePair in constraintValuePairs)
                {
                    ValidationResult constraintValidation;

                    switch (constraintValuePair.Key)
                    {
                        case UniqueConstraintType.GlobalUniqueObjectName:
                            constraintValidation = ValidateGlobalUniqueIdentifier(constraintValuePair.Key, constraintValuePair.Value, node);
                            break;
                        case UniqueConstraintType.UniquePerType:
                            constraintValidation = ValidateUniquePerType(constraintValuePair.Key, constraintValuePair.Value, node);
                            break;
                        case UniqueConstraintType.UniquePerParent:
                            constraintValidation = ValidateUniquePerParent(constraintValuePair.Key, constraintValuePair.Value, node, newDirectParent);
                            break;
                        // UsedForExtendedCheck values can only come from a node's own constraint
                        // list, and reaching this case throws rather than validating.
                        case UniqueConstraintType.UsedForExtendedCheck:
                            throw new NotSupportedException("It's not allowed to use the constraint type '" + constraintValuePair.Key + "' without implementing the interface IWithUniqueConstraints.");

                        default:
                            throw new NotImplementedException("The constraint type '" + constraintValuePair.Key + "' is not implemented.");
                    }

                    // A later failure never overwrites the first one, so the earliest failing
                    // constraint is the one reported.
                    if (constraintValidation.ValidationFailed && !validationResult.ValidationFailed)
                        validationResult = constraintValidation;
                }
                return validationResult;
            }

            private ValidationResult ValidateUniquePerType(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node)
            {
                // The value is wrapped together with the node's relevant type, so equal values
                // clash only between nodes that share that type.
                object valueRepresentation = GetValueRepresentation(uniqueConstraintType, uniqueValue, node);

                return ValidateGlobalUniqueIdentifier(uniqueConstraintType, valueRepresentation, node);
            }

            /// <summary>
            /// Looks the value up under its constraint type. A different node holding it is a
            /// failure, the same node passes, and an unknown value is recorded for this node.
            /// </summary>
            private ValidationResult ValidateGlobalUniqueIdentifier(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node)
            {
                HashMap<object, XmlUpdateNode> hashMap;
                if (!constraints.TryGetValue(uniqueConstraintType, out hashMap))
                {
                    hashMap = new HashMap<object, XmlUpdateNode>();
                    constraints.Add(uniqueConstraintType, hashMap);
                }

                XmlUpdateNode foundNode;
                if (hashMap.TryGetValue(uniqueValue, out foundNode))
                {
                    // Revalidating a node that already holds the value passes, which is why
                    // rechecking an unchanged node is harmless.
                    if (!ReferenceEquals(foundNode, node))
                        return new ValidationResult(ValidationError.UniqueConstraint, uniqueValue);
                }
                else
                {
                    // Recording happens inside the check, so validating a node also reserves its
                    // value for later lookups.
                    hashMap.Add(uniqueValue, node);
                }

                return ValidationResult.Empty;
            }

            /// <summary>
            /// Fails when the collection the node belongs to, or will belong to, holds another
            /// object that is equal to the node by Equals but is not the same reference. Nothing is
            /// recorded in any map.
            /// </summary>
            private static ValidationResult ValidateUniquePerParent(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node, [CanBeNull] object newDirectParent)
            {
                #region Sets the collection of the node's new direct parent

                // used if a collection gets new child - the direct parent will be the parameter given to the method
                IEnumerable collectionOfNewDirectParent = null;
                // if the node is getting a new direct parent this Parent parameter is a container of collections
                if (newDirectParent is IEnumerable)
                    collectionOfNewDirectParent = (IEnumerable)newDirectParent;
                else if (newDirectParent is IWithChildren)
                    collectionOfNewDirectParent = ((IWithChildren)newDirectParent).GetCollectionFromType(node.GetType());
                // if the change is the parent itself we'll look for the node in the direct parent's collections
                else if (node is IWithParent)
                {
                    // Without a new parent, the node is compared against the matching collection
                    // of its current parent.
                    IWithChildren parentOfNode = ((IWithParent)node).Parent;
                    if (parentOfNode != null)
                        collectionOfNewDirectParent = parentOfNode.GetCollectionFromType(node.GetType());
                }

                // if the node is being removed the parameter "newDirectParent" will take the value null. The checks will be handled by the below if statement.
                #endregion

                // if newParentOfNode is null then no unique checks under this node are being made, otherwise no revalidations will be made at all
                if (collectionOfNewDirectParent != null)
                {
                    // The comparison uses Equals between the nodes themselves, not uniqueValue.
                    // uniqueValue is used only in the failure result.
                    foreach (object foundNode in collectionOfNewDirectParent)
                    {
                        if (object.Equals(foundNode, node) && !ReferenceEquals(foundNode, node))
                            return new ValidationResult(ValidationError.UniqueConstraint, uniqueValue);
                    }
                }
                return ValidationResult.Empty;
            }

            /// <summary>
            /// Applies the rules registered in the static validationRules dictionary for the
            /// property's declaring type and name, and returns the first failure.
            /// </summary>
            private ValidationResult ValidateNewValue([NotNull] PropertyInfo propertyInfo, [CanBeNull] object newValue)
            {
                IList<IValidationAttribute> validationRulesOfType = validationRules.GetValidationRules<IValidationAttribute>(propertyInfo.DeclaringType, propertyInfo.Name);

                foreach (IValidationAttribute validationRuleOfType in validationRulesOfType)
                {
                    ValidationResult validationResult = validationRuleOfType.Validate(propertyInfo.Name, this, newValue);
                    if (validationResult.ValidationFailed)
                        return validationResult;
                }

                return ValidationResult.Empty;
            }

            /// <summary>
            /// Subscribes the main instance to every object in otherData that it is not yet
            /// observing, tracking each one in its own sets so that Dispose and DetachEventHandlers
            /// can unsubscribe later.
            /// </summary>
            private void AttachEventHandlers([NotNull] ValidatorData otherData)
            {
                // Temporary instances have no validator to route collection events to, so they are
                // refused.
                if (validator == null)
                    throw new InvalidOperationException("Join can only be called on the 'main' data instance.");

                foreach (var node in otherData.observedCollectionsBeforeChange)
                {
                    // Put's result decides whether to subscribe, so an object already in the set
                    // is not given a second handler.
                    if (observedCollectionsBeforeChange.Put(node))
                        node.CollectionChanging += validator.OnValidateCollectionBeforeChange;
                }

                foreach (var node in otherData.observedCollectionsAfterChange)
                {
                    if (observedCollectionsAfterChange.Put(node))
                        node.CollectionChanged += validator.OnValdiateCollectionAfterChange;
                }

                foreach (var node in otherData.observedNodesBeforeChange)
                {
                    if (observedNodesBeforeChange.Put(node))
                        node.PropertyChanging += OnValidatePropertyBeforeChange;
                }

                foreach (var node in otherData.observedNodesAfterChange)
                {
                    if (observedNodesAfterChange.Put(node))
                        node.PropertyChanged += OnValidatePropertyAfterChange;
                }
            }

            /// <summary>
            /// Mirrors AttachEventHandlers. A handler is removed only for objects this instance was
            /// actually observing.
            /// </summary>
            private void DetachEventHandlers([NotNull] ValidatorData otherData)
            {
                if (validator == null)
                    throw new InvalidOperationException("Remove can only be called on the 'main' data instance.");

                foreach (var node in otherData.observedCollectionsBeforeChange)
                {
                    if (observedCollectionsBeforeChange.Remove(node))
                        node.CollectionChanging -= validator.OnValidateCollectionBeforeChange;
                }

                foreach (var node in otherData.observedCollectionsAfterChange)
                {
                    if (observedCollectionsAfterChange.Remove(node))
                        node.CollectionChanged -= validator.OnValdiateCollectionAfterChange;
                }

                foreach (var node in otherData.observedNodesBeforeChange)
                {
                    if (observedNodesBeforeChange.Remove(node))
                        node.PropertyChanging -= OnValidatePropertyBeforeChange;
                }

                foreach (var node in otherData.observedNodesAfterChange)
                {
                    if (observedNodesAfterChange.Remove(node))
                        node.PropertyChanged -= OnValidatePropertyAfterChange;
                }
            }

            /// <summary>
            /// Releases every constraint value the node currently has, as read from the node before
            /// the change. The pair form names the node as well as the value.
            /// </summary>
            private void RemoveConstraintValuesOfNode([NotNull] XmlUpdateNode node)
            {
                List<KeyValuePair<UniqueConstraintType, object>> constraintValuePairs;
                GetConstraintsOfNode(node, out constraintValuePairs);

                HashMap<object, XmlUpdateNode> hashMap;
                foreach (var constraintValuePair in constraintValuePairs)
                {
                    if (constraints.TryGetValue(constraintValuePair.Key, out hashMap))
                    {
                        object valueRepresentation = GetValueRepresentation(constraintValuePair.Key, constraintValuePair.Value, node);

                        // UniquePerType values are stored wrapped, so the same representation used
                        // when recording must be rebuilt here for the removal to match.
                        hashMap.Remove(new KeyValuePair<object, XmlUpdateNode>(valueRepresentation, node));
                    }
                }
            }

            /// <summary>
            /// Returns false when the new value is already recorded under the attribute's
            /// constraint type, and otherwise releases the old value. The new value itself is
            /// recorded later, by the after-change revalidation.
            /// </summary>
            private bool CheckAndRemoveConstraintsOfNewPropertyValue([NotNull] XmlUpdateNode node, [NotNull] UniqueConstraintPropertyAttribute attribute, [CanBeNull] object newValue, [CanBeNull] object oldValue)
            {
                // Do constraint checks only if the property's old value is different from the new one.
                if (object.Equals(oldValue, newValue))
                    return true;

                HashMap<object, XmlUpdateNode> hashMap;
                // If no value of this constraint type has been recorded yet, nothing can clash and
                // nothing needs releasing.
                if (constraints.TryGetValue(attribute.Type, out hashMap))
                {
                    bool newValueIsNullOrStringEmpty = CheckForNullOrStringEmpty(newValue);
                    object valueRepresentation = GetValueRepresentation(attribute.Type, newValue, node);
                    // Null and empty-string values take part in uniqueness only when the
                    // attribute's CheckNullForUniqueness flag is set. Otherwise any number of
                    // nodes may leave the property empty.
                    if (!newValueIsNullOrStringEmpty || attribute.CheckNullForUniqueness)
                    {
                        if (hashMap.ContainsKey(valueRepresentation))
                            return false;
                    }

                    // The old value is released under the same null or empty rule by which it
                    // would have been recorded.
                    bool oldValueIsNullOrStringEmpty = CheckForNullOrStringEmpty(oldValue);
                    object valueRepresentationOld = GetValueRepresentation(attribute.Type, oldValue, node);
                    if (!oldValueIsNullOrStringEmpty || attribute.CheckNullForUniqueness)
                    {
                        hashMap.Remove(new KeyValuePair<object, XmlUpdateNode>(valueRepresentationOld, node));
                    }
                }

                return true;
            }

            /// <summary>
            /// Lists a node's (constraint type, value) pairs. A node implementing
            /// IWithUniqueConstraints supplies its own list. Otherwise public instance properties
            /// carrying the constraint attribute are read, and only their first attribute counts.
            /// </summary>
            private static void GetConstraintsOfNode([NotNull] XmlUpdateNode node, [NotNull] out List<KeyValuePair<UniqueConstraintType, object>> constraintValuePairs)
            {
                IWithUniqueConstraints nodeWithConstraints = node as IWithUniqueConstraints;
                constraintValuePairs = new List<KeyValuePair<UniqueConstraintType, object>>();

                if (null != nodeWithConstraints)
                {
                    foreach (UniqueConstraint uniqueConstraint in nodeWithConstraints.Constraints)
                        constraintValuePairs.Add(new KeyValuePair<UniqueConstraintType, object>(uniqueConstraint.Type, uniqueConstraint.GetUniqueValue()));
                }
                else
                {
                    var type = node.GetType();

                    // The null or empty filter is applied only on this reflection path. Values
                    // from IWithUniqueConstraints are taken as given.
                    foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public))
                    {
                        UniqueConstraintPropertyAttribute[] constraintAttributes = (UniqueConstraintPropertyAttribute[])propertyInfo.GetCustomAttributesCached(typeof(UniqueConstraintPropertyAttribute), true);
                        if (constraintAttributes.Length > 0)
                        {
                            var constraintType = constraintAttributes[0].Type;
                            var constraintValue = propertyInfo.GetValue(node, null);
                            bool valueIsNullOrStringEmpty = CheckForNullOrStringEmpty(constraintValue);
                            if (!valueIsNullOrStringEmpty || constraintAttributes[0].CheckNullForUniqueness)
                                constraintValuePairs.Add(new KeyValuePair<UniqueConstraintType, object>(constraintType, constraintValue));
                        }
                    }
                }

            }

            /// <summary>
            /// For UniquePerType the value is wrapped with the node's relevant type, and for every
            /// other constraint type it is returned unchanged.
            /// </summary>
            [CanBeNull]
            private static object GetValueRepresentation(UniqueConstraintType uniqueConstraintType, [CanBeNull] object uniqueValue, [NotNull] XmlUpdateNode node)
            {
                if (uniqueConstraintType == UniqueConstraintType.UniquePerType)
                    return new UniquePerTypeContainer(node, uniqueValue);

                return uniqueValue;
            }

            /// <summary>
            /// Only null and the zero-length string count as empty. A string of spaces is a real
            /// value.
            /// </summary>
            private static bool CheckForNullOrStringEmpty([CanBeNull] object value)
            {
                return (value == null || (value is string && ((string)value).Length == 0));
            }

            static ValidatorData()
            {
                // The logger is created lazily, on first use, for the type that declares this
                // constructor.
                logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));
                // Starts as an empty dictionary. Rules are read from it through GetValidationRules
                // by declaring type and property name.
                validationRules = new Dictionary<UserTagKey, IList<IValidationAttribute>>();
            }

            #region Nested type: UniquePerTypeContainer

            private partial class UniquePerTypeContainer
            {
                /// <summary>
                /// Key for UniquePerType constraints. Two containers are equal only when both their
                /// values and their relevant types are equal.
                /// </summary>
                public UniquePerTypeContainer([NotNull] XmlUpdateNode node, [CanBeNull] object uniqueValue)
                {
                    relevantType = GetRelevantType(node);
                    this.uniqueValue = uniqueValue;
                }

                /// <inheritdoc />
                public override bool Equals([CanBeNull] object obj)
                {
                    UniquePerTypeContainer other = obj as UniquePerTypeContainer;
                    if (other == null)
                        return false;

                    // Values are compared with object.Equals, so two null values count as equal.
                    if (!object.Equals(uniqueValue, other.uniqueValue))
                        return false;

                    return relevantType.Equals(other.relevantType);
                }

                /// <inheritdoc />
                public override int GetHashCode()
                {
                    // Equal containers have the same type and equal values, and therefore equal
                    // hashes. A null value changes the hash in a different way than a non-null
                    // one.
                    int hash = relevantType.GetHashCode();

                    if (uniqueValue != null)
                        hash ^= XmlUpdateNode.RotateHashCode(uniqueValue.GetHashCode(), 11);
                    else
                        hash = XmlUpdateNode.RotateHashCode(hash, 22);
                    return hash;
                }

                /// <summary>
                /// Finds the ancestor type that derives directly from XmlUpdateNode or
                /// StructureNode. For example, for class B derived from A, where A derives from
                /// StructureNode, the result is A, so all subclasses of A share one value space.
                /// </summary>
                [NotNull]
                private static Type GetRelevantType([NotNull] XmlUpdateNode node)
                {
                    Type relevantType = node.GetType();
                    Type xmlUpdateNodeType = typeof(XmlUpdateNode);
                    Type structureNodeType = typeof(StructureNode);

                    // XmlUpdateNode and StructureNode themselves are returned unchanged, since
                    // they have no qualifying ancestor.
                    if (relevantType != xmlUpdateNodeType && relevantType != structureNodeType)
                    {
                        // Climbs one base type at a time until the next base would be one of the
                        // two root node types.
                        while (relevantType.BaseType != xmlUpdateNodeType && relevantType.BaseType != structureNodeType)
                            relevantType = relevantType.BaseType;
                    }

                    return relevantType;
                }
            }

            #endregion

        }

        #endregion
    }
}
