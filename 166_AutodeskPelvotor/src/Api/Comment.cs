namespace Autodesk.Pelvotor.Api
{
   public partial class Comment
   {
      /// <summary>
      /// Standard string representation
      /// </summary>
      public override string ToString()
      {
         // Disposed comments print a fixed text because every part below reads native memory.
         if (IsDisposed) return "Disposed";
         var text = $"{Status}:{Author}:{Body}";
         System.GC.KeepAlive(this);
         return text;
      }

      /// <summary>
      /// Hash code based on content - not unique instance!
      /// </summary>
      public override int GetHashCode()
      {
         if( IsDisposed ) return 0;
         // Only the body feeds the hash, so comments with equal text hash alike even if status or
         // author differ.
         var hash = Body.GetHashCode();
         System.GC.KeepAlive(this);
         return hash;
      }
   }
}
