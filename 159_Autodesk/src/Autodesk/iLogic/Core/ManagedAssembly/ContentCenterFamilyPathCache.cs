/*
 * Maps each Content Center family, keyed by its internal name, to the tree path of the node that
 * lists it. The map is filled lazily by a recursive walk from the top tree node. A cached path
 * counts as a hit only after it is walked again and the family is found under that node.
 */
using System.Collections.Generic;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    internal class ContentCenterFamilyPathCache
    {
        private Dictionary<string, string> _cache = new Dictionary<string, string>();

        internal void SetPath(ContentFamily family, string path)
        {
            _cache[family.InternalName] = path;
        }

        internal void Clear()
        {
            _cache.Clear();
        }

        internal bool TryGetPath(ContentFamily family, ContentCenter contentCenter, out string path)
        {
            // An empty map triggers a full walk, so the first lookup after Clear refills it; a
            // family missing from a filled map is not searched for again.
            if (_cache.Count == 0)
                FillCache(contentCenter);

            bool ok = _cache.TryGetValue(family.InternalName, out path);
            if (ok)
            {
                // Validate result
                try
                {
                    // Validation re-walks the stored path from the top node, splitting it on ':'.
                    // A missing child node throws and is reported as false, and so is a node that
                    // no longer lists the family.
                    string[] treePath = path.Split(':');
                    ContentTreeViewNode node = contentCenter.TreeViewTopNode;
                    foreach (string folder in treePath)
                    {
                        node = node.ChildNodes[folder];
                    }
                    
                    foreach (ContentFamily candidate in node.Families)
                    {
                        if (candidate == family)
                            return true;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }

            return ok;
        }

        private void FillCache(ContentCenter contentCenter)
        {
            AddToCache(contentCenter.TreeViewTopNode);
        }

        private void AddToCache(ContentTreeViewNode node)
        {
            foreach (ContentFamily family in node.Families)
            {
                SetPath(family, node.FullTreeViewPath);
            }

            foreach (ContentTreeViewNode subnode in node.ChildNodes)
            {
                AddToCache(subnode);
            }
        }
    }
}
