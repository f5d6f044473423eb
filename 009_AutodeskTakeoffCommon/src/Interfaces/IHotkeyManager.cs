/*
 * Raises key-down and key-up events for hotkeys with Windows Forms key args.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IHotkeyManager
    {
        event EventHandler<KeyEventArgs> HotkeyDown;
        
        event EventHandler<KeyEventArgs> HotkeyUp;
    }
}
