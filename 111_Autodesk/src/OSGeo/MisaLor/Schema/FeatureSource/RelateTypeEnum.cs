namespace OSGeo.MisaLor.Schema.FeatureSource
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum RelateTypeEnum
    {
        LeftOuter,

        RightOuter,

        Inner,

        Association,
    }
}
