/*
 * A single hook asking a control to redo its layout under HiPPI.
 */
namespace Autodesk.Map.IM.Forms.Ui.Interfaces
{
    public interface ILayout
    {
        void ReLayoutUnderHiPPI();
    }
}
