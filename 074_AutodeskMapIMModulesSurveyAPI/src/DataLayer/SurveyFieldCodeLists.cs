/*
 * Builds, at construction, a list holding one SurveyFieldCodeList wrapper for each feature of
 * TB_SUR_FIELD_CODE_LIST read through the given connection. The constructor stores the connection,
 * requires it to be open, then loads at once, so an instance is never left empty because loading
 * was skipped.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer {
    using Exception = System.Exception;
	/// <summary>
	/// Manages survey field code lists
	/// </summary>
	public class SurveyFieldCodeLists : RowWrapperListBase< SurveyFieldCodeList, SurveyFieldCodeList.DataColumnDefinition > {
		#region static members
		TBConnection connection = null;
		#endregion

		#region constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SurveyFieldCodeLists"/> class
		/// </summary>
		/// <param name="connection">Open TBConnection into Tbsurveyuser</param>
		public SurveyFieldCodeLists( TBConnection connection ) {
			this.connection = connection;
			// A null connection and a connection that is not open both raise
			// ArgumentNullException; short-circuiting keeps the cast from running on null.
			if( connection == null || ( (Autodesk.Map.IM.Data.Provider.Connection)connection ).State != ConnectionState.Open )
				throw new ArgumentNullException( "connection", Properties.Resources.NullTBSurveyUserForConnecting );
			loadList();
		}
		#endregion

		#region private methods

		/// <summary>
		/// Loads all <see cref="SurveyFieldCodeList"/> entries
		/// </summary>
		private void loadList() {
			try {
				var fclass = connection.FeatureClasses["TB_SUR_FIELD_CODE_LIST"];
				var features = fclass.GetFeatures( null, "NAME" );
				foreach( Feature feature in features ) {
					// Each wrapper starts as a persistent entry.
					var fcodeList = new SurveyFieldCodeList( connection, feature );
					this.Add( fcodeList );
				}
			} catch( Exception e ) {
				// Exceptions that SurveyExceptionUtil counts as critical propagate unchanged; all
				// others are wrapped in LoadLayerObjectsException.
				if( !SurveyExceptionUtil.IsNoCritical( e ) )
					throw;
				throw new LoadLayerObjectsException( e, "SurveyFieldCodeList" );
			}
		}
		#endregion
	}
}
