using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Profile.API
{
    /// <summary>
    /// Wrapper of Invalid Main Feature
    /// </summary>
    public class InvalidMainFeature
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="InvalidMainFeature"/> class.
        /// </summary>
        public InvalidMainFeature()
        {
            this.mainFeature = null;
            // Created once and never replaced, so callers may keep the list reference and add
            // points to it.
            this.invalidPoints = new List<Point>();
        }

        /// <summary>
        /// Gets or sets the feature information.
        /// </summary>
        public Feature MainFeature
        {
            get
            {
                if (this.mainFeature == null)
                {
                    // Reading before assignment fails fast instead of handing back null.
                    throw new InvalidOperationException("MainFeature should be assigned value before operation");
                }
                return this.mainFeature;
            }
            set
            {
                this.mainFeature = value;
            }
        }

        /// <summary>
        /// Gets the invalid points.
        /// </summary>
        public List<Point> InvalidPoints
        {
            get
            {
                return this.invalidPoints;
            }
        }

        private Feature mainFeature;

        /// <summary>
        /// Read-only reference; the list contents stay mutable through InvalidPoints.
        /// </summary>
        private readonly List<Point> invalidPoints;
    }
}
