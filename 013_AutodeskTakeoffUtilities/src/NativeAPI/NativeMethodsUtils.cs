using System;
using System.IO;
using System.Text;

namespace Autodesk.Takeoff.Utilities.NativeAPI
{
    /// <summary>
    /// System calls shared by the program.
    /// </summary>
    public static class NativeMethodsUtils
    {
        public const int MAX_PATH = 260;

        /// <summary>
        /// Creates an empty file "prefix" + hex number + ".tmp" in the directory and puts its path in
        /// tempFileName; with a non-zero unique number the name is built but no file is created.
        /// Returns the number used, 0 on failure.
        /// </summary>
        public static uint GetTempFileName(string pathName, string prefixString, uint unique, StringBuilder tempFileName)
        {
            string prefix = (prefixString ?? string.Empty).Length > 3 ? prefixString.Substring(0, 3) : prefixString ?? string.Empty;
            tempFileName.Length = 0;
            if (unique != 0)
            {
                tempFileName.Append(Path.Combine(pathName, string.Format("{0}{1:X}.tmp", prefix, unique & 0xFFFF)));
                return unique;
            }

            Random random = new Random();
            for (int attempt = 0; attempt < 0xFFFF; attempt++)
            {
                uint number = (uint)random.Next(1, 0x10000);
                string path = Path.Combine(pathName, string.Format("{0}{1:X}.tmp", prefix, number));
                try
                {
                    using (new FileStream(path, FileMode.CreateNew, FileAccess.Write))
                    {
                    }
                }
                catch (IOException)
                {
                    if (!Directory.Exists(pathName))
                    {
                        return 0;
                    }
                    continue;
                }
                tempFileName.Append(path);
                return number;
            }
            return 0;
        }

        /// <summary>
        /// Fills 256 bytes, one a virtual key, with the key's state: 0x80 while it is down. The
        /// modifier keys and the mouse buttons are reported. Returns true.
        /// </summary>
        public static bool GetKeyboardState(byte[] keyState)
        {
            System.Array.Clear(keyState, 0, keyState.Length);
            System.Windows.Forms.Keys modifiers = System.Windows.Forms.Control.ModifierKeys;
            System.Windows.Forms.MouseButtons buttons = System.Windows.Forms.Control.MouseButtons;
            SetDown(keyState, System.Windows.Forms.Keys.ShiftKey, (modifiers & System.Windows.Forms.Keys.Shift) != 0);
            SetDown(keyState, System.Windows.Forms.Keys.ControlKey, (modifiers & System.Windows.Forms.Keys.Control) != 0);
            SetDown(keyState, System.Windows.Forms.Keys.Menu, (modifiers & System.Windows.Forms.Keys.Alt) != 0);
            SetDown(keyState, System.Windows.Forms.Keys.LButton, (buttons & System.Windows.Forms.MouseButtons.Left) != 0);
            SetDown(keyState, System.Windows.Forms.Keys.RButton, (buttons & System.Windows.Forms.MouseButtons.Right) != 0);
            SetDown(keyState, System.Windows.Forms.Keys.MButton, (buttons & System.Windows.Forms.MouseButtons.Middle) != 0);
            return true;
        }

        private static void SetDown(byte[] keyState, System.Windows.Forms.Keys key, bool down)
        {
            if (down && (int)key < keyState.Length)
            {
                keyState[(int)key] = 0x80;
            }
        }
    }
}
