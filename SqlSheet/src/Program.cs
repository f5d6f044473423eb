using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new SqlSheetForm());
        }
    }
}
