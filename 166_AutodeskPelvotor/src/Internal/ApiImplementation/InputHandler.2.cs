/*
 * Routes input events and queries from the native kernel viewer to the document's active tool
 * plugins. Each override fetches the active plugin sequence for m_document, maps the native viewer
 * to a View, and offers the event to each plugin in sequence order until one reports it as
 * handled. The cursor, help-id and tooltip queries use the same first-responder search, each with
 * its own "not handled" result. The right-button entry points turn raw window coordinates and
 * flags into ordinary MouseDown and MouseUp calls. GC.KeepAlive calls keep the handler reachable
 * while native callers are still inside a method.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	/// <summary>
	/// Adapts the interop input-handler base class to the plugin API, so each virtual callback
	/// reports whether some plugin consumed the event.
	/// </summary>
	internal class InputHandler : LcOwNetApiInputHandler
	{
		/// <summary>
		/// Document used on every event to look up both the active tool plugins and the View that
		/// wraps the calling viewer.
		/// </summary>
		private Document m_document;

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseDown(LcOpKernelViewer viewer, KeyModifiers modifier, ushort button, int x, int y, double timeOffset)
		{
			// The sequence is fetched again on every event, so a change of active tool takes
			// effect on the next callback.
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			// Keeps this object reachable up to this point, so the garbage collector cannot
			// finalize it while the method still reads m_document.
			GC.KeepAlive(this);
			// The using block disposes the enumerator even when a plugin handles the event and the
			// method returns early.
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// The first plugin returning true wins and later plugins never see the event,
					// so the order of the sequence decides priority.
					if (enumerator.Current.MouseDown(GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			// No plugin handled the event, including when there are no active plugins; false lets
			// the native side apply its default behavior.
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseUp(LcOpKernelViewer viewer, KeyModifiers modifier, ushort button, int x, int y, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// A button release is consumed by the first plugin that accepts it, in the
					// same priority order as MouseDown.
					if (enumerator.Current.MouseUp(GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseMove(LcOpKernelViewer viewer, KeyModifiers modifier, int x, int y, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Pointer movement without a pressed button is offered to plugins until one
					// reports it handled.
					if (enumerator.Current.MouseMove(GetViewForViewer(viewer), modifier, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseDrag(LcOpKernelViewer viewer, KeyModifiers modifier, int x, int y, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Movement while a button is held is routed separately from MouseMove, so a
					// plugin can handle one and not the other.
					if (enumerator.Current.MouseDrag(GetViewForViewer(viewer), modifier, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseLeave(LcOpKernelViewer viewer, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Receives only the view and time, with no position or modifiers.
					if (enumerator.Current.MouseLeave(GetViewForViewer(viewer), timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool KeyDown(LcOpKernelViewer viewer, KeyModifiers modifier, ushort key, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// The raw key code is passed through to the plugin unchanged.
					if (enumerator.Current.KeyDown(GetViewForViewer(viewer), modifier, key, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool KeyDrag(LcOpKernelViewer viewer, KeyModifiers modifier, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.KeyDrag(GetViewForViewer(viewer), modifier, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool KeyUp(LcOpKernelViewer viewer, KeyModifiers modifier, ushort key, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Key releases follow the same first-responder rule as key presses.
					if (enumerator.Current.KeyUp(GetViewForViewer(viewer), modifier, key, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool ModifierKeyDown(LcOpKernelViewer viewer, KeyModifiers modifier, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Fires for modifier changes alone, with no key code.
					if (enumerator.Current.ModifierKeyDown(GetViewForViewer(viewer), modifier, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool ModifierKeyUp(LcOpKernelViewer viewer, KeyModifiers modifier, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ModifierKeyUp(GetViewForViewer(viewer), modifier, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool WheelDrag(LcOpKernelViewer viewer, KeyModifiers modifier, int x, int y, ushort wheel, double len, double timeOffset)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// The wheel id and travel length are forwarded unchanged together with the
					// pointer position.
					if (enumerator.Current.WheelDrag(GetViewForViewer(viewer), modifier, x, y, wheel, len, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		public override Cursor GetCursor(LcOpKernelViewer viewer, KeyModifiers modifier)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// The View is looked up again for each plugin, so every plugin receives a view
					// for the same viewer.
					Cursor cursor = enumerator.Current.GetCursor(GetViewForViewer(viewer), modifier);
					// Cursor.Unhandled is the sentinel meaning "no opinion"; any other cursor,
					// including a default one, stops the search.
					if (Cursor.Unhandled != cursor)
					{
						GC.KeepAlive(this);
						return cursor;
					}
				}
			}
			GC.KeepAlive(this);
			return Cursor.Unhandled;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool GetHelpIdForHighlight(LcOpKernelViewer viewer, out string buffer)
		{
			// An out parameter must be assigned on every path, including when no plugin supplies a
			// help id.
			buffer = "";
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					HelpIdResult helpIdForHighlight = enumerator.Current.GetHelpIdForHighlight(GetViewForViewer(viewer));
					// A plugin may return null or an unhandled result; both cases move on to the
					// next plugin.
					if (helpIdForHighlight != null && helpIdForHighlight.Handled)
					{
						buffer = helpIdForHighlight.Id;
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool GetHelpIdAtPoint(LcOpKernelViewer viewer, int x, int y, out string buffer)
		{
			buffer = "";
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					HelpIdResult helpIdAtPoint = enumerator.Current.GetHelpIdAtPoint(GetViewForViewer(viewer), x, y);
					if (helpIdAtPoint != null && helpIdAtPoint.Handled)
					{
						buffer = helpIdAtPoint.Id;
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		public override ulong GetTooltip(LcOpKernelViewer viewer, int x, int y, out string buffer)
		{
			buffer = "";
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TooltipResult tooltip = enumerator.Current.GetTooltip(GetViewForViewer(viewer), x, y);
					// An id of zero counts as "no tooltip", so a plugin cannot report a tooltip
					// whose id is zero.
					if (tooltip != null && tooltip.Id != 0L)
					{
						// The display name goes to the caller through the out buffer, while the id
						// is the return value.
						buffer = tooltip.DisplayName;
						ulong id = tooltip.Id;
						GC.KeepAlive(this);
						return id;
					}
				}
			}
			GC.KeepAlive(this);
			// Zero signals to the caller that no plugin supplied a tooltip.
			return 0uL;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool OnRButtonDown(LcOpKernelViewer viewer, uint nFlags, int x, int y, [MarshalAs(UnmanagedType.U1)] bool double_click)
		{
			// Both values start at zero because GetWindowSize fills them through ref parameters.
			int out_height = 0, out_width = 0;
			viewer.GetWindowSize(ref out_width, ref out_height);
			// Flips the vertical axis using the window height; with a height of 600, y = 0 becomes
			// 599 and y = 599 becomes 0. The other mouse methods pass y through unflipped.
			y = out_height - y - 1;
			// The right-button press is reported through the plugins' ordinary MouseDown path as
			// button 3.
			ushort button = 3;
			// Converts the raw flag word from the native call into KeyModifiers before plugins see
			// it.
			KeyModifiers modifier = Module1.mzx(nFlags);
			if (double_click)
			{
				// Adds the double-click flag on top of the converted modifiers, so plugins learn
				// of it from the modifier value.
				modifier |= KeyModifiers.DoubleClick;
			}
			// This entry point receives no time offset, so zero is passed to plugins.
			double timeOffset = 0.0;
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Plugins receive this as a normal MouseDown, so any plugin that handles
					// MouseDown also sees right-button presses arriving here.
					if (enumerator.Current.MouseDown(GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool OnContextMenu(LcOpKernelViewer viewer, nint wnd, int x, int y)
		{
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Only the view and position reach the plugin.
					if (enumerator.Current.ContextMenu(GetViewForViewer(viewer), x, y))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool OnRButtonUp(LcOpKernelViewer viewer, uint nFlags, int x, int y)
		{
			int out_height = 0, out_width = 0;
			viewer.GetWindowSize(ref out_width, ref out_height);
			// Same axis flip as OnRButtonDown, so a press and its release at one physical point
			// arrive at plugins with matching coordinates.
			y = out_height - y - 1;
			ushort button = 3;
			// No double-click flag here, because the release entry point has no double-click
			// argument.
			KeyModifiers modifier = Module1.mzx(nFlags);
			double timeOffset = 0.0;
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			using (IEnumerator<ToolPlugin> enumerator = activeToolPlugin.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// The release is delivered as MouseUp with button 3, pairing with the
					// MouseDown sent by OnRButtonDown.
					if (enumerator.Current.MouseUp(GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		private View GetViewForViewer(LcOpKernelViewer viewer)
		{
			// Resolves the View for this viewer within m_document; every plugin call in this class
			// gets its view through this method.
			View viewForViewer = HandlerImpl.GetViewForViewer(m_document, viewer);
			GC.KeepAlive(this);
			return viewForViewer;
		}

		private IEnumerable<ToolPlugin> GetPlugins()
		{
			// Returns the same active plugin sequence the event methods fetch directly.
			IEnumerable<ToolPlugin> activeToolPlugin = HandlerImpl.GetActiveToolPlugin(m_document);
			GC.KeepAlive(this);
			return activeToolPlugin;
		}
	}
}
