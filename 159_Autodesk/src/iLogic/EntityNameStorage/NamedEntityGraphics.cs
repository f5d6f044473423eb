/*
 * Draws and maintains name labels for named faces, edges and vertices of a part as client
 * graphics. All labels live in one ClientGraphics and one GraphicsDataSets, both keyed by
 * NamedEntityGraphicsID and created by the first Update. Each label is a GraphicsNode that holds
 * text, a leader line whose coordinate set shares the node's id, and a small cone at the entity.
 * Update either renames an existing label in place or places a new one: it finds a point on the
 * entity, then gets a direction away from it through GetNormalVector and AddDeviation. Deletion,
 * lookup, hiding through the shared color's opacity and recoloring all work on those same
 * collections.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 612,618

namespace iLogic.EntityNameStorage
{
    internal class NamedEntityGraphics
    {
        /// <summary>
        /// Key for both the client graphics and the data sets collection; every method reaches the
        /// labels through it.
        /// </summary>
        private const string NamedEntityGraphicsID = "NamedEntityGraphicsID";
        /// <summary>
        /// Static, so every instance shares it. It supplies the id of each new node and of that
        /// node's coordinate set, and grows by one per label. Starting at 100 keeps those ids apart
        /// from ColorId.
        /// </summary>
        private static int Counter = 100;
        private readonly Inventor.PartDocument m_partDoc;
        private readonly Inventor.Application m_app;
        /// <summary>
        /// The node the user picked, if any; FindGraphicsNode checks it before scanning.
        /// </summary>
        private readonly Inventor.GraphicsNode m_pickedNode;
        /// <summary>
        /// Id of the single color set that all leader lines share.
        /// </summary>
        private const int ColorId = 10;

        public NamedEntityGraphics(Inventor.PartDocument doc, Inventor.Application app, Inventor.GraphicsNode pickedNode)
        {
            m_partDoc = doc;
            m_app = app;
            m_pickedNode = pickedNode;
        }

        public bool HasGraphics()
        {
            return m_partDoc.ComponentDefinition.ClientGraphicsCollection[NamedEntityGraphicsID].Count > 0;
        }

        public bool RemovedBySketchEnv
        {
            get
            {
                // Labels count as hidden when the shared color's opacity is exactly 0. The setter
                // switches only that color set's opacity between 0 and 1. Text and cones get their
                // own colors elsewhere and are not touched here.
                return ((GraphicsColorSet)m_partDoc.GraphicsDataSetsCollection[NamedEntityGraphicsID].get_ItemById(ColorId)).get_Color(1).Opacity == 0.0
                    ? true
                    : false;
            }
            set
            {
                GraphicsColorSet colorSet = (GraphicsColorSet)m_partDoc.GraphicsDataSetsCollection[NamedEntityGraphicsID].get_ItemById(ColorId);
                Color color = colorSet.get_Color(1);
                color.Opacity = value ? 0.0 : 1.0;
                colorSet.set_Color(1, color);
            }
        }

        /// <summary>
        /// oldName must not be null: an empty oldName always builds a new label, and a non-empty
        /// one renames a matching label if there is one.
        /// </summary>
        public GraphicsNode Update(string oldName, string newName, object entityObject)
        {
            Color dimColor = m_app.ActiveColorScheme.DimensionColor;
            GraphicsDataSets dataSets = null;
            ClientGraphics clientGraphics = null;
            GraphicsColorSet colorSet = null;
            
            var componentDefinition = m_partDoc.ComponentDefinition;
            // A failed lookup is taken to mean the label collections do not exist yet, so the
            // catch creates them together with the shared color set in the dimension color. Only
            // that path assigns colorSet; otherwise it is fetched by ColorId further down.
            try
            {
                dataSets = m_partDoc.GraphicsDataSetsCollection[NamedEntityGraphicsID];
                clientGraphics = componentDefinition.ClientGraphicsCollection[NamedEntityGraphicsID];
            }
            catch (Exception ex)
            {
                dataSets = m_partDoc.GraphicsDataSetsCollection.Add(NamedEntityGraphicsID);
                clientGraphics = componentDefinition.ClientGraphicsCollection.Add(NamedEntityGraphicsID);
                clientGraphics.Selectable = (GraphicsSelectabilityEnum)GraphicsSelectabilityEnum.kLabelGraphicsSelectable;//The way to hide the labels during Regular modelling mode is to clear all selectable types 
                
                colorSet = dataSets.CreateColorSet(ColorId);
                colorSet.Add(1, dimColor.Red, dimColor.Green, dimColor.Blue);
            }

            // Renaming in place changes the node's display name and its first text primitive and
            // leaves the geometry as it is. If no node carries the old name, a new label is built
            // below.
            if (oldName.Length != 0)
            {
                var findGraphicsNode = FindGraphicsNode(oldName, clientGraphics);
                if (findGraphicsNode != null)
                {
                    findGraphicsNode.DisplayName = newName;
                    foreach (GraphicsPrimitive graphicsPrimitive in findGraphicsNode)
                    {
                        if (graphicsPrimitive is TextGraphics existingTextGraphics)
                        {
                            existingTextGraphics.Text = newName;
                            break;
                        }
                    }

                    return findGraphicsNode;
                }
            }

            // The node and its coordinate set both take the current Counter value before it is
            // incremented. DeleteGraphicsNode relies on this to find the data set through the node
            // id.
            GraphicsNode graphicsNode = clientGraphics.AddNode(Counter);
            graphicsNode.DisplayName = newName;
            graphicsNode.Selectable = true;
            ObjectTypeEnum objectType = CadObjectUtil.GetObjectType(entityObject);
            Point picked = null;
            
            double[] faceDirection = null;
            // Chooses the anchor point on the entity: for a face, a point from its parameter
            // range; for an edge or vertex, the point the API reports.
            if (objectType == ObjectTypeEnum.kFaceObject)
            {
                var face = (Face)entityObject;
                double[] minPoint = new double[2];
                double[] maxPoint = new double[2];
                SurfaceEvaluator surfaceEvaluator = face.Evaluator;
                surfaceEvaluator.ParamRangeRect.GetBoxData(ref minPoint, ref maxPoint);
                double uDiff = maxPoint[0] - minPoint[0];
                double vDiff = maxPoint[1] - minPoint[1];

                // Planes use the centre of the parameter box, e.g. u in [0, 10] and v in [-2, 2]
                // give (5, 0). If that point falls outside the face, as with a hole or an
                // irregular outline, the face's PointOnFace is used instead.
                if (face.SurfaceType == SurfaceTypeEnum.kPlaneSurface)
                {
                    minPoint[0] += uDiff / 2.0;
                    minPoint[1] += vDiff / 2.0;
                    if (surfaceEvaluator.get_IsParamOnFace(ref minPoint))
                    {
                        var pickedPoint = new double[3];
                        surfaceEvaluator.GetPointAtParam(ref minPoint, ref pickedPoint);
                        picked = m_app.TransientGeometry.CreatePoint(pickedPoint[0], pickedPoint[1], pickedPoint[2]);
                    }
                    else
                    {
                        picked = face.PointOnFace;
                    }
                }
                else
                {
                    // For curved faces, a u range wider than 1.5 moves u by a fixed 0.3: up when u
                    // starts below zero, down otherwise. For example, u in [-3.14, 3.14] gives
                    // -2.84. Narrower u ranges, and v in every case, move 45% into the range.
                    var shift = minPoint[0] < 0 ? 0.3 : -0.3;// handle angular cases such as bread
                    minPoint[0] += uDiff > 1.5 ? shift : uDiff * 0.45;// take the middle part of narrow surface such as cylinder or extruded surface
                    minPoint[1] += vDiff * 0.45;

                    // When the point is on the face, a second point one more step along u is
                    // evaluated. faceDirection becomes the first point minus the second. Off the
                    // face, PointOnFace is used and faceDirection stays null.
                    if (surfaceEvaluator.get_IsParamOnFace(ref minPoint))
                    {
                        var pickedPoint = new double[3];
                        surfaceEvaluator.GetPointAtParam(ref minPoint, ref pickedPoint);
                        picked = m_app.TransientGeometry.CreatePoint(pickedPoint[0], pickedPoint[1], pickedPoint[2]);

                        // faceDirection might be needed, so get it now.
                        minPoint[0] += uDiff > 1.5 ? shift : uDiff * 0.45;
                        faceDirection = new[] {pickedPoint[0], pickedPoint[1], pickedPoint[2]};
                        surfaceEvaluator.GetPointAtParam(ref minPoint, ref pickedPoint);

                        for (int i = 0; i < faceDirection.Length; i++)
                        {
                            faceDirection[i] -= pickedPoint[i];
                        }
                    }
                    else
                    {
                        picked = face.PointOnFace;
                    }
                }
            }
            else if (objectType == ObjectTypeEnum.kEdgeObject)
            {
                picked = ((Edge)entityObject).PointOnEdge;
            }
            else if (objectType == ObjectTypeEnum.kVertexObject)
            {
                picked = ((Vertex)entityObject).Point;
            }

            // Item1 is the leader vector from AddDeviation and Item2 the diagonal of the body's
            // range box. The cone size comes from the diagonal: d = 0.0058 × diagonal, so a
            // diagonal of 100 gives d = 0.58, and the cone's far end sits 2.32 from the picked
            // point along the leader direction.
            var normal = GetNormalVector(objectType, entityObject, picked, faceDirection);
            var dir = normal.Item1.Copy();
            dir.Normalize();
            double d = 0.0058 * normal.Item2;
            dir.ScaleBy(d * 4);
            Point picked1 = picked.Copy();
            picked1.TranslateBy(dir);
            SurfaceBody coneBody = m_app.TransientBRep.CreateSolidCylinderCone(picked1, picked, d, d, 0.0, System.Type.Missing);
            var coordData = new double[3];
            picked.GetPointData(ref coordData);
            // The leader line runs from the picked point to that point moved by the full leader
            // vector. Because picked itself is moved, the text anchor set below sits at the far
            // end of the line.
            List<double> doubleList = new List<double>(6);
            doubleList.AddRange(coordData);
            picked.TranslateBy(normal.Item1);
            picked.GetPointData(ref coordData);
            doubleList.AddRange(coordData);
            TextGraphics textGraphics = graphicsNode.AddTextGraphics();
            textGraphics.Text = newName;
            textGraphics.Bold = false;
            textGraphics.Anchor = picked;
            textGraphics.VerticalAlignment = VerticalTextAlignmentEnum.kAlignTextLower;
            textGraphics.HorizontalAlignment = HorizontalTextAlignmentEnum.kAlignTextLeft;
            textGraphics.BurnThrough = false;
            textGraphics.PutTextColor(dimColor.Red, dimColor.Green, dimColor.Blue);
            textGraphics.FontSize = 22.0;
            textGraphics.Font = "Tahoma";
            // The coordinate set id equals the id given to AddNode; Counter then advances for the
            // next label.
            var setRowCount = dataSets.CreateCoordinateSet(Counter++);
            var coordinateSet = setRowCount;
            double[] coordDataArray = doubleList.ToArray();
            coordinateSet.PutCoordinates(ref coordDataArray);
            LineGraphics lineGraphics = graphicsNode.AddLineGraphics();
            lineGraphics.CoordinateSet = setRowCount;
            // When the collections already existed, the shared color set is looked up here.
            if (colorSet == null)
                colorSet = (GraphicsColorSet)dataSets.get_ItemById(ColorId);
            lineGraphics.ColorSet = colorSet;
            SurfaceGraphics surfaceGraphics = graphicsNode.AddSurfaceGraphics(coneBody);
            surfaceGraphics.Color = dimColor;
            return graphicsNode;
        }

        public void Delete()
        {
            ClientGraphics clientGraphics = m_partDoc.ComponentDefinition.ClientGraphicsCollection[NamedEntityGraphicsID];
            GraphicsDataSets graphicsDataSets = m_partDoc.GraphicsDataSetsCollection[NamedEntityGraphicsID];
            // The nodes are copied to a list first because each one is deleted while the loop
            // runs.
            foreach (GraphicsNode graphicsNode in clientGraphics.Cast<GraphicsNode>().ToList())
                DeleteGraphicsNode(graphicsNode, graphicsDataSets);
        }

        private void DeleteGraphicsNode(GraphicsNode graphicsNode, GraphicsDataSets graphicsDataSets)
        {
            // The data set with the node's id is the leader-line coordinate set that Update
            // created with the node.
            GraphicsDataSet graphicsDataSet = graphicsDataSets.get_ItemById(graphicsNode.Id);
            foreach (GraphicsPrimitive graphicsPrimitive in graphicsNode)
                graphicsPrimitive?.Delete();
            graphicsNode.Delete();
            graphicsDataSet.Delete();
        }

        public bool Delete(string entityName)
        {
            GraphicsDataSets graphicDataSets;
            GraphicsNode graphicsNode = FindGraphicsNode(entityName, out graphicDataSets);
            if (graphicsNode != null)
            {
                DeleteGraphicsNode(graphicsNode, graphicDataSets);
                return true;
            }
            return false;
        }

        public bool IsLabelNodeAvailable(string entityName)
        {
            GraphicsDataSets graphicDataSets;
            return FindGraphicsNode(entityName, out graphicDataSets) != null;
        }

        /// <summary>
        /// Returns null, and null data sets, when the label collections cannot be fetched, as
        /// before any Update. The picked node is returned directly when its display name matches.
        /// Otherwise the nodes are searched for that exact, case-sensitive name.
        /// </summary>
        public GraphicsNode FindGraphicsNode(string entityName, out GraphicsDataSets graphicsDataSets)
        {
            ClientGraphics clientGraphics = null;
            try
            {
                graphicsDataSets = m_partDoc.GraphicsDataSetsCollection[NamedEntityGraphicsID];
                clientGraphics = m_partDoc.ComponentDefinition.ClientGraphicsCollection[NamedEntityGraphicsID];
            }
            catch (Exception ex)
            {
                graphicsDataSets = null;
                return null;
            }

            var graphicsNode = m_pickedNode;
            if (graphicsNode == null || graphicsNode.DisplayName != entityName)
                graphicsNode = FindGraphicsNode(entityName, clientGraphics);
            return graphicsNode;
        }

        private GraphicsNode FindGraphicsNode(string entityName, ClientGraphics clientGraphics)
        {
            // Linear scan; when display names repeat, the first node wins.
            foreach (GraphicsNode graphicsNode in clientGraphics)
            {
                if (graphicsNode.DisplayName == entityName)
                    return graphicsNode;
            }
            return null;
        }

        /// <summary>
        /// A face uses its normal at the picked point. An edge or vertex sums the normals of all
        /// its adjacent faces and then normalizes, e.g. (1,0,0) and (0,1,0) give about (0.707,
        /// 0.707, 0). The body used for range and containment tests belongs to the face, or to the
        /// first adjacent face.
        /// </summary>
        private Tuple<Inventor.Vector, double> GetNormalVector(ObjectTypeEnum objectType,
            object entityObject, Inventor.Point pickedPoint,
            double[] faceDirection)
        {
            SurfaceBody surfaceBody = null;
            double[] numArray = new double[3];
            if (objectType == ObjectTypeEnum.kFaceObject)
            {
                Face face = (Face)entityObject;
                numArray = GetFaceNormal(face, pickedPoint);
                surfaceBody = face.SurfaceBody;
            }
            else if (objectType == ObjectTypeEnum.kEdgeObject)
            {
                foreach (Face face in ((Edge)entityObject).Faces)
                {
                    double[] vec2 = GetFaceNormal(face, pickedPoint);
                    AddVec(numArray, vec2);
                    if (surfaceBody == null)
                        surfaceBody = face.SurfaceBody;
                }
            }
            else if (objectType == ObjectTypeEnum.kVertexObject)
            {
                foreach (Face face in ((Vertex)entityObject).Faces)
                {
                    double[] vec2 = GetFaceNormal(face, pickedPoint);
                    AddVec(numArray, vec2);
                    if (surfaceBody == null)
                        surfaceBody = face.SurfaceBody;
                }
            }

            Inventor.Vector vector = m_app.TransientGeometry.CreateVector(numArray[0], numArray[1], numArray[2]);
            vector.Normalize();

            double rangeDiagonal = AddDeviation(vector, pickedPoint, surfaceBody, faceDirection);
            return new Tuple<Inventor.Vector, double>(vector, rangeDiagonal);
        }

        private double[] GetFaceNormal(Face face, Inventor.Point pickedPoint)
        {
            double[] numArray1 = new double[3];
            pickedPoint.GetPointData(ref numArray1);
            SurfaceEvaluator evaluator = face.Evaluator;
            double[] numArray2 = new double[3];
            evaluator.GetNormalAtPoint(ref numArray1, ref numArray2);
            return numArray2;
        }

        private void AddVec(double[] vec1, double[] vec2)
        {
            vec1[0] += vec2[0];
            vec1[1] += vec2[1];
            vec1[2] += vec2[2];
        }

        /// <summary>
        /// Turns the unit normal into the final leader vector and returns the diagonal of the
        /// body's range box. The vector starts at a quarter of the diagonal, or 0.18 of it when a
        /// face direction is known. For solid bodies it grows by half on each pass until its end is
        /// clear of the body. The vector's data is overwritten with the result, so callers get the
        /// scaled and tilted vector rather than a unit normal.
        /// </summary>
        private double AddDeviation(Inventor.Vector vector,
            Inventor.Point pickedPoint, SurfaceBody surfaceBody, double[] faceDirection)
        {
            double[] vec2 = new double[3];
            vector.GetVectorData(ref vec2);
            //If the picked point is on a edge/vertex, align the vector to make it point out.
            if (faceDirection != null)
            {
                // The vector object is reused to normalize faceDirection in place; its normal was
                // already saved in vec2.
                vector.PutVectorData(ref faceDirection);
                vector.Normalize();
                vector.GetVectorData(ref faceDirection);
            }

            double[] vec1 = new double[3];
            var isSolid = surfaceBody.IsSolid;
            double[] point1 = null;
            if (isSolid)
            {
                point1 = new double[3];
                pickedPoint.GetPointData(ref point1);
            }

            Box rangeBox = surfaceBody.RangeBox;
            var dia = rangeBox.MaxPoint.DistanceTo(rangeBox.MinPoint);
            var offset = dia * (faceDirection == null ? 0.25 : 0.18);

            Inventor.Point copy2 = pickedPoint.Copy();
            bool endInside = false;
            do
            {
                int index;
                // vec1 is rebuilt from the saved normal on every pass, so a flip made in the
                // previous pass does not carry over; only offset grows.
                for (index = 0; index < vec1.Length; ++index)
                    vec1[index] = faceDirection == null ? vec2[index] * offset : (vec2[index] + faceDirection[index]) * offset;

                //Make sure offset applies to only one coordinate, rectangle to polygonal with 4 points. 
                if (faceDirection == null)
                {
                    // Tilts the vector sideways. If y holds the largest magnitude, x is pushed
                    // further in its own sign; otherwise y is. E.g. (0, 0, 2) has its maximum 2 in
                    // z, so y becomes 0 + 1, giving (0, 1, 2). A zero component counts as
                    // positive.
                    var max = vec1.Select(x => Math.Abs(x)).Max();
                    if (max == Math.Abs(vec1[1])) 
                        vec1[0] += max * 0.5 * (vec1[0] < 0 ? -1 : 1);// avoid the other direction
                    else
                        vec1[1] += max * 0.5 * (vec1[1] < 0 ? -1 : 1);
                }

                // Only solid bodies are tested. For open bodies endInside stays false, so the loop runs
                // once.
                if (isSolid)
                {
                    // Without a face direction, the loop stops once the end point is outside the
                    // solid. With one, only the range box is tested. If the end lies inside the
                    // box, the opposite direction is tried, and when that end is outside, the
                    // flipped vector is kept.
                    double[] pointData = {point1[0] + vec1[0], point1[1] + vec1[1], point1[2] + vec1[2]};
                    if (faceDirection == null)
                        endInside = surfaceBody.get_IsPointInside(ref pointData, false) != ContainmentEnum.kOutsideContainment;
                    else
                    {
                        copy2.PutPointData(ref pointData);
                        endInside = rangeBox.Contains(copy2);
                        if (endInside)
                        {
                            for (int i = 0; i < vec1.Length; i++)
                            {
                                vec1[i] = -vec1[i];
                                pointData[i] = point1[i] + vec1[i];
                            }

                            copy2.PutPointData(ref pointData);
                            endInside = rangeBox.Contains(copy2);
                        }
                    }
                }
                // Each retry lengthens the vector by half, e.g. an offset of 25 becomes 37.5, then
                // 56.25.
                offset *= 1.5;// clockwise swapping the direction of the text. 
            }
            while (endInside);

            double[] vecData = vec1;
            vector.PutVectorData(ref vecData);
            // The diagonal is returned unchanged; Update sizes the cone from it.
            return dia;
        }

        /// <summary>
        /// Reapplies the current dimension color to every label: the shared color set for leader
        /// lines, each cone's surface color and each text color.
        /// </summary>
        public void UpdateLabelsColor()
        {
            Color dimColor = m_app.ActiveColorScheme.DimensionColor;
            ClientGraphics clientGraphics = m_partDoc.ComponentDefinition.ClientGraphicsCollection[NamedEntityGraphicsID];
            ((GraphicsColorSet)m_partDoc.GraphicsDataSetsCollection[NamedEntityGraphicsID].get_ItemById(ColorId)).set_Color(1, dimColor);
            foreach (GraphicsNode graphicsNode1 in clientGraphics)
            {
                foreach (GraphicsPrimitive graphicsPrimitive in graphicsNode1)
                {
                    if (graphicsPrimitive is SurfaceGraphics surfaceGraphics)
                        surfaceGraphics.Color = dimColor;
                    else if (graphicsPrimitive is TextGraphics textGraphics)
                        textGraphics.PutTextColor(dimColor.Red, dimColor.Green, dimColor.Blue);
                }
            }
        }
    }
}
