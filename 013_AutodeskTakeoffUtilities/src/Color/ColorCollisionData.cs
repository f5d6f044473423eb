using System.Drawing;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.Color
{
    /// <summary>
    /// Utility class to manager the colors for EstimateDetails
    /// </summary>
    public class ColorCollisionData
    {
        // track the usage of a color.. we'll assume that if a color is already
        // in use, we have a collision
        private Dictionary<System.Drawing.Color, bool> mColorsUsed;

        /// <summary>
        /// Initialize a new instance of the ColorCollisionData class.
        /// </summary>
        /// <param name="colorMap">Reference to the color map.</param>
        public ColorCollisionData( Dictionary<System.Drawing.Color, bool> colorMap )
        {
            // The map is held by reference, so marks made here are visible to every holder of the
            // same dictionary.
            mColorsUsed = colorMap;
            mColorCollision = false;
        }

        /// <summary>
        /// Store if the color collision init has occurred or not for quick lookup
        /// </summary>
        private bool mColorCollision;
        /// <summary>
        /// Accessor
        /// </summary>
        public bool ColorCollision
        {
            // The flag is only stored here and never derived from the map, so callers must keep it
            // in step themselves.
            set
            {
                mColorCollision = value;
            }
            get { return mColorCollision; }
        }

        /// <summary>
        /// Set that this color is used
        /// </summary>
        /// <param name="c">Color to mark as used.</param>
        /// A color is not used until we set the color used method
        public void SetColorUsed(System.Drawing.Color c)
        {
            mColorsUsed[c] = true;
        }

        /// <summary>
        /// Determines whether the specified color is used.
        /// </summary>
        /// <param name="c">Color to check.</param>
        /// <returns>Returns true if the specified color has been previously used; false otherwise.</returns>
        public bool IsColorUsed(System.Drawing.Color c)
        {
            // Used means the key is present, so an entry stored as false still counts as used.
            return mColorsUsed.ContainsKey(c);
        }
    }
}
