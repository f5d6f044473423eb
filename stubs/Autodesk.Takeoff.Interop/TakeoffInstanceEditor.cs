// Stand-in for the viewer's takeoff instance editor (the part of the native drawing viewer that makes
// and edits the markups of takeoff objects on the canvas). Nothing is drawn: a markup made here is a
// plain markup record of its object, one added is put in its object's markup list, the creation
// settings and the pick list are kept, and a sheet's title is the title of its node in the viewer's
// content browser.
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Interop
{
    /// <summary>
    /// Leans on the viewer passed in: the current sheet's href is read from it, NavigateAndPick
    /// only sets that href, and command enabling is passed to it. A sheet title is found by a
    /// depth-first walk of the content browser tree, giving an empty string when no node matches.
    /// AddMarkup returns false for a null object or markup, so a null href fails too.
    /// </summary>
    public class TakeoffInstanceEditor : ITakeoffInstanceEditor
    {
        private readonly CompositeViewer mViewer;

        public TakeoffInstanceEditor(CompositeViewer viewer)
        {
            mViewer = viewer;
        }

        public List<Markup> PickList { get; } = new List<Markup>();

        public MarkupProperty CreationSetting { get; } = new MarkupProperty();

        public string CurrentSectionHref
        {
            get { return mViewer.CurrentSectionHref; }
        }

        public bool AddMarkup(ITakeoffObject takeoffObject, Markup markup)
        {
            if (takeoffObject == null || markup == null)
            {
                return false;
            }
            takeoffObject.MarkupInstanceBrokerList.Add(markup);
            return true;
        }

        public bool AddMarkup(ITakeoffObject takeoffObject, string href, int MarkupNodeId, long objectNodeID)
        {
            return AddMarkup(takeoffObject, CreateMarkup(takeoffObject, href, MarkupNodeId, objectNodeID));
        }

        public Markup CreateMarkup(ITakeoffObject takeoffObject, string href, int MarkupNodeId, long objectNodeID)
        {
            return href == null ? null : new Markup(takeoffObject, href, MarkupNodeId, objectNodeID);
        }

        public void ClearPickList()
        {
            PickList.Clear();
        }

        public void AddMarkupToPickList(Markup markup)
        {
            PickList.Add(markup);
        }

        public void Pick()
        {
        }

        public string GetInstanceMarkupView(string href, int nodeID, string GUID)
        {
            return string.Empty;
        }

        public string GetSectionTitleByHref(string href)
        {
            Stack<ATreeNode> nodes = new Stack<ATreeNode>();
            nodes.Push(mViewer.HierarchicalContentBrowserMediator.Root);
            while (nodes.Count > 0)
            {
                foreach (HierarchicalContentBrowserNode node in nodes.Pop().Children)
                {
                    if (node.Href == href)
                    {
                        return node.Title;
                    }
                    nodes.Push(node);
                }
            }
            return string.Empty;
        }

        public void NavigateAndPick(ITakeoffEntity entity, string href)
        {
            mViewer.CurrentSectionHref = href;
        }

        public void SetLineWidth(double lineWidth) { CreationSetting.LineWidth = lineWidth; }
        public void SetLineColor(Color color) { CreationSetting.Color = color.ToArgb(); }
        public void SetLineColorWithAlpha(Color color) { CreationSetting.Color = color.ToArgb(); }
        public void SetFillColorWithAlpha(Color color) { }
        public void SetCountSymbol(int symbolIndex) { CreationSetting.SymbolType = symbolIndex; }
        public void SetCountSymbolSize(int symbolSize) { CreationSetting.SymbolSize = symbolSize; }
        public void SetLineMode(bool bLineMode) { }
        public void SetSegmentMode(bool bSegmentMode) { }
        public void EnableCommand(string CommandIdentifer, bool bEnable) { mViewer.EnableCommand(CommandIdentifer, bEnable); }
        public void SetHatchData(string hatchData) { }
        public void SetHatchScale(double hatchScale) { }
        public void SetHatchAngle(double hatchAngle) { }

        public IEnumerable<TakeoffToolData> GetMarkupsInCurrentSection()
        {
            return new List<TakeoffToolData>();
        }

        public MarkupFormatProperties GetFormatProperties(int nodeId)
        {
            return null;
        }
    }
}
