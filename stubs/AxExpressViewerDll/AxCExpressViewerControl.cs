// Stands in for the WinForms host of the drawing viewer ActiveX control (AxExpressViewerDll): a
// plain control that keeps the source path and hands out the viewer object. No document is
// loaded here, so it has no document handler.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxExpressViewerDll
{
    public class AxCExpressViewerControl : Control, ISupportInitialize
    {
        private readonly ExpressViewerDll.CExpressViewerControlClass ocx = new ExpressViewerDll.CExpressViewerControlClass();

        public AxHost.State OcxState { get; set; }

        public string SourcePath { get; set; }

        public new bool RightToLeft
        {
            get { return base.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
            set { base.RightToLeft = value ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No; }
        }

        public object DocumentHandler
        {
            get { return null; }
        }

        public object GetOcx()
        {
            return ocx;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
