using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Api.Clash
{
   using Autodesk.Pelvotor.Api.Interop;

   /// <summary>
   /// Class encapsulating all of the tests - usually as a result of a call to 
   /// Document.Clash.CreateTestsData.
   /// </summary>
   public partial class ClashTestsData : IDisposable
   {
      private Document m_document;

      internal ClashTestsData(ClashTestFolder tests)
      {
         m_document = null;
         // The folder is copied, so changes to this data never reach the source tests until they
         // are imported back.
         m_tests = (ClashTestFolder)((SavedItem)tests).CreateCopy();
         s_assert_valid();
      }

      internal ClashTestsData(Document document)
      {
         // Data built from a document holds no tests of its own and reads them live from the
         // document.
         m_document = document;
         m_tests = null;
         s_assert_valid();
      }

      /// <summary>
      /// create a new, empty test. This is how you create a Clash Test
      /// from outwith this DLL, by creating an empty one and then importing
      /// it.
      /// </summary>
      public ClashTestsData()
      {
         m_document = null;
         m_tests = new ClashTestFolder();
         s_assert_valid();
      }

      private void DisposeManaged()
      {
         // Live document data has a null m_tests, so disposing it releases nothing from the
         // document.
         s_assert_valid();
         ClashTestFolder val = m_tests;
         if (val != null)
         {
            ((IDisposable)val).Dispose();
         }

         GC.KeepAlive(this);
      }

      /// <summary>
      /// If this data is read only, then you can't alter it - it came from
      /// the document, and is therefore a live update. You need to create a
      /// copy if you wish to alter it.
      /// </summary>
      public bool IsReadOnly
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            // Only data that is a live view of a document counts as read only; copies and new data
            // can be edited.
            return m_document != null;
         }
      }

      /// <summary>
      /// Whether the underlying document or test data has been disposed.
      /// </summary>
      public bool IsDisposed
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            Document val = m_document;
            if (val != null)
            {
               bool isDisposed = val.IsDisposed;
               GC.KeepAlive(this);
               return isDisposed;
            }
            // For copied or new data, disposal is checked on the owned folder, which is never null
            // in that case.
            bool testsDisposed = ((NativeHandle)m_tests).IsDisposed;
            GC.KeepAlive(this);
            return testsDisposed;
         }
      }

      /// <summary>
      /// The individual tests as list of saved items.
      /// </summary>
      public SavedItemCollection Tests
      {
         get
         {
            SavedItemCollection children = TestsRoot.Children;
            GC.KeepAlive(this);
            return children;
         }
      }

      /// <summary>
      /// Returns the root folder containing the tests.
      /// </summary>
      public ClashTestFolder TestsRoot
      {
         get
         {
            s_assert_valid();
            Document document = m_document;
            if (document != null)
            {
               LcOpClashElement lcOpClashElement = LcOpClashElement.Get(document.State);
               // When the document has no clash element, a proxy folder is returned so callers
               // never receive null.
               ClashTestFolder testFolder = ((object)lcOpClashElement != null) ? lcOpClashElement.GetTestFolder() : LcOpClashElement.GetProxyTestFolder();
               GC.KeepAlive(this);
               return testFolder;
            }

            return m_tests;
         }
      }

      /// <summary>
      /// create a copy of this test data. This is the way to change any
      /// test data - take a copy of one, alter it, and then import it back again
      /// </summary>
      /// <returns></returns>
      public ClashTestsData CreateCopy()
      {
         s_assert_valid();
         return new ClashTestsData(TestsRoot);
      }

      [Conditional("DEBUG")]
      private void s_assert_valid()
      {
         // Exactly one of m_document and m_tests is set; both set or both null is invalid.
         System.Diagnostics.Debug.Assert((m_document == null) != ((NativeHandle)m_tests == (NativeHandle)null));
         GC.KeepAlive(this);
      }

      protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
      {
         if (disposing)
         {
            DisposeManaged();
         }
      }

      /// <summary>
      /// Cleans up and releases resources.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
         GC.KeepAlive(this);
      }
   }

   /// <summary>
   /// External link tags.
   /// </summary>
   public class ExternalLinkTags
   {
      /// <summary>
      /// External link tag for use by clashes.
      /// </summary>
      public static readonly string Alert = "nw::ui::alert";

      /// <summary>
      /// Constructor
      /// </summary>
      public ExternalLinkTags()
      {
      }
   }
}
