using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// "Thrown when attempting to change scale and/or insertion point in such a way that it is not within the printable region of the map"
    /// </summary>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class PlotCaptureSettingsInvalidException : PlotDataException
    {
        #region constructors

        /// <summary>
        /// Default ctor - don't call directly. Use a parameterized ctor instead.
        /// </summary>
        /// <since>DevKit 13.6</since>
        [Obsolete("Default ctor - don't call directly. Use a parameterized ctor instead.", true)]
        public PlotCaptureSettingsInvalidException()
            : base("The new capturing settings are invalid")
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="plotMapFid">FID of the "Map placeholder" feature within the "Plot" TOPIC</param>
        /// <param name="newInsertionPoint">The attempted new insert point to assign to the map placeholder. May be null.</param>
        /// <param name="newScale">The attempted new scale (expressed as normalized denominator: for example 1/100: scale=100 --> normalized denominator 100/10000=1/100) 
        /// to assign to the map placeholder</param>
        /// <since>DevKit 13.6</since>
        public PlotCaptureSettingsInvalidException(long plotMapFid, Graphic.Point newInsertionPoint, Scale newScale)
            : base(string.Format("The new capturing settings assigned to the map placeholder with the FID [{0}] are invalid", plotMapFid))
        {
            // The FID is stored as given, with no check; the long.MinValue field default is only
            // seen by the obsolete parameterless ctor.
            this.plotMapFid = plotMapFid;

            // A null insertion point leaves both ordinates at NaN, which the handler reads as "not
            // specified".
            if (newInsertionPoint != null)
            {
                this.newInsertX = newInsertionPoint.X;
                this.newInsertY = newInsertionPoint.Y;
            }

            // An invalid scale leaves the denominator at NaN, so readers must test with
            // double.IsNaN rather than comparing to a value.
            if (newScale.IsScaleValid)
                newNormalizedScaleDenominator = newScale.NormalizedDenominator;
        }
        #endregion constructors

        #region public API
        /// <summary>
        /// The FID (identifier) of the map placeholder (feature within the System.Plot topic).
        /// </summary>
        public long PlotMapFid
        {
            get
            {
                return plotMapFid;
            }
        }

        /// <summary>
        /// X - ordinate of the attempted new insertion point. double.NaN, if the new insertion point information is due to some reason unavailable.
        /// </summary>
        public double NewInsertX
        {
            get
            {
                return newInsertX;
            }
        }

        /// <summary>
        /// Y - ordinate of the attempted new insertion point. double.NaN, if the new insertion point information is due to some reason unavailable.
        /// </summary>
        public double NewInsertY
        {
            get
            {
                return newInsertY;
            }
        }

        /// <summary>
        /// The "normalized" denominator of the attempted map (placeholder) scale.<br />
        /// For example if the scale is: 1/100: its 'normalized denominator' (and the result of <see cref="Scale.NormalizedDenominator"/>) 
        /// will be: 100/10000=1/100<br />
        /// double.NaN, if the new map scale information is due to some reason unavailable.
        /// </summary>
        /// <since>DevKit 13.6</since>
        public double NewNormalizedScaleDenominator
        {
            get
            {
                return newNormalizedScaleDenominator;
            }
        }
        #endregion public API
        #region private fields
        /// <summary>
        /// These defaults act as "unavailable" markers: NaN for the doubles, long.MinValue for the
        /// FID.
        /// </summary>
        private long plotMapFid = long.MinValue;
        private double newInsertX = double.NaN;
        private double newInsertY = double.NaN;
        private double newNormalizedScaleDenominator = double.NaN;
        #endregion private fields
    }
}
