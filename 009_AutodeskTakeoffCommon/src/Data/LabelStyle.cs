/*
 * Label content choices, from WBS with a quantity down to none or undefined.
 */
namespace Autodesk.Takeoff.Common.Data
{    
    public enum LabelStyle
    {        
        WBSAndQuantity1,       
        WBSAndQuantity2, 
        WBSOnly,
        Quantity1Only,
        Quantity2Only,
        None,
        Undefined
    }
}
