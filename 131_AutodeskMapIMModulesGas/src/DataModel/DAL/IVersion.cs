/*
 * Declares one structure-update contract per version type, each method taking an instance of that
 * type.
 */
namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL
{
    public interface IVersion10007
    {
        void UpdateStructure(Version10007 version10007);
    }

    public interface IVersion20001
    {
        void UpdateStructure(Version20001 version20001);
    }
}
