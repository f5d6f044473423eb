using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
	/// <summary>
	/// implemented by those controls that can edit a (section)inspection
	/// </summary>
	interface IInspectionEditor
	{
		/// <summary>
		/// Returns the inspection shown by the implementing control.
		/// </summary>
		SectionInspection GetCurrentInspection();
	}

	interface IObservationControl
	{
		SectionObservation SectionObservation { get; set; }
	}
}
