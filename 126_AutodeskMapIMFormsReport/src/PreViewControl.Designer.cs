using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report
{
    [DesignerGenerated()]
    internal partial class PreViewControl : UserControl
    {

        // UserControl 重写 Dispose，以清理组件列表。
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is object)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        // Visual Basic 组件设计器所必需的
        private System.ComponentModel.IContainer components;


        internal virtual Panel PanelOutter
        {
            get
            {
                return _PanelOutter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelOutter = value;
            }
        }

        internal virtual System.Windows.Forms.PrintPreviewControl PrintPreview
        {
            get
            {
                return _PrintPreview;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_PrintPreview = _PrintPreview;
                if (withEventsField_PrintPreview is object)
                {
                    withEventsField_PrintPreview.StartPageChanged -= PrintPreview_StartPageChanged;
                }

                _PrintPreview = value;
                {
                    withEventsField_PrintPreview = _PrintPreview;
                    if (withEventsField_PrintPreview is object)
                    {
                        withEventsField_PrintPreview.StartPageChanged += PrintPreview_StartPageChanged;
                    }
                }
            }
        }

        internal virtual Panel PanelPreViewTop
        {
            get
            {
                return _PanelPreViewTop;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelPreViewTop = value;
            }
        }

        internal virtual ComboBox ListPercentage
        {
            get
            {
                return _ListPercentage;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ListPercentage = _ListPercentage;
                if (withEventsField_ListPercentage is object)
                {
                    withEventsField_ListPercentage.SelectedIndexChanged -= ListPercentage_SelectedIndexChanged;
                }

                _ListPercentage = value;
                {
                    withEventsField_ListPercentage = _ListPercentage;
                    if (withEventsField_ListPercentage is object)
                    {
                        withEventsField_ListPercentage.SelectedIndexChanged += ListPercentage_SelectedIndexChanged;
                    }
                }
            }
        }

        internal virtual Label LabelPage
        {
            get
            {
                return _LabelPage;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelPage = value;
            }
        }

        internal virtual Button ButtonMoveLast
        {
            get
            {
                return _ButtonMoveLast;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonMoveLast = _ButtonMoveLast;
                if (withEventsField_ButtonMoveLast is object)
                {
                    withEventsField_ButtonMoveLast.Click -= ButtonMoveLast_Click;
                }

                _ButtonMoveLast = value;
                {
                    withEventsField_ButtonMoveLast = _ButtonMoveLast;
                    if (withEventsField_ButtonMoveLast is object)
                    {
                        withEventsField_ButtonMoveLast.Click += ButtonMoveLast_Click;
                    }
                }
            }
        }

        internal virtual Button ButtonMoveNext
        {
            get
            {
                return _ButtonMoveNext;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonMoveNext = _ButtonMoveNext;
                if (withEventsField_ButtonMoveNext is object)
                {
                    withEventsField_ButtonMoveNext.Click -= ButtonMoveNext_Click;
                }

                _ButtonMoveNext = value;
                {
                    withEventsField_ButtonMoveNext = _ButtonMoveNext;
                    if (withEventsField_ButtonMoveNext is object)
                    {
                        withEventsField_ButtonMoveNext.Click += ButtonMoveNext_Click;
                    }
                }
            }
        }

        internal virtual Button ButtonMovePrevious
        {
            get
            {
                return _ButtonMovePrevious;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonMovePrevious = _ButtonMovePrevious;
                if (withEventsField_ButtonMovePrevious is object)
                {
                    withEventsField_ButtonMovePrevious.Click -= ButtonMovePrevious_Click;
                }

                _ButtonMovePrevious = value;
                {
                    withEventsField_ButtonMovePrevious = _ButtonMovePrevious;
                    if (withEventsField_ButtonMovePrevious is object)
                    {
                        withEventsField_ButtonMovePrevious.Click += ButtonMovePrevious_Click;
                    }
                }
            }
        }

        internal virtual Button ButtonMoveFirst
        {
            get
            {
                return _ButtonMoveFirst;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonMoveFirst = _ButtonMoveFirst;
                if (withEventsField_ButtonMoveFirst is object)
                {
                    withEventsField_ButtonMoveFirst.Click -= ButtonMoveFirst_Click;
                }

                _ButtonMoveFirst = value;
                {
                    withEventsField_ButtonMoveFirst = _ButtonMoveFirst;
                    if (withEventsField_ButtonMoveFirst is object)
                    {
                        withEventsField_ButtonMoveFirst.Click += ButtonMoveFirst_Click;
                    }
                }
            }
        }

        internal virtual Button ButtonPrint
        {
            get
            {
                return _ButtonPrint;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonPrint = _ButtonPrint;
                if (withEventsField_ButtonPrint is object)
                {
                    withEventsField_ButtonPrint.Click -= ButtonPrint_Click;
                }

                _ButtonPrint = value;
                {
                    withEventsField_ButtonPrint = _ButtonPrint;
                    if (withEventsField_ButtonPrint is object)
                    {
                        withEventsField_ButtonPrint.Click += ButtonPrint_Click;
                    }
                }
            }
        }

        internal virtual Panel PanelButtons
        {
            get
            {
                return _PanelButtons;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelButtons = value;
            }
        }

        internal virtual Button ButtonPDF
        {
            get
            {
                return _ButtonPDF;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonPDF = _ButtonPDF;
                if (withEventsField_ButtonPDF is object)
                {
                    withEventsField_ButtonPDF.Click -= ButtonPDF_Click;
                }

                _ButtonPDF = value;
                {
                    withEventsField_ButtonPDF = _ButtonPDF;
                    if (withEventsField_ButtonPDF is object)
                    {
                        withEventsField_ButtonPDF.Click += ButtonPDF_Click;
                    }
                }
            }
        }

        internal virtual Button ButtonHtml
        {
            get
            {
                return _ButtonHtml;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonHtml = _ButtonHtml;
                if (withEventsField_ButtonHtml is object)
                {
                    withEventsField_ButtonHtml.Click -= ButtonHtml_Click;
                }

                _ButtonHtml = value;
                {
                    withEventsField_ButtonHtml = _ButtonHtml;
                    if (withEventsField_ButtonHtml is object)
                    {
                        withEventsField_ButtonHtml.Click += ButtonHtml_Click;
                    }
                }
            }
        }

        internal virtual Button ButtonClose
        {
            get
            {
                return _ButtonClose;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonClose = _ButtonClose;
                if (withEventsField_ButtonClose is object)
                {
                    withEventsField_ButtonClose.Click -= ButtonClose_Click;
                }

                _ButtonClose = value;
                {
                    withEventsField_ButtonClose = _ButtonClose;
                    if (withEventsField_ButtonClose is object)
                    {
                        withEventsField_ButtonClose.Click += ButtonClose_Click;
                    }
                }
            }
        }

        internal virtual Panel PanelCloseButton
        {
            get
            {
                return _PanelCloseButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _PanelCloseButton = value;
            }
        }

        internal virtual Button ButtonAscii
        {
            get
            {
                return _ButtonAscii;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var withEventsField_ButtonAscii = _ButtonAscii;
                if (withEventsField_ButtonAscii is object)
                {
                    withEventsField_ButtonAscii.Click -= ButtonAscii_Click;
                }

                _ButtonAscii = value;
                {
                    withEventsField_ButtonAscii = _ButtonAscii;
                    if (withEventsField_ButtonAscii is object)
                    {
                        withEventsField_ButtonAscii.Click += ButtonAscii_Click;
                    }
                }
            }
        }

        // 注意: 以下过程是 Windows 窗体设计器所必需的
        // 可以使用 Windows 窗体设计器修改它。
        // 不要使用代码编辑器修改它。
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PreViewControl));
            PanelOutter = new Panel();
            PrintPreview = new System.Windows.Forms.PrintPreviewControl();
            PanelPreViewTop = new Panel();
            PanelButtons = new Panel();
            ButtonAscii = new Button();
            ButtonHtml = new Button();
            ButtonPrint = new Button();
            ButtonPDF = new Button();
            PanelCloseButton = new Panel();
            ButtonClose = new Button();
            ListPercentage = new ComboBox();
            LabelPage = new Label();
            ButtonMoveLast = new Button();
            ButtonMoveNext = new Button();
            ButtonMovePrevious = new Button();
            ButtonMoveFirst = new Button();
            PanelOutter.SuspendLayout();
            PanelPreViewTop.SuspendLayout();
            PanelButtons.SuspendLayout();
            PanelCloseButton.SuspendLayout();
            SuspendLayout();
            // 
            // PanelOutter
            // 
            PanelOutter.Controls.Add(PrintPreview);
            PanelOutter.Controls.Add(PanelPreViewTop);
            resources.ApplyResources(PanelOutter, "PanelOutter");
            PanelOutter.Name = "PanelOutter";
            // 
            // PrintPreview
            // 
            PrintPreview.AutoZoom = false;
            PrintPreview.MinimumSize = new Size(100, 100);
            resources.ApplyResources(PrintPreview, "PrintPreview");
            PrintPreview.Name = "PrintPreview";
            // 
            // PanelPreViewTop
            // 
            PanelPreViewTop.Controls.Add(PanelButtons);
            PanelPreViewTop.Controls.Add(PanelCloseButton);
            PanelPreViewTop.Controls.Add(ListPercentage);
            PanelPreViewTop.Controls.Add(LabelPage);
            PanelPreViewTop.Controls.Add(ButtonMoveLast);
            PanelPreViewTop.Controls.Add(ButtonMoveNext);
            PanelPreViewTop.Controls.Add(ButtonMovePrevious);
            PanelPreViewTop.Controls.Add(ButtonMoveFirst);
            resources.ApplyResources(PanelPreViewTop, "PanelPreViewTop");
            PanelPreViewTop.Name = "PanelPreViewTop";
            // 
            // PanelButtons
            // 
            PanelButtons.Controls.Add(ButtonAscii);
            PanelButtons.Controls.Add(ButtonHtml);
            PanelButtons.Controls.Add(ButtonPrint);
            PanelButtons.Controls.Add(ButtonPDF);
            resources.ApplyResources(PanelButtons, "PanelButtons");
            PanelButtons.Name = "PanelButtons";
            // 
            // ButtonAscii
            // 
            resources.ApplyResources(ButtonAscii, "ButtonAscii");
            ButtonAscii.Name = "ButtonAscii";
            // 
            // ButtonHtml
            // 
            resources.ApplyResources(ButtonHtml, "ButtonHtml");
            ButtonHtml.Name = "ButtonHtml";
            // 
            // ButtonPrint
            // 
            resources.ApplyResources(ButtonPrint, "ButtonPrint");
            ButtonPrint.Name = "ButtonPrint";
            // 
            // ButtonPDF
            // 
            resources.ApplyResources(ButtonPDF, "ButtonPDF");
            ButtonPDF.Name = "ButtonPDF";
            // 
            // PanelCloseButton
            // 
            PanelCloseButton.Controls.Add(ButtonClose);
            resources.ApplyResources(PanelCloseButton, "PanelCloseButton");
            PanelCloseButton.Name = "PanelCloseButton";
            // 
            // ButtonClose
            // 
            resources.ApplyResources(ButtonClose, "ButtonClose");
            ButtonClose.Name = "ButtonClose";
            // 
            // ListPercentage
            // 
            ListPercentage.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(ListPercentage, "ListPercentage");
            ListPercentage.Name = "ListPercentage";
            // 
            // LabelPage
            // 
            resources.ApplyResources(LabelPage, "LabelPage");
            LabelPage.Name = "LabelPage";
            // 
            // ButtonMoveLast
            // 
            resources.ApplyResources(ButtonMoveLast, "ButtonMoveLast");
            ButtonMoveLast.Name = "ButtonMoveLast";
            // 
            // ButtonMoveNext
            // 
            resources.ApplyResources(ButtonMoveNext, "ButtonMoveNext");
            ButtonMoveNext.Name = "ButtonMoveNext";
            // 
            // ButtonMovePrevious
            // 
            resources.ApplyResources(ButtonMovePrevious, "ButtonMovePrevious");
            ButtonMovePrevious.Name = "ButtonMovePrevious";
            // 
            // ButtonMoveFirst
            // 
            resources.ApplyResources(ButtonMoveFirst, "ButtonMoveFirst");
            ButtonMoveFirst.Name = "ButtonMoveFirst";
            // 
            // PreViewControl
            // 
            Controls.Add(PanelOutter);
            Name = "PreViewControl";
            resources.ApplyResources(this, "$this");
            // 
            // PreViewControl
            // 
            AutoScaleDimensions = new SizeF(Convert.ToSingle(HiDpi.GetMonitorStandardDpiX()), Convert.ToSingle(HiDpi.GetMonitorStandardDpiY()));
            AutoScaleMode = AutoScaleMode.Dpi;
            PanelOutter.ResumeLayout(false);
            PanelPreViewTop.ResumeLayout(false);
            PanelButtons.ResumeLayout(false);
            PanelCloseButton.ResumeLayout(false);
            ResumeLayout(false);
        }

        private Panel _PanelOutter;
        private System.Windows.Forms.PrintPreviewControl _PrintPreview;

        private Panel _PanelPreViewTop;
        private ComboBox _ListPercentage;
        private Label _LabelPage;
        private Button _ButtonMoveLast;
        private Button _ButtonMoveNext;
        private Button _ButtonMovePrevious;
        private Button _ButtonMoveFirst;
        private Button _ButtonPrint;
        private Panel _PanelButtons;
        private Button _ButtonPDF;
        private Button _ButtonHtml;
        private Button _ButtonClose;
        private Panel _PanelCloseButton;
        private Button _ButtonAscii;
    }
}
