#region Namespaces

using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

#endregion

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
	/// <summary>
	/// Binds this item type to the EL_CS_CONDUCTOR feature class; both IsValidFeature and
	/// IsValidFeatureClass compare against FEATURE_CLASS_NAME, so the attribute value and that
	/// constant must stay the same.
	/// </summary>
	[FeatureItem( FEATURE_CLASS_NAME )]
	public class CrossSectionConductor : PointFeatureItem, ICrossSectionSubitem
	{
		/// <summary>
		/// Used for the feature class lookup and for validation; the comparison is
		/// case-insensitive, so a differently cased class name still matches.
		/// </summary>
		public const string FEATURE_CLASS_NAME = "EL_CS_CONDUCTOR";
		public const string ATTRIBUTE_FID_CS_ORIGIN = "FID_CS_ORIGIN";
		public const string ATTRIBUTE_FID_DUCT_CONDUCTOR = "FID_DUCT_CONDUCTOR";
		public const string ATTRIBUTE_FID_POLE_CONDUCTOR = "FID_POLE_CONDUCTOR";
		public const string ATTRIBUTE_QUALITY = "QUALITY";
		public const string ATTRIBUTE_FID_SEGMENT_CONDUCTOR = "FID_SEGMENT_CONDUCTOR";
		public const string ATTRIBUTE_FID_SNAPPOINT = "FID_SNAPPOINT";
		public const string ATTRIBUTE_FID_TOWER_CONDUCTOR = "FID_TOWER_CONDUCTOR";
		/// <summary>
		/// Debug output is only built when debug logging is enabled, so formatting costs nothing in
		/// normal runs.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger( typeof( CrossSectionConductor ) );

		/// <summary>
		/// Created lazily by FeatureItemFetcher on first access and reused afterwards, so it stays
		/// tied to the connection of that first call.
		/// </summary>
		private IFeatureItemFetcher featureItemFetcher;

		/// <summary>
		/// Gets the conductor
		/// </summary>
		/// <returns>Conductor object of the cross section conductor</returns>
		[CanBeNull]
		public IConductor GetConductor()
		{
			// Checks the links in a fixed order: segment, duct, pole, tower. The first link that
			// has a value decides the result, even when later links are also set.
			if (SegmentConductorFID.HasValue)
			{
				DBTable segmentConductorTable = new DBTable(Connection, "EL_SEGMENT_CONDUCTOR");
				// Reads only FID_CONDUCTOR from the linked row. The loop body returns on the first
				// record, so it acts as "take the first match or fall through".
				foreach (var segmentConductor in segmentConductorTable.GetRecords("FID", new long[] { SegmentConductorFID.Value }, new String[] { "FID_CONDUCTOR" }))
				{
					// A null FID_CONDUCTOR becomes 0 through the default argument, and that 0 is
					// passed to Conductor.Get as an id.
					return API.Conductor.Get(Connection, segmentConductor.GetInt64(0, 0));
				}
				// The link is set but no row carries that FID. This returns null and does not fall
				// back to the duct, pole or tower link.
				return null;
			}
			if (DuctConductorFID.HasValue)
			{
				DBTable ductConductorTable = new DBTable(Connection, "EL_DUCT_CONDUCTOR");
				foreach (var ductConductor in ductConductorTable.GetRecords("FID", new long[] { DuctConductorFID.Value }, new String[] { "FID_CONDUCTOR" }))
				{
					return API.Conductor.Get(Connection, ductConductor.GetInt64(0, 0));
				}
				return null;
			}
			if (PoleConductorFID.HasValue)
			{
				DBTable poleConductorTable = new DBTable(Connection, "EL_POLE_CONDUCTOR");
				foreach (var poleConductor in poleConductorTable.GetRecords("FID", new long[] { PoleConductorFID.Value }, new String[] { "FID_CONDUCTOR" }))
				{
					return API.Conductor.Get(Connection, poleConductor.GetInt64(0, 0));
				}
				return null;
			}
			if (TowerConductorFID.HasValue)
			{
				DBTable towerConductorTable = new DBTable(Connection, "EL_TOWER_CONDUCTOR");
				foreach (var towerConductor in towerConductorTable.GetRecords("FID", new long[] { TowerConductorFID.Value }, new String[] { "FID_CONDUCTOR" }))
				{
					return API.Conductor.Get(Connection, towerConductor.GetInt64(0, 0));
				}
				return null;
			}

			// No link of any kind is set.
			return null;
		}

		/// <summary>
		/// Gets the CrossSectionConductor (if any) based on the feature.
		/// </summary>
		/// <param name="feature">Any feature. If it is not a valid CrossSectionConductor a null reference is returned.</param>
		/// <returns>CrossSectionConductor</returns>
		public static CrossSectionConductor Get( Autodesk.Map.IM.Data.Feature feature )
		{
			// Returns null instead of throwing when the feature is null or belongs to another
			// class.
			return IsValidFeature( feature ) ? new CrossSectionConductor( feature ) : null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CrossSectionConductor"/> class.
		/// Make sure to provide a valid feature. This should be checked with IsValidFeature(...).
		/// </summary>
		/// <param name="feature">Any feature. It will be used for query results.</param>
		public CrossSectionConductor( [NotNull] Autodesk.Map.IM.Data.Feature feature )
			: base( feature )
		{ }

		/// <summary>
		/// Gets the feature item fetcher for the active connection.
		/// </summary>
		[NotNull]
		public IFeatureItemFetcher FeatureItemFetcher
		{
			get
			{
				// Not locked, so concurrent first calls may each fetch an instance; the last
				// assignment wins.
				if ( this.featureItemFetcher == null ) {
					this.featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance( Connection, "ElectricFeatureFetcher", true );
				}
				return this.featureItemFetcher;
			}
		}

		//--AttributeStart--

		/// <summary>
		/// Gets or sets the value of the Primary CrossSection.
        /// Original Name: FID_CS_ORIGIN
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "FID_CS_ORIGIN" )]
		public Nullable<Int64> CrossSectionFID
		{
			get
			{
				// Every nullable attribute wrapper below follows the same mapping: a database null
				// reads as null, and assigning null writes a database null.
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the DuctConductor.
        /// Original Name: FID_DUCT_CONDUCTOR
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "FID_DUCT_CONDUCTOR" )]
		public Nullable<Int64> DuctConductorFID
		{
			get
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT_CONDUCTOR);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT_CONDUCTOR);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the PoleConductor.
        /// Original Name: FID_POLE_CONDUCTOR
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "FID_POLE_CONDUCTOR" )]
		public Nullable<Int64> PoleConductorFID
		{
			get
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_POLE_CONDUCTOR);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_POLE_CONDUCTOR);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the Quality of the CrossSectionConductor.
        /// Original Name: QUALITY
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "QUALITY" )]
		public Nullable<Int64> Quality
		{
			get
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_QUALITY);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the SegmentConductor.
        /// Original Name: FID_SEGMENT_CONDUCTOR
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "FID_SEGMENT_CONDUCTOR" )]
		public Nullable<Int64> SegmentConductorFID
		{
			get
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT_CONDUCTOR);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT_CONDUCTOR);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the Snappoint.
        /// Original Name: FID_SNAPPOINT
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "FID_SNAPPOINT" )]
		public Nullable<Int64> SnappointFID
		{
			get
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_SNAPPOINT);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_SNAPPOINT);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the TowerConductor.
        /// Original Name: FID_TOWER_CONDUCTOR
		/// </summary>
        [AttributeValidationRule("EL_CS_CONDUCTOR", "FID_TOWER_CONDUCTOR" )]
		public Nullable<Int64> TowerConductorFID
		{
			get
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_TOWER_CONDUCTOR);
				if (a.IsDBNull) return null;
				return a.ValueLong;
			}
			set
			{
				var a = Feature.Attributes.Get(ATTRIBUTE_FID_TOWER_CONDUCTOR);
				if (value.HasValue )
				{
					a.Value = value.Value;
				}
				else
				{
					a.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets the value of the Primary CrossSection.
        /// Original Name: FID_CS_ORIGIN
		/// </summary>
		[CanBeNull]
		public CrossSection GetCrossSection()
		{
			// Returns null without touching the database when the link is unset; otherwise
			// CrossSection.Get decides what a missing row yields.
			if (!CrossSectionFID.HasValue) return null;
			return Autodesk.Map.IM.Modules.Electric.Common.API.CrossSection.Get(Connection, CrossSectionFID.Value);
		}

		/// <summary>
		/// Gets the value of the DuctConductor.
        /// Original Name: FID_DUCT_CONDUCTOR
		/// </summary>
		[CanBeNull]
		public DuctConductor GetDuctConductor()
		{
			if (!DuctConductorFID.HasValue) return null;
			return Autodesk.Map.IM.Modules.Electric.Common.API.DuctConductor.Get(Connection, DuctConductorFID.Value);
		}

		/// <summary>
		/// Gets the value of the PoleConductor.
        /// Original Name: FID_POLE_CONDUCTOR
		/// </summary>
		[CanBeNull]
		public PoleConductor GetPoleConductor()
		{
			if (!PoleConductorFID.HasValue) return null;
			return Autodesk.Map.IM.Modules.Electric.Common.API.PoleConductor.Get(Connection, PoleConductorFID.Value);
		}

		/// <summary>
		/// Gets the value of the SegmentConductor.
        /// Original Name: FID_SEGMENT_CONDUCTOR
		/// </summary>
		[CanBeNull]
		public SegmentConductor GetSegmentConductor()
		{
			if (!SegmentConductorFID.HasValue) return null;
			return Autodesk.Map.IM.Modules.Electric.Common.API.SegmentConductor.Get(Connection, SegmentConductorFID.Value);
		}

		/// <summary>
		/// Gets the value of the Snappoint.
        /// Original Name: FID_SNAPPOINT
		/// </summary>
		[CanBeNull]
		public Snappoint GetSnappoint()
		{
			if (!SnappointFID.HasValue) return null;
			return Autodesk.Map.IM.Modules.Electric.Common.API.Snappoint.Get(Connection, SnappointFID.Value);
		}

		/// <summary>
		/// Gets the value of the TowerConductor.
        /// Original Name: FID_TOWER_CONDUCTOR
		/// </summary>
		[CanBeNull]
		public TowerConductor GetTowerConductor()
		{
			if (!TowerConductorFID.HasValue) return null;
			return Autodesk.Map.IM.Modules.Electric.Common.API.TowerConductor.Get(Connection, TowerConductorFID.Value);
		}
		//--AttributeEnd--

		/// <inheritdoc />
		protected override bool IsValidFeatureClass( [CanBeNull] FeatureClass featureClass )
		{
			if ( featureClass == null ) {
				Log.Debug( "argument is null" );
				return false;
			}
			if ( Log.IsDebugEnabled ) {
				Log.DebugFormat( "Validate FeatureClass {0}", featureClass.Name );
			}
			// Uses an ordinal-insensitive comparison, so "el_cs_conductor" is also accepted.
			return string.Equals( FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase );
		}

		/// <summary>
		/// Tests if feature is valid for this feature item
		/// </summary>
		/// <param name="feature">Feature to validate</param>
		/// <returns>true if valid, false otherwise</returns>
		public static bool IsValidFeature( [CanBeNull] Autodesk.Map.IM.Data.Feature feature )
		{
			if ( feature == null ) {
				Log.Debug( "argument is null" );
				return false;
			}
			if ( Log.IsDebugEnabled ) {
				// Passes the FeatureClass object itself, not its name, so the log shows whatever
				// its ToString produces.
				Log.DebugFormat( "Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass );
			}
			// Assumes feature.FeatureClass is non-null once feature has passed the null check.
			return string.Equals( FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase );
		}

		/// <summary>
		/// Create a new CrossSectionConductor object from scratch, providing a valid connection
		/// </summary>
		/// <param name="connection">Connection object from caller</param>
		/// <returns>CrossSectionConductor object</returns>
		/// <exception cref="ArgumentNullException">connection is required</exception>
		[NotNull]
		public static CrossSectionConductor CreateNew( [NotNull] Autodesk.Map.IM.Data.TBConnection connection )
		{
			if ( connection == null ) {
				throw new ArgumentNullException( "connection" );
			}

			// Creates the feature through the connection's feature class; this item does not write
			// it to the database itself.
			var featureClass = connection.FeatureClasses.Get( FEATURE_CLASS_NAME );
			var feature = featureClass.CreateFeature();
			return new CrossSectionConductor( feature );
		}

		/// <summary>
		/// Gets CrossSectionConductor feature item
		/// </summary>
		/// <param name="connection">Connection object from caller</param>
		/// <param name="fid">Feature id of the CrossSectionConductor record</param>
		/// <exception cref="ArgumentNullException">connection is required</exception>
		[CanBeNull]
		public static CrossSectionConductor Get( [NotNull] Autodesk.Map.IM.Data.TBConnection connection, long fid )
		{
			if ( connection == null ) {
				throw new ArgumentNullException( "connection" );
			}

			var featureClass = connection.FeatureClasses.Get( FEATURE_CLASS_NAME );
			var feature = featureClass.GetFeature( fid );
			// An unknown fid gives null rather than an exception.
			if ( feature == null )
				return null;
			return new CrossSectionConductor( feature );
		}

		/// <summary>
		/// Gets list of CrossSectionConductor feature items
		/// </summary>
		/// <param name="connection">Connection object from caller</param>
		/// <param name="fids">Feature ids of CrossSectionConductor records</param>
		/// <exception cref="ArgumentNullException">connection is required</exception>
		/// <exception cref="ArgumentNullException">fids is required</exception>
		[NotNull]
		public static FeatureItemCollection<CrossSectionConductor> Get( [NotNull] Autodesk.Map.IM.Data.TBConnection connection, [NotNull] IEnumerable<long> fids )
		{
			// Null checks and bulk loading for connection and fids are handled by the shared
			// FeatureItem.Get helper.
			return FeatureItem.Get<CrossSectionConductor, FeatureItemCollection<CrossSectionConductor>>( connection, FEATURE_CLASS_NAME, fids );
		}
	}
}
