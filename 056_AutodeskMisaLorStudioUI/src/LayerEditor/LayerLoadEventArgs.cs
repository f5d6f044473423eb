/*
 * Event data for a loaded layer definition. The constructor stores the given definition unchanged,
 * null included, and the read-only Layer property returns it; Layer is hidden from the property
 * browser.
 */
using System.ComponentModel;
using System;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
	/// <summary>
	/// The event data associated with a loaded layer definition.
	/// </summary>
    public class LayerLoadEventArgs: EventArgs
	{
        private Gis.ObjectModels.LayerDefinition.LayerDefinition layerDefinition;

        public LayerLoadEventArgs(Gis.ObjectModels.LayerDefinition.LayerDefinition layerDef)
		{
			this.layerDefinition = layerDef;
		}

		[Browsable(false), DefaultValue((string)null)]
        public Gis.ObjectModels.LayerDefinition.LayerDefinition Layer
		{
			get
			{
				return this.layerDefinition;
			}
		}
	}
}
