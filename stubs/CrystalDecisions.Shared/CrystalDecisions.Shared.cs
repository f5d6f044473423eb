// Stand-in for the report engine's shared types (CrystalDecisions.Shared).
namespace CrystalDecisions.Shared
{
    public partial class ExportOptions
    {
    }

    public partial class RequestContext
    {
    }
}
