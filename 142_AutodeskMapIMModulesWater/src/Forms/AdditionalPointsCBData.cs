using System;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Water.Properties;

namespace Autodesk.Map.IM.Modules.Water.Forms
{
    /// <summary>
    /// Offers the extra point types to digitize along a pipe, with the base class storing the
    /// checked state under the settings theme and key.
    /// </summary>
    class AdditionalPointsCBData : CheckBoxData
    {
        private readonly DataItem armatureItem;
        private readonly DataItem valveItem;
        private readonly DataItem meterItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalPointsCBData"/> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        /// <param name="key">The key.</param>
        /// <param name="title">The title.</param>
        /// <param name="settingsThema">The settings thema.</param>
        /// <param name="settingsKey">The settings key.</param>
        internal AdditionalPointsCBData(WorkflowSupport workflowSupport, String key, String title, String settingsThema, String settingsKey) : 
            base(workflowSupport, key, title, settingsThema, settingsKey)
        {
            // Labels are read from the resources when the instance is built, so changing
            // Resources.Culture later does not relabel existing items.
            armatureItem = new DataItem(Resources.Armature);
            valveItem = new DataItem(Resources.Valve);
            meterItem = new DataItem(Resources.Meter);
            // The array order (armature, valve, meter) is the order the checkbox list shows its
            // items, and callers can tell a checked item apart by comparing it with these
            // properties.
            AvailableItems = new DataItem[] { ArmatureItem, ValveItem, MeterItem };
        }

        /// <summary>
        /// Gets the armature item.
        /// </summary>
        /// <value>The armature item.</value>
        internal DataItem ArmatureItem
        {
            get { return armatureItem; }
        }

        /// <summary>
        /// Gets the valve item.
        /// </summary>
        /// <value>The valve item.</value>
        internal DataItem ValveItem
        {
            get { return valveItem; }
        }

        /// <summary>
        /// Gets the meter item.
        /// </summary>
        /// <value>The meter item.</value>
        internal DataItem MeterItem
        {
            get { return meterItem; }
        }
    }
}
