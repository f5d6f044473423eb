using Autodesk.Map.IM.Plot.Data.Model;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// The ordering rules of the plot library: items of a group are ordered by PRIORITY, new items
    /// go one step after the last, and the root group is known by its fixed name.
    /// </summary>
    internal static class LibraryContainer
    {
        /// <summary>The highest priority an item may have.</summary>
        internal const long MaxPriority = DMConst.MaxItemPriority;

        /// <summary>The step between the priorities of neighbouring items.</summary>
        internal const long PriorityIncrement = DMConst.DefaultItemPriorityStepping;

        /// <summary>Past this share of the priority range in use, a group's priorities are compacted.</summary>
        internal const double MaxPriorityUsedBeforeCompacting = 0.9;

        /// <summary>The GROUP_NAME of the root plot group.</summary>
        internal const string RootNameIdentifier = DMConst.RootGroupName;
    }

    /// <summary>Column names the library groups read.</summary>
    internal static class StringTable
    {
        internal const string PRIORITY = "PRIORITY";
    }

    /// <summary>The key column every plot table has.</summary>
    internal static class AttributeName
    {
        internal const string FID = "FID";
    }
}
