/*
 * Read-only view of a print dialog's state: the Crystal Reports ReportDocument, an AllNumber
 * count, a settable PrinterName, the user's print settings, and Dim-prefixed flags for separate
 * options.
 */
using Autodesk.Takeoff.Common.Interfaces;

using CrystalDecisions.CrystalReports.Engine;

namespace Autodesk.Takeoff.Core.Reports
{
	public interface ITakeoffPrintDlg
	{
		ReportDocument ReportDocument
		{
			get;
		}

		int AllNumber
		{
			get;
		}

		string DisplayName
		{
			get;
		}

		string PrinterName
		{
			get;
			set;
		}

		UserPrintSettings UserPrintSettings
		{
			get;
		}

		bool DimPrintAllRadio
		{
			get;
		}

		bool DimPrintCurrentRadio
		{
			get;
		}

		bool DimPrintPageFromRadio
		{
			get;
		}

		bool DimColorSetting
		{
			get;
		}

		bool DimOrientation
		{
			get;
		}

		bool DimScalingAlignment
		{
			get;
		}
	}

}
