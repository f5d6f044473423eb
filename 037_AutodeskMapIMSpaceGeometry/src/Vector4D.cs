/*
 * Stores four doubles in one protected array, read and written either by index or through the
 * named properties X, Y, Z and W. The copy constructor copies the values into this instance's own
 * array.
 */
using System;

namespace Autodesk.Map.IM.SpaceGeometry
{
    /// <summary>
    /// A vector of four coordinates X, Y, Z and W (indices 0 to 3); <see cref="Quaternion"/> builds on it.
    /// </summary>
    public class Vector4D
    {
        protected readonly double[] m_values = new double[4];

        public Vector4D()
        {
        }

        public Vector4D(double r0, double r1, double r2, double r3)
        {
            m_values[0] = r0;
            m_values[1] = r1;
            m_values[2] = r2;
            m_values[3] = r3;
        }

        public Vector4D(Vector4D other)
        {
            Array.Copy(other.m_values, m_values, 4);
        }

        /// <summary>
        /// An index outside 0 to 3 throws IndexOutOfRangeException from the array.
        /// </summary>
        public double this[int index]
        {
            get { return m_values[index]; }
            set { m_values[index] = value; }
        }

        public double X { get { return m_values[0]; } set { m_values[0] = value; } }

        public double Y { get { return m_values[1]; } set { m_values[1] = value; } }

        public double Z { get { return m_values[2]; } set { m_values[2] = value; } }

        public double W { get { return m_values[3]; } set { m_values[3] = value; } }
    }
}
