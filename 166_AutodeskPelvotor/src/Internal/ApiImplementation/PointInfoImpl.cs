/*
 * Declares an empty internal class that holds no state and runs nothing.
 */
using Autodesk.Pelvotor.Api.Interop;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
   /// <summary>
   /// With no constructor written, C# supplies a parameterless one.
   /// </summary>
   internal class PointInfoImpl
   {

   }
}
