/*
 * Base state and helpers shared by the nodes of an update structure. Property setters go through
 * the ReplaceValue, ReplaceParent, ReplaceResourceElement and ReplaceCollection helpers. Each
 * helper compares the old and new value, raises PropertyChanging with the new value, stores it and
 * then raises PropertyChanged; when no property name is given, it assigns without events.
 * ReplaceParent also follows the parent's AutomaticUpdateChanged event, so the
 * AutomaticUpdateEnabled flag flows down the tree. Further helpers enumerate properties by
 * reflection, keep unknown XML attributes and elements for writing back, normalize text, and build
 * validation results, log warnings and XmlExceptions while reading XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Streams;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Base class for all nodes of structure for automatic updates.
    /// <para>
    /// This class implements various methods for working with values during automatic updates of the structure. Share the common methods for UI and update module.
    /// </para>
    /// </summary>
    [Serializable]
    public abstract partial class XmlUpdateNode : IUpdateAutomation, INotifyPropertyChanged, INotifyPropertyChangingExtended, INotifyPropertyChanging, ISerializable
    {
        /// <summary>
        /// Backing field that is only changed through AutomaticUpdateEnabled, so
        /// AutomaticUpdateChanged fires on each real change.
        /// </summary>
        private bool automaticUpdateEnabled;
        private bool belongsToExternalDataModel;

        /// <summary>
        /// Wraps a plain PropertyChangingEventHandler so it can subscribe to the extended
        /// PropertyChanging event. The original handler is kept so that removal can find the
        /// wrapper.
        /// </summary>
        private class PropertyChangingInvocator
        {
            private bool automaticUpdateEnabled;
            private bool belongsToExternalDataModel;

            internal readonly PropertyChangingEventHandler handler;

            internal PropertyChangingInvocator([NotNull] PropertyChangingEventHandler handler)
            {
                this.handler = handler;
            }

            internal void OnPropertyChanging([NotNull] object sender, [NotNull] PropertyChangingExtendedEventArgs e)
            {
                handler(sender, e);
            }
        }

        protected XmlUpdateNode()
        {
        }

        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public virtual bool AutomaticUpdateEnabled
        {
            get
            {
                return automaticUpdateEnabled;
            }

            set
            {
                // The null property name means PropertyChanging and PropertyChanged are not raised
                // here; only AutomaticUpdateChanged reports the change. Children attached through
                // ReplaceParent copy the new value, so a change cascades down the tree.
                if (ReplaceValue(ref automaticUpdateEnabled, value, null))
                {
                    FireAutomaticUpdateChanged();
                }
            }
        }

        public event EventHandler<EventArgs> AutomaticUpdateChanged;

        private void FireAutomaticUpdateChanged()
        {
            if (AutomaticUpdateChanged != null)
            {
                AutomaticUpdateChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler<PropertyChangingExtendedEventArgs> PropertyChanging;

        /// <summary>
        /// Subscribers through INotifyPropertyChanging are wrapped and added to the extended event,
        /// so both interfaces share one invocation list.
        /// </summary>
        event PropertyChangingEventHandler INotifyPropertyChanging.PropertyChanging
        {
            add
            {
                PropertyChangingInvocator invocator = new PropertyChangingInvocator(value);
                PropertyChanging += invocator.OnPropertyChanging;
            }

            remove
            {
                if (PropertyChanging == null)
                {
                    return;
                }

                Delegate[] invocations = PropertyChanging.GetInvocationList();
                // The scan runs from the end, so the most recently added wrapper of the same
                // handler is removed first, and only one per call. Delegates added directly to the
                // extended event have no invocator target and are passed over.
                for (int index = invocations.Length - 1; index >= 0; index--)
                {
                    Delegate invocation = invocations[index];

                    PropertyChangingInvocator invoker = invocation.Target as PropertyChangingInvocator;
                    if (invoker == null)
                    {
                        continue;
                    }

                    // The comparison uses delegate equality (same method and target), so a new but
                    // equal delegate instance still matches.
                    if ((Delegate)(object)value == invoker.handler)
                    {
                        PropertyChanging -= invoker.OnPropertyChanging;
                        break;
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Attributes of this node's element that this version does not know; they are written back as read.
        /// </summary>
        [CanBeNull]
        [XmlAnyAttribute]
        [DiffIgnore]
        [Browsable(false)]
        public List<XmlAttribute> UnknownAttributes { get; set; }

        /// <summary>
        /// Child elements of this node's element that this version does not know; they are written back as read.
        /// </summary>
        [CanBeNull]
        [XmlAnyElement]
        [DiffIgnore]
        [Browsable(false)]
        public List<XmlElement> UnknownElements { get; set; }

        /// <summary>
        /// Raised before the field changes and carries the incoming value, so listeners see both
        /// the old and the new state.
        /// </summary>
        protected void OnPropertyChanging([NotNull] string propertyName, [CanBeNull] object newValue)
        {
            OnPropertyChanging(new PropertyChangingExtendedEventArgs(propertyName, newValue));
        }

        protected void OnPropertyChanging([NotNull] PropertyChangingExtendedEventArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // listener unsubscribes in between.
            EventHandler<PropertyChangingExtendedEventArgs> handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        protected void OnPropertyChanged([NotNull] string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged([NotNull] PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Gets or sets value specifying whether node exists in external data model.
        /// </summary>
        [XmlIgnore]
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "BelongsToExternalDataModel property is used only for the CST. Interface method should not be called.")]
        [DiffIgnore]
        [Browsable(false)]
        public virtual bool BelongsToExternalDataModel
        {
            get
            {
                return belongsToExternalDataModel;
            }

            set
            {
                // Unlike AutomaticUpdateEnabled, this passes its name, so the standard changing
                // and changed events fire.
                ReplaceValue(ref belongsToExternalDataModel, value, "BelongsToExternalDataModel");
            }
        }

        [NotNull]
        public IEnumerable<PropertyInfo> GetProperties()
        {
            // Default property set: public instance properties that are read-write and not marked
            // DiffIgnore. The two flags and the unknown-node lists are therefore left out.
            return GetProperties(propertyInfo => propertyInfo.CanRead && propertyInfo.CanWrite && !propertyInfo.IsDefinedCached(typeof(DiffIgnoreAttribute), false));
        }

        [NotNull]
        public IEnumerable<PropertyInfo> GetProperties([NotNull] Func<PropertyInfo, bool> predicate)
        {
            return GetProperties(BindingFlags.Public | BindingFlags.Instance, predicate);
        }

        [NotNull]
        protected IEnumerable<PropertyInfo> GetProperties(BindingFlags bindingFlags, [NotNull] Func<PropertyInfo, bool> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            // Because this is an iterator, the null check above and the reflection call run only
            // when the result is enumerated, and again on each enumeration.
            foreach (PropertyInfo propertyInfo in GetType().GetProperties(bindingFlags))
            {
                if (predicate(propertyInfo))
                {
                    yield return propertyInfo;
                }
            }
        }

        [NotNull]
        public virtual string GetRepresentationText([CanBeNull] params string[] propertyNames)
        {
            // With no names given, Caption is tried first and then Name.
            if (propertyNames == null || propertyNames.Length == 0)
            {
                propertyNames = new[] { "Caption", "Name" };
            }

            foreach (string propertyName in propertyNames)
            {
                // The lookup is on the runtime type and its public properties. A name that doesn't
                // exist leaves returnValue null and moves on to the next name.
                var property = GetType().GetProperty(propertyName);
                string returnValue = null;
                if (property != null)
                {
                    var value = property.GetValue(this, null);
                    if (value == null)
                    {
                        continue;
                    }

                    // A ResourceElement contributes its Text, a string contributes itself and any
                    // other value its ToString. Empty text falls through to the next name. For
                    // example, Caption null and Name "Pipe" gives "Pipe"; if both are empty, the
                    // runtime class name is returned.
                    if (value is ResourceElement)
                    {
                        ResourceElement resourceElement = (ResourceElement)value;
                        returnValue = resourceElement.Text;
                    }
                    else if (value is string)
                    {
                        returnValue = (string)value;
                    }
                    else
                    {
                        returnValue = value.ToString();
                    }
                }

                if (!string.IsNullOrEmpty(returnValue))
                {
                    return returnValue;
                }
            }

            return GetType().Name;
        }

        protected virtual bool ReplaceValue([CanBeNull] ref string valueField, [CanBeNull] string newValue, [CanBeNull] string propertyName)
        {
            // The string overloads always end with NormalizeLineEndings, so stored text uses
            // "\r\n" line endings.
            return ReplaceValue(ref valueField, newValue, propertyName, new Func<string, string>[] { NormalizeLineEndings });
        }

        protected virtual bool ReplaceValue([CanBeNull] ref string valueField, [CanBeNull] string newValue, [CanBeNull] string propertyName, [CanBeNull] Func<string, string> normalizer)
        {
            Func<string, string>[] normalizers;
            if (normalizer != null)
            {
                // A custom normalizer runs before the line-ending one. For example, with
                // NormalizeToUpper, "a\nb" becomes "A\nB" and then "A\r\nB".
                normalizers = new Func<string, string>[] { normalizer, NormalizeLineEndings };
            }
            else
            {
                normalizers = new Func<string, string>[] { NormalizeLineEndings };
            }

            return ReplaceValue(ref valueField, newValue, propertyName, normalizers);
        }

        protected virtual bool ReplaceValue([CanBeNull] ref string valueField, [CanBeNull] string newValue, [CanBeNull] string propertyName, [NotNull] Func<string, string>[] normalizers)
        {
            if (normalizers == null)
            {
                throw new ArgumentNullException("normalizers");
            }

            // Normalizers run in array order, each taking the previous output. A null entry throws
            // before the field or any event is touched.
            for (int normalizerIndex = 0; normalizerIndex < normalizers.Length; normalizerIndex++)
            {
                Func<string, string> normalizer = normalizers[normalizerIndex];
                if (normalizer == null)
                {
                    throw new ArgumentException("The values of the normalizers parameter shouldn't be null.", "normalizers");
                }

                newValue = normalizer(newValue);
            }

            // The ordinal comparison happens after normalization. Setting "x\n" when the field
            // already holds "x\r\n" reports no change and raises no events.
            if (string.Equals(valueField, newValue, StringComparison.Ordinal))
            {
                return false;
            }

            // A null propertyName assigns the field without events but still returns true.
            if (propertyName != null)
            {
                OnPropertyChanging(propertyName, newValue);
            }

            valueField = newValue;

            if (propertyName != null)
            {
                OnPropertyChanged(propertyName);
            }

            // True tells the caller the value changed. AutomaticUpdateEnabled relies on this to
            // decide whether to fire its own event.
            return true;
        }

        protected virtual bool ReplaceValue<TField>([CanBeNull] ref TField valueField, [CanBeNull] TField newValue, [CanBeNull] string propertyName)
        {
            // Non-string fields get no default normalizer.
            return ReplaceValue(ref valueField, newValue, propertyName, new Func<TField, TField>[0]);
        }

        protected virtual bool ReplaceValue<TField>([CanBeNull] ref TField valueField, [CanBeNull] TField newValue, [CanBeNull] string propertyName, [CanBeNull] Func<TField, TField> normalizer)
        {
            Func<TField, TField>[] normalizers;
            if (normalizer != null)
            {
                normalizers = new Func<TField, TField>[] { normalizer };
            }
            else
            {
                normalizers = new Func<TField, TField>[0];
            }

            return ReplaceValue(ref valueField, newValue, propertyName, normalizers);
        }

        protected virtual bool ReplaceValue<TField>([CanBeNull] ref TField valueField, [CanBeNull] TField newValue, [CanBeNull] string propertyName, [NotNull] Func<TField, TField>[] normalizers)
        {
            if (normalizers == null)
            {
                throw new ArgumentNullException("normalizers");
            }

            for (int normalizerIndex = 0; normalizerIndex < normalizers.Length; normalizerIndex++)
            {
                Func<TField, TField> normalizer = normalizers[normalizerIndex];
                if (normalizer == null)
                {
                    throw new ArgumentException("The values of the normalizers parameter shouldn't be null.", "normalizers");
                }

                newValue = normalizer(newValue);
            }

            // Value types are compared with object.Equals after boxing, and reference types by
            // identity. An equal but distinct reference instance therefore counts as a change and
            // raises events.
            if (typeof(TField).IsValueType)
            {
                if (object.Equals(valueField, newValue))
                {
                    return false;
                }
            }
            else
            {
                if ((object)valueField == (object)newValue)
                {
                    return false;
                }
            }

            if (propertyName != null)
            {
                OnPropertyChanging(propertyName, newValue);
            }

            valueField = newValue;

            if (propertyName != null)
            {
                OnPropertyChanged(propertyName);
            }

            return true;
        }


        [SuppressMessage("ReSharper", "ReplaceWithSingleCallToFirstOrDefault", Justification = "Object variants are required to avoid cast.")]
        protected virtual bool ReplaceParent<TParent>([CanBeNull] ref TParent parentField, [CanBeNull] TParent newParent, [NotNull] string propertyName) where TParent : class, IWithChildren
        {
            // Parents are compared by reference because of the class constraint.
            if (parentField == newParent)
            {
                return false;
            }

            // Listeners are told before the old parent is detached, while parentField still holds
            // it.
            OnPropertyChanging(propertyName, newParent);

            IUpdateAutomation oldParentAsUpdateAutomation = parentField as IUpdateAutomation;
            if (oldParentAsUpdateAutomation != null)
            {
                // Detaching from the old parent stops its later flag changes from reaching this
                // node.
                oldParentAsUpdateAutomation.AutomaticUpdateChanged -= Parent_AutomaticUpdateChanged;
            }

            parentField = newParent;

            IUpdateAutomation newParentAsUpdateAutomation = parentField as IUpdateAutomation;
            if (newParentAsUpdateAutomation != null)
            {
                newParentAsUpdateAutomation.AutomaticUpdateChanged += Parent_AutomaticUpdateChanged;
                // The node takes the new parent's current flag at once. When the new parent is
                // null or isn't an IUpdateAutomation, the node keeps its own flag and follows no
                // one.
                AutomaticUpdateEnabled = newParentAsUpdateAutomation.AutomaticUpdateEnabled;
            }

            OnPropertyChanged(propertyName);
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "The validation is done without explicit throw of exception.")]
        private void Parent_AutomaticUpdateChanged([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Only subscribed on IUpdateAutomation parents in ReplaceParent, so the cast holds.
            // Setting the flag fires this node's own AutomaticUpdateChanged when the value
            // differs, which passes the change on to its children.
            var senderAsUpdateAutomation = (IUpdateAutomation)sender;
            AutomaticUpdateEnabled = senderAsUpdateAutomation.AutomaticUpdateEnabled;
        }

        /// <summary>
        /// Marked obsolete as an error, so any use fails to build; the body only returns false.
        /// </summary>
        [Obsolete("Please use overload method without the maxTextLength instead, the max length can be tested with the ValidationMaxLength attribute.", true)]
        protected bool ReplaceResourceElement([CanBeNull] ref ResourceElement resourceField, [CanBeNull] ResourceElement newValue, int? maxTextLength, [NotNull] PropertyChangedEventHandler propertyChangedEventHandler, [CanBeNull] string resourceKeyAddition, [CanBeNull] string propertyName)
        {
            return false;
        }

        protected bool ReplaceResourceElement([CanBeNull] ref ResourceElement resourceField, [CanBeNull] ResourceElement newValue, [NotNull] PropertyChangedEventHandler propertyChangedEventHandler, [CanBeNull] string resourceKeyAddition, [CanBeNull] string propertyName)
        {
            // A null propertyName means no events are raised; an empty name is rejected.
            if (propertyName != null && propertyName.Length == 0)
            {
                throw new ArgumentException("Empty string is not valid for propertyName", "propertyName");
            }

            // The same instance assigned again changes nothing and raises nothing.
            if (resourceField == newValue)
            {
                return false;
            }

            if (propertyName != null)
            {
                OnPropertyChanging(propertyName, newValue);
            }

            // The old element is released: its change handler is removed and its Parent is
            // cleared, so it no longer reports into this node.
            if (resourceField != null)
            {
                resourceField.PropertyChanged -= propertyChangedEventHandler;
                resourceField.Parent = null;
            }

            resourceField = newValue;
            if (resourceField != null)
            {
                // The new element gets its key addition and Parent before the handler is attached,
                // so those assignments are not reported through propertyChangedEventHandler.
                resourceField.ResourceKeyAddition = resourceKeyAddition;
                resourceField.Parent = this;
                resourceField.PropertyChanged += propertyChangedEventHandler;
            }

            if (propertyName != null)
            {
                OnPropertyChanged(propertyName);
            }

            return true;
        }

        [DelegationMethod]
        protected bool ReplaceCollection<T>([CanBeNull] ref ObservableCollection<T> collectionField, [NotNull] ObservableCollection<T> newCollection, [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName) where T : StructureNode, IWithParent
        {
            return ReplaceCollection(ref collectionField, newCollection, null, changedEventHandler, propertyName);
        }

        protected bool ReplaceCollection<T>([CanBeNull] ref ObservableCollection<T> collectionField, [NotNull] ObservableCollection<T> newCollection, [CanBeNull] EventHandler<NotifyCollectionChangingEventArgs> changingEventHandler, [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName) where T : StructureNode, IWithParent
        {
            // All three arguments are required. An empty propertyName is also reported as
            // ArgumentNullException.
            if (newCollection == null)
            {
                throw new ArgumentNullException("newCollection");
            }

            if (changedEventHandler == null)
            {
                throw new ArgumentNullException("changedEventHandler");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            // The same instance returns false without rebinding handlers.
            if (collectionField == newCollection)
            {
                return false;
            }

            OnPropertyChanging(propertyName, newCollection);
            if (collectionField != null)
            {
                if (changingEventHandler != null)
                {
                    collectionField.CollectionChanging -= changingEventHandler;
                }

                collectionField.CollectionChanged -= changedEventHandler;
                // The old collection's Parent is cleared so it no longer points at this node.
                collectionField.Parent = null;
            }

            collectionField = newCollection;
            // Parent is only assigned when this node implements IWithChildren. Otherwise the new
            // collection's Parent stays as it was.
            if (this is IWithChildren)
            {
                collectionField.Parent = (IWithChildren)this;
            }

            // The changed handler is always attached to the new collection; the changing handler
            // only when one was given.
            collectionField.CollectionChanged += changedEventHandler;

            if (changingEventHandler != null)
            {
                collectionField.CollectionChanging += changingEventHandler;
            }

            OnPropertyChanged(propertyName);
            return true;
        }

        [DelegationMethod]
        protected bool ReplaceCollection<T>([CanBeNull] ref System.Collections.ObjectModel.ObservableCollection<T> collectionField, [NotNull] System.Collections.ObjectModel.ObservableCollection<T> newCollection, [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName)
        {
            return ReplaceCollection(ref collectionField, newCollection, null, changedEventHandler, propertyName);
        }

        protected bool ReplaceCollection<T>([CanBeNull] ref System.Collections.ObjectModel.ObservableCollection<T> collectionField, [NotNull] System.Collections.ObjectModel.ObservableCollection<T> newCollection, [CanBeNull] EventHandler<NotifyCollectionChangingEventArgs> changingEventHandler, [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName)
        {
            if (newCollection == null)
            {
                throw new ArgumentNullException("newCollection");
            }

            if (changedEventHandler == null)
            {
                throw new ArgumentNullException("changedEventHandler");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            if (collectionField == newCollection)
            {
                return false;
            }

            OnPropertyChanging(propertyName, newCollection);
            if (collectionField != null)
            {
                // A framework ObservableCollection has no CollectionChanging event, so the
                // changing handler is used only when the instance also implements
                // INotifyCollectionChanging. This overload does no Parent handling.
                if (changingEventHandler != null && collectionField is INotifyCollectionChanging)
                {
                    ((INotifyCollectionChanging)collectionField).CollectionChanging -= changingEventHandler;
                }

                collectionField.CollectionChanged -= changedEventHandler;
            }

            collectionField = newCollection;

            collectionField.CollectionChanged += changedEventHandler;

            if (changingEventHandler != null && collectionField is INotifyCollectionChanging)
            {
                ((INotifyCollectionChanging)collectionField).CollectionChanging += changingEventHandler;
            }

            OnPropertyChanged(propertyName);
            return true;
        }

        [CanBeNull]
        protected string NormalizeLineEndings([CanBeNull] string value)
        {
            // Null and empty strings come back unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Searching the first line ending that is not "\r\n"
            int replaceFrom = -1;
            // This first pass finds the first line break that is not part of a "\r\n" pair. A
            // string with only "\r\n" breaks returns the same instance without building a new one.
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];

                if (c == '\r')
                {
                    // The pre-increment moves past the '\n' of a pair. For a lone '\r', including
                    // one at the end, i has already moved, so i - 1 points back at the '\r'.
                    if (++i == value.Length || value[i] != '\n')
                    {
                        replaceFrom = i - 1; // Found no complete line ending on first "\r"
                        break;
                    }
                }
                else if (c == '\n')
                {
                    replaceFrom = i; // Found no complete line ending on first "\n"
                    break;
                }
            }

            if (replaceFrom == -1)
            {
                return value;
            }

            var newStringBuilder = new StringBuilder(value.Length);
            // The part before the first lone break is copied as is.
            newStringBuilder.Append(value, 0, replaceFrom);

            for (int i = replaceFrom; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\r' || c == '\n')
                {
                    if (i + 1 < value.Length)
                    {
                        // A "\r\n" or "\n\r" pair becomes one "\r\n", and a lone '\r' or '\n' also
                        // becomes "\r\n". For example, "a\nb\r\nc" gives "a\r\nb\r\nc", "x\n\ry"
                        // gives "x\r\ny" and "x\r" gives "x\r\n".
                        if (value[i + 1] == (c == '\r' ? '\n' : '\r'))
                        {
                            i++;
                        }
                    }

                    newStringBuilder.Append("\r\n");
                    continue;
                }

                newStringBuilder.Append(c);
            }

            return newStringBuilder.ToString();
        }

        [CanBeNull]
        protected string NormalizeToUpper([CanBeNull] string value)
        {
            if (value == null)
            {
                return null;
            }

            // Uses invariant-culture upper-casing, so the result doesn't depend on the current
            // culture. Its signature fits the normalizer parameter of ReplaceValue.
            return value.ToUpperInvariant();
        }

        /// <summary>
        /// Static cache from runtime type to the matching closed ReboxGeneric method, shared by all
        /// nodes. A new map is built as a copy and then published, so a published map is not
        /// changed afterwards.
        /// </summary>
        private static HashMap<Type, MethodInfo> reboxMethodsMap;

        [NotNull]
        protected object ReBox([NotNull] object boxedValue)
        {
            // boxedValue must not be null, since its runtime type selects the method.
            Type boxedValueType = boxedValue.GetType();
            MethodInfo reBoxMethod;

            // Fast path: the map is read without a lock.
            if (reboxMethodsMap != null && reboxMethodsMap.TryGetValue(boxedValueType, out reBoxMethod))
            {
                return reBoxMethod.Invoke(this, new[] { boxedValue });
            }

            // The method is found by its name string, so renaming ReboxGeneric breaks this lookup.
            // Invoke passes the argument in and returns the result as object; a value-type result
            // comes back in a fresh box, and a reference is returned as the same object.
            reBoxMethod = typeof(XmlUpdateNode).GetMethod("ReboxGeneric", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(boxedValueType);
            HashMap<Type, MethodInfo> originalValue, newValue;
            do
            {
                // Copy-on-write loop: it clones the current map (or starts an empty one), adds the
                // entry and tries to swap the copy in with CompareExchange. The loop repeats only
                // while Put returns true and the swap found a different map than the one copied.
                originalValue = reboxMethodsMap;
                newValue = originalValue == null ? new HashMap<Type, MethodInfo>() : originalValue.Clone();
            }
            while (newValue.Put(boxedValueType, reBoxMethod) && originalValue != System.Threading.Interlocked.CompareExchange(ref reboxMethodsMap, newValue, originalValue));

            return reBoxMethod.Invoke(this, new[] { boxedValue });
        }

        [Obfuscation(Exclude = true)]
        [UsedImplicitly]
        private static T ReboxGeneric<T>(T value)
        {
            return value;
        }

        protected void WriteUnknownAttributes([NotNull] XmlWriter writer, [CanBeNull] List<XmlAttribute> unknownAttributes)
        {
            // A null list writes nothing.
            if (unknownAttributes == null)
            {
                return;
            }

            // XmlAttribute.WriteTo writes an attribute, so this must run while the writer is still
            // on the element's start tag, before WriteUnknownElements or any child content.
            foreach (XmlAttribute unknownAttribute in unknownAttributes)
            {
                unknownAttribute.WriteTo(writer);
            }
        }

        protected void WriteUnknownElements([NotNull] XmlWriter writer, [CanBeNull] List<XmlElement> unknownElements)
        {
            if (unknownElements == null)
            {
                return;
            }

            foreach (XmlElement unknownElement in unknownElements)
            {
                // Each element is written with its whole subtree, as it was read.
                unknownElement.WriteTo(writer);
            }
        }

        protected static TCollection CloneCollection<TCollection, TItems>(TCollection orig) where TCollection : ICollection<TItems>
        {
            // A null input returns null rather than an empty collection.
            if (orig == null)
            {
                return default(TCollection);
            }

            // Copy all items to new instance of the collection
            TCollection clone = Activator.CreateInstance<TCollection>();
            // Activator.CreateInstance needs TCollection to have a public parameterless
            // constructor. ICloneable items are cloned, value types are copied by assignment and
            // null items stay null. Any other item type throws NotImplementedException.
            foreach (TItems item in orig)
            {
                TItems clonedItem = default(TItems);
                if (item != null)
                {
                    if (item is ICloneable)
                    {
                        clonedItem = (TItems)((ICloneable)item).Clone();
                    }
                    else if (item is ValueType)
                    {
                        clonedItem = item;
                    }
                    else
                    {
                        throw new NotImplementedException(string.Format("Unable to clone the type '{0}'", item.GetType()));
                    }
                }

                clone.Add(clonedItem);
            }

            return clone;
        }

        /// <summary>
        /// The logger is created on first use, so none is looked up until a node logs.
        /// </summary>
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// A single static instance shared by every node and derived class.
        /// </summary>
        protected static Random randomGeneratorForDefaultValues = new Random();

        public virtual void InitWithValidatingValues()
        {
            // A null filter means every qualifying property is visited.
            InitWithValidatingValues(null);
        }

        protected virtual void InitWithValidatingValues([CanBeNull] Func<PropertyInfo, bool> propertyFilter)
        {
            // A node marked for deletion is skipped together with everything below it.
            if (this is IOperation && ((IOperation)this).Operation == StructureOperation.Delete)
            {
                // Nothing to init when the node is marked as deleted.
                return;
            }

            if (propertyFilter == null)
            {
                propertyFilter = (PropertyInfo info) => true;
            }

            Type xmlNodeType = typeof(XmlUpdateNode);
            Type enumerableType = typeof(IEnumerable);
            Type stringType = typeof(string);
            // Candidates come from the default property set. A property qualifies if its type
            // derives from XmlUpdateNode, or if it is a generic non-string enumerable whose first
            // type argument is an XmlUpdateNode type, such as a List of nodes; the filter is then
            // applied.
            IEnumerable<PropertyInfo> propertiesToInit = GetProperties().Where(property => (property.PropertyType.IsSubclassOf(xmlNodeType) || (enumerableType.IsAssignableFrom(property.PropertyType) && property.PropertyType != stringType && property.PropertyType.IsGenericType && xmlNodeType.IsAssignableFrom(property.PropertyType.GetGenericArguments()[0]))) && propertyFilter(property));

            foreach (PropertyInfo property in propertiesToInit)
            {
                object value = property.GetValue(this, null);
                if (value == null)
                {
                    continue;
                }

                if (value is XmlUpdateNode)
                {
                    ((XmlUpdateNode)value).InitWithValidatingValues();
                    continue;
                }

                IEnumerable enumerable = value as IEnumerable;
                if (enumerable == null)
                {
                    continue;
                }

                // Each element is cast to XmlUpdateNode, and null entries are passed over.
                foreach (XmlUpdateNode node in enumerable)
                {
                    if (node == null)
                    {
                        continue;
                    }

                    node.InitWithValidatingValues();
                }
            }
        }

        /// <summary>
        /// Validates this node in its current place.
        /// </summary>
        public ValidationResult ValidateNode()
        {
            return ValidateNode(null);
        }

        public virtual ValidationResult ValidateNode([CanBeNull] object newDirectParent)
        {
            // The base implementation ignores newDirectParent and reports no error.
            return ValidationResult.Empty;
        }

        protected static ValidationResult ValidateMultiple([NotNull] params ValidationResult[] results)
        {
            // The first failed result wins, so argument order sets priority. The caller has
            // already evaluated every argument, and an empty array gives Empty.
            for (int index = 0, length = results.Length; index < length; index++)
            {
                ValidationResult result = results[index];
                if (result.ValidationFailed)
                {
                    return result;
                }
            }

            return ValidationResult.Empty;
        }

        protected ValidationResult ValidateNotNull([CanBeNull] object value, [NotNull] string propertyName)
        {
            // An empty string counts as missing. "" fails with ValueIsNull, while " " passes.
            var valueAsString = value as string;
            if (valueAsString != null)
            {
                if (!string.IsNullOrEmpty(valueAsString))
                {
                    return ValidationResult.Empty;
                }
            }
            else if (value != null)
            {
                return ValidationResult.Empty;
            }

            return new ValidationResult(ValidationError.ValueIsNull, null, null, propertyName);
        }

        protected ValidationResult ValidateStringLength([CanBeNull] string value, int maxLength, [NotNull] string propertyName)
        {
            if (value != null)
            {
                int length;
                try
                {
                    // The length is measured in UTF-8 bytes, not characters. For example, "é" is
                    // two bytes, so it fails with maxLength 1 even though it is one character; the
                    // result carries the limit and the value.
                    length = Encoding.UTF8.GetByteCount(value);
                }
                catch (EncoderFallbackException)
                {
                    // If the encoder throws, the UTF-16 character count is used instead.
                    length = value.Length;
                }

                if (length > maxLength)
                {
                    return new ValidationResult(ValidationError.StringTooLong, maxLength, value, propertyName);
                }
            }

            return ValidationResult.Empty;
        }

        [SuppressMessage("ReSharper", "ParameterHidesMember")]
        protected ValidationResult ValidateString([CanBeNull] string value, ValidationTarget validationTarget)
        {
            ValidationExceptions validationExceptions;
            bool isValid = ValidationFactory.Instance.Validate(value, validationTarget, false, out validationExceptions);
            if (isValid)
            {
                return ValidationResult.Empty;
            }

            // Process the first exception as a result of the validation only.
            foreach (Autodesk.Map.IM.Tools.Validation.ValidationException validationException in validationExceptions.Exceptions)
            {
                // Mapping: a keyword gives IsKeyWord with the keyword, invalid characters give
                // InvalidCharacter with a comma-joined list such as "#, %", an empty string gives
                // ValueIsNull, and a string that is too long gives StringTooLong without a limit.
                // Any other exception type throws NotImplementedException wrapping it.
                var keyWordException = validationException as KeyWordException;
                if (keyWordException != null)
                {
                    return new ValidationResult(ValidationError.IsKeyWord, keyWordException.KeyWord.Value);
                }

                var invalidCharactersException = validationException as InvalidCharactersException;
                if (invalidCharactersException != null)
                {
                    return new ValidationResult(ValidationError.InvalidCharacter, string.Join(", ", invalidCharactersException.InvalidCharacters));
                }

                var emptyStringException = validationException as EmptyStringException;
                if (emptyStringException != null)
                {
                    return new ValidationResult(ValidationError.ValueIsNull);
                }

                var stringTooLongException = validationException as StringTooLongException;
                if (stringTooLongException != null)
                {
                    return new ValidationResult(ValidationError.StringTooLong);
                }

                throw new NotImplementedException(string.Format("Exception {0} is unknown", validationException.GetType()), validationException);
            }

            // Reached when validation fails but lists no exceptions; that case is treated as
            // valid.
            return ValidationResult.Empty;
        }

        protected static void LogUnexpectedNode([NotNull] XmlReader reader, bool skipLessImportantNodeTypes)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // With the flag set, CDATA, comments, text and whitespace are passed over silently.
            // Every other node is logged as a warning, with line and column when the reader
            // provides them.
            if (!skipLessImportantNodeTypes || (reader.NodeType != XmlNodeType.CDATA && reader.NodeType != XmlNodeType.Comment && reader.NodeType != XmlNodeType.Text && reader.NodeType != XmlNodeType.Whitespace))
            {
                // Line info is available only for the Element, EndElement, EntityReference, and Attribute node types.
                var lineInfo = reader as IXmlLineInfo;
                if (lineInfo != null && lineInfo.HasLineInfo())
                {
                    logger.Value.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: ({2},{3})", reader.LocalName, reader.NodeType, lineInfo.LineNumber, lineInfo.LinePosition);
                }
                else
                {
                    logger.Value.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: unknown)", reader.LocalName, reader.NodeType);
                }
            }

            // The reader must be on the unexpected node. Afterwards it sits on the node after it
            // (after the whole subtree for an element), so the caller's read loop continues
            // without another Read.
            if (reader.NodeType == XmlNodeType.Element)
            {
                reader.Skip(); // Skips whole element and all its children from the reader.
            }
            else
            {
                reader.Read(); // Move next.
            }
        }

        [NotNull]
        [StringFormatMethod("message")]
        protected static XmlException CreateXmlException([NotNull] string message, [CanBeNull] params object[] args)
        {
            return CreateXmlException(null, message, args);
        }

        [NotNull]
        [StringFormatMethod("message")]
        protected static XmlException CreateXmlException([CanBeNull] System.Exception innerException, [NotNull] string message, [CanBeNull] params object[] args)
        {
            // Formatting happens only when arguments are given, so a message with literal braces
            // and no args is used as is. With args, it is formatted in the current culture.
            if (args != null && args.Length > 0)
            {
                message = string.Format(CultureInfo.CurrentCulture, message, args);
            }

            return new XmlException(message, innerException);
        }

        /// <summary>
        /// Rotates the 32-bit hash left, so bits shifted out on the left come back on the right.
        /// For example, 0x12345678 rotated by 8 gives 0x34567812. C# masks uint shift counts to
        /// five bits, so rotateBits 0 or 32 returns the input unchanged.
        /// </summary>
        public static int RotateHashCode(int hashCode, int rotateBits)
        {
            uint value = (uint)hashCode;
            return (int)((value << rotateBits) | (value >> (32 - rotateBits)));
        }
    }
}
