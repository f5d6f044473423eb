using OSGeo.FDO.Filter;
using Xunit;
using FdoFilter = OSGeo.FDO.Filter.Filter;

public class FdoFilterParseTests
{
    /// <summary>
    /// The filter forms the expression editor validates: comparison, LIKE (as its value lookup
    /// builds it), NULL and a spatial condition, joined with AND/OR/NOT and parentheses.
    /// </summary>
    [Fact]
    public void FilterTextParsesIntoConditions()
    {
        FdoFilter filter = FdoFilter.Parse("(NAME LIKE 'A%' OR POP >= 1000) AND NOT Geometry INTERSECTS GeomFromText('POINT (1 2)')");

        BinaryLogicalOperator and = Assert.IsType<BinaryLogicalOperator>(filter);
        Assert.Equal(BinaryLogicalOperations.BinaryLogicalOperations_And, and.Operation);
        BinaryLogicalOperator or = Assert.IsType<BinaryLogicalOperator>(and.LeftOperand);
        Assert.Equal(ComparisonOperations.ComparisonOperations_Like, Assert.IsType<ComparisonCondition>(or.LeftOperand).Operation);
        Assert.Equal(ComparisonOperations.ComparisonOperations_GreaterThanOrEqualTo, Assert.IsType<ComparisonCondition>(or.RightOperand).Operation);
        SpatialCondition spatial = Assert.IsType<SpatialCondition>(Assert.IsType<UnaryLogicalOperator>(and.RightOperand).Operand);
        Assert.Equal(SpatialOperations.SpatialOperations_Intersects, spatial.Operation);
        Assert.IsType<NullCondition>(FdoFilter.Parse("OWNER NULL"));
    }

    /// <summary>An expression that is no condition, or a dangling operator, is refused with the library's exception.</summary>
    [Theory]
    [InlineData("NAME")]
    [InlineData("POP > 3 AND")]
    [InlineData("NAME IN ('A', 'B'")]
    public void BadFilterThrowsFdoException(string text)
    {
        Assert.Throws<OSGeo.FDO.Common.Exception>(() => FdoFilter.Parse(text));
    }
}
