/*
 * Applies to and releases from a host, in an untyped form and a generic form.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IFunctor
    {
        void ApplyTo(object host);

        void ReleaseFrom(object host);
    }

    public interface IFunctor<T>
    {
        void ApplyTo(T host);

        void ReleaseFrom(T host);
    }
}
