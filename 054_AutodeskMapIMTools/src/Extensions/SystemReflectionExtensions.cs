using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Reflection extensions.
    /// </summary>
    public static class SystemReflectionExtensions
    {
        /// <summary>
        /// Defines cached key for <see cref="MemberInfo.IsDefined"/>.
        /// </summary>
        private static HashMap<AttributesCacheKey, bool> isDefinedCache;

        /// <summary>
        /// Defines cached key for <see cref="MemberInfo.GetCustomAttributes"/>.
        /// </summary>
        private static HashMap<AttributesCacheKey, object[]> getCustomAttributesCache;

        /// <summary>
        /// Uses reflection to determine if the specified class member has attributes of a specified type defined.
        /// Results of this method are cached using interlocked lock-free algorithm.
        /// </summary>
        /// <param name="memberInfo">
        /// This <see cref="MemberInfo"/>.
        /// </param>
        /// <param name="attributeType">
        /// The <see cref="Type"/> of attribute to search for.
        /// </param>
        /// <param name="inherit">
        /// if set to <see langword="true" /> then inherited attributes are searched for; otherwise - not.
        /// </param>
        /// <returns>
        /// <see langowrd="true" /> if the specified <see cref="MemberInfo"/> has attribute of specified type defined; otherwise - not.
        /// </returns>
        public static bool IsDefinedCached(
            [NotNull] this MemberInfo memberInfo, [NotNull] Type attributeType, bool inherit)
        {
            if (memberInfo == null)
            {
                throw new ArgumentNullException("memberInfo");
            }

            if (attributeType == null)
            {
                throw new ArgumentNullException("attributeType");
            }

            // The key holds tokens and the module version id rather than the MemberInfo, so
            // distinct MemberInfo instances for the same member share one entry.
            var cacheKey = new AttributesCacheKey(memberInfo, attributeType, inherit);

            // The lambda runs only on a cache miss; a hit never touches reflection.
            return GetCachedItem(ref isDefinedCache, cacheKey, () => memberInfo.IsDefined(attributeType, inherit));
        }

        /// <summary>
        /// Uses reflection to get the attributes of a specified type applied to the specified class member.
        /// Results of this method are cached using interlocked lock-free algorithm.
        /// </summary>
        /// <param name="memberInfo">
        /// This <see cref="MemberInfo"/>.
        /// </param>
        /// <param name="attributeType">
        /// The <see cref="Type"/> of attribute to search for.
        /// </param>
        /// <param name="inherit">
        /// if set to <see langword="true" /> then inherited attributes are searched for; otherwise - not.
        /// </param>
        /// <returns>
        /// An array of attributes associated with the <see cref="MemberInfo"/>; or an empty array if there are no custom attributes.
        /// </returns>
        [NotNull]
        public static object[] GetCustomAttributesCached(
            [NotNull] this MemberInfo memberInfo, [NotNull] Type attributeType, bool inherit)
        {
            if (memberInfo == null)
            {
                throw new ArgumentNullException("memberInfo");
            }

            if (attributeType == null)
            {
                throw new ArgumentNullException("attributeType");
            }

            var cacheKey = new AttributesCacheKey(memberInfo, attributeType, inherit);

            return GetCachedItem(
                ref getCustomAttributesCache, cacheKey, () => memberInfo.GetCustomAttributes(attributeType, inherit));
        }

        /// <summary>
        /// Get cached item using interlocked lock-free algorithm.
        /// </summary>
        /// <typeparam name="TResult">
        /// Type of cached item.
        /// </typeparam>
        /// <param name="cache">
        /// Reference to cache instance. 
        /// </param>
        /// <param name="cacheKey">
        /// Cache key for item that should be retrieved.
        /// </param>
        /// <param name="getResult">
        /// Function used to obtain result.
        /// </param>
        /// <returns>
        /// Cached item of type <typeparamref name="TResult"/>.
        /// </returns>
        [NotNull]
        private static TResult GetCachedItem<TResult>(
            [CanBeNull] ref HashMap<AttributesCacheKey, TResult> cache, [NotNull] AttributesCacheKey cacheKey, [NotNull] Func<TResult> getResult)
        {
            // Fast path: reads the current snapshot without any lock; a null cache simply means
            // nothing has been stored yet.
            TResult result;
            if (cache != null && cache.TryGetValue(cacheKey, out result))
            {
                return result;
            }

            // The value is computed before publishing, so two threads missing at once may both
            // compute it; only one map wins the swap below.
            result = getResult();

            HashMap<AttributesCacheKey, TResult> hashMap;
            while (true)
            {
                // Copy-on-write: the published map is never mutated, readers always see a complete
                // snapshot, and each insert clones the whole map.
                hashMap = cache;
                var newMap = hashMap == null
                    ? new HashMap<AttributesCacheKey, TResult>(EqualityComparers.DefaultEqualityComparer<AttributesCacheKey>.Instance)
                    : hashMap.Clone();
                // Put returning false means the key is already in the snapshot, so another thread
                // stored it first and the local result is returned instead of republishing.
                if (!newMap.Put(cacheKey, result))
                {
                    return result;
                }

                // Publish only if no other thread replaced the map since it was read; otherwise
                // loop, clone the newer map and retry so that thread's entries are not lost.
                var tmp = Interlocked.CompareExchange(ref cache, newMap, hashMap);
                if (ReferenceEquals(hashMap, tmp))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses reflection to get the attributes of a specified type or its derived types applied to this class member. 
        /// </summary>
        /// <typeparam name="T">
        /// The <see cref="Type"/> of attribute to search for.
        /// </typeparam>
        /// <param name="memberInfo">
        /// This object.
        /// </param>
        /// <param name="inherit">
        /// if set to <c>true</c> then inherited attributes are searched for; otherwise - not.
        /// </param>
        /// <returns>
        /// A list of the custom attributes or an empty list if there are no custom attributes of specified type.
        /// </returns>
        public static IList<T> GetCustomAttributes<T>(this MemberInfo memberInfo, bool inherit)
            where T : Attribute
        {
            // The IsDefined check avoids allocating the attribute array when there is nothing to
            // return.
            if (!memberInfo.IsDefined(typeof(T), inherit))
            {
                return new T[0];
            }

            var attributes = memberInfo.GetCustomAttributes(typeof(T), inherit);
            var result = new List<T>(attributes.Length);
            // The foreach casts each element to T, which holds because GetCustomAttributes was
            // filtered by typeof(T).
            foreach (T attribute in attributes)
            {
                result.Add(attribute);
            }

            return result;
        }

        /// <summary>
        /// Uses reflection to get the attribute of a specified type or its derived types applied to this class member. 
        /// </summary>
        /// <typeparam name="T">
        /// The <see cref="Type"/> of attribute to search for.
        /// </typeparam>
        /// <param name="memberInfo">
        /// This object.
        /// </param>
        /// <param name="inherit">
        /// if set to <c>true</c> then inherited attributes are searched for; otherwise - not.
        /// </param>
        /// <returns>
        /// The first custom attribute of specified type or <c>null</c> if there is none.
        /// </returns>
        public static T GetCustomAttribute<T>(this MemberInfo memberInfo, bool inherit)
            where T : Attribute
        {
            if (!memberInfo.IsDefined(typeof(T), inherit))
            {
                return null;
            }

            var attributes = memberInfo.GetCustomAttributes(typeof(T), inherit);
            // Index 0 is safe because IsDefined returned true; with several matching attributes,
            // only the first in reflection order is returned.
            return (T)attributes[0];
        }

        /// <summary>
        /// Uses reflection to get the attributes applied to this class member. 
        /// </summary>
        /// <param name="enumValue">
        /// The value of enum.
        /// </param>
        /// <returns>
        /// A list of the custom attributes or an empty list if there are no custom attributes.
        /// </returns>
        public static IList<object> GetCustomAttributes([NotNull] this Enum enumValue)
        {
            var memberInfo = GetMemberInfo(enumValue);
            // Attributes on an enum field are never inherited, so false is passed.
            return memberInfo.GetCustomAttributes(false);
        }

        /// <summary>
        /// Uses reflection to get the attributes of a specified type or its derived types applied to this class member. 
        /// </summary>
        /// <typeparam name="T">
        /// The <see cref="Type"/> of attribute to search for.
        /// </typeparam>
        /// <param name="enumValue">
        /// The value of enum.
        /// </param>
        /// <returns>
        /// A list of the custom attributes or an empty list if there are no custom attributes of specified type.
        /// </returns>
        public static IList<T> GetCustomAttributes<T>([NotNull] this Enum enumValue)
            where T : Attribute
        {
            var memberInfo = GetMemberInfo(enumValue);
            if (!memberInfo.IsDefined(typeof(T), false))
            {
                return new T[0];
            }

            var attributes = memberInfo.GetCustomAttributes(typeof(T), false);
            var result = new List<T>(attributes.Length);
            foreach (T attribute in attributes)
            {
                result.Add(attribute);
            }

            return result;
        }

        /// <summary>
        /// Uses reflection to get the attribute of a specified type or its derived types applied to this class member. 
        /// </summary>
        /// <typeparam name="T">
        /// The <see cref="Type"/> of attribute to search for.
        /// </typeparam>
        /// <param name="enumValue">
        /// The value of enum.
        /// </param>
        /// <returns>
        /// The first custom attribute of specified type or <c>null</c> if there is none.
        /// </returns>
        public static T GetCustomAttribute<T>([NotNull] this Enum enumValue)
            where T : Attribute
        {
            var memberInfo = GetMemberInfo(enumValue);
            if (!memberInfo.IsDefined(typeof(T), false))
            {
                return null;
            }

            var attributes = memberInfo.GetCustomAttributes(typeof(T), false);
            return (T)attributes[0];
        }

        /// <summary>
        /// Uses reflection to determine whether an instance of a specified type is defined on this member.
        /// </summary>
        /// <typeparam name="T">
        /// The <see cref="Type"/> of attribute to search for.
        /// </typeparam>
        /// <param name="memberInfo">
        /// This object.
        /// </param>
        /// <param name="inherit">
        /// if set to <c>true</c> then inherited attributes are searched for; otherwise - not.
        /// </param>
        /// <returns>
        /// <c>true</c> if such attribute is defined; otherwise - <c>false</c>.
        /// </returns>
        public static bool IsDefined<T>([NotNull] this MemberInfo memberInfo, bool inherit)
            where T : Attribute
        {
            return memberInfo.IsDefined(typeof(T), inherit);
        }

        /// <summary>
        /// Gets a <see cref="MemberInfo"/> for a specified value of enum.
        /// </summary>
        /// <param name="enumValue">
        /// The value of enum.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MemberInfo"/>.
        /// </returns>
        public static MemberInfo GetMemberInfo([NotNull] this Enum enumValue)
        {
            if (enumValue == null)
            {
                throw new ArgumentNullException("enumValue");
            }

            var enumType = enumValue.GetType();
            // For a value that matches no named member, such as a combined flags value, GetName
            // returns null and GetMember then throws.
            var enumName = Enum.GetName(enumType, enumValue);
            var memberInfos = enumType.GetMember(enumName);

            // An enum field name is unique within its type, so the first match is the field for
            // this value.
            return memberInfos[0];
        }

        /// <summary>
        /// Cache key used to store results of attribute lookups.
        /// </summary>
        private sealed class AttributesCacheKey
        {
            /// <summary>
            /// <see cref="Module.ModuleVersionId"/> of module member belongs to.
            /// </summary>
            private readonly Guid moduleVersionId;

            /// <summary>
            /// Metadata token of target member.
            /// </summary>
            private readonly int memberInfoMetadataToken;

            /// <summary>
            /// Metadata token of attribute type used.
            /// </summary>
            private readonly int attributeTypeMetadataToken;

            /// <summary>
            /// <see cref="Module.ModuleVersionId"/> of module attribute type belongs to.
            /// </summary>
            private readonly Guid attributeTypeModuleVersionId;

            /// <summary>
            /// Signals if inherited attributes are searched for.
            /// </summary>
            private readonly bool inherit;

            /// <summary>
            /// Initializes a new instance of the <see cref="AttributesCacheKey"/> class.
            /// </summary>
            /// <param name="memberInfo">
            /// The member info.
            /// </param>
            /// <param name="attributeType">
            /// Type of the attribute.
            /// </param>
            /// <param name="inherit">
            /// if set to <c>true</c> [inherit].
            /// </param>
            internal AttributesCacheKey([NotNull] MemberInfo memberInfo, [NotNull] Type attributeType, bool inherit)
            {
                // Metadata tokens are only unique within one module, so the module version id
                // keeps members of different modules from colliding.
                this.moduleVersionId = memberInfo.Module.ModuleVersionId;
                this.memberInfoMetadataToken = memberInfo.MetadataToken;
                this.attributeTypeMetadataToken = attributeType.MetadataToken;
                this.attributeTypeModuleVersionId = attributeType.Module.ModuleVersionId;
                this.inherit = inherit;
            }

            /// <summary>
            /// Gets hashcode.
            /// </summary>
            /// <returns>
            /// Hashcode.
            /// </returns>
            public override int GetHashCode()
            {
                // The hash uses only the two tokens; keys differing only in module or inherit
                // collide here and are separated by Equals.
                return this.memberInfoMetadataToken ^ this.attributeTypeMetadataToken;
            }

            /// <summary>
            /// Checks if current object is equal with specified one.
            /// </summary>
            /// <param name="obj">
            /// This object.
            /// </param>
            /// <returns>
            /// Boolean value indicating if current object is equal with specified one.
            /// </returns>
            public override bool Equals([CanBeNull] object obj)
            {
                var key = obj as AttributesCacheKey;
                if (key == null)
                {
                    return false;
                }

                return
                    this.memberInfoMetadataToken == key.memberInfoMetadataToken
                    && this.attributeTypeMetadataToken == key.attributeTypeMetadataToken
                    && this.moduleVersionId == key.moduleVersionId
                    && this.attributeTypeModuleVersionId == key.attributeTypeModuleVersionId
                    && this.inherit == key.inherit;
            }
        }
    }
}
