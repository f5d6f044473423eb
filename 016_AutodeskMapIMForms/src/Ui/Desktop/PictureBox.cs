/*
 * Desktop picture box that loads its image from a named resource when PictureFile is set, either
 * as an icon of IconSize pixels or as a plain image. Stretch is mapped onto the size mode.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ImageResources = Autodesk.Map.IM.ImageResources.Desktop;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public class PictureBox : System.Windows.Forms.PictureBox, IControl, IPictureBox
{
  private Autodesk.Map.IM.Forms.PictureBox mOwner;
  private string mPictureFile;
  private bool mIsIcon;
  private int mIconSize;

  internal PictureBox(Autodesk.Map.IM.Forms.PictureBox owner)
  {
    this.mOwner = owner;
    this.mIsIcon = false;
    this.mIconSize = 16;
    this.SizeMode = PictureBoxSizeMode.StretchImage;
  }

  public Control Owner => (Control) this.mOwner;

  internal bool IsIcon
  {
    get => this.mIsIcon;
    set => this.mIsIcon = value;
  }

  internal int IconSize
  {
    get => this.mIconSize;
    set => this.mIconSize = value;
  }

  public string PictureFile
  {
    get => this.mPictureFile;
    set
    {
      // An empty or null name is ignored, so the current image cannot be cleared through this
      // setter.
      if (Operators.CompareString(value, "", false) == 0)
        return;
      this.mPictureFile = value;
      try
      {
        // IsIcon and IconSize are only read at this point, so they must be set before PictureFile
        // for a change to affect the loaded image.
        if (this.IsIcon)
          this.Image = (System.Drawing.Image) Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage(this.mPictureFile, this.IconSize);
        else
          this.Image = (System.Drawing.Image) Autodesk.Map.IM.ImageResources.Desktop.Images.GetImage(this.mPictureFile, true);
      }
      catch (System.Exception ex)
      {
        // A failed load is swallowed: the new name is already stored, but the previous Image stays
        // shown.
        ProjectData.SetProjectError(ex);
        ProjectData.ClearProjectError();
      }
    }
  }

  public bool Stretch
  {
    get
    {
      switch (this.SizeMode)
      {
        case PictureBoxSizeMode.StretchImage:
          return true;
        default:
          return false;
      }
    }
    set
    {
      if (value)
        this.SizeMode = PictureBoxSizeMode.StretchImage;
      else
        this.SizeMode = PictureBoxSizeMode.AutoSize;
    }
  }
}
