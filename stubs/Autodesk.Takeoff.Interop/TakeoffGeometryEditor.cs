// Stand-in for the drawing viewer's geometry editor (Autodesk.Takeoff.Interop's TakeoffGeometryEditor and
// TakeoffGeometryEditorEventArgs): the part of the canvas that draws, changes and deletes the 2D markups of
// the sheet on screen. Nothing is drawn here: the editor keeps, per sheet, the node ids of the markups drawn
// on it with the colour they were last drawn in, and hands out the next free markup id of a sheet.
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;

namespace Autodesk.Takeoff.Interop
{
    public class TakeoffGeometryEditor
    {
        private readonly Dictionary<string, Dictionary<int, int>> mDrawn = new Dictionary<string, Dictionary<int, int>>();

        // The project database the viewer writes the markups' draw properties to.
        public IDbConnection DbConnection { get; set; }

        // The markups drawn on the sheet (node id and colour).
        public IDictionary<int, int> DrawnOn(string href)
        {
            Dictionary<int, int> drawn;
            return mDrawn.TryGetValue(href ?? string.Empty, out drawn) ? drawn : new Dictionary<int, int>();
        }

        public void CreateDrawobject(Markup markup)
        {
            Draw(markup);
        }

        public void CreateDrawobject(IList<Markup> markups)
        {
            foreach (Markup markup in markups)
            {
                Draw(markup);
            }
        }

        public void ModifyDrawobject(Markup markup)
        {
            Draw(markup);
        }

        public void ModifyDrawobject(IList<Markup> markups)
        {
            CreateDrawobject(markups);
        }

        public void DeleteDrawobject(IMarkup markup)
        {
            Dictionary<int, int> drawn;
            if (mDrawn.TryGetValue(markup.URI ?? string.Empty, out drawn))
            {
                drawn.Remove(markup.NodeID);
            }
        }

        public void DeleteDrawobject(IList<IMarkup> markups)
        {
            foreach (IMarkup markup in markups)
            {
                DeleteDrawobject(markup);
            }
        }

        // Restyles the drawn markups whose colour changed.
        public void UpdateGeometryDrawProperties(IList<IMarkup> markups)
        {
            UpdateMarkupDrawProperties(markups);
        }

        public void UpdateMarkupDrawProperties(ICollection<IMarkup> markups)
        {
            foreach (IMarkup markup in markups)
            {
                if (markup.Property.IsColorChanged && DrawnOn(markup.URI).ContainsKey(markup.NodeID))
                {
                    Draw(markup);
                }
            }
        }

        // The viewer writes the markups' draw properties into the project database; the stand-in has no
        // access to its tables, so nothing is written.
        public void UpdateDbDrawProperties(IList<IMarkup> markups)
        {
        }

        public int GetNextMarkupId(string href)
        {
            int next = 1;
            foreach (int id in DrawnOn(href).Keys)
            {
                next = Math.Max(next, id + 1);
            }
            return next;
        }

        public void UpdateCanvas()
        {
        }

        private void Draw(IMarkup markup)
        {
            string href = markup.URI ?? string.Empty;
            if (!mDrawn.ContainsKey(href))
            {
                mDrawn.Add(href, new Dictionary<int, int>());
            }
            mDrawn[href][markup.NodeID] = markup.Property.Color;
        }
    }

    // Raised by the entity mediator when a project begins loading, with the editor of its canvas.
    public class TakeoffGeometryEditorEventArgs : EventArgs
    {
        public TakeoffGeometryEditorEventArgs(TakeoffGeometryEditor editor)
        {
            GeometryEditor = editor;
        }

        public TakeoffGeometryEditor GeometryEditor { get; private set; }
    }
}
