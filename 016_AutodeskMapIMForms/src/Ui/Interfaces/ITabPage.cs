namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// UI of a tab page: one page of a tab control, holding other form controls.
    /// </summary>
    internal interface ITabPage : ILayout
    {
    }
}
