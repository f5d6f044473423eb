namespace Autodesk.Pelvotor.Api
{
   public partial class SelectionSource
   {
      /// <summary>
      /// Standard string representation
      /// </summary>
      public override string ToString()
      {
         // A disposed wrapper has no native object to describe, so a fixed text is returned
         // instead of calling into native code.
         if (IsDisposed) return "Disposed";
         return SwigToString();
      }

      /// <summary>
      /// Hash code based on content - not unique instance!
      /// </summary>
      public override int GetHashCode()
      {
         if( IsDisposed ) return 0;
         // Two wrappers over equal native content give the same hash, matching Equals, which
         // compares content natively.
         var hash = SwigToString().GetHashCode();
         // Keeps this wrapper reachable until the native string call has finished, so finalization
         // cannot release the handle mid-call.
         System.GC.KeepAlive(this);
         return hash;
      }

      /// <summary>
      /// Try to resolve against a document... null if not available.
      /// </summary>
      /// <param name="document">Document state</param>
      public Autodesk.Pelvotor.Api.ModelItemCollection TryGetSelectedItems(Autodesk.Pelvotor.Api.Document document)
      {
         // A fresh collection is filled by the native resolve; when resolution fails it is dropped
         // and null is returned rather than an empty collection.
         var result = new Autodesk.Pelvotor.Api.ModelItemCollection();
         Autodesk.Pelvotor.Api.ModelItemCollection r;
         if( Resolve((Autodesk.Pelvotor.Api.Interop.LcOpState)document.State, result) ) {
            r = result;
         } else {
            r = null;
         }
         System.GC.KeepAlive(this);
         return r;
      }

      /// <summary>
      /// Try to resolve against a document... null if not available.
      /// </summary>
      /// <param name="document">Document state</param>
      public Autodesk.Pelvotor.Api.Search TryGetSearch(Autodesk.Pelvotor.Api.Document document)
      {
         // Same pattern as the item case: the search is returned only when the native resolve
         // reports success.
         var result = new Autodesk.Pelvotor.Api.Search();
         Autodesk.Pelvotor.Api.Search r;
         if( Resolve((Autodesk.Pelvotor.Api.Interop.LcOpState)document.State, result) ) {
            r = result;
         } else {
            r = null;
         }
         System.GC.KeepAlive(this);
         return r;
      }
   }
}
