using System.Collections.Generic;
using System.Drawing.Printing;

namespace Autodesk.Map.IM.Plot.Api
{
    /// <summary>A plotter (an installed printer) and the papers it takes.</summary>
    public class PltPlotter
    {
        private List<PltPaper> papers;

        public PltPlotter(string plotterName)
        {
            PlotterName = plotterName;
        }

        public string PlotterName { get; private set; }

        /// <summary>Gets whether this is the host's "None" device, which plots nowhere.</summary>
        public bool IsNonePlotter
        {
            get { return string.Equals(PlotterName, "None", System.StringComparison.OrdinalIgnoreCase); }
        }

        public bool SupportsPlotToFile
        {
            get { return true; }
        }

        public bool SupportsPlotToPaper
        {
            get { return true; }
        }

        /// <summary>Gets the papers, read from the printer's paper sizes (hundredths of an inch, given in mm).</summary>
        public IList<PltPaper> Papers
        {
            get
            {
                if (papers == null)
                {
                    papers = new List<PltPaper>();
                    PrinterSettings settings = new PrinterSettings { PrinterName = PlotterName };
                    foreach (PaperSize size in settings.PaperSizes)
                        papers.Add(new PltPaper(this, size.PaperName, size.PaperName, size.Width * 0.254, size.Height * 0.254));
                }
                return papers;
            }
        }

        public PltPaper GetPaper(string paperName)
        {
            foreach (PltPaper paper in Papers)
            {
                if (paper.PaperName == paperName)
                    return paper;
            }
            return null;
        }

        /// <summary>Gets the paper of the given size in mm (either way round), within the tolerance, or null.</summary>
        public PltPaper GetPaper(double paperWidth, double paperHeight, double tolerance)
        {
            foreach (PltPaper paper in Papers)
            {
                if ((System.Math.Abs(paper.PaperWidth - paperWidth) <= tolerance && System.Math.Abs(paper.PaperHeight - paperHeight) <= tolerance) ||
                    (System.Math.Abs(paper.PaperWidth - paperHeight) <= tolerance && System.Math.Abs(paper.PaperHeight - paperWidth) <= tolerance))
                    return paper;
            }
            return null;
        }

        public override bool Equals(object obj)
        {
            PltPlotter other = obj as PltPlotter;
            return other != null && other.PlotterName == PlotterName;
        }

        public override int GetHashCode()
        {
            return PlotterName == null ? 0 : PlotterName.GetHashCode();
        }

        public override string ToString()
        {
            return PlotterName;
        }
    }

    /// <summary>A paper of a plotter, its size in mm.</summary>
    public class PltPaper
    {
        public PltPaper(PltPlotter plotter, string paperName, string localName, double paperWidth, double paperHeight)
        {
            Plotter = plotter;
            PaperName = paperName;
            LocalName = localName;
            PaperWidth = paperWidth;
            PaperHeight = paperHeight;
        }

        public PltPlotter Plotter { get; private set; }

        public string PaperName { get; private set; }

        /// <summary>Gets the paper's name as shown to the user.</summary>
        public string LocalName { get; private set; }

        public double PaperWidth { get; private set; }

        public double PaperHeight { get; private set; }

        public override string ToString()
        {
            return LocalName;
        }
    }

    /// <summary>Orders papers by the name shown to the user.</summary>
    public class PltPaperLocalNameComparer : IComparer<PltPaper>
    {
        public static readonly PltPaperLocalNameComparer Instance = new PltPaperLocalNameComparer();

        public int Compare(PltPaper x, PltPaper y)
        {
            return string.Compare(x == null ? null : x.LocalName, y == null ? null : y.LocalName, System.StringComparison.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>A plot style sheet, known by its name.</summary>
    public class PltStyleSheet
    {
        public PltStyleSheet(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
