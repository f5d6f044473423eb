#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using OSGeo.MisaLor;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.CoordinateSystem.MisaLorApi.Properties;

#endregion

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
	/// <summary>An instance of a MisaLorApi implementation of the ICoordinateSystem interface.</summary>
	internal class CoordinateSystem : ICoordinateSystem
	{
        /// <summary>
        /// Cached result of Unit. It stays null until the first read, and after that the MisaLor
        /// unit code is never consulted again.
        /// </summary>
        private MeasuringUnit? unit;
		
		#region Fields

		private bool disposed;

		/// <summary>
		/// Selects the load path: a null usedWkt means load by codeName, otherwise the system is
		/// built from this text.
		/// </summary>
		private string usedWkt;

		private readonly CoordinateSystems systemsFactory;

		/// <summary>
		/// Created lazily on first need and owned by this instance. Dispose(true) disposes it and
		/// sets it back to null.
		/// </summary>
		private MgCoordinateSystem mgCoordSys;

		/// <summary>
		/// Set while a SafeDispose handed out by AquireDisposeLock is outstanding. While it is set,
		/// the user Dispose throws.
		/// </summary>
		private bool locked;

		private SafeDispose singleDisposer;

		private string codeName;

		private Ellipsoid ellipsoid;

		#endregion

		#region Construction / finalization

		/// <summary>Creates a new ICoordinateSystem instance for either either a code name or WKT.</summary>
		/// <param name="codeName">The code name this ICoordinateSystem should represent.</param>
		/// <param name="wkt">Wkt from which to initialize the ICoordinateSystem.</param>
		/// <param name="systemsFactory">The ICoordinateSystems factory that creates this instance.</param>
		/// <remarks>
		/// <para>Provide wkt and code name, creates ICoordinateSystem from codename while wkt will be used if result of 
		/// conversion using code is invalid.</para>
		/// <para>If one of these arguments is passed as null, the other must be null.</para>
		/// </remarks>
		internal CoordinateSystem([CanBeNull] string codeName, [CanBeNull] string wkt, [NotNull] CoordinateSystems systemsFactory)
		{
			// Only one source is kept. A non-empty codeName wins and any wkt passed with it is not
			// stored. If both are null or empty, this throws.
			this.systemsFactory = systemsFactory ?? throw new ArgumentNullException("systemsFactory");
			if (string.IsNullOrEmpty(this.codeName = codeName))
			{
				if (string.IsNullOrEmpty(usedWkt = wkt))
				{
					throw new ArgumentException("Parameter codeName or wkt must neither be null nor empty");
				}
			}
		}

		/// <summary>Creates an ICoordinateSystem with specified properties.</summary>
		/// <param name="cs">The MgCoordinateSystem to initialize from.</param>
		/// <param name="systemsFactory">The ICoordinateSystems factory that creates this instance.</param>
		[SuppressMessage("Autodesk.AutoCAD.Design", "AV1561:SignatureShouldNotContainTooManyParameters", Justification = "MisaLorApi specific constructor")]
		internal CoordinateSystem([NotNull] MgCoordinateSystem cs, [NotNull] CoordinateSystems systemsFactory)
		{
			// Wraps an already loaded MisaLor system, so no lazy load runs for it and the code is
			// read straight from it.
			mgCoordSys = cs ?? throw new ArgumentNullException("cs");
			this.systemsFactory = systemsFactory ?? throw new ArgumentNullException("systemsFactory");
			codeName = cs.CsCode;
		}

		/// <summary>Finalizes this instance.</summary>
		~CoordinateSystem() { Dispose(false); }

		#endregion

		#region Properties
		/// <summary>Gets the name.</summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				// codeName is null for systems built from WKT, loaded or not, because the WKT load
				// path clears it after loading.
				if (codeName == null)
				{
					LazyLoadMGCoordinateSystem();

					// Constructed from Wkt.
					codeName = mgCoordSys.GetCsCode();
					// But can still miss if the system was created with a Wkt not reference in the dictionary.
					if (string.IsNullOrEmpty(codeName))
					{
						// Systems whose WKT has no dictionary code all share this placeholder, so
						// Equals treats them as equal to each other.
						codeName = Resources.wordUnnamed;
					}
				}
				return codeName;
			}
		}

		/// <summary>Gets the description.</summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				return mgCoordSys.GetDescription();
			}
		}
		

		/// <summary>Gets the WKT.</summary>
		/// <value>The WKT.</value>
		public string WKT
		{
			get
			{
				// For systems built from a code or by enumeration, the text is produced once from
				// the loaded code and then cached.
				if (usedWkt == null)
				{
					LazyLoadWkt();
				}
				return usedWkt;
			}
		}

		/// <summary>Gets the EPSG ID.</summary>
		/// <value>The EPSG ID if the coordinate system has one; otherwise, <b>null</b>.</value>
		public int? EpsgID
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				int code = mgCoordSys.EpsgCode;
				// MisaLor reports 0 when there is no EPSG code, and that maps to null rather than
				// an ID of 0.
				if (code == 0)
				{
					return null;
				}
				return code;
			}
		}

		/// <summary>Gets the Oracle SRID.</summary>
		/// <value>The Oracle SRID if the coordinate system has one; otherwise, <b>null</b>.</value>
		public int? OracleSRID
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				int code = mgCoordSys.SridCode;
				// As with EpsgID, 0 from MisaLor means no SRID and becomes null.
				if (code == 0)
				{
					return null;
				}
				return code;
			}
		}

		/// <summary>Gets the name of the category this coordinate system belongs to.</summary>
		/// <value>The name of the category this coordinate system belongs to.</value>
		public string CategoryName
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				return mgCoordSys.GetCatalog().ToString();
			}
		}

        /// <summary>Gets the offset east.</summary>
		/// <value>The offset east.</value>
		public double OffsetEast
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				return mgCoordSys.GetOffsetX(); 
			}
		}

        /// <summary>Gets the offset north.</summary>
		/// <value>The offset north.</value>
		public double OffsetNorth
		{
			get 
			{
				LazyLoadMGCoordinateSystem();
				return mgCoordSys.GetOffsetY(); 
			}
		}

        /// <summary>Gets the origin latitude.</summary>
		/// <value>The origin latitude.</value>
		public double OriginLatitude
		{
			get 
			{
				LazyLoadMGCoordinateSystem();
				return mgCoordSys.GetOriginLatitude(); 
			}  
		}

        /// <summary>Gets the origin longitude.</summary>
		/// <value>The origin longitude.</value>
		public double OriginLongitude
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				return mgCoordSys.GetOriginLongitude(); 
			}
		}

		/// <summary>Gets the ellipsoid.</summary>
		/// <value>The ellipsoid.</value>
		[CanBeNull]
		public IEllipsoid Ellipsoid
		{
			get
			{
				// Cached after the first successful read. If MisaLor has no ellipsoid definition,
				// the result stays null and is queried again on each access.
				if (ellipsoid == null)
				{
					LazyLoadMGCoordinateSystem();
					MgCoordinateSystemEllipsoid ellipsoidDefinition = mgCoordSys.GetEllipsoidDefinition();
					if (ellipsoidDefinition != null)
					{
						ellipsoid = new Ellipsoid
						{
							Name = ellipsoidDefinition.GetElCode(),
							Description = ellipsoidDefinition.GetDescription(),
							SemiMajorAxis = ellipsoidDefinition.GetEquatorialRadius(),
							SemiMinorAxis = ellipsoidDefinition.GetPolarRadius(),
							FlatteningRatio = ellipsoidDefinition.GetFlatteningRatio(),
							Eccentricity = ellipsoidDefinition.GetEccentricity()
						};
						// The values are already copied into the managed Ellipsoid, so the
						// MisaLor definition can be released at once.
						ellipsoidDefinition.Dispose();
					}
				}
				return ellipsoid;
			}
		}

		/// <summary>Calculates the distance between the specified points.</summary>
		/// <param name="point1">The point1.</param>
		/// <param name="point2">The point2.</param>
		/// <returns>The distance.</returns>
		public double CalculateDistance(Coordinate point1, Coordinate point2)
		{
			LazyLoadMGCoordinateSystem();

			// The planar case is Pythagoras in the system's own units: (0,0) to (3,4) gives 5.
			// Every other case goes to MisaLor's great circle measure, with easting and northing
			// passed as the X and Y arguments.
			return IsCartesian
				? Math.Sqrt(Math.Pow(point1.Easting - point2.Easting, 2) + Math.Pow(point1.Northing - point2.Northing, 2))
				: mgCoordSys.MeasureGreatCircleDistance(point1.Easting, point1.Northing, point2.Easting, point2.Northing);
		}

		/// <summary>Calculates the distance separating the specified points using the geodetic line between the two surface points which is the shortest possible.</summary>
		/// <param name="point1">The point for which the distance is calculated by using the shortest path on the surface.</param>
		/// <param name="point2">The other point on the surface.</param>
		/// <returns>The distance, within the coordinate system's plane, i.e. the 2D distance.</returns>
		public double CalculateDistanceOnGeodeticLine(Coordinate point1, Coordinate point2)
		{
			LazyLoadMGCoordinateSystem();

			// Unlike CalculateDistance, this never takes the planar branch, even for cartesian
			// systems.
			return mgCoordSys.MeasureGreatCircleDistance(point1.Easting, point1.Northing, point2.Easting, point2.Northing);
		}

		/// <summary>The unit this coordinate system is used for.</summary>
		/// <remarks><para>With AutoCAD Map 3D 2008, the unit may be <see cref="MeasuringUnit.Unknown"/>.</para></remarks>
		public MeasuringUnit Unit
		{
			get
			{
				// Resolved only once. Any code that is neither a length unit nor 1001 ends as
				// MeasuringUnit.Unknown, so Unknown is a valid cached answer.
				if (!unit.HasValue)
				{
					LazyLoadMGCoordinateSystem();
					int csUnitCode = mgCoordSys.GetUnitCode();
					MisaLorUnitCodeConverter unitCodeConverter = new MisaLorUnitCodeConverter();

					MeasuringUnitType unitType = unitCodeConverter.GetUnitCodeType(csUnitCode);
					switch (unitType)
					{
						case MeasuringUnitType.Length:
							unit = unitCodeConverter.ConvertFromLinearLengthUnitCode(csUnitCode);
							break;
						case MeasuringUnitType.Angle:
							if (csUnitCode == 1001)
							{
								// Currently (MisaLor API 16.1.0.0 until later - at least 20.0) it seems the decimal degree is the only
								// unit code that is at all compatible with the AutoCAD unit codes.
								unit = MeasuringUnit.DegreeCounterClockwise;
							}
							else
							{
								// No other angular codes have a corresponding AutoCAD unit.
								unit = MeasuringUnit.Unknown;
							}
							break;
						case MeasuringUnitType.Unknown:
							// Never occurs with MisaLor info (as of 20.0) as there is not any unknown unit.
							unit = MeasuringUnit.Unknown;
							break;
						default:
							unit = MeasuringUnit.Unknown;
							break;
					}
				}
				return unit.Value;
			}
		}
		#endregion

		#region Locking pattern implementation

		/// <summary>Gets a value indicating whether this coordinate system is cartesian.</summary>
		public bool IsCartesian
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				// Any type value other than 2 counts as cartesian, which sends CalculateDistance
				// down the planar branch.
				return mgCoordSys.Type != 2;
			}
		}

		/// <summary>Gets a value indicating whether this coordinate system is in the dictionary's legacy group.</summary>
		public bool IsLegacy
		{
			get
			{
				LazyLoadMGCoordinateSystem();
				return string.Equals(mgCoordSys.GetGroup(), "LEGACY", StringComparison.InvariantCultureIgnoreCase);
			}
		}

		/// <summary> Dispose this coordinate system, called by user.</summary>
		public void Dispose()
		{
			// Dispose user starts
			InternalSafeDispose(false);
		}

		private void InternalSafeDispose(bool fromInternal)
		{
			// If we are locked, and we are not called from a "true" dispose we need to throw an exception because someone
			// is trying to dispose of user's ICoordinateSystem instance.
			if (locked && !fromInternal)
			{
				// Only the SafeDispose callback passes fromInternal as true. So while locked, a
				// user Dispose always throws and leaves the object intact.
				throw new DisposeLockedException();
			}

			// If we have not disposed at this point, dispose. It may happen multiple times that it is called by the client and we do not block in such cases.
			if (!disposed)
			{
				// Repeated user calls are allowed and skip the work after the first.
				Dispose(true);
			}
			// When we came to here we are free from lock
			locked = false;
			GC.SuppressFinalize(this);
		}

		/// <summary> Dispose actual MisaLorAPI object.</summary>
		/// <param name="disposing">Indicates whether it is from finalize function or user's Dispose</param>
		protected virtual void Dispose(bool disposing)
		{
			// Dispose managed object here.
			if (!disposed)
			{
				// On the finalizer path the MisaLor object is left alone, since it may already
				// have been finalized itself.
				if (disposing)
				{
					// If this instance has acquired a sub-type we must dispose that to free up resources.
					// Unless we are (currently - the coordinate system creation loses ownership) being inherited this will be null.
					if (mgCoordSys != null)
					{
						mgCoordSys.Dispose();
						mgCoordSys = null;
					}
				}
				disposed = true;
			}
		}

		/// <summary>Is the coordinate system disposed or not</summary>
		public bool IsDisposed
		{
			get { return disposed; }
		}

		/// <summary>Gets a value indicating whether this instance is in the disposal locked state.</summary>
		/// <value><b>true</b> if this instance is in the disposal locked state; otherwise, <b>false</b>.</value>
		public bool IsDisposeLocked
		{
			get { return locked; }
		}

		/// <summary>Obtains the dispose lock on the object and returns a type that can dispose of its label lock.</summary>
		/// <returns>The single disposer.</returns>
		/// <exception cref="DisposeLockedException">If the object is already dispose locked.</exception>
		/// <remarks>The only way to free up the object for disposal is to call <see cref="SafeDispose.Dispose">SafeDispose.Dispose</see> on the result of this
		/// function.</remarks>
		public SafeDispose AquireDisposeLock()
		{
			SafeDispose ret = null;

			// It is easier to check through this routine if we know before hand we are already dispose locked.
			// However, we don't really lock anything but only prevent further property set/get as well as dispose. The reason for
			// this approach is that the Map API may change properties of this instances internally - which otherwise would throw 
			// an exception..
			if (locked)
			{
				// Fast check before taking the monitor. It is repeated inside because another
				// thread may lock between the two checks.
				throw new DisposeLockedException();
			}

			// We need to dispose lock the class here. Although it is a bit overkill, the note on locking sections suggests that
			// one should do exactly what is done below.
			bool lockTaken = false;
			try
			{
				// The ref overload sets lockTaken only once the monitor is held, so the finally
				// exits only a monitor this call actually entered.
				Monitor.Enter(this, ref lockTaken);
				// Check again for single dispose locked
				if (locked)
				{
					throw new DisposeLockedException();
				}

				// Lock the single dispose
				locked = true;
				// Create the single dispose type to return
				singleDisposer = (ret != null) ? ret : new SafeDispose(() => InternalSafeDispose(true));
				ret = singleDisposer;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
			// Return
			return ret;
		}

		/// <summary>Determines whether the specified <see cref="ICoordinateSystem"/> is equal to this instance.</summary>
		/// <param name="obj">The <c>Object</c> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified coordinateSystems parameter is equal to this instance.</returns>
	    public override bool Equals(object obj)
		{
			CoordinateSystem cs = obj as CoordinateSystem;
			if (ReferenceEquals(null, cs))
			{
				return false;
			}
			// Equality and hash both go through Name, which may load the MisaLor system and so
			// can throw InvalidCoordinateSystemException.
			return CodeEqualityComparer.Instance.Equals(Name, cs.Name);
		}

        /// <summary>Gets the hash code for this instance, derived from the name.</summary>
        /// <returns>The hash.</returns>
		public override int GetHashCode()
		{
			return CodeEqualityComparer.Instance.GetHashCode(Name);
		}
		#endregion

		/// <summary>Gets the underlying MgCoordinateSystem object.</summary>
		/// <value>The underlying MgCoordinateSystem object.</value>
		internal MgCoordinateSystem MgCoordSys
		{
			get { return mgCoordSys; }
		}

		#region Clone

		/// <summary>Creates a copy of this system.</summary>
		/// <returns>An ICoordinateSystem copy of this instance.</returns>
		public object Clone()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(GetHashCode().ToString());
			}
			if (systemsFactory.IsDisposed)
			{
				// Changed exception type as this is what is commonly used when cloning an object disposed by another object and so more
				// appropriate
				throw new ObjectDisposedException(systemsFactory.GetHashCode().ToString(), "This ICoordinateSystem instance's factory has already been disposed.");
			}
			// The copy is rebuilt from WKT. It shares neither the MisaLor object nor the dispose
			// lock with this instance, and it is null if the factory rejects the text.
			return systemsFactory.CreateFromWKT(WKT);
		}
		#endregion

		/// <summary>An exposure of the lazy load routine from outside the class.</summary>
		internal void LoadMGCoordinateSystem()
		{
			LazyLoadMGCoordinateSystem();
		}

		/// <summary>Gets the MisaLor coordinate system, if it has not been loaded it will be loaded by codename or wkt</summary>
		/// <remarks><para>Updated complete with handling for Mentor/FdoRfp_TSOids/v1_0_1_1/e2_ArbitraryCoordinateSystemDefinition.in
		/// Refactored changed wkt to strong usedWkt.</para></remarks>
		private void LazyLoadMGCoordinateSystem()
		{
			// Get out of here early if by chance allready loaded MG coordinate system
			if (mgCoordSys == null)
			{
				//The MgCoordinateSystemFactory class is fairly limited in what it can do.
				//The MgCoordinateSystemCatalog class contains the MgCoordinateSystemDictionary object (a list of known coordinate systems).
				//It also allows access to convert coordinate systems between the codified and WKT base and also detach system keys.
				//It has a GetCoordinateSystemDictionary method.
				//You don't actually create a MgCoordinateSystem object.
				//It is either returned by MgCoordinateSystemFactory.Create or
				//MgCoordinateSystemCatalog.GetCoordinateSystemDictionary("CSY0123").
				MgCoordinateSystemCatalog csFactory = systemsFactory.MgCoordSysFactory.GetCatalog();
				// The catalog, dictionary and converter are fetched for each load and released in
				// the finally block. Only the resulting MgCoordinateSystem is kept.
				MgCoordinateSystemDictionary sysDictionary = null;
				MgCoordinateSystemFormatConverter converter = null;
				try
				{
					// A small recap of what we are pursueing here.
					// By default the constructor takes an existing code name and stores it for later. No object has been actually created.
					// By default is also stores a usedWkt directly from its encapsulated wkt value. No object has been actually created.
					// With the constructor usedWkt == null indicates that the first code path should be used for object creation creating from the 
					// encapsulated codeName (which will also store a duplicate wkt for later acessor.)
					// However, without the constructor singling a way that the wkt value should be used the constructor sets the encapsulated wkt,
					// and the code path taken is the second, creating from that object so long as codeName is provided or the third where
					// there is no codeName
					if (usedWkt == null)
					{
						// Here we start with the case of usedWkt = null, meaning the object is created from an existing code name in dictionary.
						// Use code name
						sysDictionary = csFactory.GetCoordinateSystemDictionary();
						// An unknown code ends as InvalidCoordinateSystemException, which
						// CreateFromCode turns into a null result.
						mgCoordSys = sysDictionary.GetCoordinateSystem(codeName);
						if(mgCoordSys == null)
						{
							throw new InvalidCoordinateSystemException(string.Format("Can not find coordinate system for code {0}.", codeName));
						}
					}
					else
					{
						// In this case we have an object created from a wkt.
						string converted = null;
						try
						{
							converter = csFactory.GetFormatConverter();
							// An empty result means the text has no dictionary entry. That case
							// falls back to building the system directly from the text.
							converted = converter.WktToCode(-1, usedWkt, 0);
							
							// The above converted the wkt to an equivalent name, we expect here two outcomes, failure to convert due to an invalid coordinate system
							// or an empty string if the name is simply not in the dictionary. We need to deviate this handling to catch an exception when initializing the new
							// coordinate system.
							if (!string.IsNullOrEmpty(converted))
							{
								// At this point we found out we can convert to wkt to a dictionary according to the dictionary.
								// Use equivalent
								sysDictionary = csFactory.GetCoordinateSystemDictionary();
								mgCoordSys = sysDictionary.GetCoordinateSystem(converted);
								if (MgCoordSys == null)
								{
									throw new InvalidCoordinateSystemException(string.Format("Coordinate system for code is invalid {0}.", converted));
								}
							}
							else
							{
								// In this case the wkt was found as a previous alternative - slower - way which will throw an exception for invalid input, but is needed to 
								// get code names compatible with the wkt - which should never raise an exception in the code above.
								//Create coord sys
								mgCoordSys = systemsFactory.MgCoordSysFactory.Create(usedWkt);
								// Since we did take possible an an InvalidCoordinateSystemException, the only reason to be null is to sastisfy LH warning
								// and a very desperate attempt to avoid null reference exception.
								if (mgCoordSys == null)
								{
									throw new InvalidCoordinateSystemException(string.Format("Coordinate system created from well known text is invalid '{0}'.", converted));
								}
							}
						}
						catch (MgCoordinateSystemInitializationFailedException e)
						{
							throw new InvalidCoordinateSystemException(string.Format("Coordinate system created from well known text is invalid '{0}'.", converted), e);
						}
						// Since this instance enhsures that the object is created form the right origin - either codename or wkt - enhuse that either the code
						// name is cleared and usedWkt is not.
						codeName = null;
					}
				}
				catch (MgCoordinateSystemLoadFailedException)
				{
					// MisaLor load, conversion and validity failures become
					// InvalidCoordinateSystemException, so factory calls return null for them. Any
					// other MgException becomes the base CoordinateSystemException and propagates,
					// so that catch must stay after its subtypes.
					throw new InvalidCoordinateSystemException();
				}
				catch (MgCoordinateSystemConversionFailedException ex)
				{
					throw new InvalidCoordinateSystemException("MisaLor Coordinate system created is failed. Invalid conversion code to well known text. " + ex.Message, ex);
				}
				catch (MgInvalidCoordinateSystemException e)
				{
					throw new InvalidCoordinateSystemException("Coordinate system created is invalid. " + e.Message, e);
				}
				catch (MgException mgEx)
				{
					// Catches and encapsulates any exception that is not handled by the above individual catches and the MisaLor API functions
					//will almost certainly throw a MgApplicationException.
					throw new CoordinateSystemException("MisaLor exception: " + mgEx.GetExceptionMessage(), mgEx);
				}
				finally
				{
					if(!ReferenceEquals(null, converter))
					{
						converter.Dispose();
					}
					if (!ReferenceEquals(null, sysDictionary))
					{
						sysDictionary.Dispose();
					}
					csFactory.Dispose();
				}
			}
		}

		/// <summary>Lazy loads the WKT according to the underlying MisaLor coordinate system if needed.</summary>
		/// <remarks><para>Changed wkt member to usedWkt prefix.</para></remarks>
		private void LazyLoadWkt()
		{
			if (usedWkt == null)
			{
				MgCoordinateSystemCatalog csFactory = systemsFactory.MgCoordSysFactory.GetCatalog();
				MgCoordinateSystemFormatConverter converter = null;
				try
				{
					// The system must be loaded before conversion because the text is generated
					// from its code.
					LazyLoadMGCoordinateSystem();
					converter = csFactory.GetFormatConverter();
					// This below code changed 08/03/08, because the wkt earlier was provided with the syntax VERTCS[ ]
					// ie without bannerquotes the VERTCS enum label, but only had quites around its block values, the below
					// code now returns the declarations using qoutes around the enum labels which better conforms to
					// OpenGIS standards.
					// Maps using the old styles still work as MisaLor is very tollerant to syntax deviations
					usedWkt = converter.CodeToWkt(0, MgCoordSys.CsCode, 0);
					if (string.IsNullOrEmpty(usedWkt))
					{
						throw new InvalidCoordinateSystemException(string.Format("Can not find WKT for code {0}.", MgCoordSys.CsCode));
					}

				}
				catch (MgCoordinateSystemLoadFailedException)
				{
					throw new InvalidCoordinateSystemException();
				}
				catch (MgCoordinateSystemConversionFailedException ex)
				{
					throw new InvalidCoordinateSystemException("MisaLor Coordinate system created is failed. Invalid conversion code to well known text. " + ex.Message, ex);
				}
				catch (MgInvalidCoordinateSystemException e)
				{
					throw new InvalidCoordinateSystemException("Coordinate system created is invalid. " + e.Message, e);
				}
				catch (MgException e)
				{
					// Catches and encapsulates any exception that is not handled by the above individual catches and the MisaLor API functions
					// will almost certainly throw a MgApplicationException.
					throw new CoordinateSystemException("MisaLor exception: " + e.GetExceptionMessage(), e);
				}
				finally
				{
					if (!ReferenceEquals(null, converter))
					{
						converter.Dispose();
					}
					csFactory.Dispose();
				}
			}
		}
	}
}
