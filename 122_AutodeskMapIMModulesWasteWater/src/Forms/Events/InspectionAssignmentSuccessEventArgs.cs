namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using Autodesk.Map.IM.Data;

    /// <summary>
    /// Class for the data for the event that is fired when an inspection has been assigned successfully.
    /// </summary>
    public class InspectionAssignmentSuccessEventArgs : EventArgs
    {
        /// <summary>
        /// The backing field for the NewParentFeature property.
        /// </summary>
        private Feature newParent;

        /// <summary>
        /// The backing field for the InspectionFeature property.
        /// </summary>
        private Feature inspection;

        /// <summary>
        /// Gets or sets the Feature of the inspection that has been assigned.
        /// </summary>
        public Feature InspectionFeature
        {
            get
            {
                return this.inspection;
            }

            set
            {
                // An assignment event always names the inspection that moved, so a null inspection
                // is refused at the point of setting.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this.inspection = value;
            }
        }

        /// <summary>
        /// Gets or sets the Feature of the parent that have been assigned an inspection.
        /// </summary>
        public Feature NewParentFeature
        {
            get
            {
                return this.newParent;
            }

            set
            {
                if (value == null)
                {
                    // The new parent must be present for the same reason; the getter can still
                    // return null when the property was never set.
                    throw new ArgumentNullException("value");
                }

                // Both features are kept as given, so handlers see the same Feature instances the
                // sender holds.
                this.newParent = value;
            }
        }
    }
}
