// Stands in for the CAD host's drawing entities (Autodesk.AutoCAD.DatabaseServices): a point and a
// lightweight polyline (vertices with bulges for arc segments) kept in memory, not in a drawing.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class Entity : DBObject, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public partial class DBPoint : Entity
    {
        public DBPoint(Point3d position)
        {
            Position = position;
        }

        public Point3d Position { get; set; }
    }

    public partial class Polyline : Entity
    {
        private readonly List<KeyValuePair<Point2d, double>> vertices = new List<KeyValuePair<Point2d, double>>();

        public bool Closed { get; set; }

        public double Elevation { get; set; }

        public int NumberOfVertices => vertices.Count;

        public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth)
        {
            vertices.Insert(index, new KeyValuePair<Point2d, double>(point, bulge));
        }

        public Point3d GetPoint3dAt(int index)
        {
            Point2d point = vertices[index].Key;
            return new Point3d(point.X, point.Y, Elevation);
        }

        public double GetBulgeAt(int index) => vertices[index].Value;
    }
}
