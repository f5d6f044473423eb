using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
	/// <summary>
	/// Represents 'single' <see cref="SurveyFieldCode"/> entry of the table TB_SUR_FIELD_CODE
	/// It implements CRUD (Create/Read/Update/Delete) functionality
	/// </summary>
	[CustomLayerValidationRule( "Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyFieldCode, Autodesk.Map.IM.Modules.Survey.API", "CheckLayerRequireds" )]
	[DebuggerDisplay( "{typeof(SurveyFieldCode).FullName}, " +
		"FID: {FID}, " +
		"FieldCode: {FieldCode}" )]
	public class SurveyFieldCode : LightDataRowWrapper< SurveyFieldCode.DataColumnDefinition > {
		#region static members

		/// <summary>
		/// Created on first access to SurveyPointDistributions and left null until then, so
		/// Changed, Save and Reset skip the child rows when they were never loaded.
		/// </summary>
		private SurveyPointDistributions surPointDistributions = null;
		/// <summary>
		/// Name of the generic reference row that supplies default search settings; Create also
		/// passes it as the feature class name.
		/// </summary>
		private const string TB_SUR_FIELD_CODE_REFName = "TB_SUR_FIELD_CODE_REF";
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldCode"/> class
		/// </summary>
		/// <param name="connection">Open TBConnection into Tbsurveyuser</param>
		/// <param name="fidFieldCode">Feature ID of the TB_SUR_FIELD_CODE table entry</param>
		public SurveyFieldCode( TBConnection connection, long fidFieldCode )
			: base( connection ) {
			// Loads the stored row for the given FID, so the wrapper starts as Persistent rather
			// than New.
			var feature = this.GetFeature( fidFieldCode );
			this.CreateStructure( feature, State.Persistent );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldCode"/> class
		/// </summary>
		/// <param name="connection">Open TBConnection into Tbsurveyuser</param>
		/// <param name="feature">Feature to create <see cref="SurveyFieldCode"/> from</param>
		public SurveyFieldCode( TBConnection connection, Feature feature )
			: base( connection ) {
			this.CreateStructure( feature, State.Persistent );
		}

		#endregion

		#region public properties
		/// <summary>Gets or sets the FieldCode</summary>
		[RequiredStringValidationRule( ErrorMessageKey = "ValidationMsgFieldCodeIsRequired" )]
		[TableColumnValidationRule( DataColumnDefinition.FieldCode )]
		public string FieldCode {
			get { return (string)this.GetValue( DataColumnDefinition.FieldCode ); }
			set {
				// The comparison runs before normalizing, so a value differing only in case or
				// surrounding blanks still counts as a change and is written in its normalized
				// form.
				if( !string.Equals( value, FieldCode ) ) {
					// Null is stored as is; any other value is upper-cased with the invariant
					// culture and trimmed, so "  ab " is stored as "AB".
					if( value != null )
						value = value.ToUpperInvariant().Trim();
					SetValue( DataColumnDefinition.FieldCode, value );
					this.NotifyAndValidate( "FieldCode" );
				}
			}
		}

		/// <summary>Gets or sets the FeatureClassName</summary>
		[TableColumnValidationRule( DataColumnDefinition.FClassName )]
		public string FeatureClassName {
			get { return (string)this.GetValue( DataColumnDefinition.FClassName ); }
			set {
				if( !string.Equals( value, FeatureClassName ) ) {
					if( value != null )
						value = value.ToUpperInvariant().Trim();
					SetValue( DataColumnDefinition.FClassName, value );
					this.NotifyAndValidate( "FeatureClassName" );
				}
			}
		}

		/// <summary>Gets or sets the DocumentPlaceholder</summary>
		[TableColumnValidationRule( DataColumnDefinition.DocPlaceholder )]
		public string DocumentPlaceholder {
			get { return (string)this.GetValue( DataColumnDefinition.DocPlaceholder ); }
			set {
				if( !string.Equals( value, DocumentPlaceholder ) ) {
					// The placeholder is normalized by SurveyLogic, not by the private
					// validateDocPlaceholder in this class.
					value = SurveyLogic.ValidateDocPlaceholder( value );
					SetValue( DataColumnDefinition.DocPlaceholder, value );
					this.NotifyAndValidate( "DocumentPlaceholder" );
				}
			}
		}

		/// <summary>Gets or sets the IdenticalPointSearch</summary>
		public bool IdenticalPointSearch {
			get { return (bool)this.GetValue( DataColumnDefinition.IdenticalPointSearch ); }
			set {
				// No equality check here, so setting the same value again also reloads the
				// defaults or clears the sub-settings.
				SetValue( DataColumnDefinition.IdenticalPointSearch, value );
				if( !value ) {
					SetValue( DataColumnDefinition.IpsIdentifier, false );
					SetValue( DataColumnDefinition.IpsPosition, false );
					// double.MinValue marks the tolerance as unset; CheckLayerRequireds rejects it
					// while the search is switched on.
					SetValue( DataColumnDefinition.IpsTolerance, double.MinValue );
				} else {
					// Take over the default values of the SurveyGeneric table row 'TB_SUR_FIELD_CODE_REF'
					object row = SurveyGenericLayer.GetGenericReferenceRow( Connection, "TB_SUR_FIELD_CODE", TB_SUR_FIELD_CODE_REFName );
					Type rowType = row.GetType();
					PropertyInfo property = rowType.GetProperty( "IPS_IDENTIFIER" );
					if( property == null || !property.CanRead )
						throw new UnexpectedException( string.Format(
							Properties.Resources.ReferenceRowValueDoesNotExists,
							TB_SUR_FIELD_CODE_REFName,
							"TB_SUR_FIELD_CODE",
							"IPS_IDENTIFIER" ) );
					var ipsIdentifierValue = property.GetValue( row );
					property = rowType.GetProperty( "IPS_TOLERANCE" );
					if( property == null || !property.CanRead )
						throw new UnexpectedException( string.Format(
							Properties.Resources.ReferenceRowValueDoesNotExists,
							TB_SUR_FIELD_CODE_REFName,
							"TB_SUR_FIELD_CODE",
							"IPS_TOLERANCE" ) );
					var ipsToleranceValue = property.GetValue( row );
					// The flag column has to be set first, because these setters ignore writes
					// while IdenticalPointSearch is false.
					this.IdenticalPointSearchIdentifier = (bool)ipsIdentifierValue;
					this.IdenticalPointSearchTolerance = Convert.ToDouble( ipsToleranceValue );
				}
				this.NotifyAndValidate( "IdenticalPointSearch" );
				// Sub-values were changed with SetValue directly, so their bindings are notified
				// here explicitly.
				this.NotifyPropertyChanged( "IdenticalPointSearchIdentifier" );
				this.NotifyPropertyChanged( "IdenticalPointSearchPosition" );
				this.NotifyPropertyChanged( "IdenticalPointSearchTolerance" );
			}
		}

		/// <summary>Gets or sets the IdenticalPointSearchIdentifier</summary>
		public bool IdenticalPointSearchIdentifier {
			get { return (bool)this.GetValue( DataColumnDefinition.IpsIdentifier ); }
			set {
				// Identifier and position are exclusive: setting one stores the negation in the
				// other, and the write is dropped while the search is off.
				if( IdenticalPointSearch ) {
					SetValue( DataColumnDefinition.IpsIdentifier, value );
					SetValue( DataColumnDefinition.IpsPosition, !value );
					this.NotifyAndValidate( "IdenticalPointSearchIdentifier" );
					this.NotifyPropertyChanged( "IdenticalPointSearchPosition" );
				}
			}
		}

		/// <summary>Gets or sets the IdenticalPointSearchPosition</summary>
		public bool IdenticalPointSearchPosition {
			get { return (bool)this.GetValue( DataColumnDefinition.IpsPosition ); }
			set {
				if( IdenticalPointSearch ) {
					SetValue( DataColumnDefinition.IpsPosition, value );
					SetValue( DataColumnDefinition.IpsIdentifier, !value );
					this.NotifyAndValidate( "IdenticalPointSearchPosition" );
					this.NotifyPropertyChanged( "IdenticalPointSearchIdentifier" );
				}
			}
		}

		/// <summary>Gets or sets the IdenticalPointSearchTolerance</summary>
		[TableColumnValidationRule( DataColumnDefinition.IpsTolerance )]
		public double IdenticalPointSearchTolerance {
			get { return (double)this.GetValue( DataColumnDefinition.IpsTolerance ); }
			set {
				// A tolerance written while the search is off is silently dropped, which keeps the
				// double.MinValue marker in place.
				if( !IdenticalPointSearch )
					return;
				SetValue( DataColumnDefinition.IpsTolerance, value );
				this.NotifyAndValidate( "IdenticalPointSearchTolerance" );
			}
		}

		/// <summary>Gets or sets the ExistingPointSearch</summary>
		public bool ExistingPointSearch {
			get { return (bool)this.GetValue( DataColumnDefinition.ExistingPointSearch ); }
			set {
				// Same pattern as IdenticalPointSearch: switching off clears the sub-settings,
				// switching on loads them from the reference row.
				SetValue( DataColumnDefinition.ExistingPointSearch, value );
				if( !value ) {
					SetValue( DataColumnDefinition.EpsIdentifier, false );
					SetValue( DataColumnDefinition.EpsPosition, false );
					SetValue( DataColumnDefinition.EpsTolerance, double.MinValue );
				} else {
					// Take over the default values of the SurveyGeneric table row 'TB_SUR_FIELD_CODE_REF'
					object row = SurveyGenericLayer.GetGenericReferenceRow( Connection, "TB_SUR_FIELD_CODE", TB_SUR_FIELD_CODE_REFName );
					Type rowType = row.GetType();
					PropertyInfo property = rowType.GetProperty( "EPS_IDENTIFIER" );
					if( property == null || !property.CanRead )
						throw new UnexpectedException( string.Format(
							Properties.Resources.ReferenceRowValueDoesNotExists,
							TB_SUR_FIELD_CODE_REFName,
							"TB_SUR_FIELD_CODE",
							"EPS_IDENTIFIER" ) );
					var epsIdentifierValue = property.GetValue( row );
					property = rowType.GetProperty( "EPS_TOLERANCE" );
					if( property == null || !property.CanRead )
						throw new UnexpectedException( string.Format(
							Properties.Resources.ReferenceRowValueDoesNotExists,
							TB_SUR_FIELD_CODE_REFName,
							"TB_SUR_FIELD_CODE",
							"EPS_TOLERANCE" ) );
					var epsToleranceValue = property.GetValue( row );
					// The flag is already stored, so the guarded setters below accept these
					// default values.
					this.ExistingPointSearchIdentifier = (bool)epsIdentifierValue;
					this.ExistingPointSearchTolerance = Convert.ToDouble( epsToleranceValue );
				}
				this.NotifyAndValidate( "ExistingPointSearch" );
				this.NotifyPropertyChanged( "ExistingPointSearchIdentifier" );
				this.NotifyPropertyChanged( "ExistingPointSearchPosition" );
				this.NotifyPropertyChanged( "ExistingPointSearchTolerance" );
			}
		}

		/// <summary>Gets or sets the ExistingPointSearchIdentifier</summary>
		public bool ExistingPointSearchIdentifier {
			get { return (bool)this.GetValue( DataColumnDefinition.EpsIdentifier ); }
			set {
				// Exclusive with ExistingPointSearchPosition; the write is ignored while the
				// existing point search is off.
				if( ExistingPointSearch ) {
					SetValue( DataColumnDefinition.EpsIdentifier, value );
					SetValue( DataColumnDefinition.EpsPosition, !value );
					this.NotifyAndValidate( "ExistingPointSearchIdentifier" );
					this.NotifyPropertyChanged( "ExistingPointSearchPosition" );
				}
			}
		}

		/// <summary>Gets or sets the ExistingPointSearchPosition</summary>
		public bool ExistingPointSearchPosition {
			get { return (bool)this.GetValue( DataColumnDefinition.EpsPosition ); }
			set {
				if( ExistingPointSearch ) {
					SetValue( DataColumnDefinition.EpsPosition, value );
					SetValue( DataColumnDefinition.EpsIdentifier, !value );
					this.NotifyAndValidate( "ExistingPointSearchPosition" );
					this.NotifyPropertyChanged( "ExistingPointSearchIdentifier" );
				}
			}
		}

		/// <summary>Gets or sets the ExistingPointSearchTolerance</summary>
		[TableColumnValidationRule( DataColumnDefinition.EpsTolerance )]
		public double ExistingPointSearchTolerance {
			get { return (double)this.GetValue( DataColumnDefinition.EpsTolerance ); }
			set {
				// Dropped while the search is off, so the unset marker double.MinValue stays.
				if( !ExistingPointSearch )
					return;
				SetValue( DataColumnDefinition.EpsTolerance, value );
				this.NotifyAndValidate( "ExistingPointSearchTolerance" );
			}
		}

		/// <summary>Gets or sets the Tolerances</summary>
		[TableColumnValidationRule( DataColumnDefinition.Tolerances )]
		public string Tolerances {
			get { return (string)this.GetValue( DataColumnDefinition.Tolerances ); }
			set {
				// Only trimmed, not upper-cased, unlike FieldCode and FeatureClassName.
				if( !string.Equals( value, Tolerances ) ) {
					if( value != null )
						value = value.Trim();
					SetValue( DataColumnDefinition.Tolerances, value );
					this.NotifyAndValidate( "Tolerances" );
				}
			}
		}

		/// <summary>Gets or sets the NoReliability flag</summary>
		public bool NoReliabilityRequired {
			get { return (bool)this.GetValue( DataColumnDefinition.NoReliability ); }
			set {
				if( NoReliabilityRequired != value ) {
					this.SetValue( DataColumnDefinition.NoReliability, value );
					this.NotifyAndValidate( "NoReliabilityRequired" );
				}
			}
		}


		/// <summary>Gets or sets the Feature ID of the Parent FieldCodeList (FID_FC_LIST)</summary>
		public long FIDFieldCodeList {
			get { return (long)this.GetValue( DataColumnDefinition.FidFcList ); }
			set {
				SetValue( DataColumnDefinition.FidFcList, value );
				this.NotifyAndValidate( "FIDFieldCodeList" );
			}
		}

		/// <summary>
		/// Gets the Feature ID
		/// </summary>
		public long FID {
			get { return FeatureFID; }
		}
		#endregion

		#region public childproperties

		/// <summary>Gets the <see cref="SurveyPointDistribution"/> collection</summary>
		public SurveyPointDistributions SurveyPointDistributions {
			get {
				// Lazily loaded child collection bound to this code's FID; a code not yet saved
				// may still be carrying a FID the database has not assigned.
				if( surPointDistributions == null )
					surPointDistributions = new SurveyPointDistributions( Connection, this.FID );
				return surPointDistributions;
			}
		}
		#endregion

		/// <summary>
		/// check/modify the provided plaeholder value concerning a value or tags
		/// </summary>
		/// <param name="value">the plaeholder value to check</param>
		/// <returns><paramref name="null"/> if value was <paramref name="null"/> or <see cref="String.Empty"/></returns>
		private string validateDocPlaceholder( string value ) {
			// Null and empty both give null; otherwise braces are added where missing, e.g. "abc"
			// becomes "{abc}" and "{abc" becomes "{abc}".
			if( value == null || value == string.Empty )
				return null;
			if( !value.StartsWith( "{", StringComparison.Ordinal ) )
				value = "{" + value;
			if( !value.EndsWith( "}", StringComparison.Ordinal ) )
				value = value + "}";
			return value;
		}

		#region CustomLayerValidationRule implementation

		/// <summary>
		/// Gets called by validation of DataTable and/or DataRow.
		/// Normally by SurveyDbContext.Commit
		/// May be called manually to validate specified DataTable or DataRow (recommendet to use with DataTable, only)
		/// </summary>
		/// <param name="sender">
		/// DataRow instance (if called by validation DataRow or commit/update/delete of this specific DataRow/layer object)
		/// DataTable instance (if called by validation DataTable or commit/update/delete of a DataTable/layer objects collection)
		/// </param>
		/// <param name="e"></param>
		[Obfuscation( Exclude = true )]
		private static void CheckLayerRequireds( object sender, CustomValidationEventArgs e ) {
			// Runs as a static validation hook, so the row wrapper arrives through e.TargetValue
			// rather than this.
			var fieldCode = e.TargetValue as SurveyFieldCode;
			if( fieldCode == null )
				throw new ArgumentNullException( "e.TargetValue" );

			// IsValid is set to FALSE if one of the checks below returns FALSE.
			e.IsValid = true;
			List<string> errors = new List<string>();
			// Rules that depend on several columns: each active search needs a mode and a
			// tolerance that is not the double.MinValue marker.
			if( fieldCode.IdenticalPointSearch ) {
				if( !( fieldCode.IdenticalPointSearchIdentifier || fieldCode.IdenticalPointSearchPosition ) ) {
					e.IsValid = false; errors.Add( Properties.Resources.ValidationMsgWhenIdenticalPointSearchIsActiveIdentifierOrWithPosition );
				}
				if( fieldCode.IdenticalPointSearchTolerance == double.MinValue ) {
					e.IsValid = false; errors.Add( Properties.Resources.ValidationMsgToleranceValueMustBeSetWhenIdenticalPointSearchIsActive );
				}
			}
			if( fieldCode.ExistingPointSearch ) {
				// Only the existing point search needs a feature class name to search in.
				if( string.IsNullOrEmpty( fieldCode.FeatureClassName ) ) {
					e.IsValid = false; errors.Add( Properties.Resources.ValidationMsgWhenExistingPointSearchIsActiveAFeatureClassNameIsRequired );
				}
				if( !( fieldCode.ExistingPointSearchIdentifier || fieldCode.ExistingPointSearchPosition ) ) {
					e.IsValid = false; errors.Add( Properties.Resources.ValidationMsgWhenExistingPointSearchIsActiveIdentifierOrWithPosition );
				}
				if( fieldCode.ExistingPointSearchTolerance == double.MinValue ) {
					e.IsValid = false; errors.Add( Properties.Resources.ValidationMsgToleranceValueMustBeSetWhenExistingPointSearchIsActive );
				}
			}
			// All failed rules are reported together, one message per line.
			if( !e.IsValid && errors.Count > 0 ) {
				e.ErrorMessage = errors[0];
				for( int i = 1; i < errors.Count; ++i ) {
					e.ErrorMessage = e.ErrorMessage + Environment.NewLine + errors[i];
				}
			}
		}
		#endregion

		#region static & virtual members (LightDataWrapperBase<T>)
		/// <summary>Gets a value indicating whether the current data row wrapper is changed or one of its child rows</summary>
		public override bool Changed {
			get {
				// returns true if data row wrapper is changed or one of its child rows
				if( base.Changed
					|| ( surPointDistributions != null
						&& surPointDistributions.Modified ) )
					return true;
				return false;
			}
		}

		/// <summary>save data of data row wrapper an it child rows</summary>
		public override void Save() {
			base.Save();
			// Parent row is saved first; child rows are skipped once this row is deleted.
			if( surPointDistributions != null && !Deleted )
				surPointDistributions.Save();
		}


		/// <summary>Resets data of data row wrapper and it child rows</summary>
		public override void Reset() {
			base.Reset();
			// Child rows are reset only while this row is not deleted, matching Save.
			if( surPointDistributions != null && !Deleted )
				surPointDistributions.Reset();
		}

		/// <summary>
		/// Creates a new Survey Field Code in the passed connection.
		/// On a brand new connection it is required to explicitely set application's category and group in the Connection.
		/// This is a legacy from the days, when the category and group of the features could
		/// not be determined from the database.
		/// In other applications this may have default values.
		/// </summary>
		/// <param name="connection">
		/// Connection instance to create the new underlaying Feature instance of <see cref="SurveyFieldCode"/> in
		/// </param>
		/// <returns><see cref="SurveyFieldCode"/></returns>
		public static SurveyFieldCode Create( TBConnection connection ) {
			// The feature is created under the reference-row name, not the TB_SUR_FIELD_CODE table
			// name.
			var fclass = TB_SUR_FIELD_CODE_REFName;
			var feature = CreateFeature( connection, fclass );
			var fieldCode = new SurveyFieldCode( connection, feature );
			// Marks the row as New after construction, overriding the Persistent state the
			// constructor sets.
			fieldCode.SetInitialState( State.New );
			return fieldCode;
		}

		/// <summary>
		/// This enumeration lists each (interesting) column of table "TB_SUR_FIELD_CODE" or "TB_SUR_FIELD_CODE_REF"
		/// </summary>
		[DataTable( "TB_SUR_FIELD_CODE", true, false )]
		public enum DataColumnDefinition {
			/// <summary>Field Code</summary>
			[DataColumn( "FIELD_CODE", typeof( StringSurveyDBConverter ) )]
			FieldCode,

			/// <summary>Feature class name (mapping object class)</summary>
			[DataColumn( "FCLASS_NAME", typeof( StringSurveyDBConverter ) )]
			FClassName,

			/// <summary>Document placeholder</summary>
			[DataColumn( "DOC_PLACEHOLDER", typeof( StringSurveyDBConverter ) )]
			DocPlaceholder,

			/// <summary>Flag for identical point search</summary>
			[DataColumn( "IDENTICAL_POINT_SEARCH", typeof( BoolSurveyDBConverter ) )]
			IdenticalPointSearch,

			/// <summary>Flag: Identical point search over identifier</summary>
			[DataColumn( "IPS_IDENTIFIER", typeof( BoolSurveyDBConverter ) )]
			IpsIdentifier,

			/// <summary>Flag: Identical point search over position</summary>
			[DataColumn( "IPS_POSITION", typeof( BoolSurveyDBConverter ) )]
			IpsPosition,

			/// <summary>Identical point search tolerance</summary>
			[DataColumn( "IPS_TOLERANCE", typeof( DoubleSurveyDBConverter ) )]
			IpsTolerance,

			/// <summary>Flag for existing point search</summary>
			[DataColumn( "EXISTING_POINT_SEARCH", typeof( BoolSurveyDBConverter ) )]
			ExistingPointSearch,

			/// <summary>Flag: Existing point search over identifier</summary>
			[DataColumn( "EPS_IDENTIFIER", typeof( BoolSurveyDBConverter ) )]
			EpsIdentifier,

			/// <summary>Flag: Existing point search over position</summary>
			[DataColumn( "EPS_POSITION", typeof( BoolSurveyDBConverter ) )]
			EpsPosition,

			/// <summary>Existing point search tolerance</summary>
			[DataColumn( "EPS_TOLERANCE", typeof( DoubleSurveyDBConverter ) )]
			EpsTolerance,

			/// <summary>Entry for tolerance values</summary>
			[DataColumn( "TOLERANCES", typeof( StringSurveyDBConverter ) )]
			Tolerances,

			/// <summary>Flag not using reliability</summary>
			[DataColumn( "NORELIABILITY", typeof( BoolSurveyDBConverter ) )]
			NoReliability,

			/// <summary>Feature ID of the parent field code list</summary>
			[DataColumn( "FID_FC_LIST", typeof( LongSurveyDBConverter ) )]
			FidFcList,
		}
		#endregion
	}
}
