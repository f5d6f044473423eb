using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// This is the class for the helper forms (structure view & object view &
    /// assistant form ) stores the type of the one node. 
    /// There will be one class for every object type ( table / view / package
    /// / column ...).Every class stores the info for the child type & the type
    /// the clicking event ( double clicking, ( or enter key for the assistant
    /// form ) needs to Ansert. For example:
    /// Table is a separate class. The children of a table are Columns ,
    /// Indexes , and logically it will not have a parent.string
    /// For the helper form, double clicking on a table will Ansert the 
    /// table's name. ( But for the assistant form, there are three sulutions. 
    /// It can Ansert the table's name , or list all it's columns , or list all
    /// it's indexes )
    /// </summary>
    internal class StructureViewNodeType
    {
        /// <summary>
        /// The text shown in the helper forms.
        /// </summary>
        public string Text = "";

        /// <summary>
        /// All child types.
        /// </summary>
        public ArrayList ChildTypes = new ArrayList();

        /// <summary>
        /// For the structir view, the sulution for the clicking on this node.
        /// For the object view , the sulution for the double-clicking on
        /// this node.  For the first three objects, table/view/index, the 
        /// solution is the same ( list columns directly , no need to 
        /// specifically make it an item, and you can still write the clicking
        /// code differently). 
        /// </summary>
        public Delegate ItemDelegate;

        /// <summary>
        /// For the assistance form, double click and the enter key has the
        /// same solution for selecting the string to Ansert, but since it has
        /// other solution the two delegates should be splited.
        /// </summary>
        public StructureViewNodeType ClickType;

        /// <summary>
        /// Is this node a system type ( Reserved word , function , type ) ?
        /// </summary>
        public bool IsSystem;

        /// <summary>
        /// The constructor.
        /// </summary>
        public StructureViewNodeType()
        {
        }

        /// <summary>
        /// The Context menu of tree nodes
        /// </summary>
        public ContextMenuStrip ContextMenu ;

        /// <summary>
        /// The tostring.
        /// </summary>
        public override string ToString()
        {
            // Returning Text lets a type object be placed directly into list controls and show its
            // label.
            return Text;
        }
    }
}
