/*
 * An edge of the schematic graph holds a payload feature and two vertex slots: index 0 is the
 * start and index 1 is the end. Setting a slot through StartVertex or EndVertex detaches the
 * vertex it replaces and registers the edge in the new vertex's incident edges, so edge and vertex
 * stay linked on both sides. Add fills a free slot so that the vertex with the lower feature
 * number ends up at the start. IndexOf decides membership by GraphElement equality, that is by
 * payload, and Remove and Dispose undo the links.
 */
using System;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{
    public class Edge<T> : GraphElement<T> where T : SchemaFeature
    {

        public Edge([NotNull] T payload) : this(payload, null, null) {}

        /// <summary>
        /// Writes both slots directly, so vertices given here are not told about the edge; only the
        /// setters and Add register the edge with a vertex.
        /// </summary>
        public Edge([NotNull] T payload, [CanBeNull] Vertex<T> v1, [CanBeNull] Vertex<T> v2)
            : base(payload)
        {
            this.Vertexes[0] = v1;
            this.Vertexes[1] = v2;
        }


        [CanBeNull]
        public Vertex<T> StartVertex
        {
            get { return this.Vertexes[0]; }
            set { Add(value, 0); }
        }


        [CanBeNull]
        public Vertex<T> EndVertex
        {
            get { return this.Vertexes[1]; }
            set { Add(value, 1); }
        }

        private Vertex<T>[] vertexes = new Vertex<T>[2];

        [NotNull]
        public Vertex<T>[] Vertexes
        {
            get { return this.vertexes; }
        }


        
        /// <summary>
        /// Counts the filled slots: 0 for a bare edge, 2 when both ends are set.
        /// </summary>
        public int Count
        {
            get
            {
                var count = 0;
                foreach (var vertex in this.Vertexes)
                {
                    if (vertex != null)
                        count++;
                }

                return count;
            }
        }


        
        public double Length
        {
            get { return this.Payload.Length; }
        }

        
        /// <summary>
        /// Returns true when v is already an end or has been placed, and false when both slots hold
        /// vertices with a readable number. With one end set, v goes to the end if its number is
        /// larger and otherwise to the start, and a lone vertex in the other slot is moved over
        /// first. For example, start 7 with the end empty plus v 3 gives start 3 and end 7; end 5
        /// with the start empty plus v 9 gives start 5 and end 9.
        /// </summary>
        public bool Add(Vertex<T> v)
        {
            if (this.IndexOf(v) != null)
                return true;

            long x = 0, y = 0;
            x = GetFID(this.Vertexes[0]);
            y = GetFID(this.Vertexes[1]);

            if (x != -1 && y != -1)
                return false;

            if (x==-1 && y == -1)
            {
                this.StartVertex = v;
                return true;
            }
             
            var current = x != -1 ? x : y;

            if (GetFID(v) > current)
            {
                var cur = this.EndVertex;
                if (cur != null && this.StartVertex == null)
                {
                    this.Vertexes[0] = cur;
                    this.Vertexes[1] = null;
                }
                this.EndVertex = v;
            }
            else
            {
                var cur = this.StartVertex;
                if (cur != null && this.EndVertex == null)
                {
                    this.Vertexes[1] = cur;
                    this.Vertexes[0] = null;
                }
                this.StartVertex = v;
            }

            return true;
        }

        
        /// <summary>
        /// The vertex drops the edge only while it still lists it, and then the slot is cleared;
        /// returns false when v is not an end, and a null v throws.
        /// </summary>
        public bool Remove(Vertex<T> v)
        {
            if (v == null)
                throw new ArgumentNullException();

            var index = this.IndexOf(v);

            if (index == null)
                return false;

            if (Vertexes[index.Value].IncidentEdges.Contains(this))
                Vertexes[index.Value].RemoveEdge(this);
            Vertexes[index.Value] = null;

            return true;
        }


        /// <summary>
        /// Returns whatever sits in the other slot; throws ArgumentException when v is not an end
        /// of this edge.
        /// </summary>
        [NotNull]
        public Vertex<T> GetAdjazentVertex(Vertex<T> v)
        {
            var index = IndexOf(v);

            if (index == null)
                throw new ArgumentException();

            return index == 0 ? Vertexes[1] : Vertexes[0];
        }


        
        public bool IsIncidentTo(Vertex<T> v)
        {
            return IndexOf(v) != null;
        }

        [CanBeNull]
        private int? IndexOf([CanBeNull] Vertex<T> v)
        {
            for (var i = 0; i < 2; i++)
            {
                if (this.Vertexes[i] != null && this.Vertexes[i].Equals(v))
                {
                    return i;
                }
            }

            return null;
        }

        
        private void Add([CanBeNull] Vertex<T> v, int index)
        {
            if (v == null)
                throw new ArgumentNullException();

            var old = this.Vertexes[index];
            if (old != null)
                Remove(old);

            this.Vertexes[index] = v;
            if (!v.IncidentEdges.Contains(this))
                v.AddEdge(this);
        }

        /// <summary>
        /// Supplies the ordering number for Add: geomFeatureFID when it is nonzero, else FID, and
        /// -1 when the vertex is null, has no payload or is not a Vertex&lt;SchemaFeature&gt;.
        /// </summary>
        private long GetFID(Vertex<T> v)
        {
            var vertex = v as Vertex<SchemaFeature>;
            if (vertex != null && (vertex.Payload != null))
            {
                if (vertex.Payload.geomFeatureFID != 0)
                    return vertex.Payload.geomFeatureFID;
                else
                    return vertex.Payload.FID;
            }

            return -1;
        }

        
        /// <summary>
        /// Runs only once; explicit disposal detaches the edge from both ends, while the finalizer
        /// path only marks it disposed.
        /// </summary>
        protected override void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                if (disposedStatus)
                {
                    if(this.Vertexes[0] != null)
                        this.Remove(this.Vertexes[0]);

                    if(this.Vertexes[1] != null)
                        this.Remove(this.Vertexes[1]);
                }
            }
        }

    }

}
