using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.EmptyConnector
{
    /// <summary>
    /// The map interface of a program that has no map: the application loads it by name when no
    /// map plug-in is registered. It implements no map member, draws nothing and writes nothing.
    /// </summary>
    public class MyMap : MapInterface
    {
        public override ImplementedMask ImplementedMembers
        {
            get { return ImplementedMask.None; }
        }

        public override string DisplayName
        {
            get { return "No map"; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }
    }
}
