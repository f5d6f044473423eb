/*
 * Keeps the fids of temporary plots, which callers can read, add, remove one at a time, or clear.
 */
namespace Autodesk.Map.IM.Plot.Data {
	using System.Collections.Generic;

	internal interface IPlotTemporaryList {
		ICollection<long> ReadTemporaryPlotFIDs();

		void PushTemporaryPltoFID(long fid);

		void RemoveTemporaryPlotFID(long fid);

		void Clear();
	}
}
