/*
 * Contract for controls with a settable NoneAvailable flag and a read-only HasData flag, each with
 * its own change event.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Framework;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Control
{
	internal interface INonable
	{
		// Properties
		bool NoneAvailable
		{
			get;
			set;
		}

		bool HasData
		{
			get;
		}

		// Events
		event EventHandler OnNonableChanged;
		event EventHandler OnDataChanged;
	}
}
