/*
 * Base type for nodes in an XML update model, built around change notification: each Replace*
 * helper normalizes or compares the incoming value, then raises PropertyChanging with the new
 * value, stores it and raises PropertyChanged. ReplaceParent, ReplaceResourceElement and
 * ReplaceCollection also move event subscriptions and Parent links from the old object to the new
 * one. ReplaceParent is what lets a change of AutomaticUpdateEnabled travel from a parent down to
 * its children. Reflection over public read/write properties drives recursive
 * InitWithValidatingValues, the ISerializable constructor and GetObjectData. Captured unknown XML
 * attributes and elements travel through serialization as an XML string. Small helpers cover
 * validation results, skipping and logging unexpected XML nodes, building XmlExceptions and
 * rotating hash codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Streams;
using Autodesk.Map.IM.Tools.Validation;
using log4net;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    public abstract partial class XmlUpdateNode : IUpdateAutomation, INotifyPropertyChanged, INotifyPropertyChangingExtended, INotifyPropertyChanging, ISerializable
    {
        /// <summary>
        /// Created on first access, so no logger is looked up until LogUnexpectedNode first has
        /// something to warn about.
        /// </summary>
        private static readonly Lazy<ILog> logger =
            new Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// One static Random instance shared by every node of every derived type.
        /// </summary>
        protected static readonly Random randomGeneratorForDefaultValues = new Random();

        #region Construction

        /// <summary>
        /// Protected so only derived node types can construct it; the serialization constructor
        /// further down is the other way in.
        /// </summary>
        protected XmlUpdateNode()
        {
        }
        #endregion

        #region Implementation of IUpdateAutomation

        /// <summary>
        /// Passes a null property name to ReplaceValue, so no PropertyChanging or PropertyChanged
        /// is raised for this flag. AutomaticUpdateChanged is raised instead, and only when the
        /// stored value actually changes. Children hooked up through ReplaceParent react to that
        /// event and copy the new value, so the flag spreads down the tree.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual bool AutomaticUpdateEnabled
        {
            get
            {
                return automaticUpdateEnabled;
            }
            set
            {
                if (ReplaceValue(ref automaticUpdateEnabled, value, null))
                {
                    FireAutomaticUpdateChanged();
                }
            }
        }

        /// <summary>
        /// Subscribed to by child nodes in ReplaceParent; raised with EventArgs.Empty whenever
        /// AutomaticUpdateEnabled changes value.
        /// </summary>
        public event EventHandler<EventArgs> AutomaticUpdateChanged;

        private void FireAutomaticUpdateChanged()
        {
            if (AutomaticUpdateChanged != null)
            {
                AutomaticUpdateChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Implementation of INotifyPropertyChanging and INotifyPropertyChanged

        public event EventHandler<PropertyChangingExtendedEventArgs> PropertyChanging;

        /// <summary>
        /// Lets a plain PropertyChangingEventHandler subscribe to the extended PropertyChanging
        /// event by wrapping it in a PropertyChangingInvocator whose method matches the extended
        /// signature. Each add creates a new wrapper, so the same handler added twice is called
        /// twice.
        /// </summary>
        event PropertyChangingEventHandler INotifyPropertyChanging.PropertyChanging
        {
            add
            {
                var invocator = new PropertyChangingInvocator(value);
                PropertyChanging += invocator.OnPropertyChanging;
            }
            remove
            {
                // With no subscribers there is nothing to remove, and GetInvocationList would fail
                // on the null delegate.
                if (PropertyChanging == null)
                {
                    return;
                }
                var invocationList = PropertyChanging.GetInvocationList();
                // Walks the invocation list from the end and removes only the last wrapper holding
                // this handler. A handler added twice therefore needs two removes, which matches
                // how ordinary delegate removal behaves.
                for (var i = invocationList.Length - 1; i >= 0; i--)
                {
                    var item = invocationList[i];
                    var invocator = item.Target as PropertyChangingInvocator;
                    // Entries that are not wrappers, or that wrap a different handler, are left in
                    // place.
                    if (invocator == null ||
                        value != invocator.handler)
                    {
                        continue;
                    }
                    PropertyChanging -= invocator.OnPropertyChanging;
                    return;
                }
            }
        }

        /// <summary>
        /// Adapter holding the original handler. The handler field is what the remove accessor
        /// compares against to find the wrapper to unsubscribe.
        /// </summary>
        private class PropertyChangingInvocator
        {
            internal readonly PropertyChangingEventHandler handler;

            #region constructor
            internal PropertyChangingInvocator([NotNull] PropertyChangingEventHandler handler)
            {
                this.handler = handler;
            }
            #endregion

            #region registered event implementation
            /// <summary>
            /// Forwards the extended event args straight to the wrapped handler; the same sender is
            /// passed on.
            /// </summary>
            internal void OnPropertyChanging([NotNull] object sender, [NotNull] PropertyChangingExtendedEventArgs e)
            {
                handler(sender, e);
            }
            #endregion
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the PropertyChanging event
        /// </summary>
        protected void OnPropertyChanging([NotNull] string propertyName,
            [CanBeNull] object newValue)
        {
            OnPropertyChanging(new PropertyChangingExtendedEventArgs(propertyName, newValue));
        }

        /// <summary>
        /// Invokes the PropertyChanging event
        /// </summary>
        protected void OnPropertyChanging([NotNull] PropertyChangingExtendedEventArgs e)
        {
            // Copies the delegate to a local before the null check, so the instance tested is the
            // same one invoked.
            var handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        protected void OnPropertyChanged([NotNull] string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Invokes the PropertyChanged event
        /// </summary>
        protected void OnPropertyChanged([NotNull] PropertyChangedEventArgs e)
        {
            // Same local-copy pattern as OnPropertyChanging; nothing happens when no one has
            // subscribed.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region External Data Model

        /// <summary>
        /// Unlike AutomaticUpdateEnabled, this flag raises PropertyChanging and PropertyChanged
        /// under its own name when the value differs.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual bool BelongsToExternalDataModel
        {
            get
            {
                return belongsToExternalDataModel;
            }
            set
            {
                ReplaceValue(ref belongsToExternalDataModel, value, "BelongsToExternalDataModel");
            }
        }
        #endregion

        /// <summary>
        /// Properties that count as node data: public instance properties that can be both read and
        /// written and carry no DiffIgnoreAttribute. InitWithValidatingValues builds on this set.
        /// </summary>
        [NotNull]
        public IEnumerable<PropertyInfo> GetProperties()
        {
            return GetProperties(propertyInfo =>
                propertyInfo.CanRead &&
                propertyInfo.CanWrite &&
                !propertyInfo.IsDefinedCached(typeof(DiffIgnoreAttribute), false));
        }

        [NotNull]
        public IEnumerable<PropertyInfo> GetProperties([NotNull] Func<PropertyInfo, bool> predicate)
        {
            return GetProperties(BindingFlags.Public | BindingFlags.Instance, predicate);
        }

        /// <summary>
        /// The method body uses yield, so nothing here runs when it is called. The reflection
        /// lookup and the null check on predicate happen only when the result is first enumerated,
        /// and an ArgumentNullException surfaces at that point.
        /// </summary>
        [NotNull]
        protected IEnumerable<PropertyInfo> GetProperties(BindingFlags bindingFlags,
            [NotNull] Func<PropertyInfo, bool> predicate)
        {
            var properties = GetType().GetProperties(bindingFlags);
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }
            foreach (var propertyInfo in properties)
            {
                if (!predicate(propertyInfo))
                {
                    continue;
                }
                yield return propertyInfo;
            }
        }

        /// <summary>
        /// Returns the first non-empty text among the named properties, trying them in order. A
        /// property that does not exist, is null or gives an empty string is skipped. Example: with
        /// no names given, Caption is null and Name is "Valve", so the result is "Valve"; if both
        /// are empty, the result is the runtime type name.
        /// </summary>
        [NotNull]
        public virtual string GetRepresentationText([CanBeNull] params string[] propertyNames)
        {
            if (propertyNames == null ||
                propertyNames.Length == 0)
            {
                // Caption is tried first, then Name.
                propertyNames = new[] { "Caption", "Name" };
            }

            foreach (var propertyName in propertyNames)
            {
                var propertyInfo = GetType().GetProperty(propertyName);
                var value = default(string);
                if (!ReferenceEquals(null, propertyInfo))
                {
                    var valueObject = propertyInfo.GetValue(this, null);
                    if (valueObject == null)
                    {
                        continue;
                    }
                    // A ResourceElement supplies its Text rather than its ToString result.
                    if (valueObject is ResourceElement)
                    {
                        var resourceElement = (ResourceElement)valueObject;
                        value = resourceElement.Text;
                    }
                    else if (valueObject is string)
                    {
                        value = (string)valueObject;
                    }
                    else
                    {
                        value = valueObject.ToString();
                    }
                }
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            // Fallback so the result is never null or empty.
            return GetType().Name;
        }

        /// <summary>
        /// Plain string setter path: line endings are normalized to CRLF before comparing, so
        /// assigning "a\nb" over a stored "a\r\nb" reports no change and raises no events.
        /// </summary>
        protected virtual bool ReplaceValue([CanBeNull] ref string valueField, [CanBeNull] string newValue, [CanBeNull] string propertyName)
        {
            return ReplaceValue(ref valueField, newValue, propertyName, new Func<string, string>[] { NormalizeLineEndings });
        }

        /// <summary>
        /// The custom normalizer runs first and NormalizeLineEndings runs last, so whatever the
        /// custom normalizer returns still ends up with CRLF line endings.
        /// </summary>
        protected virtual bool ReplaceValue([CanBeNull] ref string valueField, [CanBeNull] string newValue, [CanBeNull] string propertyName,
            [CanBeNull] Func<string, string> normalizer)
        {
            var normalizers = normalizer != null ? new[]
            {
                normalizer,
                NormalizeLineEndings
            }
             : new Func<string, string>[]
            {
                NormalizeLineEndings
            };
            return ReplaceValue(ref valueField, newValue, propertyName, normalizers);
        }

        /// <summary>
        /// Core string replacement. Normalizers are applied in array order, each to the previous
        /// one's output. A null array throws ArgumentNullException; a null entry throws
        /// ArgumentException before any assignment. Returns true only when the stored value
        /// changed.
        /// </summary>
        protected virtual bool ReplaceValue([CanBeNull]  ref string valueField, [CanBeNull]  string newValue, [CanBeNull]  string propertyName,
            [NotNull] Func<string, string>[] normalizers)
        {
            if (normalizers == null)
            {
                throw new ArgumentNullException("normalizers");
            }
            for (var i = 0; i < normalizers.Length; i++)
            {
                var normalizer = normalizers[i];
                if (normalizer == null)
                {
                    throw new ArgumentException("The values of the normalizers parameter shouldn't be null.", "normalizers");
                }
                newValue = normalizer(newValue);
            }
            // Ordinal comparison, so a change of case alone, such as "abc" to "ABC", counts as a
            // change unless a normalizer such as NormalizeToUpper has already unified it.
            if (string.Equals(valueField, newValue, StringComparison.Ordinal))
            {
                return false;
            }
            // PropertyChanging is raised before assignment and carries the new value, so listeners
            // still see the old field value while it is raised. A null propertyName suppresses
            // both events.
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

        /// <summary>
        /// Generic path with no normalizers; equality is decided purely by the type-dependent check
        /// in the array overload.
        /// </summary>
        protected virtual bool ReplaceValue<TField>([CanBeNull] ref TField valueField, [CanBeNull] TField newValue,
                                                    [CanBeNull] string propertyName)
        {
            return ReplaceValue(ref valueField, newValue, propertyName, new Func<TField, TField>[0]);
        }

        protected virtual bool ReplaceValue<TField>([CanBeNull] ref TField valueField, [CanBeNull] TField newValue,
                                                    [CanBeNull] string propertyName, [CanBeNull] Func<TField, TField> normalizer)
        {
            var normalizers = normalizer != null ? new Func<TField, TField>[] { normalizer } :
                                                   new Func<TField, TField>[0];
            return ReplaceValue(ref valueField, newValue, propertyName, normalizers);
        }

        /// <summary>
        /// Same order as the string version: normalize, compare, PropertyChanging, assign,
        /// PropertyChanged. The return value tells the caller whether anything changed, which
        /// AutomaticUpdateEnabled uses to decide whether to raise its own event.
        /// </summary>
        protected virtual bool ReplaceValue<TField>([CanBeNull] ref TField valueField, [CanBeNull] TField newValue,
                                                    [CanBeNull] string propertyName, [NotNull] Func<TField, TField>[] normalizers)
        {
            if (normalizers == null)
            {
                throw new ArgumentNullException("normalizers");
            }
            for (var i = 0; i < normalizers.Length; i++)
            {
                var normalizer = normalizers[i];
                if (normalizer == null)
                {
                    throw new ArgumentException("The values of the normalizers parameter shouldn't be null.", "normalizers");
                }
                newValue = normalizer(newValue);
            }
            // default(TField) is non-null only for non-nullable value types, which are compared
            // with Equals. Reference types are compared by reference, so a distinct but equal
            // instance counts as a change.
            if (!ReferenceEquals(default(TField), null))
            {
                if (Equals(valueField, newValue))
                {
                    return false;
                }
            }
            else if (ReferenceEquals(valueField, newValue))
            {
                return false;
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

        /// <summary>
        /// Swaps a parent reference and moves the AutomaticUpdateChanged subscription from the old
        /// parent to the new one. Unlike the other Replace helpers, propertyName is required here:
        /// it is passed straight to both events without a null check.
        /// </summary>
        protected virtual bool ReplaceParent<TParent>([CanBeNull] ref TParent parentField, [CanBeNull] TParent newParent,
                                                      [NotNull] string propertyName)
            where TParent : class, IWithChildren
        {
            if (ReferenceEquals(parentField, newParent))
            {
                return false;
            }
            OnPropertyChanging(propertyName, newParent);
            // Unsubscribing from the old parent is needed so it stops pushing its flag into a node
            // it no longer owns.
            if ((parentField as IUpdateAutomation) != null)
            {
                ((IUpdateAutomation)parentField).AutomaticUpdateChanged -= Parent_AutomaticUpdateChanged;
            }
            parentField = newParent;
            if ((parentField as IUpdateAutomation) != null)
            {
                ((IUpdateAutomation)parentField).AutomaticUpdateChanged += Parent_AutomaticUpdateChanged;
                // The child takes over the new parent's flag immediately. This can raise
                // AutomaticUpdateChanged between this property's PropertyChanging and
                // PropertyChanged. If the new parent is not IUpdateAutomation, the current flag is
                // kept.
                AutomaticUpdateEnabled = ((IUpdateAutomation)parentField).AutomaticUpdateEnabled;
            }
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Handler attached by ReplaceParent; it mirrors the parent's current flag onto this node,
        /// and that in turn notifies this node's own children.
        /// </summary>
        private void Parent_AutomaticUpdateChanged([NotNull] object sender, [NotNull] EventArgs e)
        {
            var parent = (IUpdateAutomation)sender;
            AutomaticUpdateEnabled = parent.AutomaticUpdateEnabled;
        }

        /// <param name="maxTextLength">The maximum allowed string length of the inner text.</param>
        [Obsolete("Please use overload method without the maxTextLength instead, the max length can be tested with the ValidationMaxLength attribute.", true)]
        protected bool ReplaceResourceElement([CanBeNull] ref ResourceElement resourceField, [CanBeNull] ResourceElement newValue,
                                              int? maxTextLength, [NotNull] PropertyChangedEventHandler propertyChangedEventHandler,
                                              [CanBeNull] string resourceKeyAddition,
                                              [CanBeNull] string propertyName)
        {
            // Marked Obsolete with error set to true, so any call to it fails to compile; the body
            // does nothing and returns false.
            return false;
        }

        /// <summary>
        /// Replaces a ResourceElement and moves ownership: the old element loses the handler and
        /// its Parent, and the new one gets the key addition, this node as Parent and the handler.
        /// A null propertyName suppresses events; an empty one throws.
        /// </summary>
        protected bool ReplaceResourceElement([CanBeNull] ref ResourceElement resourceField, [CanBeNull] ResourceElement newValue,
                                              [NotNull]PropertyChangedEventHandler propertyChangedEventHandler,
                                              [CanBeNull] string resourceKeyAddition,
                                              [CanBeNull] string propertyName)
        {
            if (propertyName != null &&
                propertyName.Length == 0)
            {
                throw new ArgumentException("Empty string is not valid for propertyName", "propertyName");
            }
            if (ReferenceEquals(resourceField, newValue))
            {
                return false;
            }
            if (propertyName != null)
            {
                OnPropertyChanging(propertyName, newValue);
            }
            // Detaching first stops change events from the replaced element reaching this node
            // after it is gone.
            if (resourceField != null)
            {
                resourceField.PropertyChanged -= propertyChangedEventHandler;
                resourceField.Parent = null;
            }
            resourceField = newValue;
            // ResourceKeyAddition is set before the handler is attached, so that assignment is not
            // reported through propertyChangedEventHandler.
            if (resourceField != null)
            {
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

        /// <summary>
        /// Convenience overload with no changing handler; it forwards to the five-argument version.
        /// </summary>
        [DelegationMethod]
        protected bool ReplaceCollection<T>([CanBeNull] ref ObservableCollection<T> collectionField, [NotNull] ObservableCollection<T> newCollection,
                                            [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName)
            where T : StructureNode, IWithParent
        {
            return ReplaceCollection(ref collectionField, newCollection, null, changedEventHandler, propertyName);
        }

        /// <summary>
        /// For collection types exposing Parent and CollectionChanging, with StructureNode items.
        /// Null newCollection or changedEventHandler, or an empty propertyName, throw; assigning
        /// the same instance returns false without events.
        /// </summary>
        protected bool ReplaceCollection<T>([CanBeNull] ref ObservableCollection<T> collectionField, [NotNull] ObservableCollection<T> newCollection,
                                            [CanBeNull] EventHandler<NotifyCollectionChangingEventArgs> changingEventHandler,
                                            [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName)
            where T : StructureNode, IWithParent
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

            if (ReferenceEquals(collectionField, newCollection))
            {
                return false;
            }
            // Changing is raised before any handlers move, so listeners still see the old
            // collection wired up.
            OnPropertyChanging(propertyName, newCollection);
            if (collectionField != null)
            {
                if (changingEventHandler != null)
                {
                    collectionField.CollectionChanging -= changingEventHandler;
                }
                collectionField.CollectionChanged -= changedEventHandler;
                collectionField.Parent = null;
            }
            collectionField = newCollection;
            // The new collection gets this node as Parent only if this node implements
            // IWithChildren. Otherwise the new collection's Parent is left untouched, while the
            // old one's is always cleared.
            if (this is IWithChildren)
            {
                collectionField.Parent = (IWithChildren)this;
            }
            collectionField.CollectionChanged += changedEventHandler;
            if (changingEventHandler != null)
            {
                collectionField.CollectionChanging += changingEventHandler;
            }
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Overload for the standard System.Collections.ObjectModel collection, which has no
        /// Parent; it forwards with no changing handler.
        /// </summary>
        [DelegationMethod]
        protected bool ReplaceCollection<T>([CanBeNull] ref System.Collections.ObjectModel.ObservableCollection<T> collectionField, [NotNull] System.Collections.ObjectModel.ObservableCollection<T> newCollection,
                                            [NotNull] NotifyCollectionChangedEventHandler changedEventHandler,
                                            [NotNull] string propertyName)
        {
            return ReplaceCollection(ref collectionField, newCollection, null, changedEventHandler, propertyName);
        }

        /// <summary>
        /// Same argument checks and event order as the StructureNode version, but no Parent
        /// handling. The changing handler is attached or detached only when the collection
        /// implements INotifyCollectionChanging, and is otherwise silently ignored.
        /// </summary>
        protected bool ReplaceCollection<T>([CanBeNull] ref System.Collections.ObjectModel.ObservableCollection<T> collectionField, [NotNull] System.Collections.ObjectModel.ObservableCollection<T> newCollection,
                                            [CanBeNull] EventHandler<NotifyCollectionChangingEventArgs> changingEventHandler,
                                            [NotNull] NotifyCollectionChangedEventHandler changedEventHandler, [NotNull] string propertyName)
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

            if (ReferenceEquals(collectionField, newCollection))
            {
                return false;
            }
            OnPropertyChanging(propertyName, newCollection);
            if (collectionField != null)
            {
                if (changingEventHandler != null &&
                    collectionField is INotifyCollectionChanging)
                {
                    ((INotifyCollectionChanging)collectionField).CollectionChanging -= changingEventHandler;
                }
                collectionField.CollectionChanged -= changedEventHandler;
            }
            collectionField = newCollection;
            collectionField.CollectionChanged += changedEventHandler;
            if (changingEventHandler != null &&
                collectionField is INotifyCollectionChanging)
            {
                ((INotifyCollectionChanging)collectionField).CollectionChanging += changingEventHandler;
            }
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Converts every line break to CRLF. A lone CR, a lone LF and an LF followed by CR each
        /// become one CRLF. Strings that already use only CRLF, including null and empty, come back
        /// as the same instance with no copying.
        /// </summary>
        [CanBeNull]
        protected string NormalizeLineEndings([CanBeNull] string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Check for line ending compliance
            var firstIncompletelyEndingLine = -1;
            // First pass only looks for the first line break that is not CRLF; its index is the
            // point where copying must start rewriting.
            for (var i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '\r':
                        // Advances past the CR so a following LF is consumed together with it; i -
                        // 1 then points back at the CR.
                        if (++i == value.Length)
                        {
                            // '\r' at the end
                            firstIncompletelyEndingLine = i - 1;
                            break;
                        }
                        // '\r\n' is OK
                        if (value[i] == '\n')
                        {
                            continue;
                        }
                        // '\r' without '\n'
                        firstIncompletelyEndingLine = i - 1;
                        break;
                    case '\n':
                        // '\n' without '\r'
                        firstIncompletelyEndingLine = i;
                        break;
                    default:
                        continue;
                }
                // Reached only after a non-CRLF break is found, ending the scan; a proper CRLF or
                // an ordinary character takes the continue paths instead.
                break;
            }
            // Every break found was CRLF, so the original string is returned unchanged.
            if (firstIncompletelyEndingLine == -1)
            {
                // No changes, Happy Path!
                return value;
            }
            // Doing the fix
            var builder = new StringBuilder(value.Length);
            // Everything before the first bad break is copied verbatim. Example: "ab\ncd" has its
            // first bad break at index 2, so "ab" is copied and the loop below writes "\r\n" then
            // "cd".
            builder.Append(value, 0, firstIncompletelyEndingLine);
            // From here on, each break is normalized, including later CRLF pairs, which pass
            // through as CRLF.
            for (var i = firstIncompletelyEndingLine; i < value.Length; i++)
            {
                var character = value[i];
                if (character == '\r' || character == '\n')
                {
                    if (i + 1 < value.Length)
                    {
                        // Consumes the partner character of a two-character break in either order,
                        // so "\r\n" and "\n\r" each yield one CRLF, while "\r\r" yields two.
                        if (value[i + 1] == (character == '\r' ? '\n' : '\r'))
                        {
                            i++;
                        }
                    }
                    // Just output a fixed CRLF combination
                    builder.Append("\r\n");
                }
                else
                {
                    builder.Append(character);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Normalizer for ReplaceValue that upper-cases with the invariant culture, so the result
        /// does not depend on the current thread culture; null passes through.
        /// </summary>
        [CanBeNull]
        protected string NormalizeToUpper([CanBeNull] string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToUpperInvariant();
        }

        /// <summary>
        /// Runs the value through ReboxGeneric&lt;T&gt;, instantiated for its runtime type, by
        /// reflection: Invoke passes the value in as T and returns the result boxed again. Throws
        /// if boxedValue is null, because GetType is called on it.
        /// </summary>
        [NotNull]
        protected object ReBox([NotNull] object boxedValue)
        {
            var boxedValueType = boxedValue.GetType();
            MethodInfo reboxMethod;
            // Fast path: a generic method already built for this runtime type is reused from the
            // reboxMethodsMap cache.
            if (reboxMethodsMap != null &&
                reboxMethodsMap.TryGetValue(boxedValueType, out reboxMethod))
            {
                return reboxMethod.Invoke(this, new object[] { boxedValue });
            }
            var xmlUpdateNodeType = typeof(XmlUpdateNode);
            // Builds the closed ReboxGeneric<T> for this type. It is private and static, hence the
            // NonPublic and Static flags.
            reboxMethod = xmlUpdateNodeType.GetMethod("ReboxGeneric",
                BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(boxedValueType);
            HashMap<Type, MethodInfo> oldHashMap;
            HashMap<Type, MethodInfo> newHashMap;
            // Copy-on-write update of the shared cache: the current map is cloned, the new entry
            // is put, and the clone is published with CompareExchange. If another thread replaced
            // the map in the meantime, the loop starts again from the newer map. It keeps going
            // only while Put returns true and the exchange found a map other than the one copied.
            do
            {
                oldHashMap = reboxMethodsMap;
                newHashMap = oldHashMap != null ? oldHashMap.Clone() : new HashMap<Type, MethodInfo>();
            } while (newHashMap.Put(boxedValueType, reboxMethod) &&
                     !ReferenceEquals(oldHashMap, Interlocked.CompareExchange(ref reboxMethodsMap, newHashMap, oldHashMap)));
            // The cache update does not affect the result; the method just built is invoked either
            // way.
            return reboxMethod.Invoke(this, new object[] { boxedValue });
        }

        /// <summary>
        /// Identity method invoked only through reflection by ReBox; its generic parameter is what
        /// fixes the type the value is passed and returned as.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation(Exclude = true)]
        private static T ReboxGeneric<T>(T value)
        {
            return value;
        }

        /// <summary>
        /// Writes each stored attribute to the writer in list order; a null list writes nothing.
        /// </summary>
        protected void WriteUnknownAttributes([NotNull] XmlWriter writer, [CanBeNull] List<XmlAttribute> unknownAttributes)
        {
            if (unknownAttributes == null)
            {
                return;
            }
            foreach (var unknownAttribute in unknownAttributes)
            {
                unknownAttribute.WriteTo(writer);
            }
        }

        /// <summary>
        /// Same as WriteUnknownAttributes but for whole elements, each written with its content.
        /// </summary>
        protected void WriteUnknownElements([NotNull] XmlWriter writer, [CanBeNull] List<XmlElement> unknownElements)
        {
            if (unknownElements == null)
            {
                return;
            }
            foreach (var unknownElement in unknownElements)
            {
                unknownElement.WriteTo(writer);
            }
        }

        /// <summary>
        /// Builds a new TCollection and fills it item by item. ICloneable items are cloned, other
        /// value types are copied by assignment, null items stay null, and any other reference type
        /// throws NotImplementedException. A null source returns default(TCollection). TCollection
        /// needs a public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        protected static TCollection CloneCollection<TCollection, TItems>(TCollection orig)
            where TCollection : ICollection<TItems>
        {
            if (ReferenceEquals(orig, null))
            {
                return default(TCollection);
            }

            var copy = Activator.CreateInstance<TCollection>();
            using (var enumerator = orig.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var originalItemValue = enumerator.Current;
                    var copiedValue = default(TItems);
                    // Null items are still added, as default(TItems), so the copy has the same
                    // count and order as the original.
                    if (!ReferenceEquals(originalItemValue, null))
                    {
                        // ICloneable is checked before ValueType, so a struct implementing
                        // ICloneable is copied through Clone.
                        if (originalItemValue is ICloneable)
                        {
                            copiedValue = (TItems)((ICloneable)originalItemValue).Clone();
                        }
                        else if (originalItemValue is ValueType)
                        {
                            copiedValue = originalItemValue;
                        }
                        else
                        {
                            throw new NotImplementedException(string.Format("Unable to clone the type '{0}'", originalItemValue.GetType()));
                        }
                    }
                    copy.Add(copiedValue);
                }
            }
            return copy;
        }

        /// <summary>
        /// Entry point for the recursive walk; it applies no property filter.
        /// </summary>
        public virtual void InitWithValidatingValues()
        {
            InitWithValidatingValues(null);
        }

        /// <summary>
        /// Visits every node-typed property, plus every generic enumerable whose first type
        /// argument is an XmlUpdateNode type, and calls InitWithValidatingValues on each non-null
        /// child. Children are reached through the public parameterless overload, so propertyFilter
        /// applies only to this node's own properties and is not passed down.
        /// </summary>
        protected virtual void InitWithValidatingValues([CanBeNull] Func<PropertyInfo, bool> propertyFilter)
        {
            // Nodes whose operation is Delete are skipped together with their whole subtree.
            if (this is IOperation &&
                ((IOperation)this).Operation == StructureOperation.Delete)
            {
                return;
            }

            if (propertyFilter == null)
            {
                propertyFilter = info => true;
            }

            var xmlNodeType = typeof(XmlUpdateNode);
            var enumerableType = typeof(IEnumerable);
            var stringType = typeof(string);

            // Starts from GetProperties, so only public read/write properties without
            // DiffIgnoreAttribute are considered. String is excluded even though it is enumerable.
            var properties = GetProperties().Where(property => (property.PropertyType.IsSubclassOf(xmlNodeType) ||
                (enumerableType.IsAssignableFrom(property.PropertyType) &&
                 property.PropertyType != stringType &&
                 property.PropertyType.IsGenericType &&
                 xmlNodeType.IsAssignableFrom(property.PropertyType.GetGenericArguments()[0]))) &&
                propertyFilter(property));
            foreach (var property in properties)
            {
                var value = property.GetValue(this, null);
                if (value == null)
                {
                    continue;
                }

                // Null children and null collection items are skipped without error.
                if (value is XmlUpdateNode)
                {
                    ((XmlUpdateNode)value).InitWithValidatingValues();
                }
                else if (value is IEnumerable)
                {
                    // The foreach casts each item to XmlUpdateNode; the type filter above is what
                    // keeps this cast valid for collections of node types.
                    foreach (XmlUpdateNode childNode in (IEnumerable)value)
                    {
                        if (childNode != null)
                        {
                            childNode.InitWithValidatingValues();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// No rules are checked here, so an empty result is returned, and newDirectParent is not
        /// examined.
        /// </summary>
        public virtual ValidationResult ValidateNode([CanBeNull] object newDirectParent)
        {
            return ValidationResult.Empty;
        }
        
        /// <summary>
        /// Returns the first failed result in argument order and ignores any later failures; if
        /// none failed, the result is Empty.
        /// </summary>
        protected static ValidationResult ValidateMultiple([NotNull] params ValidationResult[] results)
        {
            for (var i = 0; i < results.Length; i++)
            {
                if (results[i].ValidationFailed)
                {
                    return results[i];
                }
            }

            return ValidationResult.Empty;
        }

        /// <summary>
        /// Empty strings are treated the same as null and yield ValueIsNull. Any other non-null
        /// value passes, whatever its content.
        /// </summary>
        protected ValidationResult ValidateNotNull([CanBeNull] object value, [NotNull] string propertyName)
        {
            if (value is string)
            {
                if (!string.IsNullOrEmpty((string)value))
                {
                    return ValidationResult.Empty;
                }
            }
            else if (!ReferenceEquals(null, value))
            {
                return ValidationResult.Empty;
            }

            return new ValidationResult(ValidationError.ValueIsNull, null, null, propertyName);
        }

        /// <summary>
        /// The limit is measured in UTF-8 bytes, not characters. Example: "ää" is 2 characters but
        /// 4 bytes, so with maxLength 3 it fails with StringTooLong. Null passes.
        /// </summary>
        protected ValidationResult ValidateStringLength([CanBeNull] string value, int maxLength, [NotNull] string propertyName)
        {
            if (!ReferenceEquals(null, value))
            {
                int length;
                try
                {
                    // If UTF-8 encoding throws, the length falls back to the character count.
                    length = Encoding.UTF8.GetByteCount(value);
                }
                catch (EncoderFallbackException)
                {
                    length = value.Length;
                }
                if (length > maxLength)
                {
                    return new ValidationResult(ValidationError.StringTooLong, (object)maxLength, value, propertyName);
                }
            }
            return ValidationResult.Empty;
        }

        /// <summary>
        /// Delegates the check to ValidationFactory.Instance and turns the first reported exception
        /// into a ValidationResult.
        /// </summary>
        protected ValidationResult ValidateString([CanBeNull] string value, ValidationTarget validationTarget)
        {
            ValidationExceptions exceptions;
            var isValid = ValidationFactory.Instance.Validate(value, validationTarget, false, out exceptions);
            if (isValid)
            {
                return ValidationResult.Empty;
            }

            // Only the first exception in the list decides the result; each known type returns
            // straight away.
            foreach (var exception in exceptions.Exceptions)
            {
                if (exception is KeyWordException)
                {
                    return new ValidationResult(ValidationError.IsKeyWord, ((KeyWordException)exception).KeyWord.Value);
                }
                if (exception is InvalidCharactersException)
                {
                    return new ValidationResult(ValidationError.InvalidCharacter, string.Join(", ", ((InvalidCharactersException)exception).InvalidCharacters));
                }
                if (exception is EmptyStringException)
                {
                    return new ValidationResult(ValidationError.ValueIsNull);
                }
                if (exception is StringTooLongException)
                {
                    return new ValidationResult(ValidationError.StringTooLong);
                }
                // An exception type not handled above throws instead of being reported as a
                // validation failure.
                throw new NotImplementedException(string.Format("Exception {0} is unknown", exception.GetType()), exception);
            }

            return ValidationResult.Empty;
        }

        /// <summary>
        /// Handles a node the caller did not expect. It logs a warning, except for CDATA, comment,
        /// text and whitespace when skipLessImportantNodeTypes is true, and always moves the reader
        /// past the node so the caller's read loop makes progress.
        /// </summary>
        protected static void LogUnexpectedNode([NotNull] XmlReader reader, bool skipLessImportantNodeTypes)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // With skipLessImportantNodeTypes false, every node type is logged.
            if (!skipLessImportantNodeTypes || (
                reader.NodeType != XmlNodeType.CDATA &&
                reader.NodeType != XmlNodeType.Comment &&
                reader.NodeType != XmlNodeType.Text &&
                reader.NodeType != XmlNodeType.Whitespace))
            {
                // Position is reported only when the reader implements IXmlLineInfo and actually
                // has line information.
                var lineInfo = reader as IXmlLineInfo;
                if (lineInfo != null &&
                    lineInfo.HasLineInfo())
                {
                    logger.Value.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: ({2},{3})",
                        reader.LocalName, reader.NodeType, lineInfo.LineNumber, lineInfo.LinePosition);
                }
                else
                {
                    logger.Value.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: unknown)",
                        reader.LocalName, reader.NodeType);
                }
            }
            // Skip the element entirely
            if (reader.NodeType == XmlNodeType.Element)
            {
                // Skip consumes the element with all its content and end tag; a plain Read would
                // leave the reader inside it.
                reader.Skip();
            }
            else
            {
                reader.Read();
            }
        }

        /// <summary>
        /// Builds an XmlException without an inner exception; args follow string.Format rules for
        /// message.
        /// </summary>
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
            // The message is formatted only when args are given, so a message containing braces
            // but passed with no args is used as is.
            if (args != null &&
                args.Length > 0)
            {
                message = string.Format(CultureInfo.CurrentCulture, message, args);
            }
            return new XmlException(message, innerException);
        }

        #region Implementation of ISerializable
        /// <summary>
        /// Rebuilds a node from serialization data by setting properties through their public
        /// setters. Each setter runs its own Replace* logic, including normalizers and events.
        /// Entries without serializationPrefix, or naming no property accepted by
        /// SerializationPropertyFilter, are ignored.
        /// </summary>
        protected XmlUpdateNode([NotNull] SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // propertyName-propertyInfo dictionary
            var propertyWithNameDictionary = GetProperties(SerializationPropertyFilter).ToDictionary(p => p.Name);
            // Enumerates the stored entries rather than the properties, so properties that were
            // null when serialized, and were therefore not written, keep their initial values.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;

                var propertyName = entry.Name;
                if (propertyName == null ||
                    !propertyName.StartsWith(serializationPrefix))
                {
                    continue;
                }

                propertyName = propertyName.Substring(serializationPrefix.Length);
                PropertyInfo property;
                // Names are matched exactly after the prefix is removed; a renamed or removed
                // property is skipped silently.
                if (!propertyWithNameDictionary.TryGetValue(propertyName, out property))
                {
                    continue;
                }

                var value = entry.Value;
                // These two properties were stored as an XML string by GetObjectData and are
                // parsed back into node objects here.
                if (property.Name == "UnknownAttributes" || 
                    property.Name == "UnknownElements")
                {
                    var doc = new XmlDocument();
                    // A null XmlResolver keeps LoadXml from resolving any external resources
                    // referenced by the string.
                    doc.XmlResolver = null;
                    doc.LoadXml((string)value);
                    if (doc.DocumentElement == null)
                    {
                        continue;
                    }
                    var collectionInstance = (IList)Activator.CreateInstance(property.PropertyType);
                    foreach (XmlAttribute attribute in doc.DocumentElement.Attributes)
                    {
                        // Attributes with the xmlns prefix are namespace declarations on the
                        // wrapper element, not captured data, so they are left out.
                        if (!string.Equals(attribute.Prefix, "xmlns", StringComparison.OrdinalIgnoreCase))
                        {
                            collectionInstance.Add(attribute);
                        }
                    }
                    foreach (XmlNode node in doc.DocumentElement)
                    {
                        collectionInstance.Add(node);
                    }
                    value = collectionInstance;
                }

                // The value goes through the property setter with the exact type it had when
                // stored; for the two unknown-node properties, a fresh list of the property's own
                // type is passed.
                property.SetValue(this, value, null);
            }
        }

        /// <summary>
        /// Writes every non-null property accepted by SerializationPropertyFilter under
        /// serializationPrefix plus its name. The two unknown-node collections are turned into an
        /// XML string first, a form the serialization constructor reads back.
        /// </summary>
        public virtual void GetObjectData([NotNull]SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            var properties = GetProperties(SerializationPropertyFilter);

            foreach (var property in properties)
            {
                var value = property.GetValue(this, null);
                if (value == null)
                {
                    continue;
                }

                // The imported nodes are gathered onto one wrapper element: attributes become its
                // attributes and all other nodes its children. The reading side relies on exactly
                // that layout.
                if (property.Name == "UnknownAttributes" ||
                    property.Name == "UnknownElements")
                {
                    var doc = new XmlDocument();
                    // The wrapper name is not checked when reading back; only DocumentElement's
                    // attributes and children are used.
                    var newElement = doc.CreateElement("ForSerializationElement");
                    doc.AppendChild(newElement);
                    foreach (XmlNode node in (IEnumerable<XmlNode>)value)
                    {
                        var newNode = doc.ImportNode(node, true);
                        if (newNode is XmlAttribute)
                        {
                            newElement.SetAttributeNode((XmlAttribute)newNode);
                        }
                        else
                        {
                            newElement.AppendChild(newNode);
                        }
                    }
                    // The string is written through StringWriterWithEncoding with UTF-8 and
                    // indented with tabs; the resulting text is what is stored.
                    using (var stringWriter = new StringWriterWithEncoding(Encoding.UTF8))
                    {
                        var settings = new XmlWriterSettings
                        {
                            Indent = true,
                            IndentChars = "\t",
                            NewLineChars = Environment.NewLine,
                            NewLineHandling = NewLineHandling.Replace
                        };
                        using (var xmlWriter = XmlWriter.Create(stringWriter, settings))
                        {
                            doc.WriteTo(xmlWriter);
                        }
                        value = stringWriter.ToString();
                    }
                }

                // The prefix set here is what the serialization constructor filters on, so both
                // sides must use the same serializationPrefix.
                info.AddValue(serializationPrefix + property.Name, value);
            }
        }

        /// <summary>
        /// Accepts read/write properties unless they carry XmlIgnoreAttribute, and always accepts a
        /// read/write property named Parent, even when it is XmlIgnore'd.
        /// </summary>
        [NotNull]
        private static bool SerializationPropertyFilter([NotNull]PropertyInfo propertyInfo)
        {
            return propertyInfo.CanRead && propertyInfo.CanWrite && (
                propertyInfo.Name == "Parent" ||
                !propertyInfo.IsDefinedCached(typeof(XmlIgnoreAttribute), false));
        }
        #endregion

        /// <summary>Shift the bit pattern of an integer to the left - preserving the shifted value.
        /// <para>This is useful in hash methods as it short-circuits any overflow checking and will wrap the value round.</para>
        /// </summary>
        public static int RotateHashCode(int hashCode, int rotateBits)
        {
            // Works on the unsigned value so the right shift brings in zeros rather than copies of
            // the sign bit.
            var src = (uint)hashCode;
            // Bits shifted out on the left come back on the right. Example: 0x80000001 rotated by
            // 1 gives (0x00000002 | 0x00000001) = 3. C# masks the shift count to five bits, so
            // rotating by 0 or 32 returns the input unchanged.
            return (int)((src << rotateBits) | (src >> (32 - rotateBits)));
        }
    }
}
