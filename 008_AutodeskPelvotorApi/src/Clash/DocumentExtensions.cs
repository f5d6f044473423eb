using Autodesk.Pelvotor.Api.Clash;

namespace Autodesk.Pelvotor.Api.Clash
{
   /// <summary>
   /// Extension methods for class Document.
   /// </summary>
   public static class DocumentExtensions
   {
      /// <summary>
      /// Return Clash feature for this Document.
      /// </summary>
      /// <param name="doc">Document to operate on.</param>
      /// <returns>Clash class.</returns>
      public static DocumentClash GetClash(this Document doc)
      {
         // The cast yields null when the Clash API has not yet attached a part to this document.
         return (DocumentClash)doc.Clash;
      }
   }
}
