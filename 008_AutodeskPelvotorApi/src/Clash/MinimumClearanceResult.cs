using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Clash
{
   /// <summary>
   /// Class holding the results of the <see cref="M:Autodesk.Navisworks.Api.Clash.DocumentClash.TryCalculateMinimumClearance(Autodesk.Navisworks.Api.ModelItemCollection,Autodesk.Navisworks.Api.ModelItemCollection,System.Boolean,Autodesk.Navisworks.Api.Clash.MinimumClearanceResult@)" />
   /// API call.
   /// </summary>
   public class MinimumClearanceResult
   {
      /// <summary>
      /// Instances are filled only by TryCalculateMinimumClearance, so every field is set on a
      /// successful result.
      /// </summary>
      private Point3D m_closest_point_on_selection1;
      private Point3D m_closest_point_on_selection2;
      /// <summary>
      /// These flags matter only when centrelines were requested; otherwise the native call leaves
      /// them false.
      /// </summary>
      private bool m_point1OnCenterline;
      private bool m_point2OnCenterline;

      /// <summary>
      /// Property representing the closest point on the first selection.
      /// </summary>
      public Point3D ClosestPointOnSelection1
      {
         get
         {
            return m_closest_point_on_selection1;
         }
         set
         {
            m_closest_point_on_selection1 = value;
         }
      }

      /// <summary>
      /// Property representing the closest point on the second selection.
      /// </summary>
      public Point3D ClosestPointOnSelection2
      {
         get
         {
            return m_closest_point_on_selection2;
         }
         set
         {
            m_closest_point_on_selection2 = value;
         }
      }

      /// <summary>
      /// Value is true if Point1 is the centreline of a piece of pipework.
      /// </summary>
      public bool Point1OnCenterline
      {
         // U1 marshals the bool as a single byte so it matches the native side.
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return m_point1OnCenterline;
         }
         [param: MarshalAs(UnmanagedType.U1)]
         set
         {
            m_point1OnCenterline = value;
         }
      }

      /// <summary>
      /// Value is true if Point2 is the centreline of a piece of pipework.
      /// </summary>
      public bool Point2OnCenterline
      {
         [return: MarshalAs(UnmanagedType.U1)]
         get
         {
            return m_point2OnCenterline;
         }
         [param: MarshalAs(UnmanagedType.U1)]
         set
         {
            m_point2OnCenterline = value;
         }
      }

      /// <summary>
      /// The internal constructor means plug-ins receive results but cannot create them.
      /// </summary>
      internal MinimumClearanceResult()
      {
      }
   }
}
