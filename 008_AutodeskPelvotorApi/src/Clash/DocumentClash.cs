using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
   using Autodesk.Pelvotor.Api.Interop;

   /// <summary>
   /// Class that represents the available Clash API.
   /// Only accessible from a Document instance, as all the data hangs off it.
   /// </summary>
   /// <seealso cref="T:Autodesk.Navisworks.Api.DocumentParts.IDocumentClash" />
   public class DocumentClash : IDocumentClash
   {
      private Autodesk.Pelvotor.Api.Document m_document;
      private DocumentClashTests m_tests;

      /// <summary>
      /// Only way of getting one of these is from the Document class.
      /// </summary>
      /// <param name="doc">Document.</param>
      /// <returns>DocumentClash.</returns>
      public static DocumentClash ClashInstance(Autodesk.Pelvotor.Api.Document doc)
      {
         // The cast assumes the document's Clash part was installed as a DocumentClash, which
         // InitialiseApi_Doc does; before that it can be null.
         return (DocumentClash)doc.Clash;
      }

      /// <summary>
      /// PRIVATE - DO NOT CALL!!! Only public so that it's accessible from INTERNAL IgDocument.
      /// </summary>
      /// <param name="doc">Document.</param>
      /// <returns>DocumentClash.</returns>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public static DocumentClash CreateInstance(Autodesk.Pelvotor.Api.Document doc)
      {
         return new DocumentClash(doc);
      }

      /// <summary>
      /// Do not use - for internal use only.
      /// <see cref="P:Autodesk.Navisworks.Api.Clash.ClashTest.TestTolerances" /> instead
      /// </summary>
      public DocumentClashTests TestsData
      {
         get
         {
            return m_tests;
         }
      }

      /// <summary>
      /// <p>Calculates the minimum clearance (distance) between the two selections.
      /// </p>
      /// <p>If <paramref name="useCenterlines" /> is true, treats any pipe items in the selection as lines
      /// along the pipe centreline.
      /// </p>
      /// </summary>
      /// <param name="selection1">The first set of items to use.</param>
      /// <param name="selection2">The second set of items to use.</param>
      /// <param name="useCenterlines">If true, any pipes in the selections will be treated as lines
      ///                             by their centrelines, giving the minimum distance between the
      ///                             two lines.</param>
      /// <param name="clearanceResult">Result containing the minimum distance, and the closest points on the
      ///                             two items.</param>
      /// <returns>True if successful, else false (eg, if the selections intersect).</returns>
      [return: MarshalAs(UnmanagedType.U1)]
      public bool TryCalculateMinimumClearance(ModelItemCollection selection1, ModelItemCollection selection2, [MarshalAs(UnmanagedType.U1)] bool useCenterlines, out MinimumClearanceResult clearanceResult)
      {
         // Empty selections are rejected up front so a false return means only that no clearance
         // was found, such as intersecting items, and never bad input.
         if (selection1 == null || selection1.IsEmpty)
         {
            throw new ArgumentException("Argument must not be null or empty", "selection1");
         }

         if (selection2 == null || selection2.IsEmpty)
         {
            throw new ArgumentException("Argument must not be null or empty", "selection2");
         }

         // The native call writes into these point objects, so they are created before the call
         // and not taken from its return.
         Point3D closestPoint = new Point3D();
         Point3D closestPoint2 = new Point3D();
         bool point1OnCenterline = false;
         bool point2OnCenterline = false;
         // The native call works on the owning document's state, not on Application.MainDocument.
         if (LcOclClashUtils.CalculateMinimumClearance(m_document.State, selection1, selection2, useCenterlines, closestPoint, closestPoint2, ref point1OnCenterline, ref point2OnCenterline))
         {
            MinimumClearanceResult minimumClearanceResult = new MinimumClearanceResult();
            clearanceResult = minimumClearanceResult;
            minimumClearanceResult.ClosestPointOnSelection1 = closestPoint;
            clearanceResult.ClosestPointOnSelection2 = closestPoint2;
            clearanceResult.Point1OnCenterline = point1OnCenterline;
            clearanceResult.Point2OnCenterline = point2OnCenterline;
            // KeepAlive keeps this object, and with it m_document, alive until the native call and
            // copying are done.
            GC.KeepAlive(this);
            return true;
         }

         // On failure the out value is null, so callers must check the return before reading it.
         clearanceResult = null;
         return false;
      }

      internal DocumentClash(Autodesk.Pelvotor.Api.Document doc)
      {
         m_document = doc;
         // The tests wrapper is built once for each document and shared by every TestsData read.
         m_tests = new DocumentClashTests(doc);
      }

      private Autodesk.Pelvotor.Api.Document Doc
      {
         get
         {
            return m_document;
         }
      }
   }
}
