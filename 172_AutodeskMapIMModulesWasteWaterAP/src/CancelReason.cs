namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Why a section inspection was cancelled (stored in CODE_MOTIF_RJCTN of the section observation).
    /// </summary>
    public enum CancelReason
    {
        StateNegative = 1,
        InaccessibleConnectionToManhole1 = 2,
        InaccessibleConnectionToManhole2 = 3,
        ServiceShaftChange = 4
    }
}
