/*
 * Empty serializable base class that LegendMarkup derives from.
 */
namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    using System;

    [Serializable]
    public class Observable
    {
        public Observable()
        {
        }
    }
}
