namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// Class for the data for the event that is fired when an action is finished.
    /// </summary>
    public class ActionFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// The backing field for the NodeFeatureClass property.
        /// </summary>
        private FeatureClass nodeFeatureClass;

        /// <summary>
        /// Gets or sets the NodeFeatureClass for an inspection intersection.
        /// </summary>
        public FeatureClass NodeFeatureClass
        {
            get
            {
                return this.nodeFeatureClass;
            }

            set
            {
                // Null is refused when setting, but the getter returns null until the property has
                // been assigned once.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.nodeFeatureClass = value;
            }
        }
    }
}
