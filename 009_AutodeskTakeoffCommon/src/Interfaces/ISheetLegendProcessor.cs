/*
 * Declares sheet legend upkeep: a full refresh, a refresh for given entities under a command type
 * string, a per-section refresh by href, and per-href legend visibility.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Interfaces
{
	public interface ISheetLegendProcessor
	{
        void UpdateSheetLegend();
		void UpdateSheetLegend(IList<ITakeoffEntity> entities,String curCmdType);
		void SetLegendVisibility(IList<String> strHrefs, bool visible);
		bool GetLegendVisibility(String strHref);
		void ReUpdateSheetLegend(String secHref);
    }
}
