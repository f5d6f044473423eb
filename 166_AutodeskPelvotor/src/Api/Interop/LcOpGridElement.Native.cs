using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// The members of the grid element wrapper that no file holds: the native calls its members make
	/// by name, and the getters of the three grid colours, which GridsOptions reads. The options are
	/// global to the grid feature, so the getters take no element.
	/// </summary>
	public partial class LcOpGridElement
	{
		private static unsafe global::LcOpGridElement* LcOpGridElement_Create() { return NativeMethods.GridElementCreate(); }
		private static unsafe global::LcOpElementClass* LcOpGridElement_Class() { return NativeMethods.GridElementClass(); }
		private static unsafe LcOpGridIntersection* LcOpGridElement_ClosestIntersection(global::LcOpGridElement* element, LcLPos3f* point) { return NativeMethods.GridElementClosestIntersection(element, point); }
		private static bool LcOpGridElement_GetOptionEnabled() { return global::LcOpGridElement.GetOptionEnabled(); }
		private static void LcOpGridElement_SetOptionEnabled(bool enabled) { global::LcOpGridElement.SetOptionEnabled(enabled); }
		private static bool LcOpGridElement_GetOptionXRayMode() { return global::LcOpGridElement.GetOptionXRayMode(); }
		private static void LcOpGridElement_SetOptionXRayMode(bool enabled) { global::LcOpGridElement.SetOptionXRayMode(enabled); }
		private static int LcOpGridElement_GetOptionLabelFontSize() { return global::LcOpGridElement.GetOptionLabelFontSize(); }
		private static void LcOpGridElement_SetOptionLabelFontSize(int size) { global::LcOpGridElement.SetOptionLabelFontSize(size); }
		private static unsafe void LcOpGridElement_SetOptionAboveColour(LcLColor3f* color) { global::LcOpGridElement.SetOptionColour(global::LcOpGridElement.AboveColour, color); }
		private static unsafe void LcOpGridElement_SetOptionBelowColour(LcLColor3f* color) { global::LcOpGridElement.SetOptionColour(global::LcOpGridElement.BelowColour, color); }
		private static unsafe void LcOpGridElement_SetOptionOtherColour(LcLColor3f* color) { global::LcOpGridElement.SetOptionColour(global::LcOpGridElement.OtherColour, color); }
		private static unsafe void LcOpGridElement_SetActiveSystem(global::LcOpGridElement* element, LcOpGridSystem* system) { NativeMethods.GridElementSetActiveSystem(element, system); }
		private static unsafe void LcOpGridElement_SetRenderMode(global::LcOpGridElement* element, LcOpGridElementData.RenderMode mode) { NativeMethods.GridElementSetRenderMode(element, mode); }

		/// <summary>A copy of the colour drawn for grid lines above the current level.</summary>
		internal static unsafe Color GetOptionAboveColour() { return OptionColour(global::LcOpGridElement.AboveColour); }

		/// <summary>A copy of the colour drawn for grid lines below the current level.</summary>
		internal static unsafe Color GetOptionBelowColour() { return OptionColour(global::LcOpGridElement.BelowColour); }

		/// <summary>A copy of the colour drawn for the other grid lines.</summary>
		internal static unsafe Color GetOptionOtherColour() { return OptionColour(global::LcOpGridElement.OtherColour); }

		private static unsafe Color OptionColour(int which)
		{
			// The native option hands back a copy, which the returned wrapper owns.
			return Color.InternalCreator((IntPtr)global::LcOpGridElement.GetOptionColour(which), NativeHandleOwnership.eWRAPPER, null);
		}
	}
}
