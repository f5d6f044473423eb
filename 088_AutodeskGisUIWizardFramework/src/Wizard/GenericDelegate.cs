namespace Autodesk.Gis.UI.WizardFramework.Wizard
{
    /// <summary>
    /// Represents a method (or an anonymous method) having no parameters and having no return type.
    /// </summary>
    public delegate void GenericDelegate();
    /// <summary>
    /// Represents a method (or an anonymous method) having one parameter and having no return type.
    /// </summary>
    /// <typeparam name="T">First parameter type of the desired method.</typeparam>
    /// <param name="first">First parameter of the desired method.</param>
    public delegate void GenericDelegate<T>( T first );
}
