/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate {
    public class A_User_Defined_Type {
        public A_User_Defined_Type() {
        }
    }
}
