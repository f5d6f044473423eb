using System;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing;
using DevExpress.XtraTreeList.ViewInfo;
namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    /// <summary>
    /// treelist cell.
    /// </summary>
    public class TreeListCell
    {
        private Property mProperty;
        private PropertyField mDisplayTextField;
        private TreeListColumn mColumn;
        private TreeListNode mNode;
        /// <summary>
        /// Sentinel returned by ID when the property tag holds no integer.
        /// </summary>
        public static int TreeListCellEmptyID = -1;
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListCell"/> class.
        /// </summary>
        public TreeListCell()
        {
            mProperty = new Property();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListCell"/> class.
        /// </summary>
        /// <param name="prop">The prop.</param>
        public TreeListCell(Property prop)
        {
            mProperty = prop;
            // A null argument is replaced by an empty Property, so PropertyData is non-null after
            // construction.
            if (mProperty == null)
            {
                mProperty = new Property();
            }
            mDisplayTextField = PropertyField.Name;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListCell"/> class.
        /// </summary>
        /// <param name="propertyFileldValue">The property fileld value.</param>
        public TreeListCell(string propertyFileldValue)
            : this(propertyFileldValue, PropertyField.Name)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListCell"/> class.
        /// </summary>
        /// <param name="prop">The prop.</param>
        /// <param name="displayfield">The displayfield.</param>
        public TreeListCell(Property prop, PropertyField displayfield)
            : this(prop)
        {
            mDisplayTextField = displayfield;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeListCell"/> class.
        /// </summary>
        /// <param name="propertyFileldValue">The property fileld value.</param>
        /// <param name="field">The field.</param>
        public TreeListCell(string propertyFileldValue, PropertyField field)
            : this()
        {
            switch (field)
            {
                case PropertyField.Name:
                    mProperty.Name = propertyFileldValue;
                    break;
                case PropertyField.Value:
                    mProperty.Value = propertyFileldValue;
                    break;
                case PropertyField.Category:
                    mProperty.Category = propertyFileldValue;
                    break;
                case PropertyField.NativeValue:
                    mProperty.NativeValue = propertyFileldValue;
                    break;
                // NativeUnits is stored in, and read from, DataType. ToString and SetValue use the
                // same mapping.
                case PropertyField.NativeUnits:
                    mProperty.DataType = propertyFileldValue;
                    break;
                // OverideNativeValue is spelled this way in the enum, while the Property member is
                // OverrideNativeValue.
                case PropertyField.OverideNativeValue:
                    mProperty.OverrideNativeValue = propertyFileldValue;
                    break;
                default:
                    break;
            }
            DisplayField = field;
        }
        /// <summary>
        /// Gets or sets the property data.
        /// </summary>
        /// <value>The property data.</value>
        public Property PropertyData
        {
            get { return mProperty; }

            // This setter accepts null. ToString and SetValue check for it, but PropertyID, ID and
            // IsReadOnly would fail on a null.
            set { mProperty = value; }
        }
        /// <summary>
        /// Gets or sets the display field.
        /// </summary>
        /// <value>The display field.</value>
        public PropertyField DisplayField
        {
            get { return mDisplayTextField; }
            set { mDisplayTextField = value; }
        }
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            if (mProperty != null)
            {
                switch (mDisplayTextField)
                {
                    case PropertyField.Name:
                        return mProperty.Name;
                    case PropertyField.Value:
                        return mProperty.Value;
                    case PropertyField.Category:
                        return mProperty.Category;
                    case PropertyField.NativeValue:
                        return mProperty.NativeValue;
                    case PropertyField.NativeUnits:
                        return mProperty.DataType;
                    case PropertyField.OverideNativeValue:
                        return mProperty.OverrideNativeValue;
                    default:
                        break;
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="zValue">The value.</param>
        public void SetValue(string zValue)
        {
            if (mProperty != null)
            {
                switch (mDisplayTextField)
                {
                    case PropertyField.Name:
                        mProperty.Name = zValue;
                        break;
                    case PropertyField.Value:
                        mProperty.Value = zValue;
                        break;
                    case PropertyField.Category:
                        mProperty.Category = zValue;
                        break;
                    case PropertyField.NativeValue:
                        mProperty.NativeValue = zValue;
                        break;
                    case PropertyField.NativeUnits:
                        mProperty.DataType = zValue;
                        break;
                    case PropertyField.OverideNativeValue:
                        mProperty.OverrideNativeValue = zValue;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>The column.</value>
        public TreeListColumn Column
        {
            get { return mColumn; }
            set { mColumn = value; }
        }
        /// <summary>
        /// Gets or sets the node.
        /// </summary>
        /// <value>The node.</value>
        public TreeListNode Node
        {
            get { return mNode; }
            set { mNode = value; }
        }
        /// <summary>
        /// Gets the property ID.
        /// </summary>
        /// <value>The property ID.</value>
        public int PropertyID
        {
            get
            {
                return PropertyData.PropertyDbID;
            }
        }
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get
            {
                // TryParse sets id to 0 when parsing fails, so the sentinel must be returned
                // explicitly rather than returning id.
                int id = TreeListCellEmptyID;
                if (PropertyData.Tag != null &&
                    Int32.TryParse(PropertyData.Tag.ToString(), out id))
                    return id;
                return TreeListCellEmptyID;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return PropertyData.IsReadOnly; }
        }
        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public Rectangle Bounds
        {
            get
            {
                // The cell needs both a column attached to a tree and a node. Otherwise there is
                // nothing to measure and the result is Rectangle.Empty.
                if (Column != null &&
                    Column.TreeList != null &&
                    Node != null)
                {
                    TreeList TreeList = Column.TreeList;
                    RowInfo rowInfo = TreeList.ViewInfo.RowsInfo[this.Node];
                    ColumnInfo colInfo = TreeList.ViewInfo.ColumnsInfo[this.Column];
                    // Rows or columns that have not been laid out, such as scrolled-out rows, have
                    // no view info, and Empty is returned.
                    if (rowInfo != null &&
                        colInfo != null)
                    {
                        Rectangle colBounds = colInfo.Bounds;

                        // The horizontal extent comes from the column and the vertical extent from
                        // the row, giving their intersection.
                        return new Rectangle(colBounds.Left, rowInfo.Bounds.Top, colInfo.Bounds.Width, rowInfo.Bounds.Height);
                    }
                }
                return Rectangle.Empty;
            }
        }
        /// <summary>
        /// Focuses the cell.
        /// </summary>
        public void Focus()
        {
            if (Column != null &&
                Column.TreeList != null &&
                Node != null)
            {
                TreeList TreeList = Column.TreeList;
                // The node and column are focused before ShowEditor, so the editor opens on this
                // cell rather than on the previously focused one.
                TreeList.FocusedNode = this.Node;
                TreeList.FocusedColumn = this.Column;
                TreeList.ShowEditor();
            }
        }
    }
}
