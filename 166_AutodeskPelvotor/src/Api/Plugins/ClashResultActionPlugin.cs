/*
 * Abstract plugin base for clash results. Subclasses supply BeginExecute, a per-SavedItem
 * ExecuteAction and EndExecute; SupportsMultipleItems and CanExecute return true unless
 * overridden.
 */
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.Pelvotor.Api.Plugins;

public abstract class ClashResultActionPlugin : Plugin
{
  public abstract void BeginExecute();

  [return: MarshalAs(UnmanagedType.U1)]
  public abstract bool ExecuteAction(SavedItem item);

  public abstract void EndExecute();

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool SupportsMultipleItems() => true;

  [return: MarshalAs(UnmanagedType.U1)]
  public virtual bool CanExecute(SavedItem item) => true;
}
