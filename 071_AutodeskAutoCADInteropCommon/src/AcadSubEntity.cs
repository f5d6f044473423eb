/*
 * Interface over IAcadSubEntity, with ComConversionLoss set and new routed to AcadSubEntityClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  
  [Guid("13496270-FC8A-4E19-8A92-F2A83775B5F7"), ComConversionLoss, CoClass(typeof (AcadSubEntityClass)), ComImport]
  public interface AcadSubEntity : IAcadSubEntity
  {
  }
}
