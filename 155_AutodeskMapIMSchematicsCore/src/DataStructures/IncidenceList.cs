/*
 * Incidence list of one owner vertex: the edges attached to it, stored in a CollectionBase. Add
 * and Remove keep the edge side in step by adding or removing the owner at the edge, but only when
 * IsIncidentTo shows that the edge is out of step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{

    public class IncidenceList<T, P> : CollectionBase
        where T : Edge<P>
        where P : SchemaFeature
    {
        private Vertex<P> owner;


        public IncidenceList([NotNull] Vertex<P> owner)
        {
            if (owner == null)
                throw new ArgumentNullException();
            
            this.owner = owner;
        }


        [NotNull]
        public virtual T this[int index]
        {
            get { return (T) this.List[index]; }
        }


        /// <summary>
        /// There is no duplicate check, so adding the same edge twice stores it twice.
        /// </summary>
        public void Add([NotNull]T edge)
        {
            this.List.Add(edge);
            if (!edge.IsIncidentTo(this.owner))
                edge.Add(this.owner);
        }


        public void Remove([NotNull]T edge)
        {
            this.List.Remove(edge);
            if(edge.IsIncidentTo(this.owner))
                edge.Remove(this.owner);
        }


        /// <summary>
        /// Each entry is the far end of an edge and is null when that end is unset; an edge that no
        /// longer has the owner as an end throws ArgumentException.
        /// </summary>
        [NotNull]
        public List<Vertex<P>> GetAdjacentVertexes()
        {
            var vertexes = new List<Vertex<P>>(Count);
            foreach (T edge in this)
            {
                vertexes.Add(edge.GetAdjazentVertex(this.owner));
            }
            return vertexes;
        }

        public bool Contains(T edge)
        {
            return this.List.Contains(edge);
        }

    }

}
