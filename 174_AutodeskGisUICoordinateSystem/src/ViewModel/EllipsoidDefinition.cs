using System;
using System.ComponentModel;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using adEllipsoidDef = Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition;
using adDefBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    /// <summary>
    /// View model for an ellipsoid. It holds both radii plus the flattening and eccentricity
    /// values, which can be derived from one another.
    /// </summary>
    internal class EllipsoidDefinition : CoordSysDefinitionBase, IInitDefinition<Infrastructure.SpatialReferenceMgd.EllipsoidDefinition>
	{
		#region Private Fields

		private double equatorialRadius;
		private double polarRadius;

		private double inverseFlattening;
		private double eccentricitySquared;

		private adEllipsoidDef ellipsoid;

		#endregion 

		#region Constructor

		private EllipsoidDefinition() : base(DefinitionType.Ellipsoid)
		{
			ellipsoid = adEllipsoidDef.CreateInstance();
		}

		#endregion
               
        #region CoordSysDefinitionBase Members

        /// <summary>
        /// Saves the current definition into corresponding Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase object.
        /// </summary>
        /// <param name="adObject">corresponding Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase object.</param>
        /// <returns>returns boolean result to indicate whether save operation is successful.</returns>
        public override bool SaveToAdSrObject(ref adDefBase adObject)
		{
			adEllipsoidDef adEllipsoid = (adEllipsoidDef)CSDefinitionLibrary.Instance.CreateAdSrObject(DefinitionType.Ellipsoid);

			try
			{
				adEllipsoid.Id = this.DefinitionName;
				adEllipsoid.Description = this.Description;

				// Only the two radii are saved; flattening and eccentricity are not written.
				adEllipsoid.EquatorialRadius = this.EquatorialRadius;
				adEllipsoid.PolarRadius = this.PolarRadius;
			}
			catch (Exception)
			{
				adObject = null;
				return false;
			}

			adObject = adEllipsoid;
			return true;
		}

        /// <summary>
        /// Determines whether the specified definition is really equal to the current definition.
        /// </summary>
        /// <param name="definition">The specified definition</param>
        /// <returns>true if the specified definition is really equal to the current definition; otherwise, false.</returns>
        public override bool IsDefinitionReallyEqual(CoordSysDefinitionBase definition)
		{
			EllipsoidDefinition objEllipsoidDefinition = definition as EllipsoidDefinition;

			// Exact floating-point equality on both radii, so values that differ by rounding
			// compare as unequal. The name is ignored.
			if (objEllipsoidDefinition == null)
				return false;
			else
				return objEllipsoidDefinition.PolarRadius == this.PolarRadius &&
						objEllipsoidDefinition.EquatorialRadius == this.equatorialRadius;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the category names for the current definition.
		/// </summary>
		/// <returns>Category names for the current definition.</returns>
		public override string Categories
		{
			get { return string.Empty; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Gets or sets the unit for the current definition.
		/// </summary>
		public override string Unit
		{
			get { return string.Empty; }
			set	{ throw new NotSupportedException(); }
		}

		/// <summary>
		/// Gets the EPSG definition ID for the current definition.
		/// </summary>
		public override Nullable<Int64> EPSGCode { get; internal set; }
		           
        /// <summary>
        /// Gets or sets the equatorial radius (semi-major axis) of the current ellipsoid
        /// </summary>
        public double EquatorialRadius
		{
			get { return equatorialRadius; }
			set 
			{
				equatorialRadius = value;
				this.OnPropertyChanged("EquatorialRadius");
			}
		}

		/// <summary>
		/// Gets or sets the polar radius (semi-minor axis) of the current ellipsoid
		/// </summary>
		public double PolarRadius
		{
			get { return polarRadius; }
			set
			{
				polarRadius = value;
				this.OnPropertyChanged("PolarRadius");
			}
		}

		/// <summary>
		/// Gets or sets the flattening ratio of the current ellipsoid
		/// </summary>
		public double InverseFlattening
		{
			get { return inverseFlattening; }
			set
			{
				inverseFlattening = value;
				this.OnPropertyChanged("InverseFlattening");
			}
		}

		/// <summary>
		/// Gets or sets the eccentricity squared of the current ellipsoid
		/// </summary>
		public double EccentricitySquared
		{
			get { return eccentricitySquared; }
			set
			{
				eccentricitySquared = value;
				this.OnPropertyChanged("EccentricitySquared");
			}
		}
                
		#endregion

		#region Init Methods

		/// <summary>
		/// Sets the value of the current EllipsoidDefinition.
		/// </summary>
		/// <param name="adEllipsoid">The ellipsoid definition to read the values from.</param>
		public void InitSimple(adEllipsoidDef adEllipsoid)
		{
			if (adEllipsoid == null)
				throw new ArgumentNullException("ellipsoid");

			this.DefinitionName = adEllipsoid.Id;
			this.Description = adEllipsoid.Description;

			if (adEllipsoid.IsProtected)
			{
				if (adEllipsoid.Group.Equals("LEGACY", StringComparison.InvariantCultureIgnoreCase))
					this.Status = StatusType.OutOfDate;
				else
					this.Status = StatusType.UpToDate;
			}
			else
			{
				this.Status = StatusType.UserDefined;
			}

			int epsgCode = adEllipsoid.EpsgCode;
			if (epsgCode != 0)
				this.EPSGCode = (long)epsgCode;
		}

		public void InitValue(adEllipsoidDef adEllipsoid)
		{
			InitSimple(adEllipsoid);

			// The fields are written directly here, so no PropertyChanged is raised for these
			// values.
			this.definitionName = adEllipsoid.Id;
			this.description = adEllipsoid.Description;
			this.equatorialRadius = adEllipsoid.EquatorialRadius;
			this.polarRadius = adEllipsoid.PolarRadius;
			// The library's flattening ratio is stored in inverseFlattening; every calculation
			// below uses it as f itself, not 1/f.
			this.inverseFlattening = adEllipsoid.FlatteningRatio;
			this.eccentricitySquared = adEllipsoid.Eccentricity;
		}
               
        #endregion

        #region Conversion Methods

        /// <summary>
        /// Computes eccentricity from polar and equatorial radius.
        /// </summary>
        /// <returns>Calculated eccentricity</returns>
        public double EccentricityFromRadius()
		{
			double eccentricity = default(double);

			try
			{
				double flatteningRatio = FlatteningRatio(equatorialRadius, polarRadius);

				// The eccentricity is only computed for flattening between 0 and 0.004; anything
				// outside that range returns 0. Example: a = 6378137, b = 6356752.3 gives f ≈
				// 0.00335 and e ≈ 0.0818.
				if ( flatteningRatio >= 0.0d && flatteningRatio <= 0.004)
				{
					eccentricity = Eccentricity( flatteningRatio );
				}
			}
			catch (Exception)
			{

			}

			return eccentricity;
		}

		/// <summary>
		/// Computes flattening ratio from polar and equatorial radius.
		/// </summary>
		/// <returns>Calculated flattening ratio</returns>
		public double InverseFromRadius()
		{
			double flatteningRatio = default(double);

			try
			{
				// An equatorial radius of 0 gives infinity or NaN instead of an exception, so the
				// catch does not guard against it.
				flatteningRatio = FlatteningRatio(equatorialRadius, polarRadius);
			}
			catch (Exception)
			{

			}

			return flatteningRatio;
		}

		/// <summary>
		/// Computes polar radius from equatorial radius and flattening ratio.
		/// </summary>
		/// <returns>Calculated polar radius</returns>
		public double PolarRadiusFromEquatorialRadiusFlatteningRatio()
		{
			double polarRadius = 0;
			try
			{
				// Values of f outside 0 to 1 give 0. Example: a = 6378137 and f = 0.00335 give b ≈
				// 6356770.
				if (inverseFlattening >= 0.0d && inverseFlattening <= 1.0d)
				{
					polarRadius = equatorialRadius * (1 - inverseFlattening);
				}
			}
			catch (Exception)
			{

			}

			return polarRadius;
		}

		/// <summary>
		/// Computes flattening ratio from eccentricity
		/// </summary>
		/// <returns>Calculated flattening ratio</returns>
		public double EccentricityToFlatteningRatio()
		{
			double flatteningRatio = 0;
			try
			{
				// Values outside 0 to 1 give 0. The stored value is passed on as e, and the result
				// is f = 1 − sqrt(1 − e²).
				if (eccentricitySquared >= 0.0d && eccentricitySquared <= 1.0d)
				{
					flatteningRatio = FlatteningRatio(eccentricitySquared);
				}
			}
			catch (Exception)
			{

			}
			return flatteningRatio;
		}

		/// <summary>
		/// Computes flattening ratio from equatorial and polar radius
		/// </summary>
		/// <param name="equatorial"></param>
		/// <param name="polar"></param>
		/// <returns>Calculated flattening ratio</returns>
		private static double FlatteningRatio(double equatorial, double polar)
		{
			// f = 1 − b/a. Example: a = 6378137 and b = 6356752.3 give f ≈ 0.0033528.
			return 1 - (polar / equatorial);
		}

		private static double FlatteningRatio(double eccentricity)
		{
			return 1.0d - System.Math.Sqrt(1 - (eccentricity * eccentricity));
		}

		private static double Eccentricity(double flat)
		{
			// e = sqrt(2f − f²). Example: f = 0.0033528 gives e ≈ 0.08182.
			return System.Math.Sqrt(2.0d * flat - (flat * flat));
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Creates the EllipsoidDefinition instance.
		/// </summary>
		/// <returns>Created EllipsoidDefinition object</returns>
		public static EllipsoidDefinition CreateEllipsoidDefinition()
		{
			return new EllipsoidDefinition();
		}
		#endregion
	}
}
