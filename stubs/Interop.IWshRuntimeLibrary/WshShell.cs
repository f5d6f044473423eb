// Stands in for the Windows Script Host shell (COM, IWshRuntimeLibrary), which the catalog uses to
// write and read .lnk shortcuts. There is no shell-link store here: CreateShortcut refuses, and
// Exec starts the named program or document.
using System;
using System.Diagnostics;

namespace IWshRuntimeLibrary
{
    public partial class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            throw new PlatformNotSupportedException("Windows shell shortcuts are not available: " + pathLink);
        }

        public object Exec(string command)
        {
            return Process.Start(command);
        }
    }
}
