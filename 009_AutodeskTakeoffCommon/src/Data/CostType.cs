namespace Autodesk.Takeoff.Common.Data
{    
    /// <summary>
    /// Undefine is zero, so a cost type that was never set reads as invalid.
    /// </summary>
    public enum CostType
    {
        Undefine, //It must be invalid, so data compatible issue will not be there.
        Labor,
        Material,
        Subcontractor, 
        Equipment        
    }
}
