using System.Globalization;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// Which face of a feature a rule means: by its number in the feature's faces (1-based), or,
    /// for a hole, by the kind of face.
    /// </summary>
    public class FaceIndexArgument
    {
        public int? Index { get; }

        public HoleFaceIdentifierEnum? HoleFaceIdentifier { get; }

        private FaceIndexArgument(int? index, HoleFaceIdentifierEnum? holeFaceIdentifier)
        {
            Index = index;
            HoleFaceIdentifier = holeFaceIdentifier;
        }

        public static implicit operator FaceIndexArgument(int index)
        {
            return new FaceIndexArgument(index, null);
        }

        public static implicit operator FaceIndexArgument(HoleFaceIdentifierEnum holeFaceIdentifier)
        {
            return new FaceIndexArgument(null, holeFaceIdentifier);
        }

        public override string ToString()
        {
            return HoleFaceIdentifier.HasValue ? HoleFaceIdentifier.Value.ToString() : Index.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Which element of a pattern feature a rule means: by its number (1-based), or by its
    /// numbers along each of the pattern's directions.
    /// </summary>
    public class PatternFeatureIndexArgument
    {
        public int? Index { get; }

        public int[] Indices { get; }

        private PatternFeatureIndexArgument(int? index, int[] indices)
        {
            Index = index;
            Indices = indices;
        }

        public static implicit operator PatternFeatureIndexArgument(int index)
        {
            return new PatternFeatureIndexArgument(index, null);
        }

        public static implicit operator PatternFeatureIndexArgument(int[] indices)
        {
            return indices == null ? null : new PatternFeatureIndexArgument(null, indices);
        }

        public override string ToString()
        {
            return Indices != null ? "{" + string.Join(", ", Indices) + "}" : Index.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The faces of a hole feature that a rule can name.
    /// </summary>
    public enum HoleFaceIdentifierEnum
    {
        Cylindrical,
        CounterBore,
        CounterBoreFlat,
        CounterSink,
        DrillEndSpotCenter,
        SpotDrillEndSpotCenter,
    }
}
