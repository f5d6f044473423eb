/*
 * Declares an internal contract with a readable and writable closed flag.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.GroupAdmin
{
    internal interface IPositionFinderClosed
    {
        bool IsClosed
        {
            get;
            set;
        }
    }
}
