using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;

namespace Autodesk.Map.IM.Map
{
    partial class ZoomFactorControlWeb
    {
        private Autodesk.Map.IM.Forms.GroupBox groupBoxMain;
        private Autodesk.Map.IM.Forms.GroupBox gbxPointFeatures;
        private Autodesk.Map.IM.Forms.GroupBox gbxLinestringFeatures;
        private Autodesk.Map.IM.Forms.Label lblInfo;
        private Autodesk.Map.IM.Forms.Label lblWidth;
        private Autodesk.Map.IM.Forms.Label lblHeight;
        private Autodesk.Map.IM.Forms.Label lblInfo2;
        private Autodesk.Map.IM.Forms.Label label1;
        private Autodesk.Map.IM.Forms.TextBox textDefaultWidth;
        private Autodesk.Map.IM.Forms.Label lblLengthUnitWidth;
        private Autodesk.Map.IM.Forms.TextBox textDefaultHeight;
        private Autodesk.Map.IM.Forms.Label lblLengthUnitHeight;
        private Autodesk.Map.IM.Forms.TextBox textMagnificationFactor;

        #region Otomatik oluşturulan Bileşen Tasarımcısı kodları
        /// <summary> 
        /// Tasarımcı desteği için gerekli olan metot - bu metodun 
        /// içeriğini kod düzenleyici ile değiştirmeyin.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomFactorControlWeb));
            this.groupBoxMain = new Autodesk.Map.IM.Forms.GroupBox();
            this.gbxPointFeatures = new Autodesk.Map.IM.Forms.GroupBox();
            this.lblInfo = new Autodesk.Map.IM.Forms.Label();
            this.lblWidth = new Autodesk.Map.IM.Forms.Label();
            this.lblHeight = new Autodesk.Map.IM.Forms.Label();
            this.textDefaultWidth = new Autodesk.Map.IM.Forms.TextBox();
            this.lblLengthUnitWidth = new Autodesk.Map.IM.Forms.Label();
            this.textDefaultHeight = new Autodesk.Map.IM.Forms.TextBox();
            this.lblLengthUnitHeight = new Autodesk.Map.IM.Forms.Label();
            this.gbxLinestringFeatures = new Autodesk.Map.IM.Forms.GroupBox();
            this.lblInfo2 = new Autodesk.Map.IM.Forms.Label();
            this.label1 = new Autodesk.Map.IM.Forms.Label();
            this.textMagnificationFactor = new Autodesk.Map.IM.Forms.TextBox();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.gbxPointFeatures);
            this.groupBoxMain.Controls.Add(this.gbxLinestringFeatures);
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            // 
            // gbxPointFeatures
            // 
            this.gbxPointFeatures.Controls.Add(this.lblInfo);
            this.gbxPointFeatures.Controls.Add(this.lblWidth);
            this.gbxPointFeatures.Controls.Add(this.lblHeight);
            this.gbxPointFeatures.Controls.Add(this.textDefaultWidth);
            this.gbxPointFeatures.Controls.Add(this.lblLengthUnitWidth);
            this.gbxPointFeatures.Controls.Add(this.textDefaultHeight);
            this.gbxPointFeatures.Controls.Add(this.lblLengthUnitHeight);
            resources.ApplyResources(this.gbxPointFeatures, "gbxPointFeatures");
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            // 
            // textDefaultWidth
            // 
            resources.ApplyResources(this.textDefaultWidth, "textDefaultWidth");
            // 
            // lblLengthUnitWidth
            // 
            resources.ApplyResources(this.lblLengthUnitWidth, "lblLengthUnitWidth");
            // 
            // textDefaultHeight
            // 
            resources.ApplyResources(this.textDefaultHeight, "textDefaultHeight");
            // 
            // lblLengthUnitHeight
            // 
            resources.ApplyResources(this.lblLengthUnitHeight, "lblLengthUnitHeight");
            // 
            // gbxLinestringFeatures
            // 
            this.gbxLinestringFeatures.Controls.Add(this.lblInfo2);
            this.gbxLinestringFeatures.Controls.Add(this.label1);
            this.gbxLinestringFeatures.Controls.Add(this.textMagnificationFactor);
            resources.ApplyResources(this.gbxLinestringFeatures, "gbxLinestringFeatures");
            // 
            // lblInfo2
            // 
            resources.ApplyResources(this.lblInfo2, "lblInfo2");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // textMagnificationFactor
            // 
            resources.ApplyResources(this.textMagnificationFactor, "textMagnificationFactor");
            // 
            // ZoomFactorControlWeb
            // 
            this.ContainerName = "textMagnificationFactor";
            this.Controls.Add(this.groupBoxMain);
            resources.ApplyResources(this, "$this");

        }

        #endregion

    }
}
