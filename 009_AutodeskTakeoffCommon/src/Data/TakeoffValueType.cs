namespace Autodesk.Takeoff.Common.Data
{    
    //Alwasy add a new TakeoffValueType as a higher number than the number above,
    //so we won't affect the data stored in database and current 
    //Apex/AEC/Astra applications.
    public enum TakeoffValueType
    {
        /// <summary>
        /// Stored values are positional, so new members must be appended at the end.
        /// </summary>
        Undefined,
        Count,
        Length,
        Area,
        Perimeter,
        Volume,
        Height,
        Thickness,
        Cost,
        Slope,
        Vector,
        Weight,
        Width
    }
}
