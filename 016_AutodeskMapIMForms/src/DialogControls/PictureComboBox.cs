/*
 * A data-bound dialog control that stores a picture name chosen from the image files in a
 * directory. On the desktop it builds a composite: a text box, a left panel whose picture box
 * shows the chosen image, a drop-down button, and an owner-drawn combo box that the button opens.
 * On the web it renders an HTML select, or a read-only input in View and NoRecord modes. OnTBInit
 * calls InitPictures, which fills a name-keyed table and an ordered list from the directory.
 * Setting Value, typing in the text box and picking from the combo each look the name up in that
 * table to set the shown text and image.
 */
namespace Autodesk.Map.IM.Forms.DialogControls
{
	using System;
	using System.Collections;
	using System.Drawing.Design;
	using System.Globalization;
	using System.IO;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Autodesk.Map.IM.Data.DataValidation;
	using Autodesk.Map.IM.Data.Tools;
	using Autodesk.Map.IM.Forms.Events;
	using Autodesk.Map.IM.ImageResources.Desktop;

	[DialogControl("COMBOBOX", 33)]
	public sealed partial class PictureComboBox : ControlBaseDb
	{
		/// <summary>
		/// Combo box whose items are PictureItem objects; each item is drawn with its image in a
		/// column ItemWidth pixels wide and its text to the right.
		/// </summary>
		private class InternalPictureComboBox : System.Windows.Forms.ComboBox
		{
			/// <summary>
			/// Width of the image column in pixels. It is zero until OnTBInit copies the outer
			/// control's ItemWidth into it.
			/// </summary>
			private int mItemWidth;

			public int ItemWidth
			{
				get
				{
					int _mItemWidth = mItemWidth;
					return _mItemWidth;
				}
				set
				{
					mItemWidth = value;
				}
			}

			public InternalPictureComboBox()
				: base()
			{
				// With OwnerDrawFixed, OnDrawItem is called for every item and all items share one
				// height.
				base.DrawMode = DrawMode.OwnerDrawFixed;
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				System.Drawing.Graphics graphics = e.Graphics;
				// A negative index means there is no item to draw, so only the base drawing runs.
				if (e.Index < 0)
				{
					base.OnDrawItem(e);
					return;
				}
				// The cast relies on InitPictures adding nothing but PictureItem objects to the
				// list.
				PictureItem pictureItem = (PictureItem)base.Items[e.Index];
				System.Drawing.Color backColor = base.BackColor;
				// The image is inset 2 px from the top-left and loses 4 px of height; bounds
				// (0,0,144,20) with mItemWidth 20 give an image rect of (2,2,20,16).
				System.Drawing.Rectangle imageBounds = e.Bounds;
				imageBounds.Width = mItemWidth;
				imageBounds.X += 2;
				imageBounds.Y += 2;
				imageBounds.Height -= 4;
				System.Drawing.RectangleF textBounds = e.Bounds;
				// Text starts just past the image column: with mItemWidth 20 and bounds width 144,
				// the text rect begins at x 22 and is 122 wide.
				textBounds.X = mItemWidth + 2;
				textBounds.Width -= mItemWidth + 2;
				// A selected row gets the highlight fill, and its text is drawn in the control's
				// back color so it contrasts.
				if ((e.State & DrawItemState.Selected) != 0)
				{
					graphics.FillRectangle(new SolidBrush(System.Drawing.SystemColors.Highlight), e.Bounds);
					if (pictureItem.Image != null)
					{
						graphics.DrawImage(pictureItem.Image, imageBounds);
					}
					graphics.DrawString(pictureItem.Text, base.Font, new SolidBrush(backColor), textBounds);
				}
				else
				{
					graphics.FillRectangle(new SolidBrush(backColor), e.Bounds);
					if (pictureItem.Image != null)
					{
						graphics.DrawImage(pictureItem.Image, imageBounds);
					}
					graphics.DrawString(pictureItem.Text, base.Font, new SolidBrush(base.ForeColor), textBounds);
				}
				// The base call raises the DrawItem event after the custom painting.
				base.OnDrawItem(e);
			}
		}

		/// <summary>
		/// List entry pairing a picture name (the file name without its extension) with its image.
		/// ToString returns the name.
		/// </summary>
		private class PictureItem
		{
			private System.Drawing.Image mImage;

			private string mText;

			public System.Drawing.Image Image
			{
				get
				{
					System.Drawing.Image _mImage = mImage;
					return _mImage;
				}
				set
				{
					mImage = value;
				}
			}

			public string Text
			{
				get
				{
					string _mText = mText;
					return _mText;
				}
				set
				{
					mText = value;
				}
			}

			public PictureItem()
			{
				// The empty-text item is the "no picture" entry that InitPictures always puts
				// first.
				mText = "";
			}

			public override string ToString()
			{
				string _mText = mText;
				return _mText;
			}
		}

		[AccessedThroughProperty("mPictureComboBox")]
		private InternalPictureComboBox _mPictureComboBox;

		private InternalPictureComboBox mPictureComboBox
		{
			get
			{
				return _mPictureComboBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The setter moves the SelectedIndexChanged handler from the old combo to the new
				// one, so only the current instance is wired. The TextBox and Button setters below
				// do the same for their events.
				EventHandler handler = mPictureComboBox_SelectedIndexChanged;
				InternalPictureComboBox internalPictureComboBox = _mPictureComboBox;
				if (internalPictureComboBox != null)
				{
					internalPictureComboBox.SelectedIndexChanged -= handler;
				}
				_mPictureComboBox = value;
				internalPictureComboBox = _mPictureComboBox;
				if (internalPictureComboBox != null)
				{
					internalPictureComboBox.SelectedIndexChanged += handler;
				}
			}
		}

		[AccessedThroughProperty("mPicture")]
		private System.Windows.Forms.PictureBox _mPicture;

		private System.Windows.Forms.PictureBox mPicture
		{
			get
			{
				return _mPicture;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mPicture = value;
			}
		}

		[AccessedThroughProperty("mPanelLeft")]
		private System.Windows.Forms.Panel _mPanelLeft;

		private System.Windows.Forms.Panel mPanelLeft
		{
			get
			{
				return _mPanelLeft;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mPanelLeft = value;
			}
		}

		[AccessedThroughProperty("mPanelOutter")]
		private System.Windows.Forms.Panel _mPanelOutter;

		private System.Windows.Forms.Panel mPanelOutter
		{
			get
			{
				return _mPanelOutter;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mPanelOutter = value;
			}
		}

		[AccessedThroughProperty("mTextBox")]
		private System.Windows.Forms.TextBox _mTextBox;

		private System.Windows.Forms.TextBox mTextBox
		{
			get
			{
				return _mTextBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = mTextBox_TextChanged;
				System.Windows.Forms.TextBox textBox = _mTextBox;
				if (textBox != null)
				{
					textBox.TextChanged -= handler;
				}
				_mTextBox = value;
				textBox = _mTextBox;
				if (textBox != null)
				{
					textBox.TextChanged += handler;
				}
			}
		}

		[AccessedThroughProperty("mButton")]
		private System.Windows.Forms.Button _mButton;

		private System.Windows.Forms.Button mButton
		{
			get
			{
				return _mButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = mButton_Click;
				System.Windows.Forms.Button button = _mButton;
				if (button != null)
				{
					button.Click -= handler;
				}
				_mButton = value;
				button = _mButton;
				if (button != null)
				{
					button.Click += handler;
				}
			}
		}

		/// <summary>
		/// Maps picture name to PictureItem. After InitPictures it always holds the "" key, so
		/// mTextBox_TextChanged can look up an empty value.
		/// </summary>
		private Hashtable mPictureList;

		/// <summary>
		/// Holds the same items in directory order, empty entry first, and supplies the web
		/// select's options.
		/// </summary>
		private ArrayList mWebPictureList;

		/// <summary>
		/// Set to false while code writes the text box, so mTextBox_TextChanged ignores changes
		/// that do not come from the user.
		/// </summary>
		private bool mAllowTextChangedEvent;

		private string mPictureDirectory;

		/// <summary>
		/// The defaults of 17 skip the property setters, which raise any value below 20 up to 20.
		/// </summary>
		private int mItemHeight;

		private int mItemWidth;

		/// <summary>
		/// The stored picture name, kept apart from the displayed text, which may be "name - text".
		/// </summary>
		private string mValue;

		/// <summary>
		/// Displayed text: the desktop text box, or WebValue on the web.
		/// </summary>
		private string TextValue
		{
			get
			{
				string result = ((!IsDesktop) ? WebValue : mTextBox.Text);
				return result;
			}
			set
			{
				if (IsDesktop)
				{
					// The event is suppressed around the write so the handler does not reparse the
					// text and reset mValue.
					mAllowTextChangedEvent = false;
					mTextBox.Text = value;
					mAllowTextChangedEvent = true;
				}
				else
				{
					WebValue = value;
				}
			}
		}

		[DbSerializable("FileName")]
		[Category("Specific")]
		[Description("DescriptionPictureDirectory")]
		[ReadOnly(true)]
		[Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.DirectoryNameEditor", typeof(UITypeEditor))]
		[AttributeValidationRule("TB_GN_CONTROL", "FILENAME")]
		public string PictureDirectory
		{
			get
			{
				string _mPictureDirectory = mPictureDirectory;
				return _mPictureDirectory;
			}
			set
			{
				mPictureDirectory = value;
			}
		}

		public string DefaultDirectory => base.Application.PicsDirectory;

		[DbSerializable("ItemHeight")]
		[Description("DescriptionItemHeight")]
		[Category("Specific")]
		[AttributeValidationRule("TB_GN_CONTROL", "ITEMHEIGHT")]
		public int ItemHeight
		{
			get
			{
				int _mItemHeight = mItemHeight;
				return _mItemHeight;
			}
			set
			{
				mItemHeight = value;
				// The minimum is 20 px, so a value of 12 is stored as 20.
				if (mItemHeight < 20)
				{
					mItemHeight = 20;
				}
			}
		}

		[DbSerializable("ItemWidth")]
		[Description("DescriptionItemWidth")]
		[Category("Specific")]
		[AttributeValidationRule("TB_GN_CONTROL", "ITEMWIDTH")]
		public int ItemWidth
		{
			get
			{
				int _mItemWidth = mItemWidth;
				return _mItemWidth;
			}
			set
			{
				mItemWidth = value;
				if (mItemWidth < 20)
				{
					mItemWidth = 20;
				}
			}
		}

		public override string Value
		{
			get
			{
				string _mValue = mValue;
				return _mValue;
			}
			set
			{
				mValue = value;
				// A null value skips the lookup, because Hashtable throws on a null key.
				PictureItem pictureItem = (value == null) ? null : (PictureItem)mPictureList[value];
				// An unknown name is shown as it is; "pump" with no pump file displays "pump" and
				// clears the image.
				if (pictureItem == null)
				{
					string text = mValue;
					if (text == null)
					{
						text = "";
					}
					TextValue = text;
				}
				else if (Operators.CompareString(mValue, "", false) == 0)
				{
					TextValue = "";
				}
				else if (Operators.CompareString(pictureItem.Text, mValue, false) == 0)
				{
					TextValue = mValue;
				}
				else
				{
					// The name and the item text differ, so both are shown, e.g. "pump - Pump
					// Station".
					TextValue = mValue + " - " + pictureItem.Text;
				}
				if (IsDesktop)
				{
					mPicture.BorderStyle = BorderStyle.None;
					// VB CompareString treats null as "", so a null value also clears the image. A
					// border appears only for a known, non-empty name.
					if (Operators.CompareString(value, "", false) == 0)
					{
						mPicture.Image = null;
					}
					else if (pictureItem == null)
					{
						mPicture.Image = null;
					}
					else
					{
						mPicture.BorderStyle = BorderStyle.FixedSingle;
						if (pictureItem.Image == null)
						{
							mPicture.Image = null;
						}
						else
						{
							mPicture.Image = pictureItem.Image;
						}
					}
				}
			}
		}

		/// <summary>
		/// The filter expression is built from the stored name, not from the displayed text, using
		/// the column's name and type.
		/// </summary>
		public override string FilterValue
		{
			get
			{
				string result = Tools.GetFilterValue(base.Dialog.ConnectionTools, base.ColumnName, mValue, base.ColumnDefinition.Type);
				return result;
			}
		}

		/// <summary>
		/// Grid and display output both use the shown text, not the bare name.
		/// </summary>
		public override string GridValue => TextValue;

		public override string DisplayValue => TextValue;

		/// <summary>
		/// On the web only the lists and defaults are set up; all child controls exist only on the
		/// desktop.
		/// </summary>
		public PictureComboBox()
			: base()
		{
			mPictureList = new Hashtable();
			mWebPictureList = new ArrayList();
			mAllowTextChangedEvent = true;
			mPictureDirectory = "";
			mItemHeight = 17;
			mItemWidth = 17;
			if (IsDesktop)
			{
				_ = new ResourceManager(typeof(ComboBox));
				mPictureComboBox = new InternalPictureComboBox();
				mTextBox = new System.Windows.Forms.TextBox();
				mButton = new System.Windows.Forms.Button();
				mPicture = new System.Windows.Forms.PictureBox();
				mPanelLeft = new System.Windows.Forms.Panel();
				mPanelOutter = new System.Windows.Forms.Panel();
				mPictureComboBox.DrawMode = DrawMode.OwnerDrawFixed;
				mPictureComboBox.Location = new System.Drawing.Point(0, 0);
				mPictureComboBox.Name = "mPictureComboBox";
				// The combo is added after the outer panel, so it sits behind it in z-order.
				// OnTBInit moves it to the container's bottom edge so that its list opens below
				// the visible text box.
				mPictureComboBox.Size = new System.Drawing.Size(144, 23);
				mPictureComboBox.TabIndex = 0;
				mPictureComboBox.Text = "PictureComboBox1";
				mTextBox.BorderStyle = BorderStyle.None;
				// Fill docking lets the text box take the outer panel's space left of the
				// left-docked picture panel.
				mTextBox.Dock = DockStyle.Fill;
				mTextBox.Location = new System.Drawing.Point(24, 0);
				mTextBox.Multiline = true;
				mTextBox.Name = "mTextBox";
				mTextBox.Size = new System.Drawing.Size(116, 20);
				mTextBox.TabIndex = 1;
				mTextBox.WordWrap = false;
				mButton.BackColor = System.Drawing.SystemColors.Control;
				mButton.Cursor = Cursors.Arrow;
				mButton.Image = IconAsImage.DropDown;
				mButton.Location = new System.Drawing.Point(112, 40);
				mButton.Name = "mButton";
				mButton.Size = new System.Drawing.Size(20, 40);
				mButton.TabIndex = 2;
				mPicture.Location = new System.Drawing.Point(2, 2);
				mPicture.Name = "mPicture";
				mPicture.Size = new System.Drawing.Size(20, 16);
				mPicture.TabIndex = 3;
				mPicture.BorderStyle = BorderStyle.None;
				mPicture.SizeMode = PictureBoxSizeMode.StretchImage;
				mPanelLeft.BackColor = System.Drawing.Color.White;
				mPanelLeft.Controls.Add(mPicture);
				mPanelLeft.Dock = DockStyle.Left;
				mPanelLeft.Location = new System.Drawing.Point(0, 0);
				mPanelLeft.Name = "mPanelLeft";
				mPanelLeft.Size = new System.Drawing.Size(24, 20);
				mPanelLeft.TabIndex = 4;
				mPanelLeft.BorderStyle = BorderStyle.None;
				mPanelOutter.BorderStyle = BorderStyle.Fixed3D;
				mPanelOutter.Controls.Add(mTextBox);
				mPanelOutter.Controls.Add(mPanelLeft);
				mPanelOutter.Location = new System.Drawing.Point(0, 0);
				mPanelOutter.Name = "mPanelOutter";
				mPanelOutter.Size = new System.Drawing.Size(144, 24);
				mPanelOutter.TabIndex = 5;
				this.Controls.Add(mPanelOutter);
				this.Controls.Add(mPictureComboBox);
				// The button is a child of the text box, docked to its right edge.
				mTextBox.Controls.Add(mButton);
				mButton.Dock = DockStyle.Right;
				((System.Windows.Forms.Control)base.Container).SizeChanged += Container_SizeChanged;
			}
		}

		/// <summary>
		/// Keeps the combo box, whose list the drop-down button opens, as wide as the control.
		/// </summary>
		private void Container_SizeChanged(object sender, EventArgs e)
		{
			mPictureComboBox.Width = base.Container.Width;
		}

		/// <summary>
		/// Container_SizeChanged is unhooked before the child controls are disposed, so a later
		/// resize of the container cannot reach them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (IsDesktop)
			{
				if (base.Container != null)
				{
					((System.Windows.Forms.Control)base.Container).SizeChanged -= Container_SizeChanged;
				}
				mPictureComboBox.Dispose();
				mPicture.Dispose();
				mPanelLeft.Dispose();
				mPanelOutter.Dispose();
				mTextBox.Dispose();
				mButton.Dispose();
			}
		}

		protected override void OnTBInitSupport(EventArgs e)
		{
			base.OnTBInitSupport(e);
			// Turns on the base class's default-value support for this control.
			base.EnableDefaultValueSupport = true;
		}

		/// <summary>
		/// Rebuilds the combo items, the name table and the web list from PictureDirectory. Calling
		/// it again discards the previous entries.
		/// </summary>
		private void InitPictures()
		{
			if (IsDesktop)
			{
				mPictureComboBox.Items.Clear();
			}
			mPictureList.Clear();
			mWebPictureList.Clear();
			// The blank entry comes first, so "no picture" is always selectable and the "" lookup
			// always succeeds.
			PictureItem pictureItem = new PictureItem();
			pictureItem.Text = "";
			pictureItem.Image = null;
			mWebPictureList.Add(pictureItem);
			mPictureList.Add("", pictureItem);
			if (IsDesktop)
			{
				mPictureComboBox.Items.Add(pictureItem);
			}
			string pictureFolder;
			// A path is taken as absolute if it contains ':' or starts with a UNC prefix.
			// Otherwise it is appended to PicsDirectory with no separator inserted, so "symbols\"
			// becomes PicsDirectory + "symbols\".
			if (Strings.InStr(PictureDirectory, ":", CompareMethod.Binary) > 0 || Operators.CompareString(Strings.Left(PictureDirectory, 2), "\\\\", false) == 0)
			{
				pictureFolder = PictureDirectory;
			}
			else
			{
				pictureFolder = base.Dialog.ApplicationObject.PicsDirectory + PictureDirectory;
			}
			// A missing folder leaves only the blank entry.
			if (!Directory.Exists(pictureFolder))
			{
				return;
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(pictureFolder);
			// Only files at the top level are read; subfolders are not searched.
			FileInfo[] files = directoryInfo.GetFiles("*.*");
			foreach (FileInfo fileInfo in files)
			{
				System.Drawing.Image icon;
				if (IsDesktop)
				{
					try
					{
						// Any exception while getting the image gives null, and the check below
						// then skips that file on the desktop.
						icon = IconAsImage.GetIconAsImage(fileInfo.Name);
					}
					catch (System.Exception projectError)
					{
						ProjectData.SetProjectError(projectError);
						icon = null;
						ProjectData.ClearProjectError();
					}
				}
				else
				{
					icon = null;
				}
				PictureItem fileItem = new PictureItem();
				// A file is listed only if its name contains a dot and, on the desktop, it
				// produced an image. On the web, icon is always null here.
				if ((icon != null || !IsDesktop) && fileInfo.Name.Contains("."))
				{
					// The name runs up to the last dot: for "valve.large.png" InStrRev returns 12
					// (1-based), so the first 11 characters, "valve.large", are kept.
					fileItem.Text = fileInfo.Name.Substring(0, checked(Strings.InStrRev(fileInfo.Name, ".", -1, CompareMethod.Binary) - 1));
					fileItem.Image = icon;
					// With duplicate names such as valve.png and valve.gif, the first file found
					// wins and later ones are skipped.
					if (!mPictureList.ContainsKey(fileItem.Text))
					{
						mPictureList.Add(fileItem.Text, fileItem);
						mWebPictureList.Add(fileItem);
						if (IsDesktop)
						{
							mPictureComboBox.Items.Add(fileItem);
						}
					}
				}
			}
		}

		private void mButton_Click(object sender, EventArgs e)
		{
			// Opens the hidden combo's list and gives it focus so keys move through the items.
			mPictureComboBox.DroppedDown = true;
			mPictureComboBox.Focus();
		}

		private void mPictureComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Choosing an item sets Value, which updates the text and the picture. A dialog in
			// View mode then switches to its default mode so the change can be edited.
			PictureItem pictureItem = (PictureItem)mPictureComboBox.SelectedItem;
			Value = pictureItem.Text;
			mPicture.Image = pictureItem.Image;
			if (base.Dialog.Mode == DialogMode.View)
			{
				base.Dialog.Mode = (DialogMode)base.Dialog.DefaultMode;
			}
		}

		/// <summary>
		/// In the designer a disabled drop-down button, 22 px scaled for high DPI, is docked on the
		/// right as a visual cue.
		/// </summary>
		protected override void OnTBDesignTimeInit(EventArgs e)
		{
			base.OnTBDesignTimeInit(e);
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			((System.Windows.Forms.Control)this.DesignTimeControl).Controls.Add(button);
			button.Dock = DockStyle.Right;
			button.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
			button.BackColor = System.Drawing.SystemColors.Control;
			button.Image = IconAsImage.DropDown;
			button.Enabled = false;
		}

		protected override void OnTBInit(EventArgs e)
		{
			base.OnTBInit(e);
			if (IsDesktop)
			{
				InitMainControl(mTextBox);
				mTextBox.BorderStyle = BorderStyle.None;
				mPictureComboBox.ItemHeight = ItemHeight;
				mPictureComboBox.ItemWidth = ItemWidth;
				// The combo is placed at the container's bottom, so its list drops just under the
				// control.
				mPictureComboBox.Top = checked(((System.Windows.Forms.Control)base.Container).Height - mPictureComboBox.Height);
				mButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
			}
			// Pictures load after the item sizes are copied, and on the web too, since rendering
			// needs mWebPictureList.
			InitPictures();
		}

		protected override void OnTBRecordMoved(RecordMovedEventArgs e)
		{
			base.OnTBRecordMoved(e);
			// The database value is turned into a string by ValueConverter before it goes through
			// Value, which also sets the shown text and image.
			Value = Conversions.ToString(ValueConverter.Convert(RuntimeHelpers.GetObjectValue(base.DBValue), (Type)null, (object)null, (CultureInfo)null));
		}

		protected override void OnTBModeChanged(EventArgs e)
		{
			base.OnTBModeChanged(e);
			DialogMode mode = base.Dialog.Mode;
			// The value is cleared in AddNew, Filter and NoRecord modes; other modes keep the
			// current value.
			switch (mode)
			{
			case DialogMode.AddNew:
			case DialogMode.Filter:
			case DialogMode.NoRecord:
				Value = "";
				break;
			}
			if (IsDesktop)
			{
				// The left panel matches the mode background so it blends with the text box.
				mPanelLeft.BackColor = ModeBackColor;
			}
		}

		protected override void OnTBRender(RenderEventArgs e)
		{
			base.OnTBRender(e);
			Autodesk.Map.IM.Forms.Web.Stream stream = e.Stream;
			string style;
			if (!base.Dialog.GridMode)
			{
				stream.Append("<p \r\n");
				// Outside grid mode a right-aligned caption fills the space left of the field,
				// ending 5 px before the field's left edge.
				stream.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(base.Top + e.y) + "px; width:" + Conversions.ToString(base.Left + e.x - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
				stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
				stream.Append("</p>\r\n");
				style = "position:absolute; left:" + Conversions.ToString(base.Left + e.x) + "px; top:" + Conversions.ToString(base.Top + e.y) + "px; width:" + Conversions.ToString(base.Width) + "px; height:" + Conversions.ToString(base.Height) + "px;";
			}
			else
			{
				style = "width:100%;";
			}
			DialogMode mode = base.Dialog.Mode;
			// View and NoRecord render a read-only text input holding the displayed text, with a
			// grey background for NoRecord.
			if (mode == DialogMode.View || mode == DialogMode.NoRecord)
			{
				stream.Append("<input type    = \"text\" \r\n");
				stream.Append(" readonly = \"readonly\" \r\n");
				stream.Append("       style   = '" + style + " font-family:arial; font-size:xx-small;z-index:1000;\r\n");
				if (base.Dialog.Mode == DialogMode.NoRecord)
				{
					stream.Append("background: #d4d0c8;");
				}
				stream.Append("'\r\n");
				stream.Append("       name    = '" + base.Guid + "'\r\n");
				stream.Append("       value   = '" + Forms.Tools.ToHtml(TextValue) + "'\r\n");
				stream.Append("/>\r\n");
			}
			else
			{
				string textValue = TextValue;
				string value = Value;
				stream.Append("<select name='" + base.Guid + "'\r\n");
				stream.Append("       size=1\r\n");
				stream.Append("       style   = '" + style + " font-family:arial; font-size:xx-small;z-index:1000;\r\n");
				DialogMode mode2 = base.Dialog.Mode;
				switch (mode2)
				{
				case DialogMode.Edit:
				case DialogMode.AddNew:
					// The background shows the mode: coral for a mandatory field and yellow
					// otherwise in Edit and AddNew, green for Filter, pink for GlobalUpdate.
					if (IsMandatory)
					{
						stream.Append(" background:LightCoral;");
					}
					else
					{
						stream.Append(" background: #ffff66;");
					}
					break;
				case DialogMode.Filter:
					stream.Append(" background: #99ff00;");
					break;
				case DialogMode.GlobalUpdate:
					stream.Append(" background: #ffccff;");
					break;
				case DialogMode.NoRecord:
					stream.Append(" background: #d4d0c8;");
					break;
				}
				stream.Append("'\r\n");
				stream.Append(">\r\n");
				// The current value is emitted first as the selected option. Its value is the
				// stored name and its label is the displayed text.
				if (Operators.CompareString("", textValue, false) == 0)
				{
					stream.Append("<option selected value=''>\r\n");
				}
				else
				{
					stream.Append("<option selected value='" + Forms.Tools.ToHtml(value) + "'>" + Forms.Tools.ToHtml(textValue) + "\r\n");
				}
				bool listAllPictures = true;
				mode2 = base.Dialog.Mode;
				// A locked control in Edit or Filter offers only the current option, so no other
				// picture can be posted.
				if ((mode2 == DialogMode.Edit || mode2 == DialogMode.Filter || mode2 == DialogMode.NoRecord) && IsLocked)
				{
					listAllPictures = false;
				}
				if (listAllPictures)
				{
					IEnumerator enumerator = default(IEnumerator);
					try
					{
						enumerator = mWebPictureList.GetEnumerator();
						while (enumerator.MoveNext())
						{
							PictureItem pictureItem = (PictureItem)enumerator.Current;
							// Each option posts the bare name, which OnTBPreRender reads back into
							// Value.
							stream.Append("<option value='" + Forms.Tools.ToHtml(pictureItem.Text) + "'>" + Forms.Tools.ToHtml(pictureItem.Text) + "\r\n");
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
				}
				stream.Append("</select>\r\n");
			}
		}

		private void mTextBox_TextChanged(object sender, EventArgs e)
		{
			// Runs only on user edits: it switches a View-mode dialog to its default mode, then
			// keeps the trimmed text that StrSplit leaves before the dash, so "pump - Pump
			// Station" gives "pump".
			if (mAllowTextChangedEvent)
			{
				if (base.Dialog.Mode == DialogMode.View)
				{
					base.Dialog.Mode = (DialogMode)base.Dialog.DefaultMode;
				}
				string text = mTextBox.Text;
				string namePart = "";
				Forms.Tools.StrSplit(ref text, ref namePart, "-");
				text = text.Trim();
				// A name not in the table is stored as "", which clears the picture.
				if (mPictureList.ContainsKey(text))
				{
					mValue = text;
				}
				else
				{
					mValue = "";
				}
				PictureItem pictureItem = (PictureItem)mPictureList[mValue];
				if (IsDesktop)
				{
					mPicture.BorderStyle = BorderStyle.None;
					if (Operators.CompareString(mValue, "", false) == 0)
					{
						mPicture.Image = null;
					}
					else if (pictureItem == null)
					{
						mPicture.Image = null;
					}
					else
					{
						mPicture.BorderStyle = BorderStyle.FixedSingle;
						if (pictureItem.Image == null)
						{
							mPicture.Image = null;
						}
						else
						{
							mPicture.Image = pictureItem.Image;
						}
					}
				}
			}
		}

		protected override void OnTBPreRender(PreRenderEventArgs e)
		{
			base.OnTBPreRender(e);
			if (base.Dialog.Mode != DialogMode.NoRecord && base.Dialog.Mode != DialogMode.View)
			{
				// Reads the posted field named by the control's Guid; a missing field counts as
				// "". View and NoRecord post nothing editable, so they are skipped.
				string form = e.Page.get_Form(base.Guid);
				if (form == null)
				{
					form = "";
				}
				Value = form;
			}
		}

		internal override void AddDatabaseEntry()
		{
			// Creates the metadata record for this control with a new GUID name, adds it to the
			// dialog's control list, and takes its ID as this control's Id.
			Autodesk.Map.IM.Data.Doc.Forms.PictureComboBoxControl pictureComboBoxControl = new Autodesk.Map.IM.Data.Doc.Forms.PictureComboBoxControl(base.Dialog.DataDocFormsDialog);
			((Autodesk.Map.IM.Data.Doc.Forms.Control)pictureComboBoxControl).Name = System.Guid.NewGuid().ToString();
			((Autodesk.Map.IM.Data.MetaData.MetaDataList<Autodesk.Map.IM.Data.Doc.Forms.Control>)base.Dialog.DataDocFormsDialog.Controls).Add(pictureComboBoxControl);
			mDataDocFormsControl = pictureComboBoxControl;
			Id = ((Autodesk.Map.IM.Data.Doc.Forms.Control)pictureComboBoxControl).ID;
		}
	}
}
