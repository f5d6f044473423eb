using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// The container type need not manage itself: every operation takes the container as an
    /// argument, and mutators take it by ref so an implementation may replace the instance, for
    /// example growing from empty to single value to set. Callers must store the container back
    /// after each Put or Remove rather than keep an older reference. Because the comparer is passed
    /// per call rather than stored, the same comparer should be used for creation and every later
    /// call, or membership tests may disagree with what was added. Count on an empty container is
    /// zero, and a read-only view reflects later changes only while the container is not replaced
    /// by a ref mutator.
    /// </summary>
    public interface IContainerManipulator<TContainer, TValue>
    {
        //
        // Summary:
        //     Creates an empty container of the type of the generic container type.
        //
        // Parameters:
        //   comparer:
        //     The comparator.
        //
        // Returns:
        //     Returns the created container.
        TContainer CreateContainer(IEqualityComparer<TValue> comparer);

        //
        // Summary:
        //     Creates a container of the type of the generic container type containing a
        //     single value.
        //
        // Parameters:
        //   comparer:
        //     The comparator.
        //   value:
        //     The value.
        //
        // Returns:
        //     Returns the created container.
        TContainer CreateContainer(IEqualityComparer<TValue> comparer, TValue value);

        //
        // Summary:
        //     Creates a container of the type of the generic container type with the values
        //     specified.
        //
        // Parameters:
        //   comparer:
        //     The comparator.
        //   values:
        //     The set of values to add to the container.
        //
        // Returns:
        //     Returns the created container.
        TContainer CreateContainer(IEqualityComparer<TValue> comparer, IEnumerable<TValue> values);

        //
        // Summary:
        //     Clones (deep copy) a container of the type of the generic container type.
        //
        // Parameters:
        //   container:
        //     The container to clone.
        //
        // Returns:
        //     Returns the cloned container.
        TContainer CloneContainer(TContainer container);

        //
        // Summary:
        //     Returns the number of values in the container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        // Returns:
        //     Returns the number of values in the container.
        int Count(TContainer container);
        //
        // Summary:
        //     Tests whether the container contains a value.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        //   value:
        //     The value to test.
        //
        //   comparer:
        //     The comparator.
        //
        // Returns:
        //     Returns true if the container contains the value; else returns false.
        bool Contains(TContainer container, TValue value, IEqualityComparer<TValue> comparer);

        //
        // Summary:
        //     Adds a value to a container.  If the container already contains the value then
        //     it will not be added. This method modifies the state of the container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        //   value:
        //     The value to add.
        //
        //   comparer:
        //     The comparator.
        //
        // Returns:
        //     Returns true if the value was added to the container; returns false if the value
        //     already exists in the container.
        bool Put(ref TContainer container, TValue value, IEqualityComparer<TValue> comparer);

        //
        // Summary:
        //     For each value, if it is not already in the container it will be added. This
        //     method modifies the state of the container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        //   values:
        //     The values to add.
        //
        //   comparer:
        //     The comparator.
        //
        // Returns:
        //     The number of values that were added.
        int Put(ref TContainer container, IEnumerable<TValue> values, IEqualityComparer<TValue> comparer);

        //
        // Summary:
        //     Removes a specified value from the container. This method modifies the state
        //     of the container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        //   value:
        //     The value to remove.
        //
        //   comparer:
        //     The comparator.
        //
        // Returns:
        //     Returns true if the value was removed from the container; else returns false.
        bool Remove(ref TContainer container, TValue value, IEqualityComparer<TValue> comparer);
        //
        // Summary:
        //     Removes a set of values from the container. This method modifies the state of
        //     the container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        //   values:
        //     The values to remove.
        //
        //   comparer:
        //     The comparator.
        //
        // Returns:
        //     The number of values that were removed from the container.
        int Remove(ref TContainer container, IEnumerable<TValue> values, IEqualityComparer<TValue> comparer);

        //
        // Summary:
        //     Returns a read-only collection backed by the specified container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        // Returns:
        //     Returns the read-only collection backed by the container. Change to the container
        //     will be visible through this collection.
        ICollection<TValue> GetReadOnlyCollection(TContainer container);

        //
        // Summary:
        //     Gets an enumerator for the specified container.
        //
        // Parameters:
        //   container:
        //     The container.
        //
        // Returns:
        //     Returns the enumerator of values for the container.
        IEnumerator<TValue> GetEnumerator(TContainer container);
    }
}
