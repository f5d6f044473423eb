/*
 * Tree view settings for checkboxes and pictures, plus a Refresh call.
 */
namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    interface ITreeView
    {
        bool CheckBoxes { get; set; }
        bool ShowPictures { get; set; }
        void Refresh();
    }
}
