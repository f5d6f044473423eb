/*
 * Highlights every occurrence of a keyword in a TextBlock's text. DoSearchAndHighlight walks the
 * block's runs and collects one rectangle per case-insensitive match. It then removes the block's
 * existing adorners and adds one HighlightingAdorner per rectangle. The rectangle list is rebuilt
 * on each search; an empty keyword collects nothing, so searching with it just removes earlier
 * highlights.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal class TextBlockHighlightHelper
    {
        private TextBlock tbToSearch;
        private List<Rect> searchRectangles;
        public TextBlockHighlightHelper(TextBlock textblock)
        {
            this.tbToSearch = textblock;
            this.searchRectangles = new List<Rect>();
        }

        public void DoSearchAndHighlight(string keyWord)
        {
            this.searchRectangles.Clear();
            // Runs are read from the TextBlock's hosted content; other element kinds are dropped
            // by the cast below.
            IEnumerator<IInputElement> elements = ((IContentHost)this.tbToSearch).HostedElements;
            while (elements.MoveNext())
            {
                var run = elements.Current as Run;
                if (run != null && !string.IsNullOrEmpty(run.Text) && !string.Equals("-", run.Text))
                {
                    GetHighLightRectList(run, keyWord);
                }
            }

            ClearAdorners();
            ApplyHighlighting();
        }

        private void GetHighLightRectList(Run run, string keyWord)
        {
            if (string.IsNullOrEmpty(keyWord))
            {
                return;
            }

            int fromIndex = 0;
            string text = run.Text;
            while (true)
            {
                // Matches do not overlap: the search resumes after the end of each hit, so "aa" in
                // "aaaa" is found at 0 and 2.
                int index = text.IndexOf(keyWord, fromIndex, System.StringComparison.InvariantCultureIgnoreCase);
                if (index == -1)
                {
                    return;
                }

                Rect rect = GetHighlightRect(this.tbToSearch, run, index, keyWord.Length);

                // To avoid the strange highlight rectangle in the first column.
                if (!rect.Equals(Rect.Empty) && rect.Left <= this.tbToSearch.ActualWidth)
                {
                    // Matches whose left edge lies beyond the block's actual width are dropped;
                    // kept rectangles are shifted by the block's left and top margin before they
                    // are used as adorner coordinates.
                    searchRectangles.Add(new Rect(rect.Left - this.tbToSearch.Margin.Left, rect.Top - this.tbToSearch.Margin.Top, rect.Width, rect.Height));
                }

                fromIndex = index + keyWord.Length;
            }
        }

        private Rect GetHighlightRect(TextBlock UIHost, Run run, int index, int length)
        {
            TextPointer position = run.ContentStart;
            position = position.GetPositionAtOffset(index, LogicalDirection.Forward);

            // firstEdge is the leading edge of the first matched character, and lastEdge is the
            // trailing edge of the last one.
            Rect firstEdge = position.GetCharacterRect(LogicalDirection.Forward);
            position = position.GetPositionAtOffset(length, LogicalDirection.Forward);
            Rect lastEdge = position.GetCharacterRect(LogicalDirection.Backward);

            // The box spans from the first character's top-left to the last character's
            // bottom-right, e.g. a hit from x=10 to x=40 on one line gives a rectangle 30 wide.
            return new Rect(firstEdge.TopLeft, lastEdge.BottomRight);
        }

        private void ApplyHighlighting()
        {
            // Without an adorner layer nothing is drawn, and the collected rectangles are left
            // unused.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.tbToSearch);
            if (layer != null)
            {
                foreach (var rect in searchRectangles)
                {
                    layer.Add(new HighlightingAdorner(this.tbToSearch, rect));
                }
            }
        }

        /// <summary>
        /// Clear all previous highlight adorners from the given TextBlock, if any.
        /// </summary>
        private void ClearAdorners()
        {
            var layer = AdornerLayer.GetAdornerLayer(this.tbToSearch);
            if (layer != null)
            {
                var adorners = layer.GetAdorners(this.tbToSearch);
                if (adorners != null)
                {
                    // Removes every adorner on the TextBlock, not only highlight ones.
                    foreach (var adorner in adorners)
                    {
                        layer.Remove(adorner);
                    }
                }
            }
        }
    }
}
