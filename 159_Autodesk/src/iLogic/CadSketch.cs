/*
 * Re-attaches a named planar sketch in a part document to a named plane, origin and work axis, and
 * sets its axis options. Non-part documents are left alone. If the sketch or any of the three
 * references can't be found, it returns without changing anything. Otherwise each sketch property
 * is written only when its current value differs, starting with the planar entity and ending with
 * the axis entity.
 */
namespace iLogic
{
    using Autodesk.iLogic.Interfaces;
    using Inventor;

    public class CadSketch : ICadSketch
    {
        /// <summary>
        /// The document whose sketch is redefined; it is cast to PartDocument only after its type
        /// has been checked.
        /// </summary>
        private Document m_doc;

        public CadSketch(Document doc)
        {
            this.m_doc = doc;
        }

        public void Redefine(
            string sketchName,
            string planeName,
            string originName,
            string axisName,
            bool AxisIsX,
            bool NaturalAxisDirection)
        {
            if (m_doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
            {
                return;
            }

            PartComponentDefinition compDef = ((PartDocument)m_doc).ComponentDefinition;
            // All four lookups run before any property is written, so a missing reference leaves
            // the sketch exactly as it was.
            PlanarSketch sketch = Sketch.SketchUtil.FindSketch(m_doc, sketchName);
            if (sketch is null)
            {
                return;
            }

            CadComponentDefinition cadCompDef = new CadComponentDefinition(m_doc);

            object plane = CadMeasure.GetEntityByNameInCompDef(cadCompDef, planeName);
            if (plane is null)
            {
                return;
            }

            object origin = CadMeasure.GetEntityByNameInCompDef(cadCompDef, originName);
            if (origin is null)
            {
                return;
            }

            WorkAxis axis = CadWorkFeatureUtil.FindWorkaxis(compDef, axisName);
            if (axis is null)
            {
                return;
            }

            // These are reference comparisons on the returned objects; a write happens only when a
            // different entity is assigned.
            if (sketch.PlanarEntity != plane)
            {
                sketch.PlanarEntity = plane;
            }

            if (sketch.OriginPoint != origin)
            {
                sketch.OriginPoint = origin;
            }

            if (sketch.AxisIsX != AxisIsX)
            {
                sketch.AxisIsX = AxisIsX;
            }

            if (sketch.NaturalAxisDirection != NaturalAxisDirection)
            {
                sketch.NaturalAxisDirection = NaturalAxisDirection;
            }

            if (sketch.AxisEntity != axis)
            {
                sketch.AxisEntity = axis;
            }
        }
    }
}
