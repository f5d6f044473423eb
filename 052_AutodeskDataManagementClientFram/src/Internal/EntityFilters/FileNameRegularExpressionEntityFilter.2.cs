/*
 * Filters entities with a case-insensitive regular expression on the file name, applied only to
 * FileIteration entities; every other entity passes.
 */
using VDF = Autodesk.DataManagement.Client.Framework;
using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.Text.RegularExpressions;
using File = Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.File;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.EntityFilters
{
   [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)][System.ComponentModel.Browsable(false)]
   public class FileNameRegularExpressionEntityFilter
   {
      public FileNameRegularExpressionEntityFilter(string regEx)
      {
         this.RegularExpression = regEx;
      }

      #region Public Properties

      public string RegularExpression { get; set; }

      #endregion Public Properties

      #region Public Methods

      public bool IsMatch(IEntity entity)
      {
         // The result defaults to a match, so non-file entities, a null or empty pattern and an
         // invalid pattern all pass.
         bool IsMatch = true;

         if((entity is FileIteration) && (false == String.IsNullOrEmpty(this.RegularExpression)))     
         {
            try
            {
               FileIteration file = entity as FileIteration;
               // The regex is rebuilt on every call; a pattern that fails to parse throws here,
               // and the catch leaves the result true.
               Regex fileNameRegEx = new Regex(this.RegularExpression, RegexOptions.IgnoreCase);
               IsMatch = fileNameRegEx.IsMatch(file.EntityName);
            }
            catch
            {
            }
         }

         return IsMatch;
      }

      #endregion Public Methods
   }
}
