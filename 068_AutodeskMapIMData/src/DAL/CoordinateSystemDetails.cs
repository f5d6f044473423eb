using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL
{
    /// <summary>
    /// Exposes information about the coordinate system of a dataset.
    /// </summary>
    public class CoordinateSystemDetails
    {
        /// <summary>
        /// The coordinate system is the only value held directly; unit and carthesian flag are
        /// delegates evaluated on each read.
        /// </summary>
        private readonly ICsDescription coordinateSystem;
        private readonly SupportedDimensionality dimensionality;
        private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<UnitDefinition> lengthUnit;
        private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<bool> isCarthesian;

        /// <summary>
        /// Defines what type of dimensionality is supported by a dataset.
        /// </summary>
        [Flags]
        public enum SupportedDimensionality
        {
            /// <summary>
            /// Only features with X- and Y-coordinates are supported.
            /// </summary>
            XY = 1,
            /// <summary>
            /// Features with X-, Y- and Z-coordinates are supported.
            /// </summary>
            XYZ = 2,
        }


        /// <summary>
        /// Constructs a new instance of <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <param name="coordinateSystem">The <see cref="ICsDescription"/> of the dataset.</param>
        /// <param name="lengthUnit">The <see cref="MeasuringUnit"/> used for length measurements in this coordinate system.</param>
        /// <param name="isCarthesian"><c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise.</param>
        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
        public CoordinateSystemDetails([NotNull] ICsDescription coordinateSystem, MeasuringUnit lengthUnit, bool isCarthesian)
            : this(coordinateSystem, SupportedDimensionality.XY, UnitDefinitions.UnitDef(lengthUnit), isCarthesian)
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <param name="coordinateSystem">The <see cref="ICsDescription"/> of the dataset.</param>
        /// <param name="dimensionality">The <see cref="SupportedDimensionality"/> the dataset supports.</param>
        /// <param name="lengthUnit">The <see cref="MeasuringUnit"/> used for length measurements in this coordinate system.</param>
        /// <param name="isCarthesian"><c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise.</param>
        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
        public CoordinateSystemDetails([NotNull] ICsDescription coordinateSystem, SupportedDimensionality dimensionality, MeasuringUnit lengthUnit, bool isCarthesian)
            : this(coordinateSystem, dimensionality, UnitDefinitions.UnitDef(lengthUnit), isCarthesian)
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <param name="coordinateSystem">The <see cref="ICsDescription"/> of the dataset.</param>
        /// <param name="lengthUnit">The <see cref="UnitDefinition"/> used for length measurements in this coordinate system.</param>
        /// <param name="isCarthesian"><c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise.</param>
        /// <exception cref="ArgumentNullException"><paramref name="coordinateSystem"/> or <paramref name="lengthUnit"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="lengthUnit"/> is not a length measurement.</exception>
        public CoordinateSystemDetails([NotNull] ICsDescription coordinateSystem, [NotNull] UnitDefinition lengthUnit, bool isCarthesian)
            : this(coordinateSystem, SupportedDimensionality.XY, () => lengthUnit, () => isCarthesian)
        {
            // The delegate chain already ran with a captured null, so the check here still rejects
            // it, before any delegate is called.
            if (lengthUnit == null)
            {
                throw new ArgumentNullException("lengthUnit");
            }
            // Unknown is accepted as a unit of any type; every other unit must be a length.
            if (lengthUnit.Unit != MeasuringUnit.Unknown && lengthUnit.UnitType != MeasuringUnitType.Length)
            {
                throw new ArgumentOutOfRangeException("lengthUnit", lengthUnit.Unit, "Unit must be a length unit.");
            }
        }

        /// <summary>
        /// Constructs a new instance of <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <param name="coordinateSystem">The <see cref="ICsDescription"/> of the dataset.</param>
        /// <param name="dimensionality">The <see cref="SupportedDimensionality"/> the dataset supports.</param>
        /// <param name="lengthUnit">The <see cref="UnitDefinition"/> used for length measurements in this coordinate system.</param>
        /// <param name="isCarthesian"><c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise.</param>
        /// <exception cref="ArgumentNullException"><paramref name="coordinateSystem"/>, <paramref name="lengthUnit"/> or <paramref name="lengthUnit"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="lengthUnit"/> is not a length measurement.</exception>
        public CoordinateSystemDetails([NotNull] ICsDescription coordinateSystem, SupportedDimensionality dimensionality, [NotNull] UnitDefinition lengthUnit, bool isCarthesian)
            : this(coordinateSystem, dimensionality, () => lengthUnit, () => isCarthesian)
        {
            if (lengthUnit == null)
            {
                throw new ArgumentNullException("lengthUnit");
            }
            // Same rule as the XY overload: Unknown passes, other non-length units are rejected.
            if (lengthUnit.Unit != MeasuringUnit.Unknown && lengthUnit.UnitType != MeasuringUnitType.Length)
            {
                throw new ArgumentOutOfRangeException("lengthUnit", lengthUnit.Unit, "Unit must be a length unit.");
            }
        }

        /// <summary>
        /// Constructs a new instance of <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <param name="coordinateSystem">The <see cref="ICsDescription"/> of the dataset.</param>
        /// <param name="lengthUnit">The <see cref="UnitDefinition"/> used for length measurements in this coordinate system.</param>
        /// <param name="isCarthesian"><c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise.</param>
        public CoordinateSystemDetails([NotNull] ICsDescription coordinateSystem, [NotNull] Autodesk.Map.IM.Tools.Delegates.Lazy<UnitDefinition> lengthUnit, [NotNull] Autodesk.Map.IM.Tools.Delegates.Lazy<bool> isCarthesian)
            : this(coordinateSystem, SupportedDimensionality.XY, lengthUnit, isCarthesian)
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="CoordinateSystemDetails"/>.
        /// </summary>
        /// <param name="coordinateSystem">The <see cref="ICsDescription"/> of the dataset.</param>
        /// <param name="dimensionality">The <see cref="SupportedDimensionality"/> the dataset supports.</param>
        /// <param name="lengthUnit">The <see cref="UnitDefinition"/> used for length measurements in this coordinate system.</param>
        /// <param name="isCarthesian"><c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise.</param>
        public CoordinateSystemDetails([NotNull] ICsDescription coordinateSystem, SupportedDimensionality dimensionality, [NotNull] Autodesk.Map.IM.Tools.Delegates.Lazy<UnitDefinition> lengthUnit, [NotNull] Autodesk.Map.IM.Tools.Delegates.Lazy<bool> isCarthesian)
        {
            if (coordinateSystem == null)
            {
                throw new ArgumentNullException("coordinateSystem");
            }
            if (lengthUnit == null)
            {
                throw new ArgumentNullException("lengthUnit");
            }
            // The lazy overloads check only for null delegates; a delegate that returns a
            // non-length unit is not rejected.
            if (isCarthesian == null)
            {
                throw new ArgumentNullException("isCarthesian");
            }

            this.coordinateSystem = coordinateSystem;
            this.dimensionality = dimensionality;
            this.lengthUnit = lengthUnit;
            this.isCarthesian = isCarthesian;
        }


        /// <summary>
        /// Gets the <see cref="ICsDescription"/> of the dataset.
        /// </summary>
        [NotNull]
        public ICsDescription CoordinateSystem
        {
            get { return coordinateSystem; }
        }


        /// <summary>
        /// Gets the <see cref="SupportedDimensionality"/> of the dataset.
        /// </summary>
        public SupportedDimensionality Dimensionality
        {
            get { return dimensionality; }
        }


        /// <summary>
        /// Gets the <see cref="MeasuringUnit"/> used for length measurements in this coordinate system.
        /// </summary>
        [NotNull]
        public UnitDefinition LengthUnit
        {
            // Invoked on each read; the Lazy delegate decides whether the value is computed once
            // or every time.
            get { return lengthUnit.Invoke(); }
        }


        /// <summary>
        /// <c>true</c> if the coordinate system is carthesian, <c>false</c> otherwise
        /// </summary>
        public bool IsCarthesian
        {
            get { return isCarthesian.Invoke(); }
        }
    }
}
