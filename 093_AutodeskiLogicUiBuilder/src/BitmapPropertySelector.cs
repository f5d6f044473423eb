/*
 * Lets a property grid edit a BitmapWithFileName through a modal file-open dialog, and draws the
 * current bitmap as a thumbnail next to the value. EditValue opens the dialog in the current
 * image's folder when that folder still exists. Otherwise it opens in the last folder saved in
 * settings. After a pick, it stores the chosen folder back into settings so the next edit starts
 * there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;

#pragma warning disable IDE0130

namespace Autodesk.iLogic.UiBuilder;

/// <summary>
/// Type editor for accessing bitmaps - used in the spec dialogs. 
/// </summary>
class BitmapPropertySelector : UITypeEditor
{
	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	#region implemented abstract members of UITypeEditor

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		// A value of another type, or null, becomes null here, so the dialog opens with no
		// preselected file.
		BitmapWithFileName bmpf = value as BitmapWithFileName;

		using OpenFileDialog fileDlg = new();
		fileDlg.Filter = UiStrings.ImageFilesFilter + "|*.bmp;*.gif;*.png;*.jpg;*.jpeg;*.ico;*.tiff";
		fileDlg.RestoreDirectory = true;

		if (bmpf != null)
		{
			if (!string.IsNullOrEmpty(bmpf.FileName))
			{
				fileDlg.InitialDirectory = bmpf.DirectoryName;
				if (File.Exists(bmpf.FileName))
				{
					fileDlg.FileName = bmpf.FileName;
				}
			}
		}

		if (string.IsNullOrEmpty(fileDlg.InitialDirectory))
		{
			fileDlg.InitialDirectory = Properties.Settings.Default.ImageFolder;
		}

		if (fileDlg.ShowDialog() == DialogResult.OK)
		{
			Properties.Settings.Default.ImageFolder = Path.GetDirectoryName(fileDlg.FileName);
			return new BitmapWithFileName(fileDlg.FileName);
		}

		// Cancelling returns the original value, so the grid records no edit.
		return value;
	}

	public override bool GetPaintValueSupported(ITypeDescriptorContext context)
	{
		return true;
	}

	public override void PaintValue(PaintValueEventArgs e)
	{
		BitmapWithFileName bmpf = e.Value as BitmapWithFileName;
		if (bmpf == null)
		{
			return;
		}

		// Nothing is drawn when the image failed to load and left Bitmap null.
		Bitmap bmp = bmpf.Bitmap;
		if (bmp == null)
		{
			return;
		}

		Rectangle r = e.Bounds;

		e.Graphics.DrawImage(bmp, r);
	}
	#endregion
}
