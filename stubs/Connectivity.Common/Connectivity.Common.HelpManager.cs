// Stands in for the document-server client host's help manager (Connectivity.Common): keeps the
// help domain the add-in sets; shows no help.
namespace Connectivity.Common
{
    public partial class HelpManager
    {
        private static readonly HelpManager s_instance = new HelpManager();

        public static HelpManager Instance
        {
            get { return s_instance; }
        }

        public string HelpDomainId { get; set; }
    }
}
