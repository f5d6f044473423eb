/*
 * Contract for a source of property events: a cancelable begin event, replace and update
 * notifications that carry PropertiesEventArgs, an end event, and a RequestProperties call.
 */
using System;
using System.ComponentModel;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.Utilities.Diagnostics;


namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Vendor
{
	public interface IPropertiesEventVendor
	{
		// Events
		event CancelEventHandler BeginDataReplcae;
		event EventHandler<PropertiesEventArgs> PropertiesDataReplace;
		event EventHandler<PropertiesEventArgs> PropertiesUpdate;

		event EventHandler EndDataReplcae;

		// Methods
		void RequestProperties();
	}
}
