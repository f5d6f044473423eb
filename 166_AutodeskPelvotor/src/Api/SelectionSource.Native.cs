using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
   /// <summary>
   /// The text of a selection source, the native path it names, a member no file holds.
   /// </summary>
   public partial class SelectionSource
   {
      private unsafe string SwigToString()
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         char* text = NativeMethods.FindSelectionPathToString((LcOpFindSelectionPath*)NativeHandleImpl.GetHandle(this).ToPointer());
         GC.KeepAlive(this);
         return null == text ? string.Empty : new string(text);
      }
   }
}
