/*
 * Changes the types of two PIPE columns through DataStructure.ModifyColumn, then reads the table
 * anew to check the new type and length.
 */
using Autodesk.Map.IM.Data.DAL;
using Xunit;

namespace Autodesk.Map.IM.Data.Tools.Tests
{
    public partial class RecordReaderWriterTests
    {
        [Fact]
        public void AModifiedColumnTakesTheRequestedType()
        {
            var structure = new ConnectionTools(connection).DataStructure;
            structure.ModifyColumn("PIPE", "NAME", DataType.Varchar2, 40);
            structure.ModifyColumn("PIPE", "LENGTH", DataType.DateTime, 0);

            // A fresh DBTable reads the altered columns from the database.
            var table = new DBTable(connection, "PIPE");
            Assert.Equal(DataType.Varchar2, table.Attributes["NAME"].Type);
            Assert.Equal(40, table.Attributes["NAME"].Length);
            Assert.Equal(DataType.DateTime, table.Attributes["LENGTH"].Type);
        }
    }
}
