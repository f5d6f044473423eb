using JetBrains.Annotations;
using Autodesk.Map.IM.PlaneGeometry.Properties;

namespace Autodesk.Map.IM.PlaneGeometry
{
    /// <summary>
    /// Holds all settings, that control the behavior of repairing operation
    /// during object creation.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Settings are defined at creation time of the object, and currently
    /// cannot be changed.
    /// </para>
    /// </remarks>
    public class Settings
    {
        /// <summary>
        /// NotNull is an annotation for static analysis only; the constructor stores the argument
        /// as passed.
        /// </summary>
        [NotNull]
        private readonly Tolerance tolerance;
        /// <summary>
        /// No member assigns either field after construction, so the settings stay as created.
        /// </summary>
        private readonly bool optimizeVertex;


        /// <summary>
        /// Constructor to specify <see cref="PlaneGeometry.Tolerance"/> and a value,
        /// if segments should be optimized during creation.
        /// </summary>
        /// <param name="tol"><see cref="Tolerance"/> to be used as default tolerance in repairing operation.</param>
        /// <param name="optimizeVertexOnJoinSegments">if segments should be optimized during creation</param>
        public Settings([NotNull] Tolerance tol, bool optimizeVertexOnJoinSegments = true)
        {
            this.tolerance = tol;
            this.optimizeVertex = optimizeVertexOnJoinSegments;
        }

        /// <summary>
        /// Gets the <see cref="PlaneGeometry.Tolerance"/> to be used as default tolerance in repairing operation.
        /// </summary>
        [NotNull]
        public Tolerance Tolerance
        { get { return (this.tolerance); } }

        /// <summary>
        /// Gets a value indicating whether the creation of segments should be optimized.
        /// </summary>
        public bool OptimizeVertexOnJoinSegments
        { get { return (this.optimizeVertex); } }

    }
}
