/*
 * A Windows Forms form that holds image resources: two image lists, plus buttons and picture boxes
 * whose images, sizes and positions come from the form's resource file. The constructor runs
 * InitializeComponent, which creates every component, fills each one from resources under its own
 * name, and adds the buttons and picture boxes to the form. Each component is reached through an
 * internal virtual property over its backing field. Dispose releases the container that owns the
 * two image lists, and the base form releases the child controls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms;

/// <summary>
/// Marked obsolete with no message, so code that references this type gets a warning, not an error.
/// </summary>
[global::System.Obsolete]
public class FormImages : Form
{
	/// <summary>
	/// Owns the two image lists, because they are built with it in InitializeComponent. It stays
	/// null until then, which is why Dispose checks it.
	/// </summary>
	private IContainer components;

	/// <summary>
	/// Each backing field below carries this attribute, naming the property that wraps it.
	/// </summary>
	[AccessedThroughProperty("MenuDialogImageList")]
	private ImageList _MenuDialogImageList;

	[AccessedThroughProperty("ImgWindowClose")]
	private System.Windows.Forms.Button _ImgWindowClose;

	[AccessedThroughProperty("ImgTabPageFlyout")]
	private System.Windows.Forms.Button _ImgTabPageFlyout;

	[AccessedThroughProperty("ImgTabPageClose")]
	private System.Windows.Forms.Button _ImgTabPageClose;

	[AccessedThroughProperty("ImgWindowMaximize")]
	private System.Windows.Forms.Button _ImgWindowMaximize;

	[AccessedThroughProperty("ImgGeneric")]
	private System.Windows.Forms.PictureBox _ImgGeneric;

	[AccessedThroughProperty("ImgDown")]
	private System.Windows.Forms.PictureBox _ImgDown;

	[AccessedThroughProperty("ImgCheckAll")]
	private System.Windows.Forms.Button _ImgCheckAll;

	[AccessedThroughProperty("ImgUnCheckAll")]
	private System.Windows.Forms.Button _ImgUnCheckAll;

	[AccessedThroughProperty("ProjectOpenDialogImageList")]
	private ImageList _ProjectOpenDialogImageList;

	[AccessedThroughProperty("ImgCheck")]
	private System.Windows.Forms.PictureBox _ImgCheck;

	[AccessedThroughProperty("ImgOpenFile")]
	private System.Windows.Forms.PictureBox _ImgOpenFile;

	[AccessedThroughProperty("imgFileSelection")]
	private System.Windows.Forms.PictureBox _imgFileSelection;

	[AccessedThroughProperty("ImgHighlight")]
	private System.Windows.Forms.Button _ImgHighlight;

	[AccessedThroughProperty("ImgFid")]
	private System.Windows.Forms.Button _ImgFid;

    public FormImages()
    {
        // Must run before any property is read, or every property returns null.
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        // When called from a finalizer (disposing false), the container is skipped because managed
        // objects may already be finalized.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // The base form disposes the controls in its Controls collection, which covers the buttons
        // and picture boxes that the container does not own.
        base.Dispose(disposing);
    }

    internal virtual ImageList MenuDialogImageList
	{
		get
		{
			return _MenuDialogImageList;
		}
		// A synchronized instance setter locks on the form object during the assignment; getters
		// take no lock.
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_MenuDialogImageList = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgWindowClose
	{
		get
		{
			return _ImgWindowClose;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgWindowClose = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgTabPageFlyout
	{
		get
		{
			return _ImgTabPageFlyout;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgTabPageFlyout = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgTabPageClose
	{
		get
		{
			return _ImgTabPageClose;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgTabPageClose = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgWindowMaximize
	{
		get
		{
			return _ImgWindowMaximize;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgWindowMaximize = value;
		}
	}

	/// <summary>
	/// Picture boxes get TabStop false in InitializeComponent, so keyboard focus skips them.
	/// </summary>
	internal virtual System.Windows.Forms.PictureBox ImgGeneric
	{
		get
		{
			return _ImgGeneric;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgGeneric = value;
		}
	}

	internal virtual System.Windows.Forms.PictureBox ImgDown
	{
		get
		{
			return _ImgDown;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgDown = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgCheckAll
	{
		get
		{
			return _ImgCheckAll;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgCheckAll = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgUnCheckAll
	{
		get
		{
			return _ImgUnCheckAll;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgUnCheckAll = value;
		}
	}

	/// <summary>
	/// Loaded from a serialized image stream holding three images, indexed 0 to 2.
	/// </summary>
	internal virtual ImageList ProjectOpenDialogImageList
	{
		get
		{
			return _ProjectOpenDialogImageList;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ProjectOpenDialogImageList = value;
		}
	}

	internal virtual System.Windows.Forms.PictureBox ImgCheck
	{
		get
		{
			return _ImgCheck;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgCheck = value;
		}
	}

	internal virtual System.Windows.Forms.PictureBox ImgOpenFile
	{
		get
		{
			return _ImgOpenFile;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgOpenFile = value;
		}
	}

	internal virtual System.Windows.Forms.PictureBox imgFileSelection
	{
		get
		{
			return _imgFileSelection;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_imgFileSelection = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgHighlight
	{
		get
		{
			return _ImgHighlight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgHighlight = value;
		}
	}

	internal virtual System.Windows.Forms.Button ImgFid
	{
		get
		{
			return _ImgFid;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_ImgFid = value;
		}
	}

	/// <summary>
	/// Runs BeginInit on the picture boxes and SuspendLayout before applying resources, so property
	/// changes are batched. ResumeLayout(false) followed by PerformLayout then lays out the form
	/// once. The image list for menu dialogs gets the key Empty.ico at index 0, and "$this" applies
	/// the form's own resource entries.
	/// </summary>
	[DebuggerStepThrough]
	private void InitializeComponent()
    {
		components = new Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(base.GetType());
		MenuDialogImageList = new ImageList(components);
		ImgWindowClose = new System.Windows.Forms.Button();
		ImgTabPageFlyout = new System.Windows.Forms.Button();
		ImgTabPageClose = new System.Windows.Forms.Button();
		ImgWindowMaximize = new System.Windows.Forms.Button();
		ImgGeneric = new System.Windows.Forms.PictureBox();
		ImgDown = new System.Windows.Forms.PictureBox();
		ImgCheckAll = new System.Windows.Forms.Button();
		ImgUnCheckAll = new System.Windows.Forms.Button();
		ProjectOpenDialogImageList = new ImageList(components);
		ImgCheck = new System.Windows.Forms.PictureBox();
		ImgOpenFile = new System.Windows.Forms.PictureBox();
		imgFileSelection = new System.Windows.Forms.PictureBox();
		ImgHighlight = new System.Windows.Forms.Button();
		ImgFid = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)ImgGeneric).BeginInit();
		((System.ComponentModel.ISupportInitialize)ImgDown).BeginInit();
		((System.ComponentModel.ISupportInitialize)ImgCheck).BeginInit();
		((System.ComponentModel.ISupportInitialize)ImgOpenFile).BeginInit();
		((System.ComponentModel.ISupportInitialize)imgFileSelection).BeginInit();
		SuspendLayout();
		MenuDialogImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("MenuDialogImageList.ImageStream");
		MenuDialogImageList.TransparentColor = System.Drawing.Color.Transparent;
		MenuDialogImageList.Images.SetKeyName(0, "Empty.ico");
		resources.ApplyResources(ImgWindowClose, "ImgWindowClose");
		ImgWindowClose.Name = "ImgWindowClose";
		resources.ApplyResources(ImgTabPageFlyout, "ImgTabPageFlyout");
		ImgTabPageFlyout.Name = "ImgTabPageFlyout";
		resources.ApplyResources(ImgTabPageClose, "ImgTabPageClose");
		ImgTabPageClose.Name = "ImgTabPageClose";
		resources.ApplyResources(ImgWindowMaximize, "ImgWindowMaximize");
		ImgWindowMaximize.Name = "ImgWindowMaximize";
		resources.ApplyResources(ImgGeneric, "ImgGeneric");
		ImgGeneric.Name = "ImgGeneric";
		ImgGeneric.TabStop = false;
		resources.ApplyResources(ImgDown, "ImgDown");
		ImgDown.Name = "ImgDown";
		ImgDown.TabStop = false;
		resources.ApplyResources(ImgCheckAll, "ImgCheckAll");
		ImgCheckAll.Name = "ImgCheckAll";
		resources.ApplyResources(ImgUnCheckAll, "ImgUnCheckAll");
		ImgUnCheckAll.Name = "ImgUnCheckAll";
		ProjectOpenDialogImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ProjectOpenDialogImageList.ImageStream");
		ProjectOpenDialogImageList.TransparentColor = System.Drawing.Color.Transparent;
		ProjectOpenDialogImageList.Images.SetKeyName(0, "");
		ProjectOpenDialogImageList.Images.SetKeyName(1, "");
		ProjectOpenDialogImageList.Images.SetKeyName(2, "");
		resources.ApplyResources(ImgCheck, "ImgCheck");
		ImgCheck.Name = "ImgCheck";
		ImgCheck.TabStop = false;
		resources.ApplyResources(ImgOpenFile, "ImgOpenFile");
		ImgOpenFile.Name = "ImgOpenFile";
		ImgOpenFile.TabStop = false;
		resources.ApplyResources(imgFileSelection, "imgFileSelection");
		imgFileSelection.Name = "imgFileSelection";
		imgFileSelection.TabStop = false;
		resources.ApplyResources(ImgHighlight, "ImgHighlight");
		ImgHighlight.Name = "ImgHighlight";
		resources.ApplyResources(ImgFid, "ImgFid");
		ImgFid.Name = "ImgFid";
		resources.ApplyResources(this, "$this");
		base.Controls.Add(ImgFid);
		base.Controls.Add(ImgHighlight);
		base.Controls.Add(imgFileSelection);
		base.Controls.Add(ImgOpenFile);
		base.Controls.Add(ImgCheck);
		base.Controls.Add(ImgCheckAll);
		base.Controls.Add(ImgUnCheckAll);
		base.Controls.Add(ImgDown);
		base.Controls.Add(ImgGeneric);
		base.Controls.Add(ImgWindowClose);
		base.Controls.Add(ImgTabPageFlyout);
		base.Controls.Add(ImgTabPageClose);
		base.Controls.Add(ImgWindowMaximize);
		base.Name = "FormImages";
		((System.ComponentModel.ISupportInitialize)ImgGeneric).EndInit();
		((System.ComponentModel.ISupportInitialize)ImgDown).EndInit();
		((System.ComponentModel.ISupportInitialize)ImgCheck).EndInit();
		((System.ComponentModel.ISupportInitialize)ImgOpenFile).EndInit();
		((System.ComponentModel.ISupportInitialize)imgFileSelection).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
