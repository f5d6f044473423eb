/*
 * Defines three statuses for an admin privilege check: granted, not granted, or timed out.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Display.Web
{
   public enum AdminPrivilegeKeyStatus
   {
      ADMIN_PRIVILEGE, NOT_ADMIN_PRIVILEGE, TIME_OUT
   }
}
