namespace Autodesk.Pelvotor.Api.Interop {
    /// <summary>
    /// The phase of an active-sheet change that an active-sheet event tells of.
    /// </summary>
    public enum LcOpActiveSheetEventPhase {
        eAFTER_CHANGE
    }
}
