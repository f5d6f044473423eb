using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
	/// <summary>
	/// Represents 'single' <see cref="SurveyFieldCodeList"/> entry of the table TB_SUR_FIELD_CODE_LIST
	/// It implements CRUD (Create/Read/Update/Delete) functionality
	/// </summary>
	[DebuggerDisplay( "{typeof(SurveyFieldCodeList).FullName}, " +
		"FID: {FID}, " +
		"Name: {Name}" )]
	public class SurveyFieldCodeList : LightDataRowWrapper< SurveyFieldCodeList.DataColumnDefinition > {
		#region static members
		/// <summary>
		/// Created on first access to SurveyFieldCodes; while null, Changed, Save and Reset ignore
		/// the child codes.
		/// </summary>
		private SurveyFieldCodes surFieldCodes = null;
		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldCodeList"/> class
		/// </summary>
		/// <param name="connection">Open TBConnection into Tbsurveyuser</param>
		/// <param name="fidList">Feature ID of the TB_SUR_FIELD_CODE_LIST table entry</param>
		public SurveyFieldCodeList( TBConnection connection, long fidList )
			: base( connection ) {
			var feature = GetFeature( fidList );
			CreateStructure( feature, State.Persistent );
			// Column mappings of the child wrapper types are set up for this connection so their
			// rows can be read.
			this.SetupSubTableDataColumnDefinition();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldCodeList"/> class
		/// </summary>
		/// <param name="connection">Open TBConnection into Tbsurveyuser</param>
		/// <param name="feature">Feature to create <see cref="SurveyFieldCodeList"/> from</param>
		public SurveyFieldCodeList( TBConnection connection, Feature feature )
			: base( connection ) {
			this.CreateStructure( feature, State.Persistent );
			this.SetupSubTableDataColumnDefinition();
		}

		#endregion

		#region public properties
		/// <summary>Gets or sets the name</summary>
		[RequiredStringValidationRule( ErrorMessageKey = "ValidationMsgNameIsRequired" )]
		[TableColumnValidationRule( DataColumnDefinition.Name )]
		public string Name {
			get { return (string)GetValue( DataColumnDefinition.Name ); }
			set {
				// Compared before trimming, so a value differing only by surrounding blanks is
				// written back trimmed.
				if( !string.Equals( value, Name ) ) {
					if( value != null )
						value = value.Trim();
					this.SetValue( DataColumnDefinition.Name, value );
					this.NotifyAndValidate( "Name" );
				}
			}
		}

		/// <summary>Gets or sets the description</summary>
		[TableColumnValidationRule( DataColumnDefinition.Description )]
		public string Description {
			get { return (string)GetValue( DataColumnDefinition.Description ); }
			set {
				if( !string.Equals( value, Description ) ) {
					if( value != null )
						value = value.Trim();
					this.SetValue( DataColumnDefinition.Description, value );
					this.NotifyAndValidate( "Description" );
				}
			}
		}

		/// <summary>
		/// Gets the Feature ID
		/// </summary>
		public long FID {
			get { return FeatureFID; }
		}

		/// <summary>
		/// Gets the Survey Field Codes of this list. 
		/// </summary>
		public SurveyFieldCodes SurveyFieldCodes {
			get {
				// Lazily loaded codes whose FID_FC_LIST equals this list's FID.
				if( surFieldCodes == null )
					surFieldCodes = new SurveyFieldCodes( Connection, FID );
				return surFieldCodes;
			}
		}

		/// <summary>
		/// Creates a new Document Calculations Object for the given project and this field code list.
		/// </summary>
		public SurveyDocumentCalculations SurveyDocumentCalculationsObject( long fidProject ) {
			// Each call returns a new object; nothing is cached.
			return new SurveyDocumentCalculations( Connection, fidProject, this );
		}

		/// <summary>
		/// Creates a new Document Distributions Object for the given project and this field code list.
		/// </summary>
		public SurveyDocumentDistributions SurveyDocumentDistributionsObject( long fidProject ) {
			return new SurveyDocumentDistributions( Connection, fidProject, this );
		}

		#endregion

		#region public methods
		/// <summary>
		/// Returns true if any survey project is using this Field Code List
		/// </summary>
		public bool IsUsed {
			get {
				var fclass = Connection.FeatureClasses["TB_SUR_PROJECT"];
				// Counts projects referencing this list by FID; any count above zero means it is
				// in use.
				if( fclass.GetFeatureCount( string.Format( "FID_FC_LIST={0}", FID ) ) > 0 )
					return true;
				return false;
			}
		}

		#endregion

		#region static & virtual members (LightDataWrapperBase<T>)

		/// <summary>Sets up the data column definition per type</summary>
		private void SetupSubTableDataColumnDefinition() {
			// Both child wrapper types need their definitions for this connection before codes or
			// distributions are loaded.
			LightDataRowWrapper< SurveyFieldCode.DataColumnDefinition >.SetDataColumnDefinitionPerType( Connection );
			LightDataRowWrapper< SurveyPointDistribution.DataColumnDefinition >.SetDataColumnDefinitionPerType( Connection );
		}


		/// <summary>Gets a value indicating whether the current data row wrapper is changed or one of its child rows</summary>
		public override bool Changed {
			get {
				// returns true if data row wrapper is changed or one of its child rows
				if( base.Changed
					|| ( surFieldCodes != null && surFieldCodes.Modified ) )
					return true;
				return false;
			}
		}

		/// <summary>save data of data row wrapper an it child rows</summary>
		public override void Save() {
			// List row saved before its codes; nothing for the children when the list is deleted.
			base.Save();
			if( surFieldCodes != null && !Deleted )
				surFieldCodes.Save();
		}


		/// <summary>Resets data of data row wrapper and it child rows</summary>
		public override void Reset() {
			base.Reset();
			if( surFieldCodes != null && !Deleted )
				surFieldCodes.Reset();
		}

		/// <summary>
		/// Creates a new Survey Field Code List in the passed connection.
		/// On a brand new connection it is required to explicitely set application's category and group in the Connection.
		/// This is a legacy from the days, when the category and group of the features could
		/// not be determined from the database.
		/// In other applications this may have default values.
		/// </summary>
		/// <param name="connection">
		/// Connection instance to create the new underlaying Feature instance of <see cref="SurveyFieldCodeList"/> in
		/// </param>
		/// <returns><see cref="SurveyFieldCodeList"/></returns>
		public static SurveyFieldCodeList Create( TBConnection connection ) {
			// The feature class comes from the definition type here, unlike
			// SurveyFieldCode.Create.
			var feature = CreateFeature( connection );
			var distribution = new SurveyFieldCodeList( connection, feature );
			// Switched to New after the constructor marked it Persistent.
			distribution.SetInitialState( State.New );
			return distribution;
		}

		/// <summary>
		/// This enumeration lists each (interesting) column of table "TB_SUR_FIELD_CODE_LIST"
		/// </summary>
		[DataTable( "TB_SUR_FIELD_CODE_LIST", true, false )]
		public enum DataColumnDefinition {
			/// <summary>Name</summary>
			[DataColumn( "NAME", typeof( StringSurveyDBConverter ) )]
			Name,
			/// <summary>Description</summary>
			[DataColumn( "DESCRIPTION", typeof( StringSurveyDBConverter ) )]
			Description,
		}
		#endregion
	}
}
