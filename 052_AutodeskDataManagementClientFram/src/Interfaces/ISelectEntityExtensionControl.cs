/*
 * Pairs an extension Windows Forms control with a SelectEntityExtensionViewModel, which callers
 * push in through a set-only property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface ISelectEntityExtensionControl
    {
        Control ExtensionControl { get; }
        SelectEntityExtensionViewModel SelectEntityViewModel { set; }
    }
}
