/*
 * Provides plain value types for 2D geometry: a point with settable coordinates, and an
 * axis-aligned box that stores two corners in any order and works out its bounds each time they
 * are read.
 */
namespace Autodesk.Gis.CoordinateSystems
{
    public struct Box2D
    {
        double				m_dX1;
        double				m_dX2;
        double				m_dY1;
        double				m_dY2;

        /// <summary>
        /// Corners may come in any order, because the Min and Max properties sort them on read:
        /// Box2D(5, 1, 2, 4) gives MinX 2, MaxX 5, MinY 1 and MaxY 4.
        /// </summary>
        public Box2D(double dX1, double dY1, double dX2, double dY2)
        {
            m_dX1 = dX1;
            m_dX2 = dX2;
            m_dY1 = dY1;
            m_dY2 = dY2;
        }

        public double MinX 
        {
            get 
            {
                // With equal values either field is returned; if either is NaN the comparison is
                // false, so m_dX2 is returned.
                return ((m_dX1 < m_dX2) ? m_dX1 : m_dX2);
            }
        }

        public double MaxX 
        {
            get 
            {
                return ((m_dX1 > m_dX2) ? m_dX1 : m_dX2);
            }
        }

        public double MinY 
        {
            get 
            {
                return ((m_dY1 < m_dY2) ? m_dY1 : m_dY2);
            }
        }

        public double MaxY 
        {
            get 
            {
                return ((m_dY1 > m_dY2) ? m_dY1 : m_dY2);
            }
        }

        /// <summary>
        /// Arguments are stored without being checked; a swapped pair such as Set(5, 1, 2, 4) still
        /// reads back as MinX 2 and MaxX 5, since every property compares the corners again.
        /// </summary>
        public void Set(double minX, double minY, double maxX, double maxY)
        {
            m_dX1 = minX;
            m_dX2 = maxX;
            m_dY1 = minY;
            m_dY2 = maxY;
        }
    }

    public struct Point2D
    {
        double				m_dX;
        double				m_dY;

        public Point2D(double dX, double dY)
        {
            m_dX = dX;
            m_dY = dY;
        }

        public double X
        {
            get 
            {
                return m_dX;
            }
            set
            {
                m_dX = value;
            }
        }

        public double Y
        {
            get 
            {
                return m_dY;
            }
            set
            {
                m_dY = value;
            }
        }

    }

}
