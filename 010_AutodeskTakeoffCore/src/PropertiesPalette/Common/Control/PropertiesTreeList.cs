/*
 * Shows property collections from a vendor in a DevExpress TreeList, with custom-drawn cells and
 * headers, selection highlighting, column visibility menus, clipboard copy and CSV or text export.
 * A vendor's begin, replace and end events drive each load: the begin event clears the nodes and
 * starts a one-second timer that animates a loading message in OnPaint, the replace event hands
 * the collections to ShowProperties (marshalled to the UI thread when asynchronous), and the end
 * event resets the update flag and HasData. When a replace starts while the control is off screen,
 * hasUpdates is set, and the data is requested again once the visibility notifier reports the
 * control shown. Selection, cell values and the current collections live in the PropertyEditor
 * that the constructors create and apply to this control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Export;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Utils;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Vendor;
using Autodesk.Takeoff.Core.PropertiesPalette.Exporters;
using Autodesk.Takeoff.Core.PropertiesPalette.Resources;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities.NativeAPI;
using DevExpress.Utils;
using DevExpress.Utils.Paint;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;

namespace  Autodesk.Takeoff.Core.PropertiesPalette.Common.Control
{
    /// <summary>
    /// 适用于显示部件特性列表控件。包括属性表对比控件和属性控件
    /// </summary>
    public class PropertiesTreeList : TreeList, INonable
    {
        // 排序箭头所占据的空间大小
        protected const int SortShapeWidth = 10;

        // 当前绑定的属性数据供应器
        private IPropertiesEventVendor mCurrentVendor;

        // 属性列表编辑器，负责处理属性展现与值修改
        private PropertyEditor mEditor;

        // 属性显示可显性通知器
        private VisibleNotifier mVisibleNotifier;

        // 属性控件单元格选择器
        private TreeListCellSelector mSelector;

        // "Loading Properties..."提示定时器
        private Timer mTimer;

        // 当前记录的点“.”的个数
        private int mCurrentDotCount = 0;

        // 当前控件虚拟数据帮助类
        private TreeListVirtualDataHelper mVirtualDataHelper;

        // 记录最后一次焦点测试位置
        private TreeListHitTest mLastHitTest;

        // 记录内部是否有数据更新
        private bool hasUpdates;

        // 加载属性标识
        private bool bLoadingProperties;

        //状态标识，用于标识是否需要显示提示无属性的文字
        private bool bNoneAvailable;

        // 不可用状态变化时触发的事件
        public event EventHandler OnNonableChanged;

        // 有无数据状态变化
        public event EventHandler OnDataChanged;

        // 属性显示之后触发事件
        public event PropertyDataEventHandler PropertiesShown;

        // 属性显示之前触发事件
        public event PropertyDataEventHandler PropertiesShowing;

        // 标识是否有数据
        bool bHasData;


        // 加载属性字符串
        private static string msNoneAvailable = PropertiesPaletteResources.STR_NONAVAILABLE;
        /// <summary>
        /// Both status strings are read from resources once, when the type is first used, and
        /// OnPaint centres whichever one applies.
        /// </summary>
        private static string msLoadingProperties = PropertiesPaletteResources.STR_LOADINGPROPERTIES;                
        /// <summary>
        /// One static brush shared by every instance; it paints the focused cell, unselected cell
        /// backgrounds and the empty area when no columns are visible.
        /// </summary>
        public static SolidBrush CommonBackColor = new SolidBrush(Color.FromArgb(224, 224, 224));

        /// <summary>
        /// 异步替换属性数据的委托
        /// </summary>
        /// <param name="properties">属性列表</param>
        public delegate void PropertiesDataReplaceDel(IEnumerable<PropertiesCollection> properties);

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public PropertiesTreeList()
        {            
            // With no core instance, CreatePropertyEditor receives null and the editor is built
            // without one.
            InitializeMembers(null);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="takeoffCore">Takeoff核心接口实例</param>
        public PropertiesTreeList(ITakeoffCore takeoffCore)
        {
            // The core instance is passed only to the editor; ShowPropertiesForSelectedCells later
            // reaches its command manager through PropertyEditor.TakeoffCore.
            InitializeMembers(takeoffCore);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="vendor">属性数据供应器</param>
        public PropertiesTreeList(IPropertiesEventVendor vendor)
        {
            // Members are initialised first so that the editor, timer and notifier exist before
            // the vendor's events can reach the handlers that use them.
            InitializeMembers(null);
            DataVendor = vendor;
        }

        /// <summary>
        /// 初始化内部成员
        /// </summary>
        /// <param name="takeoffCore">Takeoff核心接口实例</param>
        private void InitializeMembers(ITakeoffCore takeoffCore)
        {
            // 虚拟模式下，启用Tab键，以便用户可以通过Tab键切换当前焦点单元格
            this.OptionsBehavior.UseTabKey = true;

            // 显示焦点状态
            this.Appearance.FocusedCell.BackColor = CommonBackColor.Color;

            // 绑定属性供应器为空
            mCurrentVendor = null;

            // 创建可显性测试
            mVisibleNotifier = new VisibleNotifier();
            // The notifier watches this control; its VisibleChanged event leads to
            // RequestPropertiesWithCheck, which loads data that was deferred while the control was
            // hidden.
            mVisibleNotifier.BindedControl = this;
            mVisibleNotifier.VisibleChanged += new EventHandler(mVisibleNotifier_VisibleChanged);

            // 注册绘制事件
            this.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(PropertiesTreeList_CustomDrawNodeCell);
            // Both custom-draw handlers forward to virtual methods, so subclasses change drawing
            // by overriding OnCustomDrawNodeCell or OnCustomeDrawColumnHeader rather than by
            // adding handlers.
            this.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(PropertiesTreeList_CustomDrawColumnHeader);
            
            // 注册动态列显示菜单
            IFunctor<TreeList> dynvisFunctor = new DynColumnMenuFunctor();
            // The functor attaches the dynamic column-visibility menu to this control.
            dynvisFunctor.ApplyTo(this);

            // 创建属性数据编辑器
            mEditor = CreatePropertyEditor(takeoffCore);
            // CreatePropertyEditor is virtual and is called from the constructor, so a subclass
            // override runs before that subclass's own constructor body and must not rely on its
            // fields.
            mEditor.ApplyTo(this);

            // 属性控件单元格选择器
            mSelector = new TreeListCellSelector(this);

            // 创建提示定时器            
            mTimer = new Timer();
            // The timer is only configured here; it is enabled when a data replace begins and
            // disabled when the replacement data arrives, and each tick forces a repaint.
            mTimer.Interval = 1000;
            // Each tick repaints, and each paint during loading advances the dot counter, so the
            // loading text cycles roughly once a second.
            mTimer.Tick += new EventHandler(mTimer_Tick);
        }

        /// <summary>
        /// 属性数据供应器
        /// </summary>
        public IPropertiesEventVendor DataVendor
        {
            get
            {
                // 返回当前内部包含的属性数据供应器
                return mCurrentVendor;
            }
            // The setter detaches the old vendor before attaching the new one, so assigning the
            // same vendor again leaves exactly one subscription and assigning null leaves none.
            set
            {
                // 如果当前已经内部包含了一个供应器，则取消对当前供应器的事件侦听
                if (mCurrentVendor != null)
                {
                    mCurrentVendor.BeginDataReplcae -= new CancelEventHandler(mCurrentVendor_BeginDataReplcae);
                    mCurrentVendor.PropertiesDataReplace -= new EventHandler<PropertiesEventArgs>(DataVendor_PropertiesDataReplace);
                    mCurrentVendor.PropertiesUpdate -= new EventHandler<PropertiesEventArgs>(DataVendor_PropertiesUpdate);
                    mCurrentVendor.EndDataReplcae -= new EventHandler(mCurrentVendor_EndDataReplcae);
                }

                // 赋值
                mCurrentVendor = value;

                // 如果赋值之后的供应器非空，则对供应器事件进行侦听
                if (mCurrentVendor != null)
                {
                    // All four handlers are subscribed together; begin, replace and end describe
                    // one load, and update carries incremental changes to OnPropertiesUpdate.
                    mCurrentVendor.BeginDataReplcae += new CancelEventHandler(mCurrentVendor_BeginDataReplcae);
                    mCurrentVendor.PropertiesDataReplace += new EventHandler<PropertiesEventArgs>(DataVendor_PropertiesDataReplace);
                    mCurrentVendor.PropertiesUpdate += new EventHandler<PropertiesEventArgs>(DataVendor_PropertiesUpdate);
                    mCurrentVendor.EndDataReplcae += new EventHandler(mCurrentVendor_EndDataReplcae);
                }
            }
        }

        /// <summary>
        /// 获取当前属性集合
        /// </summary>
        public IEnumerable<PropertiesCollection> CurrentProperties
        {
            get { return mEditor.CurrentProperties; }
            set 
            { 
                // The value is stored in the editor first; HasData is then set from the number of
                // collections, for example true for a sequence of one collection and false for
                // null or an empty sequence.
                mEditor.CurrentProperties = value;

                // The sequence is counted by enumeration because it is typed only as IEnumerable.
                int count = 0;
                if (value != null)
                {
                    foreach (PropertiesCollection props in value)
                    {
                        count++;
                    }
                }
                HasData = (count != 0);

             }
        }

        /// <summary>
        /// Base title is empty; subclasses override it to supply their own.
        /// </summary>
        public virtual String Title
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Reflects the visibility notifier, and gates both deferred data requests and the
        /// uncancelling of replace operations.
        /// </summary>
        public bool ShownInScreen
        {
            get
            {
                return mVisibleNotifier.Visible;
            }
        }

        /// <summary>
        /// The selected cells come from the cell selector created in InitializeMembers, while
        /// drawing and copying read PropertyEditor.SelectedCells.
        /// </summary>
        public IList<TreeListCell> SelectedCells
        {
            get { return mSelector.SelectedCells; }
        }

        /// <summary>
        /// 属性数据控件单元格选择器
        /// </summary>
        internal ICellSelector Selector
        {
            get { return mSelector; }
        }

        /// <summary>
        /// 获取属性列表编辑器
        /// </summary>
        internal PropertyEditor PropertyEditor
        {
            get { return mEditor; }
        }

        /// <summary>
        /// 创建属性数据编辑器
        /// </summary>
        /// <returns></returns>
        internal virtual PropertyEditor CreatePropertyEditor(ITakeoffCore takeoffCore)
        {
            // Subclasses override this to supply a specialised editor; it runs during
            // construction.
            return new PropertyEditor(takeoffCore);
        }

        /// <summary>
        /// 以事件方式引发编辑器值变更事件
        /// </summary>
        public void RaiseCellValueChangedEvent()
        {
            // The event is raised only when an editor is active, at least one cell is selected,
            // the editor text is non-null, a column and node have focus, the focused value is a
            // TreeListCell and the text differs from that cell's ToString.
            if (this.ActiveEditor != null)
            {
                if (this.SelectedCells.Count > 0)
                {
                    string strText = this.ActiveEditor.Text;
                    if (strText != null)
                    {
                        if (this.FocusedColumn == null || this.FocusedNode == null)
                        {
                            return;
                        }
                        TreeListCell cell = this.FocusedNode.GetValue(this.FocusedColumn) as TreeListCell;
                        if (cell != null)
                        {
                            // Comparing to the cell's text suppresses the event when the user
                            // leaves the value unchanged, for example typing the same text back
                            // in.
                            if (cell.ToString() != strText)
                            {
                                // 引发CellValueChanged事件
                                TakeoffCellValueChangedEventArgs e = new TakeoffCellValueChangedEventArgs(
                                    this.FocusedColumn,
                                    this.FocusedNode,
                                    strText);
                                // The event carries the raw editor text, not a converted value.
                                this.RaiseCellValueChanged(e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 以编辑器方式显示指定的属性集合
        /// </summary>
        /// <param name="propsCol">指定的属性集合</param>
        protected void ShowProperties(IEnumerable<PropertiesCollection> propsCol)
        {
            // The timer pushed here is popped on both exit paths below, the early return included,
            // so the monitor's stack stays balanced.
            MetricMonitor.Instance.Push(new MonitorItemTimer("Design/Takeoff Tab"));
            // Locking on this instance serialises calls to this method; the replace handler can
            // call it directly on the vendor's thread when the event is not asynchronous.
            lock (this)
            {
                // Only an ICollection is accepted, because its Count is used below; any other
                // sequence, null included, leaves the current display untouched.
                ICollection<PropertiesCollection> col = propsCol as ICollection<PropertiesCollection>;

                // 如果待显示的属性集合为空，则直接返回，不清除现有属性显示
                if (col == null)
                {
                    MetricMonitor.Instance.Pop();
                    return;
                }

                // 设置当前属性集合
                CurrentProperties = col;


                // 如果属性显示之前事件非空，则触发显示前事件
                if (PropertiesShowing != null)
                {
                    // The showing event fires after CurrentProperties has been set, so handlers
                    // already see the new collections.
                    PropertiesShowing(this, new PropertiesEventArgs(propsCol));
                }

                // 根据是否有属性集合设置HasData属性
                HasData = (col.Count >= 1);
                // An empty collection switches to the none-available state, which repaints the
                // message, clears sorting and removes all columns.
                NoneAvailable = !HasData;

                // 如果属性显示之后事件非空，则触发显示后事件
                if (PropertiesShown != null)
                {
                    // The shown event receives the editor's CurrentProperties rather than the
                    // argument.
                    PropertiesShown(this, new PropertiesEventArgs(CurrentProperties));
                }
            }
            // Pops the timer pushed at the start of the method.
            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Stores a hit-test result for derived classes; nothing in this class reads it.
        /// </summary>
        protected TreeListHitTest LastHitTest
        {
            get
            {
                return mLastHitTest;
            }
            set
            {
                mLastHitTest = value;
            }
        }

        /// <summary>
        /// 绘制标题背景
        /// </summary>
        /// <param name="e">事件参数</param>
        /// <param name="defaultBounds">标题初始Bounds</param>
        protected void DrawHeaderBackground(CustomDrawColumnHeaderEventArgs e, Rectangle defaultBounds, ObjectState state, HeaderPositionKind pos)
        {
            // 查看当前鼠标位置是否在内部
            if (!IsInside(this.PointToClient(System.Windows.Forms.Control.MousePosition), defaultBounds))
            {
                // 如果鼠标指针当前不位于绘制坐标内，则设置状态为正常状态
                state = ObjectState.Normal;
            }

            // The painter draws the background from these arguments, with the state adjusted above
            // so a header no longer under the mouse is drawn as normal.
            HeaderObjectInfoArgs ce = new HeaderObjectInfoArgs();
            ce.Bounds = defaultBounds;
            ce.State = state;
            ce.Cache = e.Cache;
            ce.HeaderPosition = pos;
            e.Painter.DrawObject(ce);


        }

        /// <summary>
        /// 绘制排序图标
        /// </summary>
        /// <param name="e">事件参数</param>
        /// <param name="startPoint">排序图标开始位置</param>
        /// <param name="order">标题排序样式</param>
        protected void DrawSortShape(CustomDrawColumnHeaderEventArgs e, Point startPoint, SortOrder order)
        {
            // Only TakeoffTreeListColumn instances with sorting allowed get an arrow; any other
            // column, or SortOrder.None, draws nothing.
            TakeoffTreeListColumn column = e.Column as TakeoffTreeListColumn;

            if (column == null || !column.OptionsColumn.AllowSort)
            {
                return;
            }

            // Ascending draws the resource image unchanged, and descending draws it rotated by 180
            // degrees.
            if (order == SortOrder.Ascending)
            {
                e.Graphics.DrawImage(Autodesk.Takeoff.Core.Properties.Resources.IMG_Sort, startPoint);
            }
            else if (order == SortOrder.Descending)
            {
                // The rotation is applied to the image returned by the resource property before it
                // is drawn.
                Image halfdone = Autodesk.Takeoff.Core.Properties.Resources.IMG_Sort;
                if (halfdone != null)
                {
                    halfdone.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    e.Graphics.DrawImage(halfdone, startPoint);
                }
            }

        }


        /// <summary>
        /// 绘制特性控件属性数据单元格角标
        /// </summary>
        /// <param name="e">绘制属性数据单前格事件参数</param>
        protected void DrawOverrideFlag(CustomDrawNodeCellEventArgs e)
        {
            // The flag is a small right triangle in the cell's top-right corner; with Right 200
            // and Top 40 its points are (194,40), (200,40) and (200,46).
            Point pt = new Point(e.Bounds.Right, e.Bounds.Top);
            Point p1 = pt;
            p1.Offset(-6, 0);
            Point p2 = pt;
            p2.Offset(0, 6);
            Point[] pts = { p1, pt, p2 };

            // Filled in green with the DevExpress paint helper.
            XPaint.Graphics.FillPolygon(e.Graphics, Brushes.Green,pts); 
        }

        /// <summary>
        /// 判断当前坐标是否在包围盒内
        /// </summary>
        /// <param name="point">当前坐标</param>
        /// <param name="box">包围盒</param>
        /// <returns>指示坐标是否在包围盒内</returns>
        protected bool IsInside(Point point, Rectangle box)
        {
            // Points left of or above the box are rejected first.
            if (point.X < box.X || point.Y < box.Y)
            {
                return false;
            }

            // Right and bottom edges count as inside; for a box at (10,10) with size 20x5, (30,15)
            // is inside but (31,15) is not.
            if (point.X <= box.X + box.Width && point.Y <= box.Y + box.Height)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 显示当前选择项的属性 
        /// </summary>
        protected void ShowPropertiesForSelectedCells()
        {
            // Each guard returns silently, so the command runs only when the first selected cell
            // has a node, property data, an owning collection and an ITakeoffEntity tag.
            if (PropertyEditor == null )
            {
                return;
            }
            if (PropertyEditor.SelectedCells == null )
            {
                return;
            }
            // Only the first selected cell is used; any other selected cells do not affect which
            // entity is shown.
            if (PropertyEditor.SelectedCells.Count > 0 && PropertyEditor.SelectedCells[0] !=null)
            {
                if (PropertyEditor.SelectedCells[0].Node == null )
                {
                    return;
                }

                if ( PropertyEditor.SelectedCells[0].PropertyData == null )
                {
                    return;
                }

                // The owning collection's Tag links the displayed row back to the entity it
                // describes.
                PropertiesCollection collection = PropertyEditor.SelectedCells[0].PropertyData.Owner;                
                if (collection != null)
                {
                    ITakeoffEntity itk = collection.Tag as ITakeoffEntity;
                    if (itk == null)
                    {
                        return;
                    }
                    // The entity is wrapped in a context and dispatched as the show-properties
                    // command through the core's command manager.
                    TakeoffEntityContext context = new TakeoffEntityContext(itk);
                    PropertyEditor.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.ShowPropertiesCmd, context);
                }

            }           
        }

        /// <summary>
        /// 验证显示属性前的条件
        /// </summary>
        /// <returns></returns>
        protected bool ValidateShowProperties()
        {
            // Applies the same chain of checks as ShowPropertiesForSelectedCells and returns true
            // exactly when that method would run the command.
            if (PropertyEditor == null)
            {
                return false;
            }
            if (PropertyEditor.SelectedCells == null)
            {
                return false;
            }
            // An empty selection, or a null first cell, falls through to false.
            if (PropertyEditor.SelectedCells.Count > 0 && PropertyEditor.SelectedCells[0] != null)
            {
                if (PropertyEditor.SelectedCells[0].Node == null)
                {
                    return false;
                }

                if (PropertyEditor.SelectedCells[0].PropertyData == null)
                {
                    return false;
                }

                // True needs a non-null owning collection whose Tag is an ITakeoffEntity.
                PropertiesCollection collection = PropertyEditor.SelectedCells[0].PropertyData.Owner;
                if (collection != null)
                {
                    ITakeoffEntity itk = collection.Tag as ITakeoffEntity;
                    if (itk != null)
                    {
                        return true;
                    }
                }

            }    
            return false;
        }

        public void CopyFromEditorToClipboard()
        {
            // Null editor or selection list means nothing is copied and the clipboard is left
            // alone.
            if (PropertyEditor == null)
            {
                return;
            }
            if (PropertyEditor.SelectedCells == null)
            {
                return;
            }
            //Copy the values to clipboard.
            if (PropertyEditor.SelectedCells.Count > 0)
            {
                // Each non-null selected cell contributes one line of its ToString text, in
                // ascending node Id order, whatever the order of selection.
                StringBuilder strData = new StringBuilder();
                //append into the strdata
                IList<TreeListCell> orderedCells = GetCellsSortedByNodeId(PropertyEditor.SelectedCells);
                if (orderedCells != null)
                {
                    foreach (TreeListCell cell in orderedCells)
                    {
                        if (cell != null)
                        {
                            strData.AppendLine(cell.ToString());
                        }
                    }
                }

                //Copy
                if (0 < strData.Length)
                {
                    // Only non-empty text reaches Clipboard.SetText, which rejects an empty
                    // string.
                    Clipboard.SetText(strData.ToString());
                }
            }
        }

        /// <summary>
        /// 函数说明:判断特定按键是否被按下
        /// 返回值:布尔型, 如果按键被按下返回真, 否则返回假.
        /// </summary>
        /// <param name="key">要判断的按键</param>
        /// <returns>按键是否被按下</returns>
        protected bool IsKeyPressed(Keys key)
        {
            //定义一个256个字节的数组, 存储键盘的键值
            byte[] keyArr = new byte[256];
            //取得当前键盘状态
           NativeMethodsUtils.GetKeyboardState( keyArr);
            //按键测试码:特定键值的最低位为0-未按下; 为1-已按下.
            byte testCode = 1;
            //特定键值的与测试码相与运算后的结果为0-未按下, 其它值为已按下.
            if ( (keyArr[(int)key] & testCode) > 0)
                return true;
            // Reached when the low-order bit of the key's entry in the 256-byte state array is
            // clear; the array is indexed by the Keys value cast to int.
            return false;
        }

        #region 对PropertiesTreeList可重用的绘制 Begin

        /// <summary>
        /// 虚拟方式下自绘制节点单元格
        /// </summary>
        /// <param name="e">自绘制节点单元格参数</param>
        protected virtual void OnCustomDrawNodeCell(CustomDrawNodeCellEventArgs e)
        {
            // Highlighting follows the editor's selection list, which the Contains test below
            // searches for each painted cell.
            IList<TreeListCell> lsCells = PropertyEditor.SelectedCells;

            // The node's value in this column is expected to be a TreeListCell; when it is not,
            // sinCell is null.
            TreeListCell sinCell = e.Node.GetValue(e.Column) as TreeListCell;

            // This flag chooses both the background brush and the text colour.
            bool containSinCell = lsCells.Contains(sinCell);

            // Selected cells get the highlight brush; every other cell is filled with the common
            // background, since the handler marks the event handled and nothing else paints the
            // cell.
            if (containSinCell)
            {
                // 对PropertyEditor.SelectedCells所包含单元格进行加亮
                e.Graphics.FillRectangle(TakeoffUISettings.Brushs.Highlight, e.Bounds);
            }
            else
            {
                // 直接进行重绘,否则会出现绘制异常,
                e.Graphics.FillRectangle(CommonBackColor, e.Bounds);
            }
            // NoPrefix keeps an ampersand from being shown as a mnemonic underline, and
            // WordEllipsis trims text that overflows the cell.
            TextFormatFlags flags =
               TextFormatFlags.NoPrefix |
               TextFormatFlags.WordEllipsis;


            // Only newline characters are removed, so multi-line values are drawn on one line;
            // null or empty text becomes an empty string.
            String cellText = e.CellText;
            if (!String.IsNullOrEmpty(e.CellText))
            {
                //去除换行符
                cellText = cellText.Replace("\n", string.Empty);
            }
            else
            {
                cellText = string.Empty;
            }

            // The font is forced to regular style whatever style the appearance carries.
            Font drawfont = new Font(e.Appearance.Font, FontStyle.Regular);

            // Selected cells draw in white over the highlight; others use the row appearance
            // colour.
            if (containSinCell)
            {
                TextRenderer.DrawText(e.Graphics, cellText, drawfont, e.Bounds, Color.White, flags);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, cellText, drawfont, e.Bounds, Appearance.Row.ForeColor, flags);

            }
            // set override flag
            TreeListCell lcell = e.Node.GetValue(e.Column) as TreeListCell;
            // Cells displaying an overriding value receive the green corner flag on top of the
            // text.
            if (lcell != null && lcell.DisplayField == PropertyField.OverideNativeValue)
            {
                // 如果当前单元格的数据为覆盖记录数据，则显示覆盖标记
                DrawOverrideFlag(e);
            }
            // Marking the event handled suppresses the default cell drawing.
            e.Handled = true;
        }

        /// <summary>
        /// 重绘标题事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCustomeDrawColumnHeader(CustomDrawColumnHeaderEventArgs e)
        {
            // Only column headers are custom drawn; other header areas use default painting.
            if (e.ColumnType == HitInfoType.Column)
            {
                Graphics g = e.Graphics;
                // Headers are centred and trimmed with an ellipsis when the caption is wider than
                // the bounds.
                StringFormat format = e.Appearance.GetStringFormat();
                format.Alignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;

              
                TakeoffTreeListColumn takeColumn = e.Column as TakeoffTreeListColumn;
                // Only top-level columns are custom drawn; child columns of a multi-level group
                // leave Handled false and get default painting.
                if (takeColumn != null && takeColumn.Parent == null)
                {               
                        // Background first, then caption, then sort arrow, so each layer paints
                        // over the previous one.
                        DrawHeaderBackground(e, e.Bounds, e.ObjectArgs.State, HeaderPositionKind.Center);

                        // The caption is drawn in black with the header panel font regardless of
                        // the appearance's fore colour.
                        g.DrawString(takeColumn.Caption, this.Appearance.HeaderPanel.Font, Brushes.Black, e.Bounds, format);
                        // The arrow sits in the rectangle the grid reserves for the sort shape.
                        DrawSortShape(e, e.SortShapeRect.Location, e.Column.SortOrder);
                    
                    // Set only inside the branch, so unhandled columns still receive default
                    // drawing.
                    e.Handled = true;
                }

            }
        }

        #endregion 对PropertiesTreeList可重用的绘制 End

        #region 重载 Begin

        /// <summary>
        /// 控件加载状态下按特定间隔调用刷新函数事件
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">触发事件的控件</param>
        private  void mTimer_Tick(object sender, EventArgs e)
        {
            // Repainting runs OnPaint, which advances the loading dot count on every call.
            Refresh();
        }


        /// <summary>
        /// 控件可显性测试关联事件
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">触发事件的控件</param>
        private void mVisibleNotifier_VisibleChanged(object sender, EventArgs e)
        {
            // Delegates to the virtual hook so subclasses can change what a visibility change
            // triggers.
            OnPropertiesControlVisibleChanged();
        }

        /// <summary>
        /// 重绘标题事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertiesTreeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            // Forwards to the virtual header drawing method.
            OnCustomeDrawColumnHeader(e);
        }

        /// <summary>
        /// 虚拟方式下自绘制节点单元格
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">自绘制节点单元格参数</param>
        private void PropertiesTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Forwards to the virtual cell drawing method.
            OnCustomDrawNodeCell(e);
        }

        protected override void OnColumnVisibleIndexChanged(TreeListColumn column)
        {
            // Adds nothing to the base behaviour.
            base.OnColumnVisibleIndexChanged(column);
        }

        /// <summary>
        /// 供应器终止属性数据变更操作事件处理
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">触发事件的控件</param>
        private void mCurrentVendor_EndDataReplcae(object sender, EventArgs e)
        {
            // The end event may come from another thread, so the reset is posted to the control's
            // thread with BeginInvoke.
            MethodInvoker reset = new MethodInvoker(EndDataReplace);
            BeginInvoke(reset);
        }

        /// <summary>
        /// 供应器数据变更结束操作
        /// </summary>
        private void EndDataReplace()
        {
            // Clearing the flag means the next visibility change will not request data again until
            // another replace begins while hidden.
            hasUpdates = false;            

            // 属性显示完毕之后调整HasData属性
            IEnumerable<PropertiesCollection> propsCol = mEditor.CurrentProperties;
            if (propsCol != null)
            {
                // HasData is set by whether the current collections yield at least one item; when
                // CurrentProperties is null, HasData keeps its value.
                bool bregenerated = false;

                // Loop stops at the first collection, since only emptiness matters.
                foreach (PropertiesCollection propsItem in propsCol)
                {
                    bregenerated = true;
                    break;
                }

                //如果重新生成过则HasData为true;否则为false
                HasData = bregenerated;
            }           
        }

        /// <summary>
        /// 供应器开始属性数据变更操作事件处理
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">取消参数，指示是否取消属性变更操作</param>
        private void mCurrentVendor_BeginDataReplcae(object sender, CancelEventArgs e)
        {
            // A cancelled replace is reinstated when the control is on screen, so visible controls
            // always reload.
            if (e.Cancel)
            {
                if (ShownInScreen)
                {
                    e.Cancel = false;
                }
            }

            // Once set, hasUpdates stays true; otherwise it is set only when the replace begins
            // while the control is hidden, which defers the request until the notifier reports it
            // shown.
            if (!hasUpdates)
            {
                if (ShownInScreen)
                {
                    hasUpdates = false;
                }
                else
                {
                    hasUpdates = true;
                }
            }

            // HasData is set true before loading so that listeners treat the control as having
            // content while the loading message shows.
            HasData = true;
            if (!e.Cancel)
            {
                // For a replace that goes ahead, old nodes are cleared, the loading flag set, the
                // dot counter reset and the timer started, so OnPaint draws the animated message
                // until the data arrives.
                Nodes.Clear();

                // 设置标志
                bLoadingProperties = true;

                // 初始化刷新状态
                mCurrentDotCount = 0;

                // 启动Timer
                mTimer.Enabled = true;
            }
        }

        /// <summary>
        /// 供应器属性数据变更事件处理
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="args">属性事件参数，包括属性列表</param>
        private void DataVendor_PropertiesDataReplace(object sender, PropertiesEventArgs args)
        {
            // The loading state ends as soon as replacement data arrives, before the arguments are
            // checked, so even a null argument stops the animation.
            bLoadingProperties = false;
            mTimer.Enabled = false;

            // Null arguments leave the current display unchanged.
            if (args == null)
            {
                return;
            }

            // Asynchronous replacements are marshalled to the control's thread with BeginInvoke;
            // synchronous ones are shown immediately on the calling thread.
            if (args.Async)
            {
                // The delegate matches OnPropertiesDataReplace so the collections pass through
                // BeginInvoke as a single argument.
                PropertiesDataReplaceDel func = new PropertiesDataReplaceDel(OnPropertiesDataReplace);
                BeginInvoke(func, new object[] { args.Properties });
            }
            else
            {
                // Synchronous path, which reaches ShowProperties on the vendor's thread.
                OnPropertiesDataReplace(args.Properties);
            }
        }

        /// <summary>
        /// 供应器属性数据更新事件处理
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="args">属性事件参数，包括属性列表</param>
        private void DataVendor_PropertiesUpdate(object sender, PropertiesEventArgs args)
        {
            // Incremental updates go to the virtual hook, which does nothing unless a subclass
            // overrides it.
            OnPropertiesUpdate(args.Properties);
        }

        private void dlg_FileOk(object sender, CancelEventArgs e)
        {
            // This runs when the user confirms the save dialog, before it closes.
            SaveFileDialog saveDlg = sender as SaveFileDialog;
            if (saveDlg == null)
            {
                return;
            }
            // An existing file is deleted before the export writes to it; if deletion fails, the
            // dialog stays open.
            try
            {
                // The file is deleted only if it exists, so a new file name passes straight
                // through.
                if (System.IO.File.Exists(saveDlg.FileName))
                {
                    System.IO.File.Delete(saveDlg.FileName);
                }

            }
            catch (System.IO.IOException)
            {
                // A file that is in use raises IOException; the user is told and e.Cancel keeps
                // the dialog open to choose another name.
                ErrMsgReporter.ShowExcliamMsgBox(PropertiesPaletteResources.STR_EXPORT_DIALOG_FILEINUSE);
                e.Cancel = true;
            }
            catch (UnauthorizedAccessException)
            {
                // Lack of permission gives a different message and also cancels.
                ErrMsgReporter.ShowExcliamMsgBox(PropertiesPaletteResources.STR_EXPORT_DIALOG_FILECANTDELETE);
                e.Cancel = true;
            }
        }

        #endregion 重载 End

        #region 虚函数 Begin

        /// <summary>
        /// 供应器属性绑定事件
        /// </summary>
        /// <param name="Properties">更新操作属性列表</param>
        protected virtual void OnPropertiesDataReplace(IEnumerable<PropertiesCollection> Properties)
        {
            // By default a replace simply shows the collections; subclasses may override to
            // reshape them first.
            ShowProperties(Properties);
        }

        /// <summary>
        /// 供应器属性更新事件
        /// </summary>
        /// <param name="Properties">属性更新操作属性列表</param>
        protected virtual void OnPropertiesUpdate(IEnumerable<PropertiesCollection> Properties)
        {
        }

        /// <summary>
        /// 控件可显性变更触发事件
        /// </summary>
        protected virtual void OnPropertiesControlVisibleChanged()
        {
            // Data is requested only when the control is on screen and an update was deferred
            // while it was hidden.
            RequestPropertiesWithCheck();
        }

        #endregion 虚函数 End

        #region 虚拟列相关函数 Begin

        /// <summary>
        /// 追加显示列
        /// </summary>
        /// <param name="caption">显示列标题</param>
        /// <param name="fieldName">显示列域名</param>
        /// <param name="allowEdit">显示列是否可编辑</param>
        public virtual TreeListColumn AppendColumn(string caption, string fieldName, bool allowEdit)
        {
            // BeginUpdate and EndUpdate bracket the changes so the grid lays out once after the
            // column is configured.
            BeginUpdate();

            // 新增字段对应的Column
            TreeListColumn column = Columns.AddField(fieldName);
           
            // 设置列标题
            column.Caption = caption;

            // 显示列
            column.VisibleIndex = column.AbsoluteIndex;

            // 列选项
            column.ImageAlignment = StringAlignment.Center;
            // Editing follows the argument, while focus and sorting are always allowed and moving
            // is always disallowed.
            column.OptionsColumn.AllowEdit = allowEdit;
            column.OptionsColumn.AllowFocus = true;
            column.OptionsColumn.AllowSort = true;
            column.OptionsColumn.AllowMove = false;
            // Minimum width is the caption's pixel width plus one header font height plus
            // SortShapeWidth; a caption 60 pixels wide with a 13-pixel font gives 83.
            column.MinWidth = TextRenderer.MeasureText(caption, Appearance.HeaderPanel.Font).Width
                + Appearance.HeaderPanel.FontHeight + SortShapeWidth;

            // The column is returned so callers can set further options or a parent.
            EndUpdate();
            return column;
        }

        /// <summary>
        /// 追加多级显示列
        /// </summary>
        /// <param name="parentCaption">父标题</param>
        /// <param name="dicChildColumns">子标题列表</param>
        internal TakeoffTreeListColumn AppendMultiLevelColumn(string parentCaption, Dictionary<string, string> dicChildColumns, bool allowEdit)
        {
            // An empty dictionary returns null and creates no columns.
            if (dicChildColumns.Count >= 1)
            {
                // 添加一个父标题
                TakeoffTreeListColumn parentColumn = new TakeoffTreeListColumn(this);
                // The parent is a hidden grouping column that only records the shared caption;
                // child columns point to it through Parent.
                parentColumn.Visible = false;
                parentColumn.Caption = parentCaption;

                // Collects the child captions so their total character count can be compared with
                // the parent caption's.
                System.Text.StringBuilder sb = new StringBuilder(string.Empty);
                
                // 添加子标题
                TakeoffTreeListColumn column;
                // Dictionary keys are field names and values are captions.
                foreach (KeyValuePair<string, string> kvp in dicChildColumns)
                {
                    // Children are added through AppendColumn, so each gets that method's minimum
                    // width before any adjustment below.
                    column = AppendColumn(kvp.Value, kvp.Key, allowEdit) as TakeoffTreeListColumn;
                    if (column != null)
                    {                        
                        // Only columns that come back as TakeoffTreeListColumn are attached to the
                        // parent and counted in the caption text.
                        column.Parent = parentColumn;
                        sb.Append(kvp.Value);
                    }
                }

                //修正为多级标题文字长度改变不会压缩物理空间
                //如果子标题文字长度小于父标题,按父标题宽度更新子列最小宽度
                {
                    // The comparison is in characters; when the combined child captions are
                    // shorter than the parent's, the parent's pixel width is shared among the
                    // children.
                    if (sb.Length < parentCaption.Length)
                    {
                        using (System.Drawing.Graphics g = CreateGraphics())
                        {
                            // The parent caption is measured with the header font in a temporary
                            // Graphics that the using block disposes.
                            System.Drawing.SizeF parentSize = g.MeasureString(parentCaption, this.Appearance.HeaderPanel.Font);
                            var columnList = parentColumn.ChildColumns;

                            // Each child's share is the parent width divided by the child count; a
                            // 120-pixel caption over 3 children gives 40, so each MinWidth becomes
                            // 50.
                            int childwith = (int)(parentSize.Width / columnList.Count);
                            foreach (TakeoffTreeListColumn c in columnList)
                            {
                                c.MinWidth = childwith + SortShapeWidth;
                            }
                        }
                    }
                }
               
               
                // The hidden parent is returned as the handle for the group.
                return parentColumn;
            }
            // Returned for an empty dictionary.
            return null;
        }

        /// <summary>
        /// 追加多级显示列
        /// </summary>
        /// <param name="parentCaption">父标题</param>
        /// <param name="columnInfoList">子标题列表信心列表</param>
        internal TakeoffTreeListColumn AppendMultiLevelColumn(string parentCaption, List<PropertyPaletteColumnInfo> columnInfoList)
        {
            // An empty list returns null and creates no columns.
            if (columnInfoList.Count >= 1)
            {
                // 添加一个父标题
                TakeoffTreeListColumn parentColumn = new TakeoffTreeListColumn(this);
                // Hidden grouping column that only carries the shared caption.
                parentColumn.Visible = false;
                parentColumn.Caption = parentCaption;

                System.Text.StringBuilder sb = new StringBuilder(string.Empty);
                
                // 添加子标题
                TakeoffTreeListColumn column;
                foreach (PropertyPaletteColumnInfo info in columnInfoList)
                {
                    // Null entries in the list are skipped.
                    if (info != null)
                    {
                        // Each child takes its caption, field and edit flag from the info entry.
                        column = AppendColumn(info.Caption, info.FieldName, info.IsAllowEdit) as TakeoffTreeListColumn;
                        if (column != null)
                        {
                            // These settings replace the defaults that AppendColumn applied for
                            // sizing, sorting and focus.
                            column.OptionsColumn.AllowSize = info.IsAllowSize;
                            column.OptionsColumn.AllowSort = info.IsAllowSort;
                            column.OptionsColumn.AllowFocus = info.IsAllowFocuse;
                            column.Parent = parentColumn;
                            sb.Append(info.Caption);
                        }
                    }
                    
                }
                //修正为多级标题文字长度改变不会压缩物理空间
                //如果子标题文字长度小于父标题,按父标题宽度更新子列最小宽度
                {
                    // Same width rule as the dictionary overload: only applied when the child
                    // captions together have fewer characters than the parent's.
                    if (sb.Length < parentCaption.Length)
                    {
                        using (System.Drawing.Graphics g = CreateGraphics())
                        {
                            System.Drawing.SizeF parentSize = g.MeasureString(parentCaption, this.Appearance.HeaderPanel.Font);
                            var columnList = parentColumn.ChildColumns;

                            // Parent pixel width split evenly across the attached children, plus
                            // room for the sort arrow.
                            int childwith = (int)(parentSize.Width / columnList.Count);
                            foreach (TakeoffTreeListColumn c in columnList)
                            {
                                c.MinWidth = childwith + SortShapeWidth;
                            }
                        }
                    }
                }
                
                return parentColumn;
            }
            return null;
        }

        #endregion 虚拟列相关函数 End

        /// <summary>
        /// 请求属性数据
        /// </summary>
        protected void RequestProperties()
        {
            // Asks the bound vendor for data; results return through its begin, replace and end
            // events.
            mCurrentVendor.RequestProperties();            
        }

        /// <summary>
        /// 请求属性数据(执行前条件检查)
        /// 注:当控件不可显时则不请求数据
        /// </summary> 
        protected void RequestPropertiesWithCheck()
        {
            // Both conditions must hold: a hidden control defers the request, and a visible one
            // with no pending update skips it.
            if (ShownInScreen && hasUpdates)
            {
                RequestProperties();
            }
        }

        /// <summary>
        /// 动态设置显示列可显/不可显状态
        /// 调整显示列显示顺序
        /// </summary>
        /// <param name="takeoffcolumn"></param>
        /// <param name="tvisible"></param>
        protected virtual void UpdateVisibleForColumn(TakeoffTreeListColumn takeoffcolumn, bool tvisible)
        {
            // With one collection the single-level visibility table is updated; with several the
            // multi-level table; with none, nothing happens.
            if (PropsCount == 1)
            {
                UpdateVisibleForColumn(takeoffcolumn, tvisible, PropertyEditor.SingleLevelColumnsVisible);
            }
            else if (PropsCount > 1)
            {
                // Multi-level table, used when more than one collection is shown.
                UpdateVisibleForColumn(takeoffcolumn, tvisible, PropertyEditor.MultiLevelColumnsVisible);
                
            }
        }

        protected void UpdateVisibleForColumn(TakeoffTreeListColumn takeoffcolumn, bool tvisible, Dictionary<string, bool> conlumnsVisbile)
        {
            // Null column or table returns before anything changes.
            if (takeoffcolumn == null)
            {
                return;
            }
            if (conlumnsVisbile == null)
            {
                return;
            }
            // 更新列可显性记录表
            if (conlumnsVisbile.ContainsKey(takeoffcolumn.Caption))
            {
                // The visibility table is keyed by caption, so columns sharing a caption share one
                // entry.
                conlumnsVisbile[takeoffcolumn.Caption] = tvisible;
            }
            else
            {
                conlumnsVisbile.Add(takeoffcolumn.Caption,tvisible);
            }


            // Visible columns are renumbered consecutively in collection order; visible A, hidden
            // B and visible C become indexes 0 and 1.
            int iIdex = 0;            
            foreach (TreeListColumn column in Columns)
            {
                if (column != null)
                {
                    if (column.Visible)
                    {
                        column.VisibleIndex = iIdex;
                        iIdex++;
                    }
                }
            }
        }


        private void CopyNodes(
            TreeListNode nodeSource,
            TreeListNode nodeTarget,
            TreeList tree)
        {

            // A null target appends the copy as a root node; otherwise it becomes a child of the
            // target.
            TreeListNode newNodeTarget = tree.AppendNode(null, nodeTarget);
            foreach (TreeListColumn column in tree.Columns)
            {
                // Values are copied by absolute index, which lines up because the target tree's
                // columns were assigned from this control.
                newNodeTarget[column.AbsoluteIndex] = nodeSource[column.AbsoluteIndex];
            }
            // Children are copied recursively, so every descendant of a source node is copied with
            // it.
            foreach (TreeListNode childNodeSource in nodeSource.Nodes)
            {
                CopyNodes(childNodeSource, newNodeTarget, tree);
            }
        }

        public void ExportProperties()
        {
            // The collections are counted by enumeration to decide between exporting all rows and
            // only the selected ones.
            int count = 0;
            IEnumerable<PropertiesCollection> props = mEditor.CurrentProperties;
            if (props != null)
            {
                foreach (PropertiesCollection propsItem in props)
                {
                    count++;
                }
            }

            //如果显示的属性不止一项
            //属性项没有全部选中,则只导出选中的属性项
            if (count > 1 && (SelectedCells.Count != base.VisibleNodesCount) && SelectedCells.Count > 0)
            {
                // Selected rows are exported only when several collections are shown and the
                // selected cell count is neither zero nor equal to the visible node count; for
                // example 3 collections with 4 of 10 cells selected.
                ExportProperties(false);
            }
            else
            {
                // Any other case exports every node.
                ExportProperties(true);
            }
        }

        /// <summary>
        /// 导出属性表格
        /// </summary>
        public void ExportProperties(bool exportAll)
        {
            // The dialog offers CSV and plain-text filters, adds the default extension and asks
            // before overwriting.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "csv";
            dlg.AddExtension = true;
            dlg.Filter = PropertiesPaletteResources.STR_EXPORT_DIALOG_CSV_FILTER + "|*.csv|" +
                PropertiesPaletteResources.STR_EXPORT_DIALOG_TEXT_FILTER + "|*.txt";
            dlg.OverwritePrompt = true;
            dlg.SupportMultiDottedExtensions = true;
            dlg.Title = PropertiesPaletteResources.STR_EXPORT_DIALOG_TITLE;

            // The FileOk handler deletes an existing file before export and keeps the dialog open
            // if deletion fails.
            dlg.FileOk += dlg_FileOk;

            // Shown modally with this control as owner; any result other than OK exports nothing.
            DialogResult rest = dlg.ShowDialog(this);

            if (rest == DialogResult.OK)
            {
                
                //导出数据
                IPropertiesExporter exporter =null;

                // The exporter is chosen from the final extension, compared case-insensitively;
                // any other extension leaves exporter null and nothing is written.
                string fileExt = System.IO.Path.GetExtension(dlg.FileName);

                //根据保存的文件名称确定文件扩展名 并以此确定导出的格式
                if (String.Compare(fileExt, ".txt", true) == 0)
                {
                    exporter = new TextPropertiesExporter();
                }
                else if (String.Compare(fileExt, ".csv", true) == 0)
                {
                    exporter = new CsvPropertiesExporter();
                }
                // Export works on a temporary TreeList so the exporter sees all chosen nodes
                // expanded without changing this control's view.
                if (exporter != null)
                {
                    //临时显示整个
                    TreeList tempTreeList = new TreeList();
                    tempTreeList.BeginInit();
                    
                    tempTreeList.SuspendLayout();

                    

                    // The temporary tree starts with no nodes and columns, then receives a copy of
                    // this control's columns so column indexes match for CopyNodes.
                    tempTreeList.ClearNodes();
                    tempTreeList.Columns.Clear();
                    tempTreeList.Size = new Size(1, 1);
                    tempTreeList.Visible = true;
                    // The column layout is copied from this control onto the temporary tree.
                    base.Columns.AssignTo(tempTreeList.Columns);

                    // Defaults to all root nodes of this control.
                    ICollection nodeCol =  base.Nodes;
                    // For selected-only export, the owning nodes of the selected cells are
                    // collected once each, in node Id order.
                    if (!exportAll)
                    {
                        //根据导出Node集合 需要保证Nodes数据不重复且按Node的ID大小排序
                        ArrayList nodes = new ArrayList();

                        // Sorting by node Id keeps exported rows in tree order regardless of
                        // selection order.
                        IList<TreeListCell> orderedCells = GetCellsSortedByNodeId(SelectedCells);
                        if (orderedCells != null)
                        {
                            foreach (TreeListCell cell in orderedCells)
                            {
                                // Several selected cells can share a node, so duplicates are
                                // skipped.
                                if ((cell != null) && !nodes.Contains(cell.Node))
                                {
                                    nodes.Add(cell.Node);
                                }
                            }
                        }

                        // Only these nodes, and their descendants through CopyNodes, are exported.
                        nodeCol = nodes;
                        
                    }
                  
                  

                    // Each node is copied as a new root of the temporary tree.
                    foreach (Object ofset in nodeCol)
                    {
                        TreeListNode node = ofset as TreeListNode;
                        if (node != null)
                        {
                            // Null target makes the copy a root node.
                            CopyNodes(node, null, tempTreeList);
                        }
                        (ofset).ToString();
                    }

                    // The temporary tree is hosted in this control while exporting and removed
                    // afterwards.
                    Controls.Add(tempTreeList);
                    // All nodes are expanded before export.
                    tempTreeList.ExpandAll();

                    tempTreeList.EndInit();
                    // The exporter writes the temporary tree to the chosen file.
                    exporter.Export(dlg.FileName, tempTreeList);

                    tempTreeList.Visible = false;
                    tempTreeList.ResumeLayout();                    
                    // Hidden, laid out again, detached and disposed after export.
                    Controls.Remove(tempTreeList);

                    tempTreeList.Dispose();

                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paints first, so the overlay text below is drawn on top of the grid.
            base.OnPaint(e);
            // With no visible columns the grid's empty area is filled with the common background.
            if (VisibleColumns.Count == 0)
            {
                e.Graphics.FillRectangle(CommonBackColor, ViewInfo.EmptyArea);
            }

            // Loading takes precedence: the loading message is drawn and the method returns, so
            // the none-available text never shows at the same time.
            if (bLoadingProperties)
            {

                Font dispalyfont = new Font(this.Font.FontFamily, 10, FontStyle.Bold);

                StringBuilder sb = new StringBuilder();
                sb.Append(msLoadingProperties);

                // Every paint advances the counter, so the suffix count cycles 0, 1, 2, 3, 0; a
                // counter value of 6 gives two suffixes.
                int dotCount = mCurrentDotCount++ % 4;
                for (int i = 0; i < dotCount;i++ )
                {
                    sb.Append(PropertiesPaletteResources.STR_LOADINGPROPERTIES_POST);
                }

                SizeF textsize = e.Graphics.MeasureString(sb.ToString(), dispalyfont);
                // The text is centred: a control 300 wide with text 120 wide starts at x 90.
                Point pt = new Point((int)(Bounds.Width - textsize.Width) / 2, (
                    int)(Bounds.Height - textsize.Height) / 2);

                // Drawn in light grey as a status message.
                TextRenderer.DrawText(e.Graphics, sb.ToString(), dispalyfont, pt, Color.FromArgb(192, 192, 192));
                return;

            }
            else if (bNoneAvailable)
            {
                //绘制一些文字 形式类似View中的Message

                Font dispalyfont = new Font(this.Font.FontFamily, 10, FontStyle.Bold);
                // Centred the same way as the loading text.
                SizeF textsize = e.Graphics.MeasureString(msNoneAvailable, dispalyfont);
                Point pt = new Point((int)(Bounds.Width - textsize.Width) / 2, (
                    int)(Bounds.Height - textsize.Height) / 2);

                TextRenderer.DrawText(e.Graphics, msNoneAvailable, dispalyfont, pt, Color.FromArgb(192, 192, 192));
            }
        }

        protected  override void OnDoubleClick(EventArgs e)
        {
            // Adds nothing to the base behaviour.
            base.OnDoubleClick(e);
        }

        protected override DevExpress.XtraTreeList.Data.TreeListData CreateData()
        {
           

            // Picks the data source: a DataView binding, any other bound list, virtual data when a
            // DataSource is set without a currency manager, or otherwise an internal cell
            // collection.
            TreeListDataHelper helper = new TreeListDataHelper(this);
            // A currency manager exists only when the control is bound through one.
            if (CurrencyManager != null)
            {
                // DataView lists get the DevExpress view-aware data class.
                if (CurrencyManager.List is DataView)
                {
                    return new DataViewData(helper, CurrencyManager.List as DataView);
                }
                return new ListData(helper, CurrencyManager.List);
            }
            // A DataSource without a currency manager is served in virtual mode through the lazily
            // created helper.
            if (DataSource != null)
            {
                // The helper is created on first use.
                return new TreeListVirtualData(helper, VirtualDataHelper);
            }
            // Unbound: nodes hold values in the internal collection.
            return new TreeListCellCollection(helper);
        }

        protected override TreeListColumnCollection CreateColumns()
        {
            // Using this collection lets added columns be TakeoffTreeListColumn instances, which
            // the drawing and menu code cast to.
            return new TakeoffTreeListColumnCollection(this);
        }

        #region Columns ToolStrip相关 Begin

        /// <summary>
        /// 获取当前控件所有显示ColumnToolStripItems集合
        /// </summary>
        /// <returns>Column ToolStripItem集合</returns>
        protected virtual ToolStripItem[] GetColumnToolStripItems()
        {
            // Builds one menu item per top-level column and one per group parent; child columns
            // never get their own item.
            List<ToolStripItem> lstColToolStrip = new List<ToolStripItem>();
            List<TakeoffTreeListColumn> columns = new List<TakeoffTreeListColumn>();
            // The columns list tracks what already has an item, so each parent appears once
            // however many children it has.
            foreach (TreeListColumn column in Columns)
            {
                TakeoffTreeListColumn takeoffcolumn = column as TakeoffTreeListColumn;
                if (takeoffcolumn != null)
                {
                    ToolStripMenuItem item = null;

                    // For a child column, the item is built for its parent the first time that
                    // parent is met.
                    TakeoffTreeListColumn parent = takeoffcolumn.Parent;
                    if (parent != null && !columns.Contains(parent))
                    {
                        columns.Add(parent);
                        item = GetOneColumnToolStripItem(parent);
                    }
                    else if (parent == null && !columns.Contains(takeoffcolumn))
                    {
                        // Ungrouped columns get their own item.
                        columns.Add(takeoffcolumn);
                        item = GetOneColumnToolStripItem(takeoffcolumn);
                    }

                    if (item != null)
                    {
                        lstColToolStrip.Add(item);
                    }
                }
            }
            return lstColToolStrip.ToArray();
        }

        /// <summary>
        /// 获取每列显示菜单
        /// </summary>
        /// <param name="takeoffcolumn">待显示菜单列</param>
        /// <returns>列菜单菜单项</returns>
        protected ToolStripMenuItem GetOneColumnToolStripItem(TakeoffTreeListColumn takeoffcolumn)
        {
            // The item text is the column caption.
            ToolStripMenuItem colitem = new ToolStripMenuItem(takeoffcolumn.Caption);
            colitem.Enabled = true;
            // Columns whose caption matches the WBS or description resource string get a disabled
            // item and cannot be toggled.
            if (takeoffcolumn.Caption == PropertiesPaletteResources.STR_WBSCOLUMN || 
                takeoffcolumn.Caption == PropertiesPaletteResources.STR_DESCRIPTIONCOLUMN)
            {
                colitem.Enabled = false;                
            }

            // Checked mirrors the column's current visibility, and the Tag holds the column for
            // the click handler.
            colitem.Checked = takeoffcolumn.Visible;           
            colitem.Tag = takeoffcolumn;
            // Each item handles its own click.
            colitem.Click += new EventHandler(OnColumnMenuItemClick);
            
            return colitem;
        }

        /// <summary>
        /// Column ToolStripItem点击事件响应函数
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">触发事件的控件</param>
        protected virtual  void OnColumnMenuItemClick(object sender, EventArgs e)
        {
            // Senders that are not menu items are ignored.
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }
            //亮或灭列显示
            menuItem.Checked = !menuItem.Checked;

            // The column comes from the Tag that GetOneColumnToolStripItem set; the check mark has
            // already been toggled before this lookup.
            TakeoffTreeListColumn takeoffcolumn = menuItem.Tag as TakeoffTreeListColumn;
            if(takeoffcolumn == null)
            {
                return;
            }
            // The column's visibility follows the new check state.
            takeoffcolumn.Visible = menuItem.Checked;

            // Records the choice in the editor's table and renumbers visible indexes.
            UpdateVisibleForColumn(takeoffcolumn, takeoffcolumn.Visible);
        }

        // 控件Columns菜单字段
        public ContextMenuStrip ColumnsMenuStrip
        {
            // A new strip with fresh items is built on each read, so it reflects the current
            // columns and visibility.
            get
            {
                // 创建列项目菜单
                ContextMenuStrip strip = new TakeoffContextMenuStrip();                
                strip.Items.AddRange(GetColumnToolStripItems());
                return strip;
            }
        }

        #endregion Columns ToolStrip相关 End

        #region 属性

        //当前属性数目
        public int PropsCount
        {
            get
            {
                // Counts only when the editor's collections implement ICollection; otherwise, null
                // included, the result is 0.
                ICollection<PropertiesCollection> col = PropertyEditor.CurrentProperties as ICollection<PropertiesCollection>;
                if (col != null)
                {
                    return col.Count;
                }
                // Zero also makes UpdateVisibleForColumn skip recording visibility.
                return 0;
            }
        }

        //当前控件虚拟数据帮助类
        public TreeListVirtualDataHelper VirtualDataHelper
        {
            get
            {
                // Created on first access and reused afterwards.
                if (mVirtualDataHelper == null)
                {
                    return  mVirtualDataHelper = new TreeListVirtualDataHelper(this);
                }
                return mVirtualDataHelper;
            }
        }

        private string BuildSelectedText(TreeList treeList)
        {
            // Formats the tree's selected nodes as fixed-width text, one row per node under a
            // header of column names.
            StringBuilder builder = new StringBuilder();
            Collection<int> columnWidths = new Collection<int>();
            foreach (TreeListColumn column in treeList.VisibleColumns)
            {
                // Column width is the longest of the column name and the selected nodes' display
                // texts, plus one; name "Qty" with values "12" and "1500" gives 5.
                int width = column.Name.Length;
                foreach (TreeListNode node in treeList.Selection)
                {
                    string displayText = node.GetDisplayText(column);
                    width = Math.Max(width, displayText.Length);
                }
                // Widths are stored in visible-column order, matching the header and row loops
                // below.
                columnWidths.Add(width + 1);
            }
            // Root nodes have level 0, so one selected root gives a deepest level of 0 and no
            // indent.
            int deepestLevel = -1;
            foreach (TreeListNode node in treeList.Selection)
            {
                deepestLevel = Math.Max(deepestLevel, node.Level);
            }
            // The indent is based on the deepest selected level. With an empty selection deepestLevel stays
            // -1, and a negative count makes Append throw.
            builder.Append(' ', deepestLevel * 2);
            // The header row is written only when there are visible columns.
            if (treeList.VisibleColumns.Count > 0)
            {
                int index = 0;
                foreach (TreeListColumn column in treeList.VisibleColumns)
                {
                    builder.Append(column.Name.PadRight(columnWidths[index]));
                    index++;
                }
                builder.Append(Environment.NewLine);
            }
            // Each selected node becomes one row in selection order.
            foreach (TreeListNode node in treeList.Selection)
            {
                string indent = string.Empty;
                // Level 0 rows have no indent; level n gets (n-1)*2 spaces then "|-".
                if (node.Level != 0)
                {
                    indent = new string(' ', (node.Level - 1) * 2);
                    indent = indent + "|-";
                }
                // The indent is padded with dashes to the deepest level's width; with deepest
                // level 2 a level-1 node gives "|---" and a level-2 node "  |-".
                builder.Append(indent.PadRight(deepestLevel * 2, '-'));
                int columnIndex = 0;
                foreach (TreeListColumn column in treeList.VisibleColumns)
                {
                    builder.Append(node.GetDisplayText(column).PadRight(columnWidths[columnIndex]));
                    columnIndex++;
                }
                builder.Append(Environment.NewLine);
            }
            return builder.ToString();
        }

        #endregion 属性

        #region Copy和选择处理 Begin

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first, then Escape and Ctrl+C are handled here.
            base.OnKeyDown(e);

            //Escape唯一取消选中操作
            if (e.KeyCode == Keys.Escape)
            {
                // Escape clears the selection and skips any other handling.
                this.Selection.Clear();
                return;
            }

            //Ctrl + C处理
            if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
            {
                // Clipboard copy
                CopyFromEditorToClipboard();
            }     

        }


        protected override bool IsInputKey(Keys keyData)
        {
            // Tab is treated as an input key so the control receives it and moves between cells,
            // matching UseTabKey set in InitializeMembers.
            bool bresult = base.IsInputKey(keyData);
            // Only plain Tab is forced; other keys keep the base decision.
            if (keyData == Keys.Tab)
            {
                //向前方向
                bresult = true;
            }		            
            return bresult;
        }

        /// <summary>
        /// 当当前编辑处于激活状态时，以事件方式通知编辑器值变更
        /// </summary>
        public override void PostEditor()
        {
            // Nothing is posted when no editor is active or its value is unchanged.
            if (ActiveEditor == null || !ActiveEditor.IsModified)
            {
                return;
            }
            // A failed validation returns without raising the event or posting.
            if (!ContainerHelper.ValidateEditor(this)) return;
            // The modified flag is cleared before the event and the base post.
            ActiveEditor.IsModified = false;
            // Listeners get the new text through the cell-value-changed event before the base post
            // runs.
            RaiseCellValueChangedEvent();
            base.PostEditor();
        }                                  
      

        /// <summary>
        /// 将选中的属性项目按照在PropertiesTreeList中的ID值进行排序
        /// </summary>
        /// <param name="cellList">未进行排序的选中属性项集合</param>
        /// <returns>按照在PropertiesTreeList中的ID值进行排序后的属性项集合</returns>
        /// <remarks></remarks>
        private IList<TreeListCell> GetCellsSortedByNodeId(IList<TreeListCell> cellList)
        {
            // Sorts by insertion, scanning backward from the end of the output list; null input
            // returns null.
            if (cellList != null)
            {
                // New list, so the caller's list keeps its order.
                List<TreeListCell> treeListCells = new List<TreeListCell>();
                foreach (TreeListCell cell in cellList)
                {
                    // The first cell starts the list.
                    if (treeListCells.Count <= 0)
                    {
                        treeListCells.Add(cell);
                    }
                    else
                    {
                        //找到该元素应该插入的位置
                        for (int j = treeListCells.Count - 1; j >= 0; j--)
                        {
                            // Each new cell goes right after the last entry with a smaller node
                            // Id; ids 5, 2, 7, 2 give 2, 2, 5, 7.
                            TreeListCell tempCell = treeListCells[j];

                            // Strictly greater keeps scanning past equal Ids, so a cell is placed
                            // before existing cells with the same Id.
                            if (cell.Node.Id > tempCell.Node.Id)
                            {
                                // Appending when the match is the last entry; otherwise inserting
                                // after it.
                                if (j == treeListCells.Count - 1)
                                {
                                    treeListCells.Add(cell);
                                    break;
                                }
                                else
                                {
                                    treeListCells.Insert(j + 1, cell);
                                    break;
                                }
                            }
                            else if (j == 0)
                            {
                                // No smaller Id was found, so the cell goes first; the loop then
                                // ends because j reaches zero.
                                treeListCells.Insert(0, cell);
                            }
                        }
                    }
                }
                // Contains every input cell, ordered by ascending node Id.
                return treeListCells;
            }
            // Null input returns null, which callers check for.
            return null;
        }

        #endregion Copy和选择处理 End


        #region public 变量和属性
        
        /// <summary>
        /// 指示是否有数据更新
        /// </summary>
        public bool HasUpdates
        {
            // True while a replace that began off screen still awaits a request; cleared when the
            // replace ends.
            get { return hasUpdates; }
        }

        //状态标识，用于标识是否需要显示提示无属性的文字
        public bool NoneAvailable
        {
            get { return bNoneAvailable; }
            set 
            {
                // Setting the same value again does nothing, so no repaint, clearing or event
                // occurs.
                if (bNoneAvailable == value)
                {
                    return;
                }
                // The control repaints at once so the message appears or disappears without
                // waiting for the next paint.
                bNoneAvailable = value;
                
                //立刻重绘
                Refresh();
 
                // Entering the none-available state clears sorting and removes every column, so
                // columns must be added again before data can show.
                if (bNoneAvailable == true)
                {
                    //空白状态下取消排序同时清除列信息
                    ClearSorting();
                    Columns.Clear();
                }
                // Listeners are told only of actual changes.
                if (OnNonableChanged != null)
                {
                    OnNonableChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool HasData
	    {
		    // Set by ShowProperties, the CurrentProperties setter, the begin handler and
		    // EndDataReplace.
		    get {return bHasData;}
		    set {
                // The event fires only when the value actually changes, so repeated assignments of
                // the same value are silent.
                if (value != bHasData)
                {
                    bHasData = value;              
                    if (OnDataChanged != null)
                    {
                        OnDataChanged(this,EventArgs.Empty);
                    }
                }
		    }
	    }

        #endregion
    }
}
