/*
 * Declares delegate types, in a nested Events namespace, for inspection, position, section and
 * playback changes. Both inspection handlers take InspectionChangedEventArgs and both playback
 * handlers take plain EventArgs, yet each delegate is a distinct type.
 */
using System;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
	namespace Events
	{
		public delegate void InspectionChangedEventHandler(Object sender, InspectionChangedEventArgs e);
		public delegate void SecondInspectionChangedEventHandler(Object sender, InspectionChangedEventArgs e);
		public delegate void PostionChangedEvenetHandler(Object sender, PositionChangedEventArgs e);
		public delegate void StopPlayingEventHandler(Object sender, System.EventArgs e);
		public delegate void StartPlayingEvnentHandler(Object sender, System.EventArgs e);
		public delegate void SectionChangedEventHandler(Object sender, SectionChangedEventArgs e);

	}
}
