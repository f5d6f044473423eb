namespace Autodesk.Pelvotor.Api.Clash
{
    // The numeric values of these enums are the native layer's own (ClashResult casts them from
    // and to the native values); no file names a member.

    /// <summary>The kind of clash test a result came from.</summary>
    public enum ClashTestType
    {
    }

    /// <summary>The run status of a clash test; New is a test with no results yet.</summary>
    public enum ClashTestStatus
    {
        New,
    }

    /// <summary>The workflow status of a clash result.</summary>
    public enum ClashResultStatus
    {
    }

    /// <summary>The kind of simulation event a clash was found in; 0 is none.</summary>
    public enum SimulationType
    {
    }
    /// <summary>What the clash tests of a document are sorted by (cast to the native sort enum).</summary>
    public enum ClashTestSortMode
    {
    }

    /// <summary>What the results of a clash test are sorted by (cast to the native sort enum);
    /// a proximity sort needs a point to measure from.</summary>
    public enum ClashResultSortMode
    {
        ProximitySort,
    }

    /// <summary>The direction of a sort (cast to the native sort enum).</summary>
    public enum ClashSortDirection
    {
    }

    /// <summary>The parts of a clash test that an edit copies from another (DocumentClashTests passes them all).</summary>
    [System.Flags]
    public enum ClashTestParts
    {
    }
}
