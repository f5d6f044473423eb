namespace Autodesk.Pelvotor.Api.Clash
{
   /// <summary>
   /// The field of ClashTestsData that no file holds.
   /// </summary>
   public partial class ClashTestsData
   {
      /// <summary>
      /// The tests this data owns (a copy, or a new folder), or null for data that reads a document live.
      /// </summary>
      private ClashTestFolder m_tests;
   }
}
