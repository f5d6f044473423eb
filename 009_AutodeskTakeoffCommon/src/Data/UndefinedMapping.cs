/*
 * Static holder for the sentinel mapping string and its localized display text; the private
 * constructor prevents instances.
 */
#region


#endregion

namespace Autodesk.Takeoff.Common.Data
{
    public class UndefinedMapping
    {
        public static string DisplayText
        {
            get { return Properties.Resources.STR_UNDEFINEDMAPPINGDISPLAYTEXT; }
        }

        public static string Mapping
        {
            get { return "__AUTODESK_QTO_UNDEFINEDMAPPING__"; }
        }

        /// <summary>
        /// hide constructor.
        /// </summary>
        private UndefinedMapping()
        {
        }
    }
}
