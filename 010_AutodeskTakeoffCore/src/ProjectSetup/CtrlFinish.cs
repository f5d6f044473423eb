/*
 * A StepControl page holding a single checkbox whose layout comes from the form's resources and
 * whose caption comes from a project-setup string resource. Both constructors leave the checkbox
 * unchecked. Only the constructor that takes a StepCommand also applies the host's default font to
 * the page's controls.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
    internal class CtrlFinish : StepControl
    {
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        public CheckBox chxCloseWindow;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlFinish));
            this.chxCloseWindow = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chxCloseWindow
            // 
            resources.ApplyResources(this.chxCloseWindow, "chxCloseWindow");
            this.chxCloseWindow.ForeColor = System.Drawing.SystemColors.Window;
            this.chxCloseWindow.Name = "chxCloseWindow";
            this.chxCloseWindow.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.chxCloseWindow);
            this.Name = "CtrlFinish";
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion

        public CtrlFinish()
        {
            InitializeComponent();
            chxCloseWindow.Text = Autodesk.Takeoff.Core.ProjectSetup.UI.Resources.ProjectSetupRes.STR_FINISH_CONGRADULATION_CHECKBOXTITLE;
            chxCloseWindow.Checked = false;
        }

        public CtrlFinish(StepCommand StepCmd)
            : base(StepCmd)
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the host settings' default font replaces
            // whatever font the resources gave each direct child control.
            System.Drawing.Font font = StepCommands.TakeoffInstance.TakeoffSettings.DefaultFont;
            foreach (Control ctrl in Controls)
            {
                ctrl.Font = font;
            }
            // The caption and unchecked state are set again here because this constructor does not
            // chain to the parameterless one.
            chxCloseWindow.Text = Autodesk.Takeoff.Core.ProjectSetup.UI.Resources.ProjectSetupRes.STR_FINISH_CONGRADULATION_CHECKBOXTITLE;
            chxCloseWindow.Checked = false;
        }
    }
}
