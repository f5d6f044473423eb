/*
 * Carries plot capture data to event handlers: MapCapturedEventArgs wraps a PlotCaptureInfo and
 * starts uncancelled so a handler can cancel, while MapCaptureStoredEventArgs wraps an IPlotMap.
 */
using System;
using System.ComponentModel;

using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
	public class MapCapturedEventArgs : CancelEventArgs
	{
		private PlotCaptureInfo plotCaptureInfo;

		internal MapCapturedEventArgs(PlotCaptureInfo plotCaptureInfo)
			: base(false)
		{
			this.plotCaptureInfo = plotCaptureInfo;
		}

		public PlotCaptureInfo PlotCaptureInfo
		{
			get { return plotCaptureInfo; }
		}
	}

	public class MapCaptureStoredEventArgs : EventArgs
	{
		private IPlotMap plotMap;

		internal MapCaptureStoredEventArgs(IPlotMap plotMap)
		{
			this.plotMap = plotMap;
		}

		public IPlotMap PlotMap
		{
			get { return plotMap; }
		}
	}
}
