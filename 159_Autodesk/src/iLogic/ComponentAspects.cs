/*
 * Holds the visibility, grounding, appearance and optional placement that a component is created
 * with. The SetPosition overloads turn a matrix, a point, or a PointOrMatrix wrapper into a
 * DocumentUnitsMatrix kept in Transform, while null input clears the placement.
 */
using Autodesk.iLogic.Types;

using Inventor;

namespace iLogic
{
    /// <summary>
    /// Stores value for visibility, grounding and appearance. It's an internal object used in CreateComponent and is returned as a reference to Nullable object.
    /// </summary>
    internal class ComponentAspects
    {
        /// <summary>
        /// The initializer only matters for code that bypasses the constructor, because the
        /// constructor always assigns Visibility.
        /// </summary>
        public bool Visibility { get; set; } = true;
        public DocumentUnitsMatrix Transform { get; private set; }
        public bool Grounded { get; set; }
        public Asset Appearance { get; set; }

        #region Fields

        /// <summary>
        /// The server and units are kept so that a DocumentUnitsMatrix can be created later, when a
        /// position is set while Transform is still null.
        /// </summary>
        private InventorServerObject m_server;
        private UnitsOfMeasure m_unitsOfMeasure;


        #endregion

        #region Constructors

        protected internal ComponentAspects(InventorServerObject inventorServer, UnitsOfMeasure unitsOfMeasure,
                                            DocumentUnitsMatrix transform, bool grounded, Asset appearance,
                                            bool visibility)
        {
            m_server = inventorServer;
            m_unitsOfMeasure = unitsOfMeasure;
            Transform = transform;
            Grounded = grounded;
            Appearance = appearance;
            Visibility = visibility;
        }
        #endregion

        #region Methods

        public void SetPosition(PointOrMatrix position)
        {
            if (position == null)
            {
                ResetPosition();
                return;
            }

            // A matrix takes precedence over a point. If the wrapper holds neither, Transform is
            // left unchanged instead of being reset.
            if (position.Matrix != null)
            {
                Transform = position.Matrix;
                return;
            }

            if (position.Point != null)
            {
                // The point is converted to database units before the overload that builds a
                // matrix from it.
                SetPosition(position.Point.InDatabaseUnits);
                return;
            }
        }

        public void SetPosition(Point position)
        {
            if (position == null)
            {
                ResetPosition();
                return;
            }

            // Rotation = Identity Matrix
            Vector vX = m_server.TransientGeometry.CreateVector(1, 0, 0);
            Vector vY = m_server.TransientGeometry.CreateVector(0, 1, 0);
            Vector vZ = m_server.TransientGeometry.CreateVector(0, 0, 1);
            Matrix preMultXYTranslation = m_server.TransientGeometry.CreateMatrix();
            // The unit axes give an identity rotation, so the matrix only translates, by the
            // coordinates of position.
            preMultXYTranslation.SetCoordinateSystem(position, vX, vY, vZ);
            // An existing Transform is reused and only its database-unit value is replaced.
            if (Transform == null)
            {
                Transform = new DocumentUnitsMatrix(m_server, m_unitsOfMeasure);
            }
            Transform.InDatabaseUnits = preMultXYTranslation;
        }

        public void SetPosition(Matrix position)
        {
            if (position == null)
            {
                ResetPosition();
                return;
            }

            if (Transform == null)
            {
                Transform = new DocumentUnitsMatrix(m_server, m_unitsOfMeasure);
            }
            Transform.InDatabaseUnits = position;
        }

        public void ResetPosition()
        {
            // A null Transform means no placement has been given.
            Transform = null;
        }
        #endregion
    }
}
