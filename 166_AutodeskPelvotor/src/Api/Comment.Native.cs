using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
   /// <summary>
   /// The members of Comment that read its native record.
   /// </summary>
   public partial class Comment
   {
      private unsafe CommentStatus GetStatus()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         var status = (CommentStatus)NativeMethods.CommentGetStatus(GetNativePtr());
         System.GC.KeepAlive(this);
         return status;
      }

      private unsafe string GetUser()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         char* user = NativeMethods.CommentGetUser(GetNativePtr());
         System.GC.KeepAlive(this);
         return null == user ? string.Empty : new string(user);
      }

      /// <summary>
      /// The native record keeps the creation time as a UTC file time.
      /// </summary>
      private unsafe System.DateTime GetTime()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         long time = NativeMethods.CommentGetTime(GetNativePtr());
         System.GC.KeepAlive(this);
         return System.DateTime.FromFileTimeUtc(time);
      }

      private unsafe long SwigGetId()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         long id = NativeMethods.CommentGetId(GetNativePtr());
         System.GC.KeepAlive(this);
         return id;
      }
   }
}
