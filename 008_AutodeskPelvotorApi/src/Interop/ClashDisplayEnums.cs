namespace Autodesk.Pelvotor.Api.Interop
{
    // The modes of the clash display settings (LcClClashDisplaySettings) that no file held. Their
    // numeric values are the native layer's own (the wrapper casts them from and to the native
    // SelectionFilteringMode and ViewInContextMode); no file names a member.

    /// <summary>How the clash display filters the selection.</summary>
    public enum SelectionFilteringMode
    {
    }

    /// <summary>How the clash display shows a clash in the context of the model.</summary>
    public enum ViewContextMode
    {
    }
}
