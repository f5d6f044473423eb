/*
 * Declares shared change-notification types for model objects: kinds of collection change, an
 * immutable record of one property change with its old and new values, handler delegates for
 * property and collection changes, and an interface for getting a command handler.
 */
using Autodesk.Gis.Map.Styling.Models;
using Autodesk.Gis.Map.Styling.Models.Extensions;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.Spatial.Studio.Framework.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.Command
{
    /// <summary>
    /// Add is fixed at 0, so the later members follow as 1 to 6 in the order written.
    /// </summary>
    public enum CollectionChangeType
    {
        Add = 0,
        AddRange,
        Insert,
        Remove,
        Replace,
        Move,
        Clear
    }

    public class ModelObjectPropertyChangeEventArgs
    {
        private string property;
        /// <summary>
        /// Both values are typed as object, so any value, including null, can be carried, and value
        /// types are boxed.
        /// </summary>
        private object oldValue, newValue;

        public ModelObjectPropertyChangeEventArgs(string property,
            object oldValue, object newValue)
        {
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public string Property
        {
            get { return property; }
        }

        public object OldValue
        {
            get { return oldValue; }
        }

        public object NewValue
        {
            get { return newValue; }
        }
    }

    public delegate void ModelObjectPropertyChangeEventHandler(object sender,
    ModelObjectPropertyChangeEventArgs e);

    public delegate void ModelObjectCollectionChangeEventHandler(object sender,
        ModelObjectCollectionChangeEventArgs e);

    public interface ICommandHandlerSource
    {
        CommandHandler GetCommandHandler();
    }
}
