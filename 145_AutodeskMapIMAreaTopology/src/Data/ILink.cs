/*
 * Internal link contract: a Line2D plus settable next and previous left traversions, comparable
 * and equatable.
 */
using Autodesk.Map.IM.PlaneGeometry;
using System;

namespace Autodesk.Map.IM.AreaTopology.Data
{
    internal interface ILink : IComparable<ILink>, IEquatable<ILink>
    {
        Line2D Line { get; }

        LinkTraversion NextLeft { get; set; }

        LinkTraversion PreviousLeft { get; set; }
    }
}
