// Stands in for the DevExpress WinForms suite: the tool tip look of DevExpress.Utils.ToolTipController and the text options of
// DevExpress.Utils.AppearanceObject (only the members the parts call).
namespace DevExpress.Utils
{
    public partial class ToolTipController
    {
        private readonly AppearanceObject m_appearance = new AppearanceObject();

        public AppearanceObject Appearance { get { return m_appearance; } }
        public bool Rounded { get; set; }
        public int RoundRadius { get; set; }
        public bool ShowBeak { get; set; }
    }

    public partial class TextOptions
    {
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public partial class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    public enum Trimming
    {
        Default,
        None,
        Character,
        Word,
        EllipsisCharacter,
        EllipsisWord,
        EllipsisPath
    }

    public enum WordWrap
    {
        Default,
        Wrap,
        NoWrap
    }
}
