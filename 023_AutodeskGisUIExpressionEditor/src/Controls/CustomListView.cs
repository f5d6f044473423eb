/*
 * Extends a ListView so that one cell of a chosen row (CommonFilterItem at column LayersColumn)
 * acts as a drop-down of checkable layers. Clicking that cell saves the current check states and
 * shows a hidden CheckedListBox below it. Enter or losing focus commits the changes, and Escape
 * restores the saved states. Index 0 of that list holds a select-all entry whose check state is
 * kept in step with the layers from index 1 onward, guarded by the shared ignoreCheckEvents flag.
 * Committed changes rewrite the cell text from SelectedLayers and raise LayerSelectionChanged, and
 * painting draws an arrow image over the cell.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Autodesk.Gis.UI.ExpressionEditor.Properties;


namespace Autodesk.Gis.UI.ExpressionEditor.Controls
{
    internal class CustomListView : ListView
    {
        #region Наполнение компонента
        /// <summary>
        /// Marker object held at index 0 of the drop-down list, where its localized ToString text
        /// is shown as the select-all entry. It has no Equals override, so only the single
        /// fullsellObj instance matches it when SelectedLayers filters it out.
        /// </summary>
        private class FullSelectItem
        {
            public override string  ToString()
            {
                return LocalizedStrings.GetString("tsSelectAllMenuItemText");
            }
        }

        /// <summary>
        /// Row whose LayersColumn cell gets the layer summary text, the painted arrow and the click
        /// that opens the drop-down. While it is null, that text, arrow and click handling are all
        /// skipped.
        /// </summary>
        ListViewItem commonItem = null;
        /// <summary>
        /// Drop-down list created in InitializeComponent. It is not a child of this control; the
        /// first time it opens, it is added to an ancestor Form, or else to the direct parent.
        /// </summary>
        CheckedListBox layersListBox; 
        #endregion

        #region Constructors and Destructor
        public CustomListView() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Single select-all marker instance, placed at index 0 by AddLayer when the first layer
        /// arrives.
        /// </summary>
        private object fullsellObj = ( object ) new FullSelectItem();
        #endregion

        #region Properties
        /// <summary>
        /// Upper limit on the drop-down height in rows; MouseUp treats 0 as 2 rows.
        /// </summary>
        private int visibleListBoxItems = 6;
        [DefaultValue( 6 )]
        public int VisibleListBoxItems
        {
            get
            {
                return visibleListBoxItems;
            }
            set
            {
                visibleListBoxItems = value;
            }
        }

        /// <summary>
        /// Column index of the drop-down cell, used for its text, for its arrow and for hit-testing
        /// clicks.
        /// </summary>
        private int layersColumn = 1;
        [DefaultValue( 1 )]
        public int LayersColumn
        {
            get
            {
                return layersColumn;
            }
            set
            {
                layersColumn = value;
            }
        }

        [Browsable(false)]
        public ListViewItem CommonFilterItem
        {
            get
            {
                return commonItem;
            }
            set
            {
                commonItem = value;
            }
        }

        [Category( "Action" )]
        public event LayerSelectionChangedEventHandler LayerSelectionChanged;
        
        /// <summary>
        /// Called directly, or posted through BeginInvoke, by RefreshTextInfoLayers.
        /// </summary>
        protected virtual void OnLayerSelectionChanged(Object sender)
        {
            if( LayerSelectionChanged != null )
                LayerSelectionChanged( sender );
        }

        #endregion

        #region Methods
        

        #region Layout

        /// <summary>
        /// Makes layersListBox_ItemCheck ignore check changes that the code makes itself, so they
        /// are not handled as clicks and do not recurse. It starts true, so clicks are ignored
        /// until a method such as AddLayer or UpdateSelAllStatus clears it.
        /// </summary>
        bool ignoreCheckEvents = true;

        /// <summary>
        /// Recomputes the select-all entry from the layer rows: bit 1 is set if any layer is
        /// checked, and bit 2 if any layer is not fully checked. For example, layers Checked,
        /// Unchecked, Checked give 1|2|1 = 3, so row 0 becomes Indeterminate; with no layer rows
        /// the result is 0 and row 0 is unchecked.
        /// </summary>
        private void UpdateSelAllStatus()
        {
            ignoreCheckEvents = true;
            int status = 0;
            for( int i = 1; i < layersListBox.Items.Count; i++ )
                status |= ( layersListBox.GetItemCheckState( i ) == CheckState.Checked )?1:2;
            
            switch( status )
            {
                case 1:
                    layersListBox.SetItemCheckState( 0, CheckState.Checked );
                    break;
                case 0:
                case 2:
                    layersListBox.SetItemCheckState( 0, CheckState.Unchecked );
                    break;
                case 3:
                    layersListBox.SetItemCheckState( 0, CheckState.Indeterminate );
                    break;
            }
            ignoreCheckEvents = false;
        }
        
        /// <summary>
        /// ItemCheck is raised before the new state is stored, so e.NewValue is used for the
        /// clicked row while the other rows are read as they stand. Setting states inside the
        /// handler raises ItemCheck again, which the flag blocks.
        /// </summary>
        private void layersListBox_ItemCheck( object sender, ItemCheckEventArgs e )
        {
            if( ignoreCheckEvents )
                return;
            ignoreCheckEvents = true;
            if( e.Index == 0 )
            {
                // When the select-all entry goes from Indeterminate to Unchecked, it is forced to
                // Checked, so leaving the mixed state checks every layer.
                if( e.CurrentValue == CheckState.Indeterminate && e.NewValue == CheckState.Unchecked )
                    e.NewValue = CheckState.Checked;
                for( int i = 1; i < layersListBox.Items.Count; i++ )
                    layersListBox.SetItemCheckState( i, e.NewValue );
            }
            else
            {
                // Uses the same bit scheme as UpdateSelAllStatus, seeded with the clicked row's
                // new state. There is no case 0 because the clicked layer always adds a bit.
                int status = (e.NewValue==CheckState.Checked)?1:2;
                for( int i = 1; i < layersListBox.Items.Count; i++ )
                {
                    if( i!=e.Index )
                        status |= (layersListBox.GetItemCheckState(i)==CheckState.Checked )?1:2;
                }
                switch( status )
                {
                    case 1:
                        layersListBox.SetItemCheckState( 0, CheckState.Checked );
                        break;
                    case 2:
                        layersListBox.SetItemCheckState( 0, CheckState.Unchecked );
                        break;
                    case 3:
                        layersListBox.SetItemCheckState( 0, CheckState.Indeterminate );
                        break;
                }
            }
            ignoreCheckEvents = false;
        }

        /// <summary>
        /// Returns the checked items in list order without the select-all marker, or an empty array
        /// when nothing is checked. If only row 0 is checked, the result is also empty.
        /// </summary>
        [Browsable(false)]
        public Array SelectedLayers
        {
            get
            {
                if( layersListBox.CheckedItems.Count != 0 )
                {
                    ArrayList list = new ArrayList();
                    foreach(object item in layersListBox.CheckedItems)
                    {
                        if( !object.Equals(item,fullsellObj) )
                            list.Add( item );
                    }
    				
                    object[] ar = new Object[list.Count];
                    list.CopyTo( ar );
                    return ar;
                }
                
                return new object[0];                
            }
        }
        #endregion
        #region States Manager

        /// <summary>
        /// Check states of rows 1 onward, taken when the drop-down opens and stored one position
        /// lower (row i at i-1). Escape restores them, and EndEdit uses them to tell whether
        /// anything changed.
        /// </summary>
        ArrayList stateChecks = new ArrayList();

        /// <summary>
        /// Compares only as many rows as both the list and the saved states hold, so rows added or
        /// removed since saving are not compared.
        /// </summary>
        private bool IsStateChanged()
        {
            for( int i = 1; i < layersListBox.Items.Count && i-1 < stateChecks.Count; i++ )
                if( (CheckState)stateChecks[i-1] !=  layersListBox.GetItemCheckState( i ) )
                    return true;
            
            return false;
        }

        private void SaveCurrentState()
        {
            stateChecks.Clear();
            for( int i = 1; i < layersListBox.Items.Count; i++ )
                stateChecks.Add( layersListBox.GetItemCheckState(i) );
        }

        /// <summary>
        /// Reapplies the saved states and drops them, then recomputes the select-all entry, because
        /// row 0 is not among the saved states.
        /// </summary>
        private void RestorePreviousState()
        {
            for( int i = 1; i < layersListBox.Items.Count && i-1 < stateChecks.Count; i++ )
                layersListBox.SetItemCheckState( i, (CheckState)stateChecks[i-1] );
    		
            stateChecks.Clear();
            UpdateSelAllStatus();
        }

        #endregion

        #region Layers Manager

        /// <summary>
        /// Rebuilds the summary from the localized prefix and SelectedLayers joined with a comma
        /// and a space, then trims the trailing separator; layers A and B give the prefix followed
        /// by A, B. Nothing happens unless commonItem has more than two subitems. Unless textOnly
        /// is true, LayerSelectionChanged is raised, posted with BeginInvoke when the handle is
        /// nonzero so that handlers run from the message loop after this call returns.
        /// </summary>
        public void RefreshTextInfoLayers( bool textOnly )
        {
            if( commonItem != null && commonItem.SubItems.Count > 2 )
            {
                string str = LocalizedStrings.GetString("LayersColon");
                foreach( object item in SelectedLayers )
                    str += item.ToString() + ", ";
    			
                commonItem.SubItems[layersColumn].Text = str.TrimEnd( new char[]{',', ' '} );
                if( !textOnly )
                {
                    if( this.Handle != IntPtr.Zero )
                    {
                        AsyncFireEventDelegate dlg = new AsyncFireEventDelegate( OnLayerSelectionChanged );
                        BeginInvoke( dlg, new Object[] { this } );
                    }
                    else
                        OnLayerSelectionChanged( this );
                }
            }
        }

        /// <summary>
        /// Adds the select-all marker before the first layer, then inserts each new layer at index
        /// 1, so the most recently added layer sits directly below the marker. A layer that is
        /// already present by Equals is ignored. A selected layer is checked and triggers a text
        /// refresh and the event, and the select-all entry is recomputed at the end after the flag
        /// is cleared.
        /// </summary>
        public void AddLayer(object layer, bool selected)
        {
            ignoreCheckEvents = true;
            if( layersListBox.Items.Count == 0 )
            {
                layersListBox.Items.Add( fullsellObj );
                layersListBox.SetItemCheckState( 0, CheckState.Indeterminate );
            }
            if(!layersListBox.Items.Contains(layer))
            {
                layersListBox.Items.Insert( 1, layer );
                if( selected )
                {
                    layersListBox.SetItemCheckState( 1, CheckState.Checked );
                    RefreshTextInfoLayers( false );
                }
            }
            ignoreCheckEvents = false;
            UpdateSelAllStatus();
        }

        /// <summary>
        /// Changes only the first layer row equal to layer, and only when its state differs, so an
        /// unchanged state raises no event. Unknown layers cause only the select-all recompute.
        /// </summary>
        public void UpdateStateLayer( object layer, bool selected )
        {
            ignoreCheckEvents = true;
            CheckState check = (selected)?CheckState.Checked:CheckState.Unchecked;
            if(layersListBox.Items.Contains(layer))
            {
                for( int i = 1; i < layersListBox.Items.Count;i ++ )
                {
                    if( layersListBox.Items[i].Equals( layer ) )
                    {
                        if( layersListBox.GetItemCheckState(i) != check )
                        {
                            layersListBox.SetItemCheckState(i,check);
                            RefreshTextInfoLayers( false );
                        }
                        break;
                    }
                }
            }
            ignoreCheckEvents = false;
            UpdateSelAllStatus();
        }

        /// <summary>
        /// If only the select-all marker is left, the list is emptied, so the next AddLayer adds
        /// the marker again. Passing generateEvent as false updates the text without raising the
        /// event.
        /// </summary>
        public void RemoveLayer(object layer, bool generateEvent)
        {
            if(layersListBox.Items.Contains(layer))
            {
                layersListBox.Items.Remove(layer);
                if( layersListBox.Items.Count == 1 )
                    layersListBox.Items.Clear();
                RefreshTextInfoLayers( !generateEvent );
            }
        }        

        /// <summary>
        /// The text refresh and event happen only if the list had entries.
        /// </summary>
        public void RemoveAllLayers()
        {
            ignoreCheckEvents = true;
            if( layersListBox.Items.Count != 0 )
            {
                layersListBox.Items.Clear();
                RefreshTextInfoLayers( false );
            }
            ignoreCheckEvents = false;
        }

        #endregion
        #region INTERNAL
        /// <summary>
        /// Some messages, and some WM_NOTIFY codes, move focus to the list view. While the
        /// drop-down is open, this takes focus from it, and its Leave handler then commits the
        /// edit.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            switch( msg.Msg )
            {
                case 0x0005:
                case 0x0114:
                case 0x0115:
            
                    this.Focus();
                    break;
                
                //WM_NOTIFY
                case 0x004E:
    				
                    NMHDR nmhdr = (NMHDR)Marshal.PtrToStructure( msg.LParam, typeof(NMHDR) );
                    if( nmhdr.code == -310 || nmhdr.code == -300 || nmhdr.code == -320)
                        this.Focus();
                    break;
    				
                //WM_PAINT
                //WM_PRINTCLIENT
                case 0x0F:
                case 0x0318:

                    // The arrow is drawn on top of what the base painting produced, using a device
                    // context fetched for this window. The method then returns so the message is
                    // not passed to the base a second time. With no commonItem, the message goes
                    // through normal handling.
                    if(this.commonItem != null)
                    {
                        base.WndProc(ref msg);
                    
                        IntPtr ptr = UnsafeNativeMethods.GetDC(new HandleRef(this, this.Handle));
    			
                        using(Graphics g = Graphics.FromHdcInternal(ptr))
                        using(Image arrow = Resources.ComboArrow)
                        {
                            Rectangle rt = GetSubItemBounds( commonItem, layersColumn );
    				
                            // Builds a square as tall as the cell, 2 pixels in from its right
                            // edge, then shrinks it by 1 pixel on each side. A cell at X 100 with
                            // width 120 and height 18 gives a 16-pixel square at X 201. Drawing is
                            // skipped when the cell is not wider than it is tall.
                            Rectangle rectDraw = new Rectangle( rt.X + rt.Width - rt.Height - 2, rt.Y, rt.Height, rt.Height );
                            rectDraw.Inflate( -1, -1 );
                            if(rt.Width > rt.Height)
                                g.DrawImage(arrow, rectDraw );
    			
                        }
                        
                        UnsafeNativeMethods.ReleaseDC(new HandleRef(this, this.Handle),ptr);
                        return;
                    }
                    break;

            }
            base.WndProc(ref msg);
        }

    	
        /// <summary>
        /// Asks the native list view to fill an unmanaged buffer with one int per column, which
        /// callers read as column indices in display order. The buffer is freed on both paths, and
        /// a zero result returns null.
        /// </summary>
        internal int[] GetColumnOrder()
        {
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)) * Columns.Count);
            
            IntPtr res = UnsafeNativeMethods.SendMessage(Handle, (int)0x103b, 
                new IntPtr(Columns.Count),lParam);
    		
            if (res.ToInt32() == 0) 
            {
                Marshal.FreeHGlobal(lParam);
                return null;
            }
            
            int[] columnOrder =  new int[this.Columns.Count];
            Marshal.Copy(lParam, columnOrder, 0, this.Columns.Count);
            Marshal.FreeHGlobal(lParam);
            
            return columnOrder;	 
        }
        
        /// <summary>
        /// Defines the ColumnIndex selected , Else Returns -1 
        /// </summary>
        /// <param name="x">MouseEventArg.X</param>
        /// <param name="y">MouseEventArg.Y</param>
        /// <param name="item">out ListViewItem</param>
        /// <returns>Clicked column index. When item is not found the method returns -1</returns>
        internal int GetSubItemAt(int x, int y,out ListViewItem item)
        {
            item = GetItemAt(x,y);
            if(item != null)
            {
                int[] arIndex = GetColumnOrder();
                Rectangle rt = item.GetBounds( ItemBoundsPortion.Entire );
                int left = rt.Left;
                // Walks the columns in display order from the row's left edge, adding widths as it
                // goes. Take columns 0 and 1 with widths 50 and 80, shown in order 1, 0, on a row
                // starting at 0: x = 90 passes column 1's range of 0 to 80 and lands in column 0's
                // range of 80 to 130, so 0 is returned. An x past the last column gives -1.
                foreach(int index in arIndex)
                {
                    ColumnHeader column = this.Columns[ index ];
                    if(x < left + column.Width) return column.Index;
                    left += column.Width;
                }
            }
            return -1;
        }

        /// <summary>
        /// Return Bounds rectangle for particular Sub Item
        /// </summary>
        /// <param name="Item">List view item which subitem bounds needed</param>
        /// <param name="SubItem">Sub Item for which bounds is needed</param>
        /// <returns>Bounds rectangle for subitem</returns>
        internal Rectangle GetSubItemBounds(ListViewItem Item, int SubItem)
        {

            // The left edge is the row's left plus the widths of all columns shown before SubItem,
            // so it follows column reordering and horizontal scrolling. The top and height come
            // from the row.
            int[] arIndex = GetColumnOrder();
            Rectangle rt = Rectangle.Empty;
            // An index not below the column count, or a null item, gives Rectangle.Empty.
            if(SubItem >= arIndex.Length || Item == null)
                return rt;

            Rectangle subItemRect = Item.GetBounds( ItemBoundsPortion.Entire );

            int left = subItemRect.Left;
            ColumnHeader colHdr;

            int i;
            for(i = 0; i < arIndex.Length; i++)
            {
                colHdr = this.Columns[arIndex[i]];
                if(colHdr.Index == SubItem)
                {break;}
                else
                    left+= colHdr.Width;
            }

            rt = new Rectangle(left,subItemRect.Top,this.Columns[arIndex[i]].Width,subItemRect.Height);

            return rt;
        }

        /// <summary>
        /// Opens the drop-down only for a click on commonItem's LayersColumn cell, and only while
        /// the list has at least one entry.
        /// </summary>
        private void CustomListView_MouseUp( object sender, MouseEventArgs e )
        {
            if( layersListBox.Items.Count == 0 )
                return;
            int clickedColumn = -1;
            ListViewItem itemFound = null;
            clickedColumn = GetSubItemAt( e.X, e.Y, out itemFound );
            if(clickedColumn != -1 && clickedColumn == layersColumn && itemFound != null && itemFound == commonItem)
            {
                EnsureVisible( commonItem.Index );
                Rectangle dropDownRect = GetSubItemBounds(itemFound, clickedColumn );
                // Clips the cell to the list view horizontally, so the drop-down neither starts
                // left of it nor runs past its right edge.
                if( dropDownRect.X < 0 )
                {
                    dropDownRect.Width += dropDownRect.X;
                    dropDownRect.X = 0;
                }
                if( dropDownRect.X + dropDownRect.Width > this.Width )
                    dropDownRect.Width = this.Width - dropDownRect.Left;
                
                // Converts from list view coordinates to screen coordinates; they are mapped to
                // the drop-down's own parent once that parent is known.
                dropDownRect.Location = PointToScreen( dropDownRect.Location );
                string str = itemFound.SubItems[ clickedColumn ].Text;
                // The states are saved before the list is shown, so EndEdit can compare against
                // them or restore them.
                SaveCurrentState();
                
                layersListBox.SelectedIndex = 0;

                // Works out the height in rows: fewer than 2 entries still get 2, and more than
                // VisibleListBoxItems are capped at that value, or at 2 when it is 0. One extra
                // row is added and each row is as tall as the cell, so 10 entries with a limit of
                // 6 and an 18-pixel cell give 7 times 18 = 126 pixels.
                int count = layersListBox.Items.Count;
                if( count < 2 )
                    count = 2;
                else if( count > visibleListBoxItems )
                    if(visibleListBoxItems == 0)
                    {
                        count = 2;
                    }
                    else
                    {
                        count = visibleListBoxItems;
                    }
                count = (count+1)*dropDownRect.Height;
                // Places the list just below the cell; together with Inflate, this puts it 4
                // pixels right of the cell and makes it 4 pixels narrower.
                Rectangle rt = new Rectangle( dropDownRect.X + 2, dropDownRect.Y + dropDownRect.Height, 
                    dropDownRect.Width, count );
                rt.Inflate( -2, 0 );
                // On first open, the list is attached to the nearest ancestor Form, or to the
                // direct parent when there is none, and it stays there afterwards.
                if( layersListBox.Parent == null )
                {
                    Control ctrl = this.Parent;
                    while( ctrl != null )
                    {
                        if(ctrl is Form)
                        {
                            ctrl.Controls.Add( layersListBox );
                            break;
                        }
                        ctrl = ctrl.Parent;
                    }
                    if(layersListBox.Parent == null)
                        Parent.Controls.Add( layersListBox );
                }
                rt.Location = layersListBox.Parent.PointToClient( rt.Location );
                layersListBox.Bounds = rt;
                layersListBox.Visible = true;
                layersListBox.BringToFront();
                layersListBox.Focus();
            }
        }

        /// <summary>
        /// Commits when update is true and commonItem is set: the text refresh and event happen
        /// only if some layer state differs from the saved one. Otherwise the saved states are put
        /// back. In both cases the drop-down is hidden.
        /// </summary>
        private void EndEdit( bool update )
        {
            if( update && commonItem != null )
            {
                if( IsStateChanged() )
                    RefreshTextInfoLayers( false );
                stateChecks.Clear();
            }
            else
                RestorePreviousState();
            layersListBox.Visible = false;
        }

        /// <summary>
        /// Losing focus counts as a commit.
        /// </summary>
        private void layersListBox_Leave( object sender, EventArgs e )
        {
            EndEdit( true );
        }
        
        private void layersListBox_KeyPress( object sender, KeyPressEventArgs e )
        {
            // Character 27 (Escape) discards the changes and character 13 (Enter) commits them;
            // other keys are left to the list.
            if( e.KeyChar == (char)27 )
                EndEdit( false );
            else if( e.KeyChar == (char)13 )
                EndEdit( true );
        }
        #endregion


        #endregion

        #region Clean UP
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region INTERNAL INIT Component Code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets up the hidden drop-down and its handlers; CheckOnClick makes a single click toggle
        /// an entry, which raises ItemCheck. The list view uses full-row single selection and opens
        /// the drop-down on MouseUp.
        /// </summary>
        private void InitializeComponent()
        {
            this.layersListBox = new CheckedListBox();
            this.SuspendLayout();

            layersListBox.CheckOnClick = true;
            layersListBox.FormattingEnabled = true;
            layersListBox.Location = new Point(108, 66);
            layersListBox.Name = "layersListBox";
            layersListBox.Size = new Size(261, 90);
            layersListBox.TabIndex = 0;
            layersListBox.Visible = false;
            layersListBox.Leave += new EventHandler(layersListBox_Leave);
            layersListBox.KeyPress += new KeyPressEventHandler(layersListBox_KeyPress);
            layersListBox.ItemCheck += new ItemCheckEventHandler(layersListBox_ItemCheck);
            
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.MultiSelect = false;
            this.MouseUp += new MouseEventHandler(CustomListView_MouseUp);
            this.ResumeLayout( false );
        }
        #endregion

        #region Delegates & events
        /// <summary>
        /// Represents the delegate that is used to handle the layer selection changed events.
        /// </summary>
        public delegate void LayerSelectionChangedEventHandler(Object sender);
        /// <summary>
        /// Matches the signature of OnLayerSelectionChanged so that it can be posted with
        /// BeginInvoke.
        /// </summary>
        private delegate void AsyncFireEventDelegate(Object sender);
        #endregion

    }
}
