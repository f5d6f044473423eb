using System;
using System.CodeDom.Compiler;

namespace Autodesk.MisaLor.Studio.Load.Xml
{
    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    public enum OverlapTreatmentType
    {
        None = 0,
        ForegroundOn = 1,
        ForegroundOff = 2,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    public enum SdfKeyTreatmentType
    {
        AutogenerateAll = 0,
        DiscardDuplicates = 1,
        MergeDuplicates = 2,
        KeepAll = 3,
    }
}
