// Stands in for the DevExpress WinForms suite: DevExpress.Skins.Info.SkinBlobXmlCreator, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Skins.Info
{
    /// <summary>
    /// Makes a skin from an assembly's embedded skin data. The data format is not read: the skin
    /// gets its name and the system colors.
    /// </summary>
    public partial class SkinBlobXmlCreator
    {
        public SkinBlobXmlCreator(string skinName, string skinResourcePath, System.Reflection.Assembly skinAssembly)
        {
            SkinName = skinName;
            SkinResourcePath = skinResourcePath;
            SkinAssembly = skinAssembly;
        }

        public string SkinName { get; private set; }
        public string SkinResourcePath { get; private set; }
        public System.Reflection.Assembly SkinAssembly { get; private set; }

        public virtual DevExpress.Skins.SkinContainer CreateSkin()
        {
            return new DevExpress.Skins.SkinContainer(SkinName);
        }
    }
}
