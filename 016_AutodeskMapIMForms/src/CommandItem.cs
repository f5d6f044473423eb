/*
 * Holds a named command: Run wraps an optional value in CommandEventArgs and passes the Execute
 * event to Server.RaiseEv, and the name is set through SetName by the Commands collection.
 */
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms;

public class CommandItem
{
    public CommandItem() { mName = ""; }
    private string mName;
    public event CommandEventHandler? Execute;

    internal string SetName
    {
        set
        {
            // Once a name is set, assigning a different one throws, while assigning the same name
            // again is accepted.
            if (!string.IsNullOrEmpty(mName) & value != mName)
            {
                throw new System.Exception("You can not add a Command twice under a different Name (Command '" + Name + "')");
            }
            mName = value;
        }
    }

    public string Name => mName;

    public void Run()
    {
        Run(null);
    }

    public void Run(object? value)
    {
        var args = new CommandEventArgs { Value = value };
        Server.RaiseEv(Execute, this, args);
    }
}
