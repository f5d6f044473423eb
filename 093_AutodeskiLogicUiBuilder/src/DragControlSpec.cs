/*
 * Holds the UI element specs carried by a drag-and-drop operation, built from one spec, from a
 * list, or from the current selection of a tree list. Tree nodes become specs through their
 * InventorDatum tags. A drop target gets the object back from the drag data with
 * GetDragControlSpec.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

namespace Autodesk.iLogic.UiBuilder
{
    class DragControlSpec
    {
        List<UiElement> specs = new List<UiElement>();

        internal IList<UiElement> UiElementSpecs
        {
            get
            {
                return specs;
            }
        }


        internal DragControlSpec()
        {
            // so we can hold specs
        }

        internal DragControlSpec(UiElement spec)
        {
            specs.Add(spec);
        }

        internal DragControlSpec(List<UiElement> specsA)
        {
            // Stores the given list itself, so later changes to that list show up in
            // UiElementSpecs.
            specs = specsA;
        }

        internal DragControlSpec(TreeList treeList)
        {
            // A selected node tagged with an InventorDatum is added directly; otherwise only its
            // direct children are scanned, not deeper levels.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList.Selection)
            {
                // A spec can be in the top layer or it can be a child of a top level node (like Inventor Parameters)
                InventorDatum spec = node.Tag as InventorDatum;
                if (null != spec)
                {
                    AddInventorDatum(spec);
                }
                else
                {
                    // examine the children
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode childNode in node.Nodes)
                    {
                        spec = childNode.Tag as InventorDatum;
                        if (null != spec)
                        {
                            AddInventorDatum(spec);
                        }
                    }
                }

            }
        }

        internal UiElement FirstSpec
        {
            get
            {
                // Returns null when no spec was added.
                if (specs.Count == 0)
                {
                    return null;
                }
                else
                {
                    return specs[0];
                }
            }
        }

        internal void AddInventorDatum(InventorDatum datum)
        {
            UiElement newSpec = datum.CreateElementSpec();
            // Datums whose CreateElementSpec returns null are skipped, so the list can hold fewer
            // specs than there were selected nodes.
            if (null != newSpec)
            {
                specs.Add(newSpec);
            }
        }

        internal static DragControlSpec GetDragControlSpec(IDataObject data)
        {
            // Yields null when the drag data holds no DragControlSpec.
            return data.GetData(typeof(DragControlSpec)) as DragControlSpec;
        }
    }
}
