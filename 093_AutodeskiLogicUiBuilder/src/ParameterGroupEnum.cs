/*
 * Seven parameter groups, ranging from model and user through linked and sheet metal.
 */
namespace Autodesk.iLogic.UiBuilder
{
   public enum ParameterGroupEnum {
       Model, Finish, User, Reference, Linked, LinkedExcel, SheetMetal }
}
