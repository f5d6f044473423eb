using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Tools.Extensions;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Has some extensions for a dictionary that is used to store custom attribute rules for parameter nodes.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Searches the rule array that belongs to the property. 
        /// If the rule array don't exist it will be loaded from the property and stored in the rule dictionary. 
        /// </summary>
        /// <param name="rules">The rules dictionary to search the rule in.</param>
        /// <param name="type">The type that hold the property.</param>
        /// <param name="property">The name of the property with the property rules.</param>
        /// <typeparam name="T">The type of the rule.</typeparam>
        /// <returns>The list of rules that hold all validation rules for given property in the given type.</returns>
        [NotNull]
        public static IList<T> GetValidationRules<T>([NotNull] this Dictionary<UserTagKey, IList<T>> rules, [NotNull] Type type, [NotNull] string property)
        {
            if (rules == null)
            {
                // A null dictionary is rejected here, while a null type or property name is not
                // checked and only fails later in reflection or in the key.
                throw new ArgumentNullException("rules");
            }

            // The key combines the type with the property name, so the same property name on two
            // types gets two separate cache entries.
            var cacheKey = new UserTagKey(type, property);
            IList<T> attributes;

            // An entry is added even when the loaded list is empty, so a property without rules is
            // not reflected over again on later calls.
            if (!rules.TryGetValue(cacheKey, out attributes))
            {
                attributes = LoadAttributes<T>(type, property);
                // Add throws if the key was inserted between the lookup and this line, so the
                // dictionary must not be shared across threads without a lock.
                rules.Add(cacheKey, attributes);
            }

            return attributes;
        }

        /// <summary>
        /// Loads all custom attributes that belong to the property.
        /// </summary>
        /// <param name="type">The type that hold the property.</param>
        /// <param name="property">The name of the property with the property rules.</param>
        /// <typeparam name="T">The type of the rule that should be loaded.</typeparam>
        /// <returns>The list of rules that hold all validation rules for given property in the given type.</returns>
        [NotNull]
        private static IList<T> LoadAttributes<T>([NotNull] Type type, [NotNull] string property)
        {
            // GetProperty looks only at public members and throws AmbiguousMatchException when
            // more than one property has this name, for example an indexer overload.
            PropertyInfo propertyInfo = type.GetProperty(property);
            if (propertyInfo == null)
            {
                // A missing property gives an empty array rather than null, so callers can always
                // iterate the result.
                return new T[0];
            }

            // Inherited attributes are not requested here, so only attributes declared directly on
            // the property count as rules.
            return GetCustomAttributes<T>(propertyInfo, false);
        }

        /// <summary>
        /// Returns the list of custom attributes of the specified type and its derived types that are applied to this member.
        /// </summary>
        /// <param name="memberInfo">The meber info object with the attribute.</param>
        /// <param name="inherit">true to search this member's inheritance chain to find the attributes; otherwise, false. This parameter is ignored for properties and events.</param>
        /// <typeparam name="T">The type of the attributes to return.</typeparam>
        /// <returns>An array of custom attributes applied to this member, or an array with zero (0) elements if no attributes are defined.</returns>
        [NotNull]
        public static IList<T> GetCustomAttributes<T>([NotNull] this MemberInfo memberInfo, bool inherit)
        {
            // The cheaper cached existence test runs first, so members without the attribute never
            // build an array or a list.
            if (!memberInfo.IsDefinedCached(typeof(T), inherit))
            {
                return new T[0];
            }

            // The lookup always passes false instead of inherit, so inherit affects only the
            // existence test and not which attributes are returned.
            var array = memberInfo.GetCustomAttributesCached(typeof(T), false);
            var list = new List<T>(array.Length);

            foreach (var item in array)
            {
                // The cast cannot fail because the lookup was filtered by typeof(T).
                list.Add((T)item);
            }

            return list;
        }
    }
}
