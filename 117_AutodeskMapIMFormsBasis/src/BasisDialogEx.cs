/*
 * Adds a context-menu button to a dialog's toolbar when the toolbar is built; on desktop clients,
 * clicking it opens the dialog's context menu. The constructor hooks the toolbar event first. It
 * then assigns the button through its property, whose setter attaches the click handler.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
namespace Autodesk.Map.IM.Forms.Basis
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214")]
	public class BasisDialogEx : Autodesk.Map.IM.Forms.DialogPlugIn
	{

		public BasisDialogEx() : base()
		{
			base.InitToolbar += new Autodesk.Map.IM.Forms.Events.ToolBarEventHandler(this.BasisDialogEx_InitToolBar);
			this.tbb_ContextMenu = new Autodesk.Map.IM.Forms.ToolBarButton();
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("tbb_ContextMenu")]
		private Autodesk.Map.IM.Forms.ToolBarButton _tbb_ContextMenu;

		public virtual Autodesk.Map.IM.Forms.ToolBarButton tbb_ContextMenu
		{
			get
			{
				return this._tbb_ContextMenu;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The handler is moved from the old button to the new one, so replacing the button
				// leaves no stale subscription; a null old or new button is simply skipped.
				System.EventHandler handler = this.tbb_ContextMenu_Click;
				Autodesk.Map.IM.Forms.ToolBarButton tempTemp_tbb_ContextMenu = this._tbb_ContextMenu;
				if (tempTemp_tbb_ContextMenu != null)
				{
					tempTemp_tbb_ContextMenu.Click -= handler;
				}
				this._tbb_ContextMenu = value;
				tempTemp_tbb_ContextMenu = this._tbb_ContextMenu;
				if (tempTemp_tbb_ContextMenu != null)
				{
					tempTemp_tbb_ContextMenu.Click += handler;
				}
			}
		}

		private void BasisDialogEx_InitToolBar(object sender, Autodesk.Map.IM.Forms.Events.ToolBarEventArgs e)
		{
			// On web clients the button is given the dialog's context-handler code as its click
			// code before it is added to the toolbar.
			if (base.Dialog.IsWeb)
			{
				this.tbb_ContextMenu.Web.OnClickCode = base.Dialog.Web.FormContextHandlerCode;
			}
			e.ToolBar.Buttons.Add(this.tbb_ContextMenu, "FormsTools", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.Tools);
		}

		private void tbb_ContextMenu_Click([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801", MessageId="sender")] object sender, [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801", MessageId="e")] System.EventArgs e)
		{
			// Only desktop clients act on this click; the web path relies on the click code
			// assigned in BasisDialogEx_InitToolBar.
			if (base.Dialog.IsDesktop)
			{
				base.Dialog.Desktop.ShowContextMenu();
			}
		}
	}
}
