/*
 * Contract for choosing an active tab. Callers can set InitialActivating, read CurrentActivating
 * and subscribe to OnActivatingChanged. Both values are typed as object, so callers have to cast
 * them.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Utilities.Diagnostics;


namespace Autodesk.Takeoff.Core.PropertiesPalette.TabChooser
{
	public interface ITabChooser
	{

		event EventHandler OnActivatingChanged;

		object CurrentActivating
		{
			get;
		}

		object InitialActivating
		{
			get;
			set;
		}
	}
}
