using System;

using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
	#region SurveyPointDistribution

	/// <summary>
	/// Represents one row of the table TB_SUR_POINT_DISTR
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{typeof(SurveyPointDistribution).FullName}, FID: {FID}, FeatureClassName: {FeatureClassName}")]
	public class SurveyPointDistribution :
		LightDataRowWrapper<SurveyPointDistribution.DataColumnDefinition>
	{
		/// <summary>
		/// Internal constructor DataLayer classes, creates a new <see cref="SurveyPointDistribution"/> for the row in TB_SUR_POINT_DISTR
		/// </summary>
		/// <param name="connection">The connection to the database</param>
		/// <param name="fidPointDistribution">The fid to the elements in TB_SUR_POINT_DISTR</param>
		internal SurveyPointDistribution( TBConnection connection, long fidPointDistribution )
			: base( connection )
		{
			// Loads the row by fid through the base class and marks it Persistent, meaning it
			// already exists in the table.
			Feature feature = GetFeature( fidPointDistribution );
			CreateStructure( feature, State.Persistent );
		}
		internal SurveyPointDistribution( TBConnection connection, Feature feature )
			: base( connection )
		{
			// Wraps a feature already fetched, for example by a list load, without another lookup
			// by fid.
			CreateStructure( feature, State.Persistent );
		}

		#region Table and column attributes
		/// <summary>
		/// The attributes of the tables and the columns.
		/// </summary>
		[DataTable( "TB_SUR_POINT_DISTR", true, false )]
		public enum DataColumnDefinition
		{
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "RULE_NAME", typeof( StringSurveyDBConverter ) )]
			RuleName,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "FID_FIELD_CODE", typeof( LongSurveyDBConverter ) )]
			FidFieldCode,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "FCLASS_NAME", typeof( StringSurveyDBConverter ) )]
			FeatureClassName,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "DOC_PLACEHOLDER", typeof( StringSurveyDBConverter ) )]
			DocPlaceholder,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "USE_IDENTIFIER", typeof( BoolSurveyDBConverter ) )]
			UseIdentifier,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "UPDATEPOS", typeof( BoolSurveyDBConverter ) )]
			UpdatePos,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME1", typeof( StringSurveyDBConverter ) )]
			AttributeName1,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE1", typeof( StringSurveyDBConverter ) )]
			AttributeValue1,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME2", typeof( StringSurveyDBConverter ) )]
			AttributeName2,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE2", typeof( StringSurveyDBConverter ) )]
			AttributeValue2,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME3", typeof( StringSurveyDBConverter ) )]
			AttributeName3,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE3", typeof( StringSurveyDBConverter ) )]
			AttributeValue3,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME4", typeof( StringSurveyDBConverter ) )]
			AttributeName4,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE4", typeof( StringSurveyDBConverter ) )]
			AttributeValue4,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME5", typeof( StringSurveyDBConverter ) )]
			AttributeName5,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE5", typeof( StringSurveyDBConverter ) )]
			AttributeValue5,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME6", typeof( StringSurveyDBConverter ) )]
			AttributeName6,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE6", typeof( StringSurveyDBConverter ) )]
			AttributeValue6,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME7", typeof( StringSurveyDBConverter ) )]
			AttributeName7,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE7", typeof( StringSurveyDBConverter ) )]
			AttributeValue7,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME8", typeof( StringSurveyDBConverter ) )]
			AttributeName8,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE8", typeof( StringSurveyDBConverter ) )]
			AttributeValue8,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME9", typeof( StringSurveyDBConverter ) )]
			AttributeName9,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE9", typeof( StringSurveyDBConverter ) )]
			AttributeValue9,

			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_NAME10", typeof( StringSurveyDBConverter ) )]
			AttributeName10,
			/// <summary>
			/// Column of the DB table TB_SUR_POINT_DISTR
			/// </summary>
			[DataColumn( "ATTRIBUTE_VALUE10", typeof( StringSurveyDBConverter ) )]
			AttributeValue10,
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the descriptive name.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.RuleName )]
		public string RuleName
		{
			get
			{
				// Unboxing to string; a null stored value is returned as null rather than
				// throwing.
				return (string)GetValue( DataColumnDefinition.RuleName );
			}
			set
			{
				// The comparison runs against the raw incoming value, before trimming. " Survey "
				// differs from a stored "Survey", so the setter still writes and notifies, even
				// though the trimmed result is the same as what is stored.
				if( string.Equals( value, RuleName ) == false )
				{
					// Only leading and trailing white space is removed; case is kept. A null value
					// passes through untrimmed and is stored as null.
					if( value != null )
						value = value.Trim();
					// Only a value that differs before trimming reaches this point, so repeated
					// assignment of the same string raises no notification.
					SetValue( DataColumnDefinition.RuleName, value );
					NotifyAndValidate( "RuleName" );
				}
			}
		}

		/// <summary>
		/// Gets or sets the fid of the associated field code.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		public long FieldCodeFid
		{
			get
			{
				// Unboxing a boxed long requires exactly a long. A null value here throws, because
				// a long cannot hold null.
				return (long)GetValue( DataColumnDefinition.FidFieldCode );
			}
			set
			{
				// There is no equality check, so every assignment writes and notifies, even when
				// the fid is unchanged.
				SetValue( DataColumnDefinition.FidFieldCode, value );
				NotifyAndValidate( "FieldCodeFid" );
			}
		}

		/// <summary>
		/// Gets or sets the name of the Map feature class.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.FeatureClassName )]
		public string FeatureClassName
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.FeatureClassName );
			}
			set
			{
				// As with RuleName, the check compares the untransformed value. Assigning "pipe"
				// when "PIPE" is stored counts as a change, although the stored result is the
				// same.
				if( string.Equals( value, FeatureClassName ) == false )
				{
					// Class names are kept upper case and trimmed, so lookups and comparisons
					// against this column see one form. For example, " tb_pipe " is stored as
					// "TB_PIPE". Upper-casing happens before trimming, but the order does not
					// change the result.
					if( value != null )
						value = value.ToUpperInvariant().Trim();
					SetValue( DataColumnDefinition.FeatureClassName, value );
					NotifyAndValidate( "FeatureClassName" );
				}
			}
		}

		/// <summary>
		/// Gets or sets the DocumentPlaceholder.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.DocPlaceholder )]
		public string DocumentPlaceholder
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.DocPlaceholder );
			}
			set
			{
				if( string.Equals( value, DocumentPlaceholder ) == false )
				{
					// The value stored is whatever SurveyLogic.ValidateDocPlaceholder returns, not
					// the raw assignment. Any exception it throws leaves the stored value and
					// notifications untouched.
					value = SurveyLogic.ValidateDocPlaceholder( value );

					// Because the stored value may differ from the assigned one, reading the
					// property straight after setting can return a different string.
					SetValue( DataColumnDefinition.DocPlaceholder, value );
					NotifyAndValidate( "DocumentPlaceholder" );
				}
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether the point geometry identifier is to be used to link the point data.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		public bool UseIdentifier
		{
			get
			{
				// Unboxing to bool throws on a null stored value.
				return (bool)GetValue( DataColumnDefinition.UseIdentifier );
			}
			set
			{
				// Flags are written and notified on every assignment, with no check for an
				// unchanged value.
				SetValue( DataColumnDefinition.UseIdentifier, value );
				NotifyAndValidate( "UseIdentifier" );
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether the linked geometry is to be positioned to the point data.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		public bool UpdateCoordinate
		{
			get
			{
				// The property name UpdateCoordinate maps to the column UPDATEPOS. The
				// notification uses the property name, not the column name.
				return (bool)GetValue( DataColumnDefinition.UpdatePos );
			}
			set
			{
				SetValue( DataColumnDefinition.UpdatePos, value );
				// The notification name must match the property name so that validation rules and
				// binding find it.
				NotifyAndValidate( "UpdateCoordinate" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 1.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName1 )]
		public string AttributeName1
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName1 );
			}
			set
			{
				// The attribute name and value pairs take the value exactly as given, with no
				// trimming or case change. Every assignment notifies, even when the value is
				// unchanged.
				SetValue( DataColumnDefinition.AttributeName1, value );
				NotifyAndValidate( "AttributeName1" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 2.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName2 )]
		public string AttributeName2
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName2 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName2, value );
				NotifyAndValidate( "AttributeName2" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 3.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName3 )]
		public string AttributeName3
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName3 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName3, value );
				NotifyAndValidate( "AttributeName3" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 4.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName4 )]
		public string AttributeName4
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName4 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName4, value );
				NotifyAndValidate( "AttributeName4" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 5.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName5 )]
		public string AttributeName5
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName5 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName5, value );
				NotifyAndValidate( "AttributeName5" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 6.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName6 )]
		public string AttributeName6
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName6 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName6, value );
				NotifyAndValidate( "AttributeName6" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 7.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName7 )]
		public string AttributeName7
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName7 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName7, value );
				NotifyAndValidate( "AttributeName7" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 8.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName8 )]
		public string AttributeName8
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName8 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName8, value );
				NotifyAndValidate( "AttributeName8" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 9.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName9 )]
		public string AttributeName9
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName9 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName9, value );
				NotifyAndValidate( "AttributeName9" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute name of form 10.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeName10 )]
		public string AttributeName10
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeName10 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeName10, value );
				NotifyAndValidate( "AttributeName10" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 1.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue1 )]
		public string AttributeValue1
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue1 );
			}
			set
			{
				// Values are stored verbatim, like the names. Pair N is formed by AttributeNameN
				// and AttributeValueN; nothing here enforces that both are set together.
				SetValue( DataColumnDefinition.AttributeValue1, value );
				NotifyAndValidate( "AttributeValue1" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 2.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue2 )]
		public string AttributeValue2
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue2 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue2, value );
				NotifyAndValidate( "AttributeValue2" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 3.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue3 )]
		public string AttributeValue3
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue3 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue3, value );
				NotifyAndValidate( "AttributeValue3" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 4.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue4 )]
		public string AttributeValue4
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue4 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue4, value );
				NotifyAndValidate( "AttributeValue4" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 5.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue5 )]
		public string AttributeValue5
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue5 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue5, value );
				NotifyAndValidate( "AttributeValue5" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 6.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue6 )]
		public string AttributeValue6
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue6 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue6, value );
				NotifyAndValidate( "AttributeValue6" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 7.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue7 )]
		public string AttributeValue7
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue7 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue7, value );
				NotifyAndValidate( "AttributeValue7" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 8.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue8 )]
		public string AttributeValue8
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue8 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue8, value );
				NotifyAndValidate( "AttributeValue8" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 9.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue9 )]
		public string AttributeValue9
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue9 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue9, value );
				NotifyAndValidate( "AttributeValue9" );
			}
		}

		/// <summary>
		/// Gets or sets the attribute value of form 10.
		/// Column of the DB table TB_SUR_POINT_DISTR
		/// </summary>
		[TableColumnValidationRule( DataColumnDefinition.AttributeValue10 )]
		public string AttributeValue10
		{
			get
			{
				return (string)GetValue( DataColumnDefinition.AttributeValue10 );
			}
			set
			{
				SetValue( DataColumnDefinition.AttributeValue10, value );
				NotifyAndValidate( "AttributeValue10" );
			}
		}

		/// <summary>
		/// Read only property for the FID
		/// </summary>
		public long FID { get { return FeatureFID; } }
		#endregion
		#region Static Create
		/// <summary>
		/// Creates a new <see cref="SurveyPointDistribution"/>
		/// </summary>
		/// <param name="connection">The open connection to the database</param>
		/// <returns>The created <see cref="SurveyPointDistribution"/></returns>
		public static SurveyPointDistribution Create( TBConnection connection )
		{
			// This table name is passed to CreateFeature explicitly. The new row is built on the
			// feature created from it.
			var tableName = "TB_SUR_POINT_DISTR_REF";
			Feature feature = CreateFeature( connection, tableName );
			var result = new SurveyPointDistribution( connection, feature );
			// This overrides the Persistent state that the constructor set, so the object is
			// treated as new rather than as an existing row.
			result.SetInitialState( State.New );
			return result;
		}
		#endregion
	}
	#endregion //SurveyPointDistribution

	#region SurveyPointDistributions
	/// <summary>
	/// Represents a list of the table TB_SUR_POINT_DISTR
	/// </summary>
	public class SurveyPointDistributions :
		RowWrapperListBase<SurveyPointDistribution, SurveyPointDistribution.DataColumnDefinition>
	{
		/// <summary>
		/// Kept so that loadList can create each row wrapper on the same connection.
		/// </summary>
		private TBConnection connection;
		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyPointDistributions"/>
		/// </summary>
		/// <param name="connection">The connection to the database</param>
		public SurveyPointDistributions( TBConnection connection )
			: this( connection, long.MinValue )
		{
		}
			
		/// <summary>
		/// long.MinValue means "no parent". The list then loads every row of the table, and
		/// OnInsert and OnSet leave FieldCodeFid alone.
		/// </summary>
		long fidParent = long.MinValue;

		/// <summary>
		/// Initializes a new instance of <see cref="SurveyPointDistributions"/>
		/// </summary>
		/// <param name="connection">The connection to the database</param>
		/// <param name="fidFieldCode">The fid of the parent FieldCode</param>
		public SurveyPointDistributions( TBConnection connection, long fidFieldCode )
		{
			// The field is assigned before the check, but the constructor throws before any load
			// if the connection is null or not open.
			this.connection = connection;
			if( connection == null ||
				connection.State != System.Data.ConnectionState.Open )
			{
				// A connection that is not null but not open also ends up here with the same
				// exception type.
				throw new ArgumentNullException( "connection", Resources.NullTBSurveyUserForConnecting );
			} // if

			// Must be set before loadList, because the load filter reads it.
			fidParent = fidFieldCode;

			loadList();
		}

		/// <summary>
		/// Load the data from the database.
		/// </summary>
		private void loadList()
		{
			try
			{
				var featureClass = connection.FeatureClasses["TB_SUR_POINT_DISTR"];
				
				FeatureList features;
				
				// Without a parent filter the whole table is loaded, which can be large.
				if( fidParent == long.MinValue )
				{
					features = featureClass.GetFeatures();
				}
				else
				{
					// The filter is built from a long, so only digits and an optional minus sign
					// can enter the expression.
					features = featureClass.GetFeatures( string.Format( "FID_FIELD_CODE = {0}", fidParent ) );
				}

				foreach( Feature f in features )
				{
					var value = new SurveyPointDistribution( this.connection, f );
					// Add passes through OnInsert. For a parent list each loaded row already
					// matches the filter, so FieldCodeFid is not rewritten.
					this.Add( value );
				} // foreach
			}
			catch( System.Exception ex )
			{
				// Critical exceptions are rethrown unchanged, keeping their stack. Only
				// non-critical ones are wrapped in LoadLayerObjectsException.
				if( SurveyExceptionUtil.IsNoCritical( ex ) == false )
					throw;

				throw new LoadLayerObjectsException( ex, "SurveyPointDistribution" );
			}
		}

		/// <summary>
		/// Sets the fid of the parent field code on inserted data rows.
		/// </summary>
		/// <param name="index">Index</param>
		/// <param name="value">Value</param>
		protected override void OnInsert( int index, SurveyPointDistribution value )
		{
			// In a parent list, any row added with another field code fid is reassigned to this
			// parent. This includes new rows and rows taken from an unfiltered list, and it
			// changes the row object itself. Null items are passed on without a change.
			if( fidParent != long.MinValue &&	// if work only for parent
				value != null &&	// null ok
				value.FieldCodeFid != this.fidParent )	// may be new or from complete layer
			{
				// a datarow which was created by GIS use may have the fidparent set
				value.FieldCodeFid = this.fidParent;
			}
			// insert including validation
			base.OnInsert( index, value );
		}

		/// <summary>
		/// Sets the fid of the parent field code on set data rows.
		/// </summary>
		/// <param name="index">Index</param>
		/// <param name="oldValue">Old value</param>
		/// <param name="newValue">New value</param>
		protected override void OnSet( int index, SurveyPointDistribution oldValue, SurveyPointDistribution newValue )
		{
			// The same reassignment applies when an index is replaced. Only the new value is
			// touched; the old one keeps its fid.
			if( fidParent != long.MinValue &&	// if work only for parent
				newValue != null &&	// null ok
				newValue.FieldCodeFid != this.fidParent )	// may be new or from complete layer
			{
				// a datarow which was created by GIS user may have the fidparent set
				newValue.FieldCodeFid = this.fidParent;
			}
			// insert including validation
			base.OnSet( index, oldValue, newValue );
		}
	}
	#endregion //SurveyPointDistributions
}
