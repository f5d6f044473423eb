namespace Autodesk.Gis.UI.ExpressionEditor
{
	/// <summary>
	/// HelpUtil encapsulates some methods for help.
	/// </summary>
	abstract class HelpUtil
	{
		/// <summary>
		/// Retrieves the tag for the help content.
		/// </summary>
		/// <param name="purpose">Indicates where the expression is to be
		/// used.</param>
		/// <returns>The tag for the help content.</returns>
		public static string GetHelpTag(ExpressionBuilderPurpose purpose)
		{
			// Every purpose other than SearchToSelect gives an empty tag, so callers must handle
			// the case of no help topic.
			string tag = "";
			
			if( purpose == ExpressionBuilderPurpose.SearchToSelect )
			{
				tag = "eb_searchtoselect_help";
			}

			return tag;
		}
	}
}
