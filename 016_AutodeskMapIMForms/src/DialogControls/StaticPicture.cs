using Autodesk.Map.IM.Data.DataValidation;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data.MetaData;
using Microsoft.VisualBasic;
using System.Collections;
namespace Autodesk.Map.IM.Forms.DialogControls
{
	/// <summary>
	/// DialogControl "StaticPicture"
	/// </summary>
	[DialogControl("STATIC",62)]
	public sealed class StaticPicture : Control
	{
		private System.Windows.Forms.PictureBox mDesignTimePictureBox;
		private System.Windows.Forms.PictureBox _mPictureBox;
		private System.Windows.Forms.PictureBox mPictureBox
		{
			get
			{
				return this._mPictureBox;
			}
			// Synchronized locks on this instance for the setter only; the getter takes no lock.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._mPictureBox = value;
			}
		}
		private string mFileName;
		private bool mStretchImage;

		/// <summary>
		/// creates new StaticPicture
		/// </summary>
		public StaticPicture()
		{
			// Default:
			this.mStretchImage = true;
			
			if (IsDesktop)
			{
				// defines the picture box
				mPictureBox = new System.Windows.Forms.PictureBox();
				mPictureBox.Dock = DockStyle.Fill;
				mPictureBox.Location = new System.Drawing.Point(0, 0);
				mPictureBox.Size = new System.Drawing.Size(200, 80);
				// Matches the default of mStretchImage (true) until a file is loaded.
				mPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
				mPictureBox.TabIndex = 0;
				mPictureBox.TabStop = false;
				this.Controls.Add(mPictureBox);
				mPictureBox.Paint += PictureBox_Paint;
				// The container's Paint is hooked as well, so the picture box hidden during
				// LoadPicture reappears on the next repaint of either one.
				Container.Paint += PictureBox_Paint;
			}
		}
		/// <summary>
		/// This subroutine disposes this control
		/// <list type="table">
		///		<listheader>
		///			<term>Parameter</term>
		///			<description>Description</description>
		///		</listheader>
		///		<item>
		///			<term>disposing</term>
		///			<description>
		///			If disposing = True, this method has been called by code (not by the garbage collector). In this case you can
		///			dispose other objects that have references to this object.
		///			If disposing = False, this method has been called by the garbage collector. In this case you should not reference
		///			other objects that may be disposed yet, because the garbage collector calls the dispose-methods in no particular
		///			order. Otherwise the used objects are unstable.
		///			</description>
		///		</item>
		/// </list>
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (IsDesktop)
			{
				if (Container != null)
				{
					this.Container.Paint -= PictureBox_Paint;
				}
				
				if (mPictureBox != null)
				{
					this.mPictureBox.Paint -= PictureBox_Paint;
					mPictureBox.Dispose();
				}
				if (mDesignTimePictureBox != null) {
					this.mDesignTimePictureBox.Dispose();
				}
			}
		}
		#region 'Dialog-Element Properties'
		[DbSerializable]
		[Description("DescriptionStretchImage")]
		[Category("Specific")]
		[AttributeValidationRule("TB_GN_CONTROL", "STRETCHIMAGE")]
		public bool StretchImage
		{
			get
			{
				return mStretchImage;
			}
			set
			{
				mStretchImage = value;
			}
		}
		#endregion

		#region 'Dialog control properties'
		/// <summary>
		/// Dialog element filename 
		/// </summary>
		[DbSerializable]
		[Category("Specific")]
		[Description("DescriptionFileNameStaticPicture")]
		[ReadOnly(true)]
		[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.PictureFileNameEditor", typeof(UITypeEditor))]
		[AttributeValidationRule("TB_GN_CONTROL", "FILENAME")]
		public string FileName
		{
			get
			{
				return mFileName;
			}
			set
			{
				mFileName = value;
				// Setting the file name reloads the picture at once. Changing StretchImage alone
				// does not; it applies on the next load.
				LoadPicture();
			}
		}
		public string DefaultDirectory
		{
			get
			{
				return Dialog.ApplicationObject.PicsDirectory;
			}
		}
		#endregion

		/// <summary>
		/// Property Hides
		/// </summary>
		[Browsable(false)]
		public  string ToolTipText
		{
			get
			{
				return base.ToolTipText;
			}
			set
			{
				base.ToolTipText = value;
			}
		}
		
			/// <summary>
		/// Property hides
		/// </summary>
		[Browsable(false)]
		public string NextControl
		{
			get
			{
				return base.NextControl;
			}
			set
			{
				base.NextControl = value;
			}
		}
		/// <summary>
		/// Property hides
		/// </summary>
		[Browsable(false)]
		public string GroupLocked
		{
			get
			{
				return base.GroupLocked;
			}
			set
			{
				base.GroupLocked = value;
			}
		}
		protected override void OnTBInit(EventArgs e)
		{
			base.OnTBInit(e);

			// Any priority above 99 is reset to 10.
			if (this.Priority > 99)
			{
				this.Priority = 10;
			}
		}

		/// <summary>
		/// Load the picture into the picturebox
		/// </summary>
		private void LoadPicture()
		{
			// The picture box exists only on the desktop, so loading is skipped elsewhere.
			if (IsDesktop)
			{
				//If we have a valid pathname
				if (string.Compare(FileName ?? "", "", StringComparison.Ordinal) > 0)
				{
					//Make sure the picturebox are not visible...
					this.mPictureBox.Visible = false;
					try
					{
						//Is it a local path... or a SAC-path
						if (Strings.InStr(FileName, ":", CompareMethod.Binary) > 0 || Strings.Left(FileName, 2).CompareTo( @"\\") == 0)
						{
							// A path containing a colon (drive) or starting with "\\" (UNC) is
							// read from disk; anything else is looked up by name in the image
							// library.
							this.mPictureBox.Image = System.Drawing.Image.FromFile(FileName);
						}
						else
						{
							this.mPictureBox.Image = ImageResources.Desktop.Images.GetImage(FileName, true);
						}
					}
					catch (System.Exception)
					{
						//We could not load the picture.
						this.mPictureBox.Image = ImageResources.Desktop.IconAsImage.Empty;
					}
					//Should we strech the image
					if (StretchImage)
					{
						mPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
					}
					else
					{
						mPictureBox.SizeMode = PictureBoxSizeMode.Normal;
					}
					// If it is the design-time-mode, then we need to load the picture into the
					// design-time-picturebox.
					if (this.DesignTimeMode)
					{
						// Relies on mDesignTimePictureBox, which is created in OnTBDesignTimeInit.
						LoadDesignTimePicture();
					}
				}
				else
				{
				//In case of no filename, there can be no image:
					this.mPictureBox.Image = null;
				}
			}
		}
		
		void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			// Undoes the hiding done in LoadPicture once painting occurs.
			this.mPictureBox.Visible = true;
		}
		protected override void OnTBDesignTimeInit(EventArgs e)
		{
			base.OnTBDesignTimeInit(e);
			mDesignTimePictureBox = new System.Windows.Forms.PictureBox();
			// add a border around the control in form editor...
			DesignTimeControl.BorderStyle = BorderStyle.FixedSingle;
			DesignTimeControl.Controls.Add(mDesignTimePictureBox);
			mDesignTimePictureBox.Dock = DockStyle.Fill;
			// Disabled so the preview takes no input in the form editor.
			mDesignTimePictureBox.Enabled = false;
			// load the picture into the design-time-picturebox
			this.LoadDesignTimePicture();
		}
		
		protected override void OnTBDesignTimePropertyChanged(EventArgs e)
		{
			base.OnTBDesignTimePropertyChanged(e);
			// load the picture into the design-time-picturebox
			this.LoadDesignTimePicture();
		}
		
		/// <summary>
		/// Loads the picture into the design-time-picturebox
		/// </summary>
		private void LoadDesignTimePicture()
		{
			try
			{
				// Same path rule as LoadPicture; a failure falls back to the empty icon image.
				if (Strings.InStr(FileName, ":", CompareMethod.Binary) > 0 || Strings.Left(FileName, 2).CompareTo( @"\\") == 0)
				{
					this.mDesignTimePictureBox.Image = System.Drawing.Image.FromFile(FileName);
				}
				else
				{
					this.mDesignTimePictureBox.Image = ImageResources.Desktop.Images.GetImage(FileName, true);
				}
			}
			catch (System.Exception)
			{
				//We could not load the picture.
				this.mDesignTimePictureBox.Image = ImageResources.Desktop.IconAsImage.Empty;
			}
			//Should we strech the image
			if (StretchImage)
			{
				mDesignTimePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			}
			else
			{
				mDesignTimePictureBox.SizeMode = PictureBoxSizeMode.Normal;
			}
		}
		protected override void OnTBInitSupport(EventArgs e)
		{
			base.OnTBInitSupport(e);
			// Enables web rendering, so OnTBRender emits the IMG tag.
			EnableWebSupport = true;
		}
		/// <summary>
		///  returns always false - staticPictures does not need tabstop at all 
		/// </summary>
		public override bool HasTabStop
		{
			get
			{
				// A static picture never takes focus.
				return false;
			}
		}

		/// <summary>
		/// returns the control's value 
		/// </summary>
		public override string DisplayValue
		{
			get
			{
				// A picture carries no value, so the display value is always empty.
				return "";
			}
		}
		
		/// <summary>
		/// returns the webfilename
		/// </summary>
		private string GetWebFileName(string filename)
		{
			string tWebFileName = "";
			// Trimmed and upper-cased so alias prefixes match regardless of case; the returned
			// path is therefore upper case too.
			filename = (filename ?? "").Trim().ToUpper();

			// if the control has a filename assigned: continue
			if (filename.CompareTo("") > 0)
			{
				if (Strings.InStr(filename, ":", CompareMethod.Binary) > 0 || Strings.Left(filename, 2).CompareTo("\\\\") == 0)
				{
					tWebFileName = filename;
					string tAlias;
					DictionaryEntry tDictEntry;
					// The first alias that prefixes the path wins, so alias order decides
					// overlaps. Example: "c:\pics\logo.png" with alias "C:\PICS" mapped to "img"
					// gives "img" + "\LOGO.PNG", then "img/LOGO.PNG". With no matching alias, the
					// full local path is kept.
					foreach(DictionaryEntry dictionaryEntry  in Dialog.Document.DirectoryAliases )
					{
						tDictEntry =(DictionaryEntry )dictionaryEntry; 
						tAlias = tDictEntry.Key.ToString().ToUpper();

						if (Strings.Left(filename,tAlias.Length).CompareTo( tAlias) == 0)
						{
							// Strings.Mid is 1-based, so Length + 1 starts at the first character
							// after the alias.
							tWebFileName = System.Convert.ToString(tDictEntry.Value ) + Strings.Mid( filename,tAlias.Length + 1);
							break;
						}
					}
				}
				else
				{ 
					// A name without a drive colon or UNC prefix is an image-library name and is
					// served from the "Pics" folder.
					tWebFileName = "Pics/" + filename;
				}
			}
			else 
			{ 
				// An empty or blank name yields an empty SRC.
				tWebFileName = ""; 
			}
			
			//Change the filename into cross-platform format
			tWebFileName = tWebFileName.Replace(@"\", "/");
			
			return tWebFileName;
		}
		/// <summary>
		/// renders a WEB-Control
		/// </summary>
		protected override void OnTBRender(RenderEventArgs e)
		{
			base.OnTBRender(e);
			//get reference of stream
			Web.Stream pStream = e.Stream;
			pStream.Append("<IMG SRC='" + GetWebFileName(FileName) + "'\r\n");           //add filesource  
			
			//add position, size
			pStream.Append("       style   = 'position:absolute; Left:" + System.Convert.ToString(this.Left + e.x) + "; Top:" + System.Convert.ToString(this.Top + e.y) + ";");
			// Without stretching, no size is written and the browser shows the image at its
			// natural size, as PictureBoxSizeMode.Normal does on the desktop.
			if (StretchImage)
			{
				pStream.Append(" Width:" + System.Convert.ToString(Width) + "; height:" + System.Convert.ToString(Height) + ";");
			}

			pStream.Append(" z-index:100;'\r\n");
			pStream.Append(" border=0>\r\n");                         //set border

		}
		


		/// <summary>
		/// add's a database entry of this control  
		/// </summary>
		internal override void AddDatabaseEntry()
		{
			Data.Doc.Forms.StaticPictureControl tDataDocFormsControl = new Data.Doc.Forms.StaticPictureControl(Dialog.DataDocFormsDialog);
			// A new GUID gives every added entry a unique name.
			tDataDocFormsControl.Name = System.Guid.NewGuid().ToString() ;
			
			// adds the database element to the collection of controls
			this.Dialog.DataDocFormsDialog.Controls.Add(tDataDocFormsControl);
			
			// adds the reference of this element
			this.mDataDocFormsControl = tDataDocFormsControl;
			// The control's Id comes from the newly created data entry.
			Id = tDataDocFormsControl.ID;
		}
		/// <summary>
		/// Gets reference to desktop-control
		/// </summary>
		public System.Windows.Forms.PictureBox DesktopControl
		{
			get
			{
				// mPictureBox is only created on the desktop, so access is checked first.
				DesktopCheck();
				return mPictureBox;
			}
		}
	}
}
