/*
 * Holds one mutable value of type T in a public field, defaulting to default(T).
 */
namespace Autodesk.Map.IM.Tools.Threading
{
    public class Wrapper<T>
    {
        public T? Value;

        public Wrapper()
        {
            this.Value = default;
        }

        public Wrapper(T? value)
        {
            this.Value = value;
        }
    }
}
