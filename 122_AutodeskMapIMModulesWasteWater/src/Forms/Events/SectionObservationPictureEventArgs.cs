namespace Autodesk.Map.IM.Modules.WasteWater.Forms.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class for the data for the event that is fired when a pipe state picture is clicked.
    /// </summary>
    public class SectionObservationPictureEventArgs : EventArgs
    {
        /// <summary>
        /// The backing field for the PictureIndiciesToPaths property.
        /// </summary>
        private IDictionary<int, string> pictureIndiciesToPaths;

        /// <summary>
        /// Gets or sets a dictionary of picture path indices to picture paths. These paths tell the source of the photos and can be used for
        /// wiring up things like Zoom to Picture Path.
        /// </summary>
        public IDictionary<int, string> PictureIndiciesToPaths
        {
            get
            {
                return this.pictureIndiciesToPaths;
            }

            set
            {
                // Null is rejected so that handlers reading the dictionary can index it without a
                // null check, though it stays null until first set.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The caller's dictionary is stored by reference, so later changes the caller
                // makes to it are seen by every handler.
                this.pictureIndiciesToPaths = value;
            }
        }
    }
}
