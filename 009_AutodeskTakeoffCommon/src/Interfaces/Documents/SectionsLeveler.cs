/*
 * Flattens a tree of document elements into its sections, descending into folders recursively and
 * lazily through yield, in depth-first order.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    public class SectionsLeveler
    {
        private SectionsLeveler()
        {
        }

        public static IEnumerable<ISection> LevelSections(IEnumerable<IDocumentElement> elements)
        {
            // A null sequence, whether at the top level or a folder's Children, yields nothing.
            if (elements != null)
            {
                foreach (IDocumentElement el in elements)
                {
                    // The folder test comes first, so an element that is both a folder and a
                    // section is searched but never returned; elements of neither kind are
                    // skipped. Example: [A, F[B, G[C]], D] yields A, B, C, D.
                    IFolder folder = el as IFolder;
                    if (folder != null)
                    {
                        foreach (ISection sec in LevelSections(folder.Children))
                        {
                            yield return sec;
                        }
                    }
                    else
                    {
                        ISection sect = el as ISection;
                        if (sect != null)
                        {
                            yield return sect;
                        }
                    }
                }
            }
        }
    }
}
