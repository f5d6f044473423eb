using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    // HashCodeGenerator is a simple "class" for generating hash codes based off multiple components
    // Example use:
    //
    // var generator = new HashCodeGenerator();
    // generator.AddToHash(component1);
    // generator.AddToHash(component2);
    // int hash = generator.HashCode;
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class HashCodeGenerator
    {
        private const int c_startDefault = 17;
        private const int c_multiplierDefault = 23;

        private readonly int m_multiplier;
        private int m_hashCode;

        public HashCodeGenerator(int hashStart, int hashMultiplier)
        {
            m_hashCode = hashStart;
            m_multiplier = hashMultiplier;
        }

        public HashCodeGenerator()
            : this(c_startDefault, c_multiplierDefault)
        { }

        public void AddToHash<T>(T arg)
        {
            AddHashCode(arg == null ? 0 : arg.GetHashCode());
        }

        public void AddHashCode(int hashCode)
        {
            unchecked
            {
                // Overflow is fine, just wrap
                m_hashCode = m_hashCode * m_multiplier + hashCode;
            }
        }

        public int HashCode
        {
            get
            {
                return m_hashCode;
            }
        }
    }
}
