/*
 * Registers a file extension with the Windows shell by writing keys under HKEY_CLASSES_ROOT: the
 * extension key points to a type key named after the extension plus "file", which then gets an
 * optional description, default icon and open command. Registry permission errors are shown in a
 * message box instead of being thrown, while other exceptions propagate. The class cannot be
 * instantiated; its one static method does all the work.
 */
namespace Autodesk.Takeoff.Common
{
    using Microsoft.Win32;
    using System;
    using System.Security;
    using System.Windows.Forms;

    public sealed class ShellUtils
    {
        private ShellUtils()
        {
        }

        public static void RegisterExtension(string executablePath, string fileExtension, string fileExtensionDescription, string iconResourceIndex, string openCommand)
        {
            try
            {
                // An empty or null extension writes nothing at all, even when the other arguments
                // are set.
                if (!string.IsNullOrEmpty(fileExtension))
                {
                    // For example, extension "xyz" creates key ".xyz" whose default value is
                    // "xyzfile", and the remaining keys go under "xyzfile".
                    string name = fileExtension + "file";
                    using (RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("." + fileExtension))
                    {
                        // Passing null as the name writes the key's default (unnamed) value.
                        key.SetValue(null, name);
                    }
                    if (!string.IsNullOrEmpty(fileExtensionDescription))
                    {
                        using (RegistryKey descriptionKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(name))
                        {
                            descriptionKey.SetValue(null, fileExtensionDescription);
                        }
                    }
                    if (!string.IsNullOrEmpty(iconResourceIndex))
                    {
                        string subkey = name + @"\DefaultIcon";
                        using (RegistryKey iconKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(subkey))
                        {
                            // The icon value is the executable path, a comma, then the index, for
                            // example the path followed by ",0"; the path is used as given without
                            // checks.
                            iconKey.SetValue(null, executablePath + "," + iconResourceIndex);
                        }
                    }
                    if (!string.IsNullOrEmpty(openCommand))
                    {
                        string commandSubkey = name + @"\shell\open\command";
                        using (RegistryKey commandKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(commandSubkey))
                        {
                            // The command text is written verbatim, so any quoting or argument
                            // placeholder must already be in it.
                            commandKey.SetValue(null, openCommand);
                        }
                    }
                }
            }
            catch (SecurityException exception)
            {
                MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (UnauthorizedAccessException exception)
            {
                MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}
