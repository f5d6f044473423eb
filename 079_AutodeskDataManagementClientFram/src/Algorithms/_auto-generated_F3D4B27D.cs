/*
 * Models a directed graph of arbitrary vertices and edges and can export it as a GraphML file.
 * Edge<T> gives value equality on its ordered parent/child pair, so Graph<T> can key its edge
 * dictionary by edges and find a stored instance from a freshly built equal one. Graph<T> keeps a
 * vertex set plus forward and reverse adjacency maps filled by AddEdge, so children and parents
 * can be queried from either end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Algorithms
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class Edge<T>
    {
        public Edge(T sourceObjectParent, T sourceObjectChild)
        {
            Parent = sourceObjectParent;
            Child = sourceObjectChild;
        }
        public T Parent { get; private set; }
        public T Child { get; private set; }
        public override string ToString()
        {
            return Parent.ToString() + " -> " + Child.ToString();
        }
        /// <summary>
        /// Equality is ordered: (a, b) equals (a, b) but not (b, a), so a graph can hold both
        /// directions as distinct edges.
        /// </summary>
        public override bool Equals(object obj)
        {
            Edge<T> edge = obj as Edge<T>;
            if (edge == null)
                return false;

            if (Parent.Equals(edge.Parent))
                return Child.Equals(edge.Child);

            return false;
        }
        public override int GetHashCode()
        {
            // Summing gives (a, b) and (b, a) the same hash; Equals still tells them apart, so
            // this only adds comparisons inside the edge dictionary.
            return Parent.GetHashCode() + Child.GetHashCode();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class Graph<T>
    {
        private HashSet<T> m_vertices = new HashSet<T>();
        /// <summary>
        /// Maps each edge to itself so an equal probe edge can fetch the stored instance; re-adding
        /// an equal edge overwrites it with the newer instance.
        /// </summary>
        private Dictionary<Edge<T>, Edge<T>> m_edges = new Dictionary<Edge<T>, Edge<T>>();
        /// <summary>
        /// The two adjacency indexes are filled together by AddEdge, one keyed by parent and one
        /// keyed by child.
        /// </summary>
        private Dictionary<T, HashSet<T>> m_parentToChildVertices = new Dictionary<T, HashSet<T>>();
        private Dictionary<T, HashSet<T>> m_childToParentVertices = new Dictionary<T, HashSet<T>>();
        public void AddVertex(T vertex)
        {
            m_vertices.Add(vertex);
        }
        public Edge<T> AddEdge(T sourceObjectParent, T sourceObjectChild)
        {
            Edge<T> edge = new Edge<T>(sourceObjectParent, sourceObjectChild);
            AddEdge(edge);
            return edge;
        }
        public void AddEdge(Edge<T> edge)
        {
            if (edge == null)
                throw new ArgumentNullException("edge");
            // Both endpoints join the vertex set, which WriteGraphML relies on when it maps edge
            // ends to node ids.
            m_vertices.Add(edge.Parent);
            m_vertices.Add(edge.Child);
            m_edges[edge] = edge;
            m_childToParentVertices.Add(edge.Child, edge.Parent);
            m_parentToChildVertices.Add(edge.Parent, edge.Child);
        }
        public Edge<T> GetOriginalEdge(T sourceObjectParent, T sourceObjectChild)
        {
            if (sourceObjectParent == null)
                throw new ArgumentNullException("sourceObjectParent");
            if (sourceObjectChild == null)
                throw new ArgumentNullException("sourceObjectChild");

            return GetOriginalEdge(new Edge<T>(sourceObjectParent, sourceObjectChild));
        }
        public Edge<T> GetOriginalEdge(Edge<T> edge)
        {
            if (edge == null)
                throw new ArgumentNullException("edge");

            if (!m_edges.ContainsKey(edge))
                return null;

            return m_edges[edge];
        }
        /// <summary>
        /// Returns an empty set rather than null for a vertex with no recorded children; when an
        /// entry exists, the set returned is the one held in the map, so changing it changes the
        /// graph.
        /// </summary>
        public HashSet<T> GetChildren(T vertex)
        {
            HashSet<T> parents;
            m_parentToChildVertices.TryGetValue(vertex, out parents);
            if (parents != null)
                return parents;
            return new HashSet<T>();
        }
        public bool HasChildren(T vertex)
        {
            // True only when the vertex has an entry in the parent-to-child map, meaning it was
            // the parent of some added edge.
            return m_parentToChildVertices.ContainsKey(vertex);
        }
        public HashSet<T> GetParents(T vertex)
        {
            HashSet<T> children;
            m_childToParentVertices.TryGetValue(vertex, out children);
            if (children != null)
                return children;
            return new HashSet<T>();
        }
        public void WriteGraphML(string fileName)
        {
            WriteGraphML(fileName, null);
        }
        public void WriteGraphML(string fileName, IEnumerable<KeyValuePair<string, string>> bindings)
        {
            // Null or empty bindings fall back to a single label key d0 filled from each vertex's
            // ToString; otherwise each binding becomes its own string key.
            bool customNodeDefinitions = bindings != null && bindings.Any();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");            
            sb.AppendLine("<graphml xmlns=\"http://graphml.graphdrawing.org/xmlns\"  xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://graphml.graphdrawing.org/xmlns http://graphml.graphdrawing.org/xmlns/1.0/graphml.xsd\">");
            if (!customNodeDefinitions)
            {
                // Default binding of node's label is to the tostring.
                sb.AppendLine("<key id=\"d0\" for=\"node\" attr.name=\"label\" attr.type=\"string\"/>");
            }
            else
            {
                // Write extra bindings - properties on the node
                int key = 0;
                foreach (var pair in bindings)
                {
                    // Binding i gets key id d{i}, named by the binding's Key; for example
                    // [("Name","Name"),("Id","Id")] yields keys d0 and d1.
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "<key id=\"d{0}\" for=\"node\" attr.name=\"{1}\" attr.type=\"string\"/>", key++, pair.Key));
                }
            }
            sb.AppendLine("<graph id=\"G\" edgedefault=\"directed\">");
            int idNum = 0;
            Dictionary<object, string> map = new Dictionary<object, string>();
            foreach (T n in Vertices)
            {
                // Node ids run n1, n2, ... in vertex-set enumeration order and are kept in map for
                // the edge pass.
                string nid = "n" + (++idNum).ToString(CultureInfo.InvariantCulture);
                map[n] = nid;
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "<node id=\"{0}\">", nid));
                if (!customNodeDefinitions)
                {
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "<data key=\"d0\">{0}</data>", SecurityElement.Escape(n.ToString())));
                }
                else
                {
                    // Write extra bindings - properties on the node
                    int key = 0;
                    foreach (var pair in bindings)
                    {
                        // The binding's Value names a property looked up by reflection on the
                        // vertex's runtime type.
                        PropertyInfo pi = n.GetType().GetProperty(pair.Value);
                        if (pi != null)
                        {
                            object value = pi.GetValue(n);
                            if (value != null)
                                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "<data key=\"d{0}\">{1}</data>", key, SecurityElement.Escape(string.Format(CultureInfo.InvariantCulture, "{0}", value))));
                        }
                        // The key index advances even when the property is missing or its value
                        // null, so data entries stay aligned with the declared keys; in the
                        // example above, a vertex whose Name is null writes only its d1 data.
                        key++;
                    }
                }
                sb.AppendLine("</node>");
            }
            int e = 0;
            foreach (Edge<T> edge in Edges)
            {
                string n = "e" + (++e).ToString(CultureInfo.InvariantCulture);
                // These lookups find every endpoint because AddEdge added both ends to the vertex
                // set enumerated above.
                string p = map[edge.Parent];
                string c = map[edge.Child];
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "<edge id=\"{0}\" source=\"{1}\" target=\"{2}\"/>", n, p, c));
            }
            sb.AppendLine("</graph>");
            sb.AppendLine("</graphml>");
            // The whole document is built in memory and written in one call as UTF-8, replacing
            // any existing file.
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }
        public IEnumerable<T> Vertices
        {
            get { return m_vertices; }
        }
        public IEnumerable<Edge<T>> Edges
        {
            get { return m_edges.Values; }
        }
    }
}
