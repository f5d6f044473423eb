using System.Globalization;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The text of a Matrix3: its rows in brackets, each as its three values.
    /// </summary>
    public partial class Matrix3
    {
        private string ToStringImpl()
        {
            return string.Format(CultureInfo.CurrentCulture, "(({0},{1},{2}),({3},{4},{5}),({6},{7},{8}))",
                GetImpl(0, 0), GetImpl(0, 1), GetImpl(0, 2),
                GetImpl(1, 0), GetImpl(1, 1), GetImpl(1, 2),
                GetImpl(2, 0), GetImpl(2, 1), GetImpl(2, 2));
        }
    }
}
