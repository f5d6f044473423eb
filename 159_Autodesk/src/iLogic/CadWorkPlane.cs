/*
 * Finds work planes by name in part or assembly documents and changes how they are defined:
 * flipping the normal toward a named axis direction, rebuilding them from named geometry, or
 * fixing them at a point with two axis directions. Each public method first resolves the plane
 * through GetWorkPlaneByName, which throws ArgumentException when no plane matches. The
 * object-based Redefine resolves name strings to entities and hands them to RedefineByThreeObjects
 * or RedefineByTwoObjects. Those pick an Inventor definition method from the entity types they
 * receive.
 */
namespace iLogic
{
    using System;
    using System.Globalization;
    using Autodesk.iLogic.Interfaces;
    using Autodesk.iLogic.Core.Resources;
    using Inventor;

    public class CadWorkPlane : ICadWorkPlane
    {
        private Document m_doc;
        /// <summary>
        /// Only its TransientGeometry is used, to build the point and vectors for a fixed plane.
        /// </summary>
        private InventorServerObject m_app;

        /// <summary>
        /// Passed as callerName so that a not-found message names the kind of entity that was
        /// searched for.
        /// </summary>
        private const string CallingObjectName = "WorkPlane";

        public CadWorkPlane(Document doc, InventorServerObject app)
        {
            this.m_doc = doc;
            this.m_app = app;
        }

        public void FlipNormal(string workPlaneName, string refAxisName)
        {
            WorkPlane bWpl = GetWorkPlaneByName(m_doc, workPlaneName, CallingObjectName);
            
            if (bWpl is null)
            {
                return;
            }
            
            // The normal is flipped only when it points against the requested direction, so a
            // second call with the same axis changes nothing.
            if (PlaneNormalIsOK(bWpl, refAxisName))
            {
                return;
            }
            
            bWpl.FlipNormal();
        }

        public void Redefine(string workPlaneName, object objectA, object objectB, object objectC)
        {
            WorkPlane workPlane = GetWorkPlaneByName(m_doc, workPlaneName, CallingObjectName);
            
            if (workPlane is null)
            {
                return;
            }
            
            // The plane lookup also succeeds in assemblies, but entity names are resolved only for
            // part documents, so an assembly plane is found and then left unchanged.
            if (m_doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
            {
                return;
            }

            CadComponentDefinition compDef = new CadComponentDefinition(m_doc);

            object objA = null;
            object objB = null;
            object objC = null;

            // Only string arguments are resolved by name. Any other non-null value leaves its slot
            // null, so a passed entity object counts the same as a missing one.
            if (objectA != null)
            {
                if (objectA is string)
                {
                    string strA = Convert.ToString(objectA);
                    objA = CadMeasure.GetEntityByNameInCompDef(compDef, strA);
                }
            }

            if (objectB != null)
            {
                if (objectB is string)
                {
                    string strB = Convert.ToString(objectB);
                    objB = CadMeasure.GetEntityByNameInCompDef(compDef, strB);
                }
            }
            
            if (objectC != null)
            {
                if (objectC is string)
                {
                    string strC = Convert.ToString(objectC);
                    objC = CadMeasure.GetEntityByNameInCompDef(compDef, strC);
                }
            }

            if (objC != null)
            {
                RedefineByThreeObjects(workPlane, objA, objB, objC);
            }
            
            if (objA is null || objB is null)
            {
                return;
            }
            
            RedefineByTwoObjects(workPlane, objA, objB);
        }

        public void Redefine(
            string workPlaneName,
            double originX,
            double originY,
            double originZ,
            double xAxisX,
            double xAxisY,
            double xAxisZ,
            double yAxisX,
            double yAxisY,
            double yAxisZ)
        {
            WorkPlane workPlane = GetWorkPlaneByName(m_doc, workPlaneName, CallingObjectName);
            
            if (workPlane is null)
            {
                return;
            }

            // Only the origin is converted from the document's length units to database units; the
            // axis components give directions, not lengths, so they are used as given.
            originX = m_doc.UnitsOfMeasure.ConvertUnits(
                originX, m_doc.UnitsOfMeasure.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);

            originY = m_doc.UnitsOfMeasure.ConvertUnits(
                originY, m_doc.UnitsOfMeasure.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);

            originZ = m_doc.UnitsOfMeasure.ConvertUnits(
                originZ, m_doc.UnitsOfMeasure.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);

            var tg = m_app.TransientGeometry;

            Point origin = tg.CreatePoint(originX, originY, originZ);
            UnitVector xAxis = tg.CreateUnitVector(xAxisX, xAxisY, xAxisZ);
            UnitVector yAxis = tg.CreateUnitVector(yAxisX, yAxisY, yAxisZ);
            
            workPlane.SetFixed(origin, xAxis, yAxis);
        }

        /// <summary>
        /// Parts and assemblies are searched the same way. Any other document type, or a name with
        /// no match, ends in the ArgumentException, so callers never receive null from here.
        /// </summary>
        public static WorkPlane GetWorkPlaneByName(Document doc, string entityName, string callerName)
        {
            if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                PartDocument partDoc = (PartDocument)doc;

                WorkPlane wpl = FindWorkplane(partDoc.ComponentDefinition, entityName);
                if (wpl != null)
                {
                    return wpl;
                }
            }
            else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                AssemblyDocument assemDoc = (AssemblyDocument)doc;

                WorkPlane wpl = FindWorkplane(assemDoc.ComponentDefinition, entityName);
                if (wpl != null)
                {
                    return wpl;
                }
            }

            throw new ArgumentException(
                string.Format(CultureInfo.CurrentCulture,ExceptionMsgs.EntityNotFound, callerName, entityName));
        }

        public static WorkPlane FindWorkplane(object compDef, string workPlaneName)
        {
            // The WorkPlanes collection is read through CadObjectUtil.GetPropertyValue, so one
            // routine serves both part and assembly component definitions.
            WorkPlanes workPlanes = (WorkPlanes)CadObjectUtil.GetPropertyValue(compDef, "WorkPlanes");
            
            foreach (WorkPlane wpl in workPlanes)
            {
                // Names are compared ordinally and case-insensitively, and the first match wins,
                // so "XY Plane" and "xy plane" find the same plane.
                if (wpl.Name.Equals(workPlaneName, StringComparison.OrdinalIgnoreCase))
                {
                    return wpl;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the axis from the name: "X" is checked first, then "Y", and anything else means Z.
        /// A "-" anywhere asks for the negative direction. For example, "-y" becomes "-Y", so it
        /// returns normal.Y &lt; 0. A zero component counts as correct for a positive axis but not
        /// for a negative one. A null name throws when ToUpper is called.
        /// </summary>
        public static bool PlaneNormalIsOK(WorkPlane wpl, string refAxisName)
        {
            UnitVector normal = wpl.Plane.Normal;

            refAxisName = refAxisName.ToUpper(CultureInfo.InvariantCulture);

            bool negative = refAxisName.Contains("-");

            if (refAxisName.Contains("X"))
            {
                if (negative == false)
                {
                    return normal.X >= 0;
                }

                return normal.X < 0;
            }
            
            if (refAxisName.Contains("Y"))
            {
                if (negative == false)
                {
                    return normal.Y >= 0;
                }
                
                return normal.Y < 0;
            }
            
            if (negative == false)
            {
                return normal.Z >= 0;
            }
            
            return normal.Z < 0;
        }

        /// <summary>
        /// Pairs are tested in a fixed order: two lines, two planes, line and point, then plane and
        /// point. Lines are work axes or edges, planes are work planes or faces, and points are
        /// work points or vertices. In the mixed cases the arguments are swapped when needed, so
        /// the curve or plane always goes first. For example, A as WorkPoint and B as Edge reaches
        /// SetByNormalToCurve(B, A). Any other combination returns without changing the plane.
        /// </summary>
        public static void RedefineByTwoObjects(WorkPlane wpl, object objA, object objB)
        {
            if (objA is null || objB is null)
            {
                return;
            }

            WorkAxis axisA = objA as WorkAxis;
            Edge edgeA = objA as Edge;
            WorkAxis axisB = objB as WorkAxis;
            Edge edgeB = objB as Edge;

            if (axisA != null || edgeA != null)
            {
                if (axisB != null || edgeB != null)
                {
                    wpl.SetByTwoLines(objA, objB);
                    return;
                }
            }

            WorkPlane wplA = objA as WorkPlane;
            Face faceA = objA as Face;
            WorkPlane wplB = objB as WorkPlane;
            Face faceB = objB as Face;

            if (wplA != null || faceA != null)
            {
                if (wplB != null || faceB != null)
                {
                    wpl.SetByTwoPlanes(objA, objB);
                    return;
                }
            }

            WorkPoint wptB = objB as WorkPoint;
            Vertex verB = objB as Vertex;

            if (axisA != null || edgeA != null)
            {
                if (wptB != null || verB != null)
                {
                    wpl.SetByNormalToCurve(objA, objB);
                    return;
                }
            }

            WorkPoint wptA = objA as WorkPoint;
            Vertex verA = objA as Vertex;

            if (axisB != null || edgeB != null)
            {
                if (wptA != null || verA != null)
                {
                    wpl.SetByNormalToCurve(objB, objA);
                    return;
                }
            }

            if (wplA != null || faceA != null)
            {
                if (wptB != null || verB != null)
                {
                    wpl.SetByPlaneAndPoint(objA, objB);
                    return;
                }
            }

            if (wplB != null || faceB != null)
            {
                if (wptA != null || verA != null)
                {
                    wpl.SetByPlaneAndPoint(objB, objA);
                    return;
                }
            }
        }

        /// <summary>
        /// Only three points, each a work point or a vertex, are handled; any other mix is ignored
        /// and the plane keeps its current definition.
        /// </summary>
        public static void RedefineByThreeObjects(WorkPlane wpl, object objA, object objB, object objC)
        {
            if (objA is null || objB is null || objC is null)
            {
                return;
            }

            if (objA is WorkPoint || objA is Vertex)
            {
                if (objB is WorkPoint || objB is Vertex)
                {
                    if (objC is WorkPoint || objC is Vertex)
                    {
                        wpl.SetByThreePoints(objA, objB, objC);
                    }
                }
            }
        }
    }
}
