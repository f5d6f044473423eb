/*
 * Contract for user controls that hold an ApiControl and have initialization and property-dialog
 * hooks.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Interfaces
{
    public interface IApiUserControl
    {
        DialogControls.ApiControl ApiControl { get; set; }
        void InitializeUserControl();
        void ControlPropertyDialogRequested();
    }
}
