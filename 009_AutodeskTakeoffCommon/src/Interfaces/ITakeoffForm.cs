/*
 * Declares the main window contract: the underlying Form, hotkeys, working area, contextual
 * toolbar, and a list of control palettes that can be created, found by Guid and removed. It also
 * covers dock layout save and restore, recent file and report lists, activation state, and access
 * to the takeoff list palette, workbook processor, documents control and content browser.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface ITakeoffForm
    {
        Form Form { get; }

        IHotkeyManager HotkeyManager { get; } 

        IWorkingArea WorkingArea { get; }        

        IContextualToolbar ContextualToolbar { get; }

        IList<IControlPalette> ControlPalettes { get; }       


        /// <summary>
        /// Palettes are keyed by a Guid, the same key FindControlPalette takes; the second overload
        /// also sets the location and size.
        /// </summary>
        IControlPalette CreateControlPalette(Guid ControlID);

        IControlPalette CreateControlPalette(Point location, Size size, Guid ControlID);        

        IControlPalette FindControlPalette(Guid ControlID);

        void RemoveControlPaletteFromList(IControlPalette controlPalette);
        
        void SaveDockLayoutToXml();
        
        void RestoreLayoutFromXml(bool bDefaultLayout);

        bool IsFirstLaunch();
        bool IsResetLayout { get; }

        bool IsFileOpened { get; set; }

        bool ToolPaletteVisible { get; set; }

        int ActiveRecentFileIndex { get; }
        /// <summary>
        /// The recent lists are untyped ArrayList values, so their element types are not checked at
        /// compile time.
        /// </summary>
        void SetRecentFileList(System.Collections.ArrayList fileList);

        int ActiveRecentReportIndex { get; }
        void SetRecentReportsList(System.Collections.ArrayList reportsList);

        bool IsActivated { get; }
        ITakeoffListPalette TakeoffListPalette { get; }
        IWorkbookProcessor WorkbookProcessor { get; }
        event FormClosingEventHandler TakeoffFormClosing;
        Control DocumentsControl { get; }
        IHContentBrowser HContentBrowser { get; }
    }
    
}
