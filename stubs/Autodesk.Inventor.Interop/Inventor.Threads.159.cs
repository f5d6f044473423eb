// Stands in for the parametric CAD host's COM API (namespace Inventor): the thread specification
// of thread features and tapped holes. Plain interfaces implemented by the host program; only
// the members that iLogic calls.
namespace Inventor
{
    public enum ThreadInfoTypeEnum
    {
        kStandardThreadInfo = 84225,
        kTaperedThreadInfo = 84226,
    }

    public partial interface ThreadInfo
    {
        string ThreadType { get; }
        string ThreadDesignation { get; }
        bool Internal { get; }
        bool RightHanded { get; }
    }

    public partial interface StandardThreadInfo : ThreadInfo
    {
        string Class { get; }
    }

    public partial interface TaperedThreadInfo : ThreadInfo
    {
    }

    public partial interface HoleTapInfo
    {
        string ThreadType { get; }
        string ThreadDesignation { get; }
        string Class { get; }
        bool RightHanded { get; }
        bool FullTapDepth { get; }
        Parameter ThreadDepth { get; }
    }

    public partial interface ThreadFeature
    {
        ThreadInfoTypeEnum ThreadInfoType { get; }
        ThreadInfo ThreadInfo { get; set; }
    }

    public partial interface HoleFeature
    {
        bool Tapped { get; }
        object TapInfo { get; set; }
    }

    public partial interface ThreadFeatures
    {
        StandardThreadInfo CreateStandardThreadInfo(bool Internal, bool RightHanded, string ThreadType, string ThreadDesignation, string Class);
        TaperedThreadInfo CreateTaperedThreadInfo(bool Internal, bool RightHanded, string ThreadType, string ThreadDesignation);
    }

    public partial interface HoleFeatures
    {
        HoleTapInfo CreateTapInfo(bool RightHanded, string ThreadType, string ThreadDesignation, string Class, bool FullTapDepth, object ThreadDepth = null);
        TaperedThreadInfo CreateTaperedTapInfo(bool RightHanded, string ThreadType, string ThreadDesignation);
    }

    public partial interface PartFeature
    {
        PartComponentDefinition Parent { get; }
    }
}
