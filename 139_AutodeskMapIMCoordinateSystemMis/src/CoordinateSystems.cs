#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using OSGeo.MisaLor;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
#endregion

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
	/// <summary>The MisaLorApi specific implementation of ICoordinateSystemsFactory.</summary>
	public class CoordinateSystems : ICoordinateSystems
	{
		#region Fields

		/// <summary>
		/// Filled only by enumeration and then reused. Systems returned by CreateFromCode,
		/// CreateFromWKT or CreateArbitraryXY are never added and are not disposed with this
		/// factory.
		/// </summary>
		private List<ICoordinateSystem> coordinateSystems;

		private bool disposed;

		private MgCoordinateSystem csWGS84;

        /// <summary>
        /// Shared by every CoordinateSystem this factory creates, for their lazy loads. Disposing
        /// the factory disposes it.
        /// </summary>
        private MgCoordinateSystemFactory csFactory;

		#endregion

		#region Constructors
		/// <summary>Initializes a new instance of the <see cref="CoordinateSystems"/> class.</summary>
		public CoordinateSystems()
		{
		}
		#endregion

		#region Properties

		/// <summary>Gets the MisaLor coordinate system factory.</summary>
		/// <value>The MisaLor coordinate system factory.</value>
		internal MgCoordinateSystemFactory MgCoordSysFactory
		{
			get
			{
				// Lazy loading pattern, we only create or import configurations if actually needed
				if (csFactory == null)
				{
					try
					{
						csFactory = new MgCoordinateSystemFactory();
					}
					catch (MgException e)
					{
						throw new CoordinateSystemException("MisaLor exception: " + e.GetExceptionMessage(), e);
					}
				}
				return csFactory;
			}
		}

		/// <summary>The MisaLor coordinate system representing a world system same as that of WGS84 spheroid datum. </summary>
		/// <value>The then MisaLor coordinate system representing a world system.</value>
		internal MgCoordinateSystem MgCoordSysDefault
		{
			get
			{
				if (csWGS84 == null)
				{
					try
					{
						// Built once from fixed WGS 84 geographic text and kept until this factory
						// is disposed.
						csWGS84 = MgCoordSysFactory.Create("GEOGCS [ \"Longitude / Latitude (WGS 84)\", " +
															"DATUM [\"WGS 84\", " +
															"SPHEROID [\"WGS 84\", 6378137, 298.257223563]], " +
															"PRIMEM [ \"Greenwich\", 0.000000 ], " +
															"UNIT [\"Decimal Degree\", 0.01745329251994330]]");
					}
					catch (MgException e)
					{
						throw new CoordinateSystemException("MisaLor exception: " + e.GetExceptionMessage(), e);
					}
				}
				return csWGS84;
			}
		}

		#endregion

		#region Methods
		/// <summary>Creates an ICoordinateSystem for the named coordinate system.</summary>
		/// <param name="code">The name.</param>
		/// <returns>An ICoordinateSystem instance.</returns>
		public ICoordinateSystem CreateFromCode(string code)
		{
			if (string.IsNullOrEmpty(code))
			{
				// An empty code is rejected the same way as null.
				throw new ArgumentNullException("code");
			}
			AssureNonDisposed();
			try
			{
				CoordinateSystem target = new CoordinateSystem(code, null, this);
				// Loading now makes an unknown code surface here as a null result instead of an
				// exception on first property access. Other CoordinateSystemException types still
				// propagate.
				target.LoadMGCoordinateSystem();
				return target;
			}
			catch (CoordinateSystemException e)
			{
				if (e is InvalidCoordinateSystemException)
				{
					return null;
				}
				throw;
			}
		}

		/// <summary>Creates an ICoordinateSystem from a well known text string.</summary>
		/// <param name="wkt">The WKT.</param>
		/// <returns>An ICoordinateSystem instance.</returns>
		public ICoordinateSystem CreateFromWKT(string wkt)
		{
			if (string.IsNullOrEmpty(wkt))
			{
				throw new ArgumentNullException("wkt");
			}
			AssureNonDisposed();
			try
			{
				CoordinateSystem target = new CoordinateSystem(null, wkt, this);
				target.LoadMGCoordinateSystem();
				return target;
			}
			catch (CoordinateSystemException e)
			{
				if (e is InvalidCoordinateSystemException)
				{
					return null;
				}
				throw;
			}
		}

		/// <devdoc>
		/// It is an Map 3D internal behavior in the coordinate system where the code is "XY-M"
		/// if it is not found for a specific unit or, possibly, if a specific unit was not cached or handled accurately.
		/// There is not much we can do about it.
		/// </devdoc>
		/// <summary>Creates an ICoordinateSystem instance of base coordinate system for the given unit.</summary>
		/// <param name="lengthUnit">The length unit.</param>
		/// <returns>An ICoordinateSystem instance. If it is AutoCAD Map 3D, the coordinate system code could be "XY-M", because
		/// AutoCAD Map 3D returns undefined if asked for the coordinate system name of other unit.</returns>
		/// <exception cref="CoordinateSystemException">If occured while creating the arbitrary coordinate system.</exception>
		public ICoordinateSystem CreateArbitraryXY(MeasuringUnit lengthUnit)
		{
			switch (lengthUnit)
			{
				case MeasuringUnit.ClarkeLink:
					// Each result can still be null if the code is missing from the MisaLor
					// dictionary, because CreateFromCode maps that to null.
					return CreateFromCode("XY-BL");
				case MeasuringUnit.Centimeter:
					return CreateFromCode("XY-CM");
				case MeasuringUnit.Decameter:
					return CreateFromCode("XY-DAM");
				case MeasuringUnit.Decimeter:
					return CreateFromCode("XY-DM");
				case MeasuringUnit.Hectometer:
					return CreateFromCode("XY-HM");
				case MeasuringUnit.Foot:
					return CreateFromCode("XY-IFT");
				case MeasuringUnit.Inch:
					return CreateFromCode("XY-IIN");
				case MeasuringUnit.Kilometer:
					return CreateFromCode("XY-KM");
				case MeasuringUnit.Meter:
					return CreateFromCode("XY-M");
				case MeasuringUnit.Mile:
					return CreateFromCode("XY-MI");
				case MeasuringUnit.Millimeter:
					return CreateFromCode("XY-MM");
				case MeasuringUnit.NauticalMile:
					return CreateFromCode("XY-NM");
				case MeasuringUnit.Yard:
					return CreateFromCode("XY-SY");
				case MeasuringUnit.Unknown:
					return null;
				case MeasuringUnit.SurveyYard:
					return CreateFromCode("XY-YD");
			}
			// Reached only for units without an XY code above. A non-length unit throws, and a
			// length unit with no matching code returns null.
			UnitDefinition unitDefinition = UnitDefinitions.UnitDef(lengthUnit);
			if (unitDefinition.UnitType != MeasuringUnitType.Length)
			{
				throw new ArgumentOutOfRangeException("lengthUnit", lengthUnit, "The passsed unit is not a length unit.");
			}
			return null;
		}
		#endregion

		#region IDisposable

		/// <summary>Indicates that this object disposed or not</summary>
		public bool IsDisposed
		{
			get
			{
				return disposed;
			}
		}

		/// <summary>Finalizes this instance. (Called by GC)</summary>
		~CoordinateSystems()
		{
			Dispose(false);
		}

		/// <summary>Disposes this instance. (Called by the user).</summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose this object.
		/// </summary>
		/// <param name="disposing">If passed as <b>true</b>, managed resources will be disposed.</param>
		/// <remarks>The unmanaged resources do not have to be deleted because they are all deleted by garbage collection.</remarks>
		protected virtual void Dispose(bool disposing)
		{
			// Dispose managed object here.
			if (!disposed)
			{
				if (disposing)
				{
					if (coordinateSystems != null)
					{
						// Each system goes through its user Dispose, so a dispose-locked one
						// throws DisposeLockedException here.
						foreach (CoordinateSystem system in coordinateSystems)
						{
							system.Dispose();
						}
						coordinateSystems.Clear();
						coordinateSystems = null;
					}
				}
			}
			if (!disposed)
			{
				if (disposing)
				{
					if(csFactory != null)
					{
						csFactory.Dispose();
						csFactory = null;
					}
				}
			}
			if (!disposed)
			{
				if (disposing)
				{
					if (csWGS84 != null)
					{
						csWGS84.Dispose();
						csWGS84 = null;
					}
				}
			}
			// Set on both the user and the finalizer path, so only the first call does any work.
			disposed = true;
		}

		private void AssureNonDisposed()
		{
			if (disposed)
			{
				throw new ObjectDisposedException(GetHashCode().ToString());
			}
		}
	    #endregion
		
		#region IEnumerable<ICoordinateSystem> Members

		/// <summary>Returns an enumerator that iterates through the underlying array.</summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<ICoordinateSystem> GetEnumerator()
		{
			AssureNonDisposed();
			try
			{
				if (coordinateSystems == null)
				{
					// Double-checked. The list is assigned only after it is fully built, so a
					// thread passing the outer null check never sees a partial list.
					lock (this)
					{
						if (coordinateSystems == null)
						{
							List<ICoordinateSystem> coords = new List<ICoordinateSystem>();
							// Create a MisaLor API Coordinate Factory to access the enumerator
							MgCoordinateSystemFactory csFactory = new MgCoordinateSystemFactory();
							MgCoordinateSystemCatalog csCatalog = null;
							MgCoordinateSystemDictionary csDictionary = null;
							MgCoordinateSystemEnum csEnum = null;
							MgDisposableCollection csList = null;
							try
							{
								// Get a list of the available Coordinate Systems
								csCatalog = csFactory.GetCatalog();
								// Get the coordinate System Dictionary for the current catalog
								csDictionary = csCatalog.GetCoordinateSystemDictionary();
								int csDictionarySize = csDictionary.GetSize();
								// Get an enumerator into the coordinateSystem Dictionary
								csEnum = csDictionary.GetEnum();
								// Retrieve the coordinate system list
								csList = csEnum.Next(csDictionarySize);
								// Iterate over the coordinate System list and wrap each entry
								for (int i = 0; i < csList.GetCount(); i++)
								{
									MgCoordinateSystem target = (MgCoordinateSystem)csList.GetItem(i);
									coords.Add(new CoordinateSystem(target, this));
								}
							}
							finally
							{
								if (csList != null)
								{
									csList.Dispose();
								}
								if (csEnum != null)
								{
									csEnum.Dispose();
								}
								if (csDictionary != null)
								{
									csDictionary.Dispose();
								}
								if (csCatalog != null)
								{
									csCatalog.Dispose();
								}
								if (csFactory != null)
								{
									csFactory.Dispose();
								}
							}
							coordinateSystems = coords;
						}
					}
				}
				// Every enumeration hands out the same cached instances.
				return coordinateSystems.GetEnumerator();
			}
			catch (MgIoException)
			{
				// Handled ahead of the general MgException case, so I/O failures surface as
				// InitializeException.
				throw new InitializeException();
			}
			catch (MgException e)
			{
				throw new CoordinateSystemException("MisaLor exception: " + e.GetExceptionMessage(), e);
			}
		}

		#endregion

		#region IEnumerable Members

		/// <summary>Returns an enumerator that iterates through the underlying array.</summary>
		/// <returns>The enumerator.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		#endregion

	}
}
