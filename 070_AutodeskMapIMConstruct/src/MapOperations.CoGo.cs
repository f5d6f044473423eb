namespace Autodesk.Map.IM.Construct {
	using Autodesk.Map.IM.Construct.DataModel;
	using Autodesk.Map.IM.Construct.Properties;

	public partial class MapOperations {
		private static readonly string[] coGoFeatureClassNames = { "CONSTRUCT", "CONSTRUCT_LINES", "CONSTRUCT_POINTS", "CONSTRUCT_MARKERS" };

		/// <summary>
		/// Tells whether the document carries the CoGo data model: its data model code and the
		/// construction feature classes that the map operations draw into. When it does not and
		/// showMessage is set, the user is told so.
		/// </summary>
		public bool EnsureCoGoDataModel( bool showMessage ) {
			bool valid = TBConnection.DataModelCodes.ContainsKey( CogoUpdatePlugIn.DMCode );
			foreach ( string name in coGoFeatureClassNames ) {
				valid = valid && TBConnection.FeatureClasses[ name ] != null;
			}
			if ( !valid && showMessage ) {
				_document.ApplicationObject.MessageBox( Resources.CogoDataStructureInvalid );
			}
			return valid;
		}
	}
}
