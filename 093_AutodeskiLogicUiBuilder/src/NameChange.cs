/*
 * Records form renames and replays them on storage. NameChangeCollection keeps one entry per
 * original name pointing at the latest name, so chained renames collapse and a rename back to the
 * original drops out. ChangeFormNames applies the map in two passes through temporary GUID names,
 * so swapped names never collide.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
  public class NameChange
  {
    public string OldName { get; private set; }
    public string NewName { get; private set; }
    public bool Changed { get; private set; }

    public NameChange(PropertyValueChangedEventArgs e)
    {
      // Only a change to the Label property counts as a rename. Any other property edit leaves
      // Changed false and both names null.
      if (e.ChangedItem.PropertyDescriptor.Name == "Label")
      {
        OldName = e.OldValue.ToString();
        NewName = e.ChangedItem.Value.ToString();
        Changed = true;
      }
    }

    /// <summary>No rename: both names null and Changed false.</summary>
    public NameChange()
    {
    }

    public NameChange(string oldName, string newName)
    {
      this.OldName = oldName;
      this.NewName = newName;
      // Renaming to the same name is recorded but not marked as a change.
      Changed = (oldName != newName);
    }
  }

  // Form register renames with this helper.
  // It keeps track of all form renames, accomulating renames,
  // returning the original name for the form specification and
  // initiating corresponding storage method calls to do the job.
  public class NameChangeCollection
  {
    public IDictionary<string, string> NameMap { get { return this.nameMap; } }

    public void AddNameChange(NameChange nameChange)
    {
      // Chains collapse: A→B followed by B→C leaves A→C, and A→B followed by B→A removes the
      // entry. Only the first matching entry is updated.
      foreach(KeyValuePair<string, string> kvp in nameMap)
        if (kvp.Value == nameChange.OldName)
        {
          if (kvp.Key == nameChange.NewName)
            nameMap.Remove(kvp.Key);
          else
            nameMap[kvp.Key] = nameChange.NewName;
          return;
        }
      nameMap[nameChange.OldName] = nameChange.NewName;
    }

    public string GetOriginalName(string newName)
    {
      // Reverse lookup through the map. A name that was never renamed maps to itself.
      foreach (KeyValuePair<string, string> kvp in nameMap)
        if (kvp.Value == newName)
        {
          return kvp.Key;
        }
      return newName;
    }

    public void ChangeFormNames(UiStorage storage)
    {
      List<KeyValuePair<string, string>> pending = new List<KeyValuePair<string, string>>();
      // Forms are first moved to unique temporary names and only then to their targets. For a swap
      // A→B, B→A, renaming directly would hit an existing name. Entries whose original form no
      // longer exists in storage are skipped.
      foreach(KeyValuePair<string, string> kvp in nameMap)
        if (storage.FormSpecificationExists(kvp.Key))
        {
          string tempName = System.Guid.NewGuid().ToString();
          storage.Rename(kvp.Key, tempName);
          pending.Add(new KeyValuePair<string, string>(tempName, kvp.Value));
        }
      foreach (KeyValuePair<string, string> p in pending)
        storage.Rename(p.Key, p.Value);
    }

    private Dictionary<string, string> nameMap = new Dictionary<string, string>();
  }
}
