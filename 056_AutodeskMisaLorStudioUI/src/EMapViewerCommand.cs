/*
 * Map viewer actions that IViewer.ExecuteCommand takes, covering zoom, view history, pan and
 * select.
 */
namespace Autodesk.MisaLor.Studio.UI
{
	public enum EMapViewerCommand
	{
		Zoom,
		ZoomIn,
		ZoomOut,
		InitialMapView,
		ZoomRect,
		PreviousView,
		NextView,
		Pan,
		Select
	}
}
