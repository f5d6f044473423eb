using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Collections.Generic
{
    partial class MultiHashMap<TKey, TValue, TContainer>
    {
        /// <summary>
        /// Creates dictionary out of a enumerable type, using it's key selectors and value selectors.
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="manipulator"></param>
        /// <param name="enumerable"></param>
        /// <param name="getKey"></param>
        /// <param name="getValue"></param>
        /// <returns>A new dictionary populated in the values in the enumerable.</returns>
        [DelegationMethod]
        public static MultiHashMap<TKey, TValue, TContainer> Create<TItem>(IContainerManipulator<TContainer, TValue> manipulator, IEnumerable<TItem> enumerable, Converter<TItem, TKey> getKey, Converter<TItem, TValue> getValue)
        {
            return Create(null, manipulator, null, enumerable, getKey, getValue);
        }


        /// <summary>
        /// Creates dictionary out of a enumerable type, using it's key selectors and value selectors.
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="keysComparer"></param>
        /// <param name="manipulator"></param>
        /// <param name="enumerable"></param>
        /// <param name="getKey"></param>
        /// <param name="getValue"></param>
        /// <returns>A new dictionary populated in the values in the enumerable.</returns>
        [DelegationMethod]
        public static MultiHashMap<TKey, TValue, TContainer> Create<TItem>(IEqualityComparer<TKey> keysComparer, IContainerManipulator<TContainer, TValue> manipulator, IEnumerable<TItem> enumerable, Converter<TItem, TKey> getKey, Converter<TItem, TValue> getValue)
        {
            return Create(keysComparer, manipulator, null, enumerable, getKey, getValue);
        }


        /// <summary>
        /// Creates dictionary out of a enumerable type, using it's key selectors and value selectors.
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="keysComparer"></param>
        /// <param name="manipulator"></param>
        /// <param name="valuesComparer"></param>
        /// <param name="enumerable"></param>
        /// <param name="getKey"></param>
        /// <param name="getValue"></param>
        /// <returns>A new dictionary populated in the values in the enumerable.</returns>
        [DelegationMethod]
        public static MultiHashMap<TKey, TValue, TContainer> Create<TItem>(IEqualityComparer<TKey> keysComparer, IContainerManipulator<TContainer, TValue> manipulator, IEqualityComparer<TValue> valuesComparer, IEnumerable<TItem> enumerable, Converter<TItem, TKey> getKey, Converter<TItem, TValue> getValue)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");

            if (getKey == null)
                throw new ArgumentNullException("getKey");

            if (getValue == null)
                throw new ArgumentNullException("getValue");


            // Starts at the default capacity of 10 and grows as items arrive. A null manipulator
            // is rejected by the constructor with ArgumentNullException.
            var map = new MultiHashMap<TKey, TValue, TContainer>(keysComparer, manipulator, valuesComparer);
            foreach (var item in enumerable)
            {
                var key = getKey(item);
                var value = getValue(item);
                // Items with the same key are grouped under it, and a value that key already holds
                // is skipped rather than thrown on. An empty enumerable yields an empty map.
                map.PutValue(key, value);
            }

            return map;
        }
    }
}
