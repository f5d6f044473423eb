// Stands in for the map platform's MdfModel version of a definition document (major.minor.revision).
namespace Autodesk.MisaLor.Studio.MdfModel
{
    public partial class MdfVersion
    {
        private readonly int major;
        private readonly int minor;
        private readonly int revision;

        public MdfVersion(int major, int minor, int revision)
        {
            this.major = major;
            this.minor = minor;
            this.revision = revision;
        }

        public override string ToString()
        {
            return major + "." + minor + "." + revision;
        }
    }
}
