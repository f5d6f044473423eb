using System;
using System.Data;

using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
	#region SurveyPointDistributionSetting
	/// <summary>
	/// Represents one row of the table TB_SUR_PD_SETTINGS
	/// </summary>
	public class SurveyPointDistributionSetting : LightDataRowWrapper< SurveyPointDistributionSetting.DataColumnDefinition>
	{
		/// <summary>
		/// Cache for PointDistributionObject. It is filled on first read or by the setter.
		/// </summary>
		private SurveyPointDistribution _pointDistribution;
		
		/// <summary>
		/// Initializes a new instance of <see cref="SurveyPointDistributionSetting"/> DataLayer class, creates a new <see cref="SurveyPointDistributionSetting"/> for the row in TB_SUR_PD_SETTINGS
		/// </summary>
		/// <param name="connection">The connection to the database</param>
		/// <param name="fidSetting">The fid to the elements in TB_SUR_PD_SETTINGS</param>
		public SurveyPointDistributionSetting( TBConnection connection, long fidSetting )
			: base( connection )
		{
			// Loads an existing settings row by fid and marks it Persistent.
			Feature feature = GetFeature( fidSetting );
			CreateStructure( feature, State.Persistent );
		}

		/// <summary>
		/// Initializes a new instance of <see cref="SurveyPointDistributionSetting"/> DataLayer class, creates a new <see cref="SurveyPointDistributionSetting"/> for the row in TB_SUR_PD_SETTINGS
		/// </summary>
		/// <param name="connection">The connection to the database</param>
		/// <param name="feature">The <see cref="Feature"/> from the database.</param>
		public SurveyPointDistributionSetting( TBConnection connection, Feature feature )
			: base( connection )
		{
			// Wraps an already fetched feature as an existing row.
			CreateStructure( feature, State.Persistent );
		}

		#region Table and column attributes
		/// <summary>
		/// The attributes of the tables and the columns.
		/// </summary>
		[DataTable( "TB_SUR_PD_SETTINGS", true, false )]
		public enum DataColumnDefinition
		{
			/// <summary>
			/// Column of the DB table TB_SUR_PD_SETTINGS
			/// </summary>
			[DataColumn( "FID_PROJECT", typeof( LongSurveyDBConverter ) )]
			ProjectFid,
			/// <summary>
			/// Column of the DB table TB_SUR_PD_SETTINGS
			/// </summary>
			[DataColumn( "FID_POINT_DISTR", typeof( LongSurveyDBConverter ) )]
			PointDistributionFid,
			/// <summary>
			/// Column of the DB table TB_SUR_PD_SETTINGS
			/// </summary>
			[DataColumn( "DOCUMENT_NAME", typeof( StringSurveyDBConverter ) )]
			DocumentName

		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the fid of the associated project.
		/// Column of the DB table TB_SUR_PD_SETTINGS
		/// </summary>
		public long ProjectFid
		{
			get
			{
				// Unboxing to long throws on a null stored value.
				return (long)GetValue( DataColumnDefinition.ProjectFid );
			}
			set
			{
				// There is no equality check, so every assignment notifies.
				SetValue( DataColumnDefinition.ProjectFid, value );
				NotifyAndValidate( "ProjectFid" );
			}
		}

		/// <summary>
		/// Gets or sets the fid of the associated point distribution.
		/// Column of the DB table TB_SUR_PD_SETTINGS
		/// </summary>
		public long PointDistributionFid
		{
			get
			{
				return (long)GetValue( DataColumnDefinition.PointDistributionFid );
			}
			set
			{
				// Setting the fid directly does not clear the cached _pointDistribution.
				// PointDistributionObject can then still return the object for the earlier fid.
				SetValue( DataColumnDefinition.PointDistributionFid, value );
				NotifyAndValidate( "PointDistributionFid" );
			}
		}

		/// <summary>
		/// Gets or sets a document name to restrict associations to.
		/// Column of the DB table TB_SUR_PD_SETTINGS
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.DocumentName )]
		public string DocumentName
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.DocumentName );
			}
			set
			{
				// The comparison uses the raw incoming value. "doc" against a stored "DOC" still
				// counts as a change.
				if( string.Equals( value, DocumentName ) == false )
				{
					// Document names are stored upper case and trimmed, so " plan a " becomes
					// "PLAN A". Null is stored as null.
					if( value != null )
						value = value.ToUpperInvariant().Trim();
					SetValue( DataColumnDefinition.DocumentName, value );
					NotifyAndValidate( "DocumentName" );
				}
			}
		}

		/// <summary>
		/// Read only property for the FID
		/// </summary>
		public long FID
		{
			get
			{
				return FeatureFID;
			}
		}

		/// <summary>
		/// Get or set the <see cref="SurveyPointDistribution"/>
		/// </summary>
		public SurveyPointDistribution PointDistributionObject
		{
			get
			{
				// Loaded once on first access and kept afterwards. Later changes to
				// PointDistributionFid are not reflected.
				if( _pointDistribution == null )
				{
					// Loads by fid through the constructor, which reads the row from
					// TB_SUR_POINT_DISTR.
					_pointDistribution = new SurveyPointDistribution( Connection ,PointDistributionFid );
				}
				return _pointDistribution;
			}
			set
			{
				// The setter keeps the cache and the fid in step. A null value throws when FID is
				// read, after the cache has already been set to null.
				_pointDistribution = value;
				PointDistributionFid = _pointDistribution.FID;
			}
		}
		#endregion

		/// <summary>
		/// Static method to create a <see cref="SurveyPointDistributionSetting"/>
		/// </summary>
		/// <param name="connection">The connection to the database</param>
		/// <returns>The created <see cref="SurveyPointDistributionSetting"/></returns>
		public static SurveyPointDistributionSetting Create( TBConnection connection)
		{
			// This uses the CreateFeature overload without a table name, unlike
			// SurveyPointDistribution.Create.
			Feature feature = CreateFeature( connection );
			var result = new SurveyPointDistributionSetting( connection, feature );
			// This overrides the Persistent state set in the constructor, so the row counts as
			// new.
			result.SetInitialState( State.New );
			return result;
		}
	}

	#endregion //SurveyPointDistributionSetting
	#region SurveyPointDistributionSettingList
	/// <summary>
	/// Represents a list of the SurveyPointDistributionSetting
	/// </summary>
	public class SurveyPointDistributionSettings :
		RowWrapperListBase<SurveyPointDistributionSetting, SurveyPointDistributionSetting.DataColumnDefinition>
	{
		private TBConnection connection;
		/// <summary>
		/// long.MinValue means that every settings row is loaded, not only those of one project.
		/// </summary>
		private long _fidProject;

		/// <summary>
		/// Initializes a new instance of <see cref="SurveyPointDistributionSettings"/>
		/// </summary>
		/// <param name="connection">The open <see cref="TBConnection"/> to the database</param>
		public SurveyPointDistributionSettings(TBConnection connection)
			: this( connection, long.MinValue )
		{ }

		/// <summary>
		/// Initializes a new instance of <see cref="SurveyPointDistributionSettings"/>
		/// </summary>
		/// <param name="connection">The open <see cref="TBConnection"/> to the database</param>
		/// <param name="fidProject">The fid of the project</param>
		public SurveyPointDistributionSettings(TBConnection connection, long fidProject)
		{
			this.connection = connection;
			if( connection == null ||
				connection.State != ConnectionState.Open )
			{
				// A closed connection also raises ArgumentNullException.
				throw new ArgumentNullException( "connection", Resources.NullTBSurveyUserForConnecting );
			} // if
			// Must be set before LoadList, which filters on it.
			_fidProject = fidProject;

			LoadList();
		}

		/// <summary>
		/// Internal method to Load the list from the database
		/// </summary>
		private void LoadList()
		{
			try
			{
				// get the featureclass
				var fClass = connection.FeatureClasses["TB_SUR_PD_SETTINGS"];

				FeatureList features;
				
				if( _fidProject == long.MinValue )
				{
					features = fClass.GetFeatures();
				}
				else
				{
					// The filter is built from a long value, so only a number enters the
					// expression.
					features = fClass.GetFeatures( string.Format( "FID_PROJECT = {0}", _fidProject ) );
				}

				// load the features
				foreach( Feature f in features )
				{
					// create an element
					var value = new SurveyPointDistributionSetting( this.connection, f );
					// add to list
					this.Add( value );
				} // foreach
			}
			catch( System.Exception ex )
			{
				// Critical exceptions propagate as they are. Non-critical ones become
				// LoadLayerObjectsException.
				if( SurveyExceptionUtil.IsNoCritical( ex ) == false )
					throw;

				throw new LoadLayerObjectsException( ex, "SurveyPointDistributionSetting" );
			}
		}

		/// <summary>
		/// Gets or sets the item at the specified index. Implements IList
		/// </summary>
		/// <param name="index">
		/// The zero-based index of the element to get or set.
		/// </param>
		/// <returns>
		/// The element at the specified index.
		/// </returns>
		public new SurveyPointDistributionSetting this[ int index ]
		{
			get
			{
				return base[index];
			}
			set
			{
				// Hides the base indexer with the concrete element type; the get and set still go
				// through the base list.
				base[index] = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="SurveyPointDistributionSetting"/>
		/// </summary>
		/// <param name="pointDistributionFid">The fid of the point distribution for which the settings are searched for</param>
		/// <returns>The searched <see cref="SurveyPointDistributionSetting"/></returns>
		public SurveyPointDistributionSetting this[long pointDistributionFid]
		{
			get
			{
				// A linear scan that returns the first match only. If several settings share a
				// point distribution fid, later ones are not reachable here. Returns null when
				// there is no match.
				foreach( SurveyPointDistributionSetting s in this.List )
				{
					if( s.PointDistributionFid == pointDistributionFid )
						return s;
				}
				return null;
			}
		}
		/// <summary>
		/// Checks if the <see cref="SurveyPointDistribution"/> has settings linked to it.
		/// </summary>
		/// <param name="pointDistribution">The <see cref="SurveyPointDistribution"/> to be tested</param>
		/// <returns>True, if the point distribution has anything linked</returns>
		public bool Contains( SurveyPointDistribution pointDistribution )
		{
			// pointDistribution must not be null, because its FID is read for each entry. An empty
			// list returns false without reading it.
			foreach( SurveyPointDistributionSetting s in this.List )
			{
				if( s.PointDistributionFid == pointDistribution.FID )
					return true;
			}
			return false;
		}

    /// <summary>
    /// Same first-match search as the long indexer, but it walks the list's enumerator.
    /// Non-critical failures are wrapped in SearchPointDistributionSettingException, and critical
    /// ones are rethrown as they are.
    /// </summary>
    public SurveyPointDistributionSetting SurveyPointDistributionSetting(long fidPointDistribution)
    {
      try
			{
				foreach(SurveyPointDistributionSetting pointDistirbutionSetting in this)
				{
					if (pointDistirbutionSetting.PointDistributionFid == fidPointDistribution)
					{
						return pointDistirbutionSetting;
					}
				}
        // No matching setting gives null, not an exception.
        return null;
			}
			catch( System.Exception ex )
			{
				if (SurveyExceptionUtil.IsNoCritical( ex ) == false)
					throw;

				throw new SearchPointDistributionSettingException( ex );
			}
    }
    /// <summary>
    /// Nested so that callers catch search failures of this list apart from load failures.
    /// </summary>
    public class SearchPointDistributionSettingException : SurveyException
    {
			public SearchPointDistributionSettingException( System.Exception innerException )
				: base( Resources.ErrorSearchingSurveyPointDistributionSettingElement, innerException )
			{
			}
		}
	}
	#endregion //SurveyPointDistributionSettingList
}
