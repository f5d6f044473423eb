using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Keeps a form's position (and, when asked, its size) in the user's disk settings: restored
    /// when the form loads, stored when it closes.
    /// </summary>
    internal class FormLocatorDisk
    {
        private const string Theme = "FormLocation";
        private readonly Form _Form;
        private readonly bool _SaveSize;
        private readonly string _Name;
        private readonly Disk _Settings = new Disk();

        public FormLocatorDisk(Form form, bool saveSize)
        {
            _Form = form;
            _SaveSize = saveSize;
            _Name = form.GetType().FullName;
            form.Load += FormLoad;
            form.FormClosing += FormClosing;
        }

        private void FormLoad(object sender, EventArgs e)
        {
            int left = _Settings.ReadInt32(Theme, _Name + ".Left", Dependency.CurrentUser, int.MinValue);
            int top = _Settings.ReadInt32(Theme, _Name + ".Top", Dependency.CurrentUser, int.MinValue);
            if (left == int.MinValue || top == int.MinValue)
            {
                return;
            }
            _Form.StartPosition = FormStartPosition.Manual;
            _Form.Location = new Point(left, top);
            if (_SaveSize)
            {
                int width = _Settings.ReadInt32(Theme, _Name + ".Width", Dependency.CurrentUser, _Form.Width);
                int height = _Settings.ReadInt32(Theme, _Name + ".Height", Dependency.CurrentUser, _Form.Height);
                _Form.Size = new Size(width, height);
            }
        }

        private void FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_Form.WindowState != FormWindowState.Normal)
            {
                return;
            }
            _Settings.Write(Theme, _Name + ".Left", Dependency.CurrentUser, _Form.Left);
            _Settings.Write(Theme, _Name + ".Top", Dependency.CurrentUser, _Form.Top);
            if (_SaveSize)
            {
                _Settings.Write(Theme, _Name + ".Width", Dependency.CurrentUser, _Form.Width);
                _Settings.Write(Theme, _Name + ".Height", Dependency.CurrentUser, _Form.Height);
            }
        }
    }
}
