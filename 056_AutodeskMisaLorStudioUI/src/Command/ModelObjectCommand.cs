/*
 * Delegates for events raised when a model object's collection or property changes.
 */
namespace Autodesk.MisaLor.Studio.UI.Command
{
    public delegate void ModelObjectCollectionChangeEventHandler(object sender, ModelObjectCollectionChangeEventArgs e);
    public delegate void ModelObjectPropertyChangeEventHandler(object sender, ModelObjectPropertyChangeEventArgs e);
}
