/*
 * Header and footer style choices, plus a contract for report settings: names, page layout, page
 * numbering, header and footer styles and images, the selected columns and entities as untyped
 * ArrayLists, the report style and the root entity.
 */
using System.Collections;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Reports.UI
{
	public enum HeaderFooterStyle
	{
		/// <summary>
		/// NULL has value 0, so a default-initialized HeaderFooterStyle reads as NULL.
		/// </summary>
		NULL,
		Style1,
		Style2,
		Style3,
		Style4,
		Style5,
		Style6,
		Style7,
		Style8
	}

	public interface ITakeoffReportProperties
	{
		string ReportName
		{
			get;
			set;
		}

		string UserName
		{
			get;
			set;
		}

		string Company
		{
			get;
			set;
		}

		string ProjectFileName
		{
			get;
		}

		bool ShowGrid
		{
			get;
			set;
		}

		bool isLandscape
		{
			get;
		}

		bool NumberPages
		{
			get;
			set;
		}

		HeaderFooterStyle HeaderStyle
		{
			get;
			set;
		}

		HeaderFooterStyle FooterStyle
		{
			get;
			set;
		}

		string HeaderImageFileName
		{
			get;
			set;
		}

		string FooterImageFileName
		{
			get;
			set;
		}

		ArrayList SelectedColumnsHeader
		{
			get;
		}

		ArrayList SelectedEntities
		{
			get;
		}

		ReportStyle Style
		{
			get;
			set;
		}

		ITakeoffEntity RootEntity
		{
			get;
		}

		string CurrencySymbol
		{
			get;
		}
	}
}
