namespace Autodesk.Takeoff.Utilities.CUtilityAPI
{
    /// <summary>
    /// Icon resource ids of the application's executable.
    /// </summary>
    public enum IconID_e
    {
        IDI_APPLICATION = 32512
    }
}
