using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// Builds a dotted breakdown code from an entity and its ancestors.
    /// </summary>
    public class ConcatenatedWBS
    {
        public static string getConcatenatedWBS(ITakeoffEntity entity)
        {
            return getConcatenatedWBS(entity, ".");
        }

        /// <summary>
        /// Join the WBS of the entity with the non-empty WBS of its parents.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public static string getConcatenatedWBS(ITakeoffEntity entity, string separator)
        {
            // Components return only their own WBS, without any parent prefixes.
            if (entity is ITakeoffComponent)
                return entity.WBS;

            string wbs = entity.WBS;
            for (ITakeoffEntity parent = entity.Parent; parent != null; parent = parent.Parent)
            {
                // Ancestors whose WBS is empty are skipped. For example, "A" under "" under "B"
                // gives "B.A", not "B..A".
                if (parent.WBS != string.Empty)
                    wbs = parent.WBS + separator + wbs;
            }
            return wbs;
        }
    }//class ConcatenatedWBS
}
