// Stand-in for the report engine's .NET API (CrystalDecisions.CrystalReports.Engine). Reports are
// not rendered: a report document remembers the file it loaded and holds the sections of its
// definition.
using System.Collections.Generic;
using System.ComponentModel;

namespace CrystalDecisions.CrystalReports.Engine
{
    public partial class Section
    {
        public string Name { get; set; }
    }

    public partial class Sections : List<Section>
    {
    }

    public partial class ReportDefinition
    {
        public Sections Sections { get; } = new Sections();
    }

    public partial class ReportDocument : Component
    {
        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        public string FileName { get; private set; }

        public void Load(string fileName)
        {
            FileName = fileName;
        }
    }

    public partial class ReportClass : ReportDocument
    {
        public virtual string ResourceName { get; set; }
    }
}
