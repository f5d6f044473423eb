namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    /// <summary>
    /// The front end (desktop or web) of a <see cref="Autodesk.Map.IM.Forms.PictureComboBox"/>.
    /// </summary>
    public interface IPictureComboBox
    {
    }
}
