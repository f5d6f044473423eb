/*
 * A borderless, topmost popup form holding a BindingNavigator over a BindingSource. Callers bind
 * controls to the current item, step through items, add and delete them, and save the list as XML.
 * Navigator clicks are re-raised as MovedToFirst, MovedToPrevious, MovedToNext, MovedToLast, Added
 * and Deleted, and position changes as PositionChange. The delete button only raises DeletingItem,
 * so the caller does the removal, for example through RemovesCurrent. The window hides when
 * deactivated or when the pointer leaves the border panel's area widened by Offset; mouse capture
 * on that panel or the navigator keeps pointer moves coming.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Text;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class SimplePopupWindow : Form
    {
        /// <summary>
        /// Read once when the type is first used, so a DPI change later doesn't affect Offset.
        /// </summary>
        private static double dpiScale = HiDpi.GetDpiScalingValue();
        /// <summary>
        /// 25 pixels scaled for DPI; at scale 1.5, Convert.ToInt32(37.5) rounds to even and gives
        /// 38.
        /// </summary>
        private static int Offset = Convert.ToInt32(25 * dpiScale);
        /// <summary>
        /// Opacity of the window while the pointer is over its border rather than its content.
        /// </summary>
        private const double OpacityValue = 0.5;

        private IContainer components;
        private Panel _panelBorder;
        private Label label1;
        private BindingNavigator bindingNavigator;
        private ToolStripButton bindingNavigatorAddNewItem;
        private ToolStripButton bindingNavigatorDeleteItem;
        private ToolStripButton bindingNavigatorMoveFirstItem;
        private ToolStripButton bindingNavigatorMovePreviousItem;
        private ToolStripButton bindingNavigatorMoveNextItem;
        private ToolStripButton bindingNavigatorMoveLastItem;
        private ToolStripSeparator bindingNavigatorSeparator2;
        private BindingSource bindingSource;
        private ToolStripLabel bindingNavigatorCountItem;
        private ToolStripSeparator bindingNavigatorSeparator;
        private ToolStripTextBox bindingNavigatorPositionItem;
        private ToolStripSeparator bindingNavigatorSeparator1;
        private Panel _panelContent;
        
        public SimplePopupWindow()
        {
            InitializeComponent();
            // Ties the navigator's count and position items to bindingSource, so they follow its
            // list and Position.
            this.bindingNavigator.BindingSource = this.bindingSource;
            // While the navigator holds capture (granted in _panelBorder_MouseMove), this handler
            // hands capture back to the border panel once the pointer leaves the content bounds.
            this.Navigator.MouseMove += new MouseEventHandler(Navigator_MouseMove);
        }

        /// <summary>
        /// The Navigator BindingNavigator to easy visit data source.
        /// </summary>
        public BindingNavigator Navigator
        {
            get
            {
                return this.bindingNavigator;
            }
        }

        /// <summary>
        /// The binding data source displayed.
        /// </summary>
        [Browsable(false)]
        public Object BindingDataSource
        {
            get
            {
                return this.bindingSource.DataSource;
            }
            set
            {
                this.bindingSource.DataSource = value;
            }
        }

        /// <summary>
        /// Add two data bind pair.
        /// </summary>
        /// <param name="bindTargetControl">The target control will binding with the data source.</param>
        /// <param name="controlProperty">The control binding property's name.</param>
        /// <param name="dataSourceProperty">The data source binding property's name.</param>
        public void AddBindMapping(Control bindTargetControl, string controlProperty, string dataSourceProperty)
        {
            // Binding goes through bindingSource, so the control shows the property of whichever
            // item is current and follows navigation.
            bindTargetControl.DataBindings.Add(controlProperty, this.bindingSource, dataSourceProperty);
        }

        /// <summary>
        /// Remove all the mapping for the specified control.
        /// </summary>
        /// <param name="bindTargetControl">The target control will binding with the data source</param>
        public void RemoveAllBindMapping(Control bindTargetControl)
        {
            // Clears every binding on the control, including any not added through AddBindMapping.
            bindTargetControl.DataBindings.Clear();
        }

        /// <summary>
        /// Enable or disable the delete button in the navigtor bar.
        /// </summary>
        [Browsable(true), Category("Navigator Bar"), Description("Enable/Disable delete button")]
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
        /// When delete one item in data source.
        /// </summary>
        [Browsable(true), Category("Navigator Bar"), Description("when delete one item in data source")]
        public event EventHandler DeletingItem;

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            bool shouldExit = false;
            // Only the last remaining item is checked; with two or more items, DeletingItem is
            // raised without any check.
            if (this.bindingSource.Count == 1)
            {
                object dataSource = bindingSource[0];

                //Serialize this item into xml string, default behavior of Xml serializer is that it will 
                //serialize all the elements of the specified class regardless of whether or not it has values
                Type argumentType = dataSource.GetType();
                XmlSerializer Serializer = new XmlSerializer(argumentType);
                StringBuilder builder = new StringBuilder();
                XmlTextWriter tw = new XmlTextWriter(new StringWriter(builder));
                // XmlSerializer writes value-type members such as an int 0 or a bool false as
                // text, so only an item whose members all serialize to empty text, or are left
                // out, counts as blank below.
                Serializer.Serialize(tw, dataSource);
                tw.Flush();
                tw.Close();
                // load the xml document from the deserialized string
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(builder.ToString());
                // InnerText joins element text only, not attribute values, so data stored in
                // attributes doesn't make the item count as filled.
                if (String.IsNullOrEmpty(doc.DocumentElement.InnerText.Trim()))
                {
                    // Hiding first raises VisibleChanged, which releases the border panel's
                    // capture before the warning box opens.
                    Visible = false;
                    MessageBox.Show(ResourceMgr.Instance.GetString("PopupNavigator_Warning_CanNotDeleteLast"), ResourceMgr.Instance.GetString("Warning_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    shouldExit = true;
                }
            }
            if (shouldExit == false)
            {
                if (this.DeletingItem != null)
                {
                    // Raised with the delete button as sender; bindingNavigator_ItemClicked raises
                    // Deleted for the same click whether or not this check refused it.
                    this.DeletingItem(sender, e);
                }
            }
        }

        /// <summary>
        /// Current position index of the binding list
        /// </summary>
        [Browsable(true), Category("Navigator Bar"), Description("Current position index of the binding list")]
        public int Position
        {
            get
            {
                return bindingSource.Position;
            }
            set
            {
                // Moving the position raises bindingSource_PositionChanged and so PositionChange.
                bindingSource.Position = value;
            }
        }

        /// <summary>
        /// Occurs after the position changed
        /// </summary>
        [Browsable(true), Category("Navigator Bar"), Description("Occurs after the position changed")]
        public event EventHandler PositionChange;

        private void bindingSource_PositionChanged(object sender, EventArgs e)
        {
            if (this.PositionChange != null)
            {
                // Re-raised with the BindingSource as sender.
                PositionChange(sender, e);
            }
        }

        /// <summary>
        /// The file is created only after serializing succeeds. Errors in serializer construction
        /// or opening the file propagate. A serialization error is shown in a message box and
        /// rethrown, and the file is left untouched.
        /// </summary>
        public void SaveDataSourceToXml(string file)
        {
            // A null BindingDataSource throws here, before the try block, so no message box is
            // shown.
            XmlSerializer Serializer = new XmlSerializer(this.BindingDataSource.GetType());
            MemoryStream ms = new MemoryStream();
            FileStream fs = null;

            try
            {
                Serializer.Serialize(ms, this.BindingDataSource);
                // FileMode.Create truncates an existing file, but only after serializing to memory
                // has succeeded.
                fs = new FileStream(file, FileMode.Create);
                //Move to the head of the memory stream
                ms.Position = 0;
                fs.Write(ms.ToArray(), 0, (int)ms.Length);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw;
            }
            finally
            {
                ms.Close();
                if (fs != null)
                    fs.Close();
            }
        }
        /// <summary>
        /// Call the RemoveCurrent Method of the BindingSource
        /// </summary>
        public void RemovesCurrent()
        {
            // BindingSource.RemoveCurrent throws InvalidOperationException when there is no
            // current item, for example when the list is empty.
            bindingSource.RemoveCurrent();
        }

        private void bindingNavigator_Resize(object sender, EventArgs e)
        {
            this.Size = new Size(this.bindingNavigator.Size.Width + 2, this.bindingNavigator.Height);
        }

        public event EventHandler MovedToFirst;
        public event EventHandler MovedToPrevious;
        public event EventHandler MovedToNext;
        public event EventHandler MovedToLast;
        public event EventHandler Added;
        public event EventHandler Deleted;

        /// <summary>
        /// Routing depends on the item Name strings set in InitializeComponent; renaming an item
        /// silently stops its event.
        /// </summary>
        private void bindingNavigator_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Each event gets the clicked item, not the navigator, as sender.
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

        /// <summary>
        /// Gives the border panel capture so _panelBorder_MouseMove sees pointer moves even outside
        /// the form.
        /// </summary>
        public void SetCaptured()
        {
            this._panelBorder.Capture = true;
        }

        private void Navigator_MouseMove(object sender, MouseEventArgs e)
        {
            // The pointer location is tested against the content panel's bounds; outside them, the
            // border panel takes capture back and resumes tracking.
            if (this._panelContent.Bounds.Contains(e.Location) == false)
            {
                _panelBorder.Capture = true;
            }
        }

        private void _panelBorder_MouseMove(object sender, MouseEventArgs e)
        {
            // Worked example: border bounds (0,0,200,30) with Offset 25 become (-25,0,225,55). The
            // area extends 25 pixels to the left and 25 below, and the right and top edges are
            // unchanged.
            Rectangle extendedBounds = _panelBorder.Bounds;
            extendedBounds.Offset(0 - Offset, 0);
            extendedBounds.Width += Offset;
            extendedBounds.Height += Offset;
            if (!extendedBounds.Contains(e.Location))
            {
                // Hiding raises VisibleChanged, which drops the border panel's capture.
                this.Visible = false;
                return;
            }

            if (!_panelBorder.Capture)
            {
                _panelBorder.Capture = true;
            }

            if (_panelContent.Bounds.Contains(e.Location))
            {
                // Over the content, the navigator takes focus and capture, so further moves go to
                // Navigator_MouseMove. Dropping the border panel's capture first raises
                // _panelBorder_MouseCaptureChanged, which keeps the window because the pointer is
                // inside it.
                this.Opacity = 1.0;
                _panelBorder.Capture = false;
                this.Navigator.Focus();
                this.Navigator.Capture = true;
            }
            else
            {
                // Over the border but not the content, the window dims and keeps tracking through
                // the border panel's capture.
                this.Opacity = OpacityValue;
                _panelBorder.Capture = true;
            }
        }

        private void SimplePopupWindow_Deactivate(object sender, EventArgs e)
        {
            // Any loss of activation, such as clicking another window, hides the popup.
            Visible = false;
        }

        private void SimplePopupWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == false)
            {
                this._panelBorder.Capture = false;
            }
        }

        private void _panelBorder_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (_panelBorder.Capture == false)
            {
                // Same widening as in _panelBorder_MouseMove, but applied to the form's screen
                // bounds, because Cursor.Position is in screen coordinates.
                Rectangle extendedBounds = this.Bounds;
                extendedBounds.Offset(0 - Offset, 0);
                extendedBounds.Width += Offset;
                extendedBounds.Height += Offset;
                if (!extendedBounds.Contains(Cursor.Position))
                {
                    this.Visible = false;
                }
            }
        }

        private void bindingSource_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            // Runs on every list change, so it overrides any earlier DeleteEnabled setting as soon
            // as items are added or removed.
            if (bindingSource.Count > 0)
            {
                bindingNavigatorDeleteItem.Enabled = true;
            }
            else
            {
                bindingNavigatorDeleteItem.Enabled = false;
            }
        }

        public void RefreshValue()
        {
            // Passing false refreshes bound values without signalling a change of item properties.
            bindingSource.ResetBindings(false);
        }

        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            // With an empty list the add button does nothing, so the first item must come from the
            // data source itself.
            if (bindingSource.Count > 0)
            {
                // Get the last thing in the collection. This will be the most recently
                // created item, and possibly the only item in the collection
                object dataSource = bindingSource[bindingSource.Count - 1];
                
                // Serialize this item into xml string, default behavior of Xml serializer is that it will 
                //serialize all the elements of the specified class regardless of whether or not it has values
                Type argumentType = dataSource.GetType();
                XmlSerializer Serializer = new XmlSerializer(argumentType);
                StringBuilder builder = new StringBuilder();
                XmlTextWriter tw = new XmlTextWriter(new StringWriter(builder));
                Serializer.Serialize(tw, dataSource);
                tw.Flush();
                tw.Close();

                // load the xml ducument from the deserialized string
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(builder.ToString());

                // A new item is added only once the last item holds some text, so blank items
                // never stack up.
                if (!String.IsNullOrEmpty(doc.DocumentElement.InnerText.Trim()))
                {
                    // The only add path, since the navigator's AddNewItem is set to null in
                    // InitializeComponent.
                    bindingSource.AddNew();
                }
                else
                {
                    Visible = false;
                    MessageBox.Show(ResourceMgr.Instance.GetString("PopupNavigator_Warning_CanNotAddNew"), ResourceMgr.Instance.GetString("Warning_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The navigator and the binding source were created with this container, so both
                // are disposed here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form from resources. Setting AddNewItem and DeleteItem to null stops the
        /// navigator acting on those buttons itself, which leaves the checks to their Click
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SimplePopupWindow));
            this._panelBorder = new Panel();
            this._panelContent = new Panel();
            this.label1 = new Label();
            this.bindingNavigator = new BindingNavigator(this.components);
            this.bindingNavigatorCountItem = new ToolStripLabel();
            this.bindingNavigatorMoveFirstItem = new ToolStripButton();
            this.bindingNavigatorMovePreviousItem = new ToolStripButton();
            this.bindingNavigatorSeparator = new ToolStripSeparator();
            this.bindingNavigatorPositionItem = new ToolStripTextBox();
            this.bindingNavigatorSeparator1 = new ToolStripSeparator();
            this.bindingNavigatorMoveNextItem = new ToolStripButton();
            this.bindingNavigatorMoveLastItem = new ToolStripButton();
            this.bindingNavigatorSeparator2 = new ToolStripSeparator();
            this.bindingNavigatorAddNewItem = new ToolStripButton();
            this.bindingNavigatorDeleteItem = new ToolStripButton();
            this.bindingSource = new BindingSource(this.components);
            this._panelBorder.SuspendLayout();
            this._panelContent.SuspendLayout();
            ((ISupportInitialize)this.bindingNavigator).BeginInit();
            this.bindingNavigator.SuspendLayout();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // _panelBorder
            // 
            this._panelBorder.BorderStyle = BorderStyle.FixedSingle;
            this._panelBorder.Controls.Add(this._panelContent);
            resources.ApplyResources(this._panelBorder, "_panelBorder");
            this._panelBorder.Name = "_panelBorder";
            this._panelBorder.MouseCaptureChanged += new EventHandler(this._panelBorder_MouseCaptureChanged);
            this._panelBorder.MouseMove += new MouseEventHandler(this._panelBorder_MouseMove);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this.label1);
            this._panelContent.Controls.Add(this.bindingNavigator);
            resources.ApplyResources(this._panelContent, "_panelContent");
            this._panelContent.Name = "_panelContent";
            // 
            // label1
            // 
            this.label1.BackColor = SystemColors.ControlDark;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = SystemColors.ActiveCaptionText;
            this.label1.Name = "label1";
            // 
            // bindingNavigator
            // 
            this.bindingNavigator.AddNewItem = null;
            this.bindingNavigator.CountItem = this.bindingNavigatorCountItem;
            this.bindingNavigator.DeleteItem = null;
            resources.ApplyResources(this.bindingNavigator, "bindingNavigator");
            this.bindingNavigator.GripStyle = ToolStripGripStyle.Hidden;
            this.bindingNavigator.Items.AddRange(new ToolStripItem[] {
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
            this.bindingNavigator.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
            this.bindingNavigator.MoveLastItem = this.bindingNavigatorMoveLastItem;
            this.bindingNavigator.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.bindingNavigator.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.bindingNavigator.Name = "bindingNavigator";
            this.bindingNavigator.PositionItem = this.bindingNavigatorPositionItem;
            this.bindingNavigator.RenderMode = ToolStripRenderMode.System;
            this.bindingNavigator.ItemClicked += new ToolStripItemClickedEventHandler(this.bindingNavigator_ItemClicked);
            // 
            // bindingNavigatorCountItem
            // 
            resources.ApplyResources(this.bindingNavigatorCountItem, "bindingNavigatorCountItem");
            this.bindingNavigatorCountItem.BackColor = SystemColors.Window;
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            // 
            // bindingNavigatorMoveFirstItem
            // 
            resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
            this.bindingNavigatorMoveFirstItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveFirstItem.Image = (Image)resources.GetObject("movefirst");
            this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
            this.bindingNavigatorMovePreviousItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMovePreviousItem.Image = (Image)resources.GetObject("moveprevious");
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
            this.bindingNavigatorMoveNextItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveNextItem.Image = (Image)resources.GetObject("movenext");
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            // 
            // bindingNavigatorMoveLastItem
            // 
            resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
            this.bindingNavigatorMoveLastItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveLastItem.Image = (Image)resources.GetObject("movelast");
            this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            // 
            // bindingNavigatorSeparator2
            // 
            resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            // 
            // bindingNavigatorAddNewItem
            // 
            resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
            this.bindingNavigatorAddNewItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorAddNewItem.Image = (Image)resources.GetObject("addnew");
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            this.bindingNavigatorAddNewItem.Click += new EventHandler(this.bindingNavigatorAddNewItem_Click);
            // 
            // bindingNavigatorDeleteItem
            // 
            resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
            this.bindingNavigatorDeleteItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Image = (Image)resources.GetObject("deleteitem");
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            this.bindingNavigatorDeleteItem.Click += new EventHandler(this.bindingNavigatorDeleteItem_Click);
            // 
            // bindingSource
            // 
            this.bindingSource.ListChanged += new ListChangedEventHandler(this.bindingSource_ListChanged);
            this.bindingSource.PositionChanged += new EventHandler(this.bindingSource_PositionChanged);
            // 
            // SimplePopupWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this._panelBorder);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimplePopupWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.TopMost = true;
            this.Deactivate += new EventHandler(this.SimplePopupWindow_Deactivate);
            this.VisibleChanged += new EventHandler(this.SimplePopupWindow_VisibleChanged);
            this._panelBorder.ResumeLayout(false);
            this._panelContent.ResumeLayout(false);
            this._panelContent.PerformLayout();
            ((ISupportInitialize)this.bindingNavigator).EndInit();
            this.bindingNavigator.ResumeLayout(false);
            this.bindingNavigator.PerformLayout();
            ((ISupportInitialize)this.bindingSource).EndInit();
            this.ResumeLayout(false);
        }
    }
}
