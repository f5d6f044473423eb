using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Tools.Extensions;
using System.Collections;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This class contains helpfull methods acting on a <see cref="Dictionary{TKey,TValue}"/>
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets a list of validation rules. Each validation rule is an instance of a typed data model attribute.
        /// </summary>
        /// <typeparam name="T">The type of attribute which should be returned</typeparam>
        /// <param name="rules">The rules which already are cached for all properties.</param>
        /// <param name="type">The type where the property was defined.</param>
        /// <param name="property">The name of the property.</param>
        /// <returns>A new list or a cached list.</returns>
        [NotNull]
        public static IList<T> GetValidationRules<T>([NotNull] this Dictionary<UserTagKey, IList<T>> rules,
                                                     [NotNull] Type type, [NotNull] string property)
        {
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            var userTagKey = new UserTagKey(type, property);

            IList<T> result;
            // The cache key is type plus property name, so each lookup reflects once and every
            // later call returns the same list instance.
            if (!rules.TryGetValue(userTagKey, out result))
            {
                result = LoadAttributes<T>(type, property);

                // Add is used, not an indexer, so Dictionary is not thread-safe here; concurrent
                // first calls for one key can throw.
                rules.Add(userTagKey, result);
            }

            return result;
        }

        /// <summary>
        /// Loads all typed data model attributes from a property.
        /// </summary>
        /// <typeparam name="T">The type of attribute which should be returned</typeparam>
        /// <param name="type">The type where the property was defined.</param>
        /// <param name="property">The name of the property.</param>
        /// <returns>A new list of T.</returns>
        [NotNull]
        private static IList<T> LoadAttributes<T>([NotNull] Type type, [NotNull] string property)
        {
            PropertyInfo propertyInfo = type.GetProperty(property);
            // An unknown property name yields an empty array, not an error.
            return propertyInfo == null ? new T[] {} : GetCustomAttributes<T>(propertyInfo, false);
        }

		/// <summary>
		/// Gets the attributes of type <typeparamref name="T"/> of the given <see cref="MemberInfo"/>. 
		/// This method caches the results internally. So multiple calls will not call
		/// the reflection API again. 
		/// </summary>
		/// <typeparam name="T">The type of attribute which should be returned</typeparam>
		/// <param name="memberInfo">The <see cref="MemberInfo"/>.</param>
		/// <param name="inherit"><c>true</c> to search this member's inheritance chain to find the attributes; otherwise, <c>false</c>. 
		/// This parameter is ignored for properties and events; see Remarks.</param>
		/// <returns>A list of the found attributes.</returns>
		[NotNull]
		public static IList<T> GetCustomAttributes<T>([NotNull] this MemberInfo memberInfo, bool inherit)
		{
			// Checking IsDefined first avoids building the attribute array for the common case of
			// no match.
			if (!memberInfo.IsDefinedCached(typeof(T), inherit))
			{
				return new T[0];
			}

			// Inherit is always false here, whatever the caller passed.
			object[] attributes = memberInfo.GetCustomAttributesCached(typeof(T), false);
			var result = new List<T>(attributes.Length);
			foreach (object o in attributes)
			{
				result.Add((T) o);
			}
			return result;
		}
    }
}
