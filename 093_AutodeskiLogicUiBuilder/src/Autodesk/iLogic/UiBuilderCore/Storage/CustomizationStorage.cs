namespace Autodesk.iLogic.UiBuilderCore.Storage
{
    /// <summary>
    /// A form's layout customization as the storages write and read it: to and from a file or the
    /// bytes kept in the document.
    /// </summary>
    public interface CustomizationStorage
    {
        void SaveToFile(string fileName);
        byte[] SaveToByteArray();
        bool RestoreFromFile(string fileName);
        bool RestoreFromByteArray(byte[] bytes);
    }
}
