using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Collections.Generic
{
  /// <summary>
  /// Utility class with convenience methods to help specifying generic types
  /// using casting by example.
  /// 
  /// Such convenience methods work similar to the following:<br/>
  /// <code>
  /// var byteList = CastingByExample.CreateList((byte)0);
  /// byteList.Add((byte)42);
  /// Assert.AreEqual(1, byteList.Count);
  /// Assert.AreEqual((byte)42, byteList[0]);
  /// </code>
  /// </summary>
  public static class CastingByExample
  {
    /// <summary>
    /// Returns an empty <see cref="List{T}"/>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the list.</param>
    /// <typeparam name="T">The type of the list's elements.</typeparam>
    /// <returns>An empty <see cref="List{T}"/>.</returns>
    public static List<T> CreateList<T>([CanBeNull] T example)
    {
      // The example value is never read; it only fixes T at the call site, so null or default(T)
      // works as well as a real value.
      return new List<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="List{T}"/>.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="T">The type of the list's elements.</typeparam>
    /// <returns>An empty <see cref="List{T}"/>.</returns>
    public static List<T> CreateListForElements<T>([CanBeNull] IEnumerable<T> enumerable)
    {
      // The sequence is never enumerated or stored; only its static element type picks T, so a
      // null of the right type is enough.
      return new List<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="Stack{T}"/>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the stack.</param>
    /// <typeparam name="T">The type of the stack's elements.</typeparam>
    /// <returns>An empty <see cref="Stack{T}"/>.</returns>
    public static Stack<T> CreateStack<T>([CanBeNull] T example)
    {
      // As with CreateList, the example only drives type inference and is otherwise ignored.
      return new Stack<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="Stack{T}"/>.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="T">The type of the stack's elements.</typeparam>
    /// <returns>An empty <see cref="Stack{T}"/>.</returns>
    public static Stack<T> CreateStackForElements<T>([CanBeNull] IEnumerable<T> enumerable)
    {
      // The sequence is not copied into the stack; the result is always empty whatever the input
      // holds.
      return new Stack<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="Queue{T}"/>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the queue.</param>
    /// <typeparam name="T">The type of the queue's elements.</typeparam>
    /// <returns>An empty <see cref="Queue{T}"/>.</returns>
    public static Queue<T> CreateQueue<T>([CanBeNull] T example)
    {
      // The example only drives type inference; the queue starts empty.
      return new Queue<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="Queue{T}"/>.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="T">The type of the queue's elements.</typeparam>
    /// <returns>An empty <see cref="Queue{T}"/>.</returns>
    public static Queue<T> CreateQueueForElements<T>([CanBeNull] IEnumerable<T> enumerable)
    {
      // The sequence is not copied into the queue; the result is always empty whatever the input
      // holds.
      return new Queue<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="HashSet{T}"/> built with the default equality comparer.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the hash set.</param>
    /// <typeparam name="T">The type of the hash set's elements.</typeparam>
    /// <returns>An empty <see cref="HashSet{T}"/> built with the default equality comparer.</returns>
    public static HashSet<T> CreateHashSet<T>([CanBeNull] T example)
    {
      // The parameterless constructor gives the default equality comparer for T.
      return new HashSet<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="HashSet{T}"/> built with the default equality comparer.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="T">The type of the hash set's elements.</typeparam>
    /// <returns>An empty <see cref="HashSet{T}"/> built with the default equality comparer.</returns>
    public static HashSet<T> CreateHashSetForElements<T>([CanBeNull] IEnumerable<T> enumerable)
    {
      // The sequence is never enumerated; only its element type picks T, so the set is always
      // empty.
      return new HashSet<T>();
    }

    /// <summary>
    /// Returns an empty <see cref="HashSet{T}"/> built with the given equality comparer.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IEqualityComparer{T}"/> is used to determine the generic type of the hash set.</param>
    /// <typeparam name="T">The type of the hash set's elements.</typeparam>
    /// <returns>An empty <see cref="HashSet{T}"/> built with the given equality comparer.</returns>
    [DelegationMethod]
    public static HashSet<T> CreateHashSetWithComparer<T>([CanBeNull] IEqualityComparer<T> comparer)
    {
      // Unlike the comparer-based tree factories below, a null comparer is passed straight
      // through; HashSet then falls back to the default equality comparer for T.
      return new HashSet<T>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="HashMap{TKey,TValue}"/> built with the default equality comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="keyExample">The type of keyExample is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="valueExample">The type of valueExample is used to determine the generic type of <c>TValue</c>.</param>
    /// <typeparam name="TKey">The type of the hash map's keys.</typeparam>
    /// <typeparam name="TValue">The type of the hash map's values.</typeparam>
    /// <returns>An empty <see cref="HashMap{TKey,TValue}"/> built with the default equality comparer for <c>TKey</c>.</returns>
    public static HashMap<TKey, TValue> CreateHashMap<TKey, TValue>([CanBeNull] TKey keyExample, [CanBeNull] TValue valueExample)
    {
      // The comparer is passed explicitly so the map uses the shared default instance rather than
      // whatever its own parameterless form would choose.
      return new HashMap<TKey, TValue>(EqualityComparers.DefaultEqualityComparer<TKey>.Instance);
    }

    /// <summary>
    /// Returns an empty <see cref="HashMap{TKey,TValue}"/> built with the default equality comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="keyExample">The type of keyExample is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="TKey">The type of the hash map's keys.</typeparam>
    /// <typeparam name="TValue">The type of the hash map's values.</typeparam>
    /// <returns>An empty <see cref="HashMap{TKey,TValue}"/> built with the default equality comparer for <c>TKey</c>.</returns>
    public static HashMap<TKey, TValue> CreateHashMapForItems<TKey, TValue>([CanBeNull] TKey keyExample, [CanBeNull] IEnumerable<TValue> enumerable)
    {
      // Only the element type of the sequence is used, to pick TValue; the map starts empty.
      return new HashMap<TKey, TValue>(EqualityComparers.DefaultEqualityComparer<TKey>.Instance);
    }

    /// <summary>
    /// Returns an empty <see cref="HashMap{TKey,TValue}"/> built with the given equality comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IEqualityComparer{TKey}"/> is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="valueExample">The type of valueExample is used to determine the generic type of <c>TValue</c>.</param>
    /// <typeparam name="TKey">The type of the hash map's keys.</typeparam>
    /// <typeparam name="TValue">The type of the hash map's values.</typeparam>
    /// <returns>An empty <see cref="HashMap{TKey,TValue}"/> built with the given equality comparer for <c>TKey</c>.</returns>
    public static HashMap<TKey, TValue> CreateHashMapWithComparer<TKey, TValue>([CanBeNull] IEqualityComparer<TKey> comparer, [CanBeNull] TValue valueExample)
    {
      // The comparer is passed on unchecked, so a null reaches the HashMap constructor and its
      // handling decides the outcome.
      return new HashMap<TKey, TValue>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="HashMap{TKey,TValue}"/> built with the given equality comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IEqualityComparer{TKey}"/> is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="TKey">The type of the hash map's keys.</typeparam>
    /// <typeparam name="TValue">The type of the hash map's values.</typeparam>
    /// <returns>An empty <see cref="HashMap{TKey,TValue}"/> built with the given equality comparer for <c>TKey</c>.</returns>
    public static HashMap<TKey, TValue> CreateHashMapWithComparerForItems<TKey, TValue>([CanBeNull] IEqualityComparer<TKey> comparer, [CanBeNull] IEnumerable<TValue> enumerable)
    {
      // Same as the overload taking a value example; the sequence is never enumerated.
      return new HashMap<TKey, TValue>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="BTreeSet{T}"/> built with the given comparer to sort the set.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IComparer{T}"/> is used to determine the generic type of the B-tree set.</param>
    /// <typeparam name="T">The type of the B-tree set's elements.</typeparam>
    /// <returns>An empty <see cref="BTreeSet{T}"/> built with the given comparer to sort the set.</returns>
    [DelegationMethod]
    public static BTreeSet<T> CreateBTreeSetWithComparer<T>([NotNull] IComparer<T> comparer)
    {
      // Checked here, unlike the hash factories, so a missing comparer fails with the parameter's
      // name before any set is built.
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      return new BTreeSet<T>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="BTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IComparer{TKey}"/> is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="valueExample">The type of valueExample is used to determine the generic type of <c>TValue</c>.</param>
    /// <typeparam name="TKey">The type of the B-tree's keys.</typeparam>
    /// <typeparam name="TValue">The type of the B-tree's values.</typeparam>
    /// <returns>An empty <see cref="BTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.</returns>
    [DelegationMethod]
    public static BTree<TKey, TValue> CreateBTreeWithComparer<TKey, TValue>([NotNull] IComparer<TKey> comparer, [CanBeNull] TValue valueExample)
    {
      // The comparer is required because it alone fixes the key order of the tree.
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      return new BTree<TKey, TValue>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="BTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IComparer{TKey}"/> is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="TKey">The type of the B-tree's keys.</typeparam>
    /// <typeparam name="TValue">The type of the B-tree's values.</typeparam>
    /// <returns>An empty <see cref="BTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.</returns>
    [DelegationMethod]
    public static BTree<TKey, TValue> CreateBTreeWithComparerForItems<TKey, TValue>([NotNull] IComparer<TKey> comparer, [CanBeNull] IEnumerable<TValue> enumerable)
    {
      // The sequence only fixes TValue; the comparer is still required for key ordering.
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      return new BTree<TKey, TValue>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="AVLTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IComparer{TKey}"/> is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="valueExample">The type of valueExample is used to determine the generic type of <c>TValue</c>.</param>
    /// <typeparam name="TKey">The type of the AVL tree's keys.</typeparam>
    /// <typeparam name="TValue">The type of the AVL tree's values.</typeparam>
    /// <returns>An empty <see cref="AVLTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.</returns>
    [DelegationMethod]
    public static AVLTree<TKey, TValue> CreateAVLTreeWithComparer<TKey, TValue>([NotNull] IComparer<TKey> comparer, [CanBeNull] TValue valueExample)
    {
      // The comparer is required because it alone fixes the key order of the AVL tree.
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      return new AVLTree<TKey, TValue>(comparer);
    }

    /// <summary>
    /// Returns an empty <see cref="AVLTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.
    /// </summary>
    /// <param name="comparer">The type of the <see cref="IComparer{TKey}"/> is used to determine the generic type of <c>TKey</c>.</param>
    /// <param name="enumerable">Not used. Type of elements derived from automatically. Just passed as a convenient example.</param>
    /// <typeparam name="TKey">The type of the AVL tree's keys.</typeparam>
    /// <typeparam name="TValue">The type of the AVL tree's values.</typeparam>
    /// <returns>An empty <see cref="AVLTree{TKey,TValue}"/> built with the given comparer for <c>TKey</c>.</returns>
    [DelegationMethod]
    public static AVLTree<TKey, TValue> CreateAVLTreeWithComparerForItems<TKey, TValue>([NotNull] IComparer<TKey> comparer, [CanBeNull] IEnumerable<TValue> enumerable)
    {
      // The sequence only fixes TValue; the comparer is still required for key ordering.
      if (comparer == null)
        throw new ArgumentNullException("comparer");

      return new AVLTree<TKey, TValue>(comparer);
    }


    #region """"Factory for IEqualityComparer<T> """"


    /// <summary>
    /// Returns an empty <see cref="IEqualityComparer{T}"/> which uses the default equality comparer for its type.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the equality comparer.</param>
    /// <typeparam name="T">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <returns>An empty <see cref="IEqualityComparer{T}"/> which uses the default equality comparer for its type.</returns>
    public static IEqualityComparer<T> CreateEqualityComparer<T>([CanBeNull] T example)
    {
      // Returns the shared instance, not a new object, so every call for the same T yields the
      // same comparer.
      return EqualityComparers.DefaultEqualityComparer<T>.Instance;
    }

    /// <summary>
    /// Returns an empty <see cref="IEqualityComparer{T}"/> which uses the default equality comparer for its type.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <typeparam name="T">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <returns>An empty <see cref="IEqualityComparer{T}"/> which uses the default equality comparer for its type.</returns>
    public static IEqualityComparer<T> CreateEqualityComparerForItems<T>([CanBeNull] IEnumerable<T> enumerable)
    {
      // The sequence only picks T; the shared default comparer for T is returned.
      return EqualityComparers.DefaultEqualityComparer<T>.Instance;
    }

    /// <summary>
    /// Returns the specified <see cref="IEqualityComparer{T}"/> for a type.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the equality comparer.</param>
    /// <param name="getHashCode">The delegate has the <see cref="IEqualityComparer{T}.GetHashCode(T)"/> functionality.</param>
    /// <param name="equals">The delegate has the <see cref="IEqualityComparer{T}.Equals(T, T)"/> functionality.</param>
    /// <typeparam name="T">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <returns>The specified <see cref="IEqualityComparer{T}"/> for a type.</returns>
    public static IEqualityComparer<T> CreateEqualityComparer<T>([CanBeNull] T example, [NotNull] Func<T, int> getHashCode, [NotNull] Func<T, T, bool> equals)
    {
      // Both delegates are checked up front so a null fails here rather than on the first lookup
      // in a hash collection.
      if (getHashCode == null)
        throw new ArgumentNullException("getHashCode");
      if (equals == null)
        throw new ArgumentNullException("equals");

      // The two delegates must agree: values that compare equal must hash equal, or hash
      // collections using this comparer will miss entries.
      return new DelegatingEqualityComparer<T>(getHashCode, equals);
    }

    /// <summary>
    /// Returns the specified <see cref="IEqualityComparer{T}"/> for a type.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <param name="getHashCode">The delegate has the <see cref="IEqualityComparer{T}.GetHashCode(T)"/> functionality.</param>
    /// <param name="equals">The delegate has the <see cref="IEqualityComparer{T}.Equals(T, T)"/> functionality.</param>
    /// <typeparam name="T">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <returns>The specified <see cref="IEqualityComparer{T}"/> for a type.</returns>
    public static IEqualityComparer<T> CreateEqualityComparerForItems<T>([CanBeNull] IEnumerable<T> enumerable, [NotNull] Func<T, int> getHashCode, [NotNull] Func<T, T, bool> equals)
    {
      // Both delegates are checked up front so a null fails here rather than on the first lookup.
      if (getHashCode == null)
        throw new ArgumentNullException("getHashCode");
      if (equals == null)
        throw new ArgumentNullException("equals");

      return new DelegatingEqualityComparer<T>(getHashCode, equals);
    }

    /// <summary>
    /// Returns the <see cref="IEqualityComparer{T}"/> deduced from a converter and a converted comparer.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the equality comparer.</param>
    /// <param name="convert">The delegate converting the original type <c>T</c> to the type for which a comparer is known.</param>
    /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> for the converted type.</param>
    /// <typeparam name="T">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <typeparam name="TConverted">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <returns>The <see cref="IEqualityComparer{T}"/> deduced from a converter and a converted comparer.</returns>
    public static IEqualityComparer<T> CreateEqualityComparer<T, TConverted>([CanBeNull] T example, [NotNull] Converter<T, TConverted> convert, [NotNull] IEqualityComparer<TConverted> comparer)
    {
      // Both arguments are checked eagerly; the comparer itself never checks them again.
      if (convert == null)
        throw new ArgumentNullException("convert");

      if (comparer == null)
        throw new ArgumentNullException("comparer");

      // Two values count as equal when their converted forms are equal, e.g. two strings converted
      // by length compare equal when both are 3 long.
      return new ConvertingEqualityComparer<T, TConverted>(convert, comparer);
    }

    /// <summary>
    /// Returns the <see cref="IEqualityComparer{T}"/> deduced from a converter and a converted comparer.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <param name="convert">The delegate converting the original type <c>T</c> to the type for which a comparer is known.</param>
    /// <param name="comparer">The <see cref="IEqualityComparer{T}"/> for the converted type.</param>
    /// <typeparam name="T">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <typeparam name="TConverted">The type of the elements which will be compared using the equality comparer created here.</typeparam>
    /// <returns>The <see cref="IEqualityComparer{T}"/> deduced from a converter and a converted comparer.</returns>
    public static IEqualityComparer<T> CreateEqualityComparerForItems<T, TConverted>([CanBeNull] IEnumerable<T> enumerable, [NotNull] Converter<T, TConverted> convert, [NotNull] IEqualityComparer<TConverted> comparer)
    {
      if (convert == null)
        throw new ArgumentNullException("convert");

      if (comparer == null)
        throw new ArgumentNullException("comparer");

      // Equality and hashing both go through the converter, so they stay consistent as long as the
      // given comparer is consistent.
      return new ConvertingEqualityComparer<T, TConverted>(convert, comparer);
    }


    /// <summary>
    /// The delegate has the <see cref="IEqualityComparer{T}.GetHashCode(T)"/> and <see cref="IEqualityComparer{T}.Equals(T, T)"/> functionality.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    private class DelegatingEqualityComparer<T> : IEqualityComparer<T>
    {
      /// <summary>
      /// Stored as given; the constructor relies on the factories having rejected nulls.
      /// </summary>
      private readonly Func<T, int> getHashCode;
      private readonly Func<T, T, bool> equals;

      internal DelegatingEqualityComparer(Func<T, int> getHashCode, Func<T, T, bool> equals)
      {
        this.getHashCode = getHashCode;
        this.equals = equals;
      }

      public int GetHashCode(T obj)
      {
        // The delegate is called on every hash, including for null values when T allows them.
        return getHashCode(obj);
      }

      public bool Equals(T x, T y)
      {
        return equals(x, y);
      }
    }

    /// <summary>
    ///<see cref="IEqualityComparer{T}"/> deduced from a converter and a converted comparer.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TConverted"></typeparam>
    private class ConvertingEqualityComparer<T, TConverted> : IEqualityComparer<T>
    {
      /// <summary>
      /// Stored unchecked; the factory methods guard against nulls before constructing this.
      /// </summary>
      private readonly Converter<T, TConverted> convert;
      private readonly IEqualityComparer<TConverted> comparer;

      internal ConvertingEqualityComparer(Converter<T, TConverted> convert, IEqualityComparer<TConverted> comparer)
      {
        this.convert = convert;
        this.comparer = comparer;
      }

      public int GetHashCode(T obj)
      {
        // The value is converted on every call, so an expensive converter is paid on each hash and
        // each comparison.
        return comparer.GetHashCode(convert(obj));
      }

      public bool Equals(T x, T y)
      {
        // Both sides are converted once per call; nothing is cached between calls.
        return comparer.Equals(convert(x), convert(y));
      }
    }
    #endregion

    #region """"Factory for IComparer<T> """"
    /// <summary>
    /// Returns the specified <see cref="IComparer{T}"/> for a type.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the comparer.</param>
    /// <param name="compare">The delegate has the <see cref="IComparer{T}.Compare"/> functionality.</param>
    /// <typeparam name="T">The generic type parameter of the <see cref="IComparer{T}"/>.</typeparam>
    /// <returns>The specified <see cref="IComparer{T}"/> for a type.</returns>
    public static IComparer<T> CreateComparer<T>([CanBeNull] T example, [NotNull] Comparison<T> compare)
    {
      // Checked eagerly so a null fails at creation rather than during the first sort.
      if (compare == null)
        throw new ArgumentNullException("compare");

      return new DelegatingComparer<T>(compare);
    }

    /// <summary>
    /// Returns the specified <see cref="IComparer{T}"/> for a type.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <param name="compare">The delegate has the <see cref="IComparer{T}.Compare"/> functionality.</param>
    /// <typeparam name="T">The generic type parameter of the <see cref="IComparer{T}"/>.</typeparam>
    /// <returns>The specified <see cref="IComparer{T}"/> for a type.</returns>
    [Obsolete("Renamed to CreateComparerForItems to make the API consistent.")]
    [DelegationMethod]
    public static IComparer<T> CreateComparer<T>([CanBeNull] IEnumerable<T> enumerable, [NotNull] Comparison<T> compare)
    {
      // Kept only as an obsolete alias; it forwards unchanged, including the null check on
      // compare.
      return CreateComparerForItems(enumerable, compare);
    }

    /// <summary>
    /// Returns the specified <see cref="IComparer{T}"/> for a type.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <param name="compare">The delegate has the <see cref="IComparer{T}.Compare"/> functionality.</param>
    /// <typeparam name="T">The generic type parameter of the <see cref="IComparer{T}"/>.</typeparam>
    /// <returns>The specified <see cref="IComparer{T}"/> for a type.</returns>
    public static IComparer<T> CreateComparerForItems<T>([CanBeNull] IEnumerable<T> enumerable, [NotNull] Comparison<T> compare)
    {
      // Checked eagerly so a null fails at creation rather than during the first sort.
      if (compare == null)
        throw new ArgumentNullException("compare");

      return new DelegatingComparer<T>(compare);
    }

    /// <summary>
    /// Returns the <see cref="IComparer{T}"/> deduced from a converter and a converted comparer.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the comparer.</param>
    /// <param name="convert">The delegate converting the original type <c>T</c> to the type for which a comparer is known.</param>
    /// <param name="comparer">The <see cref="IComparer{T}"/> for the converted type.</param>
    /// <typeparam name="T">The original type.</typeparam>
    /// <typeparam name="TConverted">The type for which a comparer is known.</typeparam>
    /// <returns>The <see cref="IComparer{T}"/> deduced from a converter and a converted comparer.</returns>
    public static IComparer<T> CreateComparer<T, TConverted>([CanBeNull] T example, [NotNull] Converter<T, TConverted> convert, [NotNull] IComparer<TConverted> comparer)
    {
      // Both arguments are checked eagerly; the comparer itself never checks them again.
      if (convert == null)
        throw new ArgumentNullException("convert");

      if (comparer == null)
        throw new ArgumentNullException("comparer");

      // Ordering follows the converted values, e.g. strings converted by length sort as "ab"
      // before "abc".
      return new ConvertingComparer<T, TConverted>(convert, comparer);
    }

    /// <summary>
    /// Returns the <see cref="IComparer{T}"/> deduced from a converter and a converted comparer.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <param name="convert">The delegate converting the original type <c>T</c> to the type for which a comparer is known.</param>
    /// <param name="comparer">The <see cref="IComparer{T}"/> for the converted type.</param>
    /// <typeparam name="T">The original type.</typeparam>
    /// <typeparam name="TConverted">The type for which a comparer is known.</typeparam>
    /// <returns>The <see cref="IComparer{T}"/> deduced from a converter and a converted comparer.</returns>
    public static IComparer<T> CreateComparerForItems<T, TConverted>([CanBeNull] IEnumerable<T> enumerable, [NotNull] Converter<T, TConverted> convert, [NotNull] IComparer<TConverted> comparer)
    {
      if (convert == null)
        throw new ArgumentNullException("convert");

      if (comparer == null)
        throw new ArgumentNullException("comparer");

      // Ordering follows the converted values under the given comparer.
      return new ConvertingComparer<T, TConverted>(convert, comparer);
    }

    /// <summary>
    /// The delegate has the <see cref="IComparer{T}.Compare"/> functionality.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    private class DelegatingComparer<T> : IComparer<T>
    {
      private readonly Comparison<T> compare;

      internal DelegatingComparer(Comparison<T> compare)
      {
        // Stored unchecked; the factories reject a null comparison before constructing this.
        this.compare = compare;
      }

      public int Compare(T x, T y)
      {
        return compare(x, y);
      }
    }

    /// <summary>
    /// <see cref="IComparer{T}"/> deduced from a converter and a converted comparer.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TConverted"></typeparam>
    private class ConvertingComparer<T, TConverted> : IComparer<T>
    {
      private readonly Converter<T, TConverted> convert;
      private readonly IComparer<TConverted> comparer;

      internal ConvertingComparer(Converter<T, TConverted> convert, IComparer<TConverted> comparer)
      {
        this.convert = convert;
        this.comparer = comparer;
      }

      public int Compare(T x, T y)
      {
        // Each comparison converts both arguments anew; nothing is cached between calls.
        return comparer.Compare(convert(x), convert(y));
      }
    }
    #endregion

    #region """"Factory for Action<T> et al. """"
    /// <summary>
    /// Converts an <see cref="Action{T}"/> to a unary <see cref="Action{T}"/>. Makes this method independent from Action&lt;T, T> and Action&lt;T>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the started unary action.</param>
    /// <param name="action">The unary action.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Action{T}"/>.</typeparam>
    /// <returns>The converted unary <see cref="Action{T}"/> for the type <c>T</c>.</returns>
    public static Action<T> CreateUnaryAction<T>([CanBeNull] T example, [CanBeNull] Action<T> action)
    {
      // Identity: the same delegate instance comes back, null included; only the static type is
      // fixed by the example.
      return action;
    }

    /// <summary>
    /// Converts an <see cref="Action{T,T}"/> to a binary <see cref="Action{T,T}"/>. Makes this method independent from Action&lt;T, T> and Action&lt;T>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the started binary action.</param>
    /// <param name="action">The binary action.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Action{T,T}"/>.</typeparam>
    /// <returns>The converted binary <see cref="Action{T,T}"/> for the type <c>T</c>.</returns>
    public static Action<T, T> CreateBinaryAction<T>([CanBeNull] T example, [CanBeNull] Action<T, T> action)
    {
      // Identity: the same delegate instance comes back, null included.
      return action;
    }
    #endregion

    #region """"Factory for Func<> et al. """"
    /// <summary>
    /// Converts an <see cref="Func{T}"/> to a nolary <see cref="Func{T}"/>. Makes this method independent from Func&lt;T> and Func&lt;T, TResult>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the started nolary function.</param>
    /// <param name="func">The nolary function.</param>
    /// <typeparam name="T">The generic type parameter of the <see cref="Func{T}"/>.</typeparam>
    /// <returns>The converted nolary <see cref="Func{T}"/> for the type <c>T</c>.</returns>
    public static Func<T> CreateArglessFunc<T>([CanBeNull] T example, [CanBeNull] Func<T> func)
    {
      // Identity: the same delegate instance comes back, null included.
      return func;
    }

    /// <summary>
    /// Converts an <see cref="Func{T,T}"/> to a unary <see cref="Func{T,T}"/>. Makes this method independent from Func&lt;T, T> and Func&lt;T>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the started unary function.</param>
    /// <param name="func">The unary function.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Func{T,T}"/>.</typeparam>
    /// <returns>The converted unary <see cref="Func{T,T}"/> for the type <c>T</c>.</returns>
    public static Func<T, T> CreateUnaryFunc<T>([CanBeNull] T example, [CanBeNull] Func<T, T> func)
    {
      // Identity: the argument and result type are the same T here.
      return func;
    }

    /// <summary>
    /// Converts an <see cref="Func{T,TResult}"/> to a unary <see cref="Func{T,TResult}"/>. Makes this method independent from Func&lt;T> and Func&lt;T, TResult>.
    /// </summary>
    /// <param name="exampleArgument">The type of exampleArgument is used to determine the generic type of the started unary function's argument.</param>
    /// <param name="exampleResult">The type of exampleResult is used to determine the generic type of the started unary function's result.</param>
    /// <param name="func">The unary function.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Func{T,TResult}"/>.</typeparam>
    /// <typeparam name="TResult">The generic type parameter of <see cref="Func{T,TResult}"/>.</typeparam>
    /// <returns>The converted unary <see cref="Func{T,TResult}"/> for the type <c>T</c>.</returns>
    public static Func<T, TResult> CreateUnaryFunc<T, TResult>([CanBeNull] T exampleArgument, [CanBeNull] TResult exampleResult, [CanBeNull] Func<T, TResult> func)
    {
      // Identity: the example values only fix T and TResult for the lambda.
      return func;
    }

    /// <summary>
    /// Converts a <see cref="Converter{T,TResult}"/> to a unary <see cref="Func{T,TResult}"/>.
    /// </summary>
    /// <param name="converter">The converter.</param>
    /// <typeparam name="T">The input of the converter.</typeparam>
    /// <typeparam name="TResult">The output of the converter.</typeparam>
    /// <returns>The converted unary <see cref="Func{T,TResult}"/> for the specified converter.</returns>
    [CanBeNull]
    public static Func<T, TResult> CreateUnaryFuncFromConverter<T, TResult>([CanBeNull] Converter<T, TResult> converter)
    {
      // A null converter maps to null instead of a wrapper that would fail when invoked.
      if (converter == null) return null;
      // A delegate type cannot be cast to another delegate type, so the converter is wrapped in a
      // new lambda.
      return x => converter(x);
    }

    /// <summary>
    /// Converts an <see cref="Func{T,T,T}"/> to a binary <see cref="Func{T,T,T}"/>. Makes this method independent from Func&lt;T, T, T> and Func&lt;T, T, TResult>.
    /// </summary>
    /// <param name="example">The type of example is used to determine the generic type of the started binary function.</param>
    /// <param name="func">The binary function.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Func{T,T,T}"/>.</typeparam>
    /// <returns>The converted binary <see cref="Func{T,T,T}"/> for the type <c>T</c>.</returns>
    public static Func<T, T, T> CreateBinaryFunc<T>([CanBeNull] T example, [CanBeNull] Func<T, T, T> func)
    {
      // Identity: the same delegate instance comes back, null included.
      return func;
    }

    /// <summary>
    /// Converts an <see cref="Func{T,T,TResult}"/> to a binary <see cref="Func{T,T,TResult}"/>. Makes this method independent from Func&lt;T, T, T> and Func&lt;T, T, TResult>.
    /// </summary>
    /// <param name="exampleArgument">The type of exampleArgument is used to determine the generic type of the started binary function's argument.</param>
    /// <param name="exampleResult">The type of exampleResult is used to determine the generic type of the started binary function's result.</param>
    /// <param name="func">The binary function.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Func{T,T,TResult}"/>.</typeparam>
    /// <typeparam name="TResult">The generic type parameter of <see cref="Func{T,T,TResult}"/>.</typeparam>
    /// <returns>The converted binary <see cref="Func{T,T,TResult}"/> for the type <c>T</c>.</returns>
    public static Func<T, T, TResult> CreateBinaryFunc<T, TResult>([CanBeNull] T exampleArgument, [CanBeNull] TResult exampleResult, [CanBeNull] Func<T, T, TResult> func)
    {
      // Identity: the example values only fix T and TResult.
      return func;
    }

    /// <summary>
    /// Converts a <see cref="Comparison{T}"/> to a binary <see cref="Func{T,T,Int32}"/>.
    /// </summary>
    /// <param name="compare">The comparison.</param>
    /// <typeparam name="T">The function argument types.</typeparam>
    /// <returns>The converted binary <see cref="Func{T,T,Int32}"/> for the specified compare function.</returns>
    [CanBeNull]
    public static Func<T, T, Int32> CreateBinaryFuncFromComparison<T>([CanBeNull] Comparison<T> compare)
    {
      // A null comparison maps to null instead of a wrapper that would fail when invoked.
      if (compare == null) return null;
      // Wrapped because Comparison and Func are distinct delegate types with no cast between them.
      return (x, y) => compare(x, y);
    }
    #endregion

    #region """"Factory for Converter<,> et al. """"
    /// <summary>
    /// Converts an <see cref="Converter{T,TResult}"/> to a unary <see cref="Converter{T,TResult}"/>. Makes this method independent from Converter&lt;T, T> and Converter&lt;T>.
    /// </summary>
    /// <param name="exampleArgument">The type of exampleArgument is used to determine the generic type of the started converter's input argument.</param>
    /// <param name="exampleResult">The type of exampleResult is used to determine the generic type of the started converter's result.</param>
    /// <param name="convert">The converter.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Converter{T,TResult}"/>.</typeparam>
    /// <typeparam name="TResult">The generic type parameter of <see cref="Converter{T,TResult}"/>.</typeparam>
    /// <returns>The converted converter <see cref="Converter{T,T}"/> for the type <c>T</c>.</returns>
    public static Converter<T, TResult> CreateConverter<T, TResult>([CanBeNull] T exampleArgument, [CanBeNull] TResult exampleResult, [CanBeNull] Converter<T, TResult> convert)
    {
      // Identity: the example values only fix T and TResult.
      return convert;
    }

    /// <summary>
    /// Converts a unary <see cref="Func{T,TResult}"/> to a <see cref="Converter{T,TResult}"/>.
    /// </summary>
    /// <param name="func">The unary function.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Converter{T,TResult}"/>.</typeparam>
    /// <typeparam name="TResult">The generic type parameter of <see cref="Converter{T,TResult}"/>.</typeparam>
    /// <returns>The converted <see cref="Converter{T,T}"/> for the type <c>T</c>.</returns>
    [CanBeNull]
    public static Converter<T, TResult> CreateConverterFromUnaryFunc<T, TResult>([CanBeNull] Func<T, TResult> func)
    {
      // A null function maps to null instead of a wrapper that would fail when invoked.
      if (func == null) return null;
      // Wrapped because Func and Converter are distinct delegate types with no cast between them.
      return x => func(x);
    }
    #endregion

    #region """"Factory for Comparison<> et al. """"
    /// <summary>
    /// Converts an <see cref="Comparison{T}"/> to a binary <see cref="Comparison{T}"/>. Makes this method independent from Comparison&lt;T, T> and Comparison&lt;T>.
    /// </summary>
    /// <param name="exampleArgument">The type of exampleArgument is used to determine the generic type of the started binary comparison's argument.</param>
    /// <param name="compare">The comparison.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Comparison{T}"/>.</typeparam>
    /// <returns>The converted binary <see cref="Comparison{T}"/> for the type <c>T</c>.</returns>
    public static Comparison<T> CreateComparison<T>([CanBeNull] T exampleArgument, [CanBeNull] Comparison<T> compare)
    {
      // Identity: the example only fixes T.
      return compare;
    }

    /// <summary>
    /// Converts an <see cref="Comparison{T}"/> to a binary <see cref="Comparison{T}"/>. Makes this method independent from Comparison&lt;T, T> and Comparison&lt;T>.
    /// </summary>
    /// <param name="enumerable">Not used. Type of elements derived automatically. Just passed as a convenient example.</param>
    /// <param name="compare">The comparison.</param>
    /// <typeparam name="T">The generic type parameter of <see cref="Comparison{T}"/>.</typeparam>
    /// <returns>The converted binary <see cref="Comparison{T}"/> for the type <c>T</c>.</returns>
    public static Comparison<T> CreateComparisonForElements<T>([CanBeNull] IEnumerable<T> enumerable, [CanBeNull] Comparison<T> compare)
    {
      // Identity: the sequence is never enumerated; it only fixes T.
      return compare;
    }

    /// <summary>
    /// Converts a binary <see cref="Func{T,T,Int32}"/> to a <see cref="Comparison{T}"/>.
    /// </summary>
    /// <param name="func">The function.</param>
    /// <typeparam name="T">The function argument types.</typeparam>
    /// <returns>The converted <see cref="Comparison{T}"/> for the specified function.</returns>
    [CanBeNull]
    public static Comparison<T> CreateComparisonFromBinaryFunc<T>([CanBeNull] Func<T, T, int> func)
    {
      // A null function maps to null instead of a wrapper that would fail when invoked.
      if (func == null) return null;
      // Wrapped because Func and Comparison are distinct delegate types with no cast between them.
      return (x, y) => func(x, y);
    }
    #endregion

    // DefaultX are those which use default(X) for getting a sample instance.
    #region """"DefaultX methods for Collection and similar """"
    /// <summary>
    /// Returns an element for <c>default(T)</c> from <see cref="IEnumerable{T}"/>.
    /// 
    /// This method can be used to avoid that the generic argument <c>T</c> is required to
    /// be specified explicitly, while the <c>default(T)</c> operator is available.
    /// 
    /// It is expected to be used in prototyping or for (unit) test projects.
    /// </summary>
    /// <param name="enumerable">Any instance of <see cref="IEnumerable{T}"/>.</param>
    /// <typeparam name="T">The type of <c>T'</c> for <c>IEnumerable{T}</c>'s <c>T</c>.</typeparam>
    /// <returns>An element for <c>default(T)</c>.</returns>
    public static T DefaultElement<T>([CanBeNull] this IEnumerable<T> enumerable)
    {
      // The sequence is never touched, so a null receiver is fine; the result is null for
      // reference types and zero-like for value types.
      return default(T);
    }

    /// <summary>
    /// Returns a key for <c>default(T)</c> from <see cref="IDictionary{TKey,TValue}"/>.
    /// 
    /// This method can be used to avoid that the generic argument <c>T</c> is required to
    /// be specified explicitly, while the <c>default(T)</c> operator is available.
    /// 
    /// It is expected to be used in prototyping or for (unit) test projects.
    /// </summary>
    /// <param name="dictionary">Any instance of <see cref="IDictionary{TKey,TValue}"/>.</param>
    /// <typeparam name="T">The type of the dictionary's keys.</typeparam>
    /// <typeparam name="TDummy">The type of the dictionary's values.</typeparam>
    /// <returns>A key for <c>default(T)</c>.</returns>
    public static T DefaultKey<T, TDummy>([CanBeNull] this IDictionary<T, TDummy> dictionary)
    {
      // The dictionary is never touched; TDummy exists only to let the key type be inferred.
      return default(T);
    }

    /// <summary>
    /// Returns a value for <c>default(T)</c> from <see cref="IDictionary{TKey,TValue}"/>.
    /// 
    /// This method can be used to avoid that the generic argument <c>T</c> is required to
    /// be specified explicitly, while the <c>default(T)</c> operator is available.
    /// 
    /// It is expected to be used in prototyping or for (unit) test projects.
    /// </summary>
    /// <param name="dictionary">Any instance of <see cref="IDictionary{TKey,TValue}"/>.</param>
    /// <typeparam name="T">The type of the dictionary's values.</typeparam>
    /// <typeparam name="TDummy">The type of the dictionary's keys.</typeparam>
    /// <returns>A value for <c>default(T)</c>.</returns>
    public static T DefaultValue<TDummy, T>([CanBeNull] this IDictionary<TDummy, T> dictionary)
    {
      // The dictionary is never touched; TDummy exists only to let the value type be inferred.
      return default(T);
    }
    #endregion
  }
}
