/*
 * Defines a report picture control that keeps an image file path in the Content column. At design
 * time, setting PictureFile loads the image into a PictureBox that fills the designer control and
 * stretches the image to fit. Relative paths are resolved against the installation's picture
 * directory. KeepSize is only stored here, in the Style column.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing.Design;
using Autodesk.Map.IM.Data.Tools;


namespace Autodesk.Map.IM.Forms.Report.Definition.Ctrls
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class Picture : Control
	{
		private Autodesk.Map.IM.Forms.Report.Control mDesignControl;
		private string mContent;
        private System.Windows.Forms.PictureBox mPictureBox;
		private bool mKeepSize;

		internal Picture(Controls controls) : base(controls)
		{
			mContent = "";
			mKeepSize = false;
			if (IsDesignTime()) {
				mDesignControl = new Autodesk.Map.IM.Forms.Report.Control();
				InitDesignControl(mDesignControl);
				mPictureBox = new System.Windows.Forms.PictureBox();
				mDesignControl.Controls.Add(mPictureBox);
				mPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
                mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
				mPictureBox.TabStop = false;
				mPictureBox.Enabled = false;
			}
		}

		/// <summary>
		/// A path is treated as absolute if it contains ':' or starts with two backslashes. Any
		/// other path is joined to PicDirectory, so "logo.png" becomes PicDirectory\logo.png. A
		/// missing file leaves the current image unchanged. If loading throws, DamageCreation.ico
		/// from the picture directory is shown instead. If that also fails, the error is dropped.
		/// </summary>
		private void LoadPicture()
		{
			if (IsDesignTime()) {
				try {
					string FullPath = null;
					//paths are always relative for validation purposes, starting from the project file path
					//just prepend the root directory to get a full path
                    if (Strings.InStr(this.PictureFile, ":", CompareMethod.Binary) > 0 ||
                        Operators.CompareString(Strings.Left(this.PictureFile, 2), "\\\\", false) == 0) {
                        //full path was specified without using the control wizard
                        FullPath = this.PictureFile;
                    } else {
                        FullPath = System.IO.Path.Combine(this.PicDirectory, this.PictureFile);
                    }
					if (System.IO.File.Exists(FullPath)) {
						mPictureBox.Image = Image.FromFile(FullPath);
					}
				} catch (System.Exception ex) {
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					try {
                        mPictureBox.Image = Image.FromFile(System.IO.Path.Combine(this.PicDirectory, "DamageCreation.ico"));
					} catch (System.Exception ex1) {
						Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex1);
						Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
					}
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
			}
		}

		[DbSerializable("Content")]
        [ReadOnly(false)]
        [Editor("Autodesk.Map.IM.Forms.Report.Editors.PictureFileEditor", typeof(UITypeEditor))]		
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_CONTROL", "CONTENT")]
        public string PictureFile {
			get { return mContent; }
			// Each assignment reloads the preview, but only at design time, where the PictureBox
			// exists.
			set {
				mContent = value;
				LoadPicture();
			}
		}

        [System.ComponentModel.Browsable(false)]
        public string PicDirectory {
            get {
                // Reads the directory from the installation info on every access, so it is not
                // cached in this control.
                return Config.InstallationInfo.PicsDirectory;
            }
        }

		[DbSerializable("Style")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_CONTROL", "STYLE")]
		public bool KeepSize {
			get { return mKeepSize; }
            set { mKeepSize = value; }
		}
	}
}
