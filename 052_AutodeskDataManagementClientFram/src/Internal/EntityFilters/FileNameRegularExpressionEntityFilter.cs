/*
 * Filters entities by matching file names against a regular expression, ignoring case. Entities
 * that are not FileIteration pass, and so does every entity when the pattern is null or empty.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.EntityFilters
{
	/// <summary>
	/// Internal Class
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class FileNameRegularExpressionEntityFilter
    {
		/// <summary>
		/// Internal Constructor
		/// </summary>
       public FileNameRegularExpressionEntityFilter(string regEx)
        {
			this.RegularExpression = regEx;
        }

		/// <summary>
		/// Internal Property
		/// </summary>
        public string RegularExpression { get; set; }

		/// <summary>
		/// Internal Method
		/// </summary>
        public bool IsMatch(IEntity entity)
        {
			// Starts true, so any entity not tested below counts as a match.
			bool isMatch = true;
			if (entity is FileIteration && !String.IsNullOrEmpty(RegularExpression))
			   {
			   // A new Regex is built on each call; "\.ipt$" matches "Bracket.IPT". An invalid
			   // pattern makes the constructor throw, the catch leaves isMatch true, and the
			   // entity passes.
			   try
				  {
				  FileIteration file = entity as FileIteration;
				  Regex reg = new Regex (RegularExpression, RegexOptions.IgnoreCase);
				  isMatch  = reg.IsMatch(file.EntityName);
				  }
			   catch
				  {
				  }
			   }
			return isMatch;
        }
    }
}
