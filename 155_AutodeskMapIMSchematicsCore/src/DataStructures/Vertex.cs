using System.Collections.Generic;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{
    /// <summary>
    /// Store payload data in a vertex (a node with neighbor noes adjacent to each other with edges). 
    /// </summary>
    public class Vertex<T> : GraphElement<T>
         where T : SchemaFeature
    {
        /// <summary>
        /// Every edge touching this vertex, whichever of its ends is here.
        /// </summary>
        private IncidenceList<Edge<T>, T> incidentEdges;

        public Vertex(T payload)
            : this(payload, (IncidenceList<Edge<T>, T>)null)
        {
        }

        /// <summary>
        /// A null list gets a new empty list owned by this vertex. A supplied list is used as it
        /// is, not copied.
        /// </summary>
        public Vertex(T payload, IncidenceList<Edge<T>, T> neighbors)
            : base(payload)
        {
            if (neighbors == null)
            {
                this.incidentEdges = new IncidenceList<Edge<T>, T>(this);
            }
            else
            {
                this.incidentEdges = neighbors;
            }
        }

        public IncidenceList<Edge<T>, T> IncidentEdges
        {
            get
            {
                return incidentEdges;
            }
        }

        public List<Vertex<T>> AdjacentVertexes
        {
            get
            {
                return IncidentEdges.GetAdjacentVertexes();
            }
        }

        /// <summary>
        /// Do not call this function explicitly unless the edge has been deleted because the 
        /// closed vertex has been deleted.
        /// </summary>
        public void AddEdge(Edge<T> e)
        {
            this.incidentEdges.Add(e);
        }

        /// <summary>
        /// Do not call this function explicitly unless the edge has been deleted because the 
        /// closed vertex has been deleted.
        /// </summary>
        public void RemoveEdge(Edge<T> e)
        {
            this.incidentEdges.Remove(e);
        }

        /// <summary>
        /// Edges are only detached when disposing. They are removed from the back so the shrinking
        /// list keeps the remaining indexes valid. The IsDisposed flag makes a second call do
        /// nothing.
        /// </summary>
        protected override void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                this.IsDisposed = true;

                if (disposedStatus)
                {
                    for (int i = this.IncidentEdges.Count - 1; i >= 0; --i)
                    {
                        this.RemoveEdge(this.IncidentEdges[i]);
                    }
                }
            }
        }
    }
}
