/*
 * Provides reflection helpers: a base-type test that also matches open generic definitions, a
 * lookup from a lambda to a property name, and a lazy walk over an object graph that collects
 * every reachable value of type T. The walk starts at an item and descends into collection
 * elements and readable public instance properties. For each match it records the object and the
 * PropertyInfo the value was read from, so EnumeratePropertyInfo.SetItem can later write a
 * replacement back. A set of visited items is shared through the whole walk so that cycles end; it
 * compares by reference unless another comparer is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools
{
    public static class ReflectionUtilities
    {
        /// <summary>
        /// The type itself counts as a match, and generic types are compared by their definition.
        /// So IsSubclassOf(typeof(List&lt;int&gt;), typeof(IEnumerable&lt;&gt;)) is true through
        /// the interface list, and IsSubclassOf(typeof(List&lt;int&gt;), typeof(List&lt;&gt;)) is
        /// true through the class chain.
        /// </summary>
        public static bool IsSubclassOf(Type typeToCheck, Type baseType)
        {
            if (typeToCheck == null)
                throw new ArgumentNullException("typeToCheck");
            if (typeToCheck == null)
                throw new ArgumentNullException("baseType");

            // interface base type
            foreach (Type interfaceType in typeToCheck.GetInterfaces())
            {
                if (interfaceType == baseType)
                    return true;
                if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == baseType)
                    return true;
            }

            // class base type chain
            while (typeToCheck != null)
            {
                if (typeToCheck == baseType)
                    return true;
                if (typeToCheck.IsGenericType && typeToCheck.GetGenericTypeDefinition() == baseType)
                    return true;
                typeToCheck = typeToCheck.BaseType;
            }
            return false;
        }

        public static string GetPropertyName<T, TReturn>(this Expression<Func<T, TReturn>> expression)
        {
            // Expects a member access body such as p => p.Name, which yields "Name"; any other
            // body throws InvalidCastException here.
            var body = (MemberExpression) expression.Body;
            return body.Member.Name;
        }

        [NotNull]
        public static IEnumerable<T> EnumeratePropertiesOfType<T>([CanBeNull] this object item, IEqualityComparer<object> equalityComparer = null)
        {
            if (equalityComparer == null)
                equalityComparer = Autodesk.Map.IM.Collections.Generic.EqualityComparers.ReferenceEqualityComparer<object>.Instance;
            var processedItems = new HashSet<object>(equalityComparer);
            // The root item has no parent and no PropertyInfo, so its entry holds null for both.
            return EnumeratePropertiesWithParentOfType<T>(null, null, item, processedItems).Select(i => i.Item);
        }

        [NotNull]
        public static IEnumerable<EnumeratePropertyInfo<object, T>> EnumeratePropertiesWithParentOfType<T>([CanBeNull] this object item, IEqualityComparer<object> equalityComparer = null)
        {
            if (equalityComparer == null)
                equalityComparer = Autodesk.Map.IM.Collections.Generic.EqualityComparers.ReferenceEqualityComparer<object>.Instance;
            var processedItems = new HashSet<object>(equalityComparer);
            return EnumeratePropertiesWithParentOfType<T>(null, null, item, processedItems);
        }

        [NotNull]
        private static IEnumerable<EnumeratePropertyInfo<object, T>> EnumeratePropertiesWithParentOfType<T>([CanBeNull]object parent, [CanBeNull]PropertyInfo itemPropertyInfo, [CanBeNull]object item, [NotNull]HashSet<object> handledItems)
        {
            if (handledItems == null)
                throw new ArgumentNullException("handledItems");
            if (item == null)
                yield break;

            if (!handledItems.Put(item))
                yield break; // already processed in this call

            // The item is reported before the value type and string checks, so matching value
            // types and strings are yielded but never descended into.
            if (item is T)
                yield return new EnumeratePropertyInfo<object, T>(parent, itemPropertyInfo, (T)item);

            Type itemType = item.GetType();

            if (itemType.IsValueType)
                yield break;

            if (item is string)
                yield break;

            if (item is IEnumerable)
            {
                // iterate all items in enumerable
                foreach (object enumerableItem in (IEnumerable)item)
                foreach (var enumerateProperty in EnumeratePropertiesWithParentOfType<T>(parent, itemPropertyInfo, enumerableItem, handledItems))
                    yield return enumerateProperty;
            }
            else
            {
                // iterate all properties
                foreach (PropertyInfo propertyInfo in itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    // Indexers are skipped because they need arguments, and write-only properties
                    // because they cannot be read. A getter that throws lets its exception
                    // propagate out of the enumeration.
                    if (!propertyInfo.CanRead || propertyInfo.GetIndexParameters().Length > 0)
                        continue;

                    object propertyItem = propertyInfo.GetValue(item, null);
                    if (propertyItem == null)
                        continue;

                    foreach (var enumerateProperty in EnumeratePropertiesWithParentOfType<T>(item, propertyInfo, propertyItem, handledItems))
                        yield return enumerateProperty;
                }
            }
        }
    }

    /// <summary>
    /// Provides infos about an enumerated item, the item's parent and the ItemPropertyInfo from parent to item
    /// </summary>
    public class EnumeratePropertyInfo<TParent, TItem>
    {
        public EnumeratePropertyInfo([CanBeNull]TParent parent, [CanBeNull]PropertyInfo itemPropertyInfo, [NotNull]TItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            Parent = parent;
            ItemPropertyInfo = itemPropertyInfo;
            Item = item;
        }

        [CanBeNull]
        public TParent Parent { get; private set; }

        [CanBeNull]
        public PropertyInfo ItemPropertyInfo { get; private set; }

        [CanBeNull]
        public TItem Item { get; private set; }

        /// <summary>
        /// Tries to set new item
        /// </summary>
        /// <returns>true if item could be replaced, otherwise false</returns>
        public bool SetItem([CanBeNull]TItem newItem)
        {
            if (Parent == null || ItemPropertyInfo == null)
                return false; // item has no parent to set it on

            if (!ItemPropertyInfo.CanWrite)
                throw new InvalidOperationException(string.Format("Property {0}.{1} is read only, newItem cannot be set", Parent.GetType(), ItemPropertyInfo.Name));

            // The new value is written into the parent first, and Item is updated only after that
            // write succeeds.
            ItemPropertyInfo.SetValue(Parent, newItem, null);
            Item = newItem;
            return true;
        }
    }
}
