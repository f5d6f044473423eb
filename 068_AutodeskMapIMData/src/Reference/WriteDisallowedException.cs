using System.Globalization;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Reference
{
   /// <summary>
   /// The exception that is thrown when an attempt is made to create or edit reference data.
   /// </summary>
   [System.Serializable]
   public class WriteDisallowedException : IndustryModelException
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="WriteDisallowedException"/> class.
      /// </summary>
      /// <param name="refRow">The reference row.</param>
      public WriteDisallowedException(ReferenceRow refRow) :
         base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextReferenceFeatureWriteProtected, refRow.Name))
      {
      }
   }
}
