/*
 * Forwards input events and UI queries from the native viewer layer to managed input plugins,
 * using a first-responder chain. Each callback gets the plugin sequence from
 * HandlerImpl.GetInputPlugins and resolves the View for the viewer through m_document. It then
 * calls the matching plugin method in enumeration order and stops at the first plugin that reports
 * the event handled. Queries for the cursor, help IDs and tooltips follow the same rule, with a
 * sentinel meaning "not handled". Right-button callbacks rebuild their arguments and reuse the
 * plugins' MouseDown and MouseUp. The repeated GC.KeepAlive(this) calls keep the handler reachable
 * by the collector up to each point where it is reached.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	using Autodesk.Pelvotor.Api;
	using Autodesk.Pelvotor.Api.Interop;
	using Autodesk.Pelvotor.Api.Plugins;
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Receives the overridden callbacks of LcOwNetApiInputHandler. Most overrides return true to
	/// the caller as soon as one plugin claims the event; false means no plugin did.
	/// </summary>
	internal class ApiInputHandler : LcOwNetApiInputHandler
	{
		/// <summary>
		/// Document passed to HandlerImpl.GetViewForViewer whenever a kernel viewer must be mapped
		/// to the View that plugins receive.
		/// </summary>
		private Document m_document;

		/// <summary>
		/// The U1 marshalling makes the bool result cross the interop boundary as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseDown(LcOpKernelViewer viewer, KeyModifiers modifier, ushort button, int x, int y, double timeOffset)
		{
			// The sequence is fetched again for every event, so its order at that moment decides
			// which plugin gets the first chance.
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			// GC.KeepAlive marks this object as live up to this call, so it cannot be collected
			// mid-callback while only native code refers to it.
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					// The View is resolved again for each plugin call rather than once per event;
					// the first plugin that returns true ends the loop.
					if (enumerator.Current.MouseDown(this.GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				// Runs on the early return and when a plugin throws, so the enumerator is always
				// disposed.
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			// Reached when the sequence is empty or every plugin returned false.
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseUp(LcOpKernelViewer viewer, KeyModifiers modifier, ushort button, int x, int y, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.MouseUp(this.GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseMove(LcOpKernelViewer viewer, KeyModifiers modifier, int x, int y, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.MouseMove(this.GetViewForViewer(viewer), modifier, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseDrag(LcOpKernelViewer viewer, KeyModifiers modifier, int x, int y, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.MouseDrag(this.GetViewForViewer(viewer), modifier, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool MouseLeave(LcOpKernelViewer viewer, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.MouseLeave(this.GetViewForViewer(viewer), timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool KeyDown(LcOpKernelViewer viewer, KeyModifiers modifier, ushort key, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.KeyDown(this.GetViewForViewer(viewer), modifier, key, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool KeyDrag(LcOpKernelViewer viewer, KeyModifiers modifier, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.KeyDrag(this.GetViewForViewer(viewer), modifier, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool KeyUp(LcOpKernelViewer viewer, KeyModifiers modifier, ushort key, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.KeyUp(this.GetViewForViewer(viewer), modifier, key, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool ModifierKeyDown(LcOpKernelViewer viewer, KeyModifiers modifier, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ModifierKeyDown(this.GetViewForViewer(viewer), modifier, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool ModifierKeyUp(LcOpKernelViewer viewer, KeyModifiers modifier, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ModifierKeyUp(this.GetViewForViewer(viewer), modifier, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool WheelDrag(LcOpKernelViewer viewer, KeyModifiers modifier, int x, int y, ushort wheel, double len, double timeOffset)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.WheelDrag(this.GetViewForViewer(viewer), modifier, x, y, wheel, len, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		public override Cursor GetCursor(LcOpKernelViewer viewer, KeyModifiers modifier)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Cursor cursor = enumerator.Current.GetCursor(this.GetViewForViewer(viewer), modifier);
					// Cursor.Unhandled is the sentinel for "no opinion", so a later plugin only
					// gets a turn when an earlier one returns it.
					if (Cursor.Unhandled != cursor)
					{
						GC.KeepAlive(this);
						return cursor;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			// Unhandled is also returned when no plugin is registered.
			return Cursor.Unhandled;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool GetHelpIdForHighlight(LcOpKernelViewer viewer, out string buffer)
		{
			// C# requires the out parameter to be assigned on every path, so the empty string is
			// what the caller sees when this returns false.
			buffer = "";
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					HelpIdResult helpIdForHighlight = enumerator.Current.GetHelpIdForHighlight(this.GetViewForViewer(viewer));
					// A null result and a result with Handled false are treated alike: both pass
					// the query on to the next plugin.
					if (helpIdForHighlight != null && helpIdForHighlight.Handled)
					{
						buffer = helpIdForHighlight.Id;
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool GetHelpIdAtPoint(LcOpKernelViewer viewer, int x, int y, out string buffer)
		{
			buffer = "";
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					HelpIdResult helpIdAtPoint = enumerator.Current.GetHelpIdAtPoint(this.GetViewForViewer(viewer), x, y);
					if (helpIdAtPoint != null && helpIdAtPoint.Handled)
					{
						buffer = helpIdAtPoint.Id;
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		public override ulong GetTooltip(LcOpKernelViewer viewer, int x, int y, out string buffer)
		{
			buffer = "";
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					TooltipResult tooltip = enumerator.Current.GetTooltip(this.GetViewForViewer(viewer), x, y);
					// An Id of 0 means "no tooltip", and 0 is also this method's own not-handled
					// return, so a plugin cannot produce a tooltip with Id 0.
					if (tooltip != null && tooltip.Id != 0UL)
					{
						// The display name goes out through buffer and the Id is the return value,
						// so the caller receives both from the same plugin.
						buffer = tooltip.DisplayName;
						ulong id = tooltip.Id;
						GC.KeepAlive(this);
						return id;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return 0UL;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool OnRButtonDown(LcOpKernelViewer viewer, uint nFlags, int x, int y, [MarshalAs(UnmanagedType.U1)] bool double_click)
		{
			int vpW = 0;
			int vpH = 0;
			// Only the height is used, to flip the vertical axis below.
			viewer.GetWindowSize(ref vpW, ref vpH);
			// Mirrors y within the window height so plugins get the same vertical convention as
			// the other mouse events; with vpH = 600, y = 0 becomes 599 and y = 599 becomes 0.
			y = vpH - y - 1;

			ushort button = 3; // right button

			// The native flag word is converted with ToKeyModifiers; a double click is then added
			// as an extra modifier bit, not sent as a separate event.
			KeyModifiers modifier = nFlags.ToKeyModifiers();
			if (double_click)
			{
				modifier |= KeyModifiers.DoubleClick;
			}

			// This callback supplies no time, so plugins see an offset of 0 for right-button
			// presses.
			double timeOffset = 0;

			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);

			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					// The plugins' ordinary MouseDown is reused, so a plugin handles right presses
					// by checking for button 3.
					if (enumerator.Current.MouseDown(this.GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}

			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool OnContextMenu(LcOpKernelViewer viewer, IntPtr wnd, int x, int y)
		{
			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);
			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.ContextMenu(this.GetViewForViewer(viewer), x, y))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			GC.KeepAlive(this);
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool OnRButtonUp(LcOpKernelViewer viewer, uint nFlags, int x, int y)
		{
			int vpW = 0;
			int vpH = 0;
			viewer.GetWindowSize(ref vpW, ref vpH);
			y = vpH - y - 1;

			ushort button = 3; // right button

			KeyModifiers modifier = nFlags.ToKeyModifiers();
			// As for the press, no time is available, so 0 is passed.
			double timeOffset = 0;

			IEnumerable<InputPlugin> plugins = this.GetPlugins();
			GC.KeepAlive(this);

			IEnumerator<InputPlugin> enumerator = plugins.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					// The release goes to the plugins' MouseUp, matching the MouseDown sent by
					// OnRButtonDown.
					if (enumerator.Current.MouseUp(this.GetViewForViewer(viewer), modifier, button, x, y, timeOffset))
					{
						GC.KeepAlive(this);
						return true;
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}

			GC.KeepAlive(this);
			return false;
		}

		/// <summary>
		/// Maps a kernel viewer to the View passed to every plugin call, using m_document as the
		/// lookup context.
		/// </summary>
		private View GetViewForViewer(LcOpKernelViewer viewer)
		{
			View viewForViewer = HandlerImpl.GetViewForViewer(this.m_document, viewer);
			GC.KeepAlive(this);
			return viewForViewer;
		}

		/// <summary>
		/// Returns the plugin sequence from HandlerImpl; every callback above depends on its order
		/// for priority.
		/// </summary>
		private IEnumerable<InputPlugin> GetPlugins()
		{
			IEnumerable<InputPlugin> inputPlugins = HandlerImpl.GetInputPlugins();
			GC.KeepAlive(this);
			return inputPlugins;
		}
	}
}
