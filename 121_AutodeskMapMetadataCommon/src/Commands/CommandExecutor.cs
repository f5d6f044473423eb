/*
 * Base for adapters binding UI items to Command objects; InstanceAdded stores each item-to-command
 * pair, and subclasses look the command up again when that item is used.
 */
namespace Autodesk.Map.Metadata.Common.Commands
{
    public abstract class CommandExecutor
    {
        protected System.Collections.Hashtable _hashInstances;

        public abstract void Enable(object item, bool bEnable);
        public abstract void Check(object item, bool bCheck);
        public abstract void Visible(object item, bool bVisible);

        public CommandExecutor() {
            _hashInstances = new System.Collections.Hashtable();
        }

        public virtual void InstanceAdded(object item, Command cmd) {
            // Hashtable.Add throws if this same item is already registered.
            _hashInstances.Add(item, cmd);
        }

        protected Command GetCommandForInstance(object item) {
            // An item that was never registered yields null here.
            return _hashInstances[item] as Command;
        }
    }
}
