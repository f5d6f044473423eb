/*
 * Declares the GA topology name string and the GA_ACCURACY_TBD name holder inside the partial
 * DMConst class.
 */
namespace Autodesk.Map.IM.Modules.Gas
{
	static partial class DMConst
	{
	    public const  string Topology_GA = "GA";
        #region Feature

        #region 'GA_ACCURACY_TBD' - 
        public static class GA_ACCURACY_TBD
        {
            public const  string _Name              = "GA_ACCURACY_TBD";
        }
        #endregion

        #endregion
    }
}
