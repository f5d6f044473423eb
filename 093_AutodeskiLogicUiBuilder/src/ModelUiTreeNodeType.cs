/*
 * Enumerates tree node kinds: forms, layout containers, parameters, rules, iProperties, bitmaps
 * and controls.
 */
namespace Autodesk.iLogic.UiBuilder
{
   public enum ModelUiTreeNodeType
   {
      None, Form, Group, TabGroup, Row, Column, Parameter, Rule, iProperty, Bitmap, BitmapSource, BitmapFolder,
      FormButton, EmptySpace, Splitter, Label,
      CodeblocksRule
   }
}
