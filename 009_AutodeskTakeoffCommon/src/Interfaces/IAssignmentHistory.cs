namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Define a list of last-in-first-out pack for assignment unit of measurement.
    /// Each query for the unit of measurement will be cached into internal list.
    /// Clear() must be called at the beginning of each query for fully optimizing performance.
    /// CreateNew() must be called before each query for the element at index of zero alwasy
    /// represents the current query to support Serialization ( GetHistory() ) purpose;
    /// Only add the first index of a record into Linker Hashtable for performance optimization, but
    /// create a path from one to the first index, which implies all rest index of the path belonging to 
    /// the same assignment family; And we make each query arrive the first index of records as fast as possible.
    /// </summary>
    public interface IAssignmentHistory
    {
        /// <summary>
        /// The last pushed id is returned first by Pop and Peek.
        /// </summary>
        void Push(int id);
        int Pop();
        int Peek();
        string GetHistory();
        void Clear();
        /// <summary>
        /// Clone and CopyFrom carry a history between instances without sharing it.
        /// </summary>
        IAssignmentHistory Clone();
        int Count { get; }
        void CopyFrom(IAssignmentHistory sourcehistory);
        int[] GetRecords();
    }
}
