// Stands in for the CAD host's application API (Autodesk.AutoCAD.ApplicationServices.Document):
// an open drawing and its database. The host opens documents; here one is made over a database.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class Document
    {
        private readonly Database database;

        public Document(Database database)
        {
            this.database = database;
        }

        public Database Database
        {
            get { return database; }
        }
    }
}
