/*
 * Tree of named children and attributes that serializes to a database connection and initializes
 * after loading.
 */
namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IGeometryPersistable
    {
        void AddChild(string name, IGeometryPersistable child);

        void SetAttribute(string name, string value);

        void Serialize(IDbConnection dbConnection);

        void InitAfterLoad();               
    }
}
