/*
 * A datum definition view model that loads its values from a library DatumDefinition and writes
 * them back to one. InitSimple copies the name, description, status, EPSG code and the shift,
 * rotation and scale values, and records the ellipsoid name as a reference. InitValue does the
 * same, then also reads the source and builds a full EllipsoidDefinition. SaveToAdSrObject copies
 * these values into a new library datum and attaches an ellipsoid: the library's own one when the
 * name is known, otherwise one saved from ReferenceEllipsoid as user-defined. Instances come only
 * from CreateDatumDefinition, because the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Gis.UI.CoordinateSystem.DataAccess;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using adEllipsoidDef = Autodesk.Infrastructure.SpatialReferenceMgd.EllipsoidDefinition;
using adDefBase = Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase;
using adDatumDef = Autodesk.Infrastructure.SpatialReferenceMgd.DatumDefinition;

namespace Autodesk.Gis.UI.CoordinateSystem.ViewModel
{
    internal class DatumDefinition : CoordSysDefinitionBase, IInitDefinition<Infrastructure.SpatialReferenceMgd.DatumDefinition>
	{
        #region Private Fields

        /// <summary>
        /// Null until InitValue loads an ellipsoid or ReferenceEllipsoid is set. SaveToAdSrObject
        /// dereferences it, so a save with no ellipsoid reaches the catch and returns false.
        /// </summary>
        private EllipsoidDefinition referenceEllipsoid;
        /// <summary>
        /// The translation, rotation, scale and to84via values live only in these fields;
        /// InitSimple reads them and SaveToAdSrObject writes them.
        /// </summary>
        private double deltaX;
        private double deltaY;
        private double deltaZ;
        private double rotX;
        private double rotY;
        private double rotZ;
        private double bwscale;
        private Int16 to84via;

        #endregion

        #region Constructor

        private DatumDefinition() : base(DefinitionType.Datum)
        {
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
			// A null from the library is thrown as ArgumentException outside the try, so it
			// reaches the caller instead of becoming a false result.
			adDatumDef adDatum = (adDatumDef)CSDefinitionLibrary.Instance.CreateAdSrObject(DefinitionType.Datum);

			if (adDatum == null)
				throw new System.ArgumentException("adDatum");

			try
			{
				adDatum.Id = this.DefinitionName;
				adDatum.Description = this.Description;

                adDatum.Source = this.Source;

				adDatum.DeltaX = this.deltaX;
				adDatum.DeltaY = this.deltaY;
				adDatum.DeltaZ = this.deltaZ;

				adDatum.RotX = this.rotX;
				adDatum.RotY = this.rotY;
				adDatum.RotZ = this.rotZ;
				adDatum.Scale = this.bwscale;
				adDatum.To84Via = this.to84via;
				adEllipsoidDef referenceEllipsoidDef = null;

				// An ellipsoid whose DefinitionName is not in the library's Ellipsoids is marked
				// UserDefined and saved into a new library object.
				if (!CSDefinitionLibrary.Instance.Ellipsoids.ContainsKey(this.ReferenceEllipsoid.DefinitionName))
				{
					this.ReferenceEllipsoid.Status = StatusType.UserDefined;

					adDefBase ellipsoidDefBase = null;
					// If the ellipsoid cannot be saved, the datum save fails too and adObject is
					// cleared.
					if (!this.ReferenceEllipsoid.SaveToAdSrObject(ref ellipsoidDefBase))
					{
						adObject = null;
						return false;
					}
					referenceEllipsoidDef = (adEllipsoidDef)ellipsoidDefBase;
				}
				else
				{
					// A known ellipsoid is taken from the library rather than rebuilt from this
					// view model's values.
					referenceEllipsoidDef = (adEllipsoidDef)CSDefinitionLibrary.Instance.GetAdSrDefinition(this.ReferenceEllipsoid);
				}

				adDatum.Ellipsoid = referenceEllipsoidDef;
			}
			catch (Exception)
			{
				// Any exception while copying values discards the partly filled datum, leaves
				// adObject null and reports failure.
				adObject = null;
				return false;
			}

			adObject = adDatum;
			return true;
		}

		/// <summary>
		/// Determines whether the specified definition is really equal to the current definition.
		/// </summary>
		/// <param name="definition">The specified definition</param>
		/// <returns>true if the specified definition is really equal to the current definition; otherwise, false.</returns>
		public override bool IsDefinitionReallyEqual(CoordSysDefinitionBase definition)
		{
			DatumDefinition objDatumDefinition = definition as DatumDefinition;
			if (objDatumDefinition == null)
				return false;

			bool isReallyEqual = false;
			string
				myReferenceEllipsoidName = referenceEllipsoid == null ? string.Empty : referenceEllipsoid.DefinitionName,
				dfninRefEllpsdName = objDatumDefinition.ReferenceEllipsoid == null ? string.Empty : objDatumDefinition.ReferenceEllipsoid.DefinitionName
				;
			// Only the reference ellipsoid names are compared, ignoring case under the invariant
			// culture. A missing ellipsoid counts as an empty name, so two datums without one
			// compare equal, and shifts, rotations and scale are not compared.
			if (!string.Equals(myReferenceEllipsoidName, dfninRefEllpsdName, StringComparison.InvariantCultureIgnoreCase))
			{
				return isReallyEqual;
			}

			isReallyEqual = true;

			return isReallyEqual;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the category names for the current definition.
		/// </summary>
		/// <returns>Category names for the current definition.</returns>
		public override string Categories
		{
			// A datum has no categories; reads give an empty string and writes throw
			// NotSupportedException.
			get { return string.Empty; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Gets or sets the unit for the current definition.
		/// </summary>
		public override string Unit
		{
			// A datum has no unit either; reads give an empty string and writes throw
			// NotSupportedException.
			get { return string.Empty;	}
			set	{ throw new NotSupportedException(); }
		}

		/// <summary>
		/// Gets the EPSG definition ID for the current definition.
		/// </summary>
		public override Nullable<Int64> EPSGCode { get; internal set; }

		/// <summary>
		/// Gets or sets the reference ellipsoid the current datum definition.
		/// </summary>
		public EllipsoidDefinition ReferenceEllipsoid
		{
			get { return referenceEllipsoid; }
			set	
			{
				// A null value is ignored and the previous ellipsoid and reference are kept, but
				// the change notification is still raised.
				if (value != null)
				{ 
					referenceEllipsoid = value; 
					// ReferenceDefinitions is cleared first so that it lists exactly one entry,
					// the current ellipsoid.
					ReferenceDefinitions.Clear();
					ReferenceDefinitions.Add(new KeyValuePair<string, DefinitionType>(referenceEllipsoid.DefinitionName, DefinitionType.Ellipsoid));
				}
				this.OnPropertyChanged("ReferenceEllipsoid");
			}
		}

        #endregion

        #region Init Methods

        public void InitSimple(Infrastructure.SpatialReferenceMgd.DatumDefinition adDatum)
		{
			// A null datum throws before any field changes.
			if (adDatum == null)
				throw new ArgumentNullException("datum");

			this.DefinitionName = adDatum.Id;
			this.Description = adDatum.Description;

			if (adDatum.IsProtected)
			{
				// A protected definition in the LEGACY group, compared ignoring case, is
				// OutOfDate, and any other protected one is UpToDate. An unprotected definition is
				// UserDefined.
				if (adDatum.Group.Equals("LEGACY", StringComparison.InvariantCultureIgnoreCase))
					this.Status = StatusType.OutOfDate;
				else
					this.Status = StatusType.UpToDate;
			}
			else
			{
				this.Status = StatusType.UserDefined;
			}

			string definitionName = adDatum.EllipsoidId;
			if (!string.IsNullOrEmpty(definitionName))
			{
				// Only the name is recorded here, appended without clearing; InitValue later
				// resets this list through the ReferenceEllipsoid setter.
				this.ReferenceDefinitions.Add(new KeyValuePair<string, DefinitionType>(definitionName, DefinitionType.Ellipsoid));
			}

			int epsgCode = adDatum.EpsgCode;
			// An EPSG code of 0 means none, and EPSGCode is left unchanged.
			if (epsgCode != 0)
			{
				this.EPSGCode = (long)epsgCode;
			}

			deltaX = adDatum.DeltaX;
			deltaY = adDatum.DeltaY;
			deltaZ = adDatum.DeltaZ;

			rotX = adDatum.RotX;
			rotY = adDatum.RotY;
			rotZ = adDatum.RotZ;
			bwscale = adDatum.Scale;

			to84via = adDatum.To84Via;
		}

		public void InitValue(Infrastructure.SpatialReferenceMgd.DatumDefinition adDatum)
		{
			InitSimple(adDatum);

            // The source is written straight to the field, and a null or empty source becomes the
            // NothingPlaceholder resource text.
            this.source = adDatum.Source;
            if (string.IsNullOrEmpty(this.source))
			{
				this.source = Resources.NothingPlaceholder;
			}

			string definitionName = adDatum.EllipsoidId;
			if (!string.IsNullOrEmpty(definitionName)) 
			{
				// A new ellipsoid is filled from the datum's Ellipsoid, then assigned through the
				// property so that ReferenceDefinitions is reset and the change is announced. With
				// no ellipsoid id, any previous ellipsoid is kept.
				referenceEllipsoid = (EllipsoidDefinition)EllipsoidDefinition.CreateEllipsoidDefinition();
				referenceEllipsoid.InitValue(adDatum.Ellipsoid);
				this.ReferenceEllipsoid = referenceEllipsoid;
			}
		}

		#endregion

		#region Factory Methods

		public static DatumDefinition CreateDatumDefinition()
		{
			return new DatumDefinition();
		}

		#endregion

	}
}
