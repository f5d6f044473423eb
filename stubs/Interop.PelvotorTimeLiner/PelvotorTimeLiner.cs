// Stands in for the 3D-model host's schedule-link COM interfaces (type library of its TimeLiner
// tool): what a data-source plug-in implements and what the host hands it. Members are those the
// plug-ins implement or call.
namespace PelvotorTimeLiner
{
    public enum nwETLIdentifierType
    {
        nwETLFileName,
        nwETLUserTextEntry,
    }

    [System.Flags]
    public enum nwETLFieldFlags
    {
        eFieldFlags_DEFAULT = 0,
    }

    public partial interface InwTimeLinerContainer
    {
    }

    public partial interface InwTimeLinerContainer2 : InwTimeLinerContainer
    {
    }

    public partial interface InwTimeLinerContainer3 : InwTimeLinerContainer2
    {
        void GetMainWindow(ref int hwnd);
    }

    public partial interface InwTimeLinerTask
    {
        string FieldValue(string fieldid);
        string get_Comment(int ndx);
        int CommentCount { get; }
        int Parent { get; }
        object End { get; }
        object Start { get; }
        string TaskDisplayID { get; }
        string TaskGUID { get; }
        string TaskName { get; }
        int OutlineLevel { get; }
    }

    public partial interface InwTimeLinerTask2 : InwTimeLinerTask
    {
        object BaseEnd { get; }
        object BaseStart { get; }
    }

    public partial interface InwTimeLinerProject
    {
        nwETLFieldFlags FieldFlags(int ndx1);
        string fieldid(int ndx1);
        string FieldName(int ndx1);
        InwTimeLinerTask Task(int ndx1);
        string Identifier { get; }
        string GUIDFieldID { get; set; }
        int FieldCount { get; }
        int TaskCount { get; }
        string StartFieldID { get; set; }
        string EndFieldID { get; set; }
    }

    public partial interface InwTimeLinerProject2 : InwTimeLinerProject
    {
        string BaseEndFieldID { get; set; }
        string BaseStartFieldID { get; set; }
    }

    public partial interface InwTimeLinerImpl
    {
        object get_TimeStamp(string input);
        bool IsValid();
        void InitPlugin(InwTimeLinerContainer container);
        InwTimeLinerProject OpenProject(string identifier, ref string resolvedIdentifier);
        string DisplayName { get; }
        string InternalName { get; }
        string IdentifierFilter { get; }
        nwETLIdentifierType IdentifierType { get; }
        double InternalVersion { get; }
    }
}
