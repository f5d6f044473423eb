namespace Autodesk.Map.IM.Tools.DataValidation.Reflection.OptimizedMethodCall
{
    /// <summary>
    /// Calls a method on the target with the given arguments and returns its result (null for a
    /// void method).
    /// </summary>
    public delegate object MethodInvoke(object target, params object[] parameters);
}
