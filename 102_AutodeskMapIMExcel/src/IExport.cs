/*
 * Declares the single entry point an exporter implements to write selected controls to a file.
 */
using System.Collections;

namespace Autodesk.Map.IM.Excel
{
	interface IExport
	{
		void RunExport(string filename, System.Collections.ArrayList exportControls,bool exportTitles, string decimalSeparator, string valueSeparator);
	}
}
