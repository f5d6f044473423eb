/*
 * The four iProperty sets: summary, project, status and custom.
 */
namespace Autodesk.iLogic.UiBuilder
{
   public enum iPropertySetEnum { Summary, Project, Status, Custom }
}
