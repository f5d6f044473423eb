/*
 * Supplies the localized display names for the uncategorized group and for uncategorized items of
 * each takeoff type, read from the assembly's string resources.
 */
using Autodesk.Takeoff.Common.Properties;

namespace Autodesk.Takeoff.Common.Data
{
    public static class UncategorizedEntityNames
    {
        public static string GetUncategorizedGroupName()
        {
            return Resources.STR_UNCATEGORIZEDGROUPNAME;
        }

        public static string GetUncategorizedItemName(TakeoffEntityType type)
        {
            // Types other than Count, Linear and Area match no case and get this empty string.
            string result = string.Empty;

            switch (type)
            {
                case TakeoffEntityType.Count:
                    result = Resources.STR_UNCATEGORIZEDCOUNTITEMNAME;
                    break;
                case TakeoffEntityType.Linear:
                    result = Resources.STR_UNCATEGORIZEDLINEARITEMNAME;
                    break;
                case TakeoffEntityType.Area:
                    result = Resources.STR_UNCATEGORIZEDAREAITEMNAME;
                    break;
            }

            return result;
        }
    }
}
