/*
 * Two-state picture box: picture strings for on and off, a status flag and a stretch option.
 */
namespace Autodesk.Map.IM.Forms.UserControls.PictureBox
{
    internal interface IPictureBox
    {
        string PictureOn { get; set; }
        string PictureOff { get; set; }
        bool StatusOn { get; set; }
        bool Stretch { get; set; }
    }
}
