/*
 * Turns a dialog into a drag-and-drop layout editor shown in a web page, then writes the edited
 * geometry back to the dialog. On page load it emits script and markup for each visible control on
 * the selected tab, or on tab 0. Each such control becomes a read-only input plus a caption
 * paragraph, and both can be moved and resized in the browser. The Save menu item calls the
 * emitted SaveLayout script, which packs left, top, height and width for those same controls into
 * one string and fires the SaveLayout web event. SaveLayout_Execute reads the values back in the
 * same Dialog.Controls order and filter, so both passes must select exactly the same controls.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
#pragma warning disable IL2072
namespace Autodesk.Map.IM.Forms.Designer
{
	internal class zWebDesigner : DialogForm
	{
		private MenuItem _mnuDesigner;

		private MenuItem _mnuControlVisiblility;

		private MenuItem _mnuSave;

		private MenuItem _mnuSeparator1;

		private MenuItem _mnuQuit;

		private Autodesk.Map.IM.Forms.Events.WebEvent _SaveLayout;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(zWebDesigner));
			ClientSize = new System.Drawing.Size(688, 480);
			ContainerName = "zWebDesigner";
			resources.ApplyResources(this, "$this");
		}

		public zWebDesigner(Dialog dialog)
			: base(dialog)
		{
			// Handlers are attached before the menu items and web event are created, because the
			// property setters below hook events as the fields are assigned.
			Load += WebDesigner_Load;
			InitMenu += WebDesigner_InitMenu;
			mnuDesigner = new MenuItem();
			mnuControlVisiblility = new MenuItem();
			mnuSave = new MenuItem();
			mnuSeparator1 = new MenuItem();
			mnuQuit = new MenuItem();
			// Assigning through the property, not the field, subscribes SaveLayout_Execute to the
			// event's Execute.
			SaveLayout = new Autodesk.Map.IM.Forms.Events.WebEvent();
			InitializeComponent();
			Dialog.PageLoad += WebDesigner_PageLoad;
		}

		public virtual MenuItem mnuDesigner
		{
			get
			{
				return _mnuDesigner;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuDesigner = value;
			}
		}

		public virtual MenuItem mnuControlVisiblility
		{
			get
			{
				return _mnuControlVisiblility;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuControlVisiblility = value;
			}
		}

		public virtual MenuItem mnuSave
		{
			get
			{
				return _mnuSave;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuSave = value;
			}
		}

		public virtual MenuItem mnuSeparator1
		{
			get
			{
				return _mnuSeparator1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mnuSeparator1 = value;
			}
		}

		public virtual MenuItem mnuQuit
		{
			get
			{
				return _mnuQuit;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The setter moves the Click subscription from the old item to the new one, so
				// replacing the item never leaves a stale or duplicate handler.
				Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler handler = mnuQuit_Click;
				MenuItem menuItem = _mnuQuit;
				if (menuItem != null)
				{
					menuItem.Click -= handler;
				}

				_mnuQuit = value;
				menuItem = _mnuQuit;
				if (menuItem != null)
				{
					menuItem.Click += handler;
				}
			}
		}

		private Autodesk.Map.IM.Forms.Events.WebEvent SaveLayout
		{
			get
			{
				return _SaveLayout;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Same pattern as mnuQuit: the Execute handler follows whatever WebEvent is
				// currently assigned.
				Autodesk.Map.IM.Forms.Events.WebEventHandler handler = SaveLayout_Execute;
				var webEvent = _SaveLayout;
				if (webEvent != null)
				{
					webEvent.Execute -= handler;
				}

				_SaveLayout = value;
				webEvent = _SaveLayout;
				if (webEvent != null)
				{
					webEvent.Execute += handler;
				}
			}
		}

		private void WebDesigner_Load(object sender, EventArgs e)
		{
			// This browser-side code reaches the SaveLayout function emitted in
			// WebDesigner_PageLoad through self.parent.
			mnuSave.Web.OnClickCode = "self.parent.SaveLayout()";
		}

		private void WebDesigner_InitMenu(object sender, Autodesk.Map.IM.Forms.Events.MenuEventArgs e)
		{
			// Save and Quit are nested under the Designer entry, each with a caption taken from
			// resources.
			e.Menu.MenuItems.Add(mnuDesigner, My.Resources.Resources.Designer);
			mnuDesigner.MenuItems.Add(mnuSave, My.Resources.Resources.Save);
			mnuDesigner.MenuItems.Add(mnuQuit, My.Resources.Resources.Quit);
		}

		private void WebDesigner_PageLoad(object sender, Autodesk.Map.IM.Forms.Events.WebPageLoadEventArgs e)
		{
			var p = e.Page;

			p.WriteLine("<script language='JavaScript'>");
			p.WriteLine("<!--");
			p.WriteLine("var actualControl1;");
			p.WriteLine("var actualControl2;");
			p.WriteLine("var oldControl1Left;");
			p.WriteLine("var oldControl1Top;");
			p.WriteLine("var oldControl2Left;");
			p.WriteLine("var oldControl2Top;");
			p.WriteLine("var oldLeft;");
			p.WriteLine("var oldTop;");
			p.WriteLine("var mouseDown=false;");
			p.WriteLine("var markerWidthDown=false;");
			p.WriteLine("var markerHeightDown=false;");
			p.WriteLine("");
			p.WriteLine("function BeginMarkerWidthDrag(){");
			p.WriteLine("    oldControl1Left=actualControl1.style.pixelLeft;");
			p.WriteLine("    markerWidthDown=true;");
			p.WriteLine("}");
			p.WriteLine("function BeginMarkerHeightDrag(){");
			p.WriteLine("    oldControl1Top=actualControl1.style.pixelTop;");
			p.WriteLine("    markerHeightDown=true;");
			p.WriteLine("}");
			p.WriteLine("function BeginDrag(c1,c2){");
			p.WriteLine("     markerWidthDown=false;");
			p.WriteLine("     markerHeightDown=false;");
			p.WriteLine("     actualControl1=c1;");
			p.WriteLine("     actualControl2=c2;");
			p.WriteLine("     oldControl1Left=c1.style.pixelLeft;");
			p.WriteLine("     oldControl1Top=c1.style.pixelTop;");
			p.WriteLine("     oldControl2Left=c2.style.pixelLeft;");
			p.WriteLine("     oldControl2Top=c2.style.pixelTop;");
			// The -10 and -30 offsets match the container div's left:10 and top:30, turning window
			// mouse coordinates into coordinates inside the div.
			p.WriteLine("     oldLeft=event.clientX-10;");
			p.WriteLine("     oldTop=event.clientY-30;");
			p.WriteLine("     SetMarker();");
			p.WriteLine("     mouseDown=true;");
			p.WriteLine("}");
			p.WriteLine("");
			p.WriteLine("function SetMarker(){");
			// Markers are 10px squares, so -5 centres them. For a control with left 100, width
			// 200, top 50 and height 20, markerWidth lands at 295,55 on the right-edge midpoint.
			p.WriteLine("     markerWidth.style.visibility='Visible';");
			p.WriteLine("     markerWidth.style.pixelLeft=actualControl1.style.pixelLeft+actualControl1.style.pixelWidth-5;");
			p.WriteLine("     markerWidth.style.pixelTop=actualControl1.style.pixelTop+actualControl1.style.pixelHeight/2-5;");
			p.WriteLine("");
			p.WriteLine("     markerHeight.style.visibility='Visible';");
			p.WriteLine("     markerHeight.style.pixelLeft=actualControl1.style.pixelLeft+actualControl1.style.pixelWidth/2-5;");
			p.WriteLine("     markerHeight.style.pixelTop=actualControl1.style.pixelTop+actualControl1.style.pixelHeight-5;");
			p.WriteLine("}");
			p.WriteLine("function ControlMove(){");
			p.WriteLine("    if (event.button==1&&mouseDown){");
			p.WriteLine("");
			p.WriteLine("        var x=event.clientX-10;");
			p.WriteLine("        var y=event.clientY-30;");
			// Control and label both move by the same mouse delta from where the drag began, so
			// the caption stays beside its input.
			p.WriteLine("        actualControl1.style.pixelLeft=oldControl1Left+x-oldLeft;");
			p.WriteLine("        actualControl1.style.pixelTop=oldControl1Top+y-oldTop;");
			p.WriteLine("        actualControl2.style.pixelLeft=oldControl2Left+x-oldLeft;");
			p.WriteLine("        actualControl2.style.pixelTop=oldControl2Top+y-oldTop;");
			p.WriteLine("        SetMarker();");
			// Returning false asks the browser to skip its default mouse-move action during a
			// drag.
			p.WriteLine("        return false");
			p.WriteLine("    }");
			p.WriteLine("    if (event.button==1&&markerWidthDown){");
			p.WriteLine("           var x=event.clientX-10;");
			// The width is kept at 20px or more. With oldControl1Left 100 and x 110, x becomes
			// 120, giving width 20.
			p.WriteLine("           if (x-oldControl1Left<20) x=oldControl1Left+20;");
			p.WriteLine("           markerWidth.style.pixelLeft=x-5;");
			p.WriteLine("           actualControl1.style.pixelWidth=x-oldControl1Left;");
			p.WriteLine("    }");
			p.WriteLine("    if (event.button==1&&markerHeightDown){");
			p.WriteLine("           var y=event.clientY-30;");
			// The height is kept at 10px or more, by the same rule as the width.
			p.WriteLine("           if (y-oldControl1Top<10) y=oldControl1Top+10;");
			p.WriteLine("           markerHeight.style.pixelTop=y-5;");
			p.WriteLine("           actualControl1.style.pixelHeight=y-oldControl1Top;");
			p.WriteLine("    }");
			p.WriteLine("}");
			p.WriteLine("");
			p.WriteLine("function EndDragDrop(){");
			p.WriteLine("    if (mouseDown==true){");
			p.WriteLine("        var x=event.clientX-10;");
			p.WriteLine("        var y=event.clientY-30;");
			p.WriteLine("        oldControl1Left=oldControl1Left+x-oldLeft;");
			p.WriteLine("        oldControl1Top=oldControl1Top+y-oldTop;");
			p.WriteLine("        oldControl2Left=oldControl2Left+x-oldLeft;");
			p.WriteLine("        oldControl2Top=oldControl2Top+y-oldTop;");
			p.WriteLine("");
			// Top snaps to the nearest 28px row offset by 5, and left snaps down to a multiple of
			// 10. For example, top 47 gives (56/28)=2, so 61; top 40 gives 33; left 137 gives 130.
			p.WriteLine("        var newControl1Top  = parseInt((oldControl1Top-5+14) / 28) * 28 + 5;");
			p.WriteLine("        var newControl1Left = parseInt(oldControl1Left / 10) * 10;");
			p.WriteLine("");
			p.WriteLine("        if (newControl1Top<0) newControl1Top=0;");
			p.WriteLine("        if (newControl1Left<0) newControl1Left=0;");
			p.WriteLine("");
			// The label gets the same snap correction as the control, so their relative placement
			// survives snapping.
			p.WriteLine("        oldControl2Top  = oldControl2Top+(newControl1Top-oldControl1Top);");
			p.WriteLine("        oldControl2Left = oldControl2Left+(newControl1Left-oldControl1Left);");
			p.WriteLine("");
			p.WriteLine("        actualControl1.style.pixelLeft=newControl1Left;");
			p.WriteLine("        actualControl1.style.pixelTop=newControl1Top;");
			p.WriteLine("        actualControl2.style.pixelLeft=oldControl2Left;");
			p.WriteLine("        actualControl2.style.pixelTop=oldControl2Top;");
			p.WriteLine("        SetMarker();");
			p.WriteLine("");
			p.WriteLine("    }");
			p.WriteLine("");
			p.WriteLine("    if (markerWidthDown==true) SetMarker();");
			p.WriteLine("    if (markerHeightDown==true) SetMarker();");
			p.WriteLine("");
			// All three drag flags are cleared on every mouse-up, so a later move does nothing
			// until a new mousedown.
			p.WriteLine("    mouseDown=false;");
			p.WriteLine("    markerWidthDown=false;");
			p.WriteLine("    markerHeightDown=false;");
			p.WriteLine("");
			p.WriteLine("");
			p.WriteLine("}");
			p.WriteLine("");
			p.WriteLine("document.onmouseup=EndDragDrop;");
			p.WriteLine("document.onmousemove=ControlMove;");
			p.WriteLine("function SaveLayout(){");
			// The string holds four values per control, each followed by '|'. The trailing
			// separator makes the split on the server produce one extra, empty entry.
			p.WriteLine("   var param='';");

			foreach (Autodesk.Map.IM.Forms.DialogControls.Control c in Dialog.Controls)
			{
				var c2 = c;
				// This filter and loop order must stay identical to the markup loop and to
				// SaveLayout_Execute, because values are matched by position only.
				if (c2.BaseVisibility && (c2.TabId == Dialog.TabPages.SelectedIndex || c2.TabId == 0))
				{
					p.WriteLine("    param=param+C" + c2.Guid + ".style.pixelLeft+'|';");
					p.WriteLine("    param=param+C" + c2.Guid + ".style.pixelTop+'|';");
					p.WriteLine("    param=param+C" + c2.Guid + ".style.pixelHeight+'|';");
					p.WriteLine("    param=param+C" + c2.Guid + ".style.pixelWidth+'|';");
				}
			}

			// The WebEvent's Guid routes the packed string to SaveLayout_Execute on the server.
			p.WriteLine("   FireWithValue('" + SaveLayout.Guid + "',param);");
			p.WriteLine("}");
			p.WriteLine("//-->");
			p.WriteLine("</script>");
			// The markers use z-index 2000, above the inputs at 1000 and the labels at 100, so a
			// marker can still be grabbed over a control.
			p.WriteLine("<div style='border-width:1px;border-style:Dotted; POSITION: absolute;left:10; top:30; width: 100%; height: 90%; overflow: auto;Z-INDEX: 3000;'>");
			p.WriteLine("<input type=text");
			p.WriteLine("    id=markerWidth");
			p.WriteLine("    onmousedown='BeginMarkerWidthDrag()'");
			p.WriteLine("    readonly");
			p.WriteLine("    style='VISIBILITY: hidden; cursor:e-resize;background-color:Black;");
			p.WriteLine("           border-style:None;height:10px;width:10px;Z-INDEX: 2000; ");
			p.WriteLine("           LEFT: 301px; POSITION: absolute; TOP: 175px'");
			p.WriteLine(" />");
			p.WriteLine("");
			p.WriteLine("<input type=text");
			p.WriteLine("    id=markerHeight");
			p.WriteLine("    onmousedown='BeginMarkerHeightDrag()'");
			p.WriteLine("    readonly");
			p.WriteLine("    style='VISIBILITY: hidden; cursor:n-resize;background-color:Black;");
			p.WriteLine("           border-style:None;height:10px;width:10px;Z-INDEX: 2000; ");
			p.WriteLine("           LEFT: 301px; POSITION: absolute; TOP: 175px'");
			p.WriteLine(" />");

			foreach (Autodesk.Map.IM.Forms.DialogControls.Control c3 in Dialog.Controls)
			{
				var c2 = c3;
				if (c2.BaseVisibility && (c2.TabId == Dialog.TabPages.SelectedIndex || c2.TabId == 0))
				{
					string txt;
					if (c3.SupportsCaption)
					{
						txt = Tools.ToHtml(c3.Caption);
					}
					else
					{
						txt = "";
					}

					// Ids C{Guid} and L{Guid} let the script refer to the input and label by name,
					// both in BeginDrag and in SaveLayout.
					p.WriteLine("<p id=L" + c2.Guid + " onmousedown='BeginDrag(C" + c2.Guid + ",L" + c2.Guid + ")'");
					p.WriteLine("    style='cursor:Move; position:absolute; ");
					// The label starts at 0 and is c.Left-5 wide with right-aligned text, so the
					// caption ends 5px before the control. The arithmetic is checked, so an
					// overflow throws.
					p.WriteLine("    Left:0px; Width:" + Conversions.ToString(checked(c2.Left - 5)) + "px; Top:" + Conversions.ToString(c2.Top) + "px;");
					p.WriteLine("    Font-Names:Arial; Font-Size:XX-Small;text-align:right; z-index:100;'>");
					p.WriteLine("    <FONT FACE='Verdana, Arial' SIZE=1>" + txt);
					p.WriteLine("</p>");
					p.WriteLine("<input id=C" + c2.Guid + " onmousedown='BeginDrag(C" + c2.Guid + ",L" + c2.Guid + ")'");
					p.WriteLine("  readonly");
					p.WriteLine("  type =text style='cursor:Move; position:absolute;");
					p.WriteLine("  Left:" + Conversions.ToString(c2.Left) + "px; Width:" + Conversions.ToString(c2.Width) + "px; Top:" + Conversions.ToString(c2.Top) + "px; Height:" + Conversions.ToString(c2.Height) + "px;");
					p.WriteLine("  Font-Names:Arial; Font-Size:XX-Small;z-index:1000;'");
					// The input shows the control's Name, and the label shows its caption, which
					// has been passed through Tools.ToHtml.
					p.WriteLine("  Value='" + c2.Name + "'");
					p.WriteLine(">");
				}
			}

			p.WriteLine("</div>");
		}

		private void mnuQuit_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
		{
			Close();
		}

		private void SaveLayout_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
		{
			// The values arrive as left|top|height|width per control, in the order they were
			// emitted.
			var val = Strings.Split(e.Value, "|");
			int i = 0;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control c in Dialog.Controls)
			{
				if (c.BaseVisibility && (c.TabId == Dialog.TabPages.SelectedIndex || c.TabId == 0))
				{
					var c2 = c;
					// Conversion.Val parses the number at the start of each entry. The result is
					// rounded and cast with a checked conversion, and i advances by 4 for each
					// control.
					c2.Left = checked((int)Math.Round(Conversion.Val(val[i])));
					i = checked(i + 1);
					c2.Top = checked((int)Math.Round(Conversion.Val(val[i])));
					i = checked(i + 1);
					c2.Height = checked((int)Math.Round(Conversion.Val(val[i])));
					i = checked(i + 1);
					c2.Width = checked((int)Math.Round(Conversion.Val(val[i])));
					i = checked(i + 1);
				}
			}

			// The new geometry is saved first, then the layout is recalculated and the web view
			// redrawn to show it.
			Dialog.Save();
			Dialog.RefreshLayout();
			Dialog.Web.Refresh();
		}
	}
}
