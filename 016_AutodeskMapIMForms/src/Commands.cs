/*
 * Keeps CommandItem objects in a hashtable keyed by the trimmed, upper-cased name, so Add, Item,
 * Remove and Run ignore case and surrounding spaces. Add also writes that key onto the item as its
 * name. Enumeration yields the items in hashtable order.
 */
using System.Collections;

namespace Autodesk.Map.IM.Forms;

public class Commands : IEnumerable
{
    private Hashtable mItems;
    internal Commands()
    {
        mItems = new Hashtable();
    }

    public void Add(CommandItem command, string name)
    {
        name = name.Trim().ToUpper();
        // For example, ' open ' and 'Open' both become 'OPEN', so adding the second one throws.
        if (mItems.ContainsKey(name))
        {
            throw new System.Exception("Command '" + name + "' already exists");
        }
        command.SetName = name;
        mItems.Add(name, command);
    }

    public CommandItem? Item(string name)
    {
        name = name.Trim().ToUpper();
        // A missing key gives null from the Hashtable indexer, and the cast keeps it null; Run
        // turns that into a 'not found' exception.
        return (CommandItem)mItems[name];
    }

    public void Remove(string name)
    {
        name = name.Trim().ToUpper();
        mItems.Remove(name);
    }

    public void Run(string commandName)
    {
        Run(commandName, null);
    }

    public void Run(string commandName, object? value)
    {
        var command = Item(commandName);
        if (command is not null)
            command.Run(value);
        else
            throw new System.Exception("Command '" + commandName + "' not found");
    }

    public IEnumerator GetEnumerator()
    {
        return mItems.Values.GetEnumerator();
    }
}
