using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
	/// <summary>
	/// Menu strip used on forms, including dialogs. It neither docks nor sizes itself.
	/// </summary>
	[ToolboxItem(false)]
    public class MenuControl : System.Windows.Forms.MenuStrip, Ui.Interfaces.IControl, Ui.Interfaces.IMenuControl
    {
        #region Class Members

        private Autodesk.Map.IM.Forms.MenuControl mOwner;

        private Hashtable mMenuList;
        private Hashtable mMenuItemContextMenu;
        private Int32 mActiveMenuItemLeft = 0;
		#endregion

        /// <summary>
        /// Win32 message and return codes, as named.
        /// </summary>
        const uint WM_MOUSEACTIVATE = 33u;
        const uint MA_ACTIVATE = 1u;
        const uint MA_ACTIVATEANDEAT = 2u;

		#region Constructors

        internal MenuControl(Autodesk.Map.IM.Forms.MenuControl owner)
        {
            mMenuList = new Hashtable();
            mMenuItemContextMenu = new Hashtable();

            this.Dock = DockStyle.None;
            this.AutoSize = false;
            //extra properties
            this.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            this.LayoutStyle = ToolStripLayoutStyle.Flow;
            //extra properties
            this.BackColor = SystemColors.Control;
            mOwner = owner;
        }

		#endregion
		#region IControl Members

        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }
		#endregion

        #region Public Variables
        internal Int32 ActiveMenuItemLeft
        {
            get
            {
                return mActiveMenuItemLeft;
            }
        }
		#endregion

        #region IMenuControl Members
        //- Versioning issue 10.4
        //- Added method to fix refreshing issue based on a
        //- workaround method in WinForms
        public void RefreshMenu()
        {
            // The owner's items are reset before FillMenuStrip rebuilds this strip from them.
            mOwner.Menu.MenuItems.Reset();
            mOwner.Menu.FillMenuStrip(this);
        }
        #endregion

        #region MenuControl Overrides
       
        protected override void WndProc(ref Message m)
        {            
            //** PROBLEM: MenuStrip has Window Style WS_EX_NOACTIVATE 
            //** (set automatically based on Dock and Orientation property values)
            //** in WM_MOUSEMOVE message, SetAsMainMenu is called, so this.ParentForm
            //** is null and exception has been caused
            //** THE SOLUTION: handling message WM_MOUSEACTIVATE and forcing MenuStrip 
            //** to be activated
            //** To make WS_EX_NOACTIVATE go away:
            //** 1) Set Orientation (in MenuStrip Class this is Vertical or Horizontal)
            //** 2) Set Dock (after Dock is set to value other than None)
            //** 3) In MenuStrip OnLayout() method - if its not the toplevel control
            //**    set Style to WS_EX_NOACTIVATE
            //** 
            //******IMPORTANT: THIS WORKAROUND IS NECCESSARY IN ANY FORM THAT CONTAINS
            //******MENUSTRIP AND APPEAR AS A DIALOG (e.x. TileProperties, Snap, etc)

            base.WndProc(ref m);
            // This runs after the base handler, because only the answer it gave is rewritten.
            // MA_ACTIVATE still activates the window but no longer discards the click, so the
            // first click on an inactive dialog reaches the menu.
            if (m.Msg == WM_MOUSEACTIVATE && (Int64)m.Result == (Int64)MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)(MA_ACTIVATE);   
                return;
            }

        }
        #endregion
    }
}
