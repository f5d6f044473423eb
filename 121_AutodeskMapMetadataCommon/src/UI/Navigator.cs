/*
 * Wraps a BindingNavigator bar and its BindingSource in a user control, so callers can step
 * through a list, bind other controls to its current item and save the list as XML. Callers set
 * BindingDataSource, then attach controls with AddBindMapping. Moving with the bar or through
 * Position changes the current item, which those bindings follow, and raises PositionChange.
 * Button clicks are also reported through separate events, chosen by item name.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

namespace Autodesk.Map.Metadata.Common.UI
{
	public class Navigator : UserControl, IPopupControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.BindingNavigator bindingNavigator;
		private System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
		private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
		private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
		private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
		private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
		private System.Windows.Forms.BindingSource bindingSource;

        public event EventHandler Closing;
         
		/// <summary>
		/// InitializeComponent assigns the buttons to the bar, but the bar is connected to
		/// bindingSource only here, and until then its buttons have no list to move through.
		/// </summary>
		public Navigator()
		{

			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Assign the BindingSource object.
			bindingNavigator.BindingSource = this.bindingSource;


		}
		
		/// <summary>
		/// Passes straight through to bindingSource, so assigning a new list also rebinds the bar
		/// and every mapping made by AddBindMapping.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object BindingDataSource
		{
			get
			{
				return bindingSource.DataSource;
			}
			set
			{
				bindingSource.DataSource = value;
			}
		}

        /// <summary>
        /// Binds controlProperty of the target to dataSourceProperty of whichever item is current
        /// in bindingSource, so the control's value tracks navigation.
        /// </summary>
        public void AddBindMapping(Control bindTargetControl,
                                        string controlProperty, 
                                        string dataSourceProperty)
        {
            bindTargetControl.DataBindings.Add(controlProperty, bindingSource, dataSourceProperty);
        }

        /// <summary>
        /// Clears every data binding on the target, including ones that were not added through
        /// AddBindMapping.
        /// </summary>
        public void RemoveAllBindMapping(Control bindTargetControl)
        {
            bindTargetControl.DataBindings.Clear();
        }

		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Navigator Bar")]
		[System.ComponentModel.Description("Enable/Disable delete button")]
		public bool DeleteEnabled
		{
			get
			{
				return this.bindingNavigatorDeleteItem.Enabled;
			}
			set
			{
				this.bindingNavigatorDeleteItem.Enabled = value;
			}
		}
		
		/// <summary>
		/// Zero-based index of the current item, read from and written to bindingSource; setting it
		/// can raise PositionChange through bindingSource_PositionChanged.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Navigator Bar")]
		[System.ComponentModel.Description("Current position index of the binding list")]
		public int Position
		{
			get
			{
				return bindingSource.Position;
			}
			set
			{
				bindingSource.Position = value;
			}
		}
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("Navigator Bar")]
		[System.ComponentModel.Description("Occurs after the position changed")]
		public event EventHandler PositionChange;

		/// <summary>
		/// Relays PositionChanged with the same sender and arguments, so handlers receive the
		/// BindingSource rather than this control.
		/// </summary>
		private void bindingSource_PositionChanged(object sender, EventArgs e)
		{
            if (PositionChange != null)
                PositionChange(sender, e);
		}
		
		public void SaveDataSourceToXml(string file)
		{
			// The serializer is built for the runtime type of BindingDataSource, so a data source
			// must be set before saving.
			XmlSerializer serializer = new XmlSerializer(this.BindingDataSource.GetType());
			MemoryStream stream = new MemoryStream();
			// The file is created only after serializing succeeds, so a failed serialization leaves
			// it untouched.
			FileStream fileStream = null;
			
			try
			{
				serializer.Serialize(stream, this.BindingDataSource);

				fileStream = new FileStream(file, System.IO.FileMode.Create);
				stream.Position = 0;
				fileStream.Write(stream.ToArray(), 0, (Int32)stream.Length);
			}
			catch (Exception ex)
			{
				// The message is shown to the user and the exception is then rethrown, so callers
				// still see the failure.
				MessageBox.Show(ex.Message);
				throw;
			}
			finally
			{
				// Both streams are closed whether or not the write succeeded; fileStream is still
				// null if the failure came before the file was opened.
				stream.Close();
				if (fileStream != null)
					fileStream.Close();
			}
		}
		
		public void RemovesCurrent()
		{
			bindingSource.RemoveCurrent();
		}
		
		/// <summary>
		/// Keeps this control two pixels wider than the bar and exactly its height, following each
		/// resize of the bar.
		/// </summary>
		private void bindingNavigator_Resize(object sender, EventArgs e)
		{
			this.Size = new System.Drawing.Size(this.bindingNavigator.Size.Width + 2, this.bindingNavigator.Height);
		}

        public event EventHandler MovedToFirst;
        public event EventHandler MovedToPrevious;
        public event EventHandler MovedToNext;
        public event EventHandler MovedToLast;
        public event EventHandler Added;
        public event EventHandler Deleted;

		/// <summary>
		/// Each check compares the clicked item's Name with the names assigned in
		/// InitializeComponent, so renaming a button there silently stops its event; handlers
		/// receive the clicked item as sender.
		/// </summary>
		private void bindingNavigator_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Name == "bindingNavigatorMoveFirstItem" && MovedToFirst != null)
                MovedToFirst(e.ClickedItem, e);

			if (e.ClickedItem.Name == "bindingNavigatorMovePreviousItem" && MovedToPrevious != null)
                MovedToPrevious(e.ClickedItem, e);

			if (e.ClickedItem.Name == "bindingNavigatorMoveNextItem" && MovedToNext != null)
                MovedToNext(e.ClickedItem, e);

			if (e.ClickedItem.Name == "bindingNavigatorMoveLastItem" && MovedToLast != null)
                MovedToLast(e.ClickedItem, e);

			if (e.ClickedItem.Name == "bindingNavigatorAddNewItem" && Added != null)
                Added(e.ClickedItem, e);

			if (e.ClickedItem.Name == "bindingNavigatorDeleteItem" && Deleted != null)
                Deleted(e.ClickedItem, e);
		}

        public Control InnerControl
        {
            get { return this; }
        }
        public PopupResult Result
        {
            get { return PopupResult.OK; }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is the container that the bar and bindingSource were created in, so
			// disposing it releases both of them.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Navigator));
			this.bindingNavigator = new System.Windows.Forms.BindingNavigator(this.components);
			this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
			this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
			this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
			this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigator)).BeginInit();
			this.bindingNavigator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// bindingNavigator
			// 
			this.bindingNavigator.AddNewItem = this.bindingNavigatorAddNewItem;
			resources.ApplyResources(this.bindingNavigator, "bindingNavigator");
			this.bindingNavigator.CanOverflow = false;
			this.bindingNavigator.CountItem = this.bindingNavigatorCountItem;
			this.bindingNavigator.DeleteItem = this.bindingNavigatorDeleteItem;
			this.bindingNavigator.GripMargin = new System.Windows.Forms.Padding(0);
			this.bindingNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.bindingNavigatorMoveFirstItem,
			this.bindingNavigatorMovePreviousItem,
			this.bindingNavigatorSeparator,
			this.bindingNavigatorPositionItem,
			this.bindingNavigatorCountItem,
			this.bindingNavigatorSeparator1,
			this.bindingNavigatorMoveNextItem,
			this.bindingNavigatorMoveLastItem,
			this.bindingNavigatorSeparator2,
			this.bindingNavigatorAddNewItem,
			this.bindingNavigatorDeleteItem});
			this.bindingNavigator.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.bindingNavigator.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
			this.bindingNavigator.MoveLastItem = this.bindingNavigatorMoveLastItem;
			this.bindingNavigator.MoveNextItem = this.bindingNavigatorMoveNextItem;
			this.bindingNavigator.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
			this.bindingNavigator.Name = "bindingNavigator";
			this.bindingNavigator.PositionItem = this.bindingNavigatorPositionItem;
			this.bindingNavigator.Stretch = true;
			this.bindingNavigator.Resize += new System.EventHandler(this.bindingNavigator_Resize);
			this.bindingNavigator.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.bindingNavigator_ItemClicked);
			// 
			// bindingNavigatorAddNewItem
			// 
			resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
			this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
			// 
			// bindingNavigatorCountItem
			// 
			this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
			resources.ApplyResources(this.bindingNavigatorCountItem, "bindingNavigatorCountItem");
			// 
			// bindingNavigatorDeleteItem
			// 
			resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
			this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
			// 
			// bindingNavigatorMoveFirstItem
			// 
			resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
			this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorMoveFirstItem.Margin = new System.Windows.Forms.Padding(0);
			this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
			this.bindingNavigatorMoveFirstItem.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			// 
			// bindingNavigatorMovePreviousItem
			// 
			resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
			this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorMovePreviousItem.Margin = new System.Windows.Forms.Padding(0);
			this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
			// 
			// bindingNavigatorSeparator
			// 
			resources.ApplyResources(this.bindingNavigatorSeparator, "bindingNavigatorSeparator");
			this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
			// 
			// bindingNavigatorPositionItem
			// 
			resources.ApplyResources(this.bindingNavigatorPositionItem, "bindingNavigatorPositionItem");
			this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
			// 
			// bindingNavigatorSeparator1
			// 
			resources.ApplyResources(this.bindingNavigatorSeparator1, "bindingNavigatorSeparator1");
			this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
			// 
			// bindingNavigatorMoveNextItem
			// 
			resources.ApplyResources(this.bindingNavigatorMoveNextItem, "bindingNavigatorMoveNextItem");
			this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
			// 
			// bindingNavigatorMoveLastItem
			// 
			resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
			this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
			// 
			// bindingNavigatorSeparator2
			// 
			resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
			this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
			// 
			// bindingSource
			// 
			this.bindingSource.PositionChanged += new System.EventHandler(this.bindingSource_PositionChanged);
			// 
			// Navigator
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.bindingNavigator);
			this.Name = "Navigator";
			((System.ComponentModel.ISupportInitialize)(this.bindingNavigator)).EndInit();
			this.bindingNavigator.ResumeLayout(false);
			this.bindingNavigator.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
