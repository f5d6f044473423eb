using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
   /// <summary>
   /// The member of TimelinerSelection that no file held: the description behind DisplayString.
   /// </summary>
   public partial class TimelinerSelection
   {
      private unsafe void DescribeSelection(out string description)
      {
         NativeHandleImpl.RuntimeChecks(this, true);
         char* text = NativeFunctions.LcTimelinerSelection_Describe(GetNativePtr());
         GC.KeepAlive(this);
         description = null == text ? string.Empty : new string(text);
      }
   }
}
