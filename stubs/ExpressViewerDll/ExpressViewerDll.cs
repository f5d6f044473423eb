// Stands in for the drawing viewer ActiveX control's COM interop (ExpressViewerDll): the viewer
// object that the hosting control hands out, with the one setting the studio changes. No viewer
// runs on this machine; the object only keeps what it is given.
namespace ExpressViewerDll
{
    public interface IAdDwfViewer
    {
        int DragAndDropEnabled { get; set; }
    }

    public class CExpressViewerControlClass : IAdDwfViewer
    {
        public int DragAndDropEnabled { get; set; } = 1;
    }
}
