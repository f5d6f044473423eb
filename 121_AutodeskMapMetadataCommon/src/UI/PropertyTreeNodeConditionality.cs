/*
 * Whether a property tree node's value must, may under conditions, or need not be supplied.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    #region Using Directives //////////////////////////////////////////////////


    #endregion ////////////////////////////////////////////////////////////////

    public enum PropertyTreeNodeConditionality
    {
        Mandatory,
        Conditional,
        Optional,
    }
}
